namespace A
{
	/// <summary>
	/// Settings of the sound-effect, background, quick-key and pack jobs that the shared settings don't hold.
	/// </summary>
	public partial class AppPreferences
	{
		/// <summary>
		/// Where the sound-effect pack service answers; this machine's pack server stand-in by default.
		/// </summary>
		public string SfxServiceAddress
		{
			get
			{
				string url = GetString("SfxServiceAddress");
				return string.IsNullOrEmpty(url) ? "http://127.0.0.1:8933/sfx/DownloadService.asmx" : url;
			}
			set { SetValue("SfxServiceAddress", value); }
		}

		/// <summary>
		/// Where the background pack service answers; the program's own service address by default.
		/// </summary>
		public string BackgroundServiceAddress
		{
			get
			{
				string url = GetString("BackgroundServiceAddress");
				return string.IsNullOrEmpty(url) ? SJ.MY(4589) : url;
			}
			set { SetValue("BackgroundServiceAddress", value); }
		}
	}
}
