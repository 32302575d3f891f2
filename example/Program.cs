// Does the phone's part for the Vibra page on the stand-in host. The argument is the page's query
// string (none, or context=CareTestSequence); each line of standard input is a user action:
// start (taps Start/Stop), done (taps Done), back (presses the back key).
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Vibra;

string query = args.Length > 0 ? args[0] : "";
PhoneApplicationFrame frame = new PhoneApplicationFrame { CanGoBack = query.Contains("context=CareTestSequence") };
VibraPage page = new VibraPage();
frame.Open(page, query);
Button startStop = (Button)page.FindName("startStopButton");
Button done = (Button)page.FindName("doneButton");

void Show()
{
    string shown = done.Visibility == Visibility.Visible ? "shown" : "hidden";
    Console.WriteLine($"[{startStop.Content}]  Done: {shown}, {(done.IsEnabled ? "enabled" : "disabled")}");
}

Show();
for (string line; frame.Page != null && (line = Console.ReadLine()) != null; Show())
{
    if (line == "start")
    {
        frame.Tap(startStop);
    }
    else if (line == "done")
    {
        frame.Tap(done);
    }
    else if (line == "back")
    {
        frame.PressBack();
    }
}
foreach (string navigation in frame.Navigations)
{
    Console.WriteLine("navigated: " + navigation);
}
if (Application.Current.Resources.TryGetValue("TestSequenceBack", out object back))
{
    Console.WriteLine("TestSequenceBack: " + back);
}
// The motor's thread may still run when the input ends.
Environment.Exit(0);
