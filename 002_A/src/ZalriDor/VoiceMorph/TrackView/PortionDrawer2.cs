/*
 * Maps between time on an audio track and horizontal points, formats times, and keeps a selection
 * whose two edges (PortionOut, PortionIn) and two edit markers are moved by mouse calls and drawn
 * by PaintSelection. Mouse x values are shifted by TrackManager.Instance.PaintOffset into track
 * points before PointToTime converts them, and painting reverses that shift. StartSelection
 * decides which edge, if any, is grabbed and stores it in m_Target. The DragSelection calls that
 * follow read m_Target and may flip it. Every mouse call ends by asking TrackManager to repaint,
 * and the drag calls also raise its cursor and selection notifications.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalriDor.VoiceMorph.TrackView
{
	public class PortionDrawer2
	{
		bool m_bCanvasActive = false;
		/// <summary>
		/// Edge grabbed by the last StartSelection; DragSelection moves that edge and switches to
		/// the other when the drag crosses it.
		/// </summary>
		RangeTarget m_Target = RangeTarget.Nothing;

		TimeSpan m_portionOut = new TimeSpan( 0, 0, 0 );
		TimeSpan m_portionIn = new TimeSpan( 0, 0, 0 );

		TimeSpan m_portionOut_Edit = new TimeSpan( 0, 0, 0 );
		TimeSpan m_portionIn_Edit = new TimeSpan( 0, 0, 0 );
		/// <summary>
		/// Length the point scale spans; TimeToPoint divides by it, so it must be positive.
		/// </summary>
		TimeSpan m_totalTimeOfTrack = new TimeSpan( 0, 0, 10 );

		/// <summary>
		/// Number of points the whole track spans at zoom 1.
		/// </summary>
		int m_nVectors = 500;
		double m_zoomRatio = 1;

		public PortionDrawer2()
		{
		}

		public TimeSpan PortionOut
		{
			get
			{
				return m_portionOut;
			}
			set
			{
				m_portionOut = value;
			}
		}
		public TimeSpan PortionIn
		{
			get
			{
				return m_portionIn;
			}
			set
			{
				m_portionIn = value;
			}
		}
		public TimeSpan PortionOut_Edit
		{
			get
			{
				return m_portionOut_Edit;
			}
			set
			{
				m_portionOut_Edit = value;
			}
		}
		public TimeSpan PortionIn_Edit
		{
			get
			{
				return m_portionIn_Edit;
			}
			set
			{
				m_portionIn_Edit = value;
			}
		}
		public TimeSpan TotalTimeOfTrack
		{
			get
			{
				return m_totalTimeOfTrack;
			}
			set
			{
				m_totalTimeOfTrack = value;
			}
		}
		public int NumberOfVectors
		{
			get
			{
				return m_nVectors;
			}
			set
			{
				m_nVectors = value;
			}
		}
		public double ZoomRatio
		{
			get
			{
				return m_zoomRatio;
			}
			set
			{
				m_zoomRatio = value;
			}
		}
		public int VisibleVectors
		{
			get
			{
				// Point width of the track at the current zoom, truncated: 500 vectors at zoom 1.5
				// gives 750.
				return (int)( m_nVectors * m_zoomRatio );
			}
		}
		public bool IsActive
		{
			get
			{
				return m_bCanvasActive;
			}
			set
			{
				m_bCanvasActive = value;
			}
		}
		public TimeSpan PointToTime( int x )
		{
			int vectorCount = this.VisibleVectors;
			// Clamps x into 0..vectorCount, then takes the left edge of the point: with 500 visible
			// points over 10 s, x = 249 gives 249 / 500 = 0.498, so 4980 ms.
			if( x < 0 )
				x = 0;
			if( x > vectorCount )
				x = vectorCount;
			double frac = x / (double)vectorCount;
			double totalMs = m_totalTimeOfTrack.TotalMilliseconds * frac;
			return new TimeSpan( 0, 0, 0, 0, (int)totalMs );
		}
		public int TimeToPoint( TimeSpan when )
		{
			// Only the upper end is clamped. Adding 0.5 before truncating rounds to the nearest
			// point: 5 s of a 10 s track at 500 points gives 250.5, so 250.
			if( when > m_totalTimeOfTrack )
				when = m_totalTimeOfTrack;
			int vectorCount = this.VisibleVectors;
			double frac = when.TotalMilliseconds / m_totalTimeOfTrack.TotalMilliseconds;
			return (int)( this.VisibleVectors * frac + 0.5 );
		}
		public string FullFormat( TimeSpan span )
		{
			// Hours come from TotalHours, so spans longer than a day do not wrap; milliseconds
			// divided by 10 give hundredths, so 1 h 2 min 3.456 s reads 01:02:03.45.
			return
				((int)Math.Floor( span.TotalHours )).ToString().PadLeft( 2, '0' ) + ":" +
				span.Minutes.ToString().PadLeft( 2, '0' ) + ":" +
				span.Seconds.ToString().PadLeft( 2, '0' ) + "." +
				(span.Milliseconds / 10).ToString().PadLeft( 2, '0' );
		}
		public string ShortFormat( TimeSpan span )
		{
			string result = string.Empty;
			// The hour field appears only from one hour on; 75 s gives 01:15.
			if( span.TotalHours >= 1 )
			{
				result += ((int)Math.Floor( span.TotalHours )).ToString().PadLeft( 2, '0' ) + ":";
			}
			result += span.Minutes.ToString().PadLeft( 2, '0' ) + ":";
			result += span.Seconds.ToString().PadLeft( 2, '0' );

			return result;
		}
		public void StartSelection( int x, bool bPullAllBars )
		{
			int offs = x + TrackManager.Instance.PaintOffset(); // Mouse x is relative rather than absolute.
			TimeSpan when = this.PointToTime( offs );
			TimeSpan tOut = this.PortionOut;
			TimeSpan tIn = this.PortionIn;
			// Orders the edges locally so that TargetMin always means the earlier one.
			if( tOut > tIn )
			{
				TimeSpan t = tIn;
				tIn = tOut;
				tOut = t;
			}
			int nOut = this.TimeToPoint( tOut );
			int nIn = this.TimeToPoint( tIn );
			m_Target = RangeTarget.Nothing;
			// A click within 5 points of an edge grabs it; the earlier edge is tested first, so it
			// wins on a selection narrower than that.
			if( Math.Abs( nOut - offs ) < 5 )
				m_Target = RangeTarget.TargetMin;
			else if( Math.Abs( nIn - offs ) < 5 )
				m_Target = RangeTarget.TargetMax;
			// Both edit markers start at the click point.
			m_portionOut_Edit = when;
			m_portionIn_Edit = m_portionOut_Edit;
			if( m_Target == RangeTarget.Nothing )
			{
				// Away from the edges, bPullAllBars collapses the selection to the click;
				// otherwise only the later edge jumps to the click, so the selection stretches
				// from the earlier edge.
				if( bPullAllBars )
				{
					tIn = when;
					tOut = when;
				}
				else
				{
					tIn = when;
				}
			}
			else if( RangeTarget.TargetMin == m_Target )
				tOut = when;
			else if( RangeTarget.TargetMax == m_Target )
				tIn = when;
			this.PortionOut = tOut;
			this.PortionIn = tIn;
			TrackManager.Instance.PaintUpdate();
		}
		/// <summary>
		/// Tells whether the cursor (passed) is near to either of the selection limits. If so, it returns
		/// the corresponding target value.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public RangeTarget GetSelectionProximity( int x )
		{
			RangeTarget result = RangeTarget.Nothing;
			int offs = x + TrackManager.Instance.PaintOffset(); // Mouse x is relative rather than absolute.
			TimeSpan tOut = this.PortionOut;
			TimeSpan tIn = this.PortionIn;
			if( tOut > tIn )
			{
				TimeSpan t = tIn;
				tIn = tOut;
				tOut = t;
			}
			int nOut = this.TimeToPoint( tOut );
			int nIn = this.TimeToPoint( tIn );
			// Same 5-point test as StartSelection, but no state changes.
			if( Math.Abs( nOut - offs ) < 5 )
				result = RangeTarget.TargetMin;
			else if( Math.Abs( nIn - offs ) < 5 )
				result = RangeTarget.TargetMax;
			return result;
		}
		public void DragSelection( int x )
		{
			int offs = x + TrackManager.Instance.PaintOffset(); // Mouse x is relative rather than absolute.
			TimeSpan when = this.PointToTime( offs );
			// Raises CursorHeadUpdate with the cursor time before the selection changes.
			TrackManager.Instance.PortionUpdate( when );
			TimeSpan tOut = this.PortionOut;
			TimeSpan tIn = this.PortionIn;
			if( tOut > tIn )
			{
				TimeSpan t = tIn;
				tIn = tOut;
				tOut = t;
			}
			// The solid marker follows the cursor and the dotted one sits on the earlier edge.
			this.PortionOut_Edit = when;
			this.PortionIn_Edit = tOut;
			// When the dragged edge crosses the other one, m_Target flips, so after reordering the
			// next call keeps moving the edge under the cursor. A drag with nothing grabbed moves
			// the later edge, then grabs whichever side of the earlier edge the cursor is on.
			switch( m_Target )
			{
				case RangeTarget.TargetMax:
					{
						tIn = when;
						if( tIn < tOut )
							m_Target = RangeTarget.TargetMin;
					}
					break;
				case RangeTarget.TargetMin:
					{
						tOut = when;
						if( tOut >= tIn )
							m_Target = RangeTarget.TargetMax;
					}
					break;
				case RangeTarget.Nothing:
					{
						tIn = when;
						if( tIn >= tOut )
							m_Target = RangeTarget.TargetMax;
						else
							m_Target = RangeTarget.TargetMin;
					}
					break;
			}
			this.PortionOut = tOut;
			this.PortionIn = tIn;
			TrackManager.Instance.PortionUpdateByPortionChange();
			TrackManager.Instance.PaintUpdate();
		}
		public void DragSelection_CursorHead( int x )
		{
			int offs = x + TrackManager.Instance.PaintOffset(); // Mouse x is relative rather than absolute.
			TimeSpan when = this.PointToTime( offs );
			TrackManager.Instance.PortionUpdate( when );
			TimeSpan tOut = this.PortionOut;
			TimeSpan tIn = this.PortionIn;
			if( tOut > tIn )
			{
				TimeSpan t = tIn;
				tIn = tOut;
				tOut = t;
			}
			// Unlike DragSelection, only the edit markers and notifications change; the selection
			// edges stay put.
			this.PortionOut_Edit = when;
			this.PortionIn_Edit = tOut;
			TrackManager.Instance.PortionUpdateByPortionChange();
			TrackManager.Instance.PaintUpdate();
		}
		public void PaintSelection( Graphics g, int nHeight )
		{
			TimeSpan tOut = this.PortionOut;
			TimeSpan tIn = this.PortionIn;
			TimeSpan tOutEdit = this.PortionOut_Edit;
			TimeSpan tInEdit = this.PortionIn_Edit;
			int offset = TrackManager.Instance.PaintOffset();
			// Subtracting the paint offset turns track points back into control coordinates.
			int nOut = this.TimeToPoint( tOut ) - offset;
			int nIn = this.TimeToPoint( tIn ) - offset;
			int nOutEdit = this.TimeToPoint( tOutEdit ) - offset;
			int nInEdit = this.TimeToPoint( tInEdit ) - offset;
			if( nIn < nOut )
			{
				// There is no way to tell whether nIn or nOut are the actual in or out. Swap them if needed.
				nIn ^= nOut;
				nOut ^= nIn;
				nIn ^= nOut;
			}
			// Dotted line at PortionIn_Edit.
			using( Pen pDash = new Pen( Color.DimGray, 1.0f ) )
			{
				pDash.DashStyle = DashStyle.Dot;
				g.DrawLine( pDash, nInEdit, 0, nInEdit, nHeight );
			}
			// Alpha 50 makes the fill translucent, so whatever was drawn earlier stays visible
			// under it.
			using( Brush b = new SolidBrush( Color.FromArgb( 50, SystemColors.Highlight ) ) )
			{
				Rectangle rc = new Rectangle( nOut, 0, nIn - nOut, nHeight );
				g.FillRectangle( b, rc );
				g.DrawLine( Pens.DimGray, rc.Left, rc.Top, rc.Left, rc.Bottom );
				g.DrawLine( Pens.DimGray, rc.Right, rc.Top, rc.Right, rc.Bottom );
			}
			// The solid cursor line is drawn last, so it sits on top of the fill and the borders.
			g.DrawLine( SystemPens.Highlight, nOutEdit, 0, nOutEdit, nHeight );
		}
	}
}
