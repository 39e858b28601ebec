/*
 * Draws and edits an envelope whose points live in the shared list
 * EnvelopeSettings.GClass124_0.List_0. Range 0..1 maps across the plot width and amplitude -1..1
 * up its height. The mouse handlers add, drag and remove points and keep each point's HitRect in
 * step with its value. Every change goes through UpdateCurve, which rebuilds curvePath by sampling
 * the settings once per pixel column. OnPaint only draws the cached path, hit rectangles and
 * readout, so these must be brought up to date before Refresh is called.
 */
namespace EffectEditors {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Windows.Forms;
    using Dialogs;
    using ZalriDor.VoiceMorph.PostFX;
    public class SpectralControl : UserControl {
        /// <summary>
        /// Margins around the plot area; at the designer size 497x314, GetPlotArea yields x 33, y
        /// 25, width 444, height 259.
        /// </summary>
        private const int LeftMargin = 33;

        private const int TopMargin = 25;

        private const int RightMargin = 20;

        private const int BottomMargin = 30;

        /// <summary>
        /// hoverPoint is cleared on every mouse move and set only while the cursor rests over a
        /// point; draggedPoint lasts from a left press until release. Both are drawn with the
        /// highlight pen.
        /// </summary>
        private EnvelopePoint hoverPoint;

        private EnvelopePoint draggedPoint;

        private IContainer components;

        private Font smallFont = new Font(FontFamily.GenericSansSerif, 7f);

        private Font readoutFont = new Font(FontFamily.GenericSansSerif, 8f);

        private Pen curvePen = new Pen(Color.Yellow, 2f);

        private Pen highlightPen = new Pen(Color.LightBlue, 2f);

        private Pen bypassPen = new Pen(Color.Gray, 2f);

        /// <summary>
        /// Frequency and amplitude shown above the plot; PointF.Empty means hide it. Computed
        /// frequencies are at least 80, so a live computed readout never equals Empty.
        /// </summary>
        private PointF readout = PointF.Empty;

        private GraphicsPath curvePath = new GraphicsPath();

        public SpectralControl() {
            // Double-buffered user painting keeps the plot from flickering while it is redrawn on
            // every drag step.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            InitializeComponent();
        }

        private void SpectralControl_Load(object sender, EventArgs e) {
            // Adds the endpoints at range 0 and 1 with zero amplitude. The mouse handlers
            // recognise them by being first and last in the list, and never remove them or change
            // their range.
            EnvelopePoint first = new EnvelopePoint(0f, 0f);
            EnvelopeSettings.GClass124_0.List_0.Add(first);
            EnvelopePoint last = new EnvelopePoint(1f, 0f);
            EnvelopeSettings.GClass124_0.List_0.Add(last);
            UpdateHitRect(first);
            UpdateHitRect(last);
            UpdateCurve();
            Resize += new EventHandler(SpectralControl_Resize);
        }

        private void SpectralControl_Resize(object sender, EventArgs e) {
            UpdateAllHitRects();
            UpdateCurve();
        }

        public void ResetCurve() {
            List<EnvelopePoint> points = EnvelopeSettings.GClass124_0.List_0;

            // Keeps only the first and last entries, then flattens them; indexing points[1]
            // assumes the two endpoints added on load are present.
            if (points.Count > 2) {
                points.RemoveRange(1, points.Count - 2);
            }

            points[0].Amplitude = 0f;
            points[1].Amplitude = 0f;
            UpdateAllHitRects();
            UpdateCurve();
            Refresh();
        }

        public void RefreshControlGUI() {
            UpdateCurve();
            Refresh();
        }

        private void UpdateCurve() {
            // A mode outside these two cases leaves the previous curvePath in place.
            switch (EnvelopeSettings.GClass124_0.DrawModeType_0) {
                case DrawModeType.Linear:
                    BuildLinearCurve();
                    break;
                case DrawModeType.Spline:
                    BuildSplineCurve();
                    break;
            }

            // Runs after every rebuild, so adding, removing, dragging, resetting and changes to
            // mode or bypass all reach method_5 and method_15.
            EnvelopeSettings.GClass124_0.method_5();
            AppEvents.GClass82_0.method_15(this);
        }

