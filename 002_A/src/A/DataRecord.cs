/*
 * Holds two unsigned 32-bit fields and five integers, with no behaviour.
 */
using System;

namespace A
{
    public class DataRecord
    {
        public UInt32 Id;
        public UInt32 Flags;
        public int Value1;
        public int Value2;
        public int Value3;
        public int Value4;
        public int Value5;
    }
}
