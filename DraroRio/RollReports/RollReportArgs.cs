/*
 * Carries a report's header details: a report type byte, a timestamp, the recipe and constituent
 * names, and left and right indicator strings. Every setter is private, so the values stay fixed
 * after construction.
 */
namespace DraroRio.RollReports
{
	public class RollReportArgs
	{
		public RollReportArgs(byte ReportType, string TimerStamp, string RecipeName, string ConstituentName, string LeftIndicator, string RightIndicator)
		{
			this.ReportType = ReportType;
			this.TimerStamp = TimerStamp;
			this.RecipeName = RecipeName;
			this.ConstituentName = ConstituentName;
			this.LeftIndicator = LeftIndicator;
			this.RightIndicator = RightIndicator;
		}
		public byte ReportType { get; private set; }
		public string TimerStamp { get; private set; }
		public string RecipeName { get; private set; }
		public string ConstituentName { get; private set; }
		public string LeftIndicator { get; private set; }
		public string RightIndicator { get; private set; }
	}
}
