/*
 * Signs bytes with RSA over a SHA-1 digest, using key parameters that must include the private
 * part.
 */
using System.Security.Cryptography;

namespace Dalritor.Core.Cryptography
{
    public static class RsaHelper
    {
        public static byte[] HashAndSignBytes(byte[] dataToSign, RSAParameters key)
        {
            var rsa = new RSACryptoServiceProvider();

            // Import the key information.
            rsa.ImportParameters(key);

            return rsa.SignData(dataToSign, new SHA1CryptoServiceProvider());
        }
    }
}
