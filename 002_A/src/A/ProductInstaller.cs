/*
 * Removes installed content and downloads new content. UN either acts on a local file through
 * ApplyFileAction, or looks up a product code for the id in an XML list under the application data
 * folder and runs an external uninstaller, falling back to the local file when no code is found.
 * The removal paths pause or ignore the plugin watchers while files change, then reload presets,
 * sound effects, backgrounds or plugins. egc downloads a file and, for one extension, renames
 * existing files aside, deletes the marker file that RemovePackFolder leaves behind, and extracts
 * the archive in place.
 */
using ZalriDor.VoiceMorph.Folders;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
namespace A
{
    public class ProductInstaller
    {
        /// <summary>
        /// RemovePackFolder writes this marker into a pack folder, and egc deletes it before
        /// extracting into the same folder.
        /// </summary>
        private static string markerFileName = KD.UN( 49531 );
        public static void UN( UninstallKind action, int productId, string productName, string filePath )
        {
            // Three cases go straight to the file: NN or CN with id -1, and MN with id 0; these
            // never consult the product list. Example: UN(UninstallKind.CN, -1, name, path)
            // deletes path and reloads sound effects. Every other combination takes the
            // product-code route.
            if ( ( UninstallKind.NN == action && -1 == productId ) || ( UninstallKind.CN == action && -1 == productId ) || ( UninstallKind.MN == action && productId == 0 ) )
                ApplyFileAction( action, productId, filePath );
            else
            {
                // Plugin data is cleaned first only when the id equals SingleInstance.ProductCode.
                if ( productId == SingleInstance.ProductCode )
                    PluginManager.Instance.CleanPluginData();
                string productCode = FindProductCode( productId );
                // An empty code means no match was found or the lookup failed; then only a
                // non-null filePath is acted on, and with a null path nothing is removed.
                if ( productCode.Length > 0 )
                {
                    UninstallProduct( productName, productCode );
                    return;
                }
                if ( filePath != null )
                    ApplyFileAction( action, productId, filePath );
            }
        }
        private static void ApplyFileAction( UninstallKind action, int productId, string filePath )
        {
            try
            {
                // A missing file does nothing, and any exception from deleting or reloading is
                // caught here, so callers get no failure signal.
                if ( File.Exists( filePath ) )
                {
                    switch ( action )
                    {
                        case UninstallKind.NN:
                            File.Delete( filePath );
                            PresetContainer.Instance.Load();
                            return;
                        case UninstallKind.CN:
                            File.Delete( filePath );
                            SfxManager.Instance.Reload();
                            return;
                        case UninstallKind.MN:
                            // For MN the path serves as a key: files beside it whose names match
                            // its base name followed by the KD.UN(66053) pattern are deleted. The
                            // file itself must still exist for this branch to run.
                            DeleteMatchingFiles( filePath );
                            return;
                        case UninstallKind.UN:
                            RemovePackFolder( productId, filePath );
                            return;
                        default:
                            return;
                    }
                }
            }
            catch
            {
            }
        }
        private static void DeleteMatchingFiles( string filePath )
        {
            string directory = Path.GetDirectoryName( filePath );
            if ( !Directory.Exists( directory ) )
                return;
            // Example: for a path ending in sky.png, the search pattern is "sky" followed by the
            // KD.UN(66053) text.
            string[] files = Directory.GetFiles( directory, Path.GetFileNameWithoutExtension( filePath ) + KD.UN( 66053 ) );
            foreach ( string file in files )
            {
                File.Delete( file );
            }
            // Backgrounds are refreshed once, after all deletions; a delete that throws ends the
            // loop and skips the refresh.
            BackgroundManager.Instance.Refresh();
        }
        private static void RemovePackFolder( int productId, string filePath )
        {
            string directory = Path.GetDirectoryName( filePath );
            if ( !Directory.Exists( directory ) )
                return;
            bool deleted = false;
            // The watcher ignores changes while the folder is emptied, and the flag is cleared at
            // the end.
            PluginManager.Instance.IgnoreWatcher = true;
            PluginManager.Instance.RemovePlugin( productId );
            // The marker is written before anything is deleted, so a folder whose files cannot all
            // be removed still carries it.
            CreateMarkerFile( directory );
            string[] files = Directory.GetFiles( directory, KD.UN( 64162 ) );
            // Deletion stops at the first file that cannot be deleted; deleted becomes true once
            // any file has gone.
            for ( int i = 0; i < files.Length; i++ )
            {
                try
                {
                    File.Delete( files[ i ] );
                    deleted = true;
                }
                catch
                {
                    break;
                }
            }
            // The whole folder is removed only if at least one file was deleted. If that fails,
            // the marker is written again so the partly emptied folder keeps it.
            if ( deleted )
            {
                try
                {
                    Directory.Delete( directory, true );
                }
                catch
                {
                    CreateMarkerFile( directory );
                }
            }
            // Listeners are notified with a null argument before the watcher flag is cleared.
            EventHub.Instance.RaiseAH( null );
            PluginManager.Instance.IgnoreWatcher = false;
        }
        private static void CreateMarkerFile( string directory )
        {
            try
            {
                File.Create( Path.Combine( directory, markerFileName ) ).Close();
            }
            catch
            {
            }
        }
        private static string FindProductCode( int productId )
        {
            // Stays empty when the list file is missing, when no entry matches, or when anything
            // throws.
            string productCode = string.Empty;
            string dataFolder = string.Empty;
            try
            {
                // Common application data is used first; the per-user folder is tried only if that
                // call throws.
                string folderPath = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData );
                dataFolder += folderPath;
            }
            catch
            {
                try
                {
                    string folderPath2 = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );
                    dataFolder += folderPath2;
                }
                catch
                {
                }
            }
            try
            {
                if ( dataFolder != string.Empty )
                {
                    // Missing folders in the chain are created, so a lookup can create directories
                    // even when no list file exists.
                    if ( !Directory.Exists( dataFolder ) )
                        Directory.CreateDirectory( dataFolder );
                    string companyFolder = Path.Combine( dataFolder, KD.UN( 5241 ) );
                    if ( !Directory.Exists( companyFolder ) )
                        Directory.CreateDirectory( companyFolder );
                    string productFolder = Path.Combine( companyFolder, KD.UN( 5268 ) );
                    if ( !Directory.Exists( productFolder ) )
                        Directory.CreateDirectory( productFolder );
                    string path = Path.Combine( productFolder, KD.UN( 66058 ) );
                    if ( File.Exists( path ) )
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        // With no resolver, external resources such as DTDs are not fetched while
                        // loading.
                        xmlDocument.XmlResolver = null;
                        xmlDocument.Load( path );
                        XmlNode rootNode = xmlDocument.SelectSingleNode( KD.UN( 66079 ) );
                        if ( rootNode != null )
                        {
                            XmlNodeList entries = rootNode.SelectNodes( KD.UN( 66092 ) );
                            foreach ( XmlNode entry in entries )
                            {
                                XmlNode idNode = entry.SelectSingleNode( KD.UN( 5557 ) );
                                XmlNode codeNode = entry.SelectSingleNode( KD.UN( 46451 ) );
                                // The id node's text is compared with productId as a decimal
                                // string, and the first match wins. An entry with no id child
                                // throws, which ends the search with an empty result.
                                if ( idNode.InnerText == productId.ToString() )
                                {
                                    productCode = codeNode.InnerText;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return productCode;
        }
        private static void UninstallProduct( string productName, string productCode )
        {
            Guid parsed = Guid.Empty;
            // The code must parse as a GUID once the two KD.UN strings are removed; the unmodified
            // code then goes into the arguments. A code that does not parse falls through to the
            // registry search.
            if ( Guid.TryParse( productCode.Replace( KD.UN( 66103 ), string.Empty ).Replace( KD.UN( 66106 ), string.Empty ), out parsed ) )
            {
                // Watchers stay paused across the uninstall and both reloads, and resume
                // afterwards.
                PluginManager.Instance.SetWatchersPaused( true );
                PluginManager.Instance.RemovePluginByKeyFile( productCode );
                Process process = Process.Start( KD.UN( 66109 ), string.Concat( new string[]
                {
                    KD.UN(66132),
                    productCode,
                    KD.UN(66137)
                } ) );
                // Waits at most 120000 ms (two minutes); presets and effects are reloaded whether
                // or not the process has exited by then.
                process.WaitForExit( 120000 );
                PresetContainer.Instance.Load();
                SfxManager.Instance.Reload();
                PluginManager.Instance.SetWatchersPaused( false );
                return;
            }
            UninstallFromRegistry( productName, productCode );
        }
        /// <summary>
        /// Returns true when the downloaded file exists. For the KD.UN(9117) extension, compared in
        /// lowercase, true instead means the archive was extracted into its own folder and deleted.
        /// Any exception gives false.
        /// </summary>
        public static bool egc( string url, string destinationPath )
        {
            bool result = false;
            try
            {
                using ( WebClient webClient = new WebClient() )
                {
                    webClient.DownloadFile( url, destinationPath );
                }
                if ( File.Exists( destinationPath ) )
                {
                    if ( Path.GetExtension( destinationPath ).ToLower() == KD.UN( 9117 ) )
                    {
                        string directory = Path.GetDirectoryName( destinationPath );
                        DirectoryInfo directoryInfo = new DirectoryInfo( directory );
                        // ExtractToDirectory throws if a file it writes already exists, so
                        // matching files are renamed with the KD.UN(66167) suffix first. A
                        // top-level rename fails silently if the renamed name is already taken.
                        FileInfo[] files = directoryInfo.GetFiles( KD.UN( 66156 ) );
                        for ( int i = 0; i < files.Length; i++ )
                        {
                            FileInfo fileInfo = files[ i ];
                            try
                            {
                                File.Move( fileInfo.FullName, fileInfo.FullName + KD.UN( 66167 ) );
                            }
                            catch
                            {
                            }
                        }
                        // Subfolders matching KD.UN(7994) get the same renaming one level deep,
                        // and here an earlier renamed copy is deleted first.
                        DirectoryInfo[] directories = directoryInfo.GetDirectories( KD.UN( 7994 ) );
                        for ( int j = 0; j < directories.Length; j++ )
                        {
                            DirectoryInfo subDirectory = directories[ j ];
                            FileInfo[] subFiles = subDirectory.GetFiles( KD.UN( 66156 ) );
                            for ( int k = 0; k < subFiles.Length; k++ )
                            {
                                FileInfo subFile = subFiles[ k ];
                                try
                                {
                                    string renamedPath = subFile.FullName + KD.UN( 66167 );
                                    if ( File.Exists( renamedPath ) )
                                        File.Delete( renamedPath );
                                    File.Move( subFile.FullName, renamedPath );
                                }
                                catch
                                {
                                }
                            }
                        }
                        // Removes the marker left by RemovePackFolder so it does not remain beside
                        // the newly extracted files.
                        string markerPath = Path.Combine( directory, markerFileName );
                        if ( File.Exists( markerPath ) )
                        {
                            try
                            {
                                File.Delete( markerPath );
                            }
                            catch
                            {
                            }
                        }
                        System.IO.Compression.ZipFile.ExtractToDirectory( destinationPath, directory );
                        // The archive is deleted only after extraction succeeds; if extraction
                        // throws, result stays false and the archive is kept.
                        File.Delete( destinationPath );
                        result = true;
                    }
                    else
                        result = true;
                }
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Scans the subkeys of KD.UN(46203) under LocalMachine for one whose publisher starts with
        /// KD.UN(5241), the same text used as the first data subfolder in FindProductCode. That
        /// key's KD.UN(66182) command must also contain the product code, ignoring case; the
        /// command is then run with KD.UN(66213) as its arguments.
        /// </summary>
        private static void UninstallFromRegistry( string productName, string productCode )
        {
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine;
            registryKey = registryKey.OpenSubKey( KD.UN( 46203 ), false );
            string[] subKeyNames = registryKey.GetSubKeyNames();
            for ( int i = 0; i < subKeyNames.Length; i++ )
            {
                string name = subKeyNames[ i ];
                Microsoft.Win32.RegistryKey subKey = registryKey.OpenSubKey( name );
                if ( subKey != null )
                {
                    object publisher = subKey.GetValue( KD.UN( 46306 ) );
                    if ( publisher != null )
                    {
                        if ( ( ( string ) publisher ).StartsWith( KD.UN( 5241 ) ) )
                        {
                            object uninstallValue = subKey.GetValue( KD.UN( 66182 ) );
                            if ( uninstallValue != null )
                            {
                                string uninstallCommand = ( string ) uninstallValue;
                                if ( uninstallCommand.ToLower().Contains( productCode.ToLower() ) )
                                {
                                    try
                                    {
                                        PluginManager.Instance.SetWatchersPaused( true );
                                        Process process = Process.Start( new System.Diagnostics.ProcessStartInfo
                                        {
                                            FileName = uninstallCommand,
                                            Arguments = KD.UN( 66213 ),
                                            UseShellExecute = false
                                        } );
                                        process.WaitForExit( 120000 );
                                        PresetContainer.Instance.Load();
                                        SfxManager.Instance.Reload();
                                        PluginManager.Instance.SetWatchersPaused( false );
                                    }
                                    catch
                                    {
                                        // If starting or waiting fails, a message naming the
                                        // product is shown and the search moves on to the next
                                        // key. The first command that runs ends the loop.
                                        MessageBoxForm.UN( null, string.Concat( new string[]
                                        {
                                            KD.UN(66234),
                                            productName,
                                            KD.UN(66275)
                                        } ), KD.UN( 66435 ) );
                                        continue;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// What ProductInstaller.UN removes: a preset file (NN), a sound-effect pack (CN), the files of a background pack (MN) or the
    /// folder of an add-on pack (UN); Delete removes nothing by itself.
    /// </summary>
    public enum UninstallKind
    {
        /// <summary>
        /// Removed by deleting the file and reloading presets; goes straight to the file only with
        /// product id -1.
        /// </summary>
        NN,
        /// <summary>
        /// Removed by deleting the file and reloading sound effects; goes straight to the file only
        /// with product id -1.
        /// </summary>
        CN,
        /// <summary>
        /// Goes straight to the file only with product id 0, where files sharing the path's base
        /// name are deleted.
        /// </summary>
        MN,
        /// <summary>
        /// Never takes the direct route in UN; it reaches RemovePackFolder only when no product
        /// code is found.
        /// </summary>
        UN
    }
}
