using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ComponentModel;
using CustomIO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Timers;
using System.Threading;
using DraroRio.Database;
using DraroRio;

namespace DraroRio.Classes
{
    /*
     * using datatable as a simple storage
     * Very simple manipulation easy to save any way we want
     * Columns are defined by the user
     * and type is string
     */
    public class DatatableLogging
    {
        const string FILE_STAMP_FORMAT = "_ddd_dd_MMM_yyyy__HH_mm_ss";
        //this is a standard table of type string allowing for user defined columns
        public DataTable LogSource;
        //for multi-thread access
        private readonly object TableLock = new object();
        /// <summary>
        /// The extension is set again from the settings on every save, so this is only the starting
        /// value.
        /// </summary>
        private string FileExtenstion = ".CSV";
        private string FileType;
        private string strDataType = string.Empty;
        private Form Owner;
        public bool Error;
        public string ErrorMessage = string.Empty;
        private string UnitName;
        private int ConnectionIndex;
        /// <summary>
        /// Starts true so an empty table does not count as unsaved.
        /// </summary>
        private bool TableSaved = true;
        //Save settings
        private float TimerInterval;
        //timer to automatically save log file at regular intervals
        private System.Timers.Timer AutoLogTimer;
        /// <summary>
        /// The stamp is taken once per log, so every autosave of this log writes to the same file
        /// name.
        /// </summary>
        private string LogOpenedTime;
        private string LogPath;
        private string FileName;

        public DatatableLogging(Form Owner, string prmFileType, string prmUnitName,
                                int prmConIndex, string[] ColumnNames, float interval)
        {
            this.Owner = Owner;
            UnitName = prmUnitName;
            ConnectionIndex = prmConIndex;
            FileType = prmFileType;
            TimerInterval = interval;
            CreateDataTable(ColumnNames);
            // Example: a log opened at 14:05:09 on Monday 3 June 2024 gives
            // "_Mon_03_Jun_2024__14_05_09".
            LogOpenedTime = DateTime.Now.ToString(FILE_STAMP_FORMAT);
            AutoLogTimer = new System.Timers.Timer();
            //stop cross thread issues
            AutoLogTimer.Elapsed +=
                        new System.Timers.ElapsedEventHandler(AutoLogTimerElapsed);

        }

        /// <summary>
        /// Tells us if the table has any data in it
        /// </summary>
        public bool HasData
        {
            get { return LogSource.Rows.Count > 0; }
        }

        /// <summary>
        /// Only datatables with a saved column can be saved
        /// </summary>
        /// <returns></returns>
        public bool ContainsSavedColumn()
        {
            DataColumnCollection cols = LogSource.Columns;
            return (cols.Contains("Saved"));
        }

        /// <summary>
        /// Add a complete new row to this table based on user supplied values.
        /// </summary>
        /// <param name="values">The array of values to add. Cannot
        ///  be null.</param>
        public void AddRowToTable(object[] values)
        {
            try
            {
                // Rows are added under the lock so a timer save cannot clone the table while it is
                // being changed.
                lock (TableLock)
                {
                    //column count -1 as last column is 'Saved'
                    int ColCount = LogSource.Columns.Count - 1;
                    // A row is skipped without any error if the value count does not match the
                    // user columns, because the last column is 'Saved'.
                    if (ColCount == values.Length)
                    {
                        DataRow drCurrent = LogSource.NewRow();
                        for (int i = 0; i < ColCount; i++)
                        {
                            drCurrent[i] = values[i];
                        }
                        drCurrent["Saved"] = false;
                        LogSource.Rows.Add(drCurrent);
                        LogSource.AcceptChanges();
                        //have we saved
                        TableSaved = false;
                    }
                }


            }
            catch (Exception ex)
            {
                SetError("AddRowToTable: " + ex.Message);
            }
        }

