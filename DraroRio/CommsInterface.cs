/*
 * Reads and writes recipe settings, measurement positions and scan limits on the connected unit,
 * and keeps the results on this class's shared state (Frame.Recipe, the limit sets, RecipeCount,
 * the recipe list). Each public method folds the caller's obj, outCall, intCount and confirm flag
 * into a CallDetails through CallBacks, then queues a text command with ReadStr, ReadInt,
 * ReadFloat, WriteFloat or WriteCmd and names the private handler that runs when the reply
 * arrives. Each handler pulls the reply with CollectData, stores what it can, and ends with
 * CallbackApp so the caller's callback runs. Loads that need many replies send one request per
 * item and count replies with Attempts and an Updating flag, calling back once, after the last
 * reply. GetRecipeCount should run before GetRecipeList, because RecipeCount sets how many names
 * are requested.
 */
using ClassDef;
using ImperialMetric;
using DraroRio.UnitStructures;
using weldaRix;
using RequestListHandling = weldaRix.RequestListHandling;
using System;
using System.Linq;
using System.Windows.Forms;
using Tuple = System.Tuple<string, string, byte>;
using RecProcess = weldaRix.RecProcess;
using CallDetails = weldaRix.RequestListHandling.CallDetails;


namespace DraroRio
{
    public partial class CommsInterface
    {
        #region limits reading

        /// <summary>
        /// Reply handler for the measurement-point delay limits: on a good reply the text is parsed
        /// by GetFloatLimits into MpDelayLimits; if the parse gives back default limits, error code
        /// 2 goes to the caller, but the default limits are stored anyway.
        /// </summary>
        private void ReturnMPDelayLimits(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();
            // CollectData fills both the reply text and the fresh CallDetails; a negative result
            // means no usable reply, so nothing is stored and only the callback runs.
            if (CollectData(ref response, calldata) >= 0)
            {
                MpDelayLimits = GetFloatLimits(response);
                if (MpDelayLimits.Default)
                    calldata.ErrorCode = 2;
            }
            CallbackApp(calldata);
        }

        #endregion

        #region recipe & MP Positions

        /// <summary>
        /// Asks for the calibration link of one recipe; the index is appended straight after the
        /// query, so recipe 4 sends "CALINX?4".
        /// </summary>
        public void GetCalibrationLink(int RecipeEditIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadInt(3, null, "CALINX?" + RecipeEditIndex, new RecProcess(GetCalibrationLink_), 0, calldata);
        }

        private void GetCalibrationLink_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int response = 0;
            CallDetails calldata = new CallDetails();

            // CalibrationLink keeps its old value when the read fails.
            if (CollectData(ref response, calldata) >= 0) CalibrationLink = response;
            CallbackApp(calldata);
        }

