using System.Collections.Generic;
using ZalriDor.VoiceMorph;

namespace A
{
	/// <summary>
	/// One category of background sounds: an installed pack, the loose backgrounds of a product, or a catalog entry
	/// of the pack service that is not installed yet (Loaded false).
	/// </summary>
	public class BackgroundCategory
	{
		private List<BackgroundItem> items = new List<BackgroundItem>();
		private Dictionary<string, string> localizedNames = new Dictionary<string, string>();
		private Dictionary<string, string> localizedDescriptions = new Dictionary<string, string>();

		public int ID { get; set; }

		public string Name { get; set; } = string.Empty;

		public string Description { get; set; } = string.Empty;

		public int Version { get; set; }

		public bool RequiresPurchase { get; set; }

		public bool RequiresCertificate { get; set; }

		public bool SteamInstalled { get; set; }

		public int SteamDLCID { get; set; }

		public bool Loaded { get; set; }

		public string PackFile { get; set; } = string.Empty;

		public List<BackgroundItem> Items
		{
			get { return this.items; }
			set { this.items = value; }
		}

		public Dictionary<string, string> LocalizedNames
		{
			get { return this.localizedNames; }
		}

		public Dictionary<string, string> LocalizedDescriptions
		{
			get { return this.localizedDescriptions; }
		}
	}
}
