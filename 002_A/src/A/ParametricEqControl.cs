/*
 * Draws a 30-band equalizer graph on a black background and lets the user drag each band's gain
 * with the left mouse button. Layout flows from the client rectangle through GetGraphRegion and
 * GetBandRegion into GetBandLocation. That method maps a band's number to x and its gain in
 * decibels to y, across ±30 dB. Painting recomputes each band's handle bounds, and MouseDown
 * hit-tests those stored bounds to pick the band that MouseMove updates until MouseUp. Reset must
 * run, as the Load handler does, before any band is drawn; Reset and each drag step raise a
 * notification through EventHub.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace A {
public class ParametricEqControl : UserControl {
    private Font labelFont = new System.Drawing.Font(SystemFonts.DefaultFont.FontFamily, 9F);
    private Font titleFont = new System.Drawing.Font(SystemFonts.DefaultFont.FontFamily, 9.25F);
    /// <summary>
    /// Band being dragged. Every mouse press clears it, a left-button press on a handle sets it,
    /// and every release clears it again.
    /// </summary>
    private EqBand selectedBand;
    private bool active;
    private IContainer components;
    private const int LeftMargin = 40;
    private const int TopMargin = 25;
    private const int RightMargin = 20;
    private const int BottomMargin = 30;
    private const int BandPadding = 10;
    private const int BandCount = 30;
    private Pen curvePen = new Pen(Color.Yellow, 3);
    private Pen redPen = new Pen(Color.Red, 2);
    private Pen lightBluePen = new Pen(Color.LightBlue, 2);
    private Pen grayPen = new Pen(Color.Gray, 2);
    private List<EqBand> bands = new System.Collections.Generic.List<EqBand>();
    /// <summary>
    /// Band number and gain shown above the graph. PointF.Empty means there is nothing to show, and
    /// a real reading never equals it because band numbers start at 1.
    /// </summary>
    private PointF cursorInfo = new PointF();

    public ParametricEqControl() {
        // Double buffering, with all painting done in WM_PAINT by this control, keeps the frequent
        // Refresh calls from mouse moves from flickering. ResizeRedraw repaints the
        // layout-dependent graph whenever the control is resized.
        SetStyle(ControlStyles.DoubleBuffer, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.UserPaint, true);
        InitializeComponent();
    }

    public bool Active {
        get {
            return active;
        }
        set {
            // Repaints only when the value actually changes.
            if (value != active) {
                active = value;
                Refresh();
            }
        }
    }

    public List<EqBand> Bands {
        get {
            return bands;
        }
    }

    private void ParametricEqControl_Load(object sender, EventArgs e) {
        Reset();
    }

    private void NotifyChanged() {
        EventHub.Instance.RaiseHE(this);
    }

    public void Reset()
    {
        // Rebuilds all 30 bands at 0 dB. Each handle's bounds are computed from the current
        // layout, so hit tests work before the first paint.
        bands.Clear();
        for (int n = 1; n <= BandCount; n++)
        {
            EqBand p = new EqBand(n);
            p.Bounds = GetBandHandleRect(p);
            bands.Add(p);
        }
        Refresh();
        NotifyChanged();
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        e.Graphics.Clear(Color.Black);
        DrawGainGrid(e.Graphics);
        DrawBands(e.Graphics);
        DrawBorder(e.Graphics);
        DrawCursorInfo(e.Graphics);
    }

    private Rectangle GetGraphRegion() {
        Rectangle clientRectangle = ClientRectangle;
        // Client area minus the fixed margins. At the designer size of 497x313 this gives a region
        // 437 wide and 258 high, starting at (40,25).
        int fullWidth = clientRectangle.Width - RightMargin - LeftMargin;
        int fullHeight = clientRectangle.Height - BottomMargin - TopMargin;
        int cX = clientRectangle.Left + LeftMargin;
        int cY = clientRectangle.Top + TopMargin;
        return new Rectangle(cX, cY, fullWidth, fullHeight);
    }

    private Rectangle GetBandRegion() {
        Rectangle fullRectangle = GetGraphRegion();
        // Insets the region by BandPadding on both sides, since 20 is twice the padding. DrawBands
        // derives the same width on its own, so the two must change together.
        return new Rectangle(fullRectangle.Left + BandPadding,
            fullRectangle.Top,
            (fullRectangle.Width - 20), fullRectangle.Height);
    }

    private PointF GetBandLocation(EqBand band) {
        Rectangle rect = GetBandRegion();
        PointF locPoint = new System.Drawing.PointF();

        // Each band is centered in an equal slot. With a region Left of 50 and a width of 300, the
        // slot is 10, so band 1 sits at x=55 and band 30 at x=345.
        float pointInterval = ((float)(rect.Right - rect.Left) / BandCount);
        locPoint.X = (pointInterval * (band.Number - 1)) + pointInterval / 2.0f + rect.Left;

        // The integer midpoint and half-height mean ±30 dB spans the full half-height. With a
        // height of 200, a 15 dB band sits 50 pixels above the middle.
        int middlePos = (rect.Bottom + rect.Top) / 2;
        int resolution = rect.Height / 2;
        locPoint.Y = middlePos - ((band.GetGainDb() * resolution) / 30);

        return locPoint;
    }

    private RectangleF GetBandHandleRect(EqBand band) {
        PointF locPoint = GetBandLocation(band);
        return GetHandleRect(locPoint);
    }

    private RectangleF GetHandleRect(PointF point) {
        // The handle is an 8x8 square centered on the band point.
        float ear = 4.0f;
        return new RectangleF((float)point.X - ear, ((float)point.Y - ear), ear * 2, ear * 2);
    }

    private void DrawBorder(Graphics graphics) {
        Rectangle currRegion = GetGraphRegion();
        graphics.DrawRectangle(Pens.White, currRegion);
    }

    private void DrawGainGrid(Graphics graphics) {
        Rectangle currRegion = GetGraphRegion();
        // The dashed line marks 0 dB. Each loop draws six lines spaced Height/12 apart, which are
        // 5 dB steps reaching ±30 dB at the top and bottom edges. Labels end at the graph's left
        // edge.
        int middlePos = (currRegion.Bottom + currRegion.Top) / 2;
        Pen selPen = new Pen(Color.White);
        selPen.DashStyle = DashStyle.Dash;
        var tempVar = Color.FromArgb(255, Color.Gray);
        Pen tempPen = new System.Drawing.Pen(tempVar);

        graphics.DrawLine(selPen, currRegion.Left, middlePos, currRegion.Right, middlePos);

        for (int gainValue = 1; gainValue <= 6; gainValue++)
        {
            float gain = gainValue * 5f;
            string tempStr = string.Format(SJ.MY(37474), gain);
            SizeF tempSize = graphics.MeasureString(tempStr, labelFont);
            float yPt = middlePos - ((float)gainValue * currRegion.Height / 12);
            graphics.DrawLine(tempPen, currRegion.Left, yPt, currRegion.Right, yPt);
            int xPtStr = (int)(currRegion.Left - tempSize.Width);
            int yPtStr = (int)(yPt - tempSize.Height / 2);
            graphics.DrawString(tempStr, labelFont, Brushes.White, xPtStr, yPtStr);
        }

        for (int gainValue = 1; gainValue <= 6; gainValue++)
        {
            float gain = gainValue * -5f;
            string tempStr = string.Format(SJ.MY(37495), gain);
            SizeF tempSize = graphics.MeasureString(tempStr, labelFont);
            float yPt = middlePos + ((float)gainValue * currRegion.Height / 12);
            graphics.DrawLine(tempPen, currRegion.Left, yPt, currRegion.Right, yPt);
            int xPtStr = (int)(currRegion.Left - tempSize.Width);
            int yPtStr = (int)(yPt - tempSize.Height / 2);
            graphics.DrawString(tempStr, labelFont, Brushes.White, xPtStr, yPtStr);
        }

        selPen.Dispose();
        tempPen.Dispose();
    }

    private void DrawBands(Graphics graphics) {
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        Rectangle currRegion = GetGraphRegion();
        int leftPt = currRegion.Left + BandPadding;
        float pointInterval = ((float)(currRegion.Right - BandPadding - leftPt) / BandCount);
        Pen tempPen = new Pen(Color.FromArgb(255, Color.Gray));

        // Ticks, band labels and handles are drawn only once Reset has filled all 30 bands. The
        // axis title below is drawn regardless.
        if ((bands.Count == BandCount))
        {
            for (int bandNo = 1; bandNo <= BandCount; bandNo++)
            {
                // Uses the same x formula as GetBandLocation, truncated to whole pixels for the
                // tick.
                int locLine = (int)(pointInterval * (bandNo - 1) + pointInterval / 2.0f + leftPt);
                graphics.DrawLine(tempPen, locLine, (currRegion.Bottom - 2), locLine, (currRegion.Bottom + 2));

                string tempStr = string.Format(SJ.MY(37514), bandNo);
                SizeF stringSize = graphics.MeasureString(tempStr, labelFont);
                int xPtStr = (int)(locLine - stringSize.Width / 2 + 0.5);
                graphics.DrawString(tempStr, labelFont, Brushes.White, xPtStr, currRegion.Bottom + 3);

                EqBand band = bands[bandNo - 1];
                DrawBand(graphics, band);
            }
        }

        tempPen.Dispose();

        string freqStr = SJ.MY(37521);
        StringFormat format = new StringFormat();
        format.Alignment = StringAlignment.Center;
        Rectangle drawFreqLocation = new System.Drawing.Rectangle(currRegion.Left, currRegion.Bottom + 14, currRegion.Width, 16);
        graphics.DrawString(freqStr, titleFont, Brushes.White, drawFreqLocation, format);
        graphics.SmoothingMode = SmoothingMode.None;
    }

    private void DrawBand(Graphics graphics, EqBand band) {
        PointF locPoint = GetBandLocation(band);
        // A fresh band has gain 1 (0 dB), so its location lies on the zero line. The stem runs
        // from there to the band's gain point.
        EqBand tempVar = new EqBand(band.Number);
        PointF prevPoint = GetBandLocation(tempVar);
        graphics.DrawLine(curvePen, prevPoint, locPoint);

        // Bounds are refreshed on every paint so they follow resizes before the next hit test.
        band.Bounds = GetBandHandleRect(band);
        RectangleF ellipseRectangle = band.Bounds;
        graphics.FillEllipse(Brushes.Yellow, ellipseRectangle);
    }

    private void DrawCursorInfo(Graphics graphics) {
        Rectangle currRegion = GetGraphRegion();
        if (cursorInfo != PointF.Empty) {
            string tempStr = string.Format(SJ.MY(37540), cursorInfo.X, cursorInfo.Y);
            graphics.DrawString(tempStr, titleFont, Brushes.LightBlue, currRegion.Left, (currRegion.Top - 9));
        }
    }

    private void ParametricEqControl_MouseMove(object sender, MouseEventArgs e) {
        Rectangle insideRect = GetBandRegion();
        Point currPt = new System.Drawing.Point(e.X, e.Y);
        PointF prevPt = cursorInfo;

        // Outside the band region the readout clears, unless a drag is in progress. During a drag,
        // tracking continues with the position clamped to the region.
        if (!insideRect.Contains(currPt) && selectedBand == null)
        {
            cursorInfo = PointF.Empty;
        }
        else
        {
            float pointInterval = ((float)(currPt.X - insideRect.Left) / insideRect.Width);
            // Maps the top edge to +1 and the bottom edge to -1. For example, 50 pixels below the
            // top of a 200-pixel region gives 1 - 0.25*2 = 0.5, which is 15 dB.
            float normPos = 1.0f - ((((currPt.Y - insideRect.Top) / (float)insideRect.Height))*2);
            if (pointInterval < 0) {
                pointInterval = 0;
            }
            if (pointInterval > 1) {
                pointInterval = 1;
            }
            if (normPos > 1)
            {
                normPos = 1;
            }
            if (normPos < -1)
            {
                normPos = -1;
            }
            // Band under the cursor. At the right edge the fraction is 1, which would give 31, so
            // Min caps it at 30.
            int bandNum = Math.Min((int)(pointInterval * BandCount) + 1, BandCount);

            float gain = normPos * 30;

            // Gains within ±0.2 dB snap to exactly 0.
            if ((gain < 0.2) && (gain > -0.2)) {
                gain = 0;
            }
            // With no button held, the readout only tracks the cursor. With a button held, only a
            // selected band changes, and it takes its gain from the y position alone, whatever
            // band number x maps to.
            if ((e.Button == MouseButtons.None))
            {
                cursorInfo = new PointF(bandNum, gain);
            }
            else
            {
                if ((selectedBand != null))
                {
                    selectedBand.SetGainDb(gain);
                    selectedBand.Bounds = GetBandHandleRect(selectedBand);
                    cursorInfo = new PointF(bandNum, gain);
                    NotifyChanged();
                }
            }
        }

        // Repaints only when the readout changed. The readout includes the gain, so any drag step
        // that moves a handle is covered.
        if (prevPt != cursorInfo) {
            Refresh();
        }
    }

    private void ParametricEqControl_MouseDown(object sender, MouseEventArgs e) {
        Rectangle rect = GetGraphRegion();
        // Accepts presses up to 3 pixels outside the graph, where handles at ±30 dB extend past
        // the border.
        rect.Inflate(3, 3);
        Point locPoint = new Point(e.X, e.Y);
        selectedBand = null;

        if (rect.Contains(locPoint))
        {
            // A press off every handle leaves the selection null, as does any button other than
            // the left one.
            EqBand eBand = FindBandAt(locPoint);
            if ((e.Button == MouseButtons.Left))
            {
                selectedBand = eBand;
            }
        }
    }

    private void ParametricEqControl_MouseUp(object sender, MouseEventArgs e) {
        selectedBand = null;
    }

    private EqBand FindBandAt(Point point) {
        EqBand soFar = null;
        foreach (EqBand tempNode in bands)
        {
            RectangleF tempRect = tempNode.Bounds;
            if (tempRect.Contains(point))
            {
                soFar = tempNode;
            }
        }
        return soFar;
    }

    protected override void Dispose(bool disposing) {
        // The fonts and pens were created by this control and are released here, along with the
        // designer components.
        labelFont.Dispose();
        titleFont.Dispose();
        redPen.Dispose();
        curvePen.Dispose();
        grayPen.Dispose();
        lightBluePen.Dispose();
        if (disposing) {
            if (components != null) {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "ParametricEQControl";
            Size = new System.Drawing.Size(497, 313);
            Load += ParametricEqControl_Load;
            MouseDown += ParametricEqControl_MouseDown;
            MouseMove += ParametricEqControl_MouseMove;
            MouseUp += ParametricEqControl_MouseUp;
            ResumeLayout(false);
        }
    }
}
