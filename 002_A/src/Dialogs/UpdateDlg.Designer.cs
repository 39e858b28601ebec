namespace Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    public class UpdateDlg : Form
    {
        private Button btnOK = null;
        private Button btnUpdate = null;
        private IContainer components = null;
        private Label lblInstructions;
        private Label lblVersion;
        private PictureBox picBanner;
        private TextBox txtNotes;
        private Label lblExtra;
        private CheckBox chkAutoCheck;
        private string clickUrl = string.Empty;

        public UpdateDlg()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateDlg));
            this.btnOK = new Button();
            this.btnUpdate = new Button();
            this.picBanner = new PictureBox();
            this.lblInstructions = new Label();
            this.lblVersion = new Label();
            this.txtNotes = new TextBox();
            this.lblExtra = new Label();
            this.chkAutoCheck = new CheckBox();
            ((ISupportInitialize)(this.picBanner)).BeginInit();
            this.SuspendLayout();

            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;

            this.btnUpdate.AccessibleDescription = null;
            this.btnUpdate.AccessibleName = null;
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.BackgroundImage = null;
            this.btnUpdate.DialogResult = DialogResult.Yes;
            this.btnUpdate.Font = null;
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;

            this.picBanner.AccessibleDescription = null;
            this.picBanner.AccessibleName = null;
            resources.ApplyResources(this.picBanner, "picBanner");
            this.picBanner.BackgroundImage = null;
            this.picBanner.Cursor = Cursors.Hand;
            this.picBanner.Font = null;
            this.picBanner.ImageLocation = null;
            this.picBanner.Name = "picBanner";
            this.picBanner.TabStop = false;
            this.picBanner.Click += new EventHandler(this.picBanner_Click);

            this.lblInstructions.AccessibleDescription = null;
            this.lblInstructions.AccessibleName = null;
            resources.ApplyResources(this.lblInstructions, "lblInstructions");
            this.lblInstructions.Name = "lblInstructions";

            this.lblVersion.AccessibleDescription = null;
            this.lblVersion.AccessibleName = null;
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Font = null;
            this.lblVersion.Name = "lblVersion";

            resources.ApplyResources(this.txtNotes, "txtNotes");
            this.txtNotes.Multiline = true;
            this.txtNotes.ReadOnly = true;
            this.txtNotes.ScrollBars = ScrollBars.Vertical;
            this.txtNotes.Name = "txtNotes";

            resources.ApplyResources(this.lblExtra, "lblExtra");
            this.lblExtra.Name = "lblExtra";

            resources.ApplyResources(this.chkAutoCheck, "chkAutoCheck");
            this.chkAutoCheck.Name = "chkAutoCheck";

            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btnOK;
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.txtNotes);
            this.Controls.Add(this.lblExtra);
            this.Controls.Add(this.chkAutoCheck);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.picBanner);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnOK);
            this.Font = null;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateDlg";
            this.ShowIcon = false;
            this.TopMost = true;
            ((ISupportInitialize)(this.picBanner)).EndInit();
            this.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
        }

        private void picBanner_Click(object sender, EventArgs e)
        {
            if (this.clickUrl.Length > 0)
            {
                A.ShellHelper.ShowMessage(this, this.clickUrl);
            }
        }

        public string Version
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.lblInstructions.Text = string.Empty;
                    this.lblVersion.Text = string.Empty;
                }
                else
                {
                    this.lblVersion.Text = string.Format(this.lblVersion.Text, value);
                }
            }
        }

        public string Notes
        {
            set { this.txtNotes.Text = value; }
        }

        public string Extra
        {
            set { this.lblExtra.Text = value; }
        }

        public bool CheckAutomatically
        {
            get { return this.chkAutoCheck.Checked; }
            set { this.chkAutoCheck.Checked = value; }
        }

        public string BannerUrl
        {
            set
            {
                try
                {
                    if (value.Length > 0)
                    {
                        this.picBanner.Load(value);
                    }
                }
                catch
                {
                }
            }
        }

        public string ClickUrl
        {
            set
            {
                if (value.Length > 0)
                {
                    this.clickUrl = value;
                }
                else
                {
                    this.clickUrl = "http://www.vendor.example";
                }
            }
        }
    }
}
