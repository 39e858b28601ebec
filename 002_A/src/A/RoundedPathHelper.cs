/*
 * Builds closed GraphicsPath outlines of a rectangle with rounded corners. One method rounds only
 * the bottom two corners, one rounds all four with a single radius, and one takes a radius per
 * corner and draws no arc where that radius is zero or less. Each call creates a new path, which
 * the caller receives and must dispose.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace A
{
	/// <summary>
	/// Summary description for RoundedPathHelper.
	/// </summary>
	public class RoundedPathHelper
	{
		public RoundedPathHelper() {
		}

        internal static GraphicsPath GetBottomRoundedPath(Rectangle r, int radius) {

            // Each arc is drawn inside a square whose side is twice the radius; for r = (0, 0,
            // 100, 50) and radius 10, the bottom-right arc box is (80, 30, 20, 20).
            int diameter = radius * 2;
            Rectangle arc = new Rectangle(r.Location, new Size(diameter, diameter));
            GraphicsPath gp = new GraphicsPath();            
            // The top edge is a straight line, so the top corners stay square; CloseFigure adds
            // the left edge back up to the start.
            gp.AddLine(r.Left, r.Top, r.Right, r.Top);

            arc.X = r.Right - diameter;
            arc.Y = r.Bottom - diameter;
            gp.AddArc(arc, 0, 90);

            arc.X = r.Left;
            gp.AddArc(arc, 90, 90);

            gp.CloseFigure();
            return gp;
        }

        /// <summary>
        /// One arc box is moved clockwise from corner to corner, and the path joins each arc to the
        /// next with a straight edge, which gives the four sides.
        /// </summary>
        internal static GraphicsPath GetRoundedPath(Rectangle r, int radius) {
            
            int diameter = radius * 2;
            Rectangle arc = new Rectangle(r.Location, new Size(diameter, diameter));
            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(arc, 180, 90);

            arc.X = r.Right - diameter;
            gp.AddArc(arc, 270, 90);

            arc.Y = r.Bottom - diameter;
            gp.AddArc(arc, 0, 90);

            arc.X = r.Left;
            gp.AddArc(arc, 90, 90);
            gp.CloseFigure();

            return gp;
        }

        /// <summary>
        /// Unlike the single-radius overload, the edges are added as explicit lines between the
        /// corner arcs, so a zero radius makes the two lines meet at the corner point itself; for r
        /// = (0, 0, 100, 50) with leftTop 10 and rightTop 0, the top edge runs from x = 10 to x =
        /// 100.
        /// </summary>
        internal static GraphicsPath GetRoundedPath(Rectangle r, int leftTopRadius, int rightTopRadius, int rightBottomRadius, int leftBottomRadius) {
            GraphicsPath gp = new GraphicsPath();

            int xAxis = r.Left;
            int yAxis = r.Top;
            int width = r.Width;
            int height = r.Height;

            if (leftTopRadius > 0)
                gp.AddArc(xAxis, yAxis, leftTopRadius * 2, leftTopRadius * 2, 180, 90);

            gp.AddLine(xAxis + leftTopRadius, yAxis, xAxis + width - rightTopRadius, yAxis);
            if (rightTopRadius > 0)
                gp.AddArc(xAxis + width - (rightTopRadius * 2), yAxis, rightTopRadius * 2, rightTopRadius * 2, 270, 90);

            gp.AddLine(xAxis + width, yAxis + rightTopRadius, xAxis + width, yAxis + height - rightBottomRadius);

            if (rightBottomRadius > 0)
                gp.AddArc(xAxis + width - (rightBottomRadius * 2), yAxis + height - (rightBottomRadius * 2), rightBottomRadius * 2, rightBottomRadius * 2, 0, 90);

            gp.AddLine(xAxis + width - rightBottomRadius, yAxis + height, xAxis + leftBottomRadius, yAxis + height);

            if (leftBottomRadius > 0)
                gp.AddArc(xAxis, yAxis + height - (leftBottomRadius * 2), leftBottomRadius * 2, leftBottomRadius * 2, 90, 90);

            gp.AddLine(xAxis, yAxis + height - leftBottomRadius, xAxis, yAxis + leftTopRadius);
            gp.CloseFigure();

            return gp;
        }
	}
}
