// Stand-in for the licence client's records (outside code, the licence SDK's helpers): the licence state
// of a product (SSY, PSY, YSY), its ad and affiliate ids (GMY) and an announcement (AnnounceInfo).
namespace ZalriDor.Security.Client.Helpers
{
	/// <summary>Licence states of a product.</summary>
	public enum PSY
	{
		/// <summary>Not bought: on sale in the store, no trial started.</summary>
		US_IN_STORE,
		Trial,
		Expired,
		Licensed,
		Purchased,
		Activated,
		Registered,
		Subscription,
		NotConnected,
		Offline
	}

	/// <summary>Kinds of licence: none, or timed (a trial or a subscription).</summary>
	public enum YSY
	{
		None,
		Timed
	}

	/// <summary>The licence state of a product as the client knows it.</summary>
	public class SSY
	{
		public PSY Status { get; }
		public int MinutesLeft { get; }
		/// <summary>The licensed user; empty without a licence.</summary>
		public string User { get; }
		public YSY ActType { get; }

		public SSY(PSY status, int minutesLeft, string user, YSY actType)
		{
			Status = status;
			MinutesLeft = minutesLeft;
			User = user;
			ActType = actType;
		}
	}

	/// <summary>The ad and affiliate ids the client sends with purchase and update addresses.</summary>
	public class GMY
	{
		public int AdId { get; set; }
		public int AdType { get; set; }
	}

	/// <summary>An announcement: shown in the embedded view, or opened in the browser.</summary>
	public class AnnounceInfo
	{
		public bool UseEmbedded { get; set; }
		public string EmbeddedUrl { get; set; }
		public string BrowserUrl { get; set; }
	}
}
