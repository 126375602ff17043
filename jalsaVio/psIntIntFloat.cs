/*
 * Result of IntIntFloat: two leading ints and a float. The parameterless constructor marks
 * failure, with all three values zero and Valid false. The value constructor sets Valid true and
 * Error "0".
 */
namespace jalsaVio
{
    public class psIntIntFloat : PsTemplate
    {
        public int intVal1 { get; private set; }
        public int intVal2 { get; private set; }
        public float fltVal { get; private set; }
        
        public psIntIntFloat()
        {
            intVal1 = 0;
            intVal2 = 0;
            fltVal = 0.0f;
        }

        public psIntIntFloat(int intVal1, int intVal2, float fltVal) : base(true)
        {
            this.intVal1 = intVal1;
            this.intVal2 = intVal2;
            this.fltVal = fltVal;
        }
    }
}
