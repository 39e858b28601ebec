// Stand-in for the licence client (outside code: the licence SDK and its licence server, which can't be had
// here). It answers as for a copy that was never bought: no product has a licence, activation and purchase
// are refused (purchases stay unpaid), and a product's trial is counted by the client itself from its own
// first-run record (TrialRecord) and expires after TrialRecord.TrialMinutes. No key, setting or date
// passes it: the record's clock only moves forward, and a record that can't be read counts as expired.
using System;
using System.Drawing;
using System.Windows.Forms;
using A;

namespace ZalriDor.Security.Client.Helpers
{
	public static class NSY
	{
		/// <summary>The licence state of a product.</summary>
		public static SSY MY(int productId)
		{
			TrialRecord record = TrialRecord.Load(productId);
			if (record == null)
			{
				return new SSY(PSY.US_IN_STORE, 0, string.Empty, YSY.None);
			}
			int left = record.MinutesLeft;
			return new SSY(left > 0 ? PSY.Trial : PSY.Expired, left, string.Empty, YSY.Timed);
		}

		/// <summary>
		/// The licence check before a product runs: the first check starts the product's trial; it passes
		/// while the trial lasts. Past it, the check fails and, unless silent, says why.
		/// </summary>
		public static bool MY(int productId, string version, string productName, bool silent, Image icon)
		{
			return Check(productId, productName, !silent);
		}

		/// <summary>The same check for a pack or a background; prompt tells the user when it fails.</summary>
		public static bool YY(int productId, string version, string productName, bool silent, bool prompt)
		{
			return Check(productId, productName, prompt && !silent);
		}

		private static bool Check(int productId, string productName, bool tell)
		{
			TrialRecord record = TrialRecord.Load(productId) ?? TrialRecord.Start(productId);
			if (record.MinutesLeft > 0)
			{
				return true;
			}
			if (tell)
			{
				MessageBox.Show(string.Format("The trial of {0} has ended. This copy has no licence, and it can't be activated or bought here.",
					productName), productName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			return false;
		}

		/// <summary>The about and purchase page: shows the licence state; the purchase is refused (unpaid).</summary>
		public static void MY(IWin32Window owner, string productName, int productId, string version)
		{
			MessageBox.Show(owner, string.Format("{0} {1}{2}{3}{2}Purchasing is not available: this copy stays unpaid.", productName, version,
				Environment.NewLine, TSY.MY(productId)), productName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>The update check: the update service is asked through its client (stubs/program/Update).</summary>
		public static bool MY(int productId, string version, out string newVersion, out string notes, out string extra)
		{
			return UpdateServiceClient.Check(productId, version, out newVersion, out notes, out extra);
		}

		/// <summary>The ad and affiliate ids kept in the product's record (0 when none was saved).</summary>
		public static GMY YY(int productId)
		{
			TrialRecord record = TrialRecord.Load(productId);
			int affiliate = record == null ? 0 : record.Affiliate;
			return new GMY { AdId = affiliate, AdType = affiliate == 0 ? 0 : 1 };
		}

		/// <summary>Saves the affiliate id in the product's record (the trial count is left as it is).</summary>
		public static void YY(int productId, int affiliate, string key)
		{
			TrialRecord record = TrialRecord.Load(productId) ?? TrialRecord.Start(productId);
			record.Affiliate = affiliate;
			record.Save();
		}

		/// <summary>
		/// Deletes the product's licence. There is none on a copy never bought; the trial record is not a
		/// licence and stays, so deleting never starts a trial again.
		/// </summary>
		public static void DeleteLicence(int productId)
		{
		}

		/// <summary>The licence document; empty, as no licence exists.</summary>
		public static string HY(int productId)
		{
			return string.Empty;
		}

		/// <summary>Data the client writes for the program: kept as it is (the client's own encoding is not rebuilt).</summary>
		public static byte[] YY(byte[] data)
		{
			return data;
		}

		/// <summary>Data the client reads for the program: handed back as it is (see YY(byte[])).</summary>
		public static byte[] SY(byte[] data)
		{
			return data;
		}

		/// <summary>A help address with the product id.</summary>
		public static string SY(int productId, string path)
		{
			return WithQuery(path, "product=" + productId);
		}

		/// <summary>An announcement address with the product id.</summary>
		public static string PY(int productId, string url)
		{
			return WithQuery(url, "product=" + productId);
		}

		/// <summary>An address with the product id and version filled in.</summary>
		public static string WY(int productId, string version, string text)
		{
			return WithQuery(text, "product=" + productId + "&version=" + Uri.EscapeDataString(version ?? string.Empty));
		}

		private static string WithQuery(string address, string query)
		{
			address = address ?? string.Empty;
			return address + (address.Contains("?") ? "&" : "?") + query;
		}
	}
}
