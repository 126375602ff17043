using System;
using System.Windows.Forms.DataVisualization.Charting;

namespace DraroRio.ChartManager
{
    /// <summary>
    /// Trend of one average per scan against time, the successor of ChartTrend and ScanTrend: a
    /// window of the last samples at X 1..samples, newest last, each labelled with the time it
    /// came in (HH:mm:ss); slots not yet filled are empty points.
    /// </summary>
    public class SeriesTrendTime : SeriesManager
    {
        Object[] Yarray = new Object[0];
        DateTime?[] TimeStamps = new DateTime?[0];

        public SeriesTrendTime(ChartAreaHolder chart) : base(chart)
        {
            AreaIndex = chart.AreaIndex;
            CreateSeries();
        }

        protected override void CreateSeries()
        {
            ClearSeries();
            CreateTrendSeries();
        }

        /// <summary>
        /// Only the first value is used; a missing or unparsable value, or a sample count of zero
        /// or less, leaves the trend as it is. A new sample count empties the window first.
        /// </summary>
        public override bool PlotValues(Object[] XaxisArray, Object[] arrValues, int samples, Object[] unCappedValues)
        {
            float val;
            if (arrValues.Length == 0 || arrValues[0] == null || !float.TryParse(arrValues[0].ToString(), out val) || samples <= 0)
            {
                return false;
            }
            if (CurrentSamples != samples)
            {
                Reset(samples);
            }

            // Drops the oldest slot and writes the new average with its time into the last one.
            Array.Copy(Yarray, 1, Yarray, 0, samples - 1);
            Array.Copy(TimeStamps, 1, TimeStamps, 0, samples - 1);
            Yarray[samples - 1] = val;
            TimeStamps[samples - 1] = DateTime.Now;

            SeriesInfo.Main.Points.Clear();
            for (int i = 0; i < samples; i++)
            {
                int p = SeriesInfo.Main.Points.AddXY(i + 1, Yarray[i]);
                SeriesInfo.Main.Points[p].AxisLabel = TimeStamps[i].HasValue ? TimeStamps[i].Value.ToString("HH:mm:ss") : " ";
            }
            return true;
        }

        public override void Reset(int samples, float fltValue = 0)
        {
            base.Reset(samples, fltValue);
            Yarray = new Object[samples];
            TimeStamps = new DateTime?[samples];
            CurrentSamples = samples;
        }

        public override void SetTraceWidth(int Width)
        {
            SeriesInfo.Main.BorderWidth = Width;
        }

        private void CreateTrendSeries()
        {
            Series series = new Series();
            series.BackGradientStyle = GradientStyle.TopBottom;
            series.BackSecondaryColor = System.Drawing.Color.DarkGreen;
            series.ChartArea = ChartHolder.Chart.ChartAreas[AreaIndex].Name;
            series.Color = System.Drawing.Color.LimeGreen;
            series.CustomProperties = "PointWidth=1";
            series.Name = "Series" + AreaIndex + "_1";
            series.Points.Add(new DataPoint(0.0, 0.0));
            ChartHolder.Chart.Series.Add(series);
            SeriesInfo.Main = series;
        }
    }
}
