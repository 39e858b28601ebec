using System;
using System.Windows.Forms;

namespace A
{
    public partial class WF : Form
    {
        private void WE()
        {
            vp = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(WF));
            wf = new System.Windows.Forms.SplitContainer();
            aag = new System.Windows.Forms.LinkLabel();
            zy = new System.Windows.Forms.LinkLabel();
            zx = new System.Windows.Forms.LinkLabel();
            zv = new System.Windows.Forms.LinkLabel();
            wq = new System.Windows.Forms.LinkLabel();
            wr = new System.Windows.Forms.LinkLabel();
            wp = new System.Windows.Forms.LinkLabel();
            wo = new System.Windows.Forms.LinkLabel();
            wh = new System.Windows.Forms.LinkLabel();
            wi = new System.Windows.Forms.LinkLabel();
            wg = new System.Windows.Forms.LinkLabel();
            wb = new System.Windows.Forms.SplitContainer();
            zw = new System.Windows.Forms.Panel();
            aah = new EK();
            aaj = new QM();
            aak = new QM();
            aai = new System.Windows.Forms.Label();
            aab = new UB();
            wc = new HE();
            aaa = new System.Windows.Forms.Label();
            zz = new System.Windows.Forms.Label();
            wn = new FK();
            wd = new UK();
            wk = new XB();
            wm = new XB();
            wl = new XB();
            vq = new System.Windows.Forms.ContextMenuStrip(vp);
            vr = new System.Windows.Forms.ToolStripMenuItem();
            vs = new System.Windows.Forms.ToolStripSeparator();
            vt = new System.Windows.Forms.ToolStripMenuItem();
            vu = new System.Windows.Forms.ToolStripMenuItem();
            vv = new System.Windows.Forms.ToolStripSeparator();
            vw = new System.Windows.Forms.ToolStripMenuItem();
            vx = new System.Windows.Forms.ContextMenuStrip(vp);
            vy = new System.Windows.Forms.ToolStripMenuItem();
            vz = new System.Windows.Forms.ToolStripMenuItem();
            wa = new System.Windows.Forms.ContextMenu();
            we = new System.Windows.Forms.Timer(vp);
            wj = new System.Windows.Forms.Panel();
            ws = new System.Windows.Forms.ToolTip(vp);
            wt = new System.Windows.Forms.ContextMenuStrip(vp);
            wu = new System.Windows.Forms.ToolStripMenuItem();
            wv = new System.Windows.Forms.ToolStripMenuItem();
            ww = new System.Windows.Forms.ToolStripSeparator();
            zt = new System.Windows.Forms.ToolStripMenuItem();
            wx = new System.Windows.Forms.ToolStripMenuItem();
            wy = new System.Windows.Forms.ToolStripMenuItem();
            wz = new System.Windows.Forms.ToolStripSeparator();
            xa = new System.Windows.Forms.ToolStripMenuItem();
            xb = new System.Windows.Forms.ToolStripMenuItem();
            xc = new System.Windows.Forms.ToolStripSeparator();
            xd = new System.Windows.Forms.ToolStripMenuItem();
            xe = new System.Windows.Forms.ToolStripMenuItem();
            xf = new System.Windows.Forms.ToolStripMenuItem();
            xg = new System.Windows.Forms.ToolStripMenuItem();
            xh = new System.Windows.Forms.ToolStripMenuItem();
            xi = new System.Windows.Forms.ToolStripMenuItem();
            xj = new System.Windows.Forms.ToolStripMenuItem();
            xk = new System.Windows.Forms.ToolStripSeparator();
            xl = new System.Windows.Forms.ToolStripMenuItem();
            xm = new System.Windows.Forms.ToolStripMenuItem();
            xn = new System.Windows.Forms.ToolStripMenuItem();
            xo = new System.Windows.Forms.ToolStripMenuItem();
            xp = new System.Windows.Forms.ToolStripMenuItem();
            xq = new System.Windows.Forms.ToolStripSeparator();
            xr = new System.Windows.Forms.ToolStripMenuItem();
            xs = new System.Windows.Forms.ToolStripMenuItem();
            xt = new System.Windows.Forms.ToolStripMenuItem();
            xu = new System.Windows.Forms.ToolStripSeparator();
            xv = new System.Windows.Forms.ToolStripMenuItem();
            xw = new System.Windows.Forms.ToolStripMenuItem();
            xx = new System.Windows.Forms.ToolStripMenuItem();
            xy = new System.Windows.Forms.ToolStripSeparator();
            xz = new System.Windows.Forms.ToolStripMenuItem();
            ya = new System.Windows.Forms.ToolStripMenuItem();
            yb = new System.Windows.Forms.ToolStripMenuItem();
            yc = new System.Windows.Forms.ToolStripMenuItem();
            yd = new System.Windows.Forms.ToolStripMenuItem();
            ye = new System.Windows.Forms.ToolStripMenuItem();
            yf = new System.Windows.Forms.ToolStripMenuItem();
            yg = new System.Windows.Forms.ToolStripMenuItem();
            yh = new System.Windows.Forms.ToolStripSeparator();
            yi = new System.Windows.Forms.ToolStripMenuItem();
            yj = new System.Windows.Forms.ToolStripMenuItem();
            yk = new System.Windows.Forms.ToolStripMenuItem();
            yl = new System.Windows.Forms.ToolStripSeparator();
            ym = new System.Windows.Forms.ToolStripMenuItem();
            yn = new System.Windows.Forms.ToolStripMenuItem();
            yo = new System.Windows.Forms.ToolStripMenuItem();
            yp = new System.Windows.Forms.ToolStripMenuItem();
            yq = new System.Windows.Forms.ToolStripMenuItem();
            aal = new System.Windows.Forms.ToolStripMenuItem();
            yr = new System.Windows.Forms.ToolStripMenuItem();
            ys = new System.Windows.Forms.ToolStripMenuItem();
            yt = new System.Windows.Forms.ToolStripSeparator();
            yu = new System.Windows.Forms.ToolStripMenuItem();
            yv = new System.Windows.Forms.ToolStripMenuItem();
            yw = new System.Windows.Forms.ToolStripSeparator();
            yx = new System.Windows.Forms.ToolStripMenuItem();
            yy = new System.Windows.Forms.ToolStripMenuItem();
            yz = new System.Windows.Forms.ToolStripMenuItem();
            za = new System.Windows.Forms.ToolStripSeparator();
            zb = new System.Windows.Forms.ToolStripMenuItem();
            zc = new System.Windows.Forms.ToolStripMenuItem();
            zd = new System.Windows.Forms.ToolStripMenuItem();
            ze = new System.Windows.Forms.ToolStripSeparator();
            zf = new System.Windows.Forms.ToolStripMenuItem();
            zg = new System.Windows.Forms.ToolStripSeparator();
            zh = new System.Windows.Forms.ToolStripMenuItem();
            aax = new System.Windows.Forms.ToolStripMenuItem();
            zi = new System.Windows.Forms.ToolStripMenuItem();
            zj = new System.Windows.Forms.ToolStripSeparator();
            zk = new System.Windows.Forms.ToolStripMenuItem();
            zl = new System.Windows.Forms.ToolStripMenuItem();
            zm = new System.Windows.Forms.ToolStripMenuItem();
            zn = new System.Windows.Forms.ToolStripMenuItem();
            zo = new System.Windows.Forms.ToolStripMenuItem();
            zp = new System.Windows.Forms.ToolStripMenuItem();
            zq = new System.Windows.Forms.ToolStripMenuItem();
            zr = new System.Windows.Forms.ToolStripSeparator();
            zs = new System.Windows.Forms.ToolStripMenuItem();
            aan = new System.Windows.Forms.ContextMenuStrip(vp);
            aao = new System.Windows.Forms.ToolStripMenuItem();
            aav = new System.Windows.Forms.ToolStripSeparator();
            aaw = new System.Windows.Forms.ToolStripComboBox();
            aap = new System.Windows.Forms.ToolStripSeparator();
            aaq = new System.Windows.Forms.ToolStripMenuItem();
            aar = new System.Windows.Forms.ToolStripMenuItem();
            aas = new System.Windows.Forms.ToolStripMenuItem();
            aat = new System.Windows.Forms.ToolStripSeparator();
            aau = new System.Windows.Forms.ToolStripMenuItem();
            zu = new System.Windows.Forms.SaveFileDialog();
            aac = new System.Windows.Forms.Timer(vp);
            aad = new System.Windows.Forms.Timer(vp);
            aae = new System.Windows.Forms.Timer(vp);
            aaf = new System.Windows.Forms.Timer(vp);
            aam = new System.Windows.Forms.NotifyIcon(vp);
            ((System.ComponentModel.ISupportInitialize)wf).BeginInit();
            wf.Panel1.SuspendLayout();
            wf.Panel2.SuspendLayout();
            wf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)wb).BeginInit();
            wb.Panel1.SuspendLayout();
            wb.Panel2.SuspendLayout();
            wb.SuspendLayout();
            aah.SuspendLayout();
            aab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)wc).BeginInit();
            wn.SuspendLayout();
            vq.SuspendLayout();
            vx.SuspendLayout();
            wt.SuspendLayout();
            aan.SuspendLayout();
            SuspendLayout();
            componentResourceManager.ApplyResources(wf, KD.UN(11344));
            wf.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            wf.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            wf.Name = KD.UN(11344);
            componentResourceManager.ApplyResources(wf.Panel1, KD.UN(11363));
            wf.Panel1.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            wf.Panel1.BackColor = System.Drawing.Color.FromArgb(40, 40, 40);
            wf.Panel1.Controls.Add(aag);
            wf.Panel1.Controls.Add(zy);
            wf.Panel1.Controls.Add(zx);
            wf.Panel1.Controls.Add(zv);
            wf.Panel1.Controls.Add(wq);
            wf.Panel1.Controls.Add(wr);
            wf.Panel1.Controls.Add(wp);
            wf.Panel1.Controls.Add(wo);
            wf.Panel1.Controls.Add(wh);
            wf.Panel1.Controls.Add(wi);
            wf.Panel1.Controls.Add(wg);
            wf.Panel2.Controls.Add(wb);
            componentResourceManager.ApplyResources(aag, KD.UN(11396));
            aag.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            aag.ForeColor = System.Drawing.Color.White;
            aag.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            aag.LinkColor = System.Drawing.Color.White;
            aag.Name = KD.UN(11396);
            aag.TabStop = true;
            aag.VisitedLinkColor = System.Drawing.Color.White;
            aag.Click += BC;
            aag.PreviewKeyDown += YN;
            componentResourceManager.ApplyResources(zy, KD.UN(11421));
            zy.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            zy.ForeColor = System.Drawing.Color.White;
            zy.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            zy.LinkColor = System.Drawing.Color.White;
            zy.Name = KD.UN(11421);
            zy.TabStop = true;
            zy.VisitedLinkColor = System.Drawing.Color.White;
            zy.Click += IC;
            zy.PreviewKeyDown += CN;
            componentResourceManager.ApplyResources(zx, KD.UN(11444));
            zx.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            zx.ForeColor = System.Drawing.Color.White;
            zx.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            zx.LinkColor = System.Drawing.Color.White;
            zx.Name = KD.UN(11444);
            zx.TabStop = true;
            zx.VisitedLinkColor = System.Drawing.Color.White;
            zx.Click += GE;
            zx.PreviewKeyDown += AN;
            componentResourceManager.ApplyResources(zv, KD.UN(11473));
            zv.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            zv.ForeColor = System.Drawing.Color.White;
            zv.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            zv.LinkColor = System.Drawing.Color.White;
            zv.Name = KD.UN(11473);
            zv.TabStop = true;
            zv.VisitedLinkColor = System.Drawing.Color.White;
            zv.Click += VC;
            zv.PreviewKeyDown += XN;
            componentResourceManager.ApplyResources(wq, KD.UN(11502));
            wq.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            wq.ForeColor = System.Drawing.Color.White;
            wq.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wq.LinkColor = System.Drawing.Color.White;
            wq.Name = KD.UN(11502);
            wq.TabStop = true;
            wq.VisitedLinkColor = System.Drawing.Color.White;
            wq.Click += LC;
            wq.PreviewKeyDown += NN;
            componentResourceManager.ApplyResources(wr, KD.UN(11521));
            wr.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            wr.ForeColor = System.Drawing.Color.White;
            wr.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wr.LinkColor = System.Drawing.Color.White;
            wr.Name = KD.UN(11521);
            wr.TabStop = true;
            wr.VisitedLinkColor = System.Drawing.Color.White;
            wr.Click += HC;
            wr.PreviewKeyDown += RN;
            componentResourceManager.ApplyResources(wp, KD.UN(11544));
            wp.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            wp.ForeColor = System.Drawing.Color.White;
            wp.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wp.LinkColor = System.Drawing.Color.White;
            wp.Name = KD.UN(11544);
            wp.TabStop = true;
            wp.UseCompatibleTextRendering = true;
            wp.VisitedLinkColor = System.Drawing.Color.White;
            wp.Click += DC;
            wp.PreviewKeyDown += FN;
            componentResourceManager.ApplyResources(wo, KD.UN(11561));
            wo.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            wo.ForeColor = System.Drawing.Color.White;
            wo.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wo.LinkColor = System.Drawing.Color.White;
            wo.Name = KD.UN(11561);
            wo.TabStop = true;
            wo.UseCompatibleTextRendering = true;
            wo.VisitedLinkColor = System.Drawing.Color.White;
            wo.Click += IM;
            wo.PreviewKeyDown += JN;
            componentResourceManager.ApplyResources(wh, KD.UN(11578));
            wh.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            wh.ForeColor = System.Drawing.Color.White;
            wh.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wh.LinkColor = System.Drawing.Color.White;
            wh.Name = KD.UN(11578);
            wh.TabStop = true;
            wh.VisitedLinkColor = System.Drawing.Color.White;
            wh.Click += GC;
            wh.PreviewKeyDown += MN;
            componentResourceManager.ApplyResources(wi, KD.UN(11593));
            wi.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            wi.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            wi.ForeColor = System.Drawing.Color.White;
            wi.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wi.LinkColor = System.Drawing.Color.FromArgb(120, 200, 255);
            wi.Name = KD.UN(11593);
            wi.TabStop = true;
            wi.VisitedLinkColor = System.Drawing.Color.White;
            wi.Click += QC;
            wi.PreviewKeyDown += UN;
            componentResourceManager.ApplyResources(wg, KD.UN(11614));
            wg.AccessibleRole = System.Windows.Forms.AccessibleRole.Link;
            wg.ForeColor = System.Drawing.Color.White;
            wg.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            wg.LinkColor = System.Drawing.Color.White;
            wg.Name = KD.UN(11614);
            wg.TabStop = true;
            wg.VisitedLinkColor = System.Drawing.Color.White;
            wg.Click += PC;
            wg.PreviewKeyDown += EN;
            wb.BackColor = System.Drawing.Color.Black;
            componentResourceManager.ApplyResources(wb, KD.UN(11645));
            wb.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            wb.Name = KD.UN(11645);
            wb.Panel1.Controls.Add(zw);
            wb.Panel2.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            wb.Panel2.Controls.Add(aah);
            wb.Panel2.Controls.Add(aab);
            wb.Panel2.Controls.Add(aaa);
            wb.Panel2.Controls.Add(zz);
            wb.Panel2.Controls.Add(wn);
            zw.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            componentResourceManager.ApplyResources(zw, KD.UN(11662));
            zw.Name = KD.UN(11662);
            componentResourceManager.ApplyResources(aah, KD.UN(11685));
            aah.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            aah.UN = System.Drawing.Color.Yellow;
            aah.Controls.Add(aaj);
            aah.Controls.Add(aak);
            aah.Controls.Add(aai);
            aah.ForeColor = System.Drawing.Color.Yellow;
            aah.Name = KD.UN(11685);
            componentResourceManager.ApplyResources(aaj, KD.UN(11712));
            aaj.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            aaj.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
            aaj.BorderRoundSize = 3;
            aaj.BorderThickness = 2;
            aaj.CheckBoxMode = false;
            aaj.UN = false;
            aaj.ForeColor = System.Drawing.Color.Silver;
            aaj.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
            aaj.Name = KD.UN(11712);
            aaj.PrimaryImage = null;
            aaj.SecondaryImage = null;
            aaj.UseVisualStyleBackColor = true;
            aaj.Click += CR;
            componentResourceManager.ApplyResources(aak, KD.UN(11741));
            aak.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            aak.BorderColor = System.Drawing.Color.FromArgb(80, 80, 80);
            aak.BorderRoundSize = 3;
            aak.BorderThickness = 2;
            aak.CheckBoxMode = false;
            aak.UN = false;
            aak.ForeColor = System.Drawing.Color.Silver;
            aak.HighlightColor = System.Drawing.Color.FromArgb(50, 75, 100);
            aak.Name = KD.UN(11741);
            aak.PrimaryImage = null;
            aak.SecondaryImage = null;
            aak.UseVisualStyleBackColor = true;
            aak.Click += NR;
            aai.ForeColor = System.Drawing.Color.Silver;
            componentResourceManager.ApplyResources(aai, KD.UN(11770));
            aai.Name = KD.UN(11770);
            aab.BackColor = System.Drawing.Color.Black;
            aab.UN = System.Drawing.Color.FromArgb(30, 30, 30);
            aab.NN = 4;
            aab.MN = 20;
            aab.EN = 100;
            aab.Controls.Add(wc);
            aab.UN = 3;
            aab.Cursor = System.Windows.Forms.Cursors.Default;
            aab.MN = System.Drawing.Color.Black;
            componentResourceManager.ApplyResources(aab, KD.UN(11803));
            aab.ForeColor = System.Drawing.Color.White;
            aab.UN = false;
            aab.CN = System.Drawing.Color.Orange;
            aab.CN = 1000;
            aab.Name = KD.UN(11803);
            aab.UN = KD.UN(11838);
            aab.UN = NB.UN;
            aab.NN = System.Drawing.Color.Gold;
            wc.BackColor = System.Drawing.Color.Transparent;
            componentResourceManager.ApplyResources(wc, KD.UN(11865));
            wc.Name = KD.UN(11865);
            wc.TabStop = false;
            componentResourceManager.ApplyResources(aaa, KD.UN(11896));
            aaa.ForeColor = System.Drawing.Color.SandyBrown;
            aaa.Name = KD.UN(11896);
            componentResourceManager.ApplyResources(zz, KD.UN(11929));
            zz.Cursor = System.Windows.Forms.Cursors.Hand;
            zz.ForeColor = System.Drawing.Color.IndianRed;
            zz.Name = KD.UN(11929);
            zz.Click += PE;
            zz.MouseLeave += BE;
            zz.MouseHover += LE;
            componentResourceManager.ApplyResources(wn, KD.UN(11948));
            wn.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
            wn.UN = System.Drawing.Color.Black;
            wn.Controls.Add(wd);
            wn.Controls.Add(wk);
            wn.Controls.Add(wm);
            wn.Controls.Add(wl);
            wn.UN = 3;
            wn.NN = System.Drawing.Color.FromArgb(60, 60, 60);
            wn.Name = KD.UN(11948);
            componentResourceManager.ApplyResources(wd, KD.UN(11985));
            wd.BackColor = System.Drawing.Color.Transparent;
            wd.UN = System.Drawing.Color.DimGray;
            wd.NN = 0f;
            wd.Name = KD.UN(11985);
            wd.UN = NK.NN;
            wd.CN = 0f;
            wd.UN = 32000f;
            wd.UN = null;
            componentResourceManager.ApplyResources(wk, KD.UN(12012));
            wk.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            wk.BackColor = System.Drawing.Color.Black;
            wk.BorderColor = System.Drawing.Color.DarkGray;
            wk.Checked = false;
            wk.FillColor = System.Drawing.Color.SteelBlue;
            wk.ForeColor = System.Drawing.Color.White;
            wk.KnobColor = System.Drawing.Color.White;
            wk.Name = KD.UN(12012);
            wk.Offset = 10;
            wk.Click += KN;
            wk.KeyPress += UN;
            componentResourceManager.ApplyResources(wm, KD.UN(12037));
            wm.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            wm.BackColor = System.Drawing.Color.Black;
            wm.BorderColor = System.Drawing.Color.DarkGray;
            wm.Checked = false;
            wm.FillColor = System.Drawing.Color.Red;
            wm.ForeColor = System.Drawing.Color.White;
            wm.KnobColor = System.Drawing.Color.White;
            wm.Name = KD.UN(12037);
            wm.Offset = 10;
            wm.Click += YN;
            wm.KeyPress += CN;
            componentResourceManager.ApplyResources(wl, KD.UN(12052));
            wl.AccessibleRole = System.Windows.Forms.AccessibleRole.CheckButton;
            wl.BackColor = System.Drawing.Color.Black;
            wl.BorderColor = System.Drawing.Color.DarkGray;
            wl.Checked = false;
            wl.FillColor = System.Drawing.Color.SteelBlue;
            wl.ForeColor = System.Drawing.Color.White;
            wl.KnobColor = System.Drawing.Color.White;
            wl.Name = KD.UN(12052);
            wl.Offset = 10;
            wl.Click += XC;
            wl.KeyPress += NN;
            vq.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                vr,
                vs,
                vt,
                vu,
                vv,
                vw
            });
            vq.Name = KD.UN(12075);
            componentResourceManager.ApplyResources(vq, KD.UN(12075));
            vr.Name = KD.UN(12122);
            componentResourceManager.ApplyResources(vr, KD.UN(12122));
            vs.Name = KD.UN(12175);
            componentResourceManager.ApplyResources(vs, KD.UN(12175));
            vt.Name = KD.UN(12242);
            componentResourceManager.ApplyResources(vt, KD.UN(12242));
            vu.Name = KD.UN(12337);
            componentResourceManager.ApplyResources(vu, KD.UN(12337));
            vv.Name = KD.UN(12406);
            componentResourceManager.ApplyResources(vv, KD.UN(12406));
            vw.Name = KD.UN(12447);
            componentResourceManager.ApplyResources(vw, KD.UN(12447));
            vx.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                vy,
                vz
            });
            vx.Name = KD.UN(12516);
            componentResourceManager.ApplyResources(vx, KD.UN(12516));
            vy.Name = KD.UN(12571);
            componentResourceManager.ApplyResources(vy, KD.UN(12571));
            vz.Name = KD.UN(12640);
            componentResourceManager.ApplyResources(vz, KD.UN(12640));
            we.Tick += JC;
            wj.BackColor = System.Drawing.Color.Black;
            componentResourceManager.ApplyResources(wj, KD.UN(12723));
            wj.Name = KD.UN(12723);
            componentResourceManager.ApplyResources(wt, KD.UN(12746));
            wt.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                wu,
                xe,
                xn,
                yr
            });
            wt.Name = KD.UN(12746);
            wt.Closed += UN;
            wt.Opened += WC;
            componentResourceManager.ApplyResources(wu, KD.UN(12777));
            wu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                wv,
                ww,
                zt,
                wx,
                wy,
                wz,
                xa,
                xb,
                xc,
                xd
            });
            wu.Name = KD.UN(12777);
            wv.Name = KD.UN(12828);
            componentResourceManager.ApplyResources(wv, KD.UN(12828));
            wv.Click += UM;
            ww.Name = KD.UN(12859);
            componentResourceManager.ApplyResources(ww, KD.UN(12859));
            zt.Name = KD.UN(12898);
            componentResourceManager.ApplyResources(zt, KD.UN(12898));
            zt.Click += NN;
            wx.Name = KD.UN(12947);
            componentResourceManager.ApplyResources(wx, KD.UN(12947));
            wx.Click += CN;
            wy.Name = KD.UN(12974);
            componentResourceManager.ApplyResources(wy, KD.UN(12974));
            wy.Click += MN;
            wz.Name = KD.UN(13005);
            componentResourceManager.ApplyResources(wz, KD.UN(13005));
            xa.Name = KD.UN(13044);
            componentResourceManager.ApplyResources(xa, KD.UN(13044));
            xa.Click += NM;
            xb.Name = KD.UN(13107);
            componentResourceManager.ApplyResources(xb, KD.UN(13107));
            xb.Click += CM;
            xc.Name = KD.UN(13172);
            componentResourceManager.ApplyResources(xc, KD.UN(13172));
            xd.Name = KD.UN(13221);
            componentResourceManager.ApplyResources(xd, KD.UN(13221));
            xd.Click += SC;
            componentResourceManager.ApplyResources(xe, KD.UN(13238));
            xe.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                xf,
                xg,
                xh,
                xi,
                xj,
                xk,
                xl,
                xm
            });
            xe.Name = KD.UN(13238);
            xf.Checked = true;
            xf.CheckState = System.Windows.Forms.CheckState.Checked;
            xf.Name = KD.UN(13289);
            componentResourceManager.ApplyResources(xf, KD.UN(13289));
            xf.Click += XN;
            xg.Checked = true;
            xg.CheckState = System.Windows.Forms.CheckState.Checked;
            xg.Name = KD.UN(13320);
            componentResourceManager.ApplyResources(xg, KD.UN(13320));
            xg.Click += MM;
            xh.Name = KD.UN(13341);
            componentResourceManager.ApplyResources(xh, KD.UN(13341));
            xh.Click += FN;
            componentResourceManager.ApplyResources(xi, KD.UN(13358));
            xi.Name = KD.UN(13358);
            xi.Click += BN;
            xj.Name = KD.UN(13387);
            componentResourceManager.ApplyResources(xj, KD.UN(13387));
            xj.Click += EM;
            xk.Name = KD.UN(13466);
            componentResourceManager.ApplyResources(xk, KD.UN(13466));
            xl.Name = KD.UN(13519);
            componentResourceManager.ApplyResources(xl, KD.UN(13519));
            xm.Name = KD.UN(13568);
            componentResourceManager.ApplyResources(xm, KD.UN(13568));
            xm.Click += VM;
            componentResourceManager.ApplyResources(xn, KD.UN(13615));
            xn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                xo,
                xp,
                xq,
                xr,
                yb,
                yg,
                yh,
                yi,
                yj,
                yk,
                yl,
                ym,
                yn,
                yo,
                yp,
                yq,
                aal
            });
            xn.Name = KD.UN(13615);
            xo.Name = KD.UN(13660);
            componentResourceManager.ApplyResources(xo, KD.UN(13660));
            xo.Click += DN;
            xp.Name = KD.UN(13689);
            componentResourceManager.ApplyResources(xp, KD.UN(13689));
            xp.Click += UC;
            xq.Name = KD.UN(13760);
            componentResourceManager.ApplyResources(xq, KD.UN(13760));
            xr.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                xs,
                xt,
                xu,
                xv,
                xw,
                xx,
                xy,
                xz,
                ya
            });
            xr.Name = KD.UN(13799);
            componentResourceManager.ApplyResources(xr, KD.UN(13799));
            xr.DropDownOpening += UE;
            xs.Name = KD.UN(13834);
            componentResourceManager.ApplyResources(xs, KD.UN(13834));
            xs.Click += DM;
            xt.Name = KD.UN(13861);
            componentResourceManager.ApplyResources(xt, KD.UN(13861));
            xt.Click += WM;
            xu.Name = KD.UN(13888);
            componentResourceManager.ApplyResources(xu, KD.UN(13888));
            xv.Name = KD.UN(13927);
            componentResourceManager.ApplyResources(xv, KD.UN(13927));
            xv.Click += SM;
            xw.Name = KD.UN(13992);
            componentResourceManager.ApplyResources(xw, KD.UN(13992));
            xx.Name = KD.UN(14057);
            componentResourceManager.ApplyResources(xx, KD.UN(14057));
            xy.Name = KD.UN(14128);
            componentResourceManager.ApplyResources(xy, KD.UN(14128));
            xz.Name = KD.UN(14169);
            componentResourceManager.ApplyResources(xz, KD.UN(14169));
            xz.Click += NE;
            ya.Name = KD.UN(14240);
            componentResourceManager.ApplyResources(ya, KD.UN(14240));
            ya.Click += CE;
            yb.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                yc,
                yd,
                ye,
                yf
            });
            yb.Name = KD.UN(14311);
            componentResourceManager.ApplyResources(yb, KD.UN(14311));
            yc.Name = KD.UN(14330);
            componentResourceManager.ApplyResources(yc, KD.UN(14330));
            yc.Click += ME;
            yd.Name = KD.UN(14357);
            componentResourceManager.ApplyResources(yd, KD.UN(14357));
            yd.Click += EE;
            ye.Name = KD.UN(14394);
            componentResourceManager.ApplyResources(ye, KD.UN(14394));
            ye.Click += RE;
            yf.Name = KD.UN(14421);
            componentResourceManager.ApplyResources(yf, KD.UN(14421));
            yf.Click += YE;
            yg.Name = KD.UN(14468);
            componentResourceManager.ApplyResources(yg, KD.UN(14468));
            yg.Click += AE;
            yh.Name = KD.UN(14537);
            componentResourceManager.ApplyResources(yh, KD.UN(14537));
            yi.Name = KD.UN(14576);
            componentResourceManager.ApplyResources(yi, KD.UN(14576));
            yi.Click += XE;
            yj.Name = KD.UN(14621);
            componentResourceManager.ApplyResources(yj, KD.UN(14621));
            yj.Click += FE;
            yk.Name = KD.UN(14664);
            componentResourceManager.ApplyResources(yk, KD.UN(14664));
            yk.Click += JE;
            yl.Name = KD.UN(14685);
            componentResourceManager.ApplyResources(yl, KD.UN(14685));
            ym.Name = KD.UN(14724);
            componentResourceManager.ApplyResources(ym, KD.UN(14724));
            ym.Click += TE;
            yn.Name = KD.UN(14747);
            componentResourceManager.ApplyResources(yn, KD.UN(14747));
            yn.Click += KE;
            yo.Name = KD.UN(14778);
            componentResourceManager.ApplyResources(yo, KD.UN(14778));
            yo.Click += OE;
            yp.Name = KD.UN(14833);
            componentResourceManager.ApplyResources(yp, KD.UN(14833));
            yp.Click += ZE;
            yq.Name = KD.UN(14878);
            componentResourceManager.ApplyResources(yq, KD.UN(14878));
            yq.Click += QE;
            aal.Name = KD.UN(14921);
            componentResourceManager.ApplyResources(aal, KD.UN(14921));
            aal.Click += MR;
            componentResourceManager.ApplyResources(yr, KD.UN(14996));
            yr.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                ys,
                yt,
                yu,
                yv,
                yw,
                yx,
                yy,
                yz,
                za,
                zb,
                zj,
                zk,
                zl,
                zm,
                zn,
                zo,
                zp,
                zq,
                zr,
                zs
            });
            yr.Name = KD.UN(14996);
            yr.DropDownOpening += HE;
            ys.Name = KD.UN(15039);
            componentResourceManager.ApplyResources(ys, KD.UN(15039));
            ys.Click += EN;
            yt.Name = KD.UN(15058);
            componentResourceManager.ApplyResources(yt, KD.UN(15058));
            yu.Name = KD.UN(15097);
            componentResourceManager.ApplyResources(yu, KD.UN(15097));
            yu.Click += TC;
            yv.Name = KD.UN(15122);
            componentResourceManager.ApplyResources(yv, KD.UN(15122));
            yv.Click += RN;
            yw.Name = KD.UN(15167);
            componentResourceManager.ApplyResources(yw, KD.UN(15167));
            yx.Name = KD.UN(15206);
            componentResourceManager.ApplyResources(yx, KD.UN(15206));
            yx.Click += RM;
            yy.Name = KD.UN(15227);
            componentResourceManager.ApplyResources(yy, KD.UN(15227));
            yy.Click += YM;
            yz.Name = KD.UN(15262);
            componentResourceManager.ApplyResources(yz, KD.UN(15262));
            yz.Click += AM;
            za.Name = KD.UN(15301);
            componentResourceManager.ApplyResources(za, KD.UN(15301));
            zb.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                zc,
                zd,
                ze,
                zf,
                zg,
                zh,
                aax,
                zi
            });
            zb.Name = KD.UN(15342);
            componentResourceManager.ApplyResources(zb, KD.UN(15342));
            zc.Name = KD.UN(15371);
            componentResourceManager.ApplyResources(zc, KD.UN(15371));
            zc.Click += XM;
            zd.Name = KD.UN(15386);
            componentResourceManager.ApplyResources(zd, KD.UN(15386));
            zd.Click += FM;
            ze.Name = KD.UN(15471);
            componentResourceManager.ApplyResources(ze, KD.UN(15471));
            zf.Name = KD.UN(15512);
            componentResourceManager.ApplyResources(zf, KD.UN(15512));
            zf.Click += JM;
            zg.Name = KD.UN(15535);
            componentResourceManager.ApplyResources(zg, KD.UN(15535));
            zh.Name = KD.UN(15576);
            componentResourceManager.ApplyResources(zh, KD.UN(15576));
            zh.Click += TM;
            aax.Name = KD.UN(15651);
            componentResourceManager.ApplyResources(aax, KD.UN(15651));
            aax.Click += JR;
            zi.Name = KD.UN(15750);
            componentResourceManager.ApplyResources(zi, KD.UN(15750));
            zi.Click += KM;
            zj.Name = KD.UN(15791);
            componentResourceManager.ApplyResources(zj, KD.UN(15791));
            zk.Name = KD.UN(15832);
            componentResourceManager.ApplyResources(zk, KD.UN(15832));
            zk.Click += OM;
            zl.Name = KD.UN(15881);
            componentResourceManager.ApplyResources(zl, KD.UN(15881));
            zl.Click += ZM;
            zm.Name = KD.UN(15930);
            componentResourceManager.ApplyResources(zm, KD.UN(15930));
            zm.Click += QM;
            zn.Name = KD.UN(15979);
            componentResourceManager.ApplyResources(zn, KD.UN(15979));
            zn.Click += GM;
            zo.Name = KD.UN(16030);
            componentResourceManager.ApplyResources(zo, KD.UN(16030));
            zo.Click += PM;
            zp.Name = KD.UN(16077);
            componentResourceManager.ApplyResources(zp, KD.UN(16077));
            zp.Click += HM;
            zq.Name = KD.UN(16124);
            componentResourceManager.ApplyResources(zq, KD.UN(16124));
            zq.Click += LM;
            zr.Name = KD.UN(16173);
            componentResourceManager.ApplyResources(zr, KD.UN(16173));
            zs.Name = KD.UN(16220);
            componentResourceManager.ApplyResources(zs, KD.UN(16220));
            zs.Click += BM;
            aan.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                aao,
                aav,
                aaw,
                aap,
                aaq,
                aar,
                aas,
                aat,
                aau
            });
            aan.Name = KD.UN(16237);
            componentResourceManager.ApplyResources(aan, KD.UN(16237));
            aan.Opening += UN;
            aao.Name = KD.UN(16278);
            componentResourceManager.ApplyResources(aao, KD.UN(16278));
            aao.Click += ER;
            aav.Name = KD.UN(16343);
            componentResourceManager.ApplyResources(aav, KD.UN(16343));
            aaw.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            componentResourceManager.ApplyResources(aaw, KD.UN(8334));
            aaw.Name = KD.UN(8334);
            aaw.Sorted = true;
            aaw.SelectedIndexChanged += FR;
            aap.Name = KD.UN(16382);
            componentResourceManager.ApplyResources(aap, KD.UN(16382));
            aaq.Name = KD.UN(16423);
            componentResourceManager.ApplyResources(aaq, KD.UN(16423));
            aaq.Click += RR;
            aar.Name = KD.UN(16480);
            componentResourceManager.ApplyResources(aar, KD.UN(16480));
            aar.Click += YR;
            aas.Name = KD.UN(16539);
            componentResourceManager.ApplyResources(aas, KD.UN(16539));
            aas.Click += AR;
            aat.Name = KD.UN(16582);
            componentResourceManager.ApplyResources(aat, KD.UN(16582));
            aau.Name = KD.UN(16623);
            componentResourceManager.ApplyResources(aau, KD.UN(16623));
            aau.Click += XR;
            aac.Interval = 1000;
            aac.Tick += WE;
            aad.Interval = 2000;
            aad.Tick += SE;
            aae.Interval = 500;
            aae.Tick += JN;
            aaf.Interval = 1000;
            aaf.Tick += UR;
            aam.ContextMenuStrip = aan;
            componentResourceManager.ApplyResources(aam, KD.UN(16666));
            aam.MouseDoubleClick += EN;
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            componentResourceManager.ApplyResources(this, KD.UN(466));
            Controls.Add(wj);
            Controls.Add(wf);
            DoubleBuffered = true;
            Name = KD.UN(16689);
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            FormClosing += UN;
            Load += UN;
            MouseDown += NN;
            MouseEnter += OC;
            MouseLeave += ZC;
            MouseMove += MN;
            MouseUp += CN;
            Resize += KC;
            wf.Panel1.ResumeLayout(false);
            wf.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)wf).EndInit();
            wf.ResumeLayout(false);
            wb.Panel1.ResumeLayout(false);
            wb.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)wb).EndInit();
            wb.ResumeLayout(false);
            aah.ResumeLayout(false);
            aab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)wc).EndInit();
            wn.ResumeLayout(false);
            vq.ResumeLayout(false);
            vx.ResumeLayout(false);
            wt.ResumeLayout(false);
            aan.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
