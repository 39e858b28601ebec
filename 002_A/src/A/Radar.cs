/*
 * Draws a time series as a yellow trace in a resizable tool window, with shaded regions and
 * dashed, labelled horizontal grid lines. SetData smooths incoming values and appends them;
 * AddPoint appends raw values. Both then call RecalculateGraph, which maps the whole history onto
 * pixel columns and works out the vertical scale and grid spacing. The paint handler only reads
 * those cached fields. Neither SetData nor AddPoint repaints, so callers follow them with
 * RefreshGraph, and the end of a resize recomputes everything because the mapping depends on the
 * picture box size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace A
{
    public class Radar : Form
    {

        private IContainer components;

        private PictureBox pictureBox;

        /// <summary>
        /// Regions to shade, replaced wholesale by each SetData call; each is placed horizontally
        /// by its start and stop index over IndexTotal.
        /// </summary>
        private RV[] maxAreas;

        /// <summary>
        /// Plotted series, where -1 marks a point whose smoothing window held no positive sample.
        /// </summary>
        private List<double> values = new List<double>();

        private List<int> markers = new List<int>();

        /// <summary>
        /// Read by index alongside values during recalculation, so it must hold at least as many
        /// entries as values.
        /// </summary>
        private List<double> magnitudes = new List<double>();

        /// <summary>
        /// One entry per pixel column, keyed by x and rebuilt from scratch by every recalculation.
        /// </summary>
        private Dictionary<int, DI> columns = new Dictionary<int, DI>();

        /// <summary>
        /// Vertical bounds after padding; the bottom edge of the picture box shows minValue.
        /// </summary>
        private double maxValue = double.MinValue;

        private double minValue = double.MaxValue;

        /// <summary>
        /// values.Count divided by the picture box width; zero before any data, which suppresses
        /// painting.
        /// </summary>
        private double valuesPerPixel;

        /// <summary>
        /// How many value units one vertical pixel covers; also zero until the first recalculation.
        /// </summary>
        private double unitsPerPixel;

        private int gridStart;

        private int gridEnd;

        /// <summary>
        /// Copied into each column's MaxMagnitude, and painting skips columns whose MaxMagnitude is
        /// not positive, so while this stays 0 no trace is drawn.
        /// </summary>
        private double maximumMagnitude;

        private int gridStep = 1;

        /// <summary>
        /// Holds up to the last five raw values and persists across SetData calls, so smoothing
        /// carries over from one batch to the next.
        /// </summary>
        private Queue<double> smoothingQueue = new Queue<double>();

        public double MaximumMagnitude
        {
            get
            {
                return maximumMagnitude;
            }
            set
            {
                maximumMagnitude = value;
            }
        }

        public Radar()
        {
            InitializeComponent();
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        private void Radar_Load(object sender, EventArgs e)
        {
        }

        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            // Nothing is drawn until RecalculateGraph has run with data and a non-zero height.
            if (valuesPerPixel == 0.0 || unitsPerPixel == 0.0)
            {
                return;
            }
            int width = pictureBox.Width;
            int height = pictureBox.Height;
            float lastX = -1f;
            float lastY = -1f;
            if (maxAreas != null)
            {
                RV[] areas = maxAreas;
                foreach (RV area in areas)
                {
                    // Converts index positions to pixels, e.g. a start index of 250 of 1000 on an
                    // 800 px box gives left = 200.
                    float left = (float)area.MaxAreaStartIndex / (float)area.IndexTotal * (float)width;
                    float right = (float)area.MaxAreaStopIndex / (float)area.IndexTotal * (float)width;
                    RectangleF rect = new RectangleF(left, 0f, right - left, pictureBox.Height);
                    using (Brush brush = new SolidBrush(Color.FromArgb(100, 80, 80, 200)))
                    {
                        graphics.FillRectangle(brush, rect);
                    }
                }
            }
            // Both bounds start at 0, so no grid is drawn before the first recalculation gives
            // gridStart < gridEnd.
            if (gridStart != int.MinValue && gridEnd != int.MinValue && gridStart < gridEnd)
            {
                using (Pen gridPen = new Pen(Color.FromArgb(60, Color.White)))
                {
                    using (Brush textBrush = new SolidBrush(Color.FromArgb(80, Color.White)))
                    {
                        gridPen.DashStyle = DashStyle.DashDot;
                        for (int gridValue = gridStart; gridValue <= gridEnd; gridValue += gridStep)
                        {
                            // Maps a value to y with minValue at the bottom; e.g. height 169,
                            // minValue 90, unitsPerPixel 0.5 and gridValue 100 give 169 − 20 =
                            // 149.
                            float gridY = (float)height - (float)(((double)gridValue - minValue) / unitsPerPixel);
                            graphics.DrawLine(gridPen, 0f, gridY, pictureBox.Width, gridY);
                            graphics.DrawString(gridValue.ToString(), Font, textBrush, 5f, gridY);
                        }
                    }
                }
            }
            // Shifts every column left by 2.5 values' worth of pixels; with valuesPerPixel 2 the
            // shift is 1.25 px.
            float offset = (float)(2.5 / valuesPerPixel);
            for (int x = 0; x < width; x++)
            {
                // A column with no entry is skipped without resetting lastX, so the trace still
                // joins across it.
                if (!columns.ContainsKey(x))
                {
                    continue;
                }
                DI column = columns[x];
                if (column.NN <= 0.0 || column.MaxMagnitude <= 0.0)
                {
                    // Resetting lastX breaks the trace here, so no connecting line is drawn from
                    // this column to the next valid one.
                    lastX = -1f;
                    continue;
                }
                float columnX = (float)x - offset;
                using (Pen linePen = new Pen(Color.FromArgb(byte.MaxValue, Color.Yellow)))
                {
                    // Joins the previous column's end point to this column, which keeps the trace
                    // continuous.
                    if (lastX != -1f)
                    {
                        float startY = (float)height - (float)((column.CN - minValue) / unitsPerPixel);
                        graphics.DrawLine(linePen, lastX, lastY, columnX, startY);
                    }
                    double top = column.MaxValue;
                    double bottom = column.MinValue;
                    // When the column's range straddles zero, the bottom is collapsed to the top
                    // so no bar is drawn down to a negative gap value.
                    if (top > 0.0 && bottom < 0.0)
                    {
                        bottom = top;
                    }
                    float bottomY = (float)height - (float)((bottom - minValue) / unitsPerPixel);
                    float topY = (float)height - (float)((top - minValue) / unitsPerPixel);
                    // A vertical bar is drawn only when the column covers more than one y
                    // position.
                    if (bottomY != topY)
                    {
                        graphics.DrawLine(linePen, columnX, bottomY, columnX, topY);
                    }
                    lastX = columnX;
                    // Stored as the start of the connecting line to the next drawn column.
                    lastY = (float)height - (float)((column.NN - minValue) / unitsPerPixel);
                }
            }
        }

        /// <summary>
        /// Each value is replaced by the mean of the positive entries among the last five, e.g. a
        /// window of [10, -1, 20] yields 15, and an all non-positive window yields -1. Magnitudes
        /// and markers are appended unsmoothed.
        /// </summary>
        public void SetData(double[] newValues, double[] newMagnitudes, int[] newMarkers, RV[] areas)
        {
            for (int i = 0; i < newValues.Length; i++)
            {
                smoothingQueue.Enqueue(newValues[i]);
                if (smoothingQueue.Count > 5)
                {
                    smoothingQueue.Dequeue();
                }
                double[] recent = smoothingQueue.ToArray();
                double sum = 0.0;
                int count = 0;
                for (int j = 0; j < recent.Length; j++)
                {
                    if (recent[j] > 0.0)
                    {
                        sum += recent[j];
                        count++;
                    }
                }
                if (count > 0)
                {
                    values.Add(sum / (double)count);
                }
                else
                {
                    values.Add(-1.0);
                }
            }
            magnitudes.AddRange(newMagnitudes);
            markers.AddRange(newMarkers);
            maxAreas = areas;
            RecalculateGraph();
        }

        /// <summary>
        /// Appends the value as given, bypassing and leaving untouched the smoothing window that
        /// SetData uses.
        /// </summary>
        public void AddPoint(double value, double magnitude, int marker)
        {
            values.Add(value);
            magnitudes.Add(magnitude);
            markers.Add(marker);
            RecalculateGraph();
        }

        public void RefreshGraph()
        {
            pictureBox.Invalidate();
        }

        /// <summary>
        /// Cost grows with the whole history, because every call clears and rebuilds all columns.
        /// </summary>
        private void RecalculateGraph()
        {
            columns.Clear();
            double width = (double)pictureBox.Width;
            valuesPerPixel = (double)values.Count / width;
            maxValue = double.MinValue;
            minValue = double.MaxValue;
            // With fewer values than pixels, each column x reads index floor(x × valuesPerPixel)
            // and blends toward the next sample. For example, 100 values on 400 px give 0.25 per
            // pixel, and x = 6 lands at 1.5, so index 1 with fraction 0.5.
            if (values.Count < pictureBox.Width)
            {
                double value = -1.0;
                for (int x = 0; x < pictureBox.Width; x++)
                {
                    double position = Math.Floor((double)x * valuesPerPixel);
                    int index = (int)position;
                    // Guards the last columns, whose position could reach values.Count.
                    if (columns.ContainsKey(x) || !(position < (double)values.Count))
                    {
                        continue;
                    }
                    double interpolated = -1.0;
                    double magnitude = magnitudes[index];
                    value = values[index];
                    if (value > 0.0)
                    {
                        double fraction = (double)x * valuesPerPixel - (double)index;
                        double nextValue = value;
                        // The next sample is used only if it is positive; otherwise the value is
                        // held flat across the step.
                        if (index < values.Count - 1 && values[index + 1] > 0.0)
                        {
                            nextValue = values[index + 1];
                        }
                        interpolated = value * (1.0 - fraction) + nextValue * fraction;
                    }
                    DI column = new DI(x);
                    column.MN(interpolated);
                    column.MaxMagnitude = MaximumMagnitude;
                    if (magnitude > column.MagnitudeTop)
                    {
                        column.MagnitudeTop = magnitude;
                    }
                    columns.Add(x, column);
                    // The bounds track raw positive samples, not the interpolated ones.
                    if (value > 0.0)
                    {
                        if (maxValue < value)
                        {
                            maxValue = value;
                        }
                        if (minValue > value)
                        {
                            minValue = value;
                        }
                    }
                }
            }
            else
            {
                // With at least as many values as pixels, several samples share a column. For
                // example, 1600 values on 800 px give 2 per pixel, so sample 5 lands in column 2.
                // Each column keeps the largest magnitude seen.
                for (int i = 0; i < values.Count; i++)
                {
                    double magnitude = magnitudes[i];
                    int x = (int)Math.Min(width, (double)i / valuesPerPixel);
                    DI column = null;
                    if (!columns.ContainsKey(x))
                    {
                        column = new DI(x);
                        column.MaxMagnitude = MaximumMagnitude;
                        columns.Add(x, column);
                    }
                    else
                    {
                        column = columns[x];
                    }
                    if (magnitude > column.MagnitudeTop)
                    {
                        column.MagnitudeTop = magnitude;
                    }
                    double value = values[i];
                    column.MN(value);
                    if (value > 0.0)
                    {
                        if (maxValue < value)
                        {
                            maxValue = value;
                        }
                        if (minValue > value)
                        {
                            minValue = value;
                        }
                    }
                }
            }
            // Pads 10% above the maximum and 10% below the minimum.
            maxValue *= 1.1;
            minValue *= 0.9;
            double range = maxValue - minValue;
            // Forces a span of at least 10 units around the centre; e.g. a lone value 5 pads to
            // 4.5–5.5, a span of 1, which becomes 0–10.
            if (range < 10.0)
            {
                range = 10.0;
                double center = (maxValue + minValue) / 2.0;
                maxValue = center + range / 2.0;
                minValue = center - range / 2.0;
            }
            unitsPerPixel = range / (double)pictureBox.Height;
            gridStart = (int)Math.Floor(minValue);
            gridEnd = (int)Math.Ceiling(maxValue);
            // Aims for one grid line per 150 px of height, then picks the smallest step that keeps
            // lines within the allowance. For example, height 169 gives about 1.13 slots, and
            // bounds 90–113 give about 20.4 units per slot, so the step is 10.
            float gridSlots = (float)pictureBox.Height / 150f;
            int valueRange = gridEnd - gridStart;
            float valuesPerSlot = (float)valueRange / gridSlots;
            gridStep = 1;
            if (valuesPerSlot <= 5f)
            {
                gridStep = 1;
            }
            else if (valuesPerSlot <= 10f)
            {
                gridStep = 2;
            }
            else if (valuesPerSlot <= 20f)
            {
                gridStep = 5;
            }
            else if (valuesPerSlot <= 50f)
            {
                gridStep = 10;
            }
            else if (valuesPerSlot <= 100f)
            {
                gridStep = 20;
            }
            else if (valuesPerSlot < 200f)
            {
                gridStep = 50;
            }
            else if (valuesPerSlot <= 500f)
            {
                gridStep = 100;
            }
            else if (valuesPerSlot <= 1000f)
            {
                gridStep = 200;
            }
            if (gridStep > 1)
            {
                // Aligns the bounds to the step, e.g. 90–113 with step 10 becomes 90–120; a
                // gridEnd already on a multiple still moves up one full step.
                gridStart -= gridStart % gridStep;
                gridEnd += gridStep - gridEnd % gridStep;
            }
        }

        /// <summary>
        /// The column mapping and vertical scale both depend on the current size, so they are
        /// rebuilt before repainting.
        /// </summary>
        private void Radar_ResizeEnd(object sender, EventArgs e)
        {
            RecalculateGraph();
            pictureBox.Invalidate(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a black picture box anchored on all four sides, so it grows and shrinks with
        /// the window.
        /// </summary>
        private void InitializeComponent()
        {
            pictureBox = new PictureBox();
            ((ISupportInitialize)pictureBox).BeginInit();
            SuspendLayout();
            pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pictureBox.BackColor = Color.Black;
            pictureBox.Location = new Point(12, 12);
            pictureBox.Name = KD.UN(81323);
            pictureBox.Size = new Size(792, 169);
            pictureBox.TabIndex = 0;
            pictureBox.TabStop = false;
            pictureBox.Paint += PictureBox_Paint;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(816, 193);
            base.Controls.Add(pictureBox);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            base.Name = KD.UN(81338);
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            Text = KD.UN(81367);
            base.Load += Radar_Load;
            base.ResizeEnd += Radar_ResizeEnd;
            ((ISupportInitialize)pictureBox).EndInit();
            ResumeLayout(false);
        }
    }
}
