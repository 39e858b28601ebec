/*
 * Shows the user either a server-supplied announcement or a local upsell message for a feature
 * type. ShowAnnouncement asks GetAnnounceInfo to POST the type, product code, product version and
 * culture to an announcement URL, retrying once on a second URL. If a response is parsed into
 * AnnounceInfo, it is shown in an AnnouncementDialog. On any failure an InfoForm shows the upsell
 * resource string for that type. IsRegistered separately reports whether the product's status is
 * PSY.Registered.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Windows.Forms;
using ZalriDor.Security.Client.Helpers;

namespace A
{
	public class AnnounceTest
	{
		#region Constructor, Destructor
		public AnnounceTest()
		{
		}
		#endregion Constructor, Destructor
		/// <summary>
		/// The member names are sent as text: ToString gives the "u" value, for example "sfx".
		/// </summary>
		public enum AnnounceType
		{
			msgs,
			sfx,
			bkg,
			audio,
		};
		/// <summary>
		/// Both URL strings pass through NSY.PY with the product code before use.
		/// </summary>
		private static string announceUrl = SJ.MY(32072);
		private static string testAnnounceUrl = SJ.MY(32159);
		public static bool IsRegistered()
		{
			bool retVal = false;
			SSY status = NSY.MY(SingleInstance.ProductCode);
			// Returns true only for PSY.Registered; every other status gives false.
			if (PSY.Registered == status.Status)
			{
				retVal = true;
			}
			return retVal;
		}
		public static void ShowAnnouncement(AnnounceType tType)
		{
			// An exception anywhere, including while the announcement dialog is shown, falls back
			// to the upsell InfoForm in the catch.
			try
			{
				AnnounceInfo udInfo;
				if (GetAnnounceInfo(tType, out udInfo))
				{
					AnnouncementDialog announceMessage = new AnnouncementDialog();
					announceMessage.SetInfo(udInfo);
					DialogResult retDR = announceMessage.ShowDialog();
					announceMessage.Dispose();
				}
				else
				{
					InfoForm announcementform = new InfoForm();
					announcementform.DownloadText = GetUpsellString(tType);
					DialogResult result = announcementform.ShowDialog();
					announcementform.Dispose();
				}
			}
			catch
			{
				InfoForm announcementform = new InfoForm();
				announcementform.DownloadText = GetUpsellString(tType);
				announcementform.ShowDialog();
				announcementform.Dispose();
			}
		}
		/// <summary>
		/// Returns true only when a POST succeeds and VMY parses the reply. Any exception leaves
		/// udInfo null and returns false.
		/// </summary>
		private static bool GetAnnounceInfo(AnnounceType tType, out AnnounceInfo udInfo)
		{
			udInfo = null;
			bool retVal = false;
			udInfo = null;
			try
			{
				NameValueCollection anParms = new NameValueCollection();

				// Form fields: u is the type name, v the product code, r the application version,
				// d the preferred culture name.
				anParms.Add("u", tType.ToString());
				anParms.Add("v", SingleInstance.ProductCode.ToString());
				anParms.Add("r", Application.ProductVersion);
				anParms.Add("d", AppPreferences.Instance.CultureName);

				using (WebClient retHolder = new WebClient())
				{
					string myURL = NSY.PY(SingleInstance.ProductCode, announceUrl);
					byte[] responseBytes;
					try
					{
						// Any failure on the first URL leads to one retry on the test URL. If that
						// also fails, the outer catch returns false.
						responseBytes = retHolder.UploadValues(myURL, "POST", anParms);
					}
					catch
					{
						myURL = NSY.PY(SingleInstance.ProductCode, testAnnounceUrl);
						responseBytes = retHolder.UploadValues(myURL, "POST", anParms);
					}
					string snarfed = Encoding.UTF8.GetString(responseBytes);
					if (!snarfed.Equals(null))
					{
						udInfo = VMY<AnnounceInfo>.YY(snarfed);
						retVal = true;
					}
				}
			}
			catch
			{ }

			return retVal;
		}
		private static string GetUpsellString(AnnounceType tType)
		{
			string retVal = string.Empty;

			// Each enum member maps to its upsell resource; an unknown value returns an empty
			// string.
			switch (tType)
			{
				case AnnounceType.bkg:
					retVal = MorphVOXPro.MyResources.UpsellBkg;
					break;
				case AnnounceType.sfx:
					retVal = MorphVOXPro.MyResources.UpsellSFX;
					break;
				case AnnounceType.msgs:
					retVal = MorphVOXPro.MyResources.UpsellVoices;
					break;
				case AnnounceType.audio:
					retVal = MorphVOXPro.MyResources.UpsellCvtFiles;
					break;
				default:
					break;
			}
			return retVal;
		}
	}
}
