/*
 * Holds a chart with its area index, enabled flag and display type, plus a horizontal and a
 * vertical axis object that match that type. The constructor and SetDisplayType both get these
 * axes from ChartAxisFactory, so the axes follow the current display type. SeriesGroup is not set
 * here and stays null until it is assigned.
 */
using System.Windows.Forms.DataVisualization.Charting;
using ClassDef;

namespace DraroRio.ChartManager
{
    public class ChartAreaHolder
    {
        public System.Windows.Forms.DataVisualization.Charting.Chart Chart { get; private set; }
        public int AreaIndex { get; set; }
        public bool Enabled { get; set; }
        public ChartDisplayTypes DisplayType { get; private set; }

        public ChartAxisBase AxisX;
        public ChartAxisBase AxisY;
        public SeriesManager SeriesGroup;

        // Constructor
        public ChartAreaHolder(System.Windows.Forms.DataVisualization.Charting.Chart chart, int areaIndex, ChartDisplayTypes displayType, bool enabled = true)
        {
            Chart = chart;
            AreaIndex = areaIndex;
            Enabled = enabled;
            DisplayType = displayType;
            AxisX = ChartAxisFactory.GetInstance(AxisPlane.Horizontal, displayType);
            AxisY = ChartAxisFactory.GetInstance(AxisPlane.Vertical, displayType);
        }

        /// <summary>
        /// The DisplayType setter is private, so changing the type has to go through this method,
        /// which fetches AxisX and AxisY again for the new type.
        /// </summary>
        public void SetDisplayType(ChartDisplayTypes displayType)
        {
            DisplayType = displayType;
            AxisX = ChartAxisFactory.GetInstance(AxisPlane.Horizontal, displayType);
            AxisY = ChartAxisFactory.GetInstance(AxisPlane.Vertical, displayType);
        }
    }
}
