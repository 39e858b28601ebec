/*
 * Draws the spectrum as log-scaled vertical bars with a fading trail. Three off-screen bitmaps
 * take part in each frame: the frame bitmap gets a black fill, the previous trail at 75% opacity
 * and the new bars. That frame is then copied into the trail bitmap for the next call, and over
 * black into the composed bitmap that is painted onto the target at its origin. Initialize
 * rebuilds all bitmaps and brushes whenever the drawing area changes, and Release frees them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace A
{
    public class SpectrumBarsRenderer
    {
        private Image trailImage;
        private Image frameImage;
        private Image composedImage;
        private Brush backgroundBrush;
        private Brush clearBrush;
        private Rectangle bounds;
        public SpectrumBarsRenderer()
        {
            bounds = new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Any earlier bitmaps and brushes are disposed first, so calling this again on a size
        /// change does not leave them behind; the new bitmaps take their resolution from the given
        /// Graphics.
        /// </summary>
        public void Initialize(Graphics graphics, int width, int height)
        {
            this.DisposeResources();
            bounds = new Rectangle(0, 0, width, height);
            trailImage = new Bitmap(width, height, graphics);
            frameImage = new Bitmap(width, height, graphics);
            this.composedImage = new Bitmap(width, height, graphics);
            backgroundBrush = new SolidBrush(Color.Black);
            clearBrush = new SolidBrush(Color.FromArgb(0, 0, 0, 0));
            using (Graphics trailInit = Graphics.FromImage(trailImage))
            {
                trailInit.FillRectangle(clearBrush, bounds);
            }
        }

        private void DisposeResources()
        {
            if (backgroundBrush != null)
            {
                backgroundBrush.Dispose();
            }
            if (clearBrush != null)
            {
                clearBrush.Dispose();
            }
            if (trailImage != null)
            {
                trailImage.Dispose();
            }
            if (frameImage != null)
            {
                frameImage.Dispose();
            }
            if (this.composedImage != null)
            {
                this.composedImage.Dispose();
            }
        }

        public void Release()
        {
            DisposeResources();
        }

        public void Draw(Graphics graphics, Rectangle area, SpectrumData spectrum)
        {
            // A Bitmap cannot be created with a zero size, so zero or negative sizes skip the
            // frame.
            if (area.Width <= 0 || area.Height <= 0)
            {
                return;
            }
            // Any change of the area, in size or in position, rebuilds the bitmaps, which also
            // clears the trail.
            if (!area.Equals(bounds))
            { 
                this.Initialize(graphics, area.Width, area.Height);
            }
            Graphics frameGraphics = Graphics.FromImage(frameImage);
            frameGraphics.FillRectangle(backgroundBrush, bounds);
            ColorMatrix fadeMatrix = new ColorMatrix();
            // Matrix33 scales alpha, so the old trail lands on black at 75% strength; a
            // full-yellow pixel that is not redrawn fades to about 191, then 143.
            fadeMatrix.Matrix33 = 0.75F;
            ImageAttributes fadeAttributes = new ImageAttributes();
            fadeAttributes.SetColorMatrix(fadeMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            frameGraphics.DrawImage(trailImage, new Rectangle(0, 0, trailImage.Width, trailImage.Height), 0, 0, frameImage.Width, frameImage.Height, GraphicsUnit.Pixel, fadeAttributes);
            fadeAttributes.Dispose();
            this.DrawBars(frameGraphics, spectrum, bounds);
            frameGraphics.Dispose();
            Graphics trailGraphics = Graphics.FromImage(trailImage);
            trailGraphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
            // The trail takes the finished frame, including the faded old trail, so each pixel
            // keeps decaying by the same factor on later calls.
            trailGraphics.DrawImage(frameImage, bounds);
            trailGraphics.Dispose();
            Graphics outputGraphics = Graphics.FromImage(this.composedImage);
            outputGraphics.FillRectangle(backgroundBrush, bounds);
            outputGraphics.DrawImage(frameImage, bounds);
            outputGraphics.Dispose();
            graphics.DrawImage(this.composedImage, new Point(0, 0));
        }

        private void DrawBars(Graphics graphics, SpectrumData spectrum, Rectangle area)
        {
            // The loop runs once, and each break acts as an early exit when there is nothing
            // sensible to draw.
            do
            {
                if (spectrum.SpectrumBars == null)
                {
                    break;
                }
                if (spectrum.SpectrumBars.Length == 0)
                {
                    break;
                }
                // A freshly constructed SpectrumData has a maximum of 0, so this skips spectra
                // that were never filled.
                if (0 == spectrum.MaxSpectrumAmplitude)
                {
                    break;
                }
                if (spectrum.Volume <= 0)
                {
                    break;
                }
                float barWidth = (area.Width / (float)spectrum.SpectrumBars.Length);
                float maxHeight = area.Height;
                float x = 0;
                double logMax = Math.Log10(spectrum.MaxSpectrumAmplitude);
                double logMin = Math.Log10(spectrum.MinSpectrumAmplitude);
                double logRange = logMax - logMin;
                // A minimum of 0 gives a log of negative infinity and an infinite range, and equal
                // extremes give a range of zero; either case draws no bars.
                if (double.IsNaN(logRange) || double.IsInfinity(logRange) || logRange <= 0)
                {
                    break;
                }
                // Volume maps to alpha at 2500 per unit, so 0.05 gives 125, and anything from
                // about 0.102 up is fully opaque.
                using (Brush barBrush = new SolidBrush(Color.FromArgb((int) Math.Min(255, spectrum.Volume * 2500), Color.Yellow)))
                {
                    for (int i = 0; i < spectrum.SpectrumBars.Length; i++)
                    {
                        // With a minimum of 0.01 and a maximum of 1 the log range is 2, so a bar
                        // of 0.1 reaches half the height; a bar of 0 gives negative infinity and
                        // is drawn flat.
                        float level = (float)((Math.Log10(spectrum.SpectrumBars[i]) - logMin) / logRange);
                        if (float.IsNaN(level) || float.IsInfinity(level))
                        {
                            level = 0;
                        }
                        float barHeight = maxHeight * level;

                        float top = area.Bottom - barHeight;

                        RectangleF barRect = new RectangleF(x, top, barWidth, barHeight);
                        // Shrinking by one pixel on each side leaves a two-pixel gap between
                        // neighbouring bars.
                        barRect.Inflate(-1,0);
                        graphics.FillRectangle(barBrush, barRect);
                        x += barWidth;
                    }
                }
            } while (false);
        }
    }
}
