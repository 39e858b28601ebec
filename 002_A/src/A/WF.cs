/*
 * A borderless main window paints its own dark caption strip and bottom-right size grip, and
 * answers the non-client hit test so those areas drag and resize it; its other methods mostly run
 * dialogs around the shared object tp. Several of those methods keep one order: eav saves the
 * morphing flag tp.CN and turns morphing off through DN, the dialog runs modally, UN(bool, int)
 * restarts from the saved flag and pushes the settings in un back into tp, then DM runs. tq is a
 * single settings object that is refilled from MJ.UN before each dialog that takes it. um holds
 * the current recording id, and Guid.Empty means none is running. BringToFrontRequested lets any
 * thread ask the form to come forward, and NN(object) moves that work onto the UI thread.
 */
using ZalriDor.VoiceMorph;
using ZalriDor.MorphGlue;
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Drawing;

namespace A
{
    public partial class WF : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each Guid here is paired with the sound file name on the line after it. The Guid text
        /// comes from KD.UN and is parsed when the form is constructed, so text that is not in a
        /// Guid format makes construction throw.
        /// </summary>
        Guid se = new Guid(KD.UN(16714));
        const string sf = "sfx_audition.ogg";
        Guid sg = new Guid(KD.UN(16787));
        const string sh = "sfx_next.ogg";
        Guid si = new Guid(KD.UN(16860));
        const string sj = "sfx_prev.ogg";
        Guid sk = new Guid(KD.UN(16933));
        const string sl = "alias_audition.ogg";
        Guid sm = new Guid(KD.UN(17006));
        const string sn = "alias_next.ogg";
        Guid so = new Guid(KD.UN(17079));
        const string sp = "alias_prev.ogg";
        Guid sq = new Guid(KD.UN(17152));
        const string sr = "morphon.ogg";
        Guid ss = new Guid(KD.UN(17225));
        const string st = "morphoff.ogg";
        Guid su = new Guid(KD.UN(17298));
        const string sv = "muteon.ogg";
        Guid sw = new Guid(KD.UN(17371));
        const string sx = "muteoff.ogg";
        const string sy = "VoicePane";
        const string sz = "SoundPane";
        const string ta = "BackgroundPane";
        const string tb = "PluginPane";
        const string tc = "TweakPane";
        const string td = "EffectsPane";
        const string te = "MicrophonePane";
        const string tf = "KeyMappingPane";
        const string tg = "AnalyzerPane";
        private static NN th;
        private static NN ti;
        private static NN tj;
        private static NN tk;
        private static EN tl;
        private List<ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo> tm;
        private List<ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo> tn;
        bool to = false;
        SN tp;
        FC tq;
        bool tr;
        LF ts;
        LF tt;
        LF tu;
        LF tv;
        LF tw;
        LF tx;
        LF ty;
        LF tz;
        LF ua;
        LF ub;
        LF uc;
        IO ue;
        TcpChannel uf;
        FL ug;
        AL uh;
        private CancellationTokenSource ui;
        Task uj;
        TE uk;
        private bool ul;
        /// <summary>
        /// Guid.Empty means no recording is running. UN(bool) starts one only while this is empty,
        /// and UN(bool, int) pushes settings into tp only while it is not.
        /// </summary>
        Guid um = Guid.Empty;
        /// <summary>
        /// Its UN flag gates the re-apply step in UN(bool, int), and its fields and its ada items
        /// are copied into tp there.
        /// </summary>
        AJ un = new AJ();
        double uo;
        int up;
        private int uq;
        const string us = "MorphSupport.dll";
        private bool ut;
        private System.Windows.Threading.DispatcherTimer uu;
        int uv = -1;
        private System.Windows.Threading.DispatcherTimer uw;
        private bool ux;
        private bool uy;
        private bool uz;
        private static readonly object ud = new object();
        private static int ur = 0;
        /// <summary>
        /// Side in pixels of the square size grip painted and hit-tested at the bottom-right
        /// corner.
        /// </summary>
        const int va = 0x10;
        /// <summary>
        /// Height in pixels of the top strip that is painted dark blue and reported as caption, so
        /// dragging inside it moves the window.
        /// </summary>
        const int vb = 0x20;
        /// <summary>
        /// Backing delegate for BringToFrontRequested. It is replaced only through
        /// Interlocked.CompareExchange in the add and remove accessors.
        /// </summary>
        private DF vc;
        private List<string> vd = new List<string>();
        private string ve = string.Empty;
        private List<string> vf = new List<string>();
        private string vg = string.Empty;
        private bool vh;
        private bool vi;
        private float vj;
        private float vk;
        private float vl;
        private bool vm;
        private string vn;
        private string vo = string.Empty;
        private System.ComponentModel.IContainer vp;
        private ContextMenuStrip vq;
        private ToolStripMenuItem vr;
        private ToolStripSeparator vs;
        private ToolStripMenuItem vt;
        private ToolStripMenuItem vu;
        private ToolStripSeparator vv;
        private ToolStripMenuItem vw;
        private ContextMenuStrip vx;
        private ToolStripMenuItem vy;
        private ToolStripMenuItem vz;
        private ContextMenu wa;
        private SplitContainer wb;
        private HE wc;
        private UK wd;
        private System.Windows.Forms.Timer we;
        private SplitContainer wf;
        private LinkLabel wg;
        private LinkLabel wh;
        private LinkLabel wi;
        private Panel wj;
        private XB wk;
        private XB wl;
        private XB wm;
        private FK wn;
        private LinkLabel wo;
        private LinkLabel wp;
        private LinkLabel wq;
        private LinkLabel wr;
        private ToolTip ws;
        private ContextMenuStrip wt;
        private ToolStripMenuItem wu;
        private ToolStripMenuItem wv;
        private ToolStripSeparator ww;
        private ToolStripMenuItem wx;
        private ToolStripMenuItem wy;
        private ToolStripSeparator wz;
        private ToolStripMenuItem xa;
        private ToolStripMenuItem xb;
        private ToolStripSeparator xc;
        private ToolStripMenuItem xd;
        private ToolStripMenuItem xe;
        private ToolStripMenuItem xf;
        private ToolStripMenuItem xg;
        private ToolStripMenuItem xh;
        private ToolStripMenuItem xi;
        private ToolStripMenuItem xj;
        private ToolStripSeparator xk;
        private ToolStripMenuItem xl;
        private ToolStripMenuItem xm;
        private ToolStripMenuItem xn;
        private ToolStripMenuItem xo;
        private ToolStripMenuItem xp;
        private ToolStripSeparator xq;
        private ToolStripMenuItem xr;
        private ToolStripMenuItem xs;
        private ToolStripMenuItem xt;
        private ToolStripSeparator xu;
        private ToolStripMenuItem xv;
        private ToolStripMenuItem xw;
        private ToolStripMenuItem xx;
        private ToolStripSeparator xy;
        private ToolStripMenuItem xz;
        private ToolStripMenuItem ya;
        private ToolStripMenuItem yb;
        private ToolStripMenuItem yc;
        private ToolStripMenuItem yd;
        private ToolStripMenuItem ye;
        private ToolStripMenuItem yf;
        private ToolStripMenuItem yg;
        private ToolStripSeparator yh;
        private ToolStripMenuItem yi;
        private ToolStripMenuItem yj;
        private ToolStripMenuItem yk;
        private ToolStripSeparator yl;
        private ToolStripMenuItem ym;
        private ToolStripMenuItem yn;
        private ToolStripMenuItem yo;
        private ToolStripMenuItem yp;
        private ToolStripMenuItem yq;
        private ToolStripMenuItem yr;
        private ToolStripMenuItem ys;
        private ToolStripSeparator yt;
        private ToolStripMenuItem yu;
        private ToolStripMenuItem yv;
        private ToolStripSeparator yw;
        private ToolStripMenuItem yx;
        private ToolStripMenuItem yy;
        private ToolStripMenuItem yz;
        private ToolStripSeparator za;
        private ToolStripMenuItem zb;
        private ToolStripMenuItem zc;
        private ToolStripMenuItem zd;
        private ToolStripSeparator ze;
        private ToolStripMenuItem zf;
        private ToolStripSeparator zg;
        private ToolStripMenuItem zh;
        private ToolStripMenuItem zi;
        private ToolStripSeparator zj;
        private ToolStripMenuItem zk;
        private ToolStripMenuItem zl;
        private ToolStripMenuItem zm;
        private ToolStripMenuItem zn;
        private ToolStripMenuItem zo;
        private ToolStripMenuItem zp;
        private ToolStripMenuItem zq;
        private ToolStripSeparator zr;
        private ToolStripMenuItem zs;
        private ToolStripMenuItem zt;
        private SaveFileDialog zu;
        private LinkLabel zv;
        private Panel zw;
        private LinkLabel zx;
        private LinkLabel zy;
        private Label zz;
        private Label aaa;
        private UB aab;
        private System.Windows.Forms.Timer aac;
        private System.Windows.Forms.Timer aad;
        private System.Windows.Forms.Timer aae;
        private System.Windows.Forms.Timer aaf;
        private LinkLabel aag;
        private EK aah;
        private Label aai;
        private QM aaj;
        private QM aak;
        private ToolStripMenuItem aal;
        private NotifyIcon aam;
        private ContextMenuStrip aan;
        private ToolStripMenuItem aao;
        private ToolStripSeparator aap;
        private ToolStripMenuItem aaq;
        private ToolStripMenuItem aar;
        private ToolStripMenuItem aas;
        private ToolStripSeparator aat;
        private ToolStripMenuItem aau;
        private ToolStripSeparator aav;
        private ToolStripComboBox aaw;
        private ToolStripMenuItem aax;

