// Stand-in for the chart control System.Windows.Forms.DataVisualization.Charting. Mono ships that
// assembly only as a shell (Chart.BeginInit, ChartAreas.Add, Points.AddXY throw
// NotImplementedException) and no registry serves it. These types, compiled into this assembly,
// take precedence over the referenced ones (warning CS0436). Only the members that the built
// code uses (004 LinearRegression, 007 ChartManager): properties hold their values, and a chart
// draws each visible area at its Position (percent of the control, stacked when Auto) with its
// axes' ranges: column, line/spline and point series (a series whose X values are all 0 is
// plotted at 1, 2, 3..., as the real control does), point colours, Y strip lines, titles, axis
// custom labels, vertical line and text annotations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point = 0, Line = 3, Spline = 4, Column = 10 }

    public enum TextOrientation { Auto, Horizontal, Rotated90, Rotated270, Stacked }

    public enum GradientStyle { None, LeftRight, TopBottom }

    public enum ChartDashStyle { NotSet, Dash, Solid }

    public enum ChartElementType { Nothing, PlottingArea, DataPoint }

    public class ChartNamedElement
    {
        public string Name { get; set; }
        internal Chart Chart;
    }

    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        internal Chart Chart;

        protected override void InsertItem(int index, T item)
        {
            item.Chart = Chart;
            base.InsertItem(index, item);
            Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Invalidate();
        }

        public T this[string name]
        {
            get
            {
                T item = FindByName(name);
                if (item == null)
                    throw new ArgumentException("No chart element named " + name);
                return item;
            }
        }

        public T FindByName(string name)
        {
            return this.FirstOrDefault(i => i.Name == name);
        }

        public bool IsUniqueName(string name)
        {
            return FindByName(name) == null;
        }

        public void SuspendUpdates() { }

        public void ResumeUpdates() { }

        public void Invalidate()
        {
            Chart?.Invalidate();
        }
    }

    public class Grid
    {
        public double Interval { get; set; }
    }

    public class LabelStyle
    {
        public string Format { get; set; } = "";
    }

    public class CustomLabel
    {
        public double FromPosition { get; set; }
        public double ToPosition { get; set; }
        public string Text { get; set; } = "";
    }

    public class StripLine
    {
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; } = 1;
        public ChartDashStyle BorderDashStyle { get; set; } = ChartDashStyle.Solid;
        public double IntervalOffset { get; set; }
    }

    public class Axis
    {
        internal ChartArea Area;
        double maximum = double.NaN, minimum = double.NaN;
        public double Interval { get; set; }
        public double Maximum { get { return maximum; } set { maximum = value; Area.Chart?.Invalidate(); } }
        public double Minimum { get { return minimum; } set { minimum = value; Area.Chart?.Invalidate(); } }
        public double Crossing { get; set; } = double.NaN;
        public string Title { get; set; } = "";
        public TextOrientation TextOrientation { get; set; }
        public Grid MajorGrid { get; } = new Grid();
        public Grid MinorGrid { get; } = new Grid();
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Collection<CustomLabel> CustomLabels { get; } = new Collection<CustomLabel>();
        public Collection<StripLine> StripLines { get; } = new Collection<StripLine>();
    }

    public class Cursor
    {
        public bool IsUserSelectionEnabled { get; set; }
    }

    /// <summary>An area's place in percent of the chart; setting any value turns Auto off.</summary>
    public class ElementPosition
    {
        float x, y, width, height;
        public bool Auto { get; set; } = true;
        public float X { get { return x; } set { x = value; Auto = false; } }
        public float Y { get { return y; } set { y = value; Auto = false; } }
        public float Width { get { return width; } set { width = value; Auto = false; } }
        public float Height { get { return height; } set { height = value; Auto = false; } }
    }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis { Area = this };
            AxisY = new Axis { Area = this };
        }

        public Axis AxisX { get; }
        public Axis AxisY { get; }
        public Cursor CursorX { get; } = new Cursor();
        public string AlignWithChartArea { get; set; } = "NotSet";
        public ElementPosition Position { get; } = new ElementPosition();
        public bool Visible { get; set; } = true;
        public Color BackColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Black;
    }

    public class Legend : ChartNamedElement
    {
    }

    public class Title : ChartNamedElement
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8);
        public Color ForeColor { get; set; } = Color.Black;
        public int DockingOffset { get; set; }
        public string DockedToChartArea { get; set; } = "NotSet";
    }

    public abstract class Annotation : ChartNamedElement
    {
        double x = double.NaN;
        /// <summary>Moving an annotation redraws its chart.</summary>
        public double X { get { return x; } set { x = value; Chart?.Invalidate(); } }
        public double Y { get; set; } = double.NaN;
        public Axis AxisX { get; set; }
        public bool AllowMoving { get; set; }
        public bool AllowSelecting { get; set; }
        public string ClipToChartArea { get; set; } = "NotSet";
        public DataPoint AnchorDataPoint { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8);
        public Color LineColor { get; set; } = Color.Black;
        public int LineWidth { get; set; } = 1;
    }

    public class TextAnnotation : Annotation
    {
        public string Text { get; set; } = "";
    }

    public class LineAnnotation : Annotation
    {
        public bool IsInfinitive { get; set; }
    }

    public class VerticalLineAnnotation : LineAnnotation
    {
    }

    public class DataPoint
    {
        public DataPoint() { }

        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues[0] = yValue;
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[1];
        public bool IsEmpty { get; set; }
        /// <summary>Empty: the series' colour.</summary>
        public Color Color { get; set; } = Color.Empty;
        public Color BackSecondaryColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        public string AxisLabel { get; set; } = "";
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        internal Series Series;

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            Series.Chart?.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Series.Chart?.Invalidate();
        }

        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }

        /// <summary>
        /// As the real control: a null X throws; a null, DBNull or NaN Y gives an empty point.
        /// </summary>
        public int AddXY(object xValue, params object[] yValue)
        {
            if (xValue == null)
                throw new ArgumentNullException(nameof(xValue));
            Add(NewPoint(xValue, yValue[0]));
            return Count - 1;
        }

        /// <summary>Replaces the points with X and Y taken pairwise from the two lists.</summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            List<object> xs = xValue.Cast<object>().ToList(), ys = yValues[0].Cast<object>().ToList();
            for (int i = 0; i < Math.Min(xs.Count, ys.Count); i++)
                Add(NewPoint(xs[i] ?? 0.0, ys[i]));
        }

        static DataPoint NewPoint(object x, object y)
        {
            DataPoint p = new DataPoint { XValue = Convert.ToDouble(x) };
            if (y == null || y is DBNull || double.IsNaN(p.YValues[0] = Convert.ToDouble(y)))
            {
                p.YValues[0] = 0;
                p.IsEmpty = true;
            }
            return p;
        }
    }

    public class Series : ChartNamedElement
    {
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public Color Color { get; set; }
        public Color BackSecondaryColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public string CustomProperties { get; set; } = "";
        public int ShadowOffset { get; set; }
        public int MarkerSize { get; set; } = 5;
        public int BorderWidth { get; set; } = 1;
        public bool Enabled { get; set; } = true;
        public DataPointCollection Points { get; }

        public Series()
        {
            Points = new DataPointCollection { Series = this };
        }
    }

    public class HitTestResult
    {
        public ChartArea ChartArea { get; set; }
        public ChartElementType ChartElementType { get; set; }
        public Series Series { get; set; }
        public int PointIndex { get; set; } = -1;
    }

    public class Chart : Control, ISupportInitialize
    {
        public ChartNamedElementCollection<ChartArea> ChartAreas { get; } = new ChartNamedElementCollection<ChartArea>();
        public ChartNamedElementCollection<Legend> Legends { get; } = new ChartNamedElementCollection<Legend>();
        public ChartNamedElementCollection<Series> Series { get; } = new ChartNamedElementCollection<Series>();
        public ChartNamedElementCollection<Title> Titles { get; } = new ChartNamedElementCollection<Title>();
        public ChartNamedElementCollection<Annotation> Annotations { get; } = new ChartNamedElementCollection<Annotation>();

        public Chart()
        {
            ChartAreas.Chart = Legends.Chart = Series.Chart = Titles.Chart = Annotations.Chart = this;
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public void BeginInit() { }

        public void EndInit() { Invalidate(); }

        /// <summary>Pixel frame and value ranges of one visible area, as drawn.</summary>
        class Frame
        {
            public ChartArea Area;
            public Rectangle Box, Plot;
            public double X0, X1, Y0, Y1;
            public List<Series> Series;

            public PointF Map(double x, double y)
            {
                return new PointF((float)(Plot.Left + (x - X0) / (X1 - X0) * Plot.Width),
                                  (float)(Plot.Bottom - (y - Y0) / (Y1 - Y0) * Plot.Height));
            }
        }

        static double PointX(Series s, int i)
        {
            return s.Points.All(p => p.XValue == 0) ? i + 1 : s.Points[i].XValue;
        }

        /// <summary>Width of a column: the closest X step of the series, 0.9 of it.</summary>
        static double ColumnWidth(Series s)
        {
            double step = 1;
            for (int i = 1; i < s.Points.Count; i++)
            {
                double d = Math.Abs(PointX(s, i) - PointX(s, i - 1));
                if (d > 0 && (i == 1 || d < step))
                    step = d;
            }
            return step * 0.9;
        }

        List<Frame> Frames()
        {
            List<Frame> frames = new List<Frame>();
            List<ChartArea> visible = ChartAreas.Where(a => a.Visible).ToList();
            int autoCount = visible.Count(a => a.Position.Auto), autoIndex = 0;
            foreach (ChartArea a in visible)
            {
                RectangleF pc = a.Position.Auto
                    ? new RectangleF(0, 100f * autoIndex++ / autoCount, 100, 100f / autoCount)
                    : new RectangleF(a.Position.X, a.Position.Y, a.Position.Width == 0 ? 100 : a.Position.Width, a.Position.Height);
                Rectangle box = Rectangle.Round(new RectangleF(pc.X * Width / 100, pc.Y * Height / 100, pc.Width * Width / 100, pc.Height * Height / 100));
                Frame f = new Frame { Area = a, Box = box, Series = Series.Where(s => s.ChartArea == a.Name && s.Enabled).ToList() };
                bool titled = Titles.Any(t => t.DockedToChartArea == a.Name);
                f.Plot = f.Series.Count == 0
                    ? Rectangle.FromLTRB(box.Left + 50, box.Top, box.Right - 10, box.Bottom)
                    : Rectangle.FromLTRB(box.Left + 50, box.Top + (titled ? 22 : 8), box.Right - 10, box.Bottom - 2 * Font.Height - 6);
                if (f.Plot.Width < 1 || f.Plot.Height < 1)
                    continue;
                List<DataPoint> pts = f.Series.SelectMany(s => s.Points).Where(p => !p.IsEmpty).ToList();
                List<double> xs = f.Series.SelectMany(s => Enumerable.Range(0, s.Points.Count).Select(i => PointX(s, i))).ToList();
                f.X0 = !double.IsNaN(a.AxisX.Minimum) ? a.AxisX.Minimum : xs.Count > 0 ? xs.Min() : 0;
                f.X1 = !double.IsNaN(a.AxisX.Maximum) ? a.AxisX.Maximum : xs.Count > 0 ? xs.Max() : f.X0 + 1;
                f.Y0 = !double.IsNaN(a.AxisY.Minimum) ? a.AxisY.Minimum : pts.Count > 0 ? Math.Min(0, pts.Min(p => p.YValues[0])) : 0;
                f.Y1 = !double.IsNaN(a.AxisY.Maximum) ? a.AxisY.Maximum : pts.Count > 0 ? pts.Max(p => p.YValues[0]) : f.Y0 + 1;
                if (f.X1 <= f.X0) f.X1 = f.X0 + 1;
                if (f.Y1 <= f.Y0) f.Y1 = f.Y0 + 1;
                frames.Add(f);
            }
            return frames;
        }

        static RectangleF ColumnRect(Frame f, Series s, int i)
        {
            double w = ColumnWidth(s), x = PointX(s, i), y = s.Points[i].YValues[0];
            double baseY = Math.Max(f.Y0, Math.Min(f.Y1, 0));
            PointF a = f.Map(x - w / 2, Math.Max(y, baseY)), b = f.Map(x + w / 2, Math.Min(y, baseY));
            return RectangleF.FromLTRB(a.X, a.Y, b.X, b.Y);
        }

        public HitTestResult HitTest(int x, int y)
        {
            HitTestResult result = new HitTestResult();
            foreach (Frame f in Frames())
            {
                if (!f.Box.Contains(x, y))
                    continue;
                result.ChartArea = f.Area;
                result.ChartElementType = ChartElementType.PlottingArea;
                foreach (Series s in f.Series.Where(s => s.ChartType == SeriesChartType.Column))
                    for (int i = 0; i < s.Points.Count; i++)
                        if (!s.Points[i].IsEmpty && ColumnRect(f, s, i).Contains(x, y))
                        {
                            result.ChartElementType = ChartElementType.DataPoint;
                            result.Series = s;
                            result.PointIndex = i;
                        }
            }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            List<Frame> frames = Frames();
            using (Brush fore = new SolidBrush(ForeColor))
            using (Pen forePen = new Pen(ForeColor))
            foreach (Frame f in frames)
            {
                ChartArea a = f.Area;
                Rectangle r = f.Plot;
                if (a.BackColor != Color.Empty && a.BackColor.A > 0)
                    using (Brush b = new SolidBrush(a.BackColor))
                        g.FillRectangle(b, r);
                if (f.Series.Count > 0)
                {
                    g.DrawRectangle(forePen, r);
                    string fx = a.AxisX.LabelStyle.Format, fy = a.AxisY.LabelStyle.Format;
                    g.DrawString(f.X0.ToString(fx == "" ? "G4" : fx) + " .. " + f.X1.ToString(fx == "" ? "G4" : fx) + "  " + a.AxisX.Title, Font, fore, r.Left, r.Bottom + 2);
                    g.DrawString(f.Y1.ToString(fy == "" ? "G4" : fy), Font, fore, f.Box.Left, r.Top);
                    g.DrawString(f.Y0.ToString(fy == "" ? "G4" : fy), Font, fore, f.Box.Left, r.Bottom - Font.Height);
                    g.DrawString(a.AxisY.Title, Font, fore, f.Box.Left, r.Top + r.Height / 2);
                    // The labels of the first and last point with an axis label (trend times).
                    foreach (Series s in f.Series)
                    {
                        List<int> labelled = Enumerable.Range(0, s.Points.Count).Where(i => s.Points[i].AxisLabel.Trim() != "").ToList();
                        foreach (int i in labelled.Take(1).Concat(labelled.Skip(1).Reverse().Take(1)))
                            g.DrawString(s.Points[i].AxisLabel, Font, fore, f.Map(PointX(s, i), f.Y0).X - 20, r.Bottom + 2 + Font.Height);
                    }
                }
                foreach (CustomLabel l in a.AxisX.CustomLabels.Where(l => l.Text != ""))
                    g.DrawString(l.Text, Font, fore, f.Map((l.FromPosition + l.ToPosition) / 2, f.Y0).X - 10, r.Top + Math.Max(0, r.Height - Font.Height) / 2);

                GraphicsState state = g.Save();
                g.SetClip(r);
                foreach (Series s in f.Series)
                {
                    PointF prev = PointF.Empty;
                    bool havePrev = false;
                    for (int i = 0; i < s.Points.Count; i++)
                    {
                        DataPoint p = s.Points[i];
                        if (p.IsEmpty)
                        {
                            havePrev = false;
                            continue;
                        }
                        Color c = p.Color.IsEmpty ? s.Color : p.Color;
                        PointF pt = f.Map(PointX(s, i), p.YValues[0]);
                        if (s.ChartType == SeriesChartType.Column)
                        {
                            using (Brush b = new SolidBrush(c))
                                g.FillRectangle(b, ColumnRect(f, s, i));
                            if (p.BorderWidth > 0 && !p.BorderColor.IsEmpty)
                                using (Pen pen = new Pen(p.BorderColor, p.BorderWidth))
                                {
                                    RectangleF cr = ColumnRect(f, s, i);
                                    g.DrawRectangle(pen, cr.X, cr.Y, cr.Width, cr.Height);
                                }
                        }
                        else if (s.ChartType == SeriesChartType.Point)
                            using (Brush b = new SolidBrush(c))
                                g.FillEllipse(b, pt.X - s.MarkerSize / 2f, pt.Y - s.MarkerSize / 2f, s.MarkerSize, s.MarkerSize);
                        else if (havePrev)
                            using (Pen pen = new Pen(c, s.BorderWidth))
                                g.DrawLine(pen, prev, pt);
                        prev = pt;
                        havePrev = true;
                    }
                }
                foreach (StripLine sl in a.AxisY.StripLines)
                    using (Pen pen = new Pen(sl.BorderColor, sl.BorderWidth) { DashStyle = sl.BorderDashStyle == ChartDashStyle.Dash ? DashStyle.Dash : DashStyle.Solid })
                    {
                        float y = f.Map(f.X0, sl.IntervalOffset).Y;
                        g.DrawLine(pen, r.Left, y, r.Right, y);
                    }
                foreach (VerticalLineAnnotation v in Annotations.OfType<VerticalLineAnnotation>().Where(v => v.AxisX == a.AxisX && !double.IsNaN(v.X)))
                    using (Pen pen = new Pen(v.LineColor, v.LineWidth))
                    {
                        float x = f.Map(v.X, f.Y0).X;
                        g.DrawLine(pen, x, r.Top, x, r.Bottom);
                    }
                foreach (TextAnnotation t in Annotations.OfType<TextAnnotation>())
                    foreach (Series s in f.Series)
                    {
                        int i = s.Points.IndexOf(t.AnchorDataPoint);
                        if (i < 0)
                            continue;
                        PointF pt = f.Map(PointX(s, i), double.IsNaN(t.Y) ? t.AnchorDataPoint.YValues[0] : t.Y);
                        SizeF size = g.MeasureString(t.Text, t.Font);
                        using (Brush b = new SolidBrush(t.ForeColor))
                            g.DrawString(t.Text, t.Font, b, pt.X - size.Width / 2, pt.Y - size.Height / 2);
                    }
                g.Restore(state);
            }
            foreach (Title t in Titles.Where(t => t.Text != ""))
            {
                Frame f = frames.FirstOrDefault(fr => fr.Area.Name == t.DockedToChartArea);
                if (f == null && t.DockedToChartArea != "NotSet")
                    continue;
                Rectangle box = f == null ? ClientRectangle : f.Box;
                SizeF size = g.MeasureString(t.Text, t.Font);
                using (Brush b = new SolidBrush(t.ForeColor))
                    g.DrawString(t.Text, t.Font, b, box.Left + (box.Width - size.Width) / 2, box.Top + 2);
            }
        }
    }
}
