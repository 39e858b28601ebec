using System.Drawing;
using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// Panel framed by a one-pixel line in BorderColor (the preset-modified banner, the effect group of the voice page).
	/// </summary>
	public class BorderedPanel : Panel
	{
		private Color borderColor = Color.Gray;

		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Pen pen = new Pen(borderColor))
			{
				e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}
		}
	}
}
