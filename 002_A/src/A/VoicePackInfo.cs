/*
 * Describes a voice pack by id, name, version, description, premium flag and product URL. The
 * constructor sets only the id and name, so the other fields stay 0, null or false until assigned.
 */
#region References
using System;
#endregion

namespace A
{
    public class VoicePackInfo
    {
        private int packId;
        private int version;
        private string name;
        private string description;
        private bool premium;
        private string productUrl;

        public VoicePackInfo(int packId, string name)
        {
            this.PackID = packId;
            this.Name = name;
        }

        public int PackID
        {
            get { return this.packId; }
            set { this.packId = value; }
        }


        public int Version
        {
            get { return this.version; }
            set { this.version = value; }
        }


        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }


        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }


        public bool Premium
        {
            get { return this.premium; }
            set { this.premium = value; }
        }


        public string ProductURL
        {
            get { return this.productUrl; }
            set { this.productUrl = value; }
        }


        public override string ToString()
        {
            // Returning Name means anything that shows the object through ToString, such as a list
            // box, displays the pack's name, or nothing when the name is null.
            return this.Name;
        }
    }
}
