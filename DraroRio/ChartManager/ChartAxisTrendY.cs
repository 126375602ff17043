/*
 * Builds Y-axis settings: Calculate takes the span from Minimum to Maximum, gets a tick interval
 * from CalculateInterval with Divisor, picks a number format and returns them as AxisSettings, or
 * null if anything throws.
 */
namespace DraroRio.ChartManager
{
    public class ChartAxisTrendY : ChartAxisBase
    {
        public ChartAxisTrendY(byte divisor) : base(divisor) { Title = ""; }
        public override AxisSettings Calculate(float Maximum, int Samples = 0, float DisplayWidth = 0, float MinDisplayWidth = 0,bool Round=true, float Minimum = 0f, float Target = 0)
        {
            AxisSettings AxisSetting;
            try
            {
                float divisorDisplaceFactor = 1.0f;
                string format = "F1";

                if (Round)
                {
                    format = "F0";
                }
                float axisInterval = CalculateInterval(Maximum - Minimum, Divisor);

                // Intervals under 0.1 override the Round choice with two decimals, so ticks such
                // as 0.05 and 0.10 stay distinct.
                if (axisInterval < 0.1)
                {
                    format = "F2";
                }

                AxisSetting = new AxisSettings(Maximum + 0.001f, axisInterval, divisorDisplaceFactor, null, false, Minimum, float.NaN, format);
            }
            catch (System.Exception)
            {
                AxisSetting = null;
            }
            return AxisSetting;
        }

        public override void ResetTitle() { Title = ""; }
    }
}
