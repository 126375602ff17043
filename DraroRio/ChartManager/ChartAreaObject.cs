/*
 * Pairs a Chart with the index of one of its chart areas, an enabled flag and a display type, so
 * series builders can reach that area through Chart.ChartAreas[Index].
 */
namespace DraroRio.ChartManager
{
    using System.Windows.Forms.DataVisualization.Charting;

    public class ChartAreaObject
    {
        public Chart Chart { get; private set; }
        public int Index { get; set; }
        public bool Enabled { get; set; }
        public ChartDisplayTypes DisplayType { get; set; }
        /// <summary>
        /// Not set by the constructor; series builders write their series indices through
        /// SeriesGroup.SeriesInfo, so it must be assigned before they build.
        /// </summary>
        public SeriesCollection SeriesGroup;

        public ChartAreaObject(Chart chart, int index, ChartDisplayTypes displayType, bool enabled = true)
        {
            this.Chart = chart;
            this.Index = index;
            this.Enabled = enabled;
            this.DisplayType = displayType;
        }
    }
}
