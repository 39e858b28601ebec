/*
 * Shows the name and board image of a TileNode. Item must be set before the form loads, since
 * FormLoaded reads it directly. The OK and Close buttons return DialogResult OK and Cancel, and
 * Enter and Escape trigger them.
 */
#region References
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
#endregion
namespace A
{
    public class VoicePackDownloadDialog : Form
    {
        private TileNode item;
        private IContainer components;
        private FlatButton closeButton;
        private Label label1;
        private Label label2;
        private FlatButton okButton;
        private PictureBox boardPicture;
        private Label nameLabel;

        public VoicePackDownloadDialog()
        {
            this.InitializeComponent();
        }


        public TileNode Item
        {
            get { return this.item; }
            set { this.item = value; }
        }


        private void CloseButtonClick(object sender, EventArgs e)
        {
            this.Close();
        }


        private void FormLoaded(object sender, EventArgs e)
        {
            // Reads Item with no null check, so a dialog shown without an Item throws here.
            this.nameLabel.Text = this.Item.DisplayName;
            this.boardPicture.Image = this.Item.BoardImage;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(VoicePackDownloadDialog));
            this.closeButton = new FlatButton();
            this.label1 = new Label();
            this.label2 = new Label();
            this.okButton = new FlatButton();
            this.boardPicture = new PictureBox();
            this.nameLabel = new Label();
            ((ISupportInitialize)this.boardPicture).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.closeButton, SJ.MY(7599));
            this.closeButton.BorderColor = Color.FromArgb(80, 80, 80);
            this.closeButton.BorderRoundSize = 3;
            this.closeButton.BorderThickness = 2;
            this.closeButton.CheckBoxMode = false;
            this.closeButton.Checked = false;
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.ForeColor = Color.Silver;
            this.closeButton.HighlightColor = Color.FromArgb(50, 75, 100);
            this.closeButton.Name = SJ.MY(7599);
            this.closeButton.PrimaryImage = null;
            this.closeButton.SecondaryImage = null;
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new EventHandler(this.CloseButtonClick);
            resources.ApplyResources(this.label1, SJ.MY(193));
            this.label1.FlatStyle = FlatStyle.System;
            this.label1.ForeColor = Color.White;
            this.label1.Name = SJ.MY(193);
            resources.ApplyResources(this.label2, SJ.MY(27454));
            this.label2.FlatStyle = FlatStyle.System;
            this.label2.ForeColor = Color.White;
            this.label2.Name = SJ.MY(27454);
            resources.ApplyResources(this.okButton, SJ.MY(64774));
            this.okButton.BorderColor = Color.FromArgb(80, 80, 80);
            this.okButton.BorderRoundSize = 3;
            this.okButton.BorderThickness = 2;
            this.okButton.CheckBoxMode = false;
            this.okButton.Checked = false;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.ForeColor = Color.Silver;
            this.okButton.HighlightColor = Color.FromArgb(50, 75, 100);
            this.okButton.Name = SJ.MY(64774);
            this.okButton.PrimaryImage = null;
            this.okButton.SecondaryImage = null;
            this.okButton.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.boardPicture, SJ.MY(64795));
            this.boardPicture.Name = SJ.MY(64795);
            this.boardPicture.TabStop = false;
            resources.ApplyResources(this.nameLabel, SJ.MY(64816));
            this.nameLabel.ForeColor = Color.White;
            this.nameLabel.Name = SJ.MY(64816);
            base.AcceptButton = this.okButton;
            resources.ApplyResources(this, SJ.MY(353));
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            base.CancelButton = this.closeButton;
            base.ControlBox = false;
            base.Controls.Add(this.nameLabel);
            base.Controls.Add(this.boardPicture);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.closeButton);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = SJ.MY(64843);
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.Load += new EventHandler(this.FormLoaded);
            ((ISupportInitialize)this.boardPicture).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
