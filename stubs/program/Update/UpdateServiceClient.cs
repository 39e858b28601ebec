// Stand-in for the update check of the licence client (outside code): it asks the update service stand-in
// (stubs/update-server) at the address in the setting AppPreferences.UpdateServiceUrl (this machine by default)
// for the newest release of a product, and hands back what the service answered.
using System;
using System.Net;
using System.Xml;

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
	}
}
