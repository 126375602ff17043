// Stand-in for the function classes of the Steema TeeChart library (no package registry serves
// TeeChart) that 013's function editors edit, with only the members they use.
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Functions
{
	public class Function { }

	public class RVIFunction : Function
	{
		public ChartPen SignalPen = new ChartPen();
	}

	// Its members are not named in 013's files.
	public enum CMFStyle { }

	public class MoneyFlowFunction : Function
	{
		public CMFStyle CMFStyle;
		public ChartPen AreaPen = new ChartPen(), HistogramPen = new ChartPen();
	}
}
