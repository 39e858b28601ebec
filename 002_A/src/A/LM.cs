/*
	custom alert sound dialog
*/

using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;

using System.ComponentModel;

namespace A
{
    /// <summary>
    /// Dialog that gathers a sound file, optional friendly name, description and icon; the caller
    /// reads them back through the properties after it closes.
    /// </summary>
    public class LM : System.Windows.Forms.Form
    {
        private string iconFile;
        private string soundFile;
        private string soundName;
        private string description;
        private System.ComponentModel.Container components;

        private QM okButton;
        private QM cancelButton;
        private System.Windows.Forms.TextBox SoundFileText;
        private QM SoundFileButton;
        private System.Windows.Forms.OpenFileDialog SoundFileDialog;
        private System.Windows.Forms.Label DescriptionLabel;
        private QM IconSelectButton;
        private System.Windows.Forms.OpenFileDialog IconFileDialog;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.TextBox DescriptionText;
        private System.Windows.Forms.Label FriendlyName;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.TextBox FriendlyNameText;
        public LM()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        public string IconFile
        {
            get
            {
                return iconFile;
            }
            set
            {
                iconFile = value;
            }
        }
        public string SoundFile
        {
            get
            {
                return soundFile;
            }
            set
            {
                soundFile = value;
            }
        }
        public string SoundName
        {
            get
            {
                return soundName;
            }
            set
            {
                soundName = value;
            }
        }
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }
        /// <summary>
        /// Icon browse: opens in the folder stored in MJ.UN.RC and writes the chosen folder back so
        /// the next browse starts there. If the image fails to load, the embedded default is shown
        /// and IconFile keeps its previous value.
        /// </summary>
        void button1_Click(object sender, System.EventArgs e)
        {
            this.IconFileDialog.InitialDirectory = MJ.UN.RC;
            if (this.IconFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                MJ.UN.RC = System.IO.Path.GetDirectoryName(this.IconFileDialog.FileName);
                try
                {
                    // Image.FromFile keeps the file open while its image lives, and the copy is
                    // an image separate from that file.
                    using (System.Drawing.Image loaded = System.Drawing.Image.FromFile(this.IconFileDialog.FileName))
                    {
                        this.pictureBoxIcon.Image = (System.Drawing.Image)(new Bitmap(loaded));
                    }
                    // Set only after the image has loaded, so a file that fails to load is never
                    // recorded.
                    this.IconFile = this.IconFileDialog.FileName;
                }
                catch
                {
                    // Same embedded resource the Load handler shows.
                    System.IO.Stream bitStream = Assembly.GetEntryAssembly().GetManifestResourceStream(KD.UN(114));
                    this.pictureBoxIcon.Image = (System.Drawing.Image)(new Bitmap(bitStream));
                }
            }
        }
        /// <summary>
        /// Sound browse: the filter comes from VH and the folder is remembered in MJ.UN.YC. The
        /// read-only text box and SoundFile both receive the path, and this handler is the only
        /// place in this dialog that fills them.
        /// </summary>
        void button2_Click(object sender, System.EventArgs e)
        {
            this.SoundFileDialog.InitialDirectory = MJ.UN.YC;
            VH customSoundHelper = new VH();
            this.SoundFileDialog.Filter = customSoundHelper.GetOpenFilterList();
            this.SoundFileDialog.ShowHelp = true;
            if (this.SoundFileDialog.ShowDialog(this) == DialogResult.OK)
            {

                MJ.UN.YC = System.IO.Path.GetDirectoryName(this.SoundFileDialog.FileName);
                this.SoundFileText.Text = this.SoundFileDialog.FileName;
                this.SoundFile = this.SoundFileDialog.FileName;
            }
        }
        /// <summary>
        /// Click handler of the button carrying the OK result. With a sound file it sets SoundName
        /// to the friendly name, or to the file name without extension, for example
        /// C:\Sounds\ding.wav gives "ding". Description is copied in every case.
        /// </summary>
        void okButton_Click(object sender, System.EventArgs e)
        {
            if (this.SoundFileText.Text.Length > 0)
            {
                if (FriendlyNameText.Text.Length > 0)
                {
                    SoundName = FriendlyNameText.Text;
                }
                else
                {	// set soundName to strip name off of file path
                    SoundName = Path.GetFileNameWithoutExtension(SoundFile);
                }
            }
            else
            {
                DialogResult dlgresult = BL.UN(this, IP.NEED_FILE);
                // Setting None cancels the close that the button's OK result would otherwise
                // cause, keeping the dialog open until a file is chosen.
                DialogResult = DialogResult.None;
            }
            Description = this.DescriptionText.Text;
        }
        /// <summary>
        /// Shows the embedded default icon each time the dialog loads, before any icon is chosen.
        /// </summary>
        void DialogAlertLoad(object sender, System.EventArgs e)
        {
            System.IO.Stream bitStream = Assembly.GetEntryAssembly().GetManifestResourceStream(KD.UN(114));
            this.pictureBoxIcon.Image = (System.Drawing.Image)(new Bitmap(bitStream));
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
        /// Designer-style setup; control names and resource keys all come from KD.UN.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LM));
            this.okButton = new QM();
            this.cancelButton = new QM();
            this.SoundFileText = new System.Windows.Forms.TextBox();
            this.SoundFileButton = new QM();
            this.SoundFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.DescriptionLabel = new System.Windows.Forms.Label();
            this.IconSelectButton = new QM();
            this.IconFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.DescriptionText = new System.Windows.Forms.TextBox();
            this.FriendlyName = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.FriendlyNameText = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, KD.UN(223));
            this.okButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.okButton.BorderRoundSize = 3;
            this.okButton.BorderThickness = 2;
            this.okButton.CheckBoxMode = false;
            this.okButton.UN = false;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.okButton.ForeColor = System.Drawing.Color.Silver;
            this.okButton.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(75)))), ((int)(((byte)(100)))));
            this.okButton.Name = KD.UN(223);
            this.okButton.PrimaryImage = null;
            this.okButton.SecondaryImage = null;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, KD.UN(242));
            this.cancelButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.cancelButton.BorderRoundSize = 3;
            this.cancelButton.BorderThickness = 2;
            this.cancelButton.CheckBoxMode = false;
            this.cancelButton.UN = false;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cancelButton.ForeColor = System.Drawing.Color.Silver;
            this.cancelButton.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(75)))), ((int)(((byte)(100)))));
            this.cancelButton.Name = KD.UN(242);
            this.cancelButton.PrimaryImage = null;
            this.cancelButton.SecondaryImage = null;
            this.cancelButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // SoundFileText
            // 
            resources.ApplyResources(this.SoundFileText, KD.UN(253));
            this.SoundFileText.Name = KD.UN(253);
            this.SoundFileText.ReadOnly = true;
            // 
            // SoundFileButton
            // 
            resources.ApplyResources(this.SoundFileButton, KD.UN(268));
            this.SoundFileButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.SoundFileButton.BorderRoundSize = 3;
            this.SoundFileButton.BorderThickness = 2;
            this.SoundFileButton.CheckBoxMode = false;
            this.SoundFileButton.UN = false;
            this.SoundFileButton.ForeColor = System.Drawing.Color.Silver;
            this.SoundFileButton.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(75)))), ((int)(((byte)(100)))));
            this.SoundFileButton.Name = KD.UN(268);
            this.SoundFileButton.PrimaryImage = null;
            this.SoundFileButton.SecondaryImage = null;
            this.SoundFileButton.Click += new System.EventHandler(this.button2_Click);
            // 
            // IconFileDialog
            // 
            resources.ApplyResources(this.IconFileDialog, KD.UN(283));
            // 
            // DescriptionLabel
            // 
            resources.ApplyResources(this.DescriptionLabel, KD.UN(306));
            this.DescriptionLabel.ForeColor = System.Drawing.Color.White;
            this.DescriptionLabel.Name = KD.UN(306);
            // 
            // IconSelectButton
            // 
            resources.ApplyResources(this.IconSelectButton, KD.UN(319));
            this.IconSelectButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.IconSelectButton.BorderRoundSize = 3;
            this.IconSelectButton.BorderThickness = 2;
            this.IconSelectButton.CheckBoxMode = false;
            this.IconSelectButton.UN = false;
            this.IconSelectButton.ForeColor = System.Drawing.Color.Silver;
            this.IconSelectButton.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(75)))), ((int)(((byte)(100)))));
            this.IconSelectButton.Name = KD.UN(319);
            this.IconSelectButton.PrimaryImage = null;
            this.IconSelectButton.SecondaryImage = null;
            this.IconSelectButton.Click += new System.EventHandler(this.button1_Click);
            // 
            // SoundFileDialog
            // 
            resources.ApplyResources(this.SoundFileDialog, KD.UN(334));
            // 
            // pictureBoxIcon
            // 
            resources.ApplyResources(this.pictureBoxIcon, KD.UN(361));
            this.pictureBoxIcon.Name = KD.UN(361);
            this.pictureBoxIcon.TabStop = false;
            // 
            // DescriptionText
            // 
            resources.ApplyResources(this.DescriptionText, KD.UN(374));
            this.DescriptionText.Name = KD.UN(374);
            // 
            // FriendlyName
            // 
            resources.ApplyResources(this.FriendlyName, KD.UN(403));
            this.FriendlyName.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.FriendlyName.ForeColor = System.Drawing.Color.White;
            this.FriendlyName.Name = KD.UN(403);
            // 
            // Label1
            // 
            resources.ApplyResources(this.Label1, KD.UN(432));
            this.Label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Label1.ForeColor = System.Drawing.Color.White;
            this.Label1.Name = KD.UN(432);
            // 
            // FriendlyNameText
            // 
            resources.ApplyResources(this.FriendlyNameText, KD.UN(449));
            this.FriendlyNameText.Name = KD.UN(449);
            // 
            // LM
            // 
            // The confirming button is the field named cancelButton: it carries the OK result and
            // the validation handler.
            this.AcceptButton = this.cancelButton;
            resources.ApplyResources(this, KD.UN(466));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.CancelButton = this.okButton;
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.FriendlyNameText);
            this.Controls.Add(this.DescriptionText);
            this.Controls.Add(this.FriendlyName);
            this.Controls.Add(this.pictureBoxIcon);
            this.Controls.Add(this.IconSelectButton);
            this.Controls.Add(this.DescriptionLabel);
            this.Controls.Add(this.SoundFileButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.SoundFileText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = KD.UN(477);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogAlertLoad);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
