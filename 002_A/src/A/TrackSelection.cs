/*
 * Keeps a time selection, a cursor and an anchor over a track of length Duration drawn ScaledWidth
 * pixels wide, and converts between times and content pixels. Mouse handlers pass x values
 * relative to the visible area. Each adds the scroll offset from the TrackViewEvents singleton,
 * turns the pixel into a time, updates state and raises that singleton's events. BeginSelection
 * must run before DragSelection, because it sets the private edge mode that dragging continues
 * from. SelectionStart and SelectionEnd may be stored in either order, so every reader in this
 * class orders them locally first.
 */
using System;

using System.Collections.Generic;


using System.Drawing;

using System.Drawing.Drawing2D;

using ZalriDor.VoiceMorph.TrackView;

namespace A

{
    public class TrackSelection

    {

        /// <summary>
        /// This may be later than SelectionEnd. That happens after a drag crosses the edges, or
        /// when a non-collapsing click lands before the start.
        /// </summary>
        private TimeSpan selectionStart = new TimeSpan(0,0,0);

        public TimeSpan SelectionStart

        {

            get { return selectionStart; }

            set { selectionStart = value; }

        }

        private TimeSpan selectionEnd = new TimeSpan(0,0,0);

        public TimeSpan SelectionEnd

        {

            get { return selectionEnd; }

            set { selectionEnd = value; }

        }

        /// <summary>
        /// BeginSelection sets this to the clicked time. DragSelection and MoveCursor set it to the
        /// lower selection edge. Draw shows it as a dotted line.
        /// </summary>
        private TimeSpan anchorPosition = new TimeSpan(0,0,0);

        public TimeSpan AnchorPosition

        {

            get { return anchorPosition; }

            set { anchorPosition = value; }

        }

        private TimeSpan cursorPosition = new TimeSpan(0,0,0);

        public TimeSpan CursorPosition

        {

            get { return cursorPosition; }

            set { cursorPosition = value; }

        }

        /// <summary>
        /// TimeToPixel divides by this, so a zero Duration gives a NaN or infinite fraction.
        /// </summary>
        private TimeSpan duration = new TimeSpan(0,0,10);

        public TimeSpan Duration

        {

            get { return duration; }

            set { duration = value; }

        }

        private Int32 width = 500;

        public Int32 Width

        {

            get { return width; }

            set { width = value; }

        }

        private Double zoom = 1.0;

        public Double Zoom

        {

            get { return zoom; }

            set { zoom = value; }

        }

        /// <summary>
        /// Truncates toward zero. Width 500 at zoom 1.5 gives 750 pixels, and at zoom 0.333 gives
        /// 166.
        /// </summary>
        public Int32 ScaledWidth

        {

            get

            {

                return (Int32)(width * zoom);

            }

        }

        private Boolean active = false;

        public Boolean Active

        {

            get { return active; }

            set { active = value; }

        }

        /// <summary>
        /// Clamps the pixel to 0..ScaledWidth and takes the left edge of that pixel. With 500 pixels
        /// and 10 s, pixel 0 maps to 0 ms and pixel 250 to 5000 ms. A ScaledWidth of zero divides
        /// by zero, giving an infinite or NaN fraction.
        /// </summary>
        public TimeSpan PixelToTime(Int32 pixel)

        {

            Int32 scaledWidth = ScaledWidth;

            if (pixel < 0)

            {

                pixel = 0;

            }

            if (pixel > scaledWidth)

            {

                pixel = scaledWidth;

            }

            Double fraction = (Double)pixel / scaledWidth;

            Double milliseconds = duration.TotalMilliseconds * fraction;

            // Sub-millisecond parts are dropped. Pixel 1 of 500 over 10 s gives 20 ms. Pixel 3 of
            // 700 over 10 s gives 42.857 ms, which is stored as 42 ms.
            return new TimeSpan(0, 0, 0, 0, (Int32)milliseconds);

        }

        /// <summary>
        /// The edge chosen by BeginSelection, carried across DragSelection calls. DragSelection
        /// switches it when the dragged edge crosses the fixed one.
        /// </summary>
        private SelectionEdge dragMode;

        /// <summary>
        /// Times past Duration are clamped, but negative times are not. The result is rounded to
        /// the nearest pixel by adding 0.5 before truncating: 30 ms of 10 s at 500 pixels is 1.5,
        /// which gives pixel 2.
        /// </summary>
        public Int32 TimeToPixel(TimeSpan time)

        {

            if (time > duration)

            {

                time = duration;

            }

            Double fraction = time.TotalMilliseconds / duration.TotalMilliseconds;

            return (Int32)((ScaledWidth * fraction) + 0.5);

        }

