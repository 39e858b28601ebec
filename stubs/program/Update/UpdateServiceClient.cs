// Stand-in for the update check and the announcement check of the licence client (outside code): they ask the
// update service stand-in (stubs/update-server) at the address in the setting AppPreferences.UpdateServiceUrl
// (this machine by default) for the newest release of a product, or its announcement, and hand back what the
// service answered.
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using ZalriDor.Security.Client.Helpers;

namespace A
{
	public static class UpdateServiceClient
	{
		/// <summary>
		/// True when the service answered; newVersion is then empty when the caller is up to date.
		/// </summary>
		public static bool Check(int productId, string version, out string newVersion, out string notes, out string extra)
		{
			newVersion = string.Empty;
			notes = string.Empty;
			extra = string.Empty;
			try
			{
				string url = AppPreferences.Instance.UpdateServiceUrl.TrimEnd('/') + "/update?product=" + productId
					+ "&version=" + Uri.EscapeDataString(version);
				XmlDocument answer = new XmlDocument();
				using (WebClient client = new WebClient())
				{
					answer.LoadXml(client.DownloadString(url));
				}
				XmlNode node = answer.SelectSingleNode("/update/version");
				if (node != null)
				{
					newVersion = node.InnerText;
					notes = answer.SelectSingleNode("/update/notes").InnerText;
					extra = answer.SelectSingleNode("/update/extra").InnerText;
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The product's announcement for this version, or null when the service has none or can't be reached.
		/// </summary>
		public static AnnounceInfo Announcement(int productId, string version)
		{
			try
			{
				string url = AppPreferences.Instance.UpdateServiceUrl.TrimEnd('/') + "/announce?product=" + productId
					+ "&version=" + Uri.EscapeDataString(version);
				string answer;
				using (WebClient client = new WebClient())
				{
					answer = client.DownloadString(url);
				}
				if (!answer.StartsWith("<AnnounceInfo"))
				{
					return null;
				}
				return (AnnounceInfo)new XmlSerializer(typeof(AnnounceInfo)).Deserialize(new StringReader(answer));
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
