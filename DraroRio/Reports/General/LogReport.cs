/*
 * Records a roll of gauge readings into a SQLite log and exports it as a report or as raw data
 * files. AddRollInfo must run first: it registers the product, customer, channel and recipe names,
 * works out the title suffix and reel and order numbers, then inserts a tblRoll row whose id
 * becomes RollID. Addreading then appends readings and zone values under that RollID, prunes old
 * history and updates the roll length. LoadRawData reads the roll back as one DataTable per
 * channel and reading type, and the two save methods run exports on BackgroundWorkers that report
 * through the RaiseMessage delegate. UnsavedRowCount and TotalRowCount, cleared by Reset, record
 * whether the current roll has readings and whether they have been saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

using CustomIO;

using SqLiteInterface;
using static SqLiteInterface.Schema;

using DraroRio.Classes;
using DraroRio.DataTypes;
using DraroRio.Reports.FrameReports;
using DraroRio.Database;
using static DraroRio.Database.DbSchema;

namespace DraroRio.Reports.General
{
    /// <summary>
    /// Holds the state of one roll at a time; RollID links the roll row, its readings and every
    /// export query, so it must be set before readings are added or exported.
    /// </summary>
    public class LogReport
    {
        /// <summary>
        /// Used as the title suffix when no file index is applied; hours and minutes are joined by
        /// a hyphen because a colon is not allowed in Windows file names.
        /// </summary>
        public const string FILE_TIMESTAMP_FORMAT = "dd MMM yyyy HH-mm";

        /// <summary>
        /// Values for RollReportType, which AddRollInfo stores in tblRoll.ReportType; SetUpClass
        /// starts every instance at RawData.
        /// </summary>
        public const int RawData = 1;
        public const int RollReport = 2;

        private string DatabaseFolder;
        /// <summary>
        /// Private event, so only LogReport_RaiseMessage invokes it; in this class id 1 marks an
        /// error and id 0 a success message.
        /// </summary>
        private event UpdateStatusMsgDel RaiseMessage;
        /// <summary>
        /// Only the logging constructor assigns this; nothing in this class reads it.
        /// </summary>
        public LoggingActions NextLogAction;
        private Form Owner;
        /// <summary>
        /// Both handles point to the same folder: export queries go through ReadDB and all inserts,
        /// updates and deletes go through WriteDB.
        /// </summary>
        private DatabaseLite ReadDB;
        private DatabaseLite WriteDB;
        private BackgroundWorker bgdReport;
        private BackgroundWorker bgdRawData;
        public string ReportTitleFilename { get; private set; }
        /// <summary>
        /// Filters the unit, channel name and recipe name rows; the constructor for an existing
        /// roll leaves it at 0.
        /// </summary>
        private long UnitID;
        /// <summary>
        /// Counts readings added since the last successful save; HasUnsavedData is true while it is
        /// above zero.
        /// </summary>
        private int UnsavedRowCount;
        /// <summary>
        /// Counts readings added since the last Reset; a save leaves it unchanged, so HasData stays
        /// true after saving.
        /// </summary>
        private int TotalRowCount;
        /// <summary>
        /// Distinct channel numbers seen by Addreading since the last Reset, kept in first-seen
        /// order.
        /// </summary>
        private List<int> Channels;
        private string RecipeName = String.Empty;

        /// <summary>
        /// Constructor for live logging: RollID stays 0 until AddRollInfo creates a roll, and the
        /// first log action is to start a new log.
        /// </summary>
        public LogReport(Form Owner, string DatabaseFolder, UpdateStatusMsgDel RaiseMessage, long UnitID)
        {
            SetUpClass(Owner, DatabaseFolder, RaiseMessage);
            this.UnitID = UnitID;
            UnsavedRowCount = 0;
            TotalRowCount = 0;
            NextLogAction = LoggingActions.StartNewLog;
            LastEvent = FrameLoggingEvents.NoneSet;
            FileNameIndex = 1;
        }

        /// <summary>
        /// Constructor for an existing roll: only RollID is set, so UnitID, both counters and
        /// FileNameIndex stay 0 and HasData is false until readings are added here.
        /// </summary>
        public LogReport(Form Owner, string DatabaseFolder, long RollID, UpdateStatusMsgDel RaiseMessage)
        {
            SetUpClass(Owner, DatabaseFolder, RaiseMessage);
            this.RollID = RollID;
        }

        /// <summary>
        /// Shared setup for both constructors; it creates both database handles, wires the message
        /// delegate and sets the report type to RawData.
        /// </summary>
        private void SetUpClass(Form Owner, string DatabaseFolder, UpdateStatusMsgDel RaiseMessage)
        {
            // use one db for writing and one for reading
            //      write db is only used when adding rolls
            //      but must be kept open and intact at all times
            this.ReadDB = new DatabaseLite(DatabaseFolder, "LogReport", null);
            this.WriteDB = new DatabaseLite(DatabaseFolder, "LogReport", null);

            // Only a supplied delegate is attached; with none, LogReport_RaiseMessage finds no
            // handler and drops messages.
            if (RaiseMessage != null)
            {
                this.RaiseMessage += RaiseMessage;
            }
            this.Owner = Owner;
            this.DatabaseFolder = DatabaseFolder;
            RollReportType = RawData;
            this.Channels = new List<int>();
            this.Status = string.Empty;
        }

        public bool Enabled { get; set; }
        public long RollID { get; private set; }
        public bool HasUnsavedData { get { return this.UnsavedRowCount > 0; } }
        public bool HasData { get { return this.TotalRowCount > 0; } }
        public byte RollReportType { get; set; }
        public bool Paused { get; set; }
        public string LogStatus { get; set; }
        public FrameLoggingEvents LastEvent { get; set; }
        public int FileNameIndex { get; private set; }
        public string Status { get; set; }

        /// <summary>
        /// Creates a new roll row from the recipe and title details and sets RollID to its id;
        /// earlier counters and channels are cleared first.
        /// </summary>
        public void AddRollInfo(RollReportArgs ReportArgs)
        {
            // One timestamp is used both for the Created column and for the fallback title suffix,
            // so the two agree.
            DateTime sysDate = DateTime.Now;
            string sysDateFormated = sysDate.ToString("yyyy-MM-dd HH:mm:ss.fff");
            string sFileIndex = sysDate.ToString(FILE_TIMESTAMP_FORMAT);

            // Reset sets RollID to 0, so if the product step fails below, no roll exists and
            // RollID remains 0.
            this.Reset();

            using (DatabaseTemp.Connection T = new DatabaseTemp.Connection(WriteDB))
            {
                T.Open();

                // Returns the product's existing or new id; zero or less means the product could
                // not be resolved and no roll is written.
                long productID = this.AddProduct(this.WriteDB, ReportArgs.RecipeName);

                if (productID > 0)
                {

                    // CustomerID stays DBNull unless a custom title is given, in which case that
                    // title is stored as a customer name and its id is linked to the roll.
                    string Customer = ReportArgs.RecipeName;
                    object CustomerID = DBNull.Value;
                    if (ReportArgs.CustomTitle.Length > 0)
                    {
                        Customer = ReportArgs.CustomTitle;
                        CustomerID = this.AddCustomer(this.WriteDB, Customer);
                    }
                    this.AddChannelNames(this.WriteDB, ReportArgs.ChannelNames);
                    this.AddRecipeName(this.WriteDB, ReportArgs.RecipeName, ReportArgs.RecipeNumber);

                    // Reads the unit's stored index before any increment, so the title uses the
                    // old value: a stored 7 gives the suffix 7 and leaves 8 in the unit row.
                    FileNameIndex = ReadFileIndex(WriteDB);
                    // The increment only touches a row when the name method is
                    // AutoCustomWithIndex; otherwise it returns 0 and the timestamp suffix is
                    // kept.
                    if (IncFileIndex(WriteDB) > 0)
                    {
                        sFileIndex = FileNameIndex.ToString();
                    }

                    // An aggregate query with no GROUP BY yields exactly one row even on an empty
                    // table, which is why Rows[0] is read directly below.
                    DataTable dt = this.GetReelAndOrderNumber(this.WriteDB, productID);

                    try
                    {
                        string FrameName = (GeneralSettings.LogAddFrameName) ? ReportArgs.FrameName + " " : string.Empty;
                        // With the frame-name setting on, frame "F1", no custom title, recipe
                        // "PE50" and index 7, the title is "F1 PE50 - 7"; a custom title replaces
                        // the recipe name.
                        ReportTitleFilename = (ReportArgs.CustomTitle.Length > 0) ? FrameName + ReportArgs.CustomTitle + " - " + sFileIndex : FrameName + ReportArgs.RecipeName + " - " + sFileIndex;

                        // add roll info (sendt for RollID)
                        DatabaseTemp.ColumnData ColDat = new DatabaseTemp.ColumnData();
                        ColDat.Add(tblRoll.ReportType, RollReportType);
                        ColDat.Add(tblRoll.ProductID, productID);
                        // NewID is the highest RollID plus one at query time, so the order text is
                        // a prediction of the new roll's number rather than its stored id.
                        ColDat.Add(tblRoll.OrderNo, "Ord " + dt.Rows[0]["NewID"].ToString());
                        ColDat.Add(tblRoll.ReelNo, "ReelNo " + dt.Rows[0]["ReelNo"].ToString());
                        ColDat.Add(tblRoll.ReportTitle, this.ReportTitleFilename);
                        ColDat.Add(tblRoll.ZeroIndicator, ReportArgs.LeftIndicator);
                        ColDat.Add(tblRoll.MaxIndicator, ReportArgs.RightIndicator);
                        ColDat.Add(tblRoll.Created, sysDateFormated);
                        ColDat.Add(tblRoll.UnitID, this.UnitID);
                        ColDat.Add(tblRoll.RecipeID, ReportArgs.RecipeNumber);
                        ColDat.Add(tblRoll.CustomerID, CustomerID);
                        // The id returned by the insert becomes RollID, which every later reading,
                        // length update and export query filters on.
                        RollID = WriteDB.AppendTable(tblRoll.TableName, ColDat.Columns);
                    }
                    finally
                    {
                        // Runs even when building the columns throws, so the lookup table is
                        // always disposed.
                        if (dt != null) { dt.Dispose(); }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the unit's stored file index: an empty result gives 1, and text that fails to
        /// parse gives 0 because TryParse clears its out value.
        /// </summary>
        private int ReadFileIndex(DatabaseLite DB)
        {
            QryBuilder qry = new QryBuilder();
            qry.Select(tblUnit.TableName);
            qry.Columns(tblUnit.FileNameIndex);
            // The column name comes from tblRoll.UnitID, so the unit table must have a column with
            // that same name.
            qry.Where(tblRoll.UnitID.Name + " = " + UnitID);

            string FileIndex = DB.ExecuteScalar(qry.ToString());
            int Index = 1;
            if (FileIndex.Length > 0)
            {
                int.TryParse(FileIndex, out Index);
            }
            return Index;
        }

        /// <summary>
        /// Writes FileNameIndex plus one back to the unit row and returns the rows changed; it
        /// returns 0 whenever another naming method is selected.
        /// </summary>
        private long IncFileIndex(DatabaseLite DB)
        {

            if (GeneralSettings.LogNameMethod == LogFileNameMethod.AutoCustomWithIndex)
            {
                int Index = FileNameIndex + 1;
                List<ColumnValuePair> ColumnPair = new List<ColumnValuePair>();
                ColumnPair.Add(new ColumnValuePair(tblUnit.FileNameIndex, Index));

                QryBuilder qry = new QryBuilder();
                qry.Update(tblUnit.TableName);
                qry.Set(ColumnPair);
                qry.Where(tblRoll.UnitID.Name + " = " + this.UnitID);
                return DB.ExecuteNonQuery(qry.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Clears counters, RollID, the channel list and the last event so a new roll starts empty;
        /// Enabled, Status and FileNameIndex are kept.
        /// </summary>
        public void Reset()
        {
            this.UnsavedRowCount = 0;
            this.TotalRowCount = 0;
            this.RollID = 0;
            this.Channels.Clear();
            LastEvent = FrameLoggingEvents.NoneSet;
        }

        /// <summary>
        /// Appends one reading to the current roll; RollID must already be set by AddRollInfo or
        /// the constructor, because it is stored on each row.
        /// </summary>
        public void Addreading(RollReportReadingArgs ReadingArgs)
        {
            using (DatabaseTemp.Connection T = new DatabaseTemp.Connection(WriteDB))
            {
                // Each reading also prunes at most five expired readings, spreading the clean-up
                // over many calls instead of one large delete.
                this.CleanOldRollData(5, WriteDB);

                // Both counters rise before the insert is attempted.
                UnsavedRowCount++;
                TotalRowCount++;

                DatabaseTemp.ColumnData col = new DatabaseTemp.ColumnData();

                col.Add(tblReadings.RollID, this.RollID);
                col.Add(tblReadings.Average, ReadingArgs.Reading);
                col.Add(tblReadings.MaxRange, ReadingArgs.MaxRange);
                col.Add(tblReadings.MinRange, ReadingArgs.MinRange);

                col.Add(tblReadings.MaxLimit, ReadingArgs.MaxLimit);
                col.Add(tblReadings.MinLimit, ReadingArgs.MinLimit);
                col.Add(tblReadings.MaxAlert, ReadingArgs.MaxAlert);
                col.Add(tblReadings.MinAlert, ReadingArgs.MinAlert);
                col.Add(tblReadings.Target, ReadingArgs.Target);

                col.Add(tblReadings.ChannelNo, ReadingArgs.ChannelNo);
                // The local clock time is stored; pruning compares its date part and the exports
                // sort on it.
                col.Add(tblReadings.ReadingTime, DateTime.Now);
                col.Add(tblReadings.WebPosition, ReadingArgs.WebPosition);
                col.Add(tblReadings.WebLength, ReadingArgs.Weblength);

                col.Add(tblReadings.ReadingType, ReadingArgs.ReadingType);

                // Stores whatever Status holds at this moment, so callers set Status before adding
                // the reading it applies to.
                col.Add(tblReadings.Status, this.Status);

                T.Open();
                long lngLocReadingID = WriteDB.AppendTable(tblReadings.TableName, col.Columns);

                // Zone rows are written only after the reading insert returns a positive id, since
                // each zone row points to that id.
                if (lngLocReadingID > 0 && ReadingArgs.ZoneValues != null)
                {
                    this.AddZonesValuesToDB(this.WriteDB, ReadingArgs.NoOfZones, ReadingArgs.ZoneValues, lngLocReadingID, ReadingArgs.Precision);
                }

                // Every reading with a length overwrites the roll's length, so the roll keeps the
                // latest value, e.g. "125.4 (m)".
                if (ReadingArgs.Weblength.Length > 0)
                {
                    string WebLength = ReadingArgs.Weblength + " (" + ReadingArgs.WeblengthUnits + ")";
                    this.UpdateRollLength(this.WriteDB, WebLength);
                }

                if (!this.Channels.Contains(ReadingArgs.ChannelNo))
                {
                    this.Channels.Add(ReadingArgs.ChannelNo);
                }
            }
        }

        /// <summary>
        /// Deletes readings dated before the history window and their zone rows, at most RowLimit
        /// readings per call, and returns the rows removed from both tables together.
        /// </summary>
        private long CleanOldRollData(int RowLimit, DatabaseLite DB)
        {
            // The period is in months: with a setting of 6, readings dated before today minus six
            // months are eligible.
            int Months = GeneralSettings.LogHistoryPeriod * -1;
            DateTime Today = DateTime.Today;
            DateTime TimeToDelete = Today.AddMonths(Months);
            string sTimeToDelete = TimeToDelete.ToString("yyyy-MM-dd");

            // The subquery picks up to RowLimit expired reading ids, ordered by RollID so that
            // lower roll ids are handled first.
            string ItemToDeleteClause1 = tblZones.ReadingID.Name + " in (SELECT ReadingID from tblReadings where Date(ReadingTime) < Date('" + sTimeToDelete + "') Order By RollID Limit " + RowLimit + ");";

            QryBuilder qry = new QryBuilder();
            // Zones are removed first, while their readings still exist for the subquery to find.
            qry.Delete(tblZones.TableName);
            qry.Where(ItemToDeleteClause1);

            long RowsAffected = DB.ExecuteNonQuery(qry.Query());

            qry = new QryBuilder();
            // The same clause is used here, so the filter column is named after tblZones.ReadingID
            // and tblReadings must have a column with that name; roll rows are never deleted.
            qry.Delete(tblReadings.TableName);
            qry.Where(ItemToDeleteClause1);

            RowsAffected += DB.ExecuteNonQuery(qry.Query());

            return RowsAffected;
        }

        /// <summary>
        /// Builds one DataTable per channel and reading type of the current roll, read through
        /// ReadDB; profile readings become a zone pivot table, all other reading types a
        /// per-reading trend table.
        /// </summary>
        public DataSet LoadRawData()
        {
            using (DatabaseTemp.Connection T = new DatabaseTemp.Connection(ReadDB))
            {
                T.Open();

                DataSet data = new DataSet();
                DataTable RawDataRow = GetRawDataInfo(ReadDB);

                int Zones = 0;
                int Channel = 0;
                // Counts only the tables actually added, so it stays aligned with the DataSet even
                // when a row is skipped.
                int j = 0;
                int type = 0;

                foreach (DataRow row in RawDataRow.Rows)
                {

                    // Rows whose channel or type does not parse as an integer produce no table.
                    if (int.TryParse(row[tblReadings.ChannelNo.Name].ToString(), out Channel) && int.TryParse(row[tblReadings.ReadingType.Name].ToString(), out type))
                    {
                        // Type 0 marks profile readings with zones; other types are exported as
                        // trends.
                        if (type == 0)
                        {
                            // Zones is -1 when the channel has no zone rows, which gives a profile
                            // table without zone columns.
                            if (int.TryParse(row["Zones"].ToString(), out Zones))
                            {
                                data.Tables.Add(GetRawDataProfile(ReadDB, Channel, Zones));
                            }
                        }
                        else
                        {
                            data.Tables.Add(GetRawDataTrend(ReadDB, Channel));
                        }
                        // The name becomes the export file name, e.g. "Roll A_Moisture_RawData",
                        // with characters invalid in file names replaced by "_".
                        data.Tables[j++].TableName = GetSafeFilename(row["ReportTitle"].ToString() + "_" + row["ChannelName"].ToString() + "_RawData");
                    }
                }
                return data;
            }
        }

        #region Save Roll report and rawdata

        /// <summary>
        /// Starts the report export in the background; a call made while a previous export is still
        /// running is ignored.
        /// </summary>
        public void SaveReportToFile()
        {

            if (this.bgdReport == null)
            {
                SetUpReportWorker();
            }

            if (this.bgdReport != null && !this.bgdReport.IsBusy)
            {
                this.bgdReport.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Starts the raw data export in the background, creating the worker on first use; calls
        /// made while it is busy are ignored.
        /// </summary>
        public void SaveRawDataToFile()
        {
            if (this.bgdRawData == null)
            {
                SetUpRawDataWorker();
            }

            if (this.bgdRawData != null && !this.bgdRawData.IsBusy)
            {
                this.bgdRawData.RunWorkerAsync();
            }
        }

        #endregion

        #region AddRoll, Reading internal methods

        /// <summary>
        /// Overwrites the length text of the current roll and returns the number of rows changed.
        /// </summary>
        private long UpdateRollLength(DatabaseLite DB, string strWebLength)
        {
            List<ColumnValuePair> Col = new List<ColumnValuePair>();
            Col.Add(new ColumnValuePair(tblRoll.Length, strWebLength));

            QryBuilder qry = new QryBuilder();
            qry.Update(tblRoll.TableName);
            qry.Set(Col);
            qry.Where(tblRoll.RollID.Name + " = " + this.RollID.ToString());
            return DB.ExecuteNonQuery(qry.Query());
        }

        /// <summary>
        /// Writes one tblZones row per non-null zone value, using zone numbers that start at 1;
        /// intZoneCount must not exceed the length of objValues.
        /// </summary>
        private void AddZonesValuesToDB(DatabaseLite DB, int intZoneCount, object[] objValues, long lngLocReadingID, byte Precision)
        {
            List<string[]> TableValues = new List<string[]>();

            // The first list entry names the columns for the multi-row insert.
            TableValues.Add(new string[] { "ReadingID", "ZoneNumber", "ZoneValue" });

            for (int i = 0; i < intZoneCount; i++)
            {
                if (objValues[i] != null)
                {
                    float Zone = 0;
                    // Values are parsed and stored with the invariant culture and Precision
                    // decimals; with Precision 2 the input "3.14159" is stored as 3.14.
                    float.TryParse(objValues[i].ToString(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out Zone);
                    // A value that fails to parse is stored as 0 in the same format, e.g. "0.00"
                    // with Precision 2.
                    TableValues.Add(new string[] { lngLocReadingID.ToString(), (i + 1).ToString(), Zone.ToString("F" + Precision.ToString(), CultureInfo.InvariantCulture) });
                }
            }
            // When every value was null only the column names remain, and nothing is written.
            if (TableValues.Count > 1)
            {
                DB.AppendTableMulti("tblZones", TableValues);
            }
        }

        /// <summary>
        /// Doubles single quotes so a name can sit inside a quoted SQL literal: O'Brien becomes
        /// O''Brien; null becomes an empty string.
        /// </summary>
        private static string SqlEscape(string Value)
        {
            return (Value == null) ? string.Empty : Value.Replace("'", "''");
        }

        /// <summary>
        /// Inserts the recipe name as a product only if it is not already present, and returns its
        /// id either way.
        /// </summary>
        private long AddProduct(DatabaseLite DB, string strRecipeName)
        {
            string SafeRecipeName = SqlEscape(strRecipeName);
            string strContact0 = "INSERT INTO " + tblProduct.TableName + " (" + tblProduct.Product.Name + ") SELECT '" + SafeRecipeName + "' where not exists (select 1 from " + tblProduct.TableName + " where " + tblProduct.Product.Name + " = '" + SafeRecipeName + "');";

            long ID = DB.AppendTable(strContact0);
            // A zero result means the insert added no row, so the existing product's id is looked
            // up instead.
            if (ID == 0)
            {
                string strContact1 = "SELECT " + tblProduct.ProductID.Name + " FROM " + tblProduct.TableName + " WHERE " + tblProduct.Product.Name + " = '" + SafeRecipeName + "';";
                string Index = DB.ExecuteScalar(strContact1);

                if (Index.Length > 0)
                {
                    // An id that cannot be parsed disables the report; an empty lookup result
                    // simply returns 0, which stops AddRollInfo from creating a roll.
                    if (!Int64.TryParse(Index, out ID))
                    {
                        ID = 0;
                        Enabled = false;
                    }
                }
            }
            return ID;
        }

        /// <summary>
        /// Same insert-if-missing pattern as AddProduct, applied to customer names; the id is
        /// linked to the roll as CustomerID.
        /// </summary>
        private long AddCustomer(DatabaseLite DB, string strCustomerName)
        {
            string SafeCustomerName = SqlEscape(strCustomerName);
            string strContact0 = "INSERT INTO " + tblCustomer.TableName + " (" + tblCustomer.Customer.Name + ") SELECT '" + SafeCustomerName + "' where not exists (select " + tblCustomer.CustomerID.Name + " from " + tblCustomer.TableName + " where " + tblCustomer.Customer.Name + " = '" + SafeCustomerName + "');";

            long ID = DB.AppendTable(strContact0);
            if (ID == 0)
            {
                string strContact1 = "SELECT " + tblCustomer.CustomerID.Name + " FROM " + tblCustomer.TableName + " WHERE " + tblCustomer.Customer.Name + " = '" + SafeCustomerName + "';";
                string Index = DB.ExecuteScalar(strContact1);

                if (Index.Length > 0)
                {
                    if (!Int64.TryParse(Index, out ID))
                    {
                        ID = 0;
                        Enabled = false;
                    }
                }
            }
            return ID;
        }

        /// <summary>
        /// Stores the name for this unit and recipe number; the REPLACE only overwrites when a
        /// uniqueness constraint on the table matches the new row.
        /// </summary>
        private long AddRecipeName(DatabaseLite DB, string strRecipeName, int intRecipeNumber)
        {
            // Update Recipe Names
            String strContact = "INSERT OR REPLACE INTO " + tblRecipeNames.TableName + " ("
                + tblRecipeNames.UnitID.Name + ", "
                + tblRecipeNames.RecipeID.Name + ", "
                + tblRecipeNames.RecipeName.Name + ") VALUES ("
                + UnitID + ", "
                + intRecipeNumber + ", '"
                + SqlEscape(strRecipeName) + "'); ";

            return DB.ExecuteNonQuery(strContact);
        }

        /// <summary>
        /// Channel numbers are array positions from 0, so ["Moisture","Weight"] become channels 0
        /// and 1 for this unit.
        /// </summary>
        private void AddChannelNames(DatabaseLite DB, string[] ChannelNames)
        {
            // Add any new Channels and set Channel Names
            for (int j = ChannelNames.Length, i = 0; i < j; i++)
            {
                string strContact2 = "INSERT OR IGNORE INTO " + tblChannelNames.TableName + " ("
                    + tblChannelNames.UnitID.Name + ", "
                    + tblChannelNames.ChannelNo.Name + ", "
                    + tblChannelNames.ChannelName.Name + ") VALUES ("
                    + UnitID + ","
                    + i + ",'"
                    + SqlEscape(ChannelNames[i]) + "');";

                // INSERT OR IGNORE creates missing channel rows, and the UPDATE that follows sets
                // the current name on existing rows as well.
                DB.ExecuteNonQuery(strContact2);

                strContact2 = "UPDATE " + tblChannelNames.TableName + " SET "
                    + tblChannelNames.ChannelName.Name + " = '" + SqlEscape(ChannelNames[i]) + "' WHERE "
                    + tblChannelNames.UnitID.Name + " = " + UnitID + " AND "
                    + tblChannelNames.ChannelNo.Name + " = " + i + "; ";

                DB.ExecuteNonQuery(strContact2);
            }
        }

        /// <summary>
        /// Returns one row with NewID, the highest RollID plus one (1 on an empty table), and
        /// ReelNo, the number of rolls for this product plus one, e.g. 4 after three rolls.
        /// </summary>
        private DataTable GetReelAndOrderNumber(DatabaseLite DB, long lngProductID)
        {
            QryBuilder qry = new QryBuilder();
            qry.Select(tblRoll.TableName);
            qry.SpecialColumn("COALESCE(MAX([*]), 0) + 1 As NewID", tblRoll.RollID);
            qry.SpecialColumn("COALESCE(SUM(case when [*] = " + lngProductID + " THEN 1 ELSE 0 END), 0) + 1 as ReelNo", tblRoll.ProductID);
            return DB.GetDataTable(qry.Query());
        }

        #endregion

        #region Export Raw Data

        /// <summary>
        /// Returns one row per channel and reading type of the current roll, with its report title,
        /// channel name and highest zone number, or -1 when no zone rows exist.
        /// </summary>
        private DataTable GetRawDataInfo(DatabaseLite DB)
        {
            QryBuilder qry = new QryBuilder();
            qry.Select(tblReadings.TableName);
            qry.Columns(tblRoll.ReportTitle, tblReadings.ChannelNo, tblChannelNames.ChannelName, tblReadings.ReadingType);
            qry.SpecialColumns(" COALESCE(MAX({0}), -1) AS Zones", tblZones.ZoneNumber); //Added to accept No Zones
            qry.LeftJoin(new ColumnPair(tblReadings.ReadingID, tblZones.ReadingID));
            qry.LeftJoin(new ColumnPair(tblReadings.RollID, tblRoll.RollID));
            qry.LeftJoin(new ColumnPair(tblReadings.ChannelNo, tblChannelNames.ChannelNo));
            qry.Where(tblReadings.RollID.FullName + " = " + this.RollID);
            qry.GroupBy(tblReadings.ChannelNo, tblReadings.ReadingType);
            return DB.GetDataTable(qry.Query());
        }

        /// <summary>
        /// Pivots zone rows into columns: each reading's zones collapse into one row, and column j
        /// takes the value of zone j, or -1 when that reading has no such zone.
        /// </summary>
        private DataTable GetRawDataProfile(DatabaseLite DB, int Channel, int ZoneCount)
        {
            QryBuilder qry = new QryBuilder();
            qry.Select(tblReadings.TableName);
            qry.SpecialColumns("Date({0}) As " + SqLiteFunc.sqlQuotes(Language.Translate("Date")), tblReadings.ReadingTime);
            qry.SpecialColumns("Time({0}) As " + SqLiteFunc.sqlQuotes(Language.Translate("Time")), tblReadings.ReadingTime);
            qry.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Location")), tblUnit.UnitName);
            qry.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Recipe")), tblRecipeNames.RecipeName);
            qry.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Constituent")), tblChannelNames.ChannelName);

            for (int j = 1; j <= ZoneCount; j++)
            {
                // MAX over the CASE picks the single matching zone value in the group, because
                // every other zone in the group yields -1.
                qry.SpecialColumns("MAX(CASE WHEN {0} = " + j + " THEN {1} ELSE -1 END) AS '" + Language.Translate("Zone") + "_" + j + "'", tblZones.ZoneNumber, tblZones.ZoneValue);
            }

            qry.Columns(tblReadings.Average);
            // Within a grouped reading the range, alarm and alert columns are aggregated over the
            // joined zone rows, which repeat the same reading values.
            qry.SpecialColumns("MAX({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Range High")), tblReadings.MaxRange);
            qry.SpecialColumns("MIN({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Range Low")), tblReadings.MinRange);
            qry.SpecialColumns("MAX({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Alarm High")), tblReadings.MaxLimit);
            qry.SpecialColumns("MIN({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Alarm Low")), tblReadings.MinLimit);
            qry.SpecialColumns("MAX({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Alert High")), tblReadings.MaxAlert);
            qry.SpecialColumns("MIN({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Alert Low")), tblReadings.MinAlert);
            qry.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Length")), tblReadings.WebLength);
            qry.Columns(tblReadings.Status);

            qry.LeftJoin(new ColumnPair(tblReadings.ReadingID, tblZones.ReadingID));
            qry.LeftJoin(new ColumnPair(tblReadings.RollID, tblRoll.RollID));
            qry.LeftJoin(new ColumnPair(tblRoll.UnitID, tblChannelNames.UnitID), new ColumnPair(tblReadings.ChannelNo, tblChannelNames.ChannelNo));
            qry.LeftJoin(new ColumnPair(tblRoll.UnitID, tblUnit.UnitID));
            qry.LeftJoin(new ColumnPair(tblRoll.UnitID, tblRecipeNames.UnitID), new ColumnPair(tblRoll.RecipeID, tblRecipeNames.RecipeID));

            qry.Where(tblReadings.RollID.FullName + " = " + this.RollID + " AND " + tblReadings.ChannelNo.FullName + " = " + Channel);

            // Grouping on reading time and average makes each stored reading one output row,
            // ordered by time below.
            qry.GroupBy(tblReadings.ReadingTime, tblUnit.UnitName, tblRecipeNames.RecipeName, tblChannelNames.ChannelName, tblReadings.Average);
            qry.OrderBy(new OrderColumns(tblReadings.ReadingTime, ColumnDir.Asc));
            return DB.GetDataTable(qry.Query());
        }

        /// <summary>
        /// Same columns as the profile query but without the zone join or grouping, so each reading
        /// of the channel is one row in time order.
        /// </summary>
        private DataTable GetRawDataTrend(DatabaseLite DB, int Channel)
        {
            QryBuilder qry = new QryBuilder();
            qry.Select(tblReadings.TableName);
            qry.SpecialColumns("Date({0}) As " + SqLiteFunc.sqlQuotes(Language.Translate("Date")), tblReadings.ReadingTime);
            qry.SpecialColumns("Time({0}) As " + SqLiteFunc.sqlQuotes(Language.Translate("Time")), tblReadings.ReadingTime);
            qry.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Location")), tblUnit.UnitName);
            qry.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Recipe")), tblRecipeNames.RecipeName);
            qry.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Constituent")), tblChannelNames.ChannelName);

            qry.Columns(tblReadings.Average);
            qry.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Range High")), tblReadings.MaxRange);
            qry.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Range Low")), tblReadings.MinRange);
            qry.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Alarm High")), tblReadings.MaxLimit);
            qry.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Alarm Low")), tblReadings.MinLimit);
            qry.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Alert High")), tblReadings.MaxAlert);
            qry.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Alert Low")), tblReadings.MinAlert);
            qry.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Length")), tblReadings.WebLength);
            qry.Columns(tblReadings.Status);

            qry.LeftJoin(new ColumnPair(tblReadings.RollID, tblRoll.RollID));
            qry.LeftJoin(new ColumnPair(tblRoll.UnitID, tblChannelNames.UnitID), new ColumnPair(tblReadings.ChannelNo, tblChannelNames.ChannelNo));
            qry.LeftJoin(new ColumnPair(tblRoll.UnitID, tblUnit.UnitID));
            qry.LeftJoin(new ColumnPair(tblRoll.UnitID, tblRecipeNames.UnitID), new ColumnPair(tblRoll.RecipeID, tblRecipeNames.RecipeID));

            qry.Where(tblReadings.RollID.FullName + " = " + this.RollID + " AND " + tblReadings.ChannelNo.FullName + " = " + Channel);
            qry.OrderBy(new OrderColumns(tblReadings.ReadingTime, ColumnDir.Asc));
            return DB.GetDataTable(qry.Query());
        }

        #endregion

        #region Save Roll report and rawdata WorkMethods

        /// <summary>
        /// Creates the report worker once and wires its work and completion handlers; it never
        /// reports progress.
        /// </summary>
        private void SetUpReportWorker()
        {
            if (this.bgdReport == null)
            {
                this.bgdReport = new System.ComponentModel.BackgroundWorker();
                this.bgdReport.WorkerReportsProgress = false;
                this.bgdReport.DoWork += new System.ComponentModel.DoWorkEventHandler(SaveReport);
                this.bgdReport.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(SaveReportCompleted);
            }
        }

        private void SetUpRawDataWorker()
        {
            if (this.bgdRawData == null)
            {
                this.bgdRawData = new System.ComponentModel.BackgroundWorker();
                this.bgdRawData.WorkerReportsProgress = false;
                this.bgdRawData.DoWork += new System.ComponentModel.DoWorkEventHandler(SaveRawData);
                this.bgdRawData.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(SaveRawDataCompleted);
            }
        }

        /// <summary>
        /// Errors are caught here and reported; e.Result then stays null, and RunWorkerCompleted
        /// neither reports success nor clears the unsaved count.
        /// </summary>
        private void SaveReport(object sender, DoWorkEventArgs e)
        {
            try
            {
                // open report in DraroRio report viewer to get better control of over sizes and Positions
                using (frmReportHolder ReportViewer = new frmReportHolder(this.RollID))
                {
                    RollReportDisplay rpt = ReportViewer.rptDisplay;
                    rpt.LoadReport(DatabaseFolder);
                    // The saved result is passed on as e.Result; SaveReportCompleted treats a null
                    // result as a failure.
                    e.Result = rpt.Save(GeneralSettings.LogPath(), GeneralSettings.RollReportFileFormat);
                }
            }
            catch (Exception ex)
            {
                LogReport_RaiseMessage("SaveReport: " + ex.Message, 1);
            }
        }

        /// <summary>
        /// Runs when SaveReport finishes; only a non-null result counts as success.
        /// </summary>
        private void SaveReportCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                LogReport_RaiseMessage("Saving report file Cancelled!", 1);
                return;
            }
            else if (e.Error != null)
            {
                LogReport_RaiseMessage("Error saving report file" + e.Error.Message, 1);
                return;
            }
            else if (e.Result == null)
                return;   // SaveReport has already raised the error message.

            // Only the unsaved count is cleared, so HasData stays true for the same roll.
            this.UnsavedRowCount = 0;
            LogReport_RaiseMessage(Language.Translate("Report file saved"), 0);
        }

        /// <summary>
        /// Runs on a worker thread: loads the roll's raw tables and writes each one as a file in
        /// the log folder, then returns a list of the paths as e.Result.
        /// </summary>
        private void SaveRawData(object sender, DoWorkEventArgs e)
        {
            try
            {
                String FilesSaved = Environment.NewLine;

                using (DataSet rawData = LoadRawData())
                {
                    foreach (DataTable dt in rawData.Tables)
                    {
                        SaveFormatNames Format = new SaveFormatNames(GeneralSettings.RawDataFileFormat);
                        string strFileName = dt.TableName + Format.Extension;

                        string Path = GeneralSettings.LogPath();

                        // The export may change Path, so the listed path is the one the writer
                        // actually used.
                        SaveDataTable(dt, strFileName, ref Path);
                        FilesSaved += Path + "\\" + strFileName + Environment.NewLine;
                    }
                    // Set only after every table is processed; an exception part way through
                    // leaves e.Result null, which the completion handler treats as failure.
                    e.Result = FilesSaved;
                }
            }
            catch (Exception ex)
            {
                LogReport_RaiseMessage("SaveReport: " + ex.Message, 1);
            }
        }

        private void SaveRawDataCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The file list is used only when the worker finished without cancellation, error or
            // null result.
            string FilesSaved = (!e.Cancelled && e.Error == null && e.Result != null) ? e.Result.ToString() : string.Empty;

            if (e.Cancelled)
            {
                LogReport_RaiseMessage("Saving report file Cancelled!", 1);
                return;
            }
            else if (e.Error != null)
            {
                LogReport_RaiseMessage("Error saving report file" + e.Error.Message, 1);
                return;
            }
            else if (e.Result == null)
                return;   // SaveRawData has already raised the error message.

            // A successful raw export clears the unsaved count, like a successful report save.
            this.UnsavedRowCount = 0;
            LogReport_RaiseMessage(Language.Translate("Report file saved to") + FilesSaved, 0);
        }

        /// <summary>
        /// Replaces each run of characters that are invalid in file names with "_", e.g. "A/B"
        /// becomes "A_B".
        /// </summary>
        private string GetSafeFilename(string filename)
        {
            return string.Join("_", filename.Split(Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// Writes one table with the configured raw format and CSV separator, always overwriting
        /// silently; returns false and reports the path when the export status is not OK.
        /// </summary>
        private bool SaveDataTable(DataTable dtExport, string strFileName, ref string strPathName, bool AskOverWrite = false)
        {
            CustIO Writer = new CustIO(Owner, GeneralSettings.CSVSeparator);

            FileWiteOption Task = FileWiteOption.SilentOverWrite;

            CustIO_Result ExportResult = Writer.EXPORT(GeneralSettings.RawDataFileFormat, dtExport, strFileName, ref strPathName, Task);

            if (ExportResult.Status != CustIO_STATUS.OK)
            {
                LogReport_RaiseMessage("SaveDataTable: " + Language.Translate("Error saving file to") + " " + ExportResult.Path, 1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// May be called from the worker threads inside DoWork handlers, so a handler that updates
        /// controls must marshal to the UI thread itself.
        /// </summary>
        private void LogReport_RaiseMessage(string msg, byte id)
        {
            if (RaiseMessage != null)
                RaiseMessage(msg, id);
        }
        #endregion
    }
}
