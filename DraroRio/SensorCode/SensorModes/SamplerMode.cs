/*
 * Drives the sampler mode of a sensor. On construction it subscribes to status-change events from
 * the comms unit, switches it to polling status on every poll and requests the purge, fill,
 * measure and delay times. Each reported phase restarts a countdown timer whose ticks show the
 * phase name and count. A move from MEASURE to DELAY triggers a request for the sample results,
 * whose completion is passed on through the sample-complete callback. DisposeItems reverses the
 * subscription and polling setting and releases the timer.
 */
using System;
using weldaRix;
using System.Drawing;

namespace DraroRio.SensorCode.SensorModes
{
    public class SamplerMode : absModeBase
    {
        SampleStatus SavedStatus;
        /// <summary>
        /// Translated once when the mode is created. ShowStatus indexes it by the numeric sampler
        /// status, so its order must match those status values.
        /// </summary>
        readonly string[] SampleStatusStr = { Language.Translate("Sampler Idle"), Language.Translate("Sampler Purge"),  Language.Translate("Sampler Fill"),  Language.Translate("Sampler Measure"),  Language.Translate("Sampler Delay") };

        public SamplerMode(CommsInterface prmCommsUnit,
                       SampleCompleteHandler prmCycleCompleteMethod,
                       StatusMessageHandler prmStatusMessageMethod) : base(prmCommsUnit, prmCycleCompleteMethod, prmStatusMessageMethod)
        {
            Mode = (byte)Modes.SAMPLER;
            SavedStatus = SampleStatus.IDLE;
            CommsUnit.SensorModeStatusChanged += new EventHandler<StatusChangedArgs>(ModeStatusChanged);

            CommsUnit.GetStatusEveryPoll();
            GetTimes();
        }

        public override bool Initialise()
        {
            return true;
        }

        protected override void DisposeItems()
        {
            CommsUnit.GetStatusByInterval();
            // Removing a newly created delegate works because delegates compare equal when they
            // share target and method.
            CommsUnit.SensorModeStatusChanged -= new EventHandler<StatusChangedArgs>(ModeStatusChanged);


            if (cntDwn != null)
            {
                cntDwn.Dispose();
            }

            cntDwn = null;

        }

        private void GetTimes()
        {
            CommsUnit.GetSamplerPurge(null, null, 0, false);
            CommsUnit.GetSamplerFill(null, null, 0, false);
            CommsUnit.GetSamplerMeasure(null, null, 0, false);
            CommsUnit.GetSamplerDelay(null, UpdateTimesLoaded, 0, false);
           
        }

        /// <summary>
        /// Called when the sample-results request finishes; passes ErrCode, 0 for success, to the
        /// registered completion callback if there is one.
        /// </summary>
        protected override void MeasurementCompleted(int intCount = -1, int ErrCode = 0, object Response = null)
        {

            String strMessage;
            Color messageColor;

            if (ErrCode == 0)
            {
                messageColor = Color.LimeGreen;

            }
            else
            {

                strMessage = Language.Translate("Sampler Failed");
                messageColor = Color.Red;

            }


            if (SampleCompleteMethod != null)
            {

                SampleCompleteMethod.Invoke(ErrCode);
            }

        }

        protected override void ModeStatusChanged(object sender, StatusChangedArgs e)
        {
            SampleStatus SampleStatusValue = (SampleStatus)e.Status;


            // Statuses without a case, such as IDLE, leave SavedStatus and any running countdown
            // untouched.
            switch (SampleStatusValue)
            {
                case SampleStatus.DELAY:
                    // Results are fetched only on the MEASURE to DELAY transition, so a repeated
                    // DELAY report doesn't request them twice.
                    if (SavedStatus == SampleStatus.MEASURE)
                    {


                        CommsUnit.GetSampleResults(null, MeasurementCompleted, 0, true);

                    }

                    SavedStatus = SampleStatusValue;


                    // The previous countdown is stopped before being replaced, so only the new
                    // countdown keeps reporting.
                    if (cntDwn != null)
                    {
                        cntDwn.Stop();
                    }
                    cntDwn = new CountDownTimer(Sensor.Sampler.Delay, this.ShowStatus);
                    cntDwn.Start();

                    break;
                case SampleStatus.PURGE:
                    SavedStatus = SampleStatusValue;

                    if (cntDwn != null)
                    {
                        cntDwn.Stop();
                    }

                    cntDwn = new CountDownTimer(Sensor.Sampler.Purge, this.ShowStatus);
                    cntDwn.Start();
                    break;
                case SampleStatus.FILL:
                    SavedStatus = SampleStatusValue;
                    if (cntDwn != null)
                    {
                        cntDwn.Stop();
                    }
                    cntDwn = new CountDownTimer(Sensor.Sampler.Fill, this.ShowStatus);
                    cntDwn.Start();
                    break;
                case SampleStatus.MEASURE:
                    SavedStatus = SampleStatusValue;
                    if (cntDwn != null)
                    {
                        cntDwn.Stop();
                    }
                    cntDwn = new CountDownTimer(Sensor.Sampler.Measure, this.ShowStatus);
                    cntDwn.Start();
                    break;
            }
        }

        protected override void ShowStatus(int Counter)
        {
            if (StatusMessageMethod != null )
            {
                // The label comes from the comms unit's current status, not SavedStatus, followed
                // by the counter value.
                StatusMessageMethod.Invoke(SampleStatusStr[(int)CommsUnit.SampleModeStatus] + " " + Counter.ToString(), Color.LimeGreen);
            }
        }
         private void UpdateTimesLoaded(int intCount = -1, int ErrCode = 0, object Respone = null)
         {

         }


    }
}
