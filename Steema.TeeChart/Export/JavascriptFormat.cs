/*
 * Serializes a chart into an HTML page, or into bare script statements when DoFullPage is off,
 * that rebuilds the chart on an HTML5 canvas through Tee.* JavaScript objects. Save passes the
 * stream to GetContent, which wraps it in a UTF-8 StreamWriter kept in swFromStream.
 * AddChartToStream then writes the header, panel, back-wall gradient, titles, axes, series, tools,
 * legend and custom code in that order, and every Emit helper writes through that shared writer.
 * Chart text passes through JsEscape and series names through JsIdentifier before entering the
 * script. When a series type has no script counterpart, emptiedChart is set and, on a seekable
 * stream, the output so far is replaced by a placeholder annotation.
 */
using System;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Drawing;
using System.IO;
using System.Text;
using System.Reflection;
using Steema.TeeChart.Themes;
using System.Drawing;
using System.Resources;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using Steema.TeeChart.Tools;

namespace Steema.TeeChart.Export
{
	/// <summary>
	/// Class to handle HTML5 'Canvas' format: JavaScript
	/// </summary>
	public class JavascriptFormat : ImageExportFormat
	{
		/// <summary>
		/// StreamWriter
		/// </summary>
		protected StreamWriter swFromStream;
		/// <summary>
		/// StringBuilder
		/// </summary>
		protected StringBuilder sbStream;

		/// <summary>
		/// Id of the canvas element: it is passed to the Tee.Chart constructor and written as the
		/// id of the canvas tag, and with the suffix "_S" it names the scroller's canvas.
		/// </summary>
		private string _canvasName;
		private string _chartName;
		private bool _doFullPage;
		private string _sourceScript;
		private List<string> _sourceUnits = new List<string>() { "teechart.js", "teechart-extras.js" };
		/// <summary>
		/// Lines written verbatim, one per line and unescaped, into the script after the legend;
		/// null means nothing is added.
		/// </summary>
		private string[] _customCode;

		/// <summary>
		/// Set by EmitSeries when a series type has no script counterpart; while it is set,
		/// AddChartToStream skips the axes, the legend and the custom code.
		/// </summary>
		private bool emptiedChart;
		/// <summary>
		/// Stream position when GetContent began (0 if the stream cannot seek), so EmitEmptyChart
		/// can truncate back to it and rewrite from the same point.
		/// </summary>
		private long streamStart;

		/// <summary>
		/// Creates a new JavaScript format for Chart.
		/// </summary>
		public JavascriptFormat(Chart c)
			: base(c)
		{
			// Defaults are set before the extension, so a fresh instance exports an .html page
			// with canvas1/chart1 names.
			InitVars();
			FileExtension = "html";
		}

		internal override string FilterFiles()
		{
			return Texts.JScriptFilter;
		}

		public override void Save(Stream stream)
		{
			// write to SteamWriter object 
			GetContent(ref stream, chart);
		}

		/// <summary>
		/// A null chart keeps the chart already held by the base class. The writer is flushed but
		/// never disposed, so the caller's stream stays open after the export.
		/// </summary>
		public void GetContent(ref Stream istream, Chart c)
		{
			if (c != null)
				chart = c;
				 
			// Must be recorded before any writing, because EmitEmptyChart truncates the stream
			// back to this point.
			streamStart = istream.CanSeek ? istream.Position : 0;
			swFromStream = new StreamWriter(istream, UTF8Encoding.UTF8);
			AddChartToStream();
			// Without this flush, text buffered in the writer would never reach the stream,
			// because the writer is not disposed.
			swFromStream.Flush();
		}

