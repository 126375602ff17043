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
    /// Scan state (Frame.ScanState) while the control state is AUTO: the sensor sweeps between
    /// the motor and idler edges, profiling on the way out and in.
    /// </summary>
    public enum AutoScanState : byte
    {
        HOME = 1,
        FIND_MOTOR_EDGE_DELAY = 2,
        FIND_MOTOR_EDGE = 3,
        SCAN_OUT_EDGE_DELAY = 4,
        SCAN_OUT_PROFILE = 5,
        SCAN_IN_EDGE_DELAY = 6,
        SCAN_IN_PROFILE = 7
    }

    /// <summary>
    /// Scan state (Frame.ScanState) while the control state is FIXED: the sensor moves between
    /// the recipe's motor and idler positions.
    /// </summary>
    public enum FixedScanState : byte
    {
        HOME = 1,
        FIND_MOTOR_POS = 2,
        SCAN_MOTOR_POS = 3,
        SCAN_MOTOR_POS_DELAY = 4,
        SCAN_IDLER_POS = 5,
        SCAN_IDLER_POS_DELAY = 6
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
