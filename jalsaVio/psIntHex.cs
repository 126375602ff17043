/*
 * Result of IntHex: a decimal int and the low byte of a hex token. Both stay zero, with Valid
 * false, when the parse fails.
 */
namespace jalsaVio
{
    public class psIntHex : PsTemplate
    {
        public int intVal { get; private set; }
        public byte bytVal { get; private set; }
        
        public psIntHex()
        {
            intVal = 0;
            bytVal = 0x0;
        }

        public psIntHex(int intVal, byte bytVal) : base(true)
        {
            this.intVal = intVal;
            this.bytVal = bytVal;
        }
    }
}
