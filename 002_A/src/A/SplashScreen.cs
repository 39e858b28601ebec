/*
 * Shows a borderless, topmost splash form on its own background thread, started by
 * ShowSplashThreaded and driven from other threads through the static UpdateSplash and CloseSplash
 * calls. The static fields instance and apartment are written under the loq lock. Each static call
 * reaches the form by raising one of its events, whose handlers move onto the splash thread with
 * BeginInvoke. Closing takes two steps: a stop request sets fadeAway, the one-second timer then
 * starts closedTimer, and closedTimer closes the form. The Closed handler then clears instance and
 * calls back into the MainForm passed as arg.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;

namespace A 
{
    /// <summary>
    /// Summary description for SplashScreen.
    /// </summary>
    public class SplashScreen : Form 
    {
        string name;
        string version;
        string id;
        string company;
        Font fontName;
        Font fontVersion;
        Font fontCompany;
        /// <summary>
        /// Set when a stop is requested; timer_Elapsed checks it each second and then starts
        /// closedTimer.
        /// </summary>
        bool fadeAway;
        Brush brush;
        public event UpdateEventHandler UpdateEvent;
        public event StopEventHandler StopEvent;
        public event ClosedEventHandler ClosedEvent;
        System.Timers.Timer timer;
        System.Timers.Timer closedTimer;
        System.ComponentModel.Container components;
        /// <summary>
        /// The running splash, or null before ShowSplash has made it and after it is stopped or
        /// closed.
        /// </summary>
        static SplashScreen instance = null;
        /// <summary>
        /// The splash thread. CloseSplash sets it to null, and ShowSplash checks that to learn that
        /// a close came first.
        /// </summary>
        static System.Threading.Thread apartment = null;
        /// <summary>
        /// Passed to the closed event in ShowSplash, then cast to MainForm when the splash closes,
        /// so it must be a MainForm.
        /// </summary>
        static object arg = null;
        static readonly object loq = new object();

        /// <summary>
        /// Shows the product's name, version and company over the splash picture; the updates,
        /// the stop and the closed events of the static calls reach this form's own handlers.
        /// </summary>
        public SplashScreen()
        {
            InitializeComponent();
            name = Application.ProductName;
            version = Application.ProductVersion;
            id = string.Empty;
            company = Application.CompanyName;
            fontName = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);
            fontVersion = new Font(FontFamily.GenericSansSerif, 9f);
            fontCompany = new Font(FontFamily.GenericSansSerif, 8f);
            brush = Brushes.Navy;
            // The form subscribes its own handlers, so OnUpdateEvent, OnStopEvent and
            // OnClosedEvent, called from the static methods, reach them.
            UpdateEvent += Update;
            StopEvent += StopSplash;
            ClosedEvent += RefreshSplash;
        }

        /// <summary>
        /// Shows the splash on a new thread.
        /// </summary>
        /// <param name="arg">Argument to pass to the thread.</param>
        static public void ShowSplashThreaded(object arg) 
        {
            // Does nothing while a splash exists. The new thread is a background thread, so it
            // does not keep the process running, and it takes the caller's UI culture so the
            // splash's resources load in the same language.
            if (instance == null) 
            {
                SplashScreen.arg = arg;
                apartment = new System.Threading.Thread(new System.Threading.ThreadStart(ShowSplash));
                apartment.IsBackground = true;
                apartment.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                apartment.Start();
            }
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        static public void CloseSplash(object sender) 
        {
            // Raises the stop event, which sets fadeAway on the splash thread, and drops the
            // reference so later UpdateSplash calls do nothing; the form itself closes later,
            // through the timers.
            lock (loq) 
            {
                if (instance != null) 
                {
                    instance.OnStopEvent(sender);
                    instance = null;
                }
                // Cleared even when no instance exists yet, which is the case ShowSplash checks
                // for.
                apartment = null;
            }
        }


        /// <summary>
        /// Updates the specified text.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="text">The text.</param>
        static public void UpdateSplash(object sender, string text) 
        {
            // The text replaces the version line through Update; with no splash, the call is
            // ignored.
            lock (loq) 
            {
                if (instance != null) 
                {
                    instance.OnUpdateEvent(sender, text);
                }
            }
        }

        static void ShowSplash() 
        {
            lock (loq) 
            {
                instance = new SplashScreen();
                // A CloseSplash that came before this point found no instance to stop and cleared
                // apartment; the splash then fades away as if it had been stopped.
                if (apartment != System.Threading.Thread.CurrentThread) 
                {
                    instance.fadeAway = true;
                }
            }
            // Runs RefreshSplash with arg, outside the lock, before the message loop starts.
            instance.OnClosedEvent(arg);
            // Runs the splash's message loop on this thread until the form closes.
            Application.Run(instance);
        }

        /// <summary>
        /// Both timers use the form as SynchronizingObject, so their Elapsed handlers run on the
        /// splash thread. timer ticks every second; closedTimer starts as one-shot, then
        /// timer_Elapsed turns on AutoReset before starting it, and closedTimer_Elapsed stops it
        /// again.
        /// </summary>
        private void InitializeComponent() 
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            this.timer = new System.Timers.Timer();
            this.closedTimer = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.timer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.closedTimer)).BeginInit();
            this.SuspendLayout();
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.SynchronizingObject = this;
            this.timer.Elapsed += new ElapsedEventHandler(this.timer_Elapsed);
            // 
            // closedTimer
            // 
            this.closedTimer.AutoReset = false;
            this.closedTimer.SynchronizingObject = this;
            this.closedTimer.Elapsed += new ElapsedEventHandler(this.closedTimer_Elapsed);
            // 
            // SplashScreen
            // 
            resources.ApplyResources(this, SJ.MY(353));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = SJ.MY(31510);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Closed += new EventHandler(this.ZR_Closed);
            this.Load += new EventHandler(this.ZR_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ZR_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ZR_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.timer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.closedTimer)).EndInit();
            this.ResumeLayout(false);
            
        }
        
        /// <summary>
        /// Update the dialog.
        /// </summary>
        public void OnUpdateEvent(object sender, string text) 
        {
            if (UpdateEvent != null) 
            {
                UpdateEvent(sender, text);
            }
        }


        /// <summary>
        /// Updates the dialog.
        /// </summary>
        public void Update(object sender, string text) 
        {
            // When called from another thread, it queues itself onto the splash thread and returns
            // at once.
            if (InvokeRequired) 
            {
                UpdateEventHandler resultHandler = new UpdateEventHandler(this.Update);
                BeginInvoke(resultHandler, new object[] {sender, text});
                return;
            }

            // The new text is drawn where the version was.
            version = text;
            this.Update(); // Force the paint to happen now
            // Invalidate then asks for a repaint that draws the new text.
            Invalidate();
        }

    
        private void ZR_Load(object sender, System.EventArgs e) 
        {
            // The fade-check timer starts only once the form has loaded.
            this.timer.Enabled = true;
            this.timer.AutoReset = true;
            this.timer.Start();
        }

        private void ZR_Closed(object sender, System.EventArgs e) 
        {
            // Stopping the timer keeps it from ticking on a closed form.
            this.timer.Stop();
            this.timer.Enabled = false;
            // A splash that closed itself (a click) is no longer there for CloseSplash or UpdateSplash.
            lock (loq) 
            {
                instance = null;
            }
            ((MainForm)arg).MY(sender);
        }

        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) 
        {
            // The splash stays up until the next tick after a stop: a stop just after a tick waits
            // nearly a second before closedTimer starts.
            if (this.fadeAway) 
            {
                this.timer.Stop();
                this.timer.Enabled = false;
                this.closedTimer.Enabled = true;
                this.closedTimer.AutoReset = true;
                this.closedTimer.Start();
            }
        }


        private void ZR_Paint(object sender, System.Windows.Forms.PaintEventArgs e) 
        {
            // Draw the text on the splash screen
            e.Graphics.DrawString(name, fontName, brush, 35, 180);
            // Nothing in this class sets id after the constructor, so this line draws an empty
            // string.
            e.Graphics.DrawString(id, fontName, brush, 35, 200);
            e.Graphics.DrawString(version, fontVersion, brush, 35, 232);
            e.Graphics.DrawString(company, fontCompany, Brushes.Black, 35, 255);
        }

        private void ZR_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) 
        {
            // A click closes the form at once, skipping the fade; ZR_Closed still runs.
            this.Close();
        }

        /// <summary>
        /// Does the stop.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void OnStopEvent(object sender) 
        {
            if (StopEvent != null) 
            {
                StopEvent(sender);
            }
        }


        private void StopSplash(object sender) 
        {
            // Moves onto the splash thread as Update does; only the flag is set here, and the
            // timers do the closing.
            if (this.InvokeRequired) 
            {
                StopEventHandler resultHandler = new StopEventHandler(this.StopSplash);
                IAsyncResult dr = this.BeginInvoke(resultHandler, new object[] {sender});
                return;
            }
            this.fadeAway = true;
        }

        /// <summary>
        /// Closes the splash when the fade timer elapses.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void closedTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e) 
        {
            // Stopping first matters because timer_Elapsed turned on AutoReset, so closedTimer
            // would otherwise fire again on the closed form.
            this.closedTimer.Stop();
            this.closedTimer.Enabled = false;
            this.Close();
        }
        /// <summary>
        /// Raises the closed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void OnClosedEvent(object sender) 
        {
            if (ClosedEvent != null) 
            {
                ClosedEvent(sender);
            }
        }


        private void RefreshSplash(object sender) 
        {
            // Moves onto the splash thread when needed, then paints at once and asks for a further
            // repaint.
            if (this.InvokeRequired) 
            {
                ClosedEventHandler resultHandler = new ClosedEventHandler(this.RefreshSplash);
                IAsyncResult dr = this.BeginInvoke(resultHandler, new object[] {sender});
                return;
            }

            this.Update();
            this.Invalidate();
        }

        /// <summary>
        /// Signatures for the three events: each carries a sender, and the update event also
        /// carries the new text.
        /// </summary>
        public delegate void UpdateEventHandler(object sender, string text);

        public delegate void StopEventHandler(object sender);

        public delegate void ClosedEventHandler(object sender);

    }
}
