/*
 * Builds the Y-axis settings for a profile chart. The step size comes from CalculateInterval over
 * Maximum minus Minimum, and the label format is chosen from Round and from how small that step
 * is.
 */
using System;

namespace DraroRio.ChartManager
{
    public class ChartAxisProfileY : ChartAxisBase
    {
        public ChartAxisProfileY(byte divisor)
            : base(divisor)
        {
            Title = "";     //Y axis no title
        }

        public override AxisSettings Calculate(float Maximum, int Samples = 0, float DisplayWidth = 0.0f, float MinDisplayWidth = 0.0f, bool Round = true, float Minimum = 0.0f , float Target = 0.0f)
        {
            try
            {
                //Y Axis for Show XY graph
                float intMinimum = 0;                
                float IntervalY;
                string strDp = "F1";
                
                if(Round)
                { 
                    strDp = "F0";   //Round off such that no decimal places
                }
                                
                // The interval spans Maximum minus Minimum. The axis minimum passed on stays 0,
                // and Minimum travels separately in AxisSettings.
                IntervalY = CalculateInterval(Maximum - Minimum, Divisor);
                // A step below 0.1 switches the labels to two decimals, even after Round chose F0,
                // so values such as 0.05 stay distinct.
                if (IntervalY < 0.1) { strDp = "F2"; }      //In case displaying 0.05 or x.X5 values

                // Maximum is passed with 0.001 added. Any exception above makes the method return
                // null, so callers must handle a null result.
                return new AxisSettings(Maximum+0.001f, IntervalY, intMinimum, null, false, Minimum,Target,strDp);
            }
            catch (Exception) { return null; }
        }

        public override void ResetTitle()
        {
        }
    }

    
}
