using System;
using System.Text;
using System.Security.Cryptography;


namespace AldeLia
{


    public class AES
    {


        static string _key = string.Empty;


        public AES() { }


        /// <summary>
        /// The key the game generates for itself: the MD5 of the device id, 32 hex chars.
        /// </summary>
        public static string GetGeneratedKey()
        {
            return MD5.Encrypt(UnityEngine.SystemInfo.deviceUniqueIdentifier);
        }

        /// <summary>
        /// Sets the key that Encrypt and Decrypt of strings use.
        /// </summary>
        public static void Initalize(string key)
        {
            _key = key;
        }

        /// <summary>
        /// AES of the UTF-8 string with the key given to Initalize, as Base64.
        /// </summary>
        public static string Encrypt(string toEncrypt)
        {
            return Convert.ToBase64String(EncryptFromStream(Encoding.UTF8.GetBytes(toEncrypt), _key));
        }

        public static string Decrypt(string toDecrypt)
        {
            return Encoding.UTF8.GetString(DecryptFromStream(Convert.FromBase64String(toDecrypt), _key));
        }

        /// <summary>
        /// AES-CBC with PKCS7 padding; the key is the UTF-8 bytes of a 16, 24 or 32 char string,
        /// the IV its first 16 bytes.
        /// </summary>
        public static byte[] EncryptFromStream(byte[] inData, string inKey)
        {
            using (Aes _aes = Create(inKey))
            using (ICryptoTransform _encryptor = _aes.CreateEncryptor())
            {
                return _encryptor.TransformFinalBlock(inData, 0, inData.Length);
            }
        }

        public static byte[] DecryptFromStream(byte[] inData, string inKey)
        {
            using (Aes _aes = Create(inKey))
            using (ICryptoTransform _decryptor = _aes.CreateDecryptor())
            {
                return _decryptor.TransformFinalBlock(inData, 0, inData.Length);
            }
        }

        static Aes Create(string inKey)
        {
            byte[] _keyBytes = Encoding.UTF8.GetBytes(inKey);
            byte[] _iv = new byte[16];
            Array.Copy(_keyBytes, _iv, 16);

            Aes _aes = Aes.Create();
            _aes.Mode = CipherMode.CBC;
            _aes.Padding = PaddingMode.PKCS7;
            _aes.Key = _keyBytes;
            _aes.IV = _iv;
            return _aes;
        }

    }


}