        /// <summary>
        /// Create a datatable for storing a log with
        /// Columns defined by the user and
        /// Add an extra column called "Saved" to indicate has it been saved
        /// will be used to allow for continuous data logging while periodically
        /// saving a clone of the table
        /// </summary>
        /// <param name="ColumnNames"></param>
        private void CreateDataTable(string[] ColumnNames)
        {
            try
            {
                LogSource = new DataTable();
                //No need for a numerator
                for (int i = 0; i < ColumnNames.Length; i++)
                {
                    LogSource.Columns.Add(ColumnNames[i], typeof(string));
                }
                // The Saved column is always last, and AddRowToTable relies on that position.
                LogSource.Columns.Add("Saved", typeof(bool));
                LogSource.AcceptChanges();
            }
            catch (Exception ex)
            {
                SetError("CreateDataTable:" + ex.Message);
            }
        }

        #region ***Autosave methods***
        public void LogTimerStart()
        {
            if (AutoLogTimer.Enabled)
                AutoLogTimer.Stop();
            //convert to miliseconds
            AutoLogTimer.Interval = TimerInterval * 1000;
            AutoLogTimer.Start();
        }

        public void LogTimerStop()
        {
            if (AutoLogTimer != null)
            {
                if (AutoLogTimer.Enabled)
                    AutoLogTimer.Stop();
            }

            //stop and save any left over
            SaveAnyOutstandingData();
        }

        //Save the table and ask to delete the contents
        private bool Save(string strFilename, bool blAskOverwrite = false)
        {
            string struct_str = string.Empty;

            //dynamically update path
            LogPath = GeneralSettings.LogPath();

            //Update filename with path
            FileName = strFilename;
            DataTable dtClone;

            lock (TableLock)
            {
                //clone the structure of the table
                dtClone = LogSource.Clone();
                try
                {
                    //possible multi-thread issue where the datarow type variable is not
                    //Guaranteed to survive
                    foreach (DataRow dr in LogSource.Select("Saved = false"))
                    {
                        //copy all unsaved rows to this datatable
                        dtClone.ImportRow(dr);
                        dtClone.AcceptChanges();
                    }
                    // The Saved column is internal and is removed before export.
                    dtClone.Columns.Remove("Saved");
                    dtClone.AcceptChanges();
                    if (!SaveDataTable(dtClone, FileName, ref LogPath))
                    {
                        //Log not save so exit
                        SetError(Language.Translate("Error saving file to") + " " + LogPath + @"\" + FileName);
                        // On failure the rows stay unsaved, so the next save tries them again.
                        return false;
                    }

                    //Mark them as saved           
                    foreach (DataRow dr in LogSource.Select("Saved = false"))
                    {
                        dr["Saved"] = true;
                    }
                    LogSource.AcceptChanges();
                    //remove the saved rows to keep memory size limited
                    TableHelperClass.Delete(LogSource, "Saved = true");
                    LogSource.AcceptChanges();

                    //we have saved
                    TableSaved = true;
                    //Check save path chnaged
                    if (LogPath != GeneralSettings.LogPath())
                    {
                        GeneralSettings.LogPath(string.Empty, false, LogPath);
                        GeneralSettings.Save(false);
                    }
                }
                finally
                {
                    if (dtClone != null)
                        ((IDisposable)dtClone).Dispose();
                }
                return true;
            }
        }

        /// <summary>
        /// Save any datatable to a location
        /// </summary>
        /// <param name="dtExport"></param>
        /// <param name="strFileName"></param>
        /// <param name="strPathName"></param>
        /// <param name="AskOverWrite"></param>
        /// <returns></returns>
        private bool SaveDataTable(DataTable dtExport, string strFileName, ref string strPathName, bool AskOverWrite = false)
        {
            CustIO cust = new CustIO(Owner, GeneralSettings.CSVSeparator);
            // The file format comes from the global settings, not from the FileType field.
            CustIO_Result result = cust.EXPORT(GeneralSettings.RawDataFileFormat,
                                                    dtExport, strFileName,
                                                 ref strPathName, FileWiteOption.Append, false);

            if (result.Status != CustIO_STATUS.FILE_SAVED)
            {
                SetError(Language.Translate("Error saving file to") + " " + strPathName +
                        "\\" + strFileName + ":: " + result.ErrMsg);
                return false;
            }


            return true;
        }
        #endregion
        
        /// <summary>
        /// Unsaved data is saved before clearing, and a failed save does not stop the clear.
        /// </summary>
        public bool Clear()
        {
            try
            {
                //save it 
                CheckSave();
                //clear it
                LogSource.Clear();
                return true;
            }
            catch (Exception ex)
            {
                SetError("Clear table: " + ex.Message);
                return false;
            }
        }

        private void SaveCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //This method runs on the main thread.

            if (e.Cancelled)
            {
                SetError(Language.Translate("Saving Log file Cancelled!"));
                return;
            }

            if (e.Error != null)
            {
                SetError(Language.Translate("Error saving Log file") + " "
                                            + e.Error.Message);
            }
            else
            {
                // The leading '~' marks this as a status notice rather than a failure, even though
                // it sets Error.
                SetError("~" + Language.Translate("Log file saved")
                                        + " " + DateTime.Now.ToString("T"));
            }

        }
        
