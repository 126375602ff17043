/*
 * Result of IntFloat: an int and an invariant-culture float. The parameterless constructor gives
 * zeros and, through the base, leaves Valid false.
 */
namespace jalsaVio
{
    public class psIntFloat : PsTemplate
    {
        public int intVal { get; private set; }
        public float fltVal { get; private set; }
        
        public psIntFloat()
        {
            intVal = 0;
            fltVal = 0.0f;
        }

        public psIntFloat(int intVal, float fltVal) : base(true)
        {
            this.intVal = intVal;
            this.fltVal = fltVal;
        }
    }
}
