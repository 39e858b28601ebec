/*
 * Owner-draws a slider control that holds an integer between Minimum and Maximum, which the user
 * changes by mouse or arrow keys. Mouse presses and drags map the pointer to a value through
 * SetValueFromPosition, and arrow keys go through StepUp and StepDown; these paths raise Changed,
 * but the Value setter does not. Painting draws the track and thumb either from images or as a
 * filled bar with a gradient-filled rounded thumb. The thumb path, brushes and pen are cached
 * between paints and rebuilt after DisposeGraphics, which value, size and orientation changes
 * call.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Windows.Forms;


namespace A
{	
	public class SkinnedSlider : System.Windows.Forms.Control
	{  
		#region Instanced Variables 
		private Image trackImage;
		private Image thumbImage;
		private Image hotThumbImage;
		private bool horizontal;
		private bool dragging;
		private int currentValue;
		private int maximum;
		private int minimum;
		/// <summary>
		/// Margin in pixels kept at each end of the track, so the thumb centre stays within it. It
		/// also sets the drawn thumb's length, which is twice this value minus two.
		/// </summary>
		private int thumbHalfSize;
		/// <summary>
		/// True while the pointer is over the control; selects the hot brush or hot image when
		/// painting.
		/// </summary>
		private bool hot;
		/// <summary>
		/// Cached thumb shape. A null value is what makes CreateThumbGraphics rebuild the path,
		/// brushes and pen on the next paint.
		/// </summary>
		private GraphicsPath thumbPath;
		private LinearGradientBrush thumbBrush;
		private LinearGradientBrush hotThumbBrush;
		private Pen thumbPen;
		private Color thumbColor = Color.Blue;
		private Color trackColor = Color.Gray;
		private Color trackBorderColor = Color.DarkGray;
		private bool focused;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Raised with the new value after mouse or key input; assigning Value directly does not
		/// raise it.
		/// </summary>
		public event PositionHandler Changed;
		#endregion 

		#region ConstructionAndDestruction
		public SkinnedSlider()
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// Double buffering with user painting avoids flicker from background erasing.
			// SupportsTransparentBackColor must be on before BackColor is set to Transparent.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			BackColor = Color.Transparent;	
			
			minimum	= 0;
			maximum	= 100;
			currentValue = 0;
			
			trackImage = null;
			thumbImage = null;
			hotThumbImage = null;
			
			horizontal = true;
			thumbHalfSize = 5;
			
			dragging = false;
			hot = false;
		}
		
		/// <summary>
		/// Releases the cached GDI+ objects whether or not disposing is true; the designer
		/// container is disposed only on the explicit path.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			DisposeGraphics();
			
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}

			base.Dispose( disposing );
		}
		#endregion 

        #region Properties
        #region MaxValue
        /// <summary>
        /// Neither bound setter clamps the current value or repaints, so a new range takes effect
        /// only on the next Value assignment or paint.
        /// </summary>
        public int Maximum
		{
			get{ return maximum;}
			set{ maximum = value; }
		}
        #endregion MaxValue
        #region MinValue
        public int Minimum
		{
			get{ return minimum;	}
			set{ minimum = value; }
		}
        #endregion MinValue
        #region TrackImage
        public Image TrackImage
		{
			get { return trackImage; }
			set 
			{ 
				trackImage = value; 
			}
		}
        #endregion TrackImage
        #region ThumbImage
        public Image ThumbImage
		{
			get { return thumbImage; }
			set 
			{
				thumbImage = value; 
				// The half size comes from the image width or height according to the orientation
				// at assignment time. Changing Horizontal later does not recompute it, and a null
				// image keeps the old half size.
				if( thumbImage != null )
				{
					if( horizontal)
						 thumbHalfSize = thumbImage.Width/2;
					else thumbHalfSize = thumbImage.Height/2;
				}
			}
		}
        #endregion ThumbImage
        #region HotThumbImage
        public Image HotThumbImage
		{
			get { return hotThumbImage; }
			set { hotThumbImage = value; }
		}
        #endregion HotThumbImage
        #region Horizontal
        public bool Horizontal
		{
			get { return horizontal; }
			set
			{
                horizontal = value;
                // Dropping the cached thumb forces it to be rebuilt from the new orientation's
                // rectangle on the next paint.
                DisposeGraphics();
                Refresh();
			}
		}
        #endregion Horizontal
        #region Value
        public int Value
		{
			get { return currentValue; }
			set 
			{ 
				currentValue = value;

				// Out-of-range input is clamped, so 150 with range 0..100 stores 100. The cached
				// thumb is then discarded because its position changes.
				if( currentValue < minimum) 
					currentValue = minimum; 

				if( currentValue > maximum) 
					currentValue = maximum;  
				
					AccessibilityNotifyClients( AccessibleEvents.ValueChange, 0 );
					
					DisposeGraphics();
					Refresh();
			}
		}
        #endregion Value
        #region ThumbColor
        public Color ThumbColor
		{
			get { return thumbColor; }
			set 
			{ 
				thumbColor = value;
				
				// Clearing only the path is enough: CreateThumbGraphics rebuilds whenever the path
				// is null, replacing both brushes and the pen with ones in the new colour.
				if (thumbPath != null) {
					thumbPath.Dispose();
					thumbPath = null;
				}
				
				Refresh();
			}
		}
        #endregion ThumbColor
        #region TrackColor
        public Color TrackColor
		{
			get { return trackColor; }
			set 
			{ 
				trackColor = value; 
				Refresh();
			}
		}
        #endregion TrackColor
        #region TrackBorderColor
        public Color TrackBorderColor
		{
			get { return trackBorderColor; }
			set 
			{
                trackBorderColor = value;
                Refresh();
			}
		}
        #endregion TrackBorderColor
        #region ThumbHalfSize
        public int ThumbHalfSize
		{
			get { return thumbHalfSize; }
			set 
			{
                thumbHalfSize = value;
                Refresh();
			}
		}
        #endregion ThumbHalfSize
        #endregion

        private void InitializeComponent()
        {
			SuspendLayout();
			
			this.MouseLeave += new System.EventHandler(this.KnobMouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.KnobMouseMove);
			this.Leave += new System.EventHandler(this.KnobLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.KnobMouseDown);
			this.Resize += new System.EventHandler(this.KnobResize);
			this.Enter += new System.EventHandler(this.KnobEnter);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.KnobMouseUp);
			this.MouseEnter += new System.EventHandler(this.KnobMouseEnter);
			
			ResumeLayout(false);
		}

		#region GetValueFromMousePosition
		/// <summary>
		/// Maps a client coordinate to a value along the usable track, which excludes thumbHalfSize
		/// at each end. Only the coordinate along the current orientation is used.
		/// </summary>
		private void SetValueFromPosition( int x, int y )
		{
			if( horizontal)
			{
				int wK = this.ClientRectangle.Width - thumbHalfSize * 2;
				// For example, width 110 and half size 5 give wK 100, so x 55 yields 0.5 and, with
				// range 0..100, value 50. Points outside the track clamp to 0 or 1.
				float percent = (float)(x - thumbHalfSize) / wK;
			
				if( percent > 1.0f) percent = 1.0f;
				else if( percent < 0.0f) percent = 0.0f;

				int val = (int)((maximum - minimum) * percent) + minimum;
				// Changed fires only when the truncated value differs, so small drags within one
				// step raise nothing.
				if( val != this.Value )
				{
					this.Value = val;
					if( Changed != null ) 
						Changed( this, this.Value ); 
					
					DisposeGraphics();
					Invalidate();
				}
			}
			else
			{
				int wK = this.ClientRectangle.Height - thumbHalfSize * 2;
				
				int yR = y - thumbHalfSize;

				// The vertical axis is inverted so the top gives the maximum: height 110, half
				// size 5 and y 5 give yR 0 and percent 1.
				float percent = (1.0f - (float)yR / wK );
			
				if( percent > 1.0f) 
					percent = 1.0f;
				else if( percent < 0.0f) 
					percent = 0.0f;

				int val = (int)((maximum - minimum) * percent) + minimum;
				if( val != this.Value )
				{
					this.Value = val;
					if( Changed != null ) 
						Changed( this, this.Value ); 
					
					DisposeGraphics();
					Invalidate();
				}
			}
		}
		#endregion

		#region Drawing
		#region OnPaint
		protected override void OnPaint( PaintEventArgs pe )
		{
			// Custom drawing runs before the base call, so Paint event handlers draw on top of it.
			Draw( pe.Graphics );
			
			base.OnPaint( pe );
		}
        #endregion OnPaint
        #region Draw
        private void Draw( Graphics g)
		{
			if( horizontal)
			{				
				int cJ = ClientRectangle.Height/2;
				
				if( trackImage != null)
				{
					int yR = cJ - trackImage.Height/2;
					g.DrawImage( trackImage, 0, yR, ClientRectangle.Width, trackImage.Height );
				}
				else
				{
					// Without a track image, a 5-pixel-thick bar spans the usable track, centred
					// vertically on cJ.
					Rectangle track = new Rectangle( thumbHalfSize, cJ - 2, ClientRectangle.Width - thumbHalfSize*2, 5 );
					using( Brush trackBrush = new SolidBrush( trackColor ) )
					{
						g.FillRectangle( trackBrush, track );
					}
					using( Pen trackPen = new Pen( trackBorderColor ) )
					{
						g.DrawRectangle( trackPen, track );
					}
				}

				float percent = (currentValue - minimum) / (float)(maximum - minimum);
				// This is the inverse of SetValueFromPosition: value 50 of 0..100 in a 110-wide
				// control puts the thumb centre at 55.
				int selectorPos = (int)((ClientRectangle.Width - thumbHalfSize*2) * percent) + thumbHalfSize;
				
				if( thumbImage != null)
				{
					Image imgg = thumbImage;
					
					// The hot image is used only if one was supplied; otherwise the normal image
					// stays while hovering.
					if( hot && hotThumbImage != null )
					{
						imgg = hotThumbImage;
					}

					int iHeight = imgg.Height;

					// A taller image is squashed to the client height but keeps its natural width.
					if( iHeight > ClientRectangle.Height )
						 iHeight = ClientRectangle.Height;

					int xR2 = selectorPos - imgg.Width/2;
					int yR4 = cJ - iHeight/2;
					g.DrawImage( imgg, xR2, yR4, imgg.Width, iHeight );
				} 
				else
				{
					// The drawn thumb is 2*thumbHalfSize-2 wide and 4 pixels shorter than the
					// control, then moved so its centre sits at selectorPos and cJ.
					Rectangle rc = new Rectangle( 0,0, thumbHalfSize*2-2, ClientRectangle.Height-4);		
					
					rc.Offset( selectorPos - rc.Width/2, cJ - rc.Height/2 );
					
					// The path and brushes are built only if none are cached, so rc matters only
					// on the first paint after DisposeGraphics.
					CreateThumbGraphics ( g, rc );
					
					Brush brush = thumbBrush;

					if( hot )
					{
						brush = hotThumbBrush;
					}

					g.FillPath( brush, thumbPath );
					g.DrawPath( thumbPen, thumbPath );
				}
			}
			else
			{
				int xR = ClientRectangle.Width/2;
				if( trackImage != null)
				{
					int yR = xR - trackImage.Width/2;
					g.DrawImage( trackImage, yR, 0, trackImage.Width, ClientRectangle.Height );
				}
				else
				{
					Rectangle track = new Rectangle( xR - 2, thumbHalfSize, 5, ClientRectangle.Height - thumbHalfSize*2 );
					using( Brush trackBrush = new SolidBrush( trackColor ) )
					{
						g.FillRectangle( trackBrush, track );
					}
					using( Pen trackPen = new Pen( trackBorderColor ) )
					{
						g.DrawRectangle( trackPen, track );
					}
				}

				int yR2 = ClientRectangle.Height - thumbHalfSize*2;
				float percent2 = (currentValue - minimum) / (float)(maximum - minimum);
				
				// Position is measured from the bottom: percent 0 gives Height - thumbHalfSize,
				// and percent 1 gives thumbHalfSize.
				int yR3 = (int)(yR2 - yR2 * percent2) + thumbHalfSize;
				
				
				if( thumbImage != null)
				{
					Image imgg = thumbImage;
					
					if( hot && hotThumbImage != null )
					{
						imgg = hotThumbImage;
					}

					int iWidth = imgg.Width;

					if( iWidth > ClientRectangle.Width		)
						 iWidth = ClientRectangle.Width;

					int xR2 = xR - iWidth/2;
					int yR4 = yR3 -imgg.Height/2;
					g.DrawImage( imgg, xR2, yR4, iWidth, imgg.Height );
				}
				else
				{
					Rectangle rc = new Rectangle( 0, 0, ClientRectangle.Width-4, thumbHalfSize*2-2 );		

					int xR2 = xR - rc.Width/2;
					int yR4 = yR3 -rc.Height/2;
					rc.Offset ( xR2, yR4 -1 );
					
					CreateThumbGraphics ( g, rc );
					Brush brush = thumbBrush;


					if( hot )
					{
						brush = hotThumbBrush;
					}

					g.FillPath( brush, thumbPath );
					g.DrawPath( thumbPen, thumbPath );
				}
			}

			if( focused )
			{
				Control bg = Parent;
				if( bg != null)
				{
					Color color = bg.BackColor;
					
					Color focusRectColor = Color.LightBlue;

					// A parent with any colour channel above 200 gets a dark blue focus rectangle,
					// otherwise light blue.
					if( color.R > 200 || color.G > 200 || color.B > 200 )
					{
						focusRectColor = Color.DarkBlue;
					}

					Pen pen = new Pen( focusRectColor, 1.0f );
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					Rectangle rc = ClientRectangle;
					// Shrinking by one keeps the right and bottom edges inside the client area,
					// because DrawRectangle covers Width+1 by Height+1 pixels.
					rc.Height -= 1;
					rc.Width -= 1;

					g.DrawRectangle( pen, rc );
					pen.Dispose();
				}
			}
		}
        #endregion  Draw
        #region DisposeBrushes
        /// <summary>
        /// Each object is set to null after disposal, so repeated calls are harmless and the null
        /// path signals a rebuild.
        /// </summary>
        private void DisposeGraphics()
		{
			if ( thumbPath != null )
			{
				thumbPath.Dispose();
				thumbPath = null;
			}
			if ( hotThumbBrush != null )
			{
				hotThumbBrush.Dispose();
				hotThumbBrush = null;
			}
			if ( thumbBrush != null )
			{
				thumbBrush.Dispose();
				thumbBrush = null;
			}
			if ( thumbPen != null ) 
			{
				thumbPen.Dispose();
				thumbPen = null;
			}
		}

        #endregion DisposeBrushes
        #region CreateBrushes
        private void CreateThumbGraphics( Graphics g, Rectangle rc )
		{
			if( thumbPath == null )
			{
				// With a thumb image set, nothing is built and the fields stay null; Draw uses
				// them only when no image is set.
				if( thumbImage == null)
				{
					thumbPath = RoundedPathHelper.GetRoundedPath( rc, 2 );
				
					if ( thumbBrush != null )
					{
						thumbBrush.Dispose();
						thumbBrush = null;
					}
					thumbBrush = new LinearGradientBrush( rc, thumbColor, thumbColor, 90.0f);


					if ( hotThumbBrush != null )
					{
						hotThumbBrush.Dispose();
						hotThumbBrush = null;
					}
					hotThumbBrush =  new LinearGradientBrush( rc, thumbColor, thumbColor, 90.0f);

					System.Drawing.Drawing2D.ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend(4);			
					
					Color[] colors = new Color[4];
					
					int ps = 80;

					// Each channel of the middle band is lightened by 80, capped at 255, so Blue
					// (0,0,255) becomes (80,80,255). The hot brush adds 40 more, giving
					// (120,120,255).
					byte r = (byte)Math.Min(255,thumbColor.R + ps);
					byte gr = (byte)Math.Min(255,thumbColor.G + ps);
					byte b = (byte)Math.Min(255,thumbColor.B + ps);

					Color middleColor = Color.FromArgb( r, gr, b );

					colors[0] = thumbColor;
					colors[1] = middleColor;
					colors[2] = middleColor;
					colors[3] = thumbColor;
										
					float[] pos = new float[4];
					// The light band sits between 16% and 24% of the gradient, which runs downward
					// across rc at 90 degrees.
					pos[0] = 0.0f;
					pos[1] = 0.16f;
					pos[2] = 0.24f;
					pos[3] = 1.0f;

					blend.Colors = colors;
					blend.Positions = pos;
					
					thumbBrush.InterpolationColors = blend;


					r = (byte)Math.Min(255,r + 40);
					gr=(byte)Math.Min(255,gr + 40);
					b = (byte)Math.Min(255,b + 40);


					Color middleColor2 = Color.FromArgb( r, gr, b );


					colors[0] = thumbColor;
					colors[1] = middleColor2;
					colors[2] = middleColor2;
					colors[3] = thumbColor;

					blend.Colors = colors;

					hotThumbBrush.InterpolationColors = blend;

					if ( thumbPen != null )
					{
						thumbPen.Dispose();
						thumbPen = null;
					}
					
					thumbPen = new Pen( thumbColor, 0.5f );
				} 
			}
        } 
        #endregion CreateBrushes
        #endregion Drawing
        #region Events
        private void KnobResize(object sender, System.EventArgs e)
		{
			DisposeGraphics();
			Invalidate();
		}

        private void KnobMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Focus is taken first so Enter marks the control focused, and the click itself moves
			// the thumb before dragging starts.
			Focus();
			
			SetValueFromPosition( e.X, e.Y );

			dragging = true;
		}

        private void KnobMouseEnter(object sender, System.EventArgs e)
		{
			hot = true;

			Invalidate();
		}

        private void KnobMouseLeave(object sender, System.EventArgs e)
		{
			hot = false;

			Invalidate();
		}

        private void KnobMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( dragging )
			{
				
				// Dragging continues only while the left button is held; MouseUp ends it.
				if( e.Button == MouseButtons.Left )
				{
					SetValueFromPosition( e.X, e.Y );
				}
				
			}
		}

        private void KnobMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			dragging = false;
		}
        #region HandleKeyPress
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool rc = false;
            // Only the two tested message codes are handled. Left/Down decrease and Up/Right
            // increase regardless of orientation, and handled keys return true so they are not
            // passed on.
            if (msg.Msg == 0x100 || msg.Msg == 0x104)
            {
                switch (keyData)
                {
                    case Keys.Left:
                    case Keys.Down:
                        StepDown();
                        rc = true;
                        break;
                    case Keys.Up:
                    case Keys.Right:
                        StepUp();
                        rc = true;
                        break;
                }
            }
            if (rc)
                return rc;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void StepDown()
        {
            // The Value setter clamps at the bound, and Changed is raised even when the value
            // stayed the same.
            this.Value--;
            if (Changed != null)
                Changed(this, this.Value);
            Invalidate();
        }

        private void StepUp()
        {
            this.Value++;
            if (Changed != null)
                Changed(this, this.Value);
            Invalidate();
        }
        #endregion HandleKeyPress

        private void KnobEnter(object sender, System.EventArgs e)
		{
			focused = true;
			// Refresh repaints at once so the focus rectangle follows focus.
			Refresh();
		}

        private void KnobLeave(object sender, System.EventArgs e)
		{
			focused = false;
			Refresh();
		}
        #endregion Events


        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			return new SliderAccessibleObject(this);
		}


        public class SliderAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
		{
			private SkinnedSlider rotaryKnob;

			public SliderAccessibleObject( SkinnedSlider theRotaryKnob ) : base( theRotaryKnob ) 
			{
				rotaryKnob = theRotaryKnob;
			}

			public override System.Windows.Forms.AccessibleRole Role 
			{
				get 
				{
					// Screen readers are told this is a Slider, and Value reports the current
					// number as text.
					return AccessibleRole.Slider;
				}
			}

			/// <summary>
			/// Reads return the slider's number as text; writes go to the base object and leave the
			/// slider's value unchanged.
			/// </summary>
			public override string Value 
			{
				get 
				{
					return rotaryKnob.Value.ToString();
				}
			
				set
				{
					base.Value = value;
				}
			}
		}
	}
}
