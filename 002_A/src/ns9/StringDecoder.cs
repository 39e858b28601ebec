/*
 * Builds a string from groups of four lowercase letters, one 16-bit value per group, and subtracts
 * a key-based shift from each value.
 */
namespace ns9
{
    internal class StringDecoder
    {
        /// <summary>
        /// Stand-in for the missing accessor of the program's hidden strings: it decodes nothing and
        /// answers a stable placeholder made from the number, such as "d48746".
        /// </summary>
        public static string Decode(int id)
        {
            return "d" + id;
        }

        public static string Decrypt(string encoded, int key)
        {
            ushort shift = (ushort) key;
            char[] chArray = new char[encoded.Length / 4];
            for (int index = 0; index < (encoded.Length / 4); index++)
            {
                // Each letter minus 'a' is a 4-bit digit, lowest first, so "baaa" gives 1. Letters
                // left over past a multiple of four are ignored.
                ushort value = (ushort) ((encoded[4 * index] - 'a') + ((encoded[(4 * index) + 1] - 'a') << 4) + ((encoded[(4 * index) + 2] - 'a') << 8) + ((encoded[(4 * index) + 3] - 'a') << 12));
                value = (ushort) (value - shift);
                chArray[index] = (char) value;
                // Adds 0x6fd to the shift for each character, wrapping at 65536.
                shift = (ushort) (shift + 0x6fd);
            }
            return new string(chArray);
        }
    }
}
