/*
 * Holds the one float read by GetFloat, which stays 0 with Valid false when parsing fails.
 */
namespace jalsaVio
{
    public class psFloat : PsTemplate
    {
        public float fltVal { get; private set; }
        
        public psFloat()
        {
            fltVal = 0.0f;
        }

        public psFloat(float fltVal) : base(true)
        {
            this.fltVal = fltVal;
        }
    }
}
