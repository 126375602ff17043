// Stand-in for the theme bases of the Steema TeeChart library (no package registry serves TeeChart):
// Theme, TeeChartTheme and the ThemeProperties that 013's themes set, with only the members they use.
// The library's theme resources and palettes did not come with the files: ApplyFromResource applies
// nothing and the palettes are empty.
using System.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Themes
{
	public class Theme
	{
		public static Color[] SeawashPalette = new Color[0];
		public static Color[] VictorianPalette = new Color[0];

		public static void ApplyFromResource(Chart chart, string name) { }
	}

	public abstract class TeeChartTheme : Theme
	{
		public Chart Chart;
		public bool UseXML = true, SupportsXML = true;

		protected TeeChartTheme(Chart c)
		{
			Chart = c;
		}

		public abstract ThemeType ThemeType { get; }

		protected bool DoXML()
		{
			return UseXML && SupportsXML;
		}

		/// <summary>Sets the theme's values and applies them to each series.</summary>
		public virtual void Apply()
		{
			SetDefaultValues();
			foreach (Series s in Chart.Series)
				ChangeSeries(s);
		}

		public virtual void Apply(Chart c)
		{
			Chart = c;
			Apply();
		}

		protected internal virtual void SetDefaultValues() { }

		protected internal virtual void ChangeSeries(Series ChartSeries) { }
	}

	public class ThemeProperties
	{
		public static readonly ThemeProperties Instance = new ThemeProperties();

		public string[] Palette;
		public bool SeriesMarksArrowVisible, SeriesMarksFollowSeriesColor, SeriesMarksTransparent, SeriesMarksShadowVisible,
			SeriesMarksGradientVisible, HeaderPenVisible, LegendSymbolPenVisible, LegendGradientVisible, PanelGradientVisible,
			PanelPenVisible;
		public int SeriesMarksArrowLength, AxisTicksLength, PanelPenWidth, PanelBorderRound, LegendShadowHeight,
			LegendShadowWidth, AspectColorPaletteIndex;
		public string SeriesMarksBackColor, SeriesMarksFrameColor, SeriesMarksFontColor, SeriesMarksFontName,
			SeriesMarksGradientStartColor, AspectSmoothingMode, AspectTextRenderingHint, AxisAxisPenColor, AxisGridColor,
			AxisGridStyle, AxisLabelsFontName, AxisTicksInnerColor, AxisTitleFontName, HeaderFontColor, HeaderFontName,
			LegendFontName, PanelColor, PanelGradientStartColor, PanelGradientMiddleColor, PanelGradientEndColor,
			PanelBevelOuter, PanelPenColor, WallsLeftColor, WallsRightColor, WallsBackColor, WallsBottomColor;
	}
}
