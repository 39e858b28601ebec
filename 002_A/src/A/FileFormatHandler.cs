using System;
using System.Text;
using ZalriDor.MorphVOX.PluginInterface;

namespace A
{
    /// <summary>
    /// The sound file types that the program reads and writes, as filter texts for the open and
    /// save dialogs ("name|pattern|name|pattern"). It is also the file-format handler that OU
    /// hands to an add-on.
    /// </summary>
    public class FileFormatHandler : MarshalByRefObject, IAppPlugFileFormatHandler
    {
        private static readonly string[,] openFormats =
        {
            { "Wave (*.wav)", "*.wav" },
            { "MP3 (*.mp3)", "*.mp3" },
            { "Ogg Vorbis (*.ogg)", "*.ogg" },
        };

        /// <summary>
        /// In the order of the save dialogs' filter index: 1 Wave, 2 Ogg, 3 Wma, 4 MP3.
        /// </summary>
        private static readonly string[,] saveFormats =
        {
            { "Wave (*.wav)", "*.wav" },
            { "Ogg Vorbis (*.ogg)", "*.ogg" },
            { "Windows Media Audio (*.wma)", "*.wma" },
            { "MP3 (*.mp3)", "*.mp3" },
        };

        /// <summary>
        /// All readable types in one entry first, then each type, then all files.
        /// </summary>
        public string GetOpenFilterList()
        {
            StringBuilder patterns = new StringBuilder();
            StringBuilder filter = new StringBuilder();
            for (int i = 0; i < openFormats.GetLength(0); i++)
            {
                if (i > 0)
                {
                    patterns.Append(';');
                }
                patterns.Append(openFormats[i, 1]);
                filter.Append('|').Append(openFormats[i, 0]).Append('|').Append(openFormats[i, 1]);
            }
            return MorphVOXPro.MyResources.ALL_KNOWN_MEDIA + "|" + patterns + filter + "|" + MorphVOXPro.MyResources.ALL_FILES + "|*.*";
        }

        public string GetOutputSaveAsFilterList()
        {
            StringBuilder filter = new StringBuilder();
            for (int i = 0; i < saveFormats.GetLength(0); i++)
            {
                if (i > 0)
                {
                    filter.Append('|');
                }
                filter.Append(saveFormats[i, 0]).Append('|').Append(saveFormats[i, 1]);
            }
            return filter.ToString();
        }
    }
}
