using System;
using System.Collections.Generic;
using System.IO;

namespace A
{
    /// <summary>
    /// The user's favourite voices, sounds and backgrounds: the ids listed one a line in a file
    /// beside the preferences.
    /// </summary>
    public class FavoritesLocator
    {
        private static readonly FavoritesLocator instance = new FavoritesLocator();
        private readonly HashSet<Guid> favorites = new HashSet<Guid>();

        private FavoritesLocator()
        {
            Reload();
        }

        public static FavoritesLocator Instance
        {
            get { return instance; }
        }

        public string GetFilePath()
        {
            return Path.Combine(AppPreferences.Instance.PrefsFolder, "favorites.txt");
        }

        /// <summary>
        /// Reads the file again; a missing file means no favourites, a line that is no id is skipped.
        /// </summary>
        public void Reload()
        {
            lock (favorites)
            {
                favorites.Clear();
                string path = GetFilePath();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        Guid id;
                        if (Guid.TryParse(line.Trim(), out id))
                            favorites.Add(id);
                    }
                }
            }
        }

        public bool IsFavorite(Guid id)
        {
            lock (favorites)
            {
                return favorites.Contains(id);
            }
        }
    }
}
