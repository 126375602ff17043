/*
 * Carries the result of one receive to a subscriber: the instance ID and description, a copy of
 * the received bytes and their count, and an error code and message that start out as no error.
 */
using System;

namespace weldaRix.ResponseHandling
{
    public class DataReceivedArgs
    {
        public Byte[] Data;
        public string ErrorMessage;
        public CommDEF.ConnectionErrors ErrorCode;
        public UInt32 NumberOfBytes;
        public string Description;
        public int InstanceID;
        public object ConnectionObject;

        public DataReceivedArgs(int instanceID, string description)
        {
            this.InstanceID = instanceID;
            this.Description = description;
            ErrorCode = CommDEF.ConnectionErrors.None;
            this.ErrorMessage = string.Empty;
            this.NumberOfBytes = 0;
        }

        /// <summary>
        /// Sizes Data to exactly length bytes and copies that many from the start of bytArr;
        /// Array.Copy throws if bytArr is shorter than length.
        /// </summary>
        internal void CopyData(byte[] bytArr, UInt32 length)
        {
            Data = new Byte[length];
            Array.Copy(bytArr, Data, length);
            this.NumberOfBytes = length;
        }
    }
}
