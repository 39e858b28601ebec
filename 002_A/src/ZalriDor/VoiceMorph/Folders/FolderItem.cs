/*
 * A folder entry with a name, description, Guid and parent number, shaped for XmlSerializer
 * through a parameterless constructor and public read-write properties.
 */
using System;
using System.Xml.Serialization;


namespace ZalriDor.VoiceMorph.Folders
{
	[Serializable()]
    public class FolderItem
    {
        public FolderItem()
        { 
        }

        public FolderItem(string name, string desc, Guid id, int parent)
        {
            this.Name = name;
            this.Description = desc;
            this.ID = id;
            this.ParentID = parent;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public Guid ID { get; set; }
        public int ParentID { get; set; }
        /// <summary>
        /// Tag and Index are kept out of the XML, so they hold runtime-only data and come back as
        /// defaults after loading.
        /// </summary>
        [XmlIgnore]
        public object Tag { get; set; }
        [XmlIgnore]
        public int Index { get; set; }
    }
}
