namespace DraroRio.UnitStructures
{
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
}
