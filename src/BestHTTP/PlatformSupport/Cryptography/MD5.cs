using System.Runtime.InteropServices;

namespace BestHTTP.PlatformSupport.Cryptography
{
    /// <summary>
    /// Represents the abstract class from which all implementations of the MD5 hash algorithm derive. This is a modified version of the original .NET one, without HMAC related items.
    /// </summary>
    [ComVisible(true)]
    public abstract class MD5 : System.Security.Cryptography.HashAlgorithm
    {
        /// <summary>
        /// Initializes a new instance of the MD5 class.
        /// </summary>
        protected MD5()
        {
            // MD5 digests are always 128 bits, and every derived implementation inherits this
            // size.
            HashSizeValue = 128;
        }

        /// <summary>
        /// Creates an instance of the default implementation of the MD5 hash algorithm.
        /// </summary>
        public static new MD5 Create()
        {
            // The new modifier hides HashAlgorithm.Create, so callers get an MD5 instance directly
            // rather than a base-typed one.
            return new MD5CryptoServiceProvider();
        }
    }
}
