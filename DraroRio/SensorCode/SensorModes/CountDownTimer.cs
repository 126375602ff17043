using System;
using System.Threading;

namespace DraroRio.SensorCode.SensorModes
{
    /// <summary>
    /// Counts whole seconds down from a start value, calling Tick with the seconds left once a
    /// second (on a pool thread) until it reaches 0 or is stopped.
    /// </summary>
    public class CountDownTimer : IDisposable
    {
        private readonly Action<int> Tick;
        private readonly object CountLock = new object();
        private Timer SecondTimer;
        private int Counter;

        public CountDownTimer(int Seconds, Action<int> Tick)
        {
            Counter = Seconds;
            this.Tick = Tick;
        }

        public void Start()
        {
            lock (CountLock)
            {
                if (SecondTimer == null) SecondTimer = new Timer(OnSecond, null, 1000, 1000);
            }
        }

        public void Stop()
        {
            lock (CountLock)
            {
                if (SecondTimer != null) SecondTimer.Dispose();
                SecondTimer = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void OnSecond(object state)
        {
            int Left;
            lock (CountLock)
            {
                if (SecondTimer == null) return;
                Left = --Counter;
                if (Left <= 0) Stop();
            }
            if (Left >= 0) Tick(Left);
        }
    }
}
