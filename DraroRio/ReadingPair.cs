/*
 * Holds one x/y reading pair, optionally converting both inputs from a dry to a wet basis, and
 * exposes their squares, product and difference.
 */
namespace DraroRio
{
    public class ReadingPair
    {

        public float x { get; set; }
        public float y { get; set; }
   
        public ReadingPair(float X, float Y, bool Dry = false)
        {

            if (Dry)
            {

                x = GetWetReading(X);
                y = GetWetReading(Y);


            }
            else
            {
                x = X;
                y = Y;
            }



           
        }

        private  float GetWetReading(float fltDry)
        {
            // Example: a dry value of 25 gives 2500 / 125 = 20.
            return (100 * fltDry) / ((100) + fltDry);
        }

        private  float GetDryReading(float fltWet)
        {
            // Inverse of GetWetReading: 20 gives 2000 / 80 = 25; an input of 100 makes the divisor
            // zero.
            return (100 * fltWet) / (100 - fltWet);
        }



        public double xSquared
        {

            get { return x * x; }
        }

        public float Difference
        {
            get
            {
                return y - x;
            }

        }

   

        public double ySquared
        {

            get { return y * y; }
        }

        public double xy
        {
            get { return x * y; }

        }

    }
}
