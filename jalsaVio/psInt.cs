/*
 * Holds the decimal int read by GetInt, or 0 with Valid false on failure.
 */
namespace jalsaVio
{
    public class psInt : PsTemplate
    {
        public int intVal { get; private set; }
        
        public psInt()
        {
            intVal = 0;
        }

        public psInt(int intVal) : base(true)
        {
            this.intVal = intVal;
        }
    }
}
