namespace DraroRio.DataTypes
{
    /// <summary>
    /// The last frame event the roll logger saw (ScanLogReport.LastEvent); none until the unit
    /// reports one.
    /// </summary>
    public enum FrameLoggingEvents
    {
        NoneSet
    }
}
