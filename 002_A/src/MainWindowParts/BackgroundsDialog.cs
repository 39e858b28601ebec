/*
 * A tool window lists background sounds in a tree and shows the selected item's title, product and
 * description. Selection, playback, customization and focus requests go to the main form that
 * StandardGUI returns, and volume changes go to StandardGUI. Both toggle boxes have AutoCheck off,
 * so their Checked state changes only in code, and their CheckedChanged handlers swap icons and
 * text. The preview box's handler also runs a timer whose tick unchecks it, which ends the preview
 * through the same handler. Closing while the window is active only hides it, unless the session
 * ends or the application exits.
 */
namespace MainWindowParts
{
    using Dialogs;
    using ZalriDor.VoiceMorph;
    using ZalriDor.VoiceMorph.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class BackgroundsDialog : Form
    {
        /// <summary>
        /// Raised while Volume is set in code, so the slider's ValueChanged handler does not send
        /// that value back to StandardGUI.
        /// </summary>
        private bool updatingVolume;
        private StandardGUI standardGui;
        /// <summary>
        /// Set by Deactivate and cleared by Activated; FormClosing reads it to decide between
        /// hiding and really closing.
        /// </summary>
        private bool isDeactivated;
        private IContainer components;
        private BackingPanel controlBackingPanel1;
        private Label labelDescription;
        private MorphSlider sliderVolume;
        private Button btnCustomize;
        private CheckBox btnPlayBackgrounds;
        private BackgroundTree treeBackgrounds;
        private Label labelBackgroundName;
        private TitleLabel labelBackgroundTitle;
        private Label labelProduct;
        private ToolTip toolTip;
        private Button btnCancel;
        private CheckBox buttonPreview;
        private Timer previewTimer;

        public BackgroundTree BackgroundsTree
        {
            get
            {
                return this.treeBackgrounds;
            }
        }

        public bool IsPlaying
        {
            get
            {
                return this.btnPlayBackgrounds.Checked;
            }
            set
            {
                this.btnPlayBackgrounds.Checked = value;
            }
        }

        public string BackgroundTitle
        {
            get
            {
                // TitleLabel shows its text through String_0, not Text.
                return this.labelBackgroundTitle.String_0;
            }
            set
            {
                this.labelBackgroundTitle.String_0 = value;
            }
        }

        public string ProductName
        {
            get
            {
                return this.labelProduct.Text;
            }
            set
            {
                // Only an empty string is replaced: null does not equal string.Empty and is passed
                // through to the label.
                string text = value;
                if (text == string.Empty)
                {
                    text = "User Background";
                }
                this.labelProduct.Text = text;
            }
        }

        public string Description
        {
            get
            {
                return this.labelDescription.Text;
            }
            set
            {
                // The getter returns this prefixed text, so reading back a value set here does not
                // give the original.
                string text = Resources.DESCRIPTION + ": " + value;
                this.labelDescription.Text = text;
            }
        }

        public int Volume
        {
            get
            {
                return this.sliderVolume.Value2;
            }
            set
            {
                // The flag stays raised for the whole assignment, so any ValueChanged raised
                // during it is ignored.
                this.updatingVolume = true;
                this.sliderVolume.Value2 = value;
                this.updatingVolume = false;
            }
        }

        public Color AccentColor
        {
            get
            {
                return this.accentColor;
            }
            set
            {
                this.accentColor = value;
                // A new colour takes effect at once, because every accent-coloured control is
                // repainted.
                this.ApplyAccentColor();
            }
        }

        public bool CustomizeEnabled
        {
            get
            {
                return this.btnCustomize.Enabled;
            }
            set
            {
                this.btnCustomize.Enabled = value;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so UpdateTitleColor in the
        /// constructor already sees Maroon.
        /// </summary>
        private Color accentColor = Color.Maroon;

        public BackgroundsDialog(StandardGUI standardGUI)
        {
            this.InitializeComponent();
            this.standardGui = standardGUI;
            this.UpdateTitleColor();
        }

        /// <summary>
        /// StandardGUI supplies the main form on every call; the dialog keeps no reference to it.
        /// </summary>
        private VoiceMorphForm GetMainForm()
        {
            return this.standardGui.GetMainForm();
        }

        private void UpdateTitleColor()
        {
            // Each channel is raised by 20 and clamped at 255: Maroon (128,0,0) becomes
            // (148,20,20), and a channel of 250 becomes 255.
            byte r = (byte) Math.Min(0xff, (int) (this.accentColor.R + 20));
            byte g = (byte) Math.Min(0xff, (int) (this.accentColor.G + 20));
            byte num3 = (byte) Math.Min(0xff, (int) (this.accentColor.B + 20));
            this.labelBackgroundTitle.ForeColor = Color.FromArgb(r, g, num3);
        }

        /// <summary>
        /// Makes the protected CenterToParent callable from outside the form.
        /// </summary>
        public void CenterOnParent()
        {
            base.CenterToParent();
        }

        private void ApplyAccentColor()
        {
            this.controlBackingPanel1.Color_2 = this.accentColor;
            this.UpdateTitleColor();
            this.labelProduct.ForeColor = this.accentColor;
            this.treeBackgrounds.ArrowColor = this.accentColor;
            this.sliderVolume.ButtonColor = this.accentColor;
            // A single Refresh repaints the form and its children after all colours change.
            base.Refresh();
        }

        private void BackgroundsDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While the dialog is active, closing is cancelled and the window is hidden, so it can
            // be shown again with its state intact, unless the session ends or the application
            // exits. Clearing Owner detaches it from the owning form.
            if (!this.isDeactivated
                && e.CloseReason != CloseReason.WindowsShutDown
                && e.CloseReason != CloseReason.ApplicationExitCall)
            {
                e.Cancel = true;
                base.Owner = null;
                base.Hide();
            }
        }

        private void btnPlayBackgrounds_CheckedChanged(object sender, EventArgs e)
        {
            // Each toggle loads a new image, so the old one is disposed first to release its
            // resources.
            if (this.btnPlayBackgrounds.Image != null)
            {
                this.btnPlayBackgrounds.Image.Dispose();
                this.btnPlayBackgrounds.Image = null;
            }
            if (!this.btnPlayBackgrounds.Checked)
            {
                this.btnPlayBackgrounds.Image = ImageLoader.smethod_3("PlayButton16.png");
                this.btnPlayBackgrounds.Text = Resources.PLAY_BACKGROUND;
                this.toolTip.SetToolTip(this.btnPlayBackgrounds, Resources.TT_PLAY_BACKGROUND);
            }
            else
            {
                this.btnPlayBackgrounds.Image = ImageLoader.smethod_3("StopButton16.png");
                this.btnPlayBackgrounds.Text = Resources.STOP_BACKGROUND;
                this.toolTip.SetToolTip(this.btnPlayBackgrounds, Resources.TT_STOP_BACKGROUND);
            }
        }

        private void btnPlayBackgrounds_Click(object sender, EventArgs e)
        {
            // Starting or stopping background playback first ends any preview. Unchecking runs the
            // preview CheckedChanged handler, which stops the timer.
            this.buttonPreview.Checked = false;
            this.GetMainForm().btnPlayBackground_Click(this, e);
        }

        private bool treeBackgrounds_ItemSelected(object sender, BackgroundNode node, bool play)
        {
            // Nodes whose object is not a BackgroundItem skip the label update but are still
            // passed to method_208, whose result is returned to the tree.
            BackgroundItem item = node.Object_0 as BackgroundItem;
            if (item != null)
            {
                // A Listen action keeps the preview running. Any other action unchecks the
                // preview, which stops it.
                if (node.GEnum17_0 != ItemAction.Listen)
                {
                    this.buttonPreview.Checked = false;
                }
                this.BackgroundTitle = item.GetLocalizedName();
                this.Description = item.GetLocalizedDescription();
                this.ProductName = item.GetLocalizedProductName();
                // The labels are filled before StandardGUI hears of the selection, and playback
                // starts last, only when the tree asks for it.
                this.standardGui.SelectBackground(this, item);
                if (play)
                {
                    this.GetMainForm().btnPlayBackground_Click(this, new EventArgs());
                }
            }
            return this.standardGui.GetMainForm().method_208(node);
        }

        private void sliderVolume_ValueChanged(object sender, int value)
        {
            // Only changes made by the user reach StandardGUI.
            if (!this.updatingVolume)
            {
                this.standardGui.BackgroundVolume = value;
            }
        }

        private void btnCustomize_Click(object sender, EventArgs e)
        {
            this.GetMainForm().method_205();
        }

        private void BackgroundsDialog_Activated(object sender, EventArgs e)
        {
            // Giving focus to the tree on activation lets keyboard navigation work at once.
            this.isDeactivated = false;
            this.treeBackgrounds.ForceFocusOnControl();
        }

        private void BackgroundsDialog_Deactivate(object sender, EventArgs e)
        {
            this.isDeactivated = true;
        }

        private void BackgroundsDialog_Load(object sender, EventArgs e)
        {
            // Images are loaded only if a CheckedChanged handler has not already set them.
            if (this.btnPlayBackgrounds.Image == null)
            {
                this.btnPlayBackgrounds.Image = ImageLoader.smethod_3("PlayButton16.png");
            }
            if (this.buttonPreview.Image == null)
            {
                this.buttonPreview.Image = ImageLoader.smethod_3("SoundOut.png");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so while the dialog is active this only hides it.
            base.Close();
        }

        private void treeBackgrounds_CustomAction(object sender)
        {
            BackgroundNode selectedNode = this.treeBackgrounds.GClass108_0;
            if ((selectedNode != null) && (selectedNode.Object_0 != null))
            {
                // Hands the selected node's object to the tree, then checks the preview box, which
                // starts the timer.
                this.treeBackgrounds.method_23(this, selectedNode.Object_0);
                this.buttonPreview.Checked = true;
            }
        }

        private void treeBackgrounds_Listen(object sender, object item)
        {
            // Checking the box restarts the preview countdown through CheckedChanged, even when it
            // was already running.
            this.buttonPreview.Checked = true;
        }

        private void buttonPreview_Click(object sender, EventArgs e)
        {
            // AutoCheck is off, so the toggle is done here. Setting Checked runs CheckedChanged at
            // once, before the branch below.
            this.buttonPreview.Checked = !this.buttonPreview.Checked;
            if (!this.buttonPreview.Checked)
            {
                this.GetMainForm().method_232();
            }
            else
            {
                BackgroundNode selectedNode = this.treeBackgrounds.GClass108_0;
                if ((selectedNode != null) && (selectedNode.Object_0 != null))
                {
                    this.treeBackgrounds.method_23(this, selectedNode.Object_0);
                }
            }
        }

        private void buttonPreview_CheckedChanged(object sender, EventArgs e)
        {
            if (this.buttonPreview.Image != null)
            {
                this.buttonPreview.Image.Dispose();
                this.buttonPreview.Image = null;
            }
            if (this.buttonPreview.Checked)
            {
                this.buttonPreview.Text = Resources.STOP_PREVIEW;
                this.buttonPreview.Image = ImageLoader.smethod_3("SoundOutStop.png");
                // Stopping, disabling and re-enabling the timer restarts its countdown, so each
                // new preview gets the full interval of 0x2ee0 ms, which is 12000 ms.
                this.previewTimer.Stop();
                this.previewTimer.Enabled = false;
                this.previewTimer.Enabled = true;
                this.previewTimer.Start();
            }
            else
            {
                this.previewTimer.Stop();
                this.previewTimer.Enabled = false;
                this.GetMainForm().method_232();
                this.buttonPreview.Text = Resources.START_PREVIEW;
                this.buttonPreview.Image = ImageLoader.smethod_3("SoundOut.png");
            }
        }

        /// <summary>
        /// Unchecking runs CheckedChanged, which stops this timer, so it fires once per preview.
        /// </summary>
        private void previewTimer_Tick(object sender, EventArgs e)
        {
            this.buttonPreview.Checked = false;
        }

        private void treeBackgrounds_FocusOnControl(object sender)
        {
            // The sender is the tree that raised the request and is passed on to the main form.
            this.GetMainForm().method_237((BackgroundTree) sender);
        }

        protected override void Dispose(bool disposing)
        {
            // The play and preview images are disposed here. The timer and tooltip were created
            // in the components container and are disposed with it.
            if (this.btnPlayBackgrounds.Image != null)
            {
                this.btnPlayBackgrounds.Image.Dispose();
                this.btnPlayBackgrounds.Image = null;
            }
            if (this.buttonPreview.Image != null)
            {
                this.buttonPreview.Image.Dispose();
                this.buttonPreview.Image = null;
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.sliderVolume = new MorphSlider();
            this.btnCustomize = new Button();
            this.btnPlayBackgrounds = new CheckBox();
            this.buttonPreview = new CheckBox();
            this.btnCancel = new Button();
            this.controlBackingPanel1 = new BackingPanel();
            this.treeBackgrounds = new BackgroundTree();
            this.labelProduct = new Label();
            this.labelBackgroundTitle = new TitleLabel();
            this.labelDescription = new Label();
            this.labelBackgroundName = new Label();
            this.previewTimer = new Timer(this.components);
            this.controlBackingPanel1.SuspendLayout();
            this.SuspendLayout();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BackgroundsDialog));
            resources.ApplyResources(this.sliderVolume, "sliderVolume");
            this.sliderVolume.BackColor = Color.Transparent;
            this.sliderVolume.TrackImage = (Image) resources.GetObject("sliderVolume.BackImage");
            this.sliderVolume.ButtonColor = Color.Maroon;
            this.sliderVolume.ButtonHalfSize = 5;
            this.sliderVolume.Value2 = 100;
            this.sliderVolume.Horizontal = true;
            this.sliderVolume.Maximum = 100;
            this.sliderVolume.Minimum = 0;
            this.sliderVolume.Name = "sliderVolume";
            this.sliderVolume.ThumbHoverImage = null;
            this.sliderVolume.ThumbImage = null;
            this.toolTip.SetToolTip(this.sliderVolume, resources.GetString("sliderVolume.ToolTip"));
            this.sliderVolume.ValueChanged += new SliderChangedHandler(this.sliderVolume_ValueChanged);
            resources.ApplyResources(this.btnCustomize, "btnCustomize");
            this.btnCustomize.Name = "btnCustomize";
            this.toolTip.SetToolTip(this.btnCustomize, resources.GetString("btnCustomize.ToolTip"));
            this.btnCustomize.UseVisualStyleBackColor = true;
            this.btnCustomize.Click += new EventHandler(this.btnCustomize_Click);
            resources.ApplyResources(this.btnPlayBackgrounds, "btnPlayBackgrounds");
            this.btnPlayBackgrounds.AutoCheck = false;
            this.btnPlayBackgrounds.Name = "btnPlayBackgrounds";
            this.toolTip.SetToolTip(this.btnPlayBackgrounds, resources.GetString("btnPlayBackgrounds.ToolTip"));
            this.btnPlayBackgrounds.UseVisualStyleBackColor = true;
            this.btnPlayBackgrounds.Click += new EventHandler(this.btnPlayBackgrounds_Click);
            this.btnPlayBackgrounds.CheckedChanged += new EventHandler(this.btnPlayBackgrounds_CheckedChanged);
            resources.ApplyResources(this.buttonPreview, "buttonPreview");
            this.buttonPreview.AutoCheck = false;
            this.buttonPreview.BackColor = Color.Transparent;
            this.buttonPreview.Name = "buttonPreview";
            this.toolTip.SetToolTip(this.buttonPreview, resources.GetString("buttonPreview.ToolTip"));
            this.buttonPreview.UseVisualStyleBackColor = false;
            this.buttonPreview.Click += new EventHandler(this.buttonPreview_Click);
            this.buttonPreview.CheckedChanged += new EventHandler(this.buttonPreview_CheckedChanged);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabStop = false;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            resources.ApplyResources(this.controlBackingPanel1, "controlBackingPanel1");
            this.controlBackingPanel1.Color_0 = SystemColors.Control;
            this.controlBackingPanel1.Int32_0 = 4;
            this.controlBackingPanel1.Int32_1 = 14;
            this.controlBackingPanel1.Controls.Add(this.buttonPreview);
            this.controlBackingPanel1.Controls.Add(this.treeBackgrounds);
            this.controlBackingPanel1.Controls.Add(this.btnCancel);
            this.controlBackingPanel1.Controls.Add(this.labelProduct);
            this.controlBackingPanel1.Controls.Add(this.labelBackgroundTitle);
            this.controlBackingPanel1.Controls.Add(this.labelDescription);
            this.controlBackingPanel1.Controls.Add(this.sliderVolume);
            this.controlBackingPanel1.Controls.Add(this.btnCustomize);
            this.controlBackingPanel1.Controls.Add(this.btnPlayBackgrounds);
            this.controlBackingPanel1.Controls.Add(this.labelBackgroundName);
            this.controlBackingPanel1.Int32_3 = 0x40;
            this.controlBackingPanel1.Int32_4 = 12;
            this.controlBackingPanel1.Int32_5 = 12;
            this.controlBackingPanel1.Int32_2 = 80;
            this.controlBackingPanel1.Color_1 = Color.FromArgb(80, 80, 80);
            this.controlBackingPanel1.Name = "controlBackingPanel1";
            this.controlBackingPanel1.Color_2 = Color.Maroon;
            this.controlBackingPanel1.Boolean_0 = true;
            resources.ApplyResources(this.treeBackgrounds, "treeBackgrounds");
            this.treeBackgrounds.ArrowColor = SystemColors.WindowText;
            this.treeBackgrounds.BackColor = Color.FromArgb(80, 80, 80);
            this.treeBackgrounds.Image_1 = (Image) resources.GetObject("treeBackgrounds.ContractIcon");
            this.treeBackgrounds.Image_0 = (Image) resources.GetObject("treeBackgrounds.ExpandIcon");
            this.treeBackgrounds.Font_1 = new Font("Microsoft Sans Serif", 9.25f, FontStyle.Bold);
            this.treeBackgrounds.Font_0 = new Font("Microsoft Sans Serif", 8.25f);
            this.treeBackgrounds.Int32_0 = 15;
            this.treeBackgrounds.Image_2 = (Image) resources.GetObject("treeBackgrounds.ItemIcon");
            this.treeBackgrounds.Image_4 = (Image) resources.GetObject("treeBackgrounds.ItemIcon2");
            this.treeBackgrounds.Image_5 = (Image) resources.GetObject("treeBackgrounds.ItemIcon2Highlight");
            this.treeBackgrounds.Image_3 = (Image) resources.GetObject("treeBackgrounds.ItemIconHighlight");
            this.treeBackgrounds.Image_6 = (Image) resources.GetObject("treeBackgrounds.ListenIcon");
            this.treeBackgrounds.Image_7 = (Image) resources.GetObject("treeBackgrounds.ListenIconHighlight");
            this.treeBackgrounds.Name = "treeBackgrounds";
            this.treeBackgrounds.ScrollColor = SystemColors.Control;
            this.treeBackgrounds.Color_1 = Color.FromArgb(40, 0xff, 0xff, 0xff);
            this.treeBackgrounds.Boolean_0 = false;
            this.treeBackgrounds.Boolean_1 = true;
            this.treeBackgrounds.TabStop = true;
            this.treeBackgrounds.Color_0 = Color.White;
            this.treeBackgrounds.TreeType = MorphTreeType.Background;
            this.treeBackgrounds.TroughColor = Color.FromArgb(80, 80, 80);
            this.treeBackgrounds.Event_0 += new EffectSelectedHandler(this.treeBackgrounds_ItemSelected);
            this.treeBackgrounds.DoCustomAction += new CustomActionHandler(this.treeBackgrounds_CustomAction);
            this.treeBackgrounds.Event_1 += new TreeEventHandler(this.treeBackgrounds_Listen);
            this.treeBackgrounds.FocusOnControl += new FocusRequestHandler(this.treeBackgrounds_FocusOnControl);
            resources.ApplyResources(this.labelProduct, "labelProduct");
            this.labelProduct.AutoEllipsis = true;
            this.labelProduct.BackColor = Color.Transparent;
            this.labelProduct.ForeColor = Color.Maroon;
            this.labelProduct.Name = "labelProduct";
            resources.ApplyResources(this.labelBackgroundTitle, "labelBackgroundTitle");
            this.labelBackgroundTitle.BackColor = Color.Transparent;
            this.labelBackgroundTitle.ForeColor = Color.Maroon;
            this.labelBackgroundTitle.Name = "labelBackgroundTitle";
            this.labelBackgroundTitle.String_0 = "[NAME]";
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.AutoEllipsis = true;
            this.labelDescription.BackColor = Color.Transparent;
            this.labelDescription.ForeColor = Color.DimGray;
            this.labelDescription.Name = "labelDescription";
            resources.ApplyResources(this.labelBackgroundName, "labelBackgroundName");
            this.labelBackgroundName.BackColor = Color.Transparent;
            this.labelBackgroundName.ForeColor = Color.White;
            this.labelBackgroundName.Name = "labelBackgroundName";
            this.previewTimer.Interval = 0x2ee0;
            this.previewTimer.Tick += new EventHandler(this.previewTimer_Tick);
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0x2d, 0x2d, 0x2d);
            this.CancelButton = this.btnCancel;
            base.Controls.Add(this.controlBackingPanel1);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "BackgroundsDialog";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            this.Deactivate += new EventHandler(this.BackgroundsDialog_Deactivate);
            base.Load += new EventHandler(this.BackgroundsDialog_Load);
            this.Activated += new EventHandler(this.BackgroundsDialog_Activated);
            base.FormClosing += new FormClosingEventHandler(this.BackgroundsDialog_FormClosing);
            this.controlBackingPanel1.ResumeLayout(false);
            this.controlBackingPanel1.PerformLayout();
            this.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
        }
    }
}
