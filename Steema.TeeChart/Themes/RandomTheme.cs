using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using System;
using System.Drawing;

namespace Steema.TeeChart.Themes
{
	/// <summary>
	/// The Random Theme for the TeeChart. This theme will apply a semi-random color scheme to the current chart.
	/// </summary>
	public class RandomTheme : TeeChartTheme
	{
		/// <summary>
		/// Default Constructor. Instantiates a new RandomTheme instance (not applied to a chart).
		/// </summary>
		public RandomTheme() : this( null )
		{}

		/// <summary>
		/// Constructor. Instantiates a new RandomTheme instance, applied to a chart.
		/// </summary>
		/// <param name="c">The Chart object</param>
		public RandomTheme( Steema.TeeChart.Chart c ) : base( c )
		{}

		/// <summary>
		/// Returns the ThemeType associated with the Random Theme.
		/// </summary>
		/// <value>
		/// <seealso cref="ThemeType"/>
		/// </value>
		public override ThemeType ThemeType
		{
			get
			{
				return Steema.TeeChart.ThemeType.Random;
			}
		}
		#region ToString Override
		/// <summary>
		/// Overrides the ToString() method to return the Random Theme's display name.
		/// </summary>
		/// <returns>The Display name of the Random Theme.</returns>
		public override string ToString()
		{
			return Steema.TeeChart.Texts.RandomTheme;
		}
		#endregion

		#region RandomColor
		/// <summary>
		/// This is the last colour handed out. It is static, so every RandomTheme instance shares
		/// it, and before the first call it holds the empty colour.
		/// </summary>
		private static Color randomColor = Utils.EmptyColor;

		/// <summary>
		/// Generates a random RGB color.
		/// </summary>
		/// <value>
		/// A new random AARRGGBB color value.
		/// </value>
		public static Color RandomColor
		{
			get
			{
				Color newRandom = Utils.EmptyColor;

				// Loops until the new colour differs from the previous one, so two calls in a row
				// never return the same colour.
				do
				{
					//generate a new color, ensuring it's not the same as the previous one.
					Random random = new Random();

					// The upper bound of Next is exclusive, so each channel falls in 1..254 and
					// never reaches 0 or 255.
					int red = random.Next(1, 255);
					int grn = random.Next(1, 255);
					int blu = random.Next(1, 255);

					newRandom = Utils.FromArgb(red, grn, blu);
				}
				while (newRandom.Equals(randomColor));

				// Stored so that the next call can reject a repeat of this colour.
				randomColor = newRandom;
				return randomColor;
			}
		}
		#endregion

	}
}
