/*
 * Logs periodic diagnostic readings for one sensor unit into a DatatableLogging table named after
 * the unit. Open creates the log and starts a repeating timer whose period GeneralSettings gives
 * in seconds. Each tick sends a batch of read requests through the CommsInterface, and only the
 * last one, the filter request, carries a callback. That callback packs the sensor and comms
 * values into a DiagnosticColumn row and appends it. Close stops and disposes the timer, then
 * stops the log timer and drops the log, so Open must run before Close.
 */
using System;
using System.Windows.Forms;
using System.Timers;
using System.Globalization;

using DraroRio.Classes;
using DraroRio.UnitStructures;

namespace DraroRio.Diagnostics
{
    public class SensorDiagnostics             //Start diagnostic monitoring for a Single Sensor. In future may manage Multiple sensors
    {
        DatatableLogging LogDiags;
        System.Timers.Timer DiagnosticTimer;
        CommsInterface CommsUnit;
        string UnitName;
        int ConnectionIndex;
        Form Owner;
        /// <summary>
        /// Captured once from the CommsInterface at construction, so later rows read this same
        /// object.
        /// </summary>
        SensorClass Sensor;

        public SensorDiagnostics(Form Owner, CommsInterface ci)
        {
            this.Owner = Owner;
            CommsUnit = ci;
            Sensor = CommsUnit.Sensor;
            // Spaces and dots in the reflectance unit's version become underscores, and the result
            // follows UniqueName after an underscore. For example, version "1.2 b" becomes
            // "1_2_b".
            string strVersion = CommsUnit.UnitDetails[(int)UnitIndex.Reflectance].Version.Replace(" ", "_");
            strVersion = strVersion.Replace(".", "_");
            UnitName = CommsUnit.UniqueName + "_" + strVersion;
            // The RS485 ID is handed to the log as its connection index.
            ConnectionIndex = CommsUnit.RS485_ID;
        }

        public void Open()
        {
            // Both settings lookups use the connection address, so each unit can have its own save
            // interval.
            LogDiags = new DatatableLogging(Owner, "Diagnostics", UnitName, ConnectionIndex,DiagnosticColumn.Names, GeneralSettings.DiagsFileSaveInterval(CommsUnit.Connection.Address, -1));
            StartDiagnosticTimer();
            // The log's own save timer starts after the sampling timer is running.
            LogDiags.LogTimerStart();
        }

        /// <summary>
        /// The settings value is in seconds and is multiplied by 1000 because System.Timers.Timer
        /// works in milliseconds, so 5 becomes 5000 ms.
        /// </summary>
        private void StartDiagnosticTimer()
        {
            //Set Auto log timer
            DiagnosticTimer = new System.Timers.Timer(GeneralSettings.DiagsDataRecordInterval(CommsUnit.Connection.Address, -1) * 1000);
            DiagnosticTimer.Elapsed += new ElapsedEventHandler(DiagnosticTimer_Elapsed);
            // AutoReset keeps the timer firing every period. Elapsed runs on a thread-pool thread,
            // not the form's UI thread.
            DiagnosticTimer.AutoReset = true;
            DiagnosticTimer.Start();
        }

        private void DiagnosticTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // These requests pass no callback. The row is built from whatever the CommsInterface
            // properties hold when the final request's callback runs.
            CommsUnit.GetFakeBoardTemp(null, null, 0, false);                     
            CommsUnit.GetCoolerTemp(null, null, 0, false);                        
            CommsUnit.GetCoolerDrive(null, null, 0, false);
            CommsUnit.GetFilterGain(null, null, 0, false);
            CommsUnit.GetRPM(null, null, 0, false);                                
            CommsUnit.BlockLoadPSU(null, null, 0, null, false);
            // Only this last request reports back, and its result decides whether a row is logged.
            CommsUnit.GetIntExtFilters(this, DiagnosticTimer_Elapsed_Return, 0, false);
        }
        
