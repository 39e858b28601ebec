namespace MorphVOXCheck
{
    partial class FormMorphVOXUpdate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelAddon = new System.Windows.Forms.Label();
            this.labelRequiresLbl = new System.Windows.Forms.Label();
            this.labelMorphVOX = new System.Windows.Forms.Label();
            this.labelNavigateTo = new System.Windows.Forms.Label();
            this.linkToMorpVOX = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(278, 186);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // labelDescription
            // 
            this.labelDescription.AutoSize = true;
            this.labelDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelDescription.Location = new System.Drawing.Point(24, 27);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(79, 13);
            this.labelDescription.TabIndex = 1;
            this.labelDescription.Text = "The Add On:";
            // 
            // labelAddon
            // 
            this.labelAddon.AutoSize = true;
            this.labelAddon.Location = new System.Drawing.Point(109, 27);
            this.labelAddon.Name = "labelAddon";
            this.labelAddon.Size = new System.Drawing.Size(47, 13);
            this.labelAddon.TabIndex = 2;
            this.labelAddon.Text = "[Add-on]";
            // 
            // labelRequiresLbl
            // 
            this.labelRequiresLbl.AutoSize = true;
            this.labelRequiresLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRequiresLbl.Location = new System.Drawing.Point(24, 50);
            this.labelRequiresLbl.Name = "labelRequiresLbl";
            this.labelRequiresLbl.Size = new System.Drawing.Size(61, 13);
            this.labelRequiresLbl.TabIndex = 3;
            this.labelRequiresLbl.Text = "Requires:";
            // 
            // labelMorphVOX
            // 
            this.labelMorphVOX.AutoSize = true;
            this.labelMorphVOX.Location = new System.Drawing.Point(109, 50);
            this.labelMorphVOX.Name = "labelMorphVOX";
            this.labelMorphVOX.Size = new System.Drawing.Size(97, 13);
            this.labelMorphVOX.TabIndex = 4;
            this.labelMorphVOX.Text = "MorphVOX Version";
            // 
            // labelNavigateTo
            // 
            this.labelNavigateTo.Location = new System.Drawing.Point(24, 89);
            this.labelNavigateTo.Name = "labelNavigateTo";
            this.labelNavigateTo.Size = new System.Drawing.Size(319, 35);
            this.labelNavigateTo.TabIndex = 5;
            this.labelNavigateTo.Text = "Please Navigate to this link to download the latest version of MorphVOX Pro:";
            // 
            // linkToMorpVOX
            // 
            this.linkToMorpVOX.AutoSize = true;
            this.linkToMorpVOX.Location = new System.Drawing.Point(24, 136);
            this.linkToMorpVOX.Name = "linkToMorpVOX";
            this.linkToMorpVOX.Size = new System.Drawing.Size(277, 13);
            this.linkToMorpVOX.TabIndex = 6;
            this.linkToMorpVOX.TabStop = true;
            this.linkToMorpVOX.Text = "http://www.zalridor.example/product/MorphVOX.aspx";
            this.linkToMorpVOX.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkToMorpVOX_LinkClicked);
            // 
            // FormMorphVOXUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(365, 221);
            this.ControlBox = false;
            this.Controls.Add(this.linkToMorpVOX);
            this.Controls.Add(this.labelNavigateTo);
            this.Controls.Add(this.labelMorphVOX);
            this.Controls.Add(this.labelRequiresLbl);
            this.Controls.Add(this.labelAddon);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMorphVOXUpdate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "MorphVOX Version Upgrade Needed";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelAddon;
        private System.Windows.Forms.Label labelRequiresLbl;
        private System.Windows.Forms.Label labelMorphVOX;
        private System.Windows.Forms.Label labelNavigateTo;
        private System.Windows.Forms.LinkLabel linkToMorpVOX;
    }
}
