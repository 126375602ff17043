/*
 * Builds the two chart series for the chart area whose index comes from the holder. The main
 * series has a lime-to-dark-green gradient and starts with one point at (0,0). The history series
 * is a white spline with no points. The constructor stores AreaIndex before CreateSeries runs,
 * because both builders find their chart area by that index and build series names from it.
 * CreateSeries calls ClearSeries before it creates either series. SetTraceWidth changes only the
 * history series border and does nothing while that series is null.
 */
using System.Windows.Forms.DataVisualization.Charting;


namespace DraroRio.ChartManager {
    //------------------------------------------------------
    public class SeriesProfileDistance : SeriesManager {
        //------------------------------------------------------
        // Constructor
        public SeriesProfileDistance(ChartAreaHolder chart)
            : base(chart) {
            // Must come before CreateSeries, since every ChartAreas lookup and series name below
            // reads AreaIndex.
            AreaIndex = chart.AreaIndex;
            CreateSeries();
        }       // end constructor


        //------------------------------------------------------
        // Methods
        protected override void CreateSeries() {
            ClearSeries();
            CreateProfileSeries();
            CreateHistorySeries();
        }       // end CreateSeries


        public override void SetTraceWidth(int Width) {
            if (SeriesInfo.History != null) {
                SeriesInfo.History.BorderWidth = Width;
            }
        }       // end SetTraceWidth


        //------------------------------------------------------
        private void CreateProfileSeries() {
            // The series is seeded with this single (0,0) point, so it holds one point before any
            // data arrives.
            DataPoint Point = new DataPoint(0.0, 0.0);
                
                // For AreaIndex 2 this series is named "Series2_1" and the history series
                // "Series2_2", so each area gets its own pair of names.
                Series Profile_Series = new Series {
                    BackGradientStyle = GradientStyle.LeftRight,
                    BackSecondaryColor = System.Drawing.Color.DarkGreen,
                    ChartArea = ChartHolder.Chart.ChartAreas[AreaIndex].Name,
                    Color = System.Drawing.Color.LimeGreen,
                    CustomProperties = @"PointWidth=0.95",
                    MarkerSize = 22,
                    Name = "Series" + AreaIndex.ToString() + "_1",
                    ShadowOffset = 1
                };
                Profile_Series.Points.Add(Point);
                ChartHolder.Chart.Series.Add(Profile_Series);
                SeriesInfo.Main = Profile_Series;
        }       // end CreateProfileSeries


        private void CreateHistorySeries() {
            DataPoint Point = new DataPoint (0.0, 0.0);

            // Unlike the main series, no point is added here, so the history series starts empty.
            Series History_Series = new Series {
                ChartArea = ChartHolder.Chart.ChartAreas[AreaIndex].Name,
                ChartType = SeriesChartType.Spline,
                Color = System.Drawing.Color.White,
                Name = "Series" + AreaIndex.ToString() + "_2"
            };
                ChartHolder.Chart.Series.Add(History_Series);
                SeriesInfo.History = History_Series;
        }       // end CreateHistorySeries

    }	// end class


}	// end namespace
