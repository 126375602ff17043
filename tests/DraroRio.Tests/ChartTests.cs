using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using DraroRio.ChartManager;
using Xunit;

namespace DraroRio.Tests
{
    public class ChartTests
    {
        const byte GreenTracker = 2;

        /// <summary>
        /// The chart as the unit window lays it out: four data areas (ChartArea1..4) and the
        /// indicator strip ChartArea5 at the bottom with its left and right labels.
        /// </summary>
        static Chart NewChart()
        {
            Chart chart = new Chart { Width = 800, Height = 600 };
            for (int i = 1; i <= 5; i++)
                chart.ChartAreas.Add(new ChartArea { Name = "ChartArea" + i });
            chart.ChartAreas[3].Visible = false;
            chart.ChartAreas[4].Position.Y = 94;
            chart.ChartAreas[4].Position.Height = 6;
            chart.ChartAreas[4].AxisX.CustomLabels.Add(new CustomLabel());
            chart.ChartAreas[4].AxisX.CustomLabels.Add(new CustomLabel());
            return chart;
        }

        /// <summary>Chart 1 a profile of the given type, chart 2 a trend; both on the default alarms (range 0..10).</summary>
        static ChartManagerClass NewManager(Chart chart, ChartDisplayTypes profile, int zones, int trendSamples)
        {
            ChartManagerClass charts = new ChartManagerClass("127.0.0.1", chart, GreenTracker, 1);
            charts.ChartsEnabled = 3;
            charts.ChartLayout = 3;
            charts.DisplayWidth = 1000;
            ScanAlarms alarms = new ScanAlarms(3);
            charts.SetChartType(0, profile);
            charts.SetChartType(1, ChartDisplayTypes.TrendWithTime);
            Assert.True(charts.SetAxisX(0, zones, zones));
            Assert.True(charts.SetAxisY(0, alarms, true));
            Assert.True(charts.SetAxisX(1, trendSamples, trendSamples));
            Assert.True(charts.SetAxisY(1, alarms, true));
            return charts;
        }

        static double[] Ys(Series s) => s.Points.Select(p => p.YValues[0]).ToArray();

        [Fact]
        public void ProfileByZones_ShowsOneColumnPerZone()
        {
            Chart chart = NewChart();
            ChartManagerClass charts = NewManager(chart, ChartDisplayTypes.ProfileWithZones, 6, 10);

            Assert.True(charts.Plot(0, new object[] { 4.5f, 5.2f, 6.5f, 8f, 2f, 5.5f }, 6));

            Assert.Equal(new double[] { 4.5, 5.2, 6.5, 8, 2, 5.5 }, Ys(chart.Series["Series0_1"]), new Tolerance(0.001));
            Assert.Equal(0, chart.ChartAreas[0].AxisY.Minimum);
            Assert.Equal(10, chart.ChartAreas[0].AxisY.Maximum, 2);
        }

        [Fact]
        public void ProfileByDistance_SpreadsTheZonesAcrossTheDisplayWidth()
        {
            Chart chart = NewChart();
            ChartManagerClass charts = NewManager(chart, ChartDisplayTypes.ProfileWithDistance, 4, 10);

            Assert.True(charts.Plot(0, new object[] { 5f, 5.5f, 4.5f, 6.2f }, 4));

            Series profile = chart.Series["Series0_1"];
            Assert.Equal(new double[] { 125, 375, 625, 875 }, profile.Points.Select(p => p.XValue).ToArray());
            Assert.Equal(new double[] { 5, 5.5, 4.5, 6.2 }, Ys(profile), new Tolerance(0.001));
            Assert.Equal(1000, chart.ChartAreas[0].AxisX.Maximum);
        }

        [Fact]
        public void Trend_KeepsTheLastSamplesNewestLastWithTheirTimes()
        {
            Chart chart = NewChart();
            ChartManagerClass charts = NewManager(chart, ChartDisplayTypes.ProfileWithZones, 6, 4);
            Series trend = chart.Series["Series1_1"];

            charts.Plot(1, 5.1f, 4);
            charts.Plot(1, 5.3f, 4);
            Assert.Equal(new[] { true, true, false, false }, trend.Points.Select(p => p.IsEmpty).ToArray());

            foreach (float average in new[] { 5.6f, 4.8f, 6.4f })
                charts.Plot(1, average, 4);

            Assert.Equal(new double[] { 5.3, 5.6, 4.8, 6.4 }, Ys(trend), new Tolerance(0.001));
            Assert.All(trend.Points, p => Assert.Matches(@"^\d\d:\d\d:\d\d$", p.AxisLabel));
            Assert.Equal(new double[] { 1, 2, 3, 4 }, trend.Points.Select(p => p.XValue).ToArray());
        }

        /// <summary>
        /// Default alarms: alert outside 4..6, alarm outside 3..7. A reading above the Y axis is
        /// drawn one unit past its top yet still counts as an alarm.
        /// </summary>
        [Fact]
        public void UpdateDisplay_ColoursEachReadingByTheAlarmLimits()
        {
            Chart chart = NewChart();
            ChartManagerClass charts = NewManager(chart, ChartDisplayTypes.ProfileWithZones, 5, 10);
            charts.Plot(0, new object[] { 5f, 6.5f, 3.5f, 12f, 2f }, 5);
            charts.Plot(1, 5.2f, 10);

            charts.UpdateDisplay();

            Series profile = chart.Series["Series0_1"];
            Assert.Equal(new[] { StatusColours.Okay, StatusColours.Warning, StatusColours.Warning, StatusColours.Alarm, StatusColours.Alarm },
                profile.Points.Select(p => p.Color).ToArray());
            Assert.Equal(11, profile.Points[3].YValues[0], 2);
            Assert.Equal(new[] { 1, 2, 2 }, new[] { charts.AlarmCounts[0].Ok, charts.AlarmCounts[0].Alert, charts.AlarmCounts[0].Alarm });
            Assert.NotEqual("", charts.AlarmCounts[0].AlarmState);
            Assert.Equal(new[] { 1, 0, 0 }, new[] { charts.AlarmCounts[1].Ok, charts.AlarmCounts[1].Alert, charts.AlarmCounts[1].Alarm });
            Assert.Equal("", charts.AlarmCounts[1].AlarmState);
            Assert.Equal(new double[] { 7, 3, 6, 4 }, chart.ChartAreas[0].AxisY.StripLines.Select(l => l.IntervalOffset).ToArray());
        }

        class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            readonly double eps;
            public Tolerance(double eps) { this.eps = eps; }
            public bool Equals(double a, double b) => Math.Abs(a - b) < eps;
            public int GetHashCode(double d) => 0;
        }
    }
}
