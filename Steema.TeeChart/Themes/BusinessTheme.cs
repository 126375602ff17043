using System.Drawing;

#if TRIAL
using System.Windows.Forms;
#endif

namespace Steema.TeeChart.Themes
{
	/// <summary>
	/// TeeChart Business theme that makes the chart display Looks like a spreadsheet.
	/// </summary>
	public class BusinessTheme : TeeChartTheme
	{

		/// <summary>
		/// Constructor method. Call IChart.Themes.Add to create a new theme component
		/// </summary>
		public BusinessTheme()
			: this(null)
		{
		}

		/// <summary>
		/// Default constructor method. Call IChart.Themes.Add to create a new theme component
		/// </summary>
		/// <param name="c"></param>
		public BusinessTheme(Chart c)
			: base(c)
		{
			UseXML = false;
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
				Steema.TeeChart.Themes.Theme.ApplyFromResource(Chart, "BusinessTheme");
			}
		}

		public override Steema.TeeChart.ThemeType ThemeType
		{
			get
			{
				return Steema.TeeChart.ThemeType.Business;
			}
		}

		public override string ToString()
		{
			return Texts.BusinessTheme;
		}

		protected internal override void SetDefaultValues()
		{
			base.SetDefaultValues();

			ThemeProperties.Instance.PanelBevelOuter = "None";
			ThemeProperties.Instance.PanelPenVisible = true;
			ThemeProperties.Instance.PanelPenWidth = 6;
			ThemeProperties.Instance.PanelBorderRound = 10;
			ThemeProperties.Instance.PanelPenColor = "FF000080";
			ThemeProperties.Instance.PanelGradientVisible = true;
			ThemeProperties.Instance.PanelGradientEndColor = Utils.ColorToHex(Color.DarkGray);
			ThemeProperties.Instance.LegendShadowHeight = 3;
			ThemeProperties.Instance.LegendShadowWidth = 3;
			ThemeProperties.Instance.LegendGradientVisible = true;
			ThemeProperties.Instance.WallsLeftColor = Utils.ColorToHex(Utils.FromArgb(255, 255, 128));
			ThemeProperties.Instance.WallsRightColor = "FFC0C0C0";
			ThemeProperties.Instance.WallsBackColor = "FFC0C0C0";
			ThemeProperties.Instance.WallsBottomColor = Utils.ColorToHex(Color.White);
			ThemeProperties.Instance.SeriesMarksGradientVisible = true;
			ThemeProperties.Instance.SeriesMarksGradientStartColor = "FFC0C0C0";
			ThemeProperties.Instance.Palette = Utils.ColorArrayToHexArray(Theme.VictorianPalette);
			ThemeProperties.Instance.AspectColorPaletteIndex = 3;
		}

		protected internal override void ChangeSeries(Steema.TeeChart.Styles.Series ChartSeries)
		{
			
		}
	}
}
