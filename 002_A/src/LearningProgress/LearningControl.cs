/*
 * Runs the processing of a learning profile's voices on a background thread and shows its
 * progress. StartProcessing stops any earlier run, builds a LearningWorker from the profile,
 * ProfileItems, AudioEngine and current settings, and starts it on a new thread. Progress arrives
 * through the Event_6 subscription made in the constructor. OnTaskProgress moves each call onto
 * the UI thread, then redraws a preview bitmap with a random curve, shows the item's cached icon
 * and updates both progress bars. Dispose stops the worker, unsubscribes and disposes the cached
 * images and cover.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dialogs;
using ZalriDor.VoiceMorph;

namespace LearningProgress
{
	public class LearningControl : UserControl
	{
		private LearningWorker worker;

		private LearningProfile profile;

		private ns8.AudioEngine audioEngine;

		private Thread workerThread;

		private Image coverImage;

		private PictureBox pictureProcess;

		private Label labelProcessing;

		private ProgressBar progressTask;

		private ProgressBar progressTotal;

		private Label labelProcessMessage;

		private Label labelTask;

		private GroupBox gbLearn;

		private PictureBox pictureIcon;

		private Container components;

		/// <summary>
		/// Each LearningWorker receives this list when StartProcessing creates it, so assigning a
		/// new list does not affect a run already started.
		/// </summary>
		private ArrayList profileItems = new ArrayList();

		/// <summary>
		/// Images keyed by PresetItem.Icon. Each is built once in OnTaskProgress and disposed only
		/// in Dispose.
		/// </summary>
		private Hashtable iconCache = new Hashtable();

		[Browsable(false)]
		public LearningProfile Profile
		{
			get
			{
				return this.profile;
			}
			set
			{
				this.profile = value;
			}
		}

		public ArrayList ProfileItems
		{
			get
			{
				return this.profileItems;
			}
			set
			{
				this.profileItems = value;
			}
		}

		public ns8.AudioEngine AudioEngine
		{
			get
			{
				return this.audioEngine;
			}
			set
			{
				this.audioEngine = value;
			}
		}

		public bool HasItems
		{
			get
			{
				// Before StartProcessing has created the worker there are no items.
				return this.worker != null && this.worker.Int32_0 > 0;
			}
		}

		public LearningControl()
		{
			this.InitializeComponent();
			this.workerThread = null;
			this.profile = null;
			this.coverImage = null;
			// Paired with the removal in Dispose. A new delegate over the same instance and method
			// compares equal, so the -= there finds this subscription.
			AppEvents.GClass82_0.Event_6 += new TaskProgressHandler(this.OnTaskProgress);
		}

		protected override void Dispose(bool disposing)
		{
			// The worker is asked to stop before the handler is removed and the images it draws
			// with are disposed.
			this.StopWorker();
			AppEvents.GClass82_0.Event_6 -= new TaskProgressHandler(this.OnTaskProgress);
			IDictionaryEnumerator enumerator = this.iconCache.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Image image = enumerator.Value as Image;
				if (image != null)
				{
					image.Dispose();
					image = null;
				}
			}
			if (this.coverImage != null)
			{
				this.coverImage.Dispose();
				this.coverImage = null;
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(LearningControl));
			this.pictureProcess = new PictureBox();
			this.labelProcessing = new Label();
			this.progressTask = new ProgressBar();
			this.progressTotal = new ProgressBar();
			this.labelProcessMessage = new Label();
			this.labelTask = new Label();
			this.gbLearn = new GroupBox();
			this.pictureIcon = new PictureBox();
			((ISupportInitialize)this.pictureProcess).BeginInit();
			this.gbLearn.SuspendLayout();
			((ISupportInitialize)this.pictureIcon).BeginInit();
			base.SuspendLayout();
			this.pictureProcess.BackColor = Color.Black;
			componentResourceManager.ApplyResources(this.pictureProcess, "pictureProcess");
			this.pictureProcess.Name = "pictureProcess";
			this.pictureProcess.TabStop = false;
			componentResourceManager.ApplyResources(this.labelProcessing, "labelProcessing");
			this.labelProcessing.Name = "labelProcessing";
			componentResourceManager.ApplyResources(this.progressTask, "progressTask");
			this.progressTask.Name = "progressTask";
			this.progressTask.Style = ProgressBarStyle.Continuous;
			componentResourceManager.ApplyResources(this.progressTotal, "progressTotal");
			this.progressTotal.Name = "progressTotal";
			this.progressTotal.Style = ProgressBarStyle.Continuous;
			componentResourceManager.ApplyResources(this.labelProcessMessage, "labelProcessMessage");
			this.labelProcessMessage.Name = "labelProcessMessage";
			componentResourceManager.ApplyResources(this.labelTask, "labelTask");
			this.labelTask.Name = "labelTask";
			componentResourceManager.ApplyResources(this.gbLearn, "gbLearn");
			this.gbLearn.Controls.Add(this.pictureIcon);
			this.gbLearn.Controls.Add(this.progressTask);
			this.gbLearn.Controls.Add(this.labelProcessing);
			this.gbLearn.Controls.Add(this.progressTotal);
			this.gbLearn.Controls.Add(this.labelTask);
			this.gbLearn.FlatStyle = FlatStyle.System;
			this.gbLearn.Name = "gbLearn";
			this.gbLearn.TabStop = false;
			this.pictureIcon.BackColor = Color.Black;
			componentResourceManager.ApplyResources(this.pictureIcon, "pictureIcon");
			this.pictureIcon.Name = "pictureIcon";
			this.pictureIcon.TabStop = false;
			base.Controls.Add(this.gbLearn);
			base.Controls.Add(this.labelProcessMessage);
			base.Controls.Add(this.pictureProcess);
			base.Name = "LearningControl";
			componentResourceManager.ApplyResources(this, "$this");
			base.Load += new EventHandler(this.LearningControl_Load);
			((ISupportInitialize)this.pictureProcess).EndInit();
			this.gbLearn.ResumeLayout(false);
			this.gbLearn.PerformLayout();
			((ISupportInitialize)this.pictureIcon).EndInit();
			base.ResumeLayout(false);
			Loader.ResourceLoader.load_resources(this);
		}

		public void StartProcessing()
		{
			// Profile must be set before this call, because its Title is read here.
			this.gbLearn.Text = "Processing Voices for " + this.profile.Title;
			// An earlier worker is asked to stop and given up to 500 ms before the profile's list
			// is cleared.
			this.StopWorker();
			this.profile.ArrayList_0.Clear();
			AppEvents.GClass82_0.method_8(this, null);
			float double_ = (float)AppSettings2.GClass74_0.Double_1;
			int int_ = AppSettings2.GClass74_0.Int32_20;
			int int_2 = AppSettings2.GClass74_0.Int32_21;
			this.worker = new LearningWorker(this.profile, this.profileItems, this.audioEngine, double_, int_, int_2);
			this.worker.HumFreq = AppSettings2.GClass74_0.Int32_16;
			// The worker runs on a new thread. StopWorker keeps this handle so it can signal and
			// join it.
			this.workerThread = new Thread(new ThreadStart(this.worker.method_0));
			this.workerThread.Start();
		}

		public void StopProcessing()
		{
			// Only signals the worker and returns without waiting. The worker must exist, so
			// StartProcessing must have run first.
			this.worker.method_1();
		}

		private void LearningControl_Load(object sender, EventArgs e)
		{
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			string name = "LearningCover.png";
			try
			{
				// A missing resource yields null and any load failure is swallowed. Either way
				// coverImage stays null, and OnTaskProgress then skips drawing it.
				Stream manifestResourceStream = entryAssembly.GetManifestResourceStream("ZalriDor.VoiceMorph.Resources." + name);
				if (manifestResourceStream != null)
				{
					Image streamImage = Image.FromStream(manifestResourceStream);
					this.coverImage = new Bitmap(streamImage);
					streamImage.Dispose();
					manifestResourceStream.Close();
				}
			}
			catch
			{
			}
		}

		private void OnTaskProgress(object sender, PresetItem item, int taskIndex, int taskCount, int taskPercent, string message)
		{
			// Calls from other threads are queued onto the UI thread with BeginInvoke, and this
			// call returns at once, so the caller does not wait for painting.
			if (this.InvokeRequired)
			{
				TaskProgressHandler method = new TaskProgressHandler(this.OnTaskProgress);
				TaskProgressHandler d = method;
				object[] args = new object[]
				{
					sender, 
					item, 
					taskIndex, 
					taskCount, 
					taskPercent, 
					message
				};
				base.BeginInvoke(d, args);
				return;
			}
			int width = this.pictureProcess.Width;
			int height = this.pictureProcess.Height;
			// A new bitmap is drawn on every call and replaces the one shown, and the old image is
			// disposed below.
			Bitmap bitmap = new Bitmap(width, height);
			Graphics graphics = Graphics.FromImage(bitmap);
			try
			{
				graphics.SmoothingMode = SmoothingMode.AntiAlias;
				Rectangle rect = new Rectangle(0, 0, width, height);
				Color color = Color.FromArgb(10, 10, 10);
				Color color2 = Color.FromArgb(40, 40, 40);
				LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, color, color2, 90f);
				graphics.FillRectangle(linearGradientBrush, rect);
				Random random = new Random();
				int num = random.Next(height);
				if (this.coverImage != null)
				{
					graphics.DrawImage(this.coverImage, 0, 0, this.coverImage.Width, this.coverImage.Height);
				}
				Pen pen = new Pen(Color.Green, 3f);
				// The curve runs 20 px in from each edge at mid height, and the random num mirrors
				// its control points. For example, height 100 and num 30 give (100,70) and
				// (width-100,30), so the wave changes with every update.
				graphics.DrawBezier(pen, new Point(20, height / 2), new Point(100, height - num), new Point(width - 100, num), new Point(width - 20, height / 2));
				if (this.pictureProcess.Image != null)
				{
					this.pictureProcess.Image.Dispose();
					this.pictureProcess.Image = null;
				}
				this.pictureProcess.Image = bitmap;
				// Each distinct icon key is loaded once and is then served from the cache.
				if (!this.iconCache.ContainsKey(item.Icon))
				{
					this.iconCache.Add(item.Icon, PresetDialogs.AudioEngine.GClass120_0.method_18(item));
				}
				this.pictureIcon.Image = (this.iconCache[item.Icon] as Image);
				this.labelTask.Text = string.Concat(new object[]
				{
					"Task: ",
					taskIndex,
					" of ",
					taskCount
				});
				this.labelProcessing.Text = message;
				this.progressTask.Value = taskPercent;
				// Overall percent by integer division, e.g. task 3 of 12 gives 25. taskCount must
				// not be zero.
				this.progressTotal.Value = taskIndex * 100 / taskCount;
				linearGradientBrush.Dispose();
				pen.Dispose();
				graphics.Dispose();
			}
			finally
			{
				if (graphics != null)
				{
					((IDisposable)graphics).Dispose();
				}
			}
		}

		private void StopWorker()
		{
			if (this.workerThread != null)
			{
				if (this.worker != null)
				{
					this.worker.method_1();
				}
				// Waits at most 500 ms, then drops the thread reference whether or not the thread
				// has ended.
				this.workerThread.Join(500);
				this.workerThread = null;
			}
		}
	}
}
