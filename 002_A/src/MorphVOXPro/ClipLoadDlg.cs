/*
 * Shows a fixed dialog with a static label, a progress label and a black-framed picture that stays
 * on top and centers on its parent when loaded. Callers update the message and image through the
 * write-only properties.
 */
namespace MorphVOXPro
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public sealed class ClipLoadDlg : Form
    {
        private Label label1;
        private Label lblProgress;
        private PictureBox pictureAlias;
        private Container components;

        public ClipLoadDlg()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Write-only; each assignment replaces the whole progress label text.
        /// </summary>
        public string ProgressText
        {
            set
            {
                this.lblProgress.Text = value;
            }
        }

        public Image Picture
        {
            set
            {
                this.pictureAlias.Image = value;
            }
        }

        /// <summary>
        /// Releases the component container only on explicit disposal, not during finalization.
        /// </summary>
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ClipLoadDlg));
            this.label1 = new Label();
            this.lblProgress = new Label();
            this.pictureAlias = new PictureBox();
            ((ISupportInitialize)this.pictureAlias).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = FlatStyle.System;
            this.label1.Name = "label1";
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.FlatStyle = FlatStyle.System;
            this.lblProgress.Name = "lblProgress";
            resources.ApplyResources(this.pictureAlias, "pictureAlias");
            this.pictureAlias.BackColor = Color.Black;
            this.pictureAlias.BorderStyle = BorderStyle.FixedSingle;
            this.pictureAlias.Name = "pictureAlias";
            this.pictureAlias.TabStop = false;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.pictureAlias);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClipLoadDlg";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new EventHandler(this.ClipLoadDlg_Load);
            ((ISupportInitialize)this.pictureAlias).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
            ldr.a.load_resources(this);
        }

        /// <summary>
        /// Centering runs at Load, so the parent must already be set when the dialog is shown.
        /// </summary>
        private void ClipLoadDlg_Load(object sender, EventArgs e)
        {
            this.CenterToParent();
        }
    }
}
