namespace PreferencePages
{
    partial class PrefsKeyMap
    {
        private System.Windows.Forms.GroupBox groupSounds;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox chkKeyTalk;
        private System.Windows.Forms.TextBox textTalkKey;
        private System.Windows.Forms.Button btnSet;
        private System.Windows.Forms.Label labelKeys;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox chkCurTime;
        private System.Windows.Forms.TextBox txtCurTime;
        private System.Windows.Forms.Button btnCurTime;
        private System.Windows.Forms.Button btnFXMappings;
        private System.Windows.Forms.Button btnBypass;
        private System.Windows.Forms.TextBox txtBypass;
        private System.Windows.Forms.CheckBox chkBypass;
        private System.Windows.Forms.CheckBox chkMute;
        private System.Windows.Forms.Button btnMute;
        private System.Windows.Forms.TextBox txtMute;
        private System.Windows.Forms.Button btnVoiceMappings;
        private System.Windows.Forms.Label label1;

        private System.ComponentModel.IContainer components;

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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrefsKeyMap));
            this.labelKeys = new System.Windows.Forms.Label();
            this.groupSounds = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.btnVoiceMappings = new System.Windows.Forms.Button();
            this.btnMute = new System.Windows.Forms.Button();
            this.txtMute = new System.Windows.Forms.TextBox();
            this.chkMute = new System.Windows.Forms.CheckBox();
            this.btnBypass = new System.Windows.Forms.Button();
            this.txtBypass = new System.Windows.Forms.TextBox();
            this.chkBypass = new System.Windows.Forms.CheckBox();
            this.btnFXMappings = new System.Windows.Forms.Button();
            this.btnCurTime = new System.Windows.Forms.Button();
            this.txtCurTime = new System.Windows.Forms.TextBox();
            this.chkCurTime = new System.Windows.Forms.CheckBox();
            this.btnSet = new System.Windows.Forms.Button();
            this.textTalkKey = new System.Windows.Forms.TextBox();
            this.chkKeyTalk = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupSounds.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // labelKeys
            //
            this.labelKeys.AccessibleDescription = null;
            this.labelKeys.AccessibleName = null;
            resources.ApplyResources(this.labelKeys, "labelKeys");
            this.labelKeys.BackColor = System.Drawing.Color.Black;
            this.labelKeys.ForeColor = System.Drawing.Color.White;
            this.labelKeys.Name = "labelKeys";
            this.toolTip.SetToolTip(this.labelKeys, resources.GetString("labelKeys.ToolTip"));
            //
            // groupSounds
            //
            this.groupSounds.AccessibleDescription = null;
            this.groupSounds.AccessibleName = null;
            resources.ApplyResources(this.groupSounds, "groupSounds");
            this.groupSounds.BackgroundImage = null;
            this.groupSounds.Controls.Add(this.panel1);
            this.groupSounds.Controls.Add(this.labelKeys);
            this.groupSounds.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupSounds.Font = null;
            this.groupSounds.Name = "groupSounds";
            this.groupSounds.TabStop = false;
            this.toolTip.SetToolTip(this.groupSounds, resources.GetString("groupSounds.ToolTip"));
            //
            // panel1
            //
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnVoiceMappings);
            this.panel1.Controls.Add(this.btnMute);
            this.panel1.Controls.Add(this.txtMute);
            this.panel1.Controls.Add(this.chkMute);
            this.panel1.Controls.Add(this.btnBypass);
            this.panel1.Controls.Add(this.txtBypass);
            this.panel1.Controls.Add(this.chkBypass);
            this.panel1.Controls.Add(this.btnFXMappings);
            this.panel1.Controls.Add(this.btnCurTime);
            this.panel1.Controls.Add(this.txtCurTime);
            this.panel1.Controls.Add(this.chkCurTime);
            this.panel1.Controls.Add(this.btnSet);
            this.panel1.Controls.Add(this.textTalkKey);
            this.panel1.Controls.Add(this.chkKeyTalk);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            this.toolTip.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            //
            // label1
            //
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.toolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            //
            // btnVoiceMappings
            //
            this.btnVoiceMappings.AccessibleDescription = null;
            this.btnVoiceMappings.AccessibleName = null;
            resources.ApplyResources(this.btnVoiceMappings, "btnVoiceMappings");
            this.btnVoiceMappings.BackgroundImage = null;
            this.btnVoiceMappings.Font = null;
            this.btnVoiceMappings.Name = "btnVoiceMappings";
            this.toolTip.SetToolTip(this.btnVoiceMappings, resources.GetString("btnVoiceMappings.ToolTip"));
            this.btnVoiceMappings.Click += new System.EventHandler(this.btnVoiceMappings_Click);
            //
            // btnMute
            //
            this.btnMute.AccessibleDescription = null;
            this.btnMute.AccessibleName = null;
            resources.ApplyResources(this.btnMute, "btnMute");
            this.btnMute.BackgroundImage = null;
            this.btnMute.Font = null;
            this.btnMute.Name = "btnMute";
            this.toolTip.SetToolTip(this.btnMute, resources.GetString("btnMute.ToolTip"));
            this.btnMute.Click += new System.EventHandler(this.btnMute_Click);
            //
            // txtMute
            //
            this.txtMute.AccessibleDescription = null;
            this.txtMute.AccessibleName = null;
            resources.ApplyResources(this.txtMute, "txtMute");
            this.txtMute.BackgroundImage = null;
            this.txtMute.Font = null;
            this.txtMute.Name = "txtMute";
            this.txtMute.ReadOnly = true;
            this.toolTip.SetToolTip(this.txtMute, resources.GetString("txtMute.ToolTip"));
            //
            // chkMute
            //
            this.chkMute.AccessibleDescription = null;
            this.chkMute.AccessibleName = null;
            resources.ApplyResources(this.chkMute, "chkMute");
            this.chkMute.BackgroundImage = null;
            this.chkMute.Font = null;
            this.chkMute.Name = "chkMute";
            this.toolTip.SetToolTip(this.chkMute, resources.GetString("chkMute.ToolTip"));
            this.chkMute.CheckedChanged += new System.EventHandler(this.chkMute_CheckedChanged);
            //
            // btnBypass
            //
            this.btnBypass.AccessibleDescription = null;
            this.btnBypass.AccessibleName = null;
            resources.ApplyResources(this.btnBypass, "btnBypass");
            this.btnBypass.BackgroundImage = null;
            this.btnBypass.Font = null;
            this.btnBypass.Name = "btnBypass";
            this.toolTip.SetToolTip(this.btnBypass, resources.GetString("btnBypass.ToolTip"));
            this.btnBypass.Click += new System.EventHandler(this.btnBypass_Click);
            //
            // txtBypass
            //
            this.txtBypass.AccessibleDescription = null;
            this.txtBypass.AccessibleName = null;
            resources.ApplyResources(this.txtBypass, "txtBypass");
            this.txtBypass.BackgroundImage = null;
            this.txtBypass.Font = null;
            this.txtBypass.Name = "txtBypass";
            this.txtBypass.ReadOnly = true;
            this.toolTip.SetToolTip(this.txtBypass, resources.GetString("txtBypass.ToolTip"));
            //
            // chkBypass
            //
            this.chkBypass.AccessibleDescription = null;
            this.chkBypass.AccessibleName = null;
            resources.ApplyResources(this.chkBypass, "chkBypass");
            this.chkBypass.BackgroundImage = null;
            this.chkBypass.Font = null;
            this.chkBypass.Name = "chkBypass";
            this.toolTip.SetToolTip(this.chkBypass, resources.GetString("chkBypass.ToolTip"));
            this.chkBypass.CheckedChanged += new System.EventHandler(this.chkBypass_CheckedChanged);
            //
            // btnFXMappings
            //
            this.btnFXMappings.AccessibleDescription = null;
            this.btnFXMappings.AccessibleName = null;
            resources.ApplyResources(this.btnFXMappings, "btnFXMappings");
            this.btnFXMappings.BackgroundImage = null;
            this.btnFXMappings.Font = null;
            this.btnFXMappings.Name = "btnFXMappings";
            this.toolTip.SetToolTip(this.btnFXMappings, resources.GetString("btnFXMappings.ToolTip"));
            this.btnFXMappings.Click += new System.EventHandler(this.btnFXMappings_Click);
            //
            // btnCurTime
            //
            this.btnCurTime.AccessibleDescription = null;
            this.btnCurTime.AccessibleName = null;
            resources.ApplyResources(this.btnCurTime, "btnCurTime");
            this.btnCurTime.BackgroundImage = null;
            this.btnCurTime.Font = null;
            this.btnCurTime.Name = "btnCurTime";
            this.toolTip.SetToolTip(this.btnCurTime, resources.GetString("btnCurTime.ToolTip"));
            this.btnCurTime.Click += new System.EventHandler(this.btnCurTime_Click);
            //
            // txtCurTime
            //
            this.txtCurTime.AccessibleDescription = null;
            this.txtCurTime.AccessibleName = null;
            resources.ApplyResources(this.txtCurTime, "txtCurTime");
            this.txtCurTime.BackgroundImage = null;
            this.txtCurTime.Font = null;
            this.txtCurTime.Name = "txtCurTime";
            this.txtCurTime.ReadOnly = true;
            this.toolTip.SetToolTip(this.txtCurTime, resources.GetString("txtCurTime.ToolTip"));
            //
            // chkCurTime
            //
            this.chkCurTime.AccessibleDescription = null;
            this.chkCurTime.AccessibleName = null;
            resources.ApplyResources(this.chkCurTime, "chkCurTime");
            this.chkCurTime.BackgroundImage = null;
            this.chkCurTime.Font = null;
            this.chkCurTime.Name = "chkCurTime";
            this.toolTip.SetToolTip(this.chkCurTime, resources.GetString("chkCurTime.ToolTip"));
            this.chkCurTime.CheckedChanged += new System.EventHandler(this.chkCurTime_CheckedChanged);
            //
            // btnSet
            //
            this.btnSet.AccessibleDescription = null;
            this.btnSet.AccessibleName = null;
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.BackgroundImage = null;
            this.btnSet.Font = null;
            this.btnSet.Name = "btnSet";
            this.toolTip.SetToolTip(this.btnSet, resources.GetString("btnSet.ToolTip"));
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            //
            // textTalkKey
            //
            this.textTalkKey.AccessibleDescription = null;
            this.textTalkKey.AccessibleName = null;
            resources.ApplyResources(this.textTalkKey, "textTalkKey");
            this.textTalkKey.BackgroundImage = null;
            this.textTalkKey.Font = null;
            this.textTalkKey.Name = "textTalkKey";
            this.textTalkKey.ReadOnly = true;
            this.toolTip.SetToolTip(this.textTalkKey, resources.GetString("textTalkKey.ToolTip"));
            //
            // chkKeyTalk
            //
            this.chkKeyTalk.AccessibleDescription = null;
            this.chkKeyTalk.AccessibleName = null;
            resources.ApplyResources(this.chkKeyTalk, "chkKeyTalk");
            this.chkKeyTalk.BackgroundImage = null;
            this.chkKeyTalk.Font = null;
            this.chkKeyTalk.Name = "chkKeyTalk";
            this.toolTip.SetToolTip(this.chkKeyTalk, resources.GetString("chkKeyTalk.ToolTip"));
            this.chkKeyTalk.CheckedChanged += new System.EventHandler(this.chkKeyTalk_CheckedChanged);
            //
            // PrefsKeyMap
            //
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.groupSounds);
            this.Font = null;
            this.Name = "PrefsKeyMap";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.PrefsKeyMap_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PrefsKeyMap_HelpRequested);
            this.groupSounds.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);

        }

        #endregion
    }
}
