/*
 * Shows a modal editor for a background entry. The constructor clones the given item and fills the
 * fields from the clone, OK copies the fields back onto the clone, and Browse swaps its image
 * file. Callers read the edited copy from Item after the dialog closes, so cancelling leaves the
 * passed object untouched. The two hidden check boxes keep the rule that the secondary flag
 * implies the primary one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;

namespace A
{
	/// <summary>
	/// Edits the object returned by item.Clone(), not the argument itself; callers read the result
	/// from Item.
	/// </summary>
	public class BackgroundEditDialog : System.Windows.Forms.Form
	{
		private BackgroundItem item;
		private FlatButton okButton;
		private FlatButton cancelButton;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.TextBox descriptionTextBox;
		private System.Windows.Forms.CheckBox secondaryCheckBox;
		private System.Windows.Forms.CheckBox primaryCheckBox;
		private FlatButton browseButton;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.PictureBox pictureBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components=null;

		public BackgroundEditDialog(BackgroundItem item)
		{
			InitializeComponent();
		
			// Cloning first means every later write lands on the copy, including an image chosen
			// through Browse before Cancel is pressed.
			Item = item.Clone();
			Text = item.SoundFile;
			nameTextBox.Text = Item.Title;
			descriptionTextBox.Text = Item.Description;
			// Path.Combine returns ImageFile alone when it is rooted, so the full path stored by
			// OnBrowseClick still loads.
			LoadImage(Path.Combine(Item.Directory, Item.ImageFile));
			primaryCheckBox.Visible = false;
			secondaryCheckBox.Visible = false;
			// Primary is set before secondary so the coupling handlers settle correctly. For
			// RequiresPurchase false and RequiresCertificate true, setting secondary next forces
			// primary back on.
			primaryCheckBox.Checked = Item.RequiresPurchase;
			secondaryCheckBox.Checked = Item.RequiresCertificate;
		}

		public BackgroundItem Item
		{
			get 
			{
				return item;
			}
			set
			{
				item = value;
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundEditDialog));
			this.okButton = new FlatButton();
			this.cancelButton = new FlatButton();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.nameLabel = new System.Windows.Forms.Label();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.descriptionTextBox = new System.Windows.Forms.TextBox();
			this.secondaryCheckBox = new System.Windows.Forms.CheckBox();
			this.primaryCheckBox = new System.Windows.Forms.CheckBox();
			this.browseButton = new FlatButton();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "olkButton41");
			this.okButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.okButton.BorderRoundSize = 3;
			this.okButton.BorderThickness = 2;
			this.okButton.CheckBoxMode = false;
			this.okButton.Checked = false;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.ForeColor = System.Drawing.Color.Silver;
			this.okButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.okButton.Name = "olkButton41";
			this.okButton.PrimaryImage = null;
			this.okButton.SecondaryImage = null;
			this.okButton.Click += new System.EventHandler(this.OnOkClick);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "olkButton3");
			this.cancelButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.cancelButton.BorderRoundSize = 3;
			this.cancelButton.BorderThickness = 2;
			this.cancelButton.CheckBoxMode = false;
			this.cancelButton.Checked = false;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.ForeColor = System.Drawing.Color.Silver;
			this.cancelButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.cancelButton.Name = "olkButton3";
			this.cancelButton.PrimaryImage = null;
			this.cancelButton.SecondaryImage = null;
			// 
			// nameTextBox
			// 
			resources.ApplyResources(this.nameTextBox, "olkTextBox1");
			this.nameTextBox.Name = "olkTextBox1";
			// 
			// nameLabel
			// 
			resources.ApplyResources(this.nameLabel, "olkLabel1");
			this.nameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.nameLabel.ForeColor = System.Drawing.Color.White;
			this.nameLabel.Name = "olkLabel1";
			// 
			// descriptionLabel
			// 
			resources.ApplyResources(this.descriptionLabel, "olkLabel2");
			this.descriptionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.descriptionLabel.ForeColor = System.Drawing.Color.White;
			this.descriptionLabel.Name = "olkLabel2";
			// 
			// descriptionTextBox
			// 
			resources.ApplyResources(this.descriptionTextBox, "olkTextBox2");
			this.descriptionTextBox.Name = "olkTextBox2";
			// 
			// secondaryCheckBox
			// 
			resources.ApplyResources(this.secondaryCheckBox, "olkCheckBox1");
			this.secondaryCheckBox.ForeColor = System.Drawing.Color.White;
			this.secondaryCheckBox.Name = "olkCheckBox1";
			this.secondaryCheckBox.UseVisualStyleBackColor = true;
			this.secondaryCheckBox.CheckedChanged += new System.EventHandler(this.OnSecondaryCheckedChanged);
			// 
			// primaryCheckBox
			// 
			resources.ApplyResources(this.primaryCheckBox, "olkCheckBox2");
			this.primaryCheckBox.ForeColor = System.Drawing.Color.White;
			this.primaryCheckBox.Name = "olkCheckBox2";
			this.primaryCheckBox.UseVisualStyleBackColor = true;
			this.primaryCheckBox.CheckedChanged += new System.EventHandler(this.OnPrimaryCheckedChanged);
			// 
			// browseButton
			// 
			resources.ApplyResources(this.browseButton, "olkButton42");
			this.browseButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));
			this.browseButton.BorderRoundSize = 3;
			this.browseButton.BorderThickness = 2;
			this.browseButton.CheckBoxMode = false;
			this.browseButton.Checked = false;
			this.browseButton.ForeColor = System.Drawing.Color.Silver;
			this.browseButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));
			this.browseButton.Name = "olkButton42";
			this.browseButton.PrimaryImage = null;
			this.browseButton.SecondaryImage = null;
			this.browseButton.Click += new System.EventHandler(this.OnBrowseClick);
			// 
			// openFileDialog
			// 
			resources.ApplyResources(this.openFileDialog, "olkOpenFileDialog1");
			this.openFileDialog.RestoreDirectory = true;
			// 
			// pictureBox
			// 
			resources.ApplyResources(this.pictureBox, "olkPictureBox1");
			this.pictureBox.Name = "olkPictureBox1";
			this.pictureBox.TabStop = false;
			// 
			// BackgroundEditDialog
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.Black;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.pictureBox);
			this.Controls.Add(this.browseButton);
			this.Controls.Add(this.primaryCheckBox);
			this.Controls.Add(this.secondaryCheckBox);
			this.Controls.Add(this.descriptionTextBox);
			this.Controls.Add(this.descriptionLabel);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "olkFormModal2";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void OnOkClick(object sender, System.EventArgs e)
		{
			Item.Title = nameTextBox.Text;
			Item.Description = descriptionTextBox.Text;
			Item.RequiresPurchase = primaryCheckBox.Checked;
			Item.RequiresCertificate = secondaryCheckBox.Checked;
		}

		/// <summary>
		/// Checking secondary forces primary on. The primary event that follows finds it checked
		/// and does nothing, so the pair cannot loop.
		/// </summary>
		private void OnSecondaryCheckedChanged(object sender, System.EventArgs e)
		{
			if (secondaryCheckBox.Checked)
				primaryCheckBox.Checked=true;
		}

		private void OnPrimaryCheckedChanged(object sender, System.EventArgs e)
		{
			if (!primaryCheckBox.Checked)
				secondaryCheckBox.Checked=false;
		}

		private void OnBrowseClick(object sender, System.EventArgs e)
		{
			openFileDialog.InitialDirectory = AppPreferences.Instance.LastImageFindFolder;
			if (DialogResult.OK == openFileDialog.ShowDialog(this))
			{
				AppPreferences.Instance.LastImageFindFolder = Path.GetDirectoryName(openFileDialog.FileName);
				Image previous = pictureBox.Image;
				LoadImage(openFileDialog.FileName);
				// Only the replaced bitmap is disposed, and the new one stays with the picture
				// box.
				if (previous != null && previous != pictureBox.Image)
					previous.Dispose();
				Item.ImageFile = openFileDialog.FileName;
			}
		}

		private void LoadImage(string path)
		{
			try
			{
				// Copying into a new Bitmap lets the loaded image, and its hold on the file, be
				// disposed at once.
				using (Image loaded = Image.FromFile(path))
				{
					pictureBox.Image = new Bitmap(loaded);
				}
			}
			catch
			{
				// Any load failure, such as a missing or unreadable file, falls back to an image
				// embedded in the entry assembly.
				Stream stream = Assembly.GetEntryAssembly().GetManifestResourceStream("MorphVOXPro.Skins.Default.Animations.olkProfileSelect.gif");
				pictureBox.Image = new Bitmap(stream);
			}
		}
	}
}
