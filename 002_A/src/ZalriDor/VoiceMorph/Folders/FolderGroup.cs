/*
 * Keeps an ordered list of Folder objects under one FolderType, with lookup and edits by folder
 * name. Name lookups lowercase both sides and act on the first match in list order, so "Drums" and
 * "drums" are the same folder. Every stored Name and every name argument must be non-null, or
 * ToLower throws. XML serialization carries the folders through FolderList, because Folders is
 * XmlIgnore.
 */
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZalriDor.VoiceMorph.Folders
{
    [System.Serializable]
    public class FolderGroup
    {
        private List<Folder> _folders = new List<Folder>();

        public FolderGroup()
        {
        }

        public FolderGroup( FolderType type )
        {
            this.Type = type;
        }

        public FolderType Type { get; set; }

        [XmlIgnore]
        public List<Folder> Folders
        {
            get { return _folders; }
        }

        /// <summary>
        /// The getter copies into a new array. The setter clears and refills the same list, so
        /// references taken from Folders stay valid.
        /// </summary>
        public Folder[] FolderList
        {
            get { return _folders.ToArray(); }
            set
            {
                _folders.Clear();
                _folders.AddRange( value );
            }
        }

        public bool FolderExists( string name )
        {
            bool exists = false;
            foreach ( Folder folder in _folders )
            {
                if ( folder.Name.ToLower() == name.ToLower() )
                {
                    exists = true;
                    break;
                }
            }
            return exists;
        }

        public Folder GetFolder( string name )
        {
            Folder folder = null;
            foreach ( Folder f in _folders )
            {
                if ( f.Name.ToLower() == name.ToLower() )
                {
                    folder = f;
                    break;
                }
            }
            return folder;
        }

        /// <summary>
        /// Matches ProductID exactly. AddFolder does not check IDs, so when several folders share
        /// one, the first in the list wins; returns null if none match.
        /// </summary>
        public Folder GetFolderByID( int id )
        {
            Folder folder = null;
            foreach ( Folder f in _folders )
            {
                if ( f.ProductID == id )
                {
                    folder = f;
                    break;
                }
            }
            return folder;
        }

        /// <summary>
        /// Returns null and changes nothing if the name is already taken, ignoring case:
        /// AddFolder("DRUMS", 3) with "Drums" present gives null. Otherwise the new folder is
        /// appended at the end.
        /// </summary>
        public Folder AddFolder( string name, int productID )
        {
            Folder folder = null;
            if ( !FolderExists( name ) )
            {
                folder = new Folder( name, productID );
                _folders.Add( folder );
            }
            return folder;
        }

        public bool RemoveFolder( string name )
        {
            bool success = false;
            foreach ( Folder f in _folders )
            {
                if ( f.Name.ToLower() == name.ToLower() )
                {
                    // The break that follows is required, because continuing the foreach after
                    // Remove would throw InvalidOperationException.
                    _folders.Remove( f );
                    success = true;
                    break;
                }
            }
            return success;
        }

        public bool ChangeFolderName( string name, string newName )
        {
            bool success = false;
            foreach ( Folder f in _folders )
            {
                if ( f.Name.ToLower() == name.ToLower() )
                {
                    // newName is not checked against the other folders, so two folders can end up
                    // matching one name, and lookups then reach only the earlier one.
                    f.Name = newName;
                    success = true;
                    break;
                }
            }
            return success;
        }

        public bool ChangeFolderDescription( string name, string desc )
        {
            bool success = false;
            foreach ( Folder f in _folders )
            {
                if ( f.Name.ToLower() == name.ToLower() )
                {
                    f.Description = desc;
                    success = true;
                    break;
                }
            }
            return success;
        }

        /// <summary>
        /// Index is stored, not computed, so it goes stale after adds, removals or reordering. For
        /// example, removing the second of three folders leaves the last one at position 1 with
        /// Index 2 until this sets it to 1. Items are renumbered from 0 within each folder.
        /// </summary>
        public void RedoFolderIndices()
        {
            for ( int i = 0; i < _folders.Count; i++ )
            {
                Folder folder = _folders[i];
                folder.Index = i;
                for ( int j = 0; j < folder.Items.Count; j++ )
                {
                    folder.Items[j].Index = j;
                }
            }
        }

        public void ClearInnerTags()
        {
            for ( int i = 0; i < _folders.Count; i++ )
            {
                Folder folder = _folders[i];
                folder.Tag = null;
                for ( int j = 0; j < folder.Items.Count; j++ )
                {
                    folder.Items[j].Tag = null;
                }
            }
        }
    }
}