		/// <summary>
		/// Initializes canvasName, chartName, doFullPage, sourceScriptPath default properties. 
		/// </summary>  		
		public void InitVars()
		{
			// These values match the DefaultValue attributes below; the attributes only inform
			// designers and serializers, so this method is what actually applies them.
			CanvasName = "canvas1";
			ChartName = "chart1";
			DoFullPage = true;
			// The path is inserted unescaped and "/teechart.js" is appended to it, so it should
			// not end with a slash.
			SourceScriptPath = "http://scripts.example/files/public/teechart/html5/v2014.04.28.1.6/src";
		}

		[DefaultValue("canvas1")]
		public string CanvasName
		{
			get
			{
				return _canvasName;
			}
			set
			{
				if (_canvasName != value)
				{
					_canvasName = value;
				}
			}
		}

		[DefaultValue("chart1")]
		public string ChartName
		{
			get
			{
				return _chartName;
			}
			set
			{
				if (_chartName != value)
				{
					_chartName = value;
				}
			}
		}

		[DefaultValue(true)]
		public bool DoFullPage
		{
			get
			{
				return _doFullPage;
			}
			set
			{
				if (_doFullPage != value)
				{
					_doFullPage = value;
				}
			}
		}

		[DefaultValue("http://scripts.example/files/public/teechart/html5/v2014.04.28.1.6/src")]
		public string SourceScriptPath
		{
			get
			{
				return _sourceScript;
			}
			set
			{
				if (_sourceScript != value)
				{
					_sourceScript = value;
				}
			}
		}

		public List<string> SourceUnits
		{
			get
			{
				return _sourceUnits;
			}
			set
			{
				_sourceUnits = value;
			}
		}

		/// <summary>
		/// Each entry becomes one line of script inside draw(); entries are not escaped.
		/// </summary>
		public string[] CustomCode
		{
			get
			{
				return _customCode;
			}
			set
			{
				_customCode = value;
			}
		}

		/// <summary>
		/// Only in full-page mode: opens the head, declares the chart as a global variable and
		/// opens draw(), which AddChartToStream closes. Without full page, the output is loose
		/// statements, and the host page must declare the chart variable and run them.
		/// </summary>
		protected internal void AddHeader()
		{
			if (DoFullPage)
			{
				swFromStream.WriteLine("<HTML>");
				swFromStream.WriteLine("<head>");
				// Spaces are removed before HTML encoding, so a header "Monthly Sales" gives the
				// title "MonthlySales".
				swFromStream.WriteLine("<title>" + System.Net.WebUtility.HtmlEncode(chart.Header.Text.Replace(" ", "")) + "</title>");
				swFromStream.WriteLine("<script src=\"" + SourceScriptPath + "/teechart.js\" type=\"text/javascript\"></SCRIPT>");
				swFromStream.WriteLine("<script src=\"" + SourceScriptPath + "/teechart-extras.js\" type=\"text/javascript\"></SCRIPT>");
				swFromStream.WriteLine("<script type=\"text/javascript\">");
				swFromStream.WriteLine("var " + ChartName + ";");
				swFromStream.WriteLine("function draw() {");
			}
		}

		protected internal virtual void AddChartToStream()
		{
			AddHeader();

			// Assigned without var, so inside draw() this sets the global declared by AddHeader.
			swFromStream.WriteLine(ChartName + "=new Tee.Chart(\"" + _canvasName + "\");");
			EmitPanelSetup("  " + ChartName, chart);
			EmitGradient("  " + ChartName + ".walls.back.format.gradient", chart.Walls.Back.Gradient);
			EmitTitle("  " + ChartName + ".title", chart.Header);
			EmitTitle("  " + ChartName + ".footer", chart.Footer);
			// The axes are written before any series, so this check sees only a flag left set by
			// an earlier export through this instance.
			if (!emptiedChart)
			{
				EmitAxes("  " + ChartName + ".axes", chart.Axes);
			}
			// The tag ends with a dot because AddNew appends "addSeries(...)" directly to it.
			EmitSeriesList("  " + ChartName + ".", chart.Series);
			EmitToolsList("  " + ChartName);
			if (!emptiedChart)
			{
				EmitLegend("  " + ChartName + ".legend", chart.Legend);
				EmitCustomCode();
			}

			swFromStream.WriteLine("  " + ChartName + ".draw();");

			if (DoFullPage)
			{
				swFromStream.WriteLine("}");
				swFromStream.WriteLine("</script>");
				swFromStream.WriteLine("</HEAD>");
				swFromStream.WriteLine("<BODY onload=\"draw()\">");
				// Width and Height come from the base export format and size the canvas in pixels.
				swFromStream.WriteLine("<canvas id=\"" + CanvasName + "\" width=\"" + Width + "\" height=\"" + Height + "\">");
				swFromStream.WriteLine("This browser does not seem to support HTML5 Canvas.");
				swFromStream.WriteLine("</canvas>");
				swFromStream.WriteLine("</BODY>");
				swFromStream.WriteLine("</HTML>");
			}
		}

