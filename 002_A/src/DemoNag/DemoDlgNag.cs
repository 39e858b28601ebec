/*
 * Shows a top-most licence prompt that the caller fills through write-only properties before
 * showing it. Afterwards the caller reads the key back from EnteredKey, which holds the text as
 * trimmed by the box's validation. Buy goes to VSY.MY only when wininet reports a connection. The
 * delete link asks for Yes before calling NSY.DeleteLicence. Continue closes the dialog with
 * DialogResult.OK and also answers the Enter key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZalriDor.Security;
using ZalriDor.Security.Client.Helpers;

namespace DemoNag
{
	public class DemoDlgNag : Form
	{
		/// <summary>
		/// Returns true when wininet reports a connection; the flags written to Description are
		/// ignored.
		/// </summary>
		[DllImport("wininet.dll")]
		private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

		public DemoDlgNag()
		{
			this.InitializeComponent();
		}

		public int AppId
		{
			set
			{
				this.appId = value;
			}
		}

		public string EnteredKey
		{
			get
			{
				return this.txtboxKey.Text;
			}
		}

		public string StoredKey
		{
			set
			{
				this.storedKey = value;
			}
		}

		public string ProgramName
		{
			set
			{
				this.Text = value;
				this.lblProgName.Text = value;
			}
		}

		public string BannerText
		{
			set
			{
				this.lblBanner.Text = value;
			}
		}

		/// <summary>
		/// Only true does anything: it swaps in the S_NAG_DLG_NE text and hides the connection
		/// label, while false leaves both as they were.
		/// </summary>
		public bool ShowDemoNotice
		{
			set
			{
				if (value)
				{
					this.lblDemoComments.Text = Res_Default.ResourceManager.GetString("S_NAG_DLG_NE");
					this.lblConnection.Visible = false;
				}
			}
		}

		private bool IsConnected()
		{
			int num;
			return DemoDlgNag.InternetGetConnectedState(out num, 0);
		}

		private void btnBuy_Click(object sender, EventArgs e)
		{
			if (this.IsConnected())
			{
				VSY.MY(this, this.storedKey);
				return;
			}
			MessageBox.Show(this, Res_Default.ResourceManager.GetString("S_NOCONNECT"), Res_Default.ResourceManager.GetString("S_NOCONNECT_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		private void lblProgName_Click(object sender, EventArgs e)
		{
			NSY.MY(this, this.lblProgName.Text, this.appId, string.Empty);
		}

		/// <summary>
		/// Trims the key in place, then allows only letters, digits and hyphens, so " AB-12 " is
		/// kept as "AB-12". "AB_12" shows an error instead, and e.Cancel keeps focus in the box.
		/// </summary>
		private void txtboxKey_Validating(object sender, CancelEventArgs e)
		{
			this.txtboxKey.Text = this.txtboxKey.Text.Trim();
			foreach (char c in this.txtboxKey.Text)
			{
				if (!char.IsLetterOrDigit(c) && '-' != c)
				{
					MessageBox.Show(Res_Default.ResourceManager.GetString("S_BAD_KEY_CHAR"), Res_Default.ResourceManager.GetString("S_BAD_KEY_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					e.Cancel = true;
					return;
				}
			}
		}

		private void linkDelLic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (DialogResult.Yes == MessageBox.Show(this, Res_Default.ResourceManager.GetString("S_DELETE_TRIAL"), Res_Default.ResourceManager.GetString("S_DELETE_TITLE"), MessageBoxButtons.YesNo))
			{
				NSY.DeleteLicence(this.appId);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(DemoDlgNag));
			this.lblBanner = new Label();
			this.lblProgName = new Label();
			this.lblDemoComments = new Label();
			this.btnContinue = new Button();
			this.txtboxKey = new TextBox();
			this.btnBuy = new Button();
			this.label2 = new Label();
			this.linkDelLic = new LinkLabel();
			this.lblConnection = new Label();
			this.label1 = new Label();
			this.pbAppIcon = new PictureBox();
			((ISupportInitialize)this.pbAppIcon).BeginInit();
			this.SuspendLayout();
			componentResourceManager.ApplyResources(this.lblBanner, "S_ENTER_KEY");
			this.lblBanner.FlatStyle = FlatStyle.System;
			this.lblBanner.ForeColor = Color.Brown;
			this.lblBanner.Name = "label_0";
			componentResourceManager.ApplyResources(this.lblProgName, "lblProgName");
			this.lblProgName.FlatStyle = FlatStyle.System;
			this.lblProgName.ForeColor = SystemColors.ControlText;
			this.lblProgName.Name = "lblProgName";
			this.lblProgName.Click += new EventHandler(this.lblProgName_Click);
			componentResourceManager.ApplyResources(this.lblDemoComments, "lblDemoComments");
			this.lblDemoComments.FlatStyle = FlatStyle.System;
			this.lblDemoComments.ForeColor = SystemColors.ControlText;
			this.lblDemoComments.Name = "lblDemoComments";
			componentResourceManager.ApplyResources(this.btnContinue, "btnContinue");
			this.btnContinue.DialogResult = DialogResult.OK;
			this.btnContinue.ForeColor = SystemColors.ControlText;
			this.btnContinue.Name = "btnContinue";
			componentResourceManager.ApplyResources(this.txtboxKey, "txtboxKey");
			this.txtboxKey.Name = "txtboxKey";
			this.txtboxKey.Validating += new CancelEventHandler(this.txtboxKey_Validating);
			componentResourceManager.ApplyResources(this.btnBuy, "btnBuy");
			this.btnBuy.ForeColor = SystemColors.ControlText;
			this.btnBuy.Name = "btnBuy";
			this.btnBuy.Click += new EventHandler(this.btnBuy_Click);
			this.label2.FlatStyle = FlatStyle.System;
			this.label2.ForeColor = SystemColors.ControlText;
			componentResourceManager.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			componentResourceManager.ApplyResources(this.linkDelLic, "linkDelLic");
			this.linkDelLic.LinkBehavior = LinkBehavior.HoverUnderline;
			this.linkDelLic.LinkColor = SystemColors.HotTrack;
			this.linkDelLic.Name = "linkDelLic";
			this.linkDelLic.TabStop = true;
			this.linkDelLic.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkDelLic_LinkClicked);
			componentResourceManager.ApplyResources(this.lblConnection, "lblConnection");
			this.lblConnection.FlatStyle = FlatStyle.System;
			this.lblConnection.ForeColor = SystemColors.ControlText;
			this.lblConnection.Name = "lblConnection";
			this.label1.FlatStyle = FlatStyle.System;
			componentResourceManager.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.pbAppIcon.Image = global::ZalriDor.Security.Res_Default.BeeLogo48_48;
			componentResourceManager.ApplyResources(this.pbAppIcon, "pbAppIcon");
			this.pbAppIcon.Name = "pbAppIcon";
			this.pbAppIcon.TabStop = false;
			base.AcceptButton = this.btnContinue;
			componentResourceManager.ApplyResources(this, "$this");
			this.BackColor = SystemColors.Control;
			this.ControlBox = false;
			base.Controls.Add(this.pbAppIcon);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.lblConnection);
			base.Controls.Add(this.linkDelLic);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.btnBuy);
			base.Controls.Add(this.txtboxKey);
			base.Controls.Add(this.btnContinue);
			base.Controls.Add(this.lblDemoComments);
			base.Controls.Add(this.lblProgName);
			base.Controls.Add(this.lblBanner);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "DemoDlgNag";
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.TopMost = true;
			((ISupportInitialize)this.pbAppIcon).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// A null icon is ignored, which keeps the logo set in InitializeComponent; otherwise the
		/// icon becomes both the picture and the window icon.
		/// </summary>
		public Icon AppIcon
		{
			set
			{
				if (value != null)
				{
					this.pbAppIcon.Image = value.ToBitmap();
					base.Icon = value;
				}
			}
		}

		private string storedKey;

		private int appId;

		private Label lblBanner;

		private Label lblProgName;

		private Button btnContinue;

		private TextBox txtboxKey;

		private Button btnBuy;

		private Label label2;

		private LinkLabel linkDelLic;

		private Label lblDemoComments;

		private Label lblConnection;

		private Label label1;

		private PictureBox pbAppIcon;

		private Container components;
	}
}
