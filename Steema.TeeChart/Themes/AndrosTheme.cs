using System.Drawing;

#if TRIAL
using System.Windows.Forms;
#endif

namespace Steema.TeeChart.Themes
{
	/// <summary>
	/// The TeeChart,Andros theme represent a clean modern Looking chart which resembles many 
	/// of the most popular Looking websites.
	/// </summary>
	public class AndrosTheme : TeeChartTheme
	{
		/// <summary>
		/// Constructor method. Call IChart.Themes.Add to create a new theme component
		/// </summary>
		public AndrosTheme()
			: this(null)
		{
		}

		/// <summary>
		/// Default constructor method. Call IChart.Themes.Add to create a new theme component
		/// </summary>
		/// <param name="c"></param>
		public AndrosTheme(Chart c)
			: base(c)
		{
			UseXML = false;
		}

		public override string ToString()
		{
			return Texts.AndrosTheme;
		}

		public override void Apply()
		{
			Chart._currentTheme = ThemeType;

			if (DoXML())
			{
				base.Apply();
			}
			else
			{
				Steema.TeeChart.Themes.Theme.ApplyFromResource(Chart, "AndrosTheme");
				SetDefaultValues();
			}
		}

		public override Steema.TeeChart.ThemeType ThemeType
		{
			get
			{
				return Steema.TeeChart.ThemeType.Andros;
			}
		}

		protected internal override void SetDefaultValues()
		{
			base.SetDefaultValues();

			ThemeProperties.Instance.SeriesMarksArrowVisible = false;
			ThemeProperties.Instance.SeriesMarksArrowLength = -2;
			ThemeProperties.Instance.SeriesMarksBackColor = "00000000";
			ThemeProperties.Instance.SeriesMarksFrameColor = "00000000";
			ThemeProperties.Instance.SeriesMarksFontColor = "FFFFFFFF";
			ThemeProperties.Instance.Palette = Utils.ColorArrayToHexArray(Theme.SeawashPalette);
			ThemeProperties.Instance.AspectSmoothingMode = "HighQuality";
			ThemeProperties.Instance.AspectTextRenderingHint = "ClearTypeGridFit";
			ThemeProperties.Instance.AxisAxisPenColor = "FF404040";
			ThemeProperties.Instance.AxisGridColor = "FFA9A9A9";
			ThemeProperties.Instance.AxisGridStyle = "Solid";
			ThemeProperties.Instance.AxisLabelsFontName = "Verdana";
			ThemeProperties.Instance.AxisTicksInnerColor = "FFA9A9A9";
			ThemeProperties.Instance.AxisTicksLength = 4;
			ThemeProperties.Instance.AxisTitleFontName = "Verdana";
			ThemeProperties.Instance.HeaderFontColor = "FF000080";
			ThemeProperties.Instance.HeaderFontName = "Verdana";
			ThemeProperties.Instance.HeaderPenVisible = true;
			ThemeProperties.Instance.LegendFontName = "Verdana";
			ThemeProperties.Instance.LegendSymbolPenVisible = true;
			ThemeProperties.Instance.PanelColor = "FFFFFFFF";
			ThemeProperties.Instance.PanelGradientVisible = false;
			ThemeProperties.Instance.PanelGradientEndColor = "FFFFFFFF";
			ThemeProperties.Instance.PanelGradientMiddleColor = "FFEAEAEA";
			ThemeProperties.Instance.PanelGradientStartColor = "FFEAEAEA";
			ThemeProperties.Instance.PanelGradientVisible = true;
			ThemeProperties.Instance.SeriesMarksFontName = "Verdana";
			ThemeProperties.Instance.SeriesMarksArrowVisible = false;
			ThemeProperties.Instance.SeriesMarksArrowLength = 8;
			ThemeProperties.Instance.SeriesMarksFollowSeriesColor = true;
			ThemeProperties.Instance.SeriesMarksTransparent = true;
			ThemeProperties.Instance.SeriesMarksShadowVisible = false;

			if (Chart != null)
			{
				Chart.Aspect.View3D = false;

				foreach (Steema.TeeChart.Styles.Series series in Chart.Series)
				{
					series.Marks.Shadow.Visible = false;
					series.Marks.FollowSeriesColor = true;
					series.Marks.Transparent = true;
					series.Marks.Arrow.Visible = false;
					series.Marks.ArrowLength = 8;

					if (!series.ColorEach)
					{
						series.Marks.Brush.Color = Utils.EmptyColor;
						series.Marks.Brush.Color = series.Color;
					}
				}
			}
		}

		protected internal override void ChangeSeries(Steema.TeeChart.Styles.Series ChartSeries)
		{
			ChartSeries.Marks.ArrowLength = ThemeProperties.Instance.SeriesMarksArrowLength;
			ChartSeries.Marks.Transparent = ThemeProperties.Instance.SeriesMarksTransparent;
			ChartSeries.Marks.Shadow.Visible = ThemeProperties.Instance.SeriesMarksShadowVisible;
			ChartSeries.Marks.Arrow.Visible = ThemeProperties.Instance.SeriesMarksArrowVisible;

			if (ThemeProperties.Instance.SeriesMarksFollowSeriesColor && (!ChartSeries.ColorEach))
			{
				ChartSeries.Marks.FollowSeriesColor = true;
				ChartSeries.Marks.Color = ChartSeries.Color;
				ChartSeries.Marks.Pen.Color = ChartSeries.Color;
			}
			else
			{
				ChartSeries.Marks.Color = Utils.HexToColor(ThemeProperties.Instance.SeriesMarksBackColor);
				ChartSeries
					.Marks.Pen.Color = Utils.HexToColor(ThemeProperties.Instance.SeriesMarksFrameColor);
			}
		}
	}
}
