namespace A
{
	/// <summary>
	/// Settings of the add-on, remote-control and help-menu jobs that the shared settings don't hold.
	/// </summary>
	public partial class AppPreferences
	{
		/// <summary>
		/// Where the update service answers; this machine's update service stand-in by default.
		/// </summary>
		public string UpdateServiceUrl
		{
			get
			{
				string url = GetString("UpdateServiceUrl");
				return string.IsNullOrEmpty(url) ? "http://127.0.0.1:8931/" : url;
			}
			set { SetValue("UpdateServiceUrl", value); }
		}
	}
}
