/*
 * Builds the settings for a horizontal position axis and labels it "Position" with the current
 * distance unit. The axis length is the display width when it exceeds the minimum, and otherwise
 * the stored width. Sample X positions sit at the centres of equal slices of that length.
 */
using System;
using ImperialMetric;

namespace DraroRio.ChartManager
{
    public class ChartAxisDistanceX : ChartAxisBase
    {
        public ChartAxisDistanceX(byte divisor) : base(divisor)
        {
            this.Title = Language.Translate("Position") + " (" + ImperialMetric.Distance.DisplayInches + ")"; 
        }

        public override AxisSettings Calculate(float Maximum, int Samples = 0, float DisplayWidth = 0, float MinDisplayWidth = 0, bool Round = true, float Minimum = 0, float Target = 0)
        {
            try
            {
                object[] arrX = new object[Samples];
                float AxisMaximum = 0.0f;
                float pxPerIncrement = 1.0f;
                int AxisMinimum = 0;
                bool stretched = false;

                if (DisplayWidth > MinDisplayWidth)
                {
                    AxisMaximum = DisplayWidth;
                    stretched = true;
                }
                else
                {
                    // When the display width is not above the minimum, the stored width is
                    // converted for display and the result is not marked as stretched.
                    AxisMaximum = Distance.Display_mm(GeneralSettings.LastStoredWidth);
                }

                // This uses the caller's Maximum before it is replaced below, so it gives the axis
                // units per unit of that incoming maximum.
                pxPerIncrement = AxisMaximum / Maximum;

                Maximum = RoundDown(AxisMaximum, 2);
                if (AxisMaximum > 0)
                {
                    float increment = AxisMaximum / Samples;
                    // Each sample is placed at the middle of its slice: for a length of 100 and 4
                    // samples the positions are 12.5, 37.5, 62.5 and 87.5.
                    for (int i = 0; i < Samples; i++) { arrX[i] = increment * (i + 0.5); }

                    this._IndicatorMin = Convert.ToSingle(arrX[0]);
                    this._IndicatorMax = Convert.ToSingle(arrX[Samples - 1]);
                }

                var Interval = CalculateInterval(Maximum - AxisMinimum, this.Divisor);

                string labelFormat = "F2";

                return new AxisSettings(Maximum, Interval, pxPerIncrement, arrX, stretched, 0.0f, 0.0f, labelFormat);
            }
            catch (Exception)
            {
                // Any exception gives null instead of settings, for example when Samples is 0 and
                // arrX[Samples - 1] cannot be read.
                return null;
            }
        }

        public override void ResetTitle()
        {
            this.Title = Language.Translate("Position") + " (" + ImperialMetric.Distance.DisplayInches + ")";
        }
    }
}
