namespace MorphVOXCheck
{
    partial class MorphVOXProInvalidDialog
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
            this.labelCorrupted = new System.Windows.Forms.Label();
            this.labelSecurity = new System.Windows.Forms.Label();
            this.linkUpdateMorphVOX = new System.Windows.Forms.LinkLabel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelCorrupted
            // 
            this.labelCorrupted.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCorrupted.Location = new System.Drawing.Point(26, 22);
            this.labelCorrupted.Name = "labelCorrupted";
            this.labelCorrupted.Size = new System.Drawing.Size(371, 48);
            this.labelCorrupted.TabIndex = 0;
            this.labelCorrupted.Text = "A corrupted version of MorphVOX Pro has been detected on\r\nyour computer.  You may" +
    " be infected with a virus or have a \r\ncorrupted download.";
            // 
            // labelSecurity
            // 
            this.labelSecurity.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSecurity.ForeColor = System.Drawing.Color.Red;
            this.labelSecurity.Location = new System.Drawing.Point(26, 76);
            this.labelSecurity.Name = "labelSecurity";
            this.labelSecurity.Size = new System.Drawing.Size(371, 43);
            this.labelSecurity.TabIndex = 1;
            this.labelSecurity.Text = "Note: your personal identity and security on this\r\ncomputer may already be compro" +
    "mised.";
            // 
            // linkUpdateMorphVOX
            // 
            this.linkUpdateMorphVOX.AutoSize = true;
            this.linkUpdateMorphVOX.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkUpdateMorphVOX.Location = new System.Drawing.Point(26, 153);
            this.linkUpdateMorphVOX.Name = "linkUpdateMorphVOX";
            this.linkUpdateMorphVOX.Size = new System.Drawing.Size(330, 15);
            this.linkUpdateMorphVOX.TabIndex = 2;
            this.linkUpdateMorphVOX.TabStop = true;
            this.linkUpdateMorphVOX.Text = "Click here to get a Clean and Safe update of MorphVOX Pro";
            this.linkUpdateMorphVOX.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkUpdateMorphVOX_LinkClicked);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(340, 198);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // MorphVOXProInvalidDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 233);
            this.ControlBox = false;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.linkUpdateMorphVOX);
            this.Controls.Add(this.labelSecurity);
            this.Controls.Add(this.labelCorrupted);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "MorphVOXProInvalidDialog";
            this.Text = "Potential Virus Detected!";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelCorrupted;
        private System.Windows.Forms.Label labelSecurity;
        private System.Windows.Forms.LinkLabel linkUpdateMorphVOX;
        private System.Windows.Forms.Button buttonOK;
    }
}