        /// <summary>
        /// Reads the longest recipe name the unit accepts, which GetRecipeMaxLength_ stores in
        /// RecipeNameMax.
        /// </summary>
        public void GetRecipeMaxLength(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "PROD?*", new RecProcess(GetRecipeMaxLength_), 0, calldata);
        }

        private void GetRecipeMaxLength_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            CallDetails calldata = new CallDetails();
            string response = string.Empty;

            if (CollectData(ref response, calldata) >= 0)
            {
                // The reply is parsed straight into RecipeNameMax, so text that is not an integer
                // leaves it at 0, as int.TryParse does, and also flags error code 2.
                if (!int.TryParse(response, out RecipeNameMax))
                    calldata.ErrorCode = 2;
            }
            CallbackApp(calldata);
        }

        /// <summary>
        /// The six scan limit queries (alarm, alert and range, each high and low) follow one
        /// pattern: a "?*" query whose reply GetFloatLimits turns into allowed bounds on
        /// ScanAlarmLimits, ScanAlertLimits or ScanRangeLimits.
        /// </summary>
        public void GetScanAlarmHiLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "ALRHI?*", new RecProcess(GetScanAlarmHiLimits_), 0, calldata);
        }

        private void GetScanAlarmHiLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref response, calldata) >= 0)
            {
                // Only the Hi half is replaced here; the Lo half is filled by
                // GetScanAlarmLoLimits, so the two calls can run in either order.
                ScanAlarmLimits.Hi = GetFloatLimits(response);
                if (ScanAlarmLimits.Hi.Default)
                    calldata.ErrorCode = 2;
            }
            CallbackApp(calldata);
        }

        public void GetScanAlarmLoLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "ALRLO?*", new RecProcess(GetScanAlarmLoLimits_), 0, calldata);
        }

        private void GetScanAlarmLoLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref response, calldata) >= 0)
            {
                ScanAlarmLimits.Lo = GetFloatLimits(response);
                if (ScanAlarmLimits.Lo.Default)
                    calldata.ErrorCode = 2;
            }
            CallbackApp(calldata);
        }

        public void GetScanAlertHiLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "ALEHI?*", new RecProcess(GetScanAlertHiLimits_), 0, calldata);
        }

        private void GetScanAlertHiLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref response, calldata) >= 0)
            {
                ScanAlertLimits.Hi = GetFloatLimits(response);
                if (ScanAlertLimits.Hi.Default)
                    calldata.ErrorCode = 2;
            }
            CallbackApp(calldata);
        }

        public void GetScanAlertLoLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "ALELO?*", new RecProcess(GetScanAlertLoLimits_), 0, calldata);
        }

        private void GetScanAlertLoLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref response, calldata) >= 0)
            {
                ScanAlertLimits.Lo = GetFloatLimits(response);
                if (ScanAlertLimits.Lo.Default)
                    calldata.ErrorCode = 2;
            }
            CallbackApp(calldata);
        }

        public void GetScanRangeHiLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "RNGHI?*", new RecProcess(GetScanRangeHiLimits_), 0, calldata);
        }

        private void GetScanRangeHiLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref response, calldata) >= 0)
            {
                ScanRangeLimits.Hi = GetFloatLimits(response);
                if (ScanRangeLimits.Hi.Default)
                    calldata.ErrorCode = 2;
            }
            CallbackApp(calldata);
        }

        public void GetScanRangeLoLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "RNGLO?*", new RecProcess(GetScanRangeLoLimits_), 0, calldata);
        }

        private void GetScanRangeLoLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref response, calldata) >= 0)
            {
                ScanRangeLimits.Lo = GetFloatLimits(response);
                if (ScanRangeLimits.Lo.Default)
                    calldata.ErrorCode = 2;
            }
            CallbackApp(calldata);
        }

        /// <summary>
        /// Reads the allowed motor position range; the idler and park-position queries below work
        /// the same way and also convert to display units.
        /// </summary>
        public void GetMotorLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "MPOS?*", new RecProcess(GetMotorLimits_), 0, calldata);
        }

        private void GetMotorLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref response, calldata) >= 0)
            {
                // The limits are stored first and converted after, so the stored Min and Max end
                // up in display units even when the reply was flagged as default.
                this.Frame.MotorLimits = GetFloatLimits(response);
                if (Frame.MotorLimits.Default)
                    calldata.ErrorCode = 2;

                // Distance.Display_mm turns the unit's stored distance into the display form used
                // by the screens; the writes below go the other way with Distance.Set_mm.
                Frame.MotorLimits.Min = Distance.Display_mm(Frame.MotorLimits.Min);
                Frame.MotorLimits.Max = Distance.Display_mm(Frame.MotorLimits.Max);
            }
            CallbackApp(calldata);
        }

        public void GetIdlerLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "IPOS?*", new RecProcess(GetIdlerLimits_), 0, calldata);
        }

        private void GetIdlerLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref response, calldata) >= 0)
            {
                Frame.IdlerLimits = GetFloatLimits(response);
                if (Frame.IdlerLimits.Default)
                    calldata.ErrorCode = 2;

                // Same conversion as the motor limits, applied to each bound separately.
                Frame.IdlerLimits.Min = Distance.Display_mm(Frame.IdlerLimits.Min);
                Frame.IdlerLimits.Max = Distance.Display_mm(Frame.IdlerLimits.Max);
            }
            CallbackApp(calldata);
        }

        public void GetParkPosLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "PPOS?*", new RecProcess(GetParkPosLimits_), 0, calldata);
        }

        private void GetParkPosLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref response, calldata) >= 0)
            {
                Frame.ParkPosLimits = GetFloatLimits(response);
                if (Frame.ParkPosLimits.Default)
                    calldata.ErrorCode = 2;

                // Park-position bounds converted to display units, as for the motor and idler.
                Frame.ParkPosLimits.Min = Distance.Display_mm(Frame.ParkPosLimits.Min);
                Frame.ParkPosLimits.Max = Distance.Display_mm(Frame.ParkPosLimits.Max);
            }
            CallbackApp(calldata);
        }

        /// <summary>
        /// Reads the bounds for the zone count into ZoneLimits; no unit conversion is applied to
        /// these.
        /// </summary>
        public void GetZoneLimits(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "VZCNT?*", new RecProcess(GetZoneLimits_), 0, calldata);
        }

        private void GetZoneLimits_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref response, calldata) >= 0)
            {
                ZoneLimits = GetFloatLimits(response);
                if (ZoneLimits.Default)
                    calldata.ErrorCode = 2;
            }
            CallbackApp(calldata);
        }

        /// <summary>
        /// Rebuilds SortableRecipeList by sending one "PROD?n" query per recipe, numbered from 1 to
        /// RecipeCount, each handled by ReturnRecipeList.
        /// </summary>
        public void GetRecipeList(object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, ConfirmCommand);

            // While a rebuild is running, a second call sends nothing and calls back at once, so
            // the list is never cleared in the middle of a rebuild.
            if (!SortableRecipeList.Updating)
            {
                SortableRecipeList.Updating = true;
                SortableRecipeList.Clear();
                // The prefix and the trailing byte from NeedsHexPrefix are worked out once and
                // reused for every query in the loop.
                Tuple cmd = NeedsHexPrefix(string.Empty);
                for (int i = 0; i < RecipeCount; i++)
                {
                    int index = i + 1;
                    // The 1-based index is also passed as the request count, so each reply comes
                    // back tagged with the recipe number it asked for.
                    ReadStr(3, null, cmd.Item1 + "PROD?" + index, new RecProcess(ReturnRecipeList), index, calldata, cmd.Item3);
                }
                // With no recipes no reply will ever arrive, so the update ends here.
                if (RecipeCount <= 0)
                {
                    SortableRecipeList.Updating = false;
                    CallbackApp(calldata);
                }
            }
            else CallbackApp(calldata);
        }

        /// <summary>
        /// Collects one recipe name per reply; with RecipeCount = 3, the third reply brings
        /// Attempts to 3, which clears Updating and calls the app back once.
        /// </summary>
        private void ReturnRecipeList(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string response = string.Empty;
            CallDetails calldata = new CallDetails();

            // A failed read adds no name but still counts as an attempt below, so one lost reply
            // does not leave the list stuck in Updating.
            if (CollectData(ref response, calldata) >= 0) this.SortableRecipeList.Add(response);

            // Names are appended in arrival order, not by recipe number.
            if (++SortableRecipeList.Attempts >= RecipeCount)
            {
                SortableRecipeList.Updating = false;
                CallbackApp(calldata);
            }
        }

        /// <summary>
        /// Loads the measurement positions of one recipe in two steps: MPCNT? gives the row count,
        /// then LoadMandPvalues asks for each row.
        /// </summary>
        public void GetMPlist(int index, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, ConfirmCommand, index);
            // If a load is already running for this recipe the call returns without sending
            // anything.
            if (!Frame.Recipe[index].MandPvalues.Updating)
            {
                Frame.Recipe[index].MandPvalues.Updating = true;
                // The recipe index is passed as the request count so the reply handler knows which
                // recipe in Frame.Recipe to fill.
                ReadInt(3, null, "MPCNT?" + index, new RecProcess(LoadMandPvalues), index, calldata);
            }
        }

        /// <summary>
        /// Handles the row count: intCount is the recipe index passed in by GetMPlist.
        /// </summary>
        private void LoadMandPvalues(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int count = 0;
            CallDetails calldata = new CallDetails();
            if (CollectData(ref count, calldata) >= 0)
            {
                // Old rows are cleared before MaxRows is set, so the table holds only rows from
                // this load.
                Frame.Recipe[intCount].MandPvalues.Clear();
                Frame.Recipe[intCount].MandPvalues.MaxRows = count;
                // For a count of 3, rows 0, 1 and 2 are requested as "MPVAL?r 0" up to "MPVAL?r
                // 2", and the method returns with Updating still set, since ReturnMpList_ finishes
                // the load.
                if (Frame.Recipe[intCount].MandPvalues.MaxRows > 0)
                {
                    Frame.Recipe[intCount].MandPvalues.Attempts = 0;
                    for (int i = 0; i < Frame.Recipe[intCount].MandPvalues.MaxRows; i++)
                        ReadFloat(3, null, "MPVAL?" + intCount + " " + i, new RecProcess(ReturnMpList_), intCount, calldata);
                    return;
                }
            }
            // Reached on a failed count read or a count of zero or less; the load ends here
            // because no row replies will follow.
            Frame.Recipe[intCount].MandPvalues.Updating = false;
            CallbackApp(calldata);
        }

        /// <summary>
        /// Handles one row value; intCount again carries the recipe index.
        /// </summary>
        private void ReturnMpList_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float response = 0;
            CallDetails calldata = new CallDetails();

            // Attempts is counted before the success check, so failed rows still count toward
            // MaxRows and the load always finishes.
            Frame.Recipe[intCount].MandPvalues.Attempts++;
            if (CollectData(ref response, calldata) >= 0)
            {
                // Positions arrive in the unit's form and are stored in display units.
                float pos = Distance.Display_mm(response);
                Frame.Recipe[intCount].MandPvalues.Add(pos, true);
            }

            // The callback runs only after the last expected row, with the CallDetails of that
            // final reply.
            if (Frame.Recipe[intCount].MandPvalues.Attempts >= Frame.Recipe[intCount].MandPvalues.MaxRows)
            {
                Frame.Recipe[intCount].MandPvalues.Updating = false;
                CallbackApp(calldata);
            }
        }

        /// <summary>
        /// Overwrites one measurement position; the command ends in a space because WriteFloat
        /// appends the value converted by Distance.Set_mm.
        /// </summary>
        public void SetMPvalues(int recIndex, int rowIndex, float pos, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, ConfirmCommand);
            // The shown methods do not refresh MandPvalues after a write; GetMPlist must be called
            // again to see the change.
            WriteFloat(3, null, "MPVAL=" + recIndex + " " + rowIndex + " ", Distance.Set_mm(pos), new RecProcess(DefaultReply), 4, calldata);
        }

        /// <summary>
        /// Removes one row; the unit's later rows then hold new row numbers, so any cached row
        /// indexes need a reload.
        /// </summary>
        public void DeleteMPvalues(int recIndex, int rowIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteCmd(3, null, "DELMP=" + recIndex + " " + rowIndex, new RecProcess(DefaultReply), 0, calldata);
        }

        /// <summary>
        /// Appends a new position to a recipe's list; the unit picks the row.
        /// </summary>
        public void AddNewMPvalues(int recIndex, float pos, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteFloat(3, null, "NEWMP=" + recIndex + " ", Distance.Set_mm(pos), new RecProcess(DefaultReply), 4, calldata);
        }

        /// <summary>
        /// Inserts a position at rowIndex, with the same unit conversion as SetMPvalues.
        /// </summary>
        public void InsertMPvalues(int recIndex, int rowIndex, float pos, object obj = null, RecProcess outCall = null, int intCount = 0, bool ConfirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, ConfirmCommand);
            WriteFloat(3, null, "INSMP=" + recIndex + " " + rowIndex + " ", Distance.Set_mm(pos), new RecProcess(DefaultReply), 4, calldata);
        }

        #endregion

        #region Range, Alarm and Alert

        /// <summary>
        /// Reads how many recipes exist into RecipeCount, which bounds GetRecipeList.
        /// </summary>
        public void GetRecipeCount(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadInt(3, null, "CALCNT?", new RecProcess(GetRecipeCount_), 1, calldata);
        }

        private void GetRecipeCount_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            int data = 0;
            CallDetails calldata = new CallDetails();

            // On a failed read RecipeCount keeps its previous value.
            if (CollectData(ref data, calldata) >= 0) RecipeCount = data;
            CallbackApp(calldata);
        }


        /// <summary>
        /// Writes a low (HILO 0) or high alarm level for one recipe channel; the RangePacket
        /// carries the target and the value sent so ReturnScanAlarm can store it.
        /// </summary>
        public void SetScanAlarm(byte HILO, int RecipeIndex, byte Channel, float fltValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            // The packet is handed to CallBacks so the reply handler can read it back from
            // calldata.DataStructure.
            RangePacket packet = new RangePacket(RecipeIndex, Channel, fltValue, HILO);
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand, packet);

            // Any HILO other than 0 sends the high command, for example 1 gives "ALRHI=2 0 "
            // followed by the value for recipe 2, channel 0.
            string Action = HILO == 0 ? "ALRLO=" : "ALRHI=";
            WriteFloat(3, null, Action + RecipeIndex + " " + Channel + " ", fltValue, new RecProcess(ReturnScanAlarm), 0, calldata);
        }

        /// <summary>
        /// Reads an alarm level; the packet value is NaN, which tells ReturnScanAlarm to store the
        /// value read rather than one sent.
        /// </summary>
        public void GetScanAlarm(byte HILO, int RecipeIndex, byte Channel, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RangePacket packet = new RangePacket(RecipeIndex, Channel, float.NaN, HILO);
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand, packet);

            string Action = HILO == 0 ? "ALRLO?" : "ALRHI?";
            ReadFloat(3, null, Action + RecipeIndex + " " + Channel, new RecProcess(ReturnScanAlarm), Channel, calldata);
        }

        /// <summary>
        /// Shared reply handler for alarm reads and writes, which stores into the recipe channel
        /// named by the packet.
        /// </summary>
        private void ReturnScanAlarm(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float data = 0;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref data, calldata) >= 0)
            {
                // The packet comes back through the CallDetails that CollectData filled, not
                // through the Response argument.
                RangePacket packet = (RangePacket)calldata.DataStructure;

                // The packet is passed on as the response so the caller learns which recipe,
                // channel and half were affected.
                calldata.Response = packet;

                // For a write the value sent is stored; for a read (NaN) the value from the reply
                // is stored.
                if (!float.IsNaN(packet.Value)) data = packet.Value;
                // Only HiLo 1 writes Hi; every other value writes Lo.
                if (packet.HiLo == 1)
                    Frame.Recipe[packet.ProductIndex].Channel[packet.Channel].Alarm.Hi = data;
                else Frame.Recipe[packet.ProductIndex].Channel[packet.Channel].Alarm.Lo = data;
            }
            CallbackApp(calldata);
        }

        /// <summary>
        /// Alert levels use the same packet scheme as alarms, with ALELO/ALEHI commands and
        /// ReturnScanAlert storing into Channel.Alert.
        /// </summary>
        public void SetScanAlert(byte HILO, int RecipeIndex, byte Channel, float fltValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RangePacket packet = new RangePacket(RecipeIndex, Channel, fltValue, HILO);
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand, packet);

            string Action = HILO == 0 ? "ALELO=" : "ALEHI=";
            WriteFloat(3, null, Action + RecipeIndex + " " + Channel + " ", fltValue, new RecProcess(ReturnScanAlert), Channel, calldata);
        }

        public void GetScanAlert(byte HILO, int RecipeIndex, byte Channel, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RangePacket packet = new RangePacket(RecipeIndex, Channel, float.NaN, HILO);
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand, packet);

            string Action = HILO == 0 ? "ALELO?" : "ALEHI?";
            ReadFloat(3, null, Action + RecipeIndex + " " + Channel, new RecProcess(ReturnScanAlert), Channel, calldata);
        }

        /// <summary>
        /// Same store rules as ReturnScanAlarm: a sent value wins over the reply, and HiLo 1
        /// selects Hi.
        /// </summary>
        private void ReturnScanAlert(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float data = 0;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref data, calldata) >= 0)
            {
                RangePacket packet = (RangePacket)calldata.DataStructure;

                calldata.Response = packet;
                if (!float.IsNaN(packet.Value)) data = packet.Value;

                if (packet.HiLo == 1)
                    Frame.Recipe[packet.ProductIndex].Channel[packet.Channel].Alert.Hi = data;
                else Frame.Recipe[packet.ProductIndex].Channel[packet.Channel].Alert.Lo = data;
            }
            CallbackApp(calldata);
        }

        /// <summary>
        /// Range levels follow the alarm scheme with RNGLO/RNGHI, stored into Channel.Range by
        /// ReturnScanRange.
        /// </summary>
        public void SetScanRange(byte HILO, int RecipeIndex, byte Channel, float fltValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RangePacket packet = new RangePacket(RecipeIndex, Channel, fltValue, HILO);
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand, packet);

            string Action = HILO == 0 ? "RNGLO=" : "RNGHI=";
            WriteFloat(3, null, Action + RecipeIndex + " " + Channel + " ", fltValue, new RecProcess(ReturnScanRange), Channel, calldata);
        }

        public void GetScanRange(byte HILO, int RecipeIndex, byte Channel, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RangePacket packet = new RangePacket(RecipeIndex, Channel, float.NaN, HILO);
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand, packet);

            string Action = HILO == 0 ? "RNGLO?" : "RNGHI?";
            ReadFloat(3, null, Action + RecipeIndex + " " + Channel, new RecProcess(ReturnScanRange), Channel, calldata);
        }

        /// <summary>
        /// Same store rules as the alarm and alert handlers, targeting Channel.Range.
        /// </summary>
        private void ReturnScanRange(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float data = 0;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref data, calldata) >= 0)
            {
                RangePacket packet = (RangePacket)calldata.DataStructure;

                calldata.Response = packet;
                if (!float.IsNaN(packet.Value)) data = packet.Value;

                if (packet.HiLo == 1)
                    Frame.Recipe[packet.ProductIndex].Channel[packet.Channel].Range.Hi = data;
                else Frame.Recipe[packet.ProductIndex].Channel[packet.Channel].Range.Lo = data;
            }
            CallbackApp(calldata);
        }

        /// <summary>
        /// Writes the target value for one recipe channel; there is a single target, so the HiLo
        /// field of the packet is just 0.
        /// </summary>
        public void SetScanTarget(int RecipeIndex, byte Channel, float fltValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RangePacket packet = new RangePacket(RecipeIndex, Channel, fltValue, 0);
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand, packet);

            // The command has no low/high form, unlike alarm, alert and range.
            WriteFloat(3, null, "TARG=" + RecipeIndex + " " + Channel + " ", fltValue, new RecProcess(ReturnScanTarget), Channel, calldata);
        }

        public void GetScanTarget(int RecipeIndex, byte Channel, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RangePacket packet = new RangePacket(RecipeIndex, Channel, float.NaN, 0);
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand, packet);

            ReadFloat(3, null, "TARG?" + RecipeIndex + " " + Channel, new RecProcess(ReturnScanTarget), Channel, calldata);
        }

        void ReturnScanTarget(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float data = 0;
            CallDetails calldata = new CallDetails();

            if (CollectData(ref data, calldata) >= 0)
            {
                RangePacket packet = (RangePacket)calldata.DataStructure;

                calldata.Response = packet;
                if (!float.IsNaN(packet.Value)) data = packet.Value;

                // Stored the same way as the levels: the sent value after a write, the read value
                // after a read.
                this.Frame.Recipe[packet.ProductIndex].Channel[packet.Channel].Target = data;
            }
            CallbackApp(calldata);
        }



        #endregion

        #region recipe operations

        /// <summary>
        /// Renames a recipe; NeedsHexPrefix supplies a prefix for the command, the form of the name
        /// that is sent, and a byte passed on to WriteCmd.
        /// </summary>
        public void SetRecipeName(int RecipeEditIndex, string strValue, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            Tuple prefix = NeedsHexPrefix(strValue);
            WriteCmd(3, null, prefix.Item1 + "PROD=" + RecipeEditIndex + " " + prefix.Item2, new RecProcess(DefaultReply), 0, calldata, prefix.Item3);
        }

        /// <summary>
        /// Links a recipe to another product index for calibration, as read back by
        /// GetCalibrationLink.
        /// </summary>
        public void SetCalibrationLink(int RecipeEditIndex, int intProduct, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            WriteCmd(3, null, "CALINX=" + RecipeEditIndex + " " + intProduct, new RecProcess(DefaultReply), 0, calldata);
        }

        /* to add a new recipe */
        public void AddNewRecipe(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            // The request count 1 tells AddDelRecipe_ that this was an add.
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            WriteCmd(3, null, "NEWCAL", new RecProcess(AddDelRecipe_), 1, calldata);
        }

        public void DeleteRecipe(int intIndex, object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            // The request count 2 marks a delete.
            WriteCmd(3, null, "CALDEL=" + intIndex, new RecProcess(AddDelRecipe_), 2, calldata);
        }

        /// <summary>
        /// Keeps RecipeCount in step after an add or delete without reading it again: count 1 adds
        /// one, any other count takes one away.
        /// </summary>
        private void AddDelRecipe_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            string data = string.Empty;
            CallDetails calldata = new CallDetails();
            // A failed reply changes nothing and reports error code 2 to the caller.
            if (CollectData(ref data, calldata) < 0) calldata.ErrorCode = 2;
            else if (intCount == 1) RecipeCount++;
            else RecipeCount--;
            CallbackApp(calldata);
        }

        #endregion

        #region misc commands

        /// <summary>
        /// Set only from the ALIM? reply in GetRememberLimitsStatus_.
        /// </summary>
        public bool RememberLimitsEnabled
        {
            get;
            set;
        }

        public byte GlobalMAPMode { get; set; }

        /// <summary>
        /// Asks whether the unit keeps its limits, stored in RememberLimitsEnabled.
        /// </summary>
        public void GetRememberLimitsStatus(object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            CallDetails calldata = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadInt(3, null, "ALIM?", new RecProcess(GetRememberLimitsStatus_), 1, calldata);
        }

        private void GetRememberLimitsStatus_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            CallDetails calldata = new CallDetails();
            int data = 0;

            // Only a reply of exactly 1 means enabled; any other number means disabled, and a
            // failed read leaves the flag as it was.
            if (CollectData(ref data, calldata) >= 0) RememberLimitsEnabled = data == 1;
            CallbackApp(calldata);
        }

        #endregion
    }
}
