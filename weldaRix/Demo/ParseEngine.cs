/*
 * Abstracted Real Time Engine Parsing
 * 
 * All devices within the Server/Unit family of devices parse data based on the same engines.
 * This class will be inherited by the specific device engines
 * */

using System;
using System.Collections.Generic;
using System.Text;
using weldaRix.Demo;
using System.Globalization;


namespace weldaRix.Demo
{
    /// <summary>
    /// Abstraction Class for Standard dordanorDeviceUnitLib Server Data Engines (Parser) that execute Server Requests
    /// </summary>
    public abstract class ParseEngine
    {
        /// <summary>
        /// Reply text built by the derived engine; starts empty for each instance.
        /// </summary>
        protected string strReturnMessage = string.Empty;
        public bool Enabled;

        protected int UnitID;


        public ParseEngine(int UnitID)
        {
            this.UnitID = UnitID;
        }
        /// <summary>
        /// Starts the Engine.  
        /// </summary>
        public abstract void StartEngine();

        /// <summary>
        /// Stops the Engine. 
        /// </summary>
        public abstract void StopEngine();

        /// <summary>
        /// Parse the ASCII Message.
        /// </summary>
        /// <param name="strInMessage">The Object Attribute Command message received</param>
        /// <returns>The reply Message as a byte string</returns>
        public abstract byte[] ParseAsciiMessage(string strInMessage);

        /// <summary>
        /// Parse a Binary Message.
        /// </summary>
        /// <param name="bytMessage">The Object Attribute Command message received</param>
        /// <returns>The reply Message as a byte string</returns>
        public abstract byte[] ParseBinaryMessage(byte[] bytMessage);

        /// <summary>
        /// The Object that is being manipulated [optional, except for Model]
        /// </summary>
        protected int intObj;

        /// <summary>
        /// The Object that is being manipulated [required for Binary Message]
        /// </summary>
        protected int BinObj = 0;
        /// <summary>
        /// The Attribute being manipulated [required for Binary Message]
        /// </summary>
        protected int BinAttr = 0;
        /// <summary>
        /// The Command [required for Binary Message]
        /// </summary>
        protected int BinCmd = 0;
        /// <summary>
        /// The first byte of data [optional]
        /// </summary>
        protected int BinArg1 = 0;
        /// <summary>
        /// The second byte of data [optional]
        /// </summary>
        protected int BinArg2 = 0;
        /// <summary>
        /// Define the index for the response data
        /// </summary>
        protected int inx = 0;
        /// <summary>
        /// Define the Byte array to hold the response data
        /// </summary>
        protected Byte[] ByteResponse;
        /// <summary>
        /// Define the integer container to hold the parsed integer data
        /// </summary>
        protected psInt intArg;
        /// <summary>
        /// Define the integer container to hold the parsed 2 x integer data
        /// </summary>
        protected psIntInt intPair;
        /// <summary>
        /// Define the container to hold the parsed integer, integer, float data
        /// </summary>
        protected psIntIntFloat intIntFloat;
        /// <summary>
        /// Define the container to hold the parsed integer, hexidecimal data
        /// </summary>
        protected psIntHex intHex;
        /// <summary>
        /// Define the container to hold the parsed integer, float data
        /// </summary>
        protected psIntFloat intFloat;
        /// <summary>
        /// Define the container to hold the parsed float data
        /// </summary>
        protected psFloat fltArg;
        /// <summary>
        /// Define the container to hold the parsed integer, integer, integer data
        /// </summary>
        protected psIntIntInt intIntInt;
        /// <summary>
        /// Define the container to hold the parsed integer, string data
        /// </summary>
        protected psIntString intString;
        /// <summary>
        /// Define the container to hold the parsed hexidecimal data
        /// </summary>
        protected psHex hexArg;

        /// <summary>
        /// Define the types of inbound messages
        /// </summary>
        protected enum RequestType
        {
            /// <summary>
            /// A general unparsed Message
            /// </summary>
            General = 0,
            /// <summary>
            /// A set message
            /// </summary>
            Set = 1,
            /// <summary>
            /// A get message
            /// </summary>
            Get = 2,
            /// <summary>
            /// A limits/initial values message
            /// </summary>
            Limits = 3
        };
        /// <summary>
        /// The Container that holds the parsed information
        /// </summary>
        protected class ParsedInput
        {
            /// <summary>
            /// Type of message
            /// </summary>
            public RequestType RequestType;
            /// <summary>
            /// Command Code
            /// </summary>
            public int Command;
            /// <summary>
            /// Operand
            /// </summary>
            public string Operand;

