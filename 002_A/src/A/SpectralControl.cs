/*
 * Draws and edits a spectral envelope, a sorted list of points held by the SpectralEnvelope
 * singleton, on a black plot with frequency and amplitude guides. Points are stored in normalized
 * form, with Range from 0 to 1 across the plot and Amplitude from -1 to 1 from bottom to top, and
 * ToDisplay and ToModel convert between that form and pixels. Mouse handlers add, drag and remove
 * points. After any edit, RebuildCurve resamples the curve one pixel column at a time, updates the
 * envelope's values and raises an EventHub notification. Each point caches a 7-pixel hit
 * rectangle, which must be refreshed whenever the point moves or the control resizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ZalriDor.VoiceMorph.PostFX;

namespace A
{
    public class SpectralControl : UserControl
    {
        /// <summary>
        /// The margins leave room outside the plot for axis labels on the left and bottom and for
        /// the cursor readout on top.
        /// </summary>
        private const int LeftMargin = 33;
        private const int TopMargin = 25;
        private const int RightMargin = 20;
        private const int BottomMargin = 30;
        private const int AxisLabelSpacing = 20;
        private IContainer components;
        private Font labelFont = new Font(SystemFonts.DefaultFont.FontFamily, 9);
        private Font cursorFont = new Font(FontFamily.GenericSansSerif, 9.25f);
        private Pen curvePen = new Pen(Color.Yellow, 2);
        private Pen redPen = new Pen(Color.Red, 2);
        private Pen highlightPen = new Pen(Color.LightBlue, 2);
        private Pen disabledPen = new Pen(Color.Gray, 2);
        private const int MaxFrequency = 20480;
        /// <summary>
        /// PointF.Empty means there is no readout to draw.
        /// </summary>
        private PointF cursorValue = PointF.Empty;
        /// <summary>
        /// Rebuilt from the envelope on every edit or resize and only drawn in OnPaint.
        /// </summary>
        private GraphicsPath curvePath = new GraphicsPath();
        private SpectralPoint hoverPoint;
        private SpectralPoint selectedPoint;

        public SpectralControl()
        {
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            InitializeComponent();
        }

        private void HandleLoad(object sender, EventArgs e)
        {
            // Seeds the two end points at the left and right edges, both at amplitude 0. Dragging
            // never changes their Range, and right-clicking cannot remove them.
            SpectralPoint first = new SpectralPoint(0, 0);
            SpectralEnvelope.Instance.SpectralPoints.Add(first);
            SpectralPoint last = new SpectralPoint(1, 0);
            SpectralEnvelope.Instance.SpectralPoints.Add(last);
            this.UpdateHitRect(first);
            this.UpdateHitRect(last);
            this.RebuildCurve();
            // Resize is hooked only after the end points exist, because HandleResize walks the
            // point list.
            this.Resize += new EventHandler(this.HandleResize);
        }

        private void HandleResize(object sender, EventArgs e)
        {
            this.UpdateHitRects();
            this.RebuildCurve();
        }

        public void MY()
        {
            // Keeps only the first and last points. For example, with 5 points, RemoveRange(1, 3)
            // drops indices 1 to 3. This relies on the two end points from HandleLoad, since index
            // 1 must exist afterwards.
            if (SpectralEnvelope.Instance.SpectralPoints.Count > 2)
            {
                SpectralEnvelope.Instance.SpectralPoints.RemoveRange(1, SpectralEnvelope.Instance.SpectralPoints.Count - 2);
            }
            SpectralEnvelope.Instance.SpectralPoints[0].Amplitude = 0;
            SpectralEnvelope.Instance.SpectralPoints[1].Amplitude = 0;
            this.UpdateHitRects();
            this.RebuildCurve();
            this.Refresh();
        }

        public void YY()
        {
            this.RebuildCurve();
            this.Refresh();
        }

        private void RebuildCurve()
        {
            // If DrawMode matches neither case, the previous path is kept as it is.
            switch (SpectralEnvelope.Instance.DrawMode)
            {
            case DrawModeType.Linear:
            {
                this.BuildFreehandPath();
            }
            break;
            case DrawModeType.Spline:
            {
                this.BuildSplinePath();
            }
            break;
            }
            // Runs after the path is rebuilt, so the envelope's values and listeners see the
            // edited points.
            SpectralEnvelope.Instance.UpdateValues();
            EventHub.Instance.RaiseIN(this);
        }

        private void BuildFreehandPath()
        {
            Rectangle plot = this.GetPlotRectangle();
            curvePath.Dispose();
            curvePath = new GraphicsPath();
            PointF previous = PointF.Empty;
            // Samples every pixel column from Left to Right inclusive, maps it to a Range, asks
            // the envelope for the amplitude there, and maps the result back to pixels.
            for (int x = plot.Left; x <= plot.Right; x++)
            {
                PointF model = ToModel(new PointF(x, 0));
                float key = model.X;
                float amplitude = SpectralEnvelope.Instance.GetLinearValue(key);
                PointF display = ToDisplay(new PointF(key, amplitude));
                // The first sample only sets the starting point, because a segment needs two ends.
                if (previous != PointF.Empty)
                {
                    // Segments with no horizontal extent are skipped.
                    if (previous.X != display.X)
                    {
                        curvePath.AddLine(previous, display);
                    }
                }
                previous = display;
            }
        }

        private void BuildSplinePath()
        {
            // A spline is built only when there are more than the two end points; otherwise the
            // linear path is drawn.
            if (SpectralEnvelope.Instance.SpectralPoints.Count > 2)
            {
                Rectangle plot = this.GetPlotRectangle();
                // The polynomials must be computed before GetSplineValue is sampled in the loop
                // below.
                SpectralEnvelope.Instance.CalculatePolynomials();
                curvePath.Dispose();
                curvePath = new GraphicsPath();
                PointF pf = PointF.Empty;
                for (int x = plot.Left; x <= plot.Right; x++)
                {
                    PointF model = ToModel(new PointF(x, 0));
                    float key = model.X;
                    float amplitude = SpectralEnvelope.Instance.GetSplineValue(key);
                    PointF display = ToDisplay(new PointF(key, amplitude));
                    if (pf != PointF.Empty)
                    {
                        if (pf.X != display.X)
                        {
                            curvePath.AddLine(pf, display);
                        }
                    }
                    pf = display;
                }
            }
            else
            {
                this.BuildFreehandPath();
            }
        }

        protected override void OnPaint(PaintEventArgs E)
        {
            // Paint order matters: guides first, then the curve and point boxes over them, then
            // the border and the readout on top.
            E.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            E.Graphics.Clear(Color.Black);
            this.DrawFrequencyGuides(E.Graphics);
            this.DrawAmplitudeGuides(E.Graphics);
            DrawCurve(E.Graphics);
            this.DrawBorder(E.Graphics);
            DrawCursorValue(E.Graphics);
        }

        private Rectangle GetPlotRectangle()
        {
            Rectangle client = this.ClientRectangle;
            // With the default 497 by 314 size, the plot is 444 by 259 pixels and starts at (33,
            // 25).
            int w = client.Width - RightMargin - LeftMargin;
            int h = client.Height - BottomMargin - TopMargin;
            int x = client.Left + LeftMargin;
            int y = client.Top + TopMargin;
            return new Rectangle(x, y, w, h);
        }

        private void DrawCurve(Graphics graphics)
        {
            Graphics G = graphics;
            G.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen = this.curvePen;
            // When Bypass is set, the curve and its point boxes are drawn gray.
            if (SpectralEnvelope.Instance.Bypass)
            {
                pen = disabledPen;
            }
            G.DrawPath(pen, this.curvePath);
            // Antialiasing is turned off again so the point boxes stay pixel-sharp.
            G.SmoothingMode = SmoothingMode.None;
            this.DrawPoints(G);
        }

        private PointF ToDisplay(SpectralPoint point)
        {
            Rectangle r = this.GetPlotRectangle();
            PointF pt = PointF.Empty;
            pt.X = point.Range * r.Width + r.Left;
            // Amplitude -1 maps to the plot bottom, 0 to the middle and 1 to the top. With a
            // 259-pixel plot at top 25, amplitude 0 gives y = 259 - 129.5 + 25 = 154.5.
            pt.Y = r.Height - (point.Amplitude + 1) / 2 * r.Height + r.Top;
            return pt;
        }

        private PointF ToDisplay(PointF point)
        {
            Rectangle r = this.GetPlotRectangle();
            PointF pt = PointF.Empty;
            pt.X = point.X * r.Width + r.Left;
            pt.Y = r.Height - (point.Y + 1) / 2 * r.Height + r.Top;
            return pt;
        }

        private PointF ToModel(PointF point)
        {
            //convert display coordinates to model key and value
            Rectangle r = this.GetPlotRectangle();
            PointF pt = Point.Empty;
            // This is the inverse of ToDisplay: x 255 on a 444-wide plot at left 33 gives Range
            // 0.5.
            pt.X = (point.X - r.Left) / r.Width;
            pt.Y = (1.0f - (point.Y - r.Top) / r.Height) * 2.0f - 1.0f;
            return pt;
        }

        private void DrawPoints(Graphics graphics)
        {
            foreach (SpectralPoint item in SpectralEnvelope.Instance.SpectralPoints)
            {
                this.DrawPoint(graphics, item);
            }
        }

        private void DrawPoint(Graphics graphics, SpectralPoint point)
        {
            Pen p = curvePen;
            if (SpectralEnvelope.Instance.Bypass)
            {
                p = disabledPen;
            }
            // A hovered or selected point uses the highlight color, even under Bypass.
            if (point == hoverPoint || point == selectedPoint)
            {
                p = highlightPen;
            }
            graphics.DrawRectangle(p, point.HitRect);
        }

        private void UpdateHitRects()
        {
            foreach (SpectralPoint item in SpectralEnvelope.Instance.SpectralPoints)
            {
                this.UpdateHitRect(item);
            }
        }

        private void UpdateHitRect(SpectralPoint point)
        {
            PointF pt = this.ToDisplay(point);
            // The box is centered on the truncated pixel position and spans 3 pixels on each side,
            // so it is 7 pixels square.
            Rectangle r = new Rectangle((int)pt.X - 3, (int)pt.Y - 3, 7, 7);
            point.HitRect = r;
        }

        private void DrawBorder(Graphics graphics)
        {
            Rectangle r = this.GetPlotRectangle();
            graphics.DrawRectangle(Pens.White, r);
        }

        private void DrawFrequencyGuides(Graphics graphics)
        {
            Rectangle r = this.GetPlotRectangle();
            int n = 6;
            //draw vertical guidelines
            float gap = (float)r.Width / n;
            float xf = r.Left;
            Pen p = new Pen(Color.FromArgb(255, Color.Gray));
            // Draws 7 vertical lines, for i = 2 through 8, at equal gaps from the left edge to the
            // right edge. Each is labeled 20 * 2^i Hz, from 80 at the left to 5120 at the right,
            // and values of 1000 or more are shown in thousands.
            for (int i = 2; i < 2 + n + 1; i++)
            {
                graphics.DrawLine(p, xf, r.Top, xf, r.Bottom);
                //display value as Hz
                float value = (float)Math.Pow(2, i) * 20;
                string str = string.Format(SJ.MY(42995), value);
                if (value >= 1000)
                {
                    value /= 1000;
                    if (value >= 10)
                    {
                        str = string.Format(SJ.MY(43008), value);
                    }
                    else
                    {
                        str = string.Format(SJ.MY(43023), value);
                    }
                }
                SizeF sz = graphics.MeasureString(str, labelFont);
                float xx = xf;
                if (i == 10)
                {
                    xx -= sz.Width * 0.75f;
                }
                else if (i == 0)
                {
                    xx -= sz.Width * 0.25f;
                }
                else if (i != 0)
                {
                    // Each label is centered under its line.
                    xx -= sz.Width / 2;
                }
                graphics.DrawString(str, labelFont, Brushes.White, xx, r.Bottom + 3);
                xf += gap;
            }
            p.Dispose();
        }

        private void DrawAmplitudeGuides(Graphics graphics)
        {
            Rectangle r = this.GetPlotRectangle();
            int n = 8;
            //draw horizontal guidelines
            int midPoint = (r.Bottom + r.Top) / 2;
            Pen p1 = new Pen(Color.White);
            p1.DashStyle = DashStyle.Dash;
            Pen p = new Pen(Color.FromArgb(255, Color.Gray));
            graphics.DrawLine(p1, r.Left, midPoint, r.Right, midPoint);
            for (int i = 0; i <= n; i++)
            {
                // Nine labels step by 0.25, from -1 at the bottom (i = 0) to 1 at the top (i = 8).
                float value = (float)i / 4 - 1.0f;
                string str = string.Format(SJ.MY(10473), value);
                SizeF sz = graphics.MeasureString(str, labelFont);
                float yf = r.Bottom - (float)i * r.Height / n;
                if (i != 4)
                {
                    graphics.DrawLine(p, r.Left, yf, r.Right, yf);
                }
                int xx = this.ClientRectangle.Left + 1;
                int yy = (int)(yf - sz.Height / 2);
                // The bottom and top labels are nudged up and down by a quarter of their height.
                if (i == 0)
                {
                    yy -= (int)sz.Height / 4;
                }
                else if (i == n)
                {
                    yy += (int)sz.Height / 4;
                }
                graphics.DrawString(str, labelFont, Brushes.White, xx, yy);
            }
            p1.Dispose();
            p.Dispose();
        }

        private void DrawCursorValue(Graphics graphics)
        {
            Rectangle r = this.GetPlotRectangle();
            if (this.cursorValue != PointF.Empty)
            {
                string str = string.Format(SJ.MY(43038), this.cursorValue.X, this.cursorValue.Y);
                // The readout sits in the top margin, just above the plot.
                graphics.DrawString(str, this.cursorFont, Brushes.LightBlue, r.Left, r.Top - this.cursorFont.Height);
            }
        }

        private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            Rectangle r = this.GetPlotRectangle();
            // The plot is grown by 3 pixels so that hit boxes of points on the edges, which stick
            // out by 3 pixels, can still be clicked.
            r.Inflate(3, 3);
            Point m = new Point(e.X, e.Y);
            this.selectedPoint = null;
            if (r.Contains(m) == true)
            {
                SpectralPoint p = this.HitTest(m);
                if (e.Button == MouseButtons.Left)
                {
                    if (p == null)
                    {
                        // AddPoint returns null when a point with the same key already exists, in
                        // which case nothing gets selected.
                        p = this.AddPoint(m);
                        this.RebuildCurve();
                        this.Refresh();
                    }
                    selectedPoint = p;
                }
                else if (e.Button == MouseButtons.Right)
                {
                    if (p != null)
                    {
                        if (SpectralEnvelope.Instance.SpectralPoints.Contains(p))
                        {
                            // The first and last points cannot be removed with a right-click, so
                            // the curve always spans the whole plot.
                            if (p != SpectralEnvelope.Instance.SpectralPoints[0])
                            {
                                if (p != SpectralEnvelope.Instance.SpectralPoints[SpectralEnvelope.Instance.SpectralPoints.Count - 1])
                                {
                                    SpectralEnvelope.Instance.SpectralPoints.Remove(p);
                                    this.RebuildCurve();
                                    this.Refresh();
                                }
                            }
                        }
                    }
                }
            }
        }

        private void HandleMouseUp(object sender, MouseEventArgs e)
        {
            this.selectedPoint = null;
        }

        private void HandleMouseMove(object sender, MouseEventArgs e)
        {
            Rectangle r = this.GetPlotRectangle();
            hoverPoint = null;
            Point m = new Point(e.X, e.Y);
            PointF oldPoint = this.cursorValue;
            // While a point is being dragged, movement outside the plot is still tracked; the
            // position is clamped instead of dropped.
            if (r.Contains(m) == false && selectedPoint == null)
            {
                cursorValue = PointF.Empty;
            }
            else
            {
                float xf = (m.X - r.Left) / (float)r.Width;
                // Maps the pixel position to Range 0..1 and amplitude -1..1, as ToModel does, and
                // then clamps both.
                float yf = 1.0f - (m.Y - r.Top) / (float)r.Height * 2.0f;
                if (xf < 0)
                {
                    xf = 0;
                }
                if (xf > 1)
                {
                    xf = 1;
                }
                if (yf > 1)
                {
                    yf = 1;
                }
                if (yf < -1)
                {
                    yf = -1;
                }
                if (e.Button == MouseButtons.None)
                {
                    //update cursor position indicator
                    double pow = Math.Pow(2, xf * 6 + 2) * 20;
                    SpectralPoint p = this.HitTest(m);
                    if (p != null)
                    {
                        cursorValue = new PointF(p.GetKey(), p.Amplitude);
                        hoverPoint = p;
                    }
                    else
                    {
                        cursorValue = new PointF((float)pow, yf);
                    }
                }
                else if (selectedPoint != null)
                {
                    //move selected point
                    if (selectedPoint != SpectralEnvelope.Instance.SpectralPoints[0])
                    {
                        if (selectedPoint != SpectralEnvelope.Instance.SpectralPoints[SpectralEnvelope.Instance.SpectralPoints.Count - 1])
                        {
                            if (this.WouldCrossNeighbour(selectedPoint, xf) == false)
                            {
                                selectedPoint.Range = xf;
                            }
                        }
                    }
                    double pow = Math.Pow(2, selectedPoint.Range * 6 + 2) * 20;
                    selectedPoint.Amplitude = yf;
                    this.UpdateHitRect(selectedPoint);
                    this.RebuildCurve();
                    cursorValue = new PointF((float)pow, yf);
                }
            }
            // Repainting only when the readout changes avoids a redraw on every mouse move.
            if (oldPoint != cursorValue)
            {
                Refresh();
            }
        }

        private bool WouldCrossNeighbour(SpectralPoint point, float range)
        {
            // Returns true if the new range would reach or pass a neighbour. With neighbours at
            // 0.2 and 0.6, a range of 0.5 is allowed, but 0.6 or 0.2 is refused. A point not found
            // in the list returns false.
            bool toReturn = false;
            bool found = false;
            int foundIndex = -1;
            for (int i = 0; i < SpectralEnvelope.Instance.SpectralPoints.Count; i++)
            {
                // Points are matched by reference, not by value.
                if (point == SpectralEnvelope.Instance.SpectralPoints[i])
                {
                    found = true;
                    foundIndex = i;
                    break;
                }
            }
            if (found == true)
            {
                if (foundIndex > 0)
                {
                    if (SpectralEnvelope.Instance.SpectralPoints[foundIndex - 1].Range >= range)
                    {
                        toReturn = true;
                    }
                }
                if (foundIndex < SpectralEnvelope.Instance.SpectralPoints.Count - 1)
                {
                    if (SpectralEnvelope.Instance.SpectralPoints[foundIndex + 1].Range <= range)
                    {
                        toReturn = true;
                    }
                }
            }
            return toReturn;
        }

        private SpectralPoint HitTest(Point location)
        {
            SpectralPoint toReturn = null;
            foreach (SpectralPoint item in SpectralEnvelope.Instance.SpectralPoints)
            {
                // No break: when hit boxes overlap, the last matching point in the list wins.
                if (item.HitRect.Contains(location))
                {
                    toReturn = item;
                }
            }
            return toReturn;
        }

        private SpectralPoint AddPoint(Point location)
        {
            SpectralPoint toReturn = null;
            Rectangle r = this.GetPlotRectangle();
            //convert display coordinates to model key and value
            float xf = (location.X - r.Left) / (float)r.Width;
            float yf = 1.0f - (location.Y - r.Top) / (float)r.Height * 2.0f;
            // Clamping keeps a click in the 3-pixel border around the plot inside the model range.
            xf = Math.Max(0f, Math.Min(1f, xf));
            yf = Math.Max(-1f, Math.Min(1f, yf));
            SpectralPoint point = new SpectralPoint(xf, yf);
            this.UpdateHitRect(point);
            if (HasPointWithKey(point) == false)
            {
                SpectralEnvelope.Instance.SpectralPoints.Add(point);
                toReturn = point;
                // Sorting after the insert places the new point between its neighbours, using the
                // points' own ordering.
                SpectralEnvelope.Instance.SpectralPoints.Sort();
            }
            return toReturn;
        }

        private bool HasPointWithKey(SpectralPoint point)
        {
            bool toReturn = false;
            foreach (SpectralPoint item in SpectralEnvelope.Instance.SpectralPoints)
            {
                // Duplicates are judged by GetKey equality, so two points with the same key cannot
                // both be added.
                if (item.GetKey() == point.GetKey())
                {
                    toReturn = true;
                    break;
                }
            }
            return toReturn;
        }

        protected override void Dispose(bool disposing)
        {
            // The fonts and pens are disposed whatever the value of disposing, while components
            // are disposed only on an explicit dispose.
            labelFont.Dispose();
            cursorFont.Dispose();
            redPen.Dispose();
            curvePen.Dispose();
            disabledPen.Dispose();
            highlightPen.Dispose();
            if (disposing == true)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6, 13);
            AutoScaleMode = AutoScaleMode.Font;
            Name = SJ.MY(43073);
            Size = new Size(497, 314);
            Load += new EventHandler(this.HandleLoad);
            MouseDown += new MouseEventHandler(this.HandleMouseDown);
            this.MouseMove += new MouseEventHandler(this.HandleMouseMove);
            MouseUp += new MouseEventHandler(this.HandleMouseUp);
            ResumeLayout(false);
        }
    }
}