		/// <summary>
		/// Maps the four LinearGradientMode values onto the script's direction names; only a value
		/// outside those four reaches "bottomtop".
		/// </summary>
		private string GradientDirection(System.Drawing.Drawing2D.LinearGradientMode lGradient)
		{
			switch (lGradient)
			{
				case System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal:
					return "diagonalup";
				case System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal:
					return "diagonaldown";
				case System.Drawing.Drawing2D.LinearGradientMode.Horizontal:
					return "leftright";
				case System.Drawing.Drawing2D.LinearGradientMode.Vertical:
					return "topbottom";
				default:
					return "bottomtop";
			}
		}

		private static string JsEscape(string value)
		{
			if (value == null)
				return "";
			StringBuilder sb = new StringBuilder(value.Length);
			foreach (char ch in value)
			{
				switch (ch)
				{
					case '\\': sb.Append("\\\\"); break;
					case '"': sb.Append("\\\""); break;
					case '\'': sb.Append("\\'"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '<': sb.Append("\\u003C"); break;
					case '>': sb.Append("\\u003E"); break;
					case '&': sb.Append("\\u0026"); break;
					case '\u2028': sb.Append("\\u2028"); break;
					case '\u2029': sb.Append("\\u2029"); break;
					default:
						if (ch < ' ')
							sb.Append("\\u" + ((int)ch).ToString("X4"));
						else
							sb.Append(ch);
						break;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns two quoted "#hex" strings separated by ", ", ready to sit inside an array
		/// literal.
		/// </summary>
		private string GradientColors(Color startColor, Color endColor)
		{
			return "\"#" + Utils.ColorToHex(startColor, false) + "\", \"#" + Utils.ColorToHex(endColor, false) + "\"";
		}

		private void EmitPanelSetup(string tag, Chart chart)
		{
			// The single BorderRound value is used for both corner radii.
			swFromStream.WriteLine(tag + ".panel.format.round.x =" + chart.Panel.BorderRound.ToString() + ";");
			swFromStream.WriteLine(tag + ".panel.format.round.y =" + chart.Panel.BorderRound.ToString() + ";");

			// A hidden pen is written as an empty stroke fill rather than being left out.
			if (this.chart.Panel.Pen.Visible)
				swFromStream.WriteLine(tag + ".panel.format.stroke.fill = \"#" + Utils.ColorToHex(chart.Panel.Pen.Color, false) + "\";");
			else
				swFromStream.WriteLine(tag + ".panel.format.stroke.fill = \"\";");

			// The panel is marked transparent exactly when it is not visible.
			swFromStream.WriteLine(tag + ".panel.transparent = " + (!chart.Panel.Visible ? "true" : "false"));

			swFromStream.WriteLine(tag + ".panel.format.fill = \"#" + Utils.ColorToHex(chart.Panel.Brush.Color, false) + "\";");
			swFromStream.WriteLine(tag + ".panel.format.shadow.visible = " + (chart.Panel.Shadow.Visible ? "true" : "false"));
			EmitGradient("  " + ChartName + ".panel.format.gradient", chart.Panel.Gradient);
		}

		private void EmitGradient(string tag, Steema.TeeChart.Drawing.Gradient aGradient)
		{
			swFromStream.WriteLine(tag + ".colors = [" + GradientColors(aGradient.StartColor, aGradient.EndColor) + "];");
			swFromStream.WriteLine(tag + ".direction = \"" + GradientDirection(aGradient.Direction) + "\";");
			swFromStream.WriteLine(tag + ".visible = " + ToBool(aGradient.Visible) + ";");
		}

		/// <summary>
		/// Joins the lines with a literal backslash-n escape inside one quoted string, so ["A","B"]
		/// yields tag="A\nB"; and an empty array yields tag="";.
		/// </summary>
		private void EmitStrings(string tag, string[] aStrings)
		{
			string content = tag + "=\"";
			for (int t = 0; t < aStrings.Length; t++)
			{
				if (t > 0)
					content += "\\n";
				content += JsEscape(aStrings[t]);
			}
			swFromStream.WriteLine(content + "\";");
		}

		/// <summary>
		/// Returns "" when the font is neither bold nor italic; otherwise it returns the words with
		/// a leading and a trailing space, for example " bold italic ", so the font name that
		/// follows stays separated.
		/// </summary>
		private string FontStyle(Steema.TeeChart.Drawing.ChartFont aStyle)
		{

			string style = "";
			if (aStyle.Bold)
				style += " bold";
			if (aStyle.Italic)
				style += " italic";
			if (style != "")
				style += " ";
			return style;
		}

		private void EmitFont(string tag, Steema.TeeChart.Drawing.ChartFont aFont)
		{
			// Point sizes are converted to pixels at 96/72 and rounded, so a 12 pt Arial gives
			// "16px Arial".
			swFromStream.WriteLine(tag + ".style=\"" + Math.Round(aFont.Size * 96 / 72).ToString() + "px " + FontStyle(aFont) + JsEscape(aFont.Name) + "\";");
			swFromStream.WriteLine(tag + ".fill=\"#" + Utils.ColorToHex(aFont.Color, false) + "\";");
		}

		private void EmitTitle(string tag, Title aTitle)
		{
			// The font is written only together with the text, so a title whose Lines is null
			// emits nothing.
			if (aTitle.Lines != null)
			{
				EmitStrings(tag + ".text", aTitle.Lines);
				EmitFont(tag + ".format.font", aTitle.Font);
			}
		}

		private void EmitSeriesList(string tag, SeriesCollection aSeries)
		{
			for (int t = 0; t < aSeries.Count; t++)
			{
				EmitSeries(tag, aSeries[t]);
			}
		}

		/// <summary>
		/// Matches the exact ScrollPager type, so subclasses are not exported. The scroller
		/// variable is assigned without var.
		/// </summary>
		private void EmitToolsList(string tag)
		{
			foreach (Tool t in chart.Tools)
			{
				if (t.GetType() == typeof(ScrollPager))
					swFromStream.WriteLine("scroller=new Tee.Scroller(\"" + _canvasName + "_S\", "+ tag + ");");
			}
		}

		private void AddNew(string tag, Steema.TeeChart.Styles.Series series, string aType)
		{
			// The series name, turned into an identifier, becomes a local variable in draw(). Two
			// series whose names sanitize alike, such as "Sales A" and "Sales-A", share one
			// variable.
			swFromStream.WriteLine("  var " + JsIdentifier(series.ToString()) + "=" + tag + "addSeries(new Tee." + aType + "());");
		}

		/// <summary>
		/// Replaces every character other than a letter, digit, '_' or '$' with '_'. It prefixes
		/// '_' when the result is empty or starts with a digit, so "2nd Series" becomes
		/// "_2nd_Series" and null becomes "_".
		/// </summary>
		private static string JsIdentifier(string name)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char ch in name ?? "")
				sb.Append(char.IsLetterOrDigit(ch) || ch == '_' || ch == '$' ? ch : '_');
			if (sb.Length == 0 || char.IsDigit(sb[0]))
				sb.Insert(0, '_');
			return sb.ToString();
		}

		private string doubles(int count, double[] aList)
		{
			return doubles(count, aList, false);
		}

		/// <summary>
		/// Builds a comma-separated literal from the first count entries, returning "" when count
		/// is 0. Each value is formatted with the invariant culture, so the decimal mark is always
		/// a point.
		/// </summary>
		private string doubles(int count, double[] aList, bool datetime)
		{
			string s = "";
			if (count > 0)
			{
				NumberFormatInfo newProvider = new NumberFormatInfo();
				newProvider.NumberDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

				// Date values become JavaScript Date objects from the milliseconds since the Unix
				// epoch: a value one day after it gives new Date(86400000). The difference is
				// taken with no time-zone adjustment, and JavaScript reads the number as UTC.
				if (datetime)
					s = "new Date(" + ((Utils.DateTime(Convert.ToDouble(aList[0].ToString(), newProvider)) - new System.DateTime(1970, 1, 1)).TotalSeconds * 1000).ToString(CultureInfo.InvariantCulture) + ")";
				else
				{
					double x = Convert.ToDouble(aList[0].ToString(), newProvider);
					s = x.ToString(CultureInfo.InvariantCulture);
				}
				
				for (int t = 1; t < count; t++)
				{
					if (datetime)
						s = s + "," + "new Date(" + ((Utils.DateTime(Convert.ToDouble(aList[t].ToString(), newProvider)) - new System.DateTime(1970, 1, 1)).TotalSeconds * 1000).ToString(CultureInfo.InvariantCulture) + ")";
					else
						s = s + "," + Convert.ToDouble((aList[t].ToString()), newProvider).ToString(CultureInfo.InvariantCulture);
				}
			}
			return s;
		}

		/// <summary>
		/// Reads index 0 unconditionally, so callers must ensure the series has at least one point;
		/// EmitSeries calls it only when Count &gt; 0.
		/// </summary>
		private string Colors(Steema.TeeChart.Styles.Series series)
		{
			string s = "\"#" + Utils.ColorToHex(series.ValueColor(0), false) + "\"";
			for (int t = 1; t < series.Count; t++)
			{
				s = s + ",\"#" + Utils.ColorToHex(series.ValueColor(t), false) + "\"";
			}
			return s;
		}

		/// <summary>
		/// Like Colors, this needs at least one point and is only called when Count &gt; 0.
		/// </summary>
		private string Labels(Steema.TeeChart.Styles.Series series)
		{
			string s = "\"" + JsEscape(series.Labels[0]) + "\"";
			for (int t = 1; t < series.Count; t++)
			{
				s = s + ",\"" + JsEscape(series.Labels[t]) + "\"";
			}
			return s;
		}

		/// <summary>
		/// Gives the lowercase JavaScript literals; bool.ToString() would give "True" or "False".
		/// </summary>
		private string ToBool(bool value)
		{
			if (value == false)
				return "false";
			else
				return "true";
		}

		/// <summary>
		/// Any alignment other than left, right or top is written as "bottom".
		/// </summary>
		private string Direction(Legend aLegend)
		{
			switch (aLegend.Alignment)
			{
				case LegendAlignments.Left:
					return "left";
				case LegendAlignments.Right:
					return "right";
				case LegendAlignments.Top:
					return "top";
				default:
					return "bottom";
			}
		}

		private void EmitCustomCode()
		{
			if (CustomCode != null)
			{
				for (int i = 0; i < CustomCode.Length; i++)
				{
					swFromStream.WriteLine(CustomCode[i]);
				}
			}
		}

		private void EmitLegend(string tag, Legend aLegend)
		{
			swFromStream.WriteLine(tag + ".visible=" + aLegend.Visible.ToString().ToLower() + ";");
			swFromStream.WriteLine(tag + ".position=\"" + Direction(aLegend) + "\";");
			EmitFont(tag + ".format.font", aLegend.Font);
			EmitGradient(tag + ".format.gradient", aLegend.Gradient);
		}

		private void EmitAxisPositions(string tag, Axis a)
		{
			swFromStream.WriteLine(tag + ".start=" + a.StartPosition.ToString() + ";");
			swFromStream.WriteLine(tag + ".end=" + a.EndPosition.ToString() + ";");
			swFromStream.WriteLine(tag + ".position=" + a.Position.ToString() + ";");
		}

		/// <summary>
		/// Label fonts are always written for all four axes. An axis title is written only when the
		/// axis is visible, its title is visible and its text is non-empty.
		/// </summary>
		private void EmitAxes(string tag, Axes axes)
		{
			EmitFont(tag + ".left.labels.format.font", axes.Left.Labels.Font);
			EmitFont(tag + ".bottom.labels.format.font", axes.Bottom.Labels.Font);
			EmitFont(tag + ".right.labels.format.font", axes.Right.Labels.Font);
			EmitFont(tag + ".top.labels.format.font", axes.Top.Labels.Font);

			if ((axes.Left.Visible) && (axes.Left.Title.visible) && (axes.Left.Title.Text.Length > 0))
			{
				swFromStream.WriteLine(tag + ".left.title.text=\"" + JsEscape(axes.Left.Title.Text) + "\"");
				EmitFont(tag + ".left.title.format.font", axes.Left.Title.Font);
			}
			if ((axes.Bottom.Visible) && (axes.Bottom.Title.visible) && (axes.Bottom.Title.Text.Length > 0))
			{
				swFromStream.WriteLine(tag + ".bottom.title.text=\"" + JsEscape(axes.Bottom.Title.Text) + "\"");
				EmitFont(tag + ".bottom.title.format.font", axes.Bottom.Title.Font);
			}
			if ((axes.Right.Visible) && (axes.Right.Title.visible) && (axes.Right.Title.Text.Length > 0))
			{
				swFromStream.WriteLine(tag + ".right.title.text=\"" + JsEscape(axes.Right.Title.Text) + "\"");
				EmitFont(tag + ".right.title.format.font", axes.Right.Title.Font);
			}
			if ((axes.Top.Visible) && (axes.Top.Title.visible) && (axes.Top.Title.Text.Length > 0))
			{
				swFromStream.WriteLine(tag + ".top.title.text=\"" + JsEscape(axes.Top.Title.Text) + "\"");
				EmitFont(tag + ".top.title.format.font", axes.Top.Title.Font);
			}

			EmitAxisPositions(tag + ".top", axes.Top);
			EmitAxisPositions(tag + ".left", axes.Left);
			EmitAxisPositions(tag + ".right", axes.Right);
			EmitAxisPositions(tag + ".bottom", axes.Bottom);

			// Custom axes become variables axis0, axis1 and so on by their index. EmitSeries
			// refers back to these names, so the axes must be written before the series.
			foreach (Axis a in axes.Custom)
			{
				string axisId = "axis" + axes.Custom.IndexOf(a).ToString();
				// Arguments are the Horizontal and OtherSide flags as lowercase JavaScript
				// booleans.
				swFromStream.WriteLine("var " + axisId + "=" + tag + ".add(" + a.Horizontal.ToString().ToLower() + "," + a.OtherSide.ToString().ToLower() + ");");

				EmitAxisPositions(axisId, a);
				EmitFont(axisId + ".labels.format.font", a.Labels.Font);

				if ((a.Visible) && (a.Title.visible) && (a.Title.Text.Length > 0))
				{
					swFromStream.WriteLine(axisId + ".title.text=\"" + JsEscape(a.Title.Text) + "\"");
					EmitFont(axisId + ".title.format.font", a.Title.Font);
				}
			}
		}

		/// <summary>
		/// On a seekable stream, it cuts the stream back to where this export began. That discards
		/// everything written so far, including text still buffered in the old writer, which is
		/// abandoned unflushed. On a stream that cannot seek, the placeholder is appended after the
		/// earlier output.
		/// </summary>
		private void EmitEmptyChart()
		{
			System.IO.Stream baseStream = swFromStream.BaseStream;
			if (baseStream.CanSeek)
			{
				baseStream.SetLength(streamStart);
				baseStream.Position = streamStart;
			}
			// Replaces the shared writer, so every later write and GetContent's final Flush go
			// through this new writer.
			swFromStream = new StreamWriter(baseStream, UTF8Encoding.UTF8);

			AddHeader();

			// Writes a fresh chart with an orange annotation showing the unsupported-type message.
			// Control then returns to the series loop and to AddChartToStream, which writes the
			// draw call and the closing tags.
			swFromStream.WriteLine("  " + ChartName + "=new Tee.Chart(\"" + _canvasName + "\");");
			swFromStream.WriteLine("  a2=new Tee.Annotation(" + ChartName + ");");
			swFromStream.WriteLine("  a2.format.fill=\"orange\";");
			swFromStream.WriteLine("  a2.format.stroke.color=\"blue\";");
			swFromStream.WriteLine("  a2.format.font.style=\"18px Arial\";");
			swFromStream.WriteLine("  a2.format.font.fill=\"brown\";");

			swFromStream.WriteLine("  a2.text=\"" + Steema.TeeChart.Texts.JScriptNonSupportMsg + "\";");
			swFromStream.WriteLine("  a2.position.x=100;");
			swFromStream.WriteLine("  a2.position.y=50;");
			swFromStream.WriteLine("  " + ChartName + ".tools.add(a2);");
		}

		/// <summary>
		/// The type checks use "is" and run in this order, so a series that passes more than one
		/// check takes the first script type listed.
		/// </summary>
		private void EmitSeries(string tag, Steema.TeeChart.Styles.Series series)
		{
			if (series is Steema.TeeChart.Styles.Line)
				AddNew(tag, series , "Line");
			else if (series is Steema.TeeChart.Styles.Area)
				AddNew(tag, series, "Area");
			else if (series is Steema.TeeChart.Styles.Bar)
				AddNew(tag, series, "Bar");
			else if (series is Steema.TeeChart.Styles.HorizLine)
				AddNew(tag, series, "HorizLine");
			else if (series is Steema.TeeChart.Styles.HorizArea)
				AddNew(tag, series, "HorizArea");
			else if (series is Steema.TeeChart.Styles.HorizBar)
				AddNew(tag, series, "HorizBar");
			else if (series is Steema.TeeChart.Styles.Pie)
				AddNew(tag, series, "Pie");
			else if (series is Steema.TeeChart.Styles.Bubble)
				AddNew(tag, series, "Bubble");
			else if (series is Steema.TeeChart.Styles.Donut)
				AddNew(tag, series, "Donut");
			else if (series is Steema.TeeChart.Styles.Candle)
				AddNew(tag, series, "Candle");
			else if (series is Steema.TeeChart.Styles.Volume)
				AddNew(tag, series, "Volume");
			else if (series is Steema.TeeChart.Styles.Points)
				AddNew(tag, series, "PointXY");
			else
			{
				emptiedChart = true;
				EmitEmptyChart();
				return;
			}

			// Same identifier that AddNew declared, so these property lines address that variable.
			string instanceName = "  " + JsIdentifier(series.ToString()) + ".";
			swFromStream.WriteLine(instanceName + "title=\"" + JsEscape(series.ToString()) + "\";");
			if (series.Color != Utils.EmptyColor)
				swFromStream.WriteLine(instanceName + "format.fill=\"#" + Utils.ColorToHex(series.Color, false) + "\";");
			if (series.ColorEach == true)
				swFromStream.WriteLine(instanceName + "colorEach=\"yes\";");
			else
				swFromStream.WriteLine(instanceName + "colorEach=\"no\";");

			if (series.Count > 0)
			{
				swFromStream.WriteLine(instanceName + "data.values=[" + doubles(series.Count, series.mandatory.Value) + "];");
				// When this check passes, the second value list is written as data.x, as Date
				// objects if it is flagged DateTime.
				if (Steema.TeeChart.Styles.Series.HasNoMandatoryValues(series))
				{
					if (series.notMandatory.DateTime)
						swFromStream.WriteLine(instanceName + "data.x=[" + doubles(series.Count, series.notMandatory.Value, true) + "];");
					else
						swFromStream.WriteLine(instanceName + "data.x=[" + doubles(series.Count, series.notMandatory.Value) + "];");
				}
				if (series is Steema.TeeChart.Styles.Bubble)
					swFromStream.WriteLine(instanceName + "data.radius=[" + doubles(series.Count, ((Steema.TeeChart.Styles.Bubble)series).RadiusValues.Value) + "];");
				if (series is Steema.TeeChart.Styles.Points)
				{
					// Enum names are lowercased and mapped onto the script's pointer styles. For
					// example, Circle becomes "ellipse" and DiagCross becomes "x", while names
					// without an equivalent fall back to "ellipse"; other names pass through
					// lowercased.
					string style = ((Steema.TeeChart.Styles.Points)series).Pointer.Style.ToString().ToLower();
					if (style == "circle")
						style = "ellipse";
					if (style == "diagcross")
						style = "x";
					if (style == "polishedsphere")
						style = "sphere";
					if (style == "smalldot" || style == "nothing" || style == "lefttriangle" || style == "righttriangle" || style == "hexagon")
						style = "ellipse";
					swFromStream.WriteLine(instanceName + "pointer.style=\"" + style + "\";");
				}
				if (series is Steema.TeeChart.Styles.Candle)
				{
					swFromStream.WriteLine(instanceName + "data.open=[" + doubles(series.Count, ((Steema.TeeChart.Styles.Candle)series).OpenValues.Value) + "];");
					swFromStream.WriteLine(instanceName + "data.high=[" + doubles(series.Count, ((Steema.TeeChart.Styles.Candle)series).HighValues.Value) + "];");
					swFromStream.WriteLine(instanceName + "data.low=[" + doubles(series.Count, ((Steema.TeeChart.Styles.Candle)series).LowValues.Value) + "];");
					swFromStream.WriteLine(instanceName + "data.close=[" + doubles(series.Count, ((Steema.TeeChart.Styles.Candle)series).CloseValues.Value) + "];");
				}
				// A per-point palette is written only when the series has point colors and
				// ColorEach is off.
				if (Steema.TeeChart.Styles.Series.HasColors(series) && (series.ColorEach == false))
				{
					swFromStream.WriteLine(instanceName + "palette.colors=[" + Colors(series) + "];");
				}
				if (Steema.TeeChart.Styles.Series.HasLabels(series))
				{
					swFromStream.WriteLine(instanceName + "data.labels=[" + Labels(series) + "];");
				}
			}
			swFromStream.WriteLine(instanceName + "marks.visible=" + ToBool(series.Marks.Visible) + ";");
			// Points the series at the axisN variable that EmitAxes declared for the same
			// custom-axis index.
			if (series.CustomVertAxis != null)
			{
				swFromStream.WriteLine(instanceName + "vertAxis=axis" + chart.axes.Custom.IndexOf(series.CustomVertAxis).ToString() + ";");
			}
			if (series.CustomHorizAxis != null)
			{
				swFromStream.WriteLine(instanceName + "horizAxis=axis" + chart.axes.Custom.IndexOf(series.CustomHorizAxis).ToString() + ";");
			}
		}
	}
}