            /// <summary>
            /// Class Constructor
            /// </summary>
            /// <param name="RequestType"></param>
            /// <param name="Command"></param>
            /// <param name="Operand"></param>
            public ParsedInput(RequestType RequestType, int Command, string Operand)
            {
                this.RequestType = RequestType;
                this.Command = Command;
                this.Operand = Operand;
            }
        }

        /// <summary>
        /// Parse the object data from a string based message
        /// </summary>
        /// <param name="strMess">The ASCII Message</param>
        /// <param name="CurrentObject">the Current object to default to</param>
        /// <returns></returns>
        protected byte ParseObject(ref string strMess, byte CurrentObject)
        {
            // Stays -1 unless a '$' is found, so only a leading '$' selects a new object.
            int Index = -1;
            string strTemp = string.Empty;
            string strObject = string.Empty;

            if (strMess.Contains("$"))
            {
                Index = strMess.IndexOf("$");
            }

            if (Index == 0)
            {
                // Only one character after the '$' is read as the object, so objects above 9
                // cannot be selected this way; a message of just "$" throws here.
                strObject = strMess.Substring(1, 1);
                strTemp = strMess.Substring(2, strMess.Length - 2);
                strMess = strTemp;
                byte bytnewObject = 0;

                // A non-numeric object character leaves bytnewObject at zero rather than falling
                // back to CurrentObject.
                byte.TryParse(strObject, NumberStyles.Number, CultureInfo.InvariantCulture, out bytnewObject);

                return bytnewObject;
            }
            else
            {
                return CurrentObject;
            }

        }

        /// <summary>
        /// Parse the operator
        /// </summary>
        /// <param name="strMess">The ASCII Command</param>
        /// <param name="commandList">The lookup table</param>
        /// <returns></returns>
        protected ParsedInput ParseOperator(string strMess, Dictionary<string, int> commandList)
        {
            int Index;

            string strTemp = string.Empty;
            string strRemainder = string.Empty;

            // "?*" is tested before "*" and "?" because either single character would otherwise
            // match first and split the command at the wrong place.
            Index = strMess.IndexOf("?*");
            if (Index != -1)
            {
                strRemainder = strMess.Substring(0, Index);

                strTemp = strMess.Substring(Index + 2, strMess.Length - (Index + 2));
                strMess = strTemp;

                // The command text before the marker must be a key in commandList; an unknown
                // command throws KeyNotFoundException instead of returning a value.
                return new ParsedInput(RequestType.Limits, commandList[strRemainder], strMess);
            }
            else
            {
                Index = strMess.IndexOf("*");
                if (Index != -1)
                {
                    strRemainder = strMess.Substring(0, Index);

                    strTemp = strMess.Substring(Index + 1, strMess.Length - (Index + 1));
                    strMess = strTemp;

                    // A bare '*' is treated as a limits request just like "?*".
                    return new ParsedInput(RequestType.Limits, commandList[strRemainder], strMess);
                }
                else
                {
                    // '?' is checked before '=', so a message holding both is read as a get with
                    // the rest as its operand.
                    Index = strMess.IndexOf("?");
                    if (Index != -1)
                    {
                        // This is a get request

                        strRemainder = strMess.Substring(0, Index);
                        strTemp = strMess.Substring(Index + 1, strMess.Length - (Index + 1));

                        strMess = strTemp;
                        return new ParsedInput(RequestType.Get, commandList[strRemainder], strMess);
                    }

                    Index = strMess.IndexOf("=");
                    if (Index != -1)
                    {
                        // This is a set request

                        strRemainder = strMess.Substring(0, Index);
                        strTemp = strMess.Substring(Index + 1, strMess.Length - (Index + 1));

                        strMess = strTemp;
                        return new ParsedInput(RequestType.Set, commandList[strRemainder], strMess);


                    }
                    else
                    {
                        // This is a general request
                        Index = strMess.IndexOf("\r");

                        // For a general request the key stops at the first carriage return, but
                        // the full message, including the return, is kept as the operand.
                        if (Index != -1)
                        {
                            strRemainder = strMess.Substring(0, Index);

                        }
                        else
                        {
                            strRemainder = strMess;
                        }

                        return new ParsedInput(RequestType.General, commandList[strRemainder], strMess);
                    }

                }
            }
        }

