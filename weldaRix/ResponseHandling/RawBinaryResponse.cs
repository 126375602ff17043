/*
 * Wraps a fixed-size byte buffer for a binary reply and reads the message length from its header
 * bytes.
 */
using System;

namespace weldaRix.ResponseHandling
{
    public class RawBinaryResponse
    {
        public byte[] Data;

        private int BufferSize;
        public RawBinaryResponse(int BufferSize)
        {
            this.BufferSize = BufferSize;
            Data = new byte[BufferSize];
        }
        public RawBinaryResponse()
        {
            // Without an explicit size the buffer holds 512 bytes.
            this.BufferSize = 512;
            Data = new byte[BufferSize];
        }

        /// <summary>
        /// Combines byte 1 (high) and byte 2 (low) into the length, but only when byte 3 is zero;
        /// e.g. 0x01 and 0x05 give 261. Otherwise, or when the buffer has 3 bytes or fewer, returns
        /// -1.
        /// </summary>
        public int MessageLength
        {
            get
            {
                if (Data.Length > 3)
                {
                    if (Data[3] == 0x00)
                    {
                        int intLength = 0;
                        intLength = Data[1];
                        intLength = intLength << 8;
                        intLength = intLength | Data[2];

                        
                        return intLength;
                    }  
                }
                return -1;
            }
        }

        public void Clear()
        {
            // Zeroes the buffer in place; the same array is kept.
            Array.Clear(Data, 0, BufferSize);
        }
    }
}
