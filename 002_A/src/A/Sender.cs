/*
 * Two plain data holders: GP keeps a pack's ID, name, version, description, premium flag and
 * product URL, and PP pairs a System.Drawing image with a name.
 */
using System;

namespace A
{
    public class GP
    {
        /// <summary>
        /// Only the ID and name are set here; Version stays 0, Premium false, and Description and
        /// ProductURL null until assigned.
        /// </summary>
        public GP(int packId, string name) {
            PackID = packId;
            Name = name;
        }
        private int packId;
        public int PackID { get => packId; set => packId = value; }
        private int version;
        public int Version { get => version; set => version = value; }
        private string name;
        public string Name { get => name; set => name = value; }
        private string description;
        public string Description { get => description; set => description = value; }
        private bool premium;
        public bool Premium { get => premium; set => premium = value; }
        private string productUrl;
        public string ProductURL { get => productUrl; set => productUrl = value; }
        /// <summary>
        /// A GP converts to text as its name, null if none was given.
        /// </summary>
        public override string ToString() { return Name; }
    }
    public class PP
    {
        /// <summary>
        /// Image and Name stay null until set.
        /// </summary>
        public PP() { }
        private System.Drawing.Image image;
        public System.Drawing.Image Image { get => image; set => image = value; }
        private string name;
        public string Name { get => name; set => name = value; }
    }
}
