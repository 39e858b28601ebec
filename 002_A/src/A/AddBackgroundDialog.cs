/*
 * Collects a file path, an optional title and description, and an optional image for a new
 * background. The caller reads them back through the four properties after the form closes. The
 * browse button fills a read-only box with a path chosen in a file dialog filtered by
 * FileFormatHandler. The image button previews a chosen picture and falls back to an embedded
 * default. OK accepts only when a path is present, and both pickers store their last folder in
 * AppPreferences so the next dialog reopens there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace A
{
    public class AddBackgroundDialog : Form
    {
        /// <summary>
        /// Set by OnOKClick from the read-only path box, so it holds whatever the browse dialog
        /// last returned.
        /// </summary>
        private string m_FileName;
        public string FileName
        {
            get
            {
                return m_FileName;
            } 

            set
            {
                m_FileName = value;
            }
        }
        /// <summary>
        /// Set only after an image loads successfully; a failed load leaves the previous value in
        /// place.
        /// </summary>
        private string m_ImageFile;
        public string ImageFile
        {
            get
            {
                return m_ImageFile;
            }

            set
            {
                m_ImageFile = value;
            }
        }
        private string m_Title;
        public string Title
        {
            get
            {
                return m_Title;
            }

            set
            {
                m_Title = value;
            }
        }
        private string m_Description;
        public string Description
        {
            get
            {
                return m_Description;
            }

            set
            {
                m_Description = value;
            }
        }

        private IContainer components;
        private FlatButton m_ButtonImage;
        private TextBox m_DescriptionEditBox;
        private Label m_LabelDescription;
        private Label m_LabelTitle;
        private TextBox m_TitleBox;
        private FlatButton m_ButtonCancel;
        private FlatButton m_ButtonOK;
        private FlatButton m_ButtonBrowse;
        private Label m_LabelFile;
        private TextBox m_IncrementingEditBox;
        private OpenFileDialog m_ImageFileDialog;
        private OpenFileDialog m_FileDialog;
        private PictureBox m_AvatarImage;

        public AddBackgroundDialog()
        {
            InitializeComponent();
        }

        void OnBrowseClick(object sender, EventArgs e)
        {
            // Invoke runs BrowseForFile on the form's thread and returns its string. A cancelled
            // browse returns String.Empty, so the box is cleared and OK will then refuse.
            object result = Invoke(new Func<string>(BrowseForFile));
            m_IncrementingEditBox.Text = result.ToString();
        }

        private void OnImageClick(object sender, EventArgs e)
        {
            m_ImageFileDialog.InitialDirectory = AppPreferences.Instance.LastImageFindFolder;
            if (m_ImageFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                AppPreferences.Instance.LastImageFindFolder = Path.GetDirectoryName(m_ImageFileDialog.FileName);
                try
                {
                    // Copying into a new Bitmap lets the using block dispose the loaded Image,
                    // which would otherwise keep the source file locked.
                    using (Image loadedImage = Image.FromFile(m_ImageFileDialog.FileName))
                    {
                        m_AvatarImage.Image = new Bitmap(loadedImage);
                    }
                    ImageFile = m_ImageFileDialog.FileName;
                }
                catch
                {
                    // Any load failure restores the embedded default picture and leaves ImageFile
                    // unchanged.
                    Stream iconStream = Assembly.GetEntryAssembly().GetManifestResourceStream(KD.UN(114));
                    m_AvatarImage.Image = new Bitmap(iconStream);
                }
            }
        }
        private void OnOKClick(object sender, EventArgs e)
        {
            if (m_IncrementingEditBox.Text.Length > 0)
            {
                // An empty title falls back to the file name without extension, so a path ending
                // in rain.wav gives the title rain.
                Title = m_TitleBox.Text.Length > 0 ? m_TitleBox.Text : Path.GetFileNameWithoutExtension(m_IncrementingEditBox.Text);
                FileName = m_IncrementingEditBox.Text;
                Description = m_DescriptionEditBox.Text;
            }
            else
            {
                MessageBoxForm.UN(this, MorphVOXPro.MyResources.NEED_FILE);
                // The OK button carries DialogResult.OK, so resetting it to None keeps the form
                // open after the message.
                DialogResult = DialogResult.None;
            }
        }

        private void DB_Load(object sender, EventArgs e)
        {
            Stream iconStream = Assembly.GetEntryAssembly().GetManifestResourceStream(KD.UN(114));
            m_AvatarImage.Image = new Bitmap(iconStream);
        }

        private string BrowseForFile()
        {
            m_FileDialog.InitialDirectory = AppPreferences.Instance.LastAudioFindFolder;
            FileFormatHandler fileTypes = new FileFormatHandler();
            m_FileDialog.Filter = fileTypes.GetOpenFilterList();
            if (m_FileDialog.ShowDialog() == DialogResult.OK)
            {
                AppPreferences.Instance.LastAudioFindFolder = Path.GetDirectoryName(m_FileDialog.FileName);
                return m_FileDialog.FileName;
            }
            // A cancelled dialog yields an empty string and leaves LastAudioFindFolder unchanged.
            return String.Empty;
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

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddBackgroundDialog));
            this.m_ButtonImage = new FlatButton();
            this.m_DescriptionEditBox = new TextBox();
            this.m_LabelDescription = new Label();
            this.m_LabelTitle = new Label();
            this.m_TitleBox = new TextBox();
            this.m_ButtonCancel = new FlatButton();
            this.m_ButtonOK = new FlatButton();
            this.m_ButtonBrowse = new FlatButton();
            this.m_LabelFile = new Label();
            this.m_IncrementingEditBox = new TextBox();
            this.m_ImageFileDialog = new OpenFileDialog();
            this.m_FileDialog = new OpenFileDialog();
            this.m_AvatarImage = new PictureBox();
            ((ISupportInitialize)this.m_AvatarImage).BeginInit();
            this.SuspendLayout();
            // 
            // m_ButtonImage
            // 
            resources.ApplyResources(this.m_ButtonImage, KD.UN(268));
            this.m_ButtonImage.BorderColor = Color.FromArgb(80, 80, 80);
            this.m_ButtonImage.BorderRoundSize = 3;
            this.m_ButtonImage.BorderThickness = 2;
            this.m_ButtonImage.CheckBoxMode = false;
            this.m_ButtonImage.Checked = false;
            this.m_ButtonImage.ForeColor = Color.Silver;
            this.m_ButtonImage.HighlightColor = Color.FromArgb(50, 75, 100);
            this.m_ButtonImage.Name = KD.UN(268);
            this.m_ButtonImage.PrimaryImage = null;
            this.m_ButtonImage.SecondaryImage = null;
            this.m_ButtonImage.Click += new EventHandler(this.OnImageClick);
            // 
            // m_DescriptionEditBox
            // 
            resources.ApplyResources(this.m_DescriptionEditBox, KD.UN(374));
            this.m_DescriptionEditBox.Name = KD.UN(374);
            // 
            // m_LabelDescription
            // 
            resources.ApplyResources(this.m_LabelDescription, KD.UN(403));
            this.m_LabelDescription.FlatStyle = FlatStyle.System;
            this.m_LabelDescription.ForeColor = Color.White;
            this.m_LabelDescription.Name = KD.UN(403);
            // 
            // m_LabelTitle
            // 
            resources.ApplyResources(this.m_LabelTitle, KD.UN(432));
            this.m_LabelTitle.BackColor = Color.Black;
            this.m_LabelTitle.FlatStyle = FlatStyle.System;
            this.m_LabelTitle.ForeColor = Color.White;
            this.m_LabelTitle.Name = KD.UN(432);
            // 
            // m_TitleBox
            // 
            resources.ApplyResources(this.m_TitleBox, KD.UN(449));
            this.m_TitleBox.Name = KD.UN(449);
            // 
            // m_ButtonCancel
            // 
            resources.ApplyResources(this.m_ButtonCancel, KD.UN(223));
            this.m_ButtonCancel.BorderColor = Color.FromArgb(80, 80, 80);
            this.m_ButtonCancel.BorderRoundSize = 3;
            this.m_ButtonCancel.BorderThickness = 2;
            this.m_ButtonCancel.CheckBoxMode = false;
            this.m_ButtonCancel.Checked = false;
            this.m_ButtonCancel.DialogResult = DialogResult.Cancel;
            this.m_ButtonCancel.ForeColor = Color.Silver;
            this.m_ButtonCancel.HighlightColor = Color.FromArgb(50, 75, 100);
            this.m_ButtonCancel.Name = KD.UN(223);
            this.m_ButtonCancel.PrimaryImage = null;
            this.m_ButtonCancel.SecondaryImage = null;
            // 
            // m_ButtonOK
            // 
            resources.ApplyResources(this.m_ButtonOK, KD.UN(242));
            this.m_ButtonOK.BorderColor = Color.FromArgb(80, 80, 80);
            this.m_ButtonOK.BorderRoundSize = 3;
            this.m_ButtonOK.BorderThickness = 2;
            this.m_ButtonOK.CheckBoxMode = false;
            this.m_ButtonOK.Checked = false;
            this.m_ButtonOK.DialogResult = DialogResult.OK;
            this.m_ButtonOK.ForeColor = Color.Silver;
            this.m_ButtonOK.HighlightColor = Color.FromArgb(50, 75, 100);
            this.m_ButtonOK.Name = KD.UN(242);
            this.m_ButtonOK.PrimaryImage = null;
            this.m_ButtonOK.SecondaryImage = null;
            this.m_ButtonOK.Click += new EventHandler(this.OnOKClick);
            // 
            // m_ButtonBrowse
            // 
            resources.ApplyResources(this.m_ButtonBrowse, KD.UN(319));
            this.m_ButtonBrowse.BorderColor = Color.FromArgb(80, 80, 80);
            this.m_ButtonBrowse.BorderRoundSize = 3;
            this.m_ButtonBrowse.BorderThickness = 2;
            this.m_ButtonBrowse.CheckBoxMode = false;
            this.m_ButtonBrowse.Checked = false;
            this.m_ButtonBrowse.ForeColor = Color.Silver;
            this.m_ButtonBrowse.HighlightColor = Color.FromArgb(50, 75, 100);
            this.m_ButtonBrowse.Name = KD.UN(319);
            this.m_ButtonBrowse.PrimaryImage = null;
            this.m_ButtonBrowse.SecondaryImage = null;
            this.m_ButtonBrowse.Click += new EventHandler(this.OnBrowseClick);
            // 
            // m_LabelFile
            // 
            resources.ApplyResources(this.m_LabelFile, KD.UN(306));
            this.m_LabelFile.ForeColor = Color.White;
            this.m_LabelFile.Name = KD.UN(306);
            // 
            // m_IncrementingEditBox
            // 
            resources.ApplyResources(this.m_IncrementingEditBox, KD.UN(253));
            this.m_IncrementingEditBox.Name = KD.UN(253);
            this.m_IncrementingEditBox.ReadOnly = true;
            // 
            // m_ImageFileDialog
            // 
            resources.ApplyResources(this.m_ImageFileDialog, KD.UN(283));
            // 
            // m_FileDialog
            // 
            resources.ApplyResources(this.m_FileDialog, KD.UN(78741));
            this.m_FileDialog.FilterIndex = 0;
            // 
            // m_AvatarImage
            // 
            resources.ApplyResources(this.m_AvatarImage, KD.UN(361));
            this.m_AvatarImage.Name = KD.UN(361);
            this.m_AvatarImage.TabStop = false;
            // 
            // DB
            // 
            this.AcceptButton = this.m_ButtonOK;
            resources.ApplyResources(this, KD.UN(466));
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.CancelButton = this.m_ButtonCancel;
            this.Controls.Add(this.m_AvatarImage);
            this.Controls.Add(this.m_ButtonBrowse);
            this.Controls.Add(this.m_LabelFile);
            this.Controls.Add(this.m_IncrementingEditBox);
            this.Controls.Add(this.m_ButtonImage);
            this.Controls.Add(this.m_DescriptionEditBox);
            this.Controls.Add(this.m_LabelDescription);
            this.Controls.Add(this.m_LabelTitle);
            this.Controls.Add(this.m_TitleBox);
            this.Controls.Add(this.m_ButtonCancel);
            this.Controls.Add(this.m_ButtonOK);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = KD.UN(78782);
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.DB_Load);
            ((ISupportInitialize)this.m_AvatarImage).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
