/*
 * Draws the spectrum as a burst of ellipses around the centre with a fading trail, using one
 * random colour per frame. Each call paints black into a frame bitmap, lays the old trail over it
 * at 75% opacity and adds the new ellipses. It then stores that frame as the next trail and copies
 * it over black into a composed bitmap drawn at the target's origin. Initialize rebuilds the three
 * bitmaps and both brushes whenever the area changes, and Release frees them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace A
{
    public class SpectrumCirclesRenderer
    {
        private Image trailImage;
        private Image frameImage;
        private Image composedImage;
        private Brush backgroundBrush;
        private Brush clearBrush;
        private Random random;
        private Rectangle bounds;
        /// <summary>
        /// This palette has five colours, and DrawCircles picks one at random for all ellipses of a
        /// frame.
        /// </summary>
        private Color[] colors = new Color[] { Color.DarkGreen, Color.Indigo, Color.DarkBlue, Color.Maroon, Color.Gold } ;

        public SpectrumCirclesRenderer()
        {
            bounds = new Rectangle(0, 0, 0, 0);
            random = new Random();
        }

        /// <summary>
        /// Any earlier resources are freed before allocating, and the new trail is filled with
        /// fully transparent black, so the first frame fades in nothing.
        /// </summary>
        public void Initialize(Graphics graphics, int width, int height)
        { 
            this.DisposeResources();
            bounds = new Rectangle(0, 0, width, height);
            trailImage = new Bitmap(width, height, graphics);
            frameImage = new Bitmap(width, height, graphics);
            this.composedImage = new Bitmap(width, height, graphics);
            backgroundBrush = new SolidBrush(Color.Black);
            clearBrush = new SolidBrush(Color.FromArgb(0,0,0,0));
            using (Graphics trailInitGraphics = Graphics.FromImage(trailImage))
            {
                trailInitGraphics.FillRectangle(clearBrush, bounds);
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
            if (area.Width <= 0 || area.Height <= 0)
            {
                return;
            }
            // Rectangle equality also compares position, so a moved area rebuilds the bitmaps and
            // starts a fresh trail.
            if(!area.Equals(bounds))
            { 
                this.Initialize(graphics, area.Width, area.Height);
            }
            Graphics frameGraphics = Graphics.FromImage(frameImage);
            frameGraphics.FillRectangle(backgroundBrush, bounds);
            ColorMatrix fadeMatrix = new ColorMatrix();
            // Scaling alpha by 0.75 makes every pixel that is not redrawn lose a quarter of its
            // brightness per call, for example 200, then 150, then about 112.
            fadeMatrix.Matrix33 = 0.75F;
            ImageAttributes fadeAttributes = new ImageAttributes();
            fadeAttributes.SetColorMatrix(fadeMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            frameGraphics.DrawImage(trailImage, new Rectangle(0, 0, trailImage.Width, trailImage.Height), 0, 0, frameImage.Width, frameImage.Height, GraphicsUnit.Pixel, fadeAttributes);
            fadeAttributes.Dispose();
            this.DrawCircles(frameGraphics, spectrum, bounds);
            frameGraphics.Dispose();
            Graphics trailGraphics = Graphics.FromImage(trailImage);
            // Copying the frame back into the trail is what carries the decay into the next call.
            trailGraphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
            trailGraphics.DrawImage(frameImage, bounds);
            trailGraphics.Dispose();
            Graphics outputGraphics = Graphics.FromImage(this.composedImage);
            outputGraphics.FillRectangle(backgroundBrush, bounds);
            outputGraphics.DrawImage(frameImage, bounds);
            outputGraphics.Dispose();
            graphics.DrawImage(this.composedImage, new Point(0, 0));
        }

        private void DrawCircles(Graphics graphics, SpectrumData spectrum, Rectangle area)
        {
            // This single-pass loop uses its breaks to skip drawing for empty, unfilled or silent
            // spectra.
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
                if (0 == spectrum.MaxSpectrumAmplitude)
                {
                    break;
                }
                if (spectrum.Volume <= 0)
                {
                    break;
                }
                double logMax = Math.Log10(spectrum.MaxSpectrumAmplitude);
                double logMin = Math.Log10(spectrum.MinSpectrumAmplitude);
                double logRange = logMax - logMin;
                // A zero minimum yields an infinite range and equal extremes yield a zero one;
                // both leave the frame with only the faded trail.
                if (double.IsNaN(logRange) || double.IsInfinity(logRange) || logRange <= 0)
                {
                    break;
                }

                Point center = new Point(bounds.Width / 2, bounds.Height / 2);
                // The largest radius is 70% of the height, so a level of 1 can place a point
                // beyond the top or bottom edge.
                int maxRadius = (int)(bounds.Height * 0.7);
                int alpha = (int) Math.Min(255, spectrum.Volume * 2500);
                int colorIndex = random.Next(this.colors.Length);
                using (Pen circlePen = new Pen(Color.FromArgb(alpha, this.colors[colorIndex]), 3) )
                {
                    // Bars are spread evenly around a full turn; 32 bars give a step of about
                    // 0.196 radians.
                    double angleStep = 2 * Math.PI / spectrum.SpectrumBars.Length;
                    double angle = 0;

                    for (int i = 0; i < spectrum.SpectrumBars.Length; i++)
                    {
                        // Levels use a log scale running from 0 at the smallest bar value to 1 at
                        // the largest.
                        float level = (float)((Math.Log10(spectrum.SpectrumBars[i]) - logMin) / logRange);
                        float radius = maxRadius * level;

                        int pointX = (int)(center.X + radius * Math.Cos(angle));
                        int pointY = (int)(center.Y + radius * Math.Sin(angle));

                        Point point = new Point(pointX, pointY);
                        // The rectangle starts at the centre, and its width and height are the
                        // centre minus the point, so they turn negative for points right of or
                        // below the centre.
                        Rectangle ellipseRect = new Rectangle(center.X, center.Y, center.X - point.X, center.Y - point.Y);

                        // Any exception from DrawEllipse is swallowed, so one unusable rectangle
                        // does not stop the remaining ellipses.
                        try
                        {
                            graphics.DrawEllipse(circlePen, ellipseRect);
                        }
                        catch
                        {
                        }
                        angle += angleStep;
                    }
                }
            } while (false);
        }
    }
}
