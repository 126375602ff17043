/*
 * Moves DataTable and DataSet contents between memory and files, and reads them back. It writes
 * CSV, XML with schema, .xls through Excel automation and .xlsx through OpenXml, and it reads CSV,
 * XML and Excel sheets into tables. EXPORT is the main write path. It picks a writer delegate by
 * file type and fixes the extension. It asks for a folder through browseDir when none is given,
 * then checks the target with CheckFullPath. From the write option and that path status it derives
 * a new-file-or-append flag that it passes to the writer. Most failures come back as status codes
 * or null, and the reason is left in a shared error text that the Errors property hands out once
 * and then clears.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Windows;
using System.Data.OleDb;
using System.Data.Common;
using Excel = Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.FileIO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System.Globalization;
using Xlsx = DocumentFormat.OpenXml.Spreadsheet;
using Language = DraroRio.Language;

namespace CustomIO
{

    /// <summary>
    /// Holds an optional owner window for dialogs, the CSV separator, the pending error text and a
    /// lock. One instance can be reused across calls.
    /// </summary>
    public class CustIO
    {
        /// <summary>
        /// Kinds of sheet column that GetColumnType finds from a column's first data cell.
        /// GetColumnData uses the kind to convert every later cell of that column.
        /// </summary>
        private enum ColTypes
        {
            tDate=0,
            tTime,
            tFloat,
            tInt,
            tString,
            tNull,
        };
        /// <summary>
        /// Parent window for the browse dialogs. When it is null, browseDir returns NO_OWNER
        /// without showing anything.
        /// </summary>
        private Form Owner;
        private string strFileErr;
        /// <summary>
        /// Backing text for Errors. The writers inside EXPORT set it through Errors, and EXPORT
        /// copies it into its result without clearing it.
        /// </summary>
        private string _Errors = string.Empty;
        /// <summary>
        /// Lock held for the whole of EXPORT. It is per instance, so it orders only calls made on
        /// the same object.
        /// </summary>
        private object ExportLock=new object();
        /// <summary>
        /// Field separator of the CSV files written and read.
        /// </summary>
        private string CSVSeparator = ",";

        /// <summary>
        /// Keeps the default comma separator.
        /// </summary>
        public CustIO(Form Owner)
        {
            this.Owner = Owner;
        }
        /// <summary>
        /// The separator is used both by the CSV writers and by ImportCSVFile, so a file is read
        /// back with the separator it was written with.
        /// </summary>
        public CustIO(Form Owner, string CSVSeparator)
        {
            this.Owner = Owner;
            this.CSVSeparator = CSVSeparator;
        }
        /// <summary>
        /// Without an owner, browseDir returns NO_OWNER, so EXPORT then needs a non-empty path from
        /// the caller.
        /// </summary>
        public CustIO()
        {
            this.Owner = null;
        }

        /// <summary>
        /// Transform applied by WriteBinaryString before writing. It gets the text and a byte
        /// argument and returns the text to store.
        /// </summary>
        public delegate string EncryptDelegate(string strWord, byte bytBits);

        /// <summary>
        /// Writes the string through BinaryWriter, which stores it UTF-8 encoded behind a length
        /// prefix, so it is read back with BinaryReader.ReadString rather than as plain text. The
        /// cleaned path is handed back through strPath. If the cleaned path is empty, nothing is
        /// written and the result is false.
        /// </summary>
        public bool WriteBinaryString(ref string strPath, string strData, bool blReadOnly = false, EncryptDelegate Enc = null)
        {

            strPath = PathName.Clean(strPath, "");
            if (strPath.Length > 0)
            {
                if (File.Exists(strPath))
                {
                    // A read-only file could not be deleted, so its attributes are reset first.
                    File.SetAttributes(strPath, FileAttributes.Normal);
                    File.Delete(strPath);
                }

                using (var sW = new BinaryWriter(File.Open(strPath, FileMode.Create)))
                {
                    // The transform runs on the text before it is written. Without Enc the text is
                    // stored as given.
                    if (Enc != null)
                        strData = Enc(strData, 3);
                    sW.Write(strData);
                    if (blReadOnly)
                    {
                        // The read-only flag is added to the file's existing attributes rather
                        // than replacing them.
                        File.SetAttributes(strPath, new FileInfo(strPath).Attributes | FileAttributes.ReadOnly);
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same path handling as WriteBinaryString, but the text goes through StreamWriter, whose
        /// default encoding is UTF-8. There is no length prefix and no transform.
        /// </summary>
        public bool WriteAscIIString(ref string strPath, string strData, bool blReadOnly = false)
        {
            strPath = PathName.Clean(strPath, "");
            if (strPath.Length > 0)
            {
                if (File.Exists(strPath))
                {
                    File.SetAttributes(strPath, FileAttributes.Normal);
                    File.Delete(strPath);
                }
                using (var sW = new StreamWriter(strPath, false))
                {
                    sW.Write(strData);
                    if (blReadOnly)
                    {
                        File.SetAttributes(strPath, new FileInfo(strPath).Attributes | FileAttributes.ReadOnly);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reading returns the collected text and empties it, so each message is handed out once
        /// and a second read gives an empty string. Code that writes Errors = Errors + ...
        /// therefore reads, clears and sets again, which keeps the earlier text in front.
        /// </summary>
        public string Errors
        {
            get
            {
                var tmpRst = _Errors;
                _Errors = string.Empty;
                return (tmpRst);
            }
            private set
            {
                _Errors = value;
            }
        }

        /// <summary>
        /// A strPath of "file", in any letter case, shows an open-file dialog using strFilter; any
        /// other value shows a folder dialog. On cancel strFinalPath keeps what it held, so a
        /// non-empty incoming value still yields OK and an empty one yields NO_PATH_NAME.
        /// </summary>
        public CustIO_STATUS browseDir(ref string strFinalPath, string strPath = "folder",string strFilter="")
        {
            if (Owner != null)
            {
                try
                {
                    if ((strPath.ToLower() == "file"))
                    {
                        using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
                        {
                            openFileDialog1.Filter = strFilter;
                            var result = openFileDialog1.ShowDialog(Owner);
                            if (result == DialogResult.OK) // Test result.
                                strFinalPath = openFileDialog1.FileName;
                        }
                    }
                    else
                    {
                        using (var folderBrowser = new FolderBrowserDialog())
                        {
                            var result = folderBrowser.ShowDialog(Owner);
                            if (result == DialogResult.OK) // Test result.
                                strFinalPath = folderBrowser.SelectedPath;
                        }
                    }

                    // A null strFinalPath throws here and ends as BROWSER_ERROR, with the message
                    // in Errors.
                    if (strFinalPath.Length > 0)
                    {
                        return (CustIO_STATUS.OK);
                    }
                    else
                        return (CustIO_STATUS.NO_PATH_NAME);
                }
                catch (Exception X)
                {
                    Errors = "Open browser error:"+X.Message;
                    return (CustIO_STATUS.BROWSER_ERROR);
                }
            }
            else
                return (CustIO_STATUS.NO_OWNER);
        }

        /// <summary>
        /// Empty text gives false without parsing, and null gives false through the catch.
        /// DateTime.TryParse uses the current culture, so the same text can pass on one machine and
        /// fail on another.
        /// </summary>
        public bool IsDate(string sdate)
        {

            try
            {
                if (sdate.Length > 0)
                {
                    DateTime dt;
                    return DateTime.TryParse(sdate, out dt);
                }
                else
                    return (false);
            }
            catch
            {
                return (false);
            }
        }

        /// <summary>
        /// Data is cast to DataTable before the lock is taken, so any other object throws to the
        /// caller. strPath is ref because an empty one is filled from the folder dialog and handed
        /// back. The result carries the status, the full path, and the error text; the path is
        /// empty when it was never built or when an exception was caught.
        /// </summary>
        public CustIO_Result EXPORT(
        LogFileType FileType,
        object Data,
        string strFilename,
        ref string strPath,
        FileWiteOption WriteOption = FileWiteOption.Append,
        bool ReadOnly = false,
        string strSheetName = ""

)
        {
            CustIO_Result crRslt = new CustIO_Result();
            DataTable dt = (DataTable)Data;
            lock (ExportLock)
            {
                string strExt = string.Empty;
                FileExportDelegate ExpFxn = null;
                // Each file type fixes both the extension and the writer, and any type not listed
                // falls to CSV.
                switch (FileType)
                {
                    case LogFileType.Excel:
                        strExt = ".xls";
                        ExpFxn = ExportExcel1;
                        break;
                    case LogFileType.XML:
                        strExt = ".xml";
                        ExpFxn = ExportXML1;
                        break;
                    case LogFileType.XLSX:
                        strExt = ".xlsx";
                        ExpFxn = ExportXlsx1;
                        break;
                    default:
                        strExt = ".csv";
                        ExpFxn = ExportCsv1;
                        break;
                }

                bool overWriteFlag = false;

                string strFullPath = string.Empty;

                if (strFilename.Length > 0)
                {
                    // The name is lowercased before the test, so "Report.CSV" gets nothing added
                    // while "report" becomes "report.csv". The test is Contains, so the extension
                    // found anywhere in the name counts.
                    if (!strFilename.ToLower().Contains(strExt))
                    {
                        strFilename = strFilename + strExt;
                    }

                    if (strPath.Length == 0)
                    {
                        // The status from browseDir is not checked. A cancel, or a missing owner,
                        // leaves strPath empty, and the call ends with the "Folder name not
                        // selected." error.
                        browseDir(ref strPath);
                    }

                    if (strPath.Length > 0)
                    {
                        strFullPath = PathName.Clean(strPath, strFilename);
                    }

                    if (strFullPath.Length > 0)
                    {
                        try
                        {
                            // CheckFullPath creates a missing folder and reports whether the file
                            // exists. A folder it cannot create gives PathCreateError, which falls
                            // to the default branch.
                            CustPathStatus PathStat = CheckFullPath(strFullPath, strPath);
                            switch (PathStat)
                            {
                                case CustPathStatus.FileExists:

                                    // The file is made writable before any writer opens it, so a
                                    // file left read-only by an earlier export can still be
                                    // appended to or replaced.
                                    MakeWriteable(strFullPath);
                                    // overWriteFlag reaches the writer as NewFile. True means
                                    // start a fresh file with headers; false means add rows to the
                                    // existing file.
                                    switch (WriteOption)
                                    {
                                        case FileWiteOption.OverWrite:
                                        case FileWiteOption.SilentOverWrite:
                                            {
                                                overWriteFlag = true;
                                                break;
                                            }


                                        case FileWiteOption.Append:
                                            overWriteFlag = false;
                                            break;


                                        case FileWiteOption.Prompt:
                                            // Yes keeps appending and No switches to overwrite.
                                            // The message box is shown without an owner window.
                                            var myres = MessageBox.Show(Language.Translate("File already exists. Do you want to append?"), Language.Translate("Warning"), MessageBoxButtons.YesNo);
                                            if (myres == DialogResult.No)
                                            {
                                                overWriteFlag = true;
                                            }
                                            break;
                                    }

                                    break;
                                case CustPathStatus.PathExists:
                                // A file that does not exist yet is always started fresh, whatever
                                // WriteOption says.
                                case CustPathStatus.PathCreated:
                                    overWriteFlag = true;
                                    break;
                                default:
                                    Errors = Language.Translate("Error writing file") + "[" + strFullPath + "]";
                                    return (new CustIO_Result(CustIO_STATUS.ERROR, strFullPath, _Errors));
                            }
                            // The writer also gets the path status; ExportExcel1 uses it to choose
                            // between opening and creating a workbook.
                            var rslt = ExpFxn(dt, strFullPath, overWriteFlag, PathStat, strSheetName);
                            // Read-only is applied only after a successful write, so a failed
                            // export leaves the file writable.
                            if (ReadOnly)
                            {
                                if (rslt == CustIO_STATUS.OK)
                                {
                                    MakeWReadOnly(strFullPath);
                                }

                            }
                            // _Errors is read directly, so the text stays in place for a later
                            // read of Errors as well.
                            return (new CustIO_Result(rslt, strFullPath, _Errors));
                        }
                        catch (Exception X)
                        {
                            // After this message is set, control falls through to the ERROR result
                            // below, whose path is empty.
                            Errors = Language.Translate("Error writing file") + "[" + strFileErr + "] " + strFullPath + " :: " + X.Message;
                        }
                    }
                    else
                    {
                        Errors = Language.Translate("Folder name not selected.");
                    }
                }
                else
                {
                    Errors = Language.Translate("Filename cannot be zero length");
                }

                return (new CustIO_Result(CustIO_STATUS.ERROR, string.Empty, _Errors));
            }
        }
        /// <summary>
        /// Common shape of the four writers, so EXPORT can pick one by file type. NewFile is
        /// EXPORT's overwrite flag.
        /// </summary>
        private delegate CustIO_STATUS FileExportDelegate(DataTable dt, string strFullPath, bool NewFile, CustPathStatus CPS,string strSheetName = "");

        /// <summary>
        /// For a new file, the header line first replaces the file; the rows are then always
        /// appended, so header and body are two separate writes. A failed header write skips the
        /// body and gives ERROR.
        /// </summary>
        private CustIO_STATUS ExportCsv1(DataTable dt, string strFullPath, bool NewFile, CustPathStatus CPS, string strSheetName = "")
        {
            try
            {
                bool rslt = true;
                if (NewFile)
                {
                    rslt = CreateCsvHeaders(dt, strFullPath);
                }
                if (rslt)
                {
                    if (AddCsvBody(dt, strFullPath))
                    {

                        return (CustIO_STATUS.OK);
                    }
                }
                return (CustIO_STATUS.ERROR);
            }
            catch (Exception x)
            {
                Errors = Language.Translate("Error writing file") + "[" + strFileErr + "] " + strFullPath + " :: " + x.Message;
                return (CustIO_STATUS.ERROR);
            }
        }
        /// <summary>
        /// Drives an Excel instance through COM, so Excel must be installed. A new workbook gets
        /// the sheet name and a header row. An existing workbook is opened and its active sheet is
        /// either appended to or, when NewFile is set, cleared below the header.
        /// </summary>
        private CustIO_STATUS ExportExcel1(DataTable dt, string strFullPath, bool NewFile, CustPathStatus CPS,string strSheetName="")
        {
            Microsoft.Office.Interop.Excel.Workbook excelWorkbook=null;
            Microsoft.Office.Interop.Excel.Worksheet excelSheet = null;
            Microsoft.Office.Interop.Excel.Range excelRange;

            Microsoft.Office.Interop.Excel.Application excelApp = new Excel.Application();

            try
            {
                excelApp.Visible = false;
                excelApp.DisplayAlerts = false;
                int CurCell = 1;
                if (CPS == CustPathStatus.FileExists)
                {
                    excelWorkbook = excelApp.Workbooks.Open(strFullPath, 0, false, 5, string.Empty, string.Empty, false, Excel.XlPlatform.xlWindows, String.Empty, true, false, 0, true, false, false);
                    excelSheet = (Excel.Worksheet)excelWorkbook.ActiveSheet;

                    excelRange = excelSheet.UsedRange;
                    // CurCell takes the used range's row count, and data rows start on the row
                    // after it. Example: a header plus four rows gives 5, so two new rows land in
                    // rows 6 and 7.
                    CurCell = excelRange.Rows.Count;
                    if (NewFile && (CurCell > 1))
                    {

                        // Rows 2 to CurCell are cleared across as many columns as the table has,
                        // keeping row 1 as the header, and writing restarts at row 2.
                        excelRange = excelSheet.Range[excelSheet.Cells[2, 1], excelSheet.Cells[CurCell, dt.Columns.Count]];
                        excelRange.ClearContents();
                        CurCell = 1;
                    }

                }
                else
                {
                    excelWorkbook = excelApp.Workbooks.Add(Type.Missing);
                    excelSheet = (Excel.Worksheet)excelWorkbook.ActiveSheet;
                    if (strSheetName.Length > 0)
                        excelSheet.Name = strSheetName;
                    for (int i = 1; i < dt.Columns.Count + 1; i++)
                    {
                        // Excel cells are 1-based while DataTable columns are 0-based, hence the i
                        // - 1.
                        excelSheet.Cells[1, i] = dt.Columns[i - 1].ColumnName;
                    }
                }

                foreach (DataRow Rw in dt.Rows)
                {
                    CurCell++;
                    for (int j = 1; j < dt.Columns.Count + 1; j++)
                    {
                        // Each value is passed as its ToString text, which is formatted with the
                        // current culture.
                        excelSheet.Cells[CurCell, j] = Rw[j - 1].ToString();
                    }
                }
                // The autofit range runs from A1 to the last written row, across the table's
                // columns.
                excelRange = excelSheet.Range[excelSheet.Cells[1, 1], excelSheet.Cells[CurCell, dt.Columns.Count]];
                excelRange.EntireColumn.AutoFit();

                // References are dropped before saving so the COM wrappers can be freed by the
                // collections in finally.
                excelSheet = null;
                excelRange = null;

                // SaveAs writes the xlWorkbookNormal format to the same path. Alerts were turned
                // off above, so replacing an existing file raises no prompt.
                excelWorkbook.SaveAs(strFullPath, Microsoft.Office.Interop.Excel.XlFileFormat.xlWorkbookNormal, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlExclusive, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                excelWorkbook.Close(Type.Missing, Type.Missing, Type.Missing);
                excelWorkbook = null;
                return (CustIO_STATUS.OK);
            }
            catch (Exception X)
            {
                Errors = Language.Translate("Error writing file")+" "+strFullPath+" "+X.Message+" Exception type ("+X.GetType().Name+" )";
                return (CustIO_STATUS.FILE_WRITE_ERROR);
            }
            finally
            {
                // Quit runs on success and on failure. The repeated finalizer waits and
                // collections then release the COM wrappers this method still held, so the Excel
                // process can end.
                excelApp.Quit();

                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Writes an .xlsx workbook through OpenXml, so Excel need not be installed. NewFile=true
        /// recreates the file with a header row; false adds the rows below the last row of the
        /// first sheet. Numbers are stored as numbers, empty fields are left out, the rest is text.
        /// </summary>
        private CustIO_STATUS ExportXlsx1(DataTable dt, string strFullPath, bool NewFile, CustPathStatus CPS, string strSheetName = "")
        {
            try
            {
                // NewFile chooses between creating a fresh package, which replaces any file, and
                // opening the existing one for editing. Disposing the document at the end of the
                // using block saves the changes.
                using (SpreadsheetDocument doc = NewFile ? SpreadsheetDocument.Create(strFullPath, SpreadsheetDocumentType.Workbook) : SpreadsheetDocument.Open(strFullPath, true))
                {
                    Xlsx.SheetData sheetData;
                    if (NewFile)
                    {
                        WorkbookPart bookPart = doc.AddWorkbookPart();
                        bookPart.Workbook = new Xlsx.Workbook();
                        WorksheetPart sheetPart = bookPart.AddNewPart<WorksheetPart>();
                        sheetData = new Xlsx.SheetData();
                        sheetPart.Worksheet = new Xlsx.Worksheet(sheetData);
                        // The workbook lists one sheet with id 1, linked to the worksheet part by
                        // its relationship id. An empty sheet name becomes "Sheet1".
                        bookPart.Workbook.AppendChild(new Xlsx.Sheets(new Xlsx.Sheet { Id = bookPart.GetIdOfPart(sheetPart), SheetId = 1, Name = strSheetName.Length > 0 ? strSheetName : "Sheet1" }));
                        var Headers = new object[dt.Columns.Count];
                        for (int i = 0; i < Headers.Length; i++)
                        {
                            Headers[i] = dt.Columns[i].ColumnName;
                        }
                        sheetData.AppendChild(XlsxRow(1, Headers));
                    }
                    else
                    {
                        WorkbookPart bookPart = doc.WorkbookPart;
                        // Appending always targets the first sheet listed in the workbook.
                        var sheet = bookPart.Workbook.Sheets.GetFirstChild<Xlsx.Sheet>();
                        sheetData = ((WorksheetPart)bookPart.GetPartById(sheet.Id)).Worksheet.GetFirstChild<Xlsx.SheetData>();
                    }
                    // Numbering continues from the last row element's index. In a new file that is
                    // header row 1, so data starts at row 2. An existing sheet ending at row 40
                    // gets rows 41, 42 and so on, and an empty sheet starts at 1.
                    var LastRow = sheetData.LastChild as Xlsx.Row;
                    uint RowIndex = LastRow == null ? 0 : LastRow.RowIndex.Value;
                    foreach (DataRow Rw in dt.Rows)
                    {
                        sheetData.AppendChild(XlsxRow(++RowIndex, Rw.ItemArray));
                    }
                }
                return (CustIO_STATUS.OK);
            }
            catch (Exception X)
            {
                Errors = Language.Translate("Error writing file") + " " + strFullPath + " " + X.Message + " Exception type (" + X.GetType().Name + " )";
                return (CustIO_STATUS.FILE_WRITE_ERROR);
            }
        }
        /// <summary>
        /// One sheet row with A1-style cell references. NaN and infinities, which a sheet cannot
        /// hold as numbers, are written as text.
        /// </summary>
        private static Xlsx.Row XlsxRow(uint RowIndex, object[] Values)
        {
            var Row = new Xlsx.Row { RowIndex = RowIndex };
            for (int i = 0; i < Values.Length; i++)
            {
                // Null and DBNull values produce no cell. Later cells still take their reference
                // from their own index, so gaps stay in place.
                if (Convert.IsDBNull(Values[i]) || Values[i] == null)
                {
                    continue;
                }
                string strCol = string.Empty;
                // Turns the 0-based index into letters in base 26 with no zero digit. Example:
                // index 27 gives n = 28; (28 - 1) % 26 = 1 gives "B"; n = 27 / 26 = 1 gives "A";
                // the result is "AB". Index 25 gives "Z".
                for (int n = i + 1; n > 0; n = (n - 1) / 26)
                {
                    strCol = (char)('A' + (n - 1) % 26) + strCol;
                }
                var Cell = new Xlsx.Cell { CellReference = strCol + RowIndex };
                // TypeCodes SByte through Decimal are the .NET numeric types. Booleans, chars,
                // dates and strings all take the text branch, using their ToString form.
                TypeCode tc = Convert.GetTypeCode(Values[i]);
                if (tc >= TypeCode.SByte && tc <= TypeCode.Decimal && !double.IsNaN(Convert.ToDouble(Values[i])) && !double.IsInfinity(Convert.ToDouble(Values[i])))
                {
                    // The invariant culture keeps a period as the decimal point whatever the
                    // machine's culture, so 1.5 is stored as "1.5" even where the local form is
                    // "1,5".
                    Cell.CellValue = new Xlsx.CellValue(Convert.ToString(Values[i], CultureInfo.InvariantCulture));
                }
                else
                {
                    // An inline string keeps the text in the cell itself, so no shared string
                    // table is needed.
                    Cell.DataType = Xlsx.CellValues.InlineString;
                    Cell.InlineString = new Xlsx.InlineString(new Xlsx.Text(Values[i].ToString()));
                }
                Row.AppendChild(Cell);
            }
            return (Row);
        }

        /// <summary>
        /// With NewFile false, it reads the existing file and merges its rows into the caller's
        /// table before writing. dtCurrent itself is therefore changed, both by the merge and by
        /// the default table name.
        /// </summary>
        public CustIO_STATUS ExportXML1(DataTable dtCurrent, string strFullPath, bool NewFile, CustPathStatus CPS, string strSheetName = "")
        {
            try
            {
                // WriteXml refuses a table without a name, so an unnamed table is given "LogTable"
                // and keeps that name afterwards.
                if (dtCurrent.TableName.Length == 0)
                {
                    dtCurrent.TableName = "LogTable";
                }
                DataTable dtLog = new DataTable();

                if (!NewFile)
                {
                    // A missing file gives false, and the table is written as it is. On a read
                    // error, LoadDataTable shows a message box and also returns false. Merge
                    // without a primary key adds the loaded rows; with a key, rows with matching
                    // keys are combined.
                    if (LoadDataTable(ref dtLog, strFullPath))
                    {
                        dtCurrent.Merge(dtLog);
                    }
                }
                // The schema goes into the file so column types survive a reload; true also writes
                // related child tables.
                dtCurrent.WriteXml(strFullPath, XmlWriteMode.WriteSchema, true);
                return (CustIO_STATUS.OK);
            }
            catch (Exception X)
            {
                Errors = Language.Translate("Error saving") + " " + strFullPath + "  " + X.Message;
                return (CustIO_STATUS.ERROR);
            }
        }

        /// <summary>
        /// Returns PathExists both when the folder was already there and when it had to be created.
        /// Only a failure to create it gives PathCreateError.
        /// </summary>
        private CustPathStatus CheckFullPath(string FullPath, string DirectoryPath)
        {
            try
            {
                if (!File.Exists(FullPath))
                {
                    if (!Directory.Exists(DirectoryPath))
                    {
                        Directory.CreateDirectory(DirectoryPath);
                    }
                    return (CustPathStatus.PathExists);
                }
                else
                {
                    return (CustPathStatus.FileExists);
                }
            }
            catch
            {
                return (CustPathStatus.PathCreateError);
            }
        }
        /// <summary>
        /// Setting Normal clears every other attribute as well, such as hidden, not only read-only.
        /// </summary>
        private void MakeWriteable(string strPath)
        {
            if (File.Exists(strPath))
            {
                File.SetAttributes(strPath, FileAttributes.Normal);
            }
        }
        /// <summary>
        /// Adds read-only to the current attributes; a missing file is skipped.
        /// </summary>
        private void MakeWReadOnly(string strPath)
        {
            if (File.Exists(strPath))
            {
                File.SetAttributes(strPath, new FileInfo(strPath).Attributes | FileAttributes.ReadOnly);
            }
        }
        /// <summary>
        /// Column names are written without quoting, so a name containing the separator shifts the header
        /// columns. This replaces any existing file.
        /// </summary>
        private bool CreateCsvHeaders(DataTable prmTable, string strLocPath)
        {
            StringBuilder strBld = new StringBuilder();
            try
            {
                int ColCount = prmTable.Columns.Count;
                for (int i = 0; i < ColCount; i++)
                {
                    strBld.Append(prmTable.Columns[i]);
                    // The separator goes only between names, never after the last one, matching
                    // the row layout of AddCsvBody.
                    if (i < ColCount - 1)
                    {
                        strBld.Append(CSVSeparator);
                    }
                }
                // The newline ends the header so the body appended later starts on its own line.
                strBld.AppendLine();

                using (var sW = new StreamWriter(strLocPath, false))
                {
                    sW.Write(strBld.ToString());
                }
                return (true);
            }
            catch (Exception X)
            {
                // Reading Errors clears it, so this puts the new text after whatever was pending.
                Errors = Errors + "CreateCsvHeaders: " + X.Message + Environment.NewLine + " " + strLocPath + ":" + strBld.ToString();
                return (false);
            }
        }
        /// <summary>
        /// Builds all rows in memory and appends them in one write. A field with no value becomes
        /// an empty field between separators.
        /// </summary>
        private bool AddCsvBody(DataTable prmTable, string strLocPath)
        {
            StringBuilder strBld = new StringBuilder();
            int ColCount = prmTable.Columns.Count;
            try
            {


                foreach (DataRow prmRow in prmTable.Rows)
                {
                    for (int j = 0; j < ColCount; j++)
                    {
                        // DBNull writes nothing, leaving two separators side by side, and
                        // ImportCSVFile turns such empty fields back into null.
                        if (!Convert.IsDBNull(prmRow[j]))
                        {
                            var strOut = prmRow[j].ToString();
                            // Only the platform newline is replaced, so a line break stays one
                            // line in the file. A value holding the separator or a quote is quoted.
                            strOut = strOut.Replace(Environment.NewLine, "  ");
                            if (strOut.Contains(CSVSeparator) || strOut.Contains("\""))
                            {
                                // Inner quotes are doubled and the whole value is wrapped in
                                // quotes. Example with a comma separator: 1,5 becomes "1,5", and
                                // He said "hi" becomes "He said ""hi""".
                                strOut = "\"" + strOut.Replace("\"", "\"\"") + "\"";
                            }
                            strBld.Append(strOut);
                        }

                        if (j < ColCount - 1)
                        {
                            strBld.Append(CSVSeparator);
                        }
                    }
                    strBld.AppendLine();
                }
                // AppendText creates the file when it is missing. All rows go in one write, so an
                // exception while building them leaves the file as it was.
                using (var sW = File.AppendText(strLocPath))
                {
                    sW.Write(strBld.ToString());
                }
                return (true);
            }
            catch (Exception X)
            {
                Errors = Errors + "AddCsvBody: " + X.Message + Environment.NewLine + " " + strLocPath + ":" + strBld.ToString();
                return (false);
            }
        }

        /// <summary>
        /// Writes the table as XML with its schema, replacing any existing file. A missing folder
        /// is created first; if that fails, the status is FILE_NOT_EXIST, with the reason left in
        /// Errors by CheckDirectory.
        /// </summary>
        public CustIO_STATUS SaveDataTable(DataTable dtLocal, string strPath, string strFilename)
        {
            try
            {
                string strFullPath = PathName.Clean(strPath, strFilename);
                // The name is checked after the path is cleaned, and an empty name returns
                // NO_FILE_NAME without writing.
                if (strFilename.Length > 0)
                {
                    if (!File.Exists(strFullPath))
                    {
                        if (CheckDirectory(strPath) != CustIO_STATUS.OK)
                            return (CustIO_STATUS.FILE_NOT_EXIST);
                    }
                    dtLocal.WriteXml(strFullPath, XmlWriteMode.WriteSchema, true);
                    return (CustIO_STATUS.OK);
                }
                else
                {
                    Errors = Language.Translate("Filename incorrect length") + "  " + strFilename;
                    return (CustIO_STATUS.NO_FILE_NAME);
                }
            }
            catch (Exception X)
            {
                Errors = Language.Translate("Error saving") + " " + strFilename + "  " + X.Message;
                return (CustIO_STATUS.ERROR);
            }
        }
        /// <summary>
        /// Same steps as SaveDataTable, for a whole set; DataSet.WriteXml writes every table and
        /// relation it holds.
        /// </summary>
        public CustIO_STATUS SaveDataSet(DataSet dsLocal, string strPath, string strFilename)
        {
            try
            {
                string strFullPath = PathName.Clean(strPath, strFilename);
                if (strFilename.Length > 0)
                {
                    if (!File.Exists(strFullPath))
                    {
                        if (CheckDirectory(strPath) != CustIO_STATUS.OK)
                            return (CustIO_STATUS.FILE_NOT_EXIST);
                    }
                    dsLocal.WriteXml(strFullPath, XmlWriteMode.WriteSchema);
                    return (CustIO_STATUS.OK);
                }
                else
                {
                    Errors = Language.Translate("Filename incorrect length") + "  " + strFilename;
                    return (CustIO_STATUS.NO_FILE_NAME);
                }
            }
            catch (Exception X)
            {
                Errors = Language.Translate("Error saving") + " " + strFilename + "  " + X.Message;
                return (CustIO_STATUS.ERROR);
            }
        }

        /// <summary>
        /// The first record becomes the column names, and every column is untyped text that allows
        /// null. A row with fewer fields leaves its trailing columns empty. A missing file, an
        /// empty file or a row with more fields than columns gives null, and Errors is not set.
        /// </summary>
        public DataTable ImportCSVFile(string csv_file_path)
        {
            try
            {
                if (!File.Exists(csv_file_path))
                {
                    return (null);
                }
                DataTable csvData = new DataTable();
                using (TextFieldParser csvReader = new TextFieldParser(csv_file_path))
                {
                    csvReader.SetDelimiters(new string[] { CSVSeparator });
                    // Quoted fields may contain the separator; the quotes are removed.
                    csvReader.HasFieldsEnclosedInQuotes = true;
                    string[] colFields = csvReader.ReadFields();
                    foreach (string column in colFields)
                    {
                        DataColumn datacolumn = new DataColumn(column);
                        datacolumn.AllowDBNull = true;
                        csvData.Columns.Add(datacolumn);
                    }
                    while (!csvReader.EndOfData)
                    {
                        string[] fieldData = csvReader.ReadFields();
                        //Making empty value as null
                        for (int i = 0; i < fieldData.Length; i++)
                        {
                            // An empty field becomes null, so it is stored as DBNull, matching the
                            // empty field that AddCsvBody writes for DBNull.
                            if (fieldData[i] == "")
                            {
                                fieldData[i] = null;
                            }
                        }
                        csvData.Rows.Add(fieldData);
                    }
                }
                return (csvData);
            }
            catch (Exception)
            {
                return (null);
            }
        }

        /// <summary>
        /// Picks an OLEDB provider by extension, ACE for .xlsx and Jet for .xls, and any other
        /// extension gives an empty string. The extension is taken from the last dot, so a path
        /// with no dot makes Substring throw.
        /// </summary>
        private string GetExcelConnectionString(string strPath, string HDR)
        {
            var props = new Dictionary<string, string>();
                string fileExtension = strPath.Substring(strPath.LastIndexOf('.')).ToLower();
                switch (fileExtension)
                {
                    case ".xlsx":
                        props["Provider"] = "Microsoft.ACE.OLEDB.12.0;";
                        props["Data Source"] = strPath;
                        props["Extended Properties"] = "\"Excel 12.0;HDR=" + HDR + ";IMEX=0\""; // HDR property - Use first row data like column name or not. If No then use column name like F1, F2..
                        break;
                    case ".xls":
                        props["Provider"] = "Microsoft.Jet.OLEDB.4.0;";
                        props["Data Source"] = strPath;
                        props["Extended Properties"] = "\"Excel 8.0;HDR=" + HDR + ";IMEX=0\"";  // HDR property - Use first row data like column name or not. If No then use column name like F1, F2..
                        break;
                    default:
                        return string.Empty;
                }

                // Each pair becomes key=value followed by a semicolon. The quotes around the
                // Extended Properties value keep its inner semicolons from splitting the string.
                var sb = new StringBuilder();

                foreach (KeyValuePair<string, string> prop in props)
                {
                    sb.Append(prop.Key);
                    sb.Append('=');
                    sb.Append(prop.Value);
                    sb.Append(';');
                }
                return sb.ToString();

        }
        /// <summary>
        /// Reads a file written with its schema, such as one from SaveDataTable or ExportXML1, and
        /// returns its first table. An empty name, a missing file or a file with no tables gives
        /// null; a read error gives null with the reason in Errors.
        /// </summary>
        public DataTable ImportXML(string strFilename)
        {
            try
            {
                if (strFilename.Length > 0)
                {
                    if (File.Exists(strFilename))
                    {
                        using (XmlReader XmlRead = XmlReader.Create(strFilename))
                        using (DataSet dsLocal = new DataSet())
                        {
                            dsLocal.ReadXml(XmlRead, XmlReadMode.ReadSchema);
                            if (dsLocal != null)
                            {
                                if (dsLocal.Tables.Count > 0)
                                {
                                    return (dsLocal.Tables[0]);
                                }
                                else
                                    return (null);
                            }
                            else
                                return (null);
                        }
                    }
                }
                return (null);
            }
            catch (Exception X)
            {
                Errors = Language.Translate("Error loading") + " " + strFilename + "  " + X.Message;
                return (null);
            }
        }
        /// <summary>
        /// Reads the first entry of the provider's table list through OLEDB, passing the header
        /// setting on. If that entry's name ends with an underscore, the returned table has no rows
        /// or columns. Any exception, including an empty table list or the failed Open that an
        /// empty connection string causes, shows a message box and returns null.
        /// </summary>
        private DataTable ImportExcel32(string excel_file_path, bool hasHeaders = true)
        {
            using (DataTable dtexcel = new DataTable())
            {
                {
                    string strHdr = hasHeaders ? "Yes" : "No";
                    string conStr = GetExcelConnectionString(excel_file_path, strHdr);
                    using (OleDbConnection connection = new OleDbConnection(conStr))
                        try
                        {
                            connection.Open();
                            // The restriction array asks only for entries of type TABLE.
                            using (DataTable userSheets = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" }))
                            {
                                var sheetRow = userSheets.Rows[0];
                                var sheetName = sheetRow["TABLE_NAME"].ToString();
                                if (!sheetName.EndsWith("_"))  // skip special sheets
                                {
                                    var query = "SELECT  * FROM [" + sheetName + "]";
                                    var adapter = new OleDbDataAdapter(query, connection);
                                    dtexcel.Locale = CultureInfo.CurrentCulture;
                                    adapter.Fill(dtexcel);
                                }
                            }
                            connection.Close();
                        }
                        catch (Exception X)
                        {
                            MessageBox.Show(Language.Translate("Error loading") + " " + excel_file_path + "  " + X.Message);
                            return (null);
                        }
                }
                return (dtexcel);
            }
        }

        /// <summary>
        /// In a 64-bit process the sheet is read through Excel automation; otherwise it is read
        /// through the OLEDB providers.
        /// </summary>
        public DataTable ImportExcel(string excel_file_path, bool hasHeaders = true)
        {
            if (Environment.Is64BitProcess)
            {
                return (ImportExcel64(excel_file_path, hasHeaders));
            }
            else
            {
                return(ImportExcel32(excel_file_path,hasHeaders));
            }
        }

        /// <summary>
        /// Row 1 of the active sheet's used range gives the column names, and row 2 fixes each
        /// column's type for every data row. A missing file returns null. An empty path or a read
        /// error returns a table that may be empty or partly filled, with the reason in Errors, so
        /// callers check for both outcomes.
        /// </summary>
        private DataTable ImportExcel64(string excel_file_path, bool hasHeaders = true)
        {
            DataTable dt = new DataTable();
            Excel.Workbook MyBook = null;
            Excel.Worksheet MySheet = null;
            Excel.Range xRange;

            if (excel_file_path.Length > 0)
            {


                Excel.Application excelApp = new Excel.Application();
                try
                {
                    excelApp.Visible = false;
                    excelApp.DisplayAlerts = false;
                    int rw = 1;
                    int cl = 1;
                    // Returning here still runs finally, so the Excel instance is quit.
                    if (!File.Exists(excel_file_path))
                    {
                        return (null);
                    }
                    MyBook = excelApp.Workbooks.Open(excel_file_path, 0, false, 5, string.Empty, string.Empty, false, Excel.XlPlatform.xlWindows, String.Empty, true, false, 0, true, false, false);
                    MySheet = (Excel.Worksheet)MyBook.ActiveSheet;

                    xRange = MySheet.UsedRange;
                    rw = xRange.Rows.Count;
                    cl = xRange.Columns.Count;
                    // A sheet with only a header row, or an empty sheet, yields a table with no
                    // columns.
                    if (rw > 1)
                    {
                        var colInfo = new KeyValuePair<ColTypes, Type>[cl];
                        for (int ix = 1; ix <= cl; ix++)
                        {
                            // The type is guessed once from row 2's number format and value. A
                            // later cell that does not fit is converted by GetColumnData; for
                            // example, 2.7 in an int column fails int.TryParse and becomes 0.
                            colInfo[ix - 1] = GetColumnType(xRange.Cells[2, ix].NumberFormat, xRange.Cells[2, ix].Value2);
                            dt.Columns.Add(Convert.ToString(xRange.Cells[1, ix].Value2), colInfo[ix - 1].Value);
                        }

                        for (int i = 2; i <= rw; i++)
                        {
                            DataRow dr = dt.NewRow();
                            for (int j = 1; j <= cl; j++)
                            {
                                var vl = xRange.Cells[i, j].NumberFormat;
                                // An empty cell's Value2 is null; it reaches GetColumnData as null.
                                object vl1 = xRange.Cells[i, j].Value2;
                                dr[j - 1] = GetColumnData(colInfo[j - 1].Key, vl1);
                            }
                            dt.Rows.Add(dr);
                        }
                    }
                    // AcceptChanges marks the loaded rows as unchanged, so they do not show as
                    // added.
                    dt.AcceptChanges();

                    xRange = null;
                    MySheet = null;

                    if (MyBook != null)
                    {
                        MyBook.Close(Type.Missing, Type.Missing, Type.Missing);
                        MyBook = null;
                    }
                }
                catch (Exception X)
                {
                    Errors = Language.Translate("Error reading file") + " " + excel_file_path + " " + X.Message + " Exception type (" + X.GetType().Name + " )";
                }
                finally
                {
                    excelApp.Quit();
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect();
                }
            }
            else
            {
                Errors = Language.Translate("Folder name not selected.");
            }

            return dt;
        }


        /// <summary>
        /// Date and time are tested first, on the number format. Any m followed later by yy counts
        /// as a date (for example m/d/yyyy), and mm:ss counts as a time (for example h:mm:ss); both
        /// become string columns. Only then is the value tried as int and then float, so 42 gives
        /// int and 3.5 gives float. A null value gives an object column, and an empty format gives
        /// string.
        /// </summary>
        private KeyValuePair<ColTypes,Type> GetColumnType(string strFormat,object objValue)
        {
            int i;
            float f;
            if (strFormat.Length > 0)
            {
                var strDt = @"m.*yy";
                var strTm = @"mm:ss";
                var rgxD = new System.Text.RegularExpressions.Regex(strDt);
                var m = rgxD.Match(strFormat);
                if (m.Success) return (new KeyValuePair<ColTypes,Type>(ColTypes.tDate,typeof(string)));
                rgxD = new System.Text.RegularExpressions.Regex(strTm);
                m = rgxD.Match(strFormat);
                if (m.Success) return (new KeyValuePair<ColTypes, Type>(ColTypes.tTime, typeof(string)));

                if (objValue == null) return (new KeyValuePair<ColTypes, Type>(ColTypes.tNull,typeof(object)));
                if (int.TryParse(objValue.ToString(), out i)) return (new KeyValuePair<ColTypes, Type>(ColTypes.tInt, typeof(int)));
                if (float.TryParse(objValue.ToString(), out f)) return (new KeyValuePair<ColTypes, Type>(ColTypes.tFloat, typeof(float)));
            }
            return (new KeyValuePair<ColTypes, Type>(ColTypes.tString,typeof(string)));
        }
        /// <summary>
        /// Converts one cell according to its column's kind. Dates and times arrive as Excel serial
        /// numbers and are formatted with the current culture's short date ("d") or long time ("T")
        /// pattern. An empty cell becomes null for dates and times, NaN for floats, -1 for ints and
        /// an empty string for text. Text that fails to parse is treated as 0.
        /// </summary>
        private object GetColumnData(ColTypes typ, object objValue)
        {
            switch (typ)
            {
                case ColTypes.tDate:
                    if (objValue == null)
                    {
                        return (null);
                    }
                    double dt = 0;
                    double.TryParse(objValue.ToString(), out dt);
                    return (DateTime.FromOADate(dt).ToString("d"));
                case ColTypes.tTime:
                    if (objValue == null)
                    {
                        return (null);
                    }
                    double tf = 0;
                    double.TryParse(objValue.ToString(), out tf);
                    return (DateTime.FromOADate(tf).ToString("T"));
                case ColTypes.tFloat:
                    if (objValue == null)
                    {
                        return (float.NaN);
                    }
                    float fl = 0;
                    float.TryParse(objValue.ToString(), out fl);
                    return (fl);
                case ColTypes.tInt:
                    if (objValue == null)
                    {
                        return (-1);
                    }
                    int it = 0;
                    int.TryParse(objValue.ToString(), out it);
                    return (it);
                case ColTypes.tString:
                    if (objValue == null)
                    {
                        return (string.Empty);
                    }
                    return (objValue.ToString());
                default:
                    // tNull columns are object-typed, so the raw cell value is stored unchanged.
                    return(objValue);
            }
        }

        public void WriteExcelFile(string excel_file_path)
        {
            string conStr = GetExcelConnectionString(excel_file_path, "YES");
            using (OleDbConnection connection = new OleDbConnection(conStr))
            {
                connection.Open();
                OleDbCommand command = new OleDbCommand();
                command.Connection = connection;
                command.CommandText = "CREATE TABLE [table1] (id INT, name VARCHAR, datecol DATE );";
                command.ExecuteNonQuery();

                command.CommandText = "INSERT INTO [table1](id,name,datecol) VALUES(1,'AAAA','2014-01-01');";
                command.ExecuteNonQuery();
                command.CommandText = "INSERT INTO [table1](id,name,datecol) VALUES(2, 'BBBB','2014-01-03');";
                command.ExecuteNonQuery();
                command.CommandText = "INSERT INTO [table1](id,name,datecol) VALUES(3, 'CCCC','2014-01-03');";
                command.ExecuteNonQuery();
                command.CommandText = "UPDATE [table1] SET name = 'DDDD' WHERE id = 3;";
                command.ExecuteNonQuery();
                connection.Close();

            }
        }

        /// <summary>
        /// Clears the rows of the given table and reads the file into it. It returns false for an
        /// empty name or a missing file. A read error shows a message box instead of setting
        /// Errors.
        /// </summary>
        public bool LoadDataTable(ref DataTable dtLocal, string strFilename)
        {
            try
            {
                if (strFilename.Length > 0)
                {
                    if (File.Exists(strFilename))
                    {
                        dtLocal.Clear();
                        using (XmlReader XmlRead = XmlReader.Create(strFilename))
                        {
                            dtLocal.ReadXml(XmlRead);
                        }
                        return (true);
                    }
                }
                return (false);
            }
            catch (Exception X)
            {
                MessageBox.Show(Language.Translate("Error loading") + " " + strFilename + "  " + X.Message);
                return (false);
            }
        }
        /// <summary>
        /// Reports the outcome by status: NO_FILE_NAME, FILE_NOT_EXIST, OK, or ERROR with the
        /// reason in Errors. The set's rows are cleared first and its schema is kept.
        /// </summary>
        public CustIO_STATUS LoadDataSet(ref DataSet dsLocal, string strFilename)
        {
            try
            {
                if (strFilename.Length > 0)
                {
                    if (File.Exists(strFilename))
                    {
                        dsLocal.Clear();
                        using (XmlReader XmlRead = XmlReader.Create(strFilename))
                        {
                            dsLocal.ReadXml(XmlRead);
                        }
                        return (CustIO_STATUS.OK);
                    }
                    return (CustIO_STATUS.FILE_NOT_EXIST);
                }
                return (CustIO_STATUS.NO_FILE_NAME);
            }
            catch (Exception X)
            {
                Errors = Language.Translate("Error loading") + " " + strFilename + "  " + X.Message;
                return (CustIO_STATUS.ERROR);
            }
        }
        /// <summary>
        /// dtDest keeps its own columns. ImportRow copies each source row's values into the columns
        /// with matching names and keeps the row's state.
        /// </summary>
        public CustIO_STATUS CopyTable(DataTable dtSource, ref DataTable dtDest)
        {
            try
            {
                dtDest.Clear();
                foreach (DataRow Rw in dtSource.Rows)
                {
                    dtDest.ImportRow(Rw);
                }
                return (CustIO_STATUS.OK);
            }
            catch (Exception X)
            {
                Errors = "CopyTable "+X.Message;
                return (CustIO_STATUS.ERROR);
            }
        }
        /// <summary>
        /// CreateDirectory builds every missing folder along the path, and an existing folder
        /// returns OK unchanged.
        /// </summary>
        public CustIO_STATUS CheckDirectory(string strPath)
        {
            try
            {
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                return (CustIO_STATUS.OK);
            }
            catch (Exception X)
            {
                Errors = "CheckDirectory " + X.Message;
                return (CustIO_STATUS.ERROR);
            }
        }
    }
}
