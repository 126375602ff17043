/*
 * Records readings for one unit into a SQLite log database, then exports them as a roll report and
 * as raw data files with one file per channel and reading type. A caller first calls AddRollInfo,
 * which clears the counters and creates or looks up the product, customer, order, channel name and
 * recipe rows before inserting the roll row whose new id becomes RollID. Addreading and
 * AddCustomData then append rows tied to that RollID, and Addreading also keeps the roll's length
 * current. SaveToFile starts a BackgroundWorker whose SaveReport reads back through ReadDB,
 * filtering on SavedRollID; SaveReportCompleted then saves the roll report and raises a status
 * message. Addreading, AddCustomData, AddRollInfo and CopyRollInfoAndIncrementIndex each take the
 * static WriteLock, so their writes are serialized across all instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using SqLiteInterface;
using static SqLiteInterface.Schema;
using CustomIO;
using DraroRio.Classes;
using DraroRio.Database;
using DraroRio.DataTypes;
using DraroRio.Logging;
using DraroRio.Reports.FrameReports;

namespace DraroRio.Reports.General
{
    /// <summary>
    /// Each instance has a read connection and a write connection to the same database folder,
    /// counts the readings it has added and tracks the roll it writes to (RollID) separately from
    /// the roll it exports (SavedRollID).
    /// </summary>
    public class ScanLogReport
    {
        /// <summary>
        /// Returned by AddRollInfo and CopyRollInfoAndIncrementIndex. When either returns
        /// EXCEPTION, the exception message is kept and can be read once through ErrorStr.
        /// </summary>
        public enum ErrorCode
        {
            OK = 0,
            ERROR_ADDING_PRODUCT = 1,
            ERROR_OBTAINING_ROLLID = 2,
            ERROR_UPDATING_ORDER = 3,
            REPORT_NOT_ENABLED = 4,
            EXCEPTION = 5,
        }

        public LoggingActions NextLogAction;

        /// <summary>
        /// Used for the counter part of the report title when file indexing is not in use. Hours
        /// and minutes are joined by a hyphen instead of a colon, and Windows does not allow colons
        /// in file names.
        /// </summary>
        public const string FILE_TIMESTAMP_FORMAT = "dd MMM yyyy HH-mm";
        public const int RawData = 1;
        public const int RollReport = 2;

        /// <summary>
        /// Holds the last exception message from AddRollInfo or CopyRollInfoAndIncrementIndex. The
        /// ErrorStr getter clears it when it is read.
        /// </summary>
        private string _ErrorStr;
        /// <summary>
        /// Created lazily by SetUpReportWorker and then reused for every save, so only one save can
        /// run at a time.
        /// </summary>
        private BackgroundWorker bgdSaveReport;
        /// <summary>
        /// The distinct channel numbers that Addreading has seen since the last Reset; a channel
        /// already in the list is not added again.
        /// </summary>
        private List<Int32> Channels;
        private string DatabaseFolder;
        private Form Owner;
        /// <summary>
        /// Used only by the export queries. Writes go through WriteDB, so a background export does
        /// not share its DatabaseLite object with the logging thread.
        /// </summary>
        private DatabaseLite ReadDB;
        /// <summary>
        /// Counts the readings passed to Addreading since the last Reset and drives HasData.
        /// </summary>
        private int TotalRowCount;
        /// <summary>
        /// Written into new roll rows and used as the key for the channel name, recipe name and
        /// file index rows of this unit.
        /// </summary>
        private Int64 UnitID;
        /// <summary>
        /// Counts the readings added since the last successful save. SaveReportCompleted sets it
        /// back to zero and HasUnsavedData reads it.
        /// </summary>
        private int UnsavedRowCount;
        private DatabaseLite WriteDB;
        private string strTrnReportSavedTo;
        /// <summary>
        /// In the shown code this is assigned only by the constructor that takes a roll id. Every
        /// export query filters on it, while inserts and the length update use RollID.
        /// </summary>
        public Int64 SavedRollID;
        private LocalReport rptLocal;
        /// <summary>
        /// Static, so one lock is shared by every ScanLogReport instance in the process. Writes
        /// from different units are serialized even though each unit has its own WriteDB object.
        /// </summary>
        private static readonly object WriteLock = new object();
        /// <summary>
        /// Created and loaded in SaveReport on the worker thread. SaveReportCompleted uses it
        /// afterwards to write the roll report file.
        /// </summary>
        private RollReportDisplay rrs;
        private UpdateStatusMsgDel _raiseMessage;
        /// <summary>
        /// Set by AddRollInfo to the frame name plus a space when GeneralSettings.LogAddFrameName
        /// is on, and otherwise left empty. It is passed to RollReportDisplay.
        /// </summary>
        private string strPrefix = string.Empty;
        /// <summary>
        /// When this is null or empty, _currentReportPath uses the general log folder instead of
        /// the unit's own folder.
        /// </summary>
        private string UnitAddress;
        /// <summary>
        /// Set by AddRollInfo and used by _currentReportPath to choose a folder per recipe when
        /// recipe-based folders are enabled.
        /// </summary>
        private string RecipeName = string.Empty;

        /// <summary>
        /// Constructor for live logging on one unit. The counters start at zero and RollID stays at
        /// its default of 0 until AddRollInfo creates a roll; SavedRollID is not set here.
        /// </summary>
        public ScanLogReport(Form Owner, String DatabaseFolder, UpdateStatusMsgDel RaiseMessage, Int64 UnitID, string UnitAddress)
        {
            ConstructorCommon(Owner, DatabaseFolder, RaiseMessage);
            this.UnitID = UnitID;
            UnsavedRowCount = 0;
            TotalRowCount = 0;
            // Starting values for a new log session: no logging event yet, and the file index
            // starts at 1 until ReadFileIndex replaces it.
            NextLogAction = LoggingActions.StartNewLog;
            LastEvent = FrameLoggingEvents.NoneSet;
            FileNameIndex = 1;
            rptLocal = new LocalReport();
            this.UnitAddress = UnitAddress;
        }

        /// <summary>
        /// Constructor for exporting a roll that already exists. RollID and SavedRollID both point
        /// at that roll, but UnitID and UnitAddress are left unset, so exports go to the general
        /// log folder rather than a unit folder.
        /// </summary>
        public ScanLogReport(Form Owner, String DatabaseFolder, Int64 RollID, UpdateStatusMsgDel RaiseMessage)
        {
            ConstructorCommon(Owner, DatabaseFolder, RaiseMessage);
            this.RollID = RollID;
            this.SavedRollID = RollID;
            rptLocal = new LocalReport();
        }

        /// <summary>
        /// Private event backed by _raiseMessage. Handlers are added and removed without a lock,
        /// and LogReport_RaiseMessage invokes them.
        /// </summary>
        private event UpdateStatusMsgDel RaiseMessage
        {
            add
            {
                UpdateStatusMsgDel current = _raiseMessage;
                UpdateStatusMsgDel previous;
                do
                {
                    previous = current;
                    // Combines the handler into a snapshot of the current delegate. Because
                    // delegates are immutable, this builds a new delegate and leaves the snapshot
                    // unchanged.
                    var combined = (UpdateStatusMsgDel) Delegate.Combine(previous, value);
                    // The combined delegate is stored only if _raiseMessage still equals the
                    // snapshot. Otherwise the loop tries again with the value another thread
                    // stored, so no concurrent subscription is lost.
                    current = Interlocked.CompareExchange(ref _raiseMessage, combined, previous);
                }
                while ((object) current != (object) previous);
            }
            remove
            {
                UpdateStatusMsgDel current = _raiseMessage;
                UpdateStatusMsgDel previous;
                do
                {
                    previous = current;
                    // Same compare-and-swap loop as add, built on Delegate.Remove. Removing a
                    // handler that is not subscribed leaves the delegate as it was.
                    var reduced = (UpdateStatusMsgDel) Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref _raiseMessage, reduced, previous);
                }
                while ((object) current != (object) previous);
            }
        }

        public bool Enabled { get; set; }

        /// <summary>
        /// Holds the index read from the unit row by the last AddRollInfo. When index naming is
        /// active, it becomes the number in the report title.
        /// </summary>
        public int FileNameIndex { get; private set; }

        /// <summary>
        /// True once at least one reading has been added since the last Reset.
        /// </summary>
        public bool HasData
        {
            get { return TotalRowCount > 0; }
        }

        /// <summary>
        /// Stays true from the first reading after a Reset or successful save until the next save
        /// completes without error.
        /// </summary>
        public bool HasUnsavedData
        {
            get { return (UnsavedRowCount > 0); }
        }

        public FrameLoggingEvents LastEvent { get; set; }

        public string LogStatus { get; set; }

        public bool Paused { get; set; }

        public string ReportTitleFilename { get; private set; }

        public Int64 RollID { get; private set; }

        public byte RollReportType { get; set; }

        public string Status { get; set; }

        public bool SaveRawDataFlag { get; set; }

        public bool SaveReportFlag { get; set; }

        /// <summary>
        /// Read-once getter: it returns the stored message and clears it, so a second read returns
        /// an empty string until another error occurs.
        /// </summary>
        public string ErrorStr
        {
            get
            {
                string Result = _ErrorStr;
                _ErrorStr = String.Empty;
                return Result;
            }
        }

        /// <summary>
        /// Appends one reading row for the current RollID and attaches its zone values. It may also
        /// prune old readings, and it updates the roll length. Exceptions are caught and only
        /// written to the verbose log, so the caller gets no signal that the write failed.
        /// </summary>
        public void Addreading(RollReportReadingArgs ReadingArgs)
        {
            // The static lock keeps this write from overlapping writes from other instances or
            // from AddRollInfo on another thread.
            lock (WriteLock)
            {
                try
                {
                    using (var Conn = new SqLiteInterface.DatabaseTemp.Connection(WriteDB))
                    {
                        // Both counters go up as soon as the write starts, before the row is
                        // inserted.
                        UnsavedRowCount++;
                        TotalRowCount++;

                        var Cols = new SqLiteInterface.DatabaseTemp.ColumnData();
                        Cols.Add(DbSchema.tblReadings.RollID, RollID);
                        // The average keeps the precision supplied with the reading, while the
                        // range, limit, alert and target values are always stored with 2 decimals.
                        Cols.Add(DbSchema.tblReadings.Average, ReadingArgs.Reading, ReadingArgs.Precision);
                        Cols.Add(DbSchema.tblReadings.MaxRange, ReadingArgs.MaxRange, 2);
                        Cols.Add(DbSchema.tblReadings.MinRange, ReadingArgs.MinRange, 2);
                        Cols.Add(DbSchema.tblReadings.MaxLimit, ReadingArgs.MaxLimit, 2);
                        Cols.Add(DbSchema.tblReadings.MinLimit, ReadingArgs.MinLimit, 2);
                        Cols.Add(DbSchema.tblReadings.MaxAlert, ReadingArgs.MaxAlert, 2);
                        Cols.Add(DbSchema.tblReadings.MinAlert, ReadingArgs.MinAlert, 2);
                        Cols.Add(DbSchema.tblReadings.Target, ReadingArgs.Target, 2);
                        Cols.Add(DbSchema.tblReadings.ChannelNo, ReadingArgs.ChannelNo);
                        // Stores local time. CleanOldRollData compares ReadingTime against a
                        // date-only cutoff, so the two have to stay in the same form.
                        Cols.Add(DbSchema.tblReadings.ReadingTime, DateTime.Now);
                        Cols.Add(DbSchema.tblReadings.WebPosition, ReadingArgs.WebPosition);
                        Cols.Add(DbSchema.tblReadings.WebLength, ReadingArgs.Weblength);
                        Cols.Add(DbSchema.tblReadings.ReadingType, ReadingArgs.ReadingType);
                        Cols.Add(DbSchema.tblReadings.Status, Status);

                        Conn.Open();

                        // When the caller asks for it, up to 6 readings older than the history
                        // period are removed with each new reading. This spreads pruning across
                        // many calls instead of doing one large delete.
                        if (ReadingArgs.ClearOld)
                        {
                            CleanOldRollData(6, WriteDB);
                        }

                        // AppendTable returns the new reading id. A positive id is needed so the
                        // zone rows can point at their reading.
                        var tmpLng = WriteDB.AppendTable(DbSchema.tblReadings.TableName, Cols.Columns);

                        // Readings without zone values, such as trend readings, get no zone rows.
                        if ((tmpLng > 0) && (ReadingArgs.ZoneValues != null))
                        {
                            AddZonesValuesToDB(WriteDB, ReadingArgs.NoOfZones, ReadingArgs.ZoneValues, tmpLng,
                                ReadingArgs.Precision);
                        }

                        // An empty web length leaves the roll length unchanged. Otherwise the roll
                        // stores text such as "120 (m)" built from the length and its units.
                        if (ReadingArgs.Weblength.Length > 0)
                        {
                            var strWebLength = ReadingArgs.Weblength + " (" + ReadingArgs.WeblengthUnits + ")";
                            UpdateRollLength(WriteDB, strWebLength);
                        }

                        // Channels keeps each channel number only once, however many readings
                        // arrive for it.
                        if (!Channels.Contains(ReadingArgs.ChannelNo))
                        {
                            Channels.Add(ReadingArgs.ChannelNo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogVerbose("Addreading: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Stores the ColumnData parameters of a custom raw record for the current roll.
        /// GetRawDataProfile later reads them back as constant columns in the exported profile
        /// table.
        /// </summary>
        public void AddCustomData(CustomRawClass craw)
        {
            lock (WriteLock)
            {
                try
                {
                    using (var Conn = new SqLiteInterface.DatabaseTemp.Connection(WriteDB))
                    {
                        Conn.Open();
                        var lstRows = new List<string[]>();
                        // The first row lists the column names for AppendTableMulti. The rows
                        // after it are the values, in the same order.
                        lstRows.Add(new[] {"RollID", "RowNumber", "ParamType", "ParamName", "ParamData"});

                        for (var i = 0; i < craw.Parameters.Count; i++)
                        {
                            // Only ColumnData parameters are stored. ParamType is written as the
                            // literal "1", and GetRawDataProfile checks that field against the
                            // integer value of enParameterTypes.ColumnData.
                            if (craw.Parameters[i].Type == enParameterTypes.ColumnData)
                            {
                                // RowNumber is the parameter's 1-based position in the full list,
                                // so skipped parameters leave gaps. If the list is ColumnData,
                                // other, ColumnData, the stored rows are numbered 1 and 3. Name
                                // and value are quoted, with embedded quotes doubled.
                                lstRows.Add(new[]
                                {
                                    RollID.ToString(), (i + 1).ToString(), "1", "'" + SqlEscape(craw.Parameters[i].Name) + "'",
                                    "'" + SqlEscape(craw.Parameters[i].Value.ToString()) + "'"
                                });
                            }
                        }
                        // A list holding only the header row means there is nothing to insert, so
                        // the database is not called.
                        if (lstRows.Count > 1)
                        {
                            WriteDB.AppendTableMulti("tblCustomReport", lstRows);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogVerbose("AddCustomData: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes one table through CustIO in the configured raw data format and separator.
        /// strPathName is passed by reference, so the caller sees the folder the export actually
        /// used. On failure it raises an error message with the status and error text and returns
        /// false.
        /// </summary>
        private bool SaveDataTable(DataTable dtExport, string strFileName, ref string strPathName, bool AskOverWrite = false)
        {
            var FileIo = new CustIO(Owner, GeneralSettings.CSVSeparator);
            // The file is always written with the overwrite option, whatever value AskOverWrite
            // has.
            CustIO_Result ioResult = FileIo.EXPORT(GeneralSettings.RawDataFileFormat, dtExport, strFileName, ref strPathName, FileWiteOption.OverWrite);

            if (ioResult.Status != CustIO_STATUS.IO_STATUS_OK)
            {
                LogReport_RaiseMessage(
                    "SaveDataTable: " +
                    Language.Translate("Error saving file to") +
                    @" " + ioResult.Status + " ][ " + ioResult.ErrMsg,
                    MsgLevel.Error);
                return false;
            }

            return true;
        }

        /// <returns>Error code;</returns>
        public ErrorCode AddRollInfo(RollReportArgs ReportArgs)
        {
            // Starts a new roll: Reset clears the counters and RollID, then product, customer,
            // channel names, recipe and order are created or found, and finally the roll row is
            // inserted. Its id becomes RollID for every later Addreading and AddCustomData call.
            // All of this runs under WriteLock on one open write connection.
            lock (WriteLock)
            {
                try
                {
                    DateTime dtNow = DateTime.Now;
                    // The creation time is stored as text with milliseconds, for example
                    // "yyyy-MM-dd HH:mm:ss.fff".
                    string strNow = dtNow.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    // Default counter for the title. It is replaced by the file index only when
                    // IncFileIndex updates a row.
                    string strFileCount = dtNow.ToString(FILE_TIMESTAMP_FORMAT);

                    // Stored before Reset because Reset does not touch it, and _currentReportPath
                    // needs it later to choose the recipe folder.
                    RecipeName = ReportArgs.RecipeName;
                    Reset();
                    using (var Conn = new SqLiteInterface.DatabaseTemp.Connection(WriteDB))
                    {
                        Conn.Open();
                        // Finds or creates the product row for the recipe name. A result of 0 or
                        // less returns ERROR_ADDING_PRODUCT.
                        Int64 lngProductID = AddProduct(WriteDB, ReportArgs.RecipeName);

                        if (lngProductID > 0)
                        {
                            string strCustomerName = ReportArgs.RecipeName;
                            object InsertednCustomerID = DBNull.Value;
                            // A customer row is created or found only when a custom title is
                            // given. Otherwise CustomerID stays DBNull and the order is inserted
                            // without a customer.
                            if (ReportArgs.CustomTitle.Length > 0)
                            {
                                strCustomerName = ReportArgs.CustomTitle;

                                InsertednCustomerID = AddCustomer(WriteDB, strCustomerName);
                            }

                            // Both calls upsert per-unit rows, so the export joins pick up the
                            // latest channel and recipe names.
                            AddChannelNames(WriteDB, ReportArgs.ChannelNames);
                            AddRecipeName(WriteDB, ReportArgs.RecipeName, ReportArgs.RecipeNumber);

                            // Example: if the unit row holds index 7 and the naming method uses an
                            // index, the unit's index becomes 8 and the title counter is "7". With
                            // any other method, IncFileIndex returns 0 and the timestamp stays.
                            FileNameIndex = ReadFileIndex(WriteDB);
                            if (IncFileIndex(WriteDB) > 0)
                            {
                                strFileCount = FileNameIndex.ToString();
                            }

                            // This query always returns exactly one row (see
                            // GetReelAndOrderNumber), so reading Rows[0] is guarded even on an
                            // empty roll table.
                            using (DataTable dtReel = GetReelAndOrderNumber(WriteDB, lngProductID))
                            {
                                strPrefix = GeneralSettings.LogAddFrameName ? ReportArgs.FrameName + " " : string.Empty;
                                // The order number is the predicted next roll id. For example, if
                                // the highest RollID is 41, the order is "Ord 42". An order with
                                // that number that already exists is reused.
                                Int64 lngOrderID = AddOrderNumber(WriteDB, "Ord " + dtReel.Rows[0]["NewID"].ToString(),
                                    InsertednCustomerID);
                                // Example: with an empty custom title, recipe "PET 50" and index
                                // 7, the title is "PET 50 - 7". With custom title "Line A" it is
                                // "Line A - 7".
                                ReportTitleFilename = (ReportArgs.CustomTitle.Length > 0
                                    ? ReportArgs.CustomTitle + " - " + strFileCount
                                    : ReportArgs.RecipeName + " - " + strFileCount);

                                var Cols = new SqLiteInterface.DatabaseTemp.ColumnData();

                                Cols.Add(DbSchema.tblRoll.ReportType, RollReportType);
                                Cols.Add(DbSchema.tblRoll.ProductID, lngProductID);
                                Cols.Add(DbSchema.tblRoll.OrderID, lngOrderID);
                                // With 3 rolls already stored for this product, the new roll gets
                                // "ReelNo 4".
                                Cols.Add(DbSchema.tblRoll.ReelNo, ("ReelNo " + dtReel.Rows[0]["ReelNo"].ToString()));
                                Cols.Add(DbSchema.tblRoll.ReportTitle, ReportTitleFilename);
                                Cols.Add(DbSchema.tblRoll.ZeroIndicator, ReportArgs.LeftIndicator);
                                Cols.Add(DbSchema.tblRoll.MaxIndicator, ReportArgs.RightIndicator);
                                Cols.Add(DbSchema.tblRoll.Created, strNow);
                                Cols.Add(DbSchema.tblRoll.UnitID, UnitID);
                                Cols.Add(DbSchema.tblRoll.RecipeID, ReportArgs.RecipeNumber);

                                // RollID is assigned even when the insert fails, so a failed call
                                // leaves RollID at a value of 0 or less.
                                RollID = WriteDB.AppendTable(DbSchema.tblRoll.TableName, Cols.Columns);

                                if (RollID > 0)
                                {
                                    return ErrorCode.OK;
                                }

                                // The product was found but the roll row was not inserted.
                                return ErrorCode.ERROR_OBTAINING_ROLLID;
                            }
                        }
                        return ErrorCode.ERROR_ADDING_PRODUCT;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are not raised to the caller. The message is kept for ErrorStr
                    // and the code tells the caller to read it.
                    _ErrorStr = "AddRollInfo: " + ex.Message;
                    return ErrorCode.EXCEPTION;
                }
            }
        }

        /// <summary>
        /// Inserts a copy of an existing roll row with ItemNo set to NewIndex, makes the copy the
        /// current RollID, and then sets RollsCompleted on its order to NewIndex. An
        /// ERROR_OBTAINING_ROLLID or ERROR_UPDATING_ORDER result tells which step failed.
        /// </summary>
        public ErrorCode CopyRollInfoAndIncrementIndex(Int64 SourceRollID, int NewIndex)
        {
            lock (WriteLock)
            {
                try
                {
                    // Stays at ERROR_OBTAINING_ROLLID unless the copy returns a positive id.
                    var ResultCode = ErrorCode.ERROR_OBTAINING_ROLLID;
                    // {1} to {11} list the target columns and {1} to {10} plus {14} the selected
                    // values. The source row's columns are copied as they are, except ItemNo
                    // ({11}), which takes the literal NewIndex ({14}). Only the row whose RollID
                    // ({12}) equals SourceRollID ({13}) is copied.
                    var Qry = String.Format("INSERT INTO {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {11} ) " +
                            "SELECT {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, {14} FROM {0} " +
                            "WHERE {12} = {13};",
                            DbSchema.tblRoll.TableName,
                            DbSchema.tblRoll.ReportType.Name,
                            DbSchema.tblRoll.ProductID.Name, DbSchema.tblRoll.OrderID.Name, DbSchema.tblRoll.ReelNo.Name,
                            DbSchema.tblRoll.ReportTitle.Name, DbSchema.tblRoll.ZeroIndicator.Name,
                            DbSchema.tblRoll.MaxIndicator.Name, DbSchema.tblRoll.Created.Name, DbSchema.tblRoll.UnitID.Name,
                            DbSchema.tblRoll.RecipeID.Name, DbSchema.tblRoll.ItemNo.Name, DbSchema.tblRoll.RollID.Name,
                            SourceRollID, NewIndex);
                    using (var Conn = new SqLiteInterface.DatabaseTemp.Connection(WriteDB))
                    {
                        Conn.Open();
                        // The copy replaces RollID, so later readings go to the new roll.
                        RollID = WriteDB.AppendTable(Qry);
                        if (RollID > 0)
                        {
                            ResultCode = ErrorCode.OK;
                        }
                    }
                    // The order is updated only when the copy succeeded.
                    if (ResultCode == ErrorCode.OK)
                    {
                        // Sets RollsCompleted to NewIndex only on the order that the new roll
                        // refers to. The EXISTS subquery joins the order to the roll row with the
                        // new RollID through the qualified OrderID columns.
                        Qry = String.Format(
                            "UPDATE {0} SET {1} = {2} " +
                            "WHERE EXISTS(SELECT * FROM {3} WHERE ({4} = {5}) AND ({6} = {7}));",
                            DbSchema.tblOrders.TableName, DbSchema.tblOrders.RollsCompleted.Name, NewIndex,
                            DbSchema.tblRoll.TableName,
                            DbSchema.tblOrders.OrderID.FullName, DbSchema.tblRoll.OrderID.FullName,
                            DbSchema.tblRoll.RollID.Name, RollID);
                        using (var Conn = new SqLiteInterface.DatabaseTemp.Connection(WriteDB))
                        {
                            Conn.Open();
                            var Result = WriteDB.AppendTable(Qry);
                            // A non-positive result from the update call is reported as
                            // ERROR_UPDATING_ORDER, even though the roll copy was already
                            // inserted.
                            if (Result <= 0)
                            {
                                ResultCode = ErrorCode.ERROR_UPDATING_ORDER;
                            }
                        }
                    }
                    return ResultCode;
                }
                catch (Exception ex)
                {
                    // As in AddRollInfo, the message is kept for ErrorStr rather than thrown.
                    _ErrorStr = "CopyRollInfoAndIncrementIndex: " + ex.Message;
                    return ErrorCode.EXCEPTION;
                }
            }
        }

        /// <summary>
        /// Builds one DataTable per channel and reading type of SavedRollID, each named after the
        /// report title and channel name. It runs on the save worker's thread and uses only ReadDB,
        /// without WriteLock.
        /// </summary>
        public DataSet LoadRawData()
        {
            using (var Conn = new SqLiteInterface.DatabaseTemp.Connection(ReadDB))
            {
                Conn.Open();

                var dsResult = new DataSet();

                // One row per channel and reading type, with Zones holding the highest zone number
                // or -1 when no zones exist.
                DataTable dtList = GetRawDataInfo(ReadDB);
                int intZones = 0;
                int chn = 0;
                int i = 0, intReadingType = 0;
                // Read once and passed to every profile query, so each profile table carries the
                // same custom constant columns.
                var dtCustomData = GetCustomDataInfo(ReadDB);

                foreach (DataRow dr in dtList.Rows)
                {
                    // Rows whose channel or reading type does not parse as an integer are skipped.
                    if (int.TryParse(dr[DbSchema.tblReadings.ChannelNo.Name].ToString(), out chn)
                        && int.TryParse(dr[DbSchema.tblReadings.ReadingType.Name].ToString(), out intReadingType))
                    {
                        // Reading type 0 is exported as a profile with one column per zone. Any
                        // other type is exported as a trend table with one row per reading.
                        if (intReadingType == 0)
                        {
                            if (int.TryParse(dr["Zones"].ToString(), out intZones))
                            {
                                // A Zones value of -1 gives a profile with no zone columns,
                                // because the column loop in GetRawDataProfile then runs zero
                                // times.
                                dsResult.Tables.Add(GetRawDataProfile(ReadDB, chn, intZones, dtCustomData));
                            }
                        }
                        else
                        {
                            dsResult.Tables.Add(GetRawDataTrend(ReadDB, chn));
                        }

                        // i points at the table just added. The name becomes the file name later,
                        // so characters that are not valid in file names are replaced. For
                        // example, "Roll 5_Top/Left_RawData" becomes "Roll 5_Top_Left_RawData".
                        dsResult.Tables[i++].TableName = GetSafeFilename(dr["ReportTitle"].ToString() + "_" + dr["ChannelName"].ToString() + "_RawData");
                    }
                }
                return dsResult;
            }
        }

        /// <summary>
        /// Clears the per-roll state. RollID returns to 0 until AddRollInfo or
        /// CopyRollInfoAndIncrementIndex sets a new one, and RecipeName and FileNameIndex are kept.
        /// </summary>
        public void Reset()
        {
            UnsavedRowCount = 0;
            TotalRowCount = 0;
            RollID = 0;
            Channels.Clear();
            LastEvent = FrameLoggingEvents.NoneSet;
        }

        /// <summary>
        /// Starts a background save of the report and raw data selected by SaveReportFlag and
        /// SaveRawDataFlag. The call returns at once, and the result arrives as a message from
        /// SaveReportCompleted.
        /// </summary>
        public void SaveToFile()
        {
            if (bgdSaveReport == null)
            {
                SetUpReportWorker();
            }

            if (bgdSaveReport != null)
            {
                // Only one save runs at a time. A request made while a save is running is not
                // queued; it only raises a "database busy" message.
                if (!bgdSaveReport.IsBusy)
                {
                    bgdSaveReport.RunWorkerAsync();
                }
                else
                {
                    LogReport_RaiseMessage("~ database busy", 0);
                }
            }
        }

        /// <summary>
        /// Upserts one name per channel for this unit, with channel numbers taken from the array
        /// positions starting at 0. For example, a 3-name array writes channels 0, 1 and 2.
        /// </summary>
        private void AddChannelNames(DatabaseLite DB, String[] ChannelNames)
        {
            int intNumChannels = ChannelNames.Length;

            for (int i = 0; i < intNumChannels; i++)
            {
                // INSERT OR IGNORE creates the row only when none exists for the unit and channel.
                // The UPDATE that follows then sets the name whether the row is new or old.
                var sql =
                    "INSERT OR IGNORE INTO " + DbSchema.tblChannelNames.TableName +
                    " (" + DbSchema.tblChannelNames.UnitID.Name +
                    ", " + DbSchema.tblChannelNames.ChannelNo.Name +
                    ", " + DbSchema.tblChannelNames.ChannelName.Name +
                    ") VALUES (" +
                    UnitID + "," +
                    i + ",'" +
                    SqlEscape(ChannelNames[i]) + "');";
                DB.ExecuteNonQuery(sql);

                sql =
                    "UPDATE " + DbSchema.tblChannelNames.TableName +
                    " SET " + DbSchema.tblChannelNames.ChannelName.Name +
                    " = '" + SqlEscape(ChannelNames[i]) + "' WHERE " +
                    DbSchema.tblChannelNames.UnitID.Name + " = " + UnitID +
                    " AND " + DbSchema.tblChannelNames.ChannelNo.Name + " = " + i + "; ";
                DB.ExecuteNonQuery(sql);
            }
        }

        /// <summary>
        /// Returns the id of the customer with this name and creates the row only if no row with
        /// that name exists, so repeated names reuse one id.
        /// </summary>
        private Int64 AddCustomer(DatabaseLite DB, String strCustomerName)
        {
            strCustomerName = SqlEscape(strCustomerName);
            string sql = "INSERT INTO " + DbSchema.tblCustomer.TableName +
                         " (" + DbSchema.tblCustomer.Customer.Name + ") " +
                         "SELECT '" + strCustomerName + "' where not exists " +
                         "(select " + DbSchema.tblCustomer.CustomerID.Name
                         + " from " + DbSchema.tblCustomer.TableName
                         + " where " + DbSchema.tblCustomer.Customer.Name + " = '" + strCustomerName + "');";

            // A result of 0 is treated as "nothing inserted, the name already exists", so the
            // existing id is looked up instead.
            var Id = DB.AppendTable(sql);
            if (Id == 0)
            {
                sql = "SELECT " + DbSchema.tblCustomer.CustomerID.Name
                      + " FROM " + DbSchema.tblCustomer.TableName + " WHERE "
                      + DbSchema.tblCustomer.Customer.Name + " = '" + strCustomerName + "';";

                string strTmp = DB.ExecuteScalar(sql);
                // A non-numeric scalar sets Id to 0 and disables the report. An empty scalar also
                // leaves Id at 0 but leaves Enabled unchanged.
                if ((strTmp.Length > 0) && !Int64.TryParse(strTmp, out Id))
                {
                    Id = 0;
                    Enabled = false;
                }
            }

            return Id;
        }

        /// <summary>
        /// Same find-or-insert pattern as AddCustomer, keyed on the escaped recipe name.
        /// AddRollInfo treats a result of 0 or less as ERROR_ADDING_PRODUCT.
        /// </summary>
        private Int64 AddProduct(DatabaseLite DB, String strRecipeName)
        {
            strRecipeName = SqlEscape(strRecipeName);
            string sql = "INSERT INTO " + DbSchema.tblProduct.TableName +
                         " (" + DbSchema.tblProduct.Product.Name + ") " +
                         "SELECT '" + strRecipeName + "' where not exists " +
                         "(select 1 from " + DbSchema.tblProduct.TableName
                         + " where " + DbSchema.tblProduct.Product.Name + " = '" + strRecipeName + "');";

            var Id = DB.AppendTable(sql);
            if (Id == 0)
            {
                sql = "SELECT " + DbSchema.tblProduct.ProductID.Name
                      + " FROM " + DbSchema.tblProduct.TableName + " WHERE "
                      + DbSchema.tblProduct.Product.Name + " = '" + strRecipeName + "';";

                string strTmp = DB.ExecuteScalar(sql);
                if ((strTmp.Length > 0) && (!Int64.TryParse(strTmp, out Id)))
                {
                    Id = 0;
                    Enabled = false;
                }
            }

            return Id;
        }

        /// <summary>
        /// Find-or-insert for an order keyed on its order number. The customer id is stored only
        /// when a customer was created, and an existing order keeps the customer it already had.
        /// </summary>
        private Int64 AddOrderNumber(DatabaseLite DB, string strOrderNumber, object CustomerID)
        {
            string sql;
            // AddRollInfo passes DBNull.Value when there is no custom title. Any other value is
            // converted to Int64 and written as a number.
            if (CustomerID != DBNull.Value)
            {
                var CustomerID_db = Convert.ToInt64(CustomerID);
                sql = @"INSERT INTO " + DbSchema.tblOrders.TableName +
                      " (" + DbSchema.tblOrders.OrderNo.Name + ", " + DbSchema.tblOrders.CustomerID.Name + ") " +
                      "SELECT '" + strOrderNumber + "', " + CustomerID_db + " where not exists " +
                      "(select 1 from " + DbSchema.tblOrders.TableName + " where " +
                      DbSchema.tblOrders.OrderNo.Name + @" = '" + strOrderNumber + "');";
            }
            else
            {
                sql = "INSERT INTO " + DbSchema.tblOrders.TableName +
                      " (" + DbSchema.tblOrders.OrderNo.Name + ") " +
                      "SELECT '" + strOrderNumber + "' where not exists " +
                      "(select 1 from " + DbSchema.tblOrders.TableName + " where " +
                      DbSchema.tblOrders.OrderNo.Name + @" = '" + strOrderNumber + "');";
            }

            var Id = DB.AppendTable(sql);

            // As in AddProduct, a result of 0 means the order already existed, so its id is read
            // back. A non-numeric id disables the report.
            if (Id == 0)
            {
                sql = "SELECT " + DbSchema.tblOrders.OrderID.Name + " FROM " + DbSchema.tblOrders.TableName +
                      " WHERE " + DbSchema.tblOrders.OrderNo.Name + " = '" + strOrderNumber + "';";

                string strTmp = DB.ExecuteScalar(sql);
                if ((strTmp.Length > 0) && (!Int64.TryParse(strTmp, out Id)))
                {
                    Id = 0;
                    Enabled = false;
                }
            }

            return Id;
        }

        /// <summary>
        /// INSERT OR REPLACE overwrites any row that clashes on the table's unique key, so the
        /// latest name for a unit and recipe number is the one stored. Returns the ExecuteNonQuery
        /// result.
        /// </summary>
        private Int64 AddRecipeName(DatabaseLite DB, string strRecipeName, int intRecipeNumber)
        {
            strRecipeName = SqlEscape(strRecipeName);
            string sql = "INSERT OR REPLACE INTO " + DbSchema.tblRecipeNames.TableName +
                         " (" + DbSchema.tblRecipeNames.UnitID.Name + ", " +
                         DbSchema.tblRecipeNames.RecipeID.Name + ", " +
                         DbSchema.tblRecipeNames.RecipeName.Name + ") VALUES (" + UnitID + ", " + intRecipeNumber +
                         ", '" + strRecipeName + "'); ";
            return DB.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Writes the zone values of one reading as rows with 1-based zone numbers. The values are
        /// formatted with the given number of decimals, and intZoneCount limits how many values are
        /// read.
        /// </summary>
        private void AddZonesValuesToDB(DatabaseLite DB,
            int intZoneCount, object[] objValues, long lngLocReadingID, byte Precision)
        {
            var lstRows = new List<string[]>();
            lstRows.Add(new[] {"ReadingID", "ZoneNumber", "ZoneValue"});

            for (int i = 0; i < intZoneCount; i++)
            {
                // Positions beyond the array or holding null are skipped, so a zone count larger
                // than the array writes only the zones that are present.
                if ((objValues.Length > i) && (objValues[i] != null))
                {
                    float fltData = 0;
                    // The value is parsed with the current culture. If parsing fails, TryParse
                    // sets fltData to 0, so the zone is stored as zero rather than skipped.
                    float.TryParse(objValues[i].ToString(), System.Globalization.NumberStyles.Number,
                        System.Globalization.CultureInfo.CurrentCulture, out fltData);
                    // The value is written in invariant culture. For example, "1,5" read under a
                    // comma-decimal culture with Precision 2 is stored as "1.50".
                    lstRows.Add(new[]
                    {
                        lngLocReadingID.ToString(), (i + 1).ToString(),
                        fltData.ToString("F" + Precision.ToString(),
                            System.Globalization.CultureInfo.InvariantCulture)
                    });
                }
            }
            // No rows beyond the header means nothing is inserted.
            if (lstRows.Count > 1)
            {
                DB.AppendTableMulti("tblZones", lstRows);
            }
        }

        /// <summary>
        ///     Deletes up to RowLimit readings, and their zone values, that are
        ///     older than the configured log history period.
        /// </summary>
        private long CleanOldRollData(int RowLimit, DatabaseLite DB)
        {
            // LogHistoryPeriod counts months back from today. For example, a period of 6 gives a
            // cutoff six months before today's date at midnight.
            int ageInMonths = GeneralSettings.LogHistoryPeriod * -1;// clean up time
                        
            // subtract appropriate time period from todays date  
            DateTime dtCurrentTime = DateTime.Today;
            DateTime dtCleanupTime = dtCurrentTime.AddMonths(ageInMonths);

            string strDate = dtCleanupTime.ToString("yyyy-MM-dd");

            // The Limit clause caps each call at RowLimit readings, so a large backlog is removed
            // a few rows per reading rather than in one delete.
            var Sql = "SELECT ReadingID from tblReadings where ReadingTime < Date('" + strDate + "') Limit " + RowLimit + ";";

            var ReadingIDs = DB.GetDataTable(Sql);

            var Count = ReadingIDs.Rows.Count;
            if (Count > 0)
            {
                var TmpQ = new System.Text.StringBuilder("(");
                string prefix = string.Empty;
                // Builds one OR list from the ids, walking the rows from last to first. Ids 7, 8
                // and 9 give "(ReadingID = 9 OR ReadingID = 8 OR ReadingID = 7);".
                while (Count > 0)
                {
                    Count--;
                    TmpQ.Append(prefix + "ReadingID = " + ReadingIDs.Rows[Count][0]);
                    prefix = " OR ";
                }
                TmpQ.Append(");");

                var Where = TmpQ.ToString();
                var Q = new QryBuilder();

                // Zone rows are deleted before their readings, so no zone row is left pointing at
                // a reading that is gone.
                Q.Delete(DbSchema.tblZones.TableName);
                Q.Where(Where);
                var Result = DB.ExecuteNonQuery(Q.Query());

                Q = new QryBuilder();
                Q.Delete(DbSchema.tblReadings.TableName);
                Q.Where(Where);
                // The return value adds the affected counts of both deletes.
                Result += DB.ExecuteNonQuery(Q.Query());

                return Result;
            }

            return 0;
        }

        /// <summary>
        /// Lists each channel and reading type stored for SavedRollID, with the report title,
        /// channel name and highest zone number. LoadRawData creates one export table per row.
        /// </summary>
        private DataTable GetRawDataInfo(DatabaseLite DB)
        {
            var Q = new QryBuilder();

            Q.Select(DbSchema.tblReadings.TableName);
            Q.Columns(DbSchema.tblRoll.ReportTitle, DbSchema.tblReadings.ChannelNo, DbSchema.tblChannelNames.ChannelName, DbSchema.tblReadings.ReadingType);
            // COALESCE turns "no zone rows" into -1, so a trend-only channel reports Zones = -1
            // instead of null, and int.TryParse in LoadRawData still succeeds.
            Q.SpecialColumns(" COALESCE(MAX({0}), -1) AS Zones", DbSchema.tblZones.ZoneNumber);
            Q.LeftJoin(new ColumnPair(DbSchema.tblReadings.ReadingID, DbSchema.tblZones.ReadingID));
            Q.LeftJoin(new ColumnPair(DbSchema.tblReadings.RollID, DbSchema.tblRoll.RollID));
            // This join matches channel numbers only, not unit ids, unlike the export queries,
            // which also match the roll's UnitID.
            Q.LeftJoin(new ColumnPair(DbSchema.tblReadings.ChannelNo, DbSchema.tblChannelNames.ChannelNo));
            Q.Where(DbSchema.tblReadings.RollID.FullName + " = " + this.SavedRollID);
            // Grouping by channel and reading type gives one row when a channel has both profile
            // and trend readings in the roll.
            Q.GroupBy(DbSchema.tblReadings.ChannelNo, DbSchema.tblReadings.ReadingType);

            var Sql = Q.Query();
            var dtList = DB.GetDataTable(Sql);

            return dtList;
        }

        /// <summary>
        /// Reads the custom parameters stored for SavedRollID in RowNumber order, so their export
        /// columns keep the order in which AddCustomData stored them.
        /// </summary>
        private DataTable GetCustomDataInfo(DatabaseLite DB)
        {
            var Q = new QryBuilder();

            Q.Select(DbSchema.tblCustomReport.TableName);
            Q.Columns(DbSchema.tblCustomReport.ParamType, DbSchema.tblCustomReport.ParamName,
                DbSchema.tblCustomReport.ParamData);
            Q.Where(DbSchema.tblCustomReport.RollID.FullName + " = " + this.SavedRollID);
            Q.OrderBy(new OrderColumns(DbSchema.tblCustomReport.RowNumber, ColumnDir.Asc));

            var Sql = Q.Query();

            var dtList = DB.GetDataTable(Sql);

            return dtList;
        }

        #region Export

        /// <summary>
        /// Builds the profile export for one channel of SavedRollID: custom constant columns, date,
        /// time, unit, recipe and channel, one column per zone, then the average, aggregated range,
        /// alarm and alert values, length and status. Column headings are translated.
        /// </summary>
        private DataTable GetRawDataProfile(DatabaseLite DB, int Channel, int ZoneCount, DataTable dtCustom)
        {
            string zonequery = "";

            var Q = new QryBuilder();

            Q.Select(DbSchema.tblReadings.TableName);
            // Each ColumnData custom parameter becomes a constant column, with its value as text
            // and its name as the heading, on every row of the table.
            for (var i = 0; i < dtCustom.Rows.Count; i++)
            {
                if (int.Parse(dtCustom.Rows[i]["ParamType"].ToString()) == (int)enParameterTypes.ColumnData)
                {
                    Q.SpecialColumns("'" + SqlEscape(dtCustom.Rows[i]["ParamData"].ToString()) + "' As '" + SqlEscape(dtCustom.Rows[i]["ParamName"].ToString()) + "'");
                }
            }
            Q.SpecialColumns("Date({0}) As " + SqLiteFunc.sqlQuotes(Language.Translate("Date")), DbSchema.tblReadings.ReadingTime);
            Q.SpecialColumns("Time({0}) As " + SqLiteFunc.sqlQuotes(Language.Translate("Time")), DbSchema.tblReadings.ReadingTime);
            Q.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Location")), DbSchema.tblUnit.UnitName);
            Q.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Recipe")), DbSchema.tblRecipeNames.RecipeName);
            Q.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Constituent")), DbSchema.tblChannelNames.ChannelName);
            // Pivots the zone rows into columns. With ZoneCount 3, Zone_1 to Zone_3 each take MAX
            // of the value where ZoneNumber matches, and -1 where a reading has no value for that
            // zone.
            for (int i = 1; i <= ZoneCount; i++)
            {
                Q.SpecialColumns("MAX(CASE WHEN {0} = " + i + " THEN {1} ELSE -1 END) AS '" + Language.Translate("Zone") + "_" + i + "'", 
                    DbSchema.tblZones.ZoneNumber, DbSchema.tblZones.ZoneValue);
            }
            Q.Columns(DbSchema.tblReadings.Average);
            // Range and limit columns are aggregated per group, with highs using MAX and lows
            // using MIN, because the zone join repeats each reading once per zone.
            Q.SpecialColumns("MAX({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Range High")), DbSchema.tblReadings.MaxRange);
            Q.SpecialColumns("MIN({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Range Low")), DbSchema.tblReadings.MinRange);

            Q.SpecialColumns("MAX({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Alarm High")), DbSchema.tblReadings.MaxLimit);
            Q.SpecialColumns("MIN({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Alarm Low")), DbSchema.tblReadings.MinLimit);
            Q.SpecialColumns("MAX({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Alert High")), DbSchema.tblReadings.MaxAlert);
            Q.SpecialColumns("MIN({0}) as " + SqLiteFunc.sqlQuotes(Language.Translate("Alert Low")), DbSchema.tblReadings.MinAlert);
            Q.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Length")), DbSchema.tblReadings.WebLength);
            Q.Columns(DbSchema.tblReadings.Status);
            Q.LeftJoin(new ColumnPair(DbSchema.tblReadings.ReadingID, DbSchema.tblZones.ReadingID));
            Q.LeftJoin(new ColumnPair(DbSchema.tblReadings.RollID, DbSchema.tblRoll.RollID));
            // Channel and recipe names are joined on both the roll's unit and the channel or
            // recipe number, since these names are stored per unit.
            Q.LeftJoin(new ColumnPair(DbSchema.tblRoll.UnitID, DbSchema.tblChannelNames.UnitID), new ColumnPair(DbSchema.tblReadings.ChannelNo, DbSchema.tblChannelNames.ChannelNo));
            Q.LeftJoin(new ColumnPair(DbSchema.tblRoll.UnitID, DbSchema.tblUnit.UnitID));
            Q.LeftJoin(new ColumnPair(DbSchema.tblRoll.UnitID, DbSchema.tblRecipeNames.UnitID), new ColumnPair(DbSchema.tblRoll.RecipeID, DbSchema.tblRecipeNames.RecipeID));
            Q.Where(DbSchema.tblReadings.RollID.FullName + " = " + this.SavedRollID + " AND " + DbSchema.tblReadings.ChannelNo.FullName + " = " + Channel);
            // Grouping on reading time, unit, recipe, channel and average turns the repeated zone
            // rows of one reading back into a single export row.
            Q.GroupBy(DbSchema.tblReadings.ReadingTime, DbSchema.tblUnit.UnitName, DbSchema.tblRecipeNames.RecipeName, DbSchema.tblChannelNames.ChannelName, DbSchema.tblReadings.Average);
            Q.OrderBy(new OrderColumns(DbSchema.tblReadings.ReadingTime, ColumnDir.Asc));

            zonequery = Q.Query();

            return DB.GetDataTable(zonequery);
        }
        /// <summary>
        /// Builds the trend export for one channel of SavedRollID: one row per reading, in time
        /// order, with the same headings as the profile table minus the zone and custom columns.
        /// Values are not aggregated because zone rows are not joined.
        /// </summary>
        private DataTable GetRawDataTrend(DatabaseLite DB, int Channel)
        {
            var Q = new QryBuilder();

            Q.Select(DbSchema.tblReadings.TableName);
            Q.SpecialColumns("Date({0}) As " + SqLiteFunc.sqlQuotes(Language.Translate("Date")), DbSchema.tblReadings.ReadingTime);
            Q.SpecialColumns("Time({0}) As " + SqLiteFunc.sqlQuotes(Language.Translate("Time")), DbSchema.tblReadings.ReadingTime);
            Q.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Location")), DbSchema.tblUnit.UnitName);
            Q.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Recipe")), DbSchema.tblRecipeNames.RecipeName);
            Q.SpecialColumns("{0} As " + SqLiteFunc.sqlQuotes(Language.Translate("Constituent")), DbSchema.tblChannelNames.ChannelName);
            Q.Columns(DbSchema.tblReadings.Average);
            Q.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Range High")), DbSchema.tblReadings.MaxRange);
            Q.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Range Low")), DbSchema.tblReadings.MinRange);

            Q.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Alarm High")), DbSchema.tblReadings.MaxLimit);
            Q.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Alarm Low")), DbSchema.tblReadings.MinLimit);
            Q.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Alert High")), DbSchema.tblReadings.MaxAlert);
            Q.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Alert Low")), DbSchema.tblReadings.MinAlert);
            Q.SpecialColumns("{0} as " + SqLiteFunc.sqlQuotes(Language.Translate("Length")), DbSchema.tblReadings.WebLength);
            Q.Columns(DbSchema.tblReadings.Status);
            Q.LeftJoin(new ColumnPair(DbSchema.tblReadings.RollID, DbSchema.tblRoll.RollID));
            Q.LeftJoin(new ColumnPair(DbSchema.tblRoll.UnitID, DbSchema.tblChannelNames.UnitID), new ColumnPair(DbSchema.tblReadings.ChannelNo, DbSchema.tblChannelNames.ChannelNo));
            Q.LeftJoin(new ColumnPair(DbSchema.tblRoll.UnitID, DbSchema.tblUnit.UnitID));
            Q.LeftJoin(new ColumnPair(DbSchema.tblRoll.UnitID, DbSchema.tblRecipeNames.UnitID), new ColumnPair(DbSchema.tblRoll.RecipeID, DbSchema.tblRecipeNames.RecipeID));
            // Only readings of this roll and channel are exported.
            Q.Where(DbSchema.tblReadings.RollID.FullName + " = " + this.SavedRollID + " AND " + DbSchema.tblReadings.ChannelNo.FullName + " = " + Channel);
            Q.OrderBy(new OrderColumns(DbSchema.tblReadings.ReadingTime, ColumnDir.Asc));

            string zonequery = Q.Query();

            return DB.GetDataTable(zonequery);
        }
        
        /// <summary>
        /// Returns one row with NewID (highest RollID + 1) and ReelNo (rolls already stored for
        /// this product + 1).
        /// </summary>
        private DataTable GetReelAndOrderNumber(DatabaseLite DB, Int64 lngProductID)
        {
            var Q = new QryBuilder();
            Q.Select(DbSchema.tblRoll.TableName);
            // Aggregates without GROUP BY always give exactly one row. On an empty roll table
            // COALESCE turns the nulls into 0, so NewID and ReelNo both become 1.
            Q.SpecialColumn("COALESCE(MAX([*]), 0) + 1 As NewID", DbSchema.tblRoll.RollID);
            // Counts the rolls of this product across the whole table. Two earlier rolls for the
            // product give ReelNo 3.
            Q.SpecialColumn("COALESCE(SUM(case when [*] = " + lngProductID + " THEN 1 ELSE 0 END), 0) + 1 as ReelNo", DbSchema.tblRoll.ProductID);

            string sql = Q.Query();

            var dtList = DB.GetDataTable(sql);

            return dtList;
        }

        /// <summary>
        /// Splits on every character that is not valid in a file name and joins the pieces with
        /// "_". For example, "A/B:C" becomes "A_B_C", and several invalid characters in a row give
        /// several underscores.
        /// </summary>
        private string GetSafeFilename(string filename)
        {
            return string.Join("_", filename.Split(Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, as in "O'Neil"
        /// becoming "O''Neil". A null becomes an empty string.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Writes FileNameIndex + 1 back to the unit row, but only when the naming method is
        /// AutoCustomWithIndex. Otherwise it returns 0 and changes nothing, and AddRollInfo then
        /// keeps the timestamp as the title counter.
        /// </summary>
        private long IncFileIndex(DatabaseLite DB)
        {
            if (GeneralSettings.LogNameMethod == LogFileNameMethod.AutoCustomWithIndex)
            {
                // increment the next file index number
                var NewIndex = FileNameIndex + 1;
                var Updates = new List<ColumnValuePair>();
                Updates.Add(new ColumnValuePair(DbSchema.tblUnit.FileNameIndex, NewIndex));

                var Q = new QryBuilder();
                Q.Update(DbSchema.tblUnit.TableName);
                Q.Set(Updates);
                Q.Where(DbSchema.tblRoll.UnitID.Name + " = " + UnitID);

                // Returns the ExecuteNonQuery result for the update. AddRollInfo treats a positive
                // value as "index in use" and puts the index in the title.
                return DB.ExecuteNonQuery(Q.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Sends a status message to every subscribed handler, or does nothing when there are none.
        /// It is called from both the worker thread and the completion handler.
        /// </summary>
        private void LogReport_RaiseMessage(string msg, byte id)
        {
            // Copying the delegate to a local first means a handler removed by another thread
            // between the check and the call cannot leave a null reference to invoke.
            var handler = _raiseMessage;
            if (handler != null)
            {
                handler(msg, id);
            }
        }

        /// <summary>
        /// Reads the unit's stored file index. An empty result gives the default of 1.
        /// </summary>
        private int ReadFileIndex(DatabaseLite DB)
        {
            var Q = new QryBuilder();
            Q.Select(DbSchema.tblUnit.TableName);
            Q.Columns(DbSchema.tblUnit.FileNameIndex);
            Q.Where(DbSchema.tblRoll.UnitID.Name + " = " + UnitID);

            var TmpStr = DB.ExecuteScalar(Q.ToString());
            var Result = 1;
            if (TmpStr.Length > 0)
            {
                // If the value is not numeric, TryParse sets Result to 0 instead of leaving it at
                // 1.
                int.TryParse(TmpStr, out Result);
            }
            return Result;
        }

        /// <summary>
        /// DoWork handler on a worker thread. It loads the roll report when SaveReportFlag is set
        /// and writes each raw data table when SaveRawDataFlag is set. It returns the list of saved
        /// file paths in e.Result, and that result stays null when an exception is caught here.
        /// </summary>
        private void SaveReport(Object sender, DoWorkEventArgs e)
        {
            try
            {
                // Starts with a newline so the status message shows the list of paths under its
                // heading.
                String result = Environment.NewLine;
                String strTrnFilename = String.Empty;
                // The report is only loaded here. SaveReportCompleted writes the file.
                if (SaveReportFlag)
                {
                    // Change culture to link in with gui
                    SetCulture.ChangeToSelectedCulture(false);

                    // The display is built for SavedRollID, not RollID, so the live logging
                    // constructor has to have SavedRollID set to get the intended roll.
                    rrs = new RollReportDisplay(SavedRollID, rptLocal, strPrefix);
                    rrs.LoadReport(DatabaseFolder);
                    strTrnFilename = rrs.ReportFileName;
                }
                // Each table from LoadRawData becomes its own file, named after the table and
                // given the extension of the configured raw data format.
                if (SaveRawDataFlag)
                {
                    using (var ds = LoadRawData())
                    {
                        //Add DataTable for each channel
                        foreach (DataTable dtTable in ds.Tables)
                        {
                            var TmpSave = new SaveFormatNames(GeneralSettings.RawDataFileFormat);
                            // Each raw data table is saved under its own table name, so tables
                            // do not overwrite one another.
                            var strTableFilename = dtTable.TableName + TmpSave.Extension;


                            // The folder is worked out again for each table and passed by
                            // reference, so a folder changed during one export does not carry over
                            // to the next table.
                            var strLocalSaveFolder = _currentReportPath;
                            SaveDataTable(dtTable, strTableFilename, ref strLocalSaveFolder);
                            // The path is added to the result even when SaveDataTable reports
                            // failure. That failure has already raised its own error message.
                            result += strLocalSaveFolder + @"\" + strTableFilename + Environment.NewLine;
                        }
                    }
                }
                e.Result = result;
            }
            catch (Exception ex)
            {
                // Swallowing the exception leaves e.Result null, which SaveReportCompleted reads
                // as "error already reported".
                LogReport_RaiseMessage("SaveReport: " + ex.Message, MsgLevel.Error);
            }
        }

        /// <summary>
        /// Gives the unit's log folder, or the recipe subfolder when recipe folders are enabled.
        /// Without a unit address it gives the general log folder. If the folder does not exist, it
        /// falls back to the user's Documents folder.
        /// </summary>
        private string _currentReportPath
        {
            get
            {
                string path;
                if (UnitAddress != null && UnitAddress.Length >0)
                {
                    path = GeneralSettings.LogPath(UnitAddress, GeneralSettings.RecipeBasedFolderEnabled, "", RecipeName);
                }
                else
                {
                    path = GeneralSettings.LogPath(string.Empty, false, "", "");
                }
                // The folder is not created here, so a missing folder sends every file to the
                // fallback.
                if (Directory.Exists(path))
                {
                    return path;
                }

                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        /// <summary>
        /// Setup shared by both constructors: two DatabaseLite objects on the same folder and
        /// database name, one for export reads and one for writes. The message delegate is
        /// subscribed, and the flags and error text get their defaults.
        /// </summary>
        private void ConstructorCommon(Form Owner, string DatabaseFolder, UpdateStatusMsgDel RaiseMessage)
        {
            ReadDB = new DatabaseLite(DatabaseFolder, "LogReport", null);
            WriteDB = new DatabaseLite(DatabaseFolder, "LogReport", null);

            if (RaiseMessage != null)
            {
                // Subscribes the supplied delegate through the lock-free event accessor. A null
                // delegate is skipped, and messages then go nowhere.
                this.RaiseMessage += RaiseMessage.Invoke;
            }

            this.Owner = Owner;
            this.DatabaseFolder = DatabaseFolder;
            // Reports default to the profile type until a caller sets RollReportType.
            RollReportType = DbSchema.REPORT_TYPE_PROFILE;
            Channels = new List<Int32>();
            Status = String.Empty;
            // The translated "Report file saved to" text is read once here and used as the heading
            // of every success message.
            strTrnReportSavedTo = Language.Translate("Report file saved to");
            SaveRawDataFlag = false;
            SaveReportFlag = false;
            _ErrorStr = string.Empty;
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that called RunWorkerAsync when that thread
        /// has a synchronization context, such as a form's UI thread. The roll report file is
        /// written here rather than on the worker.
        /// </summary>
        private void SaveReportCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // Result is read only after the error and cancel checks. A null Result means SaveReport
            // caught an exception and has already raised its message.
            if (e.Error != null)
            {
                LogReport_RaiseMessage("Error saving report file" + e.Error.Message, MsgLevel.Error);
            }
            else if (e.Cancelled)
            {
                LogReport_RaiseMessage("Saving report file Cancelled!", MsgLevel.Error);
            }
            else if (e.Result == null)
            {
                // SaveReport has already raised the error message.
            }
            else
            {
                // Holds the raw data paths from SaveReport, and the report path is added after
                // them.
                var strResult = e.Result.ToString();
                if (SaveReportFlag)
                {
                    // rrs was loaded by SaveReport in the same save cycle, since this branch runs
                    // only when SaveReportFlag is set.
                    string strRollReportFilePath = rrs.Save(_currentReportPath, GeneralSettings.RollReportFileFormat);
                    strResult += strRollReportFilePath + Environment.NewLine;
                }

                // Only a completed save clears the unsaved count, so HasUnsavedData stays true
                // after an error or cancellation.
                UnsavedRowCount = 0;
                // Success messages begin with "~", as the busy message in SaveToFile does.
                LogReport_RaiseMessage("~" + strTrnReportSavedTo + @" " + strResult, 0);
            }
        }

        /// <summary>
        /// Creates the worker once and wires SaveReport and SaveReportCompleted to it. Progress
        /// reporting is off, so the only feedback is the completion message.
        /// </summary>
        private void SetUpReportWorker()
        {
            if (bgdSaveReport == null)
            {
                bgdSaveReport = new BackgroundWorker();
                bgdSaveReport.WorkerReportsProgress = false;
                bgdSaveReport.DoWork += SaveReport;
                bgdSaveReport.RunWorkerCompleted += SaveReportCompleted;
            }
        }

        /// <summary>
        /// Overwrites the Length text of the current roll with the latest web length from
        /// Addreading.
        /// </summary>
        private long UpdateRollLength(DatabaseLite DB, string strWebLength)
        {
            var Updates = new List<ColumnValuePair>();
            Updates.Add(new ColumnValuePair(DbSchema.tblRoll.Length, strWebLength));

            var Q = new QryBuilder();
            Q.Update(DbSchema.tblRoll.TableName);
            Q.Set(Updates);
            // The update is keyed on RollID, so before AddRollInfo sets it (RollID 0) it matches
            // no roll unless one has id 0.
            Q.Where(DbSchema.tblRoll.RollID.Name + " = " + RollID);

            var Sql = Q.Query();

            return DB.ExecuteNonQuery(Sql);
        }
        #endregion

        /// <summary>
        /// Writes to the application log only when verbose mode is on. Otherwise the failures
        /// passed here from Addreading and AddCustomData leave no trace.
        /// </summary>
        private void LogVerbose(string strMessage)
        {
            if (GeneralSettings.VerboseMode)
            {
                LineLogger.WriteLog("ApplicationLog_", DateTime.Now + ": " + strMessage);
            }
        }
    }
}
