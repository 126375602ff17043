/*
 * Builds the X-axis settings for a trend chart titled with the translated word "Trend". The step
 * comes from Maximum alone, the axis starts at 1, and it gets one zero label per sample.
 */
using System;

namespace DraroRio.ChartManager
{
    public class ChartAxisTrendX : ChartAxisBase
    {
        public ChartAxisTrendX(byte divisor)
            : base(divisor)
        {
            Title = Language.Translate("Trend");
        }

        public override AxisSettings Calculate(float Maximum, int Samples = 0, float DisplayWidth = 0.0f, float MinDisplayWidth = 0.0f, bool Round = true, float Minimum = 0.0f, float Target = 0.0f)
        {
            try
            {
                float intMinimum = 1;
                // A negative Samples throws here, and the catch turns that into a null result.
                // With Samples 0 the label array is empty.
                object[] AxisLabels = new object[Samples];
                for (int intC = 0; intC < Samples; intC++) { AxisLabels[intC] = 0; }

                float IntervalX = CalculateInterval(Maximum, Divisor);

                return new AxisSettings(Maximum, IntervalX, intMinimum, AxisLabels,false);      //XAxis for trend
            }
            catch (Exception) { return null; }
        }

        public override void ResetTitle()
        {
            // Translates the title again, so a language change takes effect when this is called.
            Title = Language.Translate("Trend");
        }
    }

    

}
