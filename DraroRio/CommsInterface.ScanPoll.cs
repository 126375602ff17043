/*
 * Reads and writes one recipe channel's scan settings (range high or low, target, zones, zone
 * width) in the recipe table, and mirrors each stored value into Frame.Recipe. It also turns the
 * scanning frame's space-separated poll replies into sensor values, frame and sensor status, LED
 * state and the scan flag, then raises splice, web-break, sensor-status, scan-completed or
 * poll-response events. For the third channel, the 403 poll path walks the frame's scan state
 * machine on each reply and collects position/value samples into ZoneBuffer, turning them into a
 * zone profile when the scan flag arrives. Poll handlers share ScanFlag, intSpliceResponseCounter,
 * bytUI_msCount and the Frame and Sensor objects with the rest of the class, so the order of
 * parsing inside each handler matters. Demo toggles send MAN text commands through WriteCmd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using weldaRix;
using RequestListHandling = weldaRix.RequestListHandling;
using ClassDef;
using ImperialMetric;
using DraroRio.UnitStructures;
using DraroRio.Database;
using SqLiteInterface;


namespace DraroRio
{
    public partial class CommsInterface
    {
        //######################################################################
        // Interface related to specific comms to the XiHold DLL
        //----------------------------------------------------------------------

        #region xiHold Comms interface

        public sbyte RS485_ID { get; set; }

        /// <summary>
        /// Loads either the high or the low range of one recipe channel from the recipe table into
        /// Frame.Recipe, depending on HILO. Only the column that HILO selects is queried and only
        /// the matching Hi or Lo field is written.
        /// </summary>
        public void GetScanRangeDb(byte HILO, int RecipeIndex, byte Channel, Object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            // The call details are built before any database work so that CallbackApp can report
            // back to the requester once the read is done.
            RequestListHandling.CallDetails NewCallbacks = CallBacks(obj, outCall, intCount, confirmCommand);

            DatabaseLite db = new DatabaseLite(Application.CompanyName, "GetScanRangeDb");
            // The using block disposes the connection even when the query or the parse throws, but
            // in that case CallbackApp below is skipped and the exception reaches the caller.
            using (DatabaseTemp.Connection conn = new DatabaseTemp.Connection(db))
            {
                conn.Open();

                // SELECCT array of columns and compare columns with CommsClass values
                Schema.TableColumns colRange;
                // Any HILO value other than HiLo.HI selects the low range column, so the same
                // value must be tested again below when the result is stored.
                if (HILO == HiLo.HI)
                {
                    colRange = DbSchema.tblRecipe.RangeHi;
                }
                else
                {
                    colRange = DbSchema.tblRecipe.RangeLo;
                }
                QryBuilder qrySelect = new QryBuilder();
                qrySelect.Select(DbSchema.tblRecipe.TableName);
                qrySelect.Columns(colRange);
                // The filter joins three equality tests on recipe, frame (Connection.DB_ID) and
                // channel. With RecipeIndex 3 and Channel 2 it compares the recipe column to 3,
                // the frame column to DB_ID and the channel column to 2.
                qrySelect.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex + " AND "
                                + DbSchema.tblRecipe.FrameID.Name + " = " + Connection.DB_ID + " AND "
                                + DbSchema.tblRecipe.ChannelID.Name + " = " + Channel);

                DataTable dt = db.GetDataTable(qrySelect.Query());

                // Only the first matching row is used. When no row matches, the in-memory range
                // keeps its old value and the callback still runs.
                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];

                    // obtain range
                    if (HILO == HiLo.HI)
                    {
                        // float.Parse uses the current culture and throws when the stored text
                        // does not parse, including a database null, which turns into an empty
                        // string.
                        Frame.Recipe[RecipeIndex].Channel[Channel].Range.Hi = float.Parse(row[colRange.Name].ToString());
                    }
                    else
                    {
                        Frame.Recipe[RecipeIndex].Channel[Channel].Range.Lo = float.Parse(row[colRange.Name].ToString());
                    }
                }

                // The callback runs inside the using block here, so it fires before the connection
                // is disposed.
                CallbackApp(NewCallbacks);
            }
        }

        /// <summary>
        /// Writes a new target for one recipe channel and, only when the database row was actually
        /// updated, copies it into Frame.Recipe and invalidates the cached parameter checksum.
        /// </summary>
        public void SetScanTargetDb(int RecipeIndex, byte Channel, float fltValue, Object obj=null, RecProcess outCall=null, int intCount=0, bool confirmCommand=false)
        {
            RequestListHandling.CallDetails NewCallbacks = CallBacks(obj, outCall, intCount, confirmCommand);

            DatabaseLite db = new DatabaseLite(Application.CompanyName, "SetScanTargetDb");
            using (DatabaseTemp.Connection conn = new DatabaseTemp.Connection(db))
            {
                conn.Open();

                // Update array
                List<ColumnValuePair> cols = new List<ColumnValuePair>() {
                    new ColumnValuePair(DbSchema.tblRecipe.Target, fltValue)
                };

                QryBuilder qry = new QryBuilder();
                qry.Update(DbSchema.tblRecipe.TableName);
                qry.Set(cols);
                qry.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex + " AND "
                          + DbSchema.tblRecipe.FrameID.Name + " = " + Connection.DB_ID + " AND "
                          + DbSchema.tblRecipe.ChannelID.Name + " = " + Channel);

                // ExecuteNonQuery returns the number of affected rows. A result of 0 means no row
                // matched recipe, frame and channel; no row is inserted, and the in-memory target
                // stays unchanged.
                long lData = db.ExecuteNonQuery(qry.Query());

                if (lData > 0)
                {
                    //Databank data saved successfully.
                    Frame.Recipe[RecipeIndex].Channel[Channel].Target = fltValue;
                    // Setting the checksum to -1 makes the next CheckParamChanged call in the poll
                    // handlers compare against a value no ushort checksum can equal.
                    ResetParamCheckSum();
                }
            }

            // The callback runs after the connection is disposed, and it runs whether or not any
            // row was updated.
            CallbackApp(NewCallbacks);
        }

        /// <summary>
        /// Reloads the target of one recipe channel from the database into Frame.Recipe; when no
        /// row matches, the in-memory target keeps its old value.
        /// </summary>
        public void GetScanTargetDb(int RecipeIndex, byte Channel, Object obj=null, RecProcess outCall=null, int intCount=0, bool confirmCommand=false)
        {
            RequestListHandling.CallDetails NewCallbacks = CallBacks(obj, outCall, intCount, confirmCommand);

            DatabaseLite db = new DatabaseLite(Application.CompanyName, "GetScanTargetDb");
            using (DatabaseTemp.Connection conn = new DatabaseTemp.Connection(db))
            {
                conn.Open();

                // SELECCT array of columns and compare columns with CommsClass values
                Schema.TableColumns col = DbSchema.tblRecipe.Target;

                QryBuilder qry = new QryBuilder();
                qry.Select(DbSchema.tblRecipe.TableName);
                qry.Columns(col);
                qry.Where(  DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex + " AND "
                            + DbSchema.tblRecipe.FrameID.Name + " = " + Connection.DB_ID + " AND "
                            + DbSchema.tblRecipe.ChannelID.Name + " = " + Channel);

                DataTable dt = db.GetDataTable(qry.Query());

                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];

                    // obtain target
                    Frame.Recipe[RecipeIndex].Channel[Channel].Target = float.Parse(row[col.Name].ToString());
                }

                CallbackApp(NewCallbacks);
            }
        }

        /// <summary>
        /// Stores the zone count byte for one recipe channel. As with the target, Frame.Recipe and
        /// the checksum are touched only when at least one row was updated.
        /// </summary>
        public void SetZoneValuesDb(int RecipeIndex, byte Channel, byte bytValue, Object obj=null, RecProcess outCall=null, int intCount=0, bool confirmCommand=false)
        {
            RequestListHandling.CallDetails NewCallbacks = CallBacks(obj, outCall, intCount, confirmCommand);

            DatabaseLite db = new DatabaseLite(Application.CompanyName, "SetZoneValuesDb");
            using (DatabaseTemp.Connection conn = new DatabaseTemp.Connection(db))
            {
                conn.Open();

                // Update array
                List<ColumnValuePair> cols = new List<ColumnValuePair>() {
                    new ColumnValuePair(DbSchema.tblRecipe.Zones, bytValue)
                };

                QryBuilder qry = new QryBuilder();
                qry.Update(DbSchema.tblRecipe.TableName);
                qry.Set(cols);
                qry.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex + " AND "
                          + DbSchema.tblRecipe.FrameID.Name + " = " + Connection.DB_ID + " AND "
                          + DbSchema.tblRecipe.ChannelID.Name + " = " + Channel);

                long lData = db.ExecuteNonQuery(qry.Query());

                if (lData > 0)
                {
                    //Databank data saved successfully.
                    Frame.Recipe[RecipeIndex].Channel[Channel].Zones = bytValue;
                    ResetParamCheckSum();
                }
            }

            CallbackApp(NewCallbacks);
        }

        /// <summary>
        /// Selects the ZoneWidth_mm column and refreshes the channel's ZoneWidth, not its Zones
        /// value, converting the stored millimetre figure through Distance.Display_mm.
        /// </summary>
        public void GetZoneValuesDb(int RecipeIndex, byte Channel, Object obj=null, RecProcess outCall=null, int intCount=0, bool confirmCommand=false)
        {
            RequestListHandling.CallDetails NewCallbacks = CallBacks(obj, outCall, intCount, confirmCommand);

            DatabaseLite db = new DatabaseLite(Application.CompanyName, "GetZoneValuesDb");
            using (DatabaseTemp.Connection conn = new DatabaseTemp.Connection(db))
            {
                conn.Open();

                // SELECT array of columns and compare columns with CommsClass values
                Schema.TableColumns col = DbSchema.tblRecipe.ZoneWidth_mm;

                QryBuilder qry = new QryBuilder();
                qry.Select(DbSchema.tblRecipe.TableName);
                qry.Columns(col);
                qry.Where(  DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex + " AND "
                            + DbSchema.tblRecipe.FrameID.Name + " = " + Connection.DB_ID + " AND "
                            + DbSchema.tblRecipe.ChannelID.Name + " = " + Channel);

                DataTable dt = db.GetDataTable(qry.Query());

                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    // A null column or text that does not parse both leave the width at 0, because
                    // TryParse sets its out value to 0 when it fails.
                    float fltWid_mm = 0f;

                    if (row[col.Name] != DBNull.Value)
                    {
                        float.TryParse(row[col.Name].ToString(), out fltWid_mm);
                    }
                    // The value written to Frame is whatever Display_mm returns for the stored
                    // figure, so the in-memory width is in display form rather than raw
                    // millimetres.
                    Frame.Recipe[RecipeIndex].Channel[Channel].ZoneWidth = Distance.Display_mm(fltWid_mm);
                }

                CallbackApp(NewCallbacks);
            }
        }

        /// <summary>
        /// Stores a zone width entered in display form: the database column gets the value
        /// converted by Distance.Set_mm, while Frame.Recipe keeps fltValue exactly as passed in.
        /// </summary>
        public void SetZoneWidthDb(int RecipeIndex, byte Channel, float fltValue, Object obj=null, RecProcess outCall=null, int intCount=0, bool confirmCommand=false)
        {
            RequestListHandling.CallDetails NewCallbacks = CallBacks(obj, outCall, intCount, confirmCommand);

            DatabaseLite db = new DatabaseLite(Application.CompanyName, "SetZoneWidthDb");
            using (DatabaseTemp.Connection conn = new DatabaseTemp.Connection(db))
            {
                conn.Open();

                // The conversion happens before the query is built, so the ZoneWidth_mm column
                // only ever receives the converted figure.
                float fltVal = Distance.Set_mm(fltValue);

                // Update array
                List<ColumnValuePair> cols = new List<ColumnValuePair>() {
                    new ColumnValuePair(DbSchema.tblRecipe.ZoneWidth_mm, fltVal)
                };

                QryBuilder qry = new QryBuilder();
                qry.Update(DbSchema.tblRecipe.TableName);
                qry.Set(cols);
                qry.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex + " AND "
                          + DbSchema.tblRecipe.FrameID.Name + " = " + Connection.DB_ID + " AND "
                          + DbSchema.tblRecipe.ChannelID.Name + " = " + Channel);

                long lData = db.ExecuteNonQuery(qry.Query());

                if (lData > 0)
                {
                    //Databank data saved successfully.
                    Frame.Recipe[RecipeIndex].Channel[Channel].ZoneWidth = fltValue;
                }
            }

            CallbackApp(NewCallbacks);
        }

        /// <summary>
        /// Reloads the zone width of one recipe channel, using ParseFloatObject with 0.0f as its
        /// fallback argument instead of the null check and TryParse used in GetZoneValuesDb.
        /// </summary>
        public void GetZoneWidthDb(byte HILO, int RecipeIndex, byte Channel, Object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails NewCallbacks = CallBacks(obj, outCall, intCount, confirmCommand);

            DatabaseLite db = new DatabaseLite(Application.CompanyName, "GetZoneWidthDb");
            using (DatabaseTemp.Connection conn = new DatabaseTemp.Connection(db))
            {
                conn.Open();

                // SELECT array of columns and compare columns with CommsClass values
                Schema.TableColumns colZone = DbSchema.tblRecipe.ZoneWidth_mm;

                QryBuilder qry = new QryBuilder();
                qry.Select(DbSchema.tblRecipe.TableName);
                qry.Columns(colZone);
                qry.Where(DbSchema.tblRecipe.RecipeID.Name + " = " + RecipeIndex + " AND "
                            + DbSchema.tblRecipe.FrameID.Name + " = " + Connection.DB_ID + " AND "
                            + DbSchema.tblRecipe.ChannelID.Name + " = " + Channel);

                DataTable dt = db.GetDataTable(qry.Query());

                if (dt.Rows.Count > 0)
                {
                    DataRow row = dt.Rows[0];
                    // ParseFloatObject receives the raw cell object, which may be DBNull, together
                    // with the fallback value.
                    float fltZone = ParseFloatObject(row[colZone.Name], 0.0f);

                    Frame.Recipe[RecipeIndex].Channel[Channel].ZoneWidth = Distance.Display_mm(fltZone);
                }

                CallbackApp(NewCallbacks);
            }
        }

        // Comms response methods
        public void ScanPollResponseOrg(int intCount = -1, int ErrCode = 0, Object Response = null)
        {
            // Handles a poll reply in the shorter format of 7 to 10 fields: 0 and 1 constituents,
            // 2 position, 3 control state, 4 scan state, 5 flag, 6 LEDs, then optional frame
            // status, sensor status and SD checksum. CollectData fills this string.
            string strScanInfo = string.Empty;

            weldaRix.CommsCommonSettings.DebugTrace.Add("ScanPollResponseOrg::");

            byte bytData = 0;
            ushort iData = 0;

            // ScanFlag is cleared at the start, so a reply whose flag field fails to parse, or
            // that is too short, counts as "no end of scan" and leads to no scan-completed event.
            ScanFlag = 0;

            // A negative result from CollectData means nothing usable was received, and the
            // handler returns without changing any state.
            if (CollectData(ref strScanInfo) >= 0)
            {
                // The split uses single spaces, so two spaces in a row produce an empty field and
                // shift every later field by one position.
                string[] strData = strScanInfo.Split(' ');

                try
                {
                    int intLen = strData.Length;

                    weldaRix.CommsCommonSettings.DebugTrace.Add(" " + intLen);
                    // Fewer than 7 fields means the reply is rejected as a whole; 7, 8, 9 or 10
                    // fields are accepted, and any fields past the tenth are ignored.
                    if (intLen >= 7)
                    {
                        // TryParse writes straight into the constituent. A field that fails to
                        // parse sets it to 0 instead of keeping the previous reading.
                        float.TryParse(strData[0], System.Globalization.NumberStyles.Number,
                                                  System.Globalization.CultureInfo.InvariantCulture, out Sensor.Constituent[0].Single);

                        // When the second-channel index is 0, field 1 is skipped, so it cannot
                        // overwrite the constituent 0 value just read from field 0.
                        if (Channel2ConstituentIndex > 0)
                        {
                            float.TryParse(strData[1], System.Globalization.NumberStyles.Number,
                                                      System.Globalization.CultureInfo.InvariantCulture, out Sensor.Constituent[Channel2ConstituentIndex].Single);
                        }

                        // DisplayData functions do not nned to be static
                        float fltPosition = 0.0f;
                        // The display position changes only when the field parses, so a bad
                        // position field leaves the previous position in place.
                        if (float.TryParse(strData[2], System.Globalization.NumberStyles.Number,
                                                       System.Globalization.CultureInfo.InvariantCulture, out fltPosition))
                        {
                            Frame.DisplayData.SetPosition(fltPosition);
                        }

                        // GetByte reports success; bytData is shared by all the byte fields, so it
                        // must be used inside the success branch of each one.
                        if (GetByte(strData[3], ref bytData))
                        {
                            Frame.ControlState = (ScanControlState)bytData;
                        }

                        if (GetByte(strData[4], ref bytData))
                        {
                            Frame.ScanState = bytData;
                            // Reaching HOME clears the accumulated display data, so a new scan
                            // starts from an empty profile.
                            if (Frame.ScanState == (byte)FixedScanState.HOME)
                            {
                                // Reset display data each scan
                                // Warning - this will clear data when a scan goes down, when no data is ready
                                Frame.DisplayData.Reset();
                            }
                        }

                        if (GetByte(strData[5], ref bytData))
                        {
                            // Only the low two bits are kept. For example, a field value of 6
                            // gives flag 2, which marks the scan as ready below.
                            ScanFlag = (byte)(bytData & 0x03);
                        }

                        // ScanReady is only ever set here, never cleared; manual control state
                        // sets it whatever the flag is.
                        if (ScanFlag == 2 || Frame.ControlState == ScanControlState.MANDP)
                        {
                            ScanReady = true;
                        }

                        if (GetByte(strData[6], ref bytData))
                        {
                            LEDvalues = bytData;
                        }

                        // With exactly 7 fields, Frame.Status is left unchanged and the connection
                        // is reported as online instead.
                        if (intLen >= 8)
                        {
                            if (GetWord(strData[7], ref iData))
                            {
                                Frame.Status = iData;
                            }
                        }
                        else
                        {
                            // This is reached only for a 7-field reply; longer replies never
                            // change SensorConnectionStatus in this method.
                            SensorConnectionStatus = "Online";
                        }

                        if (intLen >= 9)
                        {
                            if (GetWord(strData[8], ref iData))
                            {
                                Sensor.Status = iData;
                            }
                        }

                        // GetScanState runs after the control state, scan state and both statuses
                        // from this reply have been stored.
                        GetScanState(ref Scan_MODE, ref Scan_STATUS);

                        if (intLen >= 10)
                        {
                            if (GetWord(strData[9], ref iData))
                            {
                                Scan_SD_Checksum = iData;
                            }
                        }

                        // On the first poll with the fault bit set, the counter is loaded with 5
                        // and the splice start event fires once; while the bit stays set, nothing
                        // more fires. After it clears, each poll counts down, and the stop event
                        // fires on the fifth fault-free poll. If the bit returns mid-countdown,
                        // the counter is neither reloaded nor re-fired.
                        if ((Frame.Status & (ushort)FrameStatus.FRAME_FAULT) == ((ushort)FrameStatus.FRAME_FAULT))
                        {
                            if (intSpliceResponseCounter == 0)
                            {
                                intSpliceResponseCounter = 5;
                                // Start timer for 5 or 10seconds
                                // if after that time, reset splice,
                                FireSpliceInputEvent(true);
                            }
                        }
                        else
                        {
                            if (intSpliceResponseCounter>0)
                            {
                                if ((--intSpliceResponseCounter)==0)
                                {
                                    FireSpliceInputEvent(false);
                                }
                            }
                        }

                        // Web Break status bit is only fitted for 4-1210
                        if (GeneralSettings.DisplayWebBreak)
                        {
                            // The web-break event fires on every poll, with true or false, not
                            // only when the bit changes, so its handlers must cope with repeated
                            // values.
                            if ((Frame.Status & (ushort)FrameStatus.WEB_BREAK) == ((ushort)FrameStatus.WEB_BREAK))
                            {
                                FireWebBreakEvent(true);
                            }
                            else
                            {
                                FireWebBreakEvent(false);
                            }
                        }

                        // When the reply has fewer than 10 fields, the checksum passed here is the
                        // one kept from an earlier poll.
                        CheckParamChanged(Scan_SD_Checksum);
                        //-------------------------------------------------

                        if (ScanFlag != 0)
                        {
                            // An end-of-scan flag resets the UI interval counter, so
                            // ScanPollResponse403 can count it up again from zero.
                            bytUI_msCount = 0;
                            // The handler is copied to a local variable before the null check, so
                            // an unsubscribe between the check and the call cannot lead to a call
                            // on null.
                            EventHandler<DataRecordEventArgs> Check = ScanCompletedHandler;
                            if (Check != null)
                            {
                                weldaRix.CommsCommonSettings.DebugTrace.Add(" EOScan");
                                Check(this, new DataRecordEventArgs(ScanFlag, false));
                            }
                        }
                        else
                        {
                            // signal the parent form that data is ready - this will request the status and ainpuyt string
                            EventHandler Check = PollResponseHandler;
                            // In this format every poll without a flag raises the poll-response
                            // event; there is no interval throttling as in ScanPollResponse403.
                            if (Check != null)
                            {
                                weldaRix.CommsCommonSettings.DebugTrace.Add(" Poll Response Event");
                                Check(null, EventArgs.Empty);
                            }
                        }
                        weldaRix.CommsCommonSettings.DebugTrace.Display("");
                    }
                    else
                    {
                        // A short reply changes nothing except ScanFlag, which was already cleared
                        // to 0 above.
                        ComAsync.DisplayStatusMessage(InterfaceID, "Incorrect number scan values, " + strData.Length + " values received after SD", (byte)ComsMsgType.COMMS_ERROR, true, true);
                    }
                }
                catch (Exception e)
                {
                    // Any exception raised while parsing or inside the event handlers is caught
                    // here and shown as a comms error; the fields stored before the failure keep
                    // their new values.
                    ComAsync.DisplayStatusMessage(InterfaceID, "Extract scan data " + InterfaceID + " " + e.Message, (byte)ComsMsgType.COMMS_ERROR, true, true);
                }
            }
        }

        /// <summary>
        /// Returns the constituent at Channel3ConstituentIndex, which ScanPollResponse403 fills
        /// from fields 0 to 3 of the reply.
        /// </summary>
        private float ThirdChannelValue
        {
            get
            {
                return Sensor.Constituent[Channel3ConstituentIndex].Single;
            }
        }

        /// <summary>
        /// Returns the zone count of recipe channel 2 for the frame's current recipe; it is used as
        /// the profile size when channel 3 data is built.
        /// </summary>
        private byte ThirdChannelZones
        {
            get
            {
                return Frame.Recipe[Frame.RecipeIndex].Channel[2].Zones;
            }
        }

        /// <summary>
        /// Handles a poll reply of at least 12 fields: four constituents, position, control state,
        /// scan state, flag, LEDs, frame status, sensor status and SD checksum. It also drives the
        /// third-channel profile collection and throttles poll-response events.
        /// </summary>
        public void ScanPollResponse403(int intCount = -1, int ErrCode = 0, Object Response = null)
        {
            string strScanInfo = string.Empty;
            byte bytData = 0;
            ushort iData = 0;

            weldaRix.CommsCommonSettings.DebugTrace.Add("ScanPollResponse403::");

            if (CollectData(ref strScanInfo) >= 0)
            {
                // here we check a few counters..
                bytUI_msCount += this.CurrentSDinterval;

                // bytUI_msCount has already been raised by the SD interval for every received
                // reply, including replies rejected below for being too short.
                string[] strData = strScanInfo.Split(' ');

                try
                {
                    int intLen = strData.Length;
                    weldaRix.CommsCommonSettings.DebugTrace.Add(" " + intLen);

                    // Fields 0 to 3 go to constituents 0 to 3; fields past the twelfth are
                    // ignored.
                    if (intLen >= 12)
                    {
                        float.TryParse(strData[0], System.Globalization.NumberStyles.Number,
                                                   System.Globalization.CultureInfo.InvariantCulture, out Sensor.Constituent[0].Single);
                        float.TryParse(strData[1], System.Globalization.NumberStyles.Number,
                                                   System.Globalization.CultureInfo.InvariantCulture, out Sensor.Constituent[1].Single);
                        float.TryParse(strData[2], System.Globalization.NumberStyles.Number,
                                                   System.Globalization.CultureInfo.InvariantCulture, out Sensor.Constituent[2].Single);
                        float.TryParse(strData[3], System.Globalization.NumberStyles.Number,
                                                   System.Globalization.CultureInfo.InvariantCulture, out Sensor.Constituent[3].Single);

                        // Save static values
                        FirstChannelStaticArr[0] = Sensor.Constituent[0].Single;
                        // This copies whichever constituent the second-channel index selects,
                        // which may be any of the four just parsed.
                        SecondChannelStaticArr[0] = Sensor.Constituent[Channel2ConstituentIndex].Single;

                        // Set DISplayData RawPositionValue
                        float fltPosition = 0.0f;
                        if (float.TryParse(strData[4], System.Globalization.NumberStyles.Number,
                                           System.Globalization.CultureInfo.InvariantCulture, out fltPosition))
                        {
                            Frame.DisplayData.SetPosition(fltPosition);
                        }


                        if (GetByte(strData[5], ref bytData))
                        {
                            Frame.ControlState = (ScanControlState)bytData;
                        }

                        // Unlike the shorter format, reaching HOME does not reset display data
                        // here; that reset happens in TestThirdChannelState, and only when the
                        // third channel is enabled.
                        if (GetByte(strData[6], ref bytData))
                        {
                            Frame.ScanState = bytData;
                        }

                        if (GetByte(strData[7], ref bytData))
                        {
                            // ScanFlag is not cleared at the start of this handler, so if this
                            // field fails to parse, the flag from the previous poll stays in
                            // effect.
                            ScanFlag = (byte)(bytData & 0x03);
                        }

                        if (ScanFlag == 2 || Frame.ControlState == ScanControlState.MANDP)
                        {
                            ScanReady = true;
                        }

                        if (GetByte(strData[8], ref bytData))
                        {
                            LEDvalues = bytData;
                        }

                        if (GetWord(strData[9], ref iData))
                        {
                            Frame.Status = iData;
                        }
                        if (GetWord(strData[10], ref iData))
                        {
                            // The raw status word is masked with 0x2FFF before it is stored.
                            Sensor.Status = (ushort)(iData & 0x2FFF);
                            // Only the SENSORFAULT bit is kept, so changes in other status bits
                            // never raise the changed event.
                            ScanSensorStatus = (ushort)(iData & (ushort)StatusBits.SENSORFAULT);
                            // The saved value compared here is not updated in this method, so the
                            // event fires on every poll while the two values differ.
                            if (LocalSavedScanSensorStatus != ScanSensorStatus)
                            {
                                FireScanSensorStatusChanged();
                            }
                        }

                        GetScanState(ref Scan_MODE, ref Scan_STATUS);

                        // The third-channel state machine runs after the control state, scan state
                        // and flag of this reply have been stored, because it branches on all
                        // three; it only runs when the channel mask value is above 3.
                        if (GeneralSettings.ScanChannelMask(Connection.Address, 0xFF) > 3)
                        {
                            // the third channel is connected
                            TestThirdChannelState();
                        }

                        if (GetWord(strData[11], ref iData))
                        {
                            Scan_SD_Checksum = iData;
                        }

                        // The splice counter follows the same five-poll countdown as in
                        // ScanPollResponseOrg, and the two handlers share the counter.
                        if ((Frame.Status & (ushort)FrameStatus.FRAME_FAULT) == ((ushort)FrameStatus.FRAME_FAULT))
                        {
                            if (intSpliceResponseCounter == 0)
                            {
                                intSpliceResponseCounter = 5;
                                // Start timer for 5 or 10seconds
                                // if after that time, reset splice,
                                FireSpliceInputEvent(true);
                            }
                        }
                        else
                        {
                            if (intSpliceResponseCounter > 0)
                            {
                                if ((--intSpliceResponseCounter) == 0)
                                {
                                    FireSpliceInputEvent(false);
                                }
                            }
                        }

                        // Web Break status bit is only fitted for 4-1210 
                        if (GeneralSettings.DisplayWebBreak)
                        {
                            if ((Frame.Status & (ushort)FrameStatus.WEB_BREAK) == ((ushort)FrameStatus.WEB_BREAK))
                            {
                                FireWebBreakEvent(true);
                            }
                            else
                            {
                                FireWebBreakEvent(false);
                            }
                        }

                        // This receives the checksum from field 11 when it parsed, otherwise the
                        // value kept from an earlier poll.
                        CheckParamChanged(Scan_SD_Checksum);

                    }
                    else
                    {
                        // A short reply skips every field update, but the flag and interval checks
                        // below still run.
                        ComAsync.DisplayStatusMessage(InterfaceID, "Incorrect number scan values, " + strData.Length + " values received after SD", (byte)ComsMsgType.COMMS_ERROR, true, true);
                    }


                    //-------------------------------------------------

                    if (ScanFlag != 0)
                    {
                        // This block sits outside the length check, so it runs for every collected
                        // reply, using whatever ScanFlag currently holds.
                        bytUI_msCount = 0;
                        EventHandler<DataRecordEventArgs> Check = ScanCompletedHandler;
                        if (Check != null)
                        {
                            Check(this, new DataRecordEventArgs(ScanFlag, false));
                        }
                        weldaRix.CommsCommonSettings.DebugTrace.Add(" Scan Flag");
                    }
                    else if (bytUI_msCount >= bytUI_Interval)
                    {
                        // signal the parent form that data is ready - this will request the status and ainpuyt string
                        bytUI_msCount = 0;
                        // The poll-response event is throttled by time. For example, with an SD
                        // interval of 100 and a threshold of 500, it fires on about every fifth
                        // flag-free poll.
                        EventHandler Check = PollResponseHandler;
                        if (Check != null)
                        {
                            Check(null, EventArgs.Empty);
                            weldaRix.CommsCommonSettings.DebugTrace.Add(" SD response");
                        }
                    }
                    weldaRix.CommsCommonSettings.DebugTrace.Display("");
                }
                catch (Exception e)
                {
                    ComAsync.DisplayStatusMessage(InterfaceID, "Extract scan data " + InterfaceID + " " + e.Message, (byte)ComsMsgType.COMMS_ERROR, true, true);
                }
            }
        }

        /// <summary>
        /// Called on each 403 poll when the third channel is enabled. It maps the frame's control
        /// state and scan state to profile actions: at HOME it clears buffers, during profile
        /// states it adds samples, and at edge-delay states it records an edge and checks for the
        /// end of the scan.
        /// </summary>
        public void TestThirdChannelState()
        {
            switch (Frame.ControlState)
            {
                case ScanControlState.NONE:
                    break;
                case ScanControlState.FIXED:
                    // ScanState holds one byte whose meaning depends on the control mode, so it is
                    // cast to the fixed-mode or the auto-mode enum here.
                    FixedScanState FixedScanState = (FixedScanState)Frame.ScanState;
                    switch (FixedScanState)
                    {
                        case FixedScanState.HOME: // Looking for the splice
                            // Both the display data and the zone buffer are cleared, so samples
                            // from the previous pass cannot leak into the next profile.
                            Frame.DisplayData.Reset();
                            ZoneBuffer.Reset();
                            break;
                        case FixedScanState.FIND_MOTOR_POS:
                            break;
                        // Sampling only has an effect once TestEndOfScanState has armed the buffer
                        // at the first edge-delay state.
                        case FixedScanState.SCAN_MOTOR_POS:
                            // Start signal, it can be zero depending on which signal is first 
                            SampleThirdChannelValue();
                            break;
                        // In fixed mode, the motor-position delay records the idler edge, and the
                        // idler-position delay records the motor edge.
                        case FixedScanState.SCAN_MOTOR_POS_DELAY:
                            // Finish Signal 
                            Frame.DisplayData.SetIdlerEdge(Frame.DisplayData.RawPositionValue);
                            TestEndOfScanState();
                            break;
                        case FixedScanState.SCAN_IDLER_POS:
                            // Start signal, it can be zero depending on which signal is first 
                            SampleThirdChannelValue();
                            break;
                        // The edge is set from the current raw position on every poll that spends
                        // in this state, so the last poll in the state decides the final edge.
                        case FixedScanState.SCAN_IDLER_POS_DELAY:
                            Frame.DisplayData.SetMotorEdge(Frame.DisplayData.RawPositionValue);
                            TestEndOfScanState();
                            break;
                        default:
                            break;
                    }
                    break;
                case ScanControlState.AUTO:
                    // In auto mode, the outward edge delay records the motor edge, and the inward
                    // edge delay records the idler edge.
                    AutoScanState AutoScanState = (AutoScanState)Frame.ScanState;
                    switch (AutoScanState)
                    {
                        case AutoScanState.HOME: // Looking for the splice
                            Frame.DisplayData.Reset();
                            ZoneBuffer.Reset();
                            break;
                        case AutoScanState.FIND_MOTOR_EDGE:
                        case AutoScanState.FIND_MOTOR_EDGE_DELAY:
                            break;
                        // Profile states only add samples; edges and the end of the scan are
                        // handled in the delay states.
                        case AutoScanState.SCAN_OUT_PROFILE:
                            SampleThirdChannelValue();
                            break;
                        // Each edge-delay state calls TestEndOfScanState, so the first one reached
                        // arms collection and a later one, once the flag is set, builds the
                        // profile.
                        case AutoScanState.SCAN_OUT_EDGE_DELAY:
                            Frame.DisplayData.SetMotorEdge(Frame.DisplayData.RawPositionValue);
                            TestEndOfScanState();
                            break;
                        case AutoScanState.SCAN_IN_PROFILE:
                            SampleThirdChannelValue();
                            break;
                        case AutoScanState.SCAN_IN_EDGE_DELAY:
                            Frame.DisplayData.SetIdlerEdge(Frame.DisplayData.RawPositionValue);
                            TestEndOfScanState();
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the channel 3 zone profile from the collected samples into Frame.ZoneDataArray[2]
        /// and stores the channel average for display.
        /// </summary>
        private void GetChannel3ProfileData()
        {
            // Clear buffer - must clear even though it is resized/overwritten as there 
            // may be none and it will remain full of prev data
            Array.Clear(Frame.ZoneDataArray[2], 0, Frame.ZoneDataArray[2].Length);

            // Encode profile data
            ZoneBuffer.AddSample(Frame.DisplayData.RawPositionValue, ThirdChannelValue);
            // The current sample is added first, so the final position is included. GetProfile
            // then fills the zone array and the average from the samples, using ThirdChannelZones
            // as the zone count, and returns a debug string.
            string dbg = ZoneBuffer.GetProfile(ThirdChannelZones, ref Frame.ZoneDataArray[2], ref ChannelAverage[2],
                                                Frame.DisplayData);
            // The average is copied into slot 0 of the channel's average array, where it is stored
            // for display.
            Frame.ChannelAvgArr[2][0] = ChannelAverage[2];

            // The reversal happens after the profile is built, so samples are always collected in
            // raw position order and only the output is flipped.
            if (Frame.ReverseScreen)
            {
                Array.Reverse(Frame.ZoneDataArray[2]);
            }

            // An empty debug string means there is nothing to show, so DisplayDebugString is not
            // called.
            if (dbg.Length > 0)
            {
                DisplayDebugString("SnapShotData", dbg, 7);
            }
        }

        /// <summary>
        /// Arms the zone buffer at the first edge of a scan: it clears old samples, marks the
        /// buffer ready and records the edge position as the first sample.
        /// </summary>
        private void PrepareToReceiveThirdChannel()
        {
            // Encode profile data
            ZoneBuffer.Reset();
            ZoneBuffer.ReadyToReceive = true;
            // The first sample is taken at the moment of arming, so the profile starts at the edge
            // position and not at the first profile-state poll.
            ZoneBuffer.AddSample(Frame.DisplayData.RawPositionValue, ThirdChannelValue);
        }

        /// <summary>
        /// Decides what an edge-delay state means: the first one arms collection, and the ones
        /// after that build the profile only when the scan flag from this reply is set.
        /// </summary>
        private void TestEndOfScanState()
        {
            // While the buffer is not ready, reaching an edge only starts collection and returns,
            // so no profile is built from an empty buffer.
            if (!ZoneBuffer.ReadyToReceive)
            {
                // Start of snapshot collextion sequence
                PrepareToReceiveThirdChannel();
                return;
            }

            // Scan sequence finished, process collected profile
            if (this.ScanFlag > 0)
            {
                // ScanFlag comes from field 7 of the current 403 reply (or the previous one if
                // that field failed), so the profile is built on the poll that reports the end of
                // the scan.
                GetChannel3ProfileData();
            }
        }
        /// <summary>
        /// Adds the current position and third-channel value to the buffer, but only after the
        /// buffer has been armed; earlier samples are dropped.
        /// </summary>
        private void SampleThirdChannelValue()
        {
            // Encode profile data
            if (ZoneBuffer.ReadyToReceive)
            {
                // The position comes from the display data that the poll handler updated just
                // before, so each sample pairs this reply's position with this reply's value.
                ZoneBuffer.AddSample(Frame.DisplayData.RawPositionValue, ThirdChannelValue);
            }
        }


        #endregion

        /// <summary>
        /// Invalidates the cached parameter checksum after a target or zone count is stored.
        /// </summary>
        public void ResetParamCheckSum()
        {
            // -1 lies outside the 0 to 65535 range of the ushort checksum read from poll replies.
            CurrentParamCheckSum = -1;
        }

        /// <summary>
        /// Raises the splice event with true for start and false for stop; the handler is copied to
        /// a local first, so it is not called on null.
        /// </summary>
        public void FireSpliceInputEvent(bool StartStop)
        {
            SpliceInputEventHandler Check = SpliceInputHandler;

            if (Check != null)
            {
                Check(StartStop);
            }
        }

        /// <summary>
        /// Raises the web-break event through the same delegate type as the splice event, passing
        /// whether the break should be shown.
        /// </summary>
        public void FireWebBreakEvent(bool blDisplay)
        {
            SpliceInputEventHandler Check = WebBreakHandler;

            if (Check != null)
            {
                Check(blDisplay);
            }
        }

        /// <summary>
        /// Sends the DEMOWEBBREAK text as a MAN command; the reply goes to DefaultReply, and the
        /// built call details go along with it.
        /// </summary>
        public void ToggleDemoWebBreak(Object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails NewCallbacks = CallBacks(obj, outCall, intCount, confirmCommand);

            // The command text is fixed, so each call asks the demo frame to toggle its web-break
            // state; the current state is not checked here.
            WriteCmd((int)SPComPro.SP_Codes.MAN, null, "DEMOWEBBREAK", new RecProcess(DefaultReply), 0, NewCallbacks);
        }

        /// <summary>
        /// Starts the demo frame scanning when it is idle ("START"), else stops it ("STOP").
        /// </summary>
        public void ToggleDemoScan(Object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails NewCallbacks = CallBacks(obj, outCall, intCount, confirmCommand);

            // ControlState is the value parsed from the latest poll reply, so if the frame has
            // changed state since that poll, the opposite command is sent.
            WriteCmd((int)SPComPro.SP_Codes.MAN, null, Frame.ControlState == ScanControlState.IDLE ? "START" : "STOP", new RecProcess(DefaultReply), 0, NewCallbacks);
        }

        /// <summary>
        /// Sends the DEMOSPLICE text as a MAN command, handled by DefaultReply like the other demo
        /// toggles.
        /// </summary>
        public void ToggleDemoSplice(Object obj = null, RecProcess outCall = null, int intCount = 0, bool confirmCommand = false)
        {
            RequestListHandling.CallDetails NewCallbacks = CallBacks(obj, outCall, intCount, confirmCommand);

            // No frame state is checked before sending, so every call sends the same command.
            WriteCmd((int)SPComPro.SP_Codes.MAN, null, "DEMOSPLICE", new RecProcess(DefaultReply), 0, NewCallbacks);
        }
    }
}
