/*
 * Holds a response's status and its own copy of the received bytes.
 */
using System;

namespace weldaRix
{
    public class DataResponse
    {
        public DataResponseStatus Status;
        public byte[] Data;
        public int DataLength;


        /// <summary>
        /// Starts as Partial with no data; Data stays null until Copy runs.
        /// </summary>
        public DataResponse()
        {
            Status = DataResponseStatus.Partial;
            DataLength = 0;
        }



        /// <summary>
        /// Copies only the first length bytes into a new array of exactly that size.
        /// </summary>
        public void Copy(byte[] data, int length)
        {
            Data = new byte[length];
            Buffer.BlockCopy(data, 0, Data, 0, length);
            DataLength = length;
        }
    }


}
