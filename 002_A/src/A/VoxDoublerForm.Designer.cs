using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZalriDor.MorphGlue;

namespace A {
public class VoxDoublerForm : Form {
    private PostEffect postEffect;
    private GroupBox gbDelay;
    private TrackBar delaySlider;
    private Label delayLabel;
    private PictureBox pictureBox1;
    private Label label10;
    private Label label9;
    private ToolTip toolTip1;
    private ImageList imageList1;
    private CheckBox onButton;
    private IContainer components;

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(VoxDoublerForm));
        gbDelay = new GroupBox();
        label9 = new Label();
        label10 = new Label();
        delayLabel = new Label();
        delaySlider = new TrackBar();
        pictureBox1 = new PictureBox();
        toolTip1 = new ToolTip(components);
        imageList1 = new ImageList(components);
        onButton = new CheckBox();
        gbDelay.SuspendLayout();
        ((ISupportInitialize)delaySlider).BeginInit();
        ((ISupportInitialize)pictureBox1).BeginInit();
        SuspendLayout();
        resources.ApplyResources(gbDelay, "gbDelay");
        gbDelay.Controls.Add((Control)label9);
        gbDelay.Controls.Add((Control)label10);
        gbDelay.Controls.Add((Control)delayLabel);
        gbDelay.Controls.Add((Control)delaySlider);
        gbDelay.FlatStyle = FlatStyle.System;
        gbDelay.Name = "gbDelay";
        gbDelay.TabStop = false;
        label9.FlatStyle = FlatStyle.System;
        resources.ApplyResources(label9, "label9");
        label9.Name = "label9";
        label10.FlatStyle = FlatStyle.System;
        resources.ApplyResources(label10, "label10");
        label10.Name = "label10";
        delayLabel.FlatStyle = FlatStyle.System;
        resources.ApplyResources(delayLabel, "DelayLabel");
        delayLabel.Name = "DelayLabel";
        toolTip1.SetToolTip(delayLabel, resources.GetString("DelayLabel.ToolTip"));
        delaySlider.LargeChange = 1;
        resources.ApplyResources(delaySlider, "DelaySlider");
        delaySlider.Name = "DelaySlider";
        toolTip1.SetToolTip(delaySlider, resources.GetString("DelaySlider.ToolTip"));
        delaySlider.Value = 3;
        delaySlider.Scroll += DelaySlider_Scroll;
        resources.ApplyResources(pictureBox1, "pictureBox1");
        pictureBox1.Name = "pictureBox1";
        pictureBox1.TabStop = false;
        imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
        imageList1.TransparentColor = Color.Transparent;
        imageList1.Images.SetKeyName(0, "Untitled-1.bmp");
        imageList1.Images.SetKeyName(1, "Untitled-2.bmp");
        resources.ApplyResources(onButton, "OnButton");
        onButton.ImageList = imageList1;
        onButton.Name = "OnButton";
        onButton.UseVisualStyleBackColor = true;
        onButton.CheckedChanged += OnButton_CheckedChanged;
        resources.ApplyResources(this, "$this");
        Controls.Add((Control)onButton);
        Controls.Add((Control)pictureBox1);
        Controls.Add((Control)gbDelay);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        HelpButton = true;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "DelayDlg";
        ShowInTaskbar = false;
        HelpRequested += DelayDlg_HelpRequested;
        KeyDown += DelayDlg_KeyDown;
        gbDelay.ResumeLayout(false);
        gbDelay.PerformLayout();
        ((ISupportInitialize)delaySlider).EndInit();
        ((ISupportInitialize)pictureBox1).EndInit();
        ResumeLayout(false);
    }

    public VoxDoublerForm(ZalriDor.MorphGlue.PostEffect pe)
    {
    	this.InitializeComponent();
    	this.postEffect = pe;
    	PostEffectsManager.SetTrack(delaySlider, pe.DelayTime * 10f);
    	this.UpdateOnButton(pe.On);
    	EventHub.Instance.CWEvent += this.OnEffectToggled;
    	this.Disposed += delegate { EventHub.Instance.CWEvent -= this.OnEffectToggled; };
    }

    private void OnEffectToggled(EffectType effectType, bool on) {
        if (postEffect.EffectsType == effectType) {
            UpdateOnButton(on);
        }
    }

    private void DelaySlider_Scroll(object sender, EventArgs e) {
        postEffect.DelayTime = (float)delaySlider.Value / 10;
        PostEffectsManager.Instance.MY(postEffect);
    }

    private void DelayDlg_HelpRequested(object sender, HelpEventArgs e) {
        try {
            ShellHelper.ShowVersionedMessage(this, "545");
        } catch {
            DialogResult result = MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
        }
        e.Handled = true;
    }

    private void OnButton_CheckedChanged(object sender, EventArgs e) {
        PostEffectsManager.Instance.MY(postEffect.EffectsType);
        PostEffect effect = AppPreferences.Instance.GetPostEffect(postEffect.EffectsType);
        postEffect.On = effect.On;
        UpdateOnButton(effect.On);
    }

    private void UpdateOnButton(bool on) {
        if (on) {
            onButton.Text = MorphVOXPro.MyResources.ACTIVE;
            onButton.ForeColor = Color.Green;
            onButton.ImageIndex = 1;
        }
        else {
            onButton.Text = MorphVOXPro.MyResources.INACTIVE;
            onButton.ForeColor = SystemColors.ControlText;
            onButton.ImageIndex = 0;
        }
    }

    private void DelayDlg_KeyDown(object sender, KeyEventArgs e) {
        if (e.KeyCode == Keys.Escape) {
            Close();
        }
    }
    }
}
