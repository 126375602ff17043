/*
 * Result of IntIntInt: three leading ints. The parameterless constructor marks failure, with all
 * three values zero and Valid false. The value constructor sets Valid true and Error "0".
 */
namespace jalsaVio
{
    public class psIntIntInt : PsTemplate
    {
        public int intVal1 { get; private set; }
        public int intVal2 { get; private set; }
        public int intVal3 { get; private set; }
        
        public psIntIntInt()
        {
            intVal1 = 0;
            intVal2 = 0;
            intVal3 = 0;
        }

        public psIntIntInt(int intVal1, int intVal2, int intVal3) : base(true)
        {
            this.intVal1 = intVal1;
            this.intVal2 = intVal2;
            this.intVal3 = intVal3;
        }
    }
}
