/*
 * Builds a text name for a key combination the user presses. Keyboard keys reach HandleKeyDown
 * through the KeyDown events of both the form and the text box, and ProcessKey turns them into
 * space-separated tokens. Joystick, mouse, numpad and configurable ids reach OnHookEvent through
 * the callback registered on the hook object. Both paths write only to mappedKeyText, and a 250 ms
 * timer copies that text into the read-only text box. The caller must set NoDirectInput before
 * assigning KeyboardHook, because that setter reads it and is also what turns on keyboard capture.
 */
using System;
using System.Windows.Forms;
using System.Timers;
using A;

namespace MorphVOXPro
{
	/// <summary>
	/// Summary description for KeyCaptureDialog.
	/// </summary>
	public partial class KeyCaptureDialog : Form
	{
		/// <summary>
		/// Tokens written into mappedKeyText. ToggleKeyName compares whole space-separated tokens,
		/// so "SHIFT" and "LSHIFT" count as different tokens.
		/// </summary>
		private const string KeyShift = "SHIFT";
		private const string KeyControl = "CNTRL";
		private const string KeyAlt = "ALT";
		private const string KeyLeftShift = "LSHIFT";
		private const string KeyLeftControl = "LCNTRL";
		private const string KeyLeftAlt = "LALT";
		private const string KeyRightShift = "RSHIFT";
		private const string KeyRightControl = "RCNTRL";
		private const string KeyRightAlt = "RALT";

		/// <summary>
		/// Each device gets a block of ids starting at its base: joystick 100–227, mouse buttons
		/// 250–257, wheel 300–303, extra 320–322, numpad 330–457, configurable 500–627. OnHookEvent
		/// relies on these blocks not overlapping.
		/// </summary>
		private const int JoystickButtonBase = 100;
		private const int JoystickButtonCount = 128;
		private const int MouseButtonBase = 250;
		private const int MouseButtonCount = 8;
		private const int MouseWheelBase = 300;
		private const int MouseWheelCount = 4;
		private const int MouseExtraBase = 320;
		private const int MouseExtraCount = 3;
		private const int NumpadKeyBase = 330;
		private const int NumpadKeyCount = 128;
		private const int ConfigurableKeyBase = 500;
		private const int ConfigurableKeyCount = 128;

		/// <summary>
		/// Side-specific modifier codes passed to GetKeyState. A negative result is taken to mean
		/// the key is held down.
		/// </summary>
		private const int VK_LSHIFT = 0xA0;
		private const int VK_RSHIFT = 0xA1;
		private const int VK_LCONTROL = 0xA2;
		private const int VK_RCONTROL = 0xA3;
		private const int VK_LMENU = 0xA4;
		private const int VK_RMENU = 0xA5;

		/// <summary>
		/// Stays false until KeyboardHook is assigned, and until then HandleKeyDown ignores keys.
		/// </summary>
		private bool hookActive;
		private JY keyboardHook;
		/// <summary>
		/// The captured text itself. The text box only shows it and lags by up to one timer tick.
		/// </summary>
		private string mappedKeyText;

		/// <summary>
		/// Static, so every new dialog's constructor replaces it. Registrations pass whichever
		/// delegate is current when KeyboardHook is set.
		/// </summary>
		private static HotKeyHandler hookCallback;
		
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button _OKButton;
		private System.Windows.Forms.Button _CancelButton;
		private System.Windows.Forms.TextBox _MappedKey;
		private System.Timers.Timer _TextBoxUpdateTimer;
		private System.Windows.Forms.GroupBox _MappedBox;
		private System.Windows.Forms.Button button1;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Passed to NY when KeyboardHook is assigned, so a change made afterwards has no effect on
		/// that hook.
		/// </summary>
		private bool noDirectInput;


		public KeyCaptureDialog()
		{
			InitializeComponent();
			hookActive = false;
			mappedKeyText = string.Empty;
			hookCallback = new HotKeyHandler(OnHookEvent);
		}

		public bool NoDirectInput
		{
			get { return noDirectInput; }
			set { noDirectInput = value; }
		}

