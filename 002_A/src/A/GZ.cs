using System;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;

namespace A
{
	/// <summary>
	/// Offer to download the pack of a preset that is not loaded yet; OK means download.
	/// </summary>
	public class GZ : Form
	{
		private Label message = new Label();
		private Button okButton = new Button();
		private Button cancelButton = new Button();

		public GZ()
		{
			this.Text = MorphVOXPro.MyResources.DOWNLOAD_PACK_TITLE;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(340, 120);
			this.message.Location = new Point(10, 10);
			this.message.Size = new Size(320, 60);
			this.okButton.Location = new Point(150, 84);
			this.okButton.Size = new Size(85, 26);
			this.okButton.Text = MorphVOXPro.MyResources.DOWNLOAD;
			this.okButton.DialogResult = DialogResult.OK;
			this.cancelButton.Location = new Point(245, 84);
			this.cancelButton.Size = new Size(85, 26);
			this.cancelButton.Text = MorphVOXPro.MyResources.CANCEL;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.Controls.AddRange(new Control[] { this.message, this.okButton, this.cancelButton });
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.Load += new EventHandler(this.OnLoad);
		}

		public PresetItem Item { get; set; }

		private void OnLoad(object sender, EventArgs e)
		{
			this.message.Text = string.Format(MorphVOXPro.MyResources.DOWNLOAD_VOICE_DESC, this.Item.GetLocalizedName());
		}
	}
}
