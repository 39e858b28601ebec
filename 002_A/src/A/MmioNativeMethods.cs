/*
 * Declares bindings to the Windows multimedia file I/O functions in winmm, plus the structures
 * they marshal, for working with RIFF chunk files such as WAVE audio. A caller gets a handle from
 * mmioOpen, passes it to the descend, ascend, create-chunk, seek, read and write calls, and
 * releases it with mmioClose. Read and write each have two overloads: one moves raw bytes through
 * an unmanaged pointer, and the other fills or sends a WaveFormatEx directly.
 */
using System;
using System.Runtime.InteropServices;

namespace A {
    internal class MmioNativeMethods {
        /// <summary>
        /// Packing to 2 keeps the layout at 18 bytes (2+2+4+4+2+2+2), matching the native format
        /// header. With default 4-byte alignment the struct would be padded to 20 bytes and would
        /// no longer match the header in the file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        public struct WaveFormatEx {
            public short wFormatTag;

            public short nChannels;

            public int nSamplesPerSec;

            public int nAvgBytesPerSec;

            public short nBlockAlign;

            public short wBitsPerSample;

            public short cbSize;
        }

        /// <summary>
        /// Chunk descriptor that mmioDescend fills, mmioCreateChunk reads and updates, and
        /// mmioAscend consumes. It holds the chunk id, data size, form or list type, offset of the
        /// chunk data in the file, and flags, each as a 32-bit int as in the native layout.
        /// </summary>
        public struct MMCKINFO {
            public int ckid;

            public int cksize;

            public int fccType;

            public int dwDataOffset;

            public int dwFlags;
        }

        public struct MMIOINFO {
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
        public static extern int mmioClose(IntPtr hmmio, int wFlags);

        [DllImport("winmm", EntryPoint = "mmioDescend")]
        public static extern int mmioDescend(IntPtr hmmio, ref MMCKINFO lpck, ref MMCKINFO lpckParent, int wFlags);

        /// <summary>
        /// Same entry point, but taking the parent as an int lets callers pass 0, which reaches the
        /// native side as a null parent, so the search is not limited to a parent chunk.
        /// </summary>
        [DllImport("winmm", EntryPoint = "mmioDescend")]
        public static extern int mmioDescend(IntPtr hmmio, ref MMCKINFO lpck, int lpckParent, int wFlags);

        /// <summary>
        /// CharSet.Auto marshals the file name as Unicode on current Windows. The returned handle
        /// is IntPtr.Zero when the file cannot be opened.
        /// </summary>
        [DllImport("winmm", CharSet = CharSet.Auto, EntryPoint = "mmioOpen")]
        public static extern IntPtr mmioOpen(string szFilename, IntPtr lpmmioinfo, int dwOpenFlags);

        /// <summary>
        /// Returns the number of bytes read, 0 at end of file, or -1 on error; pch must point to at
        /// least cch bytes of unmanaged memory.
        /// </summary>
        [DllImport("winmm", EntryPoint = "mmioRead")]
        public static extern int mmioRead(IntPtr hmmio, IntPtr pch, int cch);

        [DllImport("winmm", EntryPoint = "mmioWrite")]
        public static extern int mmioWrite(IntPtr hmmio, IntPtr pch, int cch);

        /// <summary>
        /// Reads raw bytes straight into a WaveFormatEx. The byte count passed should match the packed
        /// 18-byte size.
        /// </summary>
        [DllImport("winmm", EntryPoint = "mmioRead")]
        public static extern int mmioRead(IntPtr hmmio, ref WaveFormatEx pch, int cch);

        /// <summary>
        /// The struct is marshalled by reference, so cch should be 18 to write exactly the packed
        /// header.
        /// </summary>
        [DllImport("winmm", EntryPoint = "mmioWrite")]
        public static extern int mmioWrite(IntPtr hmmio, ref WaveFormatEx pch, int cch);

        /// <summary>
        /// Returns the new file position, or -1 on error.
        /// </summary>
        [DllImport("winmm", EntryPoint = "mmioSeek")]
        public static extern int mmioSeek(IntPtr hmmio, int lOffset, int iOrigin);

        [DllImport("winmm", CharSet = CharSet.Auto, EntryPoint = "mmioStringToFOURCC")]
        public static extern int mmioStringToFOURCC([MarshalAs(UnmanagedType.LPTStr)] string sz, int uFlags);

        [DllImport("winmm", EntryPoint = "mmioAscend")]
        public static extern int mmioAscend(IntPtr hmmio, ref MMCKINFO lpck, int wFlags);

        [DllImport("winmm", EntryPoint = "mmioCreateChunk")]
        public static extern int mmioCreateChunk(IntPtr hmmio, ref MMCKINFO lpck, int wFlags);

        /// <summary>
        /// A private constructor keeps this holder of static bindings from being instantiated.
        /// </summary>
        private MmioNativeMethods() {
        }
    }
}
