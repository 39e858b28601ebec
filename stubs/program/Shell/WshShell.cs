// Stand-in for the Windows Script Host shell object IWshRuntimeLibrary.WshShell (a Windows COM object that
// can't be had here). CreateShortcut gives a shortcut whose Save writes a small text file at the shortcut's
// path holding its target and icon, one a line.
using System.IO;

namespace IWshRuntimeLibrary
{
	public class WshShell
	{
		public object CreateShortcut(string PathLink)
		{
			return new Shortcut(PathLink);
		}

		private class Shortcut : IWshShortcut
		{
			private readonly string path;

			public Shortcut(string path)
			{
				this.path = path;
			}

			public string FullName
			{
				get { return path; }
			}

			public string IconLocation { get; set; }

			public string TargetPath { get; set; }

			public void Save()
			{
				File.WriteAllLines(path, new[] { TargetPath, IconLocation });
			}
		}
	}
}