        /// <summary>
        /// Runs the setup steps in a fixed order. The saved culture is set on the current thread
        /// before WE, so anything created after that on this thread sees it. Paint styles come
        /// next, then the self-subscription to BringToFrontRequested, then menu colouring.
        /// </summary>
        public WF()
        {
            PM renderer;
            if (!DesignMode)
            {
                MJ.UN.MN();
                string cultureName = MJ.UN.TC;
                // An unknown culture name makes CultureInfo throw, and a null name throws at
                // Length. Both are swallowed here, and the thread keeps its existing culture.
                try
                {
                    // An empty name skips the change and leaves the current culture as it is.
                    if (cultureName.Length > 0)
                    {
                        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(cultureName);
                        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                        System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
                    }
                }
                catch
                {
                }
            }
            WE();
            // Double buffering with AllPaintingInWmPaint stops the flicker of custom painting.
            // ResizeRedraw is needed because the grip drawn in OnPaint is anchored to the
            // bottom-right corner, so it must be repainted on every size change.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            // The form listens to its own event, so raising it through UN(object) from any thread
            // ends in NN(object) and BringToFront.
            this.BringToFrontRequested += new DF(this.NN);
            renderer = new PM(new GM());
            wt.Renderer = renderer;
            wt.ForeColor = A.GM.CN;
            // Only the top-level items are visited here. UN(ToolStripMenuItem) then walks their
            // submenus.
            foreach (ToolStripMenuItem item in wt.Items)
            {
                this.UN(item);
            }
        }
        public bool Aborting
        {
            get
            {
                return to;
            }
            set
            {
                to = value;
            }
        }
        public bool IgnorePresetMonitor
        {
            get
            {
                return ux;
            }
            set
            {
                ux = value;
            }
        }
        public bool IgnoreSFXMonitor
        {
            get
            {
                return uy;
            }
            set
            {
                uy = value;
            }
        }
        public bool IgnoreBackgroundMonitor
        {
            get
            {
                return uz;
            }
            set
            {
                uz = value;
            }
        }
        /// <summary>
        /// Sets the colour depth-first on every nested ToolStripMenuItem. Separators and other item
        /// kinds in DropDownItems are passed over, and so are any items below them.
        /// </summary>
        private void UN(ToolStripMenuItem menuItem)
        {
            menuItem.ForeColor = A.GM.CN;
            foreach (ToolStripItem child in menuItem.DropDownItems)
            {
                if (child is ToolStripMenuItem)
                {
                    this.UN((ToolStripMenuItem)child);
                }
            }
        }
        /// <summary>
        /// With a 400x300 client area, the grip fills (384,284) to (400,300) and the dark strip
        /// covers (0,0) to (400,32), using va = 16 and vb = 32. These are the same areas that
        /// WndProc treats as resize corner and caption.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            Rectangle area = new Rectangle(ClientSize.Width - va, ClientSize.Height - va, va, va);
            ControlPaint.DrawSizeGrip(e.Graphics, this.BackColor, area);

