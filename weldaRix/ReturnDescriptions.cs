/*
 * Gives a readable type name for each return type, with ASCII and binary variants sharing one
 * name.
 */
using System.Collections.Generic;

namespace weldaRix
{
    static class ReturnDescriptions
    {
        /// <summary>
        /// Looking up a ReturnType not listed with the indexer throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<ReturnType, string> Name =
            new Dictionary<ReturnType, string>
            {
         {ReturnType.AscString,"String"}
        ,{ReturnType.BinString,"String"}
        ,{ReturnType.AscBool,"Boolean"}
        ,{ReturnType.BinBool,"Boolean"}
        ,{ReturnType.BinByteArr,"Byte[]"}
        ,{ReturnType.AscByte,"Byte"}
        ,{ReturnType.AscSByte,"SByte"}
        ,{ReturnType.AscUInt16,"UInt16"}
        ,{ReturnType.BinUInt16,"UInt16"}
        ,{ReturnType.AscInt32,"Int32"}
        ,{ReturnType.AscSingle,"Single"}
        ,{ReturnType.AscSingleArr,"Single[]"}
        ,{ReturnType.BinSingleArr,"Single[]"}
        ,{ReturnType.BinUInt16Arr,"UInt16[]"}
        ,{ReturnType.BinFourFloatsTwoWords,"FourFloatsTwoWords"}
        ,{ReturnType.BinWordAndByte,"WordAndByte"}
        ,{ReturnType.BinCalStruct,"CalStruct"}
            };
    }
}
