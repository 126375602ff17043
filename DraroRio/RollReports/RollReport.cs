/*
 * Records roll reports in the SQLite database of one company folder and saves a finished roll as a
 * PDF. AddRollInfo finds or creates the product row and inserts a roll row, which sets RollID, and
 * AddFrameToDB finds or creates a frame row, which sets FrameID. Addreading then stores each
 * reading against those two IDs and the constituent name from the last AddRollInfo call, so both
 * setup calls must come first or readings are tagged 0. Save renders the roll on a background
 * worker, and results and errors go back through the RaiseMessage callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DraroRio.Classes;
using SqLiteInterface;

namespace DraroRio.RollReports
{
    ////////////
    // Class //
    //////////
    /// <summary>
    /// This is a custom Roll report report that will handle the creation of a roll.
    /// 
    /// </summary>
    public class RollReport
    {
        #region variables
        /// <summary>
        /// Message ids passed as the second argument to RaiseMessage: MsgInfo for success and
        /// MsgError for cancellation or failure.
        /// </summary>
        private const byte MsgInfo = 0;
        private const byte MsgError = 1;

        string DatabaseFolder = string.Empty;
        DatabaseLite scanDB;
        private BackgroundWorker bgReport;
        /// <summary>
        /// Set by AddRollInfo and written into every reading that Addreading stores afterwards.
        /// </summary>
        private string strConstituentName = string.Empty;
        private event UpdateStatusMsgDel RaiseMessage;
        #endregion

        #region Constrcutor
        /// <summary>
        /// Creates a Roll report based on the database 
        /// in the given folder
        /// </summary>
        /// <param name="DatabaseFolder"></param>
        /// <param name="RaiseMessage"></param>
        public RollReport(string DatabaseFolder, UpdateStatusMsgDel RaiseMessage)
        {
            this.DatabaseFolder = DatabaseFolder;
            if (RaiseMessage != null)
            {
                // The callback is only subscribed when given, and RollReport_RaiseMessage checks
                // for null before raising it.
                this.RaiseMessage += RaiseMessage;
            }

            // The database is bound to the folder once, with DbSchema.UpdateSchema passed as the
            // schema-update callback.
            scanDB = new DatabaseLite(DatabaseFolder);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets/Sets if the use of the Roll Report is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Report Identifier
        /// </summary>
        public long RollID { get; set; }

        /// <summary>
        /// Frame Identifier
        /// </summary>
        public long FrameID { get; private set; }
        #endregion

        /// <summary>
        /// RollID is cleared first, so if the product cannot be resolved, later readings and saves
        /// use roll 0 rather than a previous roll.
        /// </summary>
        public void AddRollInfo(RollReportArgs ReportArgs)
        {
            RollID = 0;
            strConstituentName = ReportArgs.ConstituentName;

            using (DatabaseTemp.Connection cDb = new DatabaseTemp.Connection(scanDB))
            {
                // Single quotes are doubled so the name can sit inside a SQL literal; for example,
                // O'Neil becomes O''Neil. A null recipe becomes an empty name.
                string strRecipeName = (ReportArgs.RecipeName ?? string.Empty).Replace("'", "''");
                // INSERT ... SELECT ... WHERE NOT EXISTS adds the product only when no row with
                // that name exists, so a recipe name is stored at most once.
                string strSql = "INSERT INTO " + DbSchema.tblProduct.TableName + 
                                " (" + DbSchema.tblProduct.Product.Name + ") SELECT '" + strRecipeName +
                                "' where not exists (select 1 from " + DbSchema.tblProduct.TableName +
                                          " where " + DbSchema.tblProduct.Product.Name + " = '" + strRecipeName + "');";

                
                cDb.Open();
                long lngProductID = scanDB.AppendTable(strSql);
                //If lngProductID = 0 the Prodct already exists get the ID.
                if (lngProductID == 0)
                {
                    // The lookup uses the same escaped name as the insert, so it matches the
                    // stored row.
                    string strIdSql = "SELECT " + DbSchema.tblProduct.ProductID.Name + " FROM " + DbSchema.tblProduct.TableName +
                                " WHERE " + DbSchema.tblProduct.Product.Name + " = '" + strRecipeName + "';";
                    
                    string strValue = scanDB.ExecuteScalar(strIdSql);
                    // An empty result leaves lngProductID at 0, so no roll is written. A
                    // non-numeric result also disables the report.
                    if (strValue.Length > 0)
                    {
                        if (!Int64.TryParse(strValue, out lngProductID))
                        {
                            lngProductID = 0;
                            Enabled = false;
                        }
                    }
                }
                if (lngProductID > 0) 
                { 
                    // Without GROUP BY, the aggregate query returns exactly one row, which the
                    // Rows[0] reads below rely on.
                    DataTable dtOrderReel = GetReelAndOrderNumber(lngProductID);
                    try
                    {
                        string strReportTitle = ReportArgs.RecipeName + " - " + ReportArgs.TimerStamp;
                        
                        //One must insert into the required columns. This ensures the correct values goes to the correct column.
                        //Accepts same number of arguments as there are columns.
                        DatabaseTemp.ColumnData cData = new DatabaseTemp.ColumnData();
                        cData.Add(DbSchema.tblRoll.ReportType, ReportArgs.ReportType);
                        cData.Add(DbSchema.tblRoll.ProductID, lngProductID);
                        cData.Add(DbSchema.tblRoll.OrderNo, "Ord " + dtOrderReel.Rows[0]["NewID"].ToString());
                        cData.Add(DbSchema.tblRoll.ReelNo, "ReelNo " + dtOrderReel.Rows[0]["ReelNo"].ToString());
                        cData.Add(DbSchema.tblRoll.Recipe, ReportArgs.ConstituentName);
                        cData.Add(DbSchema.tblRoll.ReportTitle, strReportTitle);
                        cData.Add(DbSchema.tblRoll.ZeroIndicator, ReportArgs.LeftIndicator);
                        cData.Add(DbSchema.tblRoll.MaxIndicator, ReportArgs.RightIndicator);
                        cData.Add(DbSchema.tblRoll.Created, ReportArgs.TimerStamp);

                        // The new roll's key becomes RollID, which Addreading, UpdateRollLength
                        // and Save use from then on.
                        RollID = scanDB.AppendTable(DbSchema.tblRoll.TableName, cData.Columns, "");
                    }
                    finally
                    {
                        // The finally block disposes the lookup table even when building or
                        // inserting the roll throws.
                        if (dtOrderReel != null) { dtOrderReel.Dispose(); }
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the next roll number and the next reel number for this product. For example,
        /// with a largest RollID of 41 and three earlier rolls of this product, NewID is 42 and
        /// ReelNo is 4. On an empty table, COALESCE turns both into 0 + 1 = 1.
        /// </summary>
        private DataTable GetReelAndOrderNumber(long lngProductID)
        {
            SqLiteFunc.QryBuilder qry = new SqLiteFunc.QryBuilder();
            qry.Select(DbSchema.tblRoll.TableName);
            qry.SpecialColumn("COALESCE(MAX([*]), 0) + 1 As NewID", DbSchema.tblRoll.RollID);
            qry.SpecialColumn("COALESCE(SUM(case when [*] = " + lngProductID + " THEN 1 ELSE 0 END), 0) + 1 as ReelNo", DbSchema.tblRoll.ProductID);

            return scanDB.GetDataTable(qry.Query());
        }

        /// <summary>
        /// The returned ID is also kept in FrameID and stamped on every later reading.
        /// </summary>
        public long AddFrameToDB(string strConnectionAddress, string strFrameName)
        {           
            using (DatabaseTemp.Connection cDb = new DatabaseTemp.Connection(scanDB))
            {
                cDb.Open();
                FrameID = GetFrameDbID(strConnectionAddress, strFrameName);
                return FrameID;
            }
        }

        /// <summary>
        /// Tries an insert first. If it returns 0, the frame is looked up by connection address
        /// only, and 0 is returned when that lookup is empty or not numeric.
        /// </summary>
        private long GetFrameDbID(string strConnectionAddress, string strFrameName)
        {
            strFrameName = strFrameName.Replace("'", "''");

            DatabaseTemp.ColumnData cData = new DatabaseTemp.ColumnData();
            cData.Add(DbSchema.tblFrames.FrameConnection, strConnectionAddress);
            cData.Add(DbSchema.tblFrames.FrameName, strFrameName);
            
            long i = scanDB.AppendTable(DbSchema.tblFrames.TableName, cData.Columns, "");
            //if 0 possbile no insert happened because the values is already in the table or something went wrong.
            if (i == 0)
            {
                string strFindFrame = "SELECT FrameID FROM tblFrames WHERE FrameConnection = " + 
                    SqLiteInterface.SqLiteFunc.sqlQuotes (strConnectionAddress) + ";";

                string strValue = scanDB.ExecuteScalar(strFindFrame);
                if (strValue.Length > 0)
                {
                    if (!Int64.TryParse(strValue, out i))
                    {
                        i = 0;
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// Counts all rolls, returning 0 when the query gives an empty or non-numeric value.
        /// </summary>
        private long GetReportCount()
        {
            long lngRows = 0;
            string strSql = "SELECT COUNT(*) FROM " + DbSchema.tblRoll.TableName + ";";

            string strValue = scanDB.ExecuteScalar(strSql);
            if (strValue.Length > 0)
            {
                if (!Int64.TryParse(strValue, out lngRows))
                {
                    lngRows = 0;
                }
            }
            return lngRows;
        }

        /// <summary>
        /// Forwards a message to subscribers, and does nothing when none are attached.
        /// </summary>
        private void RollReport_RaiseMessage(string msg, byte id)
        {
            if (RaiseMessage != null)
            {
                RaiseMessage(msg, id);
            }
        }

        ////////////////////////
        // Report Data Append //
        //////////////////////
        /// <summary>
        /// Inserts the reading into the database
        /// </summary>
        public void Addreading(RollReportReadingArgs ReadingArgs)
        {
            // Each reading row is stamped with local DateTime.Now and the RollID and FrameID set
            // by the earlier setup calls.
            using (DatabaseTemp.Connection cDb = new DatabaseTemp.Connection(scanDB))
            {
                DatabaseTemp.ColumnData cData = new DatabaseTemp.ColumnData();
                cData.Add(DbSchema.tblReadings.RollID, RollID);
                cData.Add(DbSchema.tblReadings.Average, ReadingArgs.Reading);
                cData.Add(DbSchema.tblReadings.MaxLimit, ReadingArgs.MaxLimit);
                cData.Add(DbSchema.tblReadings.MinLimit, ReadingArgs.MinLimit);
                cData.Add(DbSchema.tblReadings.Target, ReadingArgs.Target);
                cData.Add(DbSchema.tblReadings.FrameID, FrameID);
                cData.Add(DbSchema.tblReadings.Constituent, strConstituentName);
                cData.Add(DbSchema.tblReadings.ReadingTime, DateTime.Now);
                cData.Add(DbSchema.tblReadings.WebPosition, ReadingArgs.WebPosition);
                // The connection opens only after the column data is built, just before the first
                // insert.
                cDb.Open();
                
                long lngLocReadingID = scanDB.AppendTable(DbSchema.tblReadings.TableName, cData.Columns, "");
                //Zone Values
                if (lngLocReadingID > 0)
                {
                    // Zone values are only stored when the reading row was inserted, because they
                    // need its ID as their foreign key.
                    if (ReadingArgs.ZoneValues != null)
                    {
                        AddZonesValuesToDB(ReadingArgs.NoOfZones, ReadingArgs.ZoneValues, lngLocReadingID);
                    }
                }

                // When a web length is supplied, the roll's Length is overwritten on every
                // reading, so the latest reading's value is the one kept.
                if (ReadingArgs.Weblength.Length > 0)
                {
                    UpdateRollLength(ReadingArgs.Weblength);
                }
            }
        }

        /// <summary>
        /// update the roll length every reading as it uncertain when the reel running value will get updated.
        /// </summary>
        /// <param name="strWebLength">the roll weblength</param>
        /// <returns>long value of rows updated.</returns>
        private long UpdateRollLength(string strWebLength)
        {
            // Returns the row count from ExecuteNonQuery, and the WHERE clause limits the update
            // to the current RollID.
            List<SqLiteFunc.clsSetList> cSetlist = new List<SqLiteFunc.clsSetList>();
            cSetlist.Add(new SqLiteFunc.clsSetList(DbSchema.tblRoll.Length, strWebLength));

            SqLiteFunc.QryBuilder qry = new SqLiteFunc.QryBuilder();
            qry.Update(DbSchema.tblRoll.TableName);
            qry.Set(cSetlist);
            qry.Where(DbSchema.tblRoll.RollID.Name + " = " + RollID.ToString());

            return scanDB.ExecuteNonQuery(qry.Query());
        }

        /// <summary>
        /// Rows are built as string arrays with a header row first. Zone numbers are 1-based and
        /// null zones are skipped. For example, 3 zones with values {1.2, null, 3.4} for reading 57
        /// give rows (57,1,1.2) and (57,3,3.4). objValues must have at least intZoneCount entries.
        /// </summary>
        private void AddZonesValuesToDB(int intZoneCount, object[] objValues, long lngLocReadingID)
        {
            //One has to add the columns as th first value.
            List<string[]> clstZoneValues = new List<string[]>();
            clstZoneValues.Add(new string[] {"ReadingID", "ZoneNumber", "ZoneValue"});
            for (int i = 0; i < intZoneCount; i++)
            {
                if (objValues[i] != null)
                {
                    clstZoneValues.Add(new string[3]{lngLocReadingID.ToString(), (i + 1).ToString(), objValues[i].ToString() });
                }
            }
            // A count above 1 means at least one data row follows the header, so an all-null zone
            // set writes nothing.
            if (clstZoneValues.Count > 1)
            {
                scanDB.AppendTableMulti("tblZones", clstZoneValues, "");
            }
        }
        #region save to file
        /// <summary>
        /// Save To FIle. Creates a BackGround Worker Thread to save the File to a PDF. Uses the ReportDispLal to create and save a PDF file.
        /// </summary>
        /// <param name="strFilePath"></param>
        public void Save(string strFilePath)
        {
            // The worker is created once and reused. Calling Save while a previous save is still
            // running makes RunWorkerAsync throw InvalidOperationException.
            if (bgReport == null) { SetUpReport(); }
            if (bgReport != null) { bgReport.RunWorkerAsync(strFilePath); }        
        }

        private void SetUpReport()
        {
            // Progress reporting is off. DoWork renders the PDF and RunWorkerCompleted reports the
            // outcome.
            bgReport = new BackgroundWorker();
            bgReport.WorkerReportsProgress = false;
            bgReport.DoWork += new DoWorkEventHandler(SaveRoll);
            bgReport.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SaveLogCompleted);
        }

        /// <summary>
        /// Runs on the worker thread. It loads the current RollID from DatabaseFolder into a report
        /// form and writes the PDF to the path passed to RunWorkerAsync.
        /// </summary>
        private void SaveRoll(object sender, DoWorkEventArgs e)
        {
            try
            {
                string strFilePath = (string)e.Argument;

                using (frmReportHolder frmReport = new frmReportHolder(RollID, 2))
                {
                    RollReportDisplay rptDisplay = frmReport.rptDisplay;
                    rptDisplay.LoadReport(DatabaseFolder);
                    rptDisplay.SavePDF(strFilePath);
                    // The path is set as the result only after SavePDF returns, and the completion
                    // handler reads it as the success signal.
                    e.Result = strFilePath;
                }
            }
            catch (Exception ex)
            {
                // Errors are caught here, so e.Error in the completion handler stays null; e.Result
                // stays null too, and no "Roll Report Saved" message follows a failed save.
                RollReport_RaiseMessage("SaveRoll: " + ex.Message, MsgError);
            }
        }

        /// <summary>
        /// The checks run in order: cancelled, then error, then result. A null result with no error
        /// raises no message, since SaveRoll has already reported its own failure.
        /// </summary>
        private void SaveLogCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                // Update UI to reflect task is cancelled
                RollReport_RaiseMessage("Saving log file Cancelled!", MsgError);
            }

            // if an error occurred
            else if (e.Error != null)
            {
                // Update UI to reflect task has failed
                RollReport_RaiseMessage("Error saving log file " + e.Error.Message, MsgError);
            }
            else if (e.Result != null)
            {
                // The success text is translated before it is raised as an info message.
                RollReport_RaiseMessage(Language.Translate("Roll Report Saved"), MsgInfo);
            }
        }
        #endregion
    }
}
