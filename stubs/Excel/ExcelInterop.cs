// Stand-in for Microsoft.Office.Interop.Excel (COM Excel, a host program that no registry serves).
// It holds only the members that CustomIO and ExportData call. Cells are kept in memory;
// SaveAs writes them to a workbook file and Open reads one back, both through DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform { xlMacintosh = 1, xlWindows = 2, xlMSDOS = 3 }
    public enum XlFileFormat { xlWorkbookNormal = -4143, xlOpenXMLWorkbook = 51 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }

    public class Application
    {
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
        public void Quit() { Workbooks.Items.Clear(); }
    }

    public class Workbooks
    {
        internal readonly List<Workbook> Items = new List<Workbook>();

        public Workbook Add(object Template = null)
        {
            var book = new Workbook();
            Items.Add(book);
            return book;
        }

        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
            object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
            object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            var book = new Workbook();
            using (var doc = SpreadsheetDocument.Open(Filename, false))
            {
                var part = doc.WorkbookPart;
                var sheet = part.Workbook.Descendants<Sheet>().First();
                book.ActiveSheet.Name = sheet.Name;
                var strings = part.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>().Select(s => s.InnerText).ToList();
                var data = ((WorksheetPart)part.GetPartById(sheet.Id)).Worksheet;
                foreach (var cell in data.Descendants<Cell>())
                {
                    int row, col;
                    Worksheet.ParseReference(cell.CellReference, out row, out col);
                    object value;
                    var type = cell.DataType?.Value;
                    if (type == CellValues.SharedString) value = strings[int.Parse(cell.CellValue.Text)];
                    else if (type == CellValues.InlineString || type == CellValues.String) value = cell.InnerText;
                    else value = double.Parse(cell.CellValue.Text, System.Globalization.CultureInfo.InvariantCulture);
                    book.ActiveSheet.Values[(row, col)] = value;
                }
            }
            Items.Add(book);
            return book;
        }
    }

    public class Workbook
    {
        public Worksheet ActiveSheet { get; } = new Worksheet();

        public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, object AccessMode = null, object ConflictResolution = null,
            object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            using (var doc = SpreadsheetDocument.Create((string)Filename, SpreadsheetDocumentType.Workbook))
            {
                var part = doc.AddWorkbookPart();
                part.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();
                var sheetPart = part.AddNewPart<WorksheetPart>();
                var rows = new SheetData();
                foreach (var byRow in ActiveSheet.Values.OrderBy(v => v.Key.Item1).ThenBy(v => v.Key.Item2).GroupBy(v => v.Key.Item1))
                {
                    var row = new Row { RowIndex = (uint)byRow.Key };
                    foreach (var v in byRow)
                    {
                        var cell = new Cell { CellReference = Worksheet.Reference(v.Key.Item1, v.Key.Item2) };
                        if (v.Value is double || v.Value is int || v.Value is float)
                            cell.CellValue = new CellValue(Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture));
                        else
                        {
                            cell.DataType = CellValues.InlineString;
                            cell.InlineString = new InlineString(new Text(Convert.ToString(v.Value)));
                        }
                        row.Append(cell);
                    }
                    rows.Append(row);
                }
                sheetPart.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(rows);
                part.Workbook.AppendChild(new Sheets(new Sheet { Id = part.GetIdOfPart(sheetPart), SheetId = 1, Name = ActiveSheet.Name }));
            }
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null) { }
    }

    public class Worksheet
    {
        internal readonly Dictionary<(int, int), object> Values = new Dictionary<(int, int), object>();

        public string Name { get; set; } = "Sheet1";

        /// <summary>All cells of the sheet; [row, col] starts at 1.</summary>
        public Range Cells => new Range(this, 1, 1, 1048576, 16384);

        /// <summary>Range[cell1, cell2] spans the two cells.</summary>
        public Range Range => Cells;

        public Range UsedRange =>
            Values.Count == 0 ? new Range(this, 1, 1, 1, 1)
                : new Range(this, 1, 1, Values.Keys.Max(k => k.Item1), Values.Keys.Max(k => k.Item2));

        internal static string Reference(int row, int col)
        {
            string letters = string.Empty;
            for (; col > 0; col = (col - 1) / 26)
                letters = (char)('A' + (col - 1) % 26) + letters;
            return letters + row;
        }

        internal static void ParseReference(string reference, out int row, out int col)
        {
            col = 0;
            int i = 0;
            for (; char.IsLetter(reference[i]); i++)
                col = col * 26 + (char.ToUpperInvariant(reference[i]) - 'A' + 1);
            row = int.Parse(reference.Substring(i));
        }
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int top, left, bottom, right;
        private readonly char counting;

        internal Range(Worksheet sheet, int top, int left, int bottom, int right, char counting = 'c')
        {
            this.sheet = sheet; this.top = top; this.left = left; this.bottom = bottom; this.right = right; this.counting = counting;
        }

        /// <summary>[row, col] is one cell, counted from this range's top left; [range1, range2] spans two ranges.</summary>
        public dynamic this[object first, object second]
        {
            get
            {
                if (first is Range a && second is Range b)
                    return new Range(sheet, Math.Min(a.top, b.top), Math.Min(a.left, b.left), Math.Max(a.bottom, b.bottom), Math.Max(a.right, b.right));
                int row = top + Convert.ToInt32(first) - 1, col = left + Convert.ToInt32(second) - 1;
                return new Range(sheet, row, col, row, col);
            }
            set { this[first, second].Value2 = value is Range r ? r.Value2 : value; }
        }

        public Range Cells => this;
        public Range Rows => new Range(sheet, top, left, bottom, right, 'r');
        public Range Columns => new Range(sheet, top, left, bottom, right, 'k');
        public Range EntireColumn => new Range(sheet, 1, left, 1048576, right);

        public int Count => counting == 'r' ? bottom - top + 1 : counting == 'k' ? right - left + 1 : (bottom - top + 1) * (right - left + 1);

        public object Value2
        {
            get { object v; return sheet.Values.TryGetValue((top, left), out v) ? v : null; }
            set
            {
                if (value == null) sheet.Values.Remove((top, left));
                else sheet.Values[(top, left)] = value;
            }
        }

        public object NumberFormat { get; set; } = "General";

        public object AutoFit() { return true; }

        public object ClearContents()
        {
            foreach (var key in sheet.Values.Keys.Where(k => k.Item1 >= top && k.Item1 <= bottom && k.Item2 >= left && k.Item2 <= right).ToList())
                sheet.Values.Remove(key);
            return true;
        }
    }
}
