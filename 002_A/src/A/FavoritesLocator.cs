using System.IO;

namespace A
{
    /// <summary>
    /// The user's favourite voices, sounds and backgrounds: the ids listed one a line in a file
    /// beside the preferences, which backup and restore carry.
    /// </summary>
    public class FavoritesLocator
    {
        private static readonly FavoritesLocator instance = new FavoritesLocator();

        public static FavoritesLocator Instance
        {
            get { return instance; }
        }

        public string GetFilePath()
        {
            return Path.Combine(AppPreferences.Instance.PrefsFolder, "favorites.txt");
        }

        /// <summary>
        /// Reads the file again after a restore. Nothing in this version reads the favourites, so
        /// nothing is kept from it.
        /// </summary>
        public void Reload()
        {
        }
    }
}
