/*
 * Shows a tool window that plots a pitch history as a yellow line over a labelled horizontal grid,
 * with translucent bands for peak areas. AddValues smooths incoming values and appends them with
 * their magnitudes and flags. RebuildColumns then maps the history onto pixel columns and works
 * out the vertical scale and grid that the paint handler reads. Resizing rebuilds the columns for
 * the new size, while adding values repaints nothing until RefreshGraph is called.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace A
{
	public class PitchGraphForm : Form
	{
		public PitchGraphForm()
		{
			this.InitializeComponent();
			base.SetStyle(ControlStyles.DoubleBuffer, true);
			base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			base.SetStyle(ControlStyles.UserPaint, true);
			base.SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public double MaximumMagnitude
		{
			get
			{
				return this.maximumMagnitude;
			}
			set
			{
				this.maximumMagnitude = value;
			}
		}

		private void PitchGraphForm_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Averages each value with the positive entries among the last five values, a window kept
		/// across calls; when none is positive the entry is -1, the marker for no pitch. E.g. a
		/// window of 100, 0, 110, -1, 120 gives 110. Magnitudes are appended beside these values,
		/// and RebuildColumns reads them by the same index.
		/// </summary>
		public void AddValues(double[] values, double[] magnitudes, int[] flags, PeakArea[] areas)
		{
			for (int i = 0; i < values.Length; i++)
			{
				this.recentValues.Enqueue(values[i]);
				if (this.recentValues.Count > 5)
				{
					this.recentValues.Dequeue();
				}
				double[] recent = this.recentValues.ToArray();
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
					this.valueHistory.Add(sum / count);
				}
				else
				{
					this.valueHistory.Add(-1.0);
				}
			}
			this.magnitudeHistory.AddRange(magnitudes);
			this.flagHistory.AddRange(flags);
			this.areas = areas;
			this.RebuildColumns();
		}

		public void AddValue(double value, double magnitude, int flag)
		{
			this.valueHistory.Add(value);
			this.magnitudeHistory.Add(magnitude);
			this.flagHistory.Add(flag);
			this.RebuildColumns();
		}

		public void RefreshGraph()
		{
			this.graphBox.Invalidate();
		}

		/// <summary>
		/// Rebuilds every column from the full history and recomputes both scales and the grid; it
		/// has to run after the history or the graph size changes and before the next paint.
		/// </summary>
		private void RebuildColumns()
		{
			this.columns.Clear();
			int width = this.graphBox.Width;
			this.valuesPerPixel = this.valueHistory.Count / (double)width;
			this.topValue = double.MinValue;
			this.bottomValue = double.MaxValue;
			// With fewer values than pixels, each column takes the value at floor(x *
			// valuesPerPixel), blended toward the next positive value. With 100 values over 400
			// pixels, x = 5 gives index 1 with fraction 0.25, so 0.75 * v1 + 0.25 * v2; a
			// non-positive value gives -1.
			if (this.valueHistory.Count < width)
			{
				double value = -1.0;
				for (int x = 0; x < this.graphBox.Width; x++)
				{
					double position = Math.Floor(x * this.valuesPerPixel);
					int index = (int)position;
					if (!this.columns.ContainsKey(x) && position < this.valueHistory.Count)
					{
						double interpolated = -1.0;
						double magnitude = this.magnitudeHistory[index];
						value = this.valueHistory[index];
						if (value > 0.0)
						{
							double fraction = x * this.valuesPerPixel - index;
							double nextValue = value;
							if (index < this.valueHistory.Count - 1 && this.valueHistory[index + 1] > 0.0)
							{
								nextValue = this.valueHistory[index + 1];
							}
							interpolated = value * (1.0 - fraction) + nextValue * fraction;
						}
						PitchGraphColumn column = new PitchGraphColumn(x);
						column.AddValue(interpolated);
						column.MaxMagnitude = this.MaximumMagnitude;
						if (magnitude > column.MagnitudeTop)
						{
							column.MagnitudeTop = magnitude;
						}
						this.columns.Add(x, column);
						// Only positive values set the vertical range, so -1 gaps do not stretch
						// it.
						if (value > 0.0)
						{
							if (this.topValue < value)
							{
								this.topValue = value;
							}
							if (this.bottomValue > value)
							{
								this.bottomValue = value;
							}
						}
					}
				}
			}
			else
			{
				// With more values than pixels, several values share column j / valuesPerPixel,
				// capped at width: with 1000 values over 500 pixels, value 7 lands in column 3.
				for (int j = 0; j < this.valueHistory.Count; j++)
				{
					double magnitude = this.magnitudeHistory[j];
					double value = this.valueHistory[j];
					int x = (int)Math.Min(width, j / this.valuesPerPixel);
					PitchGraphColumn column = null;
					if (!this.columns.ContainsKey(x))
					{
						column = new PitchGraphColumn(x);
						column.MaxMagnitude = this.MaximumMagnitude;
						this.columns.Add(x, column);
					}
					else
					{
						column = this.columns[x];
					}
					if (magnitude > column.MagnitudeTop)
					{
						column.MagnitudeTop = magnitude;
					}
					column.AddValue(value);
					if (value > 0.0)
					{
						if (this.topValue < value)
						{
							this.topValue = value;
						}
						if (this.bottomValue > value)
						{
							this.bottomValue = value;
						}
					}
				}
			}
			// Pads the range by 10 percent at each end, so 100 to 200 becomes 90 to 220. A padded
			// range under 10 is widened to 10 around its middle, so 3.6 to 5.5 becomes -0.45 to
			// 9.55.
			this.topValue *= 1.1;
			this.bottomValue *= 0.9;
			double range = this.topValue - this.bottomValue;
			if (range < 10.0)
			{
				range = 10.0;
				double middle = (this.topValue + this.bottomValue) / 2.0;
				this.topValue = middle + range / 2.0;
				this.bottomValue = middle - range / 2.0;
			}
			// Pitch units per screen row: a range of 130 over 169 rows is about 0.77.
			this.valuePerPixel = range / this.graphBox.Height;
			this.gridStart = (int)Math.Floor(this.bottomValue);
			this.gridEnd = (int)Math.Ceiling(this.topValue);
			// The step comes from a 1, 2, 5 series, chosen by the span per 150 pixels of height.
			// At 169 pixels, 90 to 220 gives 130 / 1.13, about 115, which picks 50. Above 1000 the
			// step is a fifth of that figure rounded up; a zero height leaves it at 1.
			float gridUnits = this.graphBox.Height / 150f;
			int span = this.gridEnd - this.gridStart;
			float spanPerUnit = span / gridUnits;
			this.gridStep = 1;
			if (spanPerUnit <= 5f)
			{
				this.gridStep = 1;
			}
			else if (spanPerUnit <= 10f)
			{
				this.gridStep = 2;
			}
			else if (spanPerUnit <= 20f)
			{
				this.gridStep = 5;
			}
			else if (spanPerUnit <= 50f)
			{
				this.gridStep = 10;
			}
			else if (spanPerUnit <= 100f)
			{
				this.gridStep = 20;
			}
			else if (spanPerUnit < 200f)
			{
				this.gridStep = 50;
			}
			else if (spanPerUnit <= 500f)
			{
				this.gridStep = 100;
			}
			else if (spanPerUnit <= 1000f)
			{
				this.gridStep = 200;
			}
			else if (gridUnits > 0f)
			{
				this.gridStep = (int)Math.Ceiling(spanPerUnit / 5f);
			}
			// Moves the ends out to multiples of the step: 90 and 220 with a step of 50 become 50
			// and 250.
			if (this.gridStep > 1)
			{
				this.gridStart -= this.gridStart % this.gridStep;
				this.gridEnd += this.gridStep - this.gridEnd % this.gridStep;
			}
		}

		/// <summary>
		/// Draws nothing until both scales are non-zero, which needs a rebuild over a non-empty
		/// history.
		/// </summary>
		private void graphBox_Paint(object sender, PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			if (this.valuesPerPixel != 0.0)
			{
				if (this.valuePerPixel != 0.0)
				{
					int width = this.graphBox.Width;
					int height = this.graphBox.Height;
					float lastX = -1f;
					float lastY = -1f;
					if (this.areas != null)
					{
						foreach (PeakArea area in this.areas)
						{
							// Scales each area's index range to the width: indexes 200 to 300 of
							// 1000 over 800 pixels fill x 160 to 240.
							float left = area.MaxAreaStartIndex / (float)area.IndexTotal * width;
							float right = area.MaxAreaStopIndex / (float)area.IndexTotal * width;
							RectangleF rect = new RectangleF(left, 0f, right - left, this.graphBox.Height);
							using (Brush brush = new SolidBrush(Color.FromArgb(100, 80, 80, 200)))
							{
								graphics.FillRectangle(brush, rect);
							}
						}
					}
					if (this.gridStart != int.MinValue && this.gridEnd != int.MinValue && this.gridStart < this.gridEnd)
					{
						using (Pen gridPen = new Pen(Color.FromArgb(60, Color.White)))
						{
							using (SolidBrush textBrush = new SolidBrush(Color.FromArgb(80, Color.White)))
							{
								gridPen.DashStyle = DashStyle.DashDot;
								int gridValue = this.gridStart;
								while (gridValue <= this.gridEnd)
								{
									// Values map upward from the bottom edge: with a bottom of 90
									// and 0.77 per pixel, 150 sits (150 - 90) / 0.77 = 78 pixels
									// up, at row 91 of 169.
									float y = height - (float)((gridValue - this.bottomValue) / this.valuePerPixel);
									graphics.DrawLine(gridPen, 0f, y, this.graphBox.Width, y);
									graphics.DrawString(gridValue.ToString(), this.Font, textBrush, 5f, y);
									gridValue += this.gridStep;
								}
							}
						}
					}
					// Shifts the line left by 2.5 values' worth of pixels, half of the five-value
					// averaging window in AddValues.
					float offset = (float)(2.5 / this.valuesPerPixel);
					for (int x = 0; x < width; x++)
					{
						// A pixel with no column is skipped without breaking the line; a column
						// whose last value is not positive breaks it.
						if (this.columns.ContainsKey(x))
						{
							PitchGraphColumn column = this.columns[x];
							if (column.LastValue > 0.0 && column.MaxMagnitude > 0.0)
							{
								float columnX = x - offset;
								using (Pen linePen = new Pen(Color.FromArgb(255, Color.Yellow)))
								{
									if (lastX != -1f)
									{
										float startY = height - (float)((column.FirstValue - this.bottomValue) / this.valuePerPixel);
										graphics.DrawLine(linePen, lastX, lastY, columnX, startY);
									}
									double maxValue = column.MaxValue;
									double minValue = column.MinValue;
									// A column that holds both a pitch and a -1 gap is drawn only
									// at its maximum, so the segment does not drop to the gap
									// marker.
									if (maxValue > 0.0 && minValue < 0.0)
									{
										minValue = maxValue;
									}
									float bottomY = height - (float)((minValue - this.bottomValue) / this.valuePerPixel);
									float topY = height - (float)((maxValue - this.bottomValue) / this.valuePerPixel);
									if (bottomY != topY)
									{
										graphics.DrawLine(linePen, columnX, bottomY, columnX, topY);
									}
									lastX = columnX;
									lastY = height - (float)((column.LastValue - this.bottomValue) / this.valuePerPixel);
								}
							}
							else
							{
								lastX = -1f;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// ResizeEnd follows a drag-resize; maximizing or restoring does not raise it, so the
		/// Resize handler below covers those.
		/// </summary>
		private void PitchGraphForm_ResizeEnd(object sender, EventArgs e)
		{
			this.RebuildColumns();
			this.graphBox.Invalidate(true);
		}

		private void PitchGraphForm_Resize(object sender, EventArgs e)
		{
			// Minimizing is skipped: the graph has no size then, and restoring rebuilds it.
			if (base.WindowState != this.lastWindowState && base.WindowState != FormWindowState.Minimized)
			{
				this.lastWindowState = base.WindowState;
				this.RebuildColumns();
				this.graphBox.Invalidate(true);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out one black picture box, anchored on all sides with a 12-pixel margin, and wires
		/// the paint, load and resize handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.graphBox = new PictureBox();
			((ISupportInitialize)this.graphBox).BeginInit();
			base.SuspendLayout();
			this.graphBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.graphBox.BackColor = Color.Black;
			this.graphBox.Location = new Point(12, 12);
			this.graphBox.Name = SJ.MY(78816);
			this.graphBox.Size = new Size(792, 169);
			this.graphBox.TabIndex = 0;
			this.graphBox.TabStop = false;
			this.graphBox.Paint += new PaintEventHandler(this.graphBox_Paint);
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(816, 193);
			base.Controls.Add(this.graphBox);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name = SJ.MY(78831);
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			this.Text = SJ.MY(78860);
			base.Load += new EventHandler(this.PitchGraphForm_Load);
			base.ResizeEnd += new EventHandler(this.PitchGraphForm_ResizeEnd);
			base.Resize += new EventHandler(this.PitchGraphForm_Resize);
			((ISupportInitialize)this.graphBox).EndInit();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Smoothed pitch values, with -1 where the window held no positive value; kept index for
		/// index with magnitudeHistory.
		/// </summary>
		private List<double> valueHistory = new List<double>();

		private List<int> flagHistory = new List<int>();

		private List<double> magnitudeHistory = new List<double>();

		/// <summary>
		/// Columns keyed by pixel x, rebuilt in full by RebuildColumns.
		/// </summary>
		private Dictionary<int, PitchGraphColumn> columns = new Dictionary<int, PitchGraphColumn>();

		private double topValue = double.MinValue;

		private double bottomValue = double.MaxValue;

		private PeakArea[] areas;

		/// <summary>
		/// History entries per horizontal pixel; 0 until a rebuild with data.
		/// </summary>
		private double valuesPerPixel;

		private double valuePerPixel;

		private int gridStart;

		private int gridEnd;

		private int gridStep = 1;

		private double maximumMagnitude;

		/// <summary>
		/// The last five raw values passed to AddValues, kept between calls.
		/// </summary>
		private Queue<double> recentValues = new Queue<double>();

		private FormWindowState lastWindowState = FormWindowState.Normal;

		private IContainer components;

		private PictureBox graphBox;
	}
}
