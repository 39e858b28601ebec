namespace A
{
	/// <summary>
	/// Stand-in for the program's hidden-string accessor (the table itself is not in the repository).
	/// It decodes nothing: it answers a stable placeholder made from the number, such as "s28183".
	/// </summary>
	internal static class SJ
	{
		internal static string MY(int id)
		{
			return "s" + id;
		}
	}

	/// <summary>
	/// Stand-in for the hidden-string accessor of the files of the other version; placeholder "k" + number.
	/// </summary>
	internal static class KD
	{
		internal static string UN(int id)
		{
			return "k" + id;
		}
	}

	/// <summary>
	/// Stand-in for the resource reader that StringTable reads through: the stream's bytes as they are,
	/// nothing decoded; no stream gives no bytes.
	/// </summary>
	internal static class TD
	{
		internal static byte[] UN(int key, System.IO.Stream stream)
		{
			return YJ.MY(key, stream);
		}
	}

	/// <summary>
	/// Stand-in for the resource reader: turns a resource stream into its raw bytes, nothing decoded.
	/// </summary>
	internal static class YJ
	{
		internal static byte[] MY(long key, System.IO.Stream stream)
		{
			if (stream == null)
				return new byte[0];
			using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
			{
				stream.CopyTo(buffer);
				return buffer.ToArray();
			}
		}
	}
}
