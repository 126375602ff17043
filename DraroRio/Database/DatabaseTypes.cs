namespace DraroRio.Database
{
    /// <summary>
    /// Kind of node in the product tree (tblProductGroups.NodeType): a folder that groups other
    /// nodes, or a product whose calibration row is named by ProdDbID.
    /// </summary>
    public enum enNodeType : byte
    {
        Folder,
        ProdDbID
    }

    /// <summary>
    /// Kind of file whose last saved name is kept per product (tblFilenames.ProductType).
    /// </summary>
    public enum ProductType : byte
    {
    }

    /// <summary>
    /// Channel numbers as stored in tblReadings.ChannelNo; the first channel is 0.
    /// </summary>
    public enum ReadingChannel : byte
    {
        eChannelA1 = 0
    }

    /// <summary>
    /// Values of tblReadings.ReadingType: 0 is a profile with zone values, 3 a static reading
    /// (see Queries.GetRollStats).
    /// </summary>
    public enum ReadingType : byte
    {
        Profile = 0,
        Static = 3
    }

    /// <summary>
    /// Values of tblRoll.ReportType.
    /// </summary>
    public enum ReportType : byte
    {
        tblProfile = DbSchema.REPORT_TYPE_PROFILE,
        tblStatic = DbSchema.REPORT_TYPE_STATIC
    }
}
