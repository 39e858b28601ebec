using System;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using System.IO;
using ZalriDor.MorphGlue;

namespace A
{
    /// <summary>
    /// Keeps the list of registered presets and stores it on disk.
    /// </summary>
    public class PresetRegistry
    {
        public System.Collections.Generic.List<Guid> RegisteredPresets { get { return registeredPresets; } }
        public static PresetRegistry Instance { get { return instance; } }

        System.Collections.Generic.List<Guid> registeredPresets = new System.Collections.Generic.List<Guid>();

        // unlike most it starts out as instantiated
        static string registeredFileName;
        static PresetRegistry instance;

        /// <summary>
        /// The file name and the single instance are set once, before any member is used.
        /// </summary>
        static PresetRegistry()
        {
            registeredFileName = SJ.MY(2898);
            instance = new PresetRegistry();
        }

        /// <summary>
        /// This constructor is private because the object is a singleton and instantiated as a static object.
        /// </summary>
        private PresetRegistry()
        {
        }

        /// <summary>
        /// Creates the company folder and the product folder beneath it if they are missing, and
        /// returns the product folder's path.
        /// </summary>
        public String GetDataFolder()
        {
            // the company folder under the user's application data
            String app_datafolder = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), Application.CompanyName );
            if( !Directory.Exists( app_datafolder ) )
            {
                Directory.CreateDirectory( app_datafolder );
            }

            // the product folder inside it
            String application_datafolder = Path.Combine( app_datafolder, Application.ProductName );
            if( !Directory.Exists( application_datafolder ) )
            {
                Directory.CreateDirectory( application_datafolder );
            }
            return application_datafolder;
        }

        public bool IsRegisteredPreset(Guid preset)
        {
            bool registered = false;
            if( registeredPresets.Contains( preset ) )
            {
                registered = true;
            }
            return registered;
        }
        /// <summary>
        /// Returns the new state: true if the preset was just added, false if it was removed. The
        /// file is rewritten either way.
        /// </summary>
        public bool ToggleRegisteredPreset(Guid preset)
        {
            bool result = false;
            if (IsRegisteredPreset(preset))
            {
                // (success = ) remove item in the collection
                RemoveRegisteredPreset(preset);
                result = false;
            }
            else
            {
                // (success =) add item in the collection
                AddRegisteredPreset(preset);
                result = true;
            }

            // all of these should save
            WriteRegisteredPresets();

            return result;
        }
        /// <summary>
        /// Duplicates are never added, so the list holds each Guid at most once.
        /// </summary>
        public bool AddRegisteredPreset(Guid preset)
        {
            bool added = false;
            if( !registeredPresets.Contains( preset ) )
            {
                registeredPresets.Add( preset );
                added = true;
            }
            return added;
        }
        public bool RemoveRegisteredPreset(Guid preset)
        {
            bool removed = false;
            if( registeredPresets.Contains( preset ) )
            {
                // remove item in the collection
                registeredPresets.Remove( preset );
                removed = true;
            }
            return removed;
        }

        public String GetRegisteredPresetsPath() // registered voices
        {
            return Path.Combine( GetDataFolder(), registeredFileName );
        }

        public void WriteRegisteredPresets()
        {
            // Passing false overwrites the file, so it always holds the full current list.
            using( TextWriter tex = new StreamWriter( GetRegisteredPresetsPath(), false ) )
            {
                foreach( Guid guid in registeredPresets )
                {
                    tex.WriteLine( guid.ToString() );
                }

                tex.Flush();
            }
        }

        public void ReadRegisteredPresets()
        {
            // Clears first, so if the file is absent the list ends up empty.
            registeredPresets.Clear();

            // where they live!
            string path = GetRegisteredPresetsPath();
            if( File.Exists( path ) )
            {
                using( TextReader tex = new StreamReader( path ) )
                {
                    for( string line = tex.ReadLine(); line != null; line = tex.ReadLine() )
                    {
                        // Lines that are not valid Guids, such as empty lines, are skipped without
                        // error.
                        try
                        {
                            // A Guid repeated in the file is added twice, since this path skips
                            // the duplicate check.
                            Guid gd = new Guid( line );
                            registeredPresets.Add( gd );
                        }
                        catch
                        {
                            // very possibly an empty line in the file
                        }
                    }
                    tex.Close();
                }
            }
        }
    }
}
