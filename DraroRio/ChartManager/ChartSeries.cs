/*
 * Defines the abstract base that chart-area series builders derive from. It holds the area holder,
 * a SeriesDetails record of series positions, the X-axis title and a display width with a lower
 * bound. Subclasses call ClearSeries, then create their series and store each one's Chart.Series
 * position, so HistoryEnable can later reach the history series by index. ChartTrend is one such
 * builder, with a single LimeGreen main series.
 */
namespace DraroRio.ChartManager
{
    using ImperialMetric;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms.DataVisualization.Charting;

    public abstract class SeriesCollection
    {
        public abstract void AddAnnotations();

        public abstract void PlotValues();

        public abstract void Reset();

        /// <summary>
        /// The same floor as the DisplayWidth setter and the constructor defaults, converted
        /// through Distance.Display_mm.
        /// </summary>
        protected double _MinDisplayWidth = Distance.Display_mm(50);
        private double _DisplayWidth;
        public double DisplayWidthRaw;

        public SeriesCollection(ChartAreaObject chart)
        {
            SeriesInfo = new SeriesDetails();            
            ChartHolder = chart;
            _DisplayWidth = Distance.Display_mm(50);
            DisplayWidthRaw = Distance.Display_mm(50);
        }

        public double DisplayWidth
        {
            get { return _DisplayWidth; }
            set
            {
                // Clamps to the floor: any width below Distance.Display_mm(50) is stored as that
                // value. DisplayWidthRaw is left unchanged by this setter.
                if (value < Distance.Display_mm(50))
                {
                    value = Distance.Display_mm(50);
                }
                this._DisplayWidth = value;
            }
        }
        public SeriesDetails SeriesInfo { get; set; }
        public ChartAreaObject ChartHolder { get; set; }
        public string AxisX_Title { get; set; }

        public void HistoryEnable(bool enable, byte lineWidth)
        {
            // A negative History is taken to mean no history series was recorded, so nothing is
            // touched.
            if (SeriesInfo.History > -1)
            {
                this.ChartHolder.Chart.Series[SeriesInfo.History].Enabled = enable;
                this.ChartHolder.Chart.Series[SeriesInfo.History].BorderWidth = lineWidth;
            }
        }

        protected void ClearSeries()
        {
            // Walks backwards so that removing an item does not shift indices still to be visited.
            // It matches on the area's name, so series drawn in other areas stay in place.
            for (int i = this.ChartHolder.Chart.Series.Count - 1; i >= 0; i--)
            {
                if (this.ChartHolder.Chart.Series[i].ChartArea == this.ChartHolder.Chart.ChartAreas[ChartHolder.Index].Name)
                {
                    this.ChartHolder.Chart.Series.Remove(this.ChartHolder.Chart.Series[i]);
                }
            }
        }
    }

    public partial class ChartTrend : SeriesCollection
    {
        public ChartTrend(ChartAreaObject chart)
            : base(chart)
        {
            this.AxisX_Title = Language.Translate("Trend");
        }

        protected void CreateSeries()
        {
            this.ClearSeries();
            this.CreateTrendSeries();
        }

        /// <summary>
        /// Uses a vertical gradient and PointWidth 1, and creates no history series, so only Main
        /// is recorded.
        /// </summary>
        private void CreateTrendSeries()
        {
            int index = this.ChartHolder.Chart.Series.Count;
            DataPoint point = new DataPoint(0.0, 0.0);
            Series series = new Series();
            series.BackGradientStyle = GradientStyle.TopBottom;
            series.BackSecondaryColor = System.Drawing.Color.DarkGreen;
            series.ChartArea = this.ChartHolder.Chart.ChartAreas[this.ChartHolder.Index].Name;
            series.Color = System.Drawing.Color.LimeGreen;
            series.CustomProperties = "PointWidth=1";
            series.Name = "Series" + this.ChartHolder.Index + "_1";
            series.Points.Add(point);
            this.ChartHolder.Chart.Series.Add(series);
            this.ChartHolder.SeriesGroup.SeriesInfo.Main = index;
        }
    }
}
