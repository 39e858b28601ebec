using System;
using System.Windows.Forms;

namespace MorphVOXPro
{
    public class UC_OcxOptions_100 : System.Windows.Forms.UserControl, ZalriDor.VoiceMorph.IPrefUI
    {
        private A.PreferencesDialog controller;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.GroupBox optionsGroup;
        private System.Windows.Forms.GroupBox startupGroup;
        private System.Windows.Forms.CheckBox tipOfDayCheckBox;
        private System.Windows.Forms.GroupBox behaviorGroup;
        private System.Windows.Forms.CheckBox use24HourClockCheckBox;
        private System.Windows.Forms.CheckBox voiceDoctorStartupCheckBox;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox showAddOnUICheckBox;
        private System.Windows.Forms.CheckBox presetSwitchAudioCheckBox;
        private System.Windows.Forms.CheckBox startMinimizedCheckBox;
        private System.Windows.Forms.CheckBox showTrayIconCheckBox;
        private System.Windows.Forms.CheckBox alwaysOnTopCheckBox;
        private System.Windows.Forms.CheckBox legacyLearningCheckBox;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public UC_OcxOptions_100()
        {
            InitializeComponent();
        }

        public A.PreferencesDialog Controller
        {
            get { return controller; }
            set { controller = value; }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_OcxOptions_100));
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.optionsGroup = new System.Windows.Forms.GroupBox();
            this.behaviorGroup = new System.Windows.Forms.GroupBox();
            this.legacyLearningCheckBox = new System.Windows.Forms.CheckBox();
            this.presetSwitchAudioCheckBox = new System.Windows.Forms.CheckBox();
            this.showAddOnUICheckBox = new System.Windows.Forms.CheckBox();
            this.use24HourClockCheckBox = new System.Windows.Forms.CheckBox();
            this.startupGroup = new System.Windows.Forms.GroupBox();
            this.alwaysOnTopCheckBox = new System.Windows.Forms.CheckBox();
            this.showTrayIconCheckBox = new System.Windows.Forms.CheckBox();
            this.startMinimizedCheckBox = new System.Windows.Forms.CheckBox();
            this.voiceDoctorStartupCheckBox = new System.Windows.Forms.CheckBox();
            this.tipOfDayCheckBox = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.optionsGroup.SuspendLayout();
            this.behaviorGroup.SuspendLayout();
            this.startupGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(this.descriptionLabel, "_$pb");
            this.descriptionLabel.BackColor = System.Drawing.Color.Black;
            this.descriptionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.descriptionLabel.ForeColor = System.Drawing.Color.White;
            this.descriptionLabel.Name = "_$pb";
            // 
            // optionsGroup
            // 
            resources.ApplyResources(this.optionsGroup, "_$pc");
            this.optionsGroup.Controls.Add(this.behaviorGroup);
            this.optionsGroup.Controls.Add(this.startupGroup);
            this.optionsGroup.Controls.Add(this.descriptionLabel);
            this.optionsGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.optionsGroup.Name = "_$pc";
            this.optionsGroup.TabStop = false;
            this.optionsGroup.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HandleHelpRequested);
            // 
            // behaviorGroup
            // 
            resources.ApplyResources(this.behaviorGroup, "_MappedBox");
            this.behaviorGroup.Controls.Add(this.legacyLearningCheckBox);
            this.behaviorGroup.Controls.Add(this.presetSwitchAudioCheckBox);
            this.behaviorGroup.Controls.Add(this.showAddOnUICheckBox);
            this.behaviorGroup.Controls.Add(this.use24HourClockCheckBox);
            this.behaviorGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.behaviorGroup.Name = "_MappedBox";
            this.behaviorGroup.TabStop = false;
            // 
            // legacyLearningCheckBox
            // 
            resources.ApplyResources(this.legacyLearningCheckBox, "_$pj");
            this.legacyLearningCheckBox.Name = "_$pj";
            this.legacyLearningCheckBox.UseVisualStyleBackColor = true;
            // 
            // presetSwitchAudioCheckBox
            // 
            resources.ApplyResources(this.presetSwitchAudioCheckBox, "_$pk");
            this.presetSwitchAudioCheckBox.Name = "_$pk";
            this.toolTip.SetToolTip(this.presetSwitchAudioCheckBox, resources.GetString("_$pk.ToolTip"));
            // 
            // showAddOnUICheckBox
            // 
            resources.ApplyResources(this.showAddOnUICheckBox, "_$pl");
            this.showAddOnUICheckBox.Name = "_$pl";
            this.toolTip.SetToolTip(this.showAddOnUICheckBox, resources.GetString("_$pl.ToolTip"));
            // 
            // use24HourClockCheckBox
            // 
            resources.ApplyResources(this.use24HourClockCheckBox, "_$pm");
            this.use24HourClockCheckBox.Name = "_$pm";
            this.toolTip.SetToolTip(this.use24HourClockCheckBox, resources.GetString("_$pm.ToolTip"));
            // 
            // startupGroup
            // 
            resources.ApplyResources(this.startupGroup, "_$pd");
            this.startupGroup.Controls.Add(this.alwaysOnTopCheckBox);
            this.startupGroup.Controls.Add(this.showTrayIconCheckBox);
            this.startupGroup.Controls.Add(this.startMinimizedCheckBox);
            this.startupGroup.Controls.Add(this.voiceDoctorStartupCheckBox);
            this.startupGroup.Controls.Add(this.tipOfDayCheckBox);
            this.startupGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.startupGroup.Name = "_$pd";
            this.startupGroup.TabStop = false;
            // 
            // alwaysOnTopCheckBox
            // 
            resources.ApplyResources(this.alwaysOnTopCheckBox, "_$pn");
            this.alwaysOnTopCheckBox.Name = "_$pn";
            // 
            // showTrayIconCheckBox
            // 
            resources.ApplyResources(this.showTrayIconCheckBox, "_$po");
            this.showTrayIconCheckBox.Name = "_$po";
            this.toolTip.SetToolTip(this.showTrayIconCheckBox, resources.GetString("_$po.ToolTip"));
            // 
            // startMinimizedCheckBox
            // 
            resources.ApplyResources(this.startMinimizedCheckBox, "_$ph");
            this.startMinimizedCheckBox.Name = "_$ph";
            this.toolTip.SetToolTip(this.startMinimizedCheckBox, resources.GetString("_$ph.ToolTip"));
            // 
            // voiceDoctorStartupCheckBox
            // 
            resources.ApplyResources(this.voiceDoctorStartupCheckBox, "_$pg");
            this.voiceDoctorStartupCheckBox.Name = "_$pg";
            this.toolTip.SetToolTip(this.voiceDoctorStartupCheckBox, resources.GetString("_$pg.ToolTip"));
            // 
            // tipOfDayCheckBox
            // 
            resources.ApplyResources(this.tipOfDayCheckBox, "_$pe");
            this.tipOfDayCheckBox.Name = "_$pe";
            this.toolTip.SetToolTip(this.tipOfDayCheckBox, resources.GetString("_$pe.ToolTip"));
            // 
            // UC_OcxOptions_100
            // 
            this.Controls.Add(this.optionsGroup);
            resources.ApplyResources(this, "$this");
            this.Name = "_$pr";
            this.Load += new System.EventHandler(this.HandleLoad);
            this.optionsGroup.ResumeLayout(false);
            this.behaviorGroup.ResumeLayout(false);
            this.behaviorGroup.PerformLayout();
            this.startupGroup.ResumeLayout(false);
            this.startupGroup.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private void HandleLoad(object sender, EventArgs e)
        {
            LoadPreferences();
        }

        public void ResetPreferences()
        {
            A.AppPreferences.Instance.Remove(ZalriDor.VoiceMorph.PrefKey.TipOfDay);
            A.AppPreferences.Instance.Remove(ZalriDor.VoiceMorph.PrefKey.Use24HourClock);
            A.AppPreferences.Instance.Remove(ZalriDor.VoiceMorph.PrefKey.VoiceDoctorStartup);
            A.AppPreferences.Instance.Remove(ZalriDor.VoiceMorph.PrefKey.ShowAddOnUI);
            A.AppPreferences.Instance.Remove(ZalriDor.VoiceMorph.PrefKey.PresetSwitchAudio);
            A.AppPreferences.Instance.Remove(ZalriDor.VoiceMorph.PrefKey.StartMinimized);
            A.AppPreferences.Instance.Remove(ZalriDor.VoiceMorph.PrefKey.ShowTrayIcon);
            A.AppPreferences.Instance.Remove(ZalriDor.VoiceMorph.PrefKey.AlwaysOnTop);
            A.AppPreferences.Instance.Remove(ZalriDor.VoiceMorph.PrefKey.LegacyLearning);
            LoadPreferences();
        }

        private void LoadPreferences()
        {
            tipOfDayCheckBox.Checked = A.AppPreferences.Instance.TipOfDay;
            use24HourClockCheckBox.Checked = A.AppPreferences.Instance.Use24HourClock;
            voiceDoctorStartupCheckBox.Checked = A.AppPreferences.Instance.VoiceDoctorStartup;
            showAddOnUICheckBox.Checked = A.AppPreferences.Instance.ShowAddOnUI;
            presetSwitchAudioCheckBox.Checked = A.AppPreferences.Instance.PresetSwitchAudio;
            startMinimizedCheckBox.Checked = A.AppPreferences.Instance.StartMinimized;
            showTrayIconCheckBox.Checked = A.AppPreferences.Instance.ShowTrayIcon;
            alwaysOnTopCheckBox.Checked = A.AppPreferences.Instance.AlwaysOnTop;
            legacyLearningCheckBox.Checked = A.AppPreferences.Instance.LegacyLearning;
        }

        public bool DoPersist()
        {
            A.AppPreferences.Instance.TipOfDay = tipOfDayCheckBox.Checked;
            A.AppPreferences.Instance.Use24HourClock = use24HourClockCheckBox.Checked;
            A.AppPreferences.Instance.VoiceDoctorStartup = voiceDoctorStartupCheckBox.Checked;
            A.AppPreferences.Instance.ShowAddOnUI = showAddOnUICheckBox.Checked;
            A.AppPreferences.Instance.PresetSwitchAudio = presetSwitchAudioCheckBox.Checked;
            A.AppPreferences.Instance.StartMinimized = startMinimizedCheckBox.Checked;
            A.AppPreferences.Instance.ShowTrayIcon = showTrayIconCheckBox.Checked;
            A.AppPreferences.Instance.AlwaysOnTop = alwaysOnTopCheckBox.Checked;
            A.AppPreferences.Instance.LegacyLearning = legacyLearningCheckBox.Checked;
            return true;
        }

        private void HandleHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                A.ShellHelper.ShowVersionedMessage(this, "preferences.html");
            }
            catch
            {
                DialogResult result = MessageBox.Show(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
            }
            hlpevent.Handled = true;
        }
    }
}
