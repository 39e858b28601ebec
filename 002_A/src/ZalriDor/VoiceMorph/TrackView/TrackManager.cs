/*
 * Single shared instance, built in the static constructor, through which the selection code
 * reaches its host. Each method raises one event and does nothing when no handler is attached, in
 * which case PaintOffset returns 0.
 */
using System;

namespace ZalriDor.VoiceMorph.TrackView
{
	internal class TrackManager
	{
		static TrackManager sm_Instance;

		public event OffsetNeededHandler EditorOffsetNeeded;
		public event VerySimpleHandler PaintNeeded;
		public event TimeSpanHandler CursorHeadUpdate;
		public event SelectionActuateHandler SelectionActuate;

		static TrackManager()
		{
			TrackManager.sm_Instance = new TrackManager();
		}
		private TrackManager()
		{
		}
		public static TrackManager Instance
		{
			get
			{
				return TrackManager.sm_Instance;
			}
		}
		public int PaintOffset()
		{
			int nResult = 0;
			if(null != this.EditorOffsetNeeded)
			{
				// With several handlers, the last one's return value wins.
				nResult = this.EditorOffsetNeeded();
			}
			return nResult;
		}
		public void PaintUpdate()
		{
			if( null != this.PaintNeeded )
				this.PaintNeeded();
		}
		public void PortionUpdate( TimeSpan when )
		{
			if( null != this.CursorHeadUpdate )
				this.CursorHeadUpdate( when );
		}
		public void PortionUpdateByPortionChange()
		{
			if( null != this.SelectionActuate )
				this.SelectionActuate();
		}
	}
}
