// Stand-in for the chart control System.Windows.Forms.DataVisualization.Charting. Mono ships that
// assembly only as a shell (Chart.BeginInit, ChartAreas.Add, Points.AddXY throw
// NotImplementedException) and no registry serves it. These types, compiled into this assembly,
// take precedence over the referenced ones (warning CS0436). Only the members that the built
// screens use: a chart holds its areas and series and draws point and line series inside the
// first area's axis ranges.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point = 0, Line = 3 }

    public enum TextOrientation { Auto, Horizontal, Rotated90, Rotated270, Stacked }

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
        }

        public T this[string name]
        {
            get
            {
                foreach (T item in this)
                    if (item.Name == name)
                        return item;
                throw new ArgumentException("No chart element named " + name);
            }
        }
    }

    public class Axis
    {
        internal ChartArea Area;
        double maximum = double.NaN, minimum = double.NaN;
        public double Interval { get; set; }
        public double Maximum { get { return maximum; } set { maximum = value; Area.Chart?.Invalidate(); } }
        public double Minimum { get { return minimum; } set { minimum = value; Area.Chart?.Invalidate(); } }
        public string Title { get; set; } = "";
        public TextOrientation TextOrientation { get; set; }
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
    }

    public class Legend : ChartNamedElement
    {
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double YValue { get; set; }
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
            Add(new DataPoint { XValue = xValue, YValue = yValue });
            return Count - 1;
        }
    }

    public class Series : ChartNamedElement
    {
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        public int MarkerSize { get; set; } = 5;
        public int BorderWidth { get; set; } = 1;
        public DataPointCollection Points { get; }

        public Series()
        {
            Points = new DataPointCollection { Series = this };
        }
    }

    public class Chart : Control, ISupportInitialize
    {
        public ChartNamedElementCollection<ChartArea> ChartAreas { get; } = new ChartNamedElementCollection<ChartArea>();
        public ChartNamedElementCollection<Legend> Legends { get; } = new ChartNamedElementCollection<Legend>();
        public ChartNamedElementCollection<Series> Series { get; } = new ChartNamedElementCollection<Series>();

        public Chart()
        {
            ChartAreas.Chart = Legends.Chart = Series.Chart = this;
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        public void BeginInit() { }

        public void EndInit() { Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0)
                return;
            Axis ax = ChartAreas[0].AxisX, ay = ChartAreas[0].AxisY;
            double x0 = double.IsNaN(ax.Minimum) ? 0 : ax.Minimum, x1 = double.IsNaN(ax.Maximum) ? x0 + 1 : ax.Maximum;
            double y0 = double.IsNaN(ay.Minimum) ? 0 : ay.Minimum, y1 = double.IsNaN(ay.Maximum) ? y0 + 1 : ay.Maximum;
            Rectangle r = new Rectangle(40, 10, Math.Max(1, Width - 50), Math.Max(1, Height - 40));
            Func<DataPoint, PointF> map = p => new PointF(
                (float)(r.Left + (p.XValue - x0) / (x1 - x0) * r.Width),
                (float)(r.Bottom - (p.YValue - y0) / (y1 - y0) * r.Height));
            Graphics g = e.Graphics;
            g.DrawRectangle(Pens.Black, r);
            g.DrawString(x0.ToString("G4") + " .. " + x1.ToString("G4") + "  " + ax.Title, Font, Brushes.Black, r.Left, r.Bottom + 4);
            g.DrawString(y1.ToString("G4"), Font, Brushes.Black, 0, r.Top);
            g.DrawString(y0.ToString("G4"), Font, Brushes.Black, 0, r.Bottom - Font.Height);
            g.DrawString(ay.Title, Font, Brushes.Black, 0, r.Top + r.Height / 2);
            g.SetClip(r);
            foreach (Series s in Series)
            {
                using (Pen pen = new Pen(s.Color, s.BorderWidth))
                using (Brush brush = new SolidBrush(s.Color))
                {
                    PointF prev = PointF.Empty;
                    for (int i = 0; i < s.Points.Count; i++)
                    {
                        PointF pt = map(s.Points[i]);
                        if (s.ChartType == SeriesChartType.Line)
                        {
                            if (i > 0)
                                g.DrawLine(pen, prev, pt);
                        }
                        else
                            g.FillEllipse(brush, pt.X - s.MarkerSize / 2f, pt.Y - s.MarkerSize / 2f, s.MarkerSize, s.MarkerSize);
                        prev = pt;
                    }
                }
            }
        }
    }
}
