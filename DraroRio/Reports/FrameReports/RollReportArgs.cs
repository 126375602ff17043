namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Describes a new roll for ScanLogReport.AddRollInfo: its recipe, an optional custom title
    /// (which also names the customer), the channel names in channel order, the frame name and the
    /// texts shown at the two ends of the profile.
    /// </summary>
    public class RollReportArgs
    {
        public RollReportArgs(string RecipeName, string CustomTitle, int RecipeNumber, string[] ChannelNames, string FrameName, string LeftIndicator, string RightIndicator)
        {
            this.RecipeName = RecipeName;
            this.CustomTitle = CustomTitle;
            this.RecipeNumber = RecipeNumber;
            this.ChannelNames = ChannelNames;
            this.FrameName = FrameName;
            this.LeftIndicator = LeftIndicator;
            this.RightIndicator = RightIndicator;
        }
        public string RecipeName { get; private set; }
        public string CustomTitle { get; private set; }
        public int RecipeNumber { get; private set; }
        public string[] ChannelNames { get; private set; }
        public string FrameName { get; private set; }
        public string LeftIndicator { get; private set; }
        public string RightIndicator { get; private set; }
    }
}
