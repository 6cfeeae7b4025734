/*
 * Computes the SHA-1 digest of a string's UTF-8 bytes and returns it as lowercase hexadecimal
 * text, two digits per byte.
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace AldeLia
{


    public class SHA1
    {


        public SHA1() { }


        public static string Encrypt(string toEncrypt)
        {

            UTF8Encoding _utf8Encoding = new UTF8Encoding();
            byte[] _toEncryptArr = _utf8Encoding.GetBytes(toEncrypt);

            // 암호화
            System.Security.Cryptography.SHA1 _cryptographer = new SHA1CryptoServiceProvider();
            byte[] _encryptArr = _cryptographer.ComputeHash(_toEncryptArr);
            string _encryptStr = string.Empty;
            for (int i = 0; i < _encryptArr.Length; i++)
                _encryptStr += Convert.ToString(_encryptArr[i], 16).PadLeft(2, '0');
            _encryptStr = _encryptStr.PadLeft(32, '0');
            return _encryptStr;
        }
    }


}
