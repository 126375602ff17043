/*
 * Mutable holder grouping a 16-bit value, a byte and four floats.
 */
using System;

namespace weldaRix
{
    public class CustomStruct1
    {
        public ushort Wordx1;
        public Byte Bytex1;
        /// <summary>
        /// Starts as four zeros, but the public array can be replaced with any length.
        /// </summary>
        public float[] Floatx4 = new float[] { 0, 0, 0, 0 };
    }
}
