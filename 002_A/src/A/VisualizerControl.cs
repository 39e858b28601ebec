/*
 * A control that polls the JY source on a 20 ms timer and paints one of four drawings: bars,
 * circles, a heat map, or a frequency readout with a sine wave. Each tick reads a frequency from
 * MY(), a level from KY and a 256-bin spectrum from MY(array, size). It then averages the bins
 * into 32 bars, finds their extremes and invalidates the control. OnPaint hands the shared
 * SpectrumData and volume to whichever renderer Mode created, and in heat-map mode each tick also
 * stores a cloned copy. Setting Mode releases the previous renderer and starts from an empty
 * spectrum.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace A
{
    public class VisualizerControl : Control
    {
        private JY source;
        private bool needsRedraw;
        private double pitchFrequency;
        private double volume;
        /// <summary>
        /// This multiplier is applied to the frequency before display, and is refreshed from
        /// AppPreferences.Instance.PitchShift on each tick.
        /// </summary>
        private float pitchScale;
        private SpectrumCirclesRenderer circlesRenderer;
        private SpectrumBarsRenderer barsRenderer;
        private SpectrumData spectrum;
        private HeatMapRenderer heatMapRenderer;
        private VisualizerMode mode;
        private IContainer components;
        private Timer refreshTimer;

        public VisualizerControl() 
        {
            this.pitchScale = 1f;
            InitializeComponent();
            // Double buffering, with all painting done in WM_PAINT and by the control itself,
            // avoids flicker at the timer's rate; ResizeRedraw repaints the whole client area
            // after a resize.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            refreshTimer.Start();
        }

        public VisualizerMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                // A fresh spectrum has a zero maximum, so the bar and circle renderers draw
                // nothing until the next tick refills it.
                spectrum = new SpectrumData();
                mode = value;
                needsRedraw = true;
                this.Invalidate();
                if (barsRenderer != null)
                {
                    barsRenderer.Release(); 
                    barsRenderer = null;
                }
                if (circlesRenderer != null)
                {
                    circlesRenderer.Release();
                    circlesRenderer = null;
                }
                if (heatMapRenderer != null)
                {
                    heatMapRenderer.Release();
                    heatMapRenderer = null;
                }
                // Only one renderer exists at a time; the NN mode needs none, because OnPaint
                // draws the frequency directly.
                switch(mode)
                {
                    case VisualizerMode.MN:
                        circlesRenderer = new SpectrumCirclesRenderer();
                        break;
                    case VisualizerMode.UN:
                        barsRenderer = new SpectrumBarsRenderer();
                        break;
                    case VisualizerMode.EN:
                        heatMapRenderer = new HeatMapRenderer(this.ClientRectangle.Width, ClientRectangle.Height);
                        break;
                }
            }
        }
        public void SetSource(JY newSource)
        { 
            source = newSource;
            spectrum = new SpectrumData();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics graphics = pe.Graphics;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            Rectangle area = this.ClientRectangle;
            // The renderer for the current mode must exist, so Mode has to be assigned through its
            // setter before the control paints in the UN, MN or EN modes.
            switch (this.Mode)
            {
                case VisualizerMode.UN:
                    spectrum.Volume = volume;
                    barsRenderer.Draw(graphics, area, spectrum);
                    break;
                case VisualizerMode.NN:
                    DrawPitch(graphics, area);
                    break;
                case VisualizerMode.MN:
                    spectrum.Volume = volume;
                    circlesRenderer.Draw(graphics, area, spectrum);
                    break;
                case VisualizerMode.EN:
                    heatMapRenderer.Draw(graphics, area);
                    break;
            }

            base.OnPaint(pe);
        }

        private void VisualizerControl_Resize(object sender, EventArgs e)
        {
            needsRedraw = false;
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // The flag is cleared at the start, so only changes found during this tick cause a
            // repaint.
            this.needsRedraw = false;
            if(this.source != null && this.source.SY)
            {
                if(pitchScale != AppPreferences.Instance.PitchShift)
                {
                    pitchScale = AppPreferences.Instance.PitchShift;
                    needsRedraw = true;
                }
                double frequency = this.source.MY();
                if(frequency != pitchFrequency)
                {
                    pitchFrequency = frequency;
                }
                float level = 0, peakLevel = 0;
                this.source.KY(ref level, ref peakLevel);
                if(volume != level)
                {
                    volume = level;
                    needsRedraw = true;
                }
                if (VisualizerMode.MN == this.Mode || VisualizerMode.UN == this.Mode || VisualizerMode.EN == this.Mode)
                {
                    spectrum.SpectrumSize = 256;
                    // The array is kept across ticks and is reallocated only when its length
                    // differs from the requested size.
                    if (spectrum.SpectrumArray == null || spectrum.SpectrumArray != null && spectrum.SpectrumArray.Length != spectrum.SpectrumSize)
                    {
                        spectrum.SpectrumArray = new double[spectrum.SpectrumSize];
                    }
                    this.source.MY(spectrum.SpectrumArray, spectrum.SpectrumSize);
                    // With 256 bins and 8 per bar this yields 32 bars; for example, eight bins
                    // summing to 4 give a bar of 0.5.
                    int binsPerBar = 8;
                    spectrum.SpectrumBars = new double[spectrum.SpectrumSize / binsPerBar];
                    for (int i = 0; i < spectrum.SpectrumSize / binsPerBar; i++)
                    {
                        double sum = 0;
                        for (int j = 0; j < binsPerBar; j++)
                        {
                            double sample = spectrum.SpectrumArray[i * binsPerBar + j];
                            sum += sample;
                        }
                        spectrum.SpectrumBars[i] = sum / binsPerBar;
                    }
                    // Extremes are taken over the bars, not the raw bins, so the renderers scale
                    // relative to this frame's quietest and loudest bar.
                    spectrum.MaxSpectrumAmplitude = Double.MinValue;
                    spectrum.MinSpectrumAmplitude = Double.MaxValue;
                    for (int i = 0; i < spectrum.SpectrumBars.Length; i++)
                    {
                        if (spectrum.MaxSpectrumAmplitude < spectrum.SpectrumBars[i])
                        {
                            spectrum.MaxSpectrumAmplitude = spectrum.SpectrumBars[i];
                        }
                        if (spectrum.MinSpectrumAmplitude > spectrum.SpectrumBars[i])
                        {
                            spectrum.MinSpectrumAmplitude = spectrum.SpectrumBars[i];
                        }
                    }

                    if(VisualizerMode.EN == this.Mode)
                    { 
                        // The clone is needed because this spectrum object and its SpectrumArray
                        // are reused by later ticks; storing the live object would make every
                        // heat-map column show the same data.
                        SpectrumData snapshot = spectrum.Clone();
                        heatMapRenderer.AddSpectrum(snapshot);
                    }
                    // In the three spectrum modes, a repaint is requested on every tick that
                    // passes the source's SY check.
                    needsRedraw = true;
                }
            }
            if (needsRedraw)
            {
                this.Invalidate();
                needsRedraw = false;
            }
        }

        private void DrawPitch(Graphics graphics, Rectangle area)
        {
            do
            {
                // A frequency at or below zero, or from 22000 up, is not drawn, which leaves only
                // the black background.
                if (pitchFrequency <= 0)
                {
                    break;
                }
                if (pitchFrequency >= 22000)
                {
                    break;
                }
                // The shown value is the frequency times the pitch scale; for example, 440 with a
                // scale of 1.5 shows 660.
                double scaledFrequency = pitchFrequency * pitchScale;
                DrawSineWave(graphics, area, scaledFrequency);

                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                Rectangle textRect = new Rectangle(area.Left, area.Bottom - 100, area.Width, 100);
                using (Font font = new Font(FontFamily.GenericSansSerif, 32, FontStyle.Bold))
                {

                    int roundedFrequency = (int)Math.Round(scaledFrequency);
                    // The rounded value is formatted into the text from KD.UN(47164) and drawn
                    // centred in the bottom 100 pixels, with opacity tied to volume at 2500 per
                    // unit.
                    string text = string.Format(KD.UN(47164), roundedFrequency);
                    using (Brush textBrush = new SolidBrush(Color.FromArgb((int)Math.Min(255, volume * 2500), Color.Yellow)))
                    {
                        graphics.DrawString(text, font, textBrush, textRect, format);
                    }
                }
                format.Dispose();
            } while (false);
        }

        private void DrawSineWave(Graphics graphics, Rectangle area, double frequency)
        {
            int width = area.Width;
            // At 500 Hz one cycle spans a twentieth of the width, giving 20 cycles; with a width
            // of 400 and 1000 Hz, the period is 20 pixels and the step about 0.63 radians per
            // pixel, giving 40 cycles.
            double period = width / 20f;
            double fullCircle = 2 * Math.PI;

            double frequencyFactor = frequency / 500;
            double phaseStep = fullCircle / period * frequencyFactor;
            float halfHeight = area.Height / 2;
            // Amplitude follows the volume, so a volume of 0.5 swings a quarter of the height
            // above and below the centre line.
            float amplitude = (float)(halfHeight * volume);
            float centerY = halfHeight + area.Top;
            float previousX = 0;
            float previousY = centerY;
            double phase = 0;
            float x = 0;
            using (Pen wavePen = new Pen(Color.Yellow, 2f) )
            {
                // One line segment is drawn per pixel column, each starting from the previous
                // point, the first from the left end of the centre line.
                while (x < width)
                {
                    double sine = Math.Sin(phase);
                    float y = (float)(centerY + amplitude * sine);

                    graphics.DrawLine(wavePen, previousX, previousY, x, y);
                    previousX = x;
                    previousY = y;
                    x++;
                    phase += phaseStep;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the refresh timer, so disposing it also disposes the
            // timer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A 20 ms interval polls the source about 50 times per second.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.refreshTimer = new Timer(components);
            this.SuspendLayout();
            this.refreshTimer.Interval = 20;
            this.refreshTimer.Tick += new EventHandler(this.refreshTimer_Tick);

            this.BackColor = Color.Black;
            this.Resize += new EventHandler(this.VisualizerControl_Resize);
            this.ResumeLayout(false);
        }
    }
}
