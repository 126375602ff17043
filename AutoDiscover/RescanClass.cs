/*
 * Runs unit discovery either on demand or on a repeating timer. The scan interval comes from a
 * setting byte passed to SetScanInterval. Each scan, whether started by the timer or by Scan, goes
 * through ScanForUnits, which stops the timer and raises PreScanEvent with the current
 * ConnectionType. The actual search starts only when a caller invokes Discover. Discover runs
 * Search on a background worker, which asks the factory-built discovery object for unit names and
 * routes the reply through ReplySearch to DiscoveryComplete subscribers. Because every scan stops
 * the timer, periodic scanning resumes only when StartTimer is called again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Timers;

using weldaRix.Discovery;
using weldaRix;
using weldaRix.Demo;
using System.Threading;

namespace AutoDiscover
{
    public class RescanClass : IRescanClass
    {
        #region IRescanClass Properties

        public int ScanInterval { get; private set; }

        public ConnectorType ConnectionType { get; set; }

        public string SerialPortName { get; set; }

        public int BaudRate { get; set; }

        public int DiscoveredCount
        {
            // Reads the count from the discovery object's own list, so it changes as that object
            // updates UnitNames.
            get { return discover.UnitNames.Count; }
        }

        public List<DiscoveryData> DiscoveredUnits
        {
            // Exposes the list the discovery object reports rather than a list kept by this class.
            get { return discover.UnitNames; }
        }

        #endregion

        #region Delegates and Events

        public delegate void PreScanDelegate(ConnectorType ConnectionType);
        private PreScanDelegate PreScanDel;

        public event PreScanDelegate PreScanEvent
        {
            // Lock-free subscribe: take the current delegate, combine it with the new handler, and
            // store the result only if the field still holds what was read. Otherwise retry, so
            // two threads subscribing at once cannot drop each other's handler.
            add
            {
                PreScanDelegate preScanDelegatePrevious;
                PreScanDelegate preScanDelegateOriginal;
                do
                {
                    preScanDelegateOriginal = this.PreScanDel;
                    preScanDelegatePrevious = (PreScanDelegate)Delegate.Combine(preScanDelegateOriginal, value);
                }
                while (preScanDelegateOriginal !=
                      Interlocked.CompareExchange(ref PreScanDel, preScanDelegatePrevious, preScanDelegateOriginal));
            }

            // Mirrors the add accessor with Delegate.Remove, retrying until the compare-exchange
            // sees an unchanged field.
            remove
            {
                PreScanDelegate preScanDelegatePrevious;
                PreScanDelegate preScanDelegateOriginal;
                do
                {
                    preScanDelegateOriginal = this.PreScanDel;
                    preScanDelegatePrevious = (PreScanDelegate)Delegate.Remove(preScanDelegateOriginal, value);
                }
                while (preScanDelegateOriginal !=
                      Interlocked.CompareExchange(ref PreScanDel, preScanDelegatePrevious, preScanDelegateOriginal));
            }
        }

        /// <summary>
        /// The defaults (count -1, error 0, null response) apply when a caller omits arguments.
        /// </summary>
        public delegate void DiscoveryCompleteDelegate(int intCount = -1, int ErrCode = 0, Object Response = null);
        private DiscoveryCompleteDelegate DiscoveryDel;
        /// <summary>
        /// Uses the same compare-exchange retry loop as PreScanEvent, so concurrent subscribers are
        /// not lost.
        /// </summary>
        public event DiscoveryCompleteDelegate DiscoveryComplete
        {
            add
            {
                DiscoveryCompleteDelegate previous;
                DiscoveryCompleteDelegate original;
                do
                {
                    original = this.DiscoveryDel;
                    previous = (DiscoveryCompleteDelegate)Delegate.Combine(original, value);
                }
                while (original !=
                      Interlocked.CompareExchange(ref DiscoveryDel, previous, original));
            }

            remove
            {
                DiscoveryCompleteDelegate previous;
                DiscoveryCompleteDelegate original;
                do
                {
                    original = this.DiscoveryDel;
                    previous = (DiscoveryCompleteDelegate)Delegate.Remove(original, value);
                }
                while (original !=
                      Interlocked.CompareExchange(ref DiscoveryDel, previous, original));
            }
        } 
        #endregion

        #region Private & Public Members

        /// <summary>
        /// AutoReset is set to true, but each Elapsed callback stops the timer through
        /// ScanForUnits.
        /// </summary>
        public System.Timers.Timer ReScanTimer = new System.Timers.Timer();
        /// <summary>
        /// Holds the message of the last exception caught in ScanForUnits, prefixed "ReScan:".
        /// Nothing here clears it.
        /// </summary>
        public string Error = string.Empty;
        private CommUnitDiscoverArgs DiscoverArgs;
        private ICommUnitDiscover discover;

        private BackgroundWorker bgnScan;

        #endregion

        #region Constructors

        public RescanClass(KeyValuePair<int, string> ApplicationVersion, int InstanceNo, string serialPort, int baudRate, DemoListDelegate DemoListDel, string LogPath)
        {
            ConnectionType = ConnectorType.NotSet;

            // The instance number, port, log path, baud rate and demo-list delegate are passed
            // through unchanged along with fixed numeric arguments.
            DiscoverArgs = new CommUnitDiscoverArgs(InstanceNo, serialPort, LogPath, baudRate, 2000000, 500, DemoListDel);
            // The factory picks the discovery implementation from the application version.
            discover = CommsUnitFactory.GetInstance(ApplicationVersion, DiscoverArgs);

            ReScanTimer.Elapsed += new System.Timers.ElapsedEventHandler(ReScanTimer_Elapsed);
            ReScanTimer.AutoReset = true;

            bgnScan = new System.ComponentModel.BackgroundWorker();
            // Cancellation and progress are off, so a search runs to completion. Discover refuses
            // to start another while it is busy.
            bgnScan.WorkerSupportsCancellation = false;
            bgnScan.WorkerReportsProgress = false;
            bgnScan.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Search);
        }

        #endregion

        #region IRescanClass Methods

        /// <summary>
        /// Replaces the interval, stops any running timer, and for a nonzero interval sets the
        /// timer period and scans at once. Example: setting 2 gives 30 s, so Interval becomes 30000
        /// ms. A setting above 3 gives 0, which leaves the timer stopped and skips the scan. The
        /// timer itself is not restarted here.
        /// </summary>
        public void SetScanInterval(byte bytIntervalSetting)
        {
            ScanInterval = GetScanInterval(bytIntervalSetting);

            if (ReScanTimer.Enabled) {  ReScanTimer.Stop(); }

            if (ScanInterval > 0)
            {
                ReScanTimer.Interval = 1000 * ScanInterval;
                ScanForUnits();
            }
        }

        /// <summary>
        /// Enables user to manually scan for sensors, i.e ad hoc scan.
        /// </summary>
        public void Scan()
        {
            ScanForUnits();
        }

        #endregion

        /// <summary>
        /// With AutoReset on and no SynchronizingObject, this runs on a timer thread rather than
        /// the caller's thread.
        /// </summary>
        private void ReScanTimer_Elapsed(Object myObject, EventArgs myEventArgs)
        {
            ScanForUnits();
        }

        /// <summary>
        /// Begins rescan timer running periodic scans.
        /// </summary>
        public void StartTimer()
        {
            // Does nothing while ScanInterval is 0, that is, before SetScanInterval or after an
            // out-of-range setting.
            if (!ReScanTimer.Enabled)
            {
                if (ScanInterval > 0)
                {
                    ReScanTimer.Start();
                }
            }
        }

        /// <summary>
        /// Stops rescan timer running periodic scans.
        /// </summary>
        public void StopTimer()
        {
            if (ReScanTimer.Enabled)
            {
                ReScanTimer.Stop();
            }
        }

        /// <summary>
        /// Stops the rescan timer and notifies subscribers that a scan is about to start.
        /// </summary>
        private void ScanForUnits()
        {
            try
            {
                // Stopping first prevents the auto-reset timer from starting another scan while
                // subscribers handle this one.
                StopTimer();
                PreScanDelegate del = this.PreScanDel;
                if (PreScanDel != null)
                {
                    PreScanDel(ConnectionType);
                }
            }
            catch (Exception ex)
            {
                // A subscriber exception is not rethrown. It is recorded in Error, and the timer
                // stays stopped.
                Error = "ReScan:" + ex.Message;
            }
        }

        /// <summary>
        /// If a search is already running, the call is dropped without notice. The IP and a demo
        /// flag derived from ConnectionType are packed into one tuple, since RunWorkerAsync takes a
        /// single argument.
        /// </summary>
        public void Discover(string strIP)
        {
            if (!bgnScan.IsBusy)
            {
                bool blDemo = ConnectionType == ConnectorType.Demo;
                Tuple<string, bool> t = new Tuple<string, bool>(strIP, blDemo);

                bgnScan.RunWorkerAsync(t);
            }
        }

        private void Search(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            Tuple<string, bool> t = (Tuple<string, bool>)e.Argument;
            // Runs on the worker thread. The reply comes back through ReplySearch, which passes it
            // on to DiscoveryComplete.
            discover.GetUnitNames(t.Item1, null, new RecProcess(ReplySearch), 0, false);
        }

        private void ReplySearch(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            // Copying the field to a local means a handler removed between the null check and the
            // call cannot cause a null invocation.
            DiscoveryCompleteDelegate del = this.DiscoveryDel;
            if (del != null)
            {
                del(intCount, ErrCode, Response);
            }
        }

        /// <summary>
        /// Maps the setting to seconds: 0→10, 1→20, 2→30, 3→60. Any other value gives 0, meaning
        /// periodic scanning is off.
        /// </summary>
        private int GetScanInterval(byte bytIntervalSetting)
        {
            switch (bytIntervalSetting)
            {
                case 0:
                    return 10;

                case 1:
                    return 20;

                case 2:
                    return 30;

                case 3:
                    return 60;

                default:
                    return 0;
            }
        }
    }
}
