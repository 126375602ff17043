/*
 * Sends frame commands for scan speed, frame length, end-of-scan diagnostics, jogging, the stack
 * alarm and product-lost values, and keeps a local database recipe table in step with the
 * in-memory recipe for each channel. Each public command method builds a CallDetails from its
 * caller's arguments with CallBacks, then queues a typed read or write with a command string, a
 * step count and a private reply handler. Each handler pulls the reply into a fresh CallDetails
 * with CollectData and copies the value into Frame or a property only when CollectData returns
 * zero or more. It then calls CallbackApp, so the caller is answered after both good and failed
 * reads. The recipe methods instead work synchronously on the database, keyed by recipe index, the
 * connection's DB_ID and channel, and call CallbackApp directly once that work is done.
 */
using ImperialMetric;
using DraroRio.Database;
using DraroRio.UnitStructures;
using weldaRix;
using weldaRix.RequestListHandling;
using SqLiteInterface;
using CustomGridView;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using WaitWindow;

namespace DraroRio
{
    public partial class CommsInterface
    {        

        #region Scan Speed


        /// <summary>
        /// Queries the scan speed with the float command "ESPD?" at step 0; ReturnSCanSpeed handles
        /// the reply.
        /// </summary>
        public void GetSCanSpeed(

        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {

            // The CallDetails built from the caller's object, callback, count and confirm flag is
            // passed along with the command.
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadFloat(3, null, "ESPD?", new RecProcess(ReturnSCanSpeed), 0, cd);
        }

        /// <summary>
        /// Stores the reply as Frame.ScanSpeed multiplied by 100, so a reply of 0.25 is stored as
        /// 25.
        /// </summary>
        private void ReturnSCanSpeed(int intCount = -1, int ErrCode = 0, object Response = null)
        {


            float tbValue = 0;

            // CollectData fills this fresh CallDetails, and the same object is later handed to
            // CallbackApp.
            CallDetails cd = new CallDetails();
            int DataCount = this.CollectData(ref tbValue, cd);
            if (DataCount >= 0)
            {
                // An object left in cd.DataStructure takes priority over the parsed float, and the
                // scaling by 100 is applied to it as well.
                if (cd.DataStructure != null)
                    tbValue = (float)cd.DataStructure;


                Frame.ScanSpeed = (tbValue) * 100;

            }
            // Reached on success and on failure; after a negative count Frame.ScanSpeed keeps its
            // previous value.
            CallbackApp(cd);
        }
        #endregion

        #region Get Length of Object

        /// <summary>
        /// Queries the frame length with the float command "ELIM?"; the reply goes to
        /// ReadFrameLength_.
        /// </summary>
        public void ReadFrameLength(
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {

            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadFloat(3, null, "ELIM?", new RecProcess(ReadFrameLength_), 0, cd);

        }

        /// <summary>
        /// Passes the parsed length unscaled to Frame.DisplayData.SetFrameLength; cd.DataStructure
        /// is not consulted here.
        /// </summary>
        private void ReadFrameLength_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            CallDetails cd = new CallDetails();
            float Length = 0;
            int DataCount = this.CollectData(ref Length, cd);
            if (DataCount >= 0)
            {
                Frame.DisplayData.SetFrameLength(Length);

            }
            CallbackApp(cd);
        }
        #endregion

        #region Get End of Scan Diags

        /// <summary>
        /// Starts the end-of-scan diagnostics chain by sending "STIM?" tagged as step 1, which
        /// GetDiagsEndOfScan_ uses to pick its first branch.
        /// </summary>
        public void GetDiagsEndOfScan(
       object obj = null,
       RecProcess outCall = null,
       int intCount = 0,
       bool confirmCommand = false)
        {

            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadFloat(3, null, "STIM?", new RecProcess(GetDiagsEndOfScan_), 1, cd);

        }

        /// <summary>
        /// Any intCount other than 1 or 2 matches no case, so nothing is stored and no callback is
        /// made.
        /// </summary>
        private void GetDiagsEndOfScan_(int intCount = -1, int ErrCode = 0, object Response = null)
        {
            float Length = 0;
            int Count = 0;
            CallDetails cd = new CallDetails();
            // This is a two-step chain that reuses the same callback. Step 1 reads the scan time
            // and then queues the sample-count read as step 2. The application is called back in
            // step 2, or in step 1 when the scan time read fails.
            switch (intCount)
            {
                case 1:
                    // Step 1 reads the scan time as a float.
                    int DataCount = this.CollectData(ref Length, cd);
                    if (DataCount >= 0)
                    {

                        Frame.ScanTime = Length;
                        // The integer "SCNT?0" query is tagged step 2 and reuses both this handler
                        // and the same cd, so the final callback reports the whole chain.
                        ReadInt(3, null, "SCNT?0", new RecProcess(GetDiagsEndOfScan_), 2, cd);

                    }
                    else
                        CallbackApp(cd);
                    break;
                // Step 2 stores the sample count only when the read succeeded.
                case 2:
                    int Count2 = this.CollectData(ref Count, cd);
                    if (Count2 >= 0)
                    {
                        Frame.SampleCount = Count;
                    }

                    // The callback runs whether or not the count was read, so the chain ends here
                    // in both cases.
                    CallbackApp(cd);
                    break;
            }

        }
        #endregion

        #region LEFT, RIGHT, HOME, CAL_LEFT, CAL_RIGHT, 
        // Jog left protocol -----------------------------------------------------------
        // # <-- W  |  LEFT<CR>  --> E  |  OK<CR>
        // Jog left protocol -----------------------------------------------------------
        public void JogLeft(
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            // The jog commands go through ReadStr, and their string reply is handled by the shared
            // DefaultReply handler.
            ReadStr(3, null, "LEFT", new weldaRix.RecProcess(DefaultReply), 0, cd, 1);
        }
        // Jog right protocol ----------------------------------------------------------
        // # <-- W  |  RIGHT<CR>  --> E  |  OK<CR>
        // Jog right protocol ----------------------------------------------------------
        public void JogRight(
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "RIGHT", new weldaRix.RecProcess(DefaultReply), 0, cd, 1);
        }
        // Jog left cal protocol -------------------------------------------------------
        // # <-- W  |  LEFT*<CR>  --> E  |  OK<CR>
        // Jog left cal protocol -------------------------------------------------------
        public void JogLeftCal(
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "LEFT*", new weldaRix.RecProcess(DefaultReply), 0, cd, 1);
        }
        // Home
        // # <-- W  |  HOME<CR>  --> E  |  OK<CR>
        public void Home(
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            // HOME goes out through WriteCmd rather than ReadStr, with the same DefaultReply
            // handler and trailing argument as the jog commands.
            WriteCmd(3, null, "HOME", new weldaRix.RecProcess(DefaultReply), 0, cd, 1);
        }
        // Jog right cal protocol ------------------------------------------------------
        // # <-- W  |  RIGHT*<CR>  --> E  |  OK<CR>
        //-------------------------------------------------------------------------=-----

