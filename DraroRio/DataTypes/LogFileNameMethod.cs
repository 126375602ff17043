namespace DraroRio.DataTypes
{
    /// <summary>
    /// How roll report titles are numbered (GeneralSettings.LogNameMethod): AutoCustomWithIndex
    /// appends the unit's file index, ManualPeriodically keeps the time stamp and counts the rolls
    /// of an order (ReportCounter).
    /// </summary>
    public enum LogFileNameMethod
    {
        AutoCustomWithIndex,
        ManualPeriodically
    }
}
