using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// Progress window of a background task (LL): it runs the task's UN() on a worker thread when it is shown and
	/// closes with OK or Cancel when the task reports its outcome through UN(bool). With cancel allowed, its button
	/// asks the task to stop through NN(); a task whose UN() throws is ended through NN() as well.
	/// </summary>
	public class ProgressDialog : Form
	{
		private readonly LL task;
		private readonly Label messageLabel;
		private readonly ProgressBar progressBar;
		private readonly Button cancelButton;

		public ProgressDialog(string title, string message, bool cancel, LL task)
		{
			this.task = task;
			this.task.Dlg = this;
			this.Text = title;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.ClientSize = new Size(360, 110);
			this.messageLabel = new Label { Text = message, Location = new Point(12, 12), Size = new Size(336, 20) };
			this.progressBar = new ProgressBar { Location = new Point(12, 40), Size = new Size(336, 20), Style = ProgressBarStyle.Marquee };
			this.cancelButton = new Button { Text = MorphVOXPro.MyResources.CANCEL, Location = new Point(273, 72), Visible = cancel };
			this.cancelButton.Click += (sender, e) => this.task.NN();
			this.Controls.AddRange(new Control[] { this.messageLabel, this.progressBar, this.cancelButton });
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			new Thread(this.Run) { IsBackground = true }.Start();
		}

		/// <summary>Runs the task; a failure is handed to the task's NN(), which reports it (as the progress dialog did).</summary>
		private void Run()
		{
			try
			{
				this.task.UN();
			}
			catch (Exception)
			{
				this.task.NN();
			}
		}

		/// <summary>The task has ended: the window closes with OK when it succeeded, else with Cancel.</summary>
		public void UN(bool success)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action<bool>(this.UN), success);
				return;
			}
			this.DialogResult = success ? DialogResult.OK : DialogResult.Cancel;
		}

		/// <summary>The task's progress in percent.</summary>
		public void UN(int percent)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action<int>(this.UN), percent);
				return;
			}
			this.progressBar.Style = ProgressBarStyle.Continuous;
			this.progressBar.Value = Math.Max(0, Math.Min(100, percent));
		}
	}
}
