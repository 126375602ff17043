/*
 * psIntIntInt holds three integers built on PsTemplate. Its setters are private, so the values can
 * only be set in a constructor.
 */
namespace weldaRix.Demo
{ public class psIntIntInt : PsTemplate
    {
        int _intVal1;
        public int intVal1 { get { return _intVal1; } private set { _intVal1 = value; } }
        int _intVal2;
        public int intVal2 { get { return _intVal2; } private set { _intVal2 = value; } }
        int _intVal3;
        public int intVal3 { get { return _intVal3; } private set { _intVal3 = value; } }

        /// <summary>
        /// Zeroes all three values and uses PsTemplate's parameterless constructor, unlike the
        /// overload below, which passes true to the base.
        /// </summary>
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
