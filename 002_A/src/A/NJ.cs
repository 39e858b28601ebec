/*
 * Hosts a preferences tab control in a fixed dialog with a navigation link and OK, Cancel and
 * Reset buttons. On load the form hands itself to the tab control and shows the page held in UN,
 * and the link shows that same page again. OK asks the tab control to persist before the OK
 * DialogResult closes the form. Reset acts only after a Yes confirmation, and Help shows an
 * offline message when the help call throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// Summary description for Preferences.
	/// </summary>
	public class NJ : System.Windows.Forms.Form
	{
		/// <summary>
		/// When true, the next close attempt is cancelled and the flag is cleared, so only one
		/// close is blocked.
		/// </summary>
		private bool cancelClose;
		private TE currentPage;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Panel contentPanel;
		private System.Windows.Forms.Panel navigationPanel;
		private System.Windows.Forms.Panel pagePanel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private LK prefTabControl;
		private System.Windows.Forms.LinkLabel pageLink;
		private System.Windows.Forms.Button resetButton;

		private System.ComponentModel.Container components;
		
		
		public NJ()
		{
			InitializeComponent();

			cancelClose = false;
		}

		public SN Settings
		{
			set 
			{
			}
		}

		public TE UN
		{
			get
			{
				return currentPage;
			}
			set
			{
				currentPage = value;
			}
		}

		private void NJ_Load(object sender, System.EventArgs e)
		{
			prefTabControl.UN = this;
			ShowCurrentPage();
		}


		private void ShowCurrentPage()
		{
			ResetPages();

			// Any value other than TE.UN leaves the tab control disabled by ResetPages.
			switch (currentPage)
			{
				case TE.UN:
					ShowPreferencesPage();
					break;
			}
		}
		private void ResetPages()
		{
			pageLink.LinkVisited = false;
			prefTabControl.Enabled = false;
		}
		private void OnPageLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ShowPreferencesPage();
		}
		private void ShowPreferencesPage()
		{
			// Resetting first means the enable and visited-link steps always start from the
			// disabled state.
			ResetPages();
			prefTabControl.Enabled = true;
			prefTabControl.BringToFront();
			pageLink.LinkVisited = true;
			currentPage = TE.UN;
			prefTabControl.Focus();
		}
		private void OnOkClick(object sender, System.EventArgs e)
		{
			prefTabControl.DoPersist();
		}


		private void NJ_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (cancelClose)
			{
				e.Cancel = true;
				cancelClose = false;
			}
		}

		private void NJ_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{
			try 
			{
				IF.NN(this, "Preferences");
			
			}
			catch
			{
				DialogResult result = MessageBox.Show(this, IP.OFFLINE_TEXT, IP.OFFLINE_TITLE);
			}
			
			// Marking the event handled in both branches stops the request from being passed on to
			// parent controls.
			e.Handled = true;
		}

		private void OnResetClick(object sender, System.EventArgs e)
		{
			if (DialogResult.Yes == MessageBox.Show(this, IP.RESETPREFS_TEXT, IP.RESETPREFS_TITLE, MessageBoxButtons.YesNo))
			{
				prefTabControl.NN();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
				components.Dispose();
			
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NJ));
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.resetButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.pagePanel = new System.Windows.Forms.Panel();
			this.navigationPanel = new System.Windows.Forms.Panel();
			this.pageLink = new System.Windows.Forms.LinkLabel();
			this.prefTabControl = new A.LK();
			this.buttonPanel.SuspendLayout();
			this.contentPanel.SuspendLayout();
			this.pagePanel.SuspendLayout();
			this.navigationPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.resetButton);
			this.buttonPanel.Controls.Add(this.okButton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			resources.ApplyResources(this.buttonPanel, "olkPanel2");
			this.buttonPanel.Name = "olkPanel2";
			// 
			// resetButton
			// 
			resources.ApplyResources(this.resetButton, "olkButton61");
			this.resetButton.Name = "olkButton61";
			this.resetButton.UseVisualStyleBackColor = true;
			this.resetButton.Click += new System.EventHandler(this.OnResetClick);
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "olkButton4");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "olkButton4";
			this.okButton.Click += new System.EventHandler(this.OnOkClick);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "olkButton3");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "olkButton3";
			// 
			// contentPanel
			// 
			this.contentPanel.Controls.Add(this.pagePanel);
			this.contentPanel.Controls.Add(this.navigationPanel);
			resources.ApplyResources(this.contentPanel, "olkPanel1");
			this.contentPanel.Name = "olkPanel1";
			// 
			// pagePanel
			// 
			this.pagePanel.Controls.Add(this.prefTabControl);
			resources.ApplyResources(this.pagePanel, "olkPanel3");
			this.pagePanel.Name = "olkPanel3";
			// 
			// navigationPanel
			// 
			this.navigationPanel.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.navigationPanel, "olkPanel4");
			this.navigationPanel.Controls.Add(this.pageLink);
			this.navigationPanel.Name = "olkPanel4";
			// 
			// pageLink
			// 
			this.pageLink.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
			this.pageLink.BackColor = System.Drawing.Color.Transparent;
			this.pageLink.DisabledLinkColor = System.Drawing.Color.WhiteSmoke;
			this.pageLink.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.pageLink, "olkLinkLabel1");
			this.pageLink.ForeColor = System.Drawing.Color.WhiteSmoke;
			this.pageLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.pageLink.LinkColor = System.Drawing.Color.WhiteSmoke;
			this.pageLink.Name = "olkLinkLabel1";
			this.pageLink.TabStop = true;
			this.pageLink.VisitedLinkColor = System.Drawing.Color.PaleGoldenrod;
			this.pageLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnPageLinkClicked);
			// 
			// prefTabControl
			// 
			resources.ApplyResources(this.prefTabControl, "prefTabControl1");
			this.prefTabControl.Name = "prefTabControl1";
			this.prefTabControl.UN = null;
			// 
			// NJ
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.buttonPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "olkFormPrefs";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.NJ_Closing);
			this.Load += new System.EventHandler(this.NJ_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.NJ_HelpRequested);
			this.buttonPanel.ResumeLayout(false);
			this.contentPanel.ResumeLayout(false);
			this.pagePanel.ResumeLayout(false);
			this.navigationPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
