using System.IO;
using ZalriDor.VoiceMorph;

namespace A {
	public class SetupData {
		public SetupData() {
		}
	}

	/// <summary>
	/// Thin wrapper over the archive MorphTools.OpenZip opens from sPath; every lookup goes to that archive.
	/// </summary>
	public class ZipPackage {
		WPY archive = null;
		public ZipPackage(string sPath) {
			this.archive = MorphTools.OpenZip(sPath);
		}

		public WPY Archive {
			get {
				return this.archive;
			}
		}

    public MemoryStream OpenStream(string name) {
      return archive.GetStream(name);
    }
		public string[] ListFiles(string name) {
			return archive.GetFileNames(name);
		}
		public bool FileExists(string name) {
			return archive.FileExists(name);
		}
	}
}
