using System;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.Security.Client.Helpers;

namespace A
{
	/// <summary>
	/// The registration status window of the tools menu (MC keeps one open at a time): the product, its
	/// version and what the licence client reports for it (state, user, time left of a trial).
	/// </summary>
	public class RegistrationStatusForm : Form
	{
		private Label statusLabel;
		private Button closeButton;

		public RegistrationStatusForm()
		{
			statusLabel = new Label();
			statusLabel.Location = new Point(12, 12);
			statusLabel.Size = new Size(300, 80);
			closeButton = new Button();
			closeButton.Location = new Point(237, 100);
			closeButton.Size = new Size(75, 24);
			closeButton.Text = MorphVOXPro.MyResources.DONE;
			closeButton.Click += new EventHandler(OnCloseClick);
			ClientSize = new Size(324, 136);
			Controls.Add(statusLabel);
			Controls.Add(closeButton);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ShowInTaskbar = false;
			Text = Application.ProductName;
			Load += new EventHandler(OnLoad);
		}

		private void OnLoad(object sender, EventArgs e)
		{
			SSY status = NSY.MY(SingleInstance.ProductCode);
			string text = Application.ProductName + " " + Application.ProductVersion + Environment.NewLine
				+ status.Status + Environment.NewLine + status.User;
			if (status.Status == PSY.Trial)
			{
				int days = status.MinutesLeft / (24 * 60);
				int hours = (status.MinutesLeft - (24 * 60 * days)) / 60;
				int minutes = status.MinutesLeft - (24 * 60 * days) - (60 * hours);
				text += Environment.NewLine + String.Format(MorphVOXPro.MyResources.MAIN_TRAIL_ELAPSED, days, hours, minutes);
			}
			statusLabel.Text = text;
		}

		private void OnCloseClick(object sender, EventArgs e)
		{
			Close();
		}
	}
}
