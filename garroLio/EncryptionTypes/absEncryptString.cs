using System;
using System.Text;

namespace garroLio.EncryptionTypes
{
    /// <summary>
    /// Base of the machine ID types that EncryptionFactory hands out: Encrypt turns the hardware
    /// information into the machine's ID.
    /// </summary>
    public abstract class absEncryptString
    {
        public abstract string Encrypt(string strHardwareInfo);

        public abstract string Decrypt(string strHardwareInfo);

        /// <summary>
        /// Upper case hex, two bytes to a group, groups joined by '-'.
        /// </summary>
        protected string GetHexString(byte[] bt)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < bt.Length; i++)
            {
                if (i > 0 && i % 2 == 0) sb.Append('-');
                sb.Append(bt[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
