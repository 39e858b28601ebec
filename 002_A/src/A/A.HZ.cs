using ZalriDor.VoiceMorph.TrackView;
using System;
using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// Orders segments by ascending start time.
	/// </summary>
	public class SegmentStartComparer : IComparer<SegmentItem>
	{
		public int Compare(SegmentItem x, SegmentItem y)
		{
			TimeSpan start = x.Start;
			return start.CompareTo(y.Start);
		}
	}

	/// <summary>
	/// Which edge of the selection a pixel is on (TrackSelection.HitTest).
	/// </summary>
	public enum SelectionEdge
	{
		None,
		Start,
		End
	}
}
