using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ZalriDor.VoiceMorph.Properties;

namespace Dialogs
{
	public class SplashScreen : Form
	{
		public delegate void StatusTextHandler(object sender, string text);
		public delegate void ReadyHandler(object sender);
		public delegate void RefreshHandler(object sender);

		private string titleText;
		private string versionText;
		private string statusText;
		private string copyrightText;
		private Font titleFont;
		private Font statusFont;
		private Font copyrightFont;
		private bool readyToClose;
		private Brush textBrush;
		private static volatile SplashScreen instance;
		private static Thread splashThread;
		private static object owner;
		private System.Timers.Timer waitTimer;
		private System.Timers.Timer closeTimer;
		private System.ComponentModel.Container components;
		public event StatusTextHandler StatusTextChanged;
		public event ReadyHandler Ready;
		public event RefreshHandler RefreshRequested;

		public SplashScreen()
		{
			InitializeComponent();
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			// ProductVersion is read as four dot-separated parts a.b.c.d, giving "ProductName a.b"
			// and "Version a.b.c (Build d)"; all four indexes are used.
			string[] array = Application.ProductVersion.Split(new char[]{
				'.'
			});
			this.titleText = Application.ProductName + " " + array[0] + "." + array[1];
			this.versionText = "Version " + array[0] + "." + array[1] + "." + array[2] + " (Build " + array[3] + ")";
			this.statusText = Resources.SPLASH_WAITMSG;
			this.copyrightText = "Copyright © 2005-2009, ZalriDor Inc.";
			this.titleFont = new Font(FontFamily.GenericSansSerif, 10f);
			this.statusFont = new Font(FontFamily.GenericSansSerif, 8f);
			this.copyrightFont = new Font(FontFamily.GenericSansSerif, 7f);
			this.textBrush = new SolidBrush(Color.FromArgb(150, 160, 160));
			this.readyToClose = false;
			// The form subscribes its own handlers, so a Raise method called from any thread
			// reaches a handler that marshals itself. Dispose removes these subscriptions.
			this.RefreshRequested += this.OnRefresh;
			this.StatusTextChanged += this.SetStatusText;
			this.Ready += this.OnReady;
		}

		/// <summary>
		/// A background thread does not keep the process alive. The owner is kept statically for
		/// the thread procedure and for the Closed handler.
		/// </summary>
		public static void ShowSplash(object owner)
		{
			if (SplashScreen.instance == null)
			{
				SplashScreen.owner = owner;
				SplashScreen.splashThread = new Thread(new ThreadStart(SplashScreen.SplashThreadProc));
				SplashScreen.splashThread.IsBackground = true;
				SplashScreen.splashThread.Start();
				while (SplashScreen.instance == null && SplashScreen.splashThread.IsAlive)
				{
					Thread.Sleep(10);
				}
			}
		}

		/// <summary>
		/// Does not close the form directly. It raises Ready, which sets readyToClose on the splash
		/// thread, then clears the statics so a later ShowSplash can start a fresh splash.
		/// </summary>
		public static void CloseSplash(object sender)
		{
			if (SplashScreen.instance != null)
			{
				SplashScreen.instance.RaiseReady(sender);
				SplashScreen.instance = null;
			}
			SplashScreen.splashThread = null;
		}

		public static void UpdateStatus(object sender, string text)
		{
			if (SplashScreen.instance != null)
			{
				SplashScreen.instance.RaiseStatusTextChanged(sender, text);
			}
		}

		/// <summary>
		/// The form is built on this thread, so its handle and message loop belong here.
		/// Application.Run blocks until the form closes.
		/// </summary>
		private static void SplashThreadProc()
		{
			SplashScreen splash = new SplashScreen();
			splash.RaiseRefresh(SplashScreen.owner);
			SplashScreen.instance = splash;
			Application.Run(splash);
		}

