using System;
using System.Windows.Forms;

using System.ComponentModel;

using System.Net.NetworkInformation;

/// <summary>
/// Background network discovery class, rescans for units at a configurable interval
/// </summary>
public class RescanClass
{
    /// <summary>
    /// Wraps a UI timer and a BackgroundWorker: the timer fires rescans through RD, and Discover
    /// runs BD on a worker thread.
    /// </summary>
    private RescanDelegate RD;    // The method we use to rescan 
    private BackGroundDelegate BD;      // The mothod for BGW work
    /// <summary>
    /// This is a Windows Forms timer, so Tick runs on the UI thread and RD is called there.
    /// </summary>
    public Timer ReScanTimer = new Timer();

    private BackgroundWorker bgnScan = new BackgroundWorker();

    private int ScanInterval = 0;
    
    /// <summary>
    /// This delegate will be called for rescans and callbacks
    /// </summary>
    public delegate void RescanDelegate();
    public delegate void BackGroundDelegate(object sender, DoWorkEventArgs e);

    /// <summary>
    /// Set the Delegates at instance creation
    /// </summary>
    /// <param name="prmRD">Rescan delegate</param>
    /// <param name="prmBD">Background Worker Callback Delegate</param>
    public RescanClass(RescanDelegate prmRD, BackGroundDelegate prmBD)
    {
        RD = prmRD;
        BD = prmBD;
        bgnScan.WorkerSupportsCancellation = false;
        bgnScan.WorkerReportsProgress = false;
        bgnScan.DoWork += new DoWorkEventHandler(BD);
        ReScanTimer.Tick += new EventHandler(ReScanTimerElasped);
    }
    /// <summary>
    /// Sets the background scan interval, and actions an immediate network scan
    /// </summary>
    /// <param name="bytIntervalSetting"></param>
    public void SetScanInterval(byte bytIntervalSetting)
    {
        // Any setting outside 0 to 3 gives 0, which stops periodic scanning; no scan runs and the
        // timer stays stopped.
        ScanInterval = GetScanInterval(bytIntervalSetting);
        if (ReScanTimer.Enabled) ReScanTimer.Stop();    // If we have to scan
        if (ScanInterval > 0)
        {
            // Converts seconds to milliseconds, for example setting 2 gives 30 s, which is 30000
            // ms.
            ReScanTimer.Interval = 1000 * ScanInterval;
            // ScanForUnits stops the timer, so scheduling resumes only when Start is called again,
            // usually once the scan completes.
            ScanForUnits();
        }
    }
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
    /// <summary>
        /// Allows demand scanning (e.g for Button Click)
    /// </summary>
    public void Scan()
    {
        ScanForUnits();
    }
    /// <summary>
    /// (Re)start background scanning when a scan interval is set
    /// </summary>
    public void Start()
    {
        if (!ReScanTimer.Enabled && ScanInterval > 0) ReScanTimer.Start();
    }
    public void Discover(string strIP, bool blDemo)
    {
        // A request made while the worker is busy is dropped instead of queued. The worker
        // receives a Tuple of (IP, demo flag) as its argument.
        if (!bgnScan.IsBusy)
        {
            Tuple<string, bool> t = new Tuple<string, bool>(strIP, blDemo);
            bgnScan.RunWorkerAsync(t);
        }
    }
    /// <summary>
        /// Stops background discovery 
    /// </summary>
    public void Stop()
    {
        if (ReScanTimer.Enabled) ReScanTimer.Stop();
    }
    public string Error = "";
    private void ReScanTimerElasped(object myObject, EventArgs myEventArgs)
    {
        ScanForUnits();
    }
    #region Network Rescan Region
    /// <summary>
    /// Callbacks the Delegate
    /// </summary>
    public void ScanForUnits()
    {
        try
        {
            // Stopping first prevents a second Tick from overlapping a scan in progress.
            // Exceptions thrown by RD are stored in Error rather than passed to the caller.
            if (ReScanTimer.Enabled) ReScanTimer.Stop();
            RD?.Invoke();
        }
        catch (Exception e)
        {
            Error = "ReScan:" + e.Message;
        }
    }
    #endregion
}
