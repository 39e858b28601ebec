/*
 * Paints two LevelMeters, processed and playback, either stacked or side by side according to the
 * orientation. Layout is rebuilt on resize and on an orientation change. Setting a level above a
 * meter's peak raises the peak and restarts that meter's 500 ms one-shot timer. When the timer
 * elapses the peak drops to 0 and the control repaints. The timers raise Elapsed through the
 * control as SynchronizingObject, and MaxValue is held as a base-10 log that the meters receive
 * when they are built.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace A
{
	public class SpectrumCtrl : System.Windows.Forms.Control
	{
		private MeterOrientation orientation = MeterOrientation.MY;
		private float maxValue;
		/// <summary>
		/// Math.Log10 of maxValue: 32000 gives about 4.505. Zero gives negative infinity and a
		/// negative value gives NaN.
		/// </summary>
		private double logMaxValue;
		private LevelMeter processedMeter = null;
		private LevelMeter playbackMeter = null;
		private System.Drawing.Image backImage = null;
		private System.Timers.Timer processedT;
		private System.Timers.Timer playbackT;
		private System.ComponentModel.Container components = null;

		public SpectrumCtrl()
		{
			InitializeComponent();
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			// SupportsTransparentBackColor has to be set before BackColor is set to Transparent,
			// or that assignment throws.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
			orientation = MeterOrientation.MY;
			// The meters are still null here, so the setter only stores the value and its log,
			// which the next two lines then use.
			MaxValue = 32000.0f;
			processedMeter = new LevelMeter(logMaxValue, orientation);
			playbackMeter = new LevelMeter(logMaxValue, orientation);
			backImage = null;
		}
		public MeterOrientation Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				// The meters must exist before LayoutMeters runs, which the constructor ensures.
				orientation = value;
				if (processedMeter != null)
					processedMeter.Orientation = value;
				if (playbackMeter != null)
					playbackMeter.Orientation = value;
				this.LayoutMeters();
			}
		}
		public float MaxValue
		{
			get
			{
				return maxValue;
			}
			set
			{
				maxValue = value;
				logMaxValue = Math.Log10(maxValue);
				// The meters take the log maximum when built, so once they exist they are built
				// again on the new one, keeping their other settings.
				if (processedMeter != null)
				{
					// The new meters keep Bounds, BorderColor, Level and Peak, but BarImage comes
					// from the backImage field.
					processedMeter = new LevelMeter(logMaxValue, orientation) { Bounds = processedMeter.Bounds, BarImage = backImage, BorderColor = processedMeter.BorderColor, Level = processedMeter.Level, Peak = processedMeter.Peak };
					playbackMeter = new LevelMeter(logMaxValue, orientation) { Bounds = playbackMeter.Bounds, BarImage = backImage, BorderColor = playbackMeter.BorderColor, Level = playbackMeter.Level, Peak = playbackMeter.Peak };
					Invalidate();
				}
			}
		}
		public float ProcessedLevel
		{
			get
			{
				return processedMeter.Level;
			}
			set
			{
				processedMeter.Level = value;
				// Stopping and restarting the timer holds the peak 500 ms after its last rise. For
				// levels 100, 300, 200 the peak goes to 100, then 300, and stays at 300 until the
				// timer clears it.
				if (processedMeter.Peak < processedMeter.Level)
				{
					processedT.Stop();
					processedT.Enabled = false;
					processedMeter.Peak = processedMeter.Level;
					processedT.Enabled = true;
					processedT.Start();
				}
				// The repaint is skipped while the client area is empty.
				if (!this.ClientRectangle.IsEmpty)
				{
					Invalidate(this.ClientRectangle);
				}
			}
		}
		public float PlaybackLevel
		{
			get
			{
				return playbackMeter.Level;
			}
			set
			{
				playbackMeter.Level = value;
				// Same peak hold as ProcessedLevel, using the playback meter and its own timer.
				if (playbackMeter.Peak < playbackMeter.Level)
				{
					playbackT.Stop();
					playbackT.Enabled = false;
					playbackMeter.Peak = playbackMeter.Level;
					playbackT.Enabled = true;
					playbackT.Start();
				}
				if (!this.ClientRectangle.IsEmpty)
				{
					Invalidate(this.ClientRectangle);
				}
			}
		}
		public Image BackImage
		{
			get
			{
				return backImage;
			}

			set
			{
				backImage = value;
				processedMeter.BarImage = value;
				playbackMeter.BarImage = value;
			}
		}
		/// <summary>
		/// The setter sets both meters, but the getter reads only the processed meter.
		/// </summary>
		public Color BarColor
		{
			set
			{
				processedMeter.BorderColor = value;
				playbackMeter.BorderColor = value;
			}
			get
			{
				return processedMeter.BorderColor;
			}
		}
		protected override void Dispose(bool disposing)
		{
			// components is never assigned, so the timers are stopped and disposed explicitly
			// below.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				processedT.Stop();
				processedT.Dispose();
				playbackT.Stop();
				playbackT.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// AutoReset false makes each timer one-shot. Enabled true starts both at creation, so each
		/// also fires once 500 ms later.
		/// </summary>
		private void InitializeComponent()
		{
			this.processedT = new System.Timers.Timer();
			this.playbackT = new System.Timers.Timer();
			((System.ComponentModel.ISupportInitialize)(this.processedT)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.playbackT)).BeginInit();
			// 
			// processedT
			// 
			this.processedT.AutoReset = false;
			this.processedT.Enabled = true;
			this.processedT.Interval = 500D;
			this.processedT.SynchronizingObject = this;
			this.processedT.Elapsed += new System.Timers.ElapsedEventHandler(this.processedT_Elapsed);
			// 
			// playbackT
			// 
			this.playbackT.AutoReset = false;
			this.playbackT.Enabled = true;
			this.playbackT.Interval = 500D;
			this.playbackT.SynchronizingObject = this;
			this.playbackT.Elapsed += new System.Timers.ElapsedEventHandler(this.playbackT_Elapsed);
			this.Resize += new System.EventHandler(this.SpectrumCtrl_Resize);
			((System.ComponentModel.ISupportInitialize)(this.processedT)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.playbackT)).EndInit();
		}
		private void SpectrumCtrl_Resize(object sender, System.EventArgs e)
		{
			this.LayoutMeters();
		}
		private void LayoutMeters()
		{
			int processedGap;
			int playbackGap;
			Rectangle clientMaxHeight;
			// In the YY branch the meters are stacked with a 2-pixel margin and a 4-pixel gap. A
			// 100x60 client gives processed at (2,2,96,26) and playback at (2,32,96,26).
			if (MeterOrientation.YY == Orientation)
			{
				processedGap = 2;
				clientMaxHeight = this.ClientRectangle;
				int processedHeight = clientMaxHeight.Height / 2 - 2;
				int processedWidth = 2;
				clientMaxHeight = this.ClientRectangle;
				int minusWidth = clientMaxHeight.Width - 2;
				processedMeter.Bounds = new Rectangle(processedWidth, processedGap, minusWidth - processedWidth, processedHeight - processedGap);

				clientMaxHeight = this.ClientRectangle;
				playbackGap = clientMaxHeight.Height / 2 + 2;
				clientMaxHeight = this.ClientRectangle;
				int playbackHeight = clientMaxHeight.Height - 2;
				int playbackWidth = 2;
				clientMaxHeight = this.ClientRectangle;
				int plusWidth = clientMaxHeight.Width - 2;
				playbackMeter.Bounds = new Rectangle(playbackWidth, playbackGap, plusWidth - playbackWidth, playbackHeight - playbackGap);
			}
			else
			{
				// Otherwise they sit side by side: a 100x60 client gives processed at (2,2,46,56)
				// and playback at (52,2,46,56).
				int processedHeight = 2;
				clientMaxHeight = this.ClientRectangle;
				int processedWidth = clientMaxHeight.Width / 2 - 2;
				int minusWidth = 2;
				clientMaxHeight = this.ClientRectangle;
				int minusGap = clientMaxHeight.Height - 2;
				processedMeter.Bounds = new Rectangle(minusWidth, processedHeight, processedWidth - minusWidth, minusGap - processedHeight);

				clientMaxHeight = this.ClientRectangle;
				playbackGap = clientMaxHeight.Width / 2 + 2;
				clientMaxHeight = this.ClientRectangle;
				int playbackWidth = clientMaxHeight.Width - 2;
				int plusWidth = 2;
				clientMaxHeight = this.ClientRectangle;
				int plusGap = clientMaxHeight.Height - 2;
				playbackMeter.Bounds = new Rectangle(playbackGap, plusWidth, playbackWidth - playbackGap, plusGap - plusWidth);
			}
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			// The meters are drawn before base.OnPaint, so Paint event handlers draw on top of
			// them.
			DrawMeters(pe.Graphics);
			base.OnPaint(pe);
		}
		private void DrawMeters(Graphics graphics)
		{
			processedMeter.Draw(graphics);
			playbackMeter.Draw(graphics);
		}
		private void processedT_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			processedT.Stop();
			processedT.Enabled = false;
			// Clears the held peak; the next level above 0 raises it again and restarts the timer.
			processedMeter.Peak = 0.0f;
			if (!this.ClientRectangle.IsEmpty)
			{
				Invalidate(this.ClientRectangle);
			}
		}
		private void playbackT_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			playbackT.Stop();
			playbackT.Enabled = false;
			playbackMeter.Peak = 0.0f;
			if (!this.ClientRectangle.IsEmpty)
			{
				Invalidate(this.ClientRectangle);
			}
		}
	}
}
