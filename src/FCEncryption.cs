/*
 * Encrypts text with TripleDES and encodes the result as Base64, and builds and checks short keys
 * taken from two strings. The public methods always use the key and IV from GetKey and GetVI.
 * MakeCheckKey samples six characters from each input and encrypts the twelve characters.
 * ValideCheckKey decrypts a key and compares it with the same sampling of its inputs.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace AltaRex
{
    public class FCEncryption
    {
        // ==============================================
        // Dynamic keys
        private static string ToTripleDESString(byte[] arrKey, byte[] arrIV, string strPlainText)
        {
            SymmetricAlgorithm mcsp;
            MemoryStream memStream = new MemoryStream();
            CryptoStream crStream;

            // Text is encoded as UTF-8 before encryption and the cipher bytes are returned as
            // Base64; FromTripleDESString undoes these steps in reverse order.
            byte[] inputData = Encoding.UTF8.GetBytes(strPlainText);

            mcsp = new TripleDESCryptoServiceProvider();
            mcsp.Key = arrKey;
            mcsp.IV = arrIV;
            crStream = new CryptoStream(memStream, mcsp.CreateEncryptor(), CryptoStreamMode.Write);
            crStream.Write(inputData, 0, inputData.Length);
            // Closing the CryptoStream writes the final padded block, so it must come before
            // ToArray, which still works after the MemoryStream is closed with it.
            crStream.Close();

            string strResult = Convert.ToBase64String(memStream.ToArray());
            return strResult;
        }

        private static string FromTripleDESString(byte[] arrKey, byte[] arrIV, string strCypherText)
        {
            SymmetricAlgorithm mcsp;
            MemoryStream memStream = new MemoryStream();
            CryptoStream crStream;

            // Invalid Base64, or cipher text that fails to decrypt, raises an exception in this
            // method, and ValideCheckKey passes it on.
            byte[] inputData = Convert.FromBase64String(strCypherText);

            mcsp = new TripleDESCryptoServiceProvider();
            mcsp.Key = arrKey;
            mcsp.IV = arrIV;
            crStream = new CryptoStream(memStream, mcsp.CreateDecryptor(), CryptoStreamMode.Write);
            crStream.Write(inputData, 0, inputData.Length);
            crStream.Close();

            string strResult = Encoding.UTF8.GetString(memStream.ToArray());
            return strResult;
        }

        public static string ToTripleDESString(string strPlainText)
        {
            return ToTripleDESString(GetKey(), GetVI(), strPlainText);
        }

        public static string FromTripleDESString(string strCypherText)
        {
            return FromTripleDESString(GetKey(), GetVI(), strCypherText);
        }

        public static string MakeCheckKey(string strValue1, string strValue2)
        {
            return ToTripleDESString(ExtractCompact(strValue1, 6) + ExtractCompact(strValue2, 6));
        }

        public static bool ValideCheckKey(string strCheckKey, string strValue1, string strValue2)
        {
            string strCompactStart = ExtractCompact(strValue1, 6);
            string strCompactEnd = ExtractCompact(strValue2, 6);

            string str = FromTripleDESString(strCheckKey);
            if (str == null)
            {
                return false;
            }
            // Both samples are always six characters long, so a valid decrypted key has exactly
            // twelve.
            if (str.Length != strCompactStart.Length + strCompactEnd.Length)
            {
                return false;
            }
            return str.StartsWith(strCompactStart) && str.EndsWith(strCompactEnd);
        }

        /// <summary>
        /// Takes nCount characters spread evenly over str, at index (Length * i) / nCount:
        /// "ABCDEFGHIJKL" gives "ACEGIK", and "AB" gives "AAABBB" because a short string repeats
        /// characters. Null or empty input gives nCount spaces.
        /// </summary>
        private static string ExtractCompact(string str, int nCount)
        {
            if (str == null || str.Length == 0)
            {
                return new string(' ', nCount);
            }
            char[] arrChar = new char[nCount];
            for (int i = 0; i < nCount; i++)
            {
                int nPosExtract = (str.Length * i) / nCount;
                arrChar[i] = str[nPosExtract];
            }
            return new string(arrChar);
        }


        // ==============================================
        // Secret keys
        private static byte[] m_bk = null;
        private static byte[] m_bv = null;

        /// <summary>
        /// Built on first use and reused by every later call.
        /// </summary>
        private static byte[] GetKey()
        {
            if (m_bk == null)
            {
                m_bk = new byte[] {0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c, 0x0d, 0x0e, 0x0f, 0x10, 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18};
            }
            return m_bk;
        }

        private static byte[] GetVI()
        {
            if (m_bv == null)
            {
                m_bv = new byte[] {0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08};
            }

            return m_bv;
        }
 
    }
}
