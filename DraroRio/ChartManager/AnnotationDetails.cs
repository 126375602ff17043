/*
 * Holds chart annotation settings: a two-element Ylayers array of doubles, plus an offset, minimum
 * and maximum.
 */
namespace DraroRio.ChartManager
{
    public class AnnotationDetails
    {
        public double[]     Ylayers;
        public double       Offset;
        public double       Minimum;
        public double       Maximum;

        public AnnotationDetails()
        {
            Ylayers = new double[2];
        }
    }
}
