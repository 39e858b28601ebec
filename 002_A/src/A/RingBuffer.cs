/*
 * Keeps the most recent capacity items of a stream in a fixed array and lets callers read any span
 * still held, addressed by absolute stream position. StartPosition is the position of the oldest
 * held item and EndPosition the position after the newest. Once the array is full, Write
 * overwrites the oldest items and advances both. After Reset, head stays 0 and data is appended at
 * index count until the array first fills; after that, head marks the oldest slot.
 */
using System;

namespace A
{
    public class RingBuffer<T> : IDisposable
    {
        int capacity;
        int head;
        int count;
        long startPosition;
        T[] items;

        public RingBuffer() { }
        public RingBuffer(int size) { Resize(size); }

        public void Dispose()
        {
            Resize(0);
        }

        public void Reset()
        {
            startPosition = 0;
            count = 0;
            head = 0;
        }

        /// <summary>
        /// Positions and count are always reset, but the array is replaced only when the size
        /// changes, so a same-size call keeps the old contents; size 0 drops the array.
        /// </summary>
        public void Resize(int size)
        {
            Reset();
            if (capacity == size)
                return;

            if (items != null)
                items = null;

            capacity = size;
            if (capacity > 0)
                items = new T[capacity];
        }

        /// <summary>
        /// Zeroes the storage but leaves count and positions, so Read still succeeds for the same
        /// range and returns default values.
        /// </summary>
        public void Clear()
        {
            Array.Clear(items, 0, items.Length);
        }

        public long StartPosition
        {
            get { return startPosition; }
            set { startPosition = value; }
        }
        public long EndPosition { get { return startPosition + count; } }

        public int Count
        {
            get { return count; }
            // Clamped to capacity; head and startPosition do not move.
            set { count = Math.Min(value, capacity); }
        }
        /// <summary>
        /// Only the first capacity items of data are taken when length exceeds it; the return value
        /// is the number stored. With capacity 8, count 6 and length 5, it stores 2 items in slots
        /// 6 and 7 and 3 in slots 0 to 2. It then sets head 3 and count 8 and advances
        /// startPosition by 3, dropping the three oldest.
        /// </summary>
        public int Write(T[] data, int length)
        {
            length = Math.Min(length, capacity);

            int writeIndex = (count != capacity) ? count : head;
            int firstPart = Math.Min(length, capacity - writeIndex);
            int secondPart = length - firstPart;

            PitchDetector.Arraycopy(data, 0, items, writeIndex, firstPart);
            if (secondPart > 0)
            {
                PitchDetector.Arraycopy(data, firstPart, items, 0, secondPart);
            }

            if (secondPart == 0)
            {
                if (count != capacity)
                    count += length;
                else
                {
                    // head can reach capacity here, as when head 5 plus 3 meets capacity 8; Read
                    // takes it modulo capacity, and the next Write sees firstPart 0 and wraps to
                    // slot 0.
                    head += length;
                    startPosition += length;
                }
            }
            else
            {
                if (count != capacity)
                    startPosition += secondPart;
                else
                    startPosition += length;
                head = secondPart;
                count = capacity;
            }
            return length;
        }
        /// <summary>
        /// Copies length items starting at an absolute position into destination from index 0, and
        /// returns false without copying if any part of the range has been overwritten or not yet
        /// written. With start 100, head 3 and capacity 8, position 104 reads from slot (4 + 3) % 8
        /// = 7.
        /// </summary>
        public bool Read(T[] destination, long position, int length)
        {
            long requestedEnd = position + length;
            long availableEnd = startPosition + count;
            if (position < startPosition || requestedEnd > availableEnd)
            {
                return false;
            }

            int readIndex = (int)((position - startPosition + head) % capacity);
            int firstPart = Math.Min(length, capacity - readIndex);
            int secondPart = length - firstPart;
            PitchDetector.Arraycopy(items, readIndex, destination, 0, firstPart);
            if (secondPart > 0)
            {
                PitchDetector.Arraycopy(items, 0, destination, firstPart, secondPart);
            }
            return true;
        }
    }
}
