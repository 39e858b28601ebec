using System;

namespace A
{
    public static class ArrayExtensions
    {
        public static void Clear(this float[] values)
        {
            Array.Clear(values, 0, values.Length);
        }
        public static void Clear(this double[] values)
        {
            Array.Clear(values, 0, values.Length);
        }
        /// <summary>
        /// End indices are inclusive, so an unclipped call copies size + 1 elements; e.g. originA
        /// 0, originB 4, size 3 copies source[0..3] into destination[4..7]. Clipping one side
        /// shifts the other by the same amount, so pairs stay aligned.
        /// </summary>
        public static void CopyTo(this double[] source, double[] destination, int originA, int originB, int size)
        {
            /* ORIGIN, ORIGIN, SIZE
             * Copies one array into another.
             * originA, originB, and size specify the index offsets and range we're interested in.
             */
            if (destination == null || source.Length == 0 || destination.Length == 0)
            {
                return;
            }

            int startA = originA;             /* origin indicies A & B */
            int endA = originA + size;        /* end inclusive */
            int startB = originB;
            int endB = originB + size;
            /* now make sure these are valid indicies */
            if (startA < 0)
            {    /* check the low end of A */
                startB -= startA;
                startA = 0;
            }
            if (startB < 0)
            {    /* check the low end of B */
                startA -= startB;
                startB = 0;
            }

            if (endA >= source.Length)
            {    /* check the high end of A */
                endB -= (endA - source.Length + 1);
                endA = source.Length - 1;
            }
            if (endB >= destination.Length)
            {    /* check the high end of B */
                endA -= (endB - destination.Length + 1);
                endB = destination.Length - 1;
            }

            int indexA;
            int indexB;
            /* run through the arrays */
            if (startA < startB)
            {
                // When the source range starts lower, copying backward keeps an overlapping copy
                // within one array from reading elements it has already overwritten.
                indexA = endA;
                indexB = endB;

                /* copy B <- A if A starts before B */
                while ((indexA >= startA))
                {
                    destination[indexB] = source[indexA];
                    indexA--;
                    indexB--;
                }
            }
            else
            {
                int forwardA = startA;
                int forwardB = startB;
                /* copy A -> B if B starts before A */
                while (forwardA <= endA)
                {
                    destination[forwardB] = source[forwardA];
                    forwardA++;
                    forwardB++;
                }
            }
        }
        /// <summary>
        /// end is inclusive: start 2 and end 5 clear four elements.
        /// </summary>
        public static void ClearRange(this float[] values, int start, int end)
        {
            Array.Clear(values, start, end - start + 1);
        }
        public static void ClearRange(this double[] values, int start, int end)
        {
            Array.Clear(values, start, end - start + 1);
        }
        public static void Fill(this double[] values, double value)
        {
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = value;
            }
        }
    }
}
