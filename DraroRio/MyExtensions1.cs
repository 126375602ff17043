using System;
using System.Windows.Forms;

namespace DraroRio
{
    public static class MyExtensions1
    {
        /// <summary>
        /// Returns a copy of byt with the given bit set or cleared. For example, 0x05 with bit 1
        /// set gives 0x07, and 0x05 with bit 2 cleared gives 0x01. A bit of 8 or more shifts past
        /// the byte and leaves byt unchanged.
        /// </summary>
        public static byte Set(this byte byt, byte bit, bool set)
        {
            // Convert Bit value to a proper format (i.e. 0010 => 1)
            byte bitVal = (byte)(1 << bit);
            byte toAnd = 0xFF;
            
            // The flag is inverted here, so the first branch below runs when the caller asked to
            // set the bit.
            set = !set;
            // If setting this bit high, the byte is "OR"d against the Bit.
            // If it not set high, the byte is "AND"ed against the inverted Bit
            if (set != true)
            {
                byt |= bitVal;
            }
            else
            {
                toAnd ^= bitVal;
                byt &= toAnd;
            }
            
            return byt;
        }

        public static DataGridViewRow CloneWithValues(this DataGridViewRow row)
        {
            // Clone copies the row's cells and layout but not their values, so the values are
            // copied one by one below.
            var clonedRow = (DataGridViewRow)row.Clone();
            for (int index = 0; index < row.Cells.Count; index++)
            {
                clonedRow.Cells[index].Value = row.Cells[index].Value;
            }
            return clonedRow;
        }
    }
}
