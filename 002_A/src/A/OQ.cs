using System;
using System.Runtime.InteropServices;

namespace A {
    /// <summary>
    /// P/Invoke declarations for the winmm multimedia file-I/O (mmio) functions. Several overloads
    /// share one entry point and differ only in how their arguments are marshalled.
    /// </summary>
    internal class OQ {
        /// <summary>
        /// Pack = 2 keeps the short and int fields tightly packed: 2+2+4+4+2+2+2 = 18 bytes, with
        /// no padding after the trailing shorts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        public struct QQ {
            public short MY;

            public short YY;

            public int dvc;

            public int dvd;

            public short SY;

            public short PY;

            public short KY;
        }

        /// <summary>
        /// Five 32-bit fields, 20 bytes, passed by ref to the chunk descend, ascend and create
        /// calls.
        /// </summary>
        public struct UQ {
            public int MY;

            public int YY;

            public int SY;

            public int PY;

            public int KY;
        }

        public struct ZQ {
            public int MY;

            public int YY;

            public IntPtr dve;

            public int SY;

            public IntPtr dvf;

            public int PY;

            public IntPtr dvg;

            public IntPtr dvh;

            public IntPtr KY;

            public IntPtr NY;

            public int dvi;

            public int dvj;

            public int EY;

            public int HY;

            public int LY;

            public int WY;

            public int CY;

            public int RY;

            public IntPtr dvk;
        }

        public const int bqy = 0;

        public const int bqz = 1;

        public const int SY = 2;

        public const int PY = 16;

        public const int KY = 32;

        public const int NY = 32;

        public const int EY = 65536;

        public const int HY = 4096;

        public const int LY = 0;

        public const int WY = 1;

        public const int CY = 2;

        public const int RY = 0;

        [DllImport("winmm", EntryPoint = "mmioClose")]
        public static extern int MY(IntPtr MY, int YY);

        [DllImport("winmm", EntryPoint = "mmioDescend")]
        public static extern int YY(IntPtr MY, ref UQ YY, ref UQ SY, int PY);

        /// <summary>
        /// This overload takes the parent chunk as a plain int, so 0 can be passed when there is no
        /// parent chunk.
        /// </summary>
        [DllImport("winmm", EntryPoint = "mmioDescend")]
        public static extern int MY(IntPtr MY, ref UQ YY, int SY, int PY);

        [DllImport("winmm", CharSet = CharSet.Auto, EntryPoint = "mmioOpen")]
        public static extern IntPtr MY(string MY, IntPtr YY, int SY);

        [DllImport("winmm", EntryPoint = "mmioRead")]
        public static extern int MY(IntPtr MY, IntPtr YY, int SY);

        [DllImport("winmm", EntryPoint = "mmioWrite")]
        public static extern int YY(IntPtr MY, IntPtr YY, int SY);

        /// <summary>
        /// Reads raw bytes straight into a QQ. The byte count passed should match the packed
        /// 18-byte size.
        /// </summary>
        [DllImport("winmm", EntryPoint = "mmioRead")]
        public static extern int MY(IntPtr MY, ref QQ YY, int SY);

        [DllImport("winmm", EntryPoint = "mmioWrite")]
        public static extern int YY(IntPtr MY, ref QQ YY, int SY);

        [DllImport("winmm", EntryPoint = "mmioSeek")]
        public static extern int MY(IntPtr MY, int YY, int SY);

        [DllImport("winmm", CharSet = CharSet.Auto, EntryPoint = "mmioStringToFOURCC")]
        public static extern int MY([MarshalAs(UnmanagedType.LPTStr)] string MY, int YY);

        [DllImport("winmm", EntryPoint = "mmioAscend")]
        public static extern int MY(IntPtr MY, ref UQ YY, int SY);

        [DllImport("winmm", EntryPoint = "mmioCreateChunk")]
        public static extern int YY(IntPtr MY, ref UQ YY, int SY);

        /// <summary>
        /// Private constructor, because the class holds only constants, nested types and static
        /// externs.
        /// </summary>
        private OQ() {
        }
    }
}
