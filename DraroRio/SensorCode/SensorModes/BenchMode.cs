/*
 * Runs one bench sample on the sensor unit as a small state machine driven by status-change
 * events. The constructor makes the comms unit fetch status on every poll and subscribes to its
 * mode-status event, and Initialise then starts the sample. An INIT or SAMPLE status starts a
 * countdown timer whose ticks report progress. An IDLE status that follows SAMPLE fetches the
 * results, which end in MeasurementCompleted and the caller's completion handler. DisposeItems
 * removes the subscription and restores interval polling.
 */
using System;
using System.Drawing;
using System.Media;
using weldaRix;
using DraroRio.CommsUnitObjects;

namespace DraroRio.SensorCode.SensorModes
{
    public class BenchMode : absModeBase
    {
        private bool BenchModeRunning;

        /// <summary>
        /// Last status acted on. It lets ModeStatusChanged tell a finished sample (SAMPLE then
        /// IDLE) from an idle unit, so repeated IDLE reports do not fetch results again.
        /// </summary>
        private BenchStatus SavedStatus;

        public BenchMode(CommsInterface CommsUnit, SampleCompleteHandler SampleCompleteMethod,
            StatusMessageHandler StatusMessageMethod)
            : base(CommsUnit, SampleCompleteMethod, StatusMessageMethod)
        {
            this.BenchModeRunning = false;
            this.CommsUnit = CommsUnit;
            this.Mode = (byte)Modes.BENCH;
            this.SavedStatus = BenchStatus.IDLE;

            this.CommsUnit.GetStatusEveryPoll();
            this.CommsUnit.SensorModeStatusChanged += new EventHandler<StatusChangedArgs>(this.ModeStatusChanged);
        }

        public override bool Initialise()
        {
            // Returns false without sending anything while a sample is running. The flag is
            // cleared only in MeasurementCompleted, so a new start must wait for the current run
            // to finish.
            if (!this.BenchModeRunning)
            {
                // An empty message clears any earlier result text before the new run.
                if (this.StatusMessageMethod != null)
                    this.StatusMessageMethod(string.Empty, Color.Red);

                this.BenchModeRunning = true;
                this.CommsUnit.StartBenchSample();
                return true;
            }
            return false;
        }

        protected override void DisposeItems()
        {
            // Removing a newly built delegate works because delegates with the same target and
            // method compare equal.
            this.CommsUnit.SensorModeStatusChanged -= new EventHandler<StatusChangedArgs>(this.ModeStatusChanged);
            this.CommsUnit.GetStatusByInterval();
            if (this.cntDwn != null)
                this.cntDwn.Dispose();
            this.cntDwn = null;
        }

        protected override void MeasurementCompleted(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            // SD is disabled when results are requested and re-enabled here whether the sample
            // passed or failed. Any ErrCode other than 0 is reported as a failure.
            this.CommsUnit.EnableSD();
            string result = Language.Translate("Sample Failed");
            Color col = Color.Red;
            if (ErrCode == 0)
            {
                result = Language.Translate("Sample Complete");
                col = Color.LimeGreen;
            }
            if (this.StatusMessageMethod != null)
            {
                this.StatusMessageMethod(result, col);
                SystemSounds.Asterisk.Play();
            }
            // Clearing the flag here is what lets Initialise start the next run.
            this.BenchModeRunning = false;
            if (this.SampleCompleteMethod != null)
                this.SampleCompleteMethod(ErrCode);
        }

        protected override void ModeStatusChanged(object sender, StatusChangedArgs e)
        {
            BenchStatus stat = (BenchStatus)e.Status;
            switch (stat)
            {
                case BenchStatus.IDLE:
                    // Only the SAMPLE-to-IDLE transition counts as completion. IDLE in any other
                    // state is ignored, and SavedStatus is left unchanged.
                    if (this.SavedStatus == BenchStatus.SAMPLE)
                    {
                        // Sample complete
                        this.SavedStatus = stat;
                        this.CommsUnit.DisableSD();
                        // Passing MeasurementCompleted as the callback means the results response
                        // finishes the run.
                        this.CommsUnit.GetSampleResultsWithSD(null, MeasurementCompleted, 0, true);
                    }
                    break;
                case BenchStatus.INIT:
                    // Start countdown timer while waiting for initialise
                    this.SavedStatus = stat;
                    // The countdown length comes from the sensor's stored delay time. The bench
                    // time and delay time are then requested from the unit.
                    this.cntDwn = new CountDownTimer(this.Sensor.BenchDelayTime, ShowStatus);
                    this.cntDwn.Start();
                    this.CommsUnit.GetBenchTime();
                    this.CommsUnit.GetBenchDelayTime();
                    break;
                case BenchStatus.SAMPLE:
                    // Start countdown timer while waiting for sample
                    this.SavedStatus = stat;
                    // Stops the INIT countdown before replacing it, so ShowStatus is ticked by the
                    // sampling timer alone.
                    if (this.cntDwn != null)
                        this.cntDwn.Stop();
                    this.cntDwn = new CountDownTimer(this.Sensor.BenchTime, ShowStatus);
                    this.cntDwn.Start();
                    break;
            }
        }

        protected override void ShowStatus(int Counter)
        {
            // Reads the live status from the comms unit rather than SavedStatus. Ticks under any
            // other status show nothing.
            BenchStatus stat = (BenchStatus)this.CommsUnit.SampleModeStatus;
            switch (stat)
            {
                case BenchStatus.INIT:
                    if (this.StatusMessageMethod != null)
                        this.StatusMessageMethod(Language.Translate("Initialising") + " " + Counter.ToString(), Color.Red);
                    break;
                case BenchStatus.SAMPLE:
                    if (this.StatusMessageMethod != null)
                        this.StatusMessageMethod(Language.Translate("Sampling") + " " + Counter.ToString(), Color.LimeGreen);
                    break;
            }
        }
    }
}
