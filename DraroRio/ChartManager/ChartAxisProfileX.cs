using System;

namespace DraroRio.ChartManager
{
    /// <summary>
    /// Class used to calculate the properties of a X axis suitable for a profile chart.
    /// </summary>
    public class ChartAxisProfileX : ChartAxisBase
    {   
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="divisor">Byte; Controls how dense the divisions are on the axis.</param>
        public ChartAxisProfileX(byte divisor) : base(divisor)
        {
            Title = Language.Translate("Zones");
        }

        /// <summary>
        /// Calculates the properties of the X axis using a maximum value and sample count.
        /// </summary>
        /// <param name="Maximum">Single; Maximum value of the axis.</param>
        /// <param name="Zones">Integer; Sample count of the dataset being plotted.</param>
        /// <param name="DisplayWidth">Integer; Pixel width of the chart.</param>
        /// <param name="MinDisplayWidth">Integer; Minimum value of MajorTicks allowed when drawing.</param>
        /// <returns></returns>
        public override AxisSettings Calculate(float Maximum, int Zones = 0, float DisplayWidth = 0, float MinDisplayWidth = 0, bool Round = true, float Minimum = 0f, float Target = 0)
        {
            try
            {
                // Declare...
                int min = 1;
                // Every zone gets one major tick, whatever the tick calculation returns.
                float majorTick = 1.0f;
                string formatter = "F1";

                Object[] zoneLabel;

                // Store extremities.
                _IndicatorMin = min;
                _IndicatorMax = Maximum;

                // One label slot per zone; Maximum is truncated, e.g. 8.0 gives eight slots.
                zoneLabel = new Object[(int)Maximum];

                // Create a max value one more than channels for the divider calc...
                Maximum++;
                // A Zones value larger than Maximum throws here, and the catch returns null.
                for (int i = 0; i < Zones; i++)
                {
                    zoneLabel[i] = 0;
                }

                // Calculate a plot gap
                float mTick = CalculateInterval(Maximum - min, Divisor);

                // Override the format flag if desired
                if(Round){ formatter = "F0"; }

                // Ovveride the format flag if the plot gap is < 0.1
                if (mTick < 0.1) { formatter = "F2"; }

                // Return a class with all the properties...
                return new AxisSettings(Maximum, 
                                        mTick,  
                                        majorTick, 
                                        zoneLabel, 
                                        false,                                       
                                        0f, 
                                        0f, 
                                        formatter);
            }
            catch (Exception)
            {
                // Callers receive null on any failure and must check for it.
                return null;
            }
        }

        /// <summary>
        /// Left empty so the title set in the constructor is kept.
        /// </summary>
        public override void ResetTitle()
        {
        }
    }
}
