/*
 * Reads and writes a web length encoder's pulses per revolution, circumference and length through
 * CommsInterface, and can reset its length count. Each public request builds call details with
 * CallBacks and sends a command string with a private reply handler. That handler collects the
 * reply, updates the matching field and hands the details back through CallbackApp. Circumference
 * and length are held in display units via Distance, and a circumference being written is
 * converted back to millimetres first. The limit getters send nothing: they build their MinMax
 * once and report straight back.
 */
using weldaRix;
using ClassDef;
using ImperialMetric;

/// <summary>
/// This class wraps the web length encoder specific I/O functions that are not implemented by CommsInterface directly 
/// </summary>
namespace DraroRio
{
    using RequestListHandling = weldaRix.RequestListHandling;

    public class WebLengthEncoder
    {
        private CommsInterface ci;

        // Min/Max Values
        private const float CIR_Min = 20.0f;     // in mm
        private const float CIR_Max = 999.0f;    // in mm
        /// <summary>
        /// Pulses-per-rev bounds, used for PulsesPerRevLimits and the starting value.
        /// </summary>
        private const byte PPR_Min = 1;
        private const byte PPR_Max = 254;

        // Parameters
        public bool Enabled { get; set; }
        /// <summary>
        /// These public fields are updated by the reply handlers; until a read succeeds they hold
        /// the constructor's start values.
        /// </summary>
        public int PulsesPerRev;
        public float Circumference;
        public float WebLength;
        public string WeblengthFormatted
        {
            // Shows no decimals in metric and one decimal otherwise, in the comms interface's
            // culture; for example, 1234.56 shows as 1235 or 1234.6.
            get { return WebLength.ToString((Distance.Metric ? "F0" : "F1"), ci.curCulture); }
        }
        public ClassDef.MinMax CircumferenceLimits { get; private set; }
        public ClassDef.MinMax PulsesPerRevLimits { get; private set; }

        public WebLengthEncoder(CommsInterface commsInterface)
        {
            ci = commsInterface;
            // Initialize parameters with safe values
            PulsesPerRev = PPR_Min;
            Circumference = CIR_Min;
            WebLength = 0;
        }

        public void GetCircumferenceLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails tmpRLD = ci.CallBacks(obj, outCall, intCount, confirmCommand);

            // Built only on the first call, with the millimetre bounds converted to display units,
            // so later calls return the same values.
            if (CircumferenceLimits == null)
            {
                CircumferenceLimits = new MinMax(CIR_Min, CIR_Max);
                CircumferenceLimits.Min = Distance.Display_mm(CircumferenceLimits.Min);
                CircumferenceLimits.Max = Distance.Display_mm(CircumferenceLimits.Max);
            }

            ci.CallbackApp(tmpRLD);
        }

        public void GetPulsesPerRevLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails tmpRLD = ci.CallBacks(obj, outCall, intCount, confirmCommand);

            if (PulsesPerRevLimits == null)
            {
                PulsesPerRevLimits = new MinMax(PPR_Min, PPR_Max);
            }

            ci.CallbackApp(tmpRLD);
        }

        public void GetPulsesPerRev(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails tmpRLD = ci.CallBacks(obj, outCall, intCount, confirmCommand);
            // The reply goes to ReturnPulsesPerRev, which stores the value. SetPulsesPerRev uses
            // the same handler, so a write also updates PulsesPerRev from the reply.
            ci.ReadInt(3, null, "PPR?", this.ReturnPulsesPerRev, 1, tmpRLD);
        }

        public void SetPulsesPerRev(int intVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails tmpRLD = ci.CallBacks(obj, outCall, intCount, confirmCommand, intVal);
            ci.WriteInt(3, null, "PPR=", intVal, this.ReturnPulsesPerRev, 1, tmpRLD);
        }

        private void ReturnPulsesPerRev(int intCount = -1, int ErrCode = (int)COM.ERRORS.SUCCESS, object Response = null)
        {
            RequestListHandling.CallDetails tmpRLD = new RequestListHandling.CallDetails();
            int retval = 0;

            // A negative result leaves PulsesPerRev unchanged, but the caller is still called back
            // below. A non-null DataStructure takes precedence over the value CollectData wrote.
            if (ci.CollectData(ref retval, tmpRLD) >= 0)
            {
                if (tmpRLD.DataStructure != null)
                {
                    retval = (int)tmpRLD.DataStructure;
                }

                PulsesPerRev = retval;
            }

            ci.CallbackApp(tmpRLD);
        }

        public void GetCircumference(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails tmpRLD = ci.CallBacks(obj, outCall, intCount, confirmCommand);
            ci.ReadFloat(3, null, "CIR?", this.ReturnCircumference, 1, tmpRLD);
        }

        public void SetCircumference(float fltVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails tmpRLD = ci.CallBacks(obj, outCall, intCount, confirmCommand, fltVal);
            // fltVal is in display units and is converted to millimetres with Set_mm before it is
            // sent.
            ci.WriteFloat(3, null, "CIR=", Distance.Set_mm(fltVal), this.ReturnCircumference, 1, tmpRLD);
        }

        private void ReturnCircumference(int intCount = -1, int ErrCode = (int)COM.ERRORS.SUCCESS, object Response = null)
        {
            RequestListHandling.CallDetails tmpRLD = new RequestListHandling.CallDetails();
            float retval = 0;

            if (ci.CollectData(ref retval, tmpRLD) >= 0)
            {
                if (tmpRLD.DataStructure != null)
                {
                    retval = (float)tmpRLD.DataStructure;
                }

                // Converted from millimetres to display units, the same units that
                // SetCircumference accepts.
                Circumference = Distance.Display_mm(retval);
            }

            ci.CallbackApp(tmpRLD);
        }

        public void GetWebLength(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails tmpRLD = ci.CallBacks(obj, outCall, intCount, confirmCommand);
            ci.ReadFloat(3, null, "LEN?", this.ReturnWebLength, 1, tmpRLD);
        }

        private void ReturnWebLength(int intCount = -1, int ErrCode = (int)COM.ERRORS.SUCCESS, object Response = null)
        {
            RequestListHandling.CallDetails tmpRLD = new RequestListHandling.CallDetails();
            float retval = 0;

            if (ci.CollectData(ref retval, tmpRLD) >= 0)
            {
                if (tmpRLD.DataStructure != null)
                {
                    retval = (float)tmpRLD.DataStructure;
                }

                WebLength = Distance.Display_m(retval); //N.B. Working in meters – not mm
            }

            ci.CallbackApp(tmpRLD);
        }

        public void Reset(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails tmpRLD = ci.CallBacks(obj, outCall, intCount, confirmCommand);
            // LENRST gets only a plain reply, which DefaultReplyString handles without updating
            // any field.
            ci.WriteCmd(3, null, "LENRST", this.DefaultReplyString, 1, tmpRLD, 1);
        }

        private void DefaultReplyString(int intCount = -1, int ErrCode = (int)COM.ERRORS.SUCCESS, object Response = null)
        {
            RequestListHandling.CallDetails tmpRLD = new RequestListHandling.CallDetails();
            string retval = string.Empty;

            // A result below SUCCESS marks the call with error code 2; in either case the raw
            // reply is passed on as Response.
            if (ci.CollectData(ref retval, tmpRLD) < (int)COM.ERRORS.SUCCESS)
                tmpRLD.ErrorCode = 2;

            tmpRLD.Response = tmpRLD.DataStructure;
            ci.CallbackApp(tmpRLD);
        }
    }
}
