/*
 * Loads, edits and saves voice presets and the products that group them, and builds the YZ nodes
 * that show them on an LZ board. Reload calls presets.UN() and resets the changed flag, then sends
 * each pack file from the application, user, common data and common program files folders through
 * LoadPackFile, LoadDefinition and LoadPresetItem. Last, it merges a product catalog taken from
 * the OL cache or from a service client over HTTPS. Presets read from disk are marked loaded,
 * catalog-only ones are not, and AddPresetNode draws the difference. SavePack writes a definition
 * XML and the files it names into one archive, and ExportPreset and EditPreset both use it.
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

namespace A
{
    public class PresetManager
    {
        /// <summary>
        /// Chooses the root folder for GetPresetFolder. UserData, and any value not listed, maps to
        /// the per-user roaming folder, while ApplicationFolder maps to a folder beside the
        /// executable.
        /// </summary>
        public enum PresetLocation
        {
            CommonData,
            UserData,
            CommonProgramFiles,
            ApplicationFolder
        }

        /// <summary>
        /// Puts products whose UN is 1, the DefaultProductId value, first, and orders the rest by
        /// EN() without regard to case.
        /// </summary>
        public class ProductComparer : IComparer<YJ>
        {
            public ProductComparer()
            {
            }

            public int Compare(YJ itemX, YJ itemY)
            {
                // Two default products compare equal, and a default one always sorts before any
                // other: X=1 with Y=7 gives -1, and X=7 with Y=1 gives 1.
                if (1 == itemX.UN)
                    return (1 == itemY.UN) ? 0 : -1;
                if (1 == itemY.UN)
                    return 1;

                // CaseInsensitiveComparer uses the current culture, so "echo" and "Echo" compare
                // as 0.
                return new System.Collections.CaseInsensitiveComparer().Compare(itemX.EN(), itemY.EN());
            }
        }

        /// <summary>
        /// Every load, lookup and edit method shares this object. Reload fills it while holding
        /// lock(this), and the other methods use it without taking that lock.
        /// </summary>
        private global::A.RJ presets;

        /// <summary>
        /// Only MarkChanged sets this to true. Reload and ClearChanged set it back to false.
        /// </summary>
        private bool changed;

        /// <summary>
        /// User presets and their product use -1, which CreateUserPreset passes as a literal.
        /// </summary>
        public const int UserProductId = -1;
        public const int DefaultProductId = 1;
        private const int UserParentId = -1;

        private const string PresetExtension = ".sbpreset";

        /// <summary>
        /// Serves as the last folder level under the product folder and as the first argument to
        /// every OL call in this class, so changing it affects both.
        /// </summary>
        static private string cacheName = "A@/|m%s1";

        private const ZalriDor.VoiceMorph.Folders.FolderType VoiceFolderType = ZalriDor.VoiceMorph.Folders.FolderType.Voice;

        static private PresetManager instance;
        
        /// <summary>
        /// The static constructor builds the one instance before the type is first used, and the
        /// private constructor stops other code from making more.
        /// </summary>
        static PresetManager()
        {
            instance = new PresetManager();
        }

        private PresetManager()
        {
            this.presets = new global::A.RJ();
            this.changed = false;
        }

        public List<ZalriDor.VoiceMorph.PresetItem> Presets
        {
            get { return this.presets.UN; }
        }

        public static PresetManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Non-application locations resolve to &lt;root&gt;\ZalriDor\VoiceMorph\&lt;cacheName&gt;.
        /// Each level is created only when create is true. The application folder is "User Presets"
        /// beside the executable and is never created here, so it may not exist.
        /// </summary>
        public string GetPresetFolder(PresetLocation location, bool create )
        {
            string folder;
            if( PresetLocation.ApplicationFolder == location )
            {
                // Takes the folder of the running executable and adds "User Presets" to it, so an
                // exe in folder X gives X\User Presets.
                folder = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "User Presets");
            }
            else
            {
                string root = "";
                switch (location)
                {
                    case PresetLocation.CommonProgramFiles:
                        {
                            root = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                            break;
                        }
                    case PresetLocation.CommonData:
                        {
                            root = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                            break;
                        }
                    case PresetLocation.UserData:
                    // UserData and any other value fall through to the per-user roaming folder.
                    default:
                        {
                            root = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                            break;
                        }
                }

                string companyFolder = Path.Combine( root, "ZalriDor" );
                // Each level is checked before it is created, so an existing folder is left as it
                // is. When create is false no folder is touched, and the returned path may not
                // exist.
                if( true == create )
                {
                    if (!Directory.Exists(companyFolder))
                    {
                        DirectoryInfo created = Directory.CreateDirectory(companyFolder);
                    }
                }
                string productFolder = Path.Combine(companyFolder, "VoiceMorph");
                if( true == create )
                {
                    if (!Directory.Exists(productFolder))
                    {
                        DirectoryInfo created = Directory.CreateDirectory(productFolder);
                    }
                }

                folder = Path.Combine(productFolder, cacheName);
                if (true == create)
                {
                    if (!Directory.Exists(folder))
                    {
                        DirectoryInfo created = Directory.CreateDirectory(folder);
                    }
                }
            }
            return folder;
        }

        /// <summary>
        /// Builds a free file name in the user preset folder, creating that folder first. For
        /// "Robot" it tries Robot.sbpreset, then Robot 0.sbpreset, Robot 1.sbpreset and so on.
        /// </summary>
        public string GetUniquePresetPath(string name)
        {
            string folder = this.GetPresetFolder(PresetLocation.UserData, true);
            string fileName = Path.ChangeExtension(name, ".sbpreset");
            string path = Path.Combine(folder, fileName);
            int counter = 0;
            // Tries at most 100 numbered names, 0 to 99. If all of them exist, the last one is
            // returned anyway.
            while (counter < 100 && true == File.Exists(path))
            {
                fileName = Path.ChangeExtension(name + " " + counter++.ToString(), ".sbpreset");
                path = Path.Combine(folder, fileName);
            }
            return path;
        }

        /// <summary>
        /// Adds one pack to the current collection without first calling presets.UN() as Reload
        /// does. Errors inside the pack are swallowed by LoadPackFile.
        /// </summary>
        public void ImportPack(string packFile)
        {
            this.LoadPackFile( packFile, false );
        }

        /// <summary>
        /// Loads in a fixed order: application folder, user folder, common data, common program
        /// files, then the catalog. Each step has its own try, so a missing or unreadable folder
        /// skips only that step.
        /// </summary>
        public void Reload()
        {
            // When SN.JN() returns false, the application and common data folders add only packs
            // whose names start with "ssmsp-". User folder and program files packs are read either
            // way.
            bool includeAll = SN.JN();

            // lock(this) makes concurrent Reload calls run one at a time.
            lock (this)
            {
                this.presets.UN();
                // Loading is not an edit, so the changed flag starts out false.
                this.changed = false;
                FileInfo[] packFiles = null;
                try
                {
                    DirectoryInfo applicationFolder = new DirectoryInfo(this.GetPresetFolder(PresetLocation.ApplicationFolder, false));
                    packFiles = applicationFolder.GetFiles("*.sbpack");
                    foreach (FileInfo fileInfo in packFiles)
                    {
                        if (false == includeAll)
                        {
                            if (true != fileInfo.Name.StartsWith("ssmsp-"))
                            {
                                continue;
                            }
                        }
                        this.LoadPackFile(fileInfo.FullName, false);
                    }
                }
                catch
                {
                }
                try
                {
                    // Unlike the application folder, this folder is created if it is missing
                    // before it is listed.
                    string userFolder = this.GetPresetFolder(PresetLocation.UserData, true);
                    if (true == Directory.Exists(userFolder))
                    {
                        DirectoryInfo userDirectory = new DirectoryInfo(userFolder);
                        foreach (FileInfo fileInfo in userDirectory.GetFiles("*.sbpack"))
                        {
                            this.LoadPackFile(fileInfo.FullName, false);
                        }
                        // The .sbpreset files, the names GetUniquePresetPath gives to downloads
                        // and edits, go through the same LoadPackFile path as .sbpack packs.
                        foreach (FileInfo fileInfo in userDirectory.GetFiles("*" + PresetExtension))
                        {
                            this.LoadPackFile(fileInfo.FullName, false);
                        }
                    }
                }
                catch
                {
                }
                try
                {
                    // Creates the common data folder if needed. Its listing replaces packFiles,
                    // which the next step reads.
                    DirectoryInfo commonDirectory = new DirectoryInfo(this.GetPresetFolder(PresetLocation.CommonData, true));
                    packFiles = commonDirectory.GetFiles("*.sbpack");
                    foreach (FileInfo fileInfo in packFiles )
                    {
                        if (false == includeAll)
                        {
                            if (true != fileInfo.Name.StartsWith("ssmsp-"))
                                continue;
                        }
                        this.LoadPackFile(fileInfo.FullName, false);
                    }
                }
                catch
                {
                }
                try
                {
                    string programFilesFolder = this.GetPresetFolder(PresetLocation.CommonProgramFiles, true);
                    if (true == Directory.Exists(programFilesFolder))
                    {
                        DirectoryInfo programFilesDirectory = new DirectoryInfo(programFilesFolder);
                        foreach (FileInfo packFile in programFilesDirectory.GetFiles("*.sbpack"))
                        {
                            bool load = true;
                            // packFiles holds the common data listing. If the common data step
                            // threw before assigning it, packFiles holds the application folder
                            // listing, and it is null if both listings failed. A program files
                            // pack whose file name matches an entry in it is skipped.
                            if (packFiles != null)
                            {
                                foreach (FileInfo loadedFile in packFiles)
                                {
                                    if (loadedFile.Name == packFile.Name)
                                    {
                                        load = false;
                                        break;
                                    }
                                }
                            }
                            if (true == load)
                            {
                                this.LoadPackFile(packFile.FullName, false);
                            }
                        }
                    }
                }
                catch
                {
                }

                // The catalog runs last, so products already defined by local packs are kept and
                // not replaced by catalog entries.
                this.LoadProductCatalog();

            }
        }

        /// <summary>
        /// Reads every "*.xml" entry that AH lists in the pack and passes each one to
        /// LoadDefinition. Any exception, from opening the pack or from parsing, is caught here, so
        /// a bad pack adds whatever loaded before the failure and the caller carries on.
        /// </summary>
        private void LoadPackFile(string packFile, bool steamInstalled)
        {
            try
            {
                global::A.AH pack = new global::A.AH(packFile);
                string[] entries = pack.efb("*.xml");
                foreach (string entry in entries)
                {
                    MemoryStream MemoryStream = pack.UN(entry);
                    if (null != MemoryStream)
                    {
                        // packFile is passed on to the PresetItem constructor in LoadPresetItem
                        // and to each product's PackFile.
                        this.LoadDefinition(MemoryStream, packFile, steamInstalled);
                        MemoryStream.Close();
                    }
                }
            }
            catch (Exception Exception)
            {
                string message = Exception.Message;
            }
        }

        /// <summary>
        /// Expects a "morphvoice" root, the same one SavePack writes, and reads items before
        /// products. A document without that root adds nothing.
        /// </summary>
        private void LoadDefinition(MemoryStream stream, string packFile, bool steamInstalled )
        {
            try
            {
                XmlDocument XmlDocument = new XmlDocument();
                // A null resolver stops the loader from fetching external DTDs or entities named
                // inside a pack.
                XmlDocument.XmlResolver = null;
                XmlDocument.Load(stream);
                XmlNode XmlNode = XmlDocument.SelectSingleNode("morphvoice");
                if (null != XmlNode)
                {
                    foreach (XmlNode XmlNode2 in XmlNode.SelectNodes("item"))
                    {
                        this.LoadPresetItem(XmlNode2, packFile);
                    }
                    foreach (XmlNode XmlNode3 in XmlNode.SelectNodes("product"))
                    {
                        YJ product = new YJ();
                        product.UN( XmlNode3 );
                        product.SteamInstalled = steamInstalled;
                        product.PackFile = packFile;
                        // A product goes to presets.UN only when the id check that HasProduct also
                        // makes returns false. The first pack to define an id wins, and packs are
                        // read in Reload's folder order.
                        if( false == this.presets.UN( product.UN ) )
                            this.presets.UN( product );
                    }
                }
            }
            catch (System.Xml.XmlException)
            {
            }
        }

        /// <summary>
        /// Presets read from files get Loaded = true. Catalog presets built in LoadProductPresets
        /// get false, and AddPresetNode draws them differently.
        /// </summary>
        private void LoadPresetItem(XmlNode node, string packFile)
        {
            ZalriDor.VoiceMorph.PresetItem PresetItem = new ZalriDor.VoiceMorph.PresetItem( packFile );
            PresetItem.UN(node);
            PresetItem.Loaded = true;
            this.presets.UN(PresetItem);
        }

        public bool HasPreset(string name)
        {
            return this.presets.UN(name);
        }

        public bool HasProduct(int productId)
        {
            return this.presets.UN(productId);
        }

        public YJ GetProduct(int productId)
        {
            return this.presets.ecp(productId);
        }

        void AddPreset( ZalriDor.VoiceMorph.PresetItem item )
        {
            this.presets.UN( item );
        }

        public YJ GetProductFor(ZalriDor.VoiceMorph.PresetItem item)
        {
            return this.presets.ecq(item);
        }

        /// <summary>
        /// Asks the service for the pack URL of productId, saves the pack under a free user preset
        /// name, and reloads everything if ZL.egc reports success. The URL request is outside the
        /// try, so a service failure reaches the caller, while failures after it make the method
        /// return false.
        /// </summary>
        public bool DownloadProduct(int productId)
        {
            bool downloaded = false;
            BasicHttpsBinding BasicHttpsBinding = new BasicHttpsBinding();
            EndpointAddress EndpointAddress = EMN.UN(LJ.aje, "MorphVOXPro Application Services");
            XQ client = new XQ(BasicHttpsBinding, EndpointAddress);
            string packUrl = client.QN(productId);
            try
            {
                string fileName = Path.GetFileName(packUrl);
                // GetUniquePresetPath gives the file a .sbpreset extension in the user folder, so
                // the Reload that follows picks it up in its user folder step.
                string targetPath = PresetManager.Instance.GetUniquePresetPath(fileName);
                if (ZL.egc(packUrl, targetPath))
                {
                    this.Reload();
                    downloaded = true;
                }
            }
            catch
            {
            }

            return downloaded;
        }

        /// <summary>
        /// Gets the catalog from the OL cache, or downloads it from the service when OL.NN returns
        /// null. Otherwise the cached copy is used, and on about a quarter of calls the service
        /// version is compared with it, with a fresh download when they differ.
        /// </summary>
        void LoadProductCatalog()
        {
            try
            {
                System.Xml.XmlDocument XmlDocument = OL.NN(cacheName);
                if (null == XmlDocument)
                {
                    BasicHttpsBinding BasicHttpsBinding = new BasicHttpsBinding();
                    EndpointAddress EndpointAddress = EMN.UN(LJ.aje, "MorphVOXPro Application Services");
                    XQ client = new XQ(BasicHttpsBinding, EndpointAddress);
                    string catalogUrl = client.ZN(LJ.aje);
                    XmlDocument = new XmlDocument();
                    // XmlDocument.Load with a string treats it as a URL or path, so catalogUrl is
                    // fetched directly.
                    XmlDocument.Load(catalogUrl);
                    string version = client.KN(LJ.aje);
                    OL.UN(cacheName, version, XmlDocument);
                }
                else
                {
                    double chance = new Random().NextDouble();
                    // NextDouble returns a value in [0, 1), so the check below 0.25 runs on
                    // roughly one Reload in four. The other calls make no network request for the
                    // catalog.
                    if (chance < 0.25)
                    {
                        try
                        {
                            BasicHttpsBinding BasicHttpsBinding = new BasicHttpsBinding();
                            EndpointAddress EndpointAddress = EMN.UN(LJ.aje, "MorphVOXPro Application Services");
                            XQ client = new XQ(BasicHttpsBinding, EndpointAddress);
                            string version = client.KN( LJ.aje );
                            // A null version from the service keeps the cached document. Only a
                            // non-null version that differs from OL.UN(XmlDocument) replaces it.
                            if( null != version && OL.UN( XmlDocument ) != version )
                            {
                                OL.UN(cacheName);
                                string catalogUrl = client.ZN(LJ.aje);
                                // If Load then throws, XmlDocument is already the new empty
                                // document, so the parse below finds no root and adds no products.
                                XmlDocument = new XmlDocument();
                                XmlDocument.Load(catalogUrl);
                                OL.UN(cacheName, version, XmlDocument);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                if (null != XmlDocument)
                {
                    // The whole method is inside one try, so a fetch or parse error is swallowed
                    // after whatever products were already added.
                    this.ParseProductCatalog(XmlDocument);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each product element needs productid, name, icon, description, testmode and locale
        /// children. A missing child or a non-integer id throws, and LoadProductCatalog's catch
        /// then skips the remaining products.
        /// </summary>
        private void ParseProductCatalog(XmlDocument catalog)
        {
            XmlNode XmlNode = catalog.SelectSingleNode("morphvoxproplus8");
            if (null != XmlNode)
            {
                XmlNode XmlNode2 = XmlNode.SelectSingleNode("products");
                if (null != XmlNode2)
                {
                    foreach (XmlNode XmlNode3 in XmlNode2.SelectNodes("product"))
                    {
                        int productId = int.Parse(XmlNode3.SelectSingleNode("productid").InnerText);
                        string name = XmlNode3.SelectSingleNode("name").InnerText;
                        string icon = XmlNode3.SelectSingleNode("icon").InnerText;
                        string description = XmlNode3.SelectSingleNode("description").InnerText;
                        // testmode text "1" gives true, and any other integer gives false.
                        bool testMode = int.Parse(XmlNode3.SelectSingleNode("testmode").InnerText) == 1;
                        string locale = XmlNode3.SelectSingleNode("locale").InnerText;
                        // Ids that already exist, from local packs or from earlier in this
                        // catalog, are skipped together with their preset lists.
                        if (false == this.presets.UN(productId))
                        {
                            YJ product = new YJ(name, productId);
                            product.MN = icon;
                            product.NN = description;
                            product.NN = testMode;
                            foreach (XmlNode xmlNode in XmlNode3.SelectNodes("localizedname"))
                            {
                                // CultureName is required here, and an element without it throws.
                                // LoadProductPresets skips such elements instead.
                                string Attribute = xmlNode.Attributes["CultureName"].Value;
                                string InnerText = xmlNode.InnerText;
                                product.UN.Add(Attribute, InnerText);
                            }
                            foreach (XmlNode xmlNode in XmlNode3.SelectNodes("localizeddescription"))
                            {
                                string Attribute = xmlNode.Attributes["CultureName"].Value;
                                string InnerText = xmlNode.InnerText;
                                product.NN.Add(Attribute, InnerText);
                            }
                            this.presets.UN(product);
                            // Presets are fetched right after each new product is added, one
                            // product at a time.
                            this.LoadProductPresets(productId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the preset list for one product from the OL cache, or from the service on a miss,
        /// and adds an unloaded PresetItem for each presetitem element. Icon images missing from
        /// the cache are downloaded and cached one at a time.
        /// </summary>
        void LoadProductPresets(int productId)
        {
            System.Xml.XmlDocument XmlDocument = OL.UN(cacheName, productId);
            if (null == XmlDocument)
            {
                try
                {
                    BasicHttpsBinding BasicHttpsBinding = new BasicHttpsBinding();
                    EndpointAddress EndpointAddress = EMN.UN(LJ.aje, "MorphVOXPro Application Services");
                    XQ client = new XQ(BasicHttpsBinding, EndpointAddress);
                    string XmlFile = client.KN(LJ.aje, productId);
                    // If Load throws, XmlDocument is already a new empty document, so the checks
                    // below find no product and nothing is added.
                    XmlDocument = new XmlDocument();
                    XmlDocument.Load(XmlFile);
                    OL.UN(cacheName, productId, XmlDocument);
                }
                catch
                {
                }
            }
            if (null != XmlDocument)
            {
                XmlNode XmlNode = XmlDocument.SelectSingleNode("morphvoxproplus8/product");
                if (null != XmlNode)
                {
                    XmlNode XmlNode2 = XmlNode.SelectSingleNode("urllocation");
                    if (null != XmlNode2)
                    {
                        // urlLocation is used as a plain prefix, so it needs a trailing separator.
                        // A base of "B/" and icon "I" give "B/PresetIcons/I.png".
                        string urlLocation = XmlNode2.InnerText;
                        XmlNode XmlNode3 = XmlNode.SelectSingleNode("presetitems");
                        if (null != XmlNode3)
                        {
                            foreach (XmlNode XmlNode4 in XmlNode3.SelectNodes("presetitem"))
                            {
                                string Icon = XmlNode4.SelectSingleNode("icon").InnerText;
                                string PresetName = XmlNode4.SelectSingleNode("name").InnerText;
                                if (false == OL.egb(cacheName, Icon))
                                {
                                    JF.UN.UN(string.Format( IP.DOWNLOADING_X, PresetName));
                                    string iconUrl = urlLocation + "PresetIcons/" + Icon + ".png";
                                    try
                                    {
                                        WebClient WebClient = new WebClient();
                                        Byte[] ImageData = WebClient.DownloadData(iconUrl);
                                        if (ImageData.Length > 0)
                                        {
                                            // The stream is not disposed, because Image.FromStream
                                            // needs it open for as long as the image lives.
                                            MemoryStream MemoryStream = new MemoryStream(ImageData);
                                            System.Drawing.Image Image = System.Drawing.Image.FromStream(MemoryStream);
                                            if (null != Image)
                                            {
                                                OL.UN(cacheName, Icon, Image);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                try
                                {
                                    // The icon text also serves as the preset id. It must parse as
                                    // a Guid, or the catch skips this preset.
                                    ZalriDor.VoiceMorph.PresetItem PresetItem = new ZalriDor.VoiceMorph.PresetItem(PresetName, new Guid( Icon ), productId, null);

                                    XmlNode XmlNode5 = XmlNode4.SelectSingleNode("description");
                                    if (null != XmlNode5)
                                    {
                                        PresetItem.Description = XmlNode5.InnerText;
                                    }
                                    foreach (XmlNode xmlNode in XmlNode4.SelectNodes("localizedname"))
                                    {
                                        XmlAttribute xmlAttribute = xmlNode.Attributes["CultureName"];
                                        if (null != xmlAttribute)
                                        {
                                            string Attribute = xmlAttribute.Value;
                                            string InnerText = xmlNode.InnerText;
                                            PresetItem.LocalizedPresetNames.Add(Attribute, InnerText);
                                        }
                                    }
                                    foreach (XmlNode xmlNode in XmlNode4.SelectNodes("localizeddescription"))
                                    {
                                        XmlAttribute xmlAttribute = xmlNode.Attributes["CultureName"];
                                        if (null != xmlAttribute)
                                        {
                                            string Attribute = xmlAttribute.Value;
                                            string InnerText = xmlNode.InnerText;
                                            PresetItem.LocalizedDescriptions.Add(Attribute, InnerText);
                                        }
                                    }
                                    // Loaded = false marks a catalog entry that has no pack on
                                    // disk, and AddPresetNode draws it dimmed.
                                    PresetItem.Loaded = false;
                                    this.presets.UN( PresetItem );
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flips MJ.UN.JC, which FindPresetNode reads, and then calls JF.UN.eai().
        /// </summary>
        public void ToggleGrouping(object sender)
        {
            MJ.UN.JC = !MJ.UN.JC;
            JF.UN.eai();
        }

        /// <summary>
        /// Adds a product node unless a node whose Tag is this product is already on the board. It
        /// returns null when one exists, so the result can't be used to find the existing node.
        /// </summary>
        YZ AddProductNode(LZ board, YJ product)
        {
            YZ node = null;
            bool found = false;
            foreach( YZ existing in board.UN )
            {
                if (existing.Tag == product)
                {
                    found = true;
                    break;
                }
            }
            if( false == found )
            {
                node = new YZ(null, product.EN(), true);
                node.Tag = product;
                board.UN.Add( node );
            }
            return node;
        }

        /// <summary>
        /// Attaches a preset under the product node whose UN equals item.ParentID. If no such node
        /// is on the board the preset is left out without notice, so its product node must be added
        /// first.
        /// </summary>
        void AddPresetNode(LZ board, ZalriDor.VoiceMorph.PresetItem item)
        {
            YZ parent = null;
            foreach (YZ existing in board.UN)
            {
                if (existing.Tag is YJ)
                {
                    if (((YJ)existing.Tag).UN == item.ParentID)
                    {
                        parent = existing;
                        break;
                    }
                }
            }
            if (null != parent)
            {
                YZ node = new YZ(parent, item.ecs(), false);
                node.Tag = item;
                // The child takes the parent's Virtual value.
                node.Virtual = parent.Virtual;
                Image Image = PresetManager.Instance.GetPresetImage(item);
                // Unloaded presets pass their image and 0.7f to WT.UN. The original image is
                // disposed once the result replaces it.
                if (false == item.Loaded)
                {
                    Bitmap Bitmap = WT.UN((Bitmap)Image, 0.7f);
                    Image.Dispose();
                    Image = Bitmap;
                }

                node.Loaded = item.Loaded;
                node.BoardImage = Image;
                parent.Nodes.Add(node);
            }
        }

        public void ShowPresetNode(LZ board, ZalriDor.VoiceMorph.PresetItem item)
        {
            YZ node = this.FindPresetNode(board, item);
            if (null != node)
            {
                board.CN(node);
                board.MN(node);
            }
        }

        /// <summary>
        /// Searches only the first matching product node. With MJ.UN.JC true that is the first node
        /// tagged with any product, and otherwise it is the first whose UN equals item.ProductID.
        /// The outer break means a miss there returns null without trying other product nodes.
        /// </summary>
        YZ FindPresetNode(LZ board, ZalriDor.VoiceMorph.PresetItem item)
        {
            YZ node = null;
            foreach (YZ productNode in board.UN)
            {
                YJ product = productNode.Tag as YJ;
                if (null != product)
                {
                    if (MJ.UN.JC || product.UN == item.ProductID)
                    {
                        foreach (YZ presetNode in productNode.Nodes)
                        {
                            ZalriDor.VoiceMorph.PresetItem PresetItem = presetNode.Tag as ZalriDor.VoiceMorph.PresetItem;
                            if (null != PresetItem)
                            {
                                // Presets are matched by PresetID, not by reference.
                                if (PresetItem.PresetID == item.PresetID)
                                {
                                    node = presetNode;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }

            return node;
        }

        /// <summary>
        /// Each preset goes through UpdateNodeIcon, which searches the board again with
        /// FindPresetNode instead of using presetNode.
        /// </summary>
        public void UpdateNodeIcons(LZ board)
        {
            foreach (YZ productNode in board.UN)
            {
                foreach (YZ presetNode in productNode.Nodes)
                {
                    ZalriDor.VoiceMorph.PresetItem PresetItem = presetNode.Tag as ZalriDor.VoiceMorph.PresetItem;
                    if (null != PresetItem)
                    {
                        this.UpdateNodeIcon(board, PresetItem);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses a node's icon pair. It uses the comparison image when GJ.UN.UN returns a
        /// LearningItem that is user-modified or not in default mode, and the unknown image
        /// otherwise. Board-level images are reused when both are set; otherwise bitmaps come from
        /// embedded resources.
        /// </summary>
        public void UpdateNodeIcon( LZ board, ZalriDor.VoiceMorph.PresetItem item)
        {
            YZ node = this.FindPresetNode(board, item);
            if (null != node)
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                ZalriDor.VoiceMorph.LearningItem LearningItem = GJ.UN.UN(item);
                if (null != LearningItem)
                {
                    if (LearningItem.UserModified || false == LearningItem.DefaultMode)
                    {
                        // Board images are assigned without disposing the node's current icons.
                        if( null != board.EN && null != board.RN )
                        {
                            node.ItemIcon = board.EN;
                            node.ItemIconHighlight = board.RN;
                            return;
                        }
                        Stream manifestResourceStream = assembly.GetManifestResourceStream("MorphCore6.Media.Comparisons-100x75.jpg");
                        if (null != manifestResourceStream)
                        {
                            // The old bitmap is disposed only when its replacement resource
                            // exists, so a missing resource leaves the node's icon unchanged.
                            if (null != node.ItemIcon)
                            {
                                node.ItemIcon.Dispose();
                                node.ItemIcon = null;
                            }
                            node.ItemIcon = new Bitmap(manifestResourceStream);
                        }
                        Stream manifestResourceStream2 = assembly.GetManifestResourceStream("MorphCore6.Media.ComparisonsMouseOver-100x75.jpg");
                        if (null != manifestResourceStream2)
                        {
                            if (null != node.ItemIconHighlight)
                            {
                                node.ItemIconHighlight.Dispose();
                                node.ItemIconHighlight = null;
                            }
                            node.ItemIconHighlight = new Bitmap(manifestResourceStream2);
                        }
                        return;
                    }
                }

                // Reached when there is no LearningItem, or when it is in default mode and not
                // user-modified.
                if (null != board.CN && null != board.MN)
                {
                    node.ItemIcon = board.CN;
                    node.ItemIconHighlight = board.MN;
                    return;
                }
                else
                {
                    Stream manifestResourceStream = assembly.GetManifestResourceStream("MorphCore6.Media.Unknown-100x75.jpg");
                    if (null != manifestResourceStream)
                    {
                        if (null != node.ItemIcon)
                        {
                            node.ItemIcon.Dispose();
                            node.ItemIcon = null;
                        }
                        node.ItemIcon = new Bitmap(manifestResourceStream);
                    }

                    Stream manifestResourceStream2 = assembly.GetManifestResourceStream("MorphCore6.Media.UnknownMouseOver-100x75.jpg");
                    if (null != manifestResourceStream2)
                    {
                        if (null != node.ItemIconHighlight)
                        {
                            node.ItemIconHighlight.Dispose();
                            node.ItemIconHighlight = null;
                        }
                        node.ItemIconHighlight = new Bitmap(manifestResourceStream2);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the icon entry from the preset's pack when item.Icon is set. Otherwise, or when
        /// the pack has no such entry, it asks the OL cache using the preset id text. Any exception
        /// gives null, and null from any path is replaced by the embedded 70x53 unknown image.
        /// </summary>
        public System.Drawing.Image GetPresetImage(ZalriDor.VoiceMorph.PresetItem item)
        {
            System.Drawing.Image System_Drawing_Image = null;
            string Icon = item.Icon;
            string PresetFile = item.PresetFile;
            try
            {
                if (null != Icon)
                {
                    AH pack = new AH( PresetFile );
                    MemoryStream MemoryStream = pack.UN( Icon );
                    if (null != MemoryStream)
                    {
                        using (Bitmap loaded = new Bitmap(MemoryStream))
                        {
                            // Copying into a new Bitmap frees the result from the stream, since a
                            // Bitmap built from a stream needs that stream kept open. The using
                            // block disposes the first bitmap.
                            System_Drawing_Image = new Bitmap(loaded);
                        }
                        MemoryStream.Close();
                    }
                    else
                    {
                        // The key is PresetID.ToString(), the Guid in its default hyphenated form.
                        // LoadProductPresets stores icons under the icon text that Guid was parsed
                        // from.
                        System_Drawing_Image = OL.UN(cacheName, item.PresetID.ToString());
                    }
                }
                else
                {
                    System_Drawing_Image = OL.UN(cacheName, item.PresetID.ToString());
                }
            }
            catch
            {
                System_Drawing_Image = null;
            }

            if (null == System_Drawing_Image)
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                System_Drawing_Image = new Bitmap(assembly.GetManifestResourceStream("MorphCore6.Media.Unknown-70x53.png"));
            }

            return System_Drawing_Image;
        }

        /// <summary>
        /// Event-handler form of PlaySample that ignores any payload that is not a PresetItem.
        /// </summary>
        private void PlaySampleHandler(object sender, object item)
        {
            ZalriDor.VoiceMorph.PresetItem PresetItem = item as ZalriDor.VoiceMorph.PresetItem;
            if (null != PresetItem)
            {
                this.PlaySample(PresetItem, 1.0);
            }
        }

        public void PlaySample( ZalriDor.VoiceMorph.PresetItem item)
        {
            this.PlaySample(item, 1.0);
        }

        /// <summary>
        /// Each call opens a new AH on item.PresetFile and passes its UN to DM.UN.UN along with the
        /// preset id, the sample file and the volume.
        /// </summary>
        public void PlaySample(ZalriDor.VoiceMorph.PresetItem item, double volume)
        {
            AH pack = new AH( item.PresetFile);
            DM.UN.UN(item.PresetID, item.SampleFile, pack.UN, volume);
        }

        /// <summary>
        /// Overloads without a volume argument use 1.0.
        /// </summary>
        public void PlaySample(Guid id, string fileName, ZalriDor.VoiceMorph.PresetItem item)
        {
            this.PlaySample(id, fileName, item, 1.0);
        }

        public void PlaySample(Guid id, string fileName, ZalriDor.VoiceMorph.PresetItem item, double volume)
        {
            AH pack = new AH( item.PresetFile);
            // Passes item.SampleFile together with the id and fileName given.
            DM.UN.UN(item.PresetID, item.SampleFile, pack.UN, id, fileName, volume );
        }

        public bool IsChanged
        {
            get
            {
                return this.changed;
            }
        }

        public void ClearChanged()
        {
            this.changed = false;
        }

        /// <summary>
        /// Sets the flag and passes this instance to JF.UN.CN.
        /// </summary>
        public void MarkChanged()
        {
            this.changed = true;
            JF.UN.CN(this);
        }

        /// <summary>
        /// Creates an in-memory preset under product -1, adding that product first if the
        /// HasProduct check fails. Nothing is written to disk. It returns the new Guid, which
        /// GetPreset, DeletePreset and EditPreset take.
        /// </summary>
        public Guid CreateUserPreset(string name, float pitchShift, float timbre, float timbreStrength, string sampleFile, string icon, Hashtable equalizer, List<ZalriDor.MorphGlue.PostEffect> effects, List<ZalriDor.VoiceMorph.PostFX.SpectralPoint> spectralPoints)
        {
            if (false == this.presets.UN(-1))
            {
                YJ product = new YJ(IP.USER_PRESETS, -1);
                product.NN = -1;
                product.CN = IP.USER_PRESETS;
                this.presets.UN(product);
            }

            Guid Guid = Guid.NewGuid();
            ZalriDor.VoiceMorph.PresetItem PresetItem = new ZalriDor.VoiceMorph.PresetItem(name, Guid, -1, "");
            PresetItem.PitchShift = pitchShift;
            PresetItem.Timbre = timbre;
            PresetItem.TimbreStrength = timbreStrength;
            PresetItem.SampleFile = sampleFile;
            PresetItem.TargetFile = sampleFile;
            PresetItem.Icon = icon;
            PresetItem.Loaded = true;
            ZalriDor.VoiceMorph.EqualizerItem EqualizerItem = new ZalriDor.VoiceMorph.EqualizerItem();
            // Keys and values must be boxed ints, because unboxing any other type, such as a long
            // or a short, throws InvalidCastException.
            IDictionaryEnumerator dictionaryEnumerator = equalizer.GetEnumerator();
            while (dictionaryEnumerator.MoveNext())
            {
                int key = (int)dictionaryEnumerator.Key;
                int value = (int)dictionaryEnumerator.Value;
                EqualizerItem.UN( key, value );
            }
            PresetItem.EQ = EqualizerItem;
            PresetItem.Effects = effects;
            // Clears the list and refills it in order, so the preset holds only the points passed
            // in.
            PresetItem.SpectralPoints.Clear();
            foreach (ZalriDor.VoiceMorph.PostFX.SpectralPoint spectralPoint in spectralPoints)
            {
                int index = PresetItem.SpectralPoints.Add(spectralPoint);
            }
            PresetItem.SpectralDrawMode = DO.UN.UN;
            this.presets.UN(PresetItem);

            return Guid;
        }

        /// <summary>
        /// Searches the list in order and returns the first case-insensitive match, or null.
        /// ToLower uses the current culture, so under a Turkish culture "TITLE" and "title" don't
        /// match.
        /// </summary>
        public ZalriDor.VoiceMorph.PresetItem FindPresetByName(string name)
        {
            ZalriDor.VoiceMorph.PresetItem PresetItem = null;
            foreach (ZalriDor.VoiceMorph.PresetItem PresetItem2 in this.presets.UN)
            {
                if( PresetItem2.PresetName.ToLower() == name.ToLower())
                {
                    PresetItem = PresetItem2;
                    break;
                }
            }
            return PresetItem;
        }

        public ZalriDor.VoiceMorph.PresetItem GetPreset(Guid id)
        {
            return this.presets.NN(id);
        }

        /// <summary>
        /// Deletes the preset's backing file, if one is named, and then passes the id to
        /// presets.UN. Every preset loaded from the same pack shares that file, so the others lose
        /// it too. File errors are ignored and the collection step still runs.
        /// </summary>
        public void DeletePreset(Guid id)
        {
            ZalriDor.VoiceMorph.PresetItem PresetItem = this.presets.ecr(id);
            try
            {
                if (PresetItem.PresetFile.Length > 0)
                {
                    File.Delete(PresetItem.PresetFile);
                }
            }
            catch
            {
            }
            this.presets.UN(id);
        }

        /// <summary>
        /// Writes one preset to path as a pack. When the preset has a file on disk, its sample,
        /// target and icon entries are first extracted into a new temp folder so SavePack can read
        /// them as files; otherwise its stored paths are used as they are.
        /// </summary>
        public void ExportPreset(Guid id, string path)
        {
            ZalriDor.VoiceMorph.PresetItem PresetItem = this.presets.ecr(id);
            if (null != PresetItem)
            {
                ZalriDor.VoiceMorph.PresetItem PresetItem2 = PresetItem;
                string tempFolder = null;
                if (false == string.IsNullOrEmpty(PresetItem.PresetFile) && File.Exists(PresetItem.PresetFile))
                {
                    AH pack = new AH(PresetItem.PresetFile);
                    tempFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                    Directory.CreateDirectory(tempFolder);
                    PresetItem2 = PresetItem.UN();
                    PresetItem2.SampleFile = this.ExtractToFolder(pack, PresetItem.SampleFile, tempFolder);
                    PresetItem2.TargetFile = this.ExtractToFolder(pack, PresetItem.TargetFile, tempFolder);
                    PresetItem2.Icon = this.ExtractToFolder(pack, PresetItem.Icon, tempFolder);
                }
                List<ZalriDor.VoiceMorph.PresetItem> list = new List<ZalriDor.VoiceMorph.PresetItem>();
                list.Add(PresetItem2);
                try
                {
                    this.SavePack(path, list, null);
                }
                finally
                {
                    if (null != tempFolder)
                    {
                        // The finally block removes the temp folder even if SavePack throws.
                        Directory.Delete(tempFolder, true);
                    }
                }
                // The preset points at the exported file only after a successful save, so later
                // image and sample reads use that file.
                PresetItem.PresetFile = path;
            }
        }

        /// <summary>
        /// Shows an EH dialog on the result of PresetItem2.UN(). On OK the preset is rewritten to a
        /// new pack, its old entry is removed and the pack is reloaded. Returns the reloaded preset
        /// found by the same id, or null if the dialog is cancelled or the id is not found.
        /// </summary>
        public ZalriDor.VoiceMorph.PresetItem EditPreset(Form owner, Guid id)
        {
            ZalriDor.VoiceMorph.PresetItem PresetItem = null;
            ZalriDor.VoiceMorph.PresetItem PresetItem2 = this.presets.ecr(id);
            if (null != PresetItem2)
            {
                EH dialog = new EH();
                dialog.UN = PresetItem2.UN();
                if (DialogResult.OK == dialog.ShowDialog(owner))
                {
                    // Renaming to .sbtmp frees the .sbpreset name first, so an unchanged name can
                    // be reused: Robot.sbpreset moves to Robot.sbtmp, and GetUniquePresetPath
                    // returns Robot.sbpreset again.
                    string text = Path.ChangeExtension(dialog.UN.PresetFile, ".sbtmp");
                    File.Move(dialog.UN.PresetFile, text);
                    string newPath = PresetManager.Instance.GetUniquePresetPath(dialog.UN.PresetName);
                    AH pack = new AH(text);
                    // Entries are copied to temp files because SavePack packs files from disk. A
                    // missing entry gives an empty string, which the Length checks below skip
                    // during cleanup.
                    dialog.UN.SampleFile = this.ExtractToTempFile(pack, dialog.UN.SampleFile);
                    dialog.UN.TargetFile = this.ExtractToTempFile(pack, dialog.UN.TargetFile);
                    // The icon is extracted only when this flag is false, and the cleanup at the
                    // end checks the same flag.
                    if (false == dialog.UN)
                    {
                        dialog.UN.Icon = this.ExtractToTempFile(pack, dialog.UN.Icon);
                    }
                    List<ZalriDor.VoiceMorph.PresetItem> list = new List<ZalriDor.VoiceMorph.PresetItem>();
                    list.Add(dialog.UN);
                    this.SavePack(newPath, list, null);
                    File.Delete(text);
                    if (dialog.UN.SampleFile.Length > 0)
                    {
                        File.Delete(dialog.UN.SampleFile);
                    }
                    if (dialog.UN.TargetFile.Length > 0)
                    {
                        File.Delete(dialog.UN.TargetFile);
                    }
                    if (false == dialog.UN)
                    {
                        if (dialog.UN.Icon.Length > 0)
                        {
                            File.Delete(dialog.UN.Icon);
                        }
                    }
                    // The old entry is removed before the reload, so the id is then found in the
                    // newly loaded pack.
                    this.presets.UN(id);
                    this.LoadPackFile(newPath, false);
                    PresetItem = this.presets.ecr(id);
                }
            }
            return PresetItem;
        }

        /// <summary>
        /// Writes the items as one pack: a definition XML with product and item elements, saved as
        /// presetdefinition.xml, followed by the files each item names. Does nothing for an empty
        /// list. TargetFile and SampleFile must not be null, while Icon may be.
        /// </summary>
        public void SavePack(string path, List<ZalriDor.VoiceMorph.PresetItem> items, YJ product)
        {
            if (items.Count > 0)
            {
                XmlDocument XmlDocument = new XmlDocument();
                // PreserveWhitespace keeps the inserted newlines in OuterXml.
                XmlDocument.PreserveWhitespace = true;
                XmlDocument.LoadXml("<morphvoice></morphvoice>");
                XmlNode XmlNode = XmlDocument.AppendChild(XmlDocument.CreateWhitespace(Environment.NewLine));
                XmlNode XmlNode2 = XmlDocument.DocumentElement;
                XmlNode XmlNode3 = XmlNode2.AppendChild(XmlDocument.CreateWhitespace(Environment.NewLine));
                Hashtable Hashtable = new Hashtable();
                // With no product given, each distinct ProductID among the items writes its owning
                // product once, tracked in the Hashtable. Items whose product is not found write
                // no product.
                if (null == product)
                {
                    foreach (ZalriDor.VoiceMorph.PresetItem PresetItem in items)
                    {
                        if (false == Hashtable.ContainsKey(PresetItem.ProductID))
                        {
                            YJ owner = this.presets.ecq(PresetItem);
                            if (null != owner)
                            {
                                owner.UN(XmlDocument, XmlNode2);
                                Hashtable.Add(PresetItem.ProductID, 1);
                            }
                        }
                    }
                }
                else
                {
                    if (false == Hashtable.ContainsKey(product.UN))
                    {
                        product.UN(XmlDocument, XmlNode2);
                        Hashtable.Add(product.UN, 1);
                    }
                }
                foreach (ZalriDor.VoiceMorph.PresetItem PresetItem in items)
                {
                    // The XML gets bare file names, so a full path ending in voice.wav is stored
                    // as voice.wav, while the files themselves are added from their full paths
                    // below.
                    ZalriDor.VoiceMorph.PresetItem PresetItem2 = PresetItem.UN();
                    PresetItem2.SampleFile = Path.GetFileName(PresetItem.SampleFile);
                    PresetItem2.TargetFile = Path.GetFileName(PresetItem.TargetFile);
                    PresetItem2.Icon = Path.GetFileName(PresetItem.Icon);
                    PresetItem2.UN(XmlDocument, XmlNode2);
                }
                UEN zip = new UEN();
                // The definition name ends in .xml, so LoadPackFile's "*.xml" filter finds it when
                // the pack is loaded.
                byte[] Bytes = new System.Text.UTF8Encoding().GetBytes(XmlDocument.OuterXml);
                zip.UN("presetdefinition.xml", Bytes);
                foreach (ZalriDor.VoiceMorph.PresetItem PresetItem in items)
                {
                    if (PresetItem.TargetFile.Length > 0)
                    {
                        zip.NN(PresetItem.TargetFile);
                    }
                    if (PresetItem.SampleFile.Length > 0)
                    {
                        zip.NN(PresetItem.SampleFile);
                    }
                    if (null != PresetItem.Icon)
                    {
                        if (PresetItem.Icon.Length > 0)
                        {
                            zip.NN(PresetItem.Icon);
                        }
                    }
                    // Translation presets also carry every path in TranslationClips.
                    if (PresetItem.TranslationPreset)
                    {
                        foreach (string text in PresetItem.TranslationClips)
                        {
                            zip.NN(text);
                        }
                    }
                }
                MemoryStream MemoryStream = zip.UN();
                // The whole archive is built in memory and written to path in one call to WT.UN.
                WT.UN(path, MemoryStream.ToArray());
            }
        }

        /// <summary>
        /// Copies an entry to a new temp file and returns its path, or an empty string if pack.UN
        /// returns null. The caller owns the file, and EditPreset deletes it after saving.
        /// </summary>
        string ExtractToTempFile(AH pack, string entry)
        {
            string tempFile = "";
            MemoryStream MemoryStream = pack.UN(entry);
            if (null != MemoryStream)
            {
                // GetTempFileName creates an empty file, which File.Create then truncates and
                // opens for writing.
                tempFile = Path.GetTempFileName();
                FileStream FileStream = File.Create(tempFile);
                MemoryStream.WriteTo(FileStream);
                FileStream.Flush();
                FileStream.Close();
                MemoryStream.Close();
            }
            return tempFile;
        }

        /// <summary>
        /// Returns null for a null entry, and an empty string for an empty or missing entry.
        /// Otherwise it returns the folder plus the entry's base name, so "clips/a.wav" in folder T
        /// gives T\a.wav. Entries that share a base name overwrite each other.
        /// </summary>
        private string ExtractToFolder(AH pack, string entry, string folder)
        {
            string file = (null == entry) ? null : "";
            MemoryStream MemoryStream = (null != entry && entry.Length > 0) ? pack.UN(entry) : null;
            if (null != MemoryStream)
            {
                file = Path.Combine(folder, Path.GetFileName(entry));
                File.WriteAllBytes(file, MemoryStream.ToArray());
                MemoryStream.Close();
            }
            return file;
        }


    }
}
