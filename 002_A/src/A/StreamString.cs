/*
 * Frames Unicode strings on a stream with a two-byte big-endian length prefix that counts bytes,
 * not characters, so ReadString and WriteString must be used as a matching pair.
 */
namespace A
{
	using System.IO;
	using System.Text;
	public class StreamString
	{
		private Stream stream;
		private UnicodeEncoding encoding;
		public StreamString(Stream stream)
		{
			this.stream = stream;
			encoding = new UnicodeEncoding();
		}
		public string ReadString()
		{
			int length = 0;
			// Example: bytes 0x01 and 0x2C give 1*256+44 = 300 bytes, which is 150 UTF-16
			// characters. At end of stream ReadByte returns -1, which makes the length fall below
			// 2.
			length = stream.ReadByte() * 256;
			length += stream.ReadByte();
			if (length < 2 || length > 10000)
			{
				if (length > 0)
				{
					ReadFull(new byte[length], length);
				}
				return string.Empty;
			}
			byte[] buffer = new byte[length];
			ReadFull(buffer, length);
			return encoding.GetString(buffer);
		}
		private void ReadFull(byte[] buffer, int count)
		{
			int offset = 0;
			while (offset < count)
			{
				int read = stream.Read(buffer, offset, count - offset);
				if (read <= 0)
				{
					break;
				}
				offset += read;
			}
		}
		public int WriteString(string text)
		{
			byte[] buffer = encoding.GetBytes(text);
			int length = buffer.Length;
			if (length > 65535)
			{
				length = 65535;
			}
			stream.WriteByte((byte)(length / 256));
			stream.WriteByte((byte)(length & 255));
			stream.Write(buffer, 0, length);
			stream.Flush();
			return buffer.Length + 2;
		}
	}
}
