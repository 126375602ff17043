/*
 * Builds the series for a distance-profile chart area: a LimeGreen-to-DarkGreen main series seeded
 * with one (0,0) point, plus a white spline history series. CreateSeries first removes every
 * series bound to this area and then adds main before history. Each series' position in
 * Chart.Series is recorded on the holder's SeriesGroup.SeriesInfo so later code can reach it by
 * index. The X axis title joins a translated label with the display unit taken from Distance.
 */
namespace DraroRio.ChartManager
{
    using System;
    using System.Drawing;
    using System.Windows.Forms.DataVisualization.Charting;
    using ImperialMetric;

    public partial class ChartProfileDistance : SeriesCollection
    {
        public ChartProfileDistance(ChartAreaObject chart)
            : base(chart)
        {
            this.AxisX_Title = Language.Translate("Position") + " (" + Distance.DisplayInches + ")";
        }

        protected void CreateSeries()
        {
            this.ClearSeries();
            this.CreateProfileSeries();
            this.CreateHistorySeries();
        }

        private void CreateProfileSeries()
        {
            // The count before Add is the position the new series will take, because Series.Add
            // appends; for example, with two series already in the chart, Main becomes 2.
            int index = this.ChartHolder.Chart.Series.Count;
            DataPoint point = new DataPoint(0.0, 0.0);
            Series series = new Series();
            series.BackGradientStyle = GradientStyle.LeftRight;
            series.BackSecondaryColor = System.Drawing.Color.DarkGreen;
            series.ChartArea = this.ChartHolder.Chart.ChartAreas[this.ChartHolder.Index].Name;
            series.Color = System.Drawing.Color.LimeGreen;
            series.CustomProperties = "PointWidth=1.5";
            series.MarkerSize = 0x16;
            // Names follow Series<areaIndex>_1 for main and _2 for history, e.g. Series0_1 for
            // area 0, so several areas can share one Chart without clashing names.
            series.Name = "Series" + this.ChartHolder.Index + "_1";
            series.Points.Add(point);
            series.ShadowOffset = 1;
            this.ChartHolder.Chart.Series.Add(series);
            this.ChartHolder.SeriesGroup.SeriesInfo.Main = index;
        }

        private void CreateHistorySeries()
        {
            // Read after the main series is added, so History ends up one past Main.
            int index = this.ChartHolder.Chart.Series.Count;
            Series series = new Series();
            series.ChartArea = this.ChartHolder.Chart.ChartAreas[this.ChartHolder.Index].Name;
            series.ChartType = SeriesChartType.Spline;
            series.Color = System.Drawing.Color.White;
            series.Name = "Series" + this.ChartHolder.Index + "_2";
            this.ChartHolder.Chart.Series.Add(series);
            this.ChartHolder.SeriesGroup.SeriesInfo.History = index;
        }

        public void CalculateXaxisDistanceZones(double Maximum, double xMinorInterval, double Zones, double DisplayWidth)
        {
        }
    }
}
