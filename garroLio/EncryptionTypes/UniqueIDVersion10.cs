using System;
using System.Text;

namespace garroLio.EncryptionTypes
{
    /// <summary>
    /// SHA256
    /// </summary>
    public class UniqueIDVersion10 : absEncryptString
    {
        /// <summary>
        /// Returns the hex form of the SHA256 hash of the UTF8 bytes.
        /// </summary>
        public override string Encrypt(string strHardwareInfo)
        {
            using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
            {
                return GetHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(strHardwareInfo)));
            }
        }

        /// <summary>
        /// Hashing is one-way, so this always returns an empty string.
        /// </summary>
        public override string Decrypt(string strHardwareInfo)
        {
            return String.Empty;
        }
    }
}
