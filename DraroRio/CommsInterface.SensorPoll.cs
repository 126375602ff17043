/*
 * Sends the sensor's read and write commands and handles their replies and the regular poll data.
 * Each public request method builds the caller details with CallBacks and queues a command through
 * ReadByte, ReadStr, ReadFloat, WriteCmd or a similar call, naming a private handler together with
 * a count value. That count comes back to the handler as intCount, which uses it to tell replies
 * apart or to recover the value that was sent. Each handler pulls the reply and the caller details
 * out with CollectData, stores the result in the shared Sensor, limit or mode fields, and usually
 * ends with CallbackApp so the requesting code hears back. The poll handlers refresh the
 * constituent values, keep the rolling trend arrays and their averages, and raise status, settings
 * and poll events.
 */
using weldaRix;
using RequestListHandling = weldaRix.RequestListHandling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using WaitWindow;
using DraroRio.UnitStructures;
using ClassDef;

namespace DraroRio
    {
    public partial class CommsInterface
        {
        /// <summary>
        /// Turns the reply into the analog low limits with GetFloatLimits. If the parsed limits
        /// still have Default set, the text did not parse, so the caller is told FormatError.
        /// CallbackApp runs whether the read worked or not.
        /// </summary>
        private void GetAnalogLoLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            string Reply = string.Empty;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                AnalogLimit.Lo = GetFloatLimits(Reply);
                if (AnalogLimit.Lo.Default)
                    {
                    CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                    }
                }
            CallbackApp(CallerParameters);
            }

        /// <summary>
        /// Fills the analog source choices: keys 0 to 3 carry the four constituent names, 4 to 7
        /// the averages and 8 the board temperature. The names are read when this runs, so it must
        /// be called after Sensor.Constituent names are loaded; a BindingList lets bound controls
        /// show the new list.
        /// </summary>
        public void LoadSensorAnalogSourceList()
            {
            Sensor.AnalogSourceList = new BindingList<KeyValuePair<int, string>>
                {
                    new KeyValuePair<int, string>(0, Sensor.Constituent[0].Name),
                    new KeyValuePair<int, string>(1, Sensor.Constituent[1].Name),
                    new KeyValuePair<int, string>(2, Sensor.Constituent[2].Name),
                    new KeyValuePair<int, string>(3, Sensor.Constituent[3].Name),
                    new KeyValuePair<int, string>(4, "Avg 1"),
                    new KeyValuePair<int, string>(5, "Avg 2"),
                    new KeyValuePair<int, string>(6, "Avg 3"),
                    new KeyValuePair<int, string>(7, "Avg 4"),
                    new KeyValuePair<int, string>(8, "Board Temp"),
                };
            }
        /// <summary>
        /// Asks for the analog output mode byte with "ANMODE?". GetOutputMode_ stores the reply in
        /// OutputMode, which GetOutputModeName, ToggleAnalogOutputMode and SetAnalogOutputMode all
        /// read.
        /// </summary>
        public void GetOutputMode(byte ConObj, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadByte(ConObj, null, "ANMODE?", new RecProcess(GetOutputMode_), 0, CallerParameters);
            }

        private void GetOutputMode_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            byte bytOutput = 0;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            // OutputMode keeps its old value if the reply could not be collected.
            if (CollectData(ref bytOutput, CallerParameters) >= 0)
                {
                OutputMode = bytOutput;
                }
            CallbackApp(CallerParameters);
            }

        /// <summary>
        /// Each bit of OutputMode selects the range of one analog channel: a clear bit means 0-20
        /// mA and a set bit means 4-20 mA. For example, channel 2 with OutputMode 0x05 gives (1
        /// &lt;&lt; 2) &amp; 5 = 4, which is not zero, so the name is "4-20 mA".
        /// </summary>
        public string GetOutputModeName(byte bytAnalogChannel)
            {
            byte bytNewVal = (byte)((1 << bytAnalogChannel) & OutputMode);
            if (bytNewVal == 0)
                return "0-20 mA";
            else
                return "4-20 mA";
            }

        /// <summary>
        /// Flips the bit of SelectedAnalogOutput and sends the whole mask as two hex digits. For
        /// example, channel 1 with OutputMode 0x05 gives 2 ^ 5 = 7, so "ANMODE=07" is sent. The new
        /// mask also travels as the count, so the reply handler can store it.
        /// </summary>
        public void ToggleAnalogOutputMode(byte conObj, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            byte bytNewVal = (byte)((1 << SelectedAnalogOutput) ^ OutputMode);
            WriteCmd(conObj, null, "ANMODE=" + (bytNewVal).ToString("X2"), new RecProcess(ReturnSetAnalogOutputMode_), bytNewVal, CallerParameters);
            }

        /// <summary>
        /// Shared by the toggle and the set commands. The count is the mask that was sent, so
        /// OutputMode only takes the new value when the unit's reply was collected; a failed reply
        /// keeps the old mode and reports FormatError.
        /// </summary>
        private void ReturnSetAnalogOutputMode_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            String Reply = string.Empty;
            if (CollectData(ref Reply, CallerParameters) < 0)
                {
                CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                }
            else
                OutputMode = (byte)intCount;
            CallbackApp(CallerParameters);
            }

        public void SetAnalogOutputMode(byte conObj, byte bytChannel, byte bytMode, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            byte bytNewVal;
            // Mode 0 clears the channel bit and any other mode sets it. Clearing XORs the bit with
            // 15 to build a mask over the low four bits: channel 2 with OutputMode 0x0F gives (4 ^
            // 15) & 0x0F = 0x0B. Setting channel 1 on OutputMode 0x08 gives 2 | 8 = 0x0A.
            if (bytMode == 0)
                {
                byte bytTemp = (byte)((1 << bytChannel) ^ (byte)15);
                bytNewVal = (byte)(bytTemp & OutputMode);
                }
            else
                {
                bytNewVal = (byte)((1 << bytChannel) | OutputMode);
                }
            WriteCmd(conObj, null, "ANMODE=" + (bytNewVal).ToString("X2"), new RecProcess(ReturnSetAnalogOutputMode_), bytNewVal, CallerParameters);
            }

        public void GetSensorAnalogsEnabled(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);

            // The unit is asked with "ANDET?" only when A_Minus_B of the fluorescence unit version
            // and "4.0" is zero or more. For older versions no command goes out; 0xf marks all
            // four analog outputs enabled and the caller is answered at once.
            if (CommsCommonSettings.A_Minus_B(UnitDetails[(int)ConnectObj.Fluorescence].Version, "4.0") >= 0)
                ReadByte(1, null, "ANDET?", new RecProcess(ReturnSensorAnalogsEnabled), 1, CallerParameters);
            else
                {
                Sensor.AnalogsEnabled = 0xf;
                CallbackApp(CallerParameters);
                }
            }

        private void ReturnSensorAnalogsEnabled(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();

            byte bytTemp = 0xff;
            // A reply that could not be collected also falls back to 0xf, so a failed read leaves
            // all four outputs marked enabled.
            if (CollectData(ref bytTemp, CallerParameters) >= 0)
                Sensor.AnalogsEnabled = bytTemp;
            else
                Sensor.AnalogsEnabled = 0xf;
            CallbackApp(CallerParameters);
            }

        /// <summary>
        /// flt2or18 chooses the calibration point: exactly 2 sends "DAC2M=" and any other value
        /// sends "DAC18M=". The channel number and a space come before the float, as in "DAC2M=1 "
        /// followed by fltVal.
        /// </summary>
        public void CalibrateOutputCurrent(byte bytDestObj, float flt2or18, byte bytAnalogChannel, float fltVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            string strTemp = (flt2or18 == 2) ? "DAC2M=" : "DAC18M=";
            WriteFloat(bytDestObj, null, strTemp + bytAnalogChannel.ToString() + " ", fltVal, new RecProcess(DefaultReply), 4, CallerParameters);
            }

        public void ReleaseAnalogOutput(byte bytDestObj, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteCmd(bytDestObj, null, "ANREL", new RecProcess(DefaultReply), 0, CallerParameters);
            }

        /// <summary>
        /// blDisplayIntervalSet stays false while the four trend arrays and the timing are reset,
        /// so SensorPollResponse skips its trend update until this finishes. The interval uses
        /// integer division: 60 s with 300 trend points gives 60000 / 300 = 200 ms per point.
        /// </summary>
        public void Display_Seconds(int Interval_s, float xAxisMax)
            {
            blDisplayIntervalSet = false;
            // Clear array
            Array.Clear(Sensor.Constituent[0].Array, 0, (int)Decode.SensorDecode.TrendDataPoints);
            Array.Clear(Sensor.Constituent[1].Array, 0, (int)Decode.SensorDecode.TrendDataPoints);
            Array.Clear(Sensor.Constituent[2].Array, 0, (int)Decode.SensorDecode.TrendDataPoints);
            Array.Clear(Sensor.Constituent[3].Array, 0, (int)Decode.SensorDecode.TrendDataPoints);

            TrendInterval_ms = (Interval_s * 1000) / (int)Decode.SensorDecode.TrendDataPoints;
            // Starting the counter one above the interval means the first poll after setup already
            // exceeds it and plots a point right away.
            TrendCounter_ms = TrendInterval_ms + 1;
            StartTime = DateTime.Now;
            UpdateXaxisValues(xAxisTimeArray, xAxisMax);
            blDisplayIntervalSet = true;
            }

        /// <summary>
        /// A trigger of 0 makes the counter test in SensorPollResponse pass on every poll, so the
        /// status is requested every time.
        /// </summary>
        public void GetStatusEveryPoll()
            {
            _StatusTrigger = 0;
            }

        /// <summary>
        /// With a trigger of 4 the counter runs 0, 1, 2, 3, 4 and passes only at 4 before
        /// resetting, so the status is requested on every fifth poll.
        /// </summary>
        public void GetStatusByInterval()
            {
            _StatusTrigger = 4;
            }

        /// <summary>
        /// Handles the regular poll reply. It only acts when CollectData returns exactly six
        /// parameters, the four floats and two words of FourFloatsTwoWords; any other count drops
        /// the reply without raising events.
        /// </summary>
        public void SensorPollResponse(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            FourFloatsTwoWords FourFloats = new FourFloatsTwoWords();
            int ParametersReceived = CollectData(ref FourFloats);

            if (ParametersReceived == 6)
                {
                try
                    {
                    // The post-increment compares the old counter with the trigger; see
                    // GetStatusEveryPoll and GetStatusByInterval for the resulting rates.
                    if (bytStatusCounter++ >= _StatusTrigger)
                        {
                        bytStatusCounter = 0;
                        GetSensorStatus();
                        }
                    // Word2 is treated as the settings checksum; a change raises the
                    // settings-changed event through CheckParamChanged.
                    CheckParamChanged(FourFloats.Word2);

                    switch (Sensor.OutputMode)
                        {

                        // The output mode decides which status check runs on this poll. Mode 0
                        // clears the saved sample mode status and raises a status event when
                        // Sensor.Status no longer matches LocalSavedSensorStatus.
                        case 0:
                            SavedSampleModeStatus = 0;
                            // Check for status change event
                            if (LocalSavedSensorStatus != Sensor.Status)
                                {
                                FireSensorStatusChanged();
                                }
                            break;

                        case 4:
                            // In mode 4 the counter is reset to 2 after it reaches zero, so "RTA?"
                            // is sent on every second poll and FireRTA_ModeCount handles the
                            // reply.
                            if (--RTA_MODE_Count == 0)
                                {
                                RTA_MODE_Count = 2;
                                RequestListHandling.CallDetails RtaCallerParameters = CallBacks(null, null, 0, false);
                                ReadInt(1, null, "RTA?", new RecProcess(FireRTA_ModeCount), 0, RtaCallerParameters);
                                }
                            break;

                        default:
                            // Every other mode compares the sample mode status, set by
                            // GetSensorStatus_, with the saved copy and raises an event when they
                            // differ.
                            if (SampleModeStatus != SavedSampleModeStatus)
                                FireSampleModeStatusChanged();
                            break;
                        }

                    int i;
                    // The four floats of the reply become the current single value of each
                    // constituent, and UpdateYvalues adds these values to the trend.
                    for (i = 0; i < (int)Decode.SensorDecode.FluorescenceBasic4; i++)
                        Sensor.Constituent[i].Single = FourFloats.Floatx4[i];

                    // The trend is skipped for the RF test link mode and until Display_Seconds has
                    // set the interval.
                    if (blDisplayIntervalSet & (Sensor.OutputMode != (byte)SensorDataOutput.Features.RfTestLink))
                        {
                        TimeSpan TimeSpanInterval = DateTime.Now.Subtract(StartTime);
                        StartTime = DateTime.Now;
                        // Elapsed time builds up in TrendCounter_ms, and subtracting one interval
                        // keeps the remainder for the next point. With a 200 ms interval, a
                        // counter at 150 and a poll 120 ms later, 270 passes 200, one point is
                        // added and the counter becomes 70.
                        TrendCounter_ms = TrendCounter_ms + (int)TimeSpanInterval.TotalMilliseconds;
                        if (TrendCounter_ms > TrendInterval_ms & blDisplayIntervalSet)
                            {
                            TrendCounter_ms = TrendCounter_ms - TrendInterval_ms;
                            UpdateYvalues((int)Decode.SensorDecode.FluorescenceBasic4);
                            }
                        }

                    // The handler is copied to a local so the null check and the call use the same
                    // delegate.
                    EventHandler EvntHandler = PollResponseHandler;
                    if (EvntHandler != null)
                        {
                        EvntHandler(null, EventArgs.Empty);
                        }
                    }
                catch (Exception e)
                    {
                    // Any exception in the processing is reported as a status message instead of
                    // leaving this reply handler.
                    ComAsync.DisplayStatusMessage(InterfaceID, "SensorPollResponse " + InterfaceID + " " + e.Message, (byte)CommsAsyncClass.CommErrors.MsgErr);
                    }
                }
            }

        /// <summary>
        /// Handles the poll reply in RF mode, which arrives as one line of words separated by
        /// spaces. Only the word at position BasicPollRf1 is used, as the value of constituent 0.
        /// </summary>
        public void SensorRfPollResponse(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            string strData = string.Empty;
            int ParametersReceived = CollectData(ref strData);

            if (ParametersReceived >= 0)
                {
                try
                    {
                    string[] separators = {" "};
                    string[] words = strData.Split(separators, StringSplitOptions.None);

                    // float.TryParse sets the value to 0 when the word does not parse. A reply
                    // with too few words throws on the index and ends up in the catch below.
                    float.TryParse(words[(int)Decode.SensorDecode.BasicPollRf1], System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture,
                        out Sensor.Constituent[0].Single);
                    SensorConnectionStatus = "Online";
                    
                    // A fixed checksum of 1 is passed, so the settings event fires only when the
                    // stored checksum was different, such as on the first RF reply after a normal
                    // poll.
                    ushort bytSdValriviaTXT = 1;
                    CheckParamChanged(bytSdValriviaTXT);

                    EventHandler EvntHandler = PollResponseHandler;
                    if (EvntHandler != null)
                        {
                        EvntHandler(null, EventArgs.Empty);
                        }
                    }
                catch (Exception e)
                    {
                    ComAsync.DisplayStatusMessage(InterfaceID, "SensorRfPollResponse scan data " + InterfaceID + " " + e.Message, (byte)CommsAsyncClass.CommErrors.MsgErr);
                    }
                }
            }

        /// <summary>
        /// The new checksum is stored even when SettingsChangedEventEnabled is false. A change seen
        /// while the event is off is therefore not reported later.
        /// </summary>
        void CheckParamChanged(ushort SD_CheckSum)
            {
            if (SD_CheckSum != CurrentParamCheckSum)
                {
                CurrentParamCheckSum = SD_CheckSum;
                if (SettingsChangedEventEnabled)
                    FireSettingsChangeEvent();
                }
            }

        /// <summary>
        /// Adds the current single values to the trend arrays of the first numFloats constituents
        /// and updates their running averages. Constituent 0 decides whether the arrays are full:
        /// its first null slot is where the new point goes.
        /// </summary>
        private void UpdateYvalues(int numFloats)
            {
            bool blScrollDone = true;
            double[] Total = new double[(int)Decode.SensorDecode.FluorescenceBasic4] { 0, 0, 0, 0 };
            int i = 0;
            int j;
            byte k;

            // Before a free slot is found, each filled point of all four constituents is added to
            // Total. i ends as the number of points including the new one.
            for (j = 0; j < (int)Decode.SensorDecode.TrendDataPoints; j++)
                {
                i = j + 1;
                // For example, with 1, 2, 3 already stored and a new value of 4, the slot is j =
                // 3, i = 4, Total becomes 10 and the average is 2.5.
                if (Sensor.Constituent[0].Array[j] == null)
                    {
                    for (k = 0; k < numFloats; k++)
                        {
                        Sensor.Constituent[k].Array[j] = Sensor.Constituent[k].Single;
                        Total[k] += Sensor.Constituent[k].Single;
                        Sensor.Constituent[k].Average = (float)(Total[k] / i);
                        }
                    blScrollDone = false;
                    break;
                    }
                else
                    {
                    Total[0] += (float)Sensor.Constituent[0].Array[j];
                    Total[1] += (float)Sensor.Constituent[1].Array[j];
                    Total[2] += (float)Sensor.Constituent[2].Array[j];
                    Total[3] += (float)Sensor.Constituent[3].Array[j];
                    }
                }
            // No null slot was found, so the arrays are full and scroll. The oldest point is taken
            // off the total, every point moves down one place, and the new value goes in the last
            // slot. The average is over all TrendDataPoints. For example, with three points 1, 2,
            // 3 and a new value of 4: 6 - 1 + 4 = 9, an average of 3.
            if (blScrollDone)
                {
                for (k = 0; k < numFloats; k++)
                    {
                    Total[k] -= (float)Sensor.Constituent[k].Array[0];
                    float[] FloatArray = new float[(int)Decode.SensorDecode.TrendDataPoints];
                    // The array is first copied out to a float[] and then copied back shifted by
                    // one, so overlapping slots are never read after being overwritten.
                    Array.Copy(Sensor.Constituent[k].Array, FloatArray, (int)Decode.SensorDecode.TrendDataPoints);
                    Array.Copy(FloatArray, 1, Sensor.Constituent[k].Array, 0, (int)Decode.SensorDecode.TrendDataPoints - 1);
                    Sensor.Constituent[k].Array[((int)Decode.SensorDecode.TrendDataPoints - 1)] = Sensor.Constituent[k].Single;
                    Total[k] += Sensor.Constituent[k].Single;
                    Sensor.Constituent[k].Average = (float)(Total[k] / i);
                    }
                }
            }

        /// <summary>
        /// Spreads the time axis evenly from zero. For example, Time 60 with four slots gives 0,
        /// 15, 30 and 45, so the last slot sits one step short of Time. A Time of zero or less
        /// leaves the array as it was.
        /// </summary>
        private void UpdateXaxisValues(object[] fltArray, float Time = 0)
            {
            if (Time > 0)
                {
                for (var i=0; i < fltArray.Length; i++)
                    fltArray[i] = ((Time / fltArray.Length) * i);
                }
            }

        /// <summary>
        /// Reads the range allowed for the constants with "C1*0"; the reply is parsed like the
        /// other limit strings.
        /// </summary>
        public void GetConstantLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(1, null, "C1*0", new RecProcess(GetConstantLimits_), 0, CallerParameters, 1);
            }

        private void GetConstantLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            string Reply = string.Empty;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                Sensor.ConstantLimits = GetFloatLimits(Reply);
                if (Sensor.ConstantLimits.Default)
                    {
                    CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                    }
                }
            CallbackApp(CallerParameters);
            }

        /// <summary>
        /// Queues two float reads for each index below CalibrationNameMax: "C{n}?{constituent}" for
        /// the unit constant and "K{n}?{constituent}" for the cal constant. ConstantsStructure
        /// carries the type, index and constituent into CallBacks, so GetConstants_ knows which
        /// cell to fill.
        /// </summary>
        public void GetConstants(sbyte ConstituentIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false, RecProcess ProgressMethod = null)
            {
            ConstantsRef ConstantsStructure = new ConstantsRef();

            string cmd;
            sbyte bytCount = 0;
            for (; bytCount < (int)Decode.Constants.CalibrationNameMax; bytCount++)
                {
                cmd = "C" + bytCount.ToString() + "?" + ConstituentIndex.ToString();
                ConstantsStructure.Type = (int)Decode.ConstantType.ConstUnit;
                ConstantsStructure.Index = bytCount;
                ConstantsStructure.Constituent = ConstituentIndex;

                RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand, ConstantsStructure, ProgressMethod);
                ReadFloat(1, null, cmd, new RecProcess(GetConstants_), bytCount, CallerParameters);

                cmd = "K" + bytCount.ToString() + "?" + ConstituentIndex.ToString();
                ConstantsStructure.Type = (int)Decode.ConstantType.ConstCal;
                ConstantsStructure.Index = bytCount;
                ConstantsStructure.Constituent = ConstituentIndex;

                RequestListHandling.CallDetails ConstCalCallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand, ConstantsStructure, ProgressMethod);
                // The K reads take counts offset by CalibrationNameMax. With N names, the C reads
                // use 0 to N-1 and the K reads use N to 2N-1, so every count is different and the
                // largest belongs to the last K read.
                ReadFloat(1, null, cmd, new RecProcess(GetConstants_), bytCount + (int)Decode.Constants.CalibrationNameMax, ConstCalCallerParameters);
                }
            }

        /// <summary>
        /// Stores each reply in Constants[Index, Type] of the constituent named in the request's
        /// data structure. A reply that was not collected leaves its cell unchanged.
        /// </summary>
        private void GetConstants_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            float Reply = 0;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();

            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                ConstantsRef ConstantsStructure = (ConstantsRef)CallerParameters.DataStructure;
                Sensor.Constituent[ConstantsStructure.Constituent].Constants[ConstantsStructure.Index, ConstantsStructure.Type] = Reply;
                }

            // The progress method runs once per reply, whether it was stored or not, so a progress
            // bar can count the requests.
            if (CallerParameters.StatusUpdate != null)
                CallerParameters.StatusUpdate(-1, 0, null);

            // The application callback runs only once, on the reply whose count equals
            // CalibrationNameMax × ConstUnitCalsPerConsituent − 1. The replies before it only
            // update progress.
            if (intCount == ((int)Decode.Constants.CalibrationNameMax * (int)Decode.Constants.ConstUnitCalsPerConsituent) - 1)
                {
                CallbackApp(CallerParameters);
                }
            }

        /// <summary>
        /// strCmd must already hold the whole command prefix, such as a "C" or "K" assignment; only
        /// the float is added here.
        /// </summary>
        public void SetConstant(float fltVal, string strCmd, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteFloat(1, null, strCmd, fltVal, new RecProcess(DefaultReply), 4, CallerParameters);
            }

        public void SetConstituentName(sbyte bytIndex, string strName, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // The conditional covers the whole right side: index 3 sends just "TNAME=", and every
            // other index sends "NAME=" followed by the index and a space.
            string cmd = (bytIndex == 3) ? "TNAME=" : "NAME=" + bytIndex.ToString() + " ";
            // NeedsHexPrefix returns three parts. Item1 goes before the command, Item2 after it in
            // place of the raw name, and Item3 is the final WriteCmd argument.
            var Prefix = NeedsHexPrefix(strName);
            WriteCmd(1, null, Prefix.Item1 + cmd + Prefix.Item2, new RecProcess(DefaultReply), 0, CallerParameters, Prefix.Item3);
            }

        public void SetConstituentUnits(sbyte bytIndex, string strName, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // Same split as the name command: index 3 uses "TUNITS=" and every other index uses
            // "UNITS=" with the index and a space, followed by the unit text.
            string cmd = (bytIndex == 3) ? "TUNITS=" : "UNITS=" + bytIndex.ToString() + " ";
            WriteCmd(1, null, cmd + strName, new RecProcess(DefaultReply), 0, CallerParameters, 1);
            }

        public void GetContituentLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(1, null, "NAME?*", new RecProcess(GetContituentLimits_), 0, CallerParameters, 1);
            }

        /// <summary>
        /// Parses the reply to "NAME?*" as a whole number into ConstituentMax. A reply that is not
        /// an integer sets ConstituentMax to 0 and reports FormatError.
        /// </summary>
        private void GetContituentLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            string Reply = string.Empty;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                if (!int.TryParse(Reply, out ConstituentMax))
                    {
                    CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                    }
                }
            CallbackApp(CallerParameters);
            }

        /// <summary>
        /// Type 3 reads the temperature unit range with "TUNITS?*" and every other type reads
        /// "UNITS?*". The type is also the count, so the handler knows which maximum to fill.
        /// </summary>
        public void GetConstituentUnitsLimits(sbyte ConsitType, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            string strExtension = (ConsitType == 3) ? "TUNITS?*" : "UNITS?*";
            ReadStr(1, null, strExtension, new RecProcess(GetConstituentUnitsLimits_), ConsitType, CallerParameters, 1);
            }

        private void GetConstituentUnitsLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            string strTemp = string.Empty;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            if (CollectData(ref strTemp, CallerParameters) >= 0)
                {
                // The count is compared with ConstituentType.Temperature to choose between
                // TemperatureUnitMax and ConstituentUnitMax; a reply that does not parse reports
                // FormatError.
                if (intCount == (int)ConstituentType.Temperature)
                    {
                    if (!int.TryParse(strTemp, out TemperatureUnitMax))
                        {
                        CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                        }
                    }
                else
                    {
                    if (!int.TryParse(strTemp, out ConstituentUnitMax))
                        {
                        CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                        }
                    }
                }
            CallbackApp(CallerParameters);
            }

        /// <summary>
        /// The value written is also given to CallBacks as the data structure, so ReturnDamp stores
        /// it once the unit answers. Constituents 0 to 2 use "DAMP=" with the index and 3 uses
        /// "TDAMP=". Any other index sends nothing and answers the caller at once.
        /// </summary>
        public void SetDamp(float fltValue, sbyte bytConst, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand, fltValue);
            switch (bytConst)
                {
                case 0:
                case 1:
                case 2:
                    WriteFloat(1, null, "DAMP=" + bytConst.ToString() + " ", fltValue, new RecProcess(ReturnDamp), bytConst, CallerParameters);
                    break;

                case 3:
                    WriteFloat(1, null, "TDAMP=", fltValue, new RecProcess(ReturnDamp), bytConst, CallerParameters);
                    break;

                default:
                    CallbackApp(CallerParameters);
                    break;
                }
            }

        public void GetDamp(sbyte Constituent, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // Index 3 reads "TDAMP?" and every other index reads "DAMP?" followed by the index.
            // The index is also the count, which ReturnDamp uses to pick the constituent.
            string strTemp = (Constituent != 3) ? "DAMP?" + Constituent.ToString() : "TDAMP?";
            ReadFloat(1, null, strTemp, new RecProcess(ReturnDamp), Constituent, CallerParameters);
            }

        /// <summary>
        /// Handles both damping reads and writes. After a write, the data structure holds the value
        /// that was sent and replaces the reply. After a read none is attached, so the value
        /// reported by the unit is stored.
        /// </summary>
        private void ReturnDamp(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            float Reply = 0;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                if (CallerParameters.DataStructure != null)
                    Reply = (float)CallerParameters.DataStructure;

                Sensor.Constituent[intCount].Damp = Reply;
                }
            CallbackApp(CallerParameters);
            }

        public void GetFakeBoardTemp(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(1, null, "BTEMP?", new RecProcess(GetFakeBoardTemp_), 0, CallerParameters);
            }

        /// <summary>
        /// A collected reading goes both to the caller's Response and to FakeBoardTemp; on failure
        /// both keep their previous values.
        /// </summary>
        private void GetFakeBoardTemp_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            float Reply = 0;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                CallerParameters.Response = Reply;
                FakeBoardTemp = Reply;
                }
            CallbackApp(CallerParameters);
            }

        public void GetCoolerTemp(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(1, null, "TEMP?", new RecProcess(GetCoolerTemp_), 0, CallerParameters);
            }

        /// <summary>
        /// Same pattern for "TEMP?": the value goes to both Response and CoolerTemp.
        /// </summary>
        private void GetCoolerTemp_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            float Reply = 0;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                CallerParameters.Response = Reply;
                CoolerTemp = Reply;
                }
            CallbackApp(CallerParameters);
            }

        public void SetRPMTarget(int intTarget, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteInt(1, null, "RTARG=", intTarget, new RecProcess(DefaultReply), 3, CallerParameters);
            }

        public void GetRPM(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadWord(1, null, "RPM?", new RecProcess(GetRPM_), 0, CallerParameters);
            }

        /// <summary>
        /// The speed is read as a 16-bit word and stored in Sensor.MotorRPM as well as the caller's
        /// Response.
        /// </summary>
        private void GetRPM_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            ushort Reply = 0;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                CallerParameters.Response = Reply;
                Sensor.MotorRPM = Reply;
                }
            CallbackApp(CallerParameters);
            }

        public void GetRPMLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(1, null, "RTARG?*", new RecProcess(GetRPMLimits_), 0, CallerParameters, 1);
            }

        /// <summary>
        /// The "RTARG?*" reply is parsed into the RPM target range; Default still being set after
        /// parsing means the text did not parse.
        /// </summary>
        private void GetRPMLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            string Reply = string.Empty;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                Sensor.RPM_TargetLimits = GetFloatLimits(Reply);
                if (Sensor.RPM_TargetLimits.Default)
                    {
                    CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                    }
                }
            CallbackApp(CallerParameters);
            }

        public void GetFilterGain(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(1, null, "GAIN?", new RecProcess(GetFilterGain_), 0, CallerParameters);
            }

        /// <summary>
        /// The gain goes to both Response and FilterGain only when the reply was collected.
        /// </summary>
        private void GetFilterGain_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            float Reply = 0;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();

            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                CallerParameters.Response = Reply;
                FilterGain = Reply;
                }
            CallbackApp(CallerParameters);
            }

        public void GetIntExtFilters(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(1, null, "FILTER?*", new RecProcess(GetIntExtFilters_), 0, CallerParameters, 1);
            }

        /// <summary>
        /// Reads up to FilterConstants.Max space-separated values into FilterArray and scales each
        /// parsed one by a fixed factor. Slots beyond the number of words keep their old values. A
        /// word that fails to parse sets that slot to 0 and reports FormatError, and the remaining
        /// words are still read.
        /// </summary>
        private void GetIntExtFilters_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            string Reply = string.Empty;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();

            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                string[] separators = { " " };
                string[] words = Reply.Split(separators, StringSplitOptions.None);
                for (int i = 0; i < (int)Decode.FilterConstants.Max; i++)
                    {
                    if (i < words.Length)
                        {
                        if (float.TryParse(words[i], System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out FilterArray[i]))
                            FilterArray[i] = 0.0012210013F * FilterArray[i];
                        else
                            {
                            CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                            }
                        }
                    }
                }
            CallbackApp(CallerParameters);
            }

        /// <summary>
        /// Requests the status word and the sample mode byte as one binary read.
        /// </summary>
        public void GetSensorStatus(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            BinReadWordandByte(1, null, 11, 3, "SUBS_OBJ", new RecProcess(GetSensorStatus_), 0, CallerParameters);
            }

        private void GetSensorStatus_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            WordAndByte Reply = new WordAndByte();
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            // Both values are taken only when exactly two items come back, so a short reply leaves
            // the previous status unchanged.
            if (CollectData(ref Reply, CallerParameters) == 2)
                {
                Sensor.Status = Reply.Wordx1;
                SampleModeStatus = Reply.Bytex1;
                }
            CallbackApp(CallerParameters);
            }

        /// <summary>
        /// Queues the three supply limit reads with the same caller details. Each count is a
        /// TrioResponses value that GetPSU_Limits_ uses to know which limits arrived.
        /// </summary>
        public void GetPSU_Limits(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(1, null, "VCC?*", new RecProcess(GetPSU_Limits_), (int)TrioResponses.Vcc, CallerParameters, 1);
            ReadStr(1, null, "VP?*", new RecProcess(GetPSU_Limits_), (int)TrioResponses.Vp, CallerParameters, 1);
            ReadStr(1, null, "VN?*", new RecProcess(GetPSU_Limits_), (int)TrioResponses.Vn, CallerParameters, 1);
            }

        /// <summary>
        /// The Vcc and Vp replies only store their limits. Only the Vn reply calls CallbackApp, so
        /// the caller is answered once, when the Vn reply is handled.
        /// </summary>
        private void GetPSU_Limits_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            string Reply = string.Empty;
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();

            switch (intCount)
                {
                case (int)TrioResponses.Vcc:
                    if (CollectData(ref Reply, CallerParameters) >= 0)
                        {
                        VCClimits = GetFloatLimits(Reply);
                        if (VCClimits.Default)
                            {
                            CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                            return;
                            }
                        }
                    break;

                case (int)TrioResponses.Vp:
                    if (CollectData(ref Reply, CallerParameters) >= 0)
                        {
                        VPlimits = GetFloatLimits(Reply);
                        if (VPlimits.Default)
                            {
                            CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                            return;
                            }
                        }
                    break;

                case (int)TrioResponses.Vn:
                    if (CollectData(ref Reply, CallerParameters) >= 0)
                        {
                        VNlimits = GetFloatLimits(Reply);
                        if (VNlimits.Default)
                            {
                            CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                            }
                        }
                    CallbackApp(CallerParameters);
                    break;
                }
            }

        /// <summary>
        /// Queues the three supply voltage reads and then GetMaxSignal. GetPSU_ never calls
        /// CallbackApp; the caller's sender, delegate and counter are handed to GetMaxSignal
        /// instead, with ConfirmCommand false.
        /// </summary>
        public void GetPSU(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadFloat(1, null, "VCC?", new RecProcess(GetPSU_), (int)TrioResponses.Vcc, CallerParameters);
            ReadFloat(1, null, "VP?", new RecProcess(GetPSU_), (int)TrioResponses.Vp, CallerParameters);
            ReadFloat(1, null, "VN?", new RecProcess(GetPSU_), (int)TrioResponses.Vn, CallerParameters);
            GetMaxSignal(CallerParameters.frmSender, CallerParameters.delMethod, CallerParameters.delCounter, false);
            }

        private void GetPSU_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            float Reply = 0;

            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            // The count tells which voltage this reply holds. A reply that was not collected
            // leaves that voltage unchanged.
            switch (intCount)
                {
                case (int)TrioResponses.Vcc:
                    if (CollectData(ref Reply, CallerParameters) >= 0)
                        VCC = Reply;
                    break;

                case (int)TrioResponses.Vp:
                    if (CollectData(ref Reply, CallerParameters) >= 0)
                        VP = Reply;
                    break;

                case (int)TrioResponses.Vn:
                    if (CollectData(ref Reply, CallerParameters) >= 0)
                        VN = Reply;
                    break;
                }
            }

        public void GetCalNameMaxLength(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
            {
            RequestListHandling.CallDetails CallerParameters = CallBacks(obj, outCall, intCount, ConfirmCommand);
            ReadStr(1, null, "PROD?*", new RecProcess(GetCalNameLength_), 0, CallerParameters, 1);
            }

        /// <summary>
        /// Parses the "PROD?*" reply as a whole number into Sensor.CalNameMax. A reply that is not
        /// an integer sets it to 0 and reports FormatError.
        /// </summary>
        private void GetCalNameLength_(int intCount = -1, int ErrCode = 0, object Response = null)
            {
            RequestListHandling.CallDetails CallerParameters = new RequestListHandling.CallDetails();
            string Reply = string.Empty;
            if (CollectData(ref Reply, CallerParameters) >= 0)
                {
                if (!int.TryParse(Reply, out Sensor.CalNameMax))
                    {
                    CallerParameters.ErrorCode = (byte)ErrorCodes.FormatError;
                    }
                }
            CallbackApp(CallerParameters);
            }
        }
    }
