// Stand-in for the tool base of the Steema TeeChart library (no package registry serves TeeChart):
// Tool, ScrollPager and GanttBarPart, with only the members 013's fragments use.
namespace Steema.TeeChart.Tools
{
	public class Tool
	{
		private bool active = true;

		public Chart Chart;

		public Tool(Chart c)
		{
			Chart = c;
			if (c != null)
				c.Tools.Add(this);
		}

		public bool Active { get { return active; } set { SetActive(value); } }

		protected virtual void SetActive(bool value)
		{
			active = value;
		}

		public virtual string Description { get { return GetType().Name; } }

		public virtual string Summary { get { return ""; } }
	}

	public class ScrollPager : Tool
	{
		public ScrollPager(Chart c) : base(c) { }
	}

	// Its members are not named in 013's files.
	public enum GanttBarPart { }
}
