// Stand-in for the Windows Phone page host (Microsoft.Phone.Controls, System.Windows.Navigation):
// only what the Vibra page calls, and PhoneApplicationFrame, which does to a page what the phone does.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigatingCancelEventArgs : CancelEventArgs
    {
    }

    public class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public class NavigationService
    {
        readonly PhoneApplicationFrame frame;

        internal NavigationService(PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool CanGoBack => frame.CanGoBack;

        public bool Navigate(Uri source)
        {
            frame.Leave(source.OriginalString);
            return true;
        }

        public void GoBack()
        {
            frame.Leave("GoBack");
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage
    {
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new NavigationContext();
        public event RoutedEventHandler Loaded;

        public object FindName(string name)
        {
            return names.GetValueOrDefault(name);
        }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        protected internal virtual void OnBackKeyPress(CancelEventArgs e)
        {
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class PhoneApplicationFrame
    {
        /// <summary>Whether a page stands behind the open one; the host says.</summary>
        public bool CanGoBack { get; set; }
        /// <summary>Each navigation that the page asked for: Navigate's address, or "GoBack".</summary>
        public List<string> Navigations { get; } = new List<string>();
        /// <summary>The open page; null once it is left.</summary>
        public PhoneApplicationPage Page { get; private set; }

        /// <summary>Opens the page with a query string such as "context=CareTestSequence".</summary>
        public void Open(PhoneApplicationPage page, string query)
        {
            Page = page;
            page.NavigationService = new NavigationService(this);
            foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] keyValue = pair.Split('=', 2);
                page.NavigationContext.QueryString[keyValue[0]] = Uri.UnescapeDataString(keyValue.Length > 1 ? keyValue[1] : "");
            }
            page.OnNavigatedTo(new NavigationEventArgs());
            page.RaiseLoaded();
        }

        /// <summary>A hidden or disabled button takes no tap.</summary>
        public void Tap(Button button)
        {
            if (button.IsEnabled && button.Visibility == Visibility.Visible)
            {
                button.RaiseClick();
            }
        }

        public void PressBack()
        {
            Page.OnBackKeyPress(new CancelEventArgs());
            LeavePage();
        }

        internal void Leave(string navigation)
        {
            Navigations.Add(navigation);
            LeavePage();
        }

        void LeavePage()
        {
            PhoneApplicationPage page = Page;
            Page = null;
            page?.OnNavigatingFrom(new NavigatingCancelEventArgs());
        }
    }
}