		public JY KeyboardHook
		{
			// Calls WY and NY before registering ids. The registrations are 128 joystick, 6 mouse
			// button, 4 wheel, 128 numpad and 128 configurable ids, 394 in total, all sharing
			// hookCallback.
			set
			{
				keyboardHook = value;

				keyboardHook.WY();

				keyboardHook.NY(NoDirectInput);

				for (int nn = 0; nn < JoystickButtonCount; ++nn)
				{
					keyboardHook.MY(this, JoystickButtonBase + nn, "Joystick Button " + (nn+1), hookCallback);
				}

				// Starting at 2 leaves ids 250 and 251 unregistered. The first id registered is
				// 252, named "Mouse Button 3".
				for (int nn = 2; nn < MouseButtonCount; ++nn)
				{
					keyboardHook.MY(this, MouseButtonBase + nn, "Mouse Button " + (nn+1), hookCallback);
				}

				for (int nn = 0; nn < MouseWheelCount; ++nn)
				{
					keyboardHook.MY(this, MouseWheelBase + nn, "Mouse Wheel " + (nn+1), hookCallback);
				}

				for (int nn = 0; nn < NumpadKeyCount; ++nn)
				{
					keyboardHook.MY(this, NumpadKeyBase + nn, "Keyboard Numpad " + (nn+1), hookCallback);
				}
				
				for (int nn = 0; nn < ConfigurableKeyCount; ++nn)
				{
					keyboardHook.MY(this, ConfigurableKeyBase + nn, "Configurable Key " + (nn+1), hookCallback);
				}

				_MappedKey.Focus();
				hookActive = true;
			}
		}
	
