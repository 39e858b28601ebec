/*
 * Base for items that occupy a time range on the track and draw themselves into a pixel rectangle.
 * Start and End are skipped by XML serialization, which stores them through StartTicks and
 * EndTicks instead; GetDrawRectangle maps the range onto a pixel width.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
namespace ZalriDor.VoiceMorph.TrackView
{
	[Serializable]
	public abstract class SegmentItem
	{
		protected TimeSpan _start;
		protected TimeSpan _end;
		protected bool _selected;
		protected bool _highlighted;
		protected Rectangle _rcDraw = Rectangle.Empty;

		public SegmentItem()
		{
			// MinValue marks a range that has not been set.
			this._start = TimeSpan.MinValue;
			this._end = TimeSpan.MinValue;
			this._rcDraw = Rectangle.Empty;
			this._selected = false;
			this._highlighted = false;
		}

		public SegmentItem(TimeSpan start, TimeSpan end)
		{
			this._start = start;
			this._end = end;
			this._rcDraw = Rectangle.Empty;
			this._selected = false;
			this._highlighted = false;
		}

		[XmlIgnore]
		public virtual TimeSpan Start
		{
			get { return _start; }
			set { _start = value; }
		}

		public virtual long StartTicks
		{
			get { return _start.Ticks; }
			set { _start = new TimeSpan(value); }
		}

		[XmlIgnore]
		public virtual TimeSpan End
		{
			get { return _end; }
			set { _end = value; }
		}

		public virtual long EndTicks
		{
			get { return _end.Ticks; }
			set { _end = new TimeSpan(value); }
		}

		public virtual Rectangle DrawRectangle
		{
			get { return _rcDraw; }
			set { _rcDraw = value; }
		}

		public virtual bool Selected
		{
			get { return _selected; }
			set { _selected = value; }
		}

		public virtual bool Highlighted
		{
			get { return _highlighted; }
			set { _highlighted = value; }
		}

		public abstract void Draw(System.Drawing.Graphics g, Rectangle parentRect);

		public Rectangle GetDrawRectangle(TimeSpan total, int totalWidth, int height)
		{
			// Each time becomes a fraction of total and is scaled to pixels; e.g. 2 s to 6 s of 10
			// s at width 500 gives x 100, width 200, top 0.
			double s = this._start.TotalMilliseconds / total.TotalMilliseconds;
			double e = this._end.TotalMilliseconds / total.TotalMilliseconds;
			int S = (int)(totalWidth * s);
			int E = (int)(totalWidth * e);

			return new Rectangle(S, 0, E - S, height);
		}
	}
}