        /// <summary>
        /// Hours come from the floor of TotalHours, so 25 h shows as 25 rather than 1. The last
        /// field is hundredths (Milliseconds / 10), so 3.456 s shows seconds 03 and hundredths 45.
        /// Each field is padded to at least two digits, and the separators are the strings returned
        /// by SJ.MY.
        /// </summary>
        public String FormatTime(TimeSpan time)

        {

            return ((Int32)Math.Floor(time.TotalHours)).ToString().PadLeft(2, '0') + SJ.MY(7911) +

                    time.Minutes.ToString().PadLeft(2, '0') + SJ.MY(7911) +

                    time.Seconds.ToString().PadLeft(2, '0') + SJ.MY(48433) +

                    (time.Milliseconds / 10).ToString().PadLeft(2, '0');

        }

        /// <summary>
        /// The hour field appears only when the time is at least one hour, so exactly 24 h shows
        /// it.
        /// </summary>
        public String FormatShortTime(TimeSpan time)

        {

            String text = String.Empty;

            if (time.TotalHours >= 1)

            {

                text += ((Int32)Math.Floor(time.TotalHours)).ToString().PadLeft(2, '0') + SJ.MY(7911);

            }

            // Minutes is the 0 to 59 component, so 65 s without an hour field gives minutes 01 and
            // seconds 05.
            text += time.Minutes.ToString().PadLeft(2, '0') + SJ.MY(7911);

            text += time.Seconds.ToString().PadLeft(2, '0');

            return text;

        }

        /// <summary>
        /// An edge counts as hit when it lies fewer than 5 pixels from the content pixel. The start
        /// edge is tested first, so when both edges are in range the start wins.
        /// </summary>
        public void BeginSelection(Int32 x, Boolean collapse)

        {

            Int32 pixel = x + TrackViewEvents.Instance.QueryScrollOffset();

            TimeSpan time = this.PixelToTime(pixel);

            TimeSpan start = this.SelectionStart;

            TimeSpan end = this.SelectionEnd;

            if (start > end)

            {

                TimeSpan swap = end; end = start; start = swap;

            }

            Int32 startPixel = this.TimeToPixel(start);

            Int32 endPixel = this.TimeToPixel(end);

            dragMode = SelectionEdge.None;

            if (Math.Abs(startPixel - pixel) < 5)

            {

                dragMode = SelectionEdge.Start;

            }

            else if (Math.Abs(endPixel - pixel) < 5)

            {

                dragMode = SelectionEdge.End;

            }

            // Cursor and anchor both jump to the click time, even when an edge was grabbed.
            CursorPosition = time;

            AnchorPosition = CursorPosition;

            if (SelectionEdge.None == dragMode)

            {

                // With no edge hit, collapse puts both edges on the click. Otherwise only the end
                // moves there, so a click before the start leaves the pair stored in reverse
                // order.
                if (collapse)

                {

                    end = time; start = time;

                }

                else

                {

                    end = time;

                }

            }

            else if (SelectionEdge.Start == dragMode)

            {

                start = time;

            }

            else if (SelectionEdge.End == dragMode)

            {

                end = time;

            }

            this.SelectionStart = start;

            this.SelectionEnd = end;

            TrackViewEvents.Instance.OnSelectionChanged();

        }

        /// <summary>
        /// Runs the same 5-pixel test as BeginSelection without changing state. With the start edge
        /// at content pixel 100, pixel 104 hits it and pixel 105 does not.
        /// </summary>
        public SelectionEdge HitTest(Int32 x)

        {

            SelectionEdge result = SelectionEdge.None;

            Int32 pixel = x + TrackViewEvents.Instance.QueryScrollOffset();

            TimeSpan start = this.SelectionStart;

            TimeSpan end = this.SelectionEnd;

            if (start > end)

            {

                TimeSpan swap = end; end = start; start = swap;

            }

            Int32 startPixel = this.TimeToPixel(start);

            Int32 endPixel = this.TimeToPixel(end);

            if (Math.Abs(startPixel - pixel) < 5)

            {

                result = SelectionEdge.Start;

            }

            else if (Math.Abs(endPixel - pixel) < 5)

            {

                result = SelectionEdge.End;

            }

            return result;

        }

        /// <summary>
        /// The dragged edge follows the pointer while the other edge stays put. Example: with a 2
        /// to 4 s selection, dragging End to 1 s stores Start 2 and End 1 and switches the mode to
        /// Start. On the next move to 0.5 s, the locals reorder to 1 and 2 and start becomes 0.5,
        /// giving 0.5 to 2 s.
        /// </summary>
        public void DragSelection(Int32 x)

