/*
 * Builds the chart axis object for a given plane and display type, and gives each axis a fixed
 * divisor. Horizontal axes get 4, except plain time trends, which get 10. The vertical axis gets 5
 * in every case.
 */
namespace DraroRio.ChartManager
{
    public static class ChartAxisFactory
    {
        #region Divisors
        private const byte CHART_X_TREND_DIVISOR = 10;
        private const byte CHART_X_ZONES_DIVISOR = 4;
        private const byte CHART_Y_RANGE_DIVISOR = 5;
        #endregion
        public static ChartAxisBase GetInstance(AxisPlane plane, ChartDisplayTypes displayType )
        {
            switch (plane)
            {
                case (AxisPlane.Horizontal):
                    switch (displayType)
                    {
                        case (ChartDisplayTypes.ProfileWithZones):
                            return new ChartAxisProfileX(CHART_X_ZONES_DIVISOR);
                        case (ChartDisplayTypes.TrendWithTime):
                            return new ChartAxisTrendX(CHART_X_TREND_DIVISOR);
                        case (ChartDisplayTypes.StaticSensorTrendWithTime):
                            // The static sensor trend gets the zones divisor (4), not the trend
                            // divisor (10) used by the plain trend.
                            return new ChartAxisStaticTrendX(CHART_X_ZONES_DIVISOR);
                        default:
                            // Any display type not listed above falls back to a distance axis.
                            return new ChartAxisDistanceX(CHART_X_ZONES_DIVISOR);
                    }
                // Every plane other than Horizontal lands here, so it builds a vertical axis.
                default:
                    switch (displayType)
                    {
                        // Both trend types share the trend Y axis. Every other type, profiles
                        // included, gets the profile Y axis.
                        case (ChartDisplayTypes.TrendWithTime):
                        case (ChartDisplayTypes.StaticSensorTrendWithTime):
                            return new ChartAxisTrendY(CHART_Y_RANGE_DIVISOR);
                        default:
                            return new ChartAxisProfileY(CHART_Y_RANGE_DIVISOR);
                    }
            }

        }


    }
};