        public bool SaveTable( bool blAskOverwrite = false)
        {
            bool result = false;
            string strMode  = Language.Translate("Online");

            SetFileType();
            //Get unique filename
            string strPrefix = ConnectionIndex >= 0 ? "#" + ConnectionIndex.ToString() : string.Empty ;
            // Example: unit "VALRIVIA", index 2, type "Raw" gives "VALRIVIA_#2_Raw_<stamp>.CSV". With a
            // negative index the prefix is empty, which leaves a double underscore.
            string strFile = this.UnitName + "_" +
                             strPrefix + "_" +
                             FileType + "_" +
                             LogOpenedTime +
                             FileExtenstion;


            if (Save(strFile, false))
            {
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }


        private void SetFileType()
        {
            switch (GeneralSettings.RawDataFileFormat)
            {
                case (CustomIO.LogFileType.XML):
                    FileExtenstion = ".XML";
                    break;
                case (CustomIO.LogFileType.XLSX):
                    FileExtenstion = ".XLSX";
                    break;
                default:
                    FileExtenstion = ".CSV";
                    break;
            }
        }

        private void AutoLogTimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                //save the file if it has data
                if (HasData)
                {
                    SaveTable(false);
                }


                //update any change to the timer
                AutoLogTimer.Interval = GeneralSettings.SensorLoggingInterval * 1000;

            }
            catch (Exception ex)
            {
                SetError("AutoLogTimerElapsed: " + ex.Message);
            }
        }

        private void SaveAnyOutstandingData()
        {
            if (HasData)
            {
                SaveTable(false);
            }
        }

        private void CheckSave()
        {
            // The non-short-circuit '&' evaluates both sides, which does no harm because both are
            // plain reads.
            if (HasData & !TableSaved)
            {
                try
                {
                    SaveTable(false);
                }
                catch (Exception) { }
            }
        }

        private void SetError(string strMessage)
        {
            ErrorMessage = strMessage;
            Error = true;
        }

        private void LogSource_Row_Deleted(object sender, DataRowChangeEventArgs e)
        {
            //Still showing the row deleted
            LogSource.AcceptChanges();
            ReNumberRows();
        }

        private void ReNumberRows()
        {
            for (int i = 0; i < LogSource.Rows.Count; i++)
            {
                // This writes a row number into column 0, which is the first user column.
                LogSource.Rows[i][0] = i + 1;
            }
        }
    }

    /// <summary>
    /// Table Extension methods
    /// </summary>
    public static class TableHelperClass
    {

        //Delete rows meeting certain criteria
        public static DataTable Delete(this DataTable table, string filter)
        {
            //http://stackoverflow.com/questions/280279/c-sharp-removing-height-of-particular-rows-after-filtering-it-using-row-filter
            DataRow[] rows = table.Select(filter);
            // Select returns a snapshot array, so rows can be deleted while looping over it.
            foreach (DataRow row in rows)
            {
                row.Delete();
            }

            return table;

        }
    }
}
