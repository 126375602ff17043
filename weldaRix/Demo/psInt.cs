/*
 * Holds one parsed integer; the empty constructor gives 0, the other passes true to PsTemplate.
 */
namespace weldaRix.Demo
{
    public class psInt : PsTemplate
    {
        public int intVal { get; private set; }

        public psInt()
        {

            intVal = 0;
         

        }
        public psInt(int intVal)
            : base(true)
        {

            this.intVal = intVal;
 

        }
    }
}
