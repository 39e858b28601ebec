using System;
using ZalriDor.Security.Client.Helpers;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace A {
  /// <summary>
  /// Dialog that shows announcement content in an embedded WebView, with a button to open the same
  /// announcement outside the dialog. SetInfo has to be called before the form loads, because the
  /// Load handler and both button handlers read info.
  /// </summary>
  public class AnnouncementDialog : System.Windows.Forms.Form {
    /// <summary>
    /// btnYes returns DialogResult.OK and is both AcceptButton and CancelButton, so Enter and Esc
    /// each close the dialog with OK.
    /// </summary>
    private FlatButton btnYes;
    private Microsoft.Toolkit.Forms.UI.Controls.WebView browserControl1;
    private FlatButton btnUpgrade;
    private FlatButton btnBrowser;
    private System.ComponentModel.Container components;
    /// <summary>
    /// Supplies two URLs: EmbeddedUrl is shown inside the WebView, and BrowserUrl is used when the
    /// dialog hands the announcement off elsewhere.
    /// </summary>
    private ZalriDor.Security.Client.Helpers.AnnounceInfo info;
    public AnnouncementDialog() {
      InitializeComponent();
    }
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// Stores the reference only; nothing is loaded until the Load event fires.
    /// </summary>
    public void SetInfo(ZalriDor.Security.Client.Helpers.AnnounceInfo info) {
      this.info = info;
    }
    /// <summary>
    /// ApplyResources runs before the colour and border assignments for each control, so the values
    /// set in code win for any property that also appears in the resources. BeginInit/EndInit and
    /// SuspendLayout/ResumeLayout bracket the setup so the WebView and layout are not updated
    /// halfway through.
    /// </summary>
    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(AnnouncementDialog));
      btnYes = new FlatButton();
      browserControl1 = new Microsoft.Toolkit.Forms.UI.Controls.WebView();
      btnUpgrade = new FlatButton();
      btnBrowser = new FlatButton();
      ((System.ComponentModel.ISupportInitialize)browserControl1).BeginInit();
      SuspendLayout();
      resources.ApplyResources(btnYes, "btnYes");
      btnYes.BorderColor = Color.FromArgb(80, 80, 80);
      btnYes.BorderRoundSize = 3;
      btnYes.BorderThickness = 2;
      btnYes.CheckBoxMode = false;
      btnYes.Checked = false;
      btnYes.DialogResult = DialogResult.OK;
      btnYes.ForeColor = Color.Silver;
      btnYes.HighlightColor = Color.FromArgb(50, 75, 100);
      btnYes.Name = "btnYes";
      btnYes.PrimaryImage = null;
      btnYes.SecondaryImage = null;
      resources.ApplyResources(browserControl1, "browserControl1");
      browserControl1.Name = "browserControl1";
      resources.ApplyResources(btnUpgrade, "btnUpgrade");
      btnUpgrade.BorderColor = Color.FromArgb(80, 80, 80);
      btnUpgrade.BorderRoundSize = 3;
      btnUpgrade.BorderThickness = 2;
      btnUpgrade.CheckBoxMode = false;
      btnUpgrade.Checked = false;
      btnUpgrade.ForeColor = Color.Silver;
      btnUpgrade.HighlightColor = Color.FromArgb(50, 75, 100);
      btnUpgrade.Name = "btnUpgrade";
      btnUpgrade.PrimaryImage = null;
      btnUpgrade.SecondaryImage = null;
      btnUpgrade.UseVisualStyleBackColor = false;
      btnUpgrade.Click += new EventHandler(this.ShowUpgradePage);
      resources.ApplyResources(btnBrowser, "btnBrowser");
      btnBrowser.BorderColor = Color.FromArgb(80, 80, 80);
      btnBrowser.BorderRoundSize = 3;
      btnBrowser.BorderThickness = 2;
      btnBrowser.CheckBoxMode = false;
      btnBrowser.Checked = false;
      btnBrowser.ForeColor = Color.Silver;
      btnBrowser.HighlightColor = Color.FromArgb(50, 75, 100);
      btnBrowser.Name = "btnBrowser";
      btnBrowser.PrimaryImage = null;
      btnBrowser.SecondaryImage = null;
      btnBrowser.UseVisualStyleBackColor = false;
      btnBrowser.Click += new EventHandler(this.OpenBrowser);
      AcceptButton = btnYes;
      resources.ApplyResources(this, "$this");
      BackColor = Color.FromArgb(20, 20, 20);
      CancelButton = btnYes;
      ControlBox = false;
      Controls.Add(btnUpgrade);
      Controls.Add(btnBrowser);
      Controls.Add(browserControl1);
      Controls.Add(btnYes);
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "UpdateDialog";
      ShowInTaskbar = false;
      TopMost = true;
      Load += new EventHandler(this.OnLoad);
      ((System.ComponentModel.ISupportInitialize)browserControl1).EndInit();
      ResumeLayout(false);
    }
    /// <summary>
    /// Navigates the embedded view as soon as the form loads. If Navigate throws, the catch passes
    /// info.BrowserUrl with Parent to VSY.MY and closes the dialog, so the user is not left with an
    /// empty view.
    /// </summary>
    private void OnLoad(object sender, EventArgs e) {
      try {
        browserControl1.Navigate(info.EmbeddedUrl);
      } catch {
        VSY.MY(Parent, info.BrowserUrl);
        Close();
      }
    }
    /// <summary>
    /// Passes BrowserUrl to ShellHelper.ShowVersionedMessage with this dialog as owner, then
    /// closes. Because DialogResult is not set here, a modal ShowDialog reports Cancel rather than
    /// the OK that btnYes gives.
    /// </summary>
    private void OpenBrowser(object sender, EventArgs e) {
      ShellHelper.ShowVersionedMessage(this, info.BrowserUrl);
      Close();
    }
    /// <summary>
    /// Sends the embedded view back to EmbeddedUrl, the same page OnLoad opened, after the user has
    /// navigated elsewhere inside it.
    /// </summary>
    private void ShowUpgradePage(object sender, EventArgs e) {
      browserControl1.Navigate(info.EmbeddedUrl);
    }
  }
  /// <summary>
  /// Draws spectrum bars as yellow columns that leave a dimming trail. Each PlotWaveform call fades
  /// the previous frame, draws new bars on top, keeps the result for the next call and blits it to
  /// the target.
  /// </summary>
  public class WaveformPlotter {
    /// <summary>
    /// Holds the accumulated frame from the previous call; it is faded and redrawn under each new
    /// set of bars.
    /// </summary>
    private Image m_imgCurrentFrame;
    /// <summary>
    /// Scratch image where the faded history and the new bars are composed.
    /// </summary>
    private Image m_imgSwap;
    /// <summary>
    /// Final image copied onto the caller's Graphics at (0,0).
    /// </summary>
    private Image imgDisplay;
    private Brush m_bBkgBrush;
    private Brush m_bFadeOutBrush;
    /// <summary>
    /// Size the bitmaps were built for. It starts empty, so the first call with a positive size
    /// always runs Initialize.
    /// </summary>
    private Rectangle m_rectDisplaySize;
    public WaveformPlotter() {
      m_rectDisplaySize = new System.Drawing.Rectangle(0, 0, 0, 0);
    }
    /// <summary>
    /// Rebuilds every brush and bitmap at the given size, taking the bitmaps' resolution from gfx.
    /// CleanUp runs first so the previous set is released before it is replaced.
    /// </summary>
    public void Initialize(Graphics gfx, int nWidth, int nHeight) {
      CleanUp();
      m_rectDisplaySize = new System.Drawing.Rectangle(0, 0, nWidth, nHeight);
      m_imgCurrentFrame = new Bitmap(nWidth, nHeight, gfx);
      m_imgSwap = new Bitmap(nWidth, nHeight, gfx);
      imgDisplay = new Bitmap(nWidth, nHeight, gfx);
      m_bBkgBrush = new SolidBrush(Color.Black);
      m_bFadeOutBrush = new SolidBrush(Color.FromArgb(0, 0, 0, 0));
      using (Graphics gfxInit = Graphics.FromImage(m_imgCurrentFrame)) {
        gfxInit.FillRectangle(m_bFadeOutBrush, m_rectDisplaySize);
      }
    }
    /// <summary>
    /// Disposes whichever brushes and bitmaps exist. The fields keep their references afterwards.
    /// </summary>
    private void CleanUp() {
      if (m_bBkgBrush != null) {
        m_bBkgBrush.Dispose();
      }
      if (m_bFadeOutBrush != null) {
        m_bFadeOutBrush.Dispose();
      }
      if (m_imgCurrentFrame != null) {
        m_imgCurrentFrame.Dispose();
      }
      if (m_imgSwap != null) {
        m_imgSwap.Dispose();
      }
      if (imgDisplay != null) {
        imgDisplay.Dispose();
      }
    }
    /// <summary>
    /// VisualizerView calls this before dropping the plotter when the panel type changes.
    /// </summary>
    public void Reset() {
      CleanUp();
    }
    public void PlotWaveform(Graphics gfx, System.Drawing.Rectangle rectDisplay, SpectrumSnapshot waveformInfo) {
      // A Bitmap cannot be created with zero width or height, so an empty area draws nothing.
      if (rectDisplay.Width <= 0 || rectDisplay.Height <= 0) {
        return;
      }
      // A resize yields a different rectangle, so all three bitmaps are rebuilt and the trail
      // starts over.
      if (!rectDisplay.Equals(m_rectDisplaySize)) {
        Initialize(gfx, rectDisplay.Width, rectDisplay.Height);
      }
      var gfxSwap = Graphics.FromImage(m_imgSwap);
      // The opaque black fill means the faded history below is composited over black rather than
      // over stale pixels.
      gfxSwap.FillRectangle(m_bBkgBrush, m_rectDisplaySize);
      var tempMatrix = new System.Drawing.Imaging.ColorMatrix();
      // Scales only alpha by 0.75. Drawn over the black fill, a bar's yellow drops from 255 to
      // about 191, then 143, then 107 on later calls, so old bars dim by a quarter per frame.
      tempMatrix.Matrix33 = 0.75f;
      var attributes = new System.Drawing.Imaging.ImageAttributes();
      attributes.SetColorMatrix(tempMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
      gfxSwap.DrawImage(m_imgCurrentFrame, new System.Drawing.Rectangle(0, 0, m_imgCurrentFrame.Width, m_imgCurrentFrame.Height), 0, 0, m_imgSwap.Width, m_imgSwap.Height, GraphicsUnit.Pixel, attributes);
      attributes.Dispose();
      // New bars are drawn at full strength on top of the faded history.
      PlotWaveformChannel(gfxSwap, waveformInfo, m_rectDisplaySize);
      gfxSwap.Dispose();
      var gfxCurrent = Graphics.FromImage(m_imgCurrentFrame);
      gfxCurrent.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
      // The opaque swap image replaces the stored frame, so the next call fades this composite
      // again.
      gfxCurrent.DrawImage(m_imgSwap, m_rectDisplaySize);
      gfxCurrent.Dispose();
      var gfxDisplay = Graphics.FromImage(imgDisplay);
      gfxDisplay.FillRectangle(m_bBkgBrush, m_rectDisplaySize);
      gfxDisplay.DrawImage(m_imgSwap, m_rectDisplaySize);
      gfxDisplay.Dispose();
      gfx.DrawImage(imgDisplay, new Point(0, 0));
    }
    /// <summary>
    /// Scales bar heights logarithmically between the frame's min and max bar amplitudes. For
    /// example, with max 1.0 and min 0.01, log range is 0 - (-2) = 2, so a bar of 0.1 (log -1)
    /// reaches half height and the minimum bar has zero height.
    /// </summary>
    void PlotWaveformChannel(Graphics gfx, SpectrumSnapshot waveformInfo, System.Drawing.Rectangle rectDisplay) {
      if (waveformInfo.SpectrumBars == null || waveformInfo.SpectrumBars.Length == 0 || 0 == waveformInfo.MaxSpectrumAmplitude) {
        return;
      }
      // A silent frame draws no bars, so only the fading trail remains.
      if (waveformInfo.Volume <= 0) {
        return;
      }
      // Divides the width evenly among bars: 32 bars on 640 px gives 20 px each.
      float nPillarWidth = rectDisplay.Width / (float)waveformInfo.SpectrumBars.Length;
      float nPillarMaxHeight = rectDisplay.Height;
      float nX = 0;
      double nMax = System.Math.Log10(waveformInfo.MaxSpectrumAmplitude);
      double nMin = System.Math.Log10(waveformInfo.MinSpectrumAmplitude);
      double nRange = nMax - nMin;
      // Log10 of 0 is -Infinity and of a negative number is NaN; such ranges, or a flat spectrum
      // (range 0), skip drawing.
      if (double.IsNaN(nRange) || double.IsInfinity(nRange) || nRange <= 0) {
        return;
      }
      // Alpha is Volume × 2500 capped at 255: a volume of 0.05 gives 125, and anything from 0.102
      // upward is fully opaque.
      using (Brush bPillarBrush = new System.Drawing.SolidBrush(Color.FromArgb((int)Math.Min(255, waveformInfo.Volume * 2500), Color.Yellow))) {
        for (int i = 0; i < waveformInfo.SpectrumBars.Length; i++) {
          float dbLevel = (float)((System.Math.Log10(waveformInfo.SpectrumBars[i]) - nMin) / nRange);
          float nPillarHeight = nPillarMaxHeight * dbLevel;
          float nY = rectDisplay.Bottom - nPillarHeight;
          RectangleF rectPillar = new RectangleF(nX, nY, nPillarWidth, nPillarHeight);
          // Shrinking 1 px on each side leaves a 2 px gap between neighbouring bars.
          rectPillar.Inflate(-1, 0);
          gfx.FillRectangle(bPillarBrush, rectPillar);
          nX += nPillarWidth;
        }
      }
    }
  }
  /// <summary>
  /// Scrolling spectrogram: each added snapshot becomes one column, oldest on the left. Cell
  /// brightness is the raw bin amplitude normalised against running min/max values that span all
  /// added snapshots.
  /// </summary>
  public class HeatMapPlotter {
    private int m_iHeatMapMaxWidth;
    /// <summary>
    /// Holds at most HeatMapMaxWidth columns after each AddData. It starts full of empty snapshots
    /// whose SpectrumArray is null.
    /// </summary>
    private System.Collections.Generic.Queue<SpectrumSnapshot> m_colHeatMap = new System.Collections.Generic.Queue<SpectrumSnapshot>();
    private int m_nViewportWidth;
    private int m_nViewportHeight;
    private int m_nSpectrumSize;
    private float m_fStepX;
    private float m_fStepY;
    /// <summary>
    /// Running extremes start inverted so the first AddData sets both; the minimum only ever falls,
    /// and the maximum is only lowered by the decay in PlotSpectrum.
    /// </summary>
    private double m_fMaxAmp = double.MinValue;
    private double m_fMinAmp = double.MaxValue;
    /// <summary>
    /// The sizes are only stored; PlotSpectrum overwrites them from the rectangle it is given.
    /// </summary>
    public HeatMapPlotter(int x, int y) {
      m_nViewportWidth = x;
      m_nViewportHeight = y;
      // Set before filling, so the queue starts with 128 blank columns.
      HeatMapMaxWidth = 128;
      for (int ix = 0; ix < HeatMapMaxWidth; ix++) {
        m_colHeatMap.Enqueue(new SpectrumSnapshot());
      }
    }
    public int HeatMapMaxWidth {
      get {
        return m_iHeatMapMaxWidth;
      }
      set {
        m_iHeatMapMaxWidth = value;
      }
    }
    /// <summary>
    /// Holds no disposable resources, so there is nothing to release.
    /// </summary>
    public void CleanUp() {
    }
    /// <summary>
    /// Stores the snapshot by reference, so the caller must not reuse it; VisualizerView passes a
    /// clone. SpectrumArray must be non-null, since its length is read first.
    /// </summary>
    public void AddData(SpectrumSnapshot waveformInfo) {
      m_nSpectrumSize = waveformInfo.SpectrumArray.Length;
      m_colHeatMap.Enqueue(waveformInfo);
      if (m_fMaxAmp < waveformInfo.MaxSpectrumAmplitude) {
        m_fMaxAmp = waveformInfo.MaxSpectrumAmplitude;
      }
      if (m_fMinAmp > waveformInfo.MinSpectrumAmplitude) {
        m_fMinAmp = waveformInfo.MinSpectrumAmplitude;
      }
      // Removes one item per add. Enqueuing the 129th column with a width of 128 drops the oldest;
      // lowering HeatMapMaxWidth later shrinks the queue by only one per call, but PlotSpectrum's
      // Take still limits what is drawn.
      if (m_colHeatMap.Count > HeatMapMaxWidth) {
        m_colHeatMap.Dequeue();
      }
    }
    /// <summary>
    /// Lays out columns across the width and bins up the height. A 512×256 viewport with 128
    /// columns and 256 bins gives 4 px × 1 px cells.
    /// </summary>
    public void PlotSpectrum(Graphics gfxOut, System.Drawing.Rectangle rectViewport) {
      gfxOut.Clear(Color.Black);
      // Nothing is plotted until the first AddData has set the bin count.
      if (m_nSpectrumSize <= 0) {
        return;
      }
      m_nViewportWidth = rectViewport.Width;
      m_nViewportHeight = rectViewport.Height;
      m_fStepX = m_nViewportWidth / (float)HeatMapMaxWidth;
      m_fStepY = m_nViewportHeight / (float)m_nSpectrumSize;
      // Queue order is oldest first, so the newest column lands at the right edge.
      var data = m_colHeatMap.Take(HeatMapMaxWidth).ToArray();
      float nX = 0;
      double fRange = m_fMaxAmp - m_fMinAmp;
      if (fRange <= 0) {
        return;
      }
      // Cells are at least 1 px in each direction so dense spectra do not shrink to sub-pixel
      // rectangles.
      float nWidth = (float)Math.Max(1.0f, m_fStepX);
      float nHeight = (float)Math.Max(1.0f, m_fStepY);
      double fPeekAmp = double.MinValue;
      for (int i = 0; i < data.Length; i++) {
        SpectrumSnapshot info = data[i];
        // Skips the placeholder columns, whose SpectrumArray is null, but still advances nX
        // so they keep their place as blank columns.
        if (info.SpectrumArray == null) {
          nX += m_fStepX;
          continue;
        }
        for (int ix = 0; ix < info.SpectrumArray.Length; ix++) {
          double x = info.SpectrumArray[ix];
          if (fPeekAmp < x) {
            fPeekAmp = x;
          }
          // Linear scaling: with min 0 and max 2, a bin of 1 gives 0.5, an alpha of about 127.
          // Values above the max exceed 1 and are capped at 255 alpha below.
          double fVol = Math.Max(0, (x - m_fMinAmp) / fRange);
          // Bin 0 sits at the bottom edge, and higher bins stack upward.
          float nY = rectViewport.Bottom - (ix + 1) * m_fStepY;
          RectangleF rectCell = new RectangleF(nX, nY, nWidth, nHeight);
          using (Brush b = new SolidBrush(Color.FromArgb((int)Math.Min(255, (double)fVol * 255), Color.Yellow))) {
            gfxOut.FillRectangle(b, rectCell);
          }
        }
        nX += m_fStepX;
      }
      // When every visible value stayed below the running max, the max moves halfway toward this
      // paint's peak. With max 10 and peak 4 it becomes 7, then 5.5, so one loud burst stops
      // dimming everything after a few paints.
      if (fPeekAmp < m_fMaxAmp) {
        m_fMaxAmp = (m_fMaxAmp + fPeekAmp) / 2;
      }
    }
  }
  /// <summary>
  /// Uses the same fade-and-composite buffering as WaveformPlotter, but draws one ellipse per
  /// spectrum bar around the centre instead of columns.
  /// </summary>
  public class SpectrumRingsRenderer {
    private Image m_imgCurrentFrame;
    private Image m_imgSwap;
    private Image imgDisplay;
    private Brush m_bBkgBrush;
    private Brush m_bFadeOutBrush;
    /// <summary>
    /// Picks one palette colour per frame, so rings from earlier frames keep their own colours
    /// while they fade.
    /// </summary>
    private Random m_rand;
    private Color[] m_colorwell = new Color[] {
      Color.DarkGreen,
      Color.Indigo,
      Color.DarkBlue,
      Color.Maroon,
      Color.Gold};
    private Rectangle m_rectDisplaySize;
    public SpectrumRingsRenderer() {
      m_rectDisplaySize = new System.Drawing.Rectangle(0, 0, 0, 0);
      m_rand = new Random();
    }
    public void Initialize(Graphics gfx, int nWidth, int nHeight) {
      CleanUp();
      m_rectDisplaySize = new System.Drawing.Rectangle(0, 0, nWidth, nHeight);
      m_imgCurrentFrame = new Bitmap(nWidth, nHeight, gfx);
      m_imgSwap = new Bitmap(nWidth, nHeight, gfx);
      imgDisplay = new Bitmap(nWidth, nHeight, gfx);
      m_bBkgBrush = new SolidBrush(Color.Black);
      m_bFadeOutBrush = new SolidBrush(Color.FromArgb(0, 0, 0, 0));
      using (Graphics gfxInit = Graphics.FromImage(m_imgCurrentFrame)) {
        gfxInit.FillRectangle(m_bFadeOutBrush, m_rectDisplaySize);
      }
    }
    private void CleanUp() {
      if (m_bBkgBrush != null) {
        m_bBkgBrush.Dispose();
      }
      if (m_bFadeOutBrush != null) {
        m_bFadeOutBrush.Dispose();
      }
      if (m_imgCurrentFrame != null) {
        m_imgCurrentFrame.Dispose();
      }
      if (m_imgSwap != null) {
        m_imgSwap.Dispose();
      }
      if (imgDisplay != null) {
        imgDisplay.Dispose();
      }
    }
    public void Reset() {
      CleanUp();
    }
    public void PlotWaveform(Graphics gfx, System.Drawing.Rectangle rectDisplay, SpectrumSnapshot waveformInfo) {
      if (rectDisplay.Width <= 0 || rectDisplay.Height <= 0) {
        return;
      }
      if (!rectDisplay.Equals(m_rectDisplaySize)) {
        Initialize(gfx, rectDisplay.Width, rectDisplay.Height);
      }
      var gfxSwap = Graphics.FromImage(m_imgSwap);
      gfxSwap.FillRectangle(m_bBkgBrush, m_rectDisplaySize);
      var tempMatrix = new System.Drawing.Imaging.ColorMatrix();
      tempMatrix.Matrix33 = 0.75f;
      var attributes = new System.Drawing.Imaging.ImageAttributes();
      attributes.SetColorMatrix(tempMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
      gfxSwap.DrawImage(m_imgCurrentFrame, new System.Drawing.Rectangle(0, 0, m_imgCurrentFrame.Width, m_imgCurrentFrame.Height), 0, 0, m_imgSwap.Width, m_imgSwap.Height, GraphicsUnit.Pixel, attributes);
      attributes.Dispose();
      PlotWaveformChannel(gfxSwap, waveformInfo, m_rectDisplaySize);
      gfxSwap.Dispose();
      var gfxCurrent = Graphics.FromImage(m_imgCurrentFrame);
      gfxCurrent.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
      gfxCurrent.DrawImage(m_imgSwap, m_rectDisplaySize);
      gfxCurrent.Dispose();
      var gfxDisplay = Graphics.FromImage(imgDisplay);
      gfxDisplay.FillRectangle(m_bBkgBrush, m_rectDisplaySize);
      gfxDisplay.DrawImage(m_imgSwap, m_rectDisplaySize);
      gfxDisplay.Dispose();
      gfx.DrawImage(imgDisplay, new Point(0, 0));
    }
    void PlotWaveformChannel(Graphics gfx, SpectrumSnapshot waveformInfo, System.Drawing.Rectangle rectDisplay) {
      if (waveformInfo.SpectrumBars == null || waveformInfo.SpectrumBars.Length == 0 || 0 == waveformInfo.MaxSpectrumAmplitude) {
        return;
      }
      if (waveformInfo.Volume <= 0) {
        return;
      }
      double dbMax = System.Math.Log10(waveformInfo.MaxSpectrumAmplitude);
      double dbMin = System.Math.Log10(waveformInfo.MinSpectrumAmplitude);
      double range = dbMax - dbMin;
      if (double.IsNaN(range) || double.IsInfinity(range) || range <= 0) {
        return;
      }
      Point pntCenter = new Point(m_rectDisplaySize.Width / 2, m_rectDisplaySize.Height / 2);
      // The largest ring radius is 70% of the height; on a 400 px tall area that is 280 px.
      int nMaxRadium = (int)(m_rectDisplaySize.Height * 0.7);
      int nTransparency = (int)Math.Min(255, waveformInfo.Volume * 2500);
      int nColor = m_rand.Next(m_colorwell.Length);
      using (Pen p = new System.Drawing.Pen(Color.FromArgb(nTransparency, m_colorwell[nColor]), 3.0f)) {
        // The bars are spread evenly around a full turn: 32 bars give about 0.196 rad each.
        double nAngleStep = (2 * Math.PI) / waveformInfo.SpectrumBars.Length;
        double nAngle = 0;
        for (int i = 0; i < waveformInfo.SpectrumBars.Length; i++) {
          float dbLevel = (float)((System.Math.Log10(waveformInfo.SpectrumBars[i]) - dbMin) / range);
          float nRaduis = nMaxRadium * dbLevel;
          int nX = (int)(pntCenter.X + nRaduis * System.Math.Cos(nAngle));
          int nY = (int)(pntCenter.Y + nRaduis * System.Math.Sin(nAngle));
          Point pntPoint = new Point(nX, nY);
          // The rectangle starts at the centre, and its width and height are the centre-to-point
          // offsets with the sign flipped, so points right of or below the centre give negative
          // sizes.
          var tempRect = new Rectangle(pntCenter.X, pntCenter.Y, pntCenter.X - pntPoint.X, pntCenter.Y - pntPoint.Y);
          // Any exception from DrawEllipse is swallowed so the remaining rings are still drawn.
          try {
            gfx.DrawEllipse(p, tempRect);
          } catch (Exception) {
          }
          nAngle += nAngleStep;
        }
      }
    }
  }
  /// <summary>
  /// Per-frame spectrum data shared between VisualizerView and the plotters. A new instance has
  /// null arrays, which the heat map treats as a blank column and the other plotters treat as
  /// nothing to draw.
  /// </summary>
  public class SpectrumSnapshot {
    private int m_SpectrumSize;
    private double[] m_aSpectrumArray;
    private double[] m_aSpectrumBars;
    private double m_fMaxSpectrumAmplitude;
    private double m_fMinSpectrumAmplitude;
    private double m_fVolume;
    public SpectrumSnapshot() {
      MaxSpectrumAmplitude = 0;
      MinSpectrumAmplitude = double.MaxValue;
      SpectrumSize = 0;
      SpectrumArray = null;
      SpectrumBars = null;
    }
    public int SpectrumSize {
      get {
        return m_SpectrumSize;
      }
      set {
        m_SpectrumSize = value;
      }
    }
    public double[] SpectrumArray {
      get {
        return m_aSpectrumArray;
      }
      set {
        m_aSpectrumArray = value;
      }
    }
    public double[] SpectrumBars {
      get {
        return m_aSpectrumBars;
      }
      set {
        m_aSpectrumBars = value;
      }
    }
    public double MaxSpectrumAmplitude {
      get {
        return m_fMaxSpectrumAmplitude;
      }
      set {
        m_fMaxSpectrumAmplitude = value;
      }
    }
    public double MinSpectrumAmplitude {
      get {
        return m_fMinSpectrumAmplitude;
      }
      set {
        m_fMinSpectrumAmplitude = value;
      }
    }
    public double Volume {
      get {
        return m_fVolume;
      }
      set {
        m_fVolume = value;
      }
    }
    /// <summary>
    /// Deep-copies both arrays so a queued heat-map column is not overwritten when VisualizerView
    /// refills its own snapshot on the next tick. Both arrays must be non-null, since their lengths
    /// are read.
    /// </summary>
    public SpectrumSnapshot Clone() {
      SpectrumSnapshot cloneWaveform = new SpectrumSnapshot();
      cloneWaveform.SpectrumSize = SpectrumSize;
      cloneWaveform.SpectrumArray = new double[SpectrumArray.Length];
      Array.Copy(SpectrumArray, cloneWaveform.SpectrumArray, cloneWaveform.SpectrumArray.Length);
      cloneWaveform.SpectrumBars = new double[SpectrumBars.Length];
      Array.Copy(SpectrumBars, cloneWaveform.SpectrumBars, cloneWaveform.SpectrumBars.Length);
      cloneWaveform.MaxSpectrumAmplitude = MaxSpectrumAmplitude;
      cloneWaveform.MinSpectrumAmplitude = MinSpectrumAmplitude;
      cloneWaveform.Volume = Volume;
      return cloneWaveform;
    }
  }
  /// <summary>
  /// The views of the visualiser panel. HeartBeats needs no renderer, so it is the safe default.
  /// </summary>
  public enum VisPanelType {
    HeartBeats,
    Waveform,
    Spectrum,
    HeatMap,
  }
  /// <summary>
  /// Timer-driven visualiser: every 20 ms the tick reads values from the attached player, rebuilds
  /// one shared snapshot and invalidates. OnPaint then hands that snapshot to whichever renderer
  /// PanelType created. Ticks do nothing until AttachPlayer supplies a player.
  /// </summary>
  public class VisualizerView : System.Windows.Forms.Control {
    private JY m_player;
    /// <summary>
    /// Set during a tick when something changed; the tick itself calls Invalidate and clears it.
    /// </summary>
    private bool m_bForceRedrawWindow = false;
    /// <summary>
    /// Latest value from m_player.MY(); the heartbeat view multiplies it by m_nScaleFactor and
    /// shows the result as Hz.
    /// </summary>
    private double m_fMediaPosition = 0;
    /// <summary>
    /// First value filled in by KY. It drives alpha in every view and the sine amplitude in the
    /// heartbeat view.
    /// </summary>
    private double m_fCurrSR = 0;
    /// <summary>
    /// Copy of AppPreferences.Instance.PitchShift; a change is detected on each tick.
    /// </summary>
    private float m_nScaleFactor = 1.0f;
    private SpectrumRingsRenderer m_mxoHeartVisualizer;
    private WaveformPlotter m_vsWaveformDisplay;
    /// <summary>
    /// Reused each tick with its arrays refilled in place, which is why the heat map receives a
    /// clone.
    /// </summary>
    SpectrumSnapshot m_theLastData;
    private HeatMapPlotter m_prsHeatMap;
    private VisPanelType m_ePanelType;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Timer monitorTimer;
    /// <summary>
    /// Double buffering and user painting stop flicker at the 20 ms repaint rate; the timer starts
    /// immediately but ticks return early until a player is attached.
    /// </summary>
    public VisualizerView() {
      m_nScaleFactor = 1.0f;
      InitializeComponent();
      SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
      SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
      SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
      monitorTimer.Start();
    }
    public VisPanelType PanelType {
      get {
        return m_ePanelType;
      }
      // Resets the snapshot, releases the old renderer and creates the one matching the new type.
      // HeartBeats creates none, since PlotHeart draws directly. The heat map is sized from the
      // current client area.
      set {
        m_theLastData = new SpectrumSnapshot();
        m_ePanelType = value;
        m_bForceRedrawWindow = true;
        if (m_vsWaveformDisplay != null) {
          m_vsWaveformDisplay.Reset();
          m_vsWaveformDisplay = null;
        }
        if (m_mxoHeartVisualizer != null) {
          m_mxoHeartVisualizer.Reset();
          m_mxoHeartVisualizer = null;
        }
        if (m_prsHeatMap != null) {
          m_prsHeatMap.CleanUp();
          m_prsHeatMap = null;
        }
        switch (m_ePanelType) {
        case VisPanelType.Spectrum:
          m_mxoHeartVisualizer = new SpectrumRingsRenderer();
          break;
        case VisPanelType.Waveform:
          m_vsWaveformDisplay = new WaveformPlotter();
          break;
        case VisPanelType.HeatMap:
          m_prsHeatMap = new HeatMapPlotter(ClientRectangle.Width, ClientRectangle.Height);
          break;
        }
      }
    }
    /// <summary>
    /// Also gives the control a fresh snapshot for ticks to fill.
    /// </summary>
    public void AttachPlayer(JY InTunesController) {
      m_player = InTunesController;
      m_theLastData = new SpectrumSnapshot();
    }
    /// <summary>
    /// Waveform and Spectrum copy the latest level into the snapshot just before drawing, so their
    /// alpha follows m_fCurrSR.
    /// </summary>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe) {
      Graphics gfx = pe.Graphics;
      gfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
      gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
      System.Drawing.Rectangle rectBounds = ClientRectangle;
      switch (PanelType) {
      case VisPanelType.Waveform:
        m_theLastData.Volume = m_fCurrSR;
        m_vsWaveformDisplay.PlotWaveform(gfx, rectBounds, m_theLastData);
        break;
      case VisPanelType.HeartBeats:
        PlotHeart(gfx, rectBounds);
        break;
      case VisPanelType.Spectrum:
        m_theLastData.Volume = m_fCurrSR;
        m_mxoHeartVisualizer.PlotWaveform(gfx, rectBounds, m_theLastData);
        break;
      case VisPanelType.HeatMap:
        m_prsHeatMap.PlotSpectrum(gfx, rectBounds);
        break;
      }
      base.OnPaint(pe);
    }
    /// <summary>
    /// Wired to Resize in InitializeComponent; ResizeRedraw already repaints on resize, so this
    /// only clears the flag.
    /// </summary>
    private void ControlVisibleChanged(object sender, EventArgs e) {
      m_bForceRedrawWindow = false;
    }
    /// <summary>
    /// Reads position, level and spectrum from the player in that order, then requests a repaint if
    /// anything changed. m_player.SY must be true for the tick to proceed.
    /// </summary>
    private void monitorTimer_Tick(object sender, EventArgs e) {
      m_bForceRedrawWindow = false;
      if (m_player == null || !m_player.SY) {
        return;
      }
      if (m_nScaleFactor != AppPreferences.Instance.PitchShift) {
        m_nScaleFactor = AppPreferences.Instance.PitchShift;
        m_bForceRedrawWindow = true;
      }
      double fPos = m_player.MY();
      if (fPos != m_fMediaPosition) {
        m_fMediaPosition = fPos;
      }
      float fSR = 0;
      float fSL = 0;
      // KY fills two floats by reference; only the first is kept.
      m_player.KY(ref fSR, ref fSL);
      if (m_fCurrSR != fSR) {
        m_fCurrSR = fSR;
        m_bForceRedrawWindow = true;
      }
      // All four panel types are listed, so every active tick refreshes the spectrum.
      if (PanelType == VisPanelType.HeartBeats || PanelType == VisPanelType.Waveform || PanelType == VisPanelType.Spectrum || PanelType == VisPanelType.HeatMap) {
        int nSize = 256;
        m_theLastData.SpectrumSize = nSize;
        // The array is reallocated only when it is missing or the wrong length; otherwise
        // m_player.MY refills it in place.
        if ((m_theLastData.SpectrumArray == null) || (m_theLastData.SpectrumArray != null && m_theLastData.SpectrumArray.Length != m_theLastData.SpectrumSize)) {
          m_theLastData.SpectrumArray = new double[m_theLastData.SpectrumSize];
        }
        m_player.MY(m_theLastData.SpectrumArray, m_theLastData.SpectrumSize);
        // Averages each run of 8 bins into one bar, giving 256 / 8 = 32 bars; bar 0 is the mean of
        // bins 0–7.
        int nStep = 8;
        m_theLastData.SpectrumBars = new double[m_theLastData.SpectrumSize / nStep];
        for (int i = 0; i < m_theLastData.SpectrumSize / nStep; i++) {
          double fAmp = 0;
          for (int j = 0; j < nStep; j++) {
            double d = m_theLastData.SpectrumArray[i * nStep + j];
            fAmp += d;
          }
          m_theLastData.SpectrumBars[i] = fAmp / nStep;
        }
        // Min and max are taken over the bars, not the raw bins. The heat map normalises raw bins
        // against them, so a raw bin can fall outside that range.
        m_theLastData.MaxSpectrumAmplitude = double.MinValue;
        m_theLastData.MinSpectrumAmplitude = double.MaxValue;
        for (int i = 0; i < m_theLastData.SpectrumBars.Length; i++) {
          if (m_theLastData.MaxSpectrumAmplitude < m_theLastData.SpectrumBars[i]) {
            m_theLastData.MaxSpectrumAmplitude = m_theLastData.SpectrumBars[i];
          }
          if (m_theLastData.MinSpectrumAmplitude > m_theLastData.SpectrumBars[i]) {
            m_theLastData.MinSpectrumAmplitude = m_theLastData.SpectrumBars[i];
          }
        }
        if (PanelType == VisPanelType.HeatMap) {
          SpectrumSnapshot clone = m_theLastData.Clone();
          m_prsHeatMap.AddData(clone);
        }
        // Any active tick repaints, even when the values are unchanged.
        m_bForceRedrawWindow = true;
      }
      if (m_bForceRedrawWindow) {
        Invalidate();
        m_bForceRedrawWindow = false;
      }
    }
    /// <summary>
    /// Draws a sine line and a frequency label only when the position lies strictly between 0 and
    /// 22000. With position 440 and a scale of 1, the label reads "440 Hz".
    /// </summary>
    void PlotHeart(Graphics gfx, System.Drawing.Rectangle rectBounds) {
      if (m_fMediaPosition <= 0) {
        return;
      }
      if (m_fMediaPosition >= 22000) {
        return;
      }
      double nStep = m_fMediaPosition * m_nScaleFactor;
      PlotStepLine(gfx, rectBounds, nStep);
      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Center;
      format.LineAlignment = StringAlignment.Center;
      // The label occupies the bottom 100 px band across the full width.
      Rectangle rect = new Rectangle(rectBounds.Left, rectBounds.Bottom - 100, rectBounds.Width, 100);
      using (Font f = new System.Drawing.Font(FontFamily.GenericSansSerif, 32, FontStyle.Bold)) {
        int nRoundPos = (int)Math.Round(nStep);
        string stepMessage = String.Format("{0} Hz", nRoundPos);
        using (Brush b = new SolidBrush(Color.FromArgb((int)Math.Min(255, m_fCurrSR * 2500), Color.Yellow))) {
          gfx.DrawString(stepMessage, f, b, rect, format);
        }
      }
      format.Dispose();
    }
    /// <summary>
    /// Draws the sine as 1 px line segments across the width. The phase step is 2π/(width/20) ×
    /// fWidth/500, so the number of cycles shown is fWidth/25 whatever the width: 440 gives 17.6
    /// cycles.
    /// </summary>
    void PlotStepLine(Graphics gfx, System.Drawing.Rectangle rectBounds, double fWidth) {
      int nWindowWidth = rectBounds.Width;
      double nDisplayWindowWidth = nWindowWidth / 20f;
      double nCircleMax = Math.PI * 2.0f;
      double tt = fWidth / 500;
      double nRadiumStep = nCircleMax / nDisplayWindowWidth * tt;
      // Integer division: a 201 px tall area gives an amplitude of 100.
      float amp = rectBounds.Height / 2;
      // The peak deviation is half the height times the level: a level of 0.5 on a 200 px area
      // swings 50 px each way.
      float nameliness = (float)(amp * m_fCurrSR);
      float vertCenter = amp + rectBounds.Top;
      // The first segment starts at the left edge on the centre line, where the sine's first point
      // also lies.
      float lastX = 0, lastY = vertCenter;
      double nRadium = 0;
      float nCurrPos = 0;
      using (Pen p = new System.Drawing.Pen(Color.Yellow, 2)) {
        while (nCurrPos < nWindowWidth) {
          double fSine = System.Math.Sin(nRadium);
          float nY = (float)(vertCenter + nameliness * fSine);
          gfx.DrawLine(p, lastX, lastY, nCurrPos, nY);
          lastX = nCurrPos;
          lastY = nY;
          nCurrPos++;
          nRadium += nRadiumStep;
        }
      }
    }
    /// <summary>
    /// Disposing components also disposes the timer, which InitializeComponent created inside that
    /// container.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      components = new System.ComponentModel.Container();
      monitorTimer = new System.Windows.Forms.Timer(components);
      SuspendLayout();
      // 
      // monitorTimer
      // 
      monitorTimer.Interval = 20;
      monitorTimer.Tick += new System.EventHandler(this.monitorTimer_Tick);
      // 
      // GUIVisualization
      // 
      BackColor = Color.Black;
      Resize += new System.EventHandler(this.ControlVisibleChanged);
      ResumeLayout(false);
    }
    #endregion
  }
}
