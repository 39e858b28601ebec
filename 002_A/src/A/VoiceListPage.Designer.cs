using System.Drawing;
using System.Windows.Forms;

namespace A
{
	public partial class VoiceListPage
	{
		/// <summary>
		/// Layout of the preset list page: search box, the tree of voices grouped in folders, the
		/// panel that builds a new folder, the learning-profile list and the page's buttons.
		/// </summary>
		private void TY()
		{
			this.cxp = new System.ComponentModel.Container();
			this.cxq = new Label();
			this.cxr = new TextBox();
			this.cxs = new Label();
			this.cxt = new TileView();
			this.cxu = new TileView();
			this.cxv = new Panel();
			this.cxw = new TextBox();
			this.cxx = new Label();
			this.cxy = new Label();
			this.cxz = new ContextMenuStrip(this.cxp);
			this.cya = new ToolStripMenuItem();
			this.cyi = new ToolStripMenuItem();
			this.cyc = new ToolStripSeparator();
			this.cyb = new ToolStripMenuItem();
			this.cyd = new FlatButton();
			this.cye = new FlatButton();
			this.cyf = new FlatButton();
			this.cyg = new FlatButton();
			this.cyh = new FlatButton();
			this.cyj = new DropDownComboBox();
			this.cyk = new RoundedPanel();
			this.cyl = new RoundedPanel();
			this.SuspendLayout();
			// search
			this.cxq.ForeColor = Color.Silver;
			this.cxq.Location = new Point(10, 10);
			this.cxq.Size = new Size(80, 18);
			this.cxq.Text = MorphVOXPro.MyResources.SEARCH_ITEMS;
			this.cyk.Location = new Point(95, 6);
			this.cyk.Size = new Size(200, 24);
			this.cyk.Controls.Add(this.cxr);
			this.cxr.BorderStyle = BorderStyle.None;
			this.cxr.Location = new Point(6, 4);
			this.cxr.Size = new Size(188, 16);
			this.cxr.TextChanged += new System.EventHandler(this.LY);
			// learning profiles
			this.cxy.ForeColor = Color.Silver;
			this.cxy.Location = new Point(310, 10);
			this.cxy.Size = new Size(80, 18);
			this.cxy.Text = MorphVOXPro.MyResources.DEFAULT_PROFILE;
			this.cyl.Location = new Point(395, 6);
			this.cyl.Size = new Size(195, 24);
			this.cyl.Controls.Add(this.cyj);
			this.cyj.Location = new Point(2, 2);
			this.cyj.Size = new Size(190, 21);
			this.cyj.DropDown += new System.EventHandler(this.NY);
			this.cyj.SelectedIndexChanged += new System.EventHandler(this.EY);
			// title
			this.cxs.ForeColor = Color.Silver;
			this.cxs.Location = new Point(10, 36);
			this.cxs.Size = new Size(300, 18);
			this.cxs.Text = MorphVOXPro.MyResources.VOICES;
			// new folder panel
			this.cxv.Location = new Point(10, 58);
			this.cxv.Size = new Size(580, 120);
			this.cxv.Visible = false;
			this.cxx.ForeColor = Color.Silver;
			this.cxx.Location = new Point(0, 4);
			this.cxx.Size = new Size(80, 18);
			this.cxx.Text = MorphVOXPro.MyResources.NAME;
			this.cxw.Location = new Point(85, 2);
			this.cxw.Size = new Size(200, 20);
			this.cxw.TextChanged += new System.EventHandler(this.KY);
			this.cxu.AllowDrop = true;
			this.cxu.BackColor = Color.FromArgb(20, 20, 20);
			this.cxu.BackgroundColor = Color.Silver;
			this.cxu.ProductFont = new Font("Segoe UI", 9f, FontStyle.Bold);
			this.cxu.ItemFont = new Font("Segoe UI", 9f);
			this.cxu.ItemImage = new Bitmap(16, 16);
			this.cxu.Location = new Point(0, 26);
			this.cxu.Size = new Size(580, 94);
			this.cxu.DragEnter += new DragEventHandler(this.KY);
			this.cxu.DragOver += new DragEventHandler(this.NY);
			this.cxu.DragDrop += new DragEventHandler(this.EY);
			this.cxu.HideTracker += this.SY;
			this.cxv.Controls.Add(this.cxx);
			this.cxv.Controls.Add(this.cxw);
			this.cxv.Controls.Add(this.cxu);
			// the tree of voices
			this.cxt.AllowDrop = true;
			this.cxt.BackColor = Color.FromArgb(20, 20, 20);
			this.cxt.BackgroundColor = Color.Silver;
			this.cxt.ProductFont = new Font("Segoe UI", 9f, FontStyle.Bold);
			this.cxt.ItemFont = new Font("Segoe UI", 9f);
			this.cxt.ItemWidth = 100;
			this.cxt.ItemImage = new Bitmap(16, 16); // blank: the marker drawn on clones while organizing
			this.cxt.ItemHeight = 90;
			this.cxt.Location = new Point(10, 58);
			this.cxt.Size = new Size(580, 370);
			this.cxt.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.cxt.ContextMenuStrip = null;
			this.cxt.ItemKeyEnter += this.SY;
			this.cxt.ItemDoubleClick += this.YY;
			this.cxt.ItemMenuClick += this.YY;
			this.cxt.HideTracker += this.YY;
			this.cxt.TrackBarHover += this.YY;
			this.cxt.DownDragPressed += this.RY;
			this.cxt.DragEnter += new DragEventHandler(this.YY);
			this.cxt.DragOver += new DragEventHandler(this.SY);
			this.cxt.DragDrop += new DragEventHandler(this.PY);
			this.cxt.MouseDown += new MouseEventHandler(this.YY);
			this.cxt.MouseMove += new MouseEventHandler(this.SY);
			this.cxt.MouseUp += new MouseEventHandler(this.PY);
			// context menu of a voice: details, create a voice, -, delete
			this.cya.Text = MorphVOXPro.MyResources.DESCRIPTION;
			this.cya.Click += new System.EventHandler(this.HY);
			this.cyi.Text = MorphVOXPro.MyResources.PROFILE_NEW;
			this.cyi.Click += new System.EventHandler(this.WY);
			this.cyb.Text = MorphVOXPro.MyResources.DELETE;
			this.cyb.Click += new System.EventHandler(this.BY);
			this.cxz.Items.AddRange(new ToolStripItem[] { this.cya, this.cyi, this.cyc, this.cyb });
			// buttons
			this.cyf.Location = new Point(10, 436);
			this.cyf.Size = new Size(100, 26);
			this.cyf.ForeColor = Color.Silver;
			this.cyf.Text = MorphVOXPro.MyResources.ORGANIZE;
			this.cyf.Click += new System.EventHandler(this.SY);
			this.cye.Location = new Point(115, 436);
			this.cye.Size = new Size(100, 26);
			this.cye.Text = MorphVOXPro.MyResources.NEW_FOLDER;
			this.cye.Visible = false;
			this.cye.Click += new System.EventHandler(this.PY);
			this.cyd.Location = new Point(280, 436);
			this.cyd.Size = new Size(100, 26);
			this.cyd.Text = MorphVOXPro.MyResources.RESTORE_VOICE;
			this.cyd.Click += new System.EventHandler(this.CY);
			this.cyg.Location = new Point(385, 436);
			this.cyg.Size = new Size(100, 26);
			this.cyg.Text = MorphVOXPro.MyResources.SAVE_CHANGES;
			this.cyg.Click += new System.EventHandler(this.RY);
			this.cyh.Location = new Point(490, 436);
			this.cyh.Size = new Size(100, 26);
			this.cyh.Text = MorphVOXPro.MyResources.MODIFY;
			this.cyh.Click += new System.EventHandler(this.TY);
			this.Controls.Add(this.cxq);
			this.Controls.Add(this.cyk);
			this.Controls.Add(this.cxy);
			this.Controls.Add(this.cyl);
			this.Controls.Add(this.cxs);
			this.Controls.Add(this.cxv);
			this.Controls.Add(this.cxt);
			this.Controls.Add(this.cyf);
			this.Controls.Add(this.cye);
			this.Controls.Add(this.cyd);
			this.Controls.Add(this.cyg);
			this.Controls.Add(this.cyh);
			this.BackColor = Color.FromArgb(20, 20, 20);
			this.Name = "presetList";
			this.Size = new Size(600, 470);
			this.ResumeLayout(false);
		}
	}
}