        /// <summary>
        /// Determine if the Object has been included in the binary message
        /// </summary>
        /// <param name="bytMessage">The Binary Message</param>
        /// <returns>True if the Object Address is included</returns>
        protected bool BinaryObjectIncluded(byte[] bytMessage)
        {
            bool ObjectIncluded = false;

            // Byte 0 is skipped; parsing starts at byte 1.
            inx = 1;

            int NoBytes = bytMessage.Length;

            ByteResponse = new byte[255];

            // A second byte of 0x07 or less is read as an object address, which shifts the object,
            // attribute and command one byte later.
            if (bytMessage[1] <= 0x07)
            {
                intObj = bytMessage[inx++];
                ObjectIncluded = true;
            }

            // The message must hold at least four bytes, or five with an object address, or these
            // reads throw IndexOutOfRangeException.
            BinObj = bytMessage[inx++];

            BinAttr = bytMessage[inx++];

            BinCmd = bytMessage[inx++];

            /* if there are any other bytes, the arguments are loaded into the struct members */
            if (NoBytes > 5)
            {
                BinArg1 = bytMessage[inx++];

                if (NoBytes > 6)
                {
                    BinArg2 = bytMessage[inx++];
                }
            }

            return ObjectIncluded;
        }

 

        /// <summary>
        /// Convert a float to Bytes for Binary messages
        /// Microchip process the floats in reverse byte order
        /// </summary>
        /// <param name="fl"></param>
        /// <returns></returns>
        protected byte[] ConvertToBytes(float fl)
        {
            byte[] bytBuffer = new byte[4];
            byte[] bytArr = new byte[4];
            // BitConverter follows host byte order; on little-endian hosts the reversal sends the
            // most significant byte first.
            bytBuffer = BitConverter.GetBytes(fl);

            for (int inx = 0; inx < 4; inx++)
            {
                bytArr[inx] = bytBuffer[3 - inx];
            }

            return bytArr;
        }

        /// <summary>
        /// Convert a ushort to Bytes for Binary messages
        /// Microchip process the values in reverse byte order
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        protected byte[] ConvertToBytes(ushort ui)
        {
            byte[] bytBuffer = new byte[2];
            byte[] bytArr = new byte[2];
            // For example, 0x1234 becomes { 0x12, 0x34 } on a little-endian host.
            bytBuffer = BitConverter.GetBytes(ui);

            for (int inx = 0; inx < 2; inx++)
            {
                bytArr[inx] = bytBuffer[1 - inx];
            }

            return bytArr;
        }

        /// <summary>
        /// Add the Source array to the Destination Array. The items added to the Destination array start at Offset
        /// </summary>
        /// <param name="Destination">The Destination Array</param>
        /// <param name="Source">The Source Array</param>
        /// <param name="Offset">The start location</param>
        /// <returns>The new Offset for the array</returns>
        protected ushort AddToArray(byte[] Destination, byte[] Source, ushort Offset, ushort len = 0)
        {
            ushort intLen = (ushort)Source.Length;
            // The whole Source is always copied; len only changes the returned offset, so a len
            // smaller than Source still writes past it.
            System.Buffer.BlockCopy(Source, 0, Destination, Offset, intLen);

            if (len == 0)
            {
                len = intLen;
            }

            // For example, Offset 4 with a 6-byte Source and len 0 returns 10.
            return Offset += len;
        }
        /// <summary>
        /// Package the array to be returned to the Request
        /// </summary>
        /// <param name="MessageBytes">The Byte array</param>
        /// <param name="MessageLength">The length of the Byte array</param>
        /// <param name="ID">The document type</param>
        /// <returns></returns>
        protected byte[] PackageArray(byte[] MessageBytes, ushort MessageLength, byte ID)
        {
            // Five extra bytes: the ID, two length bytes, a zero marker byte, and a trailing
            // checksum. A 10-byte message gives TotalLength 15.
            ushort TotalLength = ((ushort)(MessageLength + 5));

            byte[] intArray = new byte[TotalLength];
            // The length is written most significant byte first and counts the whole frame, header
            // and checksum included.
            byte[] DocArr = ConvertToBytes(TotalLength);

            int inx = 0;

            intArray[inx] = ID;
            inx++;

            System.Buffer.BlockCopy(DocArr, 0, intArray, inx, 2);
            inx += 2;

            // This zero byte is the marker that RawBinaryResponse.MessageLength looks for before
            // it trusts the length bytes.
            intArray[inx] = 0x00;
            inx++;

            // The payload always starts at index 4, the byte right after the header.
            System.Buffer.BlockCopy(MessageBytes, 0, intArray, 4, MessageLength);
            inx += MessageLength;
            // The checksum covers every byte before it, header included.
            intArray[inx] = SetCheckSum(intArray, inx);

            return intArray;
        }


