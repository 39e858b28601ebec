// Stand-in for the Windows call gdi32 CreateRoundRectRgn that the name prompt's other half declared: it answers
// the region of a rectangle with rounded corners. Here the region is made by System.Drawing, whose region handle
// Region.FromHrgn takes back.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace A
{
	public partial class NamePromptDialog
	{
		private static IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int width, int height)
		{
			using (GraphicsPath path = new GraphicsPath())
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				path.AddArc(left, top, width, height, 180, 90);
				path.AddArc(right - width, top, width, height, 270, 90);
				path.AddArc(right - width, bottom - height, width, height, 0, 90);
				path.AddArc(left, bottom - height, width, height, 90, 90);
				path.CloseFigure();
				return new Region(path).GetHrgn(graphics);
			}
		}
	}
}