        {

            Int32 pixel = x + TrackViewEvents.Instance.QueryScrollOffset();

            TimeSpan time = this.PixelToTime(pixel);

            // PositionChanged is raised before the selection is updated, so its handlers still see
            // the previous edges.
            TrackViewEvents.Instance.OnPositionChanged(time);

            TimeSpan start = this.SelectionStart;

            TimeSpan end = this.SelectionEnd;

            if (start > end)

            {

                TimeSpan swap = end; end = start; start = swap;

            }

            CursorPosition = time;

            // The anchor takes the lower edge as it was before this move, not the new one.
            AnchorPosition = start;

            switch (dragMode)

            {

                // From no edge, the end follows the pointer. The mode becomes End or Start
                // depending on which side of the start the pointer lands.
                case SelectionEdge.None:

                    end = time;

                    if (end >= start)

                    {

                        dragMode = SelectionEdge.End;

                    }

                    else

                    {

                        dragMode = SelectionEdge.Start;

                    }

                    break;

                case SelectionEdge.Start:

                    start = time;

                    // Meeting the end exactly also switches to End. The End case switches only
                    // when strictly past the start.
                    if (start >= end)

                    {

                        dragMode = SelectionEdge.End;

                    }

                    break;

                case SelectionEdge.End:

                    end = time;

                    if (end < start)

                    {

                        dragMode = SelectionEdge.Start;

                    }

                    break;

            }

            this.SelectionStart = start;

            this.SelectionEnd = end;

            // CursorMoved fires before SelectionChanged.
            TrackViewEvents.Instance.OnCursorMoved();

            TrackViewEvents.Instance.OnSelectionChanged();

        }

        /// <summary>
        /// Moves the cursor and anchor only. The edges are read for ordering but not written back,
        /// and SelectionChanged is still raised.
        /// </summary>
        public void MoveCursor(Int32 x)

        {

            Int32 pixel = x + TrackViewEvents.Instance.QueryScrollOffset();

            TimeSpan time = this.PixelToTime(pixel);

            TrackViewEvents.Instance.OnPositionChanged(time);

            TimeSpan start = this.SelectionStart;

            TimeSpan end = this.SelectionEnd;

            if (start > end)

            {

                TimeSpan swap = end; end = start; start = swap;

            }

            CursorPosition = time;

            AnchorPosition = start;

            TrackViewEvents.Instance.OnCursorMoved();

            TrackViewEvents.Instance.OnSelectionChanged();

        }

        /// <summary>
        /// Positions are turned from content pixels into view pixels by subtracting the scroll
        /// offset. The drawing order is anchor, then selection fill with its edge lines, then
        /// cursor, so the cursor line lies on top.
        /// </summary>
        public void Draw(Graphics graphics, Int32 height)

        {

            TimeSpan start = this.SelectionStart;

            TimeSpan end = this.SelectionEnd;

            TimeSpan cursor = CursorPosition;

            TimeSpan anchor = AnchorPosition;

            Int32 scrollOffset = TrackViewEvents.Instance.QueryScrollOffset();

            Int32 startX = this.TimeToPixel(start) - scrollOffset;

            Int32 endX = this.TimeToPixel(end) - scrollOffset;

            Int32 cursorX = this.TimeToPixel(cursor) - scrollOffset;

            Int32 anchorX = this.TimeToPixel(anchor) - scrollOffset;

            if (endX < startX)

            {

                // Swaps the integers by exclusive-or so the rectangle width is not negative.
                endX ^= startX; startX ^= endX; endX ^= startX;

            }

            using (Pen anchorPen = new Pen(Color.DimGray, 1.0F))

            {

                anchorPen.DashStyle = DashStyle.Dot;

                graphics.DrawLine(anchorPen, anchorX, 0, anchorX, height);

            }

            // The fill is the highlight colour at alpha 50 of 255. A collapsed selection has width
            // 0, so nothing is filled and both edge lines fall on the same x.
            using (Brush selectionBrush = new SolidBrush(Color.FromArgb(50, SystemColors.Highlight)))

            {

                Rectangle selectionRect = new Rectangle(startX, 0,

                    endX - startX, height);

                graphics.FillRectangle(selectionBrush, selectionRect);

                graphics.DrawLine(Pens.DimGray, selectionRect.Left, selectionRect.Top, selectionRect.Left, selectionRect.Bottom);

                graphics.DrawLine(Pens.DimGray, selectionRect.Right, selectionRect.Top, selectionRect.Right, selectionRect.Bottom);

            }

            graphics.DrawLine(SystemPens.Highlight, cursorX, 0, cursorX, height);

        }

    }

    /// <summary>
    /// A process-wide singleton that carries the scroll offset query and the selection, position
    /// and cursor notifications between TrackSelection and its subscribers.
    /// </summary>
    internal class TrackViewEvents

    {

        private static TrackViewEvents instance = new TrackViewEvents();

        public static TrackViewEvents Instance

        {

            get { return instance; }

        }

        private TrackViewEvents()

