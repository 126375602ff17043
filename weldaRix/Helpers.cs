using System;
using System.IO;

namespace weldaRix
{
    /// <summary>
    /// Reads the unit's binary values, which come most significant byte first.
    /// </summary>
    static class Helpers
    {
        public static UInt16 ReadUInt16BE(BinaryReader rdr)
        {
            byte[] bytes = rdr.ReadBytes(2);
            return (UInt16)((bytes[0] << 8) | bytes[1]);
        }

        public static Single ReadSingleBE(BinaryReader rdr)
        {
            byte[] bytes = rdr.ReadBytes(4);
            if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
            return BitConverter.ToSingle(bytes, 0);
        }
    }
}
