/*
 * Runs the sensor's online mode. Construction makes the comms unit report status on every poll and
 * subscribes to its status changes; DisposeItems undoes both and disposes the countdown.
 * Initialise starts one grab sample at a time. Status events watch bit 15 of the status word. When
 * the bit rises, the mode enters averaging. When it falls, sample detect is disabled and results
 * are requested with MeasurementCompleted as the callback. That callback re-enables detection,
 * reports the outcome and frees Initialise to start another sample.
 */
using System.Linq;
using weldaRix;
using System.Windows.Forms;
using System.Drawing;

namespace DraroRio.SensorCode.SensorModes
{
    public class OnlineMode : absModeBase
    {
        private const int HoldMessageTime = 4;   //seconds
        private bool GrabSampleRunning;
        private Onlinetatus AvgStatus;
        private int TimeDelay;

        public OnlineMode(CommsInterface CommsUnit, SampleCompleteHandler SampleCompleteMethod,
                                StatusMessageHandler StatusMessageMethod)
            : base(CommsUnit, SampleCompleteMethod, StatusMessageMethod)
        {
            GrabSampleRunning = false;
            this.CommsUnit = CommsUnit;
            Mode = (byte)Modes.ONLINE;
            AvgStatus = Onlinetatus.IDLE;
            CommsUnit.GetStatusEveryPoll();
            CommsUnit.SensorStatusChanged += ModeStatusChanged;
        }

        public override bool Initialise()
        {
            // The flag is cleared only in MeasurementCompleted, so until then any further call
            // returns false.
            if (!GrabSampleRunning)
            {
                // Blanks the status line before the grab sample starts.
                if (StatusMessageMethod != null)
                    StatusMessageMethod(string.Empty, Color.Red);
                GrabSampleRunning = true;
                CommsUnit.StartGrabSample(null, null, 0);
                return true;
            }
            return false;
        }

        protected override void DisposeItems()
        {
            //unsubscribe
            CommsUnit.SensorStatusChanged -= ModeStatusChanged;
            CommsUnit.GetStatusByInterval();
            // The null check and reset keep a repeat call from disposing the countdown twice.
            if (cntDwn != null) cntDwn.Dispose();
            cntDwn = null;
        }
        //This method is passed to the RecProcess which reads the sample
        protected override void MeasurementCompleted(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            //re-enable sample detect
            CommsUnit.EnableSD();
            // Failure is the default text. Only ErrCode 0 switches to green success, so any
            // nonzero code, negative included, reports failure.
            string strMessage = Language.Translate("Average Failed");
            Color col = Color.Red;
            if (ErrCode == 0)
            {
                strMessage = Language.Translate("Average Complete");
                col = Color.LimeGreen;
            }
            if (StatusMessageMethod != null) StatusMessageMethod(strMessage, col);
            GrabSampleRunning = false;
            // The running flag is already cleared here, so the completion handler may call
            // Initialise again.
            if (SampleCompleteMethod != null) SampleCompleteMethod(ErrCode);
        }

        protected override void ModeStatusChanged(object sender, StatusChangedArgs e)
        {
            //Smartsensor 2 get bits 0 and 1 from status
            //bits 2 and 3 from buttons
            //bit 15 averaging flag included
            ushort Status = e.Status;
            // Shifting right by 15 tests bit 15 (mask 0x8000), as the comments above say
            // about bit 15.
            if (((Status >> 15) & 0x01) == 0x01)
            {
                //bit 15 = high
                if (AvgStatus == Onlinetatus.IDLE)
                {
                    // Only the IDLE-to-AVERAGING edge shows the message, so a bit held high over
                    // many polls reports Averaging once.
                    AvgStatus = Onlinetatus.AVERAGING;
                    if (StatusMessageMethod != null) StatusMessageMethod("Averaging", Color.Red);
                }
            }
            else
            {
                //falling edge do get sample results
                if (AvgStatus == Onlinetatus.AVERAGING) AvgStatus = Onlinetatus.COMPLETE;
            }

            // COMPLETE never outlives this call because it is reset to IDLE at once. Results are
            // therefore requested once per falling edge, and a low bit while IDLE does nothing.
            if (AvgStatus == Onlinetatus.COMPLETE)
            {
                AvgStatus = Onlinetatus.IDLE;
                // Sample detect stays off until MeasurementCompleted turns it back on.
                CommsUnit.DisableSD();
                CommsUnit.GetSampleResultsWithSD(null, MeasurementCompleted, 0);
                // The counter counts status events, not seconds. The block below takes one off in
                // this same call (4 to 3), then later IDLE events give 2, 1, 0, so the message
                // blanks three events after results were requested.
                TimeDelay = HoldMessageTime;
            }

            //Using the time delay to null the message
            if ((AvgStatus == Onlinetatus.IDLE) && TimeDelay > 0)
            {
                TimeDelay--;
                if ((TimeDelay == 0) && (StatusMessageMethod != null))
                    StatusMessageMethod(string.Empty, Color.Black);
            }
        }

        protected override void ShowStatus(int Counter)
        {
            // The raw status is cast to BenchStatus. States other than INIT and SAMPLE leave the
            // message as it is.
            BenchStatus status = (BenchStatus)CommsUnit.SampleModeStatus;

            switch (status)
            {
                case BenchStatus.INIT:
                    if (StatusMessageMethod != null)
                        StatusMessageMethod(Language.Translate("Initialising") + " " + Counter.ToString(), Color.Red);
                    break;
                case BenchStatus.SAMPLE:
                    if (StatusMessageMethod != null)
                        StatusMessageMethod(Language.Translate("Sampling") + " "  + Counter.ToString(), Color.LimeGreen);
                    break;
            }
        }

    }
}
