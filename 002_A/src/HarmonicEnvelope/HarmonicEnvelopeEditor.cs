/*
 * Builds a fixed-size modal dialog around a HarmonicControl, grouping it with a bypass checkbox, a
 * two-item draw-mode list and a reset button; all text, layout and tooltips come from the form's
 * resource file. Reset is the only control with a handler, and it passes the click straight to the
 * harmonic control.
 */
namespace HarmonicEnvelope
{
	using MGlue;
	using MorphSkinTypes;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Resources;
	using System.Runtime.CompilerServices;
	using System.Text;
	using System.Windows.Forms;

    /// <summary>
    /// Modal dialog: OK and Cancel close it through their DialogResult settings, so neither button
    /// needs a Click handler.
    /// </summary>
    public sealed class HarmonicEnvelopeEditor : Form
    {
        /// <summary>
        /// Owns the tooltip, so disposing this container also releases it.
        /// </summary>
        private IContainer components;
        private CheckBox checkByPass;
        private Label labelDrawMode;
        private Button btnReset;
        private ComboBox comboDrawMode;
        private Button btnCancel;
        private PictureBox pictureBox1;
        private ToolTip toolTip;
        private Button btnOK;
        private GroupBox gbHarmonic;
        private HarmonicControl harmonicControl1;

        public HarmonicEnvelopeEditor()
        {
            // Every child-control field stays null until this call creates it.
            this.InitializeComponent();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            this.harmonicControl1.method_1();
        }
        /// <summary>清理所有正在使用的资源。</summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout stays suspended while properties are applied, then resumes; ldr.a.load_resources
        /// runs last, once every control exists.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(HarmonicEnvelopeEditor));
            this.checkByPass = new CheckBox();
            this.labelDrawMode = new Label();
            this.btnReset = new Button();
            this.comboDrawMode = new ComboBox();
            this.btnCancel = new Button();
            this.pictureBox1 = new PictureBox();
            this.toolTip = new ToolTip(this.components);
            this.btnOK = new Button();
            this.gbHarmonic = new GroupBox();
            this.harmonicControl1 = new HarmonicControl();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.gbHarmonic.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.checkByPass, "checkByPass");
            this.checkByPass.Name = "checkByPass";
            this.toolTip.SetToolTip(this.checkByPass, manager.GetString("checkByPass.ToolTip"));
            this.checkByPass.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.labelDrawMode, "labelDrawMode");
            this.labelDrawMode.Name = "labelDrawMode";
            this.toolTip.SetToolTip(this.labelDrawMode, manager.GetString("labelDrawMode.ToolTip"));
            manager.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.toolTip.SetToolTip(this.btnReset, manager.GetString("btnReset.ToolTip"));
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new EventHandler(this.btnReset_Click);
            manager.ApplyResources(this.comboDrawMode, "comboDrawMode");
            this.comboDrawMode.FormattingEnabled = true;
            this.comboDrawMode.Items.AddRange(new object[] { manager.GetString("comboDrawMode.Items"), manager.GetString("comboDrawMode.Items1") });
            this.comboDrawMode.Name = "comboDrawMode";
            this.toolTip.SetToolTip(this.comboDrawMode, manager.GetString("comboDrawMode.ToolTip"));
            manager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.toolTip.SetToolTip(this.btnCancel, manager.GetString("btnCancel.ToolTip"));
            manager.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTip.SetToolTip(this.pictureBox1, manager.GetString("pictureBox1.ToolTip"));
            manager.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.toolTip.SetToolTip(this.btnOK, manager.GetString("btnOK.ToolTip"));
            manager.ApplyResources(this.gbHarmonic, "gbHarmonic");
            this.gbHarmonic.Controls.Add(this.harmonicControl1);
            this.gbHarmonic.Controls.Add(this.checkByPass);
            this.gbHarmonic.Controls.Add(this.labelDrawMode);
            this.gbHarmonic.Controls.Add(this.btnReset);
            this.gbHarmonic.Controls.Add(this.comboDrawMode);
            this.gbHarmonic.FlatStyle = FlatStyle.System;
            this.gbHarmonic.Name = "gbHarmonic";
            this.gbHarmonic.TabStop = false;
            this.toolTip.SetToolTip(this.gbHarmonic, manager.GetString("gbHarmonic.ToolTip"));
            manager.ApplyResources(this.harmonicControl1, "harmonicControl1");
            this.harmonicControl1.Boolean_0 = false;
            this.harmonicControl1.Name = "harmonicControl1";
            this.toolTip.SetToolTip(this.harmonicControl1, manager.GetString("harmonicControl1.ToolTip"));
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.gbHarmonic);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "HarmonicEnvelopeEditor";
            base.ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            this.toolTip.SetToolTip(this, manager.GetString("$this.ToolTip"));
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.gbHarmonic.ResumeLayout(false);
            this.gbHarmonic.PerformLayout();
            base.ResumeLayout(false);
            ldr.a.load_resources(this);
        }
    }
}
