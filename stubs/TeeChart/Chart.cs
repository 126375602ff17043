// Stand-in for the chart core of the Steema TeeChart library (no package registry serves TeeChart):
// Chart, its axes, titles, legend, panel and walls, and Utils, with only the members that 013's
// fragments use. It holds values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

namespace Steema.TeeChart
{
	public enum ThemeType { Andros, Business, Flat, Random }

	public enum LegendAlignments { Left, Right, Top, Bottom }

	public enum AxisLabelStyle { Text, Value }

	/// <summary>The control that shows a chart.</summary>
	public interface IChart
	{
		bool IsDesignMode { get; }
		Control GetControl();
	}

	public class Chart
	{
		internal SeriesCollection series = new SeriesCollection();
		internal Axes axes;
		internal ThemeType _currentTheme;

		public Chart()
		{
			axes = new Axes(this);
		}

		public SeriesCollection Series { get { return series; } }
		public Axes Axes { get { return axes; } }
		public IChart Parent { get; set; }
		public ChartAspect Aspect = new ChartAspect();
		public Title Header = new Title();
		public Title Footer = new Title();
		public ChartWalls Walls = new ChartWalls();
		public ChartPanel Panel = new ChartPanel();
		public Legend Legend = new Legend();
		public List<Tool> Tools = new List<Tool>();

		// Nothing is drawn, so there is nothing to repaint.
		public void Invalidate() { }
	}

	public class SeriesCollection : List<Series> { }

	public class ChartAspect
	{
		public bool View3D = true;
	}

	public class ChartWalls
	{
		public ChartWall Back = new ChartWall();
	}

	public class ChartWall
	{
		public Gradient Gradient = new Gradient();
	}

	public class ChartPanel
	{
		public int BorderRound;
		public bool Visible = true;
		public ChartPen Pen = new ChartPen();
		public ChartBrush Brush = new ChartBrush { Color = Color.White };
		public Shadow Shadow = new Shadow();
		public Gradient Gradient = new Gradient();
	}

	public class Title
	{
		internal bool visible = true;
		public string[] Lines = new string[0];
		public ChartFont Font = new ChartFont();

		public string Text
		{
			get { return string.Join("\n", Lines); }
			set { Lines = value.Split('\n'); }
		}
	}

	public class Legend
	{
		public bool Visible = true;
		public LegendAlignments Alignment = LegendAlignments.Right;
		public ChartFont Font = new ChartFont();
		public Gradient Gradient = new Gradient();
	}

	public class Axes
	{
		public Axis Left, Right, Top, Bottom;
		public DepthAxis Depth, DepthTop;
		public CustomAxes Custom;

		internal Axes(Chart c)
		{
			Left = new Axis(false, false, c) { name = "Left" };
			Right = new Axis(false, true, c) { name = "Right" };
			Top = new Axis(true, true, c) { name = "Top" };
			Bottom = new Axis(true, false, c) { name = "Bottom" };
			Depth = new DepthAxis(false, false, c) { name = "Depth" };
			DepthTop = new DepthAxis(false, true, c) { name = "DepthTop" };
			Custom = new CustomAxes { Chart = c };
		}

		/// <summary>The six standard axes and the custom ones.</summary>
		public int Count { get { return 6 + Custom.Count; } }
	}

	public class AxisLabels
	{
		public ChartFont Font = new ChartFont();
	}

	public class Axis
	{
		internal Chart chart;
		internal bool bVisible = true;
		internal bool inverted;
		internal string name = "";

		public Axis(Chart c) : this(false, false, c) { }

		public Axis(bool horiz, bool isOtherSide, Chart c)
		{
			Horizontal = horiz;
			OtherSide = isOtherSide;
			chart = c;
		}

		public Chart Chart { get { return chart; } set { chart = value; } }
		public bool Horizontal { get; set; }
		public bool OtherSide { get; set; }
		public bool IsDepthAxis { get; set; }
		public AxisLabels Labels = new AxisLabels();
		public Title Title = new Title();
		public double StartPosition, EndPosition = 100, Position;
		public double Increment;
		public int MinorTickCount;

		public bool Visible { get { return bVisible; } set { bVisible = value; } }

		public bool Inverted { get { return inverted; } set { SetInverted(value); } }

		protected virtual void SetInverted(bool value)
		{
			inverted = value;
		}

		protected void SetBooleanProperty(ref bool variable, bool value)
		{
			variable = value;
		}

		// Axis positions are worked out when drawing, which the stand-in does not do.
		internal void SetCalcPosValue() { }

		protected virtual AxisLabelStyle InternalCalcLabelStyle()
		{
			return AxisLabelStyle.Value;
		}

		public string TitleOrName()
		{
			return Title.Text.Length > 0 ? Title.Text : name;
		}

		public override string ToString()
		{
			return TitleOrName();
		}

		internal void OnDisposing() { }

		public void Dispose() { }
	}

	public static class Utils
	{
		public static readonly Color EmptyColor = Color.Empty;

		public static Color FromArgb(int red, int green, int blue)
		{
			return Color.FromArgb(red, green, blue);
		}

		public static int Round(double value)
		{
			return (int)Math.Round(value);
		}

		/// <summary>A date held as a double (OLE automation date).</summary>
		public static System.DateTime DateTime(double value)
		{
			return System.DateTime.FromOADate(value);
		}

		/// <summary>"AARRGGBB", or "RRGGBB" without alpha.</summary>
		public static string ColorToHex(Color color, bool alpha)
		{
			return (alpha ? color.A.ToString("X2") : "") + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}

		public static string ColorToHex(Color color)
		{
			return ColorToHex(color, true);
		}

		public static Color HexToColor(string hex)
		{
			return Color.FromArgb(int.Parse(hex, NumberStyles.HexNumber));
		}

		public static string[] ColorArrayToHexArray(Color[] colors)
		{
			return Array.ConvertAll(colors, c => ColorToHex(c));
		}
	}
}
