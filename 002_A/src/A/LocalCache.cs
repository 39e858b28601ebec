/*
 * Keeps a per-name disk cache of XML documents and images under the user's application data
 * folder. Every public method finds its directory through GetCacheFolder, which builds a
 * four-level path and creates any missing level, so callers never create folders first. SaveIndex
 * appends a stamp element to an index document before saving it, and GetStamp reads that stamp
 * back. Pages are stored as separate numbered XML files, and images as files named after their
 * image key.
 */
namespace A
{
	using System;
	using System.IO;
	using System.IO.Pipes;
	using System.Xml;
	internal class LocalCache
	{
		public LocalCache()
		{
		}
		/// <summary>
		/// Deletes only the files directly inside the cache folder and leaves any subfolders. For a
		/// name with no folder yet, the empty folder is created first.
		/// </summary>
		public static void ClearCache(string cacheName)
		{
			DirectoryInfo folder = new DirectoryInfo(GetCacheFolder(cacheName));
			FileInfo[] files = folder.GetFiles();
			for (int i = 0; i < files.Length; i++)
			{
				FileInfo file = files[i];
				file.Delete();
			}
		}
		public static string GetStamp(XmlDocument document)
		{
			string stamp = string.Empty;
			// Tries one root element path and falls back to a second, so both document shapes are
			// accepted. Returns an empty string when neither root nor the stamp element exists.
			XmlNode root = document.SelectSingleNode(KD.UN(4821));
			if (root == null)
			{
				root = document.SelectSingleNode(KD.UN(4838));
			}
			if (root != null)
			{
				XmlNode stampNode = root.SelectSingleNode(KD.UN(65989));
				if (stampNode != null)
				{
					stamp = stampNode.InnerText;
				}
			}
			return stamp;
		}
		public static void SaveIndex(string cacheName, string stamp, XmlDocument document)
		{
			XmlNode root = document.SelectSingleNode(KD.UN(4821));
			if (root == null)
			{
				root = document.SelectSingleNode(KD.UN(4838));
			}
			if (root != null)
			{
				// The caller's document is changed, and a new stamp element is appended on each
				// call, so saving the same document twice leaves two stamp elements. Nothing is
				// saved when neither root is found.
				XmlNode stampNode = document.CreateElement(KD.UN(65989));
				stampNode.InnerText = stamp;
				root.AppendChild(stampNode);
				string folder = GetCacheFolder(cacheName);
				document.PreserveWhitespace = true;
				document.Save(System.IO.Path.Combine(folder, KD.UN(65998)));
			}
		}
		public static XmlDocument LoadIndex(string cacheName)
		{
			// Returns null rather than an empty document when no index file exists, so callers
			// must check for null.
			XmlDocument document = null;
			string path = System.IO.Path.Combine(GetCacheFolder(cacheName), KD.UN(65998));
			if (System.IO.File.Exists(path))
			{
				document = new XmlDocument();
				document.Load(path);
			}
			return document;
		}
		public static System.Drawing.Image LoadImage(string cacheName, string imageName)
		{
			System.Drawing.Image image = null;
			string path = System.IO.Path.Combine(GetCacheFolder(cacheName), imageName + KD.UN(5193));
			if (System.IO.File.Exists(path))
			{
				try
				{
					// Any load failure yields null, just as a missing file does.
					image = System.Drawing.Image.FromFile(path);
				}
				catch
				{
				}
			}
			return image;
		}
		public static bool HasImage(string cacheName, string imageName)
		{
			return System.IO.File.Exists(System.IO.Path.Combine(GetCacheFolder(cacheName), imageName + KD.UN(5193)));
		}
		public static void SaveImage(string cacheName, string imageName, System.Drawing.Image image)
		{
			string path = System.IO.Path.Combine(GetCacheFolder(cacheName), imageName + KD.UN(5193));
			try
			{
				image.Save(path);
			}
			catch
			{
			}
		}
		public static void SavePage(string cacheName, int pageNumber, XmlDocument document)
		{
			string folder = GetCacheFolder(cacheName);
			document.PreserveWhitespace = true;
			document.Save(System.IO.Path.Combine(folder, KD.UN(66023) + pageNumber.ToString() + KD.UN(5464)));
		}
		public static XmlDocument LoadPage(string cacheName, int pageNumber)
		{
			XmlDocument document = null;
			// Must build the same prefix, number and extension as SavePage, or saved pages are not
			// found.
			string path = System.IO.Path.Combine(GetCacheFolder(cacheName), KD.UN(66023) + pageNumber.ToString() + KD.UN(5464));
			if (System.IO.File.Exists(path))
			{
				document = new XmlDocument();
				document.Load(path);
			}
			return document;
		}
		private static string GetCacheFolder(string cacheName)
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			folder = System.IO.Path.Combine(folder, KD.UN(5241));
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			folder = System.IO.Path.Combine(folder, KD.UN(5268));
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			// cacheName becomes the third path level, so it must be a valid folder name.
			folder = System.IO.Path.Combine(folder, cacheName);
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			folder = System.IO.Path.Combine(folder, KD.UN(66042));
			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			return folder;
		}
	}
}
