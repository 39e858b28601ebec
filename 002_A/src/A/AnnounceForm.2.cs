/*
 * A fixed, always-on-top announcement dialog that the caller fills through write properties:
 * expiration text, a picture loaded from a URL, a link URL and the "no again" checkbox. Clicking
 * the picture passes the link to ShellHelper.ShowMessage. The OK button closes it with
 * DialogResult.OK and the get button with DialogResult.Yes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace A
{
	public class AnnounceForm : System.Windows.Forms.Form
	{
		string linkUrl = string.Empty;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Button getBtn;
		private System.Windows.Forms.PictureBox picBx;
		private System.Windows.Forms.Label announceLbl;
		private System.Windows.Forms.Label expLbl;
		private System.Windows.Forms.CheckBox noAgainCkBx;
		public AnnounceForm()
		{
			linkUrl = string.Empty;
			InitializeComponent();
		}
		public bool NoAgain
		{
			set
			{
				noAgainCkBx.Checked = value;
			}
			get
			{
				return noAgainCkBx.Checked;
			}
		}
		public string ExpirationText
		{
			set
			{
				// Null or empty clears both labels, not only the expiration label.
				if (string.IsNullOrEmpty(value))
				{
					announceLbl.Text = string.Empty;
					expLbl.Text = string.Empty;
				}
				else
				{
					// The label's resource text is used as the format string, and value fills its
					// {0}.
					expLbl.Text = String.Format(expLbl.Text, value);
				}
			}
		}
		public string GraphicUrl
		{
			set
			{
				try
				{
					// A null value throws here, and that error and any picture load failure are
					// swallowed, leaving the picture unchanged.
					if (value.Length > 0)
					{
						picBx.Load(value);
					}
				}
				catch
				{ }
			}
		}
		public string LinkUrl
		{
			set
			{
				// An empty string falls back to the fixed URL. A null value throws, because this
				// setter has no catch.
				if (value.Length > 0)
				{
					linkUrl = value;
				}
				else
				{
					linkUrl = "https://www.voicesoft.example/code/cazereg";
				}
			}
		}
		private void picBx_Click(object sender, System.EventArgs e)
		{
			// linkUrl starts empty, so a click does nothing until LinkUrl has been set.
			if (linkUrl.Length > 0)
			{
				ShellHelper.ShowMessage(this, linkUrl);
			}
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnounceForm));
			this.okBtn = new System.Windows.Forms.Button();
			this.getBtn = new System.Windows.Forms.Button();
			this.picBx = new System.Windows.Forms.PictureBox();
			this.announceLbl = new System.Windows.Forms.Label();
			this.expLbl = new System.Windows.Forms.Label();
			this.noAgainCkBx = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.picBx)).BeginInit();
			this.SuspendLayout();
			// 
			// okBtn
			// 
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okBtn.Name = "okBtn";
			this.okBtn.UseVisualStyleBackColor = true;
			// 
			// getBtn
			// 
			resources.ApplyResources(this.getBtn, "getBtn");
			this.getBtn.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.getBtn.Name = "getBtn";
			this.getBtn.UseVisualStyleBackColor = true;
			// 
			// picBx
			// 
			resources.ApplyResources(this.picBx, "picBx");
			this.picBx.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picBx.Name = "picBx";
			this.picBx.TabStop = false;
			this.picBx.Click += new System.EventHandler(this.picBx_Click);
			// 
			// announceLbl
			// 
			resources.ApplyResources(this.announceLbl, "announceLbl");
			this.announceLbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.announceLbl.Name = "announceLbl";
			// 
			// expLbl
			// 
			resources.ApplyResources(this.expLbl, "expLbl");
			this.expLbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.expLbl.Name = "expLbl";
			// 
			// noAgainCkBx
			// 
			resources.ApplyResources(this.noAgainCkBx, "noAgainCkBx");
			this.noAgainCkBx.Name = "noAgainCkBx";
			this.noAgainCkBx.UseVisualStyleBackColor = true;
			// 
			// AnnounceForm
			// 
			this.AcceptButton = this.okBtn;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.okBtn;
			this.Controls.Add(this.noAgainCkBx);
			this.Controls.Add(this.expLbl);
			this.Controls.Add(this.announceLbl);
			this.Controls.Add(this.picBx);
			this.Controls.Add(this.getBtn);
			this.Controls.Add(this.okBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AnnounceForm";
			this.ShowIcon = false;
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.picBx)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