		/// <summary>
		/// The getter returns mappedKeyText, which key and hook events may have changed since the
		/// setter ran.
		/// </summary>
		public string MappedKey
		{
			set 
			{
				_MappedKey.Text = value;
				mappedKeyText = value;
			}
			get
			{
				return mappedKeyText;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unhook runs here as well as on OK and on FormClosed, so it can run more than
				// once for one dialog.
				Unhook();

				if (_TextBoxUpdateTimer != null)
				{
					_TextBoxUpdateTimer.Dispose();
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KeyCaptureDialog));
			this.label1 = new System.Windows.Forms.Label();
			this._OKButton = new System.Windows.Forms.Button();
			this._MappedKey = new System.Windows.Forms.TextBox();
			this._CancelButton = new System.Windows.Forms.Button();
			this._TextBoxUpdateTimer = new System.Timers.Timer();
			this._MappedBox = new System.Windows.Forms.GroupBox();
			this.button1 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._TextBoxUpdateTimer)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Name = "label1";
			// 
			// _OKButton
			// 
			resources.ApplyResources(this._OKButton, "_OKButton");
			this._OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._OKButton.Name = "_OKButton";
			this._OKButton.Click += new System.EventHandler(this.OKButton_Click);
			// 
			// _MappedKey
			// 
			resources.ApplyResources(this._MappedKey, "_MappedKey");
			this._MappedKey.Name = "_MappedKey";
			this._MappedKey.ReadOnly = true;
			this._MappedKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
			// 
			// _CancelButton
			// 
			resources.ApplyResources(this._CancelButton, "_CancelButton");
			this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._CancelButton.Name = "_CancelButton";
			// 
			// _TextBoxUpdateTimer
			// 
			this._TextBoxUpdateTimer.Enabled = true;
			this._TextBoxUpdateTimer.Interval = 250;
			this._TextBoxUpdateTimer.SynchronizingObject = this;
			this._TextBoxUpdateTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.TextBoxUpdateTimer_Elapsed);
			// 
			// _MappedBox
			// 
			resources.ApplyResources(this._MappedBox, "_MappedBox");
			this._MappedBox.Name = "_MappedBox";
			this._MappedBox.TabStop = false;
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.Click += new System.EventHandler(this.ClearButton_Click);
			// 
			// KeyCaptureDialog
			// 
			this.AcceptButton = this._OKButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._CancelButton;
			this.ControlBox = false;
			this.Controls.Add(this.button1);
			this.Controls.Add(this._MappedBox);
			this.Controls.Add(this._CancelButton);
			this.Controls.Add(this._MappedKey);
			this.Controls.Add(this._OKButton);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "_$qu";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Activated += new System.EventHandler(this.KeyCaptureDialog_Activated);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.KeyCaptureDialog_FormClosed);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.KeyCaptureDialog_HelpRequested);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
			((System.ComponentModel.ISupportInitialize)(this._TextBoxUpdateTimer)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion 

		private void OnHookEvent(int keyId, int state)
		{
			// A hook callback from another thread is re-posted to the UI thread with the same
			// arguments, and this call returns without acting.
			if (this.InvokeRequired)
			{
				HotKeyHandler d = new HotKeyHandler(OnHookEvent);
				IAsyncResult ir = BeginInvoke(d, new Object[] { keyId, state });
				return;
			}

			// Only state 1 is handled. The tests run from the highest base down, so an id takes
			// the first base not above it. For example, 331 gives "Keyboard Numpad 2" and 305
			// gives "Mouse Wheel 6". Ids below 100 leave the text unchanged. A matched id replaces
			// the whole text rather than adding to it.
			if (1 == state)
			{
				// Key Down
				if (keyId >= ConfigurableKeyBase)		// 500 to 627
				{
					mappedKeyText = string.Format("Configurable Key {0}", (keyId-ConfigurableKeyBase+1));
				}
				else if (keyId >= NumpadKeyBase)	// 330 to 457
				{
					mappedKeyText = string.Format("Keyboard Numpad {0}", (keyId-NumpadKeyBase+1));
				}
				else if (keyId >= MouseExtraBase)	// 320 to 322
				{
					mappedKeyText = string.Format("Mouse Wheel {0}", (keyId-MouseExtraBase+1));
				}
				else if (keyId >= MouseWheelBase)	// 300 to 303
				{
					mappedKeyText = string.Format("Mouse Wheel {0}", (keyId-MouseWheelBase+1));
				}
				else if (keyId >= MouseButtonBase)	// 250 to 257
				{
					mappedKeyText = string.Format("Mouse Button {0}", (keyId-MouseButtonBase+1));
				}
				else if (keyId >= JoystickButtonBase)	// 100 to 227
				{
					mappedKeyText = string.Format("Joystick Button {0}", (keyId-JoystickButtonBase+1));
				}
			}
		}

		private void Unhook()
		{
            // The null check covers a dialog that was closed without ever receiving a hook.
            if (keyboardHook != null)
            {
                keyboardHook.WY();
            }
		}

		/// <summary>
		/// With on set, appends skey unless it is already a token, adding a space only if the text
		/// is not empty. With on clear, drops the first matching token. For example, "LSHIFT A"
		/// with LSHIFT off becomes "A".
		/// </summary>
		private void ToggleKeyName(string skey, bool on)
		{
			bool found = false;
			// An empty text splits into one empty token, so nothing matches and the first key is
			// added without a leading space.
			string[] tmp  = mappedKeyText.Split(' ');
			int index = 0;
			foreach (string s in tmp)
			{
				if (skey == s)
				{
					found = true;
					break;
				}
				index++;
			}

			if (on && !found)
			{
				if (mappedKeyText.Length > 0)
				{
					mappedKeyText += " ";
				}
				mappedKeyText += skey;
			}
			else if (!on && found)
			{
				int tmpIndex = 0;
				string str = "";
				foreach (string s in tmp)
				{
					if (tmpIndex != index)
						str += s + " ";
					tmpIndex++;
				}
				mappedKeyText = str.Trim();
			}
		}


		private void ClearButton_Click(object sender, EventArgs e)
		{
			// clear out the key so far
			mappedKeyText= string.Empty;
			// The box is cleared at once instead of waiting for the timer.
			_MappedKey.Text= string.Empty;
			_MappedKey.Focus();
		}

		private void KeyCaptureDialog_Activated(object sender, EventArgs e)
		{
			// Focus goes back to the text box so its KeyDown handler keeps receiving keys.
			_MappedKey.Focus();
		}

		private void OKButton_Click(object sender, EventArgs e)
		{
			Unhook();
		}

		private void TextBoxUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// The timer's SynchronizingObject is the form, so this runs on the UI thread. The
			// comparison skips redrawing when nothing changed.
			if (_MappedKey.Text != mappedKeyText)
			{
				_MappedKey.Text = mappedKeyText;
				_MappedKey.Invalidate();
			}
		}

		private void KeyCaptureDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
            try
			{
				// If the help page cannot be shown, an offline message box appears instead. Either
				// way the request is marked handled.
				ShellHelper.ShowVersionedMessage(this, "keystroke.html");
			}
			catch
			{
				MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);			
			}
			hlpevent.Handled = true;
		}

		private void HandleKeyDown(object sender, KeyEventArgs e)
		{
			// could be an alt-gr key, which is alt+ctrl
			if (hookActive)
			{
				if (e.Alt)
				{
					if (e.KeyValue == (int)Keys.Menu)
					{
						ProcessKey(Keys.RMenu, true);
						return;
					}
				}

				// Any key reaches ProcessKey, but keys it has no name for are dropped there.
				ProcessKey(e.KeyCode, true);
			}
		}
		
		private void ProcessKey(Keys key, bool down)
		{
			string str = "";

			// Letters, F1 to F24 (0x70 to 0x87) and the listed editing, OEM and numpad keys are
			// named by their Keys enum name in upper case. Keys outside every branch leave str
			// empty and do not change the text.
			if (((int)key >= 'A' && (int)key <= 'Z') 
				|| ((int)key >= 0x70 && (int)key <= 0x87)
				|| (Keys.Delete == key ||
					Keys.Insert == key 
					|| Keys.Oemtilde == key 
					|| Keys.OemSemicolon == key
					|| Keys.OemQuestion == key
					|| Keys.OemQuotes == key
					|| Keys.OemBackslash == key
					|| Keys.OemOpenBrackets == key
					|| Keys.OemCloseBrackets == key
					|| Keys.OemPipe == key
					|| Keys.Add == key
					|| Keys.Subtract == key
					|| Keys.Multiply == key
					|| Keys.Divide == key
					|| Keys.Home == key
					|| Keys.End == key
					|| Keys.Prior == key
					|| Keys.Next == key
					|| Keys.Decimal == key
					|| Keys.NumPad0 == key
					|| Keys.NumPad1 == key
					|| Keys.NumPad2 == key
					|| Keys.NumPad3 == key
					|| Keys.NumPad4 == key
					|| Keys.NumPad5 == key
					|| Keys.NumPad6 == key
					|| Keys.NumPad7 == key
					|| Keys.NumPad8 == key
					|| Keys.NumPad9 == key
					|| Keys.NumPad0 == key))
			{
				str = key.ToString().ToUpper();
			}
			else if ((int)key >= '0' && (int)key <= '9')
			{
				// For digit keys, Keys names such as "D5" lose their first letter, leaving "5".
				str = key.ToString().Substring(1);
			}
			else if (Keys.Shift== key || Keys.ShiftKey == key)
			{
				// if both are down, only record one shift.
				if (GetKeyState(VK_LSHIFT) < 0)
					str = KeyLeftShift;
				else if (GetKeyState(VK_RSHIFT) < 0)
					str = KeyRightShift;
				else
					str = "SHIFT";
			}
			else if (Keys.Control == key || Keys.ControlKey == key)
			{
				if (GetKeyState(VK_LCONTROL) < 0)
					str = KeyLeftControl;
				else if (GetKeyState(VK_RCONTROL) < 0)
					str = KeyRightControl;
				else			
					str = "CNTRL";
			}
			else if (Keys.RMenu == key || Keys.LMenu == key ) // right alt
			{
				if (GetKeyState(VK_LMENU) < 0)
					str = KeyLeftAlt;
				else if (GetKeyState(VK_RMENU) < 0)
					str = KeyRightAlt;
				else
					str = "ALT";
			}

			// The new key becomes the first token, and then the modifiers from the previous text
			// are appended. Other old tokens are dropped. For example, "A LCNTRL" followed by
			// pressing B gives "B LCNTRL", and "A LCNTRL" followed by pressing left Shift gives
			// "LSHIFT LCNTRL".
			if (str.Length > 0)
			{
				string str2 = mappedKeyText;
				mappedKeyText = string.Empty;
				ToggleKeyName(str, true);

				// remove duplicate common shifts
				bool found = false;
				// Contains matches substrings, so "SHIFT" also appears inside "LSHIFT". The found
				// flag adds the generic name only when neither side-specific name was present.
				if (str2.Contains("LSHIFT"))
				{
					found = true;
					ToggleKeyName("LSHIFT", true);
				}
				if (str2.Contains("RSHIFT"))
				{
					found = true;
					ToggleKeyName("RSHIFT", true);
				}

				if (!found)
				{
					if (str2.Contains("SHIFT"))
					{
						ToggleKeyName("SHIFT", true);
					}
				}

				// remove duplicate common cntrls
				found = false;
				if (str2.Contains("LCNTRL"))
				{
					found = true;
					ToggleKeyName("LCNTRL", true);
				}
				if (str2.Contains("RCNTRL"))
				{
					found = true;
					ToggleKeyName("RCNTRL", true);
				}

				if (!found)
				{
					if (str2.Contains("CNTRL"))
					{
						ToggleKeyName("CNTRL", true);
					}
				}

				// remove duplicate common alts
				found = false;
				if (str2.Contains("LALT"))
				{
					found = true;
					ToggleKeyName("LALT", true);
				}
				if (str2.Contains("RALT"))
				{
					found = true;
					ToggleKeyName("RALT", true);
				}
				
				if (!found)
				{
					if (str2.Contains("ALT"))
					{
						ToggleKeyName("ALT", true);
					}
				}
			}
		}

		private void KeyCaptureDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Closing the dialog by any route releases the hook, not only pressing OK.
			Unhook();
		}
	}
}
