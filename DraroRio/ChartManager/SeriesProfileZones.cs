/*
 * Builds two series in one chart area: a green gradient series seeded with a point at (0,0), kept
 * as SeriesInfo.Main, and a white spline, kept as SeriesInfo.History. The constructor sets
 * AreaIndex before CreateSeries because both series are placed and named by it.
 */
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace DraroRio.ChartManager
{
   public class SeriesProfileZones : SeriesManager
   {
      public SeriesProfileZones(ChartAreaHolder chart):base(chart)
      {
         AreaIndex = chart.AreaIndex;
         CreateSeries();
      }

      protected override void CreateSeries()
      {
         ClearSeries();
         CreateProfileSeries();
         CreateHistorySeries();
      }

      /// <summary>
      /// Only the history spline takes the width; the profile series keeps its default border.
      /// </summary>
      public override void SetTraceWidth(int Width)
      {
         if (SeriesInfo.History != null) SeriesInfo.History.BorderWidth = Width;
      }

      private void CreateProfileSeries()
      {
         DataPoint pt = new DataPoint(0.0,0.0);
         Series ser = new Series();
         
         ser.BackGradientStyle = GradientStyle.LeftRight;
         ser.BackSecondaryColor = Color.DarkGreen;
         ser.ChartArea = ChartHolder.Chart.ChartAreas[AreaIndex].Name;
         ser.Color = System.Drawing.Color.LimeGreen;
         // A PointWidth of 0.95 lets each point's bar fill almost its whole slot.
         ser.CustomProperties = "PointWidth=0.95";
         ser.MarkerSize = 22;
         // Area 2 gives "Series2_1" here and "Series2_2" for history, keeping names unique across
         // areas.
         ser.Name = "Series" + AreaIndex +"_1";
         ser.Points.Add(pt);
         ser.ShadowOffset = 1;
         
         ChartHolder.Chart.Series.Add(ser);
         SeriesInfo.Main = ser;
      }

      private void CreateHistorySeries()
      {
         Series ser = new Series();
         
         ser.ChartArea = ChartHolder.Chart.ChartAreas[AreaIndex].Name;

         ser.ChartType = SeriesChartType.Spline;
         ser.Color = Color.White;
         ser.Name = "Series" + AreaIndex +"_2";
         
         ChartHolder.Chart.Series.Add(ser);
         SeriesInfo.History = ser;
      }

   }
}