        private void BuildLinearCurve() {
            Rectangle area = GetPlotArea();
            curvePath.Dispose();
            curvePath = new GraphicsPath();
            PointF previous = PointF.Empty;

            // One sample per pixel column from Left to Right inclusive. Each x becomes a range,
            // method_6 gives its amplitude, and the pair is mapped back to pixels.
            for (int x = area.Left; x <= area.Right; x++) {
                float range = ControlToValue(new PointF(x, 0f)).X;
                float amplitude = EnvelopeSettings.GClass124_0.method_6(range);
                PointF current = ValueToControl(new PointF(range, amplitude));

                // The Empty check skips the first sample, which has no predecessor; the X check
                // avoids zero-width segments.
                if (previous != PointF.Empty && previous.X != current.X) {
                    curvePath.AddLine(previous, current);
                }

                previous = current;
            }
        }

        private void BuildSplineCurve() {
            // With two or fewer points, the straight-line path is built instead.
            if (EnvelopeSettings.GClass124_0.List_0.Count <= 2) {
                BuildLinearCurve();
                return;
            }

            Rectangle area = GetPlotArea();
            // method_9 runs once, before the loop that calls method_7 for each column.
            EnvelopeSettings.GClass124_0.method_9();
            curvePath.Dispose();
            curvePath = new GraphicsPath();
            PointF previous = PointF.Empty;

            for (int x = area.Left; x <= area.Right; x++) {
                float range = ControlToValue(new PointF(x, 0f)).X;
                float amplitude = EnvelopeSettings.GClass124_0.method_7(range);
                PointF current = ValueToControl(new PointF(range, amplitude));

                if (previous != PointF.Empty && previous.X != current.X) {
                    curvePath.AddLine(previous, current);
                }

                previous = current;
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            // The grids go under the curve and points; the border and readout are drawn last, on
            // top.
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            e.Graphics.Clear(Color.Black);
            DrawFrequencyGrid(e.Graphics);
            DrawAmplitudeGrid(e.Graphics);
            DrawCurve(e.Graphics);
            DrawBorder(e.Graphics);
            DrawReadout(e.Graphics);
        }

        private Rectangle GetPlotArea() {
            Rectangle client = ClientRectangle;
            int width = client.Width - RightMargin - LeftMargin;
            int height = client.Height - BottomMargin - TopMargin;
            return new Rectangle(client.Left + LeftMargin, client.Top + TopMargin, width, height);
        }

        private void DrawCurve(Graphics graphics) {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen = curvePen;

            // Bypass draws the curve grey; DrawPoint applies the same rule to the points.
            if (EnvelopeSettings.GClass124_0.Boolean_0) {
                pen = bypassPen;
            }

            graphics.DrawPath(pen, curvePath);
            graphics.SmoothingMode = SmoothingMode.None;
            DrawPoints(graphics);
        }

        private PointF PointToControl(EnvelopePoint point) {
            Rectangle area = GetPlotArea();
            PointF result = PointF.Empty;
            result.X = point.Range * area.Width + area.Left;
            // Amplitude 1 maps to area.Top, -1 to area.Top + Height and 0 to the middle. For
            // example, with height 259 and top 25, amplitude 0.5 gives 259 - 0.75*259 + 25 =
            // 89.75.
            result.Y = area.Height - (point.Amplitude + 1f) / 2f * area.Height + area.Top;
            return result;
        }

        private PointF ValueToControl(PointF value) {
            Rectangle area = GetPlotArea();
            PointF result = PointF.Empty;
            // Same mapping as PointToControl, for a bare (range, amplitude) pair.
            result.X = value.X * area.Width + area.Left;
            result.Y = area.Height - (value.Y + 1f) / 2f * area.Height + area.Top;
            return result;
        }

        private PointF ControlToValue(PointF location) {
            Rectangle area = GetPlotArea();
            PointF result = PointF.Empty;
            // Inverse of ValueToControl: x at area.Left gives 0 and x at area.Right gives 1;
            // results are not clamped.
            result.X = (location.X - area.Left) / area.Width;
            result.Y = (1f - (location.Y - area.Top) / area.Height) * 2f - 1f;
            return result;
        }

        private void DrawPoints(Graphics graphics) {
            foreach (EnvelopePoint point in EnvelopeSettings.GClass124_0.List_0) {
                DrawPoint(graphics, point);
            }
        }

        private void DrawPoint(Graphics graphics, EnvelopePoint point) {
            Pen pen = curvePen;

            if (EnvelopeSettings.GClass124_0.Boolean_0) {
                pen = bypassPen;
            }

            // Hover and drag highlighting overrides the bypass colour.
            if (ReferenceEquals(point, hoverPoint) || ReferenceEquals(point, draggedPoint)) {
                pen = highlightPen;
            }

            graphics.DrawRectangle(pen, point.HitRect);
        }

        private void UpdateAllHitRects() {
            foreach (EnvelopePoint point in EnvelopeSettings.GClass124_0.List_0) {
                UpdateHitRect(point);
            }
        }

        private void UpdateHitRect(EnvelopePoint point) {
            PointF location = PointToControl(point);
            // A 7x7 square centred on the point, reaching 3 pixels each way. FindPointAt tests
            // clicks against it, so it must be recomputed whenever the point or the plot area
            // moves.
            point.HitRect = new Rectangle((int)location.X - 3, (int)location.Y - 3, 7, 7);
        }

        private void DrawBorder(Graphics graphics) {
            Rectangle area = GetPlotArea();
            graphics.DrawRectangle(Pens.White, area);
        }

        private void DrawFrequencyGrid(Graphics graphics) {
            Rectangle area = GetPlotArea();
            // Seven vertical lines, one sixth of the width apart, run from 2^2*20 = 80 Hz at the
            // left edge to 2^8*20 = 5120 Hz at the right. This matches the frequency formula in
            // SpectralControl_MouseMove.
            float step = area.Width / 6f;
            float x = area.Left;
            Pen gridPen = new Pen(Color.FromArgb(255, Color.Gray), 1f);

            for (int octave = 2; octave < 9; octave++) {
                graphics.DrawLine(gridPen, x, area.Top, x, area.Bottom);
                float frequency = (float)Math.Pow(2d, octave) * 20f;
                string label = string.Format("{0:F0}", frequency);

                // Values of 1000 and above switch to kilo notation: 1280 becomes 1.3k and 5120
                // becomes 5.1k.
                if (frequency >= 1000f) {
                    frequency /= 1000f;

                    if (frequency >= 10f) {
                        label = string.Format("{0:F0}k", frequency);
                    } else {
                        label = string.Format("{0:F1}k", frequency);
                    }
                }

                SizeF labelSize = graphics.MeasureString(label, smallFont);
                float labelX = x - labelSize.Width / 2f;
                graphics.DrawString(label, smallFont, Brushes.White, labelX, area.Bottom + 3);
                x += step;
            }

            gridPen.Dispose();
        }

        private void DrawAmplitudeGrid(Graphics graphics) {
            Rectangle area = GetPlotArea();
            int middle = (area.Bottom + area.Top) / 2;
            Pen zeroPen = new Pen(Color.White, 1f);
            zeroPen.DashStyle = DashStyle.Dash;
            Pen gridPen = new Pen(Color.FromArgb(255, Color.Gray), 1f);
            graphics.DrawLine(zeroPen, area.Left, middle, area.Right, middle);

            // Draws nine labels from -1.00 to 1.00 in steps of 0.25. Step 4 is 0.00, where the
            // dashed zero line already sits, so no grey line is drawn there.
            for (int step = 0; step <= 8; step++) {
                float amplitude = step / 4f - 1f;
                string label = string.Format("{0:F2}", amplitude);
                SizeF labelSize = graphics.MeasureString(label, smallFont);
                float y = area.Bottom - step * (float)area.Height / 8f;

                if (step != 4) {
                    graphics.DrawLine(gridPen, area.Left, y, area.Right, y);
                }

                int labelX = ClientRectangle.Left + 1;
                int labelY = (int)(y - labelSize.Height / 2f);

                // The top label is shifted down and the bottom label up, each by a quarter of its
                // height.
                if (step == 8) {
                    labelY += (int)labelSize.Height / 4;
                } else if (step == 0) {
                    labelY -= (int)labelSize.Height / 4;
                }

                graphics.DrawString(label, smallFont, Brushes.White, labelX, labelY);
            }

            zeroPen.Dispose();
            gridPen.Dispose();
        }

        private void DrawReadout(Graphics graphics) {
            Rectangle area = GetPlotArea();

            if (readout != PointF.Empty) {
                string text = string.Format("{0:N0} hz, {1:F2}", readout.X, readout.Y);
                graphics.DrawString(text, readoutFont, Brushes.LightBlue, area.Left, area.Top - readoutFont.Height);
            }
        }

        private void SpectralControl_MouseDown(object sender, MouseEventArgs e) {
            Rectangle area = GetPlotArea();
            // Inflating by 3 matches the reach of the hit squares, so endpoints whose squares
            // extend past the plot edge can still be clicked. Any press, even one outside the
            // area, ends a previous drag.
            area.Inflate(3, 3);
            Point location = new Point(e.X, e.Y);
            draggedPoint = null;

            if (!area.Contains(location)) {
                return;
            }

            List<EnvelopePoint> points = EnvelopeSettings.GClass124_0.List_0;
            EnvelopePoint hit = FindPointAt(location);

            if (e.Button == MouseButtons.Left) {
                // A left press on empty space adds a point and starts dragging it. AddPointAt
                // returns null when the key already exists, and then no drag starts.
                if (hit == null) {
                    hit = AddPointAt(location);
                    UpdateCurve();
                    Refresh();
                }

                draggedPoint = hit;
            } else if (e.Button == MouseButtons.Right && hit != null && points.Contains(hit)
                && !ReferenceEquals(hit, points[0]) && !ReferenceEquals(hit, points[points.Count - 1])) {
                // A right click removes only interior points; the endpoints are found by reference
                // against the first and last entries.
                points.Remove(hit);
                UpdateCurve();
                Refresh();
            }
        }

        private void SpectralControl_MouseUp(object sender, MouseEventArgs e) {
            draggedPoint = null;
        }

        private void SpectralControl_MouseMove(object sender, MouseEventArgs e) {
            Rectangle area = GetPlotArea();
            // Reset on each move so a point is highlighted only while the cursor is over it.
            hoverPoint = null;
            Point location = new Point(e.X, e.Y);
            PointF previousReadout = readout;

            // While a drag is active, the readout and point keep following the cursor even outside
            // the plot, with range and amplitude clamped below.
            if (!area.Contains(location) && draggedPoint == null) {
                readout = PointF.Empty;
            } else {
                float range = (location.X - area.Left) / (float)area.Width;
                // Same mapping as ControlToValue: y at area.Top gives 1 and y at area.Bottom gives
                // -1.
                float amplitude = 1f - (location.Y - area.Top) / (float)area.Height * 2f;

                if (range < 0f) {
                    range = 0f;
                }

                if (range > 1f) {
                    range = 1f;
                }

                if (amplitude > 1f) {
                    amplitude = 1f;
                }

                if (amplitude < -1f) {
                    amplitude = -1f;
                }

                // With no button held, shows the hover position, or the key and amplitude of a
                // point under the cursor.
                if (e.Button == MouseButtons.None) {
                    // Range 0..1 spans six octaves above 80 Hz; for example, range 0.5 gives
                    // 2^5*20 = 640 Hz.
                    float frequency = (float)Math.Pow(2d, range * 6f + 2f) * 20f;
                    EnvelopePoint hit = FindPointAt(location);

                    if (hit == null) {
                        readout = new PointF(frequency, amplitude);
                    } else {
                        readout = new PointF((float)hit.GetKey(), hit.Amplitude);
                        hoverPoint = hit;
                    }
                } else if (draggedPoint != null) {
                    List<EnvelopePoint> points = EnvelopeSettings.GClass124_0.List_0;

                    // Endpoints keep their range and change only amplitude. Interior points move
                    // sideways only if they stay strictly between their neighbours, so the list
                    // order stays valid.
                    if (!ReferenceEquals(draggedPoint, points[0])
                        && !ReferenceEquals(draggedPoint, points[points.Count - 1])
                        && !WouldCrossNeighbour(draggedPoint, range)) {
                        draggedPoint.Range = range;
                    }

                    float frequency = (float)Math.Pow(2d, draggedPoint.Range * 6f + 2f) * 20f;
                    draggedPoint.Amplitude = amplitude;
                    // HitRect must follow the moved point, or later clicks and hovers would test
                    // its old spot.
                    UpdateHitRect(draggedPoint);
                    UpdateCurve();
                    readout = new PointF(frequency, amplitude);
                }
            }

            // Repaints only when the readout differs from its value before this move.
            if (previousReadout != readout) {
                Refresh();
            }
        }

        private bool WouldCrossNeighbour(EnvelopePoint point, float range) {
            List<EnvelopePoint> points = EnvelopeSettings.GClass124_0.List_0;
            int index = -1;

            // Finds the point by reference; a point not in the list gives index -1, and the method
            // returns false.
            for (int i = 0; i < points.Count; i++) {
                if (ReferenceEquals(point, points[i])) {
                    index = i;
                    break;
                }
            }

            bool crosses = false;

            if (index >= 0) {
                // Equality counts as crossing. With neighbours at 0.2 and 0.5, ranges 0.2 and 0.5
                // are refused and 0.49 is allowed.
                if (index > 0 && points[index - 1].Range >= range) {
                    crosses = true;
                }

                if (index < points.Count - 1 && points[index + 1].Range <= range) {
                    crosses = true;
                }
            }

            return crosses;
        }

        private EnvelopePoint FindPointAt(Point location) {
            EnvelopePoint found = null;

            // There is no early exit, so where squares overlap, the last matching point in list
            // order wins.
            foreach (EnvelopePoint point in EnvelopeSettings.GClass124_0.List_0) {
                if (point.HitRect.Contains(location)) {
                    found = point;
                }
            }

            return found;
        }

        private EnvelopePoint AddPointAt(Point location) {
            EnvelopePoint added = null;
            Rectangle area = GetPlotArea();
            float range = (location.X - area.Left) / (float)area.Width;
            float amplitude = 1f - (location.Y - area.Top) / (float)area.Height * 2f;
            range = Math.Max(0f, Math.Min(1f, range));
            amplitude = Math.Max(-1f, Math.Min(1f, amplitude));
            EnvelopePoint point = new EnvelopePoint(range, amplitude);
            UpdateHitRect(point);

            // A point whose key matches an existing one is dropped and null is returned. Otherwise
            // it is appended and the list is sorted with EnvelopePoint's own ordering, which the
            // index-based neighbour and endpoint checks rely on.
            if (!HasSameKey(point)) {
                EnvelopeSettings.GClass124_0.List_0.Add(point);
                added = point;
                EnvelopeSettings.GClass124_0.List_0.Sort();
            }

            return added;
        }

        private bool HasSameKey(EnvelopePoint point) {
            foreach (EnvelopePoint existing in EnvelopeSettings.GClass124_0.List_0) {
                // Compares GetKey values exactly, not within a tolerance.
                if (existing.GetKey() == point.GetKey()) {
                    return true;
                }
            }

            return false;
        }

        protected override void Dispose(bool disposing) {
            smallFont.Dispose();
            readoutFont.Dispose();
            curvePen.Dispose();
            bypassPen.Dispose();
            highlightPen.Dispose();

            if (disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "SpectralControl";
            Size = new Size(497, 314);
            Load += new EventHandler(SpectralControl_Load);
            MouseDown += new MouseEventHandler(SpectralControl_MouseDown);
            MouseMove += new MouseEventHandler(SpectralControl_MouseMove);
            MouseUp += new MouseEventHandler(SpectralControl_MouseUp);
            ResumeLayout(false);
        }
    }
}
