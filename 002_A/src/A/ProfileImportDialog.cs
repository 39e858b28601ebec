/*
 * Lets the user choose a file and pass its path to EventHub.Instance.RaiseOE, which reports a
 * status string shown in the dialog. The browse button stores the path and enables the query
 * button. The query button sets ok, redraws the two-line checklist and appends the outcome.
 * QueryPerformed exposes ok so the caller can check, after the dialog closes, whether the query
 * ran.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
	public class ProfileImportDialog : Form
	{
		/// <summary>
		/// Set only by the query button; Load clears it.
		/// </summary>
		bool ok;

		public ProfileImportDialog()
		{
			InitializeComponent();
		}

		public bool QueryPerformed
		{
			get { return ok; }
		}

		private void QC_Load(object sender, EventArgs e)
		{
            ok = false;
            this.UpdateStatus();
		}

		/// <summary>
		/// Line one is green once the chosen path exists on disk, and line two once it exists and
		/// the query has run. Pending gray lines are bold, line two only when line one is done.
		/// Example: an existing file is chosen but not yet queried, so line one is green and line
		/// two bold gray. File.Exists is checked on every call, so a file deleted after browsing
		/// turns line one back to bold gray.
		/// </summary>
		private void UpdateStatus()
		{
			rtb.Clear();

			int state = 0;
			if (directory.Text.Length > 0)
			{
				if (System.IO.File.Exists(directory.Text))
				{
					state = 1;
					SetColor(Color.DarkGreen);
				}
				else
				{
					this.SetBold();
					SetColor(Color.DimGray);
				}
			}
			else
			{
				this.SetBold();
				SetColor(Color.DimGray);
			}

            AppendLine(SJ.MY(21397));

			if (directory.Text.Length > 0)
			{
                if (System.IO.File.Exists(directory.Text) && ok == true)
				{
					SetColor(Color.DarkGreen);
				}
				else
				{
					if (state == 1)
					{
						this.SetBold();
					}

					SetColor(Color.DimGray);
				}
			}
			else
			{
				if (state == 1)
				{
					this.SetBold();
				}

				SetColor(Color.DimGray);
			}

			AppendLine(SJ.MY(21450));
		}

		private void AppendLine(string text)
		{
			rtb.AppendText(text);
			rtb.AppendText(Environment.NewLine);
		}

		private void SetColor(Color color)
		{
			rtb.SelectionColor = color;
		}

		private Font boldFont;

		private void SetBold()
		{
			if (boldFont == null)
			{
				boldFont = new Font(rtb.Font, FontStyle.Bold);
			}
			rtb.SelectionFont = boldFont;
		}

		private void buttonBrowse_Click(object sender, EventArgs e)
		{
			DialogResult result = openFileDialog1.ShowDialog(this);
			if (DialogResult.OK == result)
			{
				directory.Text = openFileDialog1.FileName;
				this.UpdateStatus();

				buttonQuery.Enabled = true;
			}
		}

		/// <summary>
		/// ok is set before the redraw so line two shows as done. An empty status is shown as a red
		/// line; otherwise the status is appended between two fixed texts.
		/// </summary>
		private void buttonQuery_Click(object sender, EventArgs e)
		{
			ok = true;
			this.UpdateStatus();

			string status;
			EventHub.Instance.RaiseOE(this, directory.Text, out status);

			this.AppendLine(SJ.MY(21056));
			if (status.Length > 0)
			{
				this.AppendLine(SJ.MY(21517) + status + SJ.MY(21168));
			}
			else
			{
				this.SetColor(Color.Red);
				this.AppendLine(SJ.MY(21540));
			}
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
                // Nulling the field keeps a second Dispose from disposing the font twice.
                if (boldFont != null)
                {
                    boldFont.Dispose();
                    boldFont = null;
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileImportDialog));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.directory = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonQuery = new System.Windows.Forms.Button();
            this.rtb = new System.Windows.Forms.RichTextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.buttonBrowse);
            this.groupBox1.Controls.Add(this.directory);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.buttonQuery);
            this.groupBox1.Controls.Add(this.rtb);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // directory
            // 
            resources.ApplyResources(this.directory, "directory");
            this.directory.Name = "directory";
            this.directory.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonQuery
            // 
            resources.ApplyResources(this.buttonQuery, "buttonQuery");
            this.buttonQuery.Name = "buttonQuery";
            this.buttonQuery.UseVisualStyleBackColor = true;
            this.buttonQuery.Click += new System.EventHandler(this.buttonQuery_Click);
            // 
            // rtb
            // 
            resources.ApplyResources(this.rtb, "rtb");
            this.rtb.Name = "rtb";
            this.rtb.ReadOnly = true;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.Black;
            this.panel2.Controls.Add(this.labelTitle);
            this.panel2.Name = "panel2";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((byte)(255)), ((byte)(249)), ((byte)(221)));
            this.labelTitle.Name = "labelTitle";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "file0";
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.FilterIndex = 0;
            // 
            // ProfileImportDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonOK;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QC";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.QC_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonQuery;
		private System.Windows.Forms.RichTextBox rtb;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox directory;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
	}
}
