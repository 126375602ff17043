/*
 * Result of IntInt: the first two integer tokens of a command. Both are zero and Valid is false
 * when either token is missing or unparsable.
 */
namespace jalsaVio
{
    public class psIntInt : PsTemplate
    {
        public int intVal1 { get; private set; }
        public int intVal2 { get; private set; }
        
        public psIntInt()
        {
            intVal1 = 0;
            intVal2 = 0;
        }

        public psIntInt(int intVal1, int intVal2) : base(true)
        {
            this.intVal1 = intVal1;
            this.intVal2 = intVal2;
        }
    }
}
