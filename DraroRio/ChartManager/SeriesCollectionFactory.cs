/*
 * Picks which SeriesCollection subtype to build from the chart area's DisplayType, and passes the
 * same ChartAreaObject to its constructor.
 */
namespace DraroRio.ChartManager
{
    public static class SeriesCollectionFactory
    {
        public static SeriesCollection GetInstance(ChartAreaObject chartHolder)
        {
            switch (chartHolder.DisplayType)
            {
                case ChartDisplayTypes.TrendWithTime:
                    return new ChartTrend(chartHolder);

                case ChartDisplayTypes.ProfileWithDistance:
                    return new ChartProfileDistance(chartHolder);

                // Any DisplayType other than the two cases above gets ChartProfileZones.
                default:
                    return new ChartProfileZones(chartHolder);
            }
        }
    }
}
