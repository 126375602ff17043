using System;
using System.Linq;
using weldaRix;
using RequestListHandling = weldaRix.RequestListHandling;
using DraroRio.UnitStructures;
using ClassDef;

namespace DraroRio
{
    /// <summary>
    /// This class manages the communication interface rules between the PC and either the CMP3000 or the PSU3000s
    /// </summary>
    public partial class CommsInterface
    {
        #region SELECT commands
        /// <summary>
        /// Gets and Sets the Upper and Lower Span limits of the units sensor
        /// </summary>
        /// <param name="Constit">Selects which constituent to return the Span limits of</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetSpanLimits(SByte Constit, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            string str = Constit == CommsCommonSettings.TOTAL ? "TSPAN?*" : "SPAN?*";
            ReadStr(CommsCommonSettings.SENSOR, null, str, GetSpanLimits_, Constit, CallBack);
        }

        private void GetSpanLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref strReply, CallBack) >= 0)
            {
                // intCount carries the Constit value passed to ReadStr. A Total request stores
                // into the T-prefixed limits, and every other constituent value shares the plain
                // SpanLimit.
                if (intCount == (int)TotLimits.Total)
                {
                    Sensor.TSpanLimit = GetFloatLimits(strReply);
                    // GetFloatLimits marks a result as Default when the reply cannot be used as
                    // limits. That case is reported as OUT_OF_RANGE, but the default limits are
                    // still stored.
                    if (Sensor.TSpanLimit.Default)
                    {
                        CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                    }
                }
                else
                {
                    Sensor.SpanLimit = GetFloatLimits(strReply);
                    if (Sensor.SpanLimit.Default)
                    {
                        CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                    }
                }
            }

            CallbackApp(CallBack);
        }

        /// <summary>
        /// Gets and Sets the Upper and Lower Zero limits of the units sensor
        /// </summary>
        /// <param name="Constit">Selects which constituent to return the Zero limits of</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetZeroLimits(SByte Constit, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            string str = Constit == CommsCommonSettings.TOTAL ? "TZERO?*" : "ZERO?*";
            ReadStr(CommsCommonSettings.SENSOR, null, str, GetZeroLimits_, Constit, CallBack);
        }

        private void GetZeroLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref strReply, CallBack) >= 0)
            {
                // Same split as the span limits: only the Total constituent goes to TZeroLimit,
                // and any other value overwrites the shared ZeroLimit.
                if (intCount == (int)TotLimits.Total)
                {
                    Sensor.TZeroLimit = GetFloatLimits(strReply);
                    if (Sensor.TZeroLimit.Default)
                    {
                        CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                    }
                }
                else
                {
                    Sensor.ZeroLimit = GetFloatLimits(strReply);
                    if (Sensor.ZeroLimit.Default)
                    {
                        CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                    }
                }
            }

            CallbackApp(CallBack);
        }

        /// <summary>
        /// Gets and Sets the Upper and Lower Range limits of the units sensor
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetRangeLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(CommsCommonSettings.SENSOR, null, "RNGHI?*", GetRangeLimits_, (int)ReadCommand.RangeUpper, CallBack);
        }

        private void GetRangeLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();

            // This is a two-step chain. The upper limit is read first with RangeUpper, its handler
            // then queues RNGLO? with RangeLower, and only the lower step calls back to the
            // application.
            switch (intCount)
            {
                case (int)ReadCommand.RangeUpper:
                    if (CollectData(ref strReply, CallBack) >= 0)
                    {
                        SensorRange.Hi = GetFloatLimits(strReply);
                        if (SensorRange.Hi.Default)
                        {
                            CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                        }
                    }
                    // The lower read is queued even if the upper read failed. The same CallBack
                    // object is passed on, so an error code set here is still there when the chain
                    // completes.
                    ReadStr(CommsCommonSettings.SENSOR, null, "RNGLO?*", GetRangeLimits_, (int)ReadCommand.RangeLower, CallBack);
                    break;
                case (int)ReadCommand.RangeLower:
                    if (CollectData(ref strReply, CallBack) >= 0)
                    {
                        SensorRange.Lo = GetFloatLimits(strReply);
                        if (SensorRange.Lo.Default)
                        {
                            CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                        }
                    }
                    CallbackApp(CallBack);
                    break;
            }
        }

        /// <summary>
        /// Gets and Sets the Upper and Lower Alarm limits of the units sensor
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetAlarmLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(CommsCommonSettings.SENSOR, null, "ALRHI?*", GetAlarmLimits_, (int)ReadCommand.RangeUpper, CallBack);
        }

        private void GetAlarmLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();

            // Reuses the RangeUpper and RangeLower step values of the range chain. Here they
            // select the alarm high and low reads.
            switch (intCount)
            {
                case (int)ReadCommand.RangeUpper:
                    if (CollectData(ref strReply, CallBack) >= 0)
                    {
                        SensorAlarm.Hi = GetFloatLimits(strReply);
                        if (SensorAlarm.Hi.Default)
                        {
                            CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                        }
                    }
                    ReadStr(CommsCommonSettings.SENSOR, null, "ALRLO?*", GetAlarmLimits_, (int)ReadCommand.RangeLower, CallBack);
                    break;
                case (int)ReadCommand.RangeLower:
                    if (CollectData(ref strReply, CallBack) >= 0)
                    {
                        SensorAlarm.Lo = GetFloatLimits(strReply);
                        if (SensorAlarm.Lo.Default)
                        {
                            CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                        }
                    }
                    CallbackApp(CallBack);
                    break;
            }
        }

        /// <summary>
        /// Gets and Sets the Upper and Lower Alert limits of the units sensor
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetAlertLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(CommsCommonSettings.SENSOR, null, "ALEHI?*", GetAlertLimits_, (int)ReadCommand.RangeUpper, CallBack);
        }

        private void GetAlertLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();

            // Same two-step high-then-low chain as the alarm limits, for the alert limits.
            switch (intCount)
            {
                case (int)ReadCommand.RangeUpper:
                    if (CollectData(ref strReply, CallBack) >= 0)
                    {
                        SensorAlert.Hi = GetFloatLimits(strReply);
                        if (SensorAlert.Hi.Default)
                        {
                            CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                        }
                    }
                    ReadStr(CommsCommonSettings.SENSOR, null, "ALELO?*", GetAlertLimits_, (int)ReadCommand.RangeLower, CallBack);
                    break;
                case (int)ReadCommand.RangeLower:
                    if (CollectData(ref strReply, CallBack) >= 0)
                    {
                        SensorAlert.Lo = GetFloatLimits(strReply);
                        if (SensorAlert.Lo.Default)
                        {
                            CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                        }
                    }
                    CallbackApp(CallBack);
                    break;
            }
            
        }

        /// <summary>
        /// Reloads the hardware defaults of the current sensor board
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void ResetSensorDefaults(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // EEPROM reloads the board defaults. The reply is only acknowledged by DefaultReply,
            // and nothing is read back here.
            WriteCmd(CommsCommonSettings.SENSOR, null, "EEPROM", DefaultReply, 0, CallBack);
        }

        /// <summary>
        /// Loads the product specific calibration values from internal memory to the current settings of the Sensor
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void ResetProductCalibrations(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // EECLR is acknowledged through DefaultReply only, and no cached sensor values are
            // refreshed afterwards.
            WriteCmd(CommsCommonSettings.SENSOR, null, "EECLR", DefaultReply, 0, CallBack);
        }

        /// <summary>
        /// Gets and Sets the Current Operating Mode of the Online Unit
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetSensorMode(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // The mode comes back as one byte and is stored unchanged in OutputMode, which
            // GetSensorModeName maps to a name.
            ReadByte(CommsCommonSettings.SENSOR, null, "MODE?", GetSensorMode_, CommsCommonSettings.NO_CONSTITUENT, CallBack);
        }

        private void GetSensorMode_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            byte bytReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref bytReply, CallBack) >= 0)
            {
                Sensor.OutputMode = bytReply;
            }
            CallbackApp(CallBack);
        }

        /// <summary>
        /// Sets the Current Operating Mode of the Online Unit
        /// </summary>
        /// <param name="bytValue">The requested output mode value for the unit</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetSensorOutputMode(byte bytValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // The mode is sent as decimal text, e.g. 2 gives "MODE=2".
            WriteCmd(CommsCommonSettings.SENSOR, null, "MODE=" + bytValue, DefaultReply, 0, CallBack);
        }

        /// <summary>
        /// Gets and Sets the Sensor Board Grab Time in seconds, that is the time between taking successive samples
        /// </summary>
        /// <param name="intVal">A value in Seconds</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetGrabTime(int intVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            // The requested value is attached to the callback, so ReturnGrabTime stores what was
            // sent when the write completes.
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand, intVal);
            WriteInt(CommsCommonSettings.SENSOR, null, "GTIME=", intVal, ReturnGrabTime, CommsCommonSettings.NO_CONSTITUENT, CallBack);
        }

        /// <summary>
        /// Gets and Sets the Sensor Board Bench (Grab) Time in seconds, that is the time between taking successive samples in Bench mode
        /// </summary>
        /// <param name="intVal">A value in Seconds</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetBenchTime(int intVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand, intVal);
            WriteInt(CommsCommonSettings.SENSOR, null, "BTIME=", intVal, ReturnBenchTime, CommsCommonSettings.NO_CONSTITUENT, CallBack);
        }

        /// <summary>
        /// Gets and Sets the Sensor Board Bench (Grab) Time in seconds, that is the time between taking successive samples in Bench mode
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetBenchTime(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadInt(CommsCommonSettings.SENSOR, null, "BTIME?", ReturnBenchTime, CommsCommonSettings.NO_CONSTITUENT, CallBack);
        }

        private void ReturnBenchTime(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref intReply, CallBack) >= 0)
            {
                // After a SetBenchTime write, DataStructure holds the value that was sent, and
                // that value is stored instead of the reply. A plain read leaves DataStructure
                // null and uses the reply.
                if (CallBack.DataStructure != null)
                {
                    intReply = (int)CallBack.DataStructure;
                }
                Sensor.BenchTime = intReply;
            }
            CallbackApp(CallBack);
        }

        /// <summary>
        /// Gets and Sets the Sensor Board Grab Time in seconds, that is the time between taking successive samples
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetGrabTime(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadInt(CommsCommonSettings.SENSOR, null, "GTIME?", ReturnGrabTime, CommsCommonSettings.NO_CONSTITUENT, CallBack);
        }

        private void ReturnGrabTime(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref intReply, CallBack) >= 0)
            {
                // As with bench time, a write stores the requested grab time rather than the
                // echoed reply.
                if (CallBack.DataStructure != null)
                {
                    intReply = (int)CallBack.DataStructure;
                }
                Sensor.GrabTime = intReply;
            }
            CallbackApp(CallBack);
        }

        /// <summary>
        /// Gets and Sets the Sensor Board Bench (Grab) Time Delay in seconds, that is the time between taking successive samples in Bench mode
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetBenchDelayTime(int intVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand, intVal);
            // BDELAY exists only from firmware 4.03f and needs a product code. When the write is
            // skipped, the callback still fires so the caller's sequence does not stall, but
            // nothing is sent or stored.
            if (CommsCommonSettings.A_Minus_B(UnitDetails[(int)UnitDevices.Sensor].Version, "4.03f") >= 0 && GeneralSettings.ProductCode != CommsCommonSettings.NO_CONSTITUENT)
            {
                WriteInt(CommsCommonSettings.SENSOR, null, "BDELAY=", intVal, ReturnBenchDelayTime, CommsCommonSettings.NO_CONSTITUENT, CallBack);
            }
            else
            {
                CallbackApp(CallBack);
            }
        }

        /// <summary>
        /// Gets and Sets the Sensor Board Bench (Grab) Time Delay in seconds, that is the time between taking successive samples in Bench mode
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetBenchDelayTime(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // Firmware older than 4.03f has no BDELAY command, so a fixed delay of 5 is stored and
            // the caller is completed straight away.
            if (CommsCommonSettings.A_Minus_B(UnitDetails[(int)UnitDevices.Sensor].Version, "4.03f") >= 0)
            {
                ReadInt(CommsCommonSettings.SENSOR, null, "BDELAY?", ReturnBenchDelayTime, CommsCommonSettings.NO_CONSTITUENT, CallBack);
            }
            else
            {
                Sensor.BenchDelayTime = 5;
                CallbackApp(CallBack);
            }
        }

        private void ReturnBenchDelayTime(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref intReply, CallBack) >= 0)
            {
                // As with bench time, a write stores the requested delay rather than the echoed
                // reply.
                if (CallBack.DataStructure != null)
                {
                    intReply = (int)CallBack.DataStructure;
                }
                Sensor.BenchDelayTime = intReply;
            }
            CallbackApp(CallBack);
        }

        /// <summary>
        /// Gets the standard deviation of the values read from the Online Unit
        /// </summary>
        /// <param name="index">Index to be used in case of more than one read command</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetSensorSD(int index, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // An index at or beyond MAX_CONSTITUENTS is not sent. The callback still fires so the
            // caller is released, and no SD value is stored.
            if (index < CommsCommonSettings.MAX_CONSTITUENTS)
            {
                ReadFloat(CommsCommonSettings.SENSOR, null, "SD?" + index, ReturnSensorSD, index, CallBack);
            }
            else
            {
                CallbackApp(CallBack);
            }
        }

        private void ReturnSensorSD(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();

            if (CollectData(ref fltReply, CallBack) >= 0)
            {
                // If DataStructure is set, it replaces the reply, matching the other handlers.
                if (CallBack.DataStructure != null)
                {
                    fltReply = (float)CallBack.DataStructure;
                }
                // intCount is the constituent index passed to ReadFloat, so it selects which
                // constituent receives the SD.
                Sensor.Constituent[intCount].SD = fltReply;
            }
            CallbackApp(CallBack);
        }
        #endregion
        #region Convenience Calls
        /// <summary>
        /// Returns an english readable description of the current sensor output mode
        /// </summary>
        /// <returns></returns>
        public string GetSensorModeName()
        {
            // Any mode value not matched below, including unknown values, is reported as Online.
            switch (Sensor.OutputMode)
            {
                case (int)SensorModes.Sampler:
                    return Language.Translate("Sampler");
                case (int)SensorModes.RTA:
                    return Language.Translate("RTA");
                case (int)SensorModes.Bench:
                    return Language.Translate("Bench");
                default:
                    return Language.Translate("Online");
            }
        }
        #endregion
        #region Battery related variables

        /// <summary>
        /// Gets the maximum and minimum limits of the valid VCC battery voltage range
        /// </summary>
        public void GetVCCMaxLimits()
        {
            // These are fixed constants, not values read from the unit. PSU_Limits is overwritten
            // by whichever of the VCC, VP or VN methods ran last.
            VCC_Max_Limits.Max = CommsCommonSettings.VCC_LIMIT_MAX;
            VCC_Max_Limits.Min = CommsCommonSettings.VCC_LIMIT_MIN;
            PSU_Limits.Max = CommsCommonSettings.VCC_LIMIT_MAX;
            PSU_Limits.Min = CommsCommonSettings.VCC_LIMIT_MIN;
        }

        /// <summary>
        /// Gets the maximum and minimum limits of the valid VP battery voltage range
        /// </summary>
        public void GetVPMaxLimits()
        {
            // This also overwrites PSU_Limits, so it ends up holding the VP bounds until another
            // Get…MaxLimits call.
            VP_Max_Limits.Max = CommsCommonSettings.VP_LIMIT_MAX;
            VP_Max_Limits.Min = CommsCommonSettings.VP_LIMIT_MIN;
            PSU_Limits.Max = CommsCommonSettings.VP_LIMIT_MAX;
            PSU_Limits.Min = CommsCommonSettings.VP_LIMIT_MIN;
        }

        /// <summary>
        /// Gets the maximum and minimum limits of the valid VN battery voltage range
        /// </summary>
        public void GetVNMaxLimits()
        {
            // This also overwrites PSU_Limits with the VN bounds.
            VN_Max_Limits.Max = CommsCommonSettings.VN_LIMIT_MAX;
            VN_Max_Limits.Min = CommsCommonSettings.VN_LIMIT_MIN;
            PSU_Limits.Max = CommsCommonSettings.VN_LIMIT_MAX;
            PSU_Limits.Min = CommsCommonSettings.VN_LIMIT_MIN;
        }

        /// <summary>
        /// Sets the lower limit of the VCC battery voltage reading Range. GetVCCHi or GetVCCHiLimit will return same value
        /// </summary>
        /// <param name="fltVal">Voltage in Volts</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetVCCLo(float fltVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // WriteFloat is passed 4, where the matching reads pass 1. The same value is used for
            // every supply alarm limit write.
            WriteFloat(CommsCommonSettings.SENSOR, null, "VCCALRL=", fltVal, DefaultReply, 4, CallBack);
        }

        /// <summary>
        /// Gets the lower limit of the VCC battery voltage reading range
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetVCCLo(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(CommsCommonSettings.SENSOR, null, "VCCALRL?", GetVCCLo_, 1, CallBack);
        }

        private void GetVCCLo_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref fltReply, CallBack) >= 0)
            {
                // PSU.Min is shared by the VCC, VP and VN low reads, so it holds whichever was
                // read last.
                VCClimits.Min = fltReply;
                PSU.Min = fltReply;
            }
            CallbackApp(CallBack);
        }

        /// <summary>
        ///  Sets the upper limit of the VCC battery voltage reading Range. GetVCCLo or GetVCCLoLimit will return same value
        /// </summary>
        /// <param name="fltVal">Voltage in Volts</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetVCCHi(float fltVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteFloat(CommsCommonSettings.SENSOR, null, "VCCALRH=", fltVal, DefaultReply, 4, CallBack);
        }

        /// <summary>
        /// Gets the upper limit of the VCC battery voltage reading range
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetVCCHi(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(CommsCommonSettings.SENSOR, null, "VCCALRH?", GetVCCHi_, 1, CallBack);
        }

        private void GetVCCHi_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref fltReply, CallBack) >= 0)
            {
                // PSU.Max is shared across the VCC, VP and VN high reads in the same way.
                VCClimits.Max = fltReply;
                PSU.Max = fltReply;
            }
            CallbackApp(CallBack);
        }

        /// <summary>
        /// Sets the lower limit of the VP battery voltage reading range. GetVPHi or GetVPHiLimit return same value
        /// </summary>
        /// <param name="fltVal">Voltage in Volts</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetVPLo(float fltVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteFloat(CommsCommonSettings.SENSOR, null, "VPALRL=", fltVal, DefaultReply, 4, CallBack);
        }

        /// <summary>
        /// Gets the lower limit of the VP battery voltage reading range
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetVPLo(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(CommsCommonSettings.SENSOR, null, "VPALRL?", GetVPLo_, 1, CallBack);
        }

        private void GetVPLo_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref fltReply, CallBack) >= 0)
            {
                VPlimits.Min = fltReply;
                PSU.Min = fltReply;
            }
            CallbackApp(CallBack);
        }

        /// <summary>
        /// Sets the Upper Limit of the VP battery voltage reading range. GetVPLo or GetVPLoLimit return same value
        /// </summary>
        /// <param name="fltVal">Voltage in Volts</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetVPHi(float fltVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteFloat(CommsCommonSettings.SENSOR, null, "VPALRH=", fltVal, DefaultReply, 4, CallBack);
        }

        /// <summary>
        /// Gets the Upper Limit of the VP battery voltage reading range
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetVPHi(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(CommsCommonSettings.SENSOR, null, "VPALRH?", GetVPHi_, 1, CallBack);
        }

        private void GetVPHi_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref fltReply, CallBack) >= 0)
            {
                VPlimits.Max = fltReply;
                PSU.Max = fltReply;
            }
            CallbackApp(CallBack);
        }

        /// <summary>
        /// Sets the lower limit of the VN battery voltage reading range. GetVNHi or GetVNHiLimit will return same value
        /// </summary>
        /// <param name="fltVal">Voltage in Volts</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetVNLo(float fltVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteFloat(CommsCommonSettings.SENSOR, null, "VNALRL=", fltVal, DefaultReply, 4, CallBack);
        }

        /// <summary>
        /// Gets the lower limit of the VN battery voltage reading range
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetVNLo(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(CommsCommonSettings.SENSOR, null, "VNALRL?", GetVNLo_, 1, CallBack);
        }

        private void GetVNLo_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref fltReply, CallBack) >= 0)
            {
                VNlimits.Min = fltReply;
                PSU.Min = fltReply;
            }
            CallbackApp(CallBack);
        }

        /// <summary>
        /// Sets the upper limit of the VN battery voltage reading Range. GetVNLo or GetVNLoLimit will return same value
        /// </summary>
        /// <param name="fltVal">Voltage in Volts</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetVNHi(float fltVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteFloat(CommsCommonSettings.SENSOR, null, "VNALRH=", fltVal, DefaultReply, 4, CallBack);
        }

        /// <summary>
        /// Gets the upper limit of the VN battery voltage reading range
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetVNHi(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(CommsCommonSettings.SENSOR, null, "VNALRH?", GetVNHi_, 1, CallBack);
        }

        private void GetVNHi_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float fltReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref fltReply, CallBack) >= 0)
            {
                VNlimits.Max = fltReply;
                PSU.Max = fltReply;
            }
            CallbackApp(CallBack);
        }
        #endregion
        #region Misc commands

        /// <summary>
        /// Gets the hardware board type and compile date
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetSensorBoardType(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadByte(CommsCommonSettings.SENSOR, null, "BTYPE?", GetSensorBoardType_, (int)ReadCommand.SensorBoard, CallBack);
        }

        private void GetSensorBoardType_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            string strReply = string.Empty;
            int intReply = 0;
            byte bytReply = 0;
            // This is a five-step chain. Each step stores its reply and queues the next query
            // under the next ReadCommand value: BTYPE?, REV?, BREV?, REV?*, then COMPILETIME?.
            // Only the last step calls back to the application, so the order of the cases must
            // match the order of the queued reads.
            switch (intCount)
            {
                case (int)ReadCommand.SensorBoard:
                    if (CollectData(ref bytReply, CallBack) >= 0)
                    {
                        Sensor.BoardType = bytReply;
                    }
                    // The next read is queued whether or not this reply was collected, so one
                    // failed field does not abort the remaining reads.
                    ReadStr(CommsCommonSettings.SENSOR, null, "REV?", GetSensorBoardType_, (int)ReadCommand.SensorBoardRevStr, CallBack);
                    break;
                case (int)ReadCommand.SensorBoardRevStr:
                    if (CollectData(ref strReply, CallBack) >= 0)
                    {
                        Sensor.BoardRevStr = strReply;
                    }
                    ReadByte(CommsCommonSettings.SENSOR, null, "BREV?", GetSensorBoardType_, (int)ReadCommand.SensorBoardRev, CallBack);
                    break;
                case (int)ReadCommand.SensorBoardRev:
                    if (CollectData(ref bytReply, CallBack) >= 0)
                    {
                        Sensor.BoardRev = bytReply;
                    }
                    // REV?* is read as an integer, and only the maximum revision is stored from
                    // it.
                    ReadInt(CommsCommonSettings.SENSOR, null, "REV?*", GetSensorBoardType_, (int)ReadCommand.SensorBoardRevDefaults, CallBack);
                    break;
                case (int)ReadCommand.SensorBoardRevDefaults:
                    if (CollectData(ref intReply, CallBack) >= 0)
                    {
                        Sensor.Rev.Max = intReply;
                    }
                    ReadStr(CommsCommonSettings.SENSOR, null, "COMPILETIME?", GetSensorBoardType_, (int)ReadCommand.SensorBoardCompileTime, CallBack);
                    break;
                case (int)ReadCommand.SensorBoardCompileTime:
                    if (CollectData(ref strReply, CallBack) >= 0)
                    {
                        Sensor.CompileTime = strReply;
                    }
                    CallbackApp(CallBack);
                    break;
            }
        }

        /// <summary>
        /// Sets the Hardware Board Revision number
        /// </summary>
        /// <param name="strRev">The requested Board Revision as a String</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetSensorBoardRev(string strRev, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteCmd(CommsCommonSettings.SENSOR, null, "REV=" + strRev, DefaultReply, 0, CallBack);
        }

        /// <summary>
        /// Resets the sensor controller
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetSensorRESET(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // The reset is acknowledged through DefaultReply only. Cached sensor values are not
            // cleared here.
            WriteCmd(CommsCommonSettings.SENSOR, null, "RESET", DefaultReply, 0, CallBack);
        }
        #endregion
        #region Precision Commands
        /// <summary>
        /// Gets the display resolution applied sensor readings
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetPrecision(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // Firmware versions from 4.03 on report precision per index through DIGS?n. Earlier
            // versions only answer DIG?.
            if (CommsCommonSettings.A_Minus_B(UnitDetails[(int)UnitDevices.Sensor].Version, "4.03") >= 0)
            {
                // Reads indices 2, 1 and 0 in that order so that index 0 (TotLimits.Constituent,
                // the index ReturnPrecision finishes on) is queued last. ReturnPrecision only
                // calls back to the application when that index arrives, so the caller gets one
                // callback after all three replies.
                for (int c = 2; c >= 0; c--)
                {
                    ReadByte(CommsCommonSettings.SENSOR, null, "DIGS?" + c, ReturnPrecision, c, CallBack);
                }
            }                    
            else
            {
                ReadByte(CommsCommonSettings.SENSOR, null, "DIG?", ReturnPrecision, CommsCommonSettings.NO_CONSTITUENT, CallBack);
            }
        }

        private void ReturnPrecision(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            byte bytReply = 0;
            if(CollectData(ref bytReply, CallBack) >= 0)
            {
                // On a write, the requested value carried in DataStructure replaces the reply, so
                // the stored precision is the value that was sent.
                if (CallBack.DataStructure != null)
                {
                    bytReply = (byte)CallBack.DataStructure;
                }
                if (CommsCommonSettings.A_Minus_B(UnitDetails[(int)UnitDevices.Sensor].Version, "4.03") >= 0)
                {
                    Sensor.Precision[intCount] = bytReply;
                    // The Constituent precision is also copied into the Total slot, so Total
                    // always matches the Constituent digits on firmware that reports per index.
                    if (intCount == (int)TotLimits.Constituent)
                    {
                        Sensor.Precision[(int)TotLimits.Total] = bytReply;
                    }
                }
                else
                {
                    Sensor.Precision[(int)TotLimits.Constituent] = bytReply;
                    Sensor.Precision[(int)TotLimits.Total] = bytReply;
                    Sensor.Precision[(int)TotLimits.Specific] = bytReply;
                    Sensor.Precision[(int)TotLimits.Tspecific] = bytReply;
                }
            }

            // A multi-read GetPrecision reports to the caller once, on the Constituent reply. A
            // SetPrecision carries its written value in DataStructure, so it calls back on any
            // index.
            if (intCount == (int)TotLimits.Constituent || CallBack.DataStructure != null)
            {
               CallbackApp(CallBack);
            }
        }

        /// <summary>
        /// Sets the display resolution applied sensor readings
        /// </summary>
        /// <param name="intConst">Used to select which measurement type to affect, Constit. Specific or Total</param>
        /// <param name="bytPrec">The required display resolution to be applied</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetPrecision(int intConst, byte bytPrec, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand, bytPrec);
            // The per-index DIGS= form is used only on firmware at or above 4.03 and when a
            // product code is set. Otherwise the single DIG= form is sent, and ReturnPrecision's
            // older-firmware branch copies it to all slots.
            if(CommsCommonSettings.A_Minus_B(UnitDetails[(int)UnitDevices.Sensor].Version, "4.03") >= 0 && GeneralSettings.ProductCode != CommsCommonSettings.NO_CONSTITUENT)
            {
                // The trailing space separates the index from the value that WriteByte appends,
                // e.g. index 1 with 2 digits becomes "DIGS=1 " then 2.
                WriteByte(CommsCommonSettings.SENSOR, null, "DIGS=" + intConst + " ", bytPrec, ReturnPrecision, intConst, CallBack);
            }                    
            else
            {
                WriteByte(CommsCommonSettings.SENSOR, null, "DIG=", bytPrec, ReturnPrecision, intConst, CallBack);
            }            
        }

        /// <summary>
        /// Gets the limits of the precision (display resolution).
        /// NB The ONLY valid values are 0 and 1 as of this revision
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetPrecisionLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // Passes CommsCommonSettings.OK as the step value. The handler does not branch on it.
            ReadStr(CommsCommonSettings.SENSOR, null, "DIG?*", GetPrecisionLimits_, CommsCommonSettings.OK, CallBack);
        }

        private void GetPrecisionLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string strReply = string.Empty;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref strReply, CallBack) >= 0)
            {
                // The limits are parsed as floats, and a Default result is flagged OUT_OF_RANGE
                // the same way as the span and zero limits.
                Sensor.PrecisionLimit = GetFloatLimits(strReply);
                if (Sensor.PrecisionLimit.Default)
                {
                    CallBack.ErrorCode = CommsCommonSettings.OUT_OF_RANGE;
                }
            }
            CallbackApp(CallBack);
        }
        #endregion
        #region Photocells
        /// <summary>
        /// Enables of disables the photocell inputs of the CMP3000 unit
        /// </summary>
        /// <param name="bytVal">Specifies which of the 7 photocells to apply the enable to, as a bitmap value</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetPhotocellsEnabled(byte bytVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand, bytVal);
            // WriteInt is used even though the value is a byte. The bitmap is attached to the
            // callback so the handler can store it.
            WriteInt(CommsCommonSettings.SENSOR, null, "PCEN=", bytVal, ReturnPhotocellsEnabled, CommsCommonSettings.NO_CONSTITUENT, CallBack);
        }

        /// <summary>
        /// Toggles the enabled state of the photocells to the supplied bitmap
        /// </summary>
        /// <param name="bytVal">Specifies which of the 7 photocells to apply the toggle to, as a bitmap value</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void TogglePhotocellsEnabled(byte bytVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            // XOR flips only the bits set in bytVal against the cached enabled map. For example,
            // cached 0x05 with bytVal 0x04 gives 0x01. The cached value must be current, or the
            // wrong bits get flipped.
            byte bytNewVal = (byte)(Sensor.PhotocellsEnabled ^ bytVal);
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand, bytNewVal);
            WriteInt(CommsCommonSettings.SENSOR, null, "PCEN=", bytNewVal, ReturnPhotocellsEnabled, CommsCommonSettings.NO_CONSTITUENT, CallBack);
        }

        /// <summary>
        /// Gets the enabled status of the photocell inputs of the CMP3000 unit
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetPhotocellsEnabled(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadInt(CommsCommonSettings.SENSOR, null, "PCEN?", ReturnPhotocellsEnabled, CommsCommonSettings.NO_CONSTITUENT, CallBack);
        }

        private void ReturnPhotocellsEnabled(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int intReply = 0;
            RequestListHandling.CallDetails CallBack = new RequestListHandling.CallDetails();
            if (CollectData(ref intReply, CallBack) >= 0)
            {
                if (CallBack.DataStructure != null)
                {
                    // The requested bitmap carried in DataStructure is stored as the enabled map.
                    // The byte cast means it must have been boxed as a byte, which is how
                    // CallBacks receives bytVal here.
                    intReply = (byte)CallBack.DataStructure;
                }
                Sensor.PhotocellsEnabled = (byte)intReply;
            }
            CallbackApp(CallBack);
        }

        /// <summary>
        /// Sets the photocell's input function state. i.e. to be used to initiate a stroke event or to reset the entire unit
        /// </summary>
        /// <param name="bytVal">The desired state of the photocells input</param>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void SetPhotocellInputFunction(byte bytVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand, bytVal);
            // The requested function is attached to the callback for the handler.
            WriteByte(CommsCommonSettings.SENSOR, null, "PCFUNC=", bytVal, ReturnPhotocellInputFunction, CommsCommonSettings.NO_CONSTITUENT, CallBack);
        }

        /// <summary>
        /// Toggles the photocells input function state between reset and stroke
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void TogglePhotocellInputFunction(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            // XOR with TrueFalse.True flips between the two function states, based on the cached
            // value. For example, if True is 1, then 0 becomes 1 and 1 becomes 0.
            byte bytNewVal = (byte)(Sensor.PhotocellInputFunction ^ (byte)TrueFalse.True);
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand, bytNewVal);
            WriteByte(CommsCommonSettings.SENSOR, null, "PCFUNC=", bytNewVal, ReturnPhotocellInputFunction, CommsCommonSettings.NO_CONSTITUENT, CallBack);
        }

        /// <summary>
        /// Gets the input function of the photocells
        /// </summary>
        /// <param name="obj">Used to assist the Calling Node to ensure there is no ambiguity as to which command a particular reply belongs to</param>
        /// <param name="outCall">The method called at the end of the process steps</param>
        /// <param name="intCount">Used to indicate the state of processing. Particularly useful for multipart replies</param>
        /// <param name="ConfirmCommand">If true, will read back the requested value to confirm it set correctly</param>
        public void GetPhotocellInputFunction(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails CallBack = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // Passes ReadCommand.Photocells as the step value, where the other single reads pass
            // NO_CONSTITUENT.
            ReadByte(CommsCommonSettings.SENSOR, null, "PCFUNC?", ReturnPhotocellInputFunction, (int)ReadCommand.Photocells, CallBack);
        }
        #endregion
    }
}
