using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// Frame around one slider of the voice page and the value box that goes with it.
	/// </summary>
	public class SliderFrame : BorderedPanel
	{
	}
}
