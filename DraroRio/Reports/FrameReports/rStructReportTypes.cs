using DraroRio.Database;

namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Report types of tblRoll.ReportType as the report browser reads them: a live (scanned
    /// profile) report.
    /// </summary>
    public enum rStructReportTypes
    {
        Live = DbSchema.REPORT_TYPE_PROFILE
    }
}
