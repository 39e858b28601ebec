/*
 * Edits one effect's DistortionLevel through a slider from -50 to 50, where each step is 0.01 of
 * level, giving -0.5 to 0.5. The constructor keeps the caller's effect for live edits and a clone
 * as a snapshot. Scroll and Reset write into the live object and pass it to
 * PostEffectsManager.Instance.MY. FormClosed copies the snapshot's level back when the dialog ends
 * with Cancel.
 */
namespace EffectEditors
{
    using Loader;
    using A;
    using ZalriDor.Security.Client.Helpers;
    using ZalriDor.MorphGlue;
    using ZalriDor.VoiceMorph.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The dialog's outcome, set through the DialogResult properties of btnOK and btnCancel,
    /// decides in FormClosed whether the slider edits stay on the caller's effect or are rolled
    /// back.
    /// </summary>
    public class ShifterEffectEditor : Form
    {
        /// <summary>
        /// The caller's own effect object, changed in place by every slider move.
        /// </summary>
        private PostEffect editedEffect;
        /// <summary>
        /// Snapshot taken before any edit; only its DistortionLevel is read, to undo on Cancel.
        /// </summary>
        private PostEffect originalEffect;
        private IContainer components;
        private Label labelShifterUp;
        private Label labelShifterDown;
        private PictureBox pictureBox1;
        private ToolTip toolTip;
        private Label labelRelativeShift;
        /// <summary>
        /// Configured in InitializeComponent with a range of -50 to 50 and a tick every 5 steps;
        /// its Value divided by 100 is the level.
        /// </summary>
        private TrackBar trackShfiterLevel;
        private GroupBox groupBox1;
        private Button btnCancel;
        private Button btnOK;
        private Button buttonReset;

        /// <summary>
        /// The effect must not be null, since Clone is called on it directly. The caller sees each
        /// change because editedEffect holds the same reference.
        /// </summary>
        public ShifterEffectEditor(PostEffect effect)
        {
            this.InitializeComponent();
            this.editedEffect = effect;
            // The snapshot is taken before any handler can run, so it holds the level exactly as
            // it was on entry.
            this.originalEffect = effect.Clone();
            // Scales by 100 and truncates toward zero, so 0.25 gives 25.
            int num = (int) (this.editedEffect.DistortionLevel * 100f);
            // Clamped because TrackBar.Value rejects values outside Minimum and Maximum; a level
            // of 0.8 gives 80, stored as 50. Setting Value from code raises no Scroll event, so
            // nothing is sent to the engine yet.
            this.trackShfiterLevel.Value = Math.Max(-50, Math.Min(50, num));
        }

        /// <summary>
        /// Reset leaves originalEffect untouched, so a later Cancel still restores the entry level
        /// rather than zero.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Scroll does not fire for this assignment, so the level is written and sent to the
            // engine explicitly below.
            this.trackShfiterLevel.Value = 0;
            this.editedEffect.DistortionLevel = 0f;
            PostEffectsManager.Instance.MY(this.editedEffect);
        }

