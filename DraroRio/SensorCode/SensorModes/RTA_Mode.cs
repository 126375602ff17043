/*
 * Reports the comms unit's RTA count as a status message and requests sample results once the
 * count has reached 1. The constructor subscribes to the count-changed event and DisposeItems
 * unsubscribes it. When the results arrive, the error code is forwarded to the sample-complete
 * callback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DraroRio.SensorCode.SensorModes
{
    public class RTA_Mode : absModeBase
    {
        private bool ReadingReadyFlag;

        public RTA_Mode(CommsInterface CommsUnit,
            SampleCompleteHandler SampleCompleteMethod,
            StatusMessageHandler StatusMessageMethod)
            : base(CommsUnit, SampleCompleteMethod, StatusMessageMethod)
        {
            Mode = (byte)Modes.RTA;
            CommsUnit.RTA_CountChangedEvent += this.ModeStatusChanged;
        }

        public override bool Initialise()
        {
            return true;
        }

        protected override void DisposeItems()
        {
            CommsUnit.RTA_CountChangedEvent -= this.ModeStatusChanged;
        }

        /// <summary>
        /// Only the error code is passed on; the count and response are ignored.
        /// </summary>
        protected override void MeasurementCompleted(int intCount = -1, int ErrCode = 0, Object Response = null)
        {
                if (SampleCompleteMethod != null)
                {
                    SampleCompleteMethod(ErrCode);
                }
        }

        protected override void ModeStatusChanged(object sender, StatusChangedArgs e)
        {
            // The flag is checked before ShowStatus sets it, so counts 2, 1, 0 request results on
            // the 0 event, not on 1.
            if (ReadingReadyFlag)
            {
                CommsUnit.GetSampleResults(null, MeasurementCompleted,0, true);
                ReadingReadyFlag = false;
            }
            ShowStatus(e.Status);
        }

        protected override void ShowStatus(int Counter)
        {
            if (Counter == 1)
            {
                ReadingReadyFlag = true;
            }
            if (StatusMessageMethod != null)
            {
                StatusMessageMethod("RTA: " + Counter, Color.LimeGreen);
            }
        }
    }
}
