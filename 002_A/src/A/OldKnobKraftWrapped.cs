/*
 * Holds four types. A static unpacker strips a four-byte header from a stream, may DES-decrypt and
 * then inflate the rest depending on flag bits, and returns the bytes as a new array. A background
 * sound record reads and writes its settings as XML and picks localized texts by the UI language.
 * A package wrapper opens an archive from a path, or first decodes the whole file in memory when
 * its leading bytes differ from a fixed signature, and a small dialog collects a name, value and
 * description. The unpacker's two static buffers are shared by every call, so its locked entry
 * point serializes their use. The sound record's Load adds to the dictionaries its constructor
 * creates, so loading twice into one instance throws on a repeated language key.
 */
#pragma warning disable

using Microsoft.Win32;
using ZalriDor.VoiceMorph;
using System;
using ZalriDor.Security.Client.Helpers;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace A
{
	/// <summary>
	/// Static helper that callers reach through Unpack. The two buffers below are reused by every
	/// call, so each call overwrites what the previous one left there.
	/// </summary>
	internal class ResourceUnpacker
	{
		/// <summary>
		/// Taken by Unpack(Stream) so that only one thread at a time resets and fills the shared
		/// buffers.
		/// </summary>
		private static readonly object syncRoot;

		/// <summary>
		/// Holds DES output for the current call. It is cleared at the start of each decryption
		/// and, when the deflate flag is also set, rewound and read back as the inflater's source.
		/// </summary>
		private static readonly MemoryStream decryptBuffer;

		/// <summary>
		/// Holds inflated output for the current call and is cleared at the start of each
		/// inflation.
		/// </summary>
		private static readonly MemoryStream inflateBuffer;

		static ResourceUnpacker()
		{
			ResourceUnpacker.decryptBuffer = new MemoryStream(0);
			ResourceUnpacker.inflateBuffer = new MemoryStream(0);
			ResourceUnpacker.syncRoot = new object();
		}

		public ResourceUnpacker()
		{
		}

		/// <summary>
		/// Cuts the full name at its first comma, e.g. "Lib, Culture=neutral" gives "Lib". A name
		/// without a comma is returned whole.
		/// </summary>
		private static string GetAssemblyShortName(Assembly assembly)
		{
			string name = assembly.FullName;
			int commaIndex = name.IndexOf(',');
			if (commaIndex >= 0)
			{
				name = name.Substring(0, commaIndex);
			}
			return name;
		}

		/// <summary>
		/// Looks for the token field in the full name, trying the mixed-case label first and then
		/// the lower-case one, skips the 15-character label and parses the next 16 hex digits. A
		/// value starting with n or N (the text null), a missing field, or any parse or index error
		/// gives null.
		/// </summary>
		private static byte[] GetPublicKeyToken(Assembly assembly)
		{
			byte[] token;
			try
			{
				string fullName = assembly.FullName;
				int index = fullName.IndexOf("PublicKeyToken=");
				if (index < 0)
				{
					index = fullName.IndexOf("publickeytoken=");
				}
				if (index >= 0)
				{
					index += 15;
					if (fullName[index] != 'n' && fullName[index] != 'N')
					{
						string tokenText = fullName.Substring(index, 16);
						long tokenValue = long.Parse(tokenText, NumberStyles.HexNumber);
						// BitConverter puts the least significant byte first on a little-endian
						// host, and reversing restores text order, e.g. 0123456789abcdef gives 01
						// 23 45 67 89 ab cd ef.
						byte[] bytes = BitConverter.GetBytes(tokenValue);
						Array.Reverse(bytes);
						token = bytes;
					}
					else
					{
						token = null;
					}
				}
				else
				{
					token = null;
				}
			}
			catch
			{
				token = null;
			}
			return token;
		}

		/// <summary>
		/// Runs UnpackCore under syncRoot so another thread cannot reset the shared buffers
		/// mid-call. lockTaken makes sure Exit runs only when Enter actually took the lock.
		/// </summary>
		internal static byte[] Unpack(Stream input)
		{
			byte[] result;
			object lockObject;
			bool lockTaken = false;
			Monitor.Enter(lockObject = ResourceUnpacker.syncRoot, ref lockTaken);
			try
			{
				result = ResourceUnpacker.UnpackCore(97L, input);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(lockObject);
				}
			}
			return result;
		}

		/// <summary>
		/// Tries the locked path first. If that throws HostProtectionException, it calls UnpackCore
		/// directly, without taking the lock.
		/// </summary>
		internal static byte[] Unpack(long seed, Stream input)
		{
			byte[] result;
			try
			{
				result = ResourceUnpacker.Unpack(input);
			}
			catch (System.Security.HostProtectionException)
			{
				result = ResourceUnpacker.UnpackCore(97L, input);
			}
			return result;
		}

		/// <summary>
		/// Expects the stream to be positioned at a four-byte header whose last byte, inverted,
		/// holds the flags: 2 selects DES decryption and 8 selects inflation, and when both are set
		/// they run in that order. The result is a fresh array from the buffer written last, or,
		/// with neither flag, the raw bytes left after the header.
		/// </summary>
		internal static byte[] UnpackCore(long seed, Stream input)
		{
			Stream source = input;
			MemoryStream result = null;
			// Skips the first three header bytes, because only the fourth carries flags.
			for (int i = 1; i < 4; i++)
			{
				input.ReadByte();
			}
			ushort flags = (ushort)input.ReadByte();
			// The stored byte is inverted, e.g. a stored 0xF5 has low byte 0x0A afterwards, which
			// sets both 2 and 8. At end of stream ReadByte returns -1, which casts to 0xFFFF and
			// inverts to 0, so no step runs.
			flags = (ushort)~flags;
			if ((flags & 2) != 0)
			{
				System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
				byte[] iv = new byte[8];
				// After the header come eight IV bytes, then eight key bytes, and the ciphertext
				// starts right after them.
				input.Read(iv, 0, 8);
				des.IV = iv;
				byte[] key = new byte[8];
				input.Read(key, 0, 8);
				bool keyIsEmpty = true;
				foreach (byte keyByte in key)
				{
					if (keyByte != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}
				// When every key byte read is zero, the key is taken from the executing assembly's
				// public key token instead.
				if (keyIsEmpty)
				{
					key = ResourceUnpacker.GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}
				des.Key = key;
				ResourceUnpacker.decryptBuffer.SetLength(0L);
				ResourceUnpacker.decryptBuffer.Position = 0L;
				System.Security.Cryptography.ICryptoTransform decryptor = des.CreateDecryptor();
				int inputBlockSize = decryptor.InputBlockSize;
				byte[] outputBlock = new byte[decryptor.OutputBlockSize];
				byte[] inputBlock = new byte[decryptor.InputBlockSize];
				// A block is fed here only while it ends strictly before the stream's end, so the
				// last block always goes through TransformFinalBlock, which strips the default
				// PKCS7 padding. E.g. with 8-byte blocks from position 20 and length 60, blocks at
				// 20, 28, 36 and 44 pass through the loop and the one at 52 goes to the final
				// call.
				int position = (int)input.Position;
				while ((long)(position + inputBlockSize) < input.Length)
				{
					input.Read(inputBlock, 0, inputBlockSize);
					int written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
					ResourceUnpacker.decryptBuffer.Write(outputBlock, 0, written);
					position += inputBlockSize;
				}
				input.Read(inputBlock, 0, (int)(input.Length - (long)position));
				byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length - (long)position));
				ResourceUnpacker.decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
				// Rewinds the decrypted bytes as the inflate source and keeps them as the result
				// in case no inflation follows.
				source = ResourceUnpacker.decryptBuffer;
				source.Position = 0L;
				result = ResourceUnpacker.decryptBuffer;
			}
			if ((flags & 8) != 0)
			{
				ResourceUnpacker.inflateBuffer.SetLength(0L);
				ResourceUnpacker.inflateBuffer.Position = 0L;
				// Reads from the decrypted buffer or, without decryption, straight from the input
				// just after the header.
				DeflateStream deflateStream = new DeflateStream(source, CompressionMode.Decompress);
				int bufferSize = 1000;
				byte[] buffer = new byte[bufferSize];
				int read;
				// Reads in 1000-byte chunks and stops after the first read that returns fewer than
				// 1000 bytes.
				do
				{
					read = deflateStream.Read(buffer, 0, bufferSize);
					if (read > 0)
					{
						ResourceUnpacker.inflateBuffer.Write(buffer, 0, read);
					}
				}
				while (read >= bufferSize);
				result = ResourceUnpacker.inflateBuffer;
			}
			// ToArray hands back a copy, so a later call that clears a shared buffer leaves arrays
			// already returned unchanged.
			if (result != null)
			{
				return result.ToArray();
			}
			// With neither flag set, the rest of the input after the header is returned as it is.
			byte[] remaining = new byte[input.Length - input.Position];
			input.Read(remaining, 0, remaining.Length);
			return remaining;
		}
	}

	/// <summary>
	/// One background sound entry: a sound file, an image, display texts with optional per-language
	/// versions, and purchase and product data. It is saved as one XML file named by fileName
	/// inside folderPath.
	/// </summary>
	public class BackgroundSound : IFavorites
	{
		private string title;

		private string description;

		private string fileName;

		private string soundFile;

		private string imageFile;

		private string folderPath;

		private bool hide;

		private bool marked;

		private Guid id;

		private bool requiresPurchase;

		private bool requiresCertificate;

		private string productName;

		private string productDescription;

		private int productId;

		private bool enabled;

		private int parentId;

		private bool steamInstalled;

		private int steamDlcId;

		private bool loaded;

		/// <summary>
		/// The localized maps are keyed by language code. The GetLocalized methods match them
		/// against the lowercase two-letter code of the current UI culture.
		/// </summary>
		private Dictionary<string, string> localizedTitles;

		private Dictionary<string, string> localizedDescriptions;

		private Dictionary<string, string> localizedProductNames;

		private Dictionary<string, string> localizedProductDescriptions;

		private const string IdTag = "ID";

		private const string RootTag = "MorphVOXBackground";

		private const string SoundFileTag = "SoundFile";

		private const string ImageFileTag = "ImageFile";

		private const string TitleTag = "Title";

		private const string LocalizedTitleTag = "LocalizedTitle";

		private const string DescriptionTag = "Description";

		private const string LocalizedDescriptionTag = "LocalizedDescription";

		private const string HideTag = "Hide";

		private const string RequiresCertificateTag = "RequiresCertificate";

		private const string RequiresPurchaseTag = "RequiresPurchase";

		private const string ProductNameTag = "ProductName";

		private const string LocalizedProductNameTag = "LocalizedProductName";

		private const string ProductDescriptionTag = "ProductDescription";

		private const string LocalizedProductDescriptionTag = "LocalizedProductDescription";

		private const string ProductIDTag = "ProductID";

		private const string SteamDLCIDTag = "SteamDLCID";

		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		public Dictionary<string, string> LocalizedTitles
		{
			get
			{
				return this.localizedTitles;
			}
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		public Dictionary<string, string> LocalizedDescriptions
		{
			get
			{
				return this.localizedDescriptions;
			}
		}

		public string SoundFile
		{
			get
			{
				return this.soundFile;
			}
			set
			{
				this.soundFile = value;
			}
		}

		public string ImageFile
		{
			get
			{
				return this.imageFile;
			}
			set
			{
				this.imageFile = value;
			}
		}

		public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				this.fileName = value;
			}
		}

		public string FolderPath
		{
			get
			{
				return this.folderPath;
			}
			set
			{
				this.folderPath = value;
			}
		}

		public bool Hide
		{
			get
			{
				return this.hide;
			}
			set
			{
				this.hide = value;
			}
		}

		public bool Marked
		{
			get
			{
				return this.marked;
			}
			set
			{
				this.marked = value;
			}
		}

		public Guid ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		public bool RequiresCertificate
		{
			get
			{
				return this.requiresCertificate;
			}
			set
			{
				this.requiresCertificate = value;
			}
		}

		public bool RequiresPurchase
		{
			get
			{
				return this.requiresPurchase;
			}
			set
			{
				this.requiresPurchase = value;
			}
		}

		public string ProductName
		{
			get
			{
				return this.productName;
			}
			set
			{
				this.productName = value;
			}
		}

		public Dictionary<string, string> LocalizedProductNames
		{
			get
			{
				return this.localizedProductNames;
			}
			set
			{
				this.localizedProductNames = value;
			}
		}

		public string ProductDescription
		{
			get
			{
				return this.productDescription;
			}
			set
			{
				this.productDescription = value;
			}
		}

		public Dictionary<string, string> LocalizedProductDescriptions
		{
			get
			{
				return this.localizedProductDescriptions;
			}
			set
			{
				this.localizedProductDescriptions = value;
			}
		}

		public int ProductID
		{
			get
			{
				return this.productId;
			}
			set
			{
				this.productId = value;
				// Setting ProductID also sets ParentID to the same value. Load assigns the field
				// directly, so a loaded product id leaves ParentID unchanged.
				this.ParentID = this.productId;
			}
		}

		public int ParentID
		{
			get
			{
				return this.parentId;
			}
			set
			{
				this.parentId = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				this.enabled = value;
			}
		}

		public bool SteamInstalled
		{
			get
			{
				return this.steamInstalled;
			}
			set
			{
				this.steamInstalled = value;
			}
		}

		public int SteamDLCID
		{
			get
			{
				return this.steamDlcId;
			}
			set
			{
				this.steamDlcId = value;
			}
		}

		public bool Loaded
		{
			get
			{
				return this.loaded;
			}
			set
			{
				this.loaded = value;
			}
		}

		/// <summary>
		/// Sets every text to empty and gives each new instance a fresh ID. fileName stays null
		/// until InitFromSoundFile or LoadFromFile sets it.
		/// </summary>
		public BackgroundSound()
		{
			this.soundFile = string.Empty;
			this.title = string.Empty;
			this.description = string.Empty;
			this.imageFile = string.Empty;
			this.folderPath = string.Empty;
			this.hide = false;
			this.marked = false;
			this.id = Guid.NewGuid();
			this.requiresCertificate = false;
			this.requiresPurchase = false;
			this.productDescription = string.Empty;
			this.productName = string.Empty;
			this.localizedTitles = new Dictionary<string, string>();
			this.localizedDescriptions = new Dictionary<string, string>();
			this.localizedProductNames = new Dictionary<string, string>();
			this.localizedProductDescriptions = new Dictionary<string, string>();
			this.SteamInstalled = false;
			this.Loaded = false;
		}

		/// <summary>
		/// Takes the folder, the sound file name and the title from the path, with the title being
		/// the full name including its extension. Any exception shows a message box and returns
		/// false.
		/// </summary>
		public bool InitFromSoundFile(string path)
		{
			bool success = false;
			try
			{
				FileInfo fileInfo = new FileInfo(path);
				this.soundFile = fileInfo.Name;
				this.title = this.soundFile;
				this.folderPath = fileInfo.DirectoryName;
				string extension = fileInfo.Extension;
				// Drops the extension from the end of the name and keeps only what comes before
				// it.
				int extensionIndex = this.soundFile.Length - extension.Length;
				string baseName = this.title.Substring(0, extensionIndex);
				// E.g. for rain.wav the extension .wav gives 8 - 4 = 4, so baseName is rain and
				// the entry file name is rain followed by the SJ.MY(5345) suffix.
				this.fileName = string.Concat(baseName, SJ.MY(5345));
				success = true;
			}
			catch
			{
				MessageBox.Show(MorphVOXPro.MyResources.BADLOAD_SOUND);
			}
			return success;
		}

		/// <summary>
		/// Makes a shallow copy, so the clone shares the four localized dictionaries with the
		/// original and a translation added to one shows in both.
		/// </summary>
		public BackgroundSound Clone()
		{
			return (BackgroundSound)base.MemberwiseClone();
		}

		/// <summary>
		/// ID, SoundFile, ImageFile, Title, Description and Hide are used without a null check, so
		/// a document lacking one of them throws. The other elements keep their defaults when
		/// absent. Each localized entry is added under its language attribute, so a repeated
		/// language also throws.
		/// </summary>
		public bool Load(XmlDocument document)
		{
			XmlNode rootNode = document.SelectSingleNode(SJ.MY(5597));
			XmlNode idNode = rootNode.SelectSingleNode(SJ.MY(4966));
			this.id = new Guid(idNode.InnerText);
			XmlNode soundFileNode = rootNode.SelectSingleNode(SJ.MY(5559));
			this.soundFile = soundFileNode.InnerText;
			XmlNode imageFileNode = rootNode.SelectSingleNode(SJ.MY(5578));
			this.imageFile = imageFileNode.InnerText;
			XmlNode titleNode = rootNode.SelectSingleNode(SJ.MY(5634));
			this.title = titleNode.InnerText;
			XmlNode steamDlcIdNode = rootNode.SelectSingleNode(SJ.MY(5529));
			if (steamDlcIdNode != null)
			{
				// int.Parse throws on non-numeric text, unlike the TryParse used for the product
				// id.
				this.SteamDLCID = int.Parse(steamDlcIdNode.InnerText);
			}
			foreach (XmlNode localizedTitleNode in rootNode.SelectNodes(SJ.MY(5645)))
			{
				string language = localizedTitleNode.Attributes[SJ.MY(4876)].Value;
				string text = localizedTitleNode.InnerText;
				this.localizedTitles.Add(language, text);
			}
			XmlNode descriptionNode = rootNode.SelectSingleNode(SJ.MY(4980));
			this.description = descriptionNode.InnerText;
			foreach (XmlNode localizedDescriptionNode in rootNode.SelectNodes(SJ.MY(5030)))
			{
				string language = localizedDescriptionNode.Attributes[SJ.MY(4876)].Value;
				string text = localizedDescriptionNode.InnerText;
				this.localizedDescriptions.Add(language, text);
			}
			XmlNode hideNode = rootNode.SelectSingleNode(SJ.MY(5674));
			// bool.Parse accepts True or False in any case, which matches what ToXml writes
			// through bool.ToString.
			this.hide = bool.Parse(hideNode.InnerText);
			XmlNode requiresCertificateNode = rootNode.SelectSingleNode(SJ.MY(5457));
			if (requiresCertificateNode != null)
			{
				this.requiresCertificate = bool.Parse(requiresCertificateNode.InnerText);
			}
			XmlNode requiresPurchaseNode = rootNode.SelectSingleNode(SJ.MY(5496));
			if (requiresPurchaseNode != null)
			{
				this.requiresPurchase = bool.Parse(requiresPurchaseNode.InnerText);
			}
			XmlNode productNameNode = rootNode.SelectSingleNode(SJ.MY(5363));
			if (productNameNode != null)
			{
				this.productName = productNameNode.InnerText;
				// Localized product names are read only when the product name element exists,
				// which matches ToXml, where they are written only inside the product block.
				foreach (XmlNode localizedProductNameNode in rootNode.SelectNodes(SJ.MY(4835)))
				{
					string language = localizedProductNameNode.Attributes[SJ.MY(4876)].Value;
					string text = localizedProductNameNode.InnerText;
					this.localizedProductNames.Add(language, text);
				}
			}
			XmlNode productDescriptionNode = rootNode.SelectSingleNode(SJ.MY(5386));
			if (productDescriptionNode != null)
			{
				this.productDescription = productDescriptionNode.InnerText;
				foreach (XmlNode localizedProductDescriptionNode in rootNode.SelectNodes(SJ.MY(4885)))
				{
					string language = localizedProductDescriptionNode.Attributes[SJ.MY(4876)].Value;
					string text = localizedProductDescriptionNode.InnerText;
					this.localizedProductDescriptions.Add(language, text);
				}
			}
			XmlNode productIdNode = rootNode.SelectSingleNode(SJ.MY(5438));
			if (productIdNode != null)
			{
				this.productId = 0;
				// Text that does not parse leaves the id at 0.
				int.TryParse(productIdNode.InnerText, out this.productId);
			}
			return true;
		}

		/// <summary>
		/// Stores folder and name first, so a later Save writes back to the same file. Any
		/// exception, including one thrown by Load, gives false without a message.
		/// </summary>
		public bool LoadFromFile(string path)
		{
			bool success = false;
			try
			{
				FileInfo fileInfo = new FileInfo(path);
				this.folderPath = fileInfo.DirectoryName;
				this.fileName = fileInfo.Name;
				XmlDocument document = new XmlDocument();
				document.Load(path);
				success = this.Load(document);
			}
			catch
			{
			}
			return success;
		}

		/// <summary>
		/// Builds the XML that Load reads, in the same element order. The title falls back to the
		/// file name when empty, the two requirement flags are written only if either is true, and
		/// the product elements only when a product name is set, so Load's defaults of false and
		/// empty cover every omitted case.
		/// </summary>
		public XmlDocument ToXml()
		{
			XmlDocument document = new XmlDocument();
			XmlNode declaration = document.CreateNode(XmlNodeType.XmlDeclaration, "", "");
			document.AppendChild(declaration);
			XmlElement rootElement = document.CreateElement(SJ.MY(5597));
			XmlElement idElement = document.CreateElement(SJ.MY(4966));
			idElement.InnerText = this.id.ToString();
			rootElement.AppendChild(idElement);
			XmlElement soundFileElement = document.CreateElement(SJ.MY(5559));
			soundFileElement.InnerText = this.soundFile;
			rootElement.AppendChild(soundFileElement);
			XmlElement imageFileElement = document.CreateElement(SJ.MY(5578));
			imageFileElement.InnerText = this.imageFile;
			rootElement.AppendChild(imageFileElement);
			XmlElement titleElement = document.CreateElement(SJ.MY(5634));
			titleElement.InnerText = (this.title.Length > 0 ? this.title : Path.GetFileName(this.fileName));
			rootElement.AppendChild(titleElement);
			foreach (KeyValuePair<string, string> entry in this.localizedTitles)
			{
				XmlElement localizedElement = document.CreateElement(SJ.MY(5645));
				XmlAttribute languageAttribute = document.CreateAttribute(SJ.MY(4876));
				languageAttribute.Value = entry.Key;
				localizedElement.Attributes.Append(languageAttribute);
				localizedElement.InnerText = entry.Value;
				rootElement.AppendChild(localizedElement);
			}
			XmlElement descriptionElement = document.CreateElement(SJ.MY(4980));
			descriptionElement.InnerText = this.description;
			rootElement.AppendChild(descriptionElement);
			foreach (KeyValuePair<string, string> entry in this.localizedDescriptions)
			{
				XmlElement localizedElement = document.CreateElement(SJ.MY(5030));
				XmlAttribute languageAttribute = document.CreateAttribute(SJ.MY(4876));
				languageAttribute.Value = entry.Key;
				localizedElement.Attributes.Append(languageAttribute);
				localizedElement.InnerText = entry.Value;
				rootElement.AppendChild(localizedElement);
			}
			XmlElement hideElement = document.CreateElement(SJ.MY(5674));
			hideElement.InnerText = this.hide.ToString();
			rootElement.AppendChild(hideElement);
			if (this.requiresCertificate || this.requiresPurchase)
			{
				XmlElement requiresCertificateElement = document.CreateElement(SJ.MY(5457));
				requiresCertificateElement.InnerText = this.requiresCertificate.ToString();
				rootElement.AppendChild(requiresCertificateElement);
				XmlElement requiresPurchaseElement = document.CreateElement(SJ.MY(5496));
				requiresPurchaseElement.InnerText = this.requiresPurchase.ToString();
				rootElement.AppendChild(requiresPurchaseElement);
			}
			if (this.productName.Length > 0)
			{
				XmlElement productNameElement = document.CreateElement(SJ.MY(5363));
				productNameElement.InnerText = this.productName;
				rootElement.AppendChild(productNameElement);
				foreach (KeyValuePair<string, string> entry in this.localizedProductNames)
				{
					XmlElement localizedElement = document.CreateElement(SJ.MY(4835));
					XmlAttribute languageAttribute = document.CreateAttribute(SJ.MY(4876));
					languageAttribute.Value = entry.Key;
					localizedElement.Attributes.Append(languageAttribute);
					localizedElement.InnerText = entry.Value;
					rootElement.AppendChild(localizedElement);
				}
				XmlElement productDescriptionElement = document.CreateElement(SJ.MY(5386));
				productDescriptionElement.InnerText = this.productDescription;
				rootElement.AppendChild(productDescriptionElement);
				foreach (KeyValuePair<string, string> entry in this.localizedProductDescriptions)
				{
					XmlElement localizedElement = document.CreateElement(SJ.MY(4885));
					XmlAttribute languageAttribute = document.CreateAttribute(SJ.MY(4876));
					languageAttribute.Value = entry.Key;
					localizedElement.Attributes.Append(languageAttribute);
					localizedElement.InnerText = entry.Value;
					rootElement.AppendChild(localizedElement);
				}
				XmlElement productIdElement = document.CreateElement(SJ.MY(5438));
				productIdElement.InnerText = this.productId.ToString();
				rootElement.AppendChild(productIdElement);
			}
			document.AppendChild(rootElement);
			return document;
		}

		/// <summary>
		/// Writes ToXml to folderPath combined with fileName. Any exception is caught and dropped,
		/// so callers cannot tell whether the save succeeded.
		/// </summary>
		public void Save()
		{
			try
			{
				string path = Path.Combine(this.folderPath, this.fileName);
				this.ToXml().Save(path);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns the same Guid as ID, which serves as this entry's identity for IFavorites.
		/// </summary>
		public Guid GetObjectID()
		{
			return this.id;
		}

		/// <summary>
		/// Uses the lowercase two-letter code of the current thread's UI culture, e.g. de for a
		/// German UI, and returns the base title when no entry has that key. The three getters
		/// below follow the same rule for their own fields.
		/// </summary>
		public string GetLocalizedTitle()
		{
			string text = this.title;
			string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
			if (this.localizedTitles.ContainsKey(language))
			{
				text = this.localizedTitles[language];
			}
			return text;
		}

		public string GetLocalizedDescription()
		{
			string text = this.description;
			string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
			if (this.localizedDescriptions.ContainsKey(language))
			{
				text = this.localizedDescriptions[language];
			}
			return text;
		}

		public string GetLocalizedProductName()
		{
			string text = this.productName;
			string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
			if (this.localizedProductNames.ContainsKey(language))
			{
				text = this.localizedProductNames[language];
			}
			return text;
		}

		public string GetLocalizedProductDescription()
		{
			string text = this.productDescription;
			string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
			if (this.localizedProductDescriptions.ContainsKey(language))
			{
				text = this.localizedProductDescriptions[language];
			}
			return text;
		}

		/// <summary>
		/// Controls that show items through ToString therefore display the localized title.
		/// </summary>
		public override string ToString()
		{
			return this.GetLocalizedTitle();
		}
	}

	/// <summary>
	/// Opens an archive straight from its path or, when the file's first four bytes differ from
	/// zipSignature, from decoded bytes held in memory.
	/// </summary>
	public class PackageFile
	{
		private WPY archive;

		public WPY Archive
		{
			get
			{
				return this.archive;
			}
		}

		public PackageFile(string path)
		{
			FileStream fileStream = null;
			bool isEncoded = false;
			if (File.Exists(path))
			{
				fileStream = File.OpenRead(path);
				if (fileStream != null)
				{
					// A mismatch at any of the first four bytes marks the file as encoded, and a
					// file that does not exist is never treated as encoded.
					byte[] zipSignature = new byte[] { 80, 75, 3, 4 };
					byte[] header = new byte[4];
					fileStream.Read(header, 0, header.Length);
					int index = 0;
					while (index < header.Length)
					{
						if (header[index] == zipSignature[index])
						{
							index++;
						}
						else
						{
							isEncoded = true;
							break;
						}
					}
				}
			}
			if (isEncoded && fileStream != null)
			{
				byte[] data = new byte[fileStream.Length];
				fileStream.Seek(0L, SeekOrigin.Begin);
				int offset = 0;
				// Reads the whole file in chunks of at most 32767 bytes, advancing by the count
				// actually read, e.g. 70000 bytes are read as 32767, 32767 and 4466.
				int chunkSize = Math.Min(data.Length, 32767);
				while (offset < data.Length)
				{
					chunkSize = Math.Min(chunkSize, data.Length - offset);
					if (chunkSize <= 0)
					{
						break;
					}
					offset += fileStream.Read(data, offset, chunkSize);
				}
				// The file is closed before the archive is built, and the decoded bytes are
				// wrapped in a non-writable MemoryStream.
				fileStream.Close();
				byte[] decoded = NSY.SY(data);
				this.archive = new WPY(new MemoryStream(decoded, false));
			}
			else
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
				// Unencoded files and paths that do not exist are both handed to the archive by
				// path.
				this.archive = new WPY(path);
			}
		}

		/// <summary>
		/// This lookup and the two below pass straight through to the archive.
		/// </summary>
		public MemoryStream GetStream(string name)
		{
			return this.archive.GetStream(name);
		}

		public bool FileExists(string name)
		{
			return this.archive.FileExists(name);
		}

		public string[] GetFileNames(string folder)
		{
			return this.archive.GetFileNames(folder);
		}
	}

	/// <summary>
	/// Modal form for entering a name, value and description. Callers read the trimmed results from
	/// the three Entry properties after it closes with OK.
	/// </summary>
	public class EntryDialog : Form
	{
		private IContainer components;

		private Label valueLabel;

		private Label nameLabel;

		private TextBox nameTextBox;

		private TextBox valueTextBox;

		private Button okButton;

		private Button cancelButton;

		private Label descriptionLabel;

		private TextBox descriptionTextBox;

		public string EntryName
		{
			get
			{
				return this.nameTextBox.Text.Trim();
			}
		}

		public string EntryDescription
		{
			get
			{
				return this.descriptionTextBox.Text.Trim();
			}
		}

		public string EntryValue
		{
			get
			{
				return this.valueTextBox.Text.Trim();
			}
		}

		/// <summary>
		/// A non-empty name makes the name box read-only, so for an existing name only the value
		/// and description can change.
		/// </summary>
		public EntryDialog(string name, string value, string description)
		{
			this.InitializeComponent();
			this.nameTextBox.Text = name;
			this.valueTextBox.Text = value;
			this.descriptionTextBox.Text = description;
			if (!string.IsNullOrEmpty(name))
			{
				this.nameTextBox.ReadOnly = true;
			}
		}

		/// <summary>
		/// Blocks closing with OK while the name or value is empty. Text that is only whitespace
		/// counts as empty, as the properties trim it.
		/// </summary>
		private void HandleFormClosing(object sender, FormClosingEventArgs e)
		{
			if (base.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				if (this.nameTextBox.Text.Trim() == string.Empty || this.valueTextBox.Text.Trim() == string.Empty)
				{
					MessageBox.Show(SJ.MY(5683));
					e.Cancel = true;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and places the controls. OK and Cancel set the form's DialogResult, and
		/// AcceptButton and CancelButton bind them to Enter and Escape. The FormClosing handler is
		/// attached here, so the empty-field check runs whether OK is clicked or Enter is pressed.
		/// </summary>
		private void InitializeComponent()
		{
			this.valueLabel = new Label();
			this.nameLabel = new Label();
			this.nameTextBox = new TextBox();
			this.valueTextBox = new TextBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.descriptionLabel = new Label();
			this.descriptionTextBox = new TextBox();
			base.SuspendLayout();
			this.valueLabel.AutoSize = true;
			this.valueLabel.Location = new System.Drawing.Point(27, 85);
			this.valueLabel.Name = SJ.MY(3336);
			this.valueLabel.Size = new System.Drawing.Size(44, 15);
			this.valueLabel.TabIndex = 0;
			this.valueLabel.Text = SJ.MY(5764);
			this.nameLabel.AutoSize = true;
			this.nameLabel.Location = new System.Drawing.Point(27, 51);
			this.nameLabel.Name = SJ.MY(5775);
			this.nameLabel.Size = new System.Drawing.Size(66, 15);
			this.nameLabel.TabIndex = 1;
			this.nameLabel.Text = SJ.MY(5802);
			this.nameTextBox.Location = new System.Drawing.Point(101, 47);
			this.nameTextBox.Name = SJ.MY(5821);
			this.nameTextBox.Size = new System.Drawing.Size(227, 21);
			this.nameTextBox.TabIndex = 2;
			this.valueTextBox.Location = new System.Drawing.Point(101, 85);
			this.valueTextBox.Name = SJ.MY(5852);
			this.valueTextBox.Size = new System.Drawing.Size(227, 21);
			this.valueTextBox.TabIndex = 3;
			this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(164, 219);
			this.okButton.Name = SJ.MY(5875);
			this.okButton.Size = new System.Drawing.Size(87, 27);
			this.okButton.TabIndex = 4;
			this.okButton.Text = SJ.MY(5892);
			this.okButton.UseVisualStyleBackColor = true;
			this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(259, 219);
			this.cancelButton.Name = SJ.MY(5897);
			this.cancelButton.Size = new System.Drawing.Size(87, 27);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = MorphVOXPro.MyResources.CANCEL;
			this.cancelButton.UseVisualStyleBackColor = true;
			this.descriptionLabel.AutoSize = true;
			this.descriptionLabel.Location = new System.Drawing.Point(27, 123);
			this.descriptionLabel.Name = SJ.MY(5922);
			this.descriptionLabel.Size = new System.Drawing.Size(48, 15);
			this.descriptionLabel.TabIndex = 6;
			this.descriptionLabel.Text = SJ.MY(5947);
			this.descriptionTextBox.Location = new System.Drawing.Point(101, 120);
			this.descriptionTextBox.Multiline = true;
			this.descriptionTextBox.Name = SJ.MY(5964);
			this.descriptionTextBox.Size = new System.Drawing.Size(227, 70);
			this.descriptionTextBox.TabIndex = 7;
			this.AcceptButton = this.okButton;
			base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			base.ClientSize = new System.Drawing.Size(360, 260);
			base.Controls.Add(this.descriptionTextBox);
			base.Controls.Add(this.descriptionLabel);
			base.Controls.Add(this.cancelButton);
			base.Controls.Add(this.okButton);
			base.Controls.Add(this.valueTextBox);
			base.Controls.Add(this.nameTextBox);
			base.Controls.Add(this.nameLabel);
			base.Controls.Add(this.valueLabel);
			this.Font = new System.Drawing.Font(SJ.MY(5993), 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			this.Name = SJ.MY(6034);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			this.Text = SJ.MY(6081);
			base.FormClosing += new FormClosingEventHandler(this.HandleFormClosing);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}

#pragma warning restore
