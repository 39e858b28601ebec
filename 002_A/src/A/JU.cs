/*
 * Keeps one process-wide list of add-ons loaded from *.mvplug files and routes menu, UI, session
 * and XML-settings calls to them by product id or by menu name. LoadPlugins disposes the current
 * entries and rebuilds the list from five sources in a fixed order: the executable's Plugins
 * folder, the executable folder, the Plugins.xml index, and the plugin_data_* folders under user
 * and then machine application data. The first file found for a product id wins. Two folder
 * watchers on the registrar_45 folders call ReloadPlugins when Plugins.xml changes, unless
 * IgnoreWatcher is set. PluginDescriptor pairs each loaded interface with its file path, key file
 * and icons, and frees the icon handles when disposed.
 */
namespace A {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    using ZalriDor.MorphVOX.PluginInterface;
    using ZalriDor.Security.Client.Helpers;

    /// <summary>
    /// The private constructor means the static constructor creates the only object, and callers
    /// reach it through Instance.
    /// </summary>
    internal class PluginManager {
        private const string           PluginsFileName = "Plugins.xml";
        // The add-on that the main window drives itself (MC asks for it by this number) and a
        // second one that is closed with it; the first commit doesn't hold the second one's id.
        private const int              DefaultPluginId = 8449;
        /// <summary>
        /// Lookups by this id find only an add-on whose GetProductID returns 0.
        /// </summary>
        private const int              AlternatePluginId = 0;
        /// <summary>
        /// Marker file name. A plugin_data_* folder that holds it is skipped by LoadFromPluginData
        /// and chosen for deletion by CleanPluginData.
        /// </summary>
        private static string          keyFileName;
        private PluginLoader           loader;
        private FolderWatcher          commonWatcher;
        private FolderWatcher          userWatcher;
        /// <summary>
        /// When true, OnWatcherChanged drops every folder event, so file work done by this class
        /// does not start a reload.
        /// </summary>
        private bool                   ignoreWatcher;
        /// <summary>
        /// Entries in load order. LoadPlugins, RemovePlugin and RemovePluginByKeyFile lock on this
        /// list, but the lookup methods read it without the lock.
        /// </summary>
        private List<PluginDescriptor> plugins = new List<PluginDescriptor>();

        private static PluginManager instance;

        /// <summary>
        /// keyFileName is assigned before the instance is built, so it is set before any method of
        /// the instance can run.
        /// </summary>
        static PluginManager() {
            keyFileName = "YF_lic_key.xml";
            instance = new PluginManager();
        }

        private PluginManager() {
            IgnoreWatcher = false;
        }

        public bool IgnoreWatcher {
            get {
                return ignoreWatcher;
            }
            set {
                ignoreWatcher = value;
            }
        }

        public List<PluginDescriptor> Plugins {
            get {
                return plugins;
            }
        }

        public static PluginManager Instance {
            get {
                return instance;
            }
        }