        /// <summary>
        /// Extract an integer + string
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        protected psIntString IntString(string strParams)
        {
            int Param1 = 0;
            string strMessage = string.Empty;

            // Fields are split on single spaces, so repeated spaces give empty fields.
            string[] strParameters = strParams.Split(' ');

            // This tests the length of the raw string, not the field count. Input like "5" returns
            // the empty container, while "12" passes with an empty string part.
            if (strParams.Length < 2)
                return new psIntString();

            if (!int.TryParse(strParameters[0],
                              NumberStyles.Number,
                              CultureInfo.InvariantCulture,
                              out Param1))
                return new psIntString();

            int intMax = strParameters.Length - 1;

            string strSpace = string.Empty;
            for (int inx = 1; inx <= intMax; inx++)
            {
                // Later fields are joined again with single spaces, so the string part may itself
                // contain spaces.
                strMessage = strMessage + strSpace + strParameters[inx].ToString();
                strSpace = " ";
            }

            return new psIntString(Param1, strMessage);
        }
        /// <summary>
        /// Get a string integer value.  for Commands such as GADDR?
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        protected psInt GetInt(string strParams)
        {
            int Param1 = 0;

            if (!int.TryParse(strParams,
                             NumberStyles.Number,
                             CultureInfo.InvariantCulture,
                             out Param1))
                return new psInt();
            else
                return new psInt(Param1);
        }

        /// <summary>
        /// Extract an integer pair from the string.
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        protected psIntInt IntInt(string strParams)
        {
            int Param1 = 0;
            int Param2 = 0;

            string[] strParameters = strParams.Split(' ');

            // Extra fields past the second are ignored.
            if (strParameters.Length < 2)
                return new psIntInt();

            if (!int.TryParse(strParameters[0],
                              NumberStyles.Number,
                              CultureInfo.InvariantCulture,
                              out Param1))
                return new psIntInt();

            if (!int.TryParse(strParameters[1],
                             NumberStyles.Number,
                             CultureInfo.InvariantCulture,
                             out Param2))
                return new psIntInt();


            return new psIntInt(Param1, Param2);
        }

        /// <summary>
        /// Exctract an integer, integer, float module from the string
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        protected psIntIntFloat IntIntFloat(string strParams)
        {
            int Param1 = 0;
            int Param2 = 0;
            float Param3 = 0;
            string[] strParameters = strParams.Split(' ');

            // Floats are parsed with the invariant culture, so a period is always the decimal
            // separator.
            if (strParameters.Length < 3)
                return new psIntIntFloat();

            if (!int.TryParse(strParameters[0],
                              NumberStyles.Number,
                              CultureInfo.InvariantCulture,
                              out Param1))
                return new psIntIntFloat();

            if (!int.TryParse(strParameters[1],
                             NumberStyles.Number,
                             CultureInfo.InvariantCulture,
                             out Param2))
                return new psIntIntFloat();

            if (!float.TryParse(strParameters[2],
                               NumberStyles.Number,
                               CultureInfo.InvariantCulture,
                               out Param3))
                return new psIntIntFloat();


            return new psIntIntFloat(Param1, Param2, Param3);
        }

