/*
 * Carries one reading with its limits, alert levels and target as read-only properties, plus
 * optional web and zone details.
 */
namespace DraroRio.RollReports
{
	public class RollReportReadingArgs
	{
		/// <summary>
		/// Callers without web or zone data can omit the trailing arguments, which leaves Weblength
		/// empty, WebPosition and NoOfZones at zero, and ZoneValues null; NoOfZones is not checked
		/// against the array's length.
		/// </summary>
		public RollReportReadingArgs(float Reading, float MaxLimit, float MinLimit, float MaxAlert, float MinAlert, float Target, string Weblength = "", float WebPosition = 0f, int NoOfZones = 0, object[] ZoneValues = null)
		{
			this.Reading = Reading;
			this.MaxLimit = MaxLimit;
			this.MinLimit = MinLimit;
			this.MaxAlert = MaxAlert;
			this.MinAlert = MinAlert;
			this.Target = Target;
			this.Weblength = Weblength;
			this.WebPosition = WebPosition;
			this.NoOfZones = NoOfZones;
			this.ZoneValues = ZoneValues;
		}

		public float Reading { get; private set; }
		public float MaxLimit { get; private set; }
		public float MinLimit { get; private set; }
		public float MaxAlert { get; private set; }
		public float MinAlert { get; private set; }

		public float Target { get; private set; }
		public string Weblength { get; private set; }
		public float WebPosition { get; private set; }

		public int NoOfZones { get; private set; }
		public object[] ZoneValues { get; private set; }
	}
}
