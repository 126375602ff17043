/*
 * Bundles the values for one roll report reading into an object that is read-only outside itself.
 * Every property is set only by the constructor through a private setter. Optional arguments
 * default to empty web-length strings, zero position and zones, no zone array, precision 3 and
 * ClearOld true.
 */
namespace DraroRio.Reports.FrameReports
{
    /// <summary>
    /// Makes it easier to pass arguments when plotting a roll report
    /// </summary>
    public class RollReportReadingArgs
    {
        /// <summary>
        /// Positional callers must follow the parameter order: MaxLimit and MinLimit come before
        /// MaxAlert and MinAlert, although the properties list the alert values first.
        /// </summary>
        public RollReportReadingArgs(int ChannelNo, int ReadingType, float Reading, float MaxRange, float MinRange, float MaxLimit, float MinLimit, float MaxAlert, float MinAlert, float Target, string Weblength = "", string WeblengthUnits = "", float WebPosition = 0, int NoOfZones = 0, object[] ZoneValues = null, byte Precision = 3,bool ClearOld=true)
        {
            this.ReadingType = ReadingType;
            this.ChannelNo = ChannelNo;
            this.Reading = Reading;
            this.MaxRange = MaxRange;
            this.MinRange = MinRange;
            this.MaxLimit = MaxLimit;
            this.MinLimit = MinLimit;
            this.MaxAlert = MaxAlert;
            this.MinAlert = MinAlert;
            this.Target = Target;
            this.Weblength = Weblength;
            this.WebPosition = WebPosition;
            this.NoOfZones = NoOfZones;
            // The caller's array reference is stored as given, so later changes to that array show
            // through ZoneValues.
            this.ZoneValues = ZoneValues;
            this.WeblengthUnits = WeblengthUnits;
            this.Precision = Precision;
            this.ClearOld = ClearOld;
        }
        public int ChannelNo { get; private set; }
        public int ReadingType { get; private set; }
        public float Reading { get; private set; }
        public float MaxRange { get; private set; }
        public float MinRange { get; private set; }
        public float MaxAlert { get; private set; }
        public float MinAlert { get; private set; }
        public float MaxLimit { get; private set; }
        public float MinLimit { get; private set; }
        public float Target { get; private set; }
        public string Weblength { get; private set; }
        public string WeblengthUnits { get; private set; }
        public float WebPosition { get; private set; }
        public int NoOfZones { get; private set; }
        public object[] ZoneValues { get; private set; }
        public byte Precision { get; private set; }
        public bool ClearOld { get; private set; }

    }
}