        /// <summary>
        /// Exctract an integer, hexidecimal module from the string
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        protected psIntHex IntHex(string strParams)
        {
            int Param1 = 0;
            int Param2 = 0;
            byte Param3 = 0;

            string[] strParameters = strParams.Split(' ');

            if (strParameters.Length < 2)
                return new psIntHex();

            if (!int.TryParse(strParameters[0],
                              NumberStyles.Number,
                              CultureInfo.InvariantCulture,
                              out Param1))
                return new psIntHex();

            if (!int.TryParse(strParameters[1],
                             NumberStyles.HexNumber,
                             CultureInfo.InvariantCulture,
                             out Param2))
                return new psIntHex();

            // Only the low byte is kept, so "1FF" becomes 0xFF.
            Param3 = (byte)Param2;

            return new psIntHex(Param1, Param3);
        }

        /// <summary>
        /// Extract a hexidecimal value.  For Commands such as DADDR?
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        protected psHex GetHex(string strParams)
        {
            int Param1 = 0;

            if (!int.TryParse(strParams,
                             NumberStyles.HexNumber,
                             CultureInfo.InvariantCulture,
                             out Param1))
                return new psHex();
            else
                return new psHex(Param1);
        }

        /// <summary>
        /// Exctract an integer, float module from the string
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        protected psIntFloat IntFloat(string strParams)
        {
            int Param1 = 0;
            float Param2 = 0;

            string[] strParameters = strParams.Split(' ');

            if (strParameters.Length < 2)
                return new psIntFloat();

            if (!int.TryParse(strParameters[0],
                              NumberStyles.Number,
                              CultureInfo.InvariantCulture,
                              out Param1))
                return new psIntFloat();

            if (!float.TryParse(strParameters[1],
                               NumberStyles.Number,
                               CultureInfo.InvariantCulture,
                               out Param2))
                return new psIntFloat();


            return new psIntFloat(Param1, Param2);
        }

        /// <summary>
        /// Parse a Float from a String.  For Commands such as VOLTMIN?
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        protected psFloat GetFloat(string strParams)
        {
            float Param1 = 0;

            if (!float.TryParse(strParams,
                             NumberStyles.Number,
                             CultureInfo.InvariantCulture,
                             out Param1))
                return new psFloat();
            else
                return new psFloat(Param1);
        }

        /// <summary>
        /// Extract an integer integer integer dataset from a string
        /// </summary>
        /// <param name="strParams"></param>
        /// <returns></returns>
        protected psIntIntInt IntIntInt(string strParams)
        {
            int Param1 = 0;
            int Param2 = 0;
            int Param3 = 0;

            string[] strParameters = strParams.Split(' ');

            if (strParameters.Length < 3)
                return new psIntIntInt();

            if (!int.TryParse(strParameters[0],
                              NumberStyles.Number,
                              CultureInfo.InvariantCulture,
                              out Param1))
                return new psIntIntInt();

            if (!int.TryParse(strParameters[1],
                             NumberStyles.Number,
                             CultureInfo.InvariantCulture,
                             out Param2))
                return new psIntIntInt();

            if (!int.TryParse(strParameters[2],
                             NumberStyles.Number,
                             CultureInfo.InvariantCulture,
                             out Param3))
                return new psIntIntInt();


            return new psIntIntInt(Param1, Param2, Param3);
        }

        /// <summary>
        /// Ensure that messages recieved by the main display are appropriately checksummed prior to display 
        /// </summary>
        /// <param name="locTxData"></param>
        /// <param name="Cnt"></param>
        /// <returns></returns>
        private byte SetCheckSum(byte[] locTxData, int Cnt)
        {
            byte locCkSum = 0;

            // Addition wraps modulo 256 because the sum is a byte. For example, bytes 0xF0 and
            // 0x20 give 0x10.
            for (int inx = 0; inx < Cnt; inx++)
                locCkSum += locTxData[inx];

            return (locCkSum);
        }

        /// <summary>
        /// A message the unit sends on its own after a reply (a reply in several parts, e.g. a
        /// boot loader's), or null. The demo connection hands it to a request that listens.
        /// </summary>
        public virtual byte[] NextMessage()
        {
            return null;
        }

    }
}