        /// <summary>
        /// components owns the ToolTip, so disposing it also releases the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, positions and tooltips come from the form's resource file through ApplyResources
        /// and GetString. The slider range and the event hookups are set in code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ShifterEffectEditor));
            this.labelShifterUp = new Label();
            this.labelShifterDown = new Label();
            this.pictureBox1 = new PictureBox();
            this.toolTip = new ToolTip(this.components);
            this.labelRelativeShift = new Label();
            this.trackShfiterLevel = new TrackBar();
            this.groupBox1 = new GroupBox();
            this.buttonReset = new Button();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            ((ISupportInitialize) this.pictureBox1).BeginInit();
            ((ISupportInitialize) this.trackShfiterLevel).BeginInit();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.labelShifterUp.AccessibleDescription = null;
            this.labelShifterUp.AccessibleName = null;
            resources.ApplyResources(this.labelShifterUp, "labelShifterUp");
            this.labelShifterUp.FlatStyle = FlatStyle.System;
            this.labelShifterUp.Name = "labelShifterUp";
            this.toolTip.SetToolTip(this.labelShifterUp, resources.GetString("labelShifterUp.ToolTip"));
            this.labelShifterDown.AccessibleDescription = null;
            this.labelShifterDown.AccessibleName = null;
            resources.ApplyResources(this.labelShifterDown, "labelShifterDown");
            this.labelShifterDown.FlatStyle = FlatStyle.System;
            this.labelShifterDown.Name = "labelShifterDown";
            this.toolTip.SetToolTip(this.labelShifterDown, resources.GetString("labelShifterDown.ToolTip"));
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTip.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            this.labelRelativeShift.AccessibleDescription = null;
            this.labelRelativeShift.AccessibleName = null;
            resources.ApplyResources(this.labelRelativeShift, "labelRelativeShift");
            this.labelRelativeShift.FlatStyle = FlatStyle.System;
            this.labelRelativeShift.Name = "labelRelativeShift";
            this.toolTip.SetToolTip(this.labelRelativeShift, resources.GetString("labelRelativeShift.ToolTip"));
            this.trackShfiterLevel.AccessibleDescription = null;
            this.trackShfiterLevel.AccessibleName = null;
            resources.ApplyResources(this.trackShfiterLevel, "trackShfiterLevel");
            this.trackShfiterLevel.BackgroundImage = null;
            this.trackShfiterLevel.Font = null;
            this.trackShfiterLevel.Maximum = 50;
            this.trackShfiterLevel.Minimum = -50;
            this.trackShfiterLevel.Name = "trackShfiterLevel";
            this.trackShfiterLevel.TickFrequency = 5;
            this.toolTip.SetToolTip(this.trackShfiterLevel, resources.GetString("trackShfiterLevel.ToolTip"));
            this.trackShfiterLevel.Scroll += new EventHandler(this.trackShfiterLevel_Scroll);
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.buttonReset);
            this.groupBox1.Controls.Add(this.labelShifterUp);
            this.groupBox1.Controls.Add(this.labelShifterDown);
            this.groupBox1.Controls.Add(this.labelRelativeShift);
            this.groupBox1.Controls.Add(this.trackShfiterLevel);
            this.groupBox1.FlatStyle = FlatStyle.System;
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.toolTip.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            this.buttonReset.AccessibleDescription = null;
            this.buttonReset.AccessibleName = null;
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.BackgroundImage = null;
            this.buttonReset.Font = null;
            this.buttonReset.Name = "buttonReset";
            this.toolTip.SetToolTip(this.buttonReset, resources.GetString("buttonReset.ToolTip"));
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new EventHandler(this.buttonReset_Click);
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.toolTip.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.toolTip.SetToolTip(this.btnOK, resources.GetString("btnOK.ToolTip"));
            base.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            base.CancelButton = this.btnCancel;
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            this.Font = null;
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.HelpButton = true;
            this.Icon = null;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ShifterEffectEditor";
            base.ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            base.FormClosed += new FormClosedEventHandler(this.ShifterEffectEditor_FormClosed);
            base.HelpRequested += new HelpEventHandler(this.ShifterEffectEditor_HelpRequested);
            ((ISupportInitialize) this.pictureBox1).EndInit();
            ((ISupportInitialize) this.trackShfiterLevel).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
            ResourceLoader.load_resources(this);
        }

        /// <summary>
        /// Any other result, such as OK, keeps the edited level on the caller's effect.
        /// </summary>
        private void ShifterEffectEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            // btnCancel is the form's CancelButton, so both that button and Escape end with
            // Cancel. The restored level is not re-sent to the engine here.
            if (DialogResult.Cancel == base.DialogResult)
            {
                // Only DistortionLevel is copied back, because it is the single field this dialog
                // changes.
                this.editedEffect.DistortionLevel = this.originalEffect.DistortionLevel;
                PostEffectsManager.Instance.MY(this.editedEffect);
            }
        }

        /// <summary>
        /// Raised by F1 or by the title-bar help button, which HelpButton = true shows.
        /// </summary>
        private void ShifterEffectEditor_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                int id;
                string adType;
                // The two out values fill the help address's query string. Any exception from here
                // through the browser launch falls to the offline message.
                GMY adInfo = NSY.YY(0x1004); id = adInfo.AdId; adType = adInfo.AdType.ToString();
                string url = string.Format("http://www.zalridor.com/support/MVPro40/VoiceEffects/DetunerEffect.aspx?ADTYPE={0}&ADID={1}", adType, id);
                ShellHelper.ShowMessage(this, url);
            }
            catch
            {
                // Shown with this form as owner, so the message box stays in front of the dialog.
                MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
            }
            // Set in both branches so default help handling does not also run.
            e.Handled = true;
        }

        /// <summary>
        /// Fires only for user moves made with the mouse or keyboard, not for assignments from
        /// code.
        /// </summary>
        private void trackShfiterLevel_Scroll(object sender, EventArgs e)
        {
            // Inverse of the constructor's scaling: slider 25 becomes 0.25.
            this.editedEffect.DistortionLevel = this.trackShfiterLevel.Value / 100f;
            // Called on every step, so dragging the thumb produces many calls in a row.
            PostEffectsManager.Instance.MY(this.editedEffect);
        }
    }
}
