// Stand-in for the Windows-only embedded browser control Microsoft.Toolkit.Forms.UI.Controls.WebView (it needs
// the Windows web engine, which can't be had here). It shows no page: Navigate keeps the address, which the
// control draws as text on a blank page, so the announcement window shows what it was asked to open.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Toolkit.Forms.UI.Controls
{
	public class WebView : Control, ISupportInitialize
	{
		private string address = string.Empty;

		public WebView()
		{
			BackColor = Color.White;
			ForeColor = Color.Black;
		}

		public void Navigate(string source)
		{
			address = source ?? string.Empty;
			Invalidate();
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			TextRenderer.DrawText(e.Graphics, address, Font, ClientRectangle, ForeColor, TextFormatFlags.WordBreak);
		}
	}
}
