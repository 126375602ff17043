/*
 * Holds a parsed integer and string; the parameterless form gives 0 and an empty string rather
 * than null, and does not pass true to PsTemplate.
 */
namespace weldaRix.Demo
{
    public class psIntString : PsTemplate
    {
        public int intVal { get; private set; }
        public string strVal { get; private set; }

        public psIntString()
        {

            intVal = 0;
            strVal = string.Empty;
        }
        public psIntString(int intVal, string strVal)
            : base(true)
        {

            this.intVal = intVal;
            this.strVal = strVal;
        }
    }
}
