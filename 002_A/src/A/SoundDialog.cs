/*
 * A dialog that gathers a sound file path, a display name, a description and an icon path, which
 * callers read back through its properties. The browse buttons open file dialogs that start in the
 * folders remembered in AppPreferences.Instance and update them. The OK button's Click handler
 * fills SoundName and Description.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace A
{

	/// <summary>
	/// SoundDialog
	/// </summary>
	public class SoundDialog : Form
	{
		// Members
		private string iconFile;
		private string soundFile;
		private string soundName;
		private string description;
		private System.ComponentModel.IContainer components;
		private FlatButton buttonCancel;
		private FlatButton buttonOK;
		private TextBox textPath;
		private FlatButton buttonBrowseIcon;
		private OpenFileDialog openFileDialogIcon;
		private Label label2;
		private FlatButton buttonBrowse;
		private OpenFileDialog openFileDialog1;
		private PictureBox pictureBox;
		private TextBox textDescription;
		private Label label1;
		private Label label3;
		private TextBox textSoundName;

		// Constructor
		public SoundDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Edits a sound already added: the dialog opens with its file, name, description and icon.
		/// </summary>
		public SoundDialog(SoundEffect sound) : this()
		{
			// SoundFile and IconFile are preset, so pressing OK without browsing keeps the sound's
			// existing file and icon.
			SoundFile = sound.FileName;
			textPath.Text = sound.FileName;
			textSoundName.Text = sound.Name;
			textDescription.Text = sound.Description;
			IconFile = sound.Icon;
		}

		// IconFile
		public string IconFile
		{
			get { return iconFile; }
			set { iconFile = value; }
		}

		// SoundFile
		public string SoundFile
		{
			get { return soundFile; }
			set { soundFile = value; }
		}

		// SoundName
		public string SoundName
		{
			get { return soundName; }
			set { soundName = value; }
		}

		// Description
		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		// OnBrowseIconClicked
		private void OnBrowseIconClicked(object sender, EventArgs e)
		{
			// The folder is remembered even when the chosen image then fails to load.
			openFileDialogIcon.InitialDirectory = AppPreferences.Instance.LastImageFindFolder;
			if (DialogResult.OK == openFileDialogIcon.ShowDialog(this))
			{
				AppPreferences.Instance.LastImageFindFolder = 
					Path.GetDirectoryName(openFileDialogIcon.FileName);
				try
				{
					// Copying into a new Bitmap and disposing the loaded image releases the file.
					// If loading fails, the embedded SJ.MY(1) image is shown and IconFile keeps
					// its previous value.
					using (Image img=Image.FromFile(openFileDialogIcon.FileName))
						pictureBox.Image=new Bitmap(img);
					IconFile=openFileDialogIcon.FileName;
				}
				catch
				{
					Stream srs=Assembly.GetEntryAssembly().GetManifestResourceStream(SJ.MY(1));
					pictureBox.Image=new Bitmap(srs);
				}
			}
		}

		// OnBrowseClicked
		private void OnBrowseClicked(object sender, EventArgs e)
		{
			openFileDialog1.InitialDirectory = AppPreferences.Instance.LastAudioFindFolder;
			FileFormatHandler xu=new FileFormatHandler();
			// The file type filter comes from FileFormatHandler.
			openFileDialog1.Filter=xu.GetOpenFilterList();
			if (DialogResult.OK == openFileDialog1.ShowDialog(this))
			{
				AppPreferences.Instance.LastAudioFindFolder=Path.GetDirectoryName(
					openFileDialog1.FileName);
				textPath.Text = openFileDialog1.FileName;
				// textPath is read-only, so browsing is the only way to change the path the user
				// sees.
				SoundFile=openFileDialog1.FileName;
			}
		}

		// OnLoad
		private void OnFormLoad(object sender, EventArgs e)
		{
			// Each load starts the picture box with the embedded SJ.MY(1) image.
			Stream srs=Assembly.GetEntryAssembly().GetManifestResourceStream(SJ.MY(1));
			pictureBox.Image=new Bitmap(srs);
		}

		// OnOK
		private void OnOKClicked(object sender, EventArgs e)
		{
			// An empty name falls back to the sound file's name without its extension, so
			// C:\Sounds\bell.wav gives bell.
			if (textSoundName.Text.Length>0)
				SoundName=textSoundName.Text;
			else
				SoundName=Path.GetFileNameWithoutExtension(SoundFile);
			Description=textDescription.Text;
		}

		// Dispose
		protected override void Dispose(bool disposing)
		{
			if(disposing)
				if(components != null) components.Dispose();
			base.Dispose(disposing);
		}

		// InitializeComponent
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundDialog));
			this.buttonCancel = new FlatButton();
			this.buttonOK = new FlatButton();
			this.textPath = new System.Windows.Forms.TextBox();
			this.buttonBrowseIcon = new FlatButton();
			this.openFileDialogIcon = new System.Windows.Forms.OpenFileDialog();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonBrowse = new FlatButton();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.textDescription = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.textSoundName = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, SJ.MY(110));
			this.buttonCancel.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.buttonCancel.BorderRoundSize = 3;
			this.buttonCancel.BorderThickness = 2;
			this.buttonCancel.CheckBoxMode = false;
			this.buttonCancel.Checked = false;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ForeColor = System.Drawing.Color.Silver;
			this.buttonCancel.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.buttonCancel.Name = SJ.MY(110);
			this.buttonCancel.PrimaryImage = null;
			this.buttonCancel.SecondaryImage = null;
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, SJ.MY(129));
			this.buttonOK.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.buttonOK.BorderRoundSize = 3;
			this.buttonOK.BorderThickness = 2;
			this.buttonOK.CheckBoxMode = false;
			this.buttonOK.Checked = false;
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.ForeColor = System.Drawing.Color.Silver;
			this.buttonOK.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.buttonOK.Name = SJ.MY(129);
			this.buttonOK.PrimaryImage = null;
			this.buttonOK.SecondaryImage = null;
			this.buttonOK.Click += new System.EventHandler(this.OnOKClicked);
			// 
			// textPath
			// 
			resources.ApplyResources(this.textPath, SJ.MY(140));
			this.textPath.Name = SJ.MY(140);
			this.textPath.ReadOnly = true;
			// 
			// buttonBrowseIcon
			// 
			resources.ApplyResources(this.buttonBrowseIcon, SJ.MY(155));
			this.buttonBrowseIcon.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.buttonBrowseIcon.BorderRoundSize = 3;
			this.buttonBrowseIcon.BorderThickness = 2;
			this.buttonBrowseIcon.CheckBoxMode = false;
			this.buttonBrowseIcon.Checked = false;
			this.buttonBrowseIcon.ForeColor = System.Drawing.Color.Silver;
			this.buttonBrowseIcon.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.buttonBrowseIcon.Name = SJ.MY(155);
			this.buttonBrowseIcon.PrimaryImage = null;
			this.buttonBrowseIcon.SecondaryImage = null;
			this.buttonBrowseIcon.Click += new System.EventHandler(this.OnBrowseIconClicked);
			// 
			// openFileDialogIcon
			// 
			resources.ApplyResources(this.openFileDialogIcon, SJ.MY(170));
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, SJ.MY(193));
			this.label2.ForeColor = System.Drawing.Color.White;
			this.label2.Name = SJ.MY(193);
			// 
			// buttonBrowse
			// 
			resources.ApplyResources(this.buttonBrowse, SJ.MY(206));
			this.buttonBrowse.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.buttonBrowse.BorderRoundSize = 3;
			this.buttonBrowse.BorderThickness = 2;
			this.buttonBrowse.CheckBoxMode = false;
			this.buttonBrowse.Checked = false;
			this.buttonBrowse.ForeColor = System.Drawing.Color.Silver;
			this.buttonBrowse.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.buttonBrowse.Name = SJ.MY(206);
			this.buttonBrowse.PrimaryImage = null;
			this.buttonBrowse.SecondaryImage = null;
			this.buttonBrowse.Click += new System.EventHandler(this.OnBrowseClicked);
			// 
			// openFileDialog1
			// 
			resources.ApplyResources(this.openFileDialog1, SJ.MY(221));
				// 
				// pictureBox
				// 
				resources.ApplyResources(this.pictureBox, SJ.MY(248));
				this.pictureBox.Name = SJ.MY(248);
				this.pictureBox.TabStop = false;
				// 
				// textDescription
				// 
				resources.ApplyResources(this.textDescription, SJ.MY(261));
				this.textDescription.Name = SJ.MY(261);
				// 
				// label1
				// 
				resources.ApplyResources(this.label1, SJ.MY(290));
				this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.label1.ForeColor = System.Drawing.Color.White;
				this.label1.Name = SJ.MY(290);
				// 
				// label3
				// 
				resources.ApplyResources(this.label3, SJ.MY(319));
				this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.label3.ForeColor = System.Drawing.Color.White;
				this.label3.Name = SJ.MY(319);
				// 
				// textSoundName
				// 
				resources.ApplyResources(this.textSoundName, SJ.MY(336));
				this.textSoundName.Name = SJ.MY(336);
				// 
				// SoundDialog
				// 
				this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, SJ.MY(353));
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.CancelButton = this.buttonCancel;
				this.Controls.Add(this.label3);
				this.Controls.Add(this.textSoundName);
			this.Controls.Add(this.textDescription);
					this.Controls.Add(this.label1);
					this.Controls.Add(this.pictureBox);
				this.Controls.Add(this.buttonBrowse);
				this.Controls.Add(this.label2);
						this.Controls.Add(this.buttonBrowseIcon);
					this.Controls.Add(this.buttonCancel);
					this.Controls.Add(this.buttonOK);
					this.Controls.Add(this.textPath);
					this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
			this.Name = SJ.MY(364);
				this.ShowIcon = false;
				this.ShowInTaskbar = false;
				this.Load += new System.EventHandler(this.OnFormLoad);
				((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
				this.ResumeLayout(false);
				this.PerformLayout();
			}
		}
	}
