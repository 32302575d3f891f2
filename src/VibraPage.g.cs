// What the phone's build generates from VibraPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Vibra
{
    public partial class VibraPage
    {
        internal Button startStopButton;
        internal Button doneButton;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/Vibra;component/VibraPage.xaml", UriKind.Relative));
            startStopButton = (Button)FindName("startStopButton");
            doneButton = (Button)FindName("doneButton");
        }
    }
}
