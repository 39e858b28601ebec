/*
 * Serializable holder for a learning profile: title, description, file path, unique ID, and an
 * ordered list of LearningItem objects. Items gives serializers a typed array copy. LearnedItems
 * gives internal code the live ArrayList, which LearningWorker clears and refills. Equality
 * compares the fields and the items by position.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace ZalriDor.VoiceMorph {
	#region LearningProfile

    [Serializable]
	public class LearningProfile {

		#region Properties and Fields

		private string _title;
		public string Title {
			get {
				return _title;
			}
			set {
				_title = value;
			}
		}

		private string _description;
		public string Description {
			get {
				return _description;
			}
			set {
				_description = value;
			}
		}

		private string _filepath;
		public string FilePath {
			get {
				return _filepath;
			}
			set {
				_filepath = value;
			}
		}

		private string _uniqueID;
		public string UniqueID {
			get {
				return _uniqueID;
			}
			set {
				_uniqueID = value;
			}
		}

		/// <summary>
		/// Created in the constructor, so it is non-null unless the LearnedItems setter assigns
		/// null.
		/// </summary>
		private ArrayList _learningItems;
        /// <summary>
        /// The getter returns a new array on each call. The setter refills the existing list in
        /// place rather than replacing it.
        /// </summary>
        public LearningItem[] Items
        {
            get
            {
                return (LearningItem[])_learningItems.ToArray(typeof(LearningItem));
            }
            set
            {
               LearningItem[] items = value;
               _learningItems.Clear();
               _learningItems.AddRange(items);
            }
        }

        /// <summary>
        /// Hidden from XmlSerializer so items are written only once, through Items.
        /// </summary>
        [XmlIgnore]
        internal ArrayList LearnedItems
        {
            get { return _learningItems; }
            set { _learningItems = value; }
        }

		#endregion

		#region Constructors

		/// <summary>
		/// A parameterless constructor is required by XmlSerializer; all strings start empty and
		/// the item list starts empty.
		/// </summary>
		public LearningProfile() : this(String.Empty, String.Empty, String.Empty, String.Empty) {
		}

		public LearningProfile(string title,
							   string description,
							   string filepath,
							   string uniqueID) {
			_title = title;
			_description = description;
			_filepath = filepath;
			_uniqueID = uniqueID;

			_learningItems = new ArrayList();
		}
		#endregion

		#region Misc

		public override string ToString() {
			return _title;
		}

		/// <summary>
		/// FilePath is not compared. Items must match pairwise by position, so the same items in a
		/// different order make two profiles unequal. A null or non-LearningProfile argument gives
		/// false.
		/// </summary>
		public override bool Equals(object obj) {
			bool equal = true;

			LearningProfile profile = obj as LearningProfile;

			if (profile != null) {
				if (_title != profile.Title) equal = false;
				if (_description != profile.Description) equal = false;
				if (_uniqueID != profile.UniqueID) equal = false;

				if (_learningItems.Count != profile.LearnedItems.Count)
					equal = false;
				else if (_learningItems.Count > 0) {
					for (int i = 0; i < _learningItems.Count; i++) {
						LearningItem item = (LearningItem)_learningItems[i];
						LearningItem check = (LearningItem)profile.LearnedItems[i];
						if (!item.Equals(check)) {
							equal = false;
							break;
						}
					}
				}
			}
			else
				equal = false;

			return equal;
		}

		/// <summary>
		/// Hash is built from the same title, description, unique ID and item count that Equals
		/// compares, so equal profiles hash alike.
		/// </summary>
		public override int GetHashCode() {
			return (_title == null ? 0 : _title.GetHashCode())
				^ (_description == null ? 0 : _description.GetHashCode()) * 31
				^ (_uniqueID == null ? 0 : _uniqueID.GetHashCode()) * 17
				^ _learningItems.Count;
		}

		#endregion

	}

	#endregion
}
