/*
 * Keeps seventeen text values packed back to back in one byte array and hands each one out through
 * its own accessor. The static constructor transforms every byte once, in place, by XOR with its
 * index and 170. After that, each accessor decodes a fixed UTF-8 slice, given by offset and
 * length, and Decode caches the string in its slot. The slices are contiguous: each offset is the
 * previous offset plus its length, and the last slice ends at 318 + 2 = 320, the array's length.
 */
using System.Text;

namespace App.Strings
{
    internal class StringPool
    {
        /// <summary>
        /// Read only after the static constructor has transformed it. Each accessor's slice must
        /// stay inside these 320 bytes, or GetString throws.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// Holds one slot per accessor, indexed 0 to 16. A null slot means that value has not been
        /// decoded yet.
        /// </summary>
        internal static string[] Cache;

        /// <summary>
        /// Decodes count bytes from offset and stores the string in slot index. No lock guards the
        /// write, so two threads may decode the same slot at once, but both produce the same
        /// string.
        /// </summary>
        private static string Decode(int index, int offset, int count)
        {
            string value = Encoding.UTF8.GetString(EncodedBytes, offset, count);
            Cache[index] = value;
            return value;
        }

        public static string Alphabet()
        {
            // The ?? returns the cached string once the slot is set. Only a call that finds the
            // slot null decodes bytes 0 to 35.
            return Cache[0] ?? Decode(0, 0, 36);
        }
        public static string ResourcePath()
        {
            return Cache[1] ?? Decode(1, 36, 11);
        }
        public static string LoadErrorMessage()
        {
            return Cache[2] ?? Decode(2, 47, 28);
        }
        public static string EmptyValue()
        {
            return Cache[3] ?? Decode(3, 75, 4);
        }
        public static string UnityPlayerClass()
        {
            return Cache[4] ?? Decode(4, 79, 30);
        }
        public static string CurrentActivityField()
        {
            return Cache[5] ?? Decode(5, 109, 15);
        }
        public static string HelperClass()
        {
            return Cache[6] ?? Decode(6, 124, 17);
        }
        public static string GetKeyMethod()
        {
            return Cache[7] ?? Decode(7, 141, 5);
        }
        public static string PackageName()
        {
            return Cache[8] ?? Decode(8, 146, 32);
        }
        public static string FallbackSecretKey()
        {
            return Cache[9] ?? Decode(9, 178, 40);
        }
        public static string GetSecretKeyMethod()
        {
            return Cache[10] ?? Decode(10, 218, 6);
        }
        public static string GetSignKeyMethod()
        {
            return Cache[11] ?? Decode(11, 224, 5);
        }
        public static string GetMessageMethod()
        {
            return Cache[12] ?? Decode(12, 229, 5);
        }
        public static string KeyPrefixText()
        {
            return Cache[13] ?? Decode(13, 234, 40);
        }
        public static string KeySuffixText()
        {
            return Cache[14] ?? Decode(14, 274, 40);
        }
        public static string KeyTagText()
        {
            return Cache[15] ?? Decode(15, 314, 4);
        }
        public static string RandomIndexText()
        {
            return Cache[16] ?? Decode(16, 318, 2);
        }

        /// <summary>
        /// Runs once before any member is used, so every accessor sees Cache allocated and the
        /// bytes already transformed. Running the loop a second time would restore the stored
        /// bytes, because XOR with the same mask is its own inverse.
        /// </summary>
        static StringPool()
        {
            Cache = new string[17];
            EncodedBytes = new byte[]
            {
                203, 201, 203, 205, 203, 201, 203, 197, 203, 201, 203, 205, 203, 201, 203, 213,
                203, 201, 203, 205, 203, 201, 203, 197, 203, 201, 128, 128, 132, 132, 128, 128,
                188, 188, 176, 176, 196, 252, 227, 227, 173, 234, 231, 239, 233, 245, 225, 99,
                6, 49, 126, 16, 32, 122, 20, 45, 119, 60, 41, 116, 44, 3, 254, 230,
                133, 133, 14, 127, 105, 11, 87, 91, 13, 95, 97, 143, 147, 139, 136, 134,
                149, 150, 214, 140, 144, 150, 136, 132, 193, 151, 222, 129, 154, 150, 141, 144,
                184, 229, 157, 167, 167, 187, 181, 157, 174, 162, 185, 164, 180, 164, 177, 183,
                168, 190, 182, 173, 159, 188, 168, 180, 164, 186, 164, 168, 181, 184, 185, 251,
                82, 5, 91, 77, 0, 124, 72, 101, 71, 79, 80, 68, 84, 64, 65, 81,
                105, 94, 9, 15, 15, 89, 88, 8, 3, 1, 8, 3, 5, 83, 88, 4,
                61, 62, 58, 109, 98, 60, 61, 63, 58, 52, 53, 48, 52, 99, 109, 61,
                40, 40, 124, 124, 127, 42, 125, 47, 37, 113, 117, 114, 119, 118, 38, 112,
                90, 94, 92, 11, 87, 90, 85, 15, 81, 1, 87, 2, 94, 4, 93, 80,
                74, 72, 76, 64, 74, 70, 25, 73, 19, 17, 23, 20, 2, 36, 17, 71,
                45, 46, 60, 26, 39, 40, 41, 57, 16, 46, 37, 112, 34, 35, 114, 36,
                98, 107, 111, 110, 102, 103, 100, 100, 99, 106, 52, 48, 53, 110, 102, 100,
                157, 146, 154, 145, 158, 154, 206, 206, 148, 194, 146, 144, 147, 144, 148, 198,
                216, 141, 221, 139, 138, 141, 137, 217, 135, 135, 132, 211, 210, 128, 214, 209,
                239, 185, 238, 234, 232, 182, 185, 232, 178, 178, 230, 177, 231, 176, 183, 231,
                252, 170, 170, 171, 248, 170, 164, 172, 247, 171, 167, 165, 160, 174, 164, 165
            };
            for (int i = 0; i < EncodedBytes.Length; i++)
            {
                // i is an int, and the cast to byte keeps only the low 8 bits. Indexes 256 to 319
                // therefore reuse the masks of indexes 0 to 63.
                EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 170);
            }
        }
    }
}
