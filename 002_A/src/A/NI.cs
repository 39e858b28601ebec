/*
 * Holds descriptive data for one pack: ID, version, name, description, a premium flag, a product
 * URL and whether it is loaded. Every property is a plain get/set over its field with no checks.
 * ToString returns Name, so list controls display the pack by name.
 */
using System;

namespace A
{
    public class PackEntry
    {
        private int m_PackID;
        private int m_Version;
        private string m_Name;
        private string m_Description;
        private bool m_Premium;
        private string m_ProductURL;
        private bool m_Loaded;

        /// <summary>
        /// Only PackID, Name and Loaded are set here, with Loaded always set to true. Version
        /// starts at 0, Premium at false, and Description and ProductURL at null until assigned.
        /// </summary>
        public PackEntry(int p_PackID, String p_Name)
        {
            PackID = p_PackID;
            Name = p_Name;
            Loaded = true;
        }

        public int PackID
        {
            get
            {
                return m_PackID;
            } 

            set
            {
                m_PackID = value;
            }
        }
        public int Version
        {
            get
            {
                return m_Version;
            }

            set
            {
                m_Version = value;
            }
        }
        public string Name
        {
            get
            {
                return m_Name;
            }

            set
            {
                m_Name = value;
            }
        }
        public string Description
        {
            get
            {
                return m_Description;
            }

            set
            {
                m_Description = value;
            }
        }
        public bool Premium
        {
            get
            {
                return m_Premium;
            }

            set
            {
                m_Premium = value;
            }
        }
        public string ProductURL
        {
            get
            {
                return m_ProductURL;
            }

            set
            {
                m_ProductURL = value;
            }
        }
        public bool Loaded
        {
            get
            {
                return m_Loaded;
            } 

            set
            {
                m_Loaded = value;
            }
        }

        /// <summary>
        /// A null Name makes this return null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
