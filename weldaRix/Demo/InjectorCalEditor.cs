/*
 * Holds two small value pairs built on PsTemplate: one pairs an int with a float, the other an int
 * with a byte. Their setters are private, so values are fixed at construction.
 */
namespace weldaRix.Demo
{
    public class psIntFloat : PsTemplate
    {
        int _intVal;
        public int intVal { get { return _intVal; } private set { _intVal = value; } }
        float _fltVal;

        public float fltVal { get { return _fltVal; } private set { _fltVal = value; } }
        /// <summary>
        /// Zeroes both values through the base's parameterless constructor, while the two-argument
        /// overload passes true to PsTemplate.
        /// </summary>
        public psIntFloat()
        {
            intVal = 0;
            fltVal = 0;
        }
        public psIntFloat(int intVal, float fltVal) : base(true)
        {
            this.intVal = intVal;
            this.fltVal = fltVal;
        }
    }
    public class psIntHex : PsTemplate
    {
        int _intVal;
        public int intVal { get { return _intVal; } private set { _intVal = value; } }
        /// <summary>
        /// Stored as a byte, so it holds 0 to 255.
        /// </summary>
        byte _bytVal;
        public byte bytVal { get { return _bytVal; } private set { _bytVal = value; } }
        public psIntHex()
        {
            intVal = 0;
            bytVal = 0;
        }
        public psIntHex(int intVal,byte bytVal) : base(true)
        {
            this.intVal = intVal;
            this.bytVal = bytVal;
        }
    }
}
