using System;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// One entry of a pack's names per language: the language key, the name and the description.
	/// Empty texts give blank fields for a new entry.
	/// </summary>
	public class YR : Form
	{
		private TextBox languageBox = new TextBox();
		private TextBox nameBox = new TextBox();
		private TextBox descriptionBox = new TextBox();

		public YR(string language, string name, string description)
		{
			this.Text = MorphVOXPro.MyResources.NAME;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(300, 130);
			this.languageBox.Text = language;
			this.nameBox.Text = name;
			this.descriptionBox.Text = description;
			int y = 10;
			foreach (TextBox box in new[] { this.languageBox, this.nameBox, this.descriptionBox })
			{
				box.Location = new Point(10, y);
				box.Size = new Size(280, 20);
				y += 28;
			}
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(124, 96), Size = new Size(80, 25) };
			Button cancel = new Button { Text = MorphVOXPro.MyResources.CANCEL, DialogResult = DialogResult.Cancel, Location = new Point(210, 96), Size = new Size(80, 25) };
			this.Controls.AddRange(new Control[] { this.languageBox, this.nameBox, this.descriptionBox, ok, cancel });
			this.AcceptButton = ok;
			this.CancelButton = cancel;
		}

		public string Language
		{
			get { return this.languageBox.Text; }
		}

		public string LocalizedName
		{
			get { return this.nameBox.Text; }
		}

		public string LocalizedDescription
		{
			get { return this.descriptionBox.Text; }
		}
	}
}
