namespace DraroRio.UnitStructures
{
    /// <summary>
    /// Scan state (Frame.ScanState) while the control state is PARKING: moving to the park
    /// position, then parked.
    /// </summary>
    public enum ParkScanState : byte
    {
        Parking = 3,
        Parked = 4
    }
}
