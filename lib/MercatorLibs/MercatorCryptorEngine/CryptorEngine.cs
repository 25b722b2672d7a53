using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace MercatorCryptorEngine
{
    /// <summary>
    /// Two kinds of encryption. Encrypt/Decrypt: TripleDES (ECB, PKCS7) with the shared SecurityKey,
    /// set by the caller around each use; the result is Base64. MercatorEncryptRsaAes/MercatorDecryptRsaAes:
    /// the data is AES-encrypted with a new key, which is RSA-encrypted with the data certificate that
    /// LoadMercatorCertificate found by its thumbprint.
    /// </summary>
    public static class CryptorEngine
    {
        const string RsaAesPrefix = "RSAAES:";

        public static string SecurityKey = "";
        /// <summary>Look for the data certificate in the machine's store rather than the user's.</summary>
        public static bool UseLocalMachineStore;
        /// <summary>Thumbprint of the loaded data certificate; null while none is loaded.</summary>
        public static string MercatorCertificateThumbprint { get; private set; }
        public static string MercatorCertificateError { get; private set; }
        static X509Certificate2 mercatorCertificate;

        /// <param name="useHashing">true: the key is the MD5 hash of SecurityKey; false: SecurityKey's bytes (24 characters).</param>
        public static string Encrypt(string toEncrypt, bool useHashing = true)
        {
            byte[] data = Encoding.UTF8.GetBytes(toEncrypt);
            using (TripleDESCryptoServiceProvider des = TripleDes(useHashing))
            using (ICryptoTransform t = des.CreateEncryptor())
                return Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
        }

        public static string Decrypt(string cipherString, bool useHashing = true)
        {
            byte[] data = Convert.FromBase64String(cipherString);
            using (TripleDESCryptoServiceProvider des = TripleDes(useHashing))
            using (ICryptoTransform t = des.CreateDecryptor())
                return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
        }

        static TripleDESCryptoServiceProvider TripleDes(bool useHashing)
        {
            byte[] key = Encoding.UTF8.GetBytes(SecurityKey ?? "");
            if (useHashing)
                using (MD5 md5 = MD5.Create())
                    key = md5.ComputeHash(key);
            return new TripleDESCryptoServiceProvider { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 };
        }

        /// <summary>
        /// Finds the data certificate (with its private key) in the My store of the current user, or of
        /// the machine when UseLocalMachineStore is set. On failure MercatorCertificateThumbprint stays
        /// null and MercatorCertificateError tells why.
        /// </summary>
        public static void LoadMercatorCertificate(string thumbprint)
        {
            mercatorCertificate = null;
            MercatorCertificateThumbprint = null;
            MercatorCertificateError = null;
            try
            {
                X509Store store = new X509Store(StoreName.My, UseLocalMachineStore ? StoreLocation.LocalMachine : StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                try
                {
                    X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, (thumbprint ?? "").Replace(" ", ""), false);
                    if (found.Count == 0)
                        MercatorCertificateError = "Certificate not found in store " + store.Location + "/" + store.Name;
                    else if (!found[0].HasPrivateKey)
                        MercatorCertificateError = "Certificate has no private key";
                    else
                    {
                        mercatorCertificate = found[0];
                        MercatorCertificateThumbprint = found[0].Thumbprint;
                    }
                }
                finally
                {
                    store.Close();
                }
            }
            catch (Exception err)
            {
                MercatorCertificateError = err.Message;
            }
        }

        public static bool IsMercatorEncrypted(string value)
        {
            return value != null && value.StartsWith(RsaAesPrefix, StringComparison.Ordinal);
        }

        /// <param name="certificate">null: the certificate loaded by LoadMercatorCertificate.</param>
        public static string MercatorEncryptRsaAes(string plainText, X509Certificate2 certificate = null)
        {
            X509Certificate2 cert = Certificate(certificate);
            using (Aes aes = Aes.Create())
            using (RSA rsa = cert.GetRSAPublicKey())
            using (ICryptoTransform t = aes.CreateEncryptor())
            {
                byte[] keyIv = new byte[aes.Key.Length + aes.IV.Length];
                aes.Key.CopyTo(keyIv, 0);
                aes.IV.CopyTo(keyIv, aes.Key.Length);
                byte[] data = Encoding.UTF8.GetBytes(plainText);
                return RsaAesPrefix + Convert.ToBase64String(rsa.Encrypt(keyIv, RSAEncryptionPadding.OaepSHA1)) + ":" +
                       Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string MercatorDecryptRsaAes(string cipherText, X509Certificate2 certificate = null)
        {
            if (!IsMercatorEncrypted(cipherText))
                throw new FormatException("Value is not RSA/AES encrypted");
            string[] parts = cipherText.Substring(RsaAesPrefix.Length).Split(':');
            X509Certificate2 cert = Certificate(certificate);
            using (RSA rsa = cert.GetRSAPrivateKey())
            using (Aes aes = Aes.Create())
            {
                byte[] keyIv = rsa.Decrypt(Convert.FromBase64String(parts[0]), RSAEncryptionPadding.OaepSHA1);
                byte[] key = new byte[keyIv.Length - 16], iv = new byte[16];
                Array.Copy(keyIv, key, key.Length);
                Array.Copy(keyIv, key.Length, iv, 0, 16);
                using (ICryptoTransform t = aes.CreateDecryptor(key, iv))
                {
                    byte[] data = Convert.FromBase64String(parts[1]);
                    return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
                }
            }
        }

        static X509Certificate2 Certificate(X509Certificate2 certificate)
        {
            X509Certificate2 cert = certificate ?? mercatorCertificate;
            if (cert == null)
                throw new InvalidOperationException("No data encryption certificate loaded" + (MercatorCertificateError != null ? " : " + MercatorCertificateError : ""));
            return cert;
        }
    }
}
