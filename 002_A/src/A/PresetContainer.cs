/*
 * Keeps one shared catalog of voice presets and preset libraries, and moves them between disk, an
 * online library service and a tile view. Load clears the catalog and rebuilds it from four local
 * folders, then from the online index. Local pack archives are read through LoadPresetFile and
 * LoadPresetStream, and online library pages add presets that are listed but not yet installed.
 * The FX Glue methods render the catalog into a TileView; FillTree must run before the find and
 * icon methods, which search the nodes it builds. The user-preset methods create, edit, delete and
 * save presets as single-file archives through SavePresets.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Collections.Generic;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.PostFX;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

using ZalriDor.VoiceMorph.Folders;


using System.IO.Compression;

namespace A {
	/// <summary>
	/// Loads, saves and manages voice presets and preset libraries.
	/// </summary>
	public class PresetContainer {
		/// <summary>
		/// Chooses the root for GetPresetFolder; every value except InstallFolder resolves to a
		/// per-company, per-product cache folder.
		/// </summary>
		public enum FolderLocation {
			CommonAppData,
			UserAppData,
			CommonProgramFiles,
			InstallFolder,
		};

		public const int CompareLess = -1;
		public const int CompareGreater = 1;
		#region Member Declaration
		/// <summary>
		/// Holds every loaded preset and library product; Load clears it and each loader adds to
		/// it.
		/// </summary>
		private PresetCatalog presets;
		/// <summary>
		/// Load resets this to false; StartLearningTest and StopLearningTest are the only other
		/// writers.
		/// </summary>
		private bool learningTestRunning = false;
		/// <summary>
		/// Unsaved-change flag, set by MarkChanged and cleared by ClearChanged; nothing in this
		/// class reads it except IsChanged.
		/// </summary>
		private bool changed;

		#endregion

		#region Member Declaration
		/// <summary>
		/// The id of the user's own library; CreatePreset writes the literal -1 for the same
		/// product.
		/// </summary>
		private const int UserProductID = -1;
		#endregion

		/// <summary>
		/// Orders libraries by display name with a case-insensitive compare, so "alpha" sorts
		/// before "Beta"; FillTree uses it to order library nodes.
		/// </summary>
		public class LibraryComparer : IComparer<LicensingProduct> {
			#region IComparer<LicensingProduct> Members

			public int Compare(LicensingProduct itemX, LicensingProduct itemY) {
				return new CaseInsensitiveComparer().Compare(itemX.GetName(), itemY.GetName());
			}

			#endregion
		}

		#region Member Declaration
		/// <summary>
		/// Extension of preset pack archives; the load and save code also writes the same text
		/// literally.
		/// </summary>
		private const string PresetExtension = ".sbpreset";
		#endregion

		#region Data Member Declaration
		/// <summary>
		/// Used both as the last folder level in GetPresetFolder and as the key for every
		/// LocalCache call, so changing it orphans existing cached indexes, pages and images.
		/// </summary>
		private static string cacheName = "CNC";
		#endregion

		#region Folder Instance
		/// <summary>
		/// The folder group whose user-made folders FillTree adds as virtual libraries.
		/// </summary>
		private const FolderType PresetFolderType = FolderType.Voice;
		#endregion

		/// <summary>
		/// Created eagerly when the type is first used, and handed out through Instance; the
		/// private constructor prevents any other copy.
		/// </summary>
		private static PresetContainer instance = new PresetContainer();


		#region Constructors
		private PresetContainer() {
			presets = new PresetCatalog();
		}

		#endregion ctor

		#region Public Members & Methods
		public List<PresetItem> Presets {
			get {
				return presets.Presets;
			}
		}

		#endregion

		#region Public Properties & Methods
		public static PresetContainer Instance {
			get {
				return instance;
			}
		}

		/// <summary>
		/// InstallFolder gives the executable's folder plus "Presets" and never creates it. Every
		/// other location builds base, CompanyName, ProductName, cacheName, creating each level in
		/// turn when create is true. For example, UserAppData gives the roaming application data
		/// folder, then the company, the product and "CNC". When create is false the path is
		/// returned even if it does not exist.
		/// </summary>
		public string GetPresetFolder(FolderLocation location, bool create) {
			string re = "";

			if(FolderLocation.InstallFolder == location) {
				// The create flag is ignored for this branch, so callers must check that the
				// folder exists.
				re = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Presets");
			}
			else {
				string baseFolder;
				switch(location) {
					case FolderLocation.CommonProgramFiles:
						baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
						break;
					case FolderLocation.CommonAppData:
						baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
						break;
					case FolderLocation.UserAppData:
					// Any unlisted location falls back to the per-user roaming folder.
					default:
						baseFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
						break;
				}
				string path = Path.Combine(baseFolder, System.Windows.Forms.Application.CompanyName);
				if(create == true) {
					if(System.IO.Directory.Exists(path) == false) {
						// Create the folder if it does not already exist
						System.IO.Directory.CreateDirectory(path);
					}
				}
				path = Path.Combine(path, System.Windows.Forms.Application.ProductName);
				if(create == true) {
					if(System.IO.Directory.Exists(path) == false) {
						// Create the folder if it does not already exist
						System.IO.Directory.CreateDirectory(path);
					}
				}
				re = Path.Combine(path, cacheName);
				if(create == true) {
					if(System.IO.Directory.Exists(re) == false) {
						// Create the folder if it does not already exist
						System.IO.Directory.CreateDirectory(re);
					}
				}
			}
			return re;
		}

		/// <summary>
		/// Returns a free file path in the user folder, creating the folder if needed.
		/// Path.ChangeExtension replaces anything after the name's last dot, so "A.b" becomes
		/// "A.sbpreset".
		/// </summary>
		public string GetNewPresetPath(String name) {
			string folder = GetPresetFolder(FolderLocation.UserAppData, true);

			string fileName = Path.ChangeExtension(name, ".sbpreset");

			string path = Path.Combine(folder, fileName);
			int index = 0;
			// If "Robot.sbpreset" exists, "Robot_0", "Robot_1" and so on are tried. After 100
			// tries the last candidate is returned even if it exists.
			while(index < 100 && File.Exists(path)) {
				fileName = Path.ChangeExtension(name + "_" + (index++), ".sbpreset");
				path = Path.Combine(folder, fileName);
			}
			return path;
		}
		/// <summary>
		/// Public entry that loads a single pack as not installed through Steam.
		/// </summary>
		public void LoadPresetFile(String path) {
			LoadPresetFile(path, false);
		}

		/// <summary>
		/// Rebuilds the catalog from the install folder, the user folder, common application data
		/// and common program files, in that order, then adds online libraries. Each folder sits in
		/// its own try with an empty catch, so one unreadable folder does not stop the others. A
		/// library product from an earlier source wins, because duplicates by ProductID are skipped
		/// later.
		/// </summary>
		public void Load() {
			bool registered = JY.IsRegistered();

			// Only Load takes this lock, so it serializes concurrent reloads but does not guard
			// the other members.
			lock(this) {
				presets.Clear();
				learningTestRunning = false;

				FileInfo[] files = null;
				try {
					string folder = GetPresetFolder(FolderLocation.InstallFolder, false);
					DirectoryInfo dir = new DirectoryInfo(folder);
					files = dir.GetFiles("*.sbpreset");
					foreach(FileInfo file in files) {
						// Without registration, only install-folder files whose names start with
						// the fixed prefix are loaded.
						if(registered == false) {
							if(false == file.Name.StartsWith("译音注")) {
								continue;
							}
						}

						LoadPresetFile(file.FullName, false);
					}
				}
				catch {
				}
				// User presets load whatever the registration state; only this call and the later
				// ones create the folder.
				try {
					string folder = GetPresetFolder(FolderLocation.UserAppData, true);
					if(Directory.Exists(folder)) {
						DirectoryInfo dir = new DirectoryInfo(folder);
						FileInfo[] userFiles = dir.GetFiles("*.sbpreset");
						foreach(FileInfo file in userFiles) {
							LoadPresetFile(file.FullName, false);
						}
					}
				}
				catch {
				}
				try {
					string folder = GetPresetFolder(FolderLocation.CommonAppData, true);
					DirectoryInfo dir = new DirectoryInfo(folder);
					// This reassignment replaces the install listing; the common-program-files
					// pass below compares against it.
					files = dir.GetFiles("*.sbpreset");
					foreach(FileInfo file in files) {
						// The same registration prefix rule applies here as in the install folder.
						if(!registered) {
							if(!file.Name.StartsWith("译音注")) {
								continue;
							}
						}
						LoadPresetFile(file.FullName, false);
					}
				}
				catch {
				}

				// A file here loads only when no file of the same name is in files, which is
				// normally the common application data listing. If that listing failed, files
				// still holds the install-folder listing; if both failed, it is null and every
				// file loads.
				try {
					string folder = GetPresetFolder(FolderLocation.CommonProgramFiles, true);
					
					if(Directory.Exists(folder)) {
						DirectoryInfo info = new DirectoryInfo(folder);
						FileInfo[] sbpresetfiles = info.GetFiles("*.sbpreset");
						foreach(FileInfo sbpresetfile in sbpresetfiles) {
							bool ignore = true;
							if(files != null) {
								foreach(FileInfo pfile in files) {
									if(pfile.Name == sbpresetfile.Name) {
										ignore = false;
										break;
									}
								}
							}
							if(ignore) {
								LoadPresetFile(sbpresetfile.FullName, false);
							}
						}
					}
				}
				catch {
				}

				// Runs last, so products already loaded from local packs keep their place and
				// their online entries are skipped.
				LoadOnlineLibraries();
			}
		}

		/// <summary>
		/// Opens the pack archive and feeds each entry found for "Settings.xml" to
		/// LoadPresetStream. Any failure, from a missing file to a bad archive, is swallowed, and
		/// that pack adds nothing.
		/// </summary>
		private void LoadPresetFile(string path, bool steamInstalled) {
			try {
				EU archive = new EU(path);

				#region Process the Presets
				foreach(string entry in archive.GetFileNames("Settings.xml")) {
					MemoryStream stream = archive.GetStream(entry);
					if(stream != null) {
						LoadPresetStream(stream, path, steamInstalled);
						stream.Close();
					}
				}
				#endregion
			}
			catch {
			}
		}

		/// <summary>
		/// Reads one settings document whose root element is "Preset". It adds each
		/// Custom_Presets/Preset as a preset bound to the pack path, then each library node as a
		/// product. Only XmlException is caught here; other errors go on to LoadPresetFile's catch.
		/// </summary>
		private void LoadPresetStream(MemoryStream stream, string path, bool steamInstalled) {
			try {
				XmlDocument xmlPreset = new XmlDocument();
				xmlPreset.Load(stream);
				XmlNode selectSingleNode = xmlPreset.SelectSingleNode("Preset");
				if(selectSingleNode != null) {
					// Add presets.
					foreach(XmlNode node in selectSingleNode.SelectNodes("Custom_Presets/Preset")) {
						AddPreset(node, path);
					}

					// Add libraries.
					// LicensingProduct.Save writes each library under SJ.MY(20650).
					foreach(XmlNode node in selectSingleNode.SelectNodes(SJ.MY(20650))) {
						LicensingProduct library = new LicensingProduct();
						library.Load(node);
						// Each library remembers which pack file it came from and how it was
						// installed.
						library.SteamInstalled = steamInstalled;
						library.PackFile = path;
						// The first pack to declare a ProductID keeps it; later declarations are
						// dropped.
						if(presets.ContainsProduct(library.ProductID) == false) {
							presets.AddProduct(library);
						}
					}
				}
			}
			catch(XmlException) {
			}
		}

		/// <summary>
		/// Presets read from a pack are marked Loaded, which makes them show in full colour in the
		/// tree.
		/// </summary>
		private void AddPreset(XmlNode node, string path) {
			PresetItem pi = new PresetItem(path);
			pi.Load(node);
			pi.Loaded = true;
			presets.AddOrReplacePreset(pi);
		}

		//---------------
		// GET Functions
		//	 

		public bool HasPreset(String name) {
			return presets.ContainsPresetName(name);
		}

		public bool HasLibrary(int productID) {
			return presets.ContainsProduct(productID);
		}

		public LicensingProduct GetLibrary(int productID) {
			return presets.GetProduct(productID);
		}

		#region Onyx Interface
		private void AddPreset(PresetItem preset) {
			presets.AddOrReplacePreset(preset);
		}

		public LicensingProduct GetLibrary(PresetItem preset) {
			return presets.GetProductForPreset(preset);
		}
		#endregion

		/// <summary>
		/// Asks the pack service for the download URL of productID and saves the file under a free
		/// name in the user folder. When ProductInstaller.egc returns true, the whole catalog is
		/// reloaded and true is returned. Errors after the URL request return false.
		/// </summary>
		public bool DownloadPack(int productID) {
			bool re = false;
			LibraryServiceClient client = new LibraryServiceClient(new BasicHttpsBinding(), new EndpointAddress(MorphVOXPro.MyResources.PACK_SERVICE_ADDRESS));
			String downloaded = client.GetPackUrl(productID);
			try {
				String fileName = Path.GetFileName(downloaded);
				// Only the file name of the URL is kept; GetNewPresetPath resets its extension and
				// avoids clashes.
				String target = GetNewPresetPath(fileName);
				if(ProductInstaller.egc(downloaded, target) == true) {
					Load();
					re = true;
				}
			}
			catch {
			}
			return re;
		}

		/// <summary>
		/// Gets the library index from the local cache. With no cache, it fetches the index and its
		/// version from the service and stores both. With a cache, roughly one call in four checks
		/// the remote version and replaces the cache when the stamp differs. All errors are
		/// swallowed, and the index that is found is passed to LoadLibraryList.
		/// </summary>
		private void LoadOnlineLibraries() {
			try {
				XmlDocument document = LocalCache.LoadIndex(cacheName); // Read from disk first.
				if(document == null) { //If not on disk then just read from web.
					LibraryServiceClient client = new LibraryServiceClient(new BasicHttpsBinding(), new EndpointAddress(MorphVOXPro.MyResources.PACK_SERVICE_ADDRESS));

					String url = client.GetLibraryListUrl(SingleInstance.ProductCode);
					document = new XmlDocument();
					document.Load(url);

					String version = client.GetLibraryListVersion(SingleInstance.ProductCode);
					LocalCache.SaveIndex(cacheName, version, document);
				}
				else {
					// A draw of 0.1 triggers a version check; a draw of 0.6 keeps the cached index
					// without contacting the service.
					if((new Random()).NextDouble() < 0.25) {
						try {
							LibraryServiceClient client = new LibraryServiceClient(new BasicHttpsBinding(), new EndpointAddress(MorphVOXPro.MyResources.PACK_SERVICE_ADDRESS));

							String version = client.GetLibraryListVersion(SingleInstance.ProductCode);

							// A null version leaves the cache alone, and a failure in this inner
							// block keeps the cached document.
							if(version != null) {
								if(LocalCache.GetStamp(document) != version) {
									LocalCache.ClearCache(cacheName); // Get rid of the existing one.
									String url = client.GetLibraryListUrl(SingleInstance.ProductCode);
									document = new XmlDocument();
									document.Load(url);

									LocalCache.SaveIndex(cacheName, version, document);
								}
							}
						}
						catch {
						}
					}
				}
				if(document != null) {
					LoadLibraryList(document);
				}
			}
			catch {
			}
		}

		/// <summary>
		/// Expects Presets/PresetLibrary/Library elements, each with ProductID, Title, Version,
		/// Description, IsOEM and MinVersion children. A missing child or non-numeric number
		/// throws, and the catch in LoadOnlineLibraries then ends the loop, so the remaining
		/// libraries are not added. MinVersion is read but not used here.
		/// </summary>
		private void LoadLibraryList(XmlDocument document) {
			XmlNode presetsNode = document.SelectSingleNode("Presets");
			if(presetsNode != null) {
				XmlNode libraryNode = presetsNode.SelectSingleNode("PresetLibrary");
				if(libraryNode != null) {
					foreach(XmlNode node in libraryNode.SelectNodes("Library")) {
						int productID = int.Parse(node.SelectSingleNode("ProductID").InnerText);
						string title = node.SelectSingleNode("Title").InnerText;
						string version = node.SelectSingleNode("Version").InnerText;
						string description = node.SelectSingleNode("Description").InnerText;
						// Only the value 1 sets RequiresCertificate; any other number clears it.
						bool isOEM = (int.Parse(node.SelectSingleNode("IsOEM").InnerText) == 1);
						string minVersion = node.SelectSingleNode("MinVersion").InnerText;

						// Libraries already known from local packs are skipped along with their
						// online presets.
						if(presets.ContainsProduct(productID) == false) {
							LicensingProduct library = new LicensingProduct(title, productID);
							library.VersionMinor = version;
							library.LocalizedName = description;
							library.RequiresCertificate = isOEM;
							foreach(XmlNode titleNode in node.SelectNodes("LocalizedTitles/Title")) {
								string language = titleNode.Attributes["Language"].Value;
								string text = titleNode.InnerText;
								// A repeated Language attribute makes Add throw, which ends
								// loading as described above.
								library.Names.Add(language, text);
							}
							foreach(XmlNode descriptionNode in node.SelectNodes("LocalizedDescriptions/Description")) {
								string language = descriptionNode.Attributes["Language"].Value;
								string text = descriptionNode.InnerText;
								library.LocalizedNames.Add(language, text);
							}

							presets.AddProduct(library);

							LoadLibraryPresets(productID);
						}
					}
				}
			}
		}
		/// <summary>
		/// Loads the cached page for productID, or fetches and caches it. It then downloads any
		/// missing preview image from the CDN base URI and adds each listed preset as not yet
		/// loaded. A preset whose FilePreset is not a valid Guid, or that has a duplicate localized
		/// language, is skipped by the inner catch.
		/// </summary>
		private void LoadLibraryPresets(int productID) {
			XmlDocument document = LocalCache.LoadPage(cacheName, productID); // Read from disk first.
			if(document == null) { //If not on disk then just read from web.
				try {
					LibraryServiceClient client = new LibraryServiceClient(new BasicHttpsBinding(), new EndpointAddress(MorphVOXPro.MyResources.PACK_SERVICE_ADDRESS));
					String url = client.GetLibraryUrl(SingleInstance.ProductCode, productID);
					document = new XmlDocument();
					document.Load(url);
					LocalCache.SavePage(cacheName, productID, document);
				}
				catch {
				}
			}
			if(document != null) {
				XmlNode libraryNode = document.SelectSingleNode("Library");
				if(libraryNode != null) {
					XmlNode baseUriNode = libraryNode.SelectSingleNode("CDNBaseURI");
					if(baseUriNode != null) {
						String baseUri = baseUriNode.InnerText;
						XmlNode presetsNode = libraryNode.SelectSingleNode("Presets");
						if(presetsNode != null) {
							foreach(XmlNode presetNode in presetsNode.SelectNodes("Preset")) {
								string presetFile = presetNode.SelectSingleNode("FilePreset").InnerText;
								string title = presetNode.SelectSingleNode("Title").InnerText;
								// Images are cached by the FilePreset text, and GetPresetImage
								// later reads the cache by PresetID text, which is parsed from the
								// same value.
								if(LocalCache.HasImage(cacheName, presetFile) == false) {
									// Tells listeners about each image download so the user sees
									// progress.
									EventHub.Instance.RaiseRW(string.Format(MorphVOXPro.MyResources.DOWNLOADING_X, title));
									string imageUrl = baseUri + MorphVOXPro.MyResources.PACK_TOKEN_PRESETS + presetFile + MorphVOXPro.MyResources.API_GET_STREAM;
									try {
										WebClient webClient = new WebClient();
										byte[] data = webClient.DownloadData(imageUrl);
										// An empty response or undecodable data stores nothing;
										// the default image is used later.
										if(data.Length > 0) {
											Image image = Image.FromStream(new MemoryStream(data));
											if(image != null) {
												LocalCache.SaveImage(cacheName, presetFile, image);
											}
										}
									}
									catch {
									}
								}
								try {
									// The preset has no pack file yet and belongs to productID.
									PresetItem preset = new PresetItem(title, new Guid(presetFile), productID, null);
									XmlNode descriptionNode = presetNode.SelectSingleNode("Description");
									if(descriptionNode != null) {
										preset.Description = descriptionNode.InnerText;
									}
									foreach(XmlNode titleNode in presetNode.SelectNodes("LocalizedTitles/Title")) {
										XmlAttribute languageAttribute = titleNode.Attributes["Language"];
										if(languageAttribute != null) {
											String language = languageAttribute.Value;
											String text = titleNode.InnerText;
											preset.LocalizedPresetNames.Add(language, text);
										}
									}
									foreach(XmlNode localizedNode in presetNode.SelectNodes("LocalizedDescriptions/Description")) {
										XmlAttribute languageAttribute = localizedNode.Attributes["Language"];
										if(languageAttribute != null) {
											String language = languageAttribute.Value;
											String text = localizedNode.InnerText;
											preset.LocalizedDescriptions.Add(language, text);
										}
									}
									// Marks the preset as listed but not installed; AddPresetNode
									// greys such presets.
									preset.Loaded = false;
									presets.AddOrReplacePreset(preset);
								}
								catch {
								}
							}
						}
					}
				}
			}
		}

		#endregion

		#region FX Glue
		/// <summary>
		/// The sender is ignored; flipping the preference and raising the hub event lets listeners
		/// refill the tree.
		/// </summary>
		public void ToggleShowAllLibraries(object sender) {
			AppPreferences.Instance.ShowPresetFavorites = !AppPreferences.Instance.ShowPresetFavorites;
			EventHub.Instance.RaiseFE();
		}

		/// <summary>
		/// Returns the new node, or null when a node tagged with the same library object (by
		/// reference) already exists. FillTree relies on the null to skip filling a duplicate
		/// folder.
		/// </summary>
		TileNode AddLibraryNode(TileView tree, LicensingProduct library) {
			TileNode re = null;
			bool found = false;

			foreach(TileNode node in tree.NativeItems) {
				if(node.Tag == library) {
					found = true;
					break;
				}
			}
			if(found == false) {
				TileNode libraryNode = new TileNode(null, library.GetName(), true);
				libraryNode.Tag = library;
				re = libraryNode;
				tree.NativeItems.Add(libraryNode);
			}
			return re;
		}
		/// <summary>
		/// Attaches the preset under the library node whose ProductID equals the preset's ParentID.
		/// A preset with no such node is silently left out, so library nodes must be added first.
		/// </summary>
		void AddPresetNode(TileView tree, PresetItem preset) {
			TileNode libraryNode = null;
			foreach(TileNode node in tree.NativeItems) {
				if(node.Tag is LicensingProduct) {
					if(((LicensingProduct)node.Tag).ProductID == preset.ParentID) {
						libraryNode = node;
						break;
					}
				}
			}
			if(libraryNode != null) {
				TileNode presetNode = new TileNode(libraryNode, preset.GetLocalizedName(), false);
				presetNode.Tag = preset;
				presetNode.Virtual = libraryNode.Virtual;
				Image image = GetPresetImage(preset);
				// Presets not yet loaded get a greyscale copy at factor 0.7, and the colour
				// original is disposed.
				if(preset.Loaded == false) {
					Bitmap faded = MorphTools.ToGrayscale((Bitmap)image, 0.7f);
					image.Dispose();
					image = faded;
				}
				presetNode.Loaded = preset.Loaded;
				presetNode.BoardImage = image;
				libraryNode.Nodes.Add(presetNode);
			}
		}

		/// <summary>
		/// Fills the tree with a node per library and the presets whose name holds the filter, then
		/// the user's own folders of the voice group.
		/// </summary>
		public void FillTree(TileView tree, string filter) {
			// Only libraries that own at least one preset get a node, so an empty library is
			// hidden.
			tree.Clear();
			List<LicensingProduct> libraries = new List<LicensingProduct>();
			foreach(PresetItem preset in presets.Presets) {
				LicensingProduct library = presets.GetProductForPreset(preset);
				if(library != null && libraries.Contains(library) == false) {
					libraries.Add(library);
				}
			}
			libraries.Sort(new LibraryComparer());
			foreach(LicensingProduct library in libraries) {
				AddLibraryNode(tree, library);
			}
			foreach(PresetItem preset in presets.Presets) {
				// Matching ignores case and looks for a substring of the localized name, so "rob"
				// matches "Robot"; an empty filter shows everything. Library nodes still appear
				// even when none of their presets match.
				if(String.IsNullOrEmpty(filter) || preset.GetLocalizedName().IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0) {
					AddPresetNode(tree, preset);
				}
			}
			// User folders are added after the catalog libraries and are not filtered by the text
			// filter.
			foreach(Folder folder in FolderRepository.Instance.GetGroup(PresetFolderType).Folders) {
				if(folder.StandardPack) {
					continue;
				}
				// The product made for a folder is kept in its Tag, so later fills reuse the same
				// object.
				LicensingProduct pack = folder.Tag as LicensingProduct;
				if(pack == null) {
					pack = new LicensingProduct(folder.Name, folder.ProductID);
					folder.Tag = pack;
				}
				TileNode folderNode = AddLibraryNode(tree, pack);
				// A null node means a library with this tag was already present, and the folder's
				// items are skipped.
				if(folderNode != null) {
					folderNode.Virtual = true;
					foreach(FolderItem item in folder.Items) {
						PresetItem preset = item.Tag as PresetItem;
						if(preset == null) {
							// Items without a cached PresetItem are looked up by id; ids that
							// match nothing are left out.
							preset = presets.FindPreset(item.ID);
						}
						if(preset != null) {
							TileNode presetNode = new TileNode(folderNode, item.Name, false);
							presetNode.DisplayName = preset.GetLocalizedName();
							presetNode.Tag = preset;
							presetNode.Virtual = true;
							presetNode.Loaded = preset.Loaded;
							presetNode.BoardImage = GetPresetImage(preset);
							folderNode.Nodes.Add(presetNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// Highlights and scrolls to the preset's node if FindPresetNode finds one.
		/// </summary>
		public void ShowPresetNode(TileView tree, PresetItem preset) {
			TileNode node = FindPresetNode(tree, preset);
			if(node != null) {
				tree.HighlightSelected(node);
				tree.EnsureVisible(node);
			}
		}

		/// <summary>
		/// Returns the first node, under any library node, whose preset has the same PresetID. When
		/// favourites are hidden, only library nodes whose ProductID equals the preset's are
		/// searched.
		/// </summary>
		private TileNode FindPresetNode(TileView tree, PresetItem preset) {
			TileNode re = null;
			foreach(TileNode libraryNode in tree.NativeItems) {
				LicensingProduct library = libraryNode.Tag as LicensingProduct;
				if(library != null) {
					if(AppPreferences.Instance.ShowPresetFavorites == false) {
						if(library.ProductID != preset.ProductID) {
							continue;
						}
					}
					foreach(TileNode presetNode in libraryNode.Nodes) {
						PresetItem item = presetNode.Tag as PresetItem;
						if(item != null) {
							if(item.PresetID == preset.PresetID) {
								re = presetNode;
								break;
							}
						}
					}
					if(re != null) {
						break;
					}
				}
			}
			return re;
		}

		/// <summary>
		/// Refreshes the icon of each preset node one level below a top-level node, through
		/// UpdatePresetIcon.
		/// </summary>
		public void UpdatePresetIcons(TileView tree) {
			foreach(TileNode libraryNode in tree.NativeItems) {
				foreach(TileNode presetNode in libraryNode.Nodes) {
					PresetItem preset = presetNode.Tag as PresetItem;
					if(preset != null) {
						UpdatePresetIcon(tree, preset);
					}
				}
			}
		}

		/// <summary>
		/// Picks icons from a three-step order. A preset with a user-modified or non-default
		/// learning item gets the tree's edit images or embedded images. Otherwise it gets the
		/// tree's item images when both are set, and the embedded PresetItem images as the last
		/// choice. Each embedded stream that is missing leaves that icon unchanged.
		/// </summary>
		public void UpdatePresetIcon(TileView tree, PresetItem preset) {
			TileNode node = FindPresetNode(tree, preset);
			if(node != null) {
				Assembly assembly = Assembly.GetEntryAssembly();

				LearningItem learning = LearningSettings.Instance.GetLearningItem(preset);
				if(learning != null && (learning.UserModified || !learning.DefaultMode)) {
					// Both edit images must be set for the tree's shared images to be used.
					if(tree.EditImage != null && tree.EditImageHover != null) {
						node.ItemIcon = tree.EditImage;
						node.ItemIconHighlight = tree.EditImageHover;
						return;
					}
					Stream iconStream = assembly.GetManifestResourceStream("SpectralPresetIcon_H.png");
					if(iconStream != null) {
						if(node.ItemIcon != null) {
							node.ItemIcon.Dispose();
							node.ItemIcon = null;
						}
						node.ItemIcon = new Bitmap(iconStream);
					}
					Stream highlightStream = assembly.GetManifestResourceStream("SpectralPresetIcon_H.png");
					if(highlightStream != null) {
						if(node.ItemIconHighlight != null) {
							node.ItemIconHighlight.Dispose();
							node.ItemIconHighlight = null;
						}
						node.ItemIconHighlight = new Bitmap(highlightStream);
					}
					return;
				}
				if(tree.ItemImage != null) {
					if(tree.PropetyImg != null) {
						node.ItemIcon = tree.ItemImage;
						node.ItemIconHighlight = tree.PropetyImg;
						return;
					}
				}

				Stream presetIconStream = assembly.GetManifestResourceStream("PresetItem.png");
				if(presetIconStream != null) {
					if(node.ItemIcon != null) {
						node.ItemIcon.Dispose();
						node.ItemIcon = null;
					}
					node.ItemIcon = new Bitmap(presetIconStream);
				}
				Stream presetHighlightStream = assembly.GetManifestResourceStream("PresetItem_H.png");
				if(presetHighlightStream != null) {
					if(node.ItemIconHighlight != null) {
						node.ItemIconHighlight.Dispose();
						node.ItemIconHighlight = null;
					}
					node.ItemIconHighlight = new Bitmap(presetHighlightStream);
				}
			}
		}
		#endregion FX Glue
		/// <summary>
		/// Reads the icon entry from the preset's own archive when Icon is set. It falls back to
		/// the cached download by PresetID, then to the embedded DefaultPreset.bmp. The caller owns
		/// the returned image and may dispose it, as AddPresetNode does.
		/// </summary>
		public Image GetPresetImage(PresetItem preset) {
			Image re = null;
			string icon = preset.Icon;
			string presetFile = preset.PresetFile;
			if(icon != null) {
				EU archive = new EU(presetFile);
				using(MemoryStream stream = archive.GetStream(icon)) {
					if(stream == null) {
						re = LocalCache.LoadImage(cacheName, preset.PresetID.ToString());
						if(re == null) {
							re = new Bitmap(typeof(PresetContainer).Assembly.GetManifestResourceStream("DefaultPreset.bmp"));
						}
					}
					else {
						using(Bitmap loaded = new Bitmap(stream)) {
							// The bitmap is copied because a GDI+ bitmap built from a stream needs
							// that stream open, and the stream is disposed when the using block
							// ends.
							re = new Bitmap(loaded);
						}
					}
				}
			}
			else {
				re = LocalCache.LoadImage(cacheName, preset.PresetID.ToString());
				if(re == null) {
					re = new Bitmap(typeof(PresetContainer).Assembly.GetManifestResourceStream("DefaultPreset.bmp"));
				}
			}
			return re;
		}

		#region Preset Sample Test Onboard
		/// <summary>
		/// Event-style handler that ignores items that are not PresetItem and plays at full volume.
		/// </summary>
		void OnPlaySample(object sender, object item) {
			PresetItem preset = item as PresetItem;
			if(preset != null) {
				PlaySample(preset, 1);
			}
		}

		public void PlaySample(PresetItem preset) {
			PlaySample(preset, 1);
		}

		/// <summary>
		/// Opens the preset's archive and hands it with the sample entry to the shared sound cache,
		/// keyed by PresetID.
		/// </summary>
		public void PlaySample(PresetItem preset, double volume) {
			EU archive = new EU(preset.PresetFile);
			SoundCache.Instance.PlaySound(preset.PresetID, preset.SampleFile, archive, volume);
		}

		public void PlaySample(Guid compareID, string compareFile, PresetItem preset) {
			PlaySample(compareID, compareFile, preset, 1);
		}
		/// <summary>
		/// Plays the preset's sample together with a comparison sample identified by compareID and
		/// compareFile.
		/// </summary>
		public void PlaySample(Guid compareID, string compareFile, PresetItem preset, double volume) {
			EU archive = new EU(preset.PresetFile);
			SoundCache.Instance.PlayCombinedSound(preset.PresetID, preset.SampleFile, archive, compareID, compareFile, volume);
		}
		#endregion Preset Sample Test Onboard

		#region Learning Preset Testing Onboard
		public bool IsLearningTestRunning {
			get {
				return learningTestRunning;
			}
		}
		public void StopLearningTest() {
			learningTestRunning = false;
		}
		/// <summary>
		/// The flag is set before listeners are notified, so they see IsLearningTestRunning true.
		/// </summary>
		public void StartLearningTest() {
			learningTestRunning = true;
			EventHub.Instance.RaiseEE(this);
		}
		#endregion Learning Preset Testing Onboard

		#region User Presets
		/// <summary>
		/// Creates the user library on first use, then builds an in-memory preset with a new Guid
		/// under product -1. The preset is only added to the catalog; SavePreset must be called to
		/// write it to disk. The equalizer keys and values must be boxed ints, or the casts throw.
		/// </summary>
		public Guid CreatePreset(string name, float pitchShift, float timbre, float timbreStrength, string sampleFile, string icon, Hashtable equalizer, List<PostEffect> effects, List<SpectralPoint> spectralPoints) {
			if(presets.ContainsProduct(-1) == false) {
				LicensingProduct userLibrary = new LicensingProduct(MorphVOXPro.MyResources.USER_PRESETS, -1);
				userLibrary.SteamDLCID = -1;
				userLibrary.LocalizedName = MorphVOXPro.MyResources.USER_PRESETS;
				presets.AddProduct(userLibrary);
			}
			Guid id = Guid.NewGuid();
			// The empty path marks a preset that has no file on disk yet.
			PresetItem preset = new PresetItem(name, id, -1, "");
			preset.PitchShift = pitchShift;
			preset.Timbre = timbre;
			preset.TimbreStrength = timbreStrength;
			preset.SampleFile = sampleFile;
			// The sample file is used as the target file too.
			preset.TargetFile = sampleFile;
			preset.Icon = icon;
			preset.Loaded = true;
			EqualizerItem eq = new EqualizerItem();

			IDictionaryEnumerator entries = equalizer.GetEnumerator();
			while(entries.MoveNext()) {
				int band = (int)entries.Key;
				int value = (int)entries.Value;
				eq.SetBand(band, value);
			}

			preset.EQ = eq;
			preset.Effects = effects;
			preset.SpectralPoints.Clear();
			foreach(SpectralPoint point in spectralPoints) {
				SpectralPoint copy = point;
				preset.SpectralPoints.Add(copy);
			}
			// The draw mode is taken from the current spectral envelope, not from a parameter.
			preset.SpectralDrawMode = SpectralEnvelope.Instance.DrawMode;

			presets.AddOrReplacePreset(preset);
			return id;
		}

		public bool IsChanged {
			get {
				return this.changed;
			}
		}

		public void ClearChanged() {
			this.changed = false;
		}

		/// <summary>
		/// The flag is set before the hub is notified, so handlers already see IsChanged true.
		/// </summary>
		public void MarkChanged() {
			this.changed = true;
			EventHub.Instance.RaiseIN(this);
		}

		/// <summary>
		/// Returns the first preset whose name matches with case ignored, or null when none does;
		/// name must not be null.
		/// </summary>
		public PresetItem FindPresetByName(String name) {
			PresetItem re = null;
			foreach(PresetItem preset in presets.Presets) {
				if(preset.PresetName.ToLower() == name.ToLower()) {
					re = preset;
					break;
				}
			}
			return re;
		}
		public PresetItem GetPreset(Guid id) {
			return presets.FindPreset(id);
		}

		/// <summary>
		/// Deletes the preset's pack file when it has a path, ignoring file errors, and then
		/// removes the preset from the catalog.
		/// </summary>
		public void DeletePreset(Guid id) {
			PresetItem preset = presets.FindStandalonePreset(id);
			// Preset to be deleted so remove preset file from file system.
			try {
				if(preset.PresetFile.Length > 0) {
					File.Delete(preset.PresetFile);
				}
			}
			catch {
			}
			presets.RemovePreset(id);
		}

		#region Onyx Interface

		/// <summary>
		/// Points the preset at path and writes it alone, with its library, through SavePresets;
		/// unknown ids do nothing.
		/// </summary>
		public void SavePreset(Guid id, string path) {
			PresetItem preset = presets.FindStandalonePreset(id);
			if(preset != null) {
				// Update PresetFile
				preset.PresetFile = path;

				// Add to collection.
				List<PresetItem> items = new List<PresetItem>();
				items.Add(preset);

				// Save to page file.
				SavePresets(path, items, null);
			}
		}
		#endregion

		/// <summary>
		///   Edits an existing preset, bringing up a dialog allowing all of the preset's properties to
		///   be changed, as well as its loading file.
		/// </summary>
		/// <param name="owner">The managing form</param>
		/// <param name="id">the preset to edit</param>
		public PresetItem EditPreset(Form owner, Guid id) {
			PresetItem re = null;
			PresetItem preset = presets.FindStandalonePreset(id);
			if(preset != null) {
				ParameterContainer dialog = new ParameterContainer();
				dialog.Preset = preset.Clone();
				if(dialog.ShowDialog(owner) == DialogResult.OK) {
					string archivePath = Path.ChangeExtension(dialog.Preset.PresetFile, ".zip");
					// The rename frees the old name, so GetNewPresetPath can reuse it when the
					// preset name is unchanged.
					File.Move(dialog.Preset.PresetFile, archivePath);
					string newPath = GetNewPresetPath(dialog.Preset.PresetName);
					EU archive = new EU(archivePath);
					dialog.Preset.SampleFile = ExtractToTempFile(archive, dialog.Preset.SampleFile);
					dialog.Preset.TargetFile = ExtractToTempFile(archive, dialog.Preset.TargetFile);
					// A replaced icon already points at the user's chosen file, which must not be
					// extracted over or deleted.
					if(dialog.IconChanged == false) {
						dialog.Preset.Icon = ExtractToTempFile(archive, dialog.Preset.Icon);
					}

					List<PresetItem> items = new List<PresetItem>();
					items.Add(dialog.Preset);
					SavePresets(newPath, items, null);
					File.Delete(archivePath);
					// Extraction returns an empty string for an absent entry, and that is why each
					// delete checks the length.
					if(dialog.Preset.SampleFile.Length > 0) {
						File.Delete(dialog.Preset.SampleFile);
					}
					if(dialog.Preset.TargetFile.Length > 0) {
						File.Delete(dialog.Preset.TargetFile);
					}
					if(dialog.IconChanged == false) {
						if(dialog.Preset.Icon.Length > 0) {
							File.Delete(dialog.Preset.Icon);
						}
					}
					presets.RemovePreset(id);
					LoadPresetFile(newPath, false);

					re = presets.FindStandalonePreset(id);
				}
			}
			return re;
		}
		#endregion User Presets

		#region Save Presets to Page File
		/// <summary>
		///   Writes out an SBPreset file to disk with the specified filename, with the collection of
		///   PresetItems as its content.
		/// </summary>
		/// <param name="path">the filename to save as</param>
		/// <param name="items">the list of PresetItems</param>
		/// <param name="library">the library to save, or null to save the libraries of the presets</param>
		public void SavePresets(string path, List<PresetItem> items, LicensingProduct library) {
			if(items.Count > 0) {
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.PreserveWhitespace = true;
				xmlDocument.LoadXml(@"<Preset></Preset>");
				xmlDocument.AppendChild(xmlDocument.CreateWhitespace(Environment.NewLine));
				XmlNode documentElement = xmlDocument.DocumentElement;
				documentElement.AppendChild(xmlDocument.CreateWhitespace(Environment.NewLine));

				// Save the library information for the presets.
				Hashtable savedLibraries = new Hashtable();
				if(library == null) {
					foreach(PresetItem item in items) {
						if(savedLibraries.ContainsKey(item.ProductID) == false) {
							LicensingProduct itemLibrary = presets.GetProductForPreset(item);
							if(itemLibrary != null) {
								itemLibrary.Save(xmlDocument, documentElement);
								savedLibraries.Add(item.ProductID, 1);
							}
						}
					}
				}
				else {
					if(savedLibraries.ContainsKey(library.ProductID) == false) {
						library.Save(xmlDocument, documentElement);
						savedLibraries.Add(library.ProductID, 1);
					}
				}

				// Load reads the presets from Custom_Presets under the root.
				XmlNode customPresets = documentElement.AppendChild(xmlDocument.CreateElement("Custom_Presets"));
				foreach(PresetItem item in items) {
					// The XML stores only bare file names, while the real paths on the original
					// items are used to add the files to the archive.
					PresetItem copy = item.Clone();
					copy.SampleFile = Path.GetFileName(item.SampleFile);
					copy.TargetFile = Path.GetFileName(item.TargetFile);
					copy.Icon = Path.GetFileName(item.Icon);

					copy.Save(xmlDocument, customPresets);
				}

				CPY archive = new CPY();
				byte[] settings = new System.Text.UTF8Encoding().GetBytes(xmlDocument.OuterXml);
				archive.Add("Settings.xml", settings);
				foreach(PresetItem item in items) {
					// Empty target or sample paths add no file, and a null Icon is allowed.
					if(item.TargetFile.Length != 0) {
						archive.AddFile(item.TargetFile);

					}
					if(item.SampleFile.Length != 0) {
						archive.AddFile(item.SampleFile);
					}

					if(item.Icon != null) {
						if(item.Icon.Length != 0) {
							archive.AddFile(item.Icon);
						}
					}

					if(item.TranslationPreset == true) {
						foreach(string clip in item.TranslationClips) {
							archive.AddFile(clip);
						}
					}
				}

				MemoryStream stream = archive.ToStream();
				MorphTools.WriteWavFile(path, stream.ToArray());
			}
		}

		/// <summary>
		/// Copies one archive entry to a new temp file and returns its path, or returns an empty
		/// string when the entry is absent. Deleting the file is up to the caller.
		/// </summary>
		private string ExtractToTempFile(EU archive, string entry) {
			string re = "";
			MemoryStream stream = archive.GetStream(entry);
			if(stream != null) {
				re = Path.GetTempFileName();
				FileStream file = File.Create(re);
				stream.WriteTo(file);
				file.Flush();
				file.Close();
				stream.Close();
			}
			return re;
		}
		#endregion Save Presets to Page File
	}
}
