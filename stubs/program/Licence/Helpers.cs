// Stand-in for the licence SDK's small helpers (outside code): the announcement service (OSY; it asks the
// update service stand-in through its client, stubs/program/Update), the browser helper (VSY; no browser here: the address it is asked to
// open is written to the console and added to opened-addresses.txt in the temp folder), the check of a
// product file beside the program (HSY), the licence line of reports (TSY) and the reader of the
// announcement service's answers (VMY).
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ZalriDor.Security.Client.Helpers
{
	public static class OSY
	{
		/// <summary>The announcement for the product, or null when the service has none or can't be reached.</summary>
		public static AnnounceInfo MY(int productId, string version, string culture, bool startup)
		{
			return A.UpdateServiceClient.Announcement(productId, version);
		}
	}

	public static class VSY
	{
		/// <summary>Opens an address in the browser: here, records it.</summary>
		public static void MY(IWin32Window owner, string address)
		{
			Console.WriteLine("open: " + address);
			File.AppendAllText(Path.Combine(Path.GetTempPath(), "opened-addresses.txt"), address + Environment.NewLine);
		}

		/// <summary>The DirectSound version found on the machine: 0.0, as there is none here.</summary>
		public static Version MY()
		{
			return new Version(0, 0);
		}
	}

	public static class HSY
	{
		/// <summary>The product file is there.</summary>
		public static bool MY(string path)
		{
			return File.Exists(path);
		}
	}

	public static class TSY
	{
		/// <summary>The licence line of a report: the product's licence state and the minutes left.</summary>
		public static string MY(int productId)
		{
			SSY status = NSY.MY(productId);
			return "Licence: " + status.Status + ", " + status.MinutesLeft + " minutes left";
		}
	}

	public static class VMY<T>
	{
		/// <summary>Reads an answer of the service (XML) into a T.</summary>
		public static T YY(string text)
		{
			using (StringReader reader = new StringReader(text))
			{
				return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}
	}
}
