/*
 * Prompts for a name and description for a new equalizer preset and exposes both as read-only
 * properties after the dialog closes. OK and Cancel return their DialogResult and are wired as the
 * form's AcceptButton and CancelButton.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// Summary description for Prompt.
	/// </summary>
	public class SaveEqualizerPresetDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.GroupBox inputGroup;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox descriptionText;
		private System.Windows.Forms.TextBox nameText;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SaveEqualizerPresetDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

    /// <summary>
    /// Reads the text box directly, so the value is whatever was typed at the moment it is read,
    /// untrimmed.
    /// </summary>
    public string EnteredName 
    {
      get { return nameText.Text; }
    }

    public string EnteredDescription
    {
      get { return descriptionText.Text; }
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveEqualizerPresetDialog));
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.inputGroup = new System.Windows.Forms.GroupBox();
			this.descriptionText = new System.Windows.Forms.TextBox();
			this.nameText = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.nameLabel = new System.Windows.Forms.Label();
			this.inputGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			// 
			// inputGroup
			// 
			resources.ApplyResources(this.inputGroup, "inputGroup");
			this.inputGroup.Controls.Add(this.descriptionText);
			this.inputGroup.Controls.Add(this.nameText);
			this.inputGroup.Controls.Add(this.label2);
			this.inputGroup.Controls.Add(this.nameLabel);
			this.inputGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.inputGroup.Name = "inputGroup";
			this.inputGroup.TabStop = false;
			// 
			// descriptionText
			// 
			resources.ApplyResources(this.descriptionText, "descriptionText");
			this.descriptionText.Name = "descriptionText";
			// 
			// nameText
			// 
			resources.ApplyResources(this.nameText, "nameText");
			this.nameText.Name = "nameText";
			this.nameText.TextChanged += new System.EventHandler(this.nameText_TextChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Name = "label2";
			// 
			// nameLabel
			// 
			resources.ApplyResources(this.nameLabel, "nameLabel");
			this.nameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.nameLabel.Name = "nameLabel";
			// 
			// Prompt
			// 
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.inputGroup);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Prompt";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.inputGroup.ResumeLayout(false);
			this.inputGroup.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

    private void nameText_TextChanged(object sender, System.EventArgs e)
    {
      // OK follows whether the name is empty after each edit. A name of only spaces still counts
      // as entered, e.g. " " has length 1.
      if (nameText.Text.Length > 0)
      {
        okButton.Enabled = true;
      }
      else {
				okButton.Enabled = false;
      }
    }
	}
}
