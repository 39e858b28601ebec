using System;
using System.Runtime.InteropServices;

namespace A
{
	/// <summary>
	/// The Win32 side of the file dialog and the type selector's contents.
	/// </summary>
	public partial class FileOpenDialog
	{
		[DllImport("Comdlg32.dll", CharSet = CharSet.Auto)]
		private static extern bool GetOpenFileName(ref OPENFILENAME ofn);
		[DllImport("user32.dll")]
		private static extern IntPtr GetParent(IntPtr hWnd);
		[DllImport("user32.dll")]
		private static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);
		[DllImport("user32.dll")]
		private static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int flags);
		[DllImport("user32.dll")]
		private static extern bool ScreenToClient(IntPtr hWnd, ref POINT point);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, uint style,
			int x, int y, int width, int height, IntPtr parent, int menu, int instance, int param);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern bool SetWindowText(IntPtr hWnd, string text);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

		/// <summary>
		/// Fills the type drop-down with TypeValues; each entry's item data is its index in the list.
		/// Before the dialog has created the drop-down there is nothing to fill.
		/// </summary>
		private void showFileTypes()
		{
			if (hwndTypeCombo == IntPtr.Zero)
				return;
			SendMessage(hwndTypeCombo, CB_RESETCONTENT, 0, 0);
			for (int index = 0; index < typeValues.Count; index++) {
				int item = SendMessage(hwndTypeCombo, CB_ADDSTRING, 0, typeValues[index]);
				SendMessage(hwndTypeCombo, CB_SETITEMDATA, item, index);
			}
			if (typeValues.Count > 0)
				SendMessage(hwndTypeCombo, CB_SETCURSEL, Math.Max(0, typeValues.IndexOf(selectedType)), 0);
		}
	}
}
