/*
 * Demo value holder for two ints and a float. The parameterless constructor zeroes them, while the
 * other stores the given values and passes true to the PsTemplate constructor.
 */
namespace weldaRix.Demo
{
    public class psIntIntFloat : PsTemplate
    {
        public int intVal1 {get; private set;}
        public int intVal2 { get; private set; }
        public float fltVal { get; private set; }

        public psIntIntFloat()
        {
            intVal1 = 0;
            intVal2 = 0;
            fltVal  = 0;

        }

        public psIntIntFloat(int intVal1, int intVal2, float fltVal) : base(true)
        {
            this.intVal1 = intVal1;
            this.intVal2 = intVal2;
            this.fltVal = fltVal;

        }
    }
}
