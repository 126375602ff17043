/*
 * Hashes the input's ASCII bytes with MD5 and returns the inherited GetHexString result for the
 * 16-byte digest; Decrypt cannot reverse a hash, so it returns an empty string.
 */
using System;
using System.Text;

namespace garroLio.EncryptionTypes
{
    /// <summary>
    /// Md5
    /// </summary>
    public class UniqueIDVersion9 : absEncryptString
    {
        public override string Encrypt(string strHardwareInfo)
        {
            System.Security.Cryptography.MD5 CSPMD5;
            CSPMD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

            System.Text.ASCIIEncoding encoding;
            encoding = new System.Text.ASCIIEncoding();

            byte[] buffer;
            // ASCIIEncoding turns each non-ASCII character into '?', so inputs that differ only in
            // such characters give the same hash.
            buffer = encoding.GetBytes(strHardwareInfo);

            byte[] strHash = CSPMD5.ComputeHash(buffer);
            return GetHexString(strHash);
        }

        public override string Decrypt(string strHardwareInfo)
        {
            return String.Empty;
        }     
     
    }
}
