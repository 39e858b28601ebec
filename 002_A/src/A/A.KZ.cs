/*
 * Renders one audio track as a waveform inside a Windows Forms control, with a mouse-driven time
 * selection and a cursor line. LoadTrack registers the file with the WaveformCache, derives the
 * length from the file size and creates one segment spanning it; RebuildGraph then fetches peak
 * XML for the visible range and parses it into WavePeak maps on each segment. OnPaint draws
 * segments into a cached bitmap, rebuilt only when needsRedraw is set, then paints the
 * TrackSelection and cursor over it. In live mode, queued samples are moved by timer2 into a
 * capped buffer that is drawn instead of segments.
 */
using ZalriDor.VoiceMorph.TrackView;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace A
{
	public class TrackView : System.Windows.Forms.Control
	{

		private TrackSelection timeline;
		private WaveformCache segmentStore;
		private string trackName = string.Empty;
		private string voiceFile = string.Empty;
		/// <summary>
		/// Set by anything that changes the cached picture; OnPaint discards cacheBitmap while it
		/// is true and clears it after a full rebuild.
		/// </summary>
		private bool needsRedraw = false;
		private List<double[]> waveBuffers = new List<double[]>();
		private System.Drawing.Rectangle drawRect = Rectangle.Empty;
		/// <summary>
		/// Holds the message, segments or live waveform drawn at drawRect size; the selection and
		/// cursor are painted over it on each paint, so moving them needs no rebuild.
		/// </summary>
		private Bitmap cacheBitmap = null;
		private Pen drawPen = new System.Drawing.Pen(Color.FromArgb(80, 80, 160), 1.0f);
		private System.Drawing.Color waveColor;
		private AudioSegmentItem selectedItem = null;
		private TimeSpan rangeStart = TimeSpan.MinValue;
		private TimeSpan rangeEnd = TimeSpan.MinValue;
		private bool rangeFlag = false;
		/// <summary>
		/// Pixel x of the green cursor line; a negative value means no cursor is drawn.
		/// </summary>
		private float cursorX = -1f;
		private bool isLive = false;
		/// <summary>
		/// 設計工具所需的設計工具變數。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Timer timer2;
		/// <summary>
		/// Samples from AddLiveSamples wait here until timer2_Tick moves them into liveSamples, the
		/// buffer OnPaint actually draws.
		/// </summary>
		private Queue<double> pendingSamples = new Queue<double>();
		private Queue<double> liveSamples = new Queue<double>();
		private string emptyTrackText;
		private string trackMessage = string.Empty;

		public TrackView()
		{
			// Runs first so timer1 and timer2 exist before LoadTrack or StartLive use them.
			this.InitializeComponent();
			// Double buffering with all painting in WM_PAINT avoids flicker from the full redraw;
			// ResizeRedraw repaints on every size change.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.timeline = new TrackSelection();
			this.segmentStore = new WaveformCache();
			this.drawRect = ClientRectangle;
		}

		public Color WaveColor
		{
			get { return this.waveColor; }
			set
			{
				this.waveColor = value;
				// The new pen is made before the old one is disposed, and each segment of the
				// current track is pointed at it so none draws with the disposed pen.
				var penOld = this.drawPen;
				this.drawPen = new Pen(this.waveColor, 1.0f);
				if (penOld != null) { penOld.Dispose(); penOld = null; }
				if (!string.IsNullOrEmpty(this.trackName))
				{
					foreach (var item in this.segmentStore.GetSegments(this.trackName))
					{
						item.DrawPen = this.drawPen;
					}
				}
				// needsRedraw forces the cached bitmap to be rebuilt in the new colour; Refresh
				// repaints at once instead of waiting.
				this.needsRedraw = true;
				this.Refresh();
			}
		}

		public string EmptyTrackText
		{
			get { return this.emptyTrackText; }
			set { this.emptyTrackText = value; }
		}

		public string TrackMessage
		{
			get { return this.trackMessage; }
			set
			{
				this.trackMessage = value;
				// The message is drawn into the cached bitmap, so the cache must be rebuilt before
				// it shows.
				this.needsRedraw = true;
				this.Invalidate(true);
			}
		}

		/// <summary>
		/// Fraction of the total length at timeline.SelectionStart; 0 when the total length is zero, so there
		/// is no division by zero.
		/// </summary>
		public double StartRatio
		{
			get
			{
				double num = 0;
				if (this.timeline != null)
				{
					if (this.timeline.Duration.TotalSeconds > 0)
					{
						num = this.timeline.SelectionStart.TotalSeconds / this.timeline.Duration.TotalSeconds;
					}
				}
				return num;
			}
		}

		/// <summary>
		/// Same zero-length guard as StartRatio, for SelectionEnd; e.g. an end at 5 s on a 20 s
		/// track gives 0.25.
		/// </summary>
		public double EndRatio
		{
			get
			{
				double num = 0;
				if (this.timeline != null)
				{
					if (this.timeline.Duration.TotalSeconds > 0)
					{
						num = this.timeline.SelectionEnd.TotalSeconds / this.timeline.Duration.TotalSeconds;
					}
				}
				return num;
			}
		}

		public void LoadTrack(VoiceSample track, bool reload = false)
		{
			if (track != null)
			{
				this.trackName = track.Name;
				this.voiceFile = track.VoiceFile;
				// With reload, the track's previous cache entry is dropped before it is added
				// again.
				if (reload) { this.segmentStore.RemoveTrack(this.trackName); }
				this.segmentStore.AddTrack(this.trackName, this.voiceFile);
				System.IO.FileInfo fi = new System.IO.FileInfo(voiceFile);
				long fileByteLength = fi.Length;
				TimeSpan zero = new TimeSpan();
				// Length in milliseconds is file bytes / 44.1 / 2, truncated, plus 1; e.g. 882,000
				// bytes gives 20000, then 10000, so 10001 ms. The extra millisecond keeps the
				// duration above zero even for an empty file.
				TimeSpan end = new TimeSpan(0, 0, 0, 0, (int)((fileByteLength / 44.1 / 2.0)) + 1);
				this.timeline.Duration = end;
				// Selection, anchor and cursor all return to the start of the new track.
				this.timeline.SelectionStart = zero;
				this.timeline.SelectionEnd = zero;
				this.timeline.AnchorPosition = zero;
				this.timeline.CursorPosition = zero;
				// SetSegment needs the trackName set above; RebuildGraph then fetches peaks for
				// the new segment.
				this.SetSegment(this.voiceFile, zero, end);
				this.RebuildGraph();
				this.timer1.Enabled = false;
			}
			else
			{
				// Emptying trackName makes OnPaint show the empty-track text instead of a
				// waveform.
				this.trackName = null;
				this.voiceFile = null;
			}
			this.Invalidate(true);
		}

		private void ReleaseCache()
		{
			if (this.cacheBitmap != null)
			{
				this.cacheBitmap.Dispose();
				this.cacheBitmap = null;
			}
		}

		public void StartLive()
		{
			// A fixed non-empty name so OnPaint takes its track branch, where isLive selects the
			// live waveform.
			this.trackName = SJ.MY(9089);
			this.isLive = true;
			this.pendingSamples.Clear();
			this.liveSamples.Clear();
			this.timer2.Start();
		}

		public void AddLiveSamples(double[] samples, int count)
		{
			// Copies at most count samples and never reads past the end of the array.
			for (int i = 0; i < count && i < samples.Length; i++)
			{
				this.pendingSamples.Enqueue(samples[i]);
			}
		}

		public void StopLive()
		{
			this.timer2.Stop();
			this.isLive = false;
			this.pendingSamples.Clear();
			this.liveSamples.Clear();
		}

		/// <summary>
		/// needs is 44100 divided by the interval, 2205 at the 20 ms interval. A backlog above
		/// twice that adds its own count, e.g. 5000 queued gives 7205, so the loop drains all 5000.
		/// </summary>
		private void timer2_Tick(object sender, EventArgs e)
		{
			int interval = this.timer2.Interval;
			double needs = 44100.0 / interval;
			if (this.pendingSamples.Count > (needs * 2))
			{
				needs += (this.pendingSamples.Count + this.pendingSamples.Count) / 2; // 有幾個Packet 那就取幾個Packet
			}
			int count = Convert.ToInt32(Math.Round(needs));
			// Snapshot of the backlog so the loop never dequeues from an empty queue.
			int backlogs = this.pendingSamples.Count();
			for (int c = 0; c < count && c < backlogs; c++)
			{
				this.liveSamples.Enqueue(pendingSamples.Dequeue());
				// Past 88,200 samples the oldest is dropped, so the live buffer is a sliding
				// window.
				if (this.liveSamples.Count > (44100 * 2))
				{
					this.liveSamples.Dequeue();
				}
			}
			this.needsRedraw = true;
			this.Invalidate(true);
		}

		public void SetCursorPosition(double ratio)
		{
			// Ratio 0.5 on a 400-pixel drawRect puts the line at x = 200; drawRect follows the
			// client area on resize.
			this.cursorX = (float)(drawRect.Width * ratio);
			this.Invalidate(true);
		}

		#region [ WINFORM 事件 ]
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);

			if (!string.IsNullOrEmpty(this.trackName))
			{
				try
				{
					// A pending change discards the old bitmap so the block below rebuilds it.
					if (this.needsRedraw && this.cacheBitmap != null)
					{
						this.cacheBitmap.Dispose();
						this.cacheBitmap = null;
					}

					if (this.cacheBitmap == null)
					{
						// Sized from drawRect; a zero width or height makes Bitmap throw, which
						// the catch below absorbs, leaving only the border painted.
						this.cacheBitmap = new Bitmap(this.drawRect.Width, this.drawRect.Height);
						using (Graphics gx = Graphics.FromImage(this.cacheBitmap))
						{
						gx.Clear(this.BackColor);

						if (!string.IsNullOrEmpty(this.TrackMessage))
						{
							using (Brush brush = new SolidBrush(Color.FromArgb(120, this.ForeColor)))
							{
								using (Font font = new Font(FontFamily.GenericSansSerif, 11.0f, FontStyle.Bold))
								{
									// The message is centred in the lower half of the client area.
									Rectangle rc = new Rectangle(this.ClientRectangle.Left, this.ClientRectangle.Top + this.ClientRectangle.Height / 2, this.ClientRectangle.Width, this.ClientRectangle.Height / 2);
									StringFormat sFormat = new StringFormat();
									sFormat.Alignment = StringAlignment.Center;
									sFormat.LineAlignment = StringAlignment.Center;
									gx.DrawString(this.TrackMessage, font, brush, rc, sFormat);
								}
							}
						}

						if (!this.isLive)
						{
							var list = this.segmentStore.GetSegments(this.trackName);
							if (list.Count > 0)
							{
								foreach (var item in list)
								{
									item.Draw(gx, this.drawRect);
								}
							}
						}
						else
						{
							#region [ 錄音 ]

							// A snapshot of the sliding window, so drawing works on a fixed set of
							// samples.
							double[] items = this.liveSamples.ToArray();
							int itemCount = items.Length;
							if (itemCount > 0)
							{
								float halfHeight = this.drawRect.Height / 2f;
								float zeroPoint = halfHeight + this.drawRect.Top;

								using (Pen pen = new Pen(this.WaveColor))
								{
									// More samples than pixels: each column gets a vertical line
									// spanning the extremes of its share. With 88,200 samples over
									// 400 pixels, mul is 220.5 and column 1 covers samples 220 to
									// 439, since Math.Round(220.5) rounds to even.
									if (itemCount > this.drawRect.Width)
									{
										float mul = itemCount / (float)this.drawRect.Width;

										for (int i = 0; i < this.drawRect.Width; i++)
										{
											int idxBegin = (int)Math.Round(mul * i);
											int idxEnd = Math.Min(itemCount, (int)Math.Round(idxBegin + mul));
											double minV = double.MinValue;
											double maxV = double.MaxValue;
											for (int j = idxBegin; j < idxEnd; j++)
											{
												var data = items[j];
												if (data > minV) minV = data;
												if (data < maxV) maxV = data;
											}

											float x = i;
											// Samples scale by halfHeight around the centre line;
											// positive values land below it because y grows
											// downward.
											float y1 = (float)(zeroPoint + halfHeight * minV);
											float y2 = (float)(zeroPoint + halfHeight * maxV);
											gx.DrawLine(pen, x, y1, x, y2);
										}
									}
									else
									{
										// Fewer samples than pixels: consecutive samples are
										// joined by lines mul pixels apart, starting from the
										// centre at x 0.
										float mul = this.drawRect.Width / (float)itemCount;
										float x1 = 0;
										float y1 = zeroPoint;

										for (int i = 0; i < itemCount; i++)
										{
											float x2 = i * mul;
											var data = items[i];
											float y2 = (float)(zeroPoint + halfHeight * data);
											gx.DrawLine(pen, x1, y1, x2, y2);

											y1 = y2;
											x1 = x2;
										}
									}
								}
							}
							#endregion
						}
						}
						// Cleared only after the rebuild completes, so a paint that throws is
						// retried in full next time.
						this.needsRedraw = false;
					}
					pe.Graphics.DrawImage(this.cacheBitmap, 0, 0);
					// Selection and cursor are drawn on top of the cached image on every paint.
					this.timeline.Draw(pe.Graphics, drawRect.Height);

					if (this.cursorX >= 0)
					{
						pe.Graphics.DrawLine(Pens.Green, this.cursorX, 0, this.cursorX, this.drawRect.Bottom);
					}
				}
				catch
				{
				}
			}
			else
			{
				#region [ 空白字串提示 ]
				// Centred over the whole client area when no track is loaded.
				if (this.EmptyTrackText != string.Empty)
				{
					using (Brush bush = new SolidBrush(this.ForeColor))
					{
						using (Font font = new Font(FontFamily.GenericSansSerif, 16.0f, FontStyle.Bold))
						{
							Rectangle rc = new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height);
							StringFormat sFormat = new StringFormat();
							sFormat.Alignment = StringAlignment.Center;
							sFormat.LineAlignment = StringAlignment.Center;
							pe.Graphics.DrawString(this.EmptyTrackText, font, bush, rc, sFormat);
						}
					}
				}
				#endregion

				#region [ 場景不存在的提示 ]
				// Only when the control is taller than 50 pixels; the message is wrapped between
				// resource strings and centred in the lower half.
				if ((this.ClientRectangle.Height > 50) && (!string.IsNullOrEmpty(this.TrackMessage)))
				{
					using (Brush brush = new SolidBrush(this.ForeColor))
					{
						using (Font font = new Font(FontFamily.GenericSansSerif, 11.0f, FontStyle.Bold))
						{
							string text = MorphVOXPro.MyResources.AND_SAY + SJ.MY(48315) + this.TrackMessage + SJ.MY(31956);
							Rectangle rc = new Rectangle(this.ClientRectangle.Left, this.ClientRectangle.Top + this.ClientRectangle.Height / 2, this.ClientRectangle.Width, this.ClientRectangle.Height / 2);
							StringFormat sFormat = new StringFormat();
							sFormat.Alignment = StringAlignment.Center;
							sFormat.LineAlignment = StringAlignment.Center;
							pe.Graphics.DrawString(text, font, brush, rc, sFormat);
						}
					}
				}
				#endregion
			}

			// Width and height shrink by one so the right and bottom border edges fall inside the
			// control.
			Rectangle rc2 = this.ClientRectangle;
			rc2.Width -= 1;
			rc2.Height -= 1;
			pe.Graphics.DrawRectangle(Pens.DimGray, rc2);
		}
		#endregion

		#region [ 專門項目函式 ]
		/// <summary>
		/// Replaces every segment of the current track with one covering start to end, in the list
		/// GetSegments returns; does nothing before a track name is set.
		/// </summary>
		public void SetSegment(string filePath, TimeSpan start, TimeSpan end)
		{
			if (!string.IsNullOrEmpty(this.trackName))
			{
				var lstItem = this.segmentStore.GetSegments(this.trackName);
				lstItem.Clear();

				AudioSegmentItem item = new AudioSegmentItem(filePath, start, end);
				item.DrawPen = this.drawPen;
				lstItem.Add(item);
				this.needsRedraw = true;
			}
		}

		/// <summary>
		/// Clears cached peaks, then LoadGraphs fetches them again for the current width and scroll
		/// offset.
		/// </summary>
		public void RebuildGraph()
		{
			this.segmentStore.ClearPeaks();
			this.LoadGraphs();
			this.needsRedraw = true;
			this.Invalidate(true);
		}

		/// <summary>
		/// Recomputes each segment's pixel rectangle from the timeline length and ScaledWidth
		/// without reloading peaks.
		/// </summary>
		public void UpdateDrawRectangles()
		{
			if (!string.IsNullOrEmpty(this.trackName))
			{
				TimeSpan totalTime = this.timeline.Duration;
				int totalWidth = this.timeline.ScaledWidth;
				int height = this.drawRect.Height;
				foreach (var item in this.segmentStore.GetSegments(this.trackName))
				{
					item.DrawRectangle = item.GetDrawRectangle(totalTime, totalWidth, height);
				}
				this.Refresh();
			}
		}

		public void LoadGraphs()
		{
			if (!string.IsNullOrEmpty(this.trackName))
			{
				foreach (var item in this.segmentStore.GetSegments(this.trackName))
				{
					this.LoadGraph(item);
				}
			}
		}

		/// <summary>
		/// Peaks are requested for the scroll window from begin to begin plus the timeline width,
		/// at the segment's pixel width. channels is fixed at 1, so only channel 0 is fetched, into
		/// GraphListMono.
		/// </summary>
		public void LoadGraph(AudioSegmentItem item)
		{
			if (!string.IsNullOrEmpty(this.trackName))
			{
				TimeSpan totalTime = this.timeline.Duration;
				int totalWidth = this.timeline.ScaledWidth;
				int height = this.drawRect.Height;
				int channels = 1;  //原先會依聲道 來繪圖  1單音2雙音 播放器改成固定1
				int fs = AppPreferences.Instance.BitDepth;
				double latency = AppPreferences.Instance.SampleRate;
				Rectangle rc = item.GetDrawRectangle(totalTime, totalWidth, height);
				item.DrawRectangle = rc;
				item.Channels = channels;
				item.DrawPen = this.drawPen;
				int begin = TrackViewEvents.Instance.QueryScrollOffset();
				int scale = begin + this.timeline.Width;

				if (channels == 2)
				{
					string strImageSource1 = this.segmentStore.GetPeaksXml(this.trackName, 0, rc.Width, begin, scale);
					item.GraphListMono = this.ParsePeaks(strImageSource1);
					string strImageSource2 = this.segmentStore.GetPeaksXml(this.trackName, 1, rc.Width, begin, scale);
					item.GraphListDuo = this.ParsePeaks(strImageSource2);
				}
				else
				{
					string strImageSource = this.segmentStore.GetPeaksXml(this.trackName, 0, rc.Width, begin, scale);
					item.GraphListMono = this.ParsePeaks(strImageSource);
				}
			}
		}

		/// <summary>
		/// Element paths come from SJ.MY. LoadXml throws on malformed text and a repeated Index
		/// makes Dictionary.Add throw; a missing root node yields an empty map.
		/// </summary>
		private Dictionary<int, WavePeak> ParsePeaks(string xml)
		{
			Dictionary<int, WavePeak> outlist = new Dictionary<int, WavePeak>();

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.LoadXml(xml);
			System.Xml.XmlNode nFS = doc.SelectSingleNode(SJ.MY(48322));
			if (nFS != null)
			{
				foreach (System.Xml.XmlNode node in nFS.SelectNodes(SJ.MY(48363)))
				{
					WavePeak Item = new WavePeak();
					Item.ReadFrom(node);
					outlist.Add(Item.Index, Item);
				}
			}

			return outlist;
		}
		#endregion

		/// <summary>
		/// Returns the first segment whose rectangle contains the point, or null when none does or
		/// no track is loaded.
		/// </summary>
		private AudioSegmentItem HitTest(Point pos)
		{
			AudioSegmentItem ssi = null;
			if (!string.IsNullOrEmpty(this.trackName))
			{
				foreach (var item in this.segmentStore.GetSegments(this.trackName))
				{
					if (item.DrawRectangle.Contains(pos))
					{
						ssi = item;
						break;
					}
				}
			}
			return ssi;
		}

		private void TrackView_MouseDown(object sender, MouseEventArgs e)
		{
			int x = e.X;
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				bool shiftPressed = ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == Keys.Shift);
				// The second argument is false while Shift is held.
				this.timeline.BeginSelection(x, !shiftPressed);

				// The old segment is deselected even when the click misses every segment.
				if (this.selectedItem != null)
				{
					//清除前一個被選取的段落
					this.selectedItem.Selected = false;
					this.selectedItem = null;
				}

				//找出音訊檔線段群組哪一段被滑鼠選取到
				Point pos = new Point(e.X, e.Y);
				AudioSegmentItem ssi = this.HitTest(pos);
				if (ssi != null)
				{
					this.selectedItem = ssi;
					this.selectedItem.Selected = true;
					this.Invalidate(true);
				}
			}
		}

		private void TrackView_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Dragging with the left button moves the selection; without it, the pointer
				// changes only over a selection edge.
				this.timeline.DragSelection(e.X);
				this.Invalidate(true);
			}
			else
			{
				SelectionEdge bou = this.timeline.HitTest(e.X);
				switch (bou)
				{
					case SelectionEdge.None:
						this.Cursor = Cursors.Default;
						break;
					case SelectionEdge.Start:
					case SelectionEdge.End:
						this.Cursor = Cursors.VSplit;
						break;
					default:
						break;
				}
			}
		}

		private void TrackView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// On release the timeline cursor moves to the release point.
				this.timeline.MoveCursor(e.X);
				this.Invalidate(true);
			}
		}

		private void SetRange(TimeSpan start, TimeSpan end, bool flag)
		{
			this.rangeFlag = flag;
			this.rangeStart = start;
			this.rangeEnd = end;
			this.Refresh();
		}

		private void TrackView_Resize(object sender, System.EventArgs e)
		{
			// drawRect must be updated first: UpdateDrawRectangles and LoadGraph read its height,
			// and the timeline width sets the peak range.
			this.drawRect = this.ClientRectangle;
			needsRedraw = true;
			this.timeline.Width = this.drawRect.Width;
			this.UpdateDrawRectangles();
			this.RebuildGraph();
		}

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the timers through components, then the cached bitmap and the wave pen.
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
				this.ReleaseCache();
				if (this.drawPen != null) { this.drawPen.Dispose(); this.drawPen = null; }
			}
			base.Dispose(disposing);
		}

		#region [ Component Designer 產生的程式碼 ]
		/// <summary> 
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timer2
			// 
			this.timer2.Interval = 20;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// TrackView
			// 
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TrackView_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TrackView_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TrackView_MouseUp);
			this.Resize += new System.EventHandler(this.TrackView_Resize);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
