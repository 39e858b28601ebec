/*
 * Hosts the SpectralControl with draw-mode, bypass and reset controls, writing each choice
 * straight into the shared EnvelopeSettings.GClass124_0 as soon as it changes. OK then calls
 * method_3 and AppEvents.GClass82_0.method_17 before closing. Cancel only closes, so it does not
 * undo edits already written to the shared settings.
 */
namespace EffectEditors {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Loader;
    using Dialogs;
    using ZalriDor.VoiceMorph.PostFX;
    public class SpectralEnvelopeEditor : Form {
        private IContainer components;

        private ToolTip toolTip;

        private Button btnCancel;

        private PictureBox pictureBox1;

        private Button btnOK;

        private GroupBox groupBox1;

        private SpectralControl spectralControl1;

        private Label labelDrawMode;

        private Button btnReset;

        private ComboBox comboDrawMode;

        private CheckBox checkByPass;

        /// <summary>
        /// Only builds the controls; the shared settings are read into them later, in
        /// SpectralEnvelopeEditor_Load.
        /// </summary>
        public SpectralEnvelopeEditor() {
            InitializeComponent();
        }

        private void SpectralEnvelopeEditor_Load(object sender, EventArgs e) {
            // The enum value doubles as the combo index (0 Linear, 1 Spline); an out-of-range
            // value leaves the combo unselected. Setting SelectedIndex raises
            // comboDrawMode_SelectedIndexChanged, which writes the same mode back and redraws.
            int num = (int)EnvelopeSettings.GClass124_0.DrawModeType_0;

            if (num >= 0 && num < comboDrawMode.Items.Count) {
                comboDrawMode.SelectedIndex = num;
            }

            // CheckedChanged fires only when the value actually changes, so if Boolean_0 already
            // matches the box's state, this line raises no handler and no redraw.
            checkByPass.Checked = EnvelopeSettings.GClass124_0.Boolean_0;
        }

        private void btnReset_Click(object sender, EventArgs e) {
            // Only the curve control is told to reset; the draw mode and bypass flag, and what
            // they wrote to the shared settings, stay as they are.
            spectralControl1.ResetCurve();
        }

        private void btnOK_Click(object sender, EventArgs e) {
            // Runs method_3 before the application event and only then closes; the button's
            // DialogResult is OK.
            EnvelopeSettings.GClass124_0.method_3();
            AppEvents.GClass82_0.method_17();
            Close();
        }

        private void comboDrawMode_SelectedIndexChanged(object sender, EventArgs e) {
            // Any index other than 0, including -1, selects Spline.
            if (comboDrawMode.SelectedIndex == 0) {
                EnvelopeSettings.GClass124_0.DrawModeType_0 = DrawModeType.Linear;
            } else {
                EnvelopeSettings.GClass124_0.DrawModeType_0 = DrawModeType.Spline;
            }

            // The redraw comes after the write, so the control sees the new mode if it reads the
            // shared settings.
            spectralControl1.RefreshControlGUI();
        }

        private void checkByPass_CheckedChanged(object sender, EventArgs e) {
            EnvelopeSettings.GClass124_0.Boolean_0 = checkByPass.Checked;
            // Same order as the draw-mode handler: the flag is stored first, then the control
            // redraws.
            spectralControl1.RefreshControlGUI();
        }

        private void SpectralEnvelopeEditor_FormClosing(object sender, FormClosingEventArgs e) {

        }

        private void btnCancel_Click(object sender, EventArgs e) {
            // Esc also lands here, because this button is the form's CancelButton; a modal caller
            // sees the button's Cancel result.
            Close();
        }

