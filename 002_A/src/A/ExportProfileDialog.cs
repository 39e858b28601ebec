/*
 * Lets the user pick one learning profile and a target file, then exports that profile through
 * LearningSettings.Instance.ExportProfile. The Load handler fills the combo box and draws a
 * three-line checklist in the read-only rich text box. The browse button stores the chosen path
 * and enables the export button. The export button sets changesMade, redraws the checklist and
 * appends the result. UpdateStatus rebuilds the checklist from scratch on every call, reading only
 * the combo selection, the path text and changesMade.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;

namespace A
{
	public class ExportProfileDialog : Form
	{
		public ExportProfileDialog()
		{
			InitializeComponent();
			changesMade = false;
		}

		/// <summary>
		/// With no profiles the browse button stays disabled and a red message is shown instead of
		/// the checklist, so browsing cannot start without a selected profile.
		/// </summary>
		void DC_Load(object sender, EventArgs e)
		{
            changesMade = false;
            foreach (LearningProfile lp in LearningSettings.Instance.Profiles)
			{
				comboBoxProfiles.Items.Add(lp);
			}

			if (comboBoxProfiles.Items.Count > 0)
			{
				comboBoxProfiles.SelectedIndex = 0;
				buttonBrowseOutputDir.Enabled = true;
				this.UpdateStatus();
			}
			else
			{
				this.SetColor(Color.Red);
				this.AppendLine(SJ.MY(20766));
				buttonBrowseOutputDir.Enabled = false;
			}
		}

		/// <summary>
		/// Each line is green when its step is done and dim gray otherwise, and pending gray lines
		/// are bold. Example: a profile is selected and a path chosen but nothing exported, so line
		/// one is green, line two is green (state 2) and line three is bold gray. state only
		/// decides whether the last line is bold, and it reaches 2 from the path alone, whatever
		/// the selection.
		/// </summary>
		private void UpdateStatus()
		{
			rtb.Clear();

			int state = 0;
			if (comboBoxProfiles.Items.Count > 0)
			{
				if (comboBoxProfiles.SelectedIndex >= 0)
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

            AppendLine(SJ.MY(20815));

			if (directory.Text.Length > 0)
			{
				state = 2;
				SetColor(Color.DarkGreen);
			}
			else
			{
				this.SetBold();
				SetColor(Color.DimGray);
			}

			AppendLine(SJ.MY(20914));

			if (directory.Text.Length > 0 && changesMade == true)
			{
				SetColor(Color.DarkGreen);
			}
			else
			{
				if (state == 2)
				{
					this.SetBold();
				}

				SetColor(Color.DimGray);
			}

			AppendLine(SJ.MY(20989));
		}

		/// <summary>
		/// Resetting SelectionFont to the box's normal font after each line keeps a bold set by
		/// SetBold from carrying into the next line.
		/// </summary>
		private void AppendLine(string text)
		{
			rtb.AppendText(text);
			rtb.AppendText(Environment.NewLine);
			rtb.SelectionFont = rtb.Font;
		}

		private void SetColor(Color color)
		{
			rtb.SelectionColor = color;
		}

		private void SetBold()
		{
			// The bold Font is created once and disposed with the dialog.
			if (boldFont == null)
			{
				boldFont = new Font(rtb.Font, FontStyle.Bold);
			}
			rtb.SelectionFont = boldFont;
		}

		/// <summary>
		/// Prefills the save dialog with the profile's Title. This relies on an item being
		/// selected, which Load arranges by selecting index 0 whenever the list is not empty.
		/// </summary>
		void buttonBrowseOutputDir_Click(object sender, EventArgs e)
		{
			LearningProfile lp = comboBoxProfiles.SelectedItem as LearningProfile;
			saveFileDialog1.FileName = lp.Title;

			DialogResult result = saveFileDialog1.ShowDialog(this);
			if (DialogResult.OK == result)
			{
				directory.Text = saveFileDialog1.FileName;
				this.UpdateStatus();

				buttonCreateVLP.Enabled = true;
			}

		}

		/// <summary>
		/// changesMade is set before redrawing, so the third checklist line is already green when
		/// ExportProfile runs. The two result lines are appended below the redrawn checklist.
		/// </summary>
		void buttonCreateVLP_Click(object sender, EventArgs e)
		{
			changesMade = true;
			this.UpdateStatus();

			LearningProfile lp = comboBoxProfiles.SelectedItem as LearningProfile;
			LearningSettings.Instance.ExportProfile(directory.Text, lp, false);

			this.AppendLine(SJ.MY(21056));
			this.AppendLine(SJ.MY(21145) + lp.Title + SJ.MY(21168));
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
                // Setting the field to null keeps a repeated Dispose from disposing the font
                // twice.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportProfileDialog));
            this.panel2 = new System.Windows.Forms.Panel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonCreateVLP = new System.Windows.Forms.Button();
            this.buttonBrowseOutputDir = new System.Windows.Forms.Button();
            this.comboBoxProfiles = new System.Windows.Forms.ComboBox();
            this.directory = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.rtb = new System.Windows.Forms.RichTextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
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
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.buttonCreateVLP);
            this.groupBox1.Controls.Add(this.buttonBrowseOutputDir);
            this.groupBox1.Controls.Add(this.comboBoxProfiles);
            this.groupBox1.Controls.Add(this.directory);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.rtb);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonCreateVLP
            // 
            resources.ApplyResources(this.buttonCreateVLP, "buttonCreateVLP");
            this.buttonCreateVLP.Name = "buttonCreateVLP";
            this.buttonCreateVLP.UseVisualStyleBackColor = true;
            this.buttonCreateVLP.Click += new System.EventHandler(this.buttonCreateVLP_Click);
            // 
            // buttonBrowseOutputDir
            // 
            resources.ApplyResources(this.buttonBrowseOutputDir, "buttonBrowseOutputDir");
            this.buttonBrowseOutputDir.Name = "buttonBrowseOutputDir";
            this.buttonBrowseOutputDir.UseVisualStyleBackColor = true;
            this.buttonBrowseOutputDir.Click += new System.EventHandler(this.buttonBrowseOutputDir_Click);
            // 
            // comboBoxProfiles
            // 
            this.comboBoxProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProfiles.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxProfiles, "comboBoxProfiles");
            this.comboBoxProfiles.Name = "comboBoxProfiles";
            // 
            // directory
            // 
            resources.ApplyResources(this.directory, "directory");
            this.directory.Name = "directory";
            this.directory.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rtb
            // 
            resources.ApplyResources(this.rtb, "rtb");
            this.rtb.Name = "rtb";
            this.rtb.ReadOnly = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // saveFileDialog1
            // 
            resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
            this.saveFileDialog1.FilterIndex = 0;
            // 
            // GC
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonOK;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GC";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.DC_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// True only after an export in this dialog; Load clears it again.
		/// </summary>
		bool changesMade;
		private Font boldFont;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button buttonCreateVLP;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RichTextBox rtb;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox directory;
		private System.Windows.Forms.ComboBox comboBoxProfiles;
		private System.Windows.Forms.Button buttonBrowseOutputDir;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
	}
}
