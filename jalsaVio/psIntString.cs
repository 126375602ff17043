/*
 * Result of IntString: a leading int plus the rest of the command text. On failure the int is 0
 * and the string is empty rather than null.
 */
namespace jalsaVio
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

        public psIntString(int intVal, string strVal) : base(true)
        {
            this.intVal = intVal;
            this.strVal = strVal;
        }
    }
}
