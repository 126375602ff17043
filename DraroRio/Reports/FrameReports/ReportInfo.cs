using System.Data;

namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// One roll report as read by Queries.GetReportData: the header and the tables of the roll.
    /// </summary>
    public class ReportInfo
    {
        public ReportInfo(ReportHeader Header, DataSet Data)
        {
            this.Header = Header;
            this.Data = Data;
        }

        public ReportHeader Header { get; private set; }
        public DataSet Data { get; private set; }
    }

    /// <summary>
    /// Tables of a roll report in the order Queries.GetReportData adds them: the roll header,
    /// then stats, trend and profile for each channel.
    /// </summary>
    public enum TableName
    {
        RollStats,
        ChannelStats1, Trend1, Profile1,
        ChannelStats2, Trend2, Profile2,
        ChannelStats3, Trend3, Profile3
    }

    /// <summary>
    /// The DataTable names of a roll report.
    /// </summary>
    public static class TableNames
    {
        public static string Get(TableName Table)
        {
            return Table.ToString();
        }

        public static string Get(int Table)
        {
            return Get((TableName)Table);
        }
    }
}
