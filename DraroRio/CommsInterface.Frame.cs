/*
 * Sends text commands to an attached frame unit, mostly destination object 3, and stores the
 * replies in Frame, Sensor and CommsInterface properties. Each public Get or Set method builds its
 * CallDetails through CallBacks, then queues a ReadX or WriteX call that names a command string, a
 * private reply handler and an intCount tag. When the reply arrives, the handler creates a fresh
 * CallDetails, fills it through CollectData, updates cached state only when CollectData returns
 * zero or more, and in most cases ends with CallbackApp so the caller's callback runs. Firmware
 * versions compared through A_Minus_B choose between command forms or skip the unit entirely, and
 * a lazily built table lists the scan log parameters.
 */
using System.Data;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using weldaRix;
using RequestListHandling = weldaRix.RequestListHandling;
using System.Security.Cryptography;

namespace DraroRio
{
    /// <summary>
    /// Common application interface for all comms to units attached
    /// Runs the commands created in the unit specific code
    /// </summary>
    public partial class CommsInterface
    {
        #region GENERAL

        #region CommandFunctions

        /// <summary>
        /// The mode is sent as one byte and is also handed to CallBacks, so the write's CallDetails
        /// carries the requested value alongside the reply that ReturnScanMode handles.
        /// </summary>
        public void SetScanMode(ClassDef.ScanMode mode, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            byte value = (byte)mode;
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand, value);
            WriteInt(3, null, "SMODE=", value, ReturnScanMode, 0, callInfo);
        }
        public void GetScanMode(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadInt(3, null, "SMODE?", ReturnScanMode, 0, callInfo);
        }
        /// <summary>
        /// Shared by SetScanMode and GetScanMode. A non-null DataStructure takes the place of the
        /// collected reply, and it must be a boxed byte because unboxing to byte fails for any
        /// other type. For example, DataStructure holding 2 sets CurrentMode to (ScanMode)2. On a
        /// failed collect the old mode is kept, but CallbackApp still runs so the caller is always
        /// answered.
        /// </summary>
        private void ReturnScanMode(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            int intCount2 = 0;
            if (CollectData(ref intCount2, callInfo) >= 0)
            {
                if(callInfo.DataStructure != null)
                    intCount2 = (byte)callInfo.DataStructure;

                Frame.CurrentMode = (ClassDef.ScanMode)intCount2;
            }   
            CallbackApp(callInfo);
        }
        /// <summary>
        /// The write goes to destination 4 with tag 1, so its reply takes the same first step as a
        /// read, including the TOKEN write that follows.
        /// </summary>
        public void SetFieledbusZonesSource(byte FieledbusZonesSourceTo, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand, FieledbusZonesSourceTo);
            WriteInt(4, null, "ZONSRC=", FieledbusZonesSourceTo, ReturnFieledbusZonesSource, 1, callInfo);
        }
        /// <summary>
        /// Tag 1 starts the two-step sequence in ReturnFieledbusZonesSource; another starting tag
        /// would match no case there and no callback would run.
        /// </summary>
        public void GetFieledbusZonesSource(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadInt(4, null, "ZONSRC?", ReturnFieledbusZonesSource, 1, callInfo);
        }
        /// <summary>
        /// Works as a two-step sequence keyed on intCount. Step 1 handles the ZONSRC reply and, on
        /// success, chains a TOKEN=1 write with tag 2 that reuses the same callInfo, so the caller
        /// is only called back after step 2. A tag other than 1 or 2 does nothing and calls nobody
        /// back.
        /// </summary>
        private void ReturnFieledbusZonesSource(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            int intCount2 = 0;
            switch (intCount)
            {
                case 1: // Check if mode is set on unit
                    if (CollectData(ref intCount2, callInfo) >= 0)
                    {
                        // As in ReturnScanMode, DataStructure must hold a boxed byte when it is
                        // set, which the Set path supplies.
                        if (callInfo.DataStructure != null)
                            intCount2 = (byte)callInfo.DataStructure;

                        // Any successful reply marks the fieldbus as present. Only the source
                        // value 6 counts as PC, so a reply of 6 gives true and a reply of 3 gives
                        // false.
                        Frame.FieldbusPresent = true;
                        Frame.FieldBusZoneSourcePC = intCount2 == 6;

                        // CallbackApp is deliberately not called here; the TOKEN reply, handled as
                        // case 2, makes the callback once.
                        WriteInt(4, null, "TOKEN=", 1, ReturnFieledbusZonesSource, 2, callInfo);
                    }
                    else
                    {
                        // A failed ZONSRC reply is taken to mean there is no fieldbus, so both
                        // flags are cleared and the caller is answered at once without writing the
                        // token.
                        Frame.FieldbusPresent = false;
                        Frame.FieldBusZoneSourcePC = false;
                        CallbackApp(callInfo);
                    }
                    break;
                case 2: // data returned after writing bit
                    // The TOKEN reply is collected only to complete callInfo; its result does not
                    // change any state and the callback runs either way.
                    CollectData(ref intCount2, callInfo);
                    CallbackApp(callInfo);
                    break;
            }
        }
        public void SetGlobalMAPMode(byte bytVal, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand, bytVal);
            WriteByte(3, null, "MPEN=", bytVal, ReturnGlobalMAPMode, 0, callInfo);
        }
        public void GetGlobalMAPMode(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            // Only SFC frames, or other frames whose version is at least 4.02b (A_Minus_B zero or
            // more), are asked for MPEN. Older units get no traffic at all.
            if ((Frame.FrameType == UnitStructures.enFrameType.SFC) || (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "4.02b") >= 0))
            {
                ReadByte(3, null, "MPEN?", ReturnGlobalMAPMode, 0, callInfo);
                return;
            }
            // Units without the command are treated as having MAP mode 0, and the caller is still
            // called back.
            GlobalMAPMode = 0;
            CallbackApp(callInfo);
        }
        /// <summary>
        /// Unlike the scan mode handler, a failed collect here resets GlobalMAPMode to 0 instead of
        /// keeping the previous value.
        /// </summary>
        private void ReturnGlobalMAPMode(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            byte bytTmpMAPMode = 0;

            if (CollectData(ref bytTmpMAPMode, callInfo) >= 0)
            {
                if (callInfo.DataStructure != null)
                    bytTmpMAPMode = (byte)callInfo.DataStructure;

                GlobalMAPMode = bytTmpMAPMode;
            }
            else
                GlobalMAPMode = 0;

            CallbackApp(callInfo);
        }
        public void SetOverRun(float fltValue, int index, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand, fltValue);
            string strCmd = "CELOV=";
            // Decides whether CELOV takes a cell index. SFC from 1.04, HMR from 5.09 and OSP from
            // 4.09c qualify as minimums, but PSCZONE qualifies only at the exact versions listed,
            // using a zero result rather than a lower bound. This condition list must match the
            // one in GetOverRun, or writes and reads would address cells differently.
            if (((Frame.FrameType == UnitStructures.enFrameType.SFC) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "1.04") >= 0))
                || ((Frame.FrameType == UnitStructures.enFrameType.HMR) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "5.09") >= 0))
                || ((Frame.FrameType == UnitStructures.enFrameType.OSP) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "4.09c") >= 0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "4.09b") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "5.06") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "5.07") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "5.08") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "1.01") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "1.02") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "1.03") == 0.0))){
                // On a qualifying unit, index 1 turns the prefix into "CELOV=1 ", with the
                // trailing space separating it from the value. Otherwise index is not sent and
                // serves only as the reply tag.
                strCmd += index + " ";
            }
            // The index is also passed as the tag, so ReturnOverRun stores the reply in
            // OverRun[index] even when the unit received no index.
            WriteFloat(3, null, strCmd, fltValue, ReturnOverRun, index, callInfo);
        }
        public void GetOverRun(int index, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            string strCmd = "CELOV?";
            // Cleared first so that the flag reflects the outcome of this call's version check,
            // not that of an earlier unit or connection.
            Frame.SecondCellOverrunEnabled = false;
            if (((Frame.FrameType == UnitStructures.enFrameType.SFC) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "1.04") >= 0))
                || ((Frame.FrameType == UnitStructures.enFrameType.HMR) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "5.09") >= 0))
                || ((Frame.FrameType == UnitStructures.enFrameType.OSP) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "4.09c") >= 0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "4.09b") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "5.06") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "5.07") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "5.08") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "1.01") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "1.02") == 0.0))
                || ((Frame.FrameType == UnitStructures.enFrameType.PSCZONE) && (CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, "1.03") == 0.0))){
                Frame.SecondCellOverrunEnabled = true;
                // No space is added in the query form, so index 1 gives "CELOV?1".
                strCmd += index;
            }
            ReadFloat(3, null, strCmd, ReturnOverRun, index, callInfo);
        }
        /// <summary>
        /// intCount is the cell index from the Set or Get call and must be a valid position in
        /// Frame.OverRun. The stored value goes through Display_mm, so the array holds display
        /// distances rather than the raw reply.
        /// </summary>
        private void ReturnOverRun(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            float tmpOverRun = 0;

            if (CollectData(ref tmpOverRun, callInfo) >= 0)
            {
                if(callInfo.DataStructure != null)
                    tmpOverRun = (float)callInfo.DataStructure;

                Frame.OverRun[intCount] = ImperialMetric.Distance.Display_mm(tmpOverRun);
            }
            CallbackApp(callInfo);
        }
        public void GetOverRunLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            // The "?*" form asks for the limits as text, and GetFloatLimits parses them in the
            // handler.
            ReadStr(3, null, "CELOV?*", GetOverRunLimits_, 0, callInfo, 1);
        }
        /// <summary>
        /// When GetFloatLimits reports Default, ErrorCode is set to 2 before the callback so the
        /// caller can tell fallback limits from real ones. Min and Max are converted to display
        /// units in either case.
        /// </summary>
        private void GetOverRunLimits_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            string strResponse = string.Empty;

            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            if (CollectData(ref strResponse, callInfo) >= 0)
            {
                Frame.OverRunLimits = GetFloatLimits(strResponse);
                if(Frame.OverRunLimits.Default)
                    callInfo.ErrorCode = 2;
                Frame.OverRunLimits.Min = ImperialMetric.Distance.Display_mm(Frame.OverRunLimits.Min);
                Frame.OverRunLimits.Max = ImperialMetric.Distance.Display_mm(Frame.OverRunLimits.Max);
            }
            CallbackApp(callInfo);
        }
        public void GetFrameBoardType(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // Goes to destination 16 rather than the frame object 3; the handler collects the
            // reply as a string.
            ReadByte(16, null, "BTYPE?", ReturnBoardType, 1, callInfo);
        }
        /// <summary>
        /// BoardTypeStr is left unchanged on a failed collect.
        /// </summary>
        private void ReturnBoardType(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            string strValue = string.Empty;

            if (CollectData(ref strValue, callInfo) >= 0)
                Frame.BoardTypeStr = strValue;

            CallbackApp(callInfo);
        }
        public void GetAutoIdlerLimit(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadFloat(3, null, "AILIM?", GetAutoIdlerLimit_, 1, callInfo);
        }
        /// <summary>
        /// Stores the limit in display units through Display_mm, and only on a successful collect.
        /// </summary>
        private void GetAutoIdlerLimit_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            float fltValue = 0;
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            if (CollectData(ref fltValue, callInfo) >= 0)
            {
                AutoIdlerLimit = ImperialMetric.Distance.Display_mm(fltValue);
            }
            CallbackApp(callInfo);
        }
        /// <summary>
        /// The reply goes to DefaultReply, so AutoIdlerLimit is not updated locally; calling
        /// GetAutoIdlerLimit afterwards refreshes the cached value.
        /// </summary>
        public void SetAutoIdlerLimit(float fltValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            WriteFloat(3, null, "AILIM=", fltValue, DefaultReply, 4, callInfo);
        }
        public void GetAutoIdlerLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "AILIM?*", GetAutoIdlerLimits_, 0, callInfo, 1);
        }
        /// <summary>
        /// Follows the same pattern as the overrun limits: ErrorCode 2 marks default limits, and
        /// both bounds are converted with Display_mm.
        /// </summary>
        private void GetAutoIdlerLimits_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            string strResponse = string.Empty;

            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            if (CollectData(ref strResponse, callInfo) >= 0)
            {
                AutoIdlerLimits = GetFloatLimits(strResponse);
                if(AutoIdlerLimits.Default)
                    callInfo.ErrorCode = 2;
                AutoIdlerLimits.Min = ImperialMetric.Distance.Display_mm(AutoIdlerLimits.Min);
                AutoIdlerLimits.Max = ImperialMetric.Distance.Display_mm(AutoIdlerLimits.Max);
            }
            CallbackApp(callInfo);
        }
        public void GetAutoMotorLimit(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadFloat(3, null, "AMLIM?", GetAutoMotorLimit_, 1, callInfo);
        }
        /// <summary>
        /// Mirrors the idler limit handler and keeps AutoMotorLimit in display units.
        /// </summary>
        private void GetAutoMotorLimit_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            float fltValue = 0;
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            if (CollectData(ref fltValue, callInfo) >= 0)
            {
                AutoMotorLimit = ImperialMetric.Distance.Display_mm(fltValue);
            }
            CallbackApp(callInfo);
        }
        public void GetAutoMotorLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "AMLIM?*", GetAutoMotorLimits_, 0, callInfo, 1);
        }
        /// <summary>
        /// ErrorCode 2 on Default tells the caller the motor limits are fallback values; Min and
        /// Max are converted either way.
        /// </summary>
        private void GetAutoMotorLimits_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            string strResponse = string.Empty;

            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            if (CollectData(ref strResponse, callInfo) >= 0)
            {
                AutoMotorLimits = GetFloatLimits(strResponse);
                if(AutoMotorLimits.Default)
                    callInfo.ErrorCode = 2;
                AutoMotorLimits.Min = ImperialMetric.Distance.Display_mm(AutoMotorLimits.Min);
                AutoMotorLimits.Max = ImperialMetric.Distance.Display_mm(AutoMotorLimits.Max);
            }
            CallbackApp(callInfo);
        }
        /// <summary>
        /// The ZoneTxf given to CallBacks carries recipe, channel and count together for the reply.
        /// For example, recipe 2 and channel 1 give the prefix "VZCNT=2 1 ". The channel also
        /// serves as the reply tag.
        /// </summary>
        public void SetZoneValues(int RecipeIndex, int channel, int ZoneCount, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand, new ClassDef.ZoneTxf(RecipeIndex, channel, ZoneCount));
            string strCmd = "VZCNT=" + RecipeIndex + " " + channel + " ";
            WriteInt(3, null, strCmd, ZoneCount, ReturnZoneValues, channel, callInfo);
        }
        /// <summary>
        /// Takes no caller callback. The settings-changed event is switched off before the write
        /// and switched back on, without firing, in ReturnOIZoneValues, so the two must stay
        /// paired.
        /// </summary>
        public void SetOIZoneValues(int RecipeIndex, int ZoneCount)
        {
            RequestListHandling.CallDetails callInfo = CallBacks();
            DisableSettingsChangedEvent();
            WriteInt(3, null, "ZCNT=" + RecipeIndex + " ", ZoneCount, ReturnOIZoneValues, 0, callInfo);
        }
        /// <summary>
        /// Re-enables the event whatever CollectData returns, so a failed write cannot leave it
        /// switched off. No CallbackApp is made because SetOIZoneValues registers no caller.
        /// </summary>
        private void ReturnOIZoneValues(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            int intData = 0;
            CollectData(ref intData, callInfo);
            EnableSettingsChangedEventNoFire();
        }
        /// <summary>
        /// The new state is written as text inside a read command, e.g. "INV=1". The same 0 or 1 is
        /// passed as the tag, so the handler knows which state was requested.
        /// </summary>
        public void SetInvertedStatus(bool blEnable, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            int value = blEnable ? 1 : 0;
            ReadInt(3, null, "INV=" + value.ToString(), SetInvertedStatus_, value, callInfo);
        }
        /// <summary>
        /// Uses the same pattern as SetInvertedStatus: "ALIM=0" or "ALIM=1", with the value also
        /// carried as the tag.
        /// </summary>
        public void SetRememberLimitsStatus(bool blSet, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            int value = blSet ? 1 : 0;
            ReadInt(3, null, "ALIM=" + value.ToString(), SetRememberLimitsStatus_, value, callInfo);
        }
        /// <summary>
        /// Like SetAutoIdlerLimit, the reply goes to DefaultReply and AutoMotorLimit is only
        /// refreshed by a later GetAutoMotorLimit.
        /// </summary>
        public void SetAutoMotorLimit(float fltValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            WriteFloat(3, null, "AMLIM=", fltValue, DefaultReply, 4, callInfo);
        }
        /// <summary>
        /// Frame.Inverted is set from the requested value carried in intCount, not from the reply
        /// data, and only when the collect succeeds.
        /// </summary>
        private void SetInvertedStatus_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            int intData = 0;
            if (CollectData(ref intData, callInfo) >= 0)
            {
                Frame.Inverted = intCount == 1;
            }
            CallbackApp(callInfo);
        }
        /// <summary>
        /// RememberLimitsEnabled follows the requested value in intCount, and only on a successful
        /// collect.
        /// </summary>
        private void SetRememberLimitsStatus_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            int intData = 0;
            if (CollectData(ref intData, callInfo) >= 0)
                RememberLimitsEnabled = intCount == 1;
            CallbackApp(callInfo);
        }
        /// <summary>
        /// Keys 0 to 3 take the names of the first four sensor constituents, so Sensor.Constituent
        /// must hold at least four entries before this runs. Keys 4 to 6 are fixed labels. A new
        /// BindingList replaces the old one, so anything bound to the previous instance keeps
        /// showing the old list.
        /// </summary>
        public void LoadFrameAnalogSourceList()
        {
            Frame.AnalogSourceList = new BindingList<KeyValuePair<int, string>>(){
            new KeyValuePair<int, string>(0, Sensor.Constituent[0].Name),
            new KeyValuePair<int, string>(1, Sensor.Constituent[1].Name),
            new KeyValuePair<int, string>(2, Sensor.Constituent[2].Name),
            new KeyValuePair<int, string>(3, Sensor.Constituent[3].Name),
            new KeyValuePair<int, string>(4, "Position"),
            new KeyValuePair<int, string>(5, "Avg 1"),
            new KeyValuePair<int, string>(6, "Avg 2")};
        }
        public void GetAnalogsEnabledStatus(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadInt(3, null, "ANEN?", GetAnalogsEnabledStatus_, 1, callInfo);
        }
        /// <summary>
        /// A reply of 1 means enabled; any other successful value clears the flag.
        /// </summary>
        private void GetAnalogsEnabledStatus_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            int intData = 0;
            if (CollectData(ref intData, callInfo) >= 0)
                AnalogOutputsEnabled = intData == 1;
            CallbackApp(callInfo);
        }
        /// <summary>
        /// Sends the opposite of the cached flag, so the cache must match the unit first, for
        /// example through GetAnalogsEnabledStatus. A cached true sends "ANEN=0".
        /// </summary>
        public void ToggleAnalogsEnabled(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            int value = AnalogOutputsEnabled ? 0 : 1;
            ReadInt(3, null, "ANEN="+value.ToString(), ToggleAnalogsEnabled_, 1, callInfo);
        }
        /// <summary>
        /// Flips the cached flag instead of reading the reply, so a successful toggle keeps the
        /// cache in step only if it was correct beforehand.
        /// </summary>
        private void ToggleAnalogsEnabled_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            int intData = 0;
            if (CollectData(ref intData, callInfo) >= 0)
                AnalogOutputsEnabled = !AnalogOutputsEnabled;
            CallbackApp(callInfo);
        }
        public void GetFrameAnalogsEnabled(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // This version check reads UnitDetails[3] directly rather than ConnectionObject. Only
            // SFC frames, or other frames at 4.03b or later, are queried.
            if ((Frame.FrameType == UnitStructures.enFrameType.SFC) || (CommsCommonSettings.A_Minus_B(UnitDetails[3].Version, "4.03b") >= 0))
            {
                ReadByte(3, null, "ANDET?", ReturnFrameAnalogsEnabled, 1, callInfo);
                return;
            }
            // Units that are not queried get AnalogsEnabled set to 7 and an immediate callback.
            Frame.AnalogsEnabled = 7;
            CallbackApp(callInfo);
        }
        private void ReturnFrameAnalogsEnabled(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            // The 0xff starting value is never stored, because a failed collect sets 7 instead.
            byte anen = 0xff;

            if (CollectData(ref anen, callInfo) >= 0)
                Frame.AnalogsEnabled = anen;
            else
                Frame.AnalogsEnabled = 7;

            CallbackApp(callInfo);
        }
        public void GetAutoResume(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadByte(3, null, "ARES?", GetAutoResume_, 1, callInfo);
        }
        /// <summary>
        /// A reply of 1 sets AutoResume; any other successful value clears it.
        /// </summary>
        private void GetAutoResume_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            byte tmpAutoResume = 0;
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            if (CollectData(ref tmpAutoResume, callInfo) >= 0)
                AutoResume = tmpAutoResume == 1;
            CallbackApp(callInfo);
        }
        /// <summary>
        /// The reply goes to DefaultReply, so AutoResume is only refreshed by a later
        /// GetAutoResume.
        /// </summary>
        public void SetAutoResume(byte bytSet, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            WriteByte(3, null, "ARES=", bytSet, DefaultReply, 1, callInfo);
        }
        /// <summary>
        /// Destination 3 reads FMASK and any other destination reads EMASK. DestObj is also the
        /// tag, so the handler knows where to store the mask.
        /// </summary>
        public void GetFaultMask(byte DestObj, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, ConfirmCommand);
            string CommandStr = (DestObj == 3) ? "FMASK?" : "EMASK?";
            ReadStr(DestObj, null, CommandStr, GetFrameFaultMask_, DestObj, callInfo, 1);
        }
        /// <summary>
        /// The reply is parsed as hexadecimal, so "1A" gives 26. It must be hex text that fits in
        /// 16 bits, or Convert throws before CallbackApp runs. Tag 3 stores the result in
        /// Frame.FaultMask and any other tag stores it in Sensor.FaultMask.
        /// </summary>
        private void GetFrameFaultMask_(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            string strValue = string.Empty;
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            if (CollectData(ref strValue, callInfo) >= 0)
            {
                switch ((byte)intCount)
                {
                    case 3:
                        Frame.FaultMask = Convert.ToUInt16(strValue, 16);
                        break;

                    default:
                        Sensor.FaultMask = Convert.ToUInt16(strValue, 16);
                        break;
                }
            }
            CallbackApp(callInfo);
        }
        public void SetFaultMask(byte DestObj, UInt16 UintMask, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, ConfirmCommand);
            string CommandStr = (DestObj == 3) ? "FMASK=" : "EMASK=";
            // "X2" formats uppercase hex with at least two digits, so 10 becomes "0A" and 0x1234
            // becomes "1234". The whole command is sent as ready text through WriteCmd.
            WriteCmd(DestObj, null, CommandStr + UintMask.ToString("X2"), DefaultReply, 0, callInfo, 1);
        }

        /// <summary>
        /// Compares against the version of the current connection. As in the checks above, a result
        /// of zero or more means the unit is at or above the given version.
        /// </summary>
        public double CurrentVersionComparedTo(string strCompVersion)
        {
            return CommsCommonSettings.A_Minus_B(UnitDetails[ConnectionObject].Version, strCompVersion);
        }
        public void GetSampleMultiplier(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadByte(3, null, "SM?", ReturnSampleMultiplier, 1, callInfo);
        }
        /// <summary>
        /// Tag 2 comes from SetSampleMultiplier and takes the value from DataStructure, which must
        /// then be a boxed byte. Tag 1 comes from the read and uses the collected reply. For
        /// example, setting 5 stores 5 once the write succeeds.
        /// </summary>
        private void ReturnSampleMultiplier(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            byte bytValue = 0;
            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            if (CollectData(ref bytValue, callInfo) >= 0)
            {
                if (intCount == 2)
                    bytValue = (byte)callInfo.DataStructure;

                SampleMultiplier = bytValue;
            }
            CallbackApp(callInfo);
        }
        /// <summary>
        /// bytValue is handed to CallBacks as well, because the tag-2 path in
        /// ReturnSampleMultiplier reads the value from DataStructure.
        /// </summary>
        public void SetSampleMultiplier(byte bytValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand, bytValue);
            WriteByte(3, null, "SM=", bytValue, ReturnSampleMultiplier, 2, callInfo);
        }
        public void GetSampleMultiplierLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails callInfo = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "SM?*", ReturnSampleMultiplierLimits, 1, callInfo, 1);
        }
        /// <summary>
        /// Unlike the distance limits, these are stored without Display_mm conversion. ErrorCode 2
        /// still flags default limits.
        /// </summary>
        private void ReturnSampleMultiplierLimits(int intCount = -1, int ErrCode = 0, dynamic Response = null)
        {
            string strResponse = string.Empty;

            RequestListHandling.CallDetails callInfo = new RequestListHandling.CallDetails();
            if (CollectData(ref strResponse, callInfo) >= 0)
            {
                SampleMultiplierLimits = GetFloatLimits(strResponse);
                if(SampleMultiplierLimits.Default)
                    callInfo.ErrorCode = 2;
            }
            CallbackApp(callInfo);
        }
        #region Scan Log Parameter List
        /// <summary>
        /// Built on first access and then reused, so the translations made at that point stay in
        /// the table.
        /// </summary>
        public DataTable ScanLogParameterList
        {
            get
            {
                if (_ScanLogParameterTable == null)
                    LoadScanLogParameterList();
                return _ScanLogParameterTable;
            }
        }
        /// <summary>
        /// AcceptChanges runs after the column is added but before any rows exist, so the parameter
        /// rows remain in the Added state.
        /// </summary>
        private void LoadScanLogParameterList()
        {
            _ScanLogParameterTable = new DataTable();
            _ScanLogParameterTable.Columns.Add(Language.Translate("Parameter", typeof(string)), typeof(string));
            _ScanLogParameterTable.AcceptChanges();
            AddParameter(Language.Translate("Date Of Reading"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Time of Reading"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Frame Name"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Recipe Name"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Constituent Name"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Zone Values (If Profile)"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Scan Average"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Maximum Range Value (Chart Maximum)"), _ScanLogParameterTable);
            AddParameter(Language.Translate( "Minimum Range Value (Chart Minimum)"), _ScanLogParameterTable);
            AddParameter(Language.Translate("High Alarm Limit"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Low Alarm Limit"), _ScanLogParameterTable);
            AddParameter(Language.Translate("High Alert Limit"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Low Alert Limit"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Web Length at time of reading"), _ScanLogParameterTable);
            AddParameter(Language.Translate("Reading Status (Lists if alrams breached, web break or splice)"), _ScanLogParameterTable);
        }
        /// <summary>
        /// Writes the text into the first column, the only column LoadScanLogParameterList creates.
        /// </summary>
        private void AddParameter(string strParam, DataTable dt)
        {
            DataRow R = dt.NewRow();
            R[0] = strParam;
            dt.Rows.Add(R);
        }
        #endregion
        /// <summary>
        /// The setter is private, so only code inside CommsInterface can change this value.
        /// </summary>
        public bool StackAlarm { get; private set; }
        #endregion
        #endregion
    }
}
