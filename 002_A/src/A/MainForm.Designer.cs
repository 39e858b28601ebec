namespace A
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        private void OK()
        {
            // Every component created with vb as its container, meaning the menus, timers, tooltip
            // and tray icon, is disposed together with that container.
            vb = new System.ComponentModel.Container();
            // Resources are looked up by the type MC and by the string key given to each
            // ApplyResources call. A key must stay in step with the control's Name, or the control
            // gets no resource values.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            vr = new System.Windows.Forms.SplitContainer();
            zs = new System.Windows.Forms.LinkLabel();
            zk = new System.Windows.Forms.LinkLabel();
            zj = new System.Windows.Forms.LinkLabel();
            zh = new System.Windows.Forms.LinkLabel();
            wc = new System.Windows.Forms.LinkLabel();
            wd = new System.Windows.Forms.LinkLabel();
            wb = new System.Windows.Forms.LinkLabel();
            wa = new System.Windows.Forms.LinkLabel();
            vt = new System.Windows.Forms.LinkLabel();
            vu = new System.Windows.Forms.LinkLabel();
            vs = new System.Windows.Forms.LinkLabel();
            vn = new System.Windows.Forms.SplitContainer();
            zi = new System.Windows.Forms.Panel();
            zt = new BorderedPanel();
            zv = new FlatButton();
            zw = new FlatButton();
            zu = new System.Windows.Forms.Label();
            zn = new VoiceNamePanel();
            vo = new System.Windows.Forms.PictureBox();
            zm = new System.Windows.Forms.Label();
            zl = new System.Windows.Forms.Label();
            vz = new RoundedPanel();
            vp = new LevelMeterControl();
            vw = new ToggleSwitch();
            vy = new ToggleSwitch();
            vx = new ToggleSwitch();
            // Each context menu is created with vb, so it is disposed along with the form's
            // components.
            vc = new System.Windows.Forms.ContextMenuStrip(vb);
            vd = new System.Windows.Forms.ToolStripMenuItem();
            ve = new System.Windows.Forms.ToolStripSeparator();
            vf = new System.Windows.Forms.ToolStripMenuItem();
            vg = new System.Windows.Forms.ToolStripMenuItem();
            vh = new System.Windows.Forms.ToolStripSeparator();
            vi = new System.Windows.Forms.ToolStripMenuItem();
            vj = new System.Windows.Forms.ContextMenuStrip(vb);
            vk = new System.Windows.Forms.ToolStripMenuItem();
            vl = new System.Windows.Forms.ToolStripMenuItem();
            vm = new System.Windows.Forms.ContextMenu();
            // vq gets a Tick handler but no Interval here, so it runs at the default interval once
            // started.
            vq = new System.Windows.Forms.Timer(vb);
            vv = new System.Windows.Forms.Panel();
            we = new System.Windows.Forms.ToolTip(vb);
            wf = new System.Windows.Forms.ContextMenuStrip(vb);
            wg = new System.Windows.Forms.ToolStripMenuItem();
            wh = new System.Windows.Forms.ToolStripMenuItem();
            wi = new System.Windows.Forms.ToolStripSeparator();
            zf = new System.Windows.Forms.ToolStripMenuItem();
            wj = new System.Windows.Forms.ToolStripMenuItem();
            wk = new System.Windows.Forms.ToolStripMenuItem();
            wl = new System.Windows.Forms.ToolStripSeparator();
            wm = new System.Windows.Forms.ToolStripMenuItem();
            wn = new System.Windows.Forms.ToolStripMenuItem();
            wo = new System.Windows.Forms.ToolStripSeparator();
            wp = new System.Windows.Forms.ToolStripMenuItem();
            wq = new System.Windows.Forms.ToolStripMenuItem();
            wr = new System.Windows.Forms.ToolStripMenuItem();
            ws = new System.Windows.Forms.ToolStripMenuItem();
            wt = new System.Windows.Forms.ToolStripMenuItem();
            wu = new System.Windows.Forms.ToolStripMenuItem();
            wv = new System.Windows.Forms.ToolStripMenuItem();
            ww = new System.Windows.Forms.ToolStripSeparator();
            wx = new System.Windows.Forms.ToolStripMenuItem();
            wy = new System.Windows.Forms.ToolStripMenuItem();
            wz = new System.Windows.Forms.ToolStripMenuItem();
            xa = new System.Windows.Forms.ToolStripMenuItem();
            xb = new System.Windows.Forms.ToolStripMenuItem();
            xc = new System.Windows.Forms.ToolStripSeparator();
            xd = new System.Windows.Forms.ToolStripMenuItem();
            xe = new System.Windows.Forms.ToolStripMenuItem();
            xf = new System.Windows.Forms.ToolStripMenuItem();
            xg = new System.Windows.Forms.ToolStripSeparator();
            xh = new System.Windows.Forms.ToolStripMenuItem();
            xi = new System.Windows.Forms.ToolStripMenuItem();
            xj = new System.Windows.Forms.ToolStripMenuItem();
            xk = new System.Windows.Forms.ToolStripSeparator();
            xl = new System.Windows.Forms.ToolStripMenuItem();
            xm = new System.Windows.Forms.ToolStripMenuItem();
            xn = new System.Windows.Forms.ToolStripMenuItem();
            xo = new System.Windows.Forms.ToolStripMenuItem();
            xp = new System.Windows.Forms.ToolStripMenuItem();
            xq = new System.Windows.Forms.ToolStripMenuItem();
            xr = new System.Windows.Forms.ToolStripMenuItem();
            xs = new System.Windows.Forms.ToolStripMenuItem();
            xt = new System.Windows.Forms.ToolStripSeparator();
            xu = new System.Windows.Forms.ToolStripMenuItem();
            xv = new System.Windows.Forms.ToolStripMenuItem();
            xw = new System.Windows.Forms.ToolStripMenuItem();
            xx = new System.Windows.Forms.ToolStripSeparator();
            xy = new System.Windows.Forms.ToolStripMenuItem();
            xz = new System.Windows.Forms.ToolStripMenuItem();
            ya = new System.Windows.Forms.ToolStripMenuItem();
            yb = new System.Windows.Forms.ToolStripMenuItem();
            yc = new System.Windows.Forms.ToolStripMenuItem();
            zx = new System.Windows.Forms.ToolStripMenuItem();
            yd = new System.Windows.Forms.ToolStripMenuItem();
            ye = new System.Windows.Forms.ToolStripMenuItem();
            yf = new System.Windows.Forms.ToolStripSeparator();
            yg = new System.Windows.Forms.ToolStripMenuItem();
            yh = new System.Windows.Forms.ToolStripMenuItem();
            yi = new System.Windows.Forms.ToolStripSeparator();
            yj = new System.Windows.Forms.ToolStripMenuItem();
            yk = new System.Windows.Forms.ToolStripMenuItem();
            yl = new System.Windows.Forms.ToolStripMenuItem();
            ym = new System.Windows.Forms.ToolStripSeparator();
            yn = new System.Windows.Forms.ToolStripMenuItem();
            yo = new System.Windows.Forms.ToolStripMenuItem();
            yp = new System.Windows.Forms.ToolStripMenuItem();
            yq = new System.Windows.Forms.ToolStripSeparator();
            yr = new System.Windows.Forms.ToolStripMenuItem();
            ys = new System.Windows.Forms.ToolStripSeparator();
            yt = new System.Windows.Forms.ToolStripMenuItem();
            yu = new System.Windows.Forms.ToolStripMenuItem();
            yv = new System.Windows.Forms.ToolStripSeparator();
            yw = new System.Windows.Forms.ToolStripMenuItem();
            yx = new System.Windows.Forms.ToolStripMenuItem();
            yy = new System.Windows.Forms.ToolStripMenuItem();
            yz = new System.Windows.Forms.ToolStripMenuItem();
            za = new System.Windows.Forms.ToolStripMenuItem();
            zb = new System.Windows.Forms.ToolStripMenuItem();
            zc = new System.Windows.Forms.ToolStripMenuItem();
            zd = new System.Windows.Forms.ToolStripSeparator();
            ze = new System.Windows.Forms.ToolStripMenuItem();
            zz = new System.Windows.Forms.ContextMenuStrip(vb);
            aaa = new System.Windows.Forms.ToolStripMenuItem();
            aah = new System.Windows.Forms.ToolStripSeparator();
            aai = new System.Windows.Forms.ToolStripComboBox();
            aab = new System.Windows.Forms.ToolStripSeparator();
            aac = new System.Windows.Forms.ToolStripMenuItem();
            aad = new System.Windows.Forms.ToolStripMenuItem();
            aae = new System.Windows.Forms.ToolStripMenuItem();
            aaf = new System.Windows.Forms.ToolStripSeparator();
            aag = new System.Windows.Forms.ToolStripMenuItem();
            // zg is not created with vb, so disposing vb does not dispose it.
            zg = new System.Windows.Forms.SaveFileDialog();
            // None of these timers sets Enabled, and a Forms timer is disabled by default, so none
            // of them ticks until it is started elsewhere.
            zo = new System.Windows.Forms.Timer(vb);
            zp = new System.Windows.Forms.Timer(vb);
            zq = new System.Windows.Forms.Timer(vb);
            zr = new System.Windows.Forms.Timer(vb);
            zy = new System.Windows.Forms.NotifyIcon(vb);
            ((System.ComponentModel.ISupportInitialize)vr).BeginInit();
            vr.Panel1.SuspendLayout();
            vr.Panel2.SuspendLayout();
            vr.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)vn).BeginInit();
            vn.Panel1.SuspendLayout();
            vn.Panel2.SuspendLayout();
            vn.SuspendLayout();
            zt.SuspendLayout();
            zn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)vo).BeginInit();
            vz.SuspendLayout();
            vc.SuspendLayout();
            vj.SuspendLayout();
            wf.SuspendLayout();
            zz.SuspendLayout();
            this.SuspendLayout();
            // ApplyResources runs before the explicit property assignments below it. Any property
            // set afterwards in code overrides the value from resources, so keep this call first
            // in each control's block.
            resources.ApplyResources(vr, SJ.MY(11000));
            vr.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            // With Panel1 fixed, the side navigation keeps its width when the window resizes, and
            // only Panel2 grows or shrinks.
            vr.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            vr.Name = SJ.MY(11000);
            resources.ApplyResources(vr.Panel1, SJ.MY(11019));
            vr.Panel1.BackColor = System.Drawing.Color.FromArgb(40, 40, 40);
            // Controls added earlier sit higher in the z-order. If these links are docked,
            // changing the order of the adds changes where each one lands.
            vr.Panel1.Controls.Add(zs);
            vr.Panel1.Controls.Add(zk);
            vr.Panel1.Controls.Add(zj);
            vr.Panel1.Controls.Add(zh);
            vr.Panel1.Controls.Add(wc);
            vr.Panel1.Controls.Add(wd);
            vr.Panel1.Controls.Add(wb);
            vr.Panel1.Controls.Add(wa);
            vr.Panel1.Controls.Add(vt);
            vr.Panel1.Controls.Add(vu);
            vr.Panel1.Controls.Add(vs);
            // Tooltip text comes from resources. A missing key yields null, and the control then
            // gets no tooltip.
            we.SetToolTip(vr.Panel1, resources.GetString(SJ.MY(11052)));
            resources.ApplyResources(vr.Panel2, SJ.MY(11101));
            vr.Panel2.Controls.Add(vn);
            we.SetToolTip(vr.Panel2, resources.GetString(SJ.MY(11134)));
            we.SetToolTip(vr, resources.GetString(SJ.MY(11183)));
            resources.ApplyResources(zs, SJ.MY(11218));
            zs.ForeColor = System.Drawing.Color.White;
            zs.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            zs.LinkColor = System.Drawing.Color.White;
            zs.Name = SJ.MY(11218);
            // TabStop lets keyboard focus reach the link. The PreviewKeyDown handler then sees
            // keys before normal processing, including ones such as arrows that a control would
            // otherwise not receive.
            zs.TabStop = true;
            we.SetToolTip(zs, resources.GetString(SJ.MY(11243)));
            zs.VisitedLinkColor = System.Drawing.Color.White;
            zs.Click += new System.EventHandler(IS);
            zs.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(EY);
            resources.ApplyResources(zk, SJ.MY(11284));
            zk.ForeColor = System.Drawing.Color.White;
            zk.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            zk.LinkColor = System.Drawing.Color.White;
            zk.Name = SJ.MY(11284);
            zk.TabStop = true;
            we.SetToolTip(zk, resources.GetString(SJ.MY(11307)));
            zk.VisitedLinkColor = System.Drawing.Color.White;
            zk.Click += new System.EventHandler(XS);
            zk.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(SY);
            resources.ApplyResources(zj, SJ.MY(11346));
            zj.ForeColor = System.Drawing.Color.White;
            zj.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            zj.LinkColor = System.Drawing.Color.White;
            zj.Name = SJ.MY(11346);
            zj.TabStop = true;
            we.SetToolTip(zj, resources.GetString(SJ.MY(11375)));
            zj.VisitedLinkColor = System.Drawing.Color.White;
            // This binds the handler overload that takes a sender and event arguments; the
            // parameterless method that holds this code does not match the EventHandler signature,
            // so the link never re-runs this setup.
            zj.Click += new System.EventHandler(OK);
            zj.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(HY);
            resources.ApplyResources(zh, SJ.MY(11420));
            zh.ForeColor = System.Drawing.Color.White;
            zh.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            zh.LinkColor = System.Drawing.Color.White;
            zh.Name = SJ.MY(11420);
            zh.TabStop = true;
            we.SetToolTip(zh, resources.GetString(SJ.MY(11449)));
            zh.VisitedLinkColor = System.Drawing.Color.White;
            zh.Click += new System.EventHandler(GS);
            zh.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(LY);
            resources.ApplyResources(wc, SJ.MY(11494));
            wc.ForeColor = System.Drawing.Color.White;
            wc.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wc.LinkColor = System.Drawing.Color.White;
            wc.Name = SJ.MY(11494);
            wc.TabStop = true;
            we.SetToolTip(wc, resources.GetString(SJ.MY(11513)));
            wc.VisitedLinkColor = System.Drawing.Color.White;
            wc.Click += new System.EventHandler(OS);
            wc.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(YY);
            resources.ApplyResources(wd, SJ.MY(11548));
            wd.ForeColor = System.Drawing.Color.White;
            wd.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wd.LinkColor = System.Drawing.Color.White;
            wd.Name = SJ.MY(11548);
            wd.TabStop = true;
            we.SetToolTip(wd, resources.GetString(SJ.MY(11571)));
            wd.VisitedLinkColor = System.Drawing.Color.White;
            wd.Click += new System.EventHandler(US);
            wd.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(NY);
            resources.ApplyResources(wb, SJ.MY(11610));
            wb.ForeColor = System.Drawing.Color.White;
            wb.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wb.LinkColor = System.Drawing.Color.White;
            wb.Name = SJ.MY(11610);
            wb.TabStop = true;
            we.SetToolTip(wb, resources.GetString(SJ.MY(11627)));
            // Only wb and wa use compatible GDI+ text rendering. Their text can measure and look
            // slightly different from the other links.
            wb.UseCompatibleTextRendering = true;
            wb.VisitedLinkColor = System.Drawing.Color.White;
            wb.Click += new System.EventHandler(JS);
            wb.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(WY);
            resources.ApplyResources(wa, SJ.MY(11660));
            wa.ForeColor = System.Drawing.Color.White;
            wa.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wa.LinkColor = System.Drawing.Color.White;
            wa.Name = SJ.MY(11660);
            wa.TabStop = true;
            we.SetToolTip(wa, resources.GetString(SJ.MY(11677)));
            wa.UseCompatibleTextRendering = true;
            wa.VisitedLinkColor = System.Drawing.Color.White;
            wa.Click += new System.EventHandler(AP);
            wa.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(CY);
            resources.ApplyResources(vt, SJ.MY(11710));
            vt.ForeColor = System.Drawing.Color.White;
            vt.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            vt.LinkColor = System.Drawing.Color.White;
            vt.Name = SJ.MY(11710);
            vt.TabStop = true;
            we.SetToolTip(vt, resources.GetString(SJ.MY(11725)));
            vt.VisitedLinkColor = System.Drawing.Color.White;
            vt.Click += new System.EventHandler(QS);
            vt.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(PY);
            resources.ApplyResources(vu, SJ.MY(11756));
            // vu is the only link given its own back color and a non-white link color. Its
            // background matches vr's base color, not the navigation panel's.
            vu.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            vu.ForeColor = System.Drawing.Color.White;
            vu.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            vu.LinkColor = System.Drawing.Color.FromArgb(120, 200, 255);
            vu.Name = SJ.MY(11756);
            vu.TabStop = true;
            we.SetToolTip(vu, resources.GetString(SJ.MY(11777)));
            vu.VisitedLinkColor = System.Drawing.Color.White;
            vu.Click += new System.EventHandler(DS);
            vu.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(MY);
            resources.ApplyResources(vs, SJ.MY(11814));
            vs.ForeColor = System.Drawing.Color.White;
            vs.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            vs.LinkColor = System.Drawing.Color.White;
            vs.Name = SJ.MY(11814);
            vs.TabStop = true;
            we.SetToolTip(vs, resources.GetString(SJ.MY(11845)));
            vs.VisitedLinkColor = System.Drawing.Color.White;
            vs.Click += new System.EventHandler(ZS);
            vs.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(KY);
            // vn is the only control inside vr.Panel2, so it holds the whole right-hand area.
            resources.ApplyResources(vn, SJ.MY(11892));
            vn.BackColor = System.Drawing.Color.Black;
            // Panel2 is fixed here instead, so the lower status area keeps its size and the upper
            // panel zi takes up any change in window size.
            vn.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            vn.Name = SJ.MY(11892);
            resources.ApplyResources(vn.Panel1, SJ.MY(11909));
            vn.Panel1.Controls.Add(zi);
            we.SetToolTip(vn.Panel1, resources.GetString(SJ.MY(11940)));
            resources.ApplyResources(vn.Panel2, SJ.MY(11987));
            vn.Panel2.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            // zt, zn, zm, zl and vz share Panel2, and their order of adding sets their z-order
            // there.
            vn.Panel2.Controls.Add(zt);
            vn.Panel2.Controls.Add(zn);
            vn.Panel2.Controls.Add(zm);
            vn.Panel2.Controls.Add(zl);
            vn.Panel2.Controls.Add(vz);
            we.SetToolTip(vn.Panel2, resources.GetString(SJ.MY(12018)));
            we.SetToolTip(vn, resources.GetString(SJ.MY(12065)));
            resources.ApplyResources(zi, SJ.MY(12098));
            zi.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            zi.Name = SJ.MY(12098);
            we.SetToolTip(zi, resources.GetString(SJ.MY(12121)));
            resources.ApplyResources(zt, SJ.MY(12160));
            zt.BorderColor = System.Drawing.Color.Yellow;
            zt.Controls.Add(zv);
            zt.Controls.Add(zw);
            zt.Controls.Add(zu);
            zt.ForeColor = System.Drawing.Color.Yellow;
            zt.Name = SJ.MY(12160);
            we.SetToolTip(zt, resources.GetString(SJ.MY(12187)));
            resources.ApplyResources(zv, SJ.MY(12230));
            zv.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
            zv.BorderRoundSize = 3;
            zv.BorderThickness = 2;
            // With CheckBoxMode off, zv and zw act as push buttons, not toggles.
            zv.CheckBoxMode = false;
            zv.Checked = false;
            zv.ForeColor = System.Drawing.Color.Silver;
            zv.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
            zv.Name = SJ.MY(12230);
            // Both image slots start empty, so these buttons draw only their text and border until
            // images are set elsewhere.
            zv.PrimaryImage = null;
            zv.SecondaryImage = null;
            we.SetToolTip(zv, resources.GetString(SJ.MY(12259)));
            zv.UseVisualStyleBackColor = true;
            zv.Click += new System.EventHandler(NN);
            resources.ApplyResources(zw, SJ.MY(12304));
            zw.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
            zw.BorderRoundSize = 3;
            zw.BorderThickness = 2;
            zw.CheckBoxMode = false;
            zw.Checked = false;
            zw.ForeColor = System.Drawing.Color.Silver;
            zw.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
            zw.Name = SJ.MY(12304);
            zw.PrimaryImage = null;
            zw.SecondaryImage = null;
            we.SetToolTip(zw, resources.GetString(SJ.MY(12333)));
            zw.UseVisualStyleBackColor = true;
            zw.Click += new System.EventHandler(KN);
            resources.ApplyResources(zu, SJ.MY(12378));
            zu.ForeColor = System.Drawing.Color.Silver;
            zu.Name = SJ.MY(12378);
            we.SetToolTip(zu, resources.GetString(SJ.MY(12411)));
            resources.ApplyResources(zn, SJ.MY(12460));
            zn.BackColor = System.Drawing.Color.Black;
            zn.BorderColor = System.Drawing.Color.FromArgb(30, 30, 30);
            zn.TextPadding = 4;
            zn.TextLeft = 20;
            zn.TextWidth = 100;
            // vo is a child of zn and is drawn over zn's black background through its transparent
            // back color.
            zn.Controls.Add(vo);
            zn.CornerRadius = 3;
            zn.Cursor = System.Windows.Forms.Cursors.Default;
            zn.FillColor = System.Drawing.Color.Black;
            zn.ForeColor = System.Drawing.Color.White;
            zn.Blink = false;
            zn.BlinkColor = System.Drawing.Color.Orange;
            zn.BlinkInterval = 1000;
            zn.Name = SJ.MY(12460);
            zn.PresetName = SJ.MY(12495);
            we.SetToolTip(zn, resources.GetString(SJ.MY(12522)));
            zn.State = PresetEditState.Normal;
            zn.ModifiedColor = System.Drawing.Color.Gold;
            resources.ApplyResources(vo, SJ.MY(12573));
            // A transparent back color makes the control show its parent's painted background, not
            // the controls behind it.
            vo.BackColor = System.Drawing.Color.Transparent;
            vo.Name = SJ.MY(12573);
            vo.TabStop = false;
            we.SetToolTip(vo, resources.GetString(SJ.MY(12604)));
            resources.ApplyResources(zm, SJ.MY(12651));
            zm.ForeColor = System.Drawing.Color.SandyBrown;
            zm.Name = SJ.MY(12651);
            we.SetToolTip(zm, resources.GetString(SJ.MY(12684)));
            resources.ApplyResources(zl, SJ.MY(12733));
            // The hand cursor, together with the hover, leave and click handlers, presents zl as a
            // clickable label.
            zl.Cursor = System.Windows.Forms.Cursors.Hand;
            zl.ForeColor = System.Drawing.Color.IndianRed;
            zl.Name = SJ.MY(12733);
            we.SetToolTip(zl, resources.GetString(SJ.MY(12752)));
            zl.Click += new System.EventHandler(IK);
            zl.MouseLeave += new System.EventHandler(JK);
            zl.MouseHover += new System.EventHandler(GK);
            resources.ApplyResources(vz, SJ.MY(12787));
            vz.FillColor = System.Drawing.Color.Black;
            // vp and the three toggles live inside vz, so moving or hiding vz moves or hides them
            // all.
            vz.Controls.Add(vp);
            vz.Controls.Add(vw);
            vz.Controls.Add(vy);
            vz.Controls.Add(vx);
            vz.BorderRadius = 3;
            vz.BorderColor = System.Drawing.Color.FromArgb(60, 60, 60);
            vz.Name = SJ.MY(12787);
            we.SetToolTip(vz, resources.GetString(SJ.MY(12824)));
            resources.ApplyResources(vp, SJ.MY(12877));
            // vp is transparent as well, so vz's background shows through it.
            vp.BackColor = System.Drawing.Color.Transparent;
            vp.BorderColor = System.Drawing.Color.DimGray;
            vp.Level = 0F;
            vp.Name = SJ.MY(12877);
            vp.Orientation = MeterOrientation.YY;
            vp.Peak = 0F;
            we.SetToolTip(vp, resources.GetString(SJ.MY(12904)));
            vp.Maximum = 32000F;
            vp.BarImage = null;
            resources.ApplyResources(vw, SJ.MY(12947));
            // The CheckButton role makes accessibility tools report these toggles as checkable
            // buttons, not generic controls.
            vw.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            vw.BackColor = System.Drawing.Color.Black;
            vw.BorderColor = System.Drawing.Color.DarkGray;
            // All three toggles start unchecked. Their real state must be applied after this
            // method runs.
            vw.Checked = false;
            vw.FillColor = System.Drawing.Color.SteelBlue;
            vw.ForeColor = System.Drawing.Color.White;
            vw.KnobColor = System.Drawing.Color.White;
            vw.Name = SJ.MY(12947);
            vw.Offset = 10;
            we.SetToolTip(vw, resources.GetString(SJ.MY(12972)));
            // Each toggle has both a Click and a KeyPress handler, so it responds to mouse and
            // keyboard alike. Keep the two paths in step when changing either.
            vw.Click += new System.EventHandler(TY);
            vw.KeyPress += new System.Windows.Forms.KeyPressEventHandler(MY);
            resources.ApplyResources(vy, SJ.MY(13013));
            vy.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            vy.BackColor = System.Drawing.Color.Black;
            vy.BorderColor = System.Drawing.Color.DarkGray;
            vy.Checked = false;
            vy.FillColor = System.Drawing.Color.Red;
            vy.ForeColor = System.Drawing.Color.White;
            vy.KnobColor = System.Drawing.Color.White;
            vy.Name = SJ.MY(13013);
            vy.Offset = 10;
            we.SetToolTip(vy, resources.GetString(SJ.MY(13028)));
            // This Click handler EY has a different signature from the PreviewKeyDown handler EY
            // on zs, so they are separate overloads.
            vy.Click += new System.EventHandler(EY);
            vy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(SY);
            resources.ApplyResources(vx, SJ.MY(13059));
            vx.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            vx.BackColor = System.Drawing.Color.Black;
            vx.BorderColor = System.Drawing.Color.DarkGray;
            vx.Checked = false;
            vx.FillColor = System.Drawing.Color.SteelBlue;
            vx.ForeColor = System.Drawing.Color.White;
            vx.KnobColor = System.Drawing.Color.White;
            vx.Name = SJ.MY(13059);
            vx.Offset = 10;
            we.SetToolTip(vx, resources.GetString(SJ.MY(13082)));
            vx.Click += new System.EventHandler(LS);
            vx.KeyPress += new System.Windows.Forms.KeyPressEventHandler(YY);
            resources.ApplyResources(vc, SJ.MY(13121));
            // The item order here is the order shown in the menu, with separators placed between
            // groups.
            vc.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            vd,
            ve,
            vf,
            vg,
            vh,
            vi});
            vc.Name = SJ.MY(13121);
            we.SetToolTip(vc, resources.GetString(SJ.MY(13168)));
            resources.ApplyResources(vd, SJ.MY(13231));
            vd.Name = SJ.MY(13231);
            resources.ApplyResources(ve, SJ.MY(13284));
            ve.Name = SJ.MY(13284);
            resources.ApplyResources(vf, SJ.MY(13351));
            vf.Name = SJ.MY(13351);
            resources.ApplyResources(vg, SJ.MY(13446));
            vg.Name = SJ.MY(13446);
            resources.ApplyResources(vh, SJ.MY(13515));
            vh.Name = SJ.MY(13515);
            resources.ApplyResources(vi, SJ.MY(13556));
            vi.Name = SJ.MY(13556);
            resources.ApplyResources(vj, SJ.MY(13625));
            vj.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            vk,
            vl});
            vj.Name = SJ.MY(13625);
            we.SetToolTip(vj, resources.GetString(SJ.MY(13680)));
            resources.ApplyResources(vk, SJ.MY(13751));
            vk.Name = SJ.MY(13751);
            resources.ApplyResources(vl, SJ.MY(13820));
            vl.Name = SJ.MY(13820);
            resources.ApplyResources(vm, SJ.MY(13903));
            vq.Tick += new System.EventHandler(CS);
            resources.ApplyResources(vv, SJ.MY(13944));
            vv.BackColor = System.Drawing.Color.Black;
            vv.Name = SJ.MY(13944);
            we.SetToolTip(vv, resources.GetString(SJ.MY(13967)));
            resources.ApplyResources(wf, SJ.MY(14006));
            // These four items form the top level of wf. Every other item in it is nested through
            // a DropDownItems list below.
            wf.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            wg,
            wq,
            wz,
            yd});
            wf.Name = SJ.MY(14006);
            we.SetToolTip(wf, resources.GetString(SJ.MY(14037)));
            // Closed and Opened bracket every display of this menu strip. Logic that sets state in
            // AS on open can undo it in MY on close.
            wf.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(MY);
            wf.Opened += new System.EventHandler(AS);
            resources.ApplyResources(wg, SJ.MY(14084));
            // Only items in this list appear under wg. Creating an item without adding it here
            // leaves it hidden.
            wg.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            wh,
            wi,
            zf,
            wj,
            wk,
            wl,
            wm,
            wn,
            wo,
            wp});
            wg.Name = SJ.MY(14084);
            resources.ApplyResources(wh, SJ.MY(14135));
            wh.Name = SJ.MY(14135);
            wh.Click += new System.EventHandler(MP);
            resources.ApplyResources(wi, SJ.MY(14166));
            wi.Name = SJ.MY(14166);
            resources.ApplyResources(zf, SJ.MY(14205));
            zf.Name = SJ.MY(14205);
            zf.Click += new System.EventHandler(YY);
            resources.ApplyResources(wj, SJ.MY(14254));
            wj.Name = SJ.MY(14254);
            wj.Click += new System.EventHandler(SY);
            resources.ApplyResources(wk, SJ.MY(14281));
            wk.Name = SJ.MY(14281);
            wk.Click += new System.EventHandler(PY);
            resources.ApplyResources(wl, SJ.MY(14312));
            wl.Name = SJ.MY(14312);
            resources.ApplyResources(wm, SJ.MY(14351));
            wm.Name = SJ.MY(14351);
            wm.Click += new System.EventHandler(YP);
            resources.ApplyResources(wn, SJ.MY(14414));
            wn.Name = SJ.MY(14414);
            wn.Click += new System.EventHandler(SP);
            resources.ApplyResources(wo, SJ.MY(14479));
            wo.Name = SJ.MY(14479);
            resources.ApplyResources(wp, SJ.MY(14528));
            wp.Name = SJ.MY(14528);
            wp.Click += new System.EventHandler(FS);
            resources.ApplyResources(wq, SJ.MY(14545));
            wq.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            wr,
            ws,
            wt,
            wu,
            wv,
            ww,
            wx,
            wy});
            wq.Name = SJ.MY(14545);
            resources.ApplyResources(wr, SJ.MY(14596));
            // wr and ws start checked. Both Checked and CheckState are set so the two properties
            // agree from the start.
            wr.Checked = true;
            wr.CheckState = System.Windows.Forms.CheckState.Checked;
            wr.Name = SJ.MY(14596);
            wr.Click += new System.EventHandler(LY);
            resources.ApplyResources(ws, SJ.MY(14627));
            ws.Checked = true;
            ws.CheckState = System.Windows.Forms.CheckState.Checked;
            ws.Name = SJ.MY(14627);
            ws.Click += new System.EventHandler(PP);
            resources.ApplyResources(wt, SJ.MY(14648));
            wt.Name = SJ.MY(14648);
            wt.Click += new System.EventHandler(WY);
            resources.ApplyResources(wu, SJ.MY(14665));
            wu.Name = SJ.MY(14665);
            wu.Click += new System.EventHandler(IY);
            resources.ApplyResources(wv, SJ.MY(14694));
            wv.Name = SJ.MY(14694);
            wv.Click += new System.EventHandler(KP);
            resources.ApplyResources(ww, SJ.MY(14773));
            ww.Name = SJ.MY(14773);
            resources.ApplyResources(wx, SJ.MY(14826));
            wx.Name = SJ.MY(14826);
            resources.ApplyResources(wy, SJ.MY(14875));
            wy.Name = SJ.MY(14875);
            wy.Click += new System.EventHandler(FP);
            resources.ApplyResources(wz, SJ.MY(14922));
            // xd and xn open submenus of their own; the other entries are plain commands or
            // separators.
            wz.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            xa,
            xb,
            xc,
            xd,
            xn,
            xs,
            xt,
            xu,
            xv,
            xw,
            xx,
            xy,
            xz,
            ya,
            yb,
            yc,
            zx});
            wz.Name = SJ.MY(14922);
            resources.ApplyResources(xa, SJ.MY(14967));
            xa.Name = SJ.MY(14967);
            xa.Click += new System.EventHandler(JY);
            resources.ApplyResources(xb, SJ.MY(14996));
            xb.Name = SJ.MY(14996);
            xb.Click += new System.EventHandler(MS);
            resources.ApplyResources(xc, SJ.MY(15067));
            xc.Name = SJ.MY(15067);
            resources.ApplyResources(xd, SJ.MY(15106));
            xd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            xe,
            xf,
            xg,
            xh,
            xi,
            xj,
            xk,
            xl,
            xm});
            xd.Name = SJ.MY(15106);
            // DropDownOpening runs before the submenu is shown, so PK can update its items first.
            xd.DropDownOpening += new System.EventHandler(PK);
            resources.ApplyResources(xe, SJ.MY(15141));
            xe.Name = SJ.MY(15141);
            xe.Click += new System.EventHandler(MK);
            resources.ApplyResources(xf, SJ.MY(15168));
            xf.Name = SJ.MY(15168);
            xf.Click += new System.EventHandler(YK);
            resources.ApplyResources(xg, SJ.MY(15195));
            xg.Name = SJ.MY(15195);
            resources.ApplyResources(xh, SJ.MY(15234));
            xh.Name = SJ.MY(15234);
            xh.Click += new System.EventHandler(SK);
            resources.ApplyResources(xi, SJ.MY(15299));
            xi.Name = SJ.MY(15299);
            resources.ApplyResources(xj, SJ.MY(15364));
            xj.Name = SJ.MY(15364);
            resources.ApplyResources(xk, SJ.MY(15435));
            xk.Name = SJ.MY(15435);
            resources.ApplyResources(xl, SJ.MY(15476));
            xl.Name = SJ.MY(15476);
            xl.Click += new System.EventHandler(KK);
            resources.ApplyResources(xm, SJ.MY(15547));
            xm.Name = SJ.MY(15547);
            xm.Click += new System.EventHandler(NK);
            resources.ApplyResources(xn, SJ.MY(15618));
            xn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            xo,
            xp,
            xq,
            xr});
            xn.Name = SJ.MY(15618);
            resources.ApplyResources(xo, SJ.MY(15637));
            xo.Name = SJ.MY(15637);
            xo.Click += new System.EventHandler(EK);
            resources.ApplyResources(xp, SJ.MY(15664));
            xp.Name = SJ.MY(15664);
            xp.Click += new System.EventHandler(HK);
            resources.ApplyResources(xq, SJ.MY(15701));
            xq.Name = SJ.MY(15701);
            xq.Click += new System.EventHandler(LK);
            resources.ApplyResources(xr, SJ.MY(15728));
            xr.Name = SJ.MY(15728);
            xr.Click += new System.EventHandler(WK);
            resources.ApplyResources(xs, SJ.MY(15775));
            xs.Name = SJ.MY(15775);
            xs.Click += new System.EventHandler(CK);
            resources.ApplyResources(xt, SJ.MY(15844));
            xt.Name = SJ.MY(15844);
            resources.ApplyResources(xu, SJ.MY(15883));
            xu.Name = SJ.MY(15883);
            xu.Click += new System.EventHandler(RK);
            resources.ApplyResources(xv, SJ.MY(15928));
            xv.Name = SJ.MY(15928);
            xv.Click += new System.EventHandler(TK);
            resources.ApplyResources(xw, SJ.MY(15971));
            xw.Name = SJ.MY(15971);
            xw.Click += new System.EventHandler(BK);
            resources.ApplyResources(xx, SJ.MY(15992));
            xx.Name = SJ.MY(15992);
            resources.ApplyResources(xy, SJ.MY(16031));
            xy.Name = SJ.MY(16031);
            xy.Click += new System.EventHandler(VK);
            resources.ApplyResources(xz, SJ.MY(16054));
            xz.Name = SJ.MY(16054);
            xz.Click += new System.EventHandler(DK);
            resources.ApplyResources(ya, SJ.MY(16085));
            ya.Name = SJ.MY(16085);
            ya.Click += new System.EventHandler(QK);
            resources.ApplyResources(yb, SJ.MY(16140));
            yb.Name = SJ.MY(16140);
            yb.Click += new System.EventHandler(ZK);
            resources.ApplyResources(yc, SJ.MY(16185));
            yc.Name = SJ.MY(16185);
            yc.Click += new System.EventHandler(UK);
            resources.ApplyResources(zx, SJ.MY(16228));
            zx.Name = SJ.MY(16228);
            zx.Click += new System.EventHandler(EN);
            resources.ApplyResources(yd, SJ.MY(16303));
            yd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            ye,
            yf,
            yg,
            yh,
            yi,
            yj,
            yk,
            yl,
            ym,
            yn,
            yv,
            yw,
            yx,
            yy,
            yz,
            za,
            zb,
            zc,
            zd,
            ze});
            yd.Name = SJ.MY(16303);
            // XK runs each time this submenu is about to open, before its twenty items are drawn.
            yd.DropDownOpening += new System.EventHandler(XK);
            resources.ApplyResources(ye, SJ.MY(16346));
            ye.Name = SJ.MY(16346);
            ye.Click += new System.EventHandler(KY);
            resources.ApplyResources(yf, SJ.MY(16365));
            yf.Name = SJ.MY(16365);
            resources.ApplyResources(yg, SJ.MY(16404));
            yg.Name = SJ.MY(16404);
            yg.Click += new System.EventHandler(RS);
            resources.ApplyResources(yh, SJ.MY(16429));
            yh.Name = SJ.MY(16429);
            yh.Click += new System.EventHandler(NY);
            resources.ApplyResources(yi, SJ.MY(16474));
            yi.Name = SJ.MY(16474);
            resources.ApplyResources(yj, SJ.MY(16513));
            yj.Name = SJ.MY(16513);
            yj.Click += new System.EventHandler(NP);
            resources.ApplyResources(yk, SJ.MY(16534));
            yk.Name = SJ.MY(16534);
            yk.Click += new System.EventHandler(EP);
            resources.ApplyResources(yl, SJ.MY(16569));
            yl.Name = SJ.MY(16569);
            yl.Click += new System.EventHandler(WP);
            resources.ApplyResources(ym, SJ.MY(16608));
            ym.Name = SJ.MY(16608);
            resources.ApplyResources(yn, SJ.MY(16649));
            yn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            yo,
            yp,
            yq,
            yr,
            ys,
            yt,
            yu});
            yn.Name = SJ.MY(16649);
            resources.ApplyResources(yo, SJ.MY(16678));
            yo.Name = SJ.MY(16678);
            yo.Click += new System.EventHandler(CP);
            resources.ApplyResources(yp, SJ.MY(16693));
            yp.Name = SJ.MY(16693);
            yp.Click += new System.EventHandler(RP);
            resources.ApplyResources(yq, SJ.MY(16778));
            yq.Name = SJ.MY(16778);
            resources.ApplyResources(yr, SJ.MY(16819));
            yr.Name = SJ.MY(16819);
            yr.Click += new System.EventHandler(TP);
            resources.ApplyResources(ys, SJ.MY(16842));
            ys.Name = SJ.MY(16842);
            resources.ApplyResources(yt, SJ.MY(16883));
            yt.Name = SJ.MY(16883);
            yt.Click += new System.EventHandler(VP);
            resources.ApplyResources(yu, SJ.MY(16958));
            yu.Name = SJ.MY(16958);
            yu.Click += new System.EventHandler(DP);
            resources.ApplyResources(yv, SJ.MY(16999));
            yv.Name = SJ.MY(16999);
            resources.ApplyResources(yw, SJ.MY(17040));
            yw.Name = SJ.MY(17040);
            yw.Click += new System.EventHandler(QP);
            resources.ApplyResources(yx, SJ.MY(17089));
            yx.Name = SJ.MY(17089);
            yx.Click += new System.EventHandler(ZP);
            resources.ApplyResources(yy, SJ.MY(17138));
            yy.Name = SJ.MY(17138);
            yy.Click += new System.EventHandler(UP);
            resources.ApplyResources(yz, SJ.MY(17187));
            yz.Name = SJ.MY(17187);
            yz.Click += new System.EventHandler(OP);
            resources.ApplyResources(za, SJ.MY(17238));
            za.Name = SJ.MY(17238);
            za.Click += new System.EventHandler(IP);
            resources.ApplyResources(zb, SJ.MY(17285));
            zb.Name = SJ.MY(17285);
            zb.Click += new System.EventHandler(XP);
            resources.ApplyResources(zc, SJ.MY(17332));
            zc.Name = SJ.MY(17332);
            zc.Click += new System.EventHandler(GP);
            resources.ApplyResources(zd, SJ.MY(17381));
            zd.Name = SJ.MY(17381);
            resources.ApplyResources(ze, SJ.MY(17428));
            ze.Name = SJ.MY(17428);
            ze.Click += new System.EventHandler(JP);
            resources.ApplyResources(zz, SJ.MY(17445));
            zz.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            aaa,
            aah,
            aai,
            aab,
            aac,
            aad,
            aae,
            aaf,
            aag});
            zz.Name = SJ.MY(17445);
            we.SetToolTip(zz, resources.GetString(SJ.MY(17486)));
            // Opening takes a CancelEventHandler, so the handler can refresh the tray menu or
            // cancel it before it appears.
            zz.Opening += new System.ComponentModel.CancelEventHandler(MY);
            resources.ApplyResources(aaa, SJ.MY(17543));
            aaa.Name = SJ.MY(17543);
            // The first tray item sits above the separator and the skin combo box.
            aaa.Click += new System.EventHandler(HN);
            resources.ApplyResources(aah, SJ.MY(17608));
            aah.Name = SJ.MY(17608);
            resources.ApplyResources(aai, SJ.MY(8215));
            // DropDownList lets the user only pick an existing entry, never type one. Because the
            // list is also sorted, an item's index follows alphabetical order, not insertion
            // order, so the TN handler has to read the selected item rather than rely on an index.
            aai.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            aai.Name = SJ.MY(8215);
            aai.Sorted = true;
            // This fires on every change of selection, including changes made in code while the
            // list is filled, so TN runs during population as well as on user choice.
            aai.SelectedIndexChanged += new System.EventHandler(TN);
            resources.ApplyResources(aab, SJ.MY(17647));
            aab.Name = SJ.MY(17647);
            resources.ApplyResources(aac, SJ.MY(17688));
            aac.Name = SJ.MY(17688);
            aac.Click += new System.EventHandler(LN);
            resources.ApplyResources(aad, SJ.MY(17745));
            aad.Name = SJ.MY(17745);
            aad.Click += new System.EventHandler(WN);
            resources.ApplyResources(aae, SJ.MY(17804));
            aae.Name = SJ.MY(17804);
            aae.Click += new System.EventHandler(CN);
            resources.ApplyResources(aaf, SJ.MY(17847));
            aaf.Name = SJ.MY(17847);
            resources.ApplyResources(aag, SJ.MY(17888));
            aag.Name = SJ.MY(17888);
            aag.Click += new System.EventHandler(RN);
            resources.ApplyResources(zg, SJ.MY(17931));
            // Timer intervals are in milliseconds: 1000 is one tick per second, 2000 one every two
            // seconds, and 500 two per second.
            zo.Interval = 1000;
            zo.Tick += new System.EventHandler(YN);
            zp.Interval = 2000;
            zp.Tick += new System.EventHandler(SN);
            zq.Interval = 500;
            zq.Tick += new System.EventHandler(CY);
            zr.Interval = 1000;
            zr.Tick += new System.EventHandler(PN);
            resources.ApplyResources(zy, SJ.MY(17980));
            // The tray icon shows zz as its right-click menu. Double-clicking the icon is handled
            // by KY.
            zy.ContextMenuStrip = zz;
            // A MouseDoubleClick handler takes MouseEventArgs, so this KY is a different overload
            // from the one wired to ye.Click.
            zy.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(KY);
            // The form's own resources are applied under a different key from the Name set below.
            // Both must exist in the resource file.
            resources.ApplyResources(this, SJ.MY(353));
            // Font-based auto scaling resizes the layout in proportion to the system font, so
            // sizes in resources are given for the design-time font.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            // vv is added before vr, so vv sits above vr in the z-order. Swapping these two lines
            // changes which one is laid out and drawn on top.
            this.Controls.Add(vv);
            this.Controls.Add(vr);
            // Double buffering paints the form off-screen first, cutting flicker from frequent
            // repaints.
            this.DoubleBuffered = true;
            this.Name = SJ.MY(18003);
            // The size grip stays hidden even when the window can be resized.
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            we.SetToolTip(this, resources.GetString(SJ.MY(4399)));
            // FormClosing can set Cancel, which is how closing can be turned into hiding or
            // refused.
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(MY);
            this.Load += new System.EventHandler(MY);
            // Sound, background, voice and voice-pack files dropped on the window are copied into their folders.
            this.AllowDrop = true;
            this.DragEnter += new System.Windows.Forms.DragEventHandler(MY);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(YY);
            // Mouse down, move and up on the form itself each have handlers. They see only clicks
            // on bare form area, not on child controls.
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(YY);
            this.MouseEnter += new System.EventHandler(BS);
            this.MouseLeave += new System.EventHandler(VS);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(PY);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(SY);
            // TS runs on every resize, including minimise and restore.
            this.Resize += new System.EventHandler(TS);
            // Layout resumes from the inner containers outward and ends with the form itself.
            // Passing false defers the pending layout pass instead of running one per container.
            vr.Panel1.ResumeLayout(false);
            vr.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)vr).EndInit();
            vr.ResumeLayout(false);
            vn.Panel1.ResumeLayout(false);
            vn.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)vn).EndInit();
            vn.ResumeLayout(false);
            zt.ResumeLayout(false);
            zn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)vo).EndInit();
            vz.ResumeLayout(false);
            vc.ResumeLayout(false);
            vj.ResumeLayout(false);
            wf.ResumeLayout(false);
            zz.ResumeLayout(false);
            // The form resumes last, so its first layout sees every child already added and
            // configured.
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer vb;
        private System.Windows.Forms.SplitContainer vr;
        private System.Windows.Forms.LinkLabel zs;
        private System.Windows.Forms.LinkLabel zk;
        private System.Windows.Forms.LinkLabel zj;
        private System.Windows.Forms.LinkLabel zh;
        private System.Windows.Forms.LinkLabel wc;
        private System.Windows.Forms.LinkLabel wd;
        private System.Windows.Forms.LinkLabel wb;
        private System.Windows.Forms.LinkLabel wa;
        private System.Windows.Forms.LinkLabel vt;
        private System.Windows.Forms.LinkLabel vu;
        private System.Windows.Forms.LinkLabel vs;
        private System.Windows.Forms.SplitContainer vn;
        private System.Windows.Forms.Panel zi;
        private BorderedPanel zt;
        private FlatButton zv;
        private FlatButton zw;
        private System.Windows.Forms.Label zu;
        private VoiceNamePanel zn;
        private System.Windows.Forms.PictureBox vo;
        private System.Windows.Forms.Label zm;
        private System.Windows.Forms.Label zl;
        private RoundedPanel vz;
        private LevelMeterControl vp;
        private ToggleSwitch vw;
        private ToggleSwitch vy;
        private ToggleSwitch vx;
        private System.Windows.Forms.ContextMenuStrip vc;
        private System.Windows.Forms.ToolStripMenuItem vd;
        private System.Windows.Forms.ToolStripSeparator ve;
        private System.Windows.Forms.ToolStripMenuItem vf;
        private System.Windows.Forms.ToolStripMenuItem vg;
        private System.Windows.Forms.ToolStripSeparator vh;
        private System.Windows.Forms.ToolStripMenuItem vi;
        private System.Windows.Forms.ContextMenuStrip vj;
        private System.Windows.Forms.ToolStripMenuItem vk;
        private System.Windows.Forms.ToolStripMenuItem vl;
        private System.Windows.Forms.ContextMenu vm;
        private System.Windows.Forms.Timer vq;
        private System.Windows.Forms.Panel vv;
        private System.Windows.Forms.ToolTip we;
        private System.Windows.Forms.ContextMenuStrip wf;
        private System.Windows.Forms.ToolStripMenuItem wg;
        private System.Windows.Forms.ToolStripMenuItem wh;
        private System.Windows.Forms.ToolStripSeparator wi;
        private System.Windows.Forms.ToolStripMenuItem zf;
        private System.Windows.Forms.ToolStripMenuItem wj;
        private System.Windows.Forms.ToolStripMenuItem wk;
        private System.Windows.Forms.ToolStripSeparator wl;
        private System.Windows.Forms.ToolStripMenuItem wm;
        private System.Windows.Forms.ToolStripMenuItem wn;
        private System.Windows.Forms.ToolStripSeparator wo;
        private System.Windows.Forms.ToolStripMenuItem wp;
        private System.Windows.Forms.ToolStripMenuItem wq;
        private System.Windows.Forms.ToolStripMenuItem wr;
        private System.Windows.Forms.ToolStripMenuItem ws;
        private System.Windows.Forms.ToolStripMenuItem wt;
        private System.Windows.Forms.ToolStripMenuItem wu;
        private System.Windows.Forms.ToolStripMenuItem wv;
        private System.Windows.Forms.ToolStripSeparator ww;
        private System.Windows.Forms.ToolStripMenuItem wx;
        private System.Windows.Forms.ToolStripMenuItem wy;
        private System.Windows.Forms.ToolStripMenuItem wz;
        private System.Windows.Forms.ToolStripMenuItem xa;
        private System.Windows.Forms.ToolStripMenuItem xb;
        private System.Windows.Forms.ToolStripSeparator xc;
        private System.Windows.Forms.ToolStripMenuItem xd;
        private System.Windows.Forms.ToolStripMenuItem xe;
        private System.Windows.Forms.ToolStripMenuItem xf;
        private System.Windows.Forms.ToolStripSeparator xg;
        private System.Windows.Forms.ToolStripMenuItem xh;
        private System.Windows.Forms.ToolStripMenuItem xi;
        private System.Windows.Forms.ToolStripMenuItem xj;
        private System.Windows.Forms.ToolStripSeparator xk;
        private System.Windows.Forms.ToolStripMenuItem xl;
        private System.Windows.Forms.ToolStripMenuItem xm;
        private System.Windows.Forms.ToolStripMenuItem xn;
        private System.Windows.Forms.ToolStripMenuItem xo;
        private System.Windows.Forms.ToolStripMenuItem xp;
        private System.Windows.Forms.ToolStripMenuItem xq;
        private System.Windows.Forms.ToolStripMenuItem xr;
        private System.Windows.Forms.ToolStripMenuItem xs;
        private System.Windows.Forms.ToolStripSeparator xt;
        private System.Windows.Forms.ToolStripMenuItem xu;
        private System.Windows.Forms.ToolStripMenuItem xv;
        private System.Windows.Forms.ToolStripMenuItem xw;
        private System.Windows.Forms.ToolStripSeparator xx;
        private System.Windows.Forms.ToolStripMenuItem xy;
        private System.Windows.Forms.ToolStripMenuItem xz;
        private System.Windows.Forms.ToolStripMenuItem ya;
        private System.Windows.Forms.ToolStripMenuItem yb;
        private System.Windows.Forms.ToolStripMenuItem yc;
        private System.Windows.Forms.ToolStripMenuItem zx;
        private System.Windows.Forms.ToolStripMenuItem yd;
        private System.Windows.Forms.ToolStripMenuItem ye;
        private System.Windows.Forms.ToolStripSeparator yf;
        private System.Windows.Forms.ToolStripMenuItem yg;
        private System.Windows.Forms.ToolStripMenuItem yh;
        private System.Windows.Forms.ToolStripSeparator yi;
        private System.Windows.Forms.ToolStripMenuItem yj;
        private System.Windows.Forms.ToolStripMenuItem yk;
        private System.Windows.Forms.ToolStripMenuItem yl;
        private System.Windows.Forms.ToolStripSeparator ym;
        private System.Windows.Forms.ToolStripMenuItem yn;
        private System.Windows.Forms.ToolStripMenuItem yo;
        private System.Windows.Forms.ToolStripMenuItem yp;
        private System.Windows.Forms.ToolStripSeparator yq;
        private System.Windows.Forms.ToolStripMenuItem yr;
        private System.Windows.Forms.ToolStripSeparator ys;
        private System.Windows.Forms.ToolStripMenuItem yt;
        private System.Windows.Forms.ToolStripMenuItem yu;
        private System.Windows.Forms.ToolStripSeparator yv;
        private System.Windows.Forms.ToolStripMenuItem yw;
        private System.Windows.Forms.ToolStripMenuItem yx;
        private System.Windows.Forms.ToolStripMenuItem yy;
        private System.Windows.Forms.ToolStripMenuItem yz;
        private System.Windows.Forms.ToolStripMenuItem za;
        private System.Windows.Forms.ToolStripMenuItem zb;
        private System.Windows.Forms.ToolStripMenuItem zc;
        private System.Windows.Forms.ToolStripSeparator zd;
        private System.Windows.Forms.ToolStripMenuItem ze;
        private System.Windows.Forms.ContextMenuStrip zz;
        private System.Windows.Forms.ToolStripMenuItem aaa;
        private System.Windows.Forms.ToolStripSeparator aah;
        private System.Windows.Forms.ToolStripComboBox aai;
        private System.Windows.Forms.ToolStripSeparator aab;
        private System.Windows.Forms.ToolStripMenuItem aac;
        private System.Windows.Forms.ToolStripMenuItem aad;
        private System.Windows.Forms.ToolStripMenuItem aae;
        private System.Windows.Forms.ToolStripSeparator aaf;
        private System.Windows.Forms.ToolStripMenuItem aag;
        private System.Windows.Forms.SaveFileDialog zg;
        private System.Windows.Forms.Timer zo;
        private System.Windows.Forms.Timer zp;
        private System.Windows.Forms.Timer zq;
        private System.Windows.Forms.Timer zr;
        private System.Windows.Forms.NotifyIcon zy;
    }
}
