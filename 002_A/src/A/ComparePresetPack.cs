/*
 * Data holder for a named, versioned group of ComparePreset entries tied to a product number, with
 * name overrides in LocalizedNames; no property validates or reacts to its value.
 */
using System;
using System.Collections.Generic;

namespace A
{
    public class ComparePresetPack
    {

        public ComparePresetPack()
        {
        }

        String
         name,
         version;

        int
         productId;

        /// <summary>
        /// Starts empty, and nothing in this class looks anything up in it.
        /// </summary>
        private System.Collections.Generic.Dictionary<System.String, System.String> localizedNames
            = new System.Collections.Generic.Dictionary<System.String, System.String>();

        /// <summary>
        /// Starts as an empty list so presets can be added at once. The setter replaces the
        /// reference, so a list obtained earlier stops being the pack's list.
        /// </summary>
        System.Collections.Generic.List<ComparePreset> presets
            = new System.Collections.Generic.List<ComparePreset>();

        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public System.Collections.Generic.Dictionary<System.String, System.String> LocalizedNames
        {
            get
            {
                return localizedNames;
            }
            set
            {
                localizedNames = value;
            }
        }


        public String Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }


        public int ProductID
        {
            get
            {
                return productId;
            }
            set
            {
                productId = value;
            }
        }




        public System.Collections.Generic.List<ComparePreset> Presets
        {
            get
            {
                return presets;
            }
            set
            {
                presets = value;
            }
        }
    }
}
