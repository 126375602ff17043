// Stand-in for the drawing formats of the Steema TeeChart library (no package registry serves
// TeeChart): pen, brush, gradient, font and shadow settings, with only the members 013's fragments use.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Steema.TeeChart.Drawing
{
	public class ChartPen
	{
		public Chart Chart;
		public Color Color = Color.Black;
		public bool Visible = true;

		public Pen DrawingPen { get { return new Pen(Color); } }
	}

	public class ChartBrush
	{
		public Color Color;
		public Gradient Gradient = new Gradient();

		public Brush DrawingBrush { get { return new SolidBrush(Color); } }
	}

	public class GradientStyle
	{
		public bool Visible;
	}

	public class Gradient
	{
		public bool Visible;
		public bool UseMiddle;
		public Color StartColor = Color.White, MiddleColor, EndColor = Color.White;
		public LinearGradientMode Direction = LinearGradientMode.Vertical;
		public GradientStyle Style = new GradientStyle();
	}

	public class ChartFont
	{
		public string Name = "Verdana";
		public double Size = 8;
		public bool Bold, Italic;
		public Color Color = Color.Black;
	}

	public class Shadow
	{
		public bool Visible;
		public Color Color = Color.DarkGray;
		public Size Size;
		public int Transparency;
	}
}
