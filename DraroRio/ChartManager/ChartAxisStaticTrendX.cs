using System;

namespace DraroRio.ChartManager
{
    /// <summary>
    /// Class used to calculate the properties of a X axis suitable for a static trend chart.
    /// </summary>
    public class ChartAxisStaticTrendX : ChartAxisBase
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="divisor">Byte; Controls how dense the divisions are on the axis.</param>
        public ChartAxisStaticTrendX(byte divisor) : base(divisor)
        {
            Title = Language.Translate("Time");
        }

        /// <summary>
        /// Calculates the properties of the X axis using a maximum value and sample count.
        /// </summary>
        /// <param name="Maximum">Single; Maximum value of the axis.</param>
        /// <param name="Samples">Integer; Sample count of the dataset being plotted.</param>
        /// <param name="DisplayWidth">Integer; Pixel width of the chart.</param>
        /// <param name="MinDisplayWidth">Integer; Minimum value of MajorTicks allowed when drawing.</param>
        /// <returns></returns>
        public override AxisSettings Calculate(float Maximum, int Samples = 0, float DisplayWidth = 0, float MinDisplayWidth = 0, bool Round = true, float Minimum = 0f, float Target = 0)
        {
            try
            {
                // Declare...
                int decimalCount = 1;

                Object[] minuteLabel;
                // Zero samples give an empty label array and skip the loop.
                minuteLabel = new Object[Samples];

                for (int i = 0; i < Samples; i++)
                {
                    // Labels are spaced evenly from zero and stop one step short of Maximum, e.g.
                    // Maximum 60 with 6 samples gives 0, 10, ..., 50.
                    minuteLabel[i] = ( Maximum / Samples) * i;
                }

                // Calculate the minor tick...
                float mTick = CalculateInterval(Maximum, Divisor);

                // Calculate the major tick...
                float majorTick = CalculateInterval(Maximum, (byte)(Divisor * 5));

                // Return a class with all the properties...
                return new AxisSettings(Maximum, 
                                        mTick, 
                                        majorTick, 
                                        minuteLabel, 
                                        false,
                                        0f,
                                        0f,
                                        "F" + decimalCount);
            }
            catch (Exception)
            {
                // Callers receive null on any failure and must check for it.
                return null;
            }
        }

        public override void ResetTitle()
        {
            Title = Language.Translate("Time");
        }
    }
}