		protected override void Dispose(bool disposing)
		{
			this.textBrush.Dispose();
			if (this.titleFont != null)
			{
				this.titleFont.Dispose();
				this.titleFont = null;
			}
			if (this.statusFont != null)
			{
				this.statusFont.Dispose();
				this.statusFont = null;
			}
			if (this.copyrightFont != null)
			{
				this.copyrightFont.Dispose();
				this.copyrightFont = null;
			}
			this.StatusTextChanged -= this.SetStatusText;
			this.RefreshRequested -= this.OnRefresh;
			this.Ready -= this.OnReady;
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public void RaiseStatusTextChanged(object sender, string text)
		{
			if (this.StatusTextChanged != null)
			{
				this.StatusTextChanged(sender, text);
			}
		}

		/// <summary>
		/// Off the splash thread, it re-posts itself with BeginInvoke and returns at once, so
		/// callers never wait on the splash loop.
		/// </summary>
		public void SetStatusText(object sender, string text)
		{
			if (this.InvokeRequired)
			{
				StatusTextHandler method = new StatusTextHandler(this.SetStatusText);
				this.BeginInvoke(method, new object[]{
					sender,
					text
				});
				return;
			}
			this.statusText = text;
			// Update flushes any pending paint first; Invalidate then queues the repaint that
			// shows the new text.
			this.Update();
			this.Invalidate();
		}

		private void SplashScreen_Load(object sender, EventArgs e)
		{
			this.waitTimer.Enabled = true;
			this.waitTimer.AutoReset = true;
			this.waitTimer.Start();
		}

		private void SplashScreen_Closed(object sender, EventArgs e)
		{
			this.waitTimer.Stop();
			this.waitTimer.Enabled = false;
			((BaseMorphForm)owner).RaiseStateChanged(sender);
		}

		/// <summary>
		/// This runs every second on the UI thread. Once readyToClose is set, it stops itself and
		/// hands off to closeTimer, so the splash can stay up to about a second after Ready.
		/// </summary>
		private void WaitTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (readyToClose)
			{
				waitTimer.Stop();
				waitTimer.Enabled = false;
				closeTimer.Enabled = true;
				closeTimer.AutoReset = true;
				closeTimer.Start();
			}
		}

		private void SplashScreen_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.DrawString(this.titleText, this.titleFont, this.textBrush, 35f, 180f);
			e.Graphics.DrawString(this.versionText, this.titleFont, this.textBrush, 35f, 200f);
			e.Graphics.DrawString(this.statusText, this.statusFont, this.textBrush, 35f, 232f);
			e.Graphics.DrawString(this.copyrightText, this.copyrightFont, Brushes.Black, 35f, 255f);
		}

		/// <summary>
		/// Any click closes the splash at once, without waiting for Ready.
		/// </summary>
		private void SplashScreen_MouseDown(object sender, MouseEventArgs e)
		{
			Close();
		}

		public void RaiseReady(object sender)
		{
			if (this.Ready != null)
			{
				this.Ready(sender);
			}
		}

		private void OnReady(object sender)
		{
			if (this.InvokeRequired)
			{
				ReadyHandler method = new ReadyHandler(this.OnReady);
				this.BeginInvoke(method, new object[]{
					sender
				});
				return;
			}
			this.readyToClose = true;
		}

		private void CloseTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			closeTimer.Stop();
			closeTimer.Enabled = false;
			Close();
		}

		public void RaiseRefresh(object sender)
		{
			if (this.RefreshRequested != null)
			{
				this.RefreshRequested(sender);
			}
		}

		private void OnRefresh(object sender)
		{
			if (this.InvokeRequired)
			{
				RefreshHandler method = new RefreshHandler(this.OnRefresh);
				this.BeginInvoke(method, new object[]{
					sender
				});
				return;
			}
			this.Update();
			this.Invalidate();
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
			this.waitTimer = new System.Timers.Timer();
			this.closeTimer = new System.Timers.Timer();
			((System.ComponentModel.ISupportInitialize)this.waitTimer).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.closeTimer).BeginInit();
			this.SuspendLayout();
			this.waitTimer.Interval = 1000.0;
			this.waitTimer.SynchronizingObject = this;
			this.waitTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.WaitTimer_Elapsed);
			this.closeTimer.AutoReset = false;
			this.closeTimer.SynchronizingObject = this;
			this.closeTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.CloseTimer_Elapsed);
			this.AutoScaleMode = AutoScaleMode.None;
			resourceManager.ApplyResources(this, "$this");
			this.FormBorderStyle = FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SplashScreen";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.TopMost = true;
			this.Load += new EventHandler(this.SplashScreen_Load);
			this.Paint += new PaintEventHandler(this.SplashScreen_Paint);
			this.Closed += new EventHandler(this.SplashScreen_Closed);
			this.MouseDown += new MouseEventHandler(this.SplashScreen_MouseDown);
			((System.ComponentModel.ISupportInitialize)this.waitTimer).EndInit();
			((System.ComponentModel.ISupportInitialize)this.closeTimer).EndInit();
			this.ResumeLayout(false);
			Loader.ResourceLoader.load_resources(this);
		}
	}
}
