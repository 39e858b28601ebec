/*
 * Keeps the single, process-wide list of sound effect sets, builds it from local package files and
 * an online catalog, and turns it into board nodes and playback calls. Reload clears the state,
 * loads .sbfx packages from five folders in a fixed order, adds catalog sets whose ids no package
 * supplied, then sorts by SortOrder. Each package load runs LoadPackage, LoadCurrentPackage and
 * ParsePackage in turn, and they share currentPackage and currentPackagePath, so that order is
 * required. The sets list and the setsByEffectId map are filled together and read by FillBoard,
 * GetBasicEffects and GetSetForEffect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml;
using ZalriDor.VoiceMorph.Folders;

namespace A
{
	/// <summary>
	/// The private constructor and the eagerly built static instance leave Instance as the only way
	/// to reach an SfxManager.
	/// </summary>
	public class SfxManager
	{
        public const int KeyMismatch = -1;
        public const int KeyMatch = 1;
        private const string SteamDlcIdKey = "SteamDLCID";
        private const string PackageExtension = ".sbfx";
        private const string SoundEffectsFolder = "Sound Effects";
        /// <summary>
        /// GetBasicEffects takes sets whose SortOrder is at or below this, so a set with 4 is
        /// included and one with 5 is not.
        /// </summary>
        public const int BasicSortOrderLimit = 4;
        /// <summary>
        /// Compared with the Base64 form of the executing assembly's public key in GetSfxFolder;
        /// the result decides which packages LoadFolder and Reload accept.
        /// </summary>
        private static string expectedPublicKey = "MIIBKTCB6qADAgECAghUKN653NdW0jAJBgcqhkjOPQQBMA8xDTALBgNVBAMTBFNCU2cwHhcNMTUwMzIyMDUwOTE2WhcNOzIwMzIyMDUwOTE2WjAPMQ0wCwYDVQQDEwRTQlNnMFYwEAYHKoZIzj0CAQYFK4EEAAoDQgAEKfvlxPGqrHIqybO1OwskIZiiSrhiWoajGX3aimw8Ri3dReZHQm6TaIHMorJFXke33Fi779RbSyJDDQBZeG+1JqMhMB8wHQYDVR0OBBYEFDHfkBBqU4/YQs/X8VLI8X+QioSwMAkGByqGSM49BAEDSAAwRQIgLntYp+ZRlDb2wK6Yl+DgYk858KBqWBx3Zj+9w9Vt/jwCIQDilWcvF7khYjkQ+9pI130Q23PboMpkwuOxNmdtzJmdtw==";
        private static SfxManager instance = new SfxManager();
        /// <summary>
        /// keyValid starts true and is only set from the real check on the first GetSfxFolder call,
        /// so anything reading it earlier sees true; Reload makes that call before it reads
        /// keyValid.
        /// </summary>
        private bool keyChecked;
        private bool keyValid;
        private List<SoundEffectPack> sets;
        /// <summary>
        /// Maps each effect Guid to the set holding it; filled with Dictionary.Add in ParsePackage
        /// and ParseSetDocument, which throws if a Guid arrives twice, and emptied only by Reload.
        /// </summary>
        private Dictionary<Guid, SoundEffectPack> setsByEffectId;
        /// <summary>
        /// Package being parsed; LoadPackage sets this and currentPackagePath before ParsePackage
        /// copies the path into each set and effect.
        /// </summary>
        private WPY currentPackage;
        private string currentPackagePath;

        private SfxManager()
		{
			this.keyChecked = false;
			this.keyValid = true;
			this.sets = new List<SoundEffectPack>();
			this.setsByEffectId = new Dictionary<Guid, SoundEffectPack>();
		}
		public WPY CurrentPackage
		{
			get
			{
				return this.currentPackage;
			}
		}
		public List<SoundEffectPack> Sets
		{
			get
			{
				return this.sets;
			}
		}
		public string GetSfxFolder(SfxManager.SfxLocation location, bool create)
		{
			// The key check runs once per instance, on the first call for any location; an
			// exception while reading the key counts as a mismatch.
			if (!this.keyChecked)
			{
				this.keyChecked = true;
				try
				{
                    string publicKey = Convert.ToBase64String(Assembly.GetExecutingAssembly().GetName().GetPublicKey());
                    this.keyValid = (publicKey == expectedPublicKey);
				}
				catch
				{
                    this.keyValid = false;
				}
			}
			string result;
			if (SfxManager.SfxLocation.Application == location)
			{
				// The application folder is never created here, whatever create says.
				result = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "MorphAudio\\SFX");
			}
			else
			{
				string specialFolder;
                switch (location)
                {
                    case SfxManager.SfxLocation.CommonProgramFiles:
                        specialFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                        break;
                    case SfxManager.SfxLocation.CommonApplicationData:
                        specialFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                        break;
                    case SfxManager.SfxLocation.UserApplicationData:
                    // Any value not listed, including undefined ones, falls back to the roaming
                    // user folder.
                    default:
                        specialFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        break;
                }
				// Each level is created only when create is true; for example UserApplicationData
				// gives ZalriDor\MorphVOX\Sound Effects under the roaming application data folder.
				string path = Path.Combine(specialFolder, "ZalriDor");
				if (create && !Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				string path2 = Path.Combine(path, "MorphVOX");
				if (create && !Directory.Exists(path2))
				{
					Directory.CreateDirectory(path2);
				}
				result = Path.Combine(path2, SoundEffectsFolder);
				if (create && !Directory.Exists(result))
				{
					Directory.CreateDirectory(result);
				}
			}
			return result;
		}
		public string GetSharedSfxFolder()
		{
			// Unlike GetSfxFolder, both levels are always created, so Reload creates this folder
			// even though it passes create = false for the others.
			string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZalriDor"), "MorphAudio");
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			string path2 = Path.Combine(path, SoundEffectsFolder);
			if (!Directory.Exists(path2))
			{
				Directory.CreateDirectory(path2);
			}
			return path2;
		}
		public string GetUniquePackagePath(string name)
		{
			// Always targets the user folder and creates it if needed.
			string path = this.GetSfxFolder(SfxManager.SfxLocation.UserApplicationData, true);
			string text = Path.ChangeExtension(name, PackageExtension);
			string text2 = Path.Combine(path, text);
			int num = 0;
			// Example: for name Pack it tries Pack.sbfx, then Pack_0.sbfx, Pack_1.sbfx and so on;
			// after Pack_99.sbfx the last candidate is returned whether or not it exists.
			while (num < 100 && File.Exists(text2))
			{
				text = Path.ChangeExtension(name + "_" + num++, PackageExtension);
				text2 = Path.Combine(path, text);
			}
			return text2;
		}
		public static SfxManager Instance
		{
			get
			{
				return SfxManager.instance;
			}
		}
		public bool IsSetLoaded(int setId)
		{
			// The first set with this id decides; an id with no set gives false.
			foreach (SoundEffectPack current in this.sets)
			{
				if (current.PackId == setId)
				{
					return current.Loaded;
				}
			}
			return false;
		}
		public SoundEffectPack FindSet(int setId)
		{
			SoundEffectPack result = null;
			foreach (SoundEffectPack current in this.sets)
			{
				if (current.PackId == setId)
				{
					result = current;
					break;
				}
			}
			return result;
		}
		public List<SoundEffect> GetBasicEffects()
		{
			List<SoundEffect> list = new List<SoundEffect>();
			foreach (SoundEffectPack current in SfxManager.Instance.Sets)
			{
				if (current.SortOrder <= BasicSortOrderLimit)
				{
					foreach (SoundEffect effect in current.Effects)
					{
						list.Add(effect);
					}
				}
			}
			return list;
		}
		public void Reload()
		{
			// Only Reload takes this lock; the other members read sets and setsByEffectId without
			// it.
			lock (this)
			{
				this.sets.Clear();
				this.setsByEffectId.Clear();
				try
				{
					// Folders load in this order and ParsePackage drops a set whose PackId is
					// already present, so an earlier folder wins a duplicate id; each folder has
					// its own try so one failure still lets the later ones load.
					string text = this.GetSfxFolder(SfxManager.SfxLocation.Application, false);
					this.LoadFolder(text, false);
				}
				catch
				{
				}
				try
				{
					string text2 = this.GetSfxFolder(SfxManager.SfxLocation.CommonApplicationData, false);
					this.LoadFolder(text2, false);
				}
				catch
				{
				}
				try
				{
					string text3 = this.GetSharedSfxFolder();
					this.LoadFolder(text3, false);
				}
				catch
				{
				}
				try
				{
					string text4 = this.GetSfxFolder(SfxManager.SfxLocation.CommonProgramFiles, false);
					this.LoadFolder(text4, false);
				}
				catch
				{
				}
				try
				{
					string text5 = this.GetSfxFolder(SfxManager.SfxLocation.UserApplicationData, false);
					// When the key check failed the user folder is skipped entirely, while the
					// other folders still load files whose path contains ZalriDor_FactoryContent.
					if (this.keyValid)
					{
						this.LoadFolder(text5, false);
					}
				}
				catch
				{
				}
				// Runs after all local folders, so catalog entries only fill ids that no package
				// supplied.
				this.LoadOnlineCatalog();
				SfxManager.SetSortOrderComparer comparer = new SfxManager.SetSortOrderComparer();
				// The final order is by SortOrder, replacing the name order that ParsePackage
				// leaves behind.
				this.sets.Sort(comparer);
			}
		}
		public bool DownloadSet(int setId)
		{
			bool result = false;
			BkgManagerSoapClient client = BkgManagerSoapClient.Open(AppPreferences.Instance.SfxServiceAddress);
			// GetPackFile runs outside the try, so a service failure here reaches the caller
			// instead of returning false.
			string text = client.GetPackFile(setId);
			try
			{
				string fileName = Path.GetFileName(text);
				// The downloaded file's name is placed in the user folder, numbered if taken; only
				// a true result from ProductInstaller.egc triggers a full Reload and a true
				// return.
				string text2 = SfxManager.Instance.GetUniquePackagePath(fileName);
				if (ProductInstaller.egc(text, text2))
				{
					this.Reload();
					result = true;
				}
			}
			catch
			{
			}
			return result;
		}
		private void LoadOnlineCatalog()
		{
			// Any failure, including one inside ParseCatalog, ends the catalog pass silently; sets
			// added before it stay in the list.
			try
			{
                // Without a cached index the list is fetched and saved with the service's hash as
                // its stamp.
                XmlDocument catalog = LocalCache.LoadIndex(SoundEffectsFolder);
				if (catalog == null)
				{
					BkgManagerSoapClient client = BkgManagerSoapClient.Open(AppPreferences.Instance.SfxServiceAddress);
					string url = client.GetPackListFile(SingleInstance.ProductCode);
                    catalog = new XmlDocument();
                    catalog.Load(url);
					string checkSum = client.GetPacksHash(SingleInstance.ProductCode);
					LocalCache.SaveIndex(SoundEffectsFolder, checkSum, catalog);
				}
				else if (new Random().NextDouble() < 0.25)
				{
					BkgManagerSoapClient client2 = BkgManagerSoapClient.Open(AppPreferences.Instance.SfxServiceAddress);
					string text = client2.GetPacksHash(SingleInstance.ProductCode);
                    if (text != null)
                    {
                        if (LocalCache.GetStamp(catalog) != text)
                        {
                            LocalCache.ClearCache(SoundEffectsFolder);
                            string url2 = client2.GetPackListFile(SingleInstance.ProductCode);
                            catalog = new XmlDocument();
                            catalog.Load(url2);
                            LocalCache.SaveIndex(SoundEffectsFolder, text, catalog);
                        }
                    }
                }
                if (catalog != null)
				{
					this.ParseCatalog(catalog);
				}
			}
			catch
			{
			}
		}
		private void ParseCatalog(XmlDocument xmlDoc)
		{
			XmlNode xmlNode = xmlDoc.SelectSingleNode("sfxList");
			if (xmlNode != null)
			{
				XmlNode xmlNode2 = xmlNode.SelectSingleNode("sfxSets");
				if (xmlNode2 != null)
				{
					foreach (XmlNode xmlNode3 in xmlNode2.SelectNodes("sfxSetInfo"))
					{
						// Every element read here is required: a missing one, or a non-numeric id,
						// sort order, version or flag, throws and ends the catalog pass.
						int num = int.Parse(xmlNode3.SelectSingleNode("sfxSetID").InnerText);
						string innerText = xmlNode3.SelectSingleNode("location").InnerText;
						int num2 = int.Parse(xmlNode3.SelectSingleNode("sortOrder").InnerText);
						string innerText2 = xmlNode3.SelectSingleNode("version").InnerText;
						// favorites_allowed counts as true only when it parses to exactly 1.
						bool flag = int.Parse(xmlNode3.SelectSingleNode("favorites_allowed").InnerText) == 1;
						string innerText3 = xmlNode3.SelectSingleNode("displayName").InnerText;
						// Ids already supplied by a local package are skipped, so the package's
						// data wins.
						bool flag2 = false;
						foreach (SoundEffectPack current in this.sets)
						{
							if (current.PackId == num)
							{
								flag2 = true;
								break;
							}
						}
						if (!flag2)
						{
							SoundEffectPack set = new SoundEffectPack();
							set.PackId = num;
							set.SortOrder = num2;
							set.Location = innerText;
							set.Version = int.Parse(innerText2);
							set.FavoritesAllowed = flag;
							foreach (XmlNode xmlNode4 in xmlNode3.SelectNodes("localizedNames/localizedName"))
							{
								string value = xmlNode4.Attributes["lang"].Value;
								string innerText4 = xmlNode4.InnerText;
								set.LocalizedNames.Add(value, innerText4);
							}
							foreach (XmlNode xmlNode5 in xmlNode3.SelectNodes("localizedDescriptions/localizedDesription"))
							{
								string value2 = xmlNode5.Attributes["lang"].Value;
								string innerText5 = xmlNode5.InnerText;
								set.LocalizedDescriptions.Add(value2, innerText5);
							}
							// Catalog-only sets stay marked not loaded, and ParseSetDocument does
							// the same for their effects, which AddEffectNode then shows greyed.
							set.Loaded = false;
							// A set whose detail page can't be found is still added, just without
							// effects.
							XmlDocument xmlDocument = this.GetSetDocument(num);
							if (xmlDocument != null)
							{
								this.ParseSetDocument(set, xmlDocument);
							}
							this.sets.Add(set);
						}
					}
				}
			}
		}
		private XmlDocument GetSetDocument(int setId)
		{
			// The cached page is used first; otherwise the detail document is downloaded and
			// cached. If loading fails after the document was created, an empty document is
			// returned and ParseSetDocument finds no sfxSetData.
			XmlDocument xmlDocument = LocalCache.LoadPage(SoundEffectsFolder, setId);
			if (xmlDocument == null)
			{
				try
				{
					BkgManagerSoapClient client = BkgManagerSoapClient.Open(AppPreferences.Instance.SfxServiceAddress);
					string url = client.GetPackInfoFile(SingleInstance.ProductCode, setId);
					xmlDocument = new XmlDocument();
					xmlDocument.Load(url);
					LocalCache.SavePage(SoundEffectsFolder, setId, xmlDocument);
				}
				catch
				{
				}
			}
			return xmlDocument;
		}
		private void ParseSetDocument(SoundEffectPack set, XmlDocument responseDoc)
		{
			XmlNode xmlNode = responseDoc.SelectSingleNode("sfxSetData");
			if (xmlNode != null)
			{
                string text = string.Empty;
                XmlNode xmlNode2 = xmlNode.SelectSingleNode("stubIconLocation");
				if (xmlNode2 != null)
				{
					text = xmlNode2.InnerText;
				}
				XmlNode xmlNode3 = xmlNode.SelectSingleNode("sfxFiles");
				if (xmlNode3 != null)
				{
					foreach (XmlNode xmlNode4 in xmlNode3.SelectNodes("sfxFileInfo"))
					{
						string innerText = xmlNode4.SelectSingleNode("UUID").InnerText;
						string innerText2 = xmlNode4.SelectSingleNode("DisplayName").InnerText;
						// Catalog effects have no file name, duration or package path; only the
						// UUID and display name are kept.
						SoundEffect effect = new SoundEffect(Guid.Parse(innerText), set.PackId, innerText2, string.Empty, string.Empty, string.Empty);
						effect.Name = innerText2;
						foreach (XmlNode xmlNode7 in xmlNode4.SelectNodes("localizedNames/localizedName"))
						{
							XmlAttribute xmlAttribute = xmlNode7.Attributes["lang"];
							if (xmlAttribute != null)
							{
								string value = xmlAttribute.Value;
								string innerText4 = xmlNode7.InnerText;
								effect.LocalizedNames.Add(value, innerText4);
							}
						}
						foreach (XmlNode xmlNode8 in xmlNode4.SelectNodes("localizedDescriptions/localizedDesription"))
						{
							XmlAttribute xmlAttribute2 = xmlNode8.Attributes["lang"];
							if (xmlAttribute2 != null)
							{
								string value2 = xmlAttribute2.Value;
								string innerText5 = xmlNode8.InnerText;
								effect.LocalizedDescriptions.Add(value2, innerText5);
							}
						}
						effect.Loaded = false;
						// Icons are fetched only when the page gives a stub icon location and the
						// cache has none for this UUID; the URL joins that location, two table
						// strings and the UUID. Download or decode failures are ignored, so
						// GetImage later falls back to the default image.
						if (text.Length > 0)
						{
							if (!LocalCache.HasImage(SoundEffectsFolder, innerText))
							{
								EventHub.Instance.RaiseRW(string.Format(MorphVOXPro.MyResources.DOWNLOADING_X, innerText2));
								string iconUrl = text + StringTable.Get(5071) + innerText + StringTable.Get(5074);
								try
								{
									WebClient webClient = new WebClient();
									byte[] data = webClient.DownloadData(iconUrl);
									if (data.Length != 0)
									{
										Image image = Image.FromStream(new MemoryStream(data));
										if (image != null)
										{
											LocalCache.SaveImage(SoundEffectsFolder, innerText, image);
										}
									}
								}
								catch
								{
								}
							}
						}
						set.Effects.Add(effect);
						// Add throws for a Guid already mapped, which ends the catalog pass in
						// LoadOnlineCatalog.
						this.setsByEffectId.Add(effect.Id, set);
					}
				}
			}
		}
		private void LoadFolder(string folder, bool steamInstalled)
		{
			// A missing folder is skipped silently; only *.sbfx files directly in the folder, not
			// in subfolders, are read.
			if (Directory.Exists(folder))
			{
				try
				{
					string[] files = Directory.GetFiles(folder, "*.sbfx");
					for (int i = 0; i < files.Length; i++)
					{
						string text = files[i];
						// Without a valid key, only files whose full path contains
						// ZalriDor_FactoryContent, matched case-sensitively, are loaded.
						if (this.keyValid || -1 != text.IndexOf("ZalriDor_FactoryContent"))
						{
							this.LoadPackage(text, steamInstalled);
						}
					}
				}
				catch
				{
				}
			}
		}
		private bool LoadPackage(string packagePath, bool steamInstalled)
		{
			bool result = false;
			// The path is recorded even when the file is missing, and ParsePackage reads it from
			// this field rather than from a parameter.
			this.currentPackagePath = packagePath;
			if (File.Exists(packagePath))
			{
				this.currentPackage = new WPY(packagePath);
				result = this.LoadCurrentPackage(steamInstalled);
			}
			return result;
		}
		private bool LoadCurrentPackage(bool steamInstalled)
		{
			bool result = false;
			// Only the first entry under SfxBank\ that yields a stream is parsed; true means a
			// stream was found, not that parsing succeeded, because ParsePackage handles its own
			// errors.
			foreach (string text in this.currentPackage.GetFileNames("SfxBank\\"))
			{
				MemoryStream memoryStream = this.currentPackage.GetStream(text);
				if (memoryStream != null)
				{
					this.ParsePackage(memoryStream, steamInstalled);
					memoryStream.Close();
					result = true;
					break;
				}
			}
			return result;
		}
		private void ParsePackage(MemoryStream stream, bool steamInstalled)
		{
			XmlDocument xmlDocument = new XmlDocument();
			try
			{
				xmlDocument.Load(stream);
				SfxManager.EffectNameComparer effectComparer = new SfxManager.EffectNameComparer();
				SfxManager.SetNameComparer setComparer = new SfxManager.SetNameComparer();
				// A document without SfxList adds nothing but still re-sorts the sets by name.
				XmlNode xmlNode = xmlDocument.SelectSingleNode("SfxList");
				if (xmlNode != null)
				{
					XmlNode xmlNode2 = xmlNode.SelectSingleNode("SfxSetInfo");
					// SfxSetInfo with its GUID and Location elements is required; the other
					// elements are optional.
					XmlNode xmlNode3 = xmlNode2.SelectSingleNode("GUID");
					XmlNode xmlNode4 = xmlNode2.SelectSingleNode("Location");
					XmlNode xmlNode5 = xmlNode2.SelectSingleNode("version");
					XmlNode xmlNode6 = xmlNode2.SelectSingleNode("sortOrder");
					XmlNode xmlNode7 = xmlNode2.SelectSingleNode("favorites_allowed");
					XmlNode xmlNode8 = xmlNode2.SelectSingleNode("IDEx");
					SoundEffectPack set = new SoundEffectPack(xmlNode3.InnerText, xmlNode4.InnerText, this.currentPackagePath);
					set.SteamInstalled = steamInstalled;
					XmlNode xmlNode9 = xmlNode2.SelectSingleNode(SteamDlcIdKey);
					if (xmlNode9 != null)
					{
						set.SteamDLCID = int.Parse(xmlNode9.InnerText);
					}
					foreach (XmlNode xmlNode10 in xmlNode2.SelectNodes("localizedNames/localizedName"))
					{
						string value = xmlNode10.Attributes["lang"].Value;
						string innerText = xmlNode10.InnerText;
						set.LocalizedNames.Add(value, innerText);
					}
					foreach (XmlNode xmlNode11 in xmlNode2.SelectNodes("localizedDescriptions/localizedDesription"))
					{
						string value2 = xmlNode11.Attributes["lang"].Value;
						string innerText2 = xmlNode11.InnerText;
						set.LocalizedDescriptions.Add(value2, innerText2);
					}
					// The version element sets SortOrder, falling back to 0 when it isn't a
					// number, and the sortOrder element sets PackId.
					if (xmlNode5 != null)
					{
						int sortOrder = 0;
						try
						{
							sortOrder = int.Parse(xmlNode5.InnerText);
						}
						catch
						{
						}
						set.SortOrder = sortOrder;
					}
					if (xmlNode6 != null)
					{
						set.PackId = int.Parse(xmlNode6.InnerText);
					}
					// A set whose PackId is already loaded is dropped before any effects are read;
					// a PackId of -1 skips this check, so several such sets can coexist.
					if (-1 != set.PackId)
					{
						foreach (SoundEffectPack current in this.sets)
						{
							if (current.PackId == set.PackId)
							{
								return;
							}
						}
					}
					// favorites_allowed is parsed into Enabled and IDEx into FavoritesAllowed;
					// bool.Parse accepts only true or false in any letter case, so a value like 1
					// throws.
					if (xmlNode7 != null)
					{
						set.Enabled = bool.Parse(xmlNode7.InnerText);
					}
					if (xmlNode8 != null)
					{
						set.FavoritesAllowed = bool.Parse(xmlNode8.InnerText);
					}
					// Effect entries are read directly under SfxList, not under SfxSetInfo.
					foreach (XmlNode xmlNode12 in xmlNode.SelectNodes("sfxFileInfo"))
					{
						XmlNode xmlNode13 = xmlNode12.SelectSingleNode("UUID");
						XmlNode xmlNode14 = xmlNode12.SelectSingleNode("DisplayName");
						XmlNode xmlNode15 = xmlNode12.SelectSingleNode("FileName");
						XmlNode xmlNode16 = xmlNode12.SelectSingleNode("duration");
						// UUID, DisplayName, FileName and duration are required; a missing element
						// or a malformed Guid throws.
						SoundEffect effect = new SoundEffect(new Guid(xmlNode13.InnerText), set.PackId, xmlNode14.InnerText, xmlNode15.InnerText, xmlNode16.InnerText, this.currentPackagePath);
						XmlNode xmlNode17 = xmlNode12.SelectSingleNode("IconLocation");
						if (xmlNode17 != null)
						{
							effect.Icon = xmlNode17.InnerText;
						}
						foreach (XmlNode xmlNode18 in xmlNode12.SelectNodes("localizedNames/localizedName"))
						{
							XmlAttribute xmlAttribute = xmlNode18.Attributes["lang"];
							if (xmlAttribute != null)
							{
								string value3 = xmlAttribute.Value;
								string innerText3 = xmlNode18.InnerText;
								effect.LocalizedNames.Add(value3, innerText3);
							}
						}
						foreach (XmlNode xmlNode19 in xmlNode12.SelectNodes("localizedDescriptions/localizedDesription"))
						{
							XmlAttribute xmlAttribute2 = xmlNode19.Attributes["lang"];
							if (xmlAttribute2 != null)
							{
								string value4 = xmlAttribute2.Value;
								string innerText4 = xmlNode19.InnerText;
								effect.LocalizedDescriptions.Add(value4, innerText4);
							}
						}
						set.Effects.Add(effect);
						this.setsByEffectId.Add(effect.Id, set);
					}
					set.Effects.Sort(effectComparer);
					set.Loaded = true;
					this.sets.Add(set);
				}
				this.sets.Sort(setComparer);
			}
			catch
			{
                // Any exception, such as a missing node, a bad number or an effect Guid already
                // mapped, shows the out-of-date notice, and the set is not added to sets.
                MessageBox.Show(MorphVOXPro.MyResources.OUTOFDATE_SFX);
            }
        }
		public Image GetImage(SoundEffect effect)
		{
			Image image = null;
			// Packaged effects carry an Icon path inside their package; catalog effects have none
			// and use the image cached under their Guid.
			string icon = effect.Icon;
			string packagePath = effect.PackagePath;
			if (icon != null)
			{
				// If the package file is gone, image stays null and the embedded default is used.
				if (File.Exists(packagePath))
				{
					WPY package = new WPY(packagePath);
					using (MemoryStream memoryStream = package.GetStream(icon))
					{
						if (memoryStream == null)
						{
							image = LocalCache.LoadImage(SoundEffectsFolder, effect.Id.ToString());
						}
						else
						{
							// Copied, so that the image does not depend on the stream that the using block disposes.
							using (Bitmap bitmap = new Bitmap(memoryStream))
							{
								image = new Bitmap(bitmap);
							}
						}
					}
				}
			}
			else
			{
				image = LocalCache.LoadImage(SoundEffectsFolder, effect.Id.ToString());
			}
			if (image == null)
			{
				// The last resort is an embedded resource of the entry assembly, so a missing icon
				// still yields an image.
				image = new Bitmap(Assembly.GetEntryAssembly().GetManifestResourceStream(StringTable.Get(1)));
			}
			return image;
		}
		/// <summary>
		/// Fills a board: a node for each of the user's sound folders, then one for each set, each holding the effects
		/// whose name contains the filter (all of them for an empty filter). Folders and sets with no such effect are
		/// left out.
		/// </summary>
		public void FillBoard(List<TileNode> nodes, string filter)
		{
			nodes.Clear();
			foreach (Folder folder in FolderRepository.Instance.GetGroup(FolderType.Sound).Folders)
			{
				TileNode top = new TileNode(null, folder.Name, true);
				top.Virtual = true;
				top.Expanded = !folder.Minimized;
				// Tagged with a placeholder set, not one from sets, whose PackId is the folder's
				// ProductID.
				top.Tag = new SoundEffectPack(folder.Name, string.Empty, string.Empty) { PackId = folder.ProductID };
				foreach (FolderItem entry in folder.Items)
				{
					SoundEffectPack set;
					// Folder items are resolved through setsByEffectId; items whose effect isn't
					// in any loaded set are skipped.
					if (this.setsByEffectId.TryGetValue(entry.ID, out set))
					{
						SoundEffect effect = set.Effects.Find(e => e.Id == entry.ID);
						if (effect != null && SfxManager.Matches(effect, filter))
						{
							this.AddEffectNode(top, effect);
						}
					}
				}
				if (top.Nodes.Count > 0)
				{
					nodes.Add(top);
				}
			}
			foreach (SoundEffectPack set in this.sets)
			{
				TileNode top = new TileNode(null, set.GetLocalizedName(), true);
				top.DisplayName = set.GetLocalizedName();
				top.Expanded = true;
				top.Tag = set;
				foreach (SoundEffect effect in set.Effects)
				{
					if (SfxManager.Matches(effect, filter))
					{
						this.AddEffectNode(top, effect);
					}
				}
				if (top.Nodes.Count > 0)
				{
					nodes.Add(top);
				}
			}
		}

		private static bool Matches(SoundEffect effect, string filter)
		{
			// A null or empty filter matches everything; otherwise it is a case-insensitive
			// substring test on the localized name, so filter dog matches Big Dog Bark.
			return string.IsNullOrEmpty(filter) || effect.GetLocalizedName().IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
		}

		private void AddEffectNode(TileNode parent, SoundEffect effect)
		{
			TileNode node = new TileNode(parent, effect.GetLocalizedName(), false);
			// Children of folder nodes inherit Virtual from their parent.
			node.Virtual = parent.Virtual;
			node.Tag = effect;
			Image image = this.GetImage(effect);
			// Effects not loaded, such as catalog-only ones, get a grey copy made at 0.4; the
			// original is disposed once converted so only the grey copy is kept.
			if (!effect.Loaded)
			{
				Bitmap bitmap = MorphTools.ToGrayscale((Bitmap)image, 0.4f);
				image.Dispose();
				image = bitmap;
			}
			node.BoardImage = image;
			node.Loaded = effect.Loaded;
			parent.Nodes.Add(node);
		}
		private void OnEffectSelected(object sender, object tag)
		{
			SoundEffect effect = tag as SoundEffect;
			// Plays at the FX volume stored in the preferences.
			this.Play(effect, AppPreferences.Instance.FXVolume);
		}
		public void Play(SoundEffect effect, double volume)
		{
			// Each call opens the effect's package again and hands it to the sound cache along
			// with the effect's Guid and file name.
			WPY sourceModelData = MorphTools.OpenZip(effect.PackagePath);
			SoundCache.Instance.PlaySound(effect.Id, effect.FileName, sourceModelData, volume);
		}
		public void Play(Guid targetId, string targetName, SoundEffect effect)
		{
			WPY sourceModelData = MorphTools.OpenZip(effect.PackagePath);
			// Combines the effect with the given target and plays at full volume 1.0.
			SoundCache.Instance.PlayCombinedSound(effect.Id, effect.FileName, sourceModelData, targetId, targetName, 1.0);
		}
		public void Stop()
		{
			SoundCache.Instance.Stop();
		}
		public SoundEffectPack GetSetForEffect(SoundEffect effect)
		{
			SoundEffectPack result = null;
			// The Guid map is tried first; if the effect isn't registered, the first set whose
			// PackId equals the effect's SetId is used, otherwise null.
			if (this.setsByEffectId.ContainsKey(effect.Id))
			{
				result = this.setsByEffectId[effect.Id];
			}
			if (result == null)
			{
				foreach (SoundEffectPack current in this.sets)
				{
					if (current.PackId == effect.SetId)
					{
						result = current;
						break;
					}
				}
			}
			return result;
		}

		public class SetSortOrderComparer : IComparer<SoundEffectPack>
		{
			public int Compare(SoundEffectPack itemX, SoundEffectPack itemY)
			{
				// CaseInsensitiveComparer uses the ordinary comparison for non-strings, so this is
				// a plain numeric order.
				return new CaseInsensitiveComparer().Compare(itemX.SortOrder, itemY.SortOrder);
			}
		}

		public class EffectNameComparer : IComparer<SoundEffect>
		{
			public int Compare(SoundEffect itemX, SoundEffect itemY)
			{
				// Names come from the current UI culture, so the order can change with the
				// language.
				return new CaseInsensitiveComparer().Compare(itemX.GetLocalizedName(), itemY.GetLocalizedName());
			}
		}

		public class SetNameComparer : IComparer<SoundEffectPack>
		{
			public int Compare(SoundEffectPack itemX, SoundEffectPack itemY)
			{
				return new CaseInsensitiveComparer().Compare(itemX.GetLocalizedName(), itemY.GetLocalizedName());
			}
		}

		public enum SfxLocation
		{
			CommonApplicationData = 0,
			UserApplicationData = 1,
			CommonProgramFiles = 2,
			Application = 3,
		}
    }
}
