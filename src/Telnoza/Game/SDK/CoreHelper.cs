/*
 * Turns a string into Base64 text and back using AES-256 in CBC mode, with the key hashed by
 * SHA-256 from SecurityConst.GetSecretKey2(). Encrypt appends count padding up to a multiple of 32
 * bytes, encrypts under a fresh 16-byte IV drawn from the StringPool alphabet, and puts that IV in
 * front of the ciphertext. Decrypt reverses these steps: Base64 decoding, decryption with an
 * arbitrary IV, removal of the leading block, then removal of the count padding. Each call builds
 * its own cipher objects, so calls share no state.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Telnoza.Game.SDK;
using App.Strings;

namespace Telnoza.Game.SDK
{
    public class CoreHelper
    {
        public static string Encrypt(string str)
        {
            return DataEncrypt(str);
        }
        public static string Decrypt(string str)
        {
            return DataDecrypt(str);
        }
        private static string DataEncrypt(String str)
        {
            return Encrypt(str, SecurityConst.GetSecretKey2());
        }
        private static string Encrypt(String plainStr, String key)
        {
            // A null or empty key gives null here, and assigning null to rm.Key throws
            // ArgumentNullException.
            byte[] keyBytes = GetRawKey(key);
            RijndaelManaged rm = new RijndaelManaged();
            rm.Key = keyBytes;
            rm.Mode = CipherMode.CBC;
            rm.Padding = PaddingMode.PKCS7;
            byte[] ivBytes = GetRandomString(16);
            ICryptoTransform cryptoTransform = rm.CreateEncryptor(keyBytes, ivBytes);
            // Example: "hello" is 5 bytes and gets 27 pad bytes of value 27 to reach 32. PKCS7 in
            // the cipher then adds a full 16-byte block, giving 48 ciphertext bytes, 64 with the
            // IV, and 88 Base64 characters.
            byte[] plainTextBytes = addPadding(plainStr);//添加自动补全字符
            byte[] bytes = cryptoTransform.TransformFinalBlock(plainTextBytes, 0, plainTextBytes.Length);
            byte[] temp = MergeArray(ivBytes, bytes);
            return Convert.ToBase64String(temp, 0, temp.Length);
        }

        private static string DataDecrypt(String str)
        {
            return Decrypt(str, SecurityConst.GetSecretKey2());
        }
        /// <summary>
        /// Decrypting with a fresh random IV garbles only the first plaintext block in CBC. That
        /// block is the IV that Encrypt wrote, and splitArray drops it.
        /// </summary>
        private static string Decrypt(String secretStr, String key)
        {
            byte[] keyBytes = GetRawKey(key);
            RijndaelManaged rm = new RijndaelManaged();
            rm.Key = keyBytes;
            rm.Mode = CipherMode.CBC;
            rm.Padding = PaddingMode.PKCS7;
            byte[] ivBytes = GetRandomString(16);
            ICryptoTransform cryptoTransform = rm.CreateDecryptor(keyBytes, ivBytes);
            byte[] temp = Convert.FromBase64String(secretStr);
            // The transform checks and strips PKCS7 padding, so data that does not decrypt to
            // valid padding throws CryptographicException here.
            byte[] bytes = cryptoTransform.TransformFinalBlock(temp, 0, temp.Length);
            // splitArray must run before removeChar, because the count byte sits at the end of
            // what remains after the IV block. If removeChar returns null, GetString throws
            // ArgumentNullException.
            return Encoding.UTF8.GetString(removeChar(splitArray(ivBytes, bytes)));
        }


        private static byte[] GetRawKey(string seed)
        {
            if (string.IsNullOrEmpty(seed))
            {
                return null;
            }
            byte[] keyBytes = Encoding.UTF8.GetBytes(seed);
            return SHA256.Create().ComputeHash(keyBytes);  //设置密钥是256位的
        }
        private static byte[] addPadding(string valueStr)
        {
            int count = 32;
            try
            {
                // A null valueStr makes GetBytes throw, which leaves count at 32. StringBuilder
                // accepts null as empty, so null encrypts exactly like the empty string and
                // decrypts to "".
                count = 32 - Encoding.UTF8.GetBytes(valueStr).Length % 32;
            }
            catch (Exception) { }
            // count is 1 to 32, so the pad character is U+0001 to U+0020, one UTF-8 byte each. The
            // byte total grows by exactly count, and removeChar can read that count back from the
            // last byte.
            char padChar = (char)count;
            StringBuilder insert = new StringBuilder(valueStr);
            for (int i = 0; i < count; i++)
            {
                insert.Append(padChar);
            }

            return Encoding.UTF8.GetBytes(insert.ToString());
        }
        // 去除PKCS7补齐的尾数 
        private static byte[] removeChar(byte[] pddChar)
        {
            if (pddChar == null || pddChar.Length == 0)
            {
                return null;
            }
            // The last byte is the count appended by addPadding, not a PKCS7 byte. Real PKCS7
            // was already removed by the decryptor.
            int padCount = pddChar[pddChar.Length - 1];
            // Example: for "hello" the decryptor gives 48 bytes and splitArray leaves 32. The last
            // byte is 27, so 32 - 27 = 5 bytes remain.
            int textLength = pddChar.Length - padCount;
            // Returns null when the count is larger than the array. A count that covers the whole
            // array gives an empty array: the text was empty before encryption.
            if (textLength < 0 || textLength > pddChar.Length)
            {
                return null;
            }
            byte[] textBytes = new byte[textLength];
            Array.Copy(pddChar, 0, textBytes, 0, textLength);
            return textBytes;
        }
        private static byte[] GetRandomString(int length = 16)
        {
            string str = StringPool.Alphabet();
            RandomNumberGenerator r = RandomNumberGenerator.Create();
            byte[] pick = new byte[4];
            var sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                r.GetBytes(pick);
                // Each character comes from a separate 32-bit random draw reduced modulo the
                // alphabet length. With a length of 10, a draw of 123 picks index 3.
                int j = (int)(BitConverter.ToUInt32(pick, 0) % (uint)str.Length);
                sb.Append(str.ElementAt(j));
            }

            // The byte count equals length only while every alphabet character is one UTF-8 byte.
            // The cipher needs exactly 16 bytes for the IV.
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        private static byte[] MergeArray(byte[] front, byte[] after)
        {
            byte[] mergeBytes = new byte[front.Length + after.Length];
            Array.Copy(front, 0, mergeBytes, 0, front.Length);
            Array.Copy(after, 0, mergeBytes, front.Length, after.Length);
            return mergeBytes;
        }

        private static byte[] splitArray(byte[] front, byte[] after)
        {
            // Only front.Length is used, so Decrypt can pass a fresh IV of the same size.
            // Decrypted data shorter than front gives a negative size, and new byte[] throws
            // OverflowException.
            byte[] rest = new byte[after.Length - front.Length];
            Array.Copy(after, front.Length, rest, 0, after.Length - front.Length);
            return rest;
        }
    }
}
