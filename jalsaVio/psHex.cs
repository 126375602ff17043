/*
 * Holds the int that GetHex reads from hex text, or 0 with Valid false on failure.
 */
namespace jalsaVio
{
    public class psHex : PsTemplate
    {
        public int intVal { get; private set; }
        
        public psHex()
        {
            intVal = 0;
        }

        public psHex(int intVal) : base(true)
        {
            this.intVal = intVal;
        }
    }
}
