using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using weldaRix.ResponseHandling;

namespace weldaRix
{

    /// <summary>
    /// data structure passed out of the AutoDiscover Class, containing all the learned information about a unit
    /// </summary>
    [Serializable]
    public class PservConnectionInfo : IEqualityComparer<PservConnectionInfo>
    {
        public string VirtualIP;
        /// <summary>
        /// Zero until set after the server launch.
        /// </summary>
        public int ServerPort;  // assigned at pserv launch outside of the Pserv Config class ie for IDDEC units after executing the Pserv launch command
        public string ServerIP;

        public string UnitName;
        public bool Listening;

        public string DeviceType;  // not necessarily in PServ database.

        public PservConnectionInfo()
        {
        }

        public PservConnectionInfo(string VirtualIP, string UnitName, string DeviceType, int ServerPort, string ServerIP)
        {
            this.VirtualIP = VirtualIP;
            this.UnitName = UnitName;
            this.Listening = false;
            this.ServerPort = ServerPort;
            this.ServerIP = ServerIP;
            this.DeviceType = DeviceType;
        }
        public string Description
        {
            get
            {
                return this.UnitName + " " + DeviceType;
            }
        }

        /// <summary>
        /// Units compare equal by VirtualIP alone, so name, port and type differences are ignored
        /// in sets and dictionaries.
        /// </summary>
        public bool Equals(PservConnectionInfo x, PservConnectionInfo y)
        {
            return (x.VirtualIP == y.VirtualIP);
        }

        /// <summary>
        /// Throws if VirtualIP is null.
        /// </summary>
        public int GetHashCode(PservConnectionInfo obj)
        {
            return obj.VirtualIP.GetHashCode();
        }

    }




    public class AsciiString
    {
        public int Count = 0;
        /// <summary>
        /// Text always starts with "[" and Value closes it with " ]" and a newline.
        /// </summary>
        private StringBuilder sbAscII = new StringBuilder("[");

        public void AppendByteArray(byte[] bytArr, int intExpLength)
        {
            // Inputs of 2 bytes or fewer add nothing to the text.
            if (bytArr.Length > 2)
            {
                char[] AsciiCharArray = new char[bytArr.Length / 2];
                // BlockCopy counts bytes, not chars, so only the first half of the input is copied
                // into the chars' storage as UTF-16 pairs; a 10-byte reply copies 5 bytes.
                System.Buffer.BlockCopy(bytArr, 0, AsciiCharArray, 0, AsciiCharArray.Length);

                sbAscII.Append(" " + new string(AsciiCharArray) + " expected " + intExpLength);
            }

        }
        public void Append(object objValue)
        {
            sbAscII.Append(" " + objValue);
            // Count is the number of parsed values, returned by the ParseStream methods; raw dumps
            // do not change it.
            Count += 1;

        }
        public string Value()
        {
            if (sbAscII != null)
            {
                return sbAscII.ToString() + " ]" + Environment.NewLine;
            }
            else
            {
                return string.Empty;
            }
        }

    }
    static class BinaryMessage
    {
        public static byte[] Strip(byte[] bytSource)
        {
            // Drops the first 4 bytes; a source shorter than 4 bytes makes a negative length and
            // throws here, before the try.
            byte[] bytDestination = new byte[bytSource.Length - 4];
            try
            {
                System.Buffer.BlockCopy(bytSource, 4, bytDestination, 0, bytDestination.Length);
                return bytDestination;

            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print("WARNING: bad data block ");
                System.Diagnostics.Debug.Print(ex.ToString());
                return bytDestination;
            }
        }

    }

    public class WordAndByte
    {
        public AsciiString Ascii = new AsciiString();
        public ushort Wordx1 = 0;
        public byte Bytex1 = 0;
        const int ExpMsgLength = 3;

        public int ParseStream(RawBinaryResponse RxArray)
        {
            try
            {

                int intBuffLen = RxArray.MessageLength;
                // 8 bytes = 4 stripped header bytes + 2-byte word + 1-byte value + 1 byte left
                // unread.
                if (intBuffLen == 8)
                {
                    byte[] bytdata = BinaryMessage.Strip(RxArray.Data);
                    using (System.IO.Stream MemStream = new System.IO.MemoryStream(bytdata))
                    {
                        using (System.IO.BinaryReader urdr = new System.IO.BinaryReader(MemStream))
                        {
                            Wordx1 = Helpers.ReadUInt16BE(urdr);
                            Ascii.Append(Wordx1);
                            Bytex1 = urdr.ReadByte();
                            Ascii.Append(Bytex1);
                        }
                    }
                }
                else
                {
                    // Any other length is only logged as raw text; Wordx1 and Bytex1 keep their
                    // previous values.
                    Ascii.AppendByteArray(BinaryMessage.Strip( RxArray.Data), ExpMsgLength);
                }

                return Ascii.Count;

            }
            catch (Exception ex)
            {

                // Errors are swallowed; the count of values parsed before the failure is still
                // returned.
                System.Diagnostics.Debug.Print("parsestream: " + ex.ToString());
            }

            return Ascii.Count;
        }
    }

    public class FourFloatsTwoWords
    {
        public AsciiString Ascii = new AsciiString();
        public float[] Floatx4 = new float[4] { 0, 0, 0, 0 };
        public ushort Word1 = 0;
        public ushort Word2 = 0;
        const int ExpMsgLength = 20;

        public int ParseStream(RawBinaryResponse RxArray)
        {
            try
            {

                int intBuffLen = RxArray.MessageLength;
                // convert list of bytes to floats for efficiency

                if (intBuffLen == ExpMsgLength + 5)
                {
                    byte[] bytdata = BinaryMessage.Strip(RxArray.Data);
                    using (System.IO.Stream MemStream = new System.IO.MemoryStream(bytdata))
                    {
                        using (System.IO.BinaryReader urdr = new System.IO.BinaryReader(MemStream))
                        {
                            int i = 0;
                            int n = Floatx4.Length;
                            for (i = 0; i < n; i++)
                            {
                                Floatx4[i] = Helpers.ReadSingleBE(urdr);
                                Ascii.Append(Floatx4[i]);
                            }
                            Word1 = Helpers.ReadUInt16BE(urdr);
                            Ascii.Append(Word1);
                            Word2 = Helpers.ReadUInt16BE(urdr);
                            Ascii.Append(Word2);

                        }
                    }
                }
                else
                    if (intBuffLen == ExpMsgLength - 1 + 5)
                    {
                        byte[] bytdata = BinaryMessage.Strip(RxArray.Data);
                        using (System.IO.Stream MemStream = new System.IO.MemoryStream(bytdata))
                        {
                            using (System.IO.BinaryReader urdr = new System.IO.BinaryReader(MemStream))
                            {
                                for (int i = 0; i < Floatx4.Length; i++)
                                {
                                    Floatx4[i] = Helpers.ReadSingleBE(urdr);
                                    Ascii.Append(Floatx4[i]);
                                }
                                Word1 = Helpers.ReadUInt16BE(urdr);
                                Ascii.Append(Word1);
                                Word2 = urdr.ReadByte();
                                Ascii.Append(Word2);
                            }
                        }
                    }
                    else
                    {
                        // Unexpected lengths keep the previous field values and only log the
                        // stripped bytes.
                        Ascii.AppendByteArray(BinaryMessage.Strip(RxArray.Data), ExpMsgLength);
                    }
                return Ascii.Count;

            }
            catch (Exception ex)
            {

                System.Diagnostics.Debug.Print("parsestream: " + ex.ToString());
            }

            return Ascii.Count;
        }

    }


}
