using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace A
{
    /// <summary>
    /// Information about a Window
    /// </summary>
    public class WindowInfo
    {
        public string Name = string.Empty;

        public bool Enabled = false;
        public bool Visible = false;
        public float ScaleX = 1.0F;
        public float ScaleY = 1.0F;

        /// <summary>
        /// Collection of Information About the Window
        /// </summary>
        public Dictionary<int, TO> Items = new Dictionary<int, TO>();

        /// <summary>
        /// IntPtr.Zero means no window handle has been recorded.
        /// </summary>
        public IntPtr Handle = IntPtr.Zero;
    }
}
