using System;

namespace garroLio.EncryptionTypes {
    /// <summary>
    /// The Encryption factory has to initialise the correct class.
    /// The Encryption classes all have to inherit from absEncryptString
    /// </summary>
    class EncryptionFactory {
        /// <summary>
        /// Version 9 gets UniqueIDVersion9 and every other value, unknown ones included, gets
        /// UniqueIDVersion10. Null is returned only when a constructor throws, so callers must
        /// check for null.
        /// </summary>
        internal static absEncryptString InitialiseEncryptionType(int Version) {
            absEncryptString aes = null;
            try {
                switch(Version) {
                    case 9:
                        aes = new UniqueIDVersion9();
                        break;
                    default:
                        aes = new UniqueIDVersion10();
                        break;
                }
                return aes;
            } catch(Exception) {
                return null;
            }
        }
    }
}
