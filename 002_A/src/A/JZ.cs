using System;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;

namespace A
{
	/// <summary>
	/// Details of one voice preset, opened over the preset list page: its name, picture and
	/// description. A user's own preset (product -1) can be edited, a preset whose pack is not
	/// loaded can be downloaded; the page does the work after this window closes.
	/// </summary>
	public class JZ : Form
	{
		private RI host;
		private Label nameLabel = new Label();
		private PictureBox picture = new PictureBox();
		private TextBox description = new TextBox();
		private Button actionButton = new Button();
		private Button closeButton = new Button();

		public JZ(RI host)
		{
			this.host = host;
			this.Text = MorphVOXPro.MyResources.DESCRIPTION;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(360, 220);
			this.picture.Location = new Point(10, 10);
			this.picture.Size = new Size(70, 53);
			this.picture.SizeMode = PictureBoxSizeMode.Zoom;
			this.nameLabel.Location = new Point(90, 10);
			this.nameLabel.Size = new Size(260, 20);
			this.nameLabel.Font = new Font(this.Font, FontStyle.Bold);
			this.description.Location = new Point(10, 72);
			this.description.Size = new Size(340, 100);
			this.description.Multiline = true;
			this.description.ReadOnly = true;
			this.actionButton.Location = new Point(170, 184);
			this.actionButton.Size = new Size(85, 26);
			this.actionButton.Visible = false;
			this.actionButton.Click += new EventHandler(this.OnAction);
			this.closeButton.Location = new Point(265, 184);
			this.closeButton.Size = new Size(85, 26);
			this.closeButton.Text = "OK";
			this.closeButton.DialogResult = DialogResult.OK;
			this.Controls.AddRange(new Control[] { this.picture, this.nameLabel, this.description, this.actionButton, this.closeButton });
			this.AcceptButton = this.closeButton;
			this.Load += new EventHandler(this.OnLoad);
		}

		public PresetItem Item { get; set; }

		public Image ItemImage { get; set; }

		private void OnLoad(object sender, EventArgs e)
		{
			this.nameLabel.Text = this.Item.GetLocalizedName();
			this.picture.Image = this.ItemImage;
			this.description.Text = this.Item.GetLocalizedDescription();
			if (-1 == this.Item.ProductID)
			{
				this.actionButton.Text = MorphVOXPro.MyResources.EDIT;
				this.actionButton.Visible = true;
			}
			else if (!this.Item.Loaded)
			{
				this.actionButton.Text = MorphVOXPro.MyResources.DOWNLOAD;
				this.actionButton.Visible = true;
			}
		}

		/// <summary>
		/// Closes first, then hands the preset back to the page: edit for a user's own preset,
		/// download for one whose pack is not loaded.
		/// </summary>
		private void OnAction(object sender, EventArgs e)
		{
			this.Close();
			if (-1 == this.Item.ProductID)
			{
				this.host.SY(this.Item);
			}
			else
			{
				this.host.KY(this.Item);
			}
		}
	}
}
