/*
 * Lists and prunes the files in one folder. The constructor first fills a name array indexed by
 * enComsLogField, then builds a DataTable whose columns take those names, and that order is
 * required. GetComsFileList parses each file through CommsFileClass and adds a row only for the
 * valid ones. ManageDirectory deletes files older than a day count, and DeleteFile removes one
 * file and reports the outcome as a bool.
 */
using System;
using System.IO;
using System.Data;

namespace DraroRio.Logging
{
    public class ComsLogManager
    {

        public string SourcePath { get; private set; }
        /// <summary>
        /// Indexed by (int)enComsLogField, so its seven slots line up with the enum's seven
        /// members, and each entry names one FileTable column.
        /// </summary>
        public String[] ComsLogCFieldNames;
        /// <summary>
        /// Created once by CreateFileTable and reused, so GetComsFileList hands out this same
        /// instance each time.
        /// </summary>
        System.Data.DataTable FileTable;

        public enum enComsLogField { FullPath, FileName, FileType, UnitName, Day, Month, Year };

        public ComsLogManager(string SourcePath)
        {
            this.SourcePath = SourcePath;
            // CreateFileTable reads column names through FieldName, so this array must be filled
            // first; in the other order, FieldName would index a null array.
            InitFieldNames();
            CreateFileTable();
        }

        private void SetField(string strField, enComsLogField fieldIndex)
        {
            // The enum value cast to int picks the slot; for example, Day goes to index 4.
            ComsLogCFieldNames[(int)fieldIndex] = strField;
        }

        private void InitFieldNames()
        {
            // The size of 7 matches the enum's member count; a new member would need a larger
            // array, or SetField would throw.
            ComsLogCFieldNames = new String[7];
            SetField("FullPath", enComsLogField.FullPath);
            SetField("FileName", enComsLogField.FileName);
            SetField("FileType", enComsLogField.FileType);
            SetField("UnitName", enComsLogField.UnitName);
            SetField("Day", enComsLogField.Day);
            SetField("Month", enComsLogField.Month);
            SetField("Year", enComsLogField.Year);
        }

        public string FieldName(enComsLogField fieldIndex)
        {
            return ComsLogCFieldNames[(int)fieldIndex];
        }

        //---------------------------------------------------------------------------
        // The Log files are constructed as Log_ddmmyy_Interogator Unit
        //---------------------------------------------------------------------------

        private enum enFileFeild { FileType, UnitName, Day, Month, Year };


        /// <summary>
        /// The same FileTable is returned on every call and is cleared first, so each call lists
        /// the folder's current files once.
        /// </summary>
        public DataTable GetComsFileList()
        {
            FileTable.Rows.Clear();
            // A missing folder gives back an empty table, with no error.
            if (Directory.Exists(SourcePath))
            {
                String[] Filelist = System.IO.Directory.GetFiles(SourcePath);

                foreach (String fl in Filelist)
                {
                    CommsFileClass fc = new CommsFileClass(fl);
                    // Files that CommsFileClass marks as not valid are skipped without any error.
                    if (fc.Valid) 
                    {
                        DataRow dr = FileTable.NewRow();
                        dr[FieldName(enComsLogField.FullPath)] = fc.FullPath;
                        dr[FieldName(enComsLogField.FileName)] = fc.Filename;
                        dr[FieldName(enComsLogField.FileType)] = fc.FileType;
                        dr[FieldName(enComsLogField.UnitName)] = fc.UnitName;
                        dr[FieldName(enComsLogField.Day)] = fc.Day;
                        dr[FieldName(enComsLogField.Month)] = fc.Month;
                        dr[FieldName(enComsLogField.Year)] = fc.Year;
                        FileTable.Rows.Add(dr);
                    }
                }
            }
            return FileTable;
        }

        public void ManageDirectory(int NoOfDays)
        {
            // The cutoff keeps the time of day; for example, with NoOfDays = 30 a file created 30
            // days and one hour ago is deleted.
            DateTime PurgeDate = DateTime.Now.AddDays(-NoOfDays);

            if (Directory.Exists(SourcePath)) 
            {
                String[] Filelist = System.IO.Directory.GetFiles(SourcePath);
                foreach (String fl in Filelist)
                {
                    FileInfo fInfo = new FileInfo(fl);
                    // Files are judged by creation time, not by the date in their name or their
                    // last write time.
                    if (fInfo.CreationTime < PurgeDate) 
                    {
                        // A delete that throws ends the loop, and the exception reaches the
                        // caller, so later files are not checked.
                        fInfo.Delete();
                    }
                }
            }

        }

        public bool DeleteFile(string file)
        {
            try
            {
                // Every exception becomes false. FileInfo.Delete does not throw for a file that
                // does not exist, so a missing file still returns true.
                FileInfo fi = new FileInfo(file);
                fi.Delete();
                return true;
            }
            catch
            {
                return false;
            }
        }


        private void CreateFileTable()
        {
            FileTable = new DataTable();
            // Type.GetType("System.String") resolves to the same type as typeof(string); the three
            // date parts below are stored as Int32.
            FileTable.Columns.Add(FieldName(enComsLogField.FullPath), System.Type.GetType("System.String"));
            FileTable.Columns.Add(FieldName(enComsLogField.FileName), System.Type.GetType("System.String"));
            FileTable.Columns.Add(FieldName(enComsLogField.FileType), System.Type.GetType("System.String"));
            FileTable.Columns.Add(FieldName(enComsLogField.UnitName), System.Type.GetType("System.String"));
            FileTable.Columns.Add(FieldName(enComsLogField.Day), System.Type.GetType("System.Int32"));
            FileTable.Columns.Add(FieldName(enComsLogField.Month), System.Type.GetType("System.Int32"));
            FileTable.Columns.Add(FieldName(enComsLogField.Year), System.Type.GetType("System.Int32"));
            FileTable.AcceptChanges();
        }


    }
}
