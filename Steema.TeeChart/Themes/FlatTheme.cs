using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Themes
{
	/// <summary>
	/// The Flat Theme for the TeeChart. Charts with this theme have a flat 3D appearance.
	/// </summary>
	public class FlatTheme : TeeChartTheme
	{
		/// <summary>
		/// Default Constructor. Instantiates a new Flat Theme instance (not applied to a chart).
		/// </summary>
		public FlatTheme() : this( null )
		{}

		/// <summary>
		/// Constructor. Instantiates a new Flat Theme instance, applied to a chart.
		/// </summary>
		/// <param name="c">The Chart object.</param>
		public FlatTheme( Steema.TeeChart.Chart c ) : base( c )
		{
			// This theme is loaded only from the built-in style resource, so XML loading is
			// switched off for every instance, including one made without a chart.
			SupportsXML = false;
			UseXML = false;
		}

		/// <summary>
		/// Applies the Flat Theme to the current chart.
		/// </summary>
		/// <param name="AChart">The Chart object.</param>
		public override void Apply( Steema.TeeChart.Chart AChart )
		{
			// Styles the given chart without recording this theme as that chart's current theme.
			Theme.ApplyFromResource( AChart, "FlatTheme" );
		}
		
		/// <summary>
		/// Applies the Flat Theme to the current chart.
		/// </summary>
		public override void Apply()
		{
			// The current theme is recorded before the resource is applied, so the chart already
			// reports Flat while the styles are being applied.
			Chart._currentTheme = ThemeType;
			Theme.ApplyFromResource( Chart, "FlatTheme" );
		}

		/// <summary>
		/// Returns the ThemeType associated with the Flat Theme.
		/// </summary>
		/// <value>
		/// <seealso cref="ThemeType"/>
		/// </value>
		public override ThemeType ThemeType
		{
			get
			{
				return Steema.TeeChart.ThemeType.Flat;
			}
		}
		#region ToString Override
		/// <summary>
		/// Overrides the ToString() method to return the Flat Theme's display name.
		/// </summary>
		/// <returns>The Display name of the Flat Theme.</returns>
		public override string ToString()
		{
			return Steema.TeeChart.Texts.FlatTheme;
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Changes the appearance of all Series in the chart to use the Flat theme's appearance.
		/// </summary>
		/// <param name="ChartSeries">Flat themes have no Series changes associated, this will have no effect.</param>
		protected internal override void ChangeSeries( Steema.TeeChart.Styles.Series ChartSeries)
		{}

		#endregion
	}
}
