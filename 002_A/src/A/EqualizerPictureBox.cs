using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// Picture of the equalizer curve on the equalizer-preset dialog: an image button that can be
	/// pressed (Checked) and dragged (AllowDrag), both off on that dialog.
	/// </summary>
	public class EqualizerPictureBox : PictureBox
	{
		public bool AllowDrag { get; set; }

		public bool Checked { get; set; }
	}
}
