/*
 * Declares an empty report class with only a default constructor.
 */
namespace DraroRio.Reports.FrameReports
{
    public class DataSetTrend
    {
        public DataSetTrend()
        {
        }
    }

}
