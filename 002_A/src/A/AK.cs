/*
 * Holds a background image and draws it into a rectangle placed from a KP object's values. It
 * moves that rectangle when the object's CY or WY flag is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;


namespace A
{	
	public class AK : YT
	{  
		#region ConstructionAndDestruction
		private KP knob;
		private Image background;

		public AK( KP theKnob, Image theBackground ) : base( ((JS)theKnob).HY )
		{
			knob = theKnob;
			background = theBackground;

			aru = new Point( ((FS)knob).HY.MY - GS.MY, ((FS)knob).HY.YY - GS.MY );
			art = new Size( ((JS)knob).HY, knob.LY );
		}
		#endregion 
		#region Instanced Variables 
		public Image Image
		{ 
			get { return background; }
			set 
			{ 
				// Assigning a new image disposes the previous one first, so callers must not keep
				// using the old image afterwards.
				if( background != null )
				{
					background.Dispose();
					background = null;
				}
				
				background = value;
			}
		}
        #endregion Instanced Variables  
    
        #region Drawing
        public override void MY( Graphics g, Rectangle rclipRect, Rectangle hitRect )
		{
			Rectangle frame = new Rectangle( aru, art );


			int top = frame.Top;
			int bottom = frame.Bottom;
			int left = frame.Left;
			int right = frame.Right;

			if( knob.CY )
			{
				// Keeps the frame height but shifts it by the gap between the two bottoms. For
				// example, frame bottom 50, hitRect bottom 200 and rclipRect bottom 180 give
				// bottom 70 and top 70 minus the height.
				bottom = hitRect.Bottom - rclipRect.Bottom + frame.Bottom;
				top = bottom - frame.Height;
			}
			if( knob.WY )
			{
				right = hitRect.Right - rclipRect.Right + frame.Right;
				left = right - frame.Width;
			}

			g.DrawImage( background, left, top, right - left, bottom - top);
		}
        #endregion Drawing
    }
}
