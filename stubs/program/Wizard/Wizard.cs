// Stand-in for the wizard control library that the program's wizard dialogs are built on (outside code, not in the
// repository). A Wizard shows one WizardPage at a time above a Back / Next (Finish) / Cancel button row. Pages tell
// when they are left (CloseFromNext / CloseFromBack / CloseFromCancel: a handler may redirect) and shown
// (ShowFromNext / ShowFromBack; a page is shown with Next enabled, and a handler may disable it); the Finish button
// of a finish page closes the form with OK, Cancel with Cancel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
	public class PageEventArgs : EventArgs
	{
		public PageEventArgs(WizardPage page)
		{
			Page = page;
		}

		/// <summary>The page that comes next; a handler may point it at another page.</summary>
		public WizardPage Page { get; set; }
	}

	public delegate void PageEventHandler(object sender, PageEventArgs e);

	public class WizardPage : Panel
	{
		public bool IsFinishPage { get; set; }

		public event EventHandler ShowFromNext;
		public event EventHandler ShowFromBack;
		public event PageEventHandler CloseFromNext;
		public event PageEventHandler CloseFromBack;
		public event PageEventHandler CloseFromCancel;

		internal void RaiseShow(bool fromNext)
		{
			EventHandler handler = fromNext ? ShowFromNext : ShowFromBack;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		internal void RaiseClose(PageEventHandler handler, PageEventArgs e)
		{
			if (handler != null) handler(this, e);
		}

		internal PageEventHandler NextHandler { get { return CloseFromNext; } }
		internal PageEventHandler BackHandler { get { return CloseFromBack; } }
		internal PageEventHandler CancelHandler { get { return CloseFromCancel; } }
	}

	public class Wizard : UserControl
	{
		private readonly List<WizardPage> pages = new List<WizardPage>();
		private readonly Panel buttonPanel = new Panel();
		private readonly Button backButton = new Button();
		private readonly Button nextButton = new Button();
		private readonly Button cancelButton = new Button();
		private WizardPage page;
		private int pagesShown;

		public Wizard()
		{
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Height = 40;
			backButton.Text = "< Back";
			nextButton.Text = "Next >";
			cancelButton.Text = "Cancel";
			foreach (Button button in new[] { backButton, nextButton, cancelButton })
			{
				button.Size = new Size(75, 23);
				button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				buttonPanel.Controls.Add(button);
			}
			backButton.Click += delegate { Back(); };
			nextButton.Click += delegate { if (page != null && page.IsFinishPage) Finish(); else Next(); };
			cancelButton.Click += delegate { Cancel(); };
			buttonPanel.Resize += delegate { LayoutButtons(); };
			Controls.Add(buttonPanel);
		}

		public List<WizardPage> Pages
		{
			get { return pages; }
		}

		/// <summary>The page shown now.</summary>
		public WizardPage Page
		{
			get { return page; }
		}

		public bool NextEnabled
		{
			set { nextButton.Enabled = value; }
		}

		public bool BackEnabled
		{
			set { backButton.Enabled = value; }
		}

		/// <summary>Shows the next page; on the last page it does nothing (the Finish button ends the wizard).</summary>
		public void Next()
		{
			if (page == null) return;
			int index = pages.IndexOf(page);
			if (index + 1 >= pages.Count) return;
			PageEventArgs e = new PageEventArgs(pages[index + 1]);
			int shownBefore = pagesShown;
			page.RaiseClose(page.NextHandler, e);
			// A handler that moved the wizard itself (BackTo, NextTo, even to the page it leaves) has already shown its page.
			if (e.Page == null || pagesShown != shownBefore) return;
			ActivatePage(e.Page, true);
		}

		private void Finish()
		{
			PageEventArgs e = new PageEventArgs(null);
			page.RaiseClose(page.NextHandler, e);
			Form form = FindForm();
			if (form != null)
			{
				form.DialogResult = DialogResult.OK;
				form.Close();
			}
		}

		public void Back()
		{
			if (page == null) return;
			int index = pages.IndexOf(page);
			if (index <= 0) return;
			PageEventArgs e = new PageEventArgs(pages[index - 1]);
			page.RaiseClose(page.BackHandler, e);
			if (e.Page == null) return;
			ActivatePage(e.Page, false);
		}

		public void NextTo(WizardPage target)
		{
			ActivatePage(target, true);
		}

		public void BackTo(WizardPage target)
		{
			ActivatePage(target, false);
		}

		private void Cancel()
		{
			if (page != null)
			{
				PageEventArgs e = new PageEventArgs(page);
				page.RaiseClose(page.CancelHandler, e);
			}
			Form form = FindForm();
			if (form != null)
			{
				form.DialogResult = DialogResult.Cancel;
				form.Close();
			}
		}

		private void ActivatePage(WizardPage target, bool fromNext)
		{
			if (target == null) return;
			if (!Controls.Contains(target))
			{
				target.Dock = DockStyle.Fill;
				Controls.Add(target);
				target.BringToFront();
			}
			foreach (WizardPage other in pages)
			{
				other.Visible = other == target;
			}
			page = target;
			pagesShown++;
			backButton.Enabled = pages.IndexOf(target) > 0;
			nextButton.Enabled = true;
			nextButton.Text = target.IsFinishPage ? "Finish" : "Next >";
			target.RaiseShow(fromNext);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			foreach (WizardPage other in pages)
			{
				if (!Controls.Contains(other))
				{
					other.Dock = DockStyle.Fill;
					Controls.Add(other);
					other.BringToFront();
				}
			}
			if (page == null && pages.Count > 0) ActivatePage(pages[0], true);
		}

		private void LayoutButtons()
		{
			int right = buttonPanel.ClientSize.Width - 8;
			cancelButton.Location = new Point(right - 75, 8);
			nextButton.Location = new Point(right - 75 - 8 - 75, 8);
			backButton.Location = new Point(right - 75 - 8 - 75 - 75, 8);
		}
	}
}
