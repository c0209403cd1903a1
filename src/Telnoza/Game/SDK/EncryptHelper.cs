/*
 * Performs the same Base64 AES-256-CBC round trip as CoreHelper, step for step, but takes its key
 * from SecurityConst.GetSecretKey() instead of GetSecretKey2(). Output of one class decrypts with
 * the other only when both key getters return the same string. Encrypt pads to a multiple of 32
 * bytes with count characters, prefixes a random 16-byte IV and encodes the result. Decrypt
 * decodes, drops the first 16 decrypted bytes and trims the padding by reading its last byte.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using Telnoza.Game.SDK;
using App.Strings;

namespace Telnoza.Game.SDK
{
    public class EncryptHelper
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
            return Encrypt(str, SecurityConst.GetSecretKey());
        }
        private static string Encrypt(String plainStr, String key)
        {
            // SHA-256 always yields 32 bytes, which selects AES-256. A null or empty key leaves
            // keyBytes null, and the next assignment throws.
            byte[] keyBytes = GetRawKey(key);
            RijndaelManaged rm = new RijndaelManaged();
            rm.Key = keyBytes;
            rm.Mode = CipherMode.CBC;
            rm.Padding = PaddingMode.PKCS7;
            byte[] ivBytes = GetRandomString(16);
            ICryptoTransform cryptoTransform = rm.CreateEncryptor(keyBytes, ivBytes);
            // An input of exactly 32 bytes still gets 32 more, each a space (value 32), because
            // count is never 0. The cipher's PKCS7 then adds 16 bytes, so those 64 bytes become 80
            // bytes of ciphertext.
            byte[] plainTextBytes = addPadding(plainStr);//添加自动补全字符
            byte[] bytes = cryptoTransform.TransformFinalBlock(plainTextBytes, 0, plainTextBytes.Length);
            // The IV goes first so that splitArray can drop the same number of bytes from the
            // front after decryption.
            byte[] temp = MergeArray(ivBytes, bytes);
            return Convert.ToBase64String(temp, 0, temp.Length);
        }

        private static string DataDecrypt(String str)
        {
            return Decrypt(str, SecurityConst.GetSecretKey());
        }
        private static string Decrypt(String secretStr, String key)
        {
            byte[] keyBytes = GetRawKey(key);
            RijndaelManaged rm = new RijndaelManaged();
            rm.Key = keyBytes;
            rm.Mode = CipherMode.CBC;
            rm.Padding = PaddingMode.PKCS7;
            // Any IV works here. In CBC it affects only the first decrypted block, which holds the
            // stored IV and is discarded by splitArray.
            byte[] ivBytes = GetRandomString(16);
            ICryptoTransform cryptoTransform = rm.CreateDecryptor(keyBytes, ivBytes);
            byte[] temp = Convert.FromBase64String(secretStr);
            // Malformed Base64 throws FormatException on the line above. A length that is not a
            // multiple of 16, or bad PKCS7 padding, throws here.
            byte[] bytes = cryptoTransform.TransformFinalBlock(temp, 0, temp.Length);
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
                count = 32 - Encoding.UTF8.GetBytes(valueStr).Length % 32;
            }
            catch (Exception) { }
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
            // Reads the count addPadding appended. It is always between 1 and 32 when the data
            // came from Encrypt.
            int padCount = pddChar[pddChar.Length - 1];
            // Example: a 32-byte text padded to 64 bytes ends in 32, so 64 - 32 = 32 text bytes
            // are kept. A last byte of 0 keeps the whole array.
            int textLength = pddChar.Length - padCount;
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
                // The % maps the unsigned draw into 0 to str.Length - 1, so j is always a valid
                // index for ElementAt.
                int j = (int)(BitConverter.ToUInt32(pick, 0) % (uint)str.Length);
                sb.Append(str.ElementAt(j));
            }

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
            // Assumes after holds at least front.Length bytes. The block it drops is the one
            // decrypted under the throwaway IV.
            byte[] rest = new byte[after.Length - front.Length];
            Array.Copy(after, front.Length, rest, 0, after.Length - front.Length);
            return rest;
        }
    }
}
