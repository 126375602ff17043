namespace DraroRio.UnitStructures
{
    /// <summary>
    /// Control state of a frame as its status reply gives it (DEFS_Scan_403a holds the same
    /// codes; the 4.03a firmware has no PARKING).
    /// </summary>
    public enum ScanControlState : byte
    {
        NONE = 0,
        LIMITS = 1,
        IDLE = 2,
        FIXED = 3,
        AUTO = 4,
        MANUAL = 5,
        PAUSE = 6,
        PARKING = 7,
        HOME = 8,
        MANDP = 9
    }

    /// <summary>
    /// Kind of frame, from its board type (FrameClass.BoardTypeStr).
    /// </summary>
    public enum enFrameType
    {
        NotSet,
        OSP,
        HMR,
        SFC,
        PSCZONE
    }

    /// <summary>
    /// The frame's limit and cell LEDs, in the order of the normal (not reversed) screen.
    /// </summary>
    public enum enFrameLedType : byte
    {
        MotorLimit = 0,
        MotorCell = 1,
        IdlerCell = 2,
        IdlerLimit = 3
    }

    public delegate void RecipeChannelZonesChangedEventDel(object sender, RecipeChannelZonesChangedEventArgs e);
}