        public void JogRightCal(
       object obj = null,
       RecProcess outCall = null,
       int intCount = 0,
       bool confirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);

            ReadStr(3, null, "RIGHT*", new weldaRix.RecProcess(DefaultReply), 0, cd, 1);
        }
        #endregion

        #region wtStackAlarmDB

        /// <summary>
        /// Reads the stack alarm flag as one byte with "SAC2E?"; ReturnStackAlarm turns the reply
        /// into a bool.
        /// </summary>
        public void GetStackAlarm(
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadByte(3, null, "SAC2E?", new RecProcess(ReturnStackAlarm), 0, cd);

        }

        public void SetStackAlarm(
        bool blValue,
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {
            // The new value is passed to CallBacks along with the usual caller arguments.
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand, blValue);
            // The flag goes over the link as a byte: 1 for true, 0 for false.
            byte bytBool = (blValue) ? (byte)1 : (byte)0;
            // The write shares ReturnStackAlarm with the read, so the reply to a set updates
            // StackAlarm the same way a query does.
            WriteByte(3, null, "SAC2E=", bytBool, new RecProcess(ReturnStackAlarm), 0, cd);

        }

        /// <summary>
        /// Sets StackAlarm only when CollectData returns zero or more; otherwise the property is
        /// left as it was.
        /// </summary>
        private void ReturnStackAlarm(int intCount = -1, int ErrCode = 0, object Response = null)
        {


            CallDetails cd = new CallDetails();
            byte BooleanByte = 0;
            int DataCount = this.CollectData(ref BooleanByte, cd);
            if (DataCount >= 0)
            {
                // A bool in cd.DataStructure takes priority; otherwise any non-zero byte means
                // true, so 2 gives true and 0 gives false.
                if (cd.DataStructure != null)
                    StackAlarm = (bool)cd.DataStructure;
                else
                    StackAlarm = (BooleanByte == 0) ? false : true;

            }
            CallbackApp(cd);
        }
        #endregion


        #region wtPLThresholdDB

        /// <summary>
        /// Reads the product-lost threshold as a float with "PLTHR?".
        /// </summary>
        public void GetProductLostThreshold(
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadFloat(3, null, "PLTHR?", new RecProcess(ReturnProductLostThreshold), 0, cd);

        }

        public void SetProductLostThreshold(
       float fltValue,
       object obj = null,
       RecProcess outCall = null,
       int intCount = 0,
       bool confirmCommand = false)
        {

            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand, fltValue);
            // Set and get share ReturnProductLostThreshold, so after a good reply
            // Frame.ProductLostThreshold holds the value the unit returned.
            WriteFloat(3, null, "PLTHR=", fltValue, new RecProcess(ReturnProductLostThreshold), 0, cd);

        }

        private void ReturnProductLostThreshold(int intCount = -1, int ErrCode = 0, object Response = null)
        {


            CallDetails cd = new CallDetails();
            float ReturnedValue = 0;
            int DataCount = this.CollectData(ref ReturnedValue, cd);
            if (DataCount >= 0)
            {
                // A value left in cd.DataStructure wins over the parsed float; on a negative count
                // the threshold is left unchanged.
                if (cd.DataStructure != null)
                    Frame.ProductLostThreshold = (float)cd.DataStructure;
                else
                    Frame.ProductLostThreshold = ReturnedValue;

            }
            CallbackApp(cd);
        }

        #endregion

        #region wtPLCountDB

        /// <summary>
        /// Reads the product-lost count as an integer with "PLCNT?".
        /// </summary>
        public void GetProductLostCount(
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadInt(3, null, "PLCNT?", new RecProcess(ReturnProductLostCount), 0, cd);

        }

        public void SetProductLostCount(
        int intValue,
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {

            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand, intValue);
            // The write reuses ReturnProductLostCount, so a successful set refreshes
            // Frame.ProductLostCount from the reply.
            WriteInt(3, null, "PLCNT=", intValue, new RecProcess(ReturnProductLostCount), 0, cd);

        }

        private void ReturnProductLostCount(int intCount = -1, int ErrCode = 0, object Response = null)
        {


            CallDetails cd = new CallDetails();
            int ReturnedValue = 0;
            int DataCount = this.CollectData(ref ReturnedValue, cd);
            if (DataCount >= 0)
            {
                // The same precedence applies as for the threshold: cd.DataStructure first, then
                // the parsed integer.
                if (cd.DataStructure != null)
                    Frame.ProductLostCount = (int)cd.DataStructure;
                else
                    Frame.ProductLostCount = ReturnedValue;

            }
            CallbackApp(cd);
        }
        #endregion




        #region  wtPLThresholdDB R/O


        /// <summary>
        /// Requests the threshold limits as a string with "PLTHR?*"; the text is parsed into a
        /// limits structure by GetFloatLimits in the handler.
        /// </summary>
        public void GetProductLostThresholdLimits(
       object obj = null,
       RecProcess outCall = null,
       int intCount = 0,
       bool confirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            ReadStr(3, null, "PLTHR?*", new RecProcess(ReturnProductLostThresholdLimits), 0, cd, 1);

        }

        private void ReturnProductLostThresholdLimits(int intCount = -1, int ErrCode = 0, object Response = null)
        {


            string ReturnedValue = string.Empty;

            CallDetails cd = new CallDetails();
            int DataCount = this.CollectData(ref ReturnedValue, cd);
            if (DataCount >= 0)
            {
                // Whatever GetFloatLimits returns is stored even when it is marked Default.
                Frame.ProductLostThresholdLimits = GetFloatLimits(ReturnedValue);
                if (Frame.ProductLostThresholdLimits.Default)
                {
                    // A Default result is reported to the caller as ErrorCode 2, even though the
                    // read itself returned data.
                    cd.ErrorCode = 2;
                }
            }
            CallbackApp(cd);
        }

        public void GetProductLostCountLimits(
       object obj = null,
       RecProcess outCall = null,
       int intCount = 0,
       bool confirmCommand = false)
        {
            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            // The count limits are also fetched as a string, with "PLCNT?*".
            ReadStr(3, null, "PLCNT?*", new RecProcess(ReturnProductLostCountLimits), 0, cd, 1);

        }

        private void ReturnProductLostCountLimits(int intCount = -1, int ErrCode = 0, object Response = null)
        {


            string ReturnedValue = string.Empty;

            CallDetails cd = new CallDetails();
            int DataCount = this.CollectData(ref ReturnedValue, cd);
            if (DataCount >= 0)
            {
                // The count limits go through the same float-limits parser as the threshold, and a
                // Default result is flagged with ErrorCode 2 in the same way.
                Frame.ProductLostCountLimits = GetFloatLimits(ReturnedValue);
                if (Frame.ProductLostCountLimits.Default)
                {
                    cd.ErrorCode = 2;
                }
            }
            CallbackApp(cd);
        }
        #endregion



        /// <summary>
        /// Loads, or first creates, the database recipe row for one channel, then calls back at
        /// once; the work is done by GetDatabaseBlockRecipe.
        /// </summary>
        public void BlockLoadRecipe(
        int intIndex,
        byte bytChannel,
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        RecProcess ProgressMethod = null,
        bool ConfirmCommand = false)
        {

            GetDatabaseBlockRecipe(intIndex, bytChannel);
            // CallBacks is only built after the database work has finished, so the callback
            // follows a completed load.
            CallbackApp(CallBacks(obj, outCall, intCount, ConfirmCommand));

        }
        #region Hidden Recipes




        /// <summary>
        /// Brings one recipe channel into line with the database: an existing row overwrites the
        /// in-memory values, and a missing row is created from the current in-memory values. Either
        /// way the channel's zone buffer is then resized to match Zones.
        /// </summary>
        private void GetDatabaseBlockRecipe(int intRecIndex, byte bytChannel)
        {
            DataTable dt = new DataTable();
            DatabaseLite dbl = new DatabaseLite(System.Windows.Forms.Application.CompanyName, "GetDatabaseBlockRecipe");
            using (DatabaseTemp.Connection DBconnection = new DatabaseTemp.Connection(dbl))
            {
                DBconnection.Open();
                QryBuilder QB = new QryBuilder();
                QB.Select(DbSchema.tblRecipe.TableName);
                QB.Columns(DbSchema.tblRecipe.Zones, DbSchema.tblRecipe.Target, DbSchema.tblRecipe.RangeHi, DbSchema.tblRecipe.RangeLo, DbSchema.tblRecipe.AlarmHi, DbSchema.tblRecipe.AlarmLo, DbSchema.tblRecipe.AlertHi, DbSchema.tblRecipe.AlertLo, DbSchema.tblRecipe.ZoneWidth_mm);
                // The row key is recipe index, this connection's DB_ID as the frame, and the
                // channel, joined with AND; the values are concatenated straight into the query
                // text.
                QB.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + intRecIndex.ToString() + " AND " + DbSchema.tblRecipe.FrameID.Name
                + " = " + Connection.DB_ID + " AND " + DbSchema.tblRecipe.ChannelID.Name
                + " = " + bytChannel);
                dt = dbl.GetDataTable(QB.Query());

                int iRowCount = dt.Rows.Count;
                // Only the first matching row is used; any further rows with the same key are
                // ignored.
                if (iRowCount > 0)
                {
                    DataRow dr = dt.Rows[0];

                    // Null cells fall back to the defaults given here: 0 for the float fields, 255
                    // for Zones and 25 mm for the zone width. ParseFloatObject describes what
                    // happens to text that does not parse.
                    Frame.Recipe[intRecIndex].Channel[bytChannel].Range.Hi = this.ParseFloatObject(dr[DbSchema.tblRecipe.RangeHi.Name], 0);
                    Frame.Recipe[intRecIndex].Channel[bytChannel].Range.Lo = this.ParseFloatObject(dr[DbSchema.tblRecipe.RangeLo.Name], 0);
                    Frame.Recipe[intRecIndex].Channel[bytChannel].Alarm.Hi = this.ParseFloatObject(dr[DbSchema.tblRecipe.AlarmHi.Name], 0);
                    Frame.Recipe[intRecIndex].Channel[bytChannel].Alarm.Lo = this.ParseFloatObject(dr[DbSchema.tblRecipe.AlarmLo.Name], 0);
                    Frame.Recipe[intRecIndex].Channel[bytChannel].Alert.Hi = this.ParseFloatObject(dr[DbSchema.tblRecipe.AlertHi.Name], 0);
                    Frame.Recipe[intRecIndex].Channel[bytChannel].Alert.Lo = this.ParseFloatObject(dr[DbSchema.tblRecipe.AlertLo.Name], 0);
                    Frame.Recipe[intRecIndex].Channel[bytChannel].Target = this.ParseFloatObject(dr[DbSchema.tblRecipe.Target.Name], 0);
                    Frame.Recipe[intRecIndex].Channel[bytChannel].Zones = this.ParseByteObject(dr[DbSchema.tblRecipe.Zones.Name], 255);
                    // The zone width is kept in the table in millimetres and goes through
                    // Distance.Display_mm on the way in, the reverse of the Distance.Set_mm call
                    // used when inserting.
                    Frame.Recipe[intRecIndex].Channel[bytChannel].ZoneWidth = ImperialMetric.Distance.Display_mm(this.ParseFloatObject(dr[DbSchema.tblRecipe.ZoneWidth_mm.Name], 25));
                }
                else
                {
                    // With no row for this key, one is appended holding the key and the recipe's
                    // current values, so the next call finds it.
                    DatabaseTemp.ColumnData Data = new DatabaseTemp.ColumnData();
                    Data.Add(DbSchema.tblRecipe.RecipeID, intRecIndex, 1);
                    Data.Add(DbSchema.tblRecipe.FrameID, Connection.DB_ID, 1);
                    Data.Add(DbSchema.tblRecipe.ChannelID, bytChannel, 1);
                    Data.Add(DbSchema.tblRecipe.RangeHi, Frame.Recipe[intRecIndex].Channel[bytChannel].Range.Hi, 1);
                    Data.Add(DbSchema.tblRecipe.RangeLo, Frame.Recipe[intRecIndex].Channel[bytChannel].Range.Lo, 1);
                    Data.Add(DbSchema.tblRecipe.AlarmHi, Frame.Recipe[intRecIndex].Channel[bytChannel].Alarm.Hi, 1);
                    Data.Add(DbSchema.tblRecipe.AlarmLo, Frame.Recipe[intRecIndex].Channel[bytChannel].Alarm.Lo, 1);
                    Data.Add(DbSchema.tblRecipe.AlertHi, Frame.Recipe[intRecIndex].Channel[bytChannel].Alert.Hi, 1);
                    Data.Add(DbSchema.tblRecipe.AlertLo, Frame.Recipe[intRecIndex].Channel[bytChannel].Alert.Lo, 1);
                    Data.Add(DbSchema.tblRecipe.Target, Frame.Recipe[intRecIndex].Channel[bytChannel].Target, 1);
                    Data.Add(DbSchema.tblRecipe.Zones, Frame.Recipe[intRecIndex].Channel[bytChannel].Zones, 1);
                    Data.Add(DbSchema.tblRecipe.ZoneWidth_mm, Distance.Set_mm(Frame.Recipe[intRecIndex].Channel[bytChannel].ZoneWidth), 1);
                    dbl.AppendTable(DbSchema.tblRecipe.TableName, Data.Columns);

                }
                // The zone buffer is replaced only when its length differs from Zones; for
                // example, Zones of 8 with a 10-slot array gives a new 8-slot array, and the old
                // contents are lost.
                if (Frame.ZoneDataArray[bytChannel].Length != Frame.Recipe[intRecIndex].Channel[bytChannel].Zones)
                    Frame.ZoneDataArray[bytChannel] = new object[Frame.Recipe[intRecIndex].Channel[bytChannel].Zones];
            }

        }

        /// <summary>
        /// Returns fltDefault only for a null object. Otherwise the value is turned into
        /// invariant-culture text and parsed with the invariant culture, so "1.5" reads as 1.5
        /// under any locale.
        /// </summary>
        private float ParseFloatObject(object obj, float fltDefault)
        {
            float fltReturn = fltDefault;
            if (obj != null)
            {
                // When parsing fails, float.TryParse writes 0 to fltReturn, replacing the default.
                // A DBNull cell is not null, so it reaches this line as empty text and gives 0.
                float.TryParse(Convert.ToString(obj, CultureInfo.InvariantCulture), NumberStyles.Number, CultureInfo.InvariantCulture, out fltReturn);
            }
            return fltReturn;
        }

        /// <summary>
        /// Follows the same pattern for bytes, but the object is turned into text with ToString.
        /// </summary>
        private byte ParseByteObject(object obj, byte bytDefault)
        {
            byte bytReturn = bytDefault;
            if (obj != null)
            {
                // Text outside 0–255, such as "300", fails to parse and yields 0 instead of
                // bytDefault.
                byte.TryParse(obj.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out bytReturn);

            }
            return bytReturn;
        }

        /// <summary>
        /// Writes one alarm limit for a recipe channel to the database. HILO 1 selects AlarmHi and
        /// any other value selects AlarmLo.
        /// </summary>
        public void SetScanAlarmDb(
        byte HILO,
        int RecipeIndex,
        byte Channel,
        float fltValue,
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {

            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            DatabaseLite dbl = new DatabaseLite(System.Windows.Forms.Application.CompanyName, "SetScanAlarmDb");
            using (DatabaseTemp.Connection DBconnection = new DatabaseTemp.Connection(dbl))
            {
                DBconnection.Open();

                List<ColumnValuePair> cvp;

                // The same HILO test is repeated after the update to pick which in-memory field to
                // change.
                if (HILO == 1)
                {
                    cvp = new List<ColumnValuePair> { new ColumnValuePair(DbSchema.tblRecipe.AlarmHi, fltValue) };
                }
                else
                {
                    cvp = new List<ColumnValuePair> { new ColumnValuePair(DbSchema.tblRecipe.AlarmLo, fltValue) };
                }

                QryBuilder QB = new QryBuilder();
                QB.Update(DbSchema.tblRecipe.TableName);
                QB.Set(cvp);
                QB.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex.ToString() + " AND " + DbSchema.tblRecipe.FrameID.Name + " = " + Connection.DB_ID + " AND " + DbSchema.tblRecipe.ChannelID.Name + " = " + Channel);
                // ExecuteNonQuery returns the number of changed rows. With no matching row,
                // nothing is inserted.
                long chres = dbl.ExecuteNonQuery(QB.Query());
                // The in-memory recipe and the parameter checksum change only after the database
                // update changed at least one row. CallbackApp below still runs when nothing
                // changed.
                if (chres > 0)
                {

                    if (HILO == 1)
                    {
                        Frame.Recipe[RecipeIndex].Channel[Channel].Alarm.Hi = fltValue;
                    }
                    else
                    {
                        Frame.Recipe[RecipeIndex].Channel[Channel].Alarm.Lo = fltValue;
                    }
                    ResetParamCheckSum();
                }

            }
            CallbackApp(cd);
        }

        /// <summary>
        /// Reads one alarm limit for a recipe channel from the database into the in-memory recipe.
        /// HILO chooses the column as in SetScanAlarmDb, and with no row the recipe is left as it
        /// is.
        /// </summary>
        public void GetScanAlarmDb(
       byte HILO,
       int RecipeIndex,
       byte Channel,
       object obj = null,
       RecProcess outCall = null,
       int intCount = 0,
       bool confirmCommand = false)
        {

            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            DatabaseLite dbl = new DatabaseLite(System.Windows.Forms.Application.CompanyName, "GetScanAlarmDb");
            using (DatabaseTemp.Connection DBconnection = new DatabaseTemp.Connection(dbl))
            {
                DBconnection.Open();
                Schema.TableColumns tc;

                if (HILO == 1)
                {
                    tc = DbSchema.tblRecipe.AlarmHi;
                }
                else
                {
                    tc = DbSchema.tblRecipe.AlarmLo;
                }

                QryBuilder QB = new QryBuilder();
                QB.Select(DbSchema.tblRecipe.TableName);
                QB.Columns(tc);
                QB.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex.ToString() + " AND " + DbSchema.tblRecipe.FrameID.Name
        + " = " + Connection.DB_ID + " AND " + DbSchema.tblRecipe.ChannelID.Name
        + " = " + Channel);

                // Only the single chosen column is selected, and the first returned row is used.
                DataTable dt = dbl.GetDataTable(QB.Query());
                int iRowCount = dt.Rows.Count;

                if (iRowCount > 0)
                {
                    DataRow DR = dt.Rows[0];
                    if (HILO == 1)
                    {

                        // float.Parse uses the current culture here, not the invariant culture
                        // that ParseFloatObject uses. Text that does not parse raises an exception
                        // instead of falling back to a default.
                        Frame.Recipe[RecipeIndex].Channel[Channel].Alarm.Hi = float.Parse(DR[tc.Name].ToString());
                    }
                    else
                    {
                        Frame.Recipe[RecipeIndex].Channel[Channel].Alarm.Lo = float.Parse(DR[tc.Name].ToString());
                    }
                }
                // CallbackApp runs inside the using block, so the caller is notified before the
                // connection is disposed; when no row is found the callback still runs.
                CallbackApp(cd);
            }
        }

        /// <summary>
        /// Follows the same flow as SetScanAlarmDb, but on the alert columns: HILO 1 selects
        /// AlertHi and any other value selects AlertLo.
        /// </summary>
        public void SetScanAlertDb(
       byte HILO,
       int RecipeIndex,
       byte Channel,
       float fltValue,
       object obj = null,
       RecProcess outCall = null,
       int intCount = 0,
       bool confirmCommand = false)
        {

            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            DatabaseLite dbl = new DatabaseLite(System.Windows.Forms.Application.CompanyName, "SetScanAlertDb");

            using (DatabaseTemp.Connection DBconnection = new DatabaseTemp.Connection(dbl))
            {
                DBconnection.Open();

                List<ColumnValuePair> cvp;

                if (HILO == 1)
                {
                    cvp = new List<ColumnValuePair> { new ColumnValuePair(DbSchema.tblRecipe.AlertHi, fltValue) };
                }
                else
                {
                    cvp = new List<ColumnValuePair> { new ColumnValuePair(DbSchema.tblRecipe.AlertLo, fltValue) };
                }

                QryBuilder QB = new QryBuilder();
                QB.Update(DbSchema.tblRecipe.TableName);
                QB.Set(cvp);
                QB.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex.ToString() + " AND " + DbSchema.tblRecipe.FrameID.Name + " = " + Connection.DB_ID + " AND " + DbSchema.tblRecipe.ChannelID.Name + " = " + Channel);
                long chres = dbl.ExecuteNonQuery(QB.Query());

                // As with the alarm setter, memory and checksum change only after at least one row
                // was updated.
                if (chres > 0)
                {

                    if (HILO == 1)
                    {
                        Frame.Recipe[RecipeIndex].Channel[Channel].Alert.Hi = fltValue;
                    }
                    else
                    {
                        Frame.Recipe[RecipeIndex].Channel[Channel].Alert.Lo = fltValue;
                    }
                    ResetParamCheckSum();
                }

            }
            CallbackApp(cd);
        }

        /// <summary>
        /// Mirrors GetScanAlarmDb for the alert columns, with the same current-culture float.Parse
        /// and a callback made from inside the using block.
        /// </summary>
        public void GetScanAlertDb(
        byte HILO,
        int RecipeIndex,
        byte Channel,
        object obj = null,
        RecProcess outCall = null,
        int intCount = 0,
        bool confirmCommand = false)
        {

            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            DatabaseLite dbl = new DatabaseLite(System.Windows.Forms.Application.CompanyName, "GetScanAlertDb");

            using (DatabaseTemp.Connection DBconnection = new DatabaseTemp.Connection(dbl))
            {
                DBconnection.Open();
                Schema.TableColumns tc;

                if (HILO == 1)
                {
                    tc = DbSchema.tblRecipe.AlertHi;
                }
                else
                {
                    tc = DbSchema.tblRecipe.AlertLo;
                }

                QryBuilder QB = new QryBuilder();
                QB.Select(DbSchema.tblRecipe.TableName);
                QB.Columns(tc);
                QB.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex.ToString() + " AND " + DbSchema.tblRecipe.FrameID.Name
                + " = " + Connection.DB_ID + " AND " + DbSchema.tblRecipe.ChannelID.Name
                + " = " + Channel);

                DataTable dt = dbl.GetDataTable(QB.Query());
                int iRowCount = dt.Rows.Count;

                if (iRowCount > 0)
                {
                    DataRow DR = dt.Rows[0];
                    if (HILO == 1)
                    {

                        Frame.Recipe[RecipeIndex].Channel[Channel].Alert.Hi = float.Parse(DR[tc.Name].ToString());
                    }
                    else
                    {
                        Frame.Recipe[RecipeIndex].Channel[Channel].Alert.Lo = float.Parse(DR[tc.Name].ToString());
                    }
                }
                // The callback is made whether or not a row was found.
                CallbackApp(cd);
            }
        }


        /// <summary>
        /// Follows the same flow as SetScanAlarmDb, but on the range columns: HILO 1 selects
        /// RangeHi and any other value selects RangeLo.
        /// </summary>
        public void SetScanRangeDb(
       byte HILO,
       int RecipeIndex,
       byte Channel,
       float fltValue,
       object obj = null,
       RecProcess outCall = null,
       int intCount = 0,
       bool confirmCommand = false)
        {

            CallDetails cd = CallBacks(obj, outCall, intCount, confirmCommand);
            DatabaseLite dbl = new DatabaseLite(System.Windows.Forms.Application.CompanyName, "SetScanRangeDb");
            using (DatabaseTemp.Connection DBconnection = new DatabaseTemp.Connection(dbl))
            {
                DBconnection.Open();

                List<ColumnValuePair> cvp;

                if (HILO == 1)
                {
                    cvp = new List<ColumnValuePair> { new ColumnValuePair(DbSchema.tblRecipe.RangeHi, fltValue) };
                }
                else
                {
                    cvp = new List<ColumnValuePair> { new ColumnValuePair(DbSchema.tblRecipe.RangeLo, fltValue) };
                }

                QryBuilder QB = new QryBuilder();
                QB.Update(DbSchema.tblRecipe.TableName);
                QB.Set(cvp);
                QB.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex.ToString() + " AND " + DbSchema.tblRecipe.FrameID.Name + " = " + Connection.DB_ID + " AND " + DbSchema.tblRecipe.ChannelID.Name + " = " + Channel);
                long chres = dbl.ExecuteNonQuery(QB.Query());

                // Range.Hi or Range.Lo is updated and ResetParamCheckSum called only when the
                // update reports a changed row.
                if (chres > 0)
                {

                    if (HILO == 1)
                    {
                        Frame.Recipe[RecipeIndex].Channel[Channel].Range.Hi = fltValue;
                    }
                    else
                    {
                        Frame.Recipe[RecipeIndex].Channel[Channel].Range.Lo = fltValue;
                    }
                    ResetParamCheckSum();
                }

            }
            CallbackApp(cd);
        }


        #endregion
    }
}
