namespace A
{
	using System;
	using System.Text;
	using System.IO;
	using System.Reflection;
	using System.Resources;

	/// <summary>
	/// Gives access to the strings of the application, which are kept in an embedded data stream.
	/// </summary>
	internal class StringTable
	{
    internal static readonly byte[] data = null;
		// Compressed "data" stream contains all strings used in application
    static StringTable()
		{
			if ( data == null ) {
				string resname = "TW9ycGhWT1hQcm8k";
				byte[] tmp = Convert.FromBase64String( resname );
				resname = Encoding.UTF8.GetString( tmp, 0, tmp.Length );

				Stream fileSN = Assembly.GetExecutingAssembly().GetManifestResourceStream( resname );
        data = TD.UN( 97, fileSN );
			}
		}


    /// <summary>
    /// offset is a byte position in data, not a string index. A top bit of 0 means a 1-byte length
    /// of 0–127. A pattern of 10 means a 2-byte, 14-bit length, so 0x81 0x04 gives 260. A pattern
    /// of 11 means a 4-byte, 30-bit length. The length counts UTF-16 bytes, so 260 bytes make 130
    /// characters.
    /// </summary>
    internal static string Get( int offset )
    {
      int lLen = 0;
      // The table's resource is not in the repository: a placeholder made from the offset, as SJ answers.
      if ( data.Length == 0 )
        return "t" + offset;
      if ( ( ( data[offset] ) & 0x80 ) == 0 )
      {
        lLen = data[offset];
        offset++;
      }
      else if ( ( ( data[offset] ) & 0x40 ) == 0 )
      {
        // 2 bytes contain the length of this string
        lLen = ( ( data[offset] ) & ~0x80 ) << 8;
        lLen |= data[offset + 1];
        offset += 2;
      }
      else
      {
        lLen = ( ( data[offset] ) & ~0xC0 ) << 24;
        lLen |= ( data[offset + 1] ) << 16;
        lLen |= ( data[offset + 2] ) << 8;
        lLen |= ( data[offset + 3] );

        offset += 4;
      }

      if ( lLen < 1 )
      {
        return String.Empty;
      }
      string ouput = UnicodeEncoding.Unicode.GetString( data, offset, lLen );

      // Interned, so repeated calls for one offset return the same instance.
      return String.Intern( ouput );

    } // end Get


 }
}
