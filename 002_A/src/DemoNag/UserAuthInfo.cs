/*
 * A top-most dialog that collects e-mail, first and last name, age and an optional serial number.
 * Each text box has a Validating handler that shows a resource-string message and cancels the
 * focus change when its characters fail the rules. The serial check box enables or disables the
 * serial field, and SerialNumber returns text only while it is checked. The manual link closes the
 * dialog with OK and sets ManualSelected, while OK's click handler can reset DialogResult to None
 * to keep the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalriDor.Security;
using ZalriDor.Security.Client.Helpers;

namespace DemoNag
{
	public class UserAuthInfo : Form
	{
		/// <summary>
		/// Set only by linkManual_LinkClicked, so callers read it through ManualSelected to tell
		/// that path from a normal OK.
		/// </summary>
		private bool manualSelected = false;

		private Button btnOK;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.TextBox txtEmail;

		private System.Windows.Forms.Label label4;

		private System.Windows.Forms.TextBox txtFirst;

		private System.Windows.Forms.TextBox txtLast;

		private System.Windows.Forms.Label label5;

		private System.Windows.Forms.Label label6;

		private System.Windows.Forms.Label label7;

		private System.Windows.Forms.Label label8;

		private System.Windows.Forms.TextBox txtAge;

		private System.Windows.Forms.LinkLabel linkPrivacy;

		private System.Windows.Forms.LinkLabel linkManual;

		private System.Windows.Forms.TextBox textSerialNumber;

		private System.Windows.Forms.GroupBox groupBox1;

		private System.Windows.Forms.Label label3;

		private System.Windows.Forms.CheckBox chkHasKey;

		private System.Windows.Forms.Label lblSerialNumber;

		private System.Windows.Forms.PictureBox pbDlgIcon;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Passed to VSY.MY when the privacy link is clicked.
		/// </summary>
		private string privacyUrl = "http://www.voiceapp-vendor.example/support/privacy.aspx";

		public Icon DialogIcon
		{
			set
			{
				// A null value keeps the image assigned in InitializeComponent.
				if (value != null)
				{
					pbDlgIcon.Image = value.ToBitmap();
				}
			}
		}

		public string Email
		{
			get
			{
				return txtEmail.Text;
			}
			set
			{
				txtEmail.Text = value;
			}
		}

		public string FirstName
		{
			get
			{
				return txtFirst.Text;
			}
			set
			{
				txtFirst.Text = value;
			}
		}

		public string LastName
		{
			get
			{
				return txtLast.Text;
			}
			set
			{
				txtLast.Text = value;
			}
		}

		public string SerialNumber
		{
			get
			{
				// While the box is unchecked this returns empty, even if typed text is still in
				// the field.
				if (chkHasKey.Checked)
				{
					return textSerialNumber.Text;
				}
				return string.Empty;
			}
			set
			{
				textSerialNumber.Text = value;
				// The text is assigned first so the check box, label and field follow it: ""
				// unchecks and disables them, any other text checks and enables them.
				chkHasKey.Checked = textSerialNumber.Text.Length > 0;
				lblSerialNumber.Enabled = chkHasKey.Checked;
				textSerialNumber.Enabled = chkHasKey.Checked;
			}
		}

		public int Age
		{
			get
			{
				// Empty or unparsable text yields 0, for example "abc" or a digit string too large
				// for int; the setter turns 0 back into an empty box.
				int result = 0;
				if (txtAge.Text.Length > 0)
				{
					try
					{
						result = int.Parse(txtAge.Text);
					}
					catch
					{
						result = 0;
					}
				}
				return result;
			}
			set
			{
				if (value != 0)
				{
					txtAge.Text = value.ToString();
				}
				else
				{
					txtAge.Text = string.Empty;
				}
			}
		}

		public bool ShowManual
		{
			set
			{
				// Passing true never makes a hidden link visible again.
				if (!value)
				{
					linkManual.Visible = false;
				}
			}
		}

		public bool ManualSelected
		{
			get
			{
				return manualSelected;
			}
		}

		public UserAuthInfo()
		{
			InitializeComponent();
			// CheckedChanged fires only on a change, so the initial enabled state is set here.
			lblSerialNumber.Enabled = chkHasKey.Checked;
			textSerialNumber.Enabled = chkHasKey.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout and text come from resources keyed by control name; the serial label uses
		/// "label_0". OK is the AcceptButton with DialogResult OK, so Enter also closes unless
		/// btnOK_Click resets it.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(UserAuthInfo));
			this.btnOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtEmail = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.txtFirst = new System.Windows.Forms.TextBox();
			this.txtLast = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.txtAge = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.linkPrivacy = new System.Windows.Forms.LinkLabel();
			this.linkManual = new System.Windows.Forms.LinkLabel();
			this.textSerialNumber = new System.Windows.Forms.TextBox();
			this.lblSerialNumber = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.chkHasKey = new System.Windows.Forms.CheckBox();
			this.pbDlgIcon = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)this.pbDlgIcon).BeginInit();
			base.SuspendLayout();
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			componentResourceManager.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = null;
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(btnOK_Click);
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Font = null;
			this.label1.Name = "label1";
			this.txtEmail.AccessibleDescription = null;
			this.txtEmail.AccessibleName = null;
			componentResourceManager.ApplyResources(this.txtEmail, "txtEmail");
			this.txtEmail.BackgroundImage = null;
			this.txtEmail.Font = null;
			this.txtEmail.Name = "txtEmail";
			this.txtEmail.Validating += new System.ComponentModel.CancelEventHandler(txtEmail_Validating);
			this.label4.AccessibleDescription = null;
			this.label4.AccessibleName = null;
			componentResourceManager.ApplyResources(this.label4, "label4");
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label4.Font = null;
			this.label4.Name = "label4";
			this.txtFirst.AccessibleDescription = null;
			this.txtFirst.AccessibleName = null;
			componentResourceManager.ApplyResources(this.txtFirst, "txtFirst");
			this.txtFirst.BackgroundImage = null;
			this.txtFirst.Font = null;
			this.txtFirst.Name = "txtFirst";
			this.txtFirst.Validating += new System.ComponentModel.CancelEventHandler(txtFirst_Validating);
			this.txtLast.AccessibleDescription = null;
			this.txtLast.AccessibleName = null;
			componentResourceManager.ApplyResources(this.txtLast, "txtLast");
			this.txtLast.BackgroundImage = null;
			this.txtLast.Font = null;
			this.txtLast.Name = "txtLast";
			this.txtLast.Validating += new System.ComponentModel.CancelEventHandler(txtLast_Validating);
			this.label5.AccessibleDescription = null;
			this.label5.AccessibleName = null;
			componentResourceManager.ApplyResources(this.label5, "label5");
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label5.Font = null;
			this.label5.Name = "label5";
			this.label6.AccessibleDescription = null;
			this.label6.AccessibleName = null;
			componentResourceManager.ApplyResources(this.label6, "label6");
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label6.Name = "label6";
			this.label7.AccessibleDescription = null;
			this.label7.AccessibleName = null;
			componentResourceManager.ApplyResources(this.label7, "label7");
			this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label7.Font = null;
			this.label7.Name = "label7";
			this.txtAge.AccessibleDescription = null;
			this.txtAge.AccessibleName = null;
			componentResourceManager.ApplyResources(this.txtAge, "txtAge");
			this.txtAge.BackgroundImage = null;
			this.txtAge.Font = null;
			this.txtAge.Name = "txtAge";
			this.txtAge.Validating += new System.ComponentModel.CancelEventHandler(txtAge_Validating);
			this.label8.AccessibleDescription = null;
			this.label8.AccessibleName = null;
			componentResourceManager.ApplyResources(this.label8, "label8");
			this.label8.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label8.Font = null;
			this.label8.Name = "label8";
			this.linkPrivacy.AccessibleDescription = null;
			this.linkPrivacy.AccessibleName = null;
			componentResourceManager.ApplyResources(this.linkPrivacy, "linkPrivacy");
			this.linkPrivacy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.linkPrivacy.LinkColor = System.Drawing.SystemColors.InfoText;
			this.linkPrivacy.Name = "linkPrivacy";
			this.linkPrivacy.TabStop = true;
			this.linkPrivacy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkPrivacy_LinkClicked);
			this.linkManual.AccessibleDescription = null;
			this.linkManual.AccessibleName = null;
			componentResourceManager.ApplyResources(this.linkManual, "linkManual");
			this.linkManual.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.linkManual.Font = null;
			this.linkManual.LinkColor = System.Drawing.SystemColors.InfoText;
			this.linkManual.Name = "linkManual";
			this.linkManual.TabStop = true;
			this.linkManual.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkManual_LinkClicked);
			this.textSerialNumber.AccessibleDescription = null;
			this.textSerialNumber.AccessibleName = null;
			componentResourceManager.ApplyResources(this.textSerialNumber, "textSerialNumber");
			this.textSerialNumber.BackgroundImage = null;
			this.textSerialNumber.Font = null;
			this.textSerialNumber.Name = "textSerialNumber";
			this.textSerialNumber.Validating += new System.ComponentModel.CancelEventHandler(textSerialNumber_Validating);
			this.lblSerialNumber.AccessibleDescription = null;
			this.lblSerialNumber.AccessibleName = null;
			componentResourceManager.ApplyResources(this.lblSerialNumber, "label_0");
			this.lblSerialNumber.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblSerialNumber.Font = null;
			this.lblSerialNumber.Name = "label_0";
			this.groupBox1.AccessibleDescription = null;
			this.groupBox1.AccessibleName = null;
			componentResourceManager.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackgroundImage = null;
			this.groupBox1.Font = null;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.label3.AccessibleDescription = null;
			this.label3.AccessibleName = null;
			componentResourceManager.ApplyResources(this.label3, "label3");
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Font = null;
			this.label3.Name = "label3";
			this.chkHasKey.AccessibleDescription = null;
			this.chkHasKey.AccessibleName = null;
			componentResourceManager.ApplyResources(this.chkHasKey, "chkHasKey");
			this.chkHasKey.BackgroundImage = null;
			this.chkHasKey.Font = null;
			this.chkHasKey.Name = "chkHasKey";
			this.chkHasKey.CheckedChanged += new System.EventHandler(chkHasKey_CheckedChanged);
			this.pbDlgIcon.AccessibleDescription = null;
			this.pbDlgIcon.AccessibleName = null;
			componentResourceManager.ApplyResources(this.pbDlgIcon, "pbDlgIcon");
			this.pbDlgIcon.BackgroundImage = null;
			this.pbDlgIcon.Font = null;
			this.pbDlgIcon.Image = ZalriDor.Security.Res_Default.BeeLogo48_48;
			this.pbDlgIcon.ImageLocation = null;
			this.pbDlgIcon.Name = "pbDlgIcon";
			this.pbDlgIcon.TabStop = false;
			base.AcceptButton = this.btnOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			componentResourceManager.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = null;
			base.ControlBox = false;
			base.Controls.Add(this.pbDlgIcon);
			base.Controls.Add(this.chkHasKey);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.groupBox1);
			base.Controls.Add(this.lblSerialNumber);
			base.Controls.Add(this.textSerialNumber);
			base.Controls.Add(this.txtAge);
			base.Controls.Add(this.txtLast);
			base.Controls.Add(this.txtFirst);
			base.Controls.Add(this.txtEmail);
			base.Controls.Add(this.linkManual);
			base.Controls.Add(this.linkPrivacy);
			base.Controls.Add(this.label8);
			base.Controls.Add(this.label7);
			base.Controls.Add(this.label6);
			base.Controls.Add(this.label5);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.btnOK);
			this.Font = null;
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			base.MaximizeBox = false;
			this.Name = "UserAuthInfo";
			base.TopMost = true;
			base.Closing += new System.ComponentModel.CancelEventHandler(UserAuthInfo_Closing);
			((System.ComponentModel.ISupportInitialize)this.pbDlgIcon).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void txtEmail_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Text of two characters or fewer, including empty, is not checked. '@' may be neither
			// first nor last: "@ab" and "ab@" fail, "a@b" passes.
			if (txtEmail.Text.Length > 2)
			{
				int num = txtEmail.Text.IndexOf('@');
				if (num <= 0 || txtEmail.Text.Length == num + 1)
				{
					e.Cancel = true;
				}
				else
				{
					string text = txtEmail.Text;
					foreach (char c in text)
					{
						if (char.IsLetterOrDigit(c))
						{
							continue;
						}
						switch (c)
						{
						default:
							if (c == '+' || c == '@')
							{
								// This break leaves only the switch, so the loop goes on with the
								// next character.
								break;
							}
							e.Cancel = true;
							break;
						case '.':
						case '-':
						case '_':
							continue;
						}
					}
				}
			}
			// One message is shown after the whole scan, however many characters failed.
			if (e.Cancel)
			{
				MessageBox.Show(Res_Default.ResourceManager.GetString("S_INVALIDEMAIL"), Res_Default.ResourceManager.GetString("S_INVALIDEMAIL_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void txtFirst_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Empty text passes, because IsAlphanumeric returns true when there is nothing to
			// check.
			e.Cancel = !IsAlphanumeric(txtFirst.Text);
			if (e.Cancel)
			{
				MessageBox.Show(Res_Default.ResourceManager.GetString("S_INVALIDFN"), Res_Default.ResourceManager.GetString("S_INVALIDFN_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void txtLast_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = !IsAlphanumeric(txtLast.Text);
			if (e.Cancel)
			{
				MessageBox.Show(Res_Default.ResourceManager.GetString("S_INVALIDLN"), Res_Default.ResourceManager.GetString("S_INVALIDLN_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private void txtAge_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (txtAge.Text.Length > 0)
			{
				string text = txtAge.Text;
				// Only digits pass, with no upper limit, so "99999999999" is accepted here but the
				// Age getter returns 0 for it.
				foreach (char c in text)
				{
					if (!char.IsDigit(c))
					{
						e.Cancel = true;
					}
				}
			}
			if (e.Cancel)
			{
				MessageBox.Show(Res_Default.ResourceManager.GetString("S_INVALIDAGE"), Res_Default.ResourceManager.GetString("S_INVALIDAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		private bool IsAlphanumeric(string value)
		{
			string text = value;
			// char.IsLetterOrDigit accepts Unicode letters, so "José" passes while a space, hyphen
			// or apostrophe fails.
			foreach (char c in text)
			{
				if (!char.IsLetterOrDigit(c))
				{
					return false;
				}
			}
			return true;
		}

		private void UserAuthInfo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void linkPrivacy_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			VSY.MY(this, privacyUrl);
		}

		private void chkHasKey_CheckedChanged(object sender, System.EventArgs e)
		{
			lblSerialNumber.Enabled = chkHasKey.Checked;
			textSerialNumber.Enabled = chkHasKey.Checked;
		}

		private void linkManual_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			manualSelected = true;
			// The caller sees OK here as well and must check ManualSelected to tell the two paths
			// apart.
			base.DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void textSerialNumber_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The trimmed text is written back, so SerialNumber later returns it without outer
			// spaces.
			textSerialNumber.Text = textSerialNumber.Text.Trim();
			string text = textSerialNumber.Text;
			foreach (char c in text)
			{
				// Letters, digits and '-' are allowed; the first other character ends the scan
				// with a single message.
				if (!char.IsLetterOrDigit(c) && '-' != c)
				{
					MessageBox.Show(Res_Default.ResourceManager.GetString("S_INVALIDSNUMBER"), Res_Default.ResourceManager.GetString("S_INVALIDSNUMBER_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					e.Cancel = true;
					return;
				}
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Runs before the dialog closes with OK. A serial starting with "AMZN" and an e-mail
			// under 4 characters, such as "a@b", sets DialogResult to None and keeps the dialog
			// open.
			if (SerialNumber.Length > 0 && SerialNumber.StartsWith("AMZN") && Email.Length < 4)
			{
				MessageBox.Show("You must enter a valid e-mail address to continue", "E-Mail Address", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				base.DialogResult = System.Windows.Forms.DialogResult.None;
			}
		}
	}
}
