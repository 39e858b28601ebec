/*
 * Two-bar level control. Each of two LevelMeter objects holds a current value (Level) and a held
 * peak (Peak), and painting asks each meter to draw itself through Draw. Setting a value
 * raises that trace's peak when exceeded and restarts its one-shot 500 ms timer. When the timer
 * fires, the peak drops to 0 and the control repaints. Resize splits the client area in half and
 * gives each trace its rectangle; Mode, Background and TraceColor push one value into both traces.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ZalriDor.VoiceMorph.Properties;
using A;

namespace Dialogs
{
	public class DualPlotControl : Control
	{
		private MeterOrientation mode;
		private float ceiling;
		private double logCeiling;
		private LevelMeter firstTrace;
		private LevelMeter secondTrace;
		private Image background;
		private System.Timers.Timer firstPeakTimer;
		private System.Timers.Timer secondPeakTimer;
		private System.ComponentModel.Container components;
		public MeterOrientation Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
				if (firstTrace != null)
				{
					firstTrace.Orientation = value;
				}
				if (secondTrace != null)
				{
					secondTrace.Orientation = value;
				}
			}
		}

		/// <summary>
		/// The setter keeps logCeiling equal to log10 of the ceiling; the default 32000 gives about
		/// 4.505, and the constructor passes that value to both traces.
		/// </summary>
		public float Ceiling
		{
			get
			{
				return ceiling;
			}
			set
			{
				ceiling = value;
				logCeiling = Math.Log10(ceiling);
			}
		}

		public float FirstTraceValue
		{
			get
			{
				return firstTrace.Level;
			}
			// The peak is only ever raised here. A value above Peak replaces it and restarts
			// the timer, so the hold counts from the newest peak. A lower value leaves the peak
			// and the timer untouched.
			set
			{
				firstTrace.Level = value;
				if (firstTrace.Peak < firstTrace.Level)
				{
					firstPeakTimer.Stop();
					firstPeakTimer.Enabled = false;
					firstTrace.Peak = firstTrace.Level;
					firstPeakTimer.Enabled = true;
					firstPeakTimer.Start();
				}
				// Repainting is skipped while the control has no area.
				if (!ClientRectangle.IsEmpty)
				{
					Invalidate(ClientRectangle);
				}
			}
		}

		public float SecondTraceValue
		{
			get
			{
				return secondTrace.Level;
			}
			set
			{
				secondTrace.Level = value;
				if (secondTrace.Peak < secondTrace.Level)
				{
					secondPeakTimer.Stop();
					secondPeakTimer.Enabled = false;
					secondTrace.Peak = secondTrace.Level;
					secondPeakTimer.Enabled = true;
					secondPeakTimer.Start();
				}
				if (!ClientRectangle.IsEmpty)
				{
					Invalidate(ClientRectangle);
				}
			}
		}

		public Image Background
		{
			get
			{
				return background;
			}
			set
			{
				background = value;
				firstTrace.BarImage = value;
				secondTrace.BarImage = value;
			}
		}

		public Color TraceColor
		{
			get
			{
				return firstTrace.BorderColor;
			}
			set
			{
				firstTrace.BorderColor = value;
				secondTrace.BorderColor = value;
			}
		}

		public DualPlotControl()
		{
			InitializeComponent();
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			mode = MeterOrientation.MY;
			Ceiling = 32000f;
			firstTrace = new LevelMeter(logCeiling, mode);
			secondTrace = new LevelMeter(logCeiling, mode);
			background = null;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				firstPeakTimer.Dispose();
				secondPeakTimer.Dispose();
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Both timers are one-shot with the control as SynchronizingObject, so Elapsed runs on the
		/// UI thread and may touch the traces and invalidate directly.
		/// </summary>
		private void InitializeComponent()
		{
			firstPeakTimer = new System.Timers.Timer();
			secondPeakTimer = new System.Timers.Timer();
			((ISupportInitialize)firstPeakTimer).BeginInit();
			((ISupportInitialize)secondPeakTimer).BeginInit();
			firstPeakTimer.AutoReset = false;
			firstPeakTimer.Enabled = true;
			firstPeakTimer.Interval = 500.0;
			firstPeakTimer.SynchronizingObject = this;
			firstPeakTimer.Elapsed += FirstPeakTimer_Elapsed;
			secondPeakTimer.AutoReset = false;
			secondPeakTimer.Enabled = true;
			secondPeakTimer.Interval = 500.0;
			secondPeakTimer.SynchronizingObject = this;
			secondPeakTimer.Elapsed += SecondPeakTimer_Elapsed;
			Resize += DualPlotControl_Resize;
			((ISupportInitialize)firstPeakTimer).EndInit();
			((ISupportInitialize)secondPeakTimer).EndInit();
		}
		private void DualPlotControl_Resize(object sender, EventArgs e)
		{
			Rectangle client = ClientRectangle;
			if (Mode == MeterOrientation.MY)
			{
				// Stacked halves with a 4-pixel gap at the midline. For example, a 100x60 client
				// gives the first trace (2,2,96,26) and the second (2,32,96,26).
				int firstBottom = client.Height / 2 - 2;
				int right = client.Width - 2;
				firstTrace.Bounds = new Rectangle(2, 2, right - 2, firstBottom - 2);
				int secondTop = client.Height / 2 + 2;
				int bottom = client.Height - 2;
				secondTrace.Bounds = new Rectangle(2, secondTop, right - 2, bottom - secondTop);
				return;
			}
			// Side-by-side halves otherwise. A 100x60 client gives (2,2,46,56) and (52,2,46,56).
			int firstRight = client.Width / 2 - 2;
			int height = client.Height - 2;
			firstTrace.Bounds = new Rectangle(2, 2, firstRight - 2, height - 2);
			int secondLeft = client.Width / 2 + 2;
			int secondRight = client.Width - 2;
			secondTrace.Bounds = new Rectangle(secondLeft, 2, secondRight - secondLeft, height - 2);
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			DrawTraces(pe.Graphics);
			base.OnPaint(pe);
		}
		private void DrawTraces(Graphics graphics)
		{
			firstTrace.Draw(graphics);
			secondTrace.Draw(graphics);
		}
		/// <summary>
		/// When the hold ends, the peak falls straight to 0 instead of decaying, and a repaint
		/// shows it.
		/// </summary>
		private void FirstPeakTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			firstPeakTimer.Stop();
			firstPeakTimer.Enabled = false;
			firstTrace.Peak = 0f;
			if (!ClientRectangle.IsEmpty)
			{
				Invalidate(ClientRectangle);
			}
		}
		private void SecondPeakTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			secondPeakTimer.Stop();
			secondPeakTimer.Enabled = false;
			secondTrace.Peak = 0f;
			if (!ClientRectangle.IsEmpty)
			{
				Invalidate(ClientRectangle);
			}
		}
	}
}
