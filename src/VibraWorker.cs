using System;
using Microsoft.Devices;
using System.Threading;

namespace Vibra
{
    public class VibraWorker
    {
        private Thread theThread = null;
        ManualResetEvent shutdownEvent = new ManualResetEvent(false);
        /// <summary>
        /// Created signalled, so the loop runs as soon as Start is called.
        /// </summary>
        ManualResetEvent pauseEvent = new ManualResetEvent(true);

        VibrateController vc = VibrateController.Default;

        public VibraWorker()
        {

        }

        public void Start()
        {
            shutdownEvent.Reset();
            theThread = new Thread(DoWork);
            theThread.Start();
        }

        public void Pause()
        {
            pauseEvent.Reset();
        }

        public void Resume()
        {
            pauseEvent.Set();
            // After Stop the thread has ended, so a new one runs.
            if (theThread != null && !theThread.IsAlive)
            {
                Start();
            }
        }

        public void Stop()
        {
            // The shutdown event is set before the pause event is released. A paused thread then
            // wakes and sees shutdown on the same pass, instead of vibrating again.
            shutdownEvent.Set();
            pauseEvent.Set();

            if (theThread != null)
            {
                theThread.Join();
            }
        }


        public void DoWork()
        {
            TimeSpan t = new TimeSpan(0, 0, 1);

            while (true)
            {
                pauseEvent.WaitOne(Timeout.Infinite);

                // A zero timeout polls without blocking. Only Start resets the shutdown event, so
                // after Stop the loop always exits on its next pass.
                if (shutdownEvent.WaitOne(0))
                {
                    break;
                }

                // vibrate for 1 second
                vc.Start(t);
            }
        }
   }
}
