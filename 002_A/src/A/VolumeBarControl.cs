/*
 * Draws a horizontal slider entirely by hand on top of the TrackBar base and turns mouse and
 * arrow-key input into value changes. Value maps linearly to an x position inside a margin of
 * thumbHalfWidth on each side, and painting, tick placement and mouse conversion all share that
 * mapping. Mouse input raises ValueChanging on each change and ValueCommitted once on release,
 * while keys raise only ValueChanging. The vector thumb's path, brushes and pen are built lazily
 * during paint and cached until ResetThumbResources discards them on value change, resize or
 * disposal.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace A
{
	// VolumeBarControl is a TrackBar with additional features:
	//	- Controlled by mouse starting from any location.
	public class VolumeBarControl : TrackBar
	{
		public VolumeBarControl() 
		{
			this.InitializeComponent();

			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// UserPaint hands all drawing to OnPaint, and SupportsTransparentBackColor must be on
			// before BackColor can be set to Transparent.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;

			trackImage = null;
			secondaryTrackImage = null;
			thumbImage = null;
			thumbHoverImage = null;

			thumbHalfWidth = 5;

			dragging = false;

			mouseOver = false;
			valueChangedByMouse = false;
		}

		public event PositionChangingHandler ValueChanging;
		public event PositionChangedHandler ValueCommitted;

		// Properties

		public Image TrackImage
		{
			get { return trackImage; }
			set { trackImage = value; }
		}

		public Image SecondaryTrackImage
		{
			get { return secondaryTrackImage; }
			set { secondaryTrackImage = value; }
		}

		public Image ThumbImage
		{
			get { return thumbImage; }
			set
			{
				thumbImage = value;
				if (thumbImage != null)
				{
					// Keeps the value-to-x margin matched to the image's width; setting null
					// leaves the last half-width in place, with 5 as the starting default.
					thumbHalfWidth = thumbImage.Width / 2;
				}
			}
		}

		public Image ThumbHoverImage
		{
			get { return thumbHoverImage; }
			set { thumbHoverImage = value; }
		}

		public Color TickColor
		{
			get { return tickColor; }
			set { tickColor = value; }
		}

		// Protected Methods

		protected override void OnPaint(PaintEventArgs pe)
		{
			// Ticks, track and thumb are drawn before base.OnPaint and the dotted focus rectangle
			// after it, so the focus cue lies on top, inset one pixel from the edge.
			DrawTicks(pe.Graphics);
			this.DrawTrackAndThumb(pe.Graphics);

			base.OnPaint(pe);

			if (this.Focused)
			{
				using (Pen litePen = new Pen(Color.FromArgb(120, 120, 120), 1.0F))
				{
					litePen.DashStyle = DashStyle.Dot;
					Rectangle rc = this.ClientRectangle;
					rc.Inflate(-1, -1);
					pe.Graphics.DrawRectangle(litePen, rc);
				}
			}
		}

		// Private Fields

		private Color thumbColor = Color.Blue;
		/// <summary>
		/// Half the thumb width, used as a blank margin at each end so the thumb centre at Minimum
		/// and at Maximum stays inside the client area.
		/// </summary>
		private int thumbHalfWidth;

		private Color tickColor = Color.White;

		// Private Methods

		private void DrawTicks(Graphics graphics)
		{
			int tickWidth = 4;

			Color tickColor = TickColor;

			if (!this.Enabled)
			{
				tickColor = Color.DimGray;
			}

			using (Pen tickPen = new Pen(tickColor))
			{
				// Example: width 110, thumbHalfWidth 5, range 0 to 100, and i = 50 give ratio 0.5
				// and x = 100 * 0.5 + 5 = 55, the same spot the thumb takes at that value.
				for (int i = Minimum; i <= Maximum; i += TickFrequency)
				{
					float ratio = (i - Minimum) / (float)(Maximum - Minimum);
					int x = (int)((this.ClientRectangle.Width - thumbHalfWidth * 2) * ratio) + thumbHalfWidth;

					// Ticks sit a quarter of the height below or above the centre line; any other
					// TickStyle draws none.
					if (TickStyle == TickStyle.BottomRight)
					{
						int tickTop = this.ClientRectangle.Height * 3 / 4;
						int tickBottom = tickTop + tickWidth;
						graphics.DrawLine(tickPen, x, tickTop, x, tickBottom);
					}
					else if (TickStyle == TickStyle.TopLeft)
					{
						int tickTop = this.ClientRectangle.Height / 4;
						int tickBottom = tickTop - tickWidth;
						graphics.DrawLine(tickPen, x, tickBottom, x, tickTop);
					}
				}
			}
		}

		private void DrawTrackAndThumb(Graphics graphics)
		{
			int focus = this.ClientRectangle.Height / 2;
			int lineHeight = 0;
			int lineTop = 0;

			// A track image is stretched across the full width, while the drawn track is a 5-pixel
			// gray bar inset by the thumb margin on both sides.
			if (trackImage != null)
			{
				lineTop = focus - trackImage.Height / 2;
				lineHeight = trackImage.Height;
				graphics.DrawImage(trackImage, 0, lineTop, this.ClientRectangle.Width, lineHeight);
			}
			else
			{
				Rectangle rcLine = new Rectangle(thumbHalfWidth, focus - 2, this.ClientRectangle.Width - thumbHalfWidth * 2, 5);
				lineTop = rcLine.Top;
				lineHeight = rcLine.Height;
				graphics.FillRectangle(Brushes.Gray, rcLine);
				graphics.DrawRectangle(Pens.Black, rcLine);
			}

			float ratio = (Value - Minimum) / (float)(Maximum - Minimum);
			int thumbCenter = (int)((this.ClientRectangle.Width - thumbHalfWidth * 2) * ratio) + thumbHalfWidth;

			// Covers the track from the thumb centre to the right edge with translucent black, so
			// only the part left of the thumb keeps its full colour.
			Rectangle rcProgress = new Rectangle(thumbCenter, lineTop, this.ClientRectangle.Width - thumbCenter, lineHeight);
			
			// This brush is created on every paint and disposed after use.
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(180, Color.Black)))
			{
				graphics.FillRectangle(brush, rcProgress);
			}

			int thumbLeft;
			int thumbTop;
			if (thumbImage != null)
			{
				Image img = thumbImage;
				if (mouseOver && thumbHoverImage != null)
				{
					img = thumbHoverImage;
				}

				int thumbHeight = img.Height;
				if (thumbHeight > this.ClientRectangle.Height)
				{
					thumbHeight = this.ClientRectangle.Height;
				}

				thumbLeft = thumbCenter - img.Width / 2;
				thumbTop = focus - thumbHeight / 2;
				graphics.DrawImage(img, thumbLeft, thumbTop, img.Width, thumbHeight);
			}
			else
			{
				System.Drawing.Rectangle drawRect = new Rectangle(0, 0, thumbHalfWidth * 2 - 2, this.ClientRectangle.Height / 2 + 4);

				thumbLeft = thumbCenter - drawRect.Width / 2;
				thumbTop = focus - drawRect.Height / 2;
				drawRect.Offset(thumbLeft, thumbTop);

				bool isTop = TickStyle == TickStyle.TopLeft;

				// The path is built at drawRect the first time and then reused, which is why every
				// value change and resize must reset the cached resources.
				CreateThumbResources(graphics, isTop, drawRect);

				Brush finalBrush = thumbBrush;
				if (mouseOver)
				{
					finalBrush = thumbHoverBrush;
				}

				// Disabled state wins over hover, so a disabled thumb is always gray.
				if (!this.Enabled)
				{
					finalBrush = Brushes.DimGray;
				}

				Pen finalPen = thumbPen;
				if (!this.Enabled)
				{
					finalPen = Pens.DimGray;
				}

				graphics.FillPath(finalBrush, thumbPath);
				graphics.DrawPath(finalPen, thumbPath);
			}
		}

		private void CreateThumbResources(Graphics graphics, bool isTop, System.Drawing.Rectangle bounds)
		{
			// Builds nothing while a path is cached, and nothing when a thumb image is set, since
			// that image is drawn instead.
			if (thumbPath == null)
			{
				if (thumbImage == null)
				{
					thumbPath = this.CreateThumbPath(bounds, isTop, 2);

					if (thumbBrush != null)
					{
						thumbBrush.Dispose();
						thumbBrush = null;
					}
					thumbBrush = new LinearGradientBrush(bounds, thumbColor, thumbColor, 90F);

					if (thumbHoverBrush != null)
					{
						thumbHoverBrush.Dispose();
						thumbHoverBrush = null;
					}
					thumbHoverBrush = new LinearGradientBrush(bounds, thumbColor, thumbColor, 90F);

					ColorBlend blend = new ColorBlend(4);
					Color[] colors = new Color[4];
					int x = 80;
					// Lightens each channel by 80, capped at 255. The default blue (0, 0, 255)
					// becomes (80, 80, 255), and the hover colour below adds 40 more to give (120,
					// 120, 255).
					byte r = (byte)Math.Min(255, thumbColor.R + x);
					byte g = (byte)Math.Min(255, thumbColor.G + x);
					byte b = (byte)Math.Min(255, thumbColor.B + x);
					Color mid = Color.FromArgb(r, g, b);
					colors[0] = thumbColor;
					colors[1] = mid;
					colors[2] = mid;
					colors[3] = thumbColor;
					float[] position = new float[4];
					position[0] = 0.0F;
					// The light band sits between 16% and 24% of the vertical gradient, giving a
					// highlight near the top that fades back to thumbColor by the bottom.
					position[1] = 0.16F;
					position[2] = 0.24F;
					position[3] = 1.0F;
					blend.Colors = colors;
					blend.Positions = position;
					thumbBrush.InterpolationColors = blend;

					r = (byte)Math.Min(255, r + 40);
					g = (byte)Math.Min(255, g + 40);
					b = (byte)Math.Min(255, b + 40);
					Color hl = Color.FromArgb(r, g, b);
					colors[0] = thumbColor;
					colors[1] = hl;
					colors[2] = hl;
					colors[3] = thumbColor;
					blend.Colors = colors;
					thumbHoverBrush.InterpolationColors = blend;

					if (thumbPen != null)
					{
						thumbPen.Dispose();
						thumbPen = null;
					}
					thumbPen = new Pen(thumbColor, 0.5F);
				}
			}
		}

		private GraphicsPath CreateThumbPath(System.Drawing.Rectangle bounds, bool isTop, int radius)
		{
			int size = 2 * radius;
			int midY = bounds.Top + bounds.Height / 2;
			int midX = bounds.Left + bounds.Width / 2;
			System.Drawing.Rectangle rc = new Rectangle(bounds.Location, new Size(size, size));
			GraphicsPath gp = new GraphicsPath();
			if (!isTop)
			{
				// Draws rounded top corners, then straight edges down to a point 2 pixels above
				// the bottom, so the thumb points down toward bottom-right ticks; the isTop branch
				// mirrors this to point up.
				gp.AddArc(rc, 180, 90);
				rc.X = bounds.Right - size;
				gp.AddArc(rc, 270, 90);
				gp.AddLine(bounds.Right, midY, midX, bounds.Bottom - 2);
				gp.AddLine(midX, bounds.Bottom - 2, bounds.Left, midY);
			}
			if (isTop)
			{
				rc.Y = bounds.Bottom - size;
				gp.AddArc(rc, 0, 90);
				rc.X = bounds.Left;
				gp.AddArc(rc, 90, 90);
				gp.AddLine(bounds.Left, midY, midX, bounds.Top + 2);
				gp.AddLine(midX, bounds.Top + 2, bounds.Right, midY);
			}
			gp.CloseFigure();
			return gp;
		}

		private void ResetThumbResources()
		{
			if (thumbPath != null)
			{
				thumbPath.Dispose();
				thumbPath = null;
			}
			if (thumbHoverBrush != null)
			{
				thumbHoverBrush.Dispose();
				thumbHoverBrush = null;
			}
			if (thumbBrush != null)
			{
				thumbBrush.Dispose();
				thumbBrush = null;
			}
			if (thumbPen != null)
			{
				thumbPen.Dispose();
				thumbPen = null;
			}
		}

		private void SetValueFromPoint(int x, int y)
		{
			// Inverse of the paint mapping; y is ignored. Example: width 110, thumbHalfWidth 5 and
			// range 0 to 100 turn x = 60 into ratio 0.55 and value 55, and any x left of 5 or
			// right of 105 clamps to 0 or 100.
			int usableWidth = this.ClientRectangle.Width - thumbHalfWidth * 2;

			float ratio = (x - thumbHalfWidth) / (float)usableWidth;
			if (ratio > 1.0f)
			{
				ratio = 1.0f;
			}
			else if (ratio < 0.0f)
			{
				ratio = 0.0f;
			}
			int newValue = (int)Math.Round((Maximum - Minimum) * ratio + Minimum);
			// Only a real change raises ValueChanging and marks the drag, so that MouseUp will
			// commit.
			if (newValue != Value)
			{
				Value = newValue;
				valueChangedByMouse = true;
				if (ValueChanging != null)
				{
					ValueChanging(this, Value);
				}
				ResetThumbResources();
				Invalidate();
			}
		}

		private void VolumeBar_MouseDown(object sender, MouseEventArgs e)
		{
			// Takes focus so the arrow keys reach ProcessCmdKey, and jumps the value to the click
			// point before dragging starts.
			this.Focus();
			this.SetValueFromPoint(e.X, e.Y);
			dragging = true;
		}

		private void VolumeBar_MouseEnter(object sender, EventArgs e)
		{
			mouseOver = true;
			Invalidate();
		}

		private void VolumeBar_MouseLeave(object sender, EventArgs e)
		{
			mouseOver = false;
			Invalidate();
		}

		private void VolumeBar_MouseMove(object sender, MouseEventArgs e)
		{
			if (dragging)
			{
				// Moves follow the pointer only while the left button is down after a MouseDown on
				// this control.
				if (e.Button == MouseButtons.Left)
				{
					this.SetValueFromPoint(e.X, e.Y);
				}
			}
		}

		private void VolumeBar_MouseUp(object sender, MouseEventArgs e)
		{
			// ValueCommitted fires once per press and release, and only if the mouse actually
			// changed the value; the flag is then cleared for the next drag.
			if (valueChangedByMouse)
			{
				if (ValueCommitted != null)
				{
					ValueCommitted(this, Value);
				}
				valueChangedByMouse = false;
			}
			dragging = false;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool handled = false;

			// Handles only WM_KEYDOWN and WM_SYSKEYDOWN. keyData carries modifiers, so an arrow
			// key pressed with Ctrl or Alt matches no case.
			if (msg.Msg == 0x0100 || msg.Msg == 0x0104)
			{
				switch (keyData)
				{
					case Keys.Left:
					case Keys.Down:
						DecrementValue();
						handled = true;
						break;
					case Keys.Right:
					case Keys.Up:
						IncrementValue();
						handled = true;
						break;
					default:
						break;
				}
			}

			// Any key combination with Alt or Ctrl moves focus to the parent control.
			if ((keyData & Keys.Alt) != 0 ||
				(keyData & Keys.Control) != 0)
			{
				this.Parent.Focus();
			}

			if (handled)
			{
				// Returning true stops the base TrackBar from moving the value a second time for
				// the same arrow key.
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void DecrementValue()
		{
			// Stops at Minimum, but ValueChanging is still raised with the unchanged value.
			// Keyboard changes never set valueChangedByMouse, so no ValueCommitted follows.
			if (Value > Minimum)
			{
				Value--;
			}
			if (ValueChanging != null)
			{
				ValueChanging(this, Value);
			}
			Invalidate();
		}

		private void IncrementValue()
		{
			if (Value < Maximum)
			{
				Value++;
			}
			if (ValueChanging != null)
			{
				ValueChanging(this, Value);
			}
			Invalidate();
		}

		private void VolumeBar_Resize(object sender, EventArgs e)
		{
			ResetThumbResources();
			Invalidate();
		}

		private void VolumeBar_ValueChanged(object sender, EventArgs e)
		{
			ResetThumbResources();
			this.Invalidate();
		}

		private void VolumeBar_EnabledChanged(object sender, EventArgs e)
		{
			Invalidate(true);
		}

		private void VolumeBar_Enter(object sender, EventArgs e)
		{
			// Entering and leaving focus both repaint, so OnPaint adds or removes the dotted focus
			// rectangle.
			Invalidate();
		}

		private void VolumeBar_Leave(object sender, EventArgs e)
		{
			Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				ResetThumbResources();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// VolumeBarControl
			// 
			this.ValueChanged += new EventHandler(this.VolumeBar_ValueChanged);
			this.EnabledChanged += new EventHandler(this.VolumeBar_EnabledChanged);
			this.Enter += new EventHandler(this.VolumeBar_Enter);
			this.Leave += new EventHandler(this.VolumeBar_Leave);
			this.MouseDown += new MouseEventHandler(this.VolumeBar_MouseDown);
			this.MouseEnter += new EventHandler(this.VolumeBar_MouseEnter);
			this.MouseLeave += new EventHandler(this.VolumeBar_MouseLeave);
			this.MouseMove += new MouseEventHandler(this.VolumeBar_MouseMove);
			this.MouseUp += new MouseEventHandler(this.VolumeBar_MouseUp);
			this.Resize += new EventHandler(this.VolumeBar_Resize);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		private Image trackImage;
		private Image secondaryTrackImage;
		private Image thumbImage;
		private Image thumbHoverImage;

		private bool dragging;

		private System.Drawing.Drawing2D.GraphicsPath thumbPath;
		private LinearGradientBrush thumbBrush;
		private LinearGradientBrush thumbHoverBrush;
		private Pen thumbPen;

		private bool mouseOver;
		/// <summary>
		/// Set by SetValueFromPoint and cleared on MouseUp, tying all of one drag's changes to a
		/// single ValueCommitted.
		/// </summary>
		private bool valueChangedByMouse;

		private System.ComponentModel.IContainer components;
	}
}
