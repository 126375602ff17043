/*
 * Obscures a string in three steps: it rotates the bits of the whole string right by three, XORs
 * each character with a key byte, and writes each result as two hex digits. DecryptString undoes
 * these steps in reverse order. Each character is handled as one byte, so only codes up to 255
 * survive.
 */
using System;

namespace garroLio {
    public static class clsEncrypt {
        /// <summary>
        /// Only shifts of 1 to 3 bits are applied; an empty string or any other shift returns the
        /// input unchanged. Example with bytBits 1 on "AB" (0x41, 0x42): the low bit of 0x42 (0)
        /// wraps to the front, giving 0x20, and the low bit of 0x41 carries into 0x21, giving 0xA1.
        /// </summary>
        public static string ShiftWordR(string strWord, byte bytBits) {
            byte mask;
            int intLimit = strWord.Length;
            byte carryOver = 0;
            byte byt1;
            char chrTemp;
            string strResult = string.Empty; ;

            if ((intLimit > 0) && (bytBits > 0) && (bytBits < 4)) {
  
                mask = (byte)(Math.Pow(2,bytBits)-1);   // generates the bit mask if bytBits = 2 we do sets of two together.
                byt1 = (byte)strWord[intLimit-1];
                for (int i = 0; i < intLimit; i++) {
                    if (i == 0)
                        carryOver =(byte)(( byt1 & mask) << (8-bytBits)); // take last bytBits of string to add to front              
                    chrTemp = strWord[i];
                    byt1 = (byte)(( (byte)chrTemp >> bytBits) | carryOver); // shift right and add onto the start
                    carryOver = (byte)(( (byte)chrTemp & mask) << (8-bytBits));  // save overflow            
                    strResult += (char)byt1;
                }
            }
            else
                strResult = strWord;
            
            return strResult;
        }

        /// <summary>
        /// This mirrors ShiftWordR. It walks back from the last character, moves each character's
        /// top bits into the character before it, and wraps the first character's top bits onto the
        /// end. As a result, ShiftWordL(ShiftWordR(s, n), n) returns s for byte-range text.
        /// </summary>
        public static string ShiftWordL(string strWord, byte bytBits) {
            byte mask;
            int intLimit = strWord.Length;
            byte carryOver = 0;
            byte byt1;
            char chrTemp;
            string strResult = string.Empty; ;

            if ((intLimit > 0) && (bytBits > 0) && (bytBits < 4)) {
  
                mask = (byte)(Math.Pow(2, bytBits) - 1);   // generates the bit mask if bytBits = 2 we do sets of two together.
                mask <<= 8 - bytBits;
                byt1 = (byte)strWord[0];
                for (int i = intLimit-1 ; i >= 0; i--) {
                    if (i == intLimit-1)
                        carryOver = (byte)((byt1 & mask) >> (8 - bytBits)); // take first bytBits of string to add to the end
                    chrTemp = strWord[i];
                    byt1 = (byte)(((byte)chrTemp << bytBits) | carryOver); // shift left and add onto the end
                    carryOver = (byte)(((byte)chrTemp & mask) >> (8 - bytBits));  // save overflow
                    strResult = (char)byt1 + strResult;
                }
            }
            else
                strResult = strWord;
            
            return strResult;
        }
     
        public static int HexToDec(string strHex) {
            return Convert.ToInt32(strHex, 16);
        }

        public static string DecToHex(int intDec) {
            // A byte always gives exactly two uppercase digits, and DecryptString relies on this
            // when it reads pairs.
            return intDec.ToString("X2");
        }

        public static string EncryptString(string strLocal, byte bytXor) {
            char chrTemp;
            byte bytTemp;
            int intLimit = strLocal.Length;
            string strTemp = string.Empty;

            // The rotation runs before the XOR, so decryption must undo the XOR first.
            strLocal = ShiftWordR(strLocal, 3);

            for (int i = 0; i < intLimit; i++) {
                chrTemp = strLocal[i];
                bytTemp = (byte) (chrTemp ^ bytXor);
                strTemp += DecToHex(bytTemp);
            }
            return strTemp;
        }

        public static string DecryptString(string strLocal, byte bytXor)
        {
            int intLimit = strLocal.Length;
            string strTemp = string.Empty;

            byte bytTemp;
            string strTemp2 = " ";

            // Each pair of hex digits becomes one character. An odd-length input throws when it
            // reads past the end, and non-hex text throws from Convert.ToInt32.
            for (int i = 0; i < intLimit; i+=2) {
                strTemp2 = strLocal[i].ToString() + strLocal[i+1].ToString();
                bytTemp = (byte)HexToDec(strTemp2);
                   bytTemp = (byte)(bytTemp ^ bytXor);
                   strTemp += (char)bytTemp;
            }
            
            strTemp = ShiftWordL(strTemp, 3); 
            return strTemp;
        }
     
    }
}
