/*
 * Holds one sound effect: its Guid, owning set id, display name, file name, duration and package
 * path, plus per-language names and descriptions keyed by lowercase two-letter language codes. The
 * localized getters choose from those dictionaries by the current UI culture and fall back to
 * fixed fields.
 */
using ZalriDor.VoiceMorph;
using System;
using System.Collections.Generic;
using System.Threading;

namespace A
{
	public class SoundEffect : IFavorites
	{
		private Guid id;
		private int setId;
		private string name;
		private string fileName;
		private string duration;
		private string packagePath;
		private bool isFavorite;
		private int parentId;
		private bool loaded;
		private string icon;
		private string description;
		private Dictionary<string, string> localizedNames = new Dictionary<string, string>();
		private Dictionary<string, string> localizedDescriptions = new Dictionary<string, string>();
		public SoundEffect(Guid id, int setId, string name, string fileName, string duration, string packagePath)
		{
			this.id = id;
			this.setId = setId;
			// ParentID starts equal to the set id but can be changed independently afterwards.
			this.ParentID = this.setId;
			this.name = name;
			this.fileName = fileName;
			this.duration = duration;
			this.packagePath = packagePath;
			// Effects start as loaded; the catalog parser sets this to false for effects that come
			// without a package.
			this.Loaded = true;
			this.Icon = null;
		}
		public Guid Id
		{
			get
			{
				return this.id;
			}
		}
		public int SetId
		{
			get
			{
				return this.setId;
			}
		}
		public int ParentID
		{
			get
			{
				return this.parentId;
			}
			set
			{
				this.parentId = value;
			}
        }
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		public Dictionary<string, string> LocalizedNames
		{
			get
			{
				return this.localizedNames;
			}
		}
        public string FileName
		{
			get
			{
				return this.fileName;
			}
			set
			{
				this.fileName = value;
			}
		}
		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}
		public Dictionary<string, string> LocalizedDescriptions
		{
			get
			{
				return this.localizedDescriptions;
			}
		}
		public string Duration
		{
			get
			{
				return this.duration;
			}
			set
			{
				this.duration = value;
			}
		}
		public string PackagePath
		{
			get
			{
				return this.packagePath;
			}
		}
		public bool IsFavorite
		{
			get
			{
				return this.isFavorite;
			}
			set
			{
				this.isFavorite = value;
			}
		}
		public bool Loaded
		{
			get
			{
				return this.loaded;
			}
			set
			{
				this.loaded = value;
			}
		}
		public string Icon
		{
			get
			{
				return this.icon;
			}
			set
			{
				this.icon = value;
			}
		}
		public override string ToString()
		{
			return this.GetLocalizedName();
		}
		public SoundEffect Clone()
		{
			// MemberwiseClone is shallow, so the clone shares both localization dictionaries with
			// the original.
			return (SoundEffect)base.MemberwiseClone();
		}
        public string GetLocalizedName()
        {
            string result = this.name;
            // For a German UI culture the key is de; when that key is absent the plain name is
            // returned.
            string twoLetterISOLanguageName = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
            if (this.localizedNames.ContainsKey(twoLetterISOLanguageName))
            {
                result = this.localizedNames[twoLetterISOLanguageName];
            }
            return result;
        }
        public string GetLocalizedDescription()
        {
            // The fallback is the file name, not the Description property.
            string result = this.fileName;
            string twoLetterISOLanguageName = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
            if (this.localizedDescriptions.ContainsKey(twoLetterISOLanguageName))
            {
                result = this.localizedDescriptions[twoLetterISOLanguageName];
            }
            return result;
        }
		public Guid GetObjectID()
		{
			return this.id;
		}
	}
}
