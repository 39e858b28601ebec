// Stand-in for the audio-driver reinstall helper that the program's help menu runs (the real one installs a
// Windows sound driver, which can't be had here). It reinstalls nothing: it writes one line with the time and
// the arguments it was given to driver-helper.log beside itself and to the console, then exits with 0.
using System;
using System.IO;

namespace DriverHelper
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string line = DateTime.Now.ToString("s") + " reinstall driver, arguments: " + string.Join(" ", args);
			File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "driver-helper.log"), line + Environment.NewLine);
			Console.WriteLine(line);
			return 0;
		}
	}
}
