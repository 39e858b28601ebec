/*
 * Keeps one shared list of background sound categories and their items. The list is built from
 * installed pack files, loose background documents, and a catalog that comes from a SOAP service
 * and is cached locally. Refresh clears the list and rebuilds it in a fixed order: packs from four
 * folders, then loose files, then the catalog. The pack and catalog loaders skip a category whose
 * ID is already listed, so earlier sources win over later ones. The list then feeds the lookups,
 * the tile board, the thumbnails and the audio engine, and SelectBackground hands the engine
 * either a file path or converted sample bytes. Most loaders swallow their exceptions, so a bad
 * folder, pack or document only loses its own entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Folders;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.Linq;
using System.ServiceModel;
using System.Text;

namespace A
{
    using System.Net;

    /// <summary>
    /// Singleton holder. The static constructor builds the only instance, and the private
    /// constructor keeps other code from making more, so every caller shares the same category list
    /// and playing flag.
    /// </summary>
    internal class BackgroundManager
    {
        /// <summary>
        /// Places where background packs are installed.
        /// </summary>
        public enum Location
        {
            /// <summary>
            /// These values name the roots that GetPath turns into folders. Refresh calls LoadPacks
            /// for them in its own order (Application, SharedData, UserData, CommonFiles), not in
            /// this declared order.
            /// </summary>
            SharedData = 0,
            UserData,
            CommonFiles,
            Application
        }

        /// <summary>
        /// ReloadLocal removes the category with this ID before reloading loose files.
        /// AddLocalBackground files a loose background whose ProductID is 0 under a category with
        /// this same ID.
        /// </summary>
        public const int DefaultCategoryId = 0;
        public const int InvalidCategoryId = -1;

        private const int BufferSize = 8192;

        private const string BackgroundExtension = ".sbback";

        private const string SteamDlcIdNodeName = "SteamDLCID";
        private const string BackgroundsNodeName = "Backgrounds";

        /// <summary>
        /// Read and changed by every loader and lookup below. Only Refresh takes a lock on this
        /// instance while it rebuilds the list.
        /// </summary>
        private List<BackgroundCategory> categories = new List<BackgroundCategory>();

        /// <summary>
        /// Changed by Play and Stop, which set it after calling the engine.
        /// </summary>
        private bool isPlaying;

        private static BackgroundManager instance;

        /// <summary>
        /// Initializes static members of the <see cref="BackgroundManager"/> class.
        /// </summary>
        static BackgroundManager()
        {
            // Runs once, before the first use of the type, so Instance never returns null.
            BackgroundManager.instance = new BackgroundManager();
        }

        private BackgroundManager()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is playing.
        /// </summary>
        /// <value><c>true</c> if this instance is playing; otherwise, <c>false</c>.</value>
        public bool IsPlaying
        {
            get
            {
                return this.isPlaying;
            }

            set
            {
                this.isPlaying = value;
            }
        }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <value>The categories.</value>
        public List<BackgroundCategory> Categories
        {
            get
            {
                return this.categories;
            }
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The singleton instance.</value>
        public static BackgroundManager Instance
        {
            get
            {
                return BackgroundManager.instance;
            }
        }

        /// <summary>
        /// Sets the background image.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="background">The selected background.</param>
        /// <param name="changed">if set to <c>true</c> the background is applied even when unchanged.</param>
        public void SetBackground(JY engine, BackgroundItem background, bool changed)
        {
            // A null background is ignored and leaves the stored preference untouched.
            if (background != null)
            {
                // The stored preference holds the GUID as text. When it already equals this
                // background's ID and changed is false, nothing is reloaded. Passing true forces
                // the engine to load the samples again.
                if (changed || AppPreferences.Instance.BackgroundFile != background.ID.ToString())
                {
                    // The ID is saved before SelectBackground runs. It stays saved even when the
                    // sound file turns out to be missing and the engine receives nothing.
                    AppPreferences.Instance.BackgroundFile = background.ID.ToString();

                    this.SelectBackground(engine, background);
                }
            }
        }

        /// <summary>
        /// Loads the background PostEffect.
        /// </summary>
        /// <param name="background">Packaged background item.</param>
        public PostEffect LoadPostEffect(BackgroundItem background)
        {
            // The background argument is not consulted. Every call returns the preferences'
            // KeyPlayback post effect.
            PostEffect pp = AppPreferences.Instance.GetPostEffect(EffectType.KeyPlayback);

            return pp;
        }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        public void Refresh()
        {
            // The lock is on this instance. It keeps two Refresh calls, including the one
            // MakePurchase makes, from clearing and filling the list at the same time.
            lock (this)
            {
                // The list is emptied first, so during the rebuild lookups see only what has been
                // loaded so far.
                this.categories.Clear();

                // Each location has its own try, so a failure in one folder does not stop the
                // others. The order decides which copy wins when two pack files carry the same
                // category ID.
                try
                {
                    this.LoadPacks(BackgroundManager.Location.Application);
                }
                catch
                {
                }
                try
                {
                    this.LoadPacks(BackgroundManager.Location.SharedData);
                }
                catch
                {
                }
                try
                {
                    this.LoadPacks(BackgroundManager.Location.UserData);
                }
                catch
                {
                }
                try
                {
                    this.LoadPacks(BackgroundManager.Location.CommonFiles);
                }
                catch
                {
                }
                // Loose backgrounds load after the packs, so AddLocalBackground can merge them
                // into a pack category that has the same ProductID.
                this.LoadLocalBackgrounds();
                // The catalog loads last. ParseCatalog skips IDs already present, so it only adds
                // categories that are not installed, and those come in marked not loaded.
                this.LoadCatalog();

                BackgroundManager.SortHelper sortHelper = new BackgroundManager.SortHelper();

                // Sorting by name happens after all sources are merged, so the board order does
                // not depend on the loading order.
                this.categories.Sort(sortHelper);
            }
        }

        public void ReloadLocal()
        {
            // Only the first category with the default ID is removed.
            foreach (BackgroundCategory category in this.categories)
            {
                if (category.ID == BackgroundManager.DefaultCategoryId)
                {
                    // The break must follow Remove directly. Letting the foreach advance after the
                    // list changed would throw an InvalidOperationException.
                    this.categories.Remove(category);

                    break;
                }
            }

            // Loose backgrounds are read again from disk. Those with ProductID 0 rebuild the
            // default category, which is appended at the end without re-sorting.
            this.LoadLocalBackgrounds();
        }

        /// <summary>
        /// Fills the board with a product node for each category, then one for each of the user's background folders,
        /// each holding the backgrounds whose name contains the filter (all of them for an empty filter). Categories
        /// and folders with no matching background are left out.
        /// </summary>
        public void FillTree(TileView board, string filter)
        {
            // The board is rebuilt from scratch on each call. It shows the list as it is now, with
            // category nodes first and folder nodes after them.
            board.NativeItems.Clear();
            foreach (BackgroundCategory category in this.categories)
            {
                // The category object itself is the node's Tag, so a click handler can get from
                // the node back to the live category.
                TileNode root = new TileNode(null, category.Name, true);
                root.Expanded = true;
                root.Tag = category;
                foreach (BackgroundItem background in category.Items)
                {
                    if (Matches(background, filter))
                    {
                        this.AppendBackground(root, background);
                    }
                }
                // A category with no item that passes the filter is left off the board entirely.
                if (root.Nodes.Count > 0)
                {
                    board.NativeItems.Add(root);
                }
            }
            // User folders only hold references to backgrounds by GUID. Their nodes are marked
            // virtual, and AppendBackground passes that flag down to the children.
            foreach (Folder folder in FolderRepository.Instance.GetGroup(FolderType.Background).Folders)
            {
                TileNode root = new TileNode(null, folder.Name, true);
                root.Virtual = true;
                root.Expanded = !folder.Minimized;
                // The Tag here is a new category built only from the folder's name and product ID.
                // It is not one of the listed categories and has no items.
                root.Tag = new BackgroundCategory { Name = folder.Name, ID = folder.ProductID };
                foreach (FolderItem entry in folder.Items)
                {
                    // FindByGuid returns null for an entry whose ID matches no listed background,
                    // for example one from an uninstalled pack. Such entries are skipped.
                    BackgroundItem background = this.FindByGuid(entry.ID.ToString());
                    if (background != null && Matches(background, filter))
                    {
                        this.AppendBackground(root, background);
                    }
                }
                if (root.Nodes.Count > 0)
                {
                    board.NativeItems.Add(root);
                }
            }
        }

        private static bool Matches(BackgroundItem background, string filter)
        {
            // A null or empty filter matches every background. Otherwise it is a case-insensitive
            // substring test under the current culture, so "rain" matches "Heavy Rain".
            return string.IsNullOrEmpty(filter) || background.GetLocalizedName().IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Appends the background.
        /// </summary>
        /// <param name="parent">The parent node.</param>
        /// <param name="background">The background.</param>
        private void AppendBackground(TileNode parent, BackgroundItem background)
        {
            TileNode treeNode = new TileNode(parent, background.GetLocalizedName(), false);

            // A child of a folder node inherits the virtual flag, so the board can tell folder
            // references from category entries.
            treeNode.Virtual = parent.Virtual;
            treeNode.Tag = background;

            // LoadImage can return null when every source fails.
            Image thumbnail = this.LoadImage(background);

            // A background that is not installed (a catalog entry) gets a grayscale copy of its
            // thumbnail, made with the 0.7 factor, so it looks unavailable on the board.
            if (!background.Loaded)
            {
                Bitmap lowres = MorphTools.ToGrayscale((Bitmap)thumbnail, 0.7f);

                // The colour original is disposed once the grayscale copy replaces it, because
                // nothing else holds a reference to it.
                thumbnail.Dispose();

                thumbnail = lowres;
            }

            treeNode.BoardImage = thumbnail;
            treeNode.Loaded = background.Loaded;

            parent.Nodes.Add(treeNode);
        }

        /// <summary>
        /// Loads the image.
        /// </summary>
        /// <param name="background">Packaged background item.</param>
        /// <returns></returns>
        public Image LoadImage(BackgroundItem background)
        {
            Image image = null;

            try
            {
                // The thumbnail is found in one of four places, in this order: a loose file, an
                // entry inside the pack, the local image cache keyed by the background's GUID, and
                // finally an image embedded in the entry assembly.
                string thumbnailFile = background.ImageFile;
                string filePath = background.Directory;

                if (thumbnailFile != null)
                {
                    // ProductID 0 marks a loose background, whose Directory is a folder that holds
                    // the image file.
                    if (background.ProductID == 0)
                    {
                        string fullyQualifiedFilePath = Path.Combine(background.Directory, thumbnailFile);

                        if (File.Exists(fullyQualifiedFilePath))
                        {
                            // Copying into a new Bitmap lets the using block release the one built
                            // from the file. GDI+ keeps a file locked while a Bitmap made from it
                            // is alive.
                            using (Bitmap bitmap = new Bitmap(fullyQualifiedFilePath))
                            {
                                image = new Bitmap(bitmap);
                            }
                        }
                    }
                    else
                    {
                        // For other products, Directory is the pack file's own path. A catalog
                        // item never gets a Directory, so File.Exists fails here and the cache
                        // fallback below is used.
                        if (File.Exists(filePath))
                        {
                            ZipPackage package = new ZipPackage(filePath);
                            using (MemoryStream imageStream = package.OpenStream(thumbnailFile))
                            {
                                if (imageStream == null)
                                {
                                    // The pack has no entry with the image's name, so the cached
                                    // download under the background's GUID is tried instead.
                                    image = LocalCache.LoadImage(SJ.MY(4566), background.ID.ToString());
                                }
                                else
                                {
                                    // Copied, so that the image does not depend on the stream that the using block disposes.
                                    using (Bitmap bitmap = new Bitmap(imageStream))
                                    {
                                        image = new Bitmap(bitmap);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A background with no image file name can only have a cached image, such as
                    // one that LoadCategory downloaded.
                    image = LocalCache.LoadImage(SJ.MY(4566), background.ID.ToString());
                }

                if (image == null)
                {
                    // Last chance before the built-in default image. This runs when the file or
                    // pack was missing, or when the cache lookup above also gave nothing.
                    image = LocalCache.LoadImage(SJ.MY(4566), background.ID.ToString());

                    if (image == null)
                    {
                        image = new Bitmap(Assembly.GetEntryAssembly().GetManifestResourceStream(SJ.MY(1)));
                    }
                }
            }
            catch
            {
            }

            // Null only if an exception was swallowed before any image was made.
            return image;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <returns></returns>
        public BackgroundItem GetItem(string title)
        {
            // The text is tried first as a GUID, then as a sound file name. For example,
            // "rain.wav" fails Guid.TryParse and goes straight to FindByName.
            BackgroundItem bg = this.FindByGuid(title);

            if (bg == null)
            {
                bg = this.FindByName(title);
            }

            return bg;
        }

        /// <summary>
        /// Matches the sound file name, not the title, with an exact case-sensitive comparison.
        /// </summary>
        private BackgroundItem FindByName(string name)
        {
            BackgroundItem bg = null;

            foreach (BackgroundCategory category in this.categories)
            {
                foreach (BackgroundItem item in category.Items)
                {
                    if (name == item.SoundFile)
                    {
                        bg = item;

                        // The break ends only the inner loop. The outer loop keeps scanning, so
                        // when several categories hold the same sound file name, the result is the
                        // match in the last of them.
                        break;
                    }
                }
            }

            return bg;
        }

        public BackgroundItem FindByGuid(string text)
        {
            BackgroundItem bg = null;

            // Text that is not a GUID returns null without scanning. As in FindByName, a later
            // category's match replaces an earlier one.
            if (Guid.TryParse(text, out Guid guid))
            {
                foreach (BackgroundCategory category in this.categories)
                {
                    foreach (BackgroundItem item in category.Items)
                    {
                        if (guid == item.ID)
                        {
                            bg = item;

                            break;
                        }
                    }
                }
            }

            return bg;
        }

        /// <summary>
        /// Gets the list containing references to every background in every category.
        /// </summary>
        /// <returns></returns>
        public List<BackgroundItem> GetAllBackgrounds()
        {
            // The returned list is new, but it holds the same item objects as the categories.
            // Changing an item through it changes the listed one.
            List<BackgroundItem> everyBackground = new List<BackgroundItem>();

            foreach (BackgroundCategory category in this.categories)
            {
                foreach (BackgroundItem bg in category.Items)
                {
                    everyBackground.Add(bg);
                }
            }

            return everyBackground;
        }

        public void LoadCatalog()
        {
            try
            {
                // The cached catalog index is used when it exists, so a normal start needs no
                // network access.
                XmlDocument xmlDocument = LocalCache.LoadIndex(SJ.MY(4566));

                // With no cache, the pack list and its hash are fetched and stored together. The
                // hash becomes the cache's stamp, which later checks compare against.
                if (xmlDocument == null)
                {
                    BkgManagerSoapClient svr = BkgManagerSoapClient.Open(AppPreferences.Instance.BackgroundServiceAddress);
                    string xmlFilePath = svr.GetPackListFile(SingleInstance.ProductCode);

                    // write it out
                    xmlDocument = new XmlDocument();
                    // XmlDocument.Load is given the location string the service returned and reads
                    // the document from there.
                    xmlDocument.Load(xmlFilePath);
                    string contentString = svr.GetPacksHash(SingleInstance.ProductCode);
                    LocalCache.SaveIndex(SJ.MY(4566), contentString, xmlDocument);
                }
                else if (new Random().NextDouble() < 0.25)
                {
                    // Reached on about one call in four: a NextDouble of 0.1 passes and 0.6 does
                    // not. On the other calls the cached index is used without contacting the
                    // service.
                    BkgManagerSoapClient svr = BkgManagerSoapClient.Open(AppPreferences.Instance.BackgroundServiceAddress);
                    string newContentString = svr.GetPacksHash(SingleInstance.ProductCode);
                    // A null hash from the service keeps the cached index as it is.
                    if (newContentString != null)
                    {
                        // A stamp that differs from the service hash means the catalog changed.
                        // The cache is cleared and the index downloaded again, stamped with the
                        // new hash.
                        if (LocalCache.GetStamp(xmlDocument) != newContentString)
                        {
                            LocalCache.ClearCache(SJ.MY(4566));
                            string xmlFilePath = svr.GetPackListFile(SingleInstance.ProductCode);

                            // write it out
                            xmlDocument = new XmlDocument();
                            xmlDocument.Load(xmlFilePath);

                            LocalCache.SaveIndex(SJ.MY(4566), newContentString, xmlDocument);
                        }
                    }
                }

                // Any exception from the service or from parsing ends up in the catch below. When
                // that happens the list simply gets no catalog categories, or only those parsed
                // before the failure.
                if (xmlDocument != null)
                {
                    this.ParseCatalog(xmlDocument);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets everything.
        /// </summary>
        /// <returns></returns>
        public List<PackEntry> GetEverything()
        {
            List<PackEntry> allBackgrounds = new List<PackEntry>();

            foreach (BackgroundCategory category in this.categories)
            {
                foreach (BackgroundItem background in category.Items)
                {
                    // Each entry pairs the category ID with the background's title. Loaded and
                    // Premium carry the installed and purchase flags, so callers can tell catalog
                    // entries from installed ones.
                    PackEntry item = new PackEntry(category.ID, background.Title)
                    {
                        Description = background.Description,
                        Loaded = background.Loaded,
                        Premium = background.RequiresPurchase
                    };

                    allBackgrounds.Add(item);
                }
            }

            return allBackgrounds;
        }

        /// <summary>
        /// Makes the purchase.
        /// </summary>
        /// <param name="backgroundId">The background id.</param>
        /// <returns></returns>
        public bool MakePurchase(int backgroundId)
        {
            bool bSyncNeeded = false;

            // These two service calls sit outside the try, so a failure to reach the service
            // reaches the caller as an exception instead of returning false.
            BkgManagerSoapClient svr = BkgManagerSoapClient.Open(AppPreferences.Instance.BackgroundServiceAddress);
            string payloadAddress = svr.GetPackFile(backgroundId);

            try
            {
                // Only the file name of the returned address is kept. GetDestinationFileName gives
                // it the pack extension and a free name in the user folder.
                string payloadNewFilename = Path.GetFileName(payloadAddress);
                string destination = this.GetDestinationFileName(payloadNewFilename);

                // ProductInstaller.egc receives the source address and the local destination. Only
                // a true result counts as success.
                if (ProductInstaller.egc(payloadAddress, destination))
                {
                    // The new pack sits in the UserData folder that LoadPacks scans, so a full
                    // refresh picks it up and it replaces the not-loaded catalog entry.
                    this.Refresh();

                    bSyncNeeded = true;
                }
            }
            catch
            {
            }

            return bSyncNeeded;
        }

        /// <summary>
        /// Reads the categories of a catalog document.
        /// </summary>
        /// <param name="catalog">The catalog document.</param>
        private void ParseCatalog(XmlDocument catalog)
        {
            XmlNode rootNode = catalog.SelectSingleNode(SJ.MY(4702));
            if (rootNode != null)
            {
                XmlNode categoriesNode = rootNode.SelectSingleNode(SJ.MY(4719));
                if (categoriesNode != null)
                {
                    IEnumerator catIt = categoriesNode.SelectNodes(SJ.MY(4736)).GetEnumerator();

                    while (catIt.MoveNext())
                    {
                        XmlNode categoryNode = (XmlNode)catIt.Current;

                        // int.Parse throws on a missing or non-numeric ID. The exception leaves
                        // this method and ends LoadCatalog's parse, while categories added before
                        // it stay in the list.
                        int id = int.Parse(categoryNode.SelectSingleNode(SJ.MY(4745)).InnerText);

                        bool contains = false;

                        // A category already loaded from a pack or loose files is kept. The
                        // catalog version is ignored.
                        foreach (BackgroundCategory category in this.categories)
                        {
                            if (category.ID == id)
                            {
                                contains = true;

                                break;
                            }
                        }

                        if (!contains)
                        {
                            string name = categoryNode.SelectSingleNode(SJ.MY(4758)).InnerText;

                            int priority = int.Parse(categoryNode.SelectSingleNode(SJ.MY(4767)).InnerText);

                            string thumbnailFile = categoryNode.SelectSingleNode(SJ.MY(4782)).InnerText;

                            // Only the value 1 means a purchase is required; "0", "2" or any other
                            // integer gives false.
                            bool requiresPurchase = int.Parse(categoryNode.SelectSingleNode(SJ.MY(4805)).InnerText) == 1 ? true : false;

                            string packFile = categoryNode.SelectSingleNode(SJ.MY(4820)).InnerText;

                            BackgroundCategory cat = new BackgroundCategory();

                            cat.Name = name;
                            cat.ID = id;
                            cat.RequiresPurchase = requiresPurchase;
                            // Catalog categories are marked as not installed. LoadCategory marks
                            // their items the same way, which makes FillTree gray them.
                            cat.SteamInstalled = false;
                            cat.Loaded = false;

                            IEnumerator nameIt = categoryNode.SelectNodes(SJ.MY(4835)).GetEnumerator();
                            while (nameIt.MoveNext())
                            {
                                XmlNode nameNode = (XmlNode)nameIt.Current;
                                string lang = nameNode.Attributes[SJ.MY(4876)].Value;
                                string n = nameNode.InnerText;

                                cat.LocalizedNames.Add(lang, n);
                            }

                            IEnumerator descIt = categoryNode.SelectNodes(SJ.MY(4885)).GetEnumerator();
                            while (descIt.MoveNext())
                            {
                                XmlNode descNode = (XmlNode)descIt.Current;
                                string lang = descNode.Attributes[SJ.MY(4876)].Value;
                                string n = descNode.InnerText;

                                cat.LocalizedDescriptions.Add(lang, n);
                            }

                            // Fetches the category's own document, possibly over the network, and
                            // fills its items.
                            this.LoadCategory(cat);

                            // A catalog category whose document gave no items is not listed.
                            if (cat.Items.Count > 0)
                            {
                                this.categories.Add(cat);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the document of a category.
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        private XmlDocument GetCategoryDocument(int categoryId)
        {
            // Each category's document is cached separately under its ID. Only a cache miss
            // contacts the service.
            XmlDocument xBack = LocalCache.LoadPage(SJ.MY(4566), categoryId);

            if (xBack == null)
            {
                try
                {
                    BkgManagerSoapClient svr = BkgManagerSoapClient.Open(AppPreferences.Instance.BackgroundServiceAddress);
                    string xmlFilePath = svr.GetPackInfoFile(SingleInstance.ProductCode, categoryId);

                    // write it out
                    xBack = new XmlDocument();
                    xBack.Load(xmlFilePath);

                    // The downloaded document is saved, so later refreshes read it from the cache.
                    // The cache is only cleared when LoadCatalog sees a new hash.
                    LocalCache.SavePage(SJ.MY(4566), categoryId, xBack);
                }
                catch
                {
                }
            }

            // Null when the service call or the load failed. LoadCategory then adds no items.
            return xBack;
        }

        /// <summary>
        /// Appends the backgrounds of a category.
        /// </summary>
        /// <param name="category">The category.</param>
        private void LoadCategory(BackgroundCategory category)
        {
            XmlDocument xBack = this.GetCategoryDocument(category.ID);

            // The null-conditional operator lets a missing document fall through with no root
            // node, so nothing is added.
            XmlNode rootNode = xBack?.SelectSingleNode(SJ.MY(4702));

            if (rootNode != null)
            {
                // An empty media base means no thumbnails are downloaded for this category.
                string mediaBase = string.Empty;
                XmlNode mediaNode = rootNode.SelectSingleNode(SJ.MY(4940));
                if (mediaNode != null)
                {
                    mediaBase = mediaNode.InnerText;
                }

                XmlNode backgroundsNode = rootNode.SelectSingleNode(SJ.MY(4719));

                if (backgroundsNode != null)
                {
                    IEnumerator backgroundIt = backgroundsNode.SelectNodes(SJ.MY(4957)).GetEnumerator();

                    while (backgroundIt.MoveNext())
                    {
                        XmlNode backgroundNode = (XmlNode)backgroundIt.Current;

                        // These three reads sit outside the per-item try. A background node
                        // missing one of them throws out of LoadCategory and, through
                        // ParseCatalog, ends LoadCatalog's whole parse.
                        string guidString = backgroundNode.SelectSingleNode(SJ.MY(4966)).InnerText;

                        string name = backgroundNode.SelectSingleNode(SJ.MY(4971)).InnerText;

                        string description = backgroundNode.SelectSingleNode(SJ.MY(4980)).InnerText;

                        // From here a failure, for example a malformed GUID in Guid.Parse, skips
                        // only this background.
                        try
                        {
                            BackgroundItem item = new BackgroundItem();

                            item.ID = Guid.Parse(guidString);
                            item.Title = name;
                            item.Description = description;

                            // Product fields are copied from the category, so later lookups by
                            // ProductID and name can group the item without the category object.
                            item.ProductID = category.ID;
                            item.ProductName = category.Name;
                            item.ProductDescription = category.Description;
                            item.LocalizedProductName = category.LocalizedNames;
                            item.LocalizedProductDesc = category.LocalizedDescriptions;
                            item.RequiresPurchase = category.RequiresPurchase;

                            IEnumerator nameIt = backgroundNode.SelectNodes(SJ.MY(5003)).GetEnumerator();

                            while (nameIt.MoveNext())
                            {
                                XmlNode nameNode = (XmlNode)nameIt.Current;

                                XmlAttribute languageAttribute = nameNode.Attributes[SJ.MY(4876)];

                                // Localized nodes without a language attribute are skipped, not
                                // treated as errors.
                                if (languageAttribute != null)
                                {
                                    string lang = languageAttribute.Value;
                                    string n = nameNode.InnerText;

                                    item.LocalizedTitles.Add(lang, n);
                                }
                            }

                            IEnumerator descIt = backgroundNode.SelectNodes(SJ.MY(5030)).GetEnumerator();

                            while (descIt.MoveNext())
                            {
                                XmlNode descNode = (XmlNode)descIt.Current;

                                XmlAttribute languageAttribute = descNode.Attributes[SJ.MY(4876)];

                                if (languageAttribute != null)
                                {
                                    string lang = languageAttribute.Value;
                                    string n = descNode.InnerText;

                                    item.LocalizedDescriptions.Add(lang, n);
                                }
                            }

                            // Catalog items are not installed. They have no Directory or
                            // SoundFile, and LoadImage finds their picture only through the cache.
                            item.Loaded = false;

                            if (mediaBase.Length > 0)
                            {
                                // The image is downloaded only once per GUID. After that the cache
                                // answers, even across refreshes.
                                if (!LocalCache.HasImage(SJ.MY(4566), guidString))
                                {
                                    // A status message naming the background is raised before the
                                    // synchronous download, so the user sees what is being
                                    // fetched.
                                    EventHub.Instance.RaiseRW(string.Format(MorphVOXPro.MyResources.DOWNLOADING_X, name));
                                    // The URL is the media base, a fixed piece, the GUID and a
                                    // fixed ending, joined with no separators added.
                                    string url = string.Concat(mediaBase, SJ.MY(5071), guidString, SJ.MY(5074));

                                    try
                                    {
                                        WebClient wclient = new WebClient();
                                        // DownloadData blocks the calling thread until the whole
                                        // image arrives or fails.
                                        byte[] imagebits = wclient.DownloadData(url);

                                        if (imagebits?.Length > 0)
                                        {
                                            System.Drawing.Image imImage = System.Drawing.Image.FromStream(new MemoryStream(imagebits));

                                            if (imImage != null)
                                            {
                                                // The image is saved under the GUID text, which is
                                                // the key LoadImage later asks the cache for.
                                                LocalCache.SaveImage(SJ.MY(4566), guidString, imImage);
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }

                            // The item is added even when its image download failed. It then shows
                            // the built-in default image.
                            category.Items.Add(item);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="create">if set to <c>true</c> [create].</param>
        /// <returns></returns>
        public string GetPath(BackgroundManager.Location location, bool create)
        {
            string path;

            if (BackgroundManager.Location.Application == location)
            {
                // Application packs live in a subfolder beside the executable. This folder is
                // never created, even when create is true.
                path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), SJ.MY(5083));
            }
            else
            {
                string folder;

                switch (location)
                {
                    case BackgroundManager.Location.CommonFiles:
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                        break;
                    case BackgroundManager.Location.SharedData:
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                        break;
                    // The default branch covers UserData and maps it to the per-user roaming
                    // application data folder.
                    default:
                        folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        break;
                }

                // The other roots get three nested subfolders. Each one is created only when
                // create is true and it is missing. With create false, the path is returned even
                // if it does not exist, and callers check Directory.Exists themselves.
                path = Path.Combine(folder, SJ.MY(5122));
                if (create && !Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                string productPath = Path.Combine(path, SJ.MY(5149));
                if (create && !Directory.Exists(productPath))
                {
                    Directory.CreateDirectory(productPath);
                }

                path = Path.Combine(productPath, SJ.MY(4566));
                if (create && !Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }

            return path;
        }

        private bool IsPackaged(BackgroundItem background)
        {
            bool isSb = false;

            // This is the same suffix GetDestinationFileName puts on installed packs, so those
            // test as packaged. EndsWith here is case-sensitive.
            if (background.Directory.EndsWith(SJ.MY(5166)))
            {
                isSb = true;
            }

            return isSb;
        }

        /// <summary>
        /// Gets an item with a specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public BackgroundCategory GetCategory(int id)
        {
            // Returns the first category with the ID, or null when none has it.
            BackgroundCategory cat = null;

            foreach (BackgroundCategory category in this.categories)
            {
                if (category.ID == id)
                {
                    cat = category;

                    break;
                }
            }

            return cat;
        }

        /// <summary>
        /// Preloads the background sync.
        /// </summary>
        /// <param name="background">The background.</param>
        public void Preload(BackgroundItem background)
        {
            // A null background is ignored.
            if (background != null)
            {
                // A packaged background is played from its archive, with SoundFile used as the
                // entry name. A loose one is played from the full path, with no archive.
                if (this.IsPackaged(background))
                {
                    ZipPackage bf = new ZipPackage(background.Directory);

                    // The preference volume is converted to double for SoundCache.PlaySound.
                    SoundCache.Instance.PlaySound(background.ID, background.SoundFile, bf.Archive, (double)AppPreferences.Instance.BackgroundSoundVolume);
                }
                else
                {
                    string backgroundFile = Path.Combine(background.Directory, background.SoundFile);

                    SoundCache.Instance.PlaySound(background.ID, backgroundFile, null, (double)AppPreferences.Instance.BackgroundSoundVolume);
                }
            }
        }

        /// <summary>
        /// Sets the selected background to the specified background model.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="background">The background.</param>
        public void SelectBackground(JY engine, BackgroundItem background)
        {
            int desiredSampleRate = (int)AppPreferences.Instance.SampleRate;
            // The preferences' BitDepth is what this variable holds. It is passed both to
            // SoundFileReader.Open and to LoadSamples.
            int inputSampleCountPerSecond = AppPreferences.Instance.BitDepth;
            int inputChannels = AppPreferences.Instance.Channels;

            string fullyQualifiedBackgroundPathFilename = Path.Combine(background.Directory, background.SoundFile);

            // A loose sound file next to Directory is preferred. Packs, whose Directory is a file,
            // are handled in the else branch.
            if (File.Exists(fullyQualifiedBackgroundPathFilename))
            {
                bool bUseLegacy = true;

                SoundFileReader wavMetaData = new SoundFileReader();

                // If Open fails, the legacy path below decodes the whole file instead.
                if (wavMetaData.Open(fullyQualifiedBackgroundPathFilename, inputSampleCountPerSecond, inputChannels, desiredSampleRate))
                {
                    long metaDataDuration = wavMetaData.DurationMs;

                    wavMetaData.Close();

                    // Sounds longer than 20000 ms are handed to the engine by path, so they are
                    // not held in memory. For example, a 45000 ms file goes by path, while a 12000
                    // ms file is decoded and loaded as bytes.
                    if (metaDataDuration > 20000)
                    {
                        engine.YY(fullyQualifiedBackgroundPathFilename);

                        bUseLegacy = false;
                    }
                }

                if (bUseLegacy)
                {
                    AudioDecoder reader = new AudioDecoder();
                    MemoryStream stream;

                    // The decoder writes the whole file into a memory stream. It is only used when
                    // Decode reports success.
                    if (reader.Decode(null, fullyQualifiedBackgroundPathFilename, out stream))
                    {
                        this.LoadSamples(engine, stream, desiredSampleRate, inputChannels, (short)inputSampleCountPerSecond);

                        stream.Close();
                    }
                }
            }
            else if (File.Exists(background.Directory))
            {
                // Only a file ending in the pack suffix is read as a pack. Any other file at
                // Directory is ignored, and the engine keeps its current background.
                if (background.Directory.EndsWith(SJ.MY(5166)))
                {
                    ZipPackage fp = new ZipPackage(background.Directory);

                    // A missing entry gives a null stream, and the engine is left unchanged.
                    MemoryStream stream = fp.Archive.GetStream(background.SoundFile);

                    if (stream != null)
                    {
                        this.LoadSamples(engine, stream, desiredSampleRate, inputChannels, (short)inputSampleCountPerSecond);

                        stream.Close();
                    }
                }
            }
        }

        private void LoadSamples(JY engine, MemoryStream source, int sampleRate, int channels, short sampleCountPerSecond)
        {
            Stream stream = null;

            // When LJ.MY reports true for the source, the stream is rewound and converted by LJ.YY
            // to the preferred bit depth, channels and sample rate. Otherwise the source is used
            // as it is.
            if (LJ.MY(source))
            {
                source.Seek(0, SeekOrigin.Begin);

                stream = LJ.YY(source, 1d, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels, AppPreferences.Instance.SampleRate);
                stream.Seek(0, SeekOrigin.Begin);
            }
            else
            {
                stream = source;
                stream.Seek(0, SeekOrigin.Begin);
            }

            if (stream != null)
            {
                // The whole stream is read into one array. ExtractWaveData then gives the bytes
                // that are treated as samples below.
                byte[] samples = new byte[stream.Length];

                stream.Read(samples, 0, (int)stream.Length);

                samples = SoundCache.ExtractWaveData(samples);

                // need to morph from iChannelCount and iKHz to engine's current format
                if (channels != 1 && AppPreferences.Instance.Channels == 1 || 44100 != sampleRate)
                {
                    // Conversion runs when a stereo source must be mixed down for mono
                    // preferences, or when the source rate is not 44100. Because && binds tighter
                    // than ||, a 22050 Hz source always converts, and a 44100 Hz stereo source
                    // converts only when the preferences ask for mono.
                    short[] sampleBuffer = AudioTools.BytesToSamples(samples, samples.Length);
                    int sbSize = sampleBuffer.Length;

                    if (channels != 1 && AppPreferences.Instance.Channels == 1)
                    {
                        int j = 0;

                        // Samples come in left/right pairs, and each pair is averaged into one
                        // mono sample written back at the front of the same buffer. For example,
                        // left 100 and right 201 give 150.5 + 0.5 = 151.
                        for (int i = 0; i < sbSize;)
                        {
                            short left = sampleBuffer[i++];
                            short right = sampleBuffer[i++];

                            sampleBuffer[j++] = (short)((left + right) / 2.0 + 0.5);
                        }

                        // The valid length becomes the number of mono samples, half the original
                        // count.
                        sbSize = j;
                    }

                    // Without resampling, the bytes are rebuilt from the buffer as it is, up to
                    // sbSize samples.
                    int out_count = sbSize; // default 
                    short[] Out_Buffer = sampleBuffer;

                    if (sampleRate != 44100)
                    {
                        Resampler v = new Resampler();
                        v.Initialize(sampleRate, 44100);
                        // For example, 22050 Hz gives a ratio of 2.0, and the output buffer gets
                        // sbSize × 2.0 × 2 slots, twice the expected output.
                        double ratio = 44100.0 / sampleRate;

                        Out_Buffer = new short[(int)(sbSize * ratio * 2)];

                        // Process returns how many samples it wrote. Only that many are turned
                        // back into bytes.
                        out_count = v.Process(Out_Buffer, sampleBuffer, sbSize);

                        samples = AudioTools.SamplesToBytes(Out_Buffer, out_count);
                    }

                    samples = AudioTools.SamplesToBytes(Out_Buffer, out_count);
                }

                // The engine receives the final bytes whether or not any conversion ran.
                engine.SetBackgroundSamples(samples);

                // dispose stream
                stream.Close();
                stream = null;
            }
        }

        public void Play(JY engine)
        {
            // The sound cache is reset before the engine starts, so earlier preview sounds are
            // cleared first.
            SoundCache.Instance.Reset();

            engine.FY();

            this.IsPlaying = true;
        }

        public void Stop(JY engine)
        {
            engine.MS();

            this.IsPlaying = false;
        }

        public void SetVolume(JY engine, float volume)
        {
            engine.PY(volume);
        }

        private void OnEvent(object sender, object args)
        {
        }

        /// <summary>
        /// Gets the packs.
        /// </summary>
        private void LoadPacks(BackgroundManager.Location location)
        {
            try
            {
                // Packs are only read here, so the folder is not created. A missing folder just
                // contributes nothing.
                string sourcePath = this.GetPath(location, false);

                if (Directory.Exists(sourcePath))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(sourcePath);

                    foreach (FileInfo fileInfo in dirInfo.GetFiles(SJ.MY(5181)))
                    {
                        BackgroundCategory cat = new BackgroundCategory();

                        // PackFile must be set before LoadBackgrounds, because LoadPackContent
                        // copies it into each item's Directory.
                        cat.PackFile = fileInfo.FullName;

                        this.LoadBackgrounds(cat, fileInfo.FullName);

                        // A pack with no items is dropped. Otherwise the category's ID, name and
                        // flags are taken from its first item.
                        if (cat.Items.Count > 0)
                        {
                            cat.ID = cat.Items[0].ProductID;

                            cat.Name = cat.Items[0].ProductName;

                            cat.RequiresPurchase = cat.Items[0].RequiresPurchase;

                            cat.SteamDLCID = cat.Items[0].SteamDLCID;
                            cat.SteamInstalled = cat.Items[0].SteamInstalled;

                            // An ID of zero or below is replaced by a fixed ID chosen by the
                            // category name. A name that matches none of the three keeps its
                            // original value.
                            if (cat.ID <= 0)
                            {
                                if (cat.Name == SJ.MY(5198))
                                {
                                    cat.ID = 70001;
                                }

                                else if (cat.Name == SJ.MY(5231))
                                {
                                    cat.ID = 70002;
                                }

                                else if (cat.Name.StartsWith(SJ.MY(5268)))
                                {
                                    cat.ID = 70003;
                                }

                                // The items get the new ID too, so lookups and AddLocalBackground
                                // group them under the same category.
                                foreach (BackgroundItem item in cat.Items)
                                {
                                    item.ProductID = cat.ID;
                                }
                            }

                            // If a category with this ID is already listed from an earlier
                            // location, this pack is skipped.
                            bool contains = false;

                            foreach (BackgroundCategory category in this.categories)
                            {
                                if (category.ID == cat.ID)
                                {
                                    contains = true;

                                    break;
                                }
                            }

                            if (!contains)
                            {
                                cat.Loaded = true;
                                this.categories.Add(cat);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Gets the local backgrounds.
        /// </summary>
        private void LoadLocalBackgrounds()
        {
            try
            {
                string customTarget = this.GetPath(BackgroundManager.Location.SharedData, false);

                if (Directory.Exists(customTarget))
                {
                    // Loose background files come from SharedData and CommonFiles always, and from
                    // UserData only when JY.IsRegistered() is true.
                    foreach (string file in Directory.GetFiles(customTarget, SJ.MY(5303)))
                    {
                        BackgroundItem bg = new BackgroundItem();

                        // A file that LoadFromXmlFile rejects is skipped. An exception ends only
                        // this folder's loop, because each folder has its own try.
                        if (bg.LoadFromXmlFile(file))
                        {
                            this.AddLocalBackground(bg);
                        }
                    }
                }
            }
            catch
            {

            }

            try
            {
                // Same scan for the common program files folder, using the same file pattern.
                string companyTarget = this.GetPath(BackgroundManager.Location.CommonFiles, false);

                if (Directory.Exists(companyTarget))
                {
                    foreach (string file in Directory.GetFiles(companyTarget, SJ.MY(5303)))
                    {
                        BackgroundItem bg = new BackgroundItem();

                        if (bg.LoadFromXmlFile(file))
                        {
                            this.AddLocalBackground(bg);
                        }
                    }
                }
            }
            catch
            {
            }

            try
            {
                if (JY.IsRegistered())
                {
                    string userTarget = this.GetPath(BackgroundManager.Location.UserData, false);

                    if (Directory.Exists(userTarget))
                    {
                        foreach (string file in Directory.GetFiles(userTarget, SJ.MY(5303)))
                        {
                            BackgroundItem bg = new BackgroundItem();

                            if (bg.LoadFromXmlFile(file))
                            {
                                this.AddLocalBackground(bg);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void AddLocalBackground(BackgroundItem background)
        {
            // A background whose sound file is missing from its folder is dropped without any
            // message.
            string file = Path.Combine(background.Directory, background.SoundFile);

            if (File.Exists(file))
            {
                background.Loaded = true;

                bool found = false;

                foreach (BackgroundCategory cat in this.categories)
                {
                    // A background joins an existing category whose ID equals its ProductID. This
                    // can be a category loaded from a pack.
                    if (cat.ID == background.ProductID)
                    {
                        // The category's PackFile is overwritten with this background's XML
                        // document path.
                        cat.PackFile = Path.Combine(background.Directory, background.XmlFileName);

                        // A background with an empty product name takes the name of the category
                        // it joins.
                        if (background.ProductName.Length == 0)
                        {// No name?
                            background.ProductName = cat.Name;
                        }

                        cat.Items.Add(background);

                        found = true;

                        break;
                    }
                }

                if (!found)
                {
                    // No matching category exists, so a new one is created from this background's
                    // fields and marked installed.
                    BackgroundCategory cat = new BackgroundCategory();

                    cat.PackFile = Path.Combine(background.Directory, background.XmlFileName);

                    if (background.ProductName.Length == 0)
                    {// No name?
                        // An unnamed background is shown under the localized custom-category text.
                        background.ProductName = MorphVOXPro.MyResources.CUSTOM;
                    }

                    cat.Items.Add(background);
                    cat.ID = background.ProductID;
                    cat.Name = background.ProductName;
                    cat.RequiresPurchase = background.RequiresPurchase;
                    cat.SteamDLCID = background.SteamDLCID;
                    cat.SteamInstalled = background.SteamInstalled;
                    cat.Loaded = true;

                    this.categories.Add(cat);
                }
            }
        }

        /// <summary>
        /// Gets the backgrounds.
        /// </summary>
        public void LoadBackgrounds(BackgroundCategory category, string packFile)
        {
            // Items is replaced, so any earlier contents of the category are discarded before the
            // pack is read.
            category.Items = new List<BackgroundItem>();

            try
            {
                ZipPackage backsack = new ZipPackage(packFile);

                // A pack with a manifest entry is read through LoadPackContent. A pack without one
                // holds a separate XML document for each background, matched by the pattern below.
                if (backsack.FileExists(SJ.MY(5314)))
                {
                    this.LoadPackContent(category, backsack);
                }
                else
                {
                    IEnumerator fileEntryEnumerator = backsack.ListFiles(SJ.MY(5345)).GetEnumerator();

                    while (fileEntryEnumerator.MoveNext())
                    {
                        string entry = (string)fileEntryEnumerator.Current;

                        MemoryStream backgroundDocument = backsack.OpenStream(entry);

                        if (backgroundDocument != null)
                        {
                            XmlDocument xDoc = new XmlDocument();

                            xDoc.Load(backgroundDocument);

                            BackgroundItem curItem = new BackgroundItem();

                            bool ok = curItem.FromXML(xDoc);

                            // Directory holds the pack file path, which IsPackaged, LoadImage and
                            // SelectBackground use to read from inside the pack.
                            curItem.Directory = packFile;
                            curItem.Loaded = true;

                            category.Items.Add(curItem);

                            // Any exception ends the loop. Items added before it stay in the
                            // category.
                            backgroundDocument.Close();
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void LoadPackContent(BackgroundCategory category, ZipPackage package)
        {
            MemoryStream mem = package.OpenStream(SJ.MY(5314));

            if (mem != null)
            {
                try
                {
                    XmlDocument xDoc = new XmlDocument();

                    xDoc.Load(mem);

                    // The manifest's root and pack nodes are found first. Every field below is
                    // read relative to them.
                    XmlNode rootNode = xDoc.SelectSingleNode(SJ.MY(4566));

                    if (rootNode != null)
                    {
                        // A missing pack, name or description node throws here. The catch below
                        // then leaves the category with no items, so LoadPacks drops it.
                        XmlNode packNode = rootNode.SelectSingleNode(SJ.MY(5354));

                        XmlNode nameNode = packNode.SelectSingleNode(SJ.MY(5363));
                        XmlNode descNode = packNode.SelectSingleNode(SJ.MY(5386));
                        XmlNode versionNode = packNode.SelectSingleNode(SJ.MY(5423));
                        XmlNode idNode = packNode.SelectSingleNode(SJ.MY(5438));
                        XmlNode certificateNode = packNode.SelectSingleNode(SJ.MY(5457));
                        XmlNode purchaseNode = packNode.SelectSingleNode(SJ.MY(5496));

                        category.Name = nameNode.InnerText;
                        category.Description = descNode.InnerText;

                        XmlNode steamInstalledNode = packNode.SelectSingleNode(SJ.MY(5529));

                        // The presence of this node alone marks the pack as installed through
                        // Steam. Its text must parse as an integer.
                        if (steamInstalledNode != null)
                        {
                            category.SteamInstalled = true;
                            category.SteamDLCID = int.Parse(steamInstalledNode.InnerText);
                        }

                        IEnumerator nameIt = packNode.SelectNodes(SJ.MY(4835)).GetEnumerator();
                        while (nameIt.MoveNext())
                        {
                            XmlNode node = (XmlNode)nameIt.Current;
                            string lang = node.Attributes[SJ.MY(4876)].Value;
                            string n = node.InnerText;

                            category.LocalizedNames.Add(lang, n);
                        }

                        IEnumerator descIt = packNode.SelectNodes(SJ.MY(4885)).GetEnumerator();
                        while (descIt.MoveNext())
                        {
                            XmlNode node = (XmlNode)descIt.Current;
                            string lang = node.Attributes[SJ.MY(4876)].Value;
                            string n = node.InnerText;

                            category.LocalizedDescriptions.Add(lang, n);
                        }

                        if (versionNode != null)
                        {
                            int ver = 0;

                            // TryParse means a malformed version is ignored and the category keeps
                            // its previous version.
                            if (int.TryParse(versionNode.InnerText, out ver))
                            {
                                category.Version = ver;
                            }
                        }

                        if (idNode != null)
                        {
                            // The manifest's ID replaces any earlier value. int.Parse throws on
                            // bad text, which empties this category.
                            category.ID = int.Parse(idNode.InnerText);
                        }

                        // verify it is not already loaded
                        foreach (BackgroundCategory cat in this.categories)
                        {
                            // Returning here leaves the category with no items, which is how
                            // LoadPacks learns to skip a duplicate pack.
                            if (cat.ID == category.ID)
                            {
                                return; // already got one
                            }
                        }

                        if (certificateNode != null)
                        {
                            // bool.Parse accepts "true" or "false" in any letter case. Text such
                            // as "1" throws and empties the category.
                            category.RequiresCertificate = bool.Parse(certificateNode.InnerText);
                        }

                        if (purchaseNode != null)
                        {
                            category.RequiresPurchase = bool.Parse(purchaseNode.InnerText);
                        }

                        // Background nodes are read from the root, not from the pack node.
                        IEnumerator bgIt = rootNode.SelectNodes(SJ.MY(5550)).GetEnumerator();

                        while (bgIt.MoveNext())
                        {
                            XmlNode backgroundNode = (XmlNode)bgIt.Current;

                            // Each background has its own try, so a malformed GUID or a missing
                            // node skips only that background.
                            try
                            {
                                XmlNode guidNode = backgroundNode.SelectSingleNode(SJ.MY(4966));
                                XmlNode xmlNameNode = backgroundNode.SelectSingleNode(SJ.MY(4971));
                                XmlNode xmlDescNode = backgroundNode.SelectSingleNode(SJ.MY(4980));
                                XmlNode xmlPriorityNode = backgroundNode.SelectSingleNode(SJ.MY(5559));
                                XmlNode xmlVersionNode = backgroundNode.SelectSingleNode(SJ.MY(5578));

                                BackgroundItem item = new BackgroundItem();

                                item.ID = Guid.Parse(guidNode.InnerText);

                                item.ProductID = category.ID;
                                item.ProductName = category.Name;
                                item.ProductDescription = category.Description;
                                item.LocalizedProductName = category.LocalizedNames;
                                item.LocalizedProductDesc = category.LocalizedDescriptions;
                                item.RequiresCertificate = category.RequiresCertificate;
                                item.RequiresPurchase = category.RequiresPurchase;
                                item.SteamDLCID = category.SteamDLCID;
                                item.Title = xmlNameNode.InnerText;
                                item.SoundFile = xmlPriorityNode.InnerText;
                                item.Description = xmlDescNode.InnerText;
                                // Relies on LoadPacks having set PackFile before this ran.
                                item.Directory = category.PackFile;

                                if (xmlVersionNode != null)
                                {
                                    // The image entry is optional. Without it, LoadImage goes
                                    // straight to the cache.
                                    item.ImageFile = xmlVersionNode.InnerText;
                                }

                                IEnumerator pName = backgroundNode.SelectNodes(SJ.MY(5003))
                                    .GetEnumerator();

                                while (pName.MoveNext())
                                {
                                    XmlNode node = (XmlNode)pName.Current;

                                    XmlAttribute attribute = node.Attributes[SJ.MY(4876)];

                                    if (attribute != null)
                                    {
                                        string lang = attribute.Value;
                                        string ns = node.InnerText;

                                        item.LocalizedTitles.Add(lang, ns);
                                    }
                                }

                                IEnumerator pDesc = backgroundNode.SelectNodes(SJ.MY(5030)).GetEnumerator();

                                while (pDesc.MoveNext())
                                {
                                    XmlNode node = (XmlNode)pDesc.Current;

                                    XmlAttribute attribute = node.Attributes[SJ.MY(4876)];

                                    if (attribute != null)
                                    {
                                        string lang = attribute.Value;
                                        string ds = node.InnerText;

                                        item.LocalizedDescriptions.Add(lang, ds);
                                    }
                                }

                                item.Loaded = true;

                                category.Items.Add(item);
                            }
                            catch
                            {
                            }
                        }

                        category.Loaded = true;
                    }
                }
                catch
                {

                }

                // The manifest stream is closed after parsing, whether or not the parse succeeded.
                mem.Close();
            }
        }

        public void SavePackage(string fileName, List<BackgroundItem> backgrounds, string imageFile)
        {
            // With at least one background, a package is built. With none, only the image file is
            // copied, and when there is no image either, nothing is written.
            if (backgrounds.Count > 0)
            {
                CPY package = new CPY();

                if (!string.IsNullOrEmpty(imageFile))
                {
                    package.Source = new WPY(imageFile);
                }

                foreach (BackgroundItem item in backgrounds)
                {
                    // Each item is cloned, so the caller's list is not changed when its Directory
                    // is cleared below.
                    BackgroundItem currentItem = item.Clone();

                    HPY entry = null;

                    string filePathName = Path.Combine(currentItem.Directory, currentItem.SoundFile);

                    // The sound file is added by full path when it exists. Otherwise it is added
                    // by its bare name and marked FromSource.
                    if (File.Exists(filePathName))
                    {
                        entry = new HPY(filePathName);
                    }
                    else
                    {
                        entry = new HPY(currentItem.SoundFile);
                        entry.FromSource = true;
                    }

                    package.Add(entry);

                    // NY is cleared before serialising, so the saved document does not carry the
                    // source folder. This changes a copy, not the caller's item.
                    currentItem.Directory = string.Empty;

                    XmlDocument backgroundXml = currentItem.ToXml();

                    // write to mem and append as document
                    byte[] pointer_array = new UTF8Encoding().GetBytes(backgroundXml.OuterXml);

                    package.Add(currentItem.SoundFile + SJ.MY(5345), pointer_array);
                }

                // The whole package is built in memory and written in one call to
                // MorphTools.WriteWavFile at fileName.
                MemoryStream sackStream = package.ToStream();

                MorphTools.WriteWavFile(fileName, sackStream.ToArray());
            }
            else
            {
                // no backgrounds so just create a file copy
                if (!string.IsNullOrEmpty(imageFile))
                {
                    // The image file is read fully into memory and written unchanged under
                    // fileName.
                    MemoryStream msImageBuffer = new MemoryStream();

                    using (FileStream fs = new FileStream(imageFile, FileMode.Open, FileAccess.Read))
                    {
                        fs.CopyTo(msImageBuffer);
                    }

                    MorphTools.WriteWavFile(fileName, msImageBuffer.ToArray());
                }
            }
        }

        public string GetDestinationFileName(string fileName)
        {
            // create is true, so the UserData folder chain exists before a name is proposed.
            string customFolder = this.GetPath(BackgroundManager.Location.UserData, true);

            string proposedFileName = Path.ChangeExtension(fileName, SJ.MY(5166));

            string proposedFullyQualifiedFileName = Path.Combine(customFolder, proposedFileName);

            {
                // The loop tries up to 100 alternatives. For example, if the proposed name exists,
                // the base name with a separator and 0, then 1, and so on, each with the pack
                // extension, is tried until a free one is found. If all 100 exist, the last one
                // tried is returned.
                for (int index = 0; index < 100 && File.Exists(proposedFullyQualifiedFileName);)
                {
                    proposedFileName = Path.ChangeExtension(string.Concat(Path.GetFileNameWithoutExtension(fileName), SJ.MY(2637), index++), SJ.MY(5166));

                    proposedFullyQualifiedFileName = Path.Combine(customFolder, proposedFileName);
                }
            }

            // A full path in the user pack folder, which MakePurchase uses as the install
            // destination.
            return proposedFullyQualifiedFileName;
        }

        /// <summary>
        /// Orders categories by name.
        /// </summary>
        public class SortHelper : IComparer<BackgroundCategory>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="BackgroundManager.SortHelper"/> class.
            /// </summary>
            public SortHelper()
            {
            }

            /// <summary>
            /// Compares the specified item X.
            /// </summary>
            /// <param name="itemX">The item X.</param>
            /// <param name="itemY">The item Y.</param>
            /// <returns></returns>
            public int Compare(BackgroundCategory itemX, BackgroundCategory itemY)
            {
                // Names are compared case-insensitively under the current culture, so "ambient"
                // and "Ambient" sort as equal.
                return new CaseInsensitiveComparer().Compare(itemX.Name, itemY.Name);
            }
        }
    }
}
