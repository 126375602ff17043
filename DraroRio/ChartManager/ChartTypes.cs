namespace DraroRio.ChartManager
{
    /// <summary>
    /// What a chart area shows; ChartAxisFactory and SeriesManagerFactory pick the axes and series
    /// from it.
    /// </summary>
    public enum ChartDisplayTypes
    {
        Disabled,
        TrendWithTime,
        ProfileWithDistance,
        ProfileWithZones,
        StaticSensorTrendWithTime
    }

    public enum AxisPlane
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Kind of data in a chart area, as ChartManagerClass.ChartType returns it (0 profile, 1 trend,
    /// like the constituent types of the older ScanCharts1).
    /// </summary>
    public enum ChartDataTypes : byte
    {
        Profile = 0,
        Trend = 1,
        Error = 0xFF
    }
}
