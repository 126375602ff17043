/*
 * Moves DataTable and DataSet contents to and from disk as CSV text, Excel workbooks and
 * schema-carrying XML, and shows dialogs to pick files and folders. The two export methods share a
 * flow: a blank folder is filled in through browseDir, doubled backslashes are collapsed, the file
 * is created with headers or appended to, and the chosen folder goes back through the ref
 * argument. ExportCsv writes the header line through CreateCsvHeaders and then the rows through
 * AddCsvBody. The XML save methods call CheckDirectory before writing. Most failures show a
 * MessageBox and return false or an empty result instead of throwing.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExportData
{
    public static class Export
    {
        /// <summary>
        /// Any strPath other than "file" (case-insensitive) opens a folder picker, so a call with
        /// no arguments, as the export methods make, picks a folder. Cancelling or an exception
        /// returns an empty string, and the finally block disposes both dialogs on every path.
        /// </summary>
        public static string browseDir(string strPath = "folder", string strFilter = "")
        {
            string strReturn = string.Empty;
            OpenFileDialog DialogFile = new OpenFileDialog();
            FolderBrowserDialog DialogFolder = new FolderBrowserDialog();
            try
            {
                if (strPath.ToLower() == "file")
                {   // Picking file instead of folder
                    DialogFile.Filter = strFilter; //"Excel File|*.xlsx;*.xls"
                    DialogResult result = DialogFile.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        strReturn = DialogFile.FileName;
                    }
                }
                else
                {   // picking folder
                    DialogResult result = DialogFolder.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        strReturn = DialogFolder.SelectedPath;
                    }
                }

                return strReturn;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Open browser error:" + ex.Message);
                return strReturn;
            }
            finally
            {
                if (DialogFile != null)
                {
                    DialogFile.Dispose();
                }
                if (DialogFolder != null)
                {
                    DialogFolder.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true only for a non-empty string that DateTime.Parse accepts under the current
        /// culture. A null input throws on Length inside the try, so it also returns false.
        /// </summary>
        public static bool IsDate(string sdate)
        {
            bool blnIsDate = true;
            try
            {
                // The parsed value is discarded, because only whether Parse throws matters.
                if (sdate.Length > 0)
                {
                    DateTime dt = DateTime.Parse(sdate);
                }
                else
                {
                    blnIsDate = false;
                }
                return blnIsDate;
            }
            catch 
            {
                blnIsDate = false;
                return blnIsDate;
            }
        }

        /// <summary>
        /// Appends the table to &lt;strPath&gt;\&lt;strFilename&gt; as CSV, or creates that file
        /// with a header line first. On return strPath holds the folder used, which may have been
        /// picked in a dialog. The finally block disposes prmTable in every case, so the caller
        /// must not use that table afterwards.
        /// </summary>
        public static bool ExportCsv(System.Data.DataTable prmTable, string strFilename, ref string strPath, bool blAskOverwrite = false)
        {
            bool blReturn = false;
            bool blWriteHeaders = false;
            string strTemp = string.Empty;

            if (strFilename.Length > 0)
            {

                // A name with ".csv" anywhere in it is kept as is, so "report.csv.bak" gets no
                // extension added, while "report" becomes "report.csv".
                if (!strFilename.Contains(".csv"))
                {
                    strFilename = strFilename + ".csv";
                }

                if (strPath.Length == 0) // 20090821: Cant have zero folder name
                {
                    strPath = browseDir();                                 //ask for folder
                }

                if (strPath.Length > 0) // 20090821: Cant have zero folder name here
                {
                    // Collapses doubled separators, so "C:\\data" becomes "C:\data" before the
                    // file name is joined on.
                    strPath = strPath.Replace(@"\\", @"\");
                    strTemp = strPath + @"\" + strFilename;
                }

                // strTemp stays empty only when the folder dialog was cancelled, and that case
                // goes to the "Folder name not selected" message.
                if (strTemp.Length > 0)
                {
                    int intColCount = prmTable.Columns.Count;
                    try
                    {
                        // A new file always gets headers. When the file exists and blAskOverwrite
                        // is false, the rows are appended with no header line.
                        if (!File.Exists(strTemp))
                        {   // if file does not yet exist, say yes to include the headers
                            if (!Directory.Exists(strPath))
                            {
                                Directory.CreateDirectory(strPath);
                            }

                            blWriteHeaders = true;

                        }
                        else
                        {
                            if (blAskOverwrite)
                            {
                                DialogResult result = MessageBox.Show(Language.Translate("File aready exists. Do you want to append?"), Language.Translate("Warning"), MessageBoxButtons.YesNo);
                                // Answering No rewrites the file from scratch, because
                                // CreateCsvHeaders opens it with append set to false, so the old
                                // contents are lost. Answering Yes appends below them.
                                if (result == DialogResult.No) // headers not already in file so add them back in
                                {
                                    blWriteHeaders = true;
                                }
                            }
                        }

                        if (blWriteHeaders)
                        {   // Write the headers in.
                            if (!CreateCsvHeaders(prmTable, strTemp))                 // create the file, write headers in (at top)
                            {
                                return false;
                            }
                        }

                        if (!AddCsvBody(prmTable, strTemp))                          // add in the body
                        {
                            return false;
                        }

                        blReturn = true;                                        // file and headers created and body copied successfully

                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(Language.Translate("Error writing file") + " " + strTemp + " :: " + ex.Message);
                        blReturn = false;
                    }
                    finally
                    {
                        if (prmTable != null)
                        {
                            prmTable.Dispose();
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Language.Translate("Folder name not selected."));
                }
            }
            else
            {
                MessageBox.Show(Language.Translate("Filename cannot be zero length"));
            }
            return blReturn;
        }

        /// <summary>
        /// Truncates or creates the file and writes one comma-separated line holding each column's
        /// ToString text, which for a plain column is its name. Header names are not quoted, unlike
        /// body values.
        /// </summary>
        private static bool CreateCsvHeaders(System.Data.DataTable prmTable, string strLocPath)
        {
            bool blReturn = false;

            try
            {
                using (StreamWriter sw = new StreamWriter(strLocPath, false))
                {
                    int iColCount = prmTable.Columns.Count;
                    for (int i = 0; i < iColCount; i++)
                    {
                        sw.Write(prmTable.Columns[i]);

                        if (i < iColCount - 1)
                        {
                            sw.Write(",");
                        }
                    }
                    sw.Write(sw.NewLine);

                    sw.Close();
                    blReturn = true;
                }
                return blReturn;
            }

            catch (Exception ex)
            {
                MessageBox.Show("CreateCsvHeaders: " + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Appends one line per row in column order, so the line has intColCount minus one commas.
        /// A DBNull value writes nothing between its commas, so it reads back as an empty field.
        /// </summary>
        private static bool AddCsvBody(System.Data.DataTable prmTable, string strLocPath)
        {
            int intColCount = prmTable.Columns.Count;
            string strValue = string.Empty;
            try
            {
                using (StreamWriter sw = File.AppendText(strLocPath))
                {

                    foreach (DataRow dr in prmTable.Rows)
                    {
                        for (int i = 0; i < intColCount; i++)
                        {
                            if (!Convert.IsDBNull(dr[i]))
                            {
                                strValue = dr[i].ToString();

                                // Only the exact Environment.NewLine sequence becomes two spaces,
                                // which keeps each DataRow on a single CSV line. A lone line-feed
                                // or carriage-return character is left in place.
                                strValue = strValue.Replace(Environment.NewLine, "  "); // dont want any carraige returns and linefeeds

                                // Values holding a comma or a quote are wrapped in quotes with
                                // inner quotes doubled, so a"b,c is written as "a""b,c".
                                if (strValue.Contains(",") || strValue.Contains("\""))
                                {
                                    strValue = "\"" + strValue.Replace("\"", "\"\"") + "\"";
                                }

                                sw.Write(strValue);
                            }
                            if (i < intColCount - 1)
                            {
                                sw.Write(",");
                            }
                        }

                        sw.Write(sw.NewLine);

                    }

                    sw.Close();

                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("AddCsvBody: " + ex.Message);
                return false;
            }
            return true;

        }

        /// <summary>
        /// Writes the table to &lt;strPath&gt;\&lt;strFilename&gt;.xls through an Excel instance
        /// that is started for this call and quits when it ends. A new file gets column names in
        /// row 1. An existing file gets rows appended after its used range.
        /// </summary>
        public static bool ExportExcel(DataTable dt, string strFilename, ref string strPath, string strSheetName ="")
        {
            bool blReturn = false;
            Excel.Workbook workbook;
            Excel.Worksheet worksheet;
            Excel.Range range;
            string strTemp = string.Empty;

            if (strFilename.Length > 0)
            {

                if (strPath.Length == 0) // 20090821: Cant have zero folder name
                {
                    strPath = browseDir();                                 //ask for folder
                }

                if (strPath.Length > 0) // 20090821: Cant have zero folder name here
                {
                    strPath = strPath.Replace(@"\\", @"\");
                    strTemp = strPath + @"\" + strFilename + ".xls";
                }

                if (strTemp.Length > 0)
                {
                    Excel.Application app = new Excel.Application();
                    try
                    {
                        app.Visible = false;
                        app.DisplayAlerts = false;

                        // With a new file, row 1 holds the headers and the first data row lands on
                        // row 2. With three data rows the last one is row 4, so the autofit range
                        // is row 1 to row 4.
                        int rowCount = 1;
                        if (!File.Exists(strTemp))
                        {
                            if (!Directory.Exists(strPath))
                            {
                                Directory.CreateDirectory(strPath);
                            }
                            workbook = app.Workbooks.Add();
                            worksheet = workbook.ActiveSheet;
                            if (strSheetName.Length > 0)
                            {
                                worksheet.Name = strSheetName;
                            }
                            for (int i = 1; i < dt.Columns.Count + 1; i++)
                            {
                                worksheet.Cells[1, i] = dt.Columns[i - 1].ColumnName;
                            }
                        }
                        else
                        {
                            workbook = app.Workbooks.Open(strTemp, 0, false, 5, string.Empty, string.Empty, false, Excel.XlPlatform.xlWindows, string.Empty, true, false, 0, true, false, false);
                            worksheet = workbook.ActiveSheet;
                            range = worksheet.UsedRange;
                            // The used-range row count is taken as the last filled row. A sheet
                            // with 10 used rows receives its first appended row at row 11.
                            rowCount = range.Rows.Count;
                        }

                            foreach (DataRow r in dt.Rows)
                        {
                            rowCount += 1;
                            for (int i = 1; i < dt.Columns.Count + 1; i++)
                            {
                                // Every value is written through ToString, so numbers and dates
                                // reach Excel as text, and DBNull becomes an empty string.
                                worksheet.Cells[rowCount, i] = r[i - 1].ToString();
                            }

                        }
                        range = worksheet.Range[worksheet.Cells[1, 1], worksheet.Cells[rowCount, dt.Columns.Count]];
                        range.EntireColumn.AutoFit();
                        // Dropping the COM references here lets the collections in the finally
                        // block release them after Quit.
                        worksheet = null;
                        range = null;
                        
                        // DisplayAlerts was set to false above, so saving over an existing file
                        // does not stop at an Excel prompt.
                        workbook.SaveAs(strTemp, Excel.XlFileFormat.xlWorkbookNormal, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, Excel.XlSaveAsAccessMode.xlExclusive, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                        workbook.Close();

                        workbook = null;
                        blReturn = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(Language.Translate("Error writing file") + " " + strTemp + " " + ex.Message + " Exception type (" + ex.GetType().Name + " )");
                    }
                    finally
                    {
                        // Always releases excel at end of processing
                        app.Quit();
                        // The finalizer wait and collect run twice so that runtime callable
                        // wrappers freed in the first pass are released, which lets the Excel
                        // process end.
                        System.GC.WaitForPendingFinalizers();
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                        System.GC.Collect();
                    }

                    
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(Language.Translate("Folder name not selected."));
                }
            }
            else
            {
                MessageBox.Show(Language.Translate("Filename cannot be zero length"));
            }
            return blReturn;
        }

        /// <summary>
        /// Writes the table and its schema as XML to &lt;strPath&gt;\&lt;strFilename&gt;. The
        /// folder is checked or created only when the file does not exist yet, and an existing file
        /// is overwritten.
        /// </summary>
        public static bool SaveDataTable(DataTable dtLocal, string strPath, string strFilename)
        {
            try
            {
                string locFileName = strPath + "\\" + strFilename;
                if (strFilename.Length > 0)
                {
                    if (!File.Exists(locFileName))
                    {
                        if (!CheckDirectory(strPath))
                        {
                            return false;
                        }
                    }

                    // The third argument makes WriteXml include the related child tables as well
                    // as dtLocal.
                    dtLocal.WriteXml(locFileName, System.Data.XmlWriteMode.WriteSchema, true);

                    return true;
                }
                else
                {
                    MessageBox.Show(Language.Translate("Filename incorrect length") + "  "  + strFilename);
                    return false;
                }
            }
            catch (Exception ex)
            {
                
                MessageBox.Show(Language.Translate("Error saving") + " " + strFilename + "  "  + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Save a whole dataset to XML format file
        /// </summary>
        /// <param name="dsLocal">The dataset</param>
        /// <param name="strPath">The path to the flile</param>
        /// <param name="strFilename">The filename</param>
        /// <returns>Success flag</returns>
        public static bool SaveDataSet(DataSet dsLocal, string strPath, string strFilename)
        {
            try
            {
                string locFileName = strPath + "\\" + strFilename;
                if (strFilename.Length > 0)
                {
                    if (!File.Exists(locFileName))
                    {
                        if (!CheckDirectory(strPath))
                        {
                            return false;
                        }
                    }

                    dsLocal.WriteXml(locFileName, System.Data.XmlWriteMode.WriteSchema);

                    return true;
                }
                else
                {
                    MessageBox.Show(Language.Translate("Filename incorrect length") + "  " + strFilename);
                    return false;
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(Language.Translate("Error saving") + " " + strFilename + "  " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Uses the first CSV line as column names and adds every later line as a row, with empty
        /// fields stored as null. Any exception, such as an unreadable file or a line with more
        /// fields than there are columns, is swallowed, and the table is returned holding whatever
        /// rows were read before it.
        /// </summary>
        public static System.Data.DataTable ImportCSVFile(string csv_file_path)
        {

            System.Data.DataTable csvData= new System.Data.DataTable();

            try
            {
                using (Microsoft.VisualBasic.FileIO.TextFieldParser csvReader = new Microsoft.VisualBasic.FileIO.TextFieldParser(csv_file_path))
                {
                    csvReader.SetDelimiters(new string[] { "," });

                    // Quoted fields are unwrapped, so values written by AddCsvBody with commas or
                    // doubled quotes come back as their original text.
                    csvReader.HasFieldsEnclosedInQuotes = true;

                    //Read columns from CSV file
                    string[] colFields = csvReader.ReadFields();

                    foreach (string column in colFields)
                    {
                        System.Data.DataColumn datacolumn = new System.Data.DataColumn(column);

                        datacolumn.AllowDBNull = true;

                        csvData.Columns.Add(datacolumn);
                    }


                    while (!csvReader.EndOfData)
                    {
                        string[] fieldData = csvReader.ReadFields();
                        //Making empty value as null
                        for (int i = 0; i < fieldData.Length; i++)
                        {
                            if (fieldData[i] == "")
                            {
                                fieldData[i] = null;
                            }
                        }

                        csvData.Rows.Add(fieldData);
                    }

                }
            }
            catch (Exception)
            {
            }

            return csvData;
        }

        /// <summary>
        /// Returns false without touching dtLocal when the name is empty or the file is missing.
        /// The table is cleared only once the file is known to exist, so a missing file leaves the
        /// old rows in place.
        /// </summary>
        public static bool LoadDataTable(ref DataTable dtLocal, string strFilename)
        {
            try
            {
                // if file does not exist then dataset stays as it was
                if (strFilename.Length > 0 && File.Exists(strFilename))
                {
                    dtLocal.Clear(); // clear any previous datatable records
                    using (XmlReader xmlr = XmlReader.Create(strFilename))
                    {
                        dtLocal.ReadXml(xmlr);
                    }
                    
                    return true;
                }
                else
                {
                    return false;      
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Language.Translate("Error loading" ) + " " + strFilename  + "  " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Works like LoadDataTable, but it clears and reads a whole DataSet.
        /// </summary>
        public static bool LoadDataSet(ref DataSet dsLocal, string strFilename)
        {
            try
            {
                // if file does not exist then dataset stays as it was
                if (strFilename.Length > 0 && File.Exists(strFilename))
                {
                    dsLocal.Clear(); // clear any previous datatable records
                    using (XmlReader xmlr = XmlReader.Create(strFilename))
                    {
                        dsLocal.ReadXml(xmlr);
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Language.Translate("Error loading") + " " + strFilename + "  " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Clears dtDest before importing, so it ends holding only the source's rows. If an import
        /// throws part way through, the method returns false and the rows already copied stay.
        /// </summary>
        public static bool CopyTable(DataTable dtSource, ref DataTable dtDest)
        {
            try
            {
                dtDest.Clear();  // delete existing rows
                foreach (DataRow row in dtSource.Rows)
                {
                    // ImportRow keeps each row's values and row state and fills the destination's
                    // columns that match by name.
                    dtDest.ImportRow(row);
                }

                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when the folder already exists or was just created, and false when creating
        /// it throws, for example on an invalid path.
        /// </summary>
        public static bool CheckDirectory(string strPath)
        {
            try
            {
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }
        
    }
}
