/*
 * Builds a hotkey string, a space-separated list of key or button names, in m_keymap while the
 * dialog is open, and returns it through KeyText. Key presses reach AddKeyMapText through the
 * KeyDown handlers, which rebuild the list through AdjustJoyKeyMask. Device buttons arrive through
 * the callback that the Joystick setter registers with the engine. A 250 ms timer copies m_keymap
 * into the read-only text box, so every input path only has to update the string. Setting Joystick
 * turns on key capture.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ns8;
using Dialogs;
using ns12;
using ZalriDor.VoiceMorph.Properties;

namespace PreferencePages
{
	public class ToggleKeyDlg : Form
	{
        const string KeyShift   = "SHIFT";
        const string KeyCntrl   = "CNTRL";

        /// <summary>
        /// Each device gets its own band of button numbers: joystick 100 to 227, mouse 250 to 257,
        /// pedal 300 to 303, G35 320 to 322. The bands don't overlap, so UpdateTextFromJoystick can
        /// tell the device from the number alone.
        /// </summary>
        const Int32 kJoyButtonStart = 100;
        const Int32 kJoyButtonCount = 8 * 16;

        const Int32 kMouseButtonStart = 250;
        const Int32 kMouseButtonCount = 8;

        const Int32 kPedalButtonStart = 300;
        const Int32 kPedalButtonCount = 4;

        const Int32 kG35ButtonStart = 320;
        const Int32 kG35ButtonCount = 3;

        /// <summary>
        /// Stays false until the Joystick setter has run, so key presses before that are ignored.
        /// </summary>
        private bool m_bInit;

        AudioEngine m_Joy;

        private string m_keymap;
        /// <summary>
        /// Static, so each new dialog replaces the delegate that the previous one stored.
        /// </summary>
        static KeyCallback m_JoyDelegate;

		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox textKeyCap;
        private System.Timers.Timer timer;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnClear;
		private System.ComponentModel.Container components;

	    public ToggleKeyDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            m_bInit = false;
            m_keymap = String.Empty;
            m_JoyDelegate = new KeyCallback(UpdateTextFromJoystick);

		
		}

        /// <summary>
        /// Registers every button band with the engine, all sharing one callback, and then enables
        /// key capture. The mouse loop starts at index 2, so only MOUSE3 to MOUSE8 (numbers 252 to
        /// 257) are registered.
        /// </summary>
        public AudioEngine Joystick
        {
            set 
            {
                m_Joy = value;
                m_Joy.init();

                for (Int32 i = 0; i < kJoyButtonCount; ++i)
                {
                    m_Joy.add_button(this, kJoyButtonStart + i, String.Format("JOY{0}", i + 1), m_JoyDelegate);
                }
                for (Int32 i = 2; i < kMouseButtonCount; ++i)
                {
                    m_Joy.add_button(this, kMouseButtonStart + i, String.Format("MOUSE{0}", i + 1), m_JoyDelegate);
                }
                for (Int32 i = 0; i < kPedalButtonCount; ++i)
                {
                    m_Joy.add_button(this, kPedalButtonStart + i, String.Format("PEDAL{0}", i + 1), m_JoyDelegate);
                }
                for (Int32 i = 0; i < kG35ButtonCount; ++i)
                {
                    m_Joy.add_button(this, kG35ButtonStart + i, String.Format("G35-{0}", i + 1), m_JoyDelegate);
                }
                textKeyCap.Focus();
                m_bInit = true;
            }
        }
        /// <summary>
        /// The setter writes both the text box and m_keymap, so the timer sees no difference and
        /// leaves the text as set.
        /// </summary>
        public string KeyText
        {
            get
            {
                return m_keymap;
            }
            set
            {
                textKeyCap.Text = value;
                m_keymap = value;
            }      
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // Calls init on the engine again. Dispose and the OK button both do this.
                CleanupJoystick();
                timer.Dispose();

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToggleKeyDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.textKeyCap = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.timer = new System.Timers.Timer();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnClear = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.timer)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // textKeyCap
            // 
            this.textKeyCap.AccessibleDescription = null;
            this.textKeyCap.AccessibleName = null;
            resources.ApplyResources(this.textKeyCap, "textKeyCap");
            this.textKeyCap.BackgroundImage = null;
            this.textKeyCap.Font = null;
            this.textKeyCap.Name = "textKeyCap";
            this.textKeyCap.ReadOnly = true;
            this.textKeyCap.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ToggleKeyDlg_KeyDown);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 250;
            this.timer.SynchronizingObject = this;
            this.timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Elapsed);
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnClear
            // 
            this.btnClear.AccessibleDescription = null;
            this.btnClear.AccessibleName = null;
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.BackgroundImage = null;
            this.btnClear.Font = null;
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // ToggleKeyDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.textKeyCap);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ToggleKeyDlg";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.ToggleKeyDlg_Load);
            this.Activated += new System.EventHandler(this.ToggleKeyDlg_Activated);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ToggleKeyDlg_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ToggleKeyDlg_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.timer)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            Loader.ResourceLoader.load_resources(this);
        }

        /// <summary>
        /// Wired to both the form and the text box, so a key is handled whichever one raises
        /// KeyDown.
        /// </summary>
        private void ToggleKeyDlg_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (m_bInit)
            {
                AddKeyMapText(e.KeyCode, true);
            }
        }

        /// <summary>
        /// Engine callback for button changes. Calls from other threads are re-posted to the UI
        /// thread with BeginInvoke. Only state 1 is acted on. The bands are tested from the highest
        /// start down, so 301 gives PEDAL2. A number below 100 changes nothing. A button replaces
        /// the whole mask, including any SHIFT or CNTRL.
        /// </summary>
        void UpdateTextFromJoystick(Int32 ButtonNum, Int32 ButtonState)
        {
            if (this.InvokeRequired)
            {
                KeyCallback GetStateValueCallback = new KeyCallback(UpdateTextFromJoystick);

                this.BeginInvoke(GetStateValueCallback, new Object[] { ButtonNum, ButtonState });
            }
            else if (1 == ButtonState)
            {
                if (ButtonNum >= kG35ButtonStart)
                {
                    m_keymap = String.Format("G35-{0}", ButtonNum - kG35ButtonStart + 1);
                }
                else if (ButtonNum >= kPedalButtonStart)
                {
                    m_keymap = String.Format("PEDAL{0}", ButtonNum - kPedalButtonStart + 1);
                }
                else if (ButtonNum >= kMouseButtonStart)
                {
                    m_keymap = String.Format("MOUSE{0}", ButtonNum - kMouseButtonStart + 1);
                }
                else if (ButtonNum >= kJoyButtonStart)
                {
                    m_keymap = String.Format("JOY{0}", ButtonNum - kJoyButtonStart + 1);
                }
            }

        }

        void CleanupJoystick()
        {
            m_Joy.init();
        }

        /// <summary>
        /// Searches the space-split mask for an exact token and records the position of its first
        /// match. Adding appends the token only if it is absent, with a space only when the mask is
        /// non-empty, so "" becomes "A". Removing rebuilds the mask without the token at that
        /// position and trims the trailing space.
        /// </summary>
        void AdjustJoyKeyMask(string szKey, bool bAdd)
        {
            bool bFound = false;
            string cur = m_keymap;
            int index = 0;
            string[] keystrokes = cur.Split(new char[] { ' ' });

            foreach (string i in keystrokes)
            {
                if (szKey == i)
                {
                    bFound = true;
                    break;
                }
                index++;
            }

            if (bAdd && !bFound)
            {
                if (m_keymap.Length > 0)
                    m_keymap += " ";
                m_keymap += szKey;
            }
            else if (!bAdd && bFound)
            {
                Int32 count = 0;
                String newMask = "";
                foreach (string item in keystrokes)
                {
                    if (count != index)
                    {
                        newMask += item;
                        newMask += " ";
                    }
                    ++count;
                }
                m_keymap = newMask.Trim();
            }
        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            m_keymap = String.Empty;
            textKeyCap.Text = String.Empty;
            textKeyCap.Focus();
        }

        private void ToggleKeyDlg_Activated(object sender, System.EventArgs e)
        {
            textKeyCap.Focus();
        }

        private void ToggleKeyDlg_Load(object sender, System.EventArgs e)
        {
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            CleanupJoystick();
        }

        /// <summary>
        /// SynchronizingObject is the form, so this runs on the UI thread and may touch the text
        /// box. It writes only when the text differs, which avoids needless redraws.
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (textKeyCap.Text != m_keymap)
            {
                textKeyCap.Text = m_keymap;
                textKeyCap.Invalidate();
            }
        }

        /// <summary>
        /// Any exception while getting the ad info or opening the browser shows the offline message
        /// instead. Setting Handled stops further help processing of this request.
        /// </summary>
        private void ToggleKeyDlg_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
        {
            try
            {
                string szAdType;
                Int32 iCampaignID;
                AdInfoProvider.GetAdInfo(4100, out iCampaignID, out szAdType);

                string szURL = string.Format("http://www.voicehelp.example/support/MVPro40/MorphDocPrefs.aspx?ADTYPE={0}&ADID={1}#PrefsKeyMappings", szAdType, iCampaignID );
                BrowserLauncher.OpenUrl(this, szURL);
            }
            catch
            {
                MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
            }
            
            e.Handled = true;
        }
        /// <summary>
        /// Only letters, F1 to F20, the listed editing, punctuation and numpad keys, digits, Shift
        /// and Control produce a name. Any other key leaves the mask unchanged.
        /// </summary>
        private void AddKeyMapText(Keys key, bool bAdd)
        {
            string keyText = "";

            if (((int)key >= (int)Keys.A) && (key <= Keys.Z))
            {
                keyText = key.ToString().ToUpper();
            }
            else if (((int)key >= (int)Keys.F1) && (key <= Keys.F20))
            {
                keyText = key.ToString().ToUpper();
            }
            else if (Keys.Delete == key
            || Keys.Insert == key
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
            || Keys.NumPad0 == key   )
            {
                keyText = key.ToString().ToUpper();
            }
            else if (((int)key >= (int)Keys.D0) && (key <= Keys.D9))
            {
                // Digit keys are named "D0" to "D9", so dropping the first character leaves "5"
                // for D5.
                keyText = key.ToString().Substring(1); ;
            }
            else if (Keys.Shift == key || Keys.ShiftKey == key)
            {
                keyText = KeyShift;
            }
            else if (Keys.Control == key || Keys.ControlKey == key)
            {
                keyText = KeyCntrl;
            }
            // The mask is rebuilt as the new name, then SHIFT, then CNTRL, with each modifier kept
            // only if it was already present. Any earlier non-modifier key is dropped. Example: "A
            // SHIFT" plus B gives "B SHIFT". "A SHIFT" plus Control gives "CNTRL SHIFT". A
            // repeated modifier is not added twice.
            if (keyText.Length > 0)
            {
                string mask = m_keymap;
                int hascntrl = mask.IndexOf(KeyCntrl);
                int hasshift = mask.IndexOf(KeyShift);
                m_keymap = "";
                AdjustJoyKeyMask(keyText, true);
                if (-1 != hasshift)
                {
                    AdjustJoyKeyMask(KeyShift, true);
                }
                if (-1 != hascntrl)
                {
                    AdjustJoyKeyMask(KeyCntrl, true);
                }
            }
        }


    }
}
