/*
 * Buffers measurement rows for up to three channels in per-channel DataTables and writes the rows
 * not yet exported to files on a BackgroundWorker. SetUpLogTable must run before AddRowToTable,
 * because the zone and average masks and the per-channel precision decide both the column layout
 * and the rounding. AddRowToTable goes through CreateDataTable, which builds or rebuilds a
 * channel's table whenever the expected column count changes. SaveData starts SaveToDisc on the
 * worker; it forms each file name from the unique name, the constituent name and that channel's
 * time stamp, exports through CustIO and deletes the exported rows. Outcomes go back through the
 * ReturnMessage delegate, and failures outside the worker set Error and ErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.IO;
using CustomIO;
using System.Runtime.InteropServices;

namespace DraroRio
{
    public class DataLogging
    {
        /// <summary>
        /// Receives status text for the owner; every call in this class passes 1 as the id.
        /// </summary>
        public delegate void UpdateMessageDelegate(string msg, byte id);
        /// <summary>
        /// Channel numbers double as table indexes in Channels and as bit positions in the masks,
        /// so channel n maps to bit 1 &lt;&lt; n.
        /// </summary>
        private const byte CHANNEL1 = 0;
        private const byte CHANNEL2 = 1;
        private const byte CHANNEL3 = 2;
        private Form Owner;
        public bool Error;
        public string ErrorMessage;

        /// <summary>
        /// Decimal places for rounding, indexed by channel number; Math.Round accepts 0 to 15, and
        /// any other value makes AddRowToTable fail into SetError.
        /// </summary>
        private byte[] Precision;
        /// <summary>
        /// Bit n set means channel n logs one column per zone; AveragesMask works the same way for
        /// the single Average column.
        /// </summary>
        private byte ZonesMask;
        private byte AveragesMask;
        private string UnitName;
        private string strLogPath = null;
        private string strUniqueName = null;
        private int ConnectionIndex;
        /// <summary>
        /// Created on the first added row; it holds one table per channel at the channel's index
        /// and is read by the save worker as well as by AddRowToTable.
        /// </summary>
        private System.Data.DataSet Channels = null;
        private System.ComponentModel.BackgroundWorker bgndLog = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Hour and day of the last file roll-over, starting at construction time; SaveToDisc
        /// compares them with the clock to decide when all channels start new files.
        /// </summary>
        private int intSavedHour = DateTime.Now.Hour;
        private int intSavedDay = DateTime.Now.Day;
        private bool[] ChannelEnabled = new bool[3];
        /// <summary>
        /// Per-channel file name suffix set by SetTimeStamp; a new suffix makes the next save write
        /// under a new file name.
        /// </summary>
        private string[] FileStamp;
        public UpdateMessageDelegate ReturnMessage;
        /// <summary>
        /// Null until the first save runs and rebuilt on every save; CreateDataTable flushes old
        /// rows only once it is set.
        /// </summary>
        private string[] FileName;
        /// <summary>
        /// One slot per channel, null until SetConstituentNames fills it; a null slot concatenates
        /// as empty, so the file name part after the underscore is empty.
        /// </summary>
        private string[] ConstituentNames = new string[3];

        public DataLogging(Form Owner,
                           string UnitName,
                           string prmLogPath,
                           string prmUniquiName,
                           int prmConIndex,
                           UpdateMessageDelegate prmReturnDel)
        {
            this.ErrorMessage = String.Empty;
            // All three channels start with the construction time as suffix.
            FileStamp = new string[] {  DateTime.Now.ToString("_ddd_dd_MMM_yyyy__HH_mm_ss"),
                                        DateTime.Now.ToString("_ddd_dd_MMM_yyyy__HH_mm_ss"),
                                        DateTime.Now.ToString("_ddd_dd_MMM_yyyy__HH_mm_ss") };

            this.Owner = Owner;
            this.UnitName = UnitName;
            this.strUniqueName = prmUniquiName;
            this.strLogPath = prmLogPath;
            ConnectionIndex = prmConIndex;
            this.bgndLog.WorkerSupportsCancellation = true;
            this.bgndLog.WorkerReportsProgress = false;
            // SaveToDisc runs on a worker thread, and SaveCompleted runs when it ends to report
            // the outcome.
            this.bgndLog.DoWork += new System.ComponentModel.DoWorkEventHandler(SaveToDisc);
            this.bgndLog.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(SaveCompleted);
            this.ReturnMessage = prmReturnDel;
        }

        /// <summary>
        /// Must be called before the first row, because the masks and Precision stored here are
        /// read for every added row and decide the table layout.
        /// </summary>
        public void SetUpLogTable(byte prmZones,
                                byte prmAverages,
                                byte[] prmPrecision,
                                bool prmChannel1,
                                bool prmChannel2,
                                bool prmChannel3)
        {
            // The array is kept by reference and needs an entry for each channel that gets rows.
            this.Precision = prmPrecision;
            this.ZonesMask = prmZones;
            this.AveragesMask = prmAverages;
            this.ChannelEnabled[CHANNEL1] = prmChannel1;
            this.ChannelEnabled[CHANNEL2] = prmChannel2;
            this.ChannelEnabled[CHANNEL3] = prmChannel3;
        }

        /// <summary>
        /// Bits 0, 1 and 2 set, so SetTimeStamp renews all three suffixes.
        /// </summary>
        private byte ALL_CHANNELS
        {
            get { return 0x7; }
        }

        /// <summary>
        /// Each set bit in bytChan renews that channel's suffix from the current time to the
        /// second; e.g. 0x5 renews channels 0 and 2. Two renewals within the same second give the
        /// same suffix.
        /// </summary>
        public void SetTimeStamp(byte bytChan)
        {
            if ((bytChan & 0x01) == 0x01)
                FileStamp[0] = DateTime.Now.ToString("_ddd_dd_MMM_yyyy__HH_mm_ss");

            if ((bytChan & 0x02) == 0x02)
                FileStamp[1] = DateTime.Now.ToString("_ddd_dd_MMM_yyyy__HH_mm_ss");

            if ((bytChan & 0x04) == 0x04)
                FileStamp[2] = DateTime.Now.ToString("_ddd_dd_MMM_yyyy__HH_mm_ss");

        }

        /// <summary>
        /// Builds one row whose zone count comes from ValueArray's length; a length that changes
        /// the expected column count rebuilds the channel's table before the row is filled.
        /// </summary>
        public void AddRowToTable(byte ChannelNo,
                                 string Constituent,
                                 string RecipeName,
                                 String ZoneColumnName,
                                 Object[] ValueArray,
                                 float AverageValue,
                                 string Comment)
        {
            try
            {
                // Zones also sets the expected column count; e.g. 4 values with zones and averages
                // on gives 7 + 4 + 1 = 12 columns.
                int Zones = ValueArray.Length;
                DataRow NewRow = CreateDataTable(ChannelNo, Zones, ZoneColumnName);

                // The first five columns are filled by position, so this order must match the
                // columns CreateDataTable adds.
                int i = 0;
                NewRow[i++] = DateTime.Now.ToString("d");
                NewRow[i++] = DateTime.Now.ToString("T");
                NewRow[i++] = UnitName;
                NewRow[i++] = RecipeName;
                NewRow[i++] = Constituent;

                // Comments is set by its translated name because its position moves with the zone
                // and average columns.
                NewRow[Language.Translate("Comments")] = Comment;

                // Zone values start at index 5; each element must box a float for the Single cast,
                // and null elements log 0.
                if (LogZones(ChannelNo))
                {
                    for (int j = 0; j < Zones; j++)
                    {
                        if (ValueArray[j] != null)
                            NewRow[i++] = Math.Round((Single)ValueArray[j], Precision[ChannelNo]);
                        else
                            NewRow[i++] = 0;
                    }
                }

                // i now points just past the zones, where CreateDataTable put Average; with zones
                // off that is index 5.
                if (LogAverages(ChannelNo))
                {
                    NewRow[i] = Math.Round(AverageValue, Precision[ChannelNo]);
                }

                // Stays false until an export succeeds; SaveDataTable selects rows on this flag.
                NewRow["Saved"] = false;

                Channels.Tables[ChannelNo].Rows.Add(NewRow);
                Channels.Tables[ChannelNo].AcceptChanges();
            }
            catch (System.Exception ex)
            {
                // Also reached when CreateDataTable returned null after recording its own error,
                // so ErrorMessage then holds this method's message instead of that one.
                this.SetError("AddRowToTable: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies only when one to three names are given; any other count changes nothing, and
        /// slots past the given names keep their previous values.
        /// </summary>
        public void SetConstituentNames(params string[] names)
        {
            int cnt = names.Length;
            if (cnt > 0 & cnt <= ConstituentNames.Length)
            {
                for (int i = 0; i < cnt; i++)
                {
                    ConstituentNames[i] = names[i];
                }
            }
        }

        /// <summary>
        /// Returns an empty row in the channel's current layout, or null after recording an error.
        /// Only the column count is compared, so a different ColumnName with the same count keeps
        /// the old column names.
        /// </summary>
        private DataRow CreateDataTable(byte ChannelNo, int ColumnCount, String ColumnName)
        {
            DataRow Row;
            try
            {
                if (Channels == null)
                {
                    Channels = new DataSet();
                }
                DataTable dt = null;

                // A table exists at this index only once a row was added for this channel or a
                // higher one.
                if (Channels.Tables.Count > ChannelNo)
                    dt = Channels.Tables[ChannelNo];

                bool ClearTable = false;

                if (dt == null)
                {
                    // Adds empty tables up to the channel's index, so lower channels get tables
                    // with no columns that their own first row later rebuilds; the last table
                    // added is this channel's.
                    while (Channels.Tables.Count < ChannelNo + 1)
                    {
                        dt = new DataTable();
                        Channels.Tables.Add(dt);
                        Channels.AcceptChanges();
                    }
                    ClearTable = true;
                }
                else
                {
                    //check log settings have not changed
                    if (dt.Columns.Count != CheckTableLength(ChannelNo, ColumnCount))
                    {
                        ClearTable = true;
                        // Rows not yet saved go to this channel's last file in the old layout
                        // first; rows the export leaves are dropped with that layout.
                        string strPathName = GeneralSettings.LogPath();
                        // FileName is set only once SaveToDisc has run, so before the first save
                        // the old rows are cleared without export.
                        if (FileName != null) SaveDataTable(ChannelNo, ref strPathName);
                        dt.Clear();
                    }
                }

                if (ClearTable)
                {
                    // This order fixes the positions AddRowToTable writes: five text columns,
                    // zones, Average, Comments, then Saved, which SaveDataTable strips before
                    // export.
                    dt.Columns.Clear();
                    dt.Columns.Add(Language.Translate("Date"), typeof(String));
                    dt.Columns.Add(Language.Translate("Time"), typeof(String));
                    dt.Columns.Add(Language.Translate("Location"), typeof(String));
                    dt.Columns.Add(Language.Translate("Recipe"), typeof(String));
                    dt.Columns.Add(Language.Translate("Constituent"), typeof(String));
                    if (LogZones(ChannelNo))
                    {
                        // A single zone column keeps ColumnName as it is; more columns get
                        // suffixes _1, _2 and so on.
                        if (ColumnCount == 1)
                            dt.Columns.Add(ColumnName, typeof(Double));
                        else
                        {
                            for (int i = 0; i < ColumnCount; i++)
                            {
                                dt.Columns.Add(ColumnName + "_" + (i + 1).ToString(), typeof(Double));
                            }
                        }
                    }
                    if (LogAverages(ChannelNo)) dt.Columns.Add(Language.Translate("Average"), typeof(Double));
                    dt.Columns.Add(Language.Translate("Comments"), typeof(String));
                    dt.Columns.Add("Saved", typeof(Boolean));
                    dt.AcceptChanges();

                    // Shifts to this channel's bit, e.g. channel 2 gives 0x4, so a new layout goes
                    // to a new file.
                    SetTimeStamp(Convert.ToByte(0x1 << ChannelNo));

                }

                Row = dt.NewRow();

            }
            catch (System.Exception ex)
            {
                this.SetError("CreateDataTable:" + ex.Message);
                Row = null;
            }
            return Row;
        }

        private int CheckTableLength(byte Channel, int ColumnCount)
        {
            // Seven fixed columns: Date, Time, Location, Recipe, Constituent, Comments and Saved;
            // the total must match the columns CreateDataTable adds.
            int ret = 7;

            if (LogZones(Channel))
            {
                ret += ColumnCount;
            }

            if (LogAverages(Channel))
            {
                ret++;
            }

            return ret;
        }

        private bool LogZones(byte Channel)
        {
            // Tests the channel's bit, e.g. mask 0x5 logs zones for channels 0 and 2 only.
            return (ZonesMask & (byte)(0x1 << Channel)) > 0;
        }

        private bool LogAverages(byte Channel)
        {
            return (AveragesMask & (byte)(0x1 << Channel)) > 0;
        }

        /// <summary>
        /// A call while a save is still running is dropped, not queued; rows left unsaved go out on
        /// the next call.
        /// </summary>
        public void SaveData()
        {
            try
            {
                if (!this.bgndLog.IsBusy)
                {
                    //Save data to file in a separate thread
                    this.bgndLog.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                this.SetError("SaveData: " + ex.Message);
            }
        }

        private void SaveToDisc(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Starts empty; each channel whose export fails appends to it, and SaveCompleted
                // treats any non-empty result as failure.
                e.Result = string.Empty;

                if (bgndLog.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                String strPathName = GeneralSettings.LogPath();

                // Rebuilt on each run so changed constituent names and stamps apply to this save.
                this.FileName = new string[] {  this.strUniqueName + "_" + this.ConstituentNames[0],
                                                this.strUniqueName + "_" + this.ConstituentNames[1],
                                                this.strUniqueName + "_" + this.ConstituentNames[2] };

                try
                {
                    if (bgndLog.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Value 0 rolls files over hourly and any other value daily; a roll-over
                    // renews all three suffixes before they are appended below.
                    if (GeneralSettings.NewFileInterval == (byte)0) //Check New Log File settings
                    {
                        //Save to file hourly
                        if (intSavedHour != DateTime.Now.Hour)
                        {
                            intSavedHour = DateTime.Now.Hour;

                            SetTimeStamp(ALL_CHANNELS);
                        }
                    }
                    else
                    {
                        //Save to file daily
                        if (intSavedDay != DateTime.Now.Day)
                        {
                            intSavedDay = DateTime.Now.Day;

                            SetTimeStamp(ALL_CHANNELS);
                        }
                    }

                    FileName[0] += FileStamp[0];
                    FileName[1] += FileStamp[1];
                    FileName[2] += FileStamp[2];

                    if (bgndLog.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // This copy of the path serves as the separator: the first failed file name is
                    // prefixed with the path and later ones with ", ".
                    string strPathSave = strPathName;

                    e.Result += CheckIfShouldSave(CHANNEL1, ref strPathSave, ref strPathName);
                    e.Result += CheckIfShouldSave(CHANNEL2, ref strPathSave, ref strPathName);
                    e.Result += CheckIfShouldSave(CHANNEL3, ref strPathSave, ref strPathName);

                }
                catch (System.Exception ex)
                {
                    // Runs on the worker thread, so the delegate is called from that thread.
                    ReturnMessage(Language.Translate("Log file exception") + " " + ex.Message, (byte)1);
                }
            }
            catch (System.Exception ex)
            {
                this.SetError("SaveToDisc:" + ex.Message);
            }
        }
        
        /// <summary>
        /// Exports only enabled channels that have a table; a return of 1 from SaveDataTable means
        /// no rows and is not counted as a failure.
        /// </summary>
        private string CheckIfShouldSave(int ChannelNo, ref string strErrFiller, ref string strPathName)
        {
            string ret = string.Empty;
            if (ChannelEnabled[ChannelNo] && Channels != null && Channels.Tables.Count > ChannelNo && Channels.Tables[ChannelNo] != null)
            {
                if (SaveDataTable(ChannelNo, ref strPathName) > 1)
                {
                    ret = strErrFiller + FileName[ChannelNo];
                    strErrFiller = ", ";
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns 0 after a successful export, 1 when the table has no rows and 2 when the export
        /// fails.
        /// </summary>
        private byte SaveDataTable(int ChannelNo, ref string strPathName)
        {
            byte ret = 0;
            DataTable dt = Channels.Tables[ChannelNo];
            if (dt.Rows.Count > 0)
            {
                String strFileName = FileName[ChannelNo];
                // Exports a clone holding only unsaved rows and no Saved column, so the channel's
                // table changes only after the export succeeds.
                using (DataTable dTab = dt.Clone())
                {
                    DataRow[] drSavedFalse = dt.Select("Saved = false");
                    foreach (DataRow dr in drSavedFalse)
                    {
                        dTab.ImportRow(dr);
                        dTab.AcceptChanges();
                    }
                    dTab.Columns.Remove("Saved");
                    dTab.AcceptChanges();

                    CustIO IO = new CustIO(Owner, GeneralSettings.CSVSeparator);

                    CustIO_Result result = IO.EXPORT(GeneralSettings.RawDataFileFormat, dTab,
                                                        strFileName, ref strPathName, FileWiteOption.Unused, false, "");
                    // On failure the rows keep Saved false and are exported again on the next
                    // save.
                    if (result.Status != CustIO_STATUS.OK)
                    {
                        ret = 2;
                        ReturnMessage.Invoke(Language.Translate("Error saving file to") + " " + result.Path, (byte)1);
                    }
                    else
                    {
                        // Flags the unsaved rows, then deletes every flagged row from the
                        // channel's table.
                        DataRow[] saveRows = dt.Select("Saved = false");
                        foreach (DataRow dr in saveRows)
                        {
                            dr["Saved"] = true;
                        }
                        dt.AcceptChanges();

                        Classes.TableHelperClass.Delete(dt, "Saved = true");
                        dt.AcceptChanges();
                    }
                }
            }
            else
            {
                ret = 1;
            }

            return ret;
        }

        /// <summary>
        /// Cancelled and Error are checked first because reading e.Result in either case throws.
        /// </summary>
        private void SaveCompleted(object sender,
                                    System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                SendStatus(Language.Translate("Saving Log file Cancelled!"));
            }
            else if (e.Error != null)
            {
                SendStatus(Language.Translate("Error saving Log file") + " " + e.Error.Message);
            }
            else
            {
                String strPath = e.Result.ToString();
                // An empty result means every enabled channel exported or had no rows; otherwise
                // it holds the path and the failed file names.
                if (strPath.Length == 0) SendStatus("~" + Language.Translate("Log file saved") + " " + DateTime.Now.ToString("T"));
                else SendStatus(Language.Translate("Error saving Log file") + " " + strPath);
            }
        }
        private void SendStatus(string strMessage)
        {
            // Does nothing when no delegate is set.
            if (ReturnMessage != null) ReturnMessage.Invoke(strMessage, (byte)1);
        }
        private void SetError(String strMessage)
        {
            // Error is only ever set in this class, never cleared, so it stays true after the
            // first failure.
            this.ErrorMessage = strMessage;
            this.Error = true;
        }
    }
}
