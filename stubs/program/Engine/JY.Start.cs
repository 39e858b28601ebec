// Engine stand-in (see JY.cs): the two calls the main window's start makes that the core has under other types.
namespace A
{
	public partial class JY
	{
		/// <summary>Sets the playback format; the main window passes the stored sample rate, a double.</summary>
		public void MY(double sampleRate, int bits, int channels)
		{
			MY((float)sampleRate, bits, channels);
		}

		/// <summary>The morph threshold, as the main window hands it on when it starts the engine.</summary>
		public void MY(int threshold)
		{
			YY(threshold);
		}
	}
}
