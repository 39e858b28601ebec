using System.IO;
using SBSkinnedForms;
using SControls;
using ZalriDor.VoiceMorph;

namespace A {
	public class SetupData {
		public SetupData() {
		}
	}

	/// <summary>
	/// Thin wrapper over the archive MT.MY opens from sPath; every lookup goes to that archive.
	/// </summary>
	public class ZipPackage {
		WPY archive = null;
		public ZipPackage(string sPath) {
			this.archive = MT.MY(sPath);
		}

		public WPY Archive {
			get {
				return this.archive;
			}
		}

    public MemoryStream OpenStream(string name) {
      return archive.OpenStream(name);
    }
		public string[] ListFiles(string name) {
			return archive.ListFiles(name);
		}
		public bool FileExists(string name) {
			return archive.FileExists(name);
		}
	}
}