            area = new Rectangle(0, 0, ClientSize.Width, vb);
            e.Graphics.FillRectangle(System.Drawing.Brushes.DarkBlue, area);
        }

        /// <summary>
        /// Handles WM_NCHITTEST so the borderless form can be moved and resized. The strip is
        /// tested first, so a point in both areas counts as caption.
        /// </summary>
        protected override void WndProc(ref Message m) {
            const int WM_NCHITTEST = 0x84;
            const int HTCAPTION = 2;
            const int HTBOTTOMRIGHT = 0x11;
            if (m.Msg == WM_NCHITTEST) {
                // LParam holds the screen x in its low 16 bits and y in its high 16 bits. The
                // Point(int) constructor splits them as signed values, so coordinates on monitors
                // left of or above the primary one stay negative. The unchecked cast keeps a
                // 64-bit LParam from throwing.
                System.Drawing.Point point = new System.Drawing.Point(unchecked((int)m.LParam.ToInt64()));
                point = PointToClient(point);
                if (point.Y < vb) {
                    // Reporting HTCAPTION makes Windows treat a press here as a title-bar drag,
                    // which moves the window.
                    m.Result = (IntPtr)HTCAPTION;
                    return;
                }
                // The last va pixels on both axes form the grip square. On a 400x300 client, the
                // point (390,295) returns HTBOTTOMRIGHT, and Windows then resizes from that
                // corner.
                if (point.X >= ClientSize.Width - va && point.Y >= ClientSize.Height - va) {
                    m.Result = (IntPtr)HTBOTTOMRIGHT;
                    return;
                }
            }
            // All other messages, and hit tests outside the two areas, get default handling.
            base.WndProc(ref m);
        }

        // Start recording.
        public void UN(bool notify = true)
        {
            // A call made while a recording id is set does nothing. When tp is null, um stays
            // empty, so a later call can still start recording.
            if (Guid.Empty == um)
            {
                if (tp != null)
                {
                    tp.NN(true);
                    // A fresh id is made for each recording. It is handed to WH.UN.UN together
                    // with the notify flag.
                    um = Guid.NewGuid();
                    WH.UN.UN(um, notify);
                    tp.NN(MJ.UN.NN);
                }
            }
        }

        /// <summary>
        /// Lock-free add and remove. Each loop reads vc, builds the combined or reduced delegate,
        /// and swaps it in only if vc still equals the value read. If another thread changed vc in
        /// between, CompareExchange returns that newer value and the loop tries again, so no
        /// concurrent subscription is lost.
        /// </summary>
        public event DF BringToFrontRequested
        {
            add
            {
                DF expected;
                DF current = vc;
                do
                {
                    expected = current;
                    System.Delegate combined = System.Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<DF>(ref vc, combined as DF, expected);
                }
                while (current != expected);
            }
            remove
            {
                DF expected;
                DF current = vc;
                do
                {
                    expected = current;
                    // Removing a handler that is not subscribed returns the same delegate, so the
                    // swap succeeds and vc is left unchanged. A new DF over the same target and
                    // method compares equal, which is why the close handler can unsubscribe with a
                    // fresh delegate.
                    System.Delegate remaining = System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<DF>(ref vc, remaining as DF, expected);
                }
                while (current != expected);
            }
        }

        public void UN(Object state)
        {
            // Copying to a local means a handler removed on another thread between the null check
            // and the call cannot leave a null to invoke. Handlers run on the caller's thread.
            DF handler = vc;
            if (handler != null)
            {
                handler(state);
            }
        }

        /// <summary>
        /// When MJ.UN.PC is set, a user-initiated close not already marked OK asks the user first.
        /// Yes cancels the close and calls JC. No, and every other kind of close, falls through to
        /// the teardown below, which detaches handlers before BI, IL and RC are called.
        /// </summary>
        private void UN(object sender, FormClosingEventArgs e)
        {
            if (MJ.UN.PC)
            {
                if (CloseReason.UserClosing == e.CloseReason)
                {
                    if (DialogResult.OK != DialogResult)
                    {
                        if (DialogResult.Yes == BL.UN(this, IP.MINIMIZE_TO_TRAY, IP.MINIMIZE_TO_TRAY_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
                        {
                            e.Cancel = true;
                            this.JC();
                            return;
                        }
                    }
                }
            }
            // remove our event handlers
            this.BringToFrontRequested -= new DF(this.NN);
            aab.UN -= new SL(this.SN);

            BI.UN.NN();
            IL.UN.CN();

            this.RC();
        }

        /// <summary>
        /// Rebuilds the tray menu combo from the loaded presets, only when MJ.UN.PC is set, and
        /// selects the current preset.
        /// </summary>
        private void UN()
        {
            if (MJ.UN.PC)
            {
                ToolStripComboBox combo = null;
                ToolStripItem[] found = aan.Items.Find(KD.UN(8334), false);
                if (found != null)
                {
                    combo = (ToolStripComboBox)found[0];
                }
                if (combo != null)
                {
                    combo.Items.Clear();
                    // Presets whose Loaded flag is false are left out of the combo.
                    foreach (PresetItem item in JH.UN.UN)
                    {
                        if (item.Loaded) {
                            int added = combo.Items.Add(item);
                        }
                    }
                    PresetItem current = JH.UN.UN(MJ.UN.CN);
                    if (current != null) {
                        aam.Text = Application.ProductName + KD.UN(8369) + current.PresetName;
                        // FindString returns the first item whose text starts with the name,
                        // ignoring case, or -1 if there is none. In that case the selection and FR
                        // are left alone.
                        int index = combo.FindString(current.PresetName);
                        if (index >= 0) {
                            // FR is detached while the index is set, so this programmatic
                            // selection does not run FR as if the user had picked a preset.
                            combo.SelectedIndexChanged -= FR;
                            combo.SelectedIndex = index;
                            combo.SelectedIndexChanged += FR;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called from another thread, it queues itself on the UI thread with BeginInvoke and
        /// returns without waiting. On the UI thread it brings the form forward.
        /// </summary>
        private void NN(object state)
        {
            if (this.InvokeRequired)
            {
                DF callback = new DF(this.NN);
                IAsyncResult result = this.BeginInvoke(callback, new object[] { state });
            }
            else
            {
                this.BringToFront();
            }
        }
        private System.Windows.Forms.Form eau()
        {
            return this;
        }
        /// <summary>
        /// Resets the pair (MJ.UN.UN, MJ.UN.NN) to (2048, 8) unless it is already one of (1024, 4),
        /// (2048, 4), (2048, 8) or (2048, 16). For example, (4096, 4) or (1024, 8) becomes (2048,
        /// 8), while (2048, 16) is kept.
        /// </summary>
        private void NN()
        {
            if ((1024 != MJ.UN.UN) || (4 != MJ.UN.NN))
            {
                if ((2048 != MJ.UN.UN) || (4 != MJ.UN.NN))
                {
                    if ((2048 != MJ.UN.UN) || (8 != MJ.UN.NN))
                    {
                        if ((2048 != MJ.UN.UN) || (16 != MJ.UN.NN))
                        {
                            MJ.UN.UN = 2048;
                            MJ.UN.NN = 8;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Compares each argument, lower-cased, to two KD.UN strings that set MJ.UN.FC true or
        /// false. Arguments are read in order, so when both appear, the later one decides. The
        /// first element of GetCommandLineArgs is the program path and is tested like the rest.
        /// </summary>
        private void CN()
        {
            foreach (string arg in System.Environment.GetCommandLineArgs())
            {
                if (arg.ToLower() == KD.UN(8376))
                {
                    MJ.UN.FC = true;
                }
                if (arg.ToLower() == KD.UN(8399))
                {
                    MJ.UN.FC = false;
                }
            }
        }
        /// <summary>
        /// Either derives RN and EN through tp, or fills any empty Guid in MJ.UN.NN and MJ.UN.UN
        /// from tp. Any exception is only shown in a message box. The checkbox, CN(bool) and UE
        /// below still run after a failure.
        /// </summary>
        private void MN()
        {
            try
            {
                if (MJ.UN.AN)
                {
                    MJ.UN.RN = tp.NN(MJ.UN.RN, MJ.UN.EN);
                    MJ.UN.EN = tp.UN(MJ.UN.EN, MJ.UN.EN);
                }
                else
                {
                    Guid id = MJ.UN.NN;
                    // A Guid that is already set is kept. Only Guid.Empty is replaced.
                    if (Guid.Empty == id)
                    {
                        MJ.UN.NN = tp.NN();
                    }
                    id = MJ.UN.UN;
                    if (Guid.Empty == id)
                    {
                        MJ.UN.UN = tp.UN();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            wm.Checked = MJ.UN.NN;
            this.CN(MJ.UN.NN);
            UE();
        }
        private void EN()
        {
        }
        /// <summary>
        /// Setting Enabled to true already starts a Forms timer, so Start here adds nothing beyond
        /// that.
        /// </summary>
        public void RN()
        {
            aaf.Enabled = true;
            aaf.Start();
        }
        /// <summary>
        /// The dialog is disposed before morphing is restored from wasMorphing with no index. If
        /// CN(preset, true) returns false for the current preset, the first preset in JH.UN.UN is
        /// used for the pane instead. The tray combo is rebuilt last.
        /// </summary>
        public void NN(bool optionA, bool optionB, bool optionC)
        {
            bool wasMorphing = eav(); // If morphing, turn morphing off temporarily
            HJ dialog = new HJ(tp, MJ.UN.NN, optionA, optionB, optionC, eax());
            DialogResult result = dialog.ShowDialog(this);
            dialog.Dispose();
            this.UN(wasMorphing, -1);
            this.DM();
            PresetItem preset = JH.UN.UN(MJ.UN.CN);
            if (preset != null)
            {
                if (false == this.CN(preset, true))
                {
                    preset = JH.UN.UN[0];
                }
            }
            VB pane = ebp(KD.UN(8121)) as VB;
            if (pane != null)
            {
                pane.UN();
                pane.NN(preset);
            }
            this.UN();
        }
        /// <summary>
        /// Queues itself on the UI thread with BeginInvoke when needed, carrying state only across
        /// the thread switch. The final call passes value as the first option and false for the
        /// other two.
        /// </summary>
        public void UN(object state, bool value)
        {
            if (this.InvokeRequired)
            {
                VR callback = new VR(this.UN);
                IAsyncResult result = this.BeginInvoke(callback, new object[] { state, value });
            }
            else
            {
                this.NN(value, false, false);
            }
        }
        /// <summary>
        /// Returns the morphing flag as it was before the call, so the caller can restore it. DN
        /// runs only when the flag was set, while tp.FN runs in both cases.
        /// </summary>
        private bool eav()
        {
            bool wasMorphing = tp.CN;
            if (wasMorphing)
            {
                this.DN();
            }
            tp.FN();
            return wasMorphing;
        }
        /// <summary>
        /// When restart is true, eaq(index) runs first. The settings in un are then copied into tp,
        /// together with each DL item in un.ada and its handle MN, and tp.JC runs. That copy
        /// happens only when un.UN is set and a recording id exists. QN runs in every case.
        /// </summary>
        private void UN(bool restart, int index = -1)
        {
            if (restart)
            {
                eaq(index);
            }
            if (un.UN)
            {
                if (Guid.Empty != um)
                {
                    tp.UN(un.adb, un.acx);
                    tp.JN(true);
                    tp.TN(un.NN);
                    tp.RN(un.acz);
                    tp.YN(un.acy);
                    foreach (DL item in un.ada.Values)
                    {
                        int handle = item.MN;
                        tp.UN(item.UN, item.NN, item.CN, handle, item.cje, ref item.cjf, ref item.cjg);
                        tp.NN(handle, item.cji);
                        tp.UN(handle, item.cjh);
                    }
                    tp.JC();
                }
            }
            this.QN();
        }
        /// <summary>
        /// Only an OK result saves the edited list through PK and stores it in tm. QN and DM run
        /// whatever the result, but this method does not record or restore the morphing flag.
        /// </summary>
        public void YN()
        {
            tp.FN();
            GK dialog = new GK();
            dialog.Owner = (System.Windows.Forms.Form)this;
            dialog.UN = this;
            dialog.UN = tp;
            dialog.UN = PK.UN(YT.UN.edb());
            if (DialogResult.OK == dialog.ShowDialog(this))
            {
                bool changed = dialog.edn();
                PK.UN(dialog.UN);
                tm = dialog.UN;
            }
            this.QN();
            this.DM();
        }
        /// <summary>
        /// Follows the same steps as YN, with the list built by OK from JH.UN.UN, saved through
        /// OK.UN, and kept in tn.
        /// </summary>
        public void AN()
        {
            tp.FN();
            ZK dialog = new ZK();
            dialog.Owner = (System.Windows.Forms.Form)this;
            dialog.UN = this;
            dialog.UN = tp;
            dialog.UN = OK.UN(JH.UN.UN);
            if (DialogResult.OK == dialog.ShowDialog(this))
            {
                dialog.edm();
                OK.UN(dialog.UN);
                tn = dialog.UN;
            }
            this.QN();
            this.DM();
        }
        private void NN(object sender, System.EventArgs e)
        {
            XN();
        }

        /// <summary>
        /// Show, unlike ShowDialog, returns at once. The window stays open alongside the form,
        /// which owns it.
        /// </summary>
        public void XN()
        {
            SV window = new SV(tp, this);
            window.Owner = (System.Windows.Forms.Form)this;
            window.Show(this);
        }
        private void CN(object sender, System.EventArgs e)
        {
            this.UN(string.Empty);
        }
        private void FN()
        {
            this.UN(string.Empty);
        }
        /// <summary>
        /// Fills tq from MJ.UN and DO.UN before the modal PI dialog. Integer division halves
        /// MJ.UN.UN for both CN and MN, so 9 gives 4. Morphing is restored from the flag saved by
        /// the first eav call.
        /// </summary>
        public void UN(string text)
        {
            bool wasMorphing = eav();
            PresetItem preset = JH.UN.UN(MJ.UN.CN);
            tq.UN = MJ.UN.UN;
            tq.UN = MJ.UN.UN;
            tq.NN = MJ.UN.NN;
            tq.NN = MJ.UN.NN;
            tq.CN = MJ.UN.CN;
            tq.CN = MJ.UN.UN / 2;
            tq.UN = VV.NN(eax(), ebf(), MJ.UN.UN, MJ.UN.CN);
            tq.MN = MJ.UN.UN / 2;
            tq.NN = VV.NN(eax(), ebi(), MJ.UN.UN, MJ.UN.CN);
            tq.AN = MJ.UN.UC;
            tq.XN = MJ.UN.NC;
            tq.NN = MJ.UN.MC;
            tq.CN = MJ.UN.EC;
            tq.YN = MJ.UN.CC;
            tq.RN = DO.UN.UN.Length;
            tq.YN = DO.UN.UN;
            tq.EN = MJ.UN.IC;
            tq.RN = MJ.UN.VC;
            List<PostEffect> effects = new List<PostEffect>();
            foreach (EffectType effectType in System.Enum.GetValues(typeof(EffectType)))
            {
                PostEffect effect = MJ.UN.UN(effectType);
                if (effect != null)
                {
                    if (effect.On)
                    {
                        effects.Add(effect);
                    }
                }
            }
            JF.UN.NN(this, true, 2);
            bool stillMorphing = eav();
            PI dialog = new PI(tp, tq, un);
            DialogResult result = dialog.ShowDialog();
            this.UN(wasMorphing, -1);
            this.DM();
        }
        /// <summary>
        /// Returns the new preset's id, or Guid.Empty when the dialog is cancelled.
        /// IgnorePresetMonitor and WH.UN.UN(false) stay in effect for the whole dialog and are
        /// restored on both OK and cancel.
        /// </summary>
        public Guid UN(UH template = null)
        {
            Guid presetId = Guid.Empty;
            bool wasMorphing = eav();
            IgnorePresetMonitor = true;
            WH.UN.UN(false);
            OH dialog = new OH(template);
            dialog.UN = tp;
            dialog.UN = un;
            tq.UN = MJ.UN.UN;
            tq.NN = MJ.UN.NN;
            tq.AN = MJ.UN.UC;
            tq.XN = MJ.UN.NC;
            tq.NN = MJ.UN.MC;
            tq.CN = MJ.UN.EC;
            tq.YN = MJ.UN.CC;
            tq.EN = MJ.UN.IC;
            tq.RN = MJ.UN.VC;
            if (template != null)
            {
                tq.UN = template.Pitch;
                tq.NN = template.TimbreShift;
                tq.CN = template.TimbreStrength;
                // With a template, both gain arrays come from these ten fixed bands with all gains
                // left at zero, since new int[10] is zero-filled. Without one, eax, ebf and ebi
                // supply the inputs.
                int[] frequencies = new int[] { 30, 60, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };
                int[] gains = new int[10];
                tq.CN = MJ.UN.UN / 2;
                float[] pitchGains = VV.NN(frequencies, gains, MJ.UN.UN, MJ.UN.CN);
                tq.UN = pitchGains;
                tq.MN = MJ.UN.UN / 2;
                float[] timbreGains = VV.NN(frequencies, gains, MJ.UN.UN, MJ.UN.CN);
                tq.NN = timbreGains;
            }
            else
            {
                tq.UN = MJ.UN.UN;
                tq.NN = MJ.UN.NN;
                tq.CN = MJ.UN.CN;
                tq.CN = MJ.UN.UN / 2;
                tq.UN = VV.NN(eax(), ebf(), MJ.UN.UN, MJ.UN.CN);
                tq.MN = MJ.UN.UN / 2;
                tq.NN = VV.NN(eax(), ebi(), MJ.UN.UN, MJ.UN.CN);
                tq.RN = DO.UN.UN.Length;
                tq.YN = DO.UN.UN;
            }
            dialog.UN = tq;
            DialogResult result = dialog.ShowDialog(this);
            if (DialogResult.OK == result)
            {
                List<PostEffect> effects = new List<PostEffect>();
                EqualizerItem equalizer = new EqualizerItem();
                // Only the no-template case calls equalizer.NN and collects the post effects that
                // are switched on. With a template, the preset gets an empty effects list and an
                // EqualizerItem left as constructed.
                if (template == null)
                {
                    equalizer.NN();
                    foreach (EffectType effectType in System.Enum.GetValues(typeof(EffectType)))
                    {
                        PostEffect effect = MJ.UN.UN(effectType);
                        if (effect != null)
                        {
                            if (effect.On)
                            {
                                effects.Add(effect);
                            }
                        }
                    }
                }
                // GetTempFileName creates an empty file with a unique name, which VV.UN then
                // writes to. The file is deleted only after the calls that were given its path
                // have returned.
                string tempFile = System.IO.Path.GetTempFileName();
                VV.UN(dialog.MN, tempFile, 16, 1, 44100.0);
                presetId = JH.UN.UN(dialog.NN, MJ.UN.UN, MJ.UN.NN, MJ.UN.CN, tempFile, dialog.UN, equalizer.UN(), effects, DO.UN.UN);
                // Morphing is restored before the preset path is looked up. ebq then gets the
                // stored PresetItem, which can be null if JH.UN.UN finds no match for presetId.
                this.UN(wasMorphing, -1);
                string presetPath = JH.UN.UN(presetId.ToString());
                JH.UN.UN(presetId, presetPath);
                System.IO.File.Delete(tempFile);
                JH.UN.efd(presetPath);
                XM();
                PresetItem preset = JH.UN.UN(presetId);
                ebq(preset);
            }
            else
            {
                this.UN(wasMorphing, -1);
            }
            dialog.NN();
            this.DM();
            IgnorePresetMonitor = false;
            WH.UN.UN(true);
            VB pane = ebp(KD.UN(8121)) as VB;
            if (pane != null)
            {
                pane.UN();
            }
            this.UN();
            return presetId;
        }
        private void MN(object sender, System.EventArgs e)
        {
            TN();
        }
        private void JN()
        {
            TN();
        }
        public void TN()
        {
            bool wasMorphing = eav();
            PresetItem preset = JH.UN.UN(MJ.UN.CN);
            // Without a current preset no dialog opens, and morphing turned off by eav is
            // restarted right away.
            if (preset != null)
            {
                tq.UN = MJ.UN.UN;
                tq.UN = MJ.UN.UN;
                tq.NN = MJ.UN.NN;
                tq.NN = MJ.UN.NN;
                tq.CN = MJ.UN.CN;
                tq.CN = MJ.UN.UN / 2;
                tq.UN = VV.NN(eax(), ebf(), MJ.UN.UN, MJ.UN.CN);
                tq.MN = MJ.UN.UN / 2;
                tq.NN = VV.NN(eax(), ebi(), MJ.UN.UN, MJ.UN.CN);
                tq.AN = MJ.UN.UC;
                tq.XN = MJ.UN.NC;
                tq.NN = MJ.UN.MC;
                tq.CN = MJ.UN.EC;
                tq.YN = MJ.UN.CC;
                tq.RN = DO.UN.UN.Length;
                tq.YN = DO.UN.UN;
                tq.EN = MJ.UN.IC;
                tq.RN = MJ.UN.VC;
                // The dialog takes the shared tp, the freshly filled tq and un. Morphing is
                // restored afterwards from the flag saved before the dialog.
                FV dialog = new FV(tp, tq, un);
                dialog.ShowDialog(this);
                bool stillMorphing = eav();
                this.UN(wasMorphing, -1);
                this.DM();
            }
            else
            {
                this.UN(wasMorphing, -1);
            }
        }

        private void EN(object sender, System.EventArgs e)
        {
            KN();
        }

        /// <summary>
        /// The dialog starts with NewDriver copied from tp.EN, and the dialog result is not acted
        /// on here.
        /// </summary>
        public void KN()
        {
            BM dialog = new BM() { NewDriver = tp.EN };
            DialogResult result = dialog.ShowDialog(this);
        }
    }
}
