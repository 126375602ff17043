/*
 * Turns a space-separated parameter string into a typed result object. Each method splits on
 * single spaces, parses the tokens it needs as decimal ints, hex or invariant-culture floats, and
 * returns the matching ps* object. If a token is missing or fails to parse, the method returns at
 * once through that type's parameterless constructor, which leaves Valid false, Error "?2" and
 * every value zero or empty. On success the value constructor sets Valid true and Error "0". Extra
 * tokens are ignored, except in IntString, which keeps them. GetInstance hands out one shared
 * instance, and the parsers keep no state between calls.
 */
using System;

using System.Globalization;

namespace jalsaVio
{
    public class CommandParser
    {
        /// <summary>
        /// These two codes are the same strings that PsTemplate stores in Error for a failed and a
        /// successful parse.
        /// </summary>
        public const string RESPONSE_INVALID_PARAM = "?2";
        public const string RESPONSE_OK = "0";

        /// <summary>
        /// GetInstance takes this lock on every call, so threads racing on the first call still
        /// receive the same instance.
        /// </summary>
        private static readonly object padlock = new object();
        private static CommandParser CommandParserSingletonInstance = null;

        /// <summary>
        /// The constructor is private so that instances come only from GetInstance.
        /// </summary>
        private CommandParser() { }

        public static CommandParser GetInstance()
        {
            lock (padlock)
            {
                if (CommandParserSingletonInstance == null)
                {
                    CommandParserSingletonInstance = new CommandParser();
                }
                return CommandParserSingletonInstance;
            }
        }

        /// <summary>
        /// Reads a leading decimal int and returns all remaining tokens, rejoined, as the string;
        /// "5 hello world" gives 5 and "hello world".
        /// </summary>
        public psIntString IntString(string strParams)
        {
            int intVal = 0;
            string strVal = String.Empty;
            String[] cmdParameters = strParams.Split(' '); //IntString
            // This checks the character count, not the token count: "5" (length 1) is rejected,
            // but "12" passes and gives 12 with an empty string.
            if (strParams.Length < 2) return new psIntString();
            if (!Int32.TryParse(cmdParameters[0].ToString(), out intVal)) return new psIntString();
            for (int i = 1, x = (cmdParameters.Length - 1); i <= x; i++)
            {
                // Putting one space back between tokens keeps runs of spaces intact: "5  a" splits
                // into "5", "" and "a", which gives " a".
                strVal += ((i > 1) ? " " : String.Empty) + cmdParameters[i].ToString();
            }
            return new psIntString(intVal, strVal);
        }

        public psInt GetInt(string strParams)
        {
            int intVal = 0;
            // The whole string must be one decimal integer, so "3 4" fails.
            if (!Int32.TryParse(strParams, out intVal)) return new psInt();
            return new psInt(intVal);
        }
       
        public psIntInt IntInt(string strParams)
        {
            int intVal1 = 0;
            int intVal2 = 0;
            String[] cmdParameters = strParams.Split(' '); //IntInt
            // At least two tokens are needed, and later ones are ignored, so "1 2 3" gives 1 and
            // 2.
            if (cmdParameters.Length < 2) return new psIntInt();
            if (!Int32.TryParse(cmdParameters[0].ToString(), out intVal1)) return new psIntInt();
            if (!Int32.TryParse(cmdParameters[1].ToString(), out intVal2)) return new psIntInt();
            return new psIntInt(intVal1, intVal2);
        }

        public psIntIntFloat IntIntFloat(string strParams)
        {
            int intVal1 = 0;
            int intVal2 = 0;
            float fltVal = 0.0f;
            String[] cmdParameters = strParams.Split(' '); //IntIntFloat
            // Three tokens are required, and the float token may carry a sign, an exponent and
            // comma group separators, so "1 2 1,000.5" gives 1, 2 and 1000.5.
            if (cmdParameters.Length < 3) return new psIntIntFloat();
            if (!int.TryParse(cmdParameters[0].ToString(), out intVal1)) return new psIntIntFloat();
            if (!int.TryParse(cmdParameters[1].ToString(), out intVal2)) return new psIntIntFloat();
            // Invariant-culture parsing, so the decimal separator is always a dot.
            if (!float.TryParse(cmdParameters[2].ToString(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out fltVal)) return new psIntIntFloat();
            return new psIntIntFloat(intVal1, intVal2, fltVal);
        }

        public psIntHex IntHex(string strParams)
        {
            int intVal = 0;
            byte bytVal = 0x0;
            int intVal2 = 0;
            String[] cmdParameters = strParams.Split(' '); //IntHex
            if (cmdParameters.Length < 2) return new psIntHex();
            if (!Int32.TryParse(cmdParameters[0], out intVal)) return new psIntHex();
            // The second token is read as bare hex digits with no "0x" prefix, so "3 1F" gives 3
            // and 31.
            if (!Int32.TryParse(cmdParameters[1], System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out intVal2)) return new psIntHex();
            // The cast keeps only the low 8 bits in the default unchecked context, so "3 1FF"
            // (511) gives a byte of 255 instead of failing.
            bytVal = (byte)intVal2;
            return new psIntHex(intVal, bytVal);
        }

        public psHex GetHex(string strParams)
        {
            int intVal = 0;
            // The whole string is read as hex, so "1A" gives 26.
            if (!Int32.TryParse(strParams, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out intVal)) return new psHex();
            return new psHex(intVal);
        }

        public psIntFloat IntFloat(string strParams)
        {
            int intVal = 0;
            float fltVal = 0;
            String[] cmdParameters = strParams.Split(' '); //IntFloat
            // Both tokens must parse; "2 -1.5e3" gives 2 and -1500.
            if (cmdParameters.Length < 2) return new psIntFloat();
            if (!int.TryParse(cmdParameters[0].ToString(), out intVal)) return new psIntFloat();
            // Invariant-culture parsing, as in IntIntFloat.
            if (!float.TryParse(cmdParameters[1].ToString(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out fltVal)) return new psIntFloat();
            return new psIntFloat(intVal, fltVal);
        }

        /// <summary>
        /// A comma is read as a group separator, not a decimal point, so "1,5" gives 15 rather than
        /// 1.5.
        /// </summary>
        public psFloat GetFloat(string strParams)
        {
            float fltVal = 0;
            // Invariant-culture parsing, so the decimal separator is always a dot.
            if (!float.TryParse(strParams, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out fltVal)) return new psFloat();
            return new psFloat(fltVal);
        }

        public psIntIntInt IntIntInt(string strParams)
        {
            int intVal1 = 0;
            int intVal2 = 0;
            int intVal3 = 0;
            String[] cmdParameters = strParams.Split(' '); //IntIntInt
            // Three tokens are required, and one bad token fails the whole parse.
            if (cmdParameters.Length < 3) return new psIntIntInt();
            if (!Int32.TryParse(cmdParameters[0].ToString(), out intVal1)) return new psIntIntInt();
            if (!Int32.TryParse(cmdParameters[1].ToString(), out intVal2)) return new psIntIntInt();
            if (!Int32.TryParse(cmdParameters[2].ToString(), out intVal3)) return new psIntIntInt();
            return new psIntIntInt(intVal1, intVal2, intVal3);
        }
    }
}
