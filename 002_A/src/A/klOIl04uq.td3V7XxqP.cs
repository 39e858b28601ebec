/*
 * Draws a vertical scroll bar and turns mouse input into changes of its value, which is kept
 * between 0 and Maximum minus LargeChange. The painting code, the mouse handlers and JumpTo each
 * compute the thumb's place and height the same way: Value/Maximum and LargeChange/Maximum, scaled
 * over the track between the two arrow areas. OnPaint draws with gradient shapes unless all core
 * skin images are set, in which case it draws the images. MouseDown picks a region, runs its
 * action once and starts a repeating timer whose handler replays the action kept in scrollAction
 * until MouseUp resets it, while a thumb press lets MouseMove drag through JumpTo. Each
 * user-driven change raises ValueChanged with the sender and the action; ButtonTreeNode at the end
 * adds a click event to a tree node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Timers;

namespace A
{
	/// <summary>What moved the scroll bar (MorphScrollBar.ValueChanged): none, thumb, line up/down, page up/down.</summary>
	public enum ScrollAction
	{
		/// <summary>
		/// MY is the idle value set on mouse up, NY marks a thumb drag or jump, YY and SY are set
		/// by the arrow steps, and PY and KY by the page steps; the timer handler repeats only the
		/// last four.
		/// </summary>
		MY,
		NY,
		YY,
		SY,
		PY,
		KY
	}

	/// <summary>
	/// Summary description for MorphScrollBar.
	/// </summary>
	public class MorphScrollBar : System.Windows.Forms.Control
	{
		/// <summary>
		/// Backing delegate for ValueChanged; the scroll methods invoke it directly with this
		/// control and the current action.
		/// </summary>
		private ScrollValueChangedHandler valueChanged;

		/// <summary>
		/// Top of the visible range, in the same units as maximum; the setters and scroll methods
		/// clamp it to 0..maximum - largeChange.
		/// </summary>
		private int scrollValue;
		private int maximum;
		private int largeChange;
		/// <summary>
		/// Height in pixels of each arrow area at the top and bottom; the thumb moves only in the
		/// track between them.
		/// </summary>
		private int trackButtonSize;
		private int smallChange = 5;
		/// <summary>
		/// Hover and press flags, written by the mouse handlers and read only while painting to
		/// pick colours or state images.
		/// </summary>
		private bool upButtonOver;
		private bool downButtonOver;
		private bool thumbOver;
		private bool upButtonClicked;
		private bool downButtonClicked;
		private bool thumbClicked;
		private Color upButtonColor;
		private Color trackerColor;
		private Color arrowColor;

		/// <summary>
		/// Skin images; DrawButtons_2 uses them, and the plain gradient style is drawn unless the
		/// six core images are all set.
		/// </summary>
		private Image imageUpButton;
		private Image imageUpButtonOver;
		private Image imageUpButtonClick;
		private Image imageDownButton;
		private Image imageDownButtonOver;
		private Image imageDownButtonClick;
		private Image imageTracker;
		private Image imageTrackerTop;
		private Image imageTrackerBottom;
		private Image imageThumb;
		private Image imageThumbOver;
		private Image imageThumbClick;

		/// <summary>
		/// Last action started by a press; the timer handler replays it, and NY tells MouseMove
		/// that a thumb drag is under way.
		/// </summary>
		private ScrollAction scrollAction;
		/// <summary>
		/// Created in InitializeComponent; it raises Elapsed on the control's thread because its
		/// SynchronizingObject is the control.
		/// </summary>
		private System.Timers.Timer scrollTimer;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MorphScrollBar()
		{
			upButtonColor = System.Drawing.SystemColors.Control;
			trackerColor = System.Drawing.SystemColors.ControlLight;
			arrowColor = System.Drawing.SystemColors.WindowText;
			// Creates the timer and hooks the mouse handlers before the default values below are
			// assigned.
			InitializeComponent();

			// SupportsTransparentBackColor must be set before BackColor becomes Transparent, since
			// Windows Forms rejects a transparent back colour otherwise; double buffering keeps
			// the frequent Invalidate calls from flickering.
			SetStyle( ControlStyles.DoubleBuffer |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.Selectable |
				ControlStyles.SupportsTransparentBackColor,
				true);
			this.BackColor = Color.Transparent;

			valueChanged = null;
			scrollValue = 0;
			// With these defaults Value can range from 0 to 70.
			maximum = 100;
			largeChange = 30;
			trackButtonSize = 16;
			imageUpButton = null;
			imageUpButtonOver = null;
			imageUpButtonClick = null;
			imageDownButton = null;
			imageDownButtonOver = null;
			imageDownButtonClick = null;
			imageTracker = null;
			imageTrackerTop = null;
			imageTrackerBottom = null;
			imageThumb = null;
			imageThumbOver = null;
			imageThumbClick = null;
			scrollAction = ScrollAction.MY;

			upButtonOver = false;
			downButtonOver = false;
			thumbOver = false;
			upButtonClicked = false;
			downButtonClicked = false;
			thumbClicked = false;
		}

		/// <summary>
		/// Called when the thumb movement changes
		/// </summary>
		public event ScrollValueChangedHandler ValueChanged
		{
			// Lock-free subscribe: the delegate is combined and swapped in with CompareExchange,
			// and the loop retries if another thread changed the field between the read and the
			// swap.
			add
			{
				ScrollValueChangedHandler original;
				ScrollValueChangedHandler current = valueChanged;
				do
				{
					original = current;
					ScrollValueChangedHandler combined = (ScrollValueChangedHandler) System.Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref valueChanged, combined, original);
				}
				while (current != (object) original);
			}
			// Same compare-and-retry loop as add, using Delegate.Remove.
			remove
			{
				ScrollValueChangedHandler original;
				ScrollValueChangedHandler current = valueChanged;
				do
				{
					original = current;
					ScrollValueChangedHandler combined = (ScrollValueChangedHandler) System.Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref valueChanged, combined, original);
				}
				while (current != (object) original);
			}
		}

		public int Value
		{
			get { return scrollValue; }
			set 
			{ 
				// Clamped low first, then high: with Maximum 100 and LargeChange 30, setting 90
				// gives 70 and setting -5 gives 0. This setter repaints but does not raise
				// ValueChanged.
				scrollValue = value;
				if( scrollValue < 0 )
					scrollValue = 0;
				if( scrollValue > maximum - largeChange )
					scrollValue = maximum - largeChange;
				this.Invalidate();
			}
		}

		public int Maximum
		{
			get { return maximum; }
			set
			{
				// LargeChange is re-applied before Value so the value is clamped against the
				// already adjusted thumb size: Maximum 100 to 20 turns LargeChange 30 into 20 and
				// Value 50 into 0.
				maximum = value;
				LargeChange = largeChange;
				Value = scrollValue;
			}
		}

		/// <summary>
		/// Size of the thumb
		/// </summary>
		public int LargeChange
		{
			get	{ return largeChange;}
			set
			{
				largeChange = value;
				// Checked when LargeChange is set, and again when Maximum is set.
				if( largeChange > maximum )
					largeChange = maximum;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Step of the arrow buttons
		/// </summary>
		public int SmallChange
		{
			// No range check; ScrollUp and ScrollDown add or subtract it once per call.
			get { return smallChange; }
			set { smallChange = value; }
		}

		/// <summary>
		/// Used in every geometry calculation, but setting it does not repaint.
		/// </summary>
		public int TrackButtonSize
		{
			get	{ return trackButtonSize;}
			set{trackButtonSize = value;}
		}

		/// <summary>
		/// None of the image setters repaint; a new image shows at the next paint.
		/// </summary>
		public Image ImageUpButton
		{
			get{return imageUpButton;}
			set{imageUpButton = value;}
		}

		public Image ImageUpButtonOver
		{
			get{return imageUpButtonOver;}
			set{imageUpButtonOver = value;}
		}

		public Image ImageUpButtonClick
		{
			get{return imageUpButtonClick;}
			set{imageUpButtonClick = value;}
		}

		public Image ImageDownButton
		{
			get{return imageDownButton;}
			set{imageDownButton = value;}
		}

		public Image ImageDownButtonOver
		{
			get{return imageDownButtonOver;}
			set{imageDownButtonOver = value;}
		}

		public Image ImageDownButtonClick
		{
			get{return imageDownButtonClick;}
			set{imageDownButtonClick = value;}
		}

		public Image ImageTracker
		{
			get{return imageTracker;}
			set{imageTracker = value;}
		}

		public Image ImageTrackerTop
		{
			get{return imageTrackerTop;}
			set{imageTrackerTop = value;}
		}

		public Image ImageTrackerBottom
		{
			get{return imageTrackerBottom;}
			set{imageTrackerBottom = value;}
		}

		public Image ImageThumb
		{
			get{return imageThumb;}
			set{imageThumb = value;}
		}

		public Image ImageThumbOver
		{
			get{return imageThumbOver;}
			set{imageThumbOver = value;}
		}

		public Image ImageThumbClick
		{
			get{return imageThumbClick;}
			set{imageThumbClick = value;}
		}

		/// <summary>
		/// upButtonColor is the base of every gradient shape, the arrow buttons and the plain thumb
		/// alike; Refresh repaints at once rather than waiting for the next paint.
		/// </summary>
		public Color UpButtonColor
		{
			get { return upButtonColor; }
			set 
			{ 
				upButtonColor = value; 
				this.Refresh();
			}
		}

		public Color TrackerColor
		{
			get { return trackerColor; }
			set 
			{ 
				trackerColor = value; 
				this.Refresh();
			}
		}

		public Color ArrowColor
		{
			get { return arrowColor; }
			set 
			{ 
				arrowColor = value;
				this.Refresh();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The timer is stopped before it is disposed so no further Elapsed calls reach the
				// control.
				if(scrollTimer != null)
				{
					scrollTimer.Stop();
					scrollTimer.Dispose();
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code generated by the Windows Control Designer
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(){
            scrollTimer = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)scrollTimer).BeginInit();
			//
			// scrollTimer
			//
			this.scrollTimer.AutoReset = false;
			this.scrollTimer.SynchronizingObject = this;
			this.scrollTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.ScrollTimer_Elapsed);
			//
			// ScrollBar
			//
			this.TabStop = false;
			this.MouseUp += new System.Windows.Forms.MouseEventHandler( ScrollBar_MouseUp );
			this.MouseMove += new System.Windows.Forms.MouseEventHandler( ScrollBar_MouseMove );
			this.MouseLeave += new System.EventHandler( ScrollBar_MouseLeave );
			this.MouseDown += new System.Windows.Forms.MouseEventHandler( ScrollBar_MouseDown );
			((System.ComponentModel.ISupportInitialize)(this.scrollTimer)).EndInit();
		}
		
		#endregion

		protected override void OnPaint(PaintEventArgs pe)
		{
			// The image style is used only when all core images, the tracker caps included, are
			// present. Hover and click images are optional: DrawButtons_2 keeps the plain image
			// for a state whose image is not set.
			if( imageTracker == null ||
				imageTrackerTop == null ||
				imageTrackerBottom == null ||
				imageThumb == null ||
				imageUpButton == null ||
				imageDownButton == null )
			{
				DrawButtons( pe.Graphics );
			}
			else
			{
				//Use new drawing style
				this.DrawButtons_2( pe.Graphics );
			}
			// Calling the base class OnPaint
			base.OnPaint(pe);
		}
		
		/// <summary>
		/// Draw the buttons and tracker
		/// </summary>
		private void DrawButtons( Graphics g )
		{
			// Width and height are reduced by one because GDI+ rectangle outlines cover Width + 1
			// pixels, which keeps the border inside the control.
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle clientR = this.ClientRectangle;
			clientR.Width -= 1;
			clientR.Height -= 1;
			//Draw the track background
			FillTrackerRectangle( g, clientR );

			//The height of the tracker button will be scaled based on the
			//dimensions of the scroll bar.. but only after the button is 
			//drawn to maintain a static size..
			int buttonArea = this.ClientRectangle.Height - trackButtonSize * 2;
			// Example: a 200-pixel control with 16-pixel arrow areas has a 168-pixel track; Value
			// 35 of 100 puts the thumb at 0.35 × 168 + 16 = 58, and LargeChange 30 makes it 50
			// pixels high, never below 6.
			int buttonPos = (int)( (scrollValue / (float)maximum) * buttonArea + trackButtonSize );
			int buttonHeight = (int)( (largeChange / (float)maximum) * buttonArea);
			buttonHeight = Math.Max( buttonHeight, 6 );

			//Draw the tracker itself
			if( buttonHeight < buttonArea ) //Only paint if more items are available
			{
				Rectangle trackerR = new Rectangle( 0, buttonPos, clientR.Width, buttonHeight );
				FillRoundRectangle( g, trackerR, 0, false, 0.3f );
			}

			//Draw the up arrow button
			Rectangle trackButtonR = new Rectangle( 0, 0, clientR.Width, trackButtonSize - 1 );
			// Angle 90 gives a vertical gradient, and 0.12 is the width of the plain middle band
			// passed to FillRoundRectangle.
			FillRoundRectangle( g, trackButtonR, 90, false, 0.12f );

			Color upArrowColor = this.arrowColor;
			// Hover lightens the arrow by 40 per channel, capped at 255, so a black arrow becomes
			// (40, 40, 40).
			if( upButtonOver == true )
			{
				byte rNew = (byte) Math.Min( 255, arrowColor.R + 40 );
				byte gNew = (byte) Math.Min( 255, arrowColor.G + 40 );
				byte bNew = (byte) Math.Min( 255, arrowColor.B + 40 );
				upArrowColor = Color.FromArgb( rNew, gNew, bNew );
			}
			
			Brush upArrowBrush = new SolidBrush( upArrowColor );
			// The button is shrunk by one pixel on each side, then the triangle's two lower
			// corners and upper tip are placed inside it, pointing up.
			trackButtonR.Inflate( -1, -1 );
			PointF[] pts = new PointF[3];
			pts[0] = new PointF( trackButtonR.Left + 2, (float)trackButtonR.Bottom - 5 ); 
			pts[1] = new PointF( (float)trackButtonR.Width / 2 + 1, (float)trackButtonR.Top + 4 );
			pts[2] = new PointF( (float)trackButtonR.Right - 2, (float)trackButtonR.Bottom - 5 );
			g.FillPolygon( upArrowBrush, pts );

			//Draw the down arrow button
			Rectangle downButtonR = new Rectangle( 0, clientR.Height - trackButtonSize, clientR.Width, trackButtonSize - 1 );
			FillRoundRectangle( g, downButtonR, 90, false, 0.12f );


			Color downArrowColor = this.arrowColor;
			if( downButtonOver == true )
			{
				byte rNew = (byte) Math.Min( 255, arrowColor.R + 40 );
				byte gNew = (byte) Math.Min( 255, arrowColor.G + 40 );
				byte bNew = (byte) Math.Min( 255, arrowColor.B + 40 );
				downArrowColor = Color.FromArgb( rNew, gNew, bNew );
			}

			Brush downArrowBrush = new SolidBrush( downArrowColor );
			PointF[] pts2 = new PointF[3];
			downButtonR.Inflate( -1, -1 );
			// Mirrors the up arrow: the two corners sit near the top and the tip near the bottom,
			// pointing down.
			pts2[0] = new PointF( downButtonR.Left + 2, downButtonR.Top + 5 ); 
			pts2[1] = new PointF( (float)downButtonR.Width / 2 + 1, downButtonR.Bottom - 4 );
			pts2[2] = new PointF( downButtonR.Right - 2, downButtonR.Top + 5 );
			g.FillPolygon( downArrowBrush, pts2 );

			upArrowBrush.Dispose();
			downArrowBrush.Dispose();

			// Restored so later drawing on the same Graphics is not antialiased.
			g.SmoothingMode = SmoothingMode.Default;
		}

		/// <summary>
		/// Fills a rounded rectangle with a given gradient
		/// </summary>
		private void FillRoundRectangle( Graphics g, Rectangle r, float angle, bool reverse, float highlightPercent )
		{
			// The path's corners are rounded by the helper with a value of 3, and the gradient
			// runs lightened colour, base colour, base colour, lightened colour, or the reverse
			// order with a smaller lift of 30 instead of 80.
			GraphicsPath p = RoundedPathHelper.GetRoundedPath( r, 3 );
			LinearGradientBrush brush = new LinearGradientBrush( r, this.upButtonColor, this.upButtonColor, angle );
			ColorBlend colorBlend = new ColorBlend(4);
			Color[] colors = new Color[ 4 ];
			int highlightAdd = 80;
			if( reverse == true )
				highlightAdd = 30;

			byte rNew = (byte) Math.Min( 255, this.upButtonColor.R + highlightAdd );
			byte gNew = (byte) Math.Min( 255, this.upButtonColor.G + highlightAdd );
			byte bNew = (byte) Math.Min( 255, this.upButtonColor.B + highlightAdd );
			Color lightC = Color.FromArgb( rNew, gNew, bNew );

			if( reverse == true )
			{
				colors[ 0 ] = this.upButtonColor;
				colors[ 1 ] = lightC;
				colors[ 2 ] = lightC;
				colors[ 3 ] = this.upButtonColor;
			}
			else
			{
				colors[ 0 ] = lightC;
				colors[ 1 ] = this.upButtonColor;
				colors[ 2 ] = this.upButtonColor;
				colors[ 3 ] = lightC;
			}


			// Centres the band of the two middle stops: a highlightPercent of 0.3 gives stops at
			// 0, 0.35, 0.65 and 1; the positions do not depend on reverse.
			float posStart = 0.5f - highlightPercent / 2;
			float posEnd = 0.5f + highlightPercent / 2;
			float[] positions = new float[ 4 ];
			if( reverse == true )
			{
				positions[ 0 ] = 0.0f;
				positions[ 1 ] = posStart;
				positions[ 2 ] = posEnd;
				positions[ 3 ] = 1.0f;
			}
			else
			{
				positions[ 0 ] = 0.0f;
				positions[ 1 ] = posStart;
				positions[ 2 ] = posEnd; 
				positions[ 3 ] = 1.0f;
			}

			colorBlend.Colors = colors;
			colorBlend.Positions = positions;
			brush.InterpolationColors = colorBlend;
			Color editColor = upButtonColor;
			byte rEdit = (byte) Math.Max( 0, editColor.R - 20 );
			byte gEdit = (byte) Math.Max( 0, editColor.G - 20 );
			byte bEdit = (byte) Math.Max( 0, editColor.B - 20 );
			// The outline is the base colour darkened by 20 per channel, floored at 0.
			Pen borderPen = new Pen( Color.FromArgb( rEdit, gEdit, bEdit ), 0.5f );
			g.FillPath( brush, p );
			g.DrawPath( borderPen, p );

			brush.Dispose();
			borderPen.Dispose();
			p.Dispose();
		}

		private void FillTrackerRectangle( Graphics g, Rectangle r )
		{
			// Shrinking by trackButtonSize at top and bottom limits the track fill to the area
			// between the arrow buttons; angle 0 makes the gradient run left to right, towards a
			// colour 20 lighter.
			r.Inflate( 0, -this.trackButtonSize );
			LinearGradientBrush brush = new LinearGradientBrush( r, this.trackerColor, this.trackerColor, 0f );
			ColorBlend colorBlend = new ColorBlend(2);
			Color[] colors = new Color[ 2 ];
			int highlightAdd = 20;
			byte rNew = (byte) Math.Min( 255, this.trackerColor.R + highlightAdd );
			byte gNew = (byte) Math.Min( 255, this.trackerColor.G + highlightAdd );
			byte bNew = (byte) Math.Min( 255, this.trackerColor.B + highlightAdd );
			Color lightC = Color.FromArgb( rNew, gNew, bNew );

			colors[ 0 ] = this.trackerColor;
			colors[ 1 ] = lightC;

			float[] positions = new float[ 2 ];
			positions[ 0 ] = 0.0f;
			positions[ 1 ] = 1.0f;

			colorBlend.Colors = colors;
			colorBlend.Positions = positions;
			brush.InterpolationColors = colorBlend;
			Color editColor = trackerColor;
			byte rEdit = (byte) Math.Max( 0, editColor.R - 20 );
			byte gEdit = (byte) Math.Max( 0, editColor.G - 20 );
			byte bEdit = (byte) Math.Max( 0, editColor.B - 20 );
			Pen borderPen = new Pen( Color.FromArgb( rEdit, gEdit, bEdit ), 0.5f );
			g.FillRectangle( brush, r );
			g.DrawRectangle( borderPen, r );

			brush.Dispose();
			borderPen.Dispose();
		}

		private void DrawButtons_2( Graphics g )
		{
			// Each image is centred horizontally by its own width; the tracker is drawn as a top
			// cap, a bottom cap and a middle stretched between them.
			int xPos = ( this.ClientRectangle.Width - imageTracker.Width ) / 2;

			g.DrawImage( imageTrackerTop, xPos, 0,
				imageTrackerTop.Width, imageTrackerTop.Height );

			g.DrawImage( imageTrackerBottom, xPos, this.ClientRectangle.Height - imageTrackerBottom.Height,
				imageTrackerBottom.Width, imageTrackerBottom.Height );

			int yPos = imageTrackerTop.Height;
            // The extra pixel makes the stretched middle overlap the bottom cap by one pixel so no
            // gap shows.
            int height = this.ClientRectangle.Height - imageTrackerTop.Height - imageTrackerBottom.Height + 1;
			g.DrawImage( imageTracker, xPos, yPos, imageTracker.Width, height );



			//Up button: 
			//Draw the correct image depending upon state
			Image image = this.imageUpButton;
			// A pressed image wins over a hover image, and a missing state image falls back to the
			// plain one.
			if( upButtonClicked == true && this.imageUpButtonClick != null )
				image = this.imageUpButtonClick;
			else if( upButtonOver == true && this.imageUpButtonOver != null )
				image = this.imageUpButtonOver;
			xPos = ( this.ClientRectangle.Width - image.Width ) / 2;
			g.DrawImage( image, xPos, 0, image.Width, image.Height );


			//Down button: 
			//Draw the correct image depending upon state
			image = this.imageDownButton;
			if( downButtonClicked == true && this.imageDownButtonClick != null )
				image = this.imageDownButtonClick;
			else if( downButtonOver == true && this.imageDownButtonOver != null )
				image = this.imageDownButtonOver;
			xPos = ( this.ClientRectangle.Width - image.Width ) / 2;
			g.DrawImage( image, xPos, this.ClientRectangle.Height - image.Height, image.Width, image.Height );

			//The height of the tracker button will be scaled based on the
			//dimensions of the scroll bar.. but only after the button is 
			//drawn to maintain a static size..
			int buttonArea = this.ClientRectangle.Height - trackButtonSize * 2;
			int buttonPos = (int)( (scrollValue / (float)maximum) * buttonArea + trackButtonSize );
			// Here the thumb is two pixels taller than the computed share and at least 10 high;
			// with Maximum 1000 and LargeChange 10 over 168 pixels the share is 1, so it grows to
			// 10 and moves up 3.
			int buttonHeight = (int)( (largeChange / (float)maximum) * buttonArea) + 2;
			if( buttonHeight < 10 )
			{
				buttonPos -= 3;
                buttonHeight = 10;
			}

			//The thumb button
			image = this.imageThumb;
			if( thumbClicked == true && this.imageThumbClick != null )
				image = this.imageThumbClick;
			else if( thumbOver == true && this.imageThumbOver != null )
				image = this.imageThumbOver;
			Rectangle scrollRect = new Rectangle( 0, buttonPos, this.ClientRectangle.Width, buttonHeight );
			xPos = ( this.ClientRectangle.Width - image.Width ) / 2;
			//Create a rect for the top
			Rectangle thumbRect = new Rectangle( 0, 0, image.Width, 8 );
			Rectangle drawRect = new Rectangle( xPos, scrollRect.Top, image.Width, 6 );
			g.DrawImage( image, drawRect, thumbRect, GraphicsUnit.Pixel );
			//Create a rect for the bottom
			thumbRect = new Rectangle( 0, image.Height - 6, image.Width, 6 );
			drawRect = new Rectangle( xPos, scrollRect.Height - thumbRect.Height + scrollRect.Top, image.Width, 6 );
			g.DrawImage( image, drawRect, thumbRect, GraphicsUnit.Pixel );
			//Create a rect for the center
			thumbRect = new Rectangle( 0, 6, image.Width, image.Height - 12 );
			if( thumbRect != Rectangle.Empty )
			{
				// For a 50-pixel thumb the middle slice covers 38 pixels starting 6 below its top.
				int scroll = scrollRect.Height - 12;
				drawRect = new Rectangle( xPos, scrollRect.Top + 6, image.Width, scroll);
				g.DrawImage( image, drawRect, thumbRect, GraphicsUnit.Pixel );
			}
		}

		private void ScrollBar_MouseDown(object sender, MouseEventArgs e)
		{
			// Press flags are cleared first so only the region hit below is shown as pressed.
			this.upButtonClicked = false;
			this.downButtonClicked = false;
			this.thumbClicked = false;

			int buttonArea = this.ClientRectangle.Height - trackButtonSize * 2;
			int buttonPos = (int)( (scrollValue / (float)maximum) * buttonArea + trackButtonSize );
			// Thumb geometry is recomputed from the current value so the hit test matches what was
			// last painted, with the same 10-pixel minimum and 3-pixel shift.
			int buttonHeight = (int)( (largeChange / (float)maximum) * buttonArea) + 1;
			if( buttonHeight < 10 )
			{
				buttonPos -= 3;
                buttonHeight = 10;
			}

			//Find where we clicked
			Rectangle buttonRUp = new Rectangle( 0, 0, ClientRectangle.Width, trackButtonSize );
			Rectangle buttonRDown = new Rectangle( 0, ClientRectangle.Height - trackButtonSize, ClientRectangle.Width, trackButtonSize );
			Rectangle buttonR = new Rectangle( 0, buttonPos, ClientRectangle.Width, buttonHeight );
			// Regions are tested in order: up arrow, down arrow, thumb, then the track above the
			// thumb for page up, and anything else for page down.
			if( buttonRUp.Contains( new Point( e.X, e.Y ) ) == true )
			{
				this.upButtonClicked = true;
				this.ScrollUp();
				// The action runs once at once; AutoReset makes the timer repeat it at its default
				// interval until MouseUp stops it.
				this.scrollTimer.Enabled = true;
				this.scrollTimer.AutoReset = true;
				this.scrollTimer.Start();
			}
			else if( buttonRDown.Contains( new Point( e.X, e.Y ) ) == true )
			{
				this.downButtonClicked = true;
				this.ScrollDown();
				this.scrollTimer.Enabled = true;
				this.scrollTimer.AutoReset = true;
				this.scrollTimer.Start();
			}
			else if( buttonR.Contains( new Point( e.X, e.Y ) ) == true )
			{
				this.thumbClicked = true;
				// A thumb press only records the drag; MouseMove then moves the value while the
				// left button stays down.
				this.scrollAction = ScrollAction.NY;
			}
			else if( e.Y < buttonR.Top )
			{
				this.ScrollPageUp();
				this.scrollTimer.Enabled = true;
				this.scrollTimer.AutoReset = true;
				this.scrollTimer.Start();
			}
			else
			{
				this.ScrollPageDown();
				this.scrollTimer.Enabled = true;
				this.scrollTimer.AutoReset = true;
				this.scrollTimer.Start();
			}
		}

		/// <summary>
		/// Scroll up a single increment
		/// </summary>
		private void ScrollUp()
		{
			// The action is stored first so each timer tick repeats this same step; ValueChanged
			// is raised even when the value is already at 0.
			this.scrollAction = ScrollAction.YY;
			// One small change (SmallChange, 5 by default) per tick, clamped at 0.
			this.scrollValue -= this.smallChange;
			if( this.scrollValue < 0 )
				this.scrollValue = 0;

			if( this.valueChanged != null )
				this.valueChanged( this, this.scrollAction );
			this.Invalidate();
		}

		private void ScrollDown()
		{
			this.scrollAction = ScrollAction.SY;
			// Clamped at maximum - largeChange: 68 + 5 becomes 70 with the defaults.
			this.scrollValue += this.smallChange;
			if( this.scrollValue > this.maximum - this.largeChange )
				this.scrollValue = this.maximum - this.largeChange;

			if( this.valueChanged != null )
				this.valueChanged( this, this.scrollAction );
			this.Invalidate();
		}

		/// <summary>
		/// Puts the thumb's centre at yPos and raises ValueChanged with NY, also when a page step
		/// calls it.
		/// </summary>
		private void JumpTo( int yPos )
		{
			int buttonArea = this.ClientRectangle.Height - trackButtonSize * 2;
			//Current draw height of the button
			int buttonHeight = (int)( (largeChange / (float)maximum) * buttonArea) + 1;
			buttonHeight = Math.Max( 6, buttonHeight );

			// Example: a 168-pixel track, thumb 51 high, yPos 100 gives 100 - 25 - 16 = 59 and 59
			// × 100 / 168 = 35 in integer division.
			int valFactor = yPos - (buttonHeight / 2) - trackButtonSize;
			int newVal = ( valFactor * maximum ) / buttonArea;
			if( newVal < 0 )
				newVal = 0;
			if( newVal > maximum - largeChange )
				newVal = maximum - largeChange;
			scrollValue = newVal;
			if( valueChanged != null )
				valueChanged( this, ScrollAction.NY );
			this.Invalidate();
		}

		private void ScrollPageUp()
		{
			// The value is moved before any clamping; the mouse is read from MousePosition because
			// timer ticks carry no mouse coordinates.
			this.scrollValue -= this.largeChange;

            Point p = MousePosition;
            Point p2 = PointToClient( p );
			int buttonArea = this.ClientRectangle.Height - trackButtonSize * 2;
			// When the pointer's value lies below the new top the thumb has passed the pointer, so
			// repeating stops and the thumb jumps under it: pointer y 60 maps to 44 × 100 / 168 =
			// 26, and a value of 50 paged to 20 is smaller, so JumpTo(60) runs.
			if( ((p2.Y - trackButtonSize) * maximum / buttonArea) > scrollValue )
			{
				scrollTimer.Stop();
				scrollTimer.Enabled = false;
				this.JumpTo( p2.Y );
				return;
			}

			if( this.scrollValue < 0 )
				this.scrollValue = 0;

			this.scrollAction = ScrollAction.PY;
			if( this.valueChanged != null )
				this.valueChanged( this, this.scrollAction );
			this.Invalidate();
		}

		private void ScrollPageDown()
		{
			this.scrollValue += this.largeChange;

            Point p = MousePosition;
            Point p2 = PointToClient( p );
			int buttonArea = this.ClientRectangle.Height - trackButtonSize * 2;
			// Compares against the thumb's bottom edge: pointer y 150 maps to 79, and a value
			// paged from 20 to 50 ends at 80, so repeating stops and JumpTo(150) clamps the value
			// to 70.
			if( ((p2.Y - trackButtonSize) * maximum / buttonArea) < scrollValue + largeChange )
			{
				scrollTimer.Stop();
				scrollTimer.Enabled = false;
				this.JumpTo( p2.Y );
				return;
			}

			if( this.scrollValue > this.maximum - this.largeChange )
				this.scrollValue = this.maximum - this.largeChange;

			this.scrollAction = ScrollAction.KY;
			if( this.valueChanged != null )
				this.valueChanged( this, this.scrollAction );
			this.Invalidate();
		}

		private void ScrollTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Runs on the control's thread; MY and NY fall to the default branch, so idle or drag
			// states make ticks do nothing.
			switch( this.scrollAction )
			{
				case ScrollAction.YY:
					this.ScrollUp();        
					break;
				case ScrollAction.SY:
					this.ScrollDown();
					break;
				case ScrollAction.PY:
					this.ScrollPageUp();
					break;
				case ScrollAction.KY:
					this.ScrollPageDown();
					break;
				default:
					break;
			}
		}

		private void ScrollBar_MouseUp(object sender, MouseEventArgs e)
		{
			this.upButtonClicked = false;
			this.downButtonClicked = false;
			this.thumbClicked = false;
			this.Invalidate();
			// The timer is stopped and the action reset to MY, so any tick that still arrives does
			// nothing.
			this.scrollTimer.Stop();
			this.scrollTimer.Enabled = false;
			this.scrollAction = ScrollAction.MY;
		}

		private void ScrollBar_MouseMove(object sender, MouseEventArgs e)
		{
			this.upButtonOver = false;
			this.downButtonOver = false;
			this.thumbOver = false;
			// Control.MouseButtons is the live button state, so a drag continues while the left
			// button stays down; returning early keeps hover highlighting off during the drag.
			if( Control.MouseButtons == MouseButtons.Left )
			{
				if( this.scrollAction == ScrollAction.NY )
				{
					this.JumpTo( e.Y );
					return;
				}
			}

			//Current draw postition of the tracker button
			int buttonArea = this.ClientRectangle.Height - trackButtonSize * 2;
			int buttonPos = (int)( (scrollValue / (float)maximum) * buttonArea + trackButtonSize );
			//Current draw height of the tracker button
			int buttonHeight = (int)( (largeChange / (float)maximum) * buttonArea) + 1;
			buttonHeight = Math.Max( 6, buttonHeight );

			//Find where the mouse is
			Rectangle buttonRUp = new Rectangle( 0, 0, ClientRectangle.Width, trackButtonSize );
			Rectangle buttonRDown = new Rectangle( 0, ClientRectangle.Height - trackButtonSize, ClientRectangle.Width, trackButtonSize );
			Rectangle buttonR = new Rectangle( 0, buttonPos, ClientRectangle.Width, buttonHeight );
			if( buttonRUp.Contains( new Point( e.X, e.Y ) ) == true )
			{
				this.upButtonOver = true;
			}
			else if( buttonRDown.Contains( new Point( e.X, e.Y ) ) == true )
			{
				this.downButtonOver = true;
			}
			else if( buttonR.Contains( new Point( e.X, e.Y ) ) == true )
			{
				this.thumbOver = true;
			}
			this.Invalidate();
		}

		/// <summary>
		/// Don't highlight when the mouse leaves
		/// </summary>
		private void ScrollBar_MouseLeave(object sender, System.EventArgs e)
		{
			// All hover and press flags are cleared so nothing stays highlighted; scrollAction and
			// the timer are left as they are, so a held repeat continues until MouseUp.
			this.upButtonOver = false;
			this.downButtonOver = false;
			this.thumbOver = false;
			this.upButtonClicked = false;
			this.downButtonClicked = false;
			this.thumbClicked = false;
			this.Invalidate();
		}
	}

	/// <summary>
	/// Tree node that carries its own click event, raised only through FireClickEvent.
	/// </summary>
	public class ButtonTreeNode : MorphTreeNode
	{
		private SenderHandler buttonClick;

		public ButtonTreeNode( MorphTreeNode parentNode, string text ) : base( parentNode, text )
		{
		}

		/// <summary>
		/// Same lock-free compare-and-retry subscription as MorphScrollBar.ValueChanged.
		/// </summary>
		public event SenderHandler ButtonClick
		{
			add
			{
				SenderHandler original;
				SenderHandler current = this.buttonClick;
				do
				{
					original = current;
					SenderHandler combined = (SenderHandler) System.Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.buttonClick, combined, original);
				}
				while (current != (object) original);
			}
			remove
			{
				SenderHandler original;
				SenderHandler current = this.buttonClick;
				do
				{
					original = current;
					SenderHandler combined = (SenderHandler) System.Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.buttonClick, combined, original);
				}
				while (current != (object) original);
			}
		}

		/// <summary>
		/// Passes the given object to the handlers, not this node, and does nothing when no handler
		/// is attached.
		/// </summary>
		public void FireClickEvent( object skinObject )
		{
			if( this.buttonClick != null )
				this.buttonClick( skinObject );
		}
	}
}
