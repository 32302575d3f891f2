using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Devices;
using System.ComponentModel;

namespace Vibra
{
    public partial class VibraPage : PhoneApplicationPage
    {
        bool bFirstStart = true;
        bool bPaused = true;
        VibraWorker vibraWorker = new VibraWorker();

        /// <summary>
        /// Constructor
        /// </summary>
        public VibraPage()
        {

            InitializeComponent();
            // Stays disabled until the first Start press, so Done cannot be pressed before any
            // vibration has run.
            doneButton.IsEnabled = false; // only enabled once testing was started
        }

        /// <summary>
        /// Action for the Start/Stop button
        /// Try to handle exceptions here
        /// </summary>
        private void startStopButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                doneButton.IsEnabled = true;

                // The first press creates the worker thread. Later presses only toggle the pause
                // event, because Start would create another thread.
                if (bFirstStart)
                {
                    bFirstStart = false;
                    bPaused = false;
                    startStopButton.Content = "Stop";
                    vibraWorker.Start();
                }
                else if (bPaused)
                {
                    bPaused = false;
                    startStopButton.Content = "Stop";
                    vibraWorker.Resume();
                }
                else
                {
                    bPaused = true;
                    startStopButton.Content = "Start";
                    vibraWorker.Pause();
                }
            }
            catch (Exception)
            {
                // do nothing
            }
        }

        /// <summary>
        /// Done-click event handler.
        /// </summary>
        private void doneButton_Click(object sender, RoutedEventArgs e)
        {
            // Stop joins the worker thread, so this waits for the loop to exit before navigating.
            if (!bPaused)
            {
                vibraWorker.Stop();
                bPaused = true;
            }

            // Outside the care test sequence this is empty, and the page only goes back.
            String navStr = GetExitNavString();
            if (navStr != "")
            {
                NavigationService.Navigate(new Uri(navStr, UriKind.Relative));
            }
            else if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        // the page is being left, by the back key or a navigation
        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // Every navigation away, back key included, stops the worker once it was started, paused
            // or not, so its thread does not wait on the pause event for ever.
            if (!bFirstStart)
            {
                vibraWorker.Stop();
                bPaused = true;
            }
            base.OnNavigatingFrom(e);
        }

        // the page is opened, or re-entered from the back key
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Coming back while still marked running means the worker is stopped here so it
            // matches the paused state.
            if (bPaused)
            {
                if (bFirstStart)
                {
                    vibraWorker.Resume();
                }
            }
            else
            {
                vibraWorker.Stop();
                bPaused = true;
            }
            base.OnNavigatedTo(e);
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            base.OnBackKeyPress(e);

            // make sure we are marked as a back navigation
            Application.Current.Resources.Remove("TestSequenceBack");
            // Resources.Add throws on an existing key, so the old entry is removed first and the
            // flag is always left set to true.
            Application.Current.Resources.Add("TestSequenceBack", true);
        }

        private string GetExitNavString()
        {
            string navUrl = "";
            if (GetRunContext() == "CareTestSequence")
            {
                navUrl = "/CareTestSequence;component/PassFailPage.xaml?id=Vibra Test";
            }

            return navUrl;
        }

        /// <summary>
        /// Returns an empty string when the query string has no "context" key.
        /// </summary>
        private string GetRunContext()
        {
            String context = "";
            if (NavigationContext.QueryString.ContainsKey("context"))
            {
                context = NavigationContext.QueryString["context"];
            }

            return context;
        }

        // fires when the page has its initial load
        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The Done button is shown only when the page is opened from the care test sequence.
            if (GetRunContext() == "CareTestSequence")
            {
                doneButton.Visibility = Visibility.Visible;
            }
        }
    }
}
