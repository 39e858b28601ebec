/*
 * Draws a scrolling spectrogram in which each added spectrum becomes one column, oldest on the
 * left, with bins stacked from the bottom and brightness scaled between the lowest and highest
 * amplitude seen. The history starts filled with 128 empty entries whose null arrays are skipped,
 * so new data enters from the right and pushes older columns out. Each Draw also pulls the stored
 * maximum halfway toward that frame's peak, so the scale recovers after a loud burst.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace A
{
    public class HeatMapRenderer
    {
        private int heatMapMaxWidth;
        private List<SpectrumData> history = new List<SpectrumData>();
        private int width;
        private int height;
        private int spectrumSize;
        private float columnWidth;
        private float rowHeight;
        /// <summary>
        /// These are running extremes over all added spectra; the minimum only ever falls, while
        /// Draw can lower the maximum.
        /// </summary>
        private double maxAmplitude = Double.MinValue;
        private double minAmplitude = Double.MaxValue;
        public HeatMapRenderer(int width, int height)
        {
            this.width = width;
            this.height = height;
            HeatMapMaxWidth = 128;
            for(int i = 0; i < HeatMapMaxWidth; i++)
            {
                history.Add(new SpectrumData());
            }
        }

        public int HeatMapMaxWidth
        {
            get
            {
                return heatMapMaxWidth;
            }
            set
            {
                heatMapMaxWidth= value;
            }
        }
        public void Release()
        {
        }

        public void AddSpectrum(SpectrumData spectrum)
        {
            spectrumSize = spectrum.SpectrumArray.Length;
            history.Add(spectrum);
            if (maxAmplitude < spectrum.MaxSpectrumAmplitude)
            {
                maxAmplitude = spectrum.MaxSpectrumAmplitude;
            }
            if (minAmplitude > spectrum.MinSpectrumAmplitude)
            {
                minAmplitude = spectrum.MinSpectrumAmplitude;
            }
            // Dropping the oldest entry after each add keeps the list at HeatMapMaxWidth entries.
            if (history.Count > HeatMapMaxWidth)
            {
                history.RemoveAt(0);
            }
        }

        public void Draw(Graphics graphics, Rectangle area)
        {
            graphics.Clear(Color.Black);
            if (spectrumSize <= 0)
            {
                return;
            }
            this.width = area.Width;
            this.height = area.Height;
            // With a 512-pixel area and 128 columns, each column is 4 pixels wide; the row height
            // divides the height by the bin count of the last added spectrum.
            columnWidth = this.width / (float) HeatMapMaxWidth;
            rowHeight = this.height / (float) spectrumSize;
            SpectrumData[] columns = history.Take(HeatMapMaxWidth).ToArray();
            float x = area.Left;
            double amplitudeRange = maxAmplitude - minAmplitude;
            // Equal extremes leave no range to divide by, so nothing past the black fill is drawn.
            if (amplitudeRange <= 0)
            {
                return;
            }
            float cellWidth = (float) Math.Max(1, columnWidth);
            float cellHeight = (float) Math.Max(1, rowHeight);
            double frameMax = Double.MinValue;
            for (int j = 0; j < columns.Length; j++)
            {
                SpectrumData column = columns[j];
                if (column.SpectrumArray != null)
                {
                    for (int i = 0; i < column.SpectrumArray.Length; i++)
                    {
                        double value = column.SpectrumArray[i];
                        if (frameMax < value)
                        {
                            frameMax = value;
                        }
                        // Intensity maps the minimum to transparent and the maximum to opaque
                        // yellow; for example, value 3 with minimum 1 and range 4 gives 0.5, which
                        // is alpha 127.
                        double intensity = Math.Max(0, (value - minAmplitude) / amplitudeRange);
                        float y = area.Bottom - ((i + 1) * rowHeight);

                        RectangleF cell = new RectangleF(x, y, cellWidth, cellHeight);

                        using (Brush cellBrush = new SolidBrush(Color.FromArgb((int)Math.Min(255, intensity * 255), Color.Yellow)))
                        {
                            graphics.FillRectangle(cellBrush, cell);
                        }
                    }
                }
                x += columnWidth;
            }
            // For example, a stored maximum of 10 and a frame peak of 6 give 8 for the next frame.
            if (frameMax < maxAmplitude)
            {
                maxAmplitude = (maxAmplitude + frameMax) / 2;
            }
        }
    }
}
