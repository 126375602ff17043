/*
 * Builds the series for a zone-profile chart area in the same way as the distance profile: a
 * gradient main series seeded with one (0,0) point, then a white spline history series.
 * CreateSeries clears this area's series first, and each new series' Chart.Series position is
 * stored on the holder's SeriesGroup. Only the bar width, PointWidth 0.95, and the translated
 * "Zones" axis title differ.
 */
namespace DraroRio.ChartManager
{
    using System;
    using System.Drawing;
    using System.Windows.Forms.DataVisualization.Charting;

    public partial class ChartProfileZones : SeriesCollection
    {
        public ChartProfileZones(ChartAreaObject chart)
            : base(chart)
        {
            this.AxisX_Title = Language.Translate("Zones");
        }

        protected void CreateSeries()
        {
            // Removing this area's series first keeps the Series<n>_1 and _2 names from being
            // added a second time when the area is rebuilt.
            this.ClearSeries();
            this.CreateProfileSeries();
            this.CreateHistorySeries();
        }

        private void CreateProfileSeries()
        {
            int index = this.ChartHolder.Chart.Series.Count;
            DataPoint point = new DataPoint(0.0, 0.0);
            Series series = new Series();
            series.BackGradientStyle = GradientStyle.LeftRight;
            series.BackSecondaryColor = System.Drawing.Color.DarkGreen;
            series.ChartArea = this.ChartHolder.Chart.ChartAreas[this.ChartHolder.Index].Name;
            series.Color = System.Drawing.Color.LimeGreen;
            series.CustomProperties = "PointWidth=0.95";
            series.MarkerSize = 0x16;
            series.Name = "Series" + this.ChartHolder.Index + "_1";
            series.Points.Add(point);
            series.ShadowOffset = 1;
            this.ChartHolder.Chart.Series.Add(series);
            this.ChartHolder.SeriesGroup.SeriesInfo.Main = index;
        }

        private void CreateHistorySeries()
        {
            // Series.Add appends, so this count is the history series' own position, one past
            // Main.
            int index = this.ChartHolder.Chart.Series.Count;
            Series series = new Series();
            series.ChartArea = this.ChartHolder.Chart.ChartAreas[this.ChartHolder.Index].Name;
            series.ChartType = SeriesChartType.Spline;
            series.Color = System.Drawing.Color.White;
            series.Name = "Series" + this.ChartHolder.Index + "_2";
            this.ChartHolder.Chart.Series.Add(series);
            this.ChartHolder.SeriesGroup.SeriesInfo.History = index;
        }
    }
}
