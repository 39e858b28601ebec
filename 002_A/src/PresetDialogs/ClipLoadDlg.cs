/*
 * Topmost dialog without a control box or taskbar entry that shows loading progress: callers push
 * status text through the write-only ProgressText and an image through Picture, and on Load it
 * centers itself over its parent form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.VoiceMorph.Properties;

namespace PresetDialogs
{
	public class ClipLoadDlg : Form
	{
		private Label label1;
		private Label lblProgress;
		private PictureBox pictureAlias;
		private System.ComponentModel.Container components;
		/// <summary>
		/// There is no getter, so callers can only push status text; each set replaces the label's
		/// text outright.
		/// </summary>
		public string ProgressText
		{
			set
			{
				lblProgress.Text = value;
			}
		}
		/// <summary>
		/// Replaces the image in the black-backed, single-bordered picture box; setting null leaves
		/// the box empty.
		/// </summary>
		public Image Picture
		{
			set
			{
				pictureAlias.Image = value;
			}
		}
		public ClipLoadDlg()
		{
			InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ClipLoadDlg));
			label1 = new Label();
			lblProgress = new Label();
			pictureAlias = new PictureBox();
			((System.ComponentModel.ISupportInitialize)pictureAlias).BeginInit();
			SuspendLayout();
			label1.AccessibleDescription = null;
			label1.AccessibleName = null;
			resourceManager.ApplyResources(label1, "label1");
			label1.Name = "label1";
			lblProgress.AccessibleDescription = null;
			lblProgress.AccessibleName = null;
			resourceManager.ApplyResources(lblProgress, "lblProgress");
			lblProgress.Font = null;
			lblProgress.Name = "lblProgress";
			pictureAlias.AccessibleDescription = null;
			pictureAlias.AccessibleName = null;
			resourceManager.ApplyResources(pictureAlias, "pictureAlias");
			pictureAlias.BackColor = Color.Black;
			pictureAlias.BackgroundImage = null;
			pictureAlias.BorderStyle = BorderStyle.FixedSingle;
			pictureAlias.Font = null;
			pictureAlias.ImageLocation = null;
			pictureAlias.Name = "pictureAlias";
			pictureAlias.TabStop = false;
			AccessibleDescription = null;
			AccessibleName = null;
			resourceManager.ApplyResources(this, "$this");
			BackgroundImage = null;
			ControlBox = false;
			Controls.Add(pictureAlias);
			Controls.Add(lblProgress);
			Controls.Add(label1);
			Font = null;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = null;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ClipLoadDlg";
			ShowInTaskbar = false;
			TopMost = true;
			Load += ClipLoadDlg_Load;
			((System.ComponentModel.ISupportInitialize)pictureAlias).EndInit();
			ResumeLayout(false);
			PerformLayout();
			Loader.ResourceLoader.load_resources(this);
		}
		/// <summary>
		/// Runs on Load, before the dialog is first shown, and centers it over its parent form.
		/// </summary>
		private void ClipLoadDlg_Load(object sender, EventArgs e)
		{
			CenterToParent();
		}
	}
}
