/*
 * A fixed, always-on-top dialog with no control box that shows a caller-supplied download text.
 * The home button calls NSY.MY with the product name, product code and version, then closes the
 * form. OK and Escape both close it with DialogResult.OK.
 */
using System;
using ZalriDor.Security.Client.Helpers;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace A
{
	public class InfoForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.Label message4Lbl;
		private System.Windows.Forms.Label downloadUrlLbl;
		private System.Windows.Forms.Label gotoSiteLbl;
		private System.Windows.Forms.Button homeBtn;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public InfoForm()
		{
			InitializeComponent();
		}
		public string DownloadText
		{
			set
			{
				// The text is wrapped in double quotes (char 34), so Voices is shown as "Voices".
				this.downloadUrlLbl.Text = (char)34 + value + (char)34;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoForm));
			this.okBtn = new System.Windows.Forms.Button();
			this.message4Lbl = new System.Windows.Forms.Label();
			this.downloadUrlLbl = new System.Windows.Forms.Label();
			this.gotoSiteLbl = new System.Windows.Forms.Label();
			this.homeBtn = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();
			// 
			// okBtn
			// 
			resources.ApplyResources(this.okBtn, "okBtn");
			this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okBtn.Name = "okBtn";
			// 
			// message4Lbl
			// 
			resources.ApplyResources(this.message4Lbl, "message4Lbl");
			this.message4Lbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.message4Lbl.Name = "message4Lbl";
			// 
			// downloadUrlLbl
			// 
			resources.ApplyResources(this.downloadUrlLbl, "downloadUrlLbl");
			this.downloadUrlLbl.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.downloadUrlLbl.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.downloadUrlLbl.Name = "downloadUrlLbl";
			// 
			// gotoSiteLbl
			// 
			resources.ApplyResources(this.gotoSiteLbl, "gotoSiteLbl");
			this.gotoSiteLbl.Name = "gotoSiteLbl";
			// 
			// homeBtn
			// 
			resources.ApplyResources(this.homeBtn, "homeBtn");
			this.homeBtn.Name = "homeBtn";
			this.homeBtn.Click += new System.EventHandler(this.homeBtn_Click);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// InfoForm
			// 
			this.AcceptButton = this.okBtn;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.okBtn;
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.homeBtn);
			this.Controls.Add(this.gotoSiteLbl);
			this.Controls.Add(this.downloadUrlLbl);
			this.Controls.Add(this.message4Lbl);
			this.Controls.Add(this.okBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InfoForm";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion
		private void homeBtn_Click(object sender, System.EventArgs e)
		{
			NSY.MY(this, System.Windows.Forms.Application.ProductName, SingleInstance.ProductCode, System.Windows.Forms.Application.ProductVersion);
			// The form closes after the NSY.MY call returns.
			this.Close();
		}
	}
}
