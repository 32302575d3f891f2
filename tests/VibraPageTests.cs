using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Vibra;
using Xunit;

// The motor and Application.Current are shared: the tests of this one class do not run side by side.
public class VibraPageTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own frame, with CanGoBack
    /// false, and a count that starts at zero.
    /// </summary>
    readonly PhoneApplicationFrame frame = new PhoneApplicationFrame();
    readonly MotorRuns motor = new MotorRuns();

    public VibraPageTests()
    {
        // Console.Out is process-wide, so every Console.WriteLine(string) from any thread counts
        // as a run from here on.
        Console.SetOut(motor);
    }

    Button Open(string query, string button)
    {
        VibraPage page = new VibraPage();
        frame.Open(page, query);
        // Null when the page's XAML names no such button.
        return (Button)page.FindName(button);
    }

    void WaitForRuns(int runs)
    {
        // SpinUntil returns false after 10 s; a count past the target also passes, since the motor
        // may run again before the check.
        Assert.True(SpinWait.SpinUntil(() => motor.Runs >= runs, 10000), "the motor did not run");
    }

    // Lets the run under way end, then checks that no run follows for longer than a run lasts.
    int AssertNoMoreRuns()
    {
        Thread.Sleep(1200);
        int runs = motor.Runs;
        Thread.Sleep(1500);
        Assert.Equal(runs, motor.Runs);
        return runs;
    }

    [Fact]
    public void DoneIsShownOnlyInTheCareTestSequenceAndEnabledByStart()
    {
        Assert.Equal(Visibility.Collapsed, Open("", "doneButton").Visibility);
        Button done = Open("context=CareTestSequence", "doneButton");
        Assert.Equal(Visibility.Visible, done.Visibility);
        Assert.False(done.IsEnabled);
        frame.Tap((Button)frame.Page.FindName("startStopButton"));
        Assert.True(done.IsEnabled);
        frame.PressBack();
    }

    [Fact]
    public void StartRunsTheMotorStopPausesItAndStartResumes()
    {
        Button startStop = Open("", "startStopButton");
        frame.Tap(startStop);
        Assert.Equal("Stop", startStop.Content);
        WaitForRuns(2);
        frame.Tap(startStop);
        Assert.Equal("Start", startStop.Content);
        int runs = AssertNoMoreRuns();
        frame.Tap(startStop);
        WaitForRuns(runs + 1);
        frame.PressBack();
    }

    [Fact]
    public void DoneStopsTheMotorAndAsksForThePassFailPageAndStartRunsItOnReturn()
    {
        // The page's NavigationService.CanGoBack reads this, so it must be set before Open.
        frame.CanGoBack = true;
        Button startStop = Open("context=CareTestSequence", "startStopButton");
        PhoneApplicationPage page = frame.Page;
        frame.Tap(startStop);
        WaitForRuns(1);
        frame.Tap((Button)page.FindName("doneButton"));
        int runs = AssertNoMoreRuns();
        Assert.Equal(new[] { "/CareTestSequence;component/PassFailPage.xaml?id=Vibra Test" }, frame.Navigations);
        // Back from the pass/fail page to the same page.
        frame.Open(page, "");
        // Same page and button objects, reopened as the phone returns to them.
        frame.Tap(startStop);
        WaitForRuns(runs + 1);
        frame.PressBack();
    }

    [Fact]
    public void BackKeyStopsTheMotorAndSetsTestSequenceBack()
    {
        // Resources live on the static Application.Current, so a value left by another test could
        // let the assert pass.
        Application.Current.Resources.Remove("TestSequenceBack");
        frame.Tap(Open("", "startStopButton"));
        WaitForRuns(1);
        frame.PressBack();
        AssertNoMoreRuns();
        Assert.Equal(true, Application.Current.Resources["TestSequenceBack"]);
        Open("", "startStopButton");
        frame.PressBack();
        Assert.Equal(true, Application.Current.Resources["TestSequenceBack"]);
    }

    // Counts the motor's runs by the lines that it writes to the console.
    class MotorRuns : TextWriter
    {
        int runs;

        /// <summary>
        /// The motor's thread writes the count while the test thread reads it, hence this volatile
        /// read and the interlocked increment.
        /// </summary>
        public int Runs => Volatile.Read(ref runs);

        public override Encoding Encoding => Encoding.UTF8;

        public override void WriteLine(string value)
        {
            Interlocked.Increment(ref runs);
        }
    }
}
