using A;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace ZalriDor.VoiceMorph.TrackView
{

	[Serializable]
	public class AudioSegmentItem : SegmentItem
	{
		//import file path
		private string _filepath;
		//節目單清單音訊檔中每個場景被處理過的波峰圖資料
		private Dictionary<int, WavePeak> _graphListMono;
		private Dictionary<int, WavePeak> _graphListDuo;
		private const int MaxChannels = 2;
		private int _channels = 1;
		private Pen _pen;
		private Rectangle _rcParent;
		public AudioSegmentItem()
		{
			_filepath = string.Empty;
		}
		public AudioSegmentItem(string filePath, TimeSpan start, TimeSpan end) : base(start, end)
		{
			_filepath = filePath;
		}

		#region "宣告屬性
		public string FilePath
		{
			get { return _filepath; }
			set { _filepath = value; }
		}

		[XmlIgnore] // 在各場景索引裡的波峰圖
		public Dictionary<int, WavePeak> GraphListMono
		{
			get { return _graphListMono; }
			set { _graphListMono = value; }
		}

		[XmlIgnore] // 在各場景索引裡的波峰圖
		public Dictionary<int, WavePeak> GraphListDuo
		{
			get { return _graphListDuo; }
			set { _graphListDuo = value; }
		}
		
		[XmlIgnore]
		public int Channels
		{
			get { return _channels; }
			set { _channels = value; }
		}

		/// <summary>
		/// 把 _pen 添加成類別的一個屬性，只有透過 DrawPen 才能去存取 Pen 的資料。
		/// </summary>
		[XmlIgnore]
		public Pen DrawPen
		{
			get { return _pen; }
			set { _pen = value; }
		}
		#endregion

		/// <summary>
		/// Draws inside _rcDraw, which GetDrawRectangle sets. With no pen assigned, it creates a
		/// default pen.
		/// </summary>
		public override void Draw(System.Drawing.Graphics g, Rectangle parentRect)
		{
			_rcParent = parentRect;

			if (_pen == null)
			{
				_pen = new Pen(System.Drawing.Color.FromArgb(80, 80, 160), 1);
			}
			TimeSpan end = End; //音訊有聲資料完全播完的結束時間

			Rectangle rc = _rcDraw;
			Pen centerPen = Pens.DimGray;
			// Trims 2 px from the top and bottom and one more from the height, leaving a margin
			// inside the track.
			rc.Inflate(0, -2);   //rc.Y+2 , rc.Height-4
			rc.Height -= 1;
			Brush brsRect = Brushes.Black;


			Rectangle rectSite = rc;
			if (rectSite.Right > parentRect.Right)
			{
				rectSite.Width -= (rectSite.Right - parentRect.Right);
			}
			if (rectSite.Left < 0)
			{
				rectSite.Width = rectSite.Width - rectSite.Left;
				rectSite.X = 0;
			}

			if (_channels == 2)
			{
				Rectangle rc1 = new Rectangle(rc.Left, rc.Top, rc.Width, (rc.Height / 2) - 1);
				Rectangle rc2 = new Rectangle(rc.Left, (rc.Bottom + rc.Top) / 2, rc.Width, (rc.Height / 2) - 1);
				this.DrawChannel(g, rc1, ref _graphListMono);
				this.DrawChannel(g, rc2, ref _graphListDuo);
			}
			else
			{
				this.DrawChannel(g, rc, ref _graphListMono);
			}

			g.SmoothingMode = SmoothingMode.Default;

			if (_channels == 2)
			{
				// The separator line is placed at half the height, measured from rc.Top.
				int y = rc.Top + ((rc.Bottom - rc.Top) / 2) + 1;
				g.DrawLine(Pens.DimGray, rc.Left, y, rc.Right, y);
			}

		}

		/// <summary>
		/// Walks the columns of the visible width, offset by TrackViewEvents.Instance.QueryScrollOffset(). A column with Max equal to
		/// Min is treated as a flat point and joined to its neighbour with a line; a column with a
		/// span is drawn as a vertical bar.
		/// </summary>
		private void DrawChannel(System.Drawing.Graphics g, Rectangle rect, ref Dictionary<int, WavePeak> peaks)
		{
			WavePeak previous = null; //尖峰值的指標

			try
			{
				int width = rect.Width;
				int halfHeight = rect.Height / 2;
				int left = 0;
				int prev_y = halfHeight + rect.Top; //線段前端的Y軸位置
				int setted = peaks.Count; //波峰檔中存在多少個波峰值

				g.SmoothingMode = SmoothingMode.AntiAlias;

				int total = _rcParent.Width + TrackViewEvents.Instance.QueryScrollOffset();
				for (int x = TrackViewEvents.Instance.QueryScrollOffset(); x < total; x++) //波峰圖片資料在場景圖片資料的畫面位置
				{
					//音訊波峰檔的實際寬度*WAV檔中該Tick的相對位置
					int usage = (int)Math.Round(((float)x / width) * setted);

					//波峰圖的實體大小範圍比音訊檔來的少!!
					if (usage < peaks.Count)
					{
						WavePeak newDot = null;

						//存在存取的Key
						if (peaks.ContainsKey(x))
						{
							newDot = peaks[x];
							int realx = x + rect.Left - TrackViewEvents.Instance.QueryScrollOffset();

							// A column with a span, or the first column found, is drawn as a bar.
							// For example, Max 0.5 and Min -0.5 at half height 40 reach from 20 to
							// 60 pixels below the top.
							if (newDot.Max != newDot.Min || previous == null)
							{
								if (previous != null && previous.Max == previous.Min)
								{
									// The last one has same MIN and MAX values: connect it to the new peak.
									float newAvg = (newDot.Max + newDot.Min) / 2f;
									float lastValue = previous.Min;
									float newEdge = newDot.Min;
									if (lastValue < newAvg)
									{
										newEdge = newDot.Max;
									}
									int fromY = (int)(halfHeight - (lastValue * halfHeight)) + rect.Top;
									int toY = (int)(halfHeight - (newEdge * halfHeight)) + rect.Top;
									g.DrawLine(_pen, left, fromY, realx, toY);
								}

								// Normal : Last data is not peak.
								int top = (int)(halfHeight - ((newDot.Max) * halfHeight)) + rect.Top;
								int bottom = (int)(halfHeight - ((newDot.Min) * halfHeight)) + rect.Top;
								g.DrawLine(_pen, realx, top, realx, bottom);
								prev_y = halfHeight + rect.Top;
							}
							else if (previous != null)
							{
								if (previous.Max != previous.Min)
								{
									// If the last one with different MIN and MAX values.
									int newY = (int)(halfHeight - ((newDot.Min) * halfHeight)) + rect.Top;
									float avg = (previous.Max + previous.Min) / 2.0f;
									float newMin = previous.Min;
									// The connecting line starts from whichever edge of the
									// previous bar lies on the side of the new point, so the trace
									// stays continuous.
									if (newDot.Min < avg)
									{
										//New one's value is less, then last,
										newMin = previous.Max;
									}

									int newX = (int)(halfHeight - ((newMin) * halfHeight)) + rect.Top;
									g.DrawLine(_pen, left, newX, realx, newY);
								}
								else
								{
									//Last one has same MIN&MAX 

									int top = (int)(halfHeight - ((newDot.Min) * halfHeight)) + rect.Top;
									g.DrawLine(_pen, left, prev_y, realx, top);
									prev_y = top;
								}
							}

							previous = newDot;
							left = realx;
						}
					}
				}// for x
			}
			catch
			{
			}


		}
	}
}