        protected override void Dispose(bool disposing) {
            // The components container holds only the tooltip; the controls added to Controls are
            // disposed by base.Dispose.
            if (disposing && components != null) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of comboDrawMode's two items must match DrawModeType, because the load and
        /// change handlers treat index 0 as Linear and any other index as Spline;
        /// ResourceLoader.load_resources runs last, after layout resumes, so it sees the fully
        /// built form.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SpectralEnvelopeEditor));
            toolTip = new ToolTip(components);
            btnCancel = new Button();
            pictureBox1 = new PictureBox();
            btnOK = new Button();
            groupBox1 = new GroupBox();
            checkByPass = new CheckBox();
            labelDrawMode = new Label();
            btnReset = new Button();
            comboDrawMode = new ComboBox();
            spectralControl1 = new SpectralControl();
            ((ISupportInitialize)pictureBox1).BeginInit();
            groupBox1.SuspendLayout();
            SuspendLayout();
            btnCancel.AccessibleDescription = null;
            btnCancel.AccessibleName = null;
            componentResourceManager.ApplyResources(btnCancel, "btnCancel");
            btnCancel.BackgroundImage = null;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = null;
            btnCancel.Name = "btnCancel";
            toolTip.SetToolTip(btnCancel, componentResourceManager.GetString("btnCancel.ToolTip"));
            btnCancel.Click += new EventHandler(btnCancel_Click);
            pictureBox1.AccessibleDescription = null;
            pictureBox1.AccessibleName = null;
            componentResourceManager.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.BackgroundImage = null;
            pictureBox1.Font = null;
            pictureBox1.ImageLocation = null;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            toolTip.SetToolTip(pictureBox1, componentResourceManager.GetString("pictureBox1.ToolTip"));
            btnOK.AccessibleDescription = null;
            btnOK.AccessibleName = null;
            componentResourceManager.ApplyResources(btnOK, "btnOK");
            btnOK.BackgroundImage = null;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Font = null;
            btnOK.Name = "btnOK";
            toolTip.SetToolTip(btnOK, componentResourceManager.GetString("btnOK.ToolTip"));
            btnOK.Click += new EventHandler(btnOK_Click);
            groupBox1.AccessibleDescription = null;
            groupBox1.AccessibleName = null;
            componentResourceManager.ApplyResources(groupBox1, "groupBox1");
            groupBox1.BackgroundImage = null;
            groupBox1.Controls.Add(checkByPass);
            groupBox1.Controls.Add(labelDrawMode);
            groupBox1.Controls.Add(btnReset);
            groupBox1.Controls.Add(comboDrawMode);
            groupBox1.Controls.Add(spectralControl1);
            groupBox1.FlatStyle = FlatStyle.System;
            groupBox1.Font = null;
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            toolTip.SetToolTip(groupBox1, componentResourceManager.GetString("groupBox1.ToolTip"));
            checkByPass.AccessibleDescription = null;
            checkByPass.AccessibleName = null;
            componentResourceManager.ApplyResources(checkByPass, "checkByPass");
            checkByPass.BackgroundImage = null;
            checkByPass.Font = null;
            checkByPass.Name = "checkByPass";
            toolTip.SetToolTip(checkByPass, componentResourceManager.GetString("checkByPass.ToolTip"));
            checkByPass.UseVisualStyleBackColor = true;
            checkByPass.CheckedChanged += new EventHandler(checkByPass_CheckedChanged);
            labelDrawMode.AccessibleDescription = null;
            labelDrawMode.AccessibleName = null;
            componentResourceManager.ApplyResources(labelDrawMode, "labelDrawMode");
            labelDrawMode.Font = null;
            labelDrawMode.Name = "labelDrawMode";
            toolTip.SetToolTip(labelDrawMode, componentResourceManager.GetString("labelDrawMode.ToolTip"));
            btnReset.AccessibleDescription = null;
            btnReset.AccessibleName = null;
            componentResourceManager.ApplyResources(btnReset, "btnReset");
            btnReset.BackgroundImage = null;
            btnReset.Font = null;
            btnReset.Name = "btnReset";
            toolTip.SetToolTip(btnReset, componentResourceManager.GetString("btnReset.ToolTip"));
            btnReset.UseVisualStyleBackColor = true;
            btnReset.Click += new EventHandler(btnReset_Click);
            comboDrawMode.AccessibleDescription = null;
            comboDrawMode.AccessibleName = null;
            componentResourceManager.ApplyResources(comboDrawMode, "comboDrawMode");
            comboDrawMode.BackgroundImage = null;
            comboDrawMode.Font = null;
            comboDrawMode.FormattingEnabled = true;
            comboDrawMode.Items.AddRange(new object[] {
            componentResourceManager.GetString("comboDrawMode.Items"),
            componentResourceManager.GetString("comboDrawMode.Items1")});
            comboDrawMode.Name = "comboDrawMode";
            toolTip.SetToolTip(comboDrawMode, componentResourceManager.GetString("comboDrawMode.ToolTip"));
            comboDrawMode.SelectedIndexChanged += new EventHandler(comboDrawMode_SelectedIndexChanged);
            spectralControl1.AccessibleDescription = null;
            spectralControl1.AccessibleName = null;
            componentResourceManager.ApplyResources(spectralControl1, "spectralControl1");
            spectralControl1.BackgroundImage = null;
            spectralControl1.BorderStyle = BorderStyle.Fixed3D;
            spectralControl1.Font = null;
            spectralControl1.Name = "spectralControl1";
            toolTip.SetToolTip(spectralControl1, componentResourceManager.GetString("spectralControl1.ToolTip"));
            AcceptButton = btnOK;
            AccessibleDescription = null;
            AccessibleName = null;
            componentResourceManager.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            CancelButton = btnCancel;
            Controls.Add(btnCancel);
            Controls.Add(pictureBox1);
            Controls.Add(btnOK);
            Controls.Add(groupBox1);
            Font = null;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = null;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SpectralEnvelopeEditor";
            ShowIcon = false;
            ShowInTaskbar = false;
            toolTip.SetToolTip(this, componentResourceManager.GetString("$this.ToolTip"));
            Load += new EventHandler(SpectralEnvelopeEditor_Load);
            FormClosing += new FormClosingEventHandler(SpectralEnvelopeEditor_FormClosing);
            ((ISupportInitialize)pictureBox1).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            ResourceLoader.load_resources(this);
        }
    }
}
