/*
 * A named folder of FolderItem entries with a product ID, description and minimized flag. XML
 * serialization reaches the items only through the ItemList array, because Items, Tag and Index
 * are marked XmlIgnore.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace ZalriDor.VoiceMorph.Folders
{
    public class Folder
    {
        private List<FolderItem> _items = new List<FolderItem>();

        public Folder()
        {
            this.Minimized = false;
        }

        public Folder( string name, int productID )
        {
            this.Name = name;
            this.ProductID = productID;
            this.Minimized = false;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public bool Minimized { get; set; }

        [XmlIgnore]
        public List<FolderItem> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// The getter returns a new array copy, so edits to it do not reach the folder. The setter
        /// refills the existing list in place, so references already taken from Items stay current.
        /// </summary>
        public FolderItem[] ItemList
        {
            get { return _items.ToArray(); }
            set
            {
                _items.Clear();
                _items.AddRange( value );
            }
        }

        public bool StandardPack { get; set; }
        public int ProductID { get; set; }
        [XmlIgnore]
        public object Tag { get; set; }
        [XmlIgnore]
        public int Index { get; set; }
    }
}
