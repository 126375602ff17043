namespace DraroRio.DataTypes
{
    /// <summary>
    /// What the roll logger does next (ScanLogReport.NextLogAction); a new logger starts a new log.
    /// </summary>
    public enum LoggingActions
    {
        StartNewLog
    }
}
