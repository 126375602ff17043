/*
 * Holds a single float value, zero by default and read-only after construction.
 */
namespace weldaRix.Demo
{
    public class psFloat : PsTemplate
    {
        public psFloat()
        {
            fltVal = 0;
        }
        public psFloat(float fltVal) : base(true)
        {
            this.fltVal = fltVal;
        }
        public float fltVal { get; private set; }
    }
}
