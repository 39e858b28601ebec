// Stand-in for the outside zip library that the program links in (archive reader WPY, the older reader EU, the
// writer CPY and its entry HPY). The zip work is done by the framework's System.IO.Compression.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace A
{
	/// <summary>Reads a zip archive from a file or a stream; a missing file reads as an empty archive.</summary>
	public class WPY
	{
		private readonly byte[] data;

		public WPY(string path)
		{
			data = File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		/// <summary>The whole stream is the archive, wherever its position stands.</summary>
		public WPY(Stream stream)
		{
			if (stream.CanSeek)
				stream.Position = 0;
			MemoryStream buffer = new MemoryStream();
			stream.CopyTo(buffer);
			data = buffer.ToArray();
		}

		/// <summary>Set by EU: data that is no zip archive reads as an empty archive instead of throwing.</summary>
		protected bool Lenient;

		private ZipArchive Open()
		{
			try
			{
				return data == null ? null : new ZipArchive(new MemoryStream(data, false), ZipArchiveMode.Read);
			}
			catch (InvalidDataException)
			{
				if (Lenient)
					return null;
				throw;
			}
		}

		private static string Normal(string name)
		{
			return name.Replace('\\', '/').TrimStart('/');
		}

		/// <summary>The entry's bytes, or null when the archive has no such entry.</summary>
		public MemoryStream GetStream(string name)
		{
			using (ZipArchive zip = Open())
			{
				ZipArchiveEntry entry = Find(zip, name);
				if (entry == null)
					return null;
				MemoryStream result = new MemoryStream();
				using (Stream s = entry.Open())
					s.CopyTo(result);
				result.Position = 0;
				return result;
			}
		}

		public bool FileExists(string name)
		{
			using (ZipArchive zip = Open())
				return Find(zip, name) != null;
		}

		/// <summary>
		/// Names of the entries that end with the pattern (a name or an extension), lie in it as a folder or match its
		/// * and ? wildcards; case is ignored.
		/// </summary>
		public string[] GetFileNames(string pattern)
		{
			List<string> names = new List<string>();
			string p = Normal(pattern ?? string.Empty);
			Regex wildcard = new Regex("^" + Regex.Escape(p).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
			using (ZipArchive zip = Open())
			{
				if (zip != null)
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						string name = entry.FullName;
						if (wildcard.IsMatch(name) || wildcard.IsMatch(entry.Name) || (p.Length > 0 && (name.EndsWith(p, StringComparison.OrdinalIgnoreCase) || name.StartsWith(p.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase))))
							names.Add(name);
					}
			}
			return names.ToArray();
		}

		/// <summary>Writes the entry to targetFile; false when the archive has no such entry.</summary>
		public bool Extract(string name, string targetFile)
		{
			MemoryStream stream = GetStream(name);
			if (stream == null)
				return false;
			File.WriteAllBytes(targetFile, stream.ToArray());
			return true;
		}

		private static ZipArchiveEntry Find(ZipArchive zip, string name)
		{
			if (zip == null || name == null)
				return null;
			string n = Normal(name);
			foreach (ZipArchiveEntry entry in zip.Entries)
				if (string.Equals(entry.FullName, n, StringComparison.OrdinalIgnoreCase))
					return entry;
			return null;
		}
	}

	/// <summary>
	/// Reader of the older archives; here the same zip reader, which answers no entries for a file it cannot read (the
	/// program falls back to it when WPY fails, and then tells the user the file could not be loaded).
	/// </summary>
	public class EU : WPY
	{
		public EU(string path) : base(path)
		{
			Lenient = true;
		}
	}

	/// <summary>A file to store in an archive under its own file name.</summary>
	public class HPY
	{
		public HPY(string path)
		{
			Path = path;
		}

		public string Path { get; private set; }

		/// <summary>Take the data from the writer's Source archive, under this file name, instead of the disk.</summary>
		public bool FromSource { get; set; }

		public string Name
		{
			get { return System.IO.Path.GetFileName(Path); }
		}
	}

	/// <summary>Collects entries and writes them as one zip archive.</summary>
	public class CPY
	{
		private readonly string path;
		private readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

		public CPY()
		{
		}

		public CPY(string path)
		{
			this.path = path;
		}

		/// <summary>Archive that entries flagged FromSource are copied from.</summary>
		public WPY Source { get; set; }

		public void Add(HPY entry)
		{
			Put(entry.Name, entry);
		}

		public void Add(string name, byte[] data)
		{
			Put(name, data);
		}

		public void AddFile(string file)
		{
			Add(new HPY(file));
		}

		private void Put(string name, object content)
		{
			entries.RemoveAll(e => string.Equals(e.Key, name, StringComparison.OrdinalIgnoreCase));
			entries.Add(new KeyValuePair<string, object>(name, content));
		}

		/// <summary>The archive's bytes. A file that is missing, or absent from Source, is left out.</summary>
		public MemoryStream ToStream()
		{
			MemoryStream result = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(result, ZipArchiveMode.Create, true))
			{
				foreach (KeyValuePair<string, object> e in entries)
				{
					byte[] bytes = e.Value as byte[];
					HPY item = e.Value as HPY;
					if (item != null && item.FromSource)
					{
						MemoryStream s = Source == null ? null : Source.GetStream(item.Name);
						bytes = s == null ? null : s.ToArray();
					}
					else if (item != null)
						bytes = File.Exists(item.Path) ? File.ReadAllBytes(item.Path) : null;
					if (bytes == null)
						continue;
					using (Stream s = zip.CreateEntry(e.Key).Open())
						s.Write(bytes, 0, bytes.Length);
				}
			}
			result.Position = 0;
			return result;
		}

		/// <summary>Writes the archive to the path given to the constructor.</summary>
		public void Save()
		{
			File.WriteAllBytes(path, ToStream().ToArray());
		}
	}
}