        /// <summary>
        /// A row is written only when the final request reports error code 0 and the log is still open.
        /// </summary>
        void DiagnosticTimer_Elapsed_Return(int intCount = -1,int ErrCode = 0,object Response = null)
        {
            // The field is read once into a local, so a concurrent Close setting it to null cannot
            // strike between the check and the call.
            DatatableLogging log = LogDiags;
            if (ErrCode == 0 && log != null)
            {
                log.AddRowToTable(PackageDiagValues());
            }
        }

        /// <summary>
        /// Date uses the current culture's short form and Time uses 24-hour H:mm:ss. Numbers are
        /// written in the invariant culture, so decimals always use a point. Status is "0x" plus
        /// two uppercase hex digits, so 10 gives "0x0A". RPM is written in the current culture.
        /// </summary>
        string[] PackageDiagValues()
        {
            DiagnosticColumn.Set("Date", DateTime.Today.ToShortDateString());
            DiagnosticColumn.Set("Time", DateTime.Now.ToString("H:mm:ss"));
            DiagnosticColumn.Set("Moisture", Sensor.Constituent[(int)Constituents.Moisture].Single.ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("Constituent 1", Sensor.Constituent[(int)Constituents.Constituent1].Single.ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("Constituent 2", Sensor.Constituent[(int)Constituents.Constituent2].Single.ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("Temperature", Sensor.Constituent[(int)Constituents.Temperature].Single.ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("Status", "0x" + Sensor.Status.ToString("X2"));
            DiagnosticColumn.Set("F1 Int",CommsUnit.FilterArray[(int)FilterPosition.F1Int].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F1 Ext",CommsUnit.FilterArray[(int)FilterPosition.F1Ext].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F2 Int",CommsUnit.FilterArray[(int)FilterPosition.F2Int].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F2 Ext",CommsUnit.FilterArray[(int)FilterPosition.F2Ext].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F3 Int",CommsUnit.FilterArray[(int)FilterPosition.F3Int].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F3 Ext",CommsUnit.FilterArray[(int)FilterPosition.F3Ext].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F4 Int",CommsUnit.FilterArray[(int)FilterPosition.F4Int].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F4 Ext",CommsUnit.FilterArray[(int)FilterPosition.F4Ext].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F5 Int",CommsUnit.FilterArray[(int)FilterPosition.F5Int].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F5 Ext",CommsUnit.FilterArray[(int)FilterPosition.F5Ext].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F6 Int",CommsUnit.FilterArray[(int)FilterPosition.F6Int].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("F6 Ext",CommsUnit.FilterArray[(int)FilterPosition.F6Ext].ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("Int Temp",CommsUnit.FakeBoardTemp.ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("Cooler Temp",CommsUnit.CoolerTemp.ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("Cooler Drive",CommsUnit.CoolerDrive.ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("Gain",CommsUnit.FilterGain.ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("RPM", Sensor.MotorRPM.ToString());
            DiagnosticColumn.Set("+15V",CommsUnit.VP.ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("-15V", CommsUnit.VN.ToString(CultureInfo.InvariantCulture));
            DiagnosticColumn.Set("+5V", CommsUnit.VCC.ToString(CultureInfo.InvariantCulture));
            
            // Columns are filled by name, then returned as one array in the log's column order.
            return DiagnosticColumn.ToStringArray();
        }

        /// <summary>
        /// The null check lets this run more than once without error.
        /// </summary>
        private void StopDiagnosticTimer()
        {
            if (DiagnosticTimer != null)
            {
                DiagnosticTimer.Stop();
                DiagnosticTimer.Dispose();
                // Clearing the reference also lets a later Open create a fresh timer.
                DiagnosticTimer = null;
            }
        }

        /// <summary>
        /// Stops sampling before stopping the log, so no new request starts against a log that is
        /// closing.
        /// </summary>
        public void Close()
        {
            StopDiagnosticTimer();
            LogDiags.LogTimerStop();
            // With the log cleared, a late request callback skips writing a row.
            LogDiags = null;
        }

    
    }
}
