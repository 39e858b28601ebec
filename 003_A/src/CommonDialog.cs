/*
 * Shows the Win32 Open File common dialog through GetOpenFileName and can extend it with an extra
 * label and type combo box. Callers set the public properties and then call ShowDialog. ShowDialog
 * packs them into an OPENFILENAME structure, records the owner's screen and installs DialogHook as
 * the hook procedure. DialogHook centers the dialog on that screen at WM_INITDIALOG and creates
 * the extra controls there. It destroys them at WM_DESTROY, captures the chosen type when the user
 * confirms, and raises FilterChanged when the filter changes. After a successful call, FileName,
 * FilterIndex and SelectedType hold the user's choices.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace A
{
	public delegate void FilterChangedHandler (FileOpenDialog caller, int filterIndex);

	public partial class FileOpenDialog
	{
		/// <summary>
		/// This is the screen holding the owner control. ShowDialog sets it before the dialog
		/// opens, and DialogHook reads it to center the dialog.
		/// </summary>
		private Screen dialogScreen;

		private const int OFN_ENABLEHOOK = 0x00000020;
		private const int OFN_EXPLORER = 0x00080000;		// new look commdlg
		private const int OFN_FILEMUSTEXIST = 0x00001000;
		private const int OFN_HIDEREADONLY = 0x00000004;
		private const int OFN_CREATEPROMPT = 0x00002000;
		private const int OFN_NOTESTFILECREATE = 0x00010000;
		private const int OFN_OVERWRITEPROMPT = 0x00000002;
		private const int OFN_PATHMUSTEXIST = 0x00000800;
		private const int SWP_NOSIZE = 0x1;
		private const int SWP_NOMOVE = 0x2;
		private const int SWP_NOZORDER = 0x4;
		private const int WM_INITDIALOG = 0x110;
		private const int WM_DESTROY = 0x2;
		private const int WM_SETFONT = 0x30;
		private const int WM_GETFONT = 0x31;
		private const int CBS_DROPDOWNLIST = 0x3;
		/// <summary>
		/// These extra characters are appended to the file name and title buffers so the dialog has
		/// room to write back a longer path.
		/// </summary>
		private const int FILE_BUFFER_PADDING = 512;
		private const int CB_ADDSTRING = 0x143;
		private const int CB_SETCURSEL = 0x14E;
		private const int CB_GETCURSEL = 0x147;
		private const int CB_SETITEMDATA = 0x151;
		private const int CB_GETITEMDATA = 0x150;
		private const int CB_RESETCONTENT = 0x14B;
		private const int CB_SELECTSTRING = 0x14D;
		private const int CB_GETDROPPEDWIDTH = 0x15F;
		private const int CB_SETDROPPEDWIDTH = 0x160;
		private const uint WS_VISIBLE = 0x10000000u;
		private const uint WS_CHILD = 0x40000000u;
		private const uint WS_TABSTOP = 0x00010000u;
		private const int CDN_FILEOK = -606;
		private const int CDN_TYPECHANGE = -607;
		private const int WM_NOTIFY = 0x4E;

		[DllImport("Comdlg32.dll")]
		private static extern int CommDlgExtendedError();
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int GetWindowTextLength(IntPtr hWnd);
		[DllImport("user32.dll")]
		private static extern bool DestroyWindow(IntPtr hWnd);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern IntPtr GetDlgItem(IntPtr hWndDialog, int itemId);

		/// <summary>
		/// These are the handles of the extra label and combo box, which stay zero until DialogHook
		/// creates the controls.
		/// </summary>
		private IntPtr hwndLabel = IntPtr.Zero;
		private IntPtr hwndTypeCombo = IntPtr.Zero;

		private string initialDirectory = string.Empty;
		private string filter = string.Empty;
		/// <summary>
		/// The index is 1-based, as in OPENFILENAME.nFilterIndex; ShowDialog passes it in and
		/// copies the user's choice back.
		/// </summary>
		private int filterIndex = 1;
		private string defaultExtension = string.Empty;
		private string fileName = string.Empty;
		private string title = JAZ.AZ(1964);
		private bool showTypeSelector = true;
		private string labelText = string.Empty;
		/// <summary>
		/// These are the type names for the extra combo; the combo's item data is read back as an
		/// index into this list.
		/// </summary>
		private List<string> typeValues = new List<string>();
		/// <summary>
		/// This is set only when the user confirms the dialog with an item selected in the type
		/// combo.
		/// </summary>
		private string selectedType = string.Empty;

		public event FilterChangedHandler FilterChanged;

		public string Title {
			set { title = value; }
		}
		public string InitialDirectory {
			set { initialDirectory = value; }
		}
		public string DefaultExtension {
			get { return defaultExtension; }
			set { defaultExtension = value; }
		}
		public string Filter {
			get { return filter; }
			set { filter = value; }
		}

		public int FilterIndex {
			set { filterIndex = value; }
			get { return filterIndex; }
		}

		public string FileName {
			get { return fileName; }
			set { fileName = value; }
		}
		public bool ShowTypeSelector {
			set { showTypeSelector = value; }
		}
		public string LabelText {
			set { labelText = value; }
		}
		public List<string> TypeValues {
			set
			{
				typeValues = value;
				// DialogHook also calls showFileTypes once the combo has been created.
				showFileTypes();
			}
		}	
		public string SelectedType {
			get { return selectedType; }
		}

		/// <summary>
		/// This is the hook procedure passed in OPENFILENAME.lpfnHook; it returns 0 for every
		/// message, so the dialog keeps its default handling.
		/// </summary>
		private int DialogHook (IntPtr hWnd, int msg, int wParam, int lParam)
		{
			int result = 0;
			if (msg == WM_INITDIALOG) {
				Rectangle	bounds = dialogScreen.Bounds;
				var r = new RECT();
				// With an Explorer-style dialog the hook receives a child dialog, so its parent is
				// the window that is moved and extended.
				IntPtr hwndDialog = GetParent(hWnd);
				bool done = GetWindowRect(hwndDialog, ref r);
				// This centers the dialog on the owner's screen: for a screen spanning 0 to 1920
				// and a dialog 800 wide, cx = (1920 + 0 - 800) / 2 = 560.
				Int32 cx = (bounds.Right + bounds.Left - (r.right - r.left)) / 2;
				Int32 cy = (bounds.Bottom + bounds.Top - (r.bottom - r.top)) / 2;
				if (showTypeSelector) {
					// This centers the dialog and grows it by 32 pixels, making room below the
					// existing controls for the new label and combo.
					bool moved = SetWindowPos(hwndDialog, 0, cx, cy, r.right - r.left,
								r.bottom - r.top + 32, SWP_NOZORDER);
					IntPtr hwndTypeLabel = GetDlgItem(hwndDialog, 0x441);  // file type label
					r = new RECT();
					bool gotit = GetWindowRect(hwndTypeLabel, ref r);
					POINT p = new POINT();
					p.x = r.left;
					p.y = r.bottom;
					bool still_ok = ScreenToClient(hwndDialog, ref p);
					// The new label goes under the dialog's file type label, one label height plus
					// 3 pixels below its bottom, in dialog client coordinates.
					IntPtr hwndPopup = CreateWindowEx (0, JAZ.AZ(1826), JAZ.AZ(1839),
							WS_CHILD | WS_VISIBLE | WS_TABSTOP,
							p.x, p.y + (r.bottom - r.top) + 3,
							200, 100,
							hwndDialog, 0, 0, 0);
					bool set_text = SetWindowText(hwndPopup, labelText);
					// The new controls get the font of the dialog's own label so they match the
					// rest of the dialog.
					int font = SendMessage(hwndTypeLabel, WM_GETFONT, 0, 0);
					int rc = SendMessage(hwndPopup, WM_SETFONT, font, 0);
					// Now for File Type combo:
					IntPtr hwndListType = GetDlgItem(hwndDialog, 0x470);
					r = new RECT();
					bool gotit_too = GetWindowRect(hwndListType, ref r);
					p = new POINT();
					p.x = r.left;
					p.y = r.bottom;
					bool ok_again = ScreenToClient(hwndDialog, ref p);
					POINT q = new POINT();
					q.x = r.right;
					q.y = r.top;
					// q supplies the right edge, so the new combo is exactly as wide as the
					// existing file type combo and sits 8 pixels below it.
					bool still_ok_now = ScreenToClient(hwndDialog, ref q);
					IntPtr hwndPopupType = CreateWindowEx (0, JAZ.AZ(1858), JAZ.AZ(1875),
							WS_CHILD | WS_VISIBLE | WS_TABSTOP | 0x200 | CBS_DROPDOWNLIST,  // 0x200: CBS_HASSTRINGS
							p.x, p.y + 8,
							q.x - p.x, 100,  //define the size of the combobox
							hwndDialog, 0, 0, 0);
					int idx = SendMessage(hwndPopupType, WM_SETFONT, font, 0);
					// The handles are kept so WM_DESTROY can destroy the controls and CDN_FILEOK
					// can read the selection; showFileTypes then runs with the combo in place.
					hwndLabel = hwndPopup;
					hwndTypeCombo = hwndPopupType;
					showFileTypes();
				} else {
					bool moved = SetWindowPos(hwndDialog, 0, cx, cy, r.right-r.left,
								r.bottom-r.top, SWP_NOZORDER);
				}
			} else if (msg == WM_DESTROY) {
				// The added controls are destroyed when the dialog closes.
				bool exit_combo = DestroyWindow(hwndTypeCombo);
				bool exit_label = DestroyWindow(hwndLabel);
			} else if (msg == WM_NOTIFY) {
				// lParam points to an NMHDR at the start of the notification, and its code selects
				// the case.
				NMHDR hdr = (NMHDR)
						Marshal.PtrToStructure(new IntPtr(lParam), typeof(NMHDR));

				if (hdr.code == CDN_FILEOK) {
					// A negative result means no item is selected, and selectedType keeps its
					// previous value.
					int curSel = SendMessage(hwndTypeCombo, CB_GETCURSEL, 0, 0);
					if (curSel >= 0 && hwndTypeCombo != IntPtr.Zero) {
						int index = SendMessage(hwndTypeCombo, CB_GETITEMDATA, curSel, 0);
						// The item data is used as an index and checked against typeValues, so an
						// out-of-range value is ignored.
						if (index >= 0 && index < typeValues.Count) {
							selectedType = typeValues[index];
						}
					}
				} else if (hdr.code == CDN_TYPECHANGE && FilterChanged != null) {
					// For CDN_TYPECHANGE, lParam points to an OFNOTIFY whose lpOFN points to the
					// dialog's OPENFILENAME, which holds the newly chosen 1-based filter index.
					OPENFILENAME ofn =
						(OPENFILENAME)Marshal.PtrToStructure(
						((OFNOTIFY) Marshal.PtrToStructure(
						(IntPtr)lParam, typeof(OFNOTIFY)) ).lpOFN,
						typeof(OPENFILENAME));
					if (ofn.nFilterIndex > 0) {
						FilterChanged(this, ofn.nFilterIndex);
					}
				}
			}
			return result;
		}

		//! Show (open) the Open File dialog box.
		public DialogResult ShowDialog(Control owner) {
			var ofn = new OPENFILENAME();
			ofn.lStructSize = System.Runtime.InteropServices.Marshal.SizeOf(ofn);
			// Pipes in the filter become '\0' separators, so "Text|*.txt" becomes "Text\0*.txt",
			// with JAZ.AZ(1888) appended.
			ofn.lpstrFilter = filter.Replace('|', '\0') + JAZ.AZ(1888);
			ofn.nFilterIndex = filterIndex;
			// The padding sets the buffer size: a FileName of "a.txt" gives nMaxFile = 5 + 512 =
			// 517.
			ofn.lpstrFile = fileName + new string (' ', FILE_BUFFER_PADDING);
			ofn.nMaxFile = ofn.lpstrFile.Length;
			ofn.lpstrFileTitle = System.IO.Path.GetFileName(fileName) + new string (' ', FILE_BUFFER_PADDING);
			ofn.nMaxFileTitle = ofn.lpstrFileTitle.Length;
			ofn.lpstrInitialDir = initialDirectory;
			ofn.lpstrTitle = title;
			ofn.lpstrDefExt = defaultExtension;
			ofn.hwndOwner = owner.Handle;
			// This must be set before GetOpenFileName, because DialogHook reads it during
			// WM_INITDIALOG.
			dialogScreen = System.Windows.Forms.Screen.FromControl(owner);
			ofn.Flags = OFN_ENABLEHOOK
					| OFN_EXPLORER
					| OFN_PATHMUSTEXIST
					| OFN_HIDEREADONLY
					| OFN_OVERWRITEPROMPT
					| OFN_NOTESTFILECREATE
					;
			// The hook is called only because OFN_ENABLEHOOK is in Flags; OFN_EXPLORER selects the
			// Explorer-style dialog whose hook receives a child window.
			ofn.lpfnHook = new OFNHookProc(DialogHook);

			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				ofn.lStructSize -= 12;// = 76 on Windows 9x
			bool res = GetOpenFileName(ref ofn);
			// On failure, a nonzero extended error code becomes an ApplicationException whose
			// message ends with that code.
			if (!res) {
				int errCode = CommDlgExtendedError();
				if (errCode != 0) {	// 0 means user pressed cancel
					throw new ApplicationException(JAZ.AZ(1891) + errCode.ToString());
				}
				return DialogResult.Cancel;
			}
			// The results are copied back, so a later call opens with the last chosen file and
			// filter.
			fileName = ofn.lpstrFile;
			filterIndex = ofn.nFilterIndex;
			return DialogResult.OK;
		}

		/// <summary>
		/// These layouts follow the Win32 structures field by field and in order, since
		/// Marshal.PtrToStructure and GetOpenFileName rely on that sequence.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Auto)]
		private struct OFNOTIFY {
			internal NMHDR hdr;
			internal IntPtr lpOFN;
			[MarshalAs(UnmanagedType.LPTStr)] internal string pszFile;
		}

		private delegate int OFNHookProc (IntPtr hdlg, int msg, int wParam, int lParam);

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct POINT {
			public int x;
			public int y;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct RECT {
			public int left;
			public int top;
			public int right;
			public int bottom;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct NMHDR {
			public int hwndFrom;
			public int idFrom;
			public int code;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		private struct OPENFILENAME
		{
			public int		lStructSize;
			public IntPtr	hwndOwner;
			public int		hInstance;
			public string	lpstrFilter;
			public string	lpstrCustomFilter;
			public int		nMaxCustFilter;
			public int		nFilterIndex;
			public string	lpstrFile;
			public int		nMaxFile;
			public string	lpstrFileTitle;
			public int		nMaxFileTitle;
			public string	lpstrInitialDir;
			public string	lpstrTitle;
			public int		Flags;
			public short	nFileOffset;
			public short	nFileExtension;
			public string	lpstrDefExt;
			public int		lCustData;
			public OFNHookProc lpfnHook;
			public string	lpTemplateName;
			public int		pvReserved;
			public int		dwReserved;
			public int		flagsEx;
		}
	}
}
