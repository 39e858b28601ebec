using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace A
{
    /// <summary>
    /// Waveform of a voice sample on the voice-match page: the analysed voice's file, or the samples of a recording
    /// as they come in. The voiced regions are shaded, a range dragged with the mouse is the selection (fractions of
    /// the sample, 0 to 1) and a playback cursor can be shown. Without samples it shows the caption.
    /// </summary>
    public class VoiceWaveform : Control
    {
        private readonly List<double> samples = new List<double>();
        private WG voice;
        private string caption = string.Empty;
        private double selectionStart;
        private double selectionEnd;
        private double cursor = -1.0;
        private bool dragging;

        public VoiceWaveform()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Black;
            ForeColor = Color.LightGreen;
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? string.Empty; Invalidate(); }
        }

        public double SelectionStart
        {
            get { return Math.Min(selectionStart, selectionEnd); }
        }

        public double SelectionEnd
        {
            get { return Math.Max(selectionStart, selectionEnd); }
        }

        /// <summary>Shows the voice's file (null clears it); without keepSelection the selection is dropped.</summary>
        public void SetVoice(WG voice, bool keepSelection)
        {
            this.voice = voice;
            samples.Clear();
            if (voice != null && File.Exists(voice.VoiceFile))
            {
                samples.AddRange(AudioTools.BytesToDoubles(File.ReadAllBytes(voice.VoiceFile), 1));
            }
            if (!keepSelection)
            {
                selectionStart = selectionEnd = 0.0;
            }
            Invalidate();
        }

        /// <summary>Playback cursor as a fraction of the sample; below 0 hides it.</summary>
        public void SetPosition(double position)
        {
            cursor = position;
            Invalidate();
        }

        public void ClearSamples()
        {
            voice = null;
            samples.Clear();
            selectionStart = selectionEnd = 0.0;
            Invalidate();
        }

        public void AddSamples(double[] data, int count)
        {
            for (int i = 0; i < count && i < data.Length; i++)
            {
                samples.Add(data[i]);
            }
            Invalidate();
        }

        public void EndSamples()
        {
            Invalidate();
        }

        private double ToFraction(int x)
        {
            return Math.Max(0.0, Math.Min(1.0, (double)x / Math.Max(1, Width)));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragging = samples.Count > 0;
            selectionStart = selectionEnd = ToFraction(e.X);
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                selectionEnd = ToFraction(e.X);
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            dragging = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int width = Width;
            int height = Height;
            if (samples.Count == 0)
            {
                using (Brush brush = new SolidBrush(ForeColor))
                {
                    StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                    g.DrawString(caption, Font, brush, ClientRectangle, format);
                }
                return;
            }
            if (voice != null && voice.PeakAreaList != null)
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(90, 80, 80, 200)))
                {
                    foreach (PeakArea area in voice.PeakAreaList)
                    {
                        float start = area.IndexTotal > 0 ? (float)area.MaxAreaStartIndex / area.IndexTotal * width : 0f;
                        float stop = area.IndexTotal > 0 ? (float)area.MaxAreaStopIndex / area.IndexTotal * width : 0f;
                        g.FillRectangle(brush, start, 0f, Math.Max(1f, stop - start), height);
                    }
                }
            }
            if (SelectionEnd > SelectionStart)
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(70, 255, 255, 255)))
                {
                    g.FillRectangle(brush, (float)(SelectionStart * width), 0f, (float)((SelectionEnd - SelectionStart) * width), height);
                }
            }
            using (Pen pen = new Pen(ForeColor))
            {
                double perColumn = (double)samples.Count / Math.Max(1, width);
                for (int x = 0; x < width; x++)
                {
                    int from = (int)(x * perColumn);
                    int to = Math.Min(samples.Count, Math.Max(from + 1, (int)((x + 1) * perColumn)));
                    double low = 0.0, high = 0.0;
                    for (int i = from; i < to; i++)
                    {
                        low = Math.Min(low, samples[i]);
                        high = Math.Max(high, samples[i]);
                    }
                    g.DrawLine(pen, x, (float)(height / 2.0 * (1.0 - high)), x, (float)(height / 2.0 * (1.0 - low)));
                }
            }
            if (cursor >= 0.0)
            {
                g.DrawLine(Pens.Red, (float)(cursor * width), 0f, (float)(cursor * width), height);
            }
        }
    }
}
