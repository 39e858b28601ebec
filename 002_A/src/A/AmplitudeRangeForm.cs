/*
 * Shows and edits the draw mode and bypass flag of the shared SpectralEnvelope singleton. The load
 * handler copies both values into the controls, and each later change is written straight back to
 * the singleton and followed by loudnessDisplay.YY(). OK saves the envelope, raises the EventHub
 * event and closes. Cancel only closes, so changes already pushed to the singleton stay in memory
 * but this form does not write them to disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.VoiceMorph.PostFX;
namespace A
{
	/// <summary>
	/// Dialog for editing the amplitude range of the spectral envelope.
	/// </summary>
	public class AmplitudeRangeForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private SpectralControl loudnessDisplay;
		private System.Windows.Forms.Label modeLabel;
		private System.Windows.Forms.Button resetButton;
		private System.Windows.Forms.ComboBox drawModeComboBox;
		private System.Windows.Forms.CheckBox bypassCheckbox;
		public AmplitudeRangeForm()
		{
			InitializeComponent();
		}

		private void AmplitudeRangeForm_Load(object sender, System.EventArgs e)
		{
			// Set the display mode for the spectral envelope
			int modeIndex = (int)SpectralEnvelope.Instance.DrawMode;
			// The enum value is used as a list index, so these checks keep it inside the combo's
			// items; otherwise the combo keeps its designer selection. Setting SelectedIndex
			// raises drawModeCombobox_SelectedIndexChanged, which writes DrawMode back and calls
			// YY.
			if (modeIndex >= 0)
			{
				if (modeIndex < drawModeComboBox.Items.Count)
				{
					drawModeComboBox.SelectedIndex = modeIndex;
				}
			}
			// Reflect the current bypass state of the spectral envelope
			bypassCheckbox.Checked = SpectralEnvelope.Instance.Bypass;
		}

		private void resetButton_Click(object sender, System.EventArgs e)
		{
			// Reset the display
			loudnessDisplay.MY();
		}

		/// <summary>
		/// SpectralEnvelope.Save catches its own exceptions, so the form still closes when writing
		/// the file fails.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Save the spectral envelope
			SpectralEnvelope.Instance.Save();

			// Save the database changes.
			EventHub.Instance.RaiseNH();

			// close this
			this.Close();
		}

		private void drawModeCombobox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 0 maps to Linear, and every other index maps to Spline, including -1 for no
			// selection. The combo items must therefore stay in the enum order that the load
			// handler relies on.
			if (drawModeComboBox.SelectedIndex == 0)
			{
				// linear mode
				SpectralEnvelope.Instance.DrawMode = DrawModeType.Linear;
			}
			else
			{
				// spline mode
				SpectralEnvelope.Instance.DrawMode = DrawModeType.Spline;
			}
			loudnessDisplay.YY();
		}

		private void bypassCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			SpectralEnvelope.Instance.Bypass = bypassCheckbox.Checked;
			loudnessDisplay.YY();
		}

		private void AmplitudeRangeForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AmplitudeRangeForm));
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.cancelButton = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.okButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.bypassCheckbox = new System.Windows.Forms.CheckBox();
			this.modeLabel = new System.Windows.Forms.Label();
			this.resetButton = new System.Windows.Forms.Button();
			this.drawModeComboBox = new System.Windows.Forms.ComboBox();
			this.loudnessDisplay = new A.SpectralControl();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.toolTip.SetToolTip(this.cancelButton, resources.GetString("cancelButton.ToolTip"));
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.toolTip.SetToolTip(this.okButton, resources.GetString("okButton.ToolTip"));
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.bypassCheckbox);
			this.groupBox1.Controls.Add(this.modeLabel);
			this.groupBox1.Controls.Add(this.resetButton);
			this.groupBox1.Controls.Add(this.drawModeComboBox);
			this.groupBox1.Controls.Add(this.loudnessDisplay);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.toolTip.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
			// 
			// bypassCheckbox
			// 
			resources.ApplyResources(this.bypassCheckbox, "bypassCheckbox");
			this.bypassCheckbox.Name = "bypassCheckbox";
			this.toolTip.SetToolTip(this.bypassCheckbox, resources.GetString("bypassCheckbox.ToolTip"));
			this.bypassCheckbox.UseVisualStyleBackColor = true;
			this.bypassCheckbox.CheckedChanged += new System.EventHandler(this.bypassCheckbox_CheckedChanged);
			// 
			// modeLabel
			// 
			resources.ApplyResources(this.modeLabel, "modeLabel");
			this.modeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.modeLabel.Name = "modeLabel";
			this.toolTip.SetToolTip(this.modeLabel, resources.GetString("modeLabel.ToolTip"));
			// 
			// resetButton
			// 
			resources.ApplyResources(this.resetButton, "resetButton");
			this.resetButton.Name = "resetButton";
			this.toolTip.SetToolTip(this.resetButton, resources.GetString("resetButton.ToolTip"));
			this.resetButton.UseVisualStyleBackColor = true;
			this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
			// 
			// drawModeComboBox
			// 
			resources.ApplyResources(this.drawModeComboBox, "drawModeComboBox");
			this.drawModeComboBox.FormattingEnabled = true;
			this.drawModeComboBox.Items.AddRange(new object[] {
            resources.GetString("drawModeComboBox.Items"),
            resources.GetString("drawModeComboBox.Items1")});
			this.drawModeComboBox.Name = "drawModeComboBox";
			this.toolTip.SetToolTip(this.drawModeComboBox, resources.GetString("drawModeComboBox.ToolTip"));
			this.drawModeComboBox.SelectedIndexChanged += new System.EventHandler(this.drawModeCombobox_SelectedIndexChanged);
			// 
			// loudnessDisplay
			// 
			resources.ApplyResources(this.loudnessDisplay, "loudnessDisplay");
			this.loudnessDisplay.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.loudnessDisplay.Name = "loudnessDisplay";
			this.toolTip.SetToolTip(this.loudnessDisplay, resources.GetString("loudnessDisplay.ToolTip"));
			// 
			// AmplitudeRangeForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AmplitudeRangeForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AmplitudeRangeForm_FormClosing);
			this.Load += new System.EventHandler(this.AmplitudeRangeForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

	}
}
