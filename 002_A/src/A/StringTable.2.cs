/*
 * Supplies interned strings by byte offset from a table that is loaded once, at type
 * initialization, from a manifest resource passed through YJ.MY.
 */
using System;

namespace A
{
   internal class StringTable
   {
		internal static readonly byte[] data;
      
      static StringTable()
		{
			if (data == null)
			{
				string resource = "TW9ycGhWT1hQcm8k";
				byte[] temp = System.Convert.FromBase64String(resource);
				resource = System.Text.Encoding.UTF8.GetString(temp, 0, temp.Length);

				System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);

				data = YJ.MY(97L, stream);
			}
		}

		internal static string Get(int offset)
		{
			int i = 0;

			// The first byte sets the prefix width: a clear top bit gives a one-byte length, 10
			// gives a 14-bit length over two bytes (0x81 0x04 is 260), and 11 gives a 30-bit
			// length over four bytes. The length counts UTF-16 bytes, and zero returns an empty
			// string.
			if(( data[offset] & 0x80 ) == 0)
			{
				i = data[offset];
				offset++;
			}
			else if(( data[offset] & 0x40 ) == 0)
			{
				i = ( data[offset] & ~0x80 ) << 8;
				i |= data[offset + 1];
				offset += 2;
			}
         else
         {
				i = ( data[offset] & ~0xC0 ) << 24;
				i |= data[offset + 1] << 16;
				i |= data[offset + 2] << 8;
				i |= data[offset + 3];
				offset += 4;
			}

			if(i < 1)
			{
				return string.Empty;
			}

			string s = System.Text.Encoding.Unicode.GetString(data, offset, i);
			return string.Intern(s);
      }
   }
}
