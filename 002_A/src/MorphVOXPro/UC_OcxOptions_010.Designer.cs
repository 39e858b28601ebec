namespace MorphVOXPro
{
    public class UC_OcxOptions_010 : System.Windows.Forms.UserControl, ZalriDor.VoiceMorph.IPrefUI
    {
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.GroupBox optionsGroup;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public UC_OcxOptions_010()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_OcxOptions_010));
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.optionsGroup = new System.Windows.Forms.GroupBox();
            this.optionsGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(this.descriptionLabel, "_$ps");
            this.descriptionLabel.BackColor = System.Drawing.Color.Black;
            this.descriptionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.descriptionLabel.ForeColor = System.Drawing.Color.White;
            this.descriptionLabel.Name = "_$ps";
            // 
            // optionsGroup
            // 
            resources.ApplyResources(this.optionsGroup, "_$pt");
            this.optionsGroup.Controls.Add(this.descriptionLabel);
            this.optionsGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.optionsGroup.Name = "_$pt";
            this.optionsGroup.TabStop = false;
            // 
            // UC_OcxOptions_010
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.optionsGroup);
            this.Name = "_$pu";
            this.optionsGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public bool DoPersist()
        {
            return true;
        }
    }
}
