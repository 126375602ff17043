// Stand-in for Microsoft.Reporting.WinForms (ReportViewer's LocalReport, RDLC), which no package
// registry serves. Only the members the program calls. It reads the report definition (RDLC),
// checks that every data set the definition declares has been supplied, and renders the
// definition's text boxes at their places: "PDF" as a PDF file, "IMAGE" as a PNG picture. Text box
// values may be literals or expressions joining (&) string literals, Fields!X.Value,
// First(Fields!X.Value, "DataSet") and Format(value, "format"); anything else is not supported.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class ReportDataSource
    {
        public ReportDataSource(string name, DataTable dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class LocalReport
    {
        private string embeddedResource;
        private Assembly resourceAssembly;

        public LocalReport()
        {
            DataSources = new ReportDataSourceCollection();
        }

        /// <summary>Manifest name of the report definition in the assembly that sets it.</summary>
        public string ReportEmbeddedResource
        {
            get { return embeddedResource; }
            set
            {
                embeddedResource = value;
                resourceAssembly = Assembly.GetCallingAssembly();
            }
        }

        public ReportDataSourceCollection DataSources { get; private set; }

        public byte[] Render(string format)
        {
            return Render(format, null);
        }

        /// <summary>Renders "PDF" or "IMAGE" (PNG, whatever the device info asks).</summary>
        public byte[] Render(string format, string deviceInfo)
        {
            var page = Layout();
            switch (format.ToUpperInvariant())
            {
                case "PDF": return Pdf(page);
                case "IMAGE": return Png(page);
                default: throw new NotSupportedException("The report stand-in renders PDF and IMAGE only, not " + format + ".");
            }
        }

        private class Item
        {
            public float Left, Top;
            public string Text;
        }

        private class Page
        {
            public float Width = 612, Height = 792, MarginLeft = 36, MarginTop = 36;
            public List<Item> Items = new List<Item>();
        }

        private Page Layout()
        {
            XDocument doc;
            using (Stream s = resourceAssembly == null ? null : resourceAssembly.GetManifestResourceStream(embeddedResource))
            {
                if (s == null)
                    throw new InvalidOperationException("The report definition '" + embeddedResource + "' has not been specified or was not found.");
                doc = XDocument.Load(s);
            }
            foreach (var ds in doc.Descendants().Where(e => e.Name.LocalName == "DataSet"))
            {
                string name = (string)ds.Attribute("Name");
                if (!DataSources.Any(d => d.Name == name))
                    throw new InvalidOperationException("A data source instance has not been supplied for the data source '" + name + "'.");
            }

            var page = new Page();
            var pageElement = doc.Descendants().FirstOrDefault(e => e.Name.LocalName == "Page");
            if (pageElement != null)
            {
                page.Width = Size(pageElement, "PageWidth", page.Width);
                page.Height = Size(pageElement, "PageHeight", page.Height);
                page.MarginLeft = Size(pageElement, "LeftMargin", page.MarginLeft);
                page.MarginTop = Size(pageElement, "TopMargin", page.MarginTop);
            }
            foreach (var box in doc.Descendants().Where(e => e.Name.LocalName == "Textbox"))
            {
                var text = new StringBuilder();
                foreach (var value in box.Descendants().Where(e => e.Name.LocalName == "Value"))
                {
                    text.Append(value.Value.StartsWith("=") ? Evaluate(value.Value.Substring(1)) : value.Value);
                }
                page.Items.Add(new Item { Left = Size(box, "Left", 0), Top = Size(box, "Top", 0), Text = text.ToString() });
            }
            return page;
        }

        /// <summary>An RDLC size ("1in", "2.5cm", "10mm", "12pt") in points.</summary>
        private static float Size(XElement parent, string name, float Default)
        {
            var e = parent.Elements().FirstOrDefault(x => x.Name.LocalName == name);
            if (e == null)
                return Default;
            string v = e.Value.Trim();
            string unit = new string(v.Where(char.IsLetter).ToArray());
            float n = float.Parse(v.Substring(0, v.Length - unit.Length), CultureInfo.InvariantCulture);
            switch (unit)
            {
                case "in": return n * 72;
                case "cm": return n * 72 / 2.54f;
                case "mm": return n * 72 / 25.4f;
                default: return n;
            }
        }

        private string Evaluate(string expr)
        {
            return string.Concat(Split(expr, '&').Select(t => Text(Term(t.Trim()))));
        }

        private object Term(string t)
        {
            if (t.StartsWith("\""))
                return t.Substring(1, t.Length - 2).Replace("\"\"", "\"");
            if (t.StartsWith("Fields!") && t.EndsWith(".Value"))
                return Field(t.Substring(7, t.Length - 13), DataSources.Count > 0 ? DataSources[0].Name : null);
            int open = t.IndexOf('(');
            if (open > 0 && t.EndsWith(")"))
            {
                string fn = t.Substring(0, open).Trim();
                var args = Split(t.Substring(open + 1, t.Length - open - 2), ',').Select(a => a.Trim()).ToList();
                if (fn == "First" && args.Count == 2 && args[0].StartsWith("Fields!"))
                    return Field(args[0].Substring(7, args[0].Length - 13), (string)Term(args[1]));
                if (fn == "Format" && args.Count == 2)
                {
                    var f = Term(args[0]) as IFormattable;
                    return f == null ? string.Empty : f.ToString((string)Term(args[1]), CultureInfo.CurrentCulture);
                }
            }
            throw new NotSupportedException("The report stand-in does not evaluate '" + t + "'.");
        }

        /// <summary>The field of the first row of the named data set; null when it has no rows.</summary>
        private object Field(string field, string dataSet)
        {
            var source = DataSources.FirstOrDefault(d => d.Name == dataSet);
            var table = source == null ? null : source.Value as DataTable;
            if (table == null || table.Rows.Count == 0 || !table.Columns.Contains(field))
                return null;
            var v = table.Rows[0][field];
            return v == DBNull.Value ? null : v;
        }

        private static string Text(object v)
        {
            return v == null ? string.Empty : Convert.ToString(v, CultureInfo.CurrentCulture);
        }

        /// <summary>Splits at the separator where it stands outside quotes and brackets.</summary>
        private static List<string> Split(string s, char separator)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"') quoted = !quoted;
                else if (!quoted && c == '(') depth++;
                else if (!quoted && c == ')') depth--;
                else if (!quoted && depth == 0 && c == separator)
                {
                    parts.Add(s.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(s.Substring(start));
            return parts;
        }

        private const float FONT_SIZE = 10;

        private static byte[] Pdf(Page page)
        {
            float usable = page.Height - 2 * page.MarginTop;
            int pageCount = page.Items.Count == 0 ? 1 : page.Items.Max(i => (int)(i.Top / usable)) + 1;
            var objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add(null); // the page tree, once the pages are numbered
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            var kids = new List<string>();
            for (int p = 0; p < pageCount; p++)
            {
                var content = new StringBuilder();
                foreach (var item in page.Items.Where(i => (int)(i.Top / usable) == p))
                {
                    float x = page.MarginLeft + item.Left;
                    float y = page.Height - page.MarginTop - (item.Top - p * usable) - FONT_SIZE;
                    string text = item.Text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
                    content.AppendFormat(CultureInfo.InvariantCulture, "BT /F1 {0} Tf {1:0.##} {2:0.##} Td ({3}) Tj ET\n", FONT_SIZE, x, y, text);
                }
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "endstream");
                objects.Add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0:0.##} {1:0.##}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>",
                    page.Width, page.Height, objects.Count));
                kids.Add(objects.Count + " 0 R");
            }
            objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids) + "] /Count " + kids.Count + " >>";

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets)
                pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            // One byte a character (Latin-1); others become '?'.
            return pdf.ToString().Select(c => c < 256 ? (byte)c : (byte)'?').ToArray();
        }

        private static byte[] Png(Page page)
        {
            float bottom = page.Items.Count == 0 ? 0 : page.Items.Max(i => i.Top) + 2 * FONT_SIZE;
            using (var bmp = new Bitmap((int)page.Width, (int)Math.Max(page.Height, bottom + 2 * page.MarginTop)))
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, FONT_SIZE, GraphicsUnit.Point))
            using (var ms = new MemoryStream())
            {
                g.Clear(Color.White);
                foreach (var item in page.Items)
                    g.DrawString(item.Text, font, Brushes.Black, page.MarginLeft + item.Left, page.MarginTop + item.Top);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