        /// <summary>
        /// LoadFromPluginFile skips a product id already in the list, so the order of the five Load
        /// calls decides which file wins. Example: if product 8449 is found both in the Plugins
        /// folder and through Plugins.xml, the Plugins folder copy is kept.
        /// </summary>
        public void LoadPlugins() {
            lock (plugins) {
                foreach (PluginDescriptor old in plugins) {
                    // Errors from closing or disposing one add-on are swallowed so the loop
                    // reaches every entry, and the descriptor is still disposed to free its icons.
                    try {
                        ClosePluginUI(old.Plugin);
                        ((IDisposable)old.Plugin).Dispose();
                    } catch {
                    }

                    old.Dispose();
                }

                plugins.Clear();
                LoadFromPluginsFolder();
                LoadFromApplicationFolder();
                LoadFromSession();
                LoadFromPluginData(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                LoadFromPluginData(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                // Each watcher is created only on the first call, and later reloads reuse it. A
                // failure before the field is assigned leaves it null, so the next LoadPlugins
                // tries again.
                try {
                    if (commonWatcher == null) {
                        string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                        path = Path.Combine(path, "Licensing");
                        path = Path.Combine(path, "registrar_45");
                        commonWatcher = new FolderWatcher(path);
                        commonWatcher.Start();
                        commonWatcher.MonitoredFilter = PluginsFileName;
                        commonWatcher.UpdateRequested += this.OnWatcherChanged;
                    }
                } catch {
                }
                try {
                    if (userWatcher == null) {
                        string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        path = Path.Combine(path, "Licensing");
                        path = Path.Combine(path, "registrar_45");
                        userWatcher = new FolderWatcher(path);
                        userWatcher.Start();
                        userWatcher.MonitoredFilter = PluginsFileName;
                        userWatcher.UpdateRequested += this.OnWatcherChanged;
                    }
                } catch {
                }
            }
        }

        /// <summary>
        /// Returns the plugin_data_&lt;productId&gt; folder under machine-wide application data if
        /// a file can be written there. Otherwise it returns the same folder under the user's
        /// application data, and otherwise an empty string. Example: product 8449 gives
        /// ...\Licensing\registrar_45\plugin_data_8449, and the folder is created if it is absent.
        /// </summary>
        public static string GetPluginDataPath(int productId) {
            string tp = string.Empty;
            try {
                tp = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                tp = Path.Combine(tp, "Licensing");
                tp = Path.Combine(tp, "registrar_45");
                tp = Path.Combine(tp, string.Format("plugin_data_{0}", productId));
                if (!Directory.Exists(tp)) {
                    DirectoryInfo info = Directory.CreateDirectory(tp);
                }

                // Directory.Exists does not prove write access, but creating and deleting a
                // throwaway file does. Any exception here moves control to the user-folder
                // fallback.
                string file = Path.Combine(tp, "test_write");
                File.Create(file).Close();
                File.Delete(file);
            } catch {
                try {
                    tp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    tp = Path.Combine(tp, "Licensing");
                    tp = Path.Combine(tp, "registrar_45");
                    tp = Path.Combine(tp, string.Format("plugin_data_{0}", productId));
                    if (!Directory.Exists(tp)) {
                        DirectoryInfo info = Directory.CreateDirectory(tp);
                    }

                    string file = Path.Combine(tp, "test_write");
                    File.Create(file).Close();
                    File.Delete(file);
                } catch {
                    // An empty result tells InstallPluginFile that no usable folder exists.
                    tp = string.Empty;
                }
            }

            return tp;
        }

        /// <summary>
        /// A watcher that is still null is skipped. It is null when LoadPlugins has not run yet or
        /// creating the watcher failed.
        /// </summary>
        public void SetWatchersPaused(bool paused) {
            if (commonWatcher != null) {
                if (paused) {
                    commonWatcher.Stop();
                } else {
                    commonWatcher.Start();
                }
            }

            if (userWatcher != null) {
                if (paused) {
                    userWatcher.Stop();
                } else {
                    userWatcher.Start();
                }
            }
        }

        /// <summary>
        /// Builds a new interface object from the file of the already-loaded add-on with this
        /// product id. It is separate from the object held in the list. Returns null when no loaded
        /// entry has the id or no type in the file yields an instance.
        /// </summary>
        public IPlugInterface CreatePluginInstance(int productId) {
            IPlugInterface result = null;
            // The loader is created lazily with the thread's UI culture, replaced by
            // AppPreferences.CultureName when that is non-empty and valid. A bad name throws and
            // keeps the thread culture. The same block appears in LoadPluginFile, and whichever
            // runs first fixes the culture for the loader's lifetime.
            if (loader == null) {
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                try {
                    string cultureName = AppPreferences.Instance.CultureName;
                    if (cultureName != null) {
                        if (cultureName.Length > 0) {
                            culture = new System.Globalization.CultureInfo(cultureName);
                        }
                    }
                } catch {
                }

                loader = new PluginLoader(culture);
            }

            var location = string.Empty;
            foreach (PluginDescriptor pd in plugins) {
                if (pd.Plugin.GetProductID() == productId) {
                    location = pd.FilePath;
                    break;
                }
            }

            if (location.Length > 0) {
                // Each type name is tried in turn. The first non-null instance is taken, and
                // exceptions move on to the next name.
                foreach (var name in loader.GetPluginTypeNames(location)) {
                    try {
                        IPlugInterface iface = loader.CreatePlugin(location, name, new object[] {"PluginManager"});
                        if (iface != null) {
                            result = iface;
                            break;
                        }
                    } catch {
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the first entry whose key file matches and disposes its interface. Breaking
        /// right after Remove keeps the foreach from advancing over the changed list.
        /// </summary>
        public void RemovePluginByKeyFile(string keyFile) {
            lock (plugins) {
                foreach (PluginDescriptor pd in plugins) {
                    if (pd.KeyFile == keyFile) {
                        plugins.Remove(pd);

                        ((IDisposable)pd.Plugin).Dispose();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Entries with a null Plugin are skipped. The UI is closed before the interface is
        /// disposed, and the descriptor is disposed last. Errors in these steps are swallowed
        /// because the entry is already out of the list.
        /// </summary>
        public void RemovePlugin(int productId) {
            lock (plugins) {
                foreach (PluginDescriptor pd in plugins) {
                    if (pd.Plugin != null && pd.Plugin.GetProductID() == productId) {
                        bool removed = plugins.Remove(pd);
                        try {
                            ClosePluginUI(pd.Plugin);
                            ((IDisposable)pd.Plugin).Dispose();
                            pd.Dispose();
                        } catch {
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The lock on this serializes events from both watchers, so two reloads triggered close
        /// together do not overlap. Any of the four change kinds causes a full reload.
        /// </summary>
        private void OnWatcherChanged(object sender, FolderChangeEventArgs e) {
            lock (this) {
                if (!IgnoreWatcher) {
                    switch (e.Status) {
                        case FolderWatcher.WatcherEventType.Created:
                        case FolderWatcher.WatcherEventType.Deleted:
                        case FolderWatcher.WatcherEventType.Renamed:
                        case FolderWatcher.WatcherEventType.Changed:
                            ReloadPlugins();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// A missing Plugins folder loads nothing. Files found here get an empty key file.
        /// </summary>
        private void LoadFromPluginsFolder() {
            string path = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Plugins");
            if (Directory.Exists(path)) {
                DirectoryInfo info = new DirectoryInfo(path);
                FileInfo[] dlls    = info.GetFiles("*.mvplug");
                if (dlls.Length > 0) {
                    foreach (FileInfo di in dlls) {
                        LoadPluginFile(di.FullName, string.Empty, false);
                    }
                }
            }
        }

        /// <summary>
        /// No existence check is needed because this is the folder of the running executable.
        /// </summary>
        private void LoadFromApplicationFolder() {
            DirectoryInfo info = new DirectoryInfo(Path.GetDirectoryName(Application.ExecutablePath));
            FileInfo[] dlls    = info.GetFiles("*.mvplug");
            if (dlls.Length > 0) {
                foreach (FileInfo di in dlls) {
                    LoadPluginFile(di.FullName, string.Empty, false);
                }
            }
        }

        /// <summary>
        /// Scans root\Licensing\registrar_45 for plugin_data_* folders without the marker file and
        /// loads their *.mvplug files. An error inside one folder is swallowed so the remaining
        /// folders still load.
        /// </summary>
        private void LoadFromPluginData(string root) {
            string path = Path.Combine(root, "Licensing");
            path = Path.Combine(path, "registrar_45");
            if (Directory.Exists(path)) {
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                foreach (DirectoryInfo di in dirInfo.GetDirectories("plugin_data_*")) {
                    if (!File.Exists(Path.Combine(di.FullName, keyFileName))) {
                        try {
                            FileInfo[] dlls = di.GetFiles("*.mvplug");
                            if (dlls.Length > 0) {
                                foreach (FileInfo di2 in dlls) {
                                    LoadPluginFile(di2.FullName, string.Empty, false);
                                }
                            }
                        } catch {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The user's application data is cleaned before the machine-wide one.
        /// </summary>
        public void CleanPluginData() {
            CleanPluginData(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            CleanPluginData(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        }

        /// <summary>
        /// Deletes *.lic files in each plugin_data_* folder, and in its pd_* subfolders, that lacks
        /// the marker file, ignoring each failed delete. The scan stops at the first folder that
        /// holds the marker, and that folder is queued for recursive removal.
        /// </summary>
        private void CleanPluginData(string root) {
            List<string> paths = new List<string>();
            string       path  = Path.Combine(root, "Licensing");
            path = Path.Combine(path, "registrar_45");
            if (Directory.Exists(path)) {
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                foreach (DirectoryInfo di in dirInfo.GetDirectories("plugin_data_*")) {
                    if (File.Exists(Path.Combine(di.FullName, keyFileName))) {
                        paths.Add(di.FullName);
                        break;
                    }

                    foreach (FileInfo fi in di.GetFiles("*.lic")) {
                        try {
                            File.Delete(fi.FullName);
                        } catch {
                        }
                    }

                    foreach (DirectoryInfo subDir in di.GetDirectories("pd_*")) {
                        foreach (FileInfo fi in subDir.GetFiles("*.lic")) {
                            try {
                                File.Delete(fi.FullName);
                            } catch {
                            }
                        }
                    }
                }
            }

            // Instance is this same object, so setting IgnoreWatcher here keeps the deletions
            // below from triggering reloads until it is cleared again.
            PluginManager.Instance.IgnoreWatcher = true;
            foreach (var s in paths) {
                try {
                    DirectoryInfo info = new DirectoryInfo(s);
                    info.Delete(true);
                    info.Refresh();
                } catch {
                    // A failed recursive delete may already have removed the marker, so it is
                    // recreated to keep LoadFromPluginData skipping that folder.
                    File.Create(Path.Combine(s, keyFileName)).Close();
                }
            }

            PluginManager.Instance.IgnoreWatcher = false;
        }

        /// <summary>
        /// The target path is the source file's name inside the folder from GetPluginDataPath.
        /// Returns false without calling ProductInstaller.egc when no folder is usable, and egc's
        /// result otherwise.
        /// </summary>
        public bool InstallPluginFile(int productId, string sourceFile) {
            bool   result = false;
            string path   = GetPluginDataPath(productId);
            if (path.Length > 0) {
                string path2 = Path.Combine(path, Path.GetFileName(sourceFile));
                result = ProductInstaller.egc(sourceFile, path2);
            }

            return result;
        }

        /// <summary>
        /// Reads Plugins.xml from the machine-wide registrar_45 folder. It falls back to the user
        /// folder only when GetFolderPath throws, not when the file is missing. The expected shape
        /// is a registrar_45 root whose location children each hold a path and an optional
        /// key_file.
        /// </summary>
        private void LoadFromSession() {
            string path = string.Empty;
            try {
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            } catch {
                try {
                    path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                } catch {
                }
            }

            // path stays empty only if both GetFolderPath calls threw, and then nothing is read.
            if (path != string.Empty) {
                try {
                    string tp = Path.Combine(Path.Combine(path, "Licensing"), "registrar_45");
                    if (Directory.Exists(tp)) {
                        string file = Path.Combine(tp, PluginsFileName);
                        if (File.Exists(file)) {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(file);
                            XmlNode root = doc.SelectSingleNode("registrar_45");
                            if (root != null) {
                                XmlNodeList locations      = root.SelectNodes("location");
                                var         locationsCount = locations.Count;
                                foreach (XmlNode location in locations) {
                                    XmlNode pt = location.SelectSingleNode("path");
                                    if (pt != null) {
                                        if (pt.InnerText.Length > 0) {
                                            try {
                                                // A listed path whose file no longer exists is
                                                // skipped. Otherwise the key_file text becomes the
                                                // descriptor's KeyFile, which RemovePluginByKeyFile
                                                // later matches on.
                                                if (File.Exists(pt.InnerText)) {
                                                    string    keyFile = string.Empty;
                                                    XmlNode   kf      = location.SelectSingleNode("key_file");
                                                    if (kf != null) {
                                                        keyFile = kf.InnerText;
                                                    }

                                                    LoadPluginFile(pt.InnerText, keyFile, false);
                                                }
                                            } catch {
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                } catch {
                }
            }
        }

        /// <summary>
        /// Creates every plugin type in the file, passing "PluginManager" as the constructor
        /// argument. An instance whose product id is already listed is dropped. Every call in this
        /// class passes steamInstalled as false, so SteamDLCID stays 0 for these entries.
        /// </summary>
        private void LoadPluginFile(string path, string keyFile, bool steamInstalled) {
            if (loader == null) {
                System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                try {
                    string cultureName = AppPreferences.Instance.CultureName;
                    if (cultureName != null) {
                        if (cultureName.Length > 0) {
                            culture = new System.Globalization.CultureInfo(cultureName);
                        }
                    }
                } catch {
                }

                loader = new PluginLoader(culture);
            }

            foreach (var name in loader.GetPluginTypeNames(path)) {
                try {
                    IPlugInterface iface = loader.CreatePlugin(path, name, new object[] {"PluginManager"});
                    if (iface != null) {
                        var shouldAdd = true;
                        int pid       = iface.GetProductID();
                        // This duplicate check is what makes load order decide the winner, as
                        // described in LoadPlugins.
                        foreach (PluginDescriptor pd in plugins) {
                            if (pd.Plugin.GetProductID() == pid) {
                                shouldAdd = false;
                                break;
                            }
                        }

                        if (shouldAdd) {
                            // The large and small icons come from the add-on file itself through
                            // ShellHelper, and the descriptor later frees their handles.
                            Icon icon1  = ShellHelper.GetLargeIcon(path);
                            Icon icon2  = ShellHelper.GetSmallIcon(path);
                            PluginDescriptor pd = new PluginDescriptor(iface, path, keyFile, icon1, icon2);
                            pd.SteamInstalled = steamInstalled;
                            if (pd.SteamInstalled) {
                                pd.SteamDLCID = iface.GetSteamDLCID();
                            }

                            plugins.Add(pd);
                        }
                    }
                } catch {
                }
            }
        }

        /// <summary>
        /// Returns one menu name per entry in list order. Two add-ons with the same menu name both
        /// appear.
        /// </summary>
        public List<string> GetMenuNames() {
            List<string> names = new List<string>();
            foreach (PluginDescriptor pd in plugins) {
                names.Add(pd.Plugin.GetMenuName());
            }
            return names;
        }

        /// <summary>
        /// Acts on the first entry with this menu name, and does nothing if there is none. A closed
        /// UI first needs NSY.MY to return true and then SetInfo with a new OU to succeed. An
        /// already open UI needs only SetInfo. After these checks, ShowUI is called.
        /// </summary>
        public void ShowPluginUI(Form owner, string menuName) {
            foreach (PluginDescriptor pd in plugins) {
                if (pd.Plugin.GetMenuName() == menuName) {
                    if (!pd.Plugin.IsUIOpen()) {
                        bool show = NSY.MY(pd.Plugin.GetProductID(), string.Empty, menuName, false, pd.SmallIcon.ToBitmap());
                        if (!show) {
                            break;
                        }

                        if (!pd.Plugin.SetInfo(new OU())) {
                            return;
                        }
                    } else {
                        if (!pd.Plugin.SetInfo(new OU())) {
                            break;
                        }
                    }

                    pd.Plugin.ShowUI(owner);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns false when no entry has this menu name.
        /// </summary>
        public bool IsPluginUIOpen(string menuName) {
            bool result = false;
            foreach (PluginDescriptor pd in plugins) {
                if (pd.Plugin.GetMenuName() == menuName) {
                    result = pd.Plugin.IsUIOpen();
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first match, or null when no loaded add-on has the id.
        /// </summary>
        public IPlugInterface GetPlugin(int productId) {
            IPlugInterface result = null;
            foreach (PluginDescriptor pd in plugins) {
                if (pd.Plugin.GetProductID() == productId) {
                    result = pd.Plugin;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first match, or null.
        /// </summary>
        public PluginDescriptor GetPluginDescriptor(int productId) {
            PluginDescriptor result = null;
            foreach (PluginDescriptor pd in plugins) {
                if (pd.Plugin.GetProductID() == productId) {
                    result = pd;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first match by menu name, or null.
        /// </summary>
        public PluginDescriptor GetPluginDescriptor(string menuName) {
            PluginDescriptor result = null;
            foreach (PluginDescriptor pd in plugins) {
                if (pd.Plugin.GetMenuName() == menuName) {
                    result = pd;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Listeners get RaiseAH before the list is rebuilt, then one RaiseFH per loaded menu name,
        /// then RaiseJH once at the end.
        /// </summary>
        public void ReloadPlugins() {
            EventHub.Instance.RaiseAH(this);
            LoadPlugins();
            foreach (PluginDescriptor pd in plugins) {
                EventHub.Instance.RaiseFH(this, pd.Plugin.GetMenuName());
            }
            EventHub.Instance.RaiseJH();
        }

        /// <summary>
        /// Uses the DefaultPluginId add-on, with confirmation required. Nothing happens if that
        /// add-on is not loaded.
        /// </summary>
        public void InitPlugin(Guid sessionId) {
            InitPlugin(sessionId, GetPlugin(DefaultPluginId), true);
        }

        /// <summary>
        /// A null plugin does nothing. With confirm false the NSY.MY call is skipped. InitNonUI
        /// runs only after SetInfo returns true.
        /// </summary>
        public void InitPlugin(Guid sessionId, IPlugInterface plugin, bool confirm) {
            if (plugin != null) {
                Icon icon = null;
                int     pid       = plugin.GetProductID();
                PluginDescriptor pd = GetPluginDescriptor(pid);
                if (pd != null) {
                    icon = pd.SmallIcon;
                }

                if (!confirm || NSY.MY(DefaultPluginId, string.Empty, "PluginManager", false, icon.ToBitmap())) {
                    if (plugin.SetInfo(new OU())) {

                        plugin.InitNonUI(sessionId);
                    }
                }
            }
        }

        public void CloseDefaultPluginUI() {
            ClosePluginUI(GetPlugin(DefaultPluginId));
        }

        /// <summary>
        /// Accepting null lets callers pass a GetPlugin result directly, even when no add-on
        /// matched.
        /// </summary>
        public void ClosePluginUI(IPlugInterface plugin) {
            if (plugin != null) {
                plugin.CloseUI();
            }
        }

        public void CloseAlternatePluginUI() {
            ClosePluginUI(GetPlugin(AlternatePluginId));
        }

        /// <summary>
        /// The node goes to the DefaultPluginId add-on, and is ignored if none is loaded.
        /// </summary>
        public void LoadPluginData(XmlNode node) {
            LoadPluginData(GetPlugin(DefaultPluginId), node);
        }

        public void LoadPluginData(IPlugInterface plugin, XmlNode node) {
            if (plugin != null) {
                plugin.LoadXmlData(node);
            }
        }

        /// <summary>
        /// Writes the DefaultPluginId add-on's data into node. Nothing is written if that add-on is
        /// not loaded.
        /// </summary>
        public void SavePluginData(XmlDocument doc, XmlNode node) {
            SavePluginData(GetPlugin(DefaultPluginId), doc, node);
        }

        public void SavePluginData(IPlugInterface plugin, XmlDocument doc, XmlNode node) {
            if (plugin != null) {
                plugin.SaveXmlData(doc, node);
            }
        }
    }

    internal partial class PluginDescriptor : IDisposable {
        /// <summary>
        /// keyFile is first set to empty and then overwritten through KeyFile with the given value.
        /// The Steam fields start as not installed with id 0.
        /// </summary>
        public PluginDescriptor(IPlugInterface plugin, string filePath, string keyFile, Icon icon, Icon smallIcon) {
            this.keyFile = string.Empty;
            this.Plugin = plugin;
            this.KeyFile = keyFile;
            this.icon = icon;
            this.smallIcon = smallIcon;
            this.filePath = filePath;
            SteamInstalled = false;
            SteamDLCID = 0;
        }

        /// <summary>
        /// Suppressing finalization after the icons are released keeps the finalizer from
        /// destroying the same handles again.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the icon handles are released on this path, because managed objects may already be
        /// finalized.
        /// </summary>
        ~PluginDescriptor() {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                ReleaseManaged();
            }

            ReleaseIcons();
        }

        private void ReleaseManaged() {
        }

        /// <summary>
        /// Each handle is passed to DestroyIcon and its field is nulled, so a second call does
        /// nothing. Exceptions are swallowed because this also runs from the finalizer.
        /// </summary>
        private void ReleaseIcons() {
            try {
                if (icon != null) {
                    bool result = DestroyIcon(icon.Handle);
                    icon = null;
                }

                if (smallIcon != null) {
                    DestroyIcon(smallIcon.Handle);
                    smallIcon = null;
                }
            } catch {
            }
        }

        public IPlugInterface Plugin {
            get {
                return plugin;
            }
            set {
                plugin = value;
            }
        }

        public string KeyFile {
            get {
                return keyFile;
            }
            set {
                keyFile = value;
            }
        }

        public Icon Icon {
            get {
                return icon;
            }
        }

        public Icon SmallIcon {
            get {
                return smallIcon;
            }
        }

        public string FilePath {
            get {
                return filePath;
            }
            set {
                filePath = value;
            }
        }

        public bool SteamInstalled {
            get {
                return steamInstalled;
            }

            set {
                steamInstalled = value;
            }
        }

        public int SteamDLCID {
            get {
                return steamDLCID;
            }
            set {
                steamDLCID = value;
            }
        }

        /// <summary>
        /// Win32 call that frees an icon handle and returns false if it fails.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr handle);

        private IPlugInterface plugin;
        private Icon           icon;
        private Icon           smallIcon;
        private string         filePath;
        private string         keyFile;
        private bool           steamInstalled;
        private int            steamDLCID;
    }
}
