// Stand-in for the phone's vibration motor (Microsoft.Devices): a run writes one line to the console
// and stays busy for the time asked.
using System;
using System.Threading;

namespace Microsoft.Devices
{
    public class VibrateController
    {
        public static VibrateController Default { get; } = new VibrateController();

        public void Start(TimeSpan duration)
        {
            Console.WriteLine("motor: vibrating for " + duration.TotalSeconds + " s");
            Thread.Sleep(duration);
        }
    }
}
