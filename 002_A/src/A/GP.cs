/*
 * Shows the product's version and current license state in a fixed dialog, with a few actions
 * around it. The constructor builds the controls and writes a three-part version. It then fills
 * the status box and the type label from one call to GetLicenseStatus. That method reads the
 * license record for the product code and picks its texts by the record's status. Event handlers
 * close the form, open the JP dialog modally, pass the stored web address or a mail target to
 * ShellHelper, and delete the license after the user confirms.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.Security.Client.Helpers;

namespace A
{
    /// <summary>
    /// A form for showing detailed information about the license of this software.
    /// </summary>
    public class GP : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox frameGroupBox;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label licenseTypeLabel;
        private System.Windows.Forms.TextBox licenseStatusTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button systemInfoButton;
        private Label infoLabel1;
        private System.Windows.Forms.LinkLabel webLink;
        private System.Windows.Forms.LinkLabel deleteLicenseLink;
        private Label infoLabel2;
        private Label infoLabel3;
        private Label infoLabel4;
        private LinkLabel aboutLink;
        private Label hiddenLabel;
        private System.Windows.Forms.PictureBox logoPictureBox;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Passed to ShellHelper.ShowVersionedMessage when the web link is clicked; it is set once,
        /// when the form is created.
        /// </summary>
        private String webAddress = SJ.MY(824);

        public GP()
        {
            this.InitializeComponent();
            String[] versionParts = Application.ProductVersion.Split(new char[] { '.' });
            versionLabel.Text = Application.ProductName + SJ.MY(772) + versionParts[0] + SJ.MY(873) + versionParts[1] + SJ.MY(873) + versionParts[2];

            // The label is laid out by the designer code but is hidden as soon as the form is
            // built.
            hiddenLabel.Visible = false;

            String description;
            // The returned status text goes in the read-only box and the out description becomes
            // the label text. Both are read once here, so a later license change shows only in a
            // new form.
            licenseStatusTextBox.Text = this.GetLicenseStatus(SingleInstance.ProductCode, out description);
            licenseTypeLabel.Text = description;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called to get the current status of the license/trial
        /// </summary>
        /// <param name="product">the product whose license is read</param>
        /// <param name="description">The description of the license/trial in the second textbox</param>
        /// <returns>the status text</returns>
        public String GetLicenseStatus(int product, out String description)
        {
            SSY licenseInfo = NSY.MY(product);
            String format = String.Empty;
            // Both stay empty for a status the switch does not list, and the form then shows blank
            // text.
            description = String.Empty;

            // Splits the remaining minutes into whole days, hours and minutes with truncating
            // casts: 1500 minutes gives 1 day (1500 / 1440), 1 hour ((1500 - 1440) / 60) and 0
            // minutes.
            Int32 DaysLeft = (Int32)(licenseInfo.MinutesLeft / 60d / 24d);
            Int32 HoursLeft = (Int32)((licenseInfo.MinutesLeft - DaysLeft * 24 * 60) / 60d);
            Int32 MinutesLeft = licenseInfo.MinutesLeft - (DaysLeft * 24 * 60) - (HoursLeft * 60);

            switch (licenseInfo.Status)
            {
                case PSY.Activated:
                    description = MorphVOXPro.MyResources.ABOUT_LIC_TO;
                    // License Status
                    format = String.Format(MorphVOXPro.MyResources.ABOUT_LIC_USER, licenseInfo.User);
                    // A timed activation adds SJ.MY(399) after the user line, before the line
                    // break.
                    if (YSY.Timed == licenseInfo.ActType)
                    {
                        format += SJ.MY(399);
                    }
                    format += Environment.NewLine;
                    break;
                case PSY.NotConnected:
                // Both states share one branch: the user name, then SJ.MY(408), then the
                // not-connected text.
                case PSY.Offline:
                    description = MorphVOXPro.MyResources.ABOUT_EXPIRED;
                    format = licenseInfo.User + SJ.MY(408) + MorphVOXPro.MyResources.ABOUT_NOTCONNECTED;
                    break;
                case PSY.Trial:
                    description = MorphVOXPro.MyResources.ABOUT_TRIAL;
                    format = String.Format(MorphVOXPro.MyResources.ABOUT_DAYSLEFT, DaysLeft, HoursLeft, MinutesLeft);
                    break;
                case PSY.Expired:
                    // An expired trial keeps the trial description and replaces the countdown with
                    // a fixed text.
                    description = MorphVOXPro.MyResources.ABOUT_TRIAL;
                    format = MorphVOXPro.MyResources.ABOUT_EXPIRED2;
                    break;
                case PSY.Subscription:
                    description = MorphVOXPro.MyResources.ABOUT_NEEDSACTIVATE;
                    // A subscription shows the same day, hour and minute countdown as a trial,
                    // under the needs-activation description.
                    format = String.Format(MorphVOXPro.MyResources.ABOUT_DAYSLEFT, DaysLeft, HoursLeft, MinutesLeft);
                    break;
            }

            return format;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Setup the windows form details
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GP));
            this.frameGroupBox = new System.Windows.Forms.GroupBox();
            this.versionLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.licenseTypeLabel = new System.Windows.Forms.Label();
            this.licenseStatusTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.systemInfoButton = new System.Windows.Forms.Button();
            this.infoLabel1 = new System.Windows.Forms.Label();
            this.webLink = new System.Windows.Forms.LinkLabel();
            this.deleteLicenseLink = new System.Windows.Forms.LinkLabel();
            this.infoLabel2 = new System.Windows.Forms.Label();
            this.infoLabel3 = new System.Windows.Forms.Label();
            this.infoLabel4 = new System.Windows.Forms.Label();
            this.aboutLink = new System.Windows.Forms.LinkLabel();
            this.hiddenLabel = new System.Windows.Forms.Label();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // frameGroupBox
            // 
            resources.ApplyResources(this.frameGroupBox, SJ.MY(413));
            this.frameGroupBox.Name = SJ.MY(413);
            this.frameGroupBox.TabStop = false;
            // 
            // versionLabel
            // 
            resources.ApplyResources(this.versionLabel, SJ.MY(442));
            this.versionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.versionLabel.Name = SJ.MY(442);
            this.versionLabel.DoubleClick += new System.EventHandler(this.versionLabel_DoubleClick);
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, SJ.MY(475));
            this.titleLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.titleLabel.Name = SJ.MY(475);
            // 
            // licenseTypeLabel
            // 
            resources.ApplyResources(this.licenseTypeLabel, SJ.MY(504));
            this.licenseTypeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.licenseTypeLabel.Name = SJ.MY(504);
            // 
            // licenseStatusTextBox
            // 
            this.licenseStatusTextBox.AcceptsReturn = true;
            resources.ApplyResources(this.licenseStatusTextBox, SJ.MY(529));
            this.licenseStatusTextBox.Name = SJ.MY(529);
            this.licenseStatusTextBox.ReadOnly = true;
            this.licenseStatusTextBox.TabStop = false;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, SJ.MY(129));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = SJ.MY(129);
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // systemInfoButton
            // 
            resources.ApplyResources(this.systemInfoButton, SJ.MY(550));
            this.systemInfoButton.Name = SJ.MY(550);
            this.systemInfoButton.Click += new System.EventHandler(this.systemInfoButton_Click);
            // 
            // infoLabel1
            // 
            resources.ApplyResources(this.infoLabel1, SJ.MY(569));
            this.infoLabel1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.infoLabel1.Name = SJ.MY(569);
            // 
            // webLink
            // 
            resources.ApplyResources(this.webLink, SJ.MY(594));
            this.webLink.Name = SJ.MY(594);
            this.webLink.TabStop = true;
            this.webLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.webLink_LinkClicked);
            // 
            // deleteLicenseLink
            // 
            resources.ApplyResources(this.deleteLicenseLink, SJ.MY(609));
            this.deleteLicenseLink.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.deleteLicenseLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.deleteLicenseLink.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.deleteLicenseLink.Name = SJ.MY(609);
            this.deleteLicenseLink.TabStop = true;
            this.deleteLicenseLink.Click += new System.EventHandler(this.deleteLicenseLink_Click);
            // 
            // infoLabel2
            // 
            resources.ApplyResources(this.infoLabel2, SJ.MY(193));
            this.infoLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.infoLabel2.Name = SJ.MY(193);
            // 
            // infoLabel3
            // 
            resources.ApplyResources(this.infoLabel3, SJ.MY(638));
            this.infoLabel3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.infoLabel3.Name = SJ.MY(638);
            // 
            // infoLabel4
            // 
            resources.ApplyResources(this.infoLabel4, SJ.MY(657));
            this.infoLabel4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.infoLabel4.Name = SJ.MY(657);
            // 
            // aboutLink
            // 
            resources.ApplyResources(this.aboutLink, SJ.MY(682));
            this.aboutLink.Name = SJ.MY(682);
            this.aboutLink.TabStop = true;
            this.aboutLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.aboutLink_LinkClicked);
            // 
            // hiddenLabel
            // 
            resources.ApplyResources(this.hiddenLabel, SJ.MY(705));
            this.hiddenLabel.Name = SJ.MY(705);
            // 
            // logoPictureBox
            // 
            resources.ApplyResources(this.logoPictureBox, SJ.MY(730));
            this.logoPictureBox.BackColor = System.Drawing.Color.Black;
            this.logoPictureBox.Name = SJ.MY(730);
            this.logoPictureBox.TabStop = false;
            // 
            // GP
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, SJ.MY(353));
            this.ControlBox = false;
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.hiddenLabel);
            this.Controls.Add(this.aboutLink);
            this.Controls.Add(this.infoLabel4);
            this.Controls.Add(this.webLink);
            this.Controls.Add(this.infoLabel3);
            this.Controls.Add(this.infoLabel2);
            this.Controls.Add(this.deleteLicenseLink);
            this.Controls.Add(this.licenseStatusTextBox);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.infoLabel1);
            this.Controls.Add(this.systemInfoButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.licenseTypeLabel);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.frameGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = SJ.MY(755);
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void systemInfoButton_Click(object sender, System.EventArgs e)
        {
            // The using block disposes the dialog once ShowDialog returns. JP gathers its
            // information in its constructor, so each click collects it afresh.
            using (JP systemInfo = new JP())
            {
                systemInfo.ShowDialog(this);
            }
        }

        #endregion

        // OK closes the window also where it is shown without a modal loop (the tools menu keeps one open)
        private void okButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        // click on the web link, go there
        private void webLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShellHelper.ShowVersionedMessage(this, this.webAddress);
        }

        // delete the license
        private void deleteLicenseLink_Click(object sender, EventArgs e)
        {
            // Only a Yes answer deletes the license; the status text in this form is not reread
            // afterwards.
            if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(this, MorphVOXPro.MyResources.DELETELICENSE_TEXT, MorphVOXPro.MyResources.DELETELICENSE_TITLE, MessageBoxButtons.YesNo))
            {
                NSY.DeleteLicence(SingleInstance.ProductCode); // blow away license
            }
        }

        // version double clicked -- show the full version
        private void versionLabel_DoubleClick(object sender, System.EventArgs e)
        {
            // Replaces the three-part version with the whole ProductVersion; nothing switches it
            // back while the form is open.
            versionLabel.Text = Application.ProductName + SJ.MY(772) + Application.ProductVersion;
        }

        #region Private Methods

        private void aboutLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Hands SJ.MY(775) to ShellHelper.LaunchMail, with this form as owner.
            ShellHelper.LaunchMail(this, SJ.MY(775));
        }

        #endregion
    }
}
