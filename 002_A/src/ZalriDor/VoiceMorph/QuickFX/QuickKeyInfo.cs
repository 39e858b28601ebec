using System;

namespace ZalriDor.VoiceMorph.QuickFX
{
    /// <summary>
    /// data type for QuickKey(s)
    /// </summary>
    [Serializable]
    public class QuickKeyInfo
    {
        /// <summary>
        /// fields for the structure
        /// </summary>
        private bool _active;
        private string _name;
        private string _key;

        // nothing usable by default
        public QuickKeyInfo()
        {
            // Fields start as empty strings rather than null, so CompareTo on Name and Key works
            // even for entries that were never given a value.
            _active = false;
            _name = String.Empty;
            _key = String.Empty;
        }

        /// <summary>
        /// is the shortcut active?
        /// </summary>
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
            }
        }

        /// <summary>
        /// the name (morph name)
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// the string to target this morph
        /// </summary>
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }
    }
}
