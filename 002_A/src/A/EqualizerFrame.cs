using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// Frame around the equalizer's band sliders on the voice page.
	/// </summary>
	public class EqualizerFrame : BorderedPanel
	{
	}
}