        {
        }

        /// <summary>
        /// If several providers are attached, Invoke returns the value of the last one added.
        /// </summary>
        private IntProvider scrollOffsetQuery;

        public event IntProvider ScrollOffsetQuery

        {

            // Lock-free add: it combines the handler with a snapshot and publishes the result with
            // CompareExchange. If another thread changed the field in between, the returned value
            // differs from the snapshot and the loop retries with it. The remove accessor and the
            // other events use the same pattern.
            add

            {

                IntProvider current = this.scrollOffsetQuery;

                IntProvider previous;

                do

                {

                    previous = current;

                    IntProvider combined = (IntProvider)Delegate.Combine

                        (previous, value);

                    current = System.Threading.Interlocked.CompareExchange<IntProvider>

                        (ref this.scrollOffsetQuery, combined, previous);

                } while (current != previous);

            }

            remove

            {

                IntProvider current = this.scrollOffsetQuery;

                IntProvider previous;

                do

                {

                    previous = current;

                    IntProvider combined = (IntProvider)Delegate.Remove

                        (previous, value);

                    current = System.Threading.Interlocked.CompareExchange<IntProvider>

                        (ref this.scrollOffsetQuery, combined, previous);

                } while (current != previous);

            }

        }

        /// <summary>
        /// Returns 0 when no provider is attached, so coordinates are then treated as unscrolled.
        /// </summary>
        public Int32 QueryScrollOffset()

        {

            Int32 offset = 0;

            if (scrollOffsetQuery != null)

            {

                offset = scrollOffsetQuery.Invoke();

            }

            return offset;

        }

        private NotifyHandler selectionChanged;

        public event NotifyHandler SelectionChanged

        {

            add

            {

                NotifyHandler current = this.selectionChanged;

                NotifyHandler previous;

                do

                {

                    previous = current;

                    NotifyHandler combined = (NotifyHandler)Delegate.Combine

                        (previous, value);

                    current = System.Threading.Interlocked.CompareExchange<NotifyHandler>

                        (ref this.selectionChanged, combined, previous);

                } while (current != previous);

            }

            remove

            {

                NotifyHandler current = this.selectionChanged;

                NotifyHandler previous;

                do

                {

                    previous = current;

                    NotifyHandler combined = (NotifyHandler)Delegate.Remove

                        (previous, value);

                    current = System.Threading.Interlocked.CompareExchange<NotifyHandler>

                        (ref this.selectionChanged, combined, previous);

                } while (current != previous);

            }

        }

        /// <summary>
        /// The ?. operator reads the field once, so a remove on another thread between the check
        /// and the call cannot leave a null to invoke.
        /// </summary>
        public void OnSelectionChanged()

        {

            selectionChanged?.Invoke();

        }

        private TimeSpanHandler positionChanged;

        public event TimeSpanHandler PositionChanged

        {

            add

            {

                TimeSpanHandler current = this.positionChanged;

                TimeSpanHandler previous;

                do

                {

                    previous = current;

                    TimeSpanHandler combined = (TimeSpanHandler)Delegate.Combine

                        (previous, value);

                    current = System.Threading.Interlocked.CompareExchange<TimeSpanHandler>

                        (ref this.positionChanged, combined, previous);

                } while (current != previous);

            }

            remove

            {

                TimeSpanHandler current = this.positionChanged;

                TimeSpanHandler previous;

                do

                {

                    previous = current;

                    TimeSpanHandler combined = (TimeSpanHandler)Delegate.Remove

                        (previous, value);

                    current = System.Threading.Interlocked.CompareExchange<TimeSpanHandler>

                        (ref this.positionChanged, combined, previous);

                } while (current != previous);

            }

        }

        public void OnPositionChanged(TimeSpan position)

        {

            positionChanged?.Invoke(position);

        }

        private NotifyHandler cursorMoved;

        public event NotifyHandler CursorMoved

        {

            add

            {

                NotifyHandler current = this.cursorMoved;

                NotifyHandler previous;

                do

                {

                    previous = current;

                    NotifyHandler combined = (NotifyHandler)Delegate.Combine

                        (previous, value);

                    current = System.Threading.Interlocked.CompareExchange<NotifyHandler>

                        (ref this.cursorMoved, combined, previous);

                } while (current != previous);

            }

            remove

            {

                NotifyHandler current = this.cursorMoved;

                NotifyHandler previous;

                do

                {

                    previous = current;

                    NotifyHandler combined = (NotifyHandler)Delegate.Remove(previous, value);

                    current = System.Threading.Interlocked.CompareExchange<NotifyHandler>

                        (ref this.cursorMoved, combined, previous);

                } while (current != previous);

            }

        }

        public void OnCursorMoved()

        {

            cursorMoved?.Invoke();

        }

    }

}
