namespace DraroRio.UnitStructures
{
    /// <summary>
    /// Objects of a unit (CommsInterface.UnitDetails): the reflectance (NIR) sensor is object 1.
    /// </summary>
    public enum UnitIndex
    {
        Reflectance = 1
    }

    /// <summary>
    /// The sensor's readings (SensorClass.Constituent): constituents 0-2 and the temperature (3).
    /// </summary>
    public enum Constituents
    {
        Moisture = 0,
        Constituent1 = 1,
        Constituent2 = 2,
        Temperature = 3
    }

    /// <summary>
    /// The sensor's filter signals (CommsInterface.FilterArray, "FILTER?*"): internal and
    /// external signal of each of the six filters in turn.
    /// </summary>
    public enum FilterPosition
    {
        F1Int, F1Ext, F2Int, F2Ext, F3Int, F3Ext, F4Int, F4Ext, F5Int, F5Ext, F6Int, F6Ext
    }
}
