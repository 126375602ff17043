// Stand-in for the series styles of the Steema TeeChart library (no package registry serves TeeChart):
// the Series base that holds a series' values, labels and formats, the styles 013's fragments name,
// and the gauge and polar bases of ClockGauge and Custom2DPolar. Only the members the fragments use;
// nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Functions;

namespace Steema.TeeChart.Styles
{
	public class ValueList
	{
		public double[] Value = new double[0];
		public bool DateTime;

		public double this[int index]
		{
			get { return Value[index]; }
			set { Value[index] = value; }
		}

		internal void Add(double value)
		{
			Array.Resize(ref Value, Value.Length + 1);
			Value[Value.Length - 1] = value;
		}
	}

	public class SeriesMarks
	{
		public bool Visible, Transparent, FollowSeriesColor;
		public int ArrowLength;
		public ChartPen Arrow = new ChartPen();
		public ChartPen Pen = new ChartPen();
		public ChartBrush Brush = new ChartBrush { Color = Color.White };
		public Shadow Shadow = new Shadow();

		public Color Color { get { return Brush.Color; } set { Brush.Color = value; } }
	}

	public enum PointerStyles { Rectangle, Circle, DiagCross, PolishedSphere, SmallDot, Nothing, LeftTriangle, RightTriangle, Hexagon }

	public class SeriesPointer
	{
		public int HorizSize = 4, VertSize = 4;
		public PointerStyles Style;
	}

	public class Series
	{
		internal Chart chart;
		internal bool bActive = true;
		// mandatory: the Y values; notMandatory: the X values.
		internal ValueList mandatory = new ValueList();
		internal ValueList notMandatory = new ValueList();

		public string Title;
		public Color Color = Color.Empty;
		public bool ColorEach;
		public List<string> Labels = new List<string>();
		public SeriesMarks Marks = new SeriesMarks();
		public Axis CustomVertAxis, CustomHorizAxis;
		public Function Function;

		public Series(Chart c)
		{
			if (c != null)
				SetChart(c);
		}

		protected virtual void SetChart(Chart c)
		{
			chart = c;
			c.series.Add(this);
		}

		public int Count { get { return mandatory.Value.Length; } }

		public void Add(double x, double y, string text = "")
		{
			notMandatory.Add(x);
			mandatory.Add(y);
			Labels.Add(text);
		}

		// The stand-in holds no colour per point.
		public Color ValueColor(int index)
		{
			return Color;
		}

		public static bool HasColors(Series s)
		{
			return false;
		}

		/// <summary>True when the X values are not just the point indexes.</summary>
		public static bool HasNoMandatoryValues(Series s)
		{
			for (int t = 0; t < s.Count; t++)
				if (s.notMandatory.Value[t] != t)
					return true;
			return false;
		}

		public static bool HasLabels(Series s)
		{
			return s.Labels.Exists(l => !string.IsNullOrEmpty(l));
		}

		// The stand-in holds no Z values.
		public bool HasZValues { get { return false; } }
		public double MinZValue() { return 0; }
		public double MaxZValue() { return 0; }

		public virtual string Description { get { return GetType().Name; } }

		public virtual void PrepareForGallery(bool isEnabled) { }

		public virtual void GalleryChanged3D(bool is3D)
		{
			chart.Aspect.View3D = is3D;
		}

		public void Repaint()
		{
			if (chart != null)
				chart.Invalidate();
		}

		// The series' name, which the JavaScript export takes as its script variable: its style
		// and number in its chart, as "line1".
		public override string ToString()
		{
			return chart == null ? GetType().Name : GetType().Name.ToLowerInvariant() + (chart.series.IndexOf(this) + 1);
		}
	}

	public class Line : Series { public Line(Chart c) : base(c) { } }
	public class Area : Series { public Area(Chart c) : base(c) { } }
	public class Bar : Series { public Bar(Chart c) : base(c) { } }
	public class HorizLine : Series { public HorizLine(Chart c) : base(c) { } }
	public class HorizArea : Series { public HorizArea(Chart c) : base(c) { } }
	public class HorizBar : Series { public HorizBar(Chart c) : base(c) { } }
	public class Pie : Series { public Pie(Chart c) : base(c) { } }
	public class Donut : Series { public Donut(Chart c) : base(c) { } }
	public class Volume : Series { public Volume(Chart c) : base(c) { } }

	public class Points : Series
	{
		public SeriesPointer Pointer = new SeriesPointer();
		public Points(Chart c) : base(c) { }
	}

	public class Bubble : Series
	{
		public ValueList RadiusValues = new ValueList();
		public Bubble(Chart c) : base(c) { }
	}

	public class Candle : Series
	{
		public ValueList OpenValues = new ValueList(), HighValues = new ValueList(), LowValues = new ValueList(), CloseValues = new ValueList();
		public Candle(Chart c) : base(c) { }
	}

	public class CustomPolar : Series
	{
		public ChartFont CircleLabelsFont = new ChartFont();
		public SeriesPointer Pointer = new SeriesPointer();
		public CustomPolar(Chart c) : base(c) { }
	}

	public class GaugeSeriesPointer : SeriesPointer
	{
		public Gradient Gradient = new Gradient();
		public Shadow Shadow = new Shadow();
	}

	public class ColorLine
	{
		public bool Visible = true;
	}

	public class GaugeFrame
	{
		public ChartBrush MiddleBand = new ChartBrush();
	}

	/// <summary>A round gauge: one value per hand (the series' values).</summary>
	public class CircularGauge : Series
	{
		public GaugeSeriesPointer Hand, Center = new GaugeSeriesPointer();
		public List<double> HandDistances = new List<double>(), HandOffsets = new List<double>();
		public double TotalAngle, RotationAngle, Minimum, Maximum;
		public bool RotateLabels;
		public List<ColorLine> ColorLines = new List<ColorLine>();
		public ChartBrush FaceBrush = new ChartBrush();
		public GaugeFrame Frame = new GaugeFrame();
		public Axis Axis;

		public CircularGauge(Chart c) : base(c)
		{
			Axis = new Axis(c);
			Hand = AddHand(0);
		}

		public GaugeSeriesPointer AddHand(double value)
		{
			mandatory.Add(value);
			HandDistances.Add(0);
			HandOffsets.Add(0);
			return new GaugeSeriesPointer();
		}

		// The gauge keeps its own axis.
		protected bool IsDefaultAxis() { return true; }

		protected virtual void SetAxisOnce() { }

		protected virtual string GetLabel(double value)
		{
			return value.ToString();
		}
	}

	public enum ClockStyles { Arabic, Roman }

	public static class Clock
	{
		public static readonly string[] RomanNumber = { "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X", "XI", "XII" };
	}
}
