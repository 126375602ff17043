/*
 * Picks the series manager subclass for a chart area by switching on the holder's display type,
 * and passes that same holder to the chosen constructor.
 */
namespace DraroRio.ChartManager
{
    public static class SeriesManagerFactory
    {

        public static SeriesManager GetInstance(ChartAreaHolder chartHolder)
        {

            switch (chartHolder.DisplayType)
            {
                case ChartDisplayTypes.TrendWithTime:
                    return new SeriesTrendTime(chartHolder);

                case ChartDisplayTypes.ProfileWithDistance:
                    return new SeriesProfileDistance(chartHolder);

                case ChartDisplayTypes.StaticSensorTrendWithTime:
                    return new SeriesStaticSensorTrend(chartHolder);

                // Any display type not listed above gets the profile-zones manager.
                default:
                    return new SeriesProfileZones(chartHolder);
            }

        }
    }
}
