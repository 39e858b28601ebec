/*
 * Shows an exception to the user and offers a support link that mails a diagnostic report. On Load
 * the rich text box receives the exception message in bold, followed by its full ToString text in
 * regular weight. The support link assembles product name and version, a user value, OS and
 * runtime versions, the executable's folder and the exception text into one body and hands it to
 * MapiMailer.Send. button2 just closes the form, while closeButton also sets DialogResult to Abort
 * so the caller can tell the two exits apart.
 */
using System;
using ZalriDor.Security.Client.Helpers;
using System.Text;
using System.IO;
using System.Collections;							// DragEvent Args
using System.Collections.Specialized;	// String Collection
using System.ComponentModel;
using System.Security.Principal;
using System.Windows.Forms;
using System.Timers;
using System.Drawing;							// Resources
using System.Drawing.Design;

namespace A
{
	/// <summary>
	/// Summary description for Exception.
	/// </summary>
	public class ExceptionDialog : System.Windows.Forms.Form
	{
    private System.Exception exceptionItem;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.LinkLabel supportLink;
    private System.Windows.Forms.Button closeButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

    /// <summary>
    /// eX must not be null, because both Load and the support link dereference it.
    /// </summary>
    public ExceptionDialog(System.Exception eX)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.exceptionItem = eX;
		}

    /// <summary>
    /// Write-only; setting it to true hides closeButton, leaving button2 as the remaining button.
    /// </summary>
    public bool HideCloseButton
    {
      set { 
        closeButton.Visible = !value; 
      }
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog));
			this.button2 = new System.Windows.Forms.Button();
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.messageLabel = new System.Windows.Forms.Label();
			this.supportLink = new System.Windows.Forms.LinkLabel();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button2
			// 
			resources.ApplyResources(this.button2, "button2");
			this.button2.Name = "button2";
			this.button2.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// richTextBox1
			// 
			resources.ApplyResources(this.richTextBox1, "richTextBox1");
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Name = "label1";
			// 
			// messageLabel
			// 
			resources.ApplyResources(this.messageLabel, "messageLabel");
			this.messageLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.messageLabel.Name = "messageLabel";
			// 
			// supportLink
			// 
			resources.ApplyResources(this.supportLink, "supportLink");
			this.supportLink.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.supportLink.Name = "supportLink";
			this.supportLink.TabStop = true;
			this.supportLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.supportLink_LinkClicked);
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.Name = "closeButton";
			this.closeButton.Click += new System.EventHandler(this.closeApplication);
			// 
			// Exception
			// 
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.supportLink);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.richTextBox1);
			this.Controls.Add(this.button2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Exception";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.Exception_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
    private void supportLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      MapiMailer browserShell = new MapiMailer();

      browserShell.AddRecipient(SJ.MY(775), SJ.MY(775), false);

      // Get the User
			SSY user = NSY.MY(SingleInstance.ProductCode);
      // Blank lines separate the sections of the report, and the exception message and its full
      // dump come last.
      StringBuilder builder = new StringBuilder();

      builder.Append(Environment.NewLine);
      builder.Append(Environment.NewLine);
      builder.Append(System.Windows.Forms.Application.ProductName);
      builder.Append(SJ.MY(7787)); 
      builder.Append(System.Windows.Forms.Application.ProductVersion);
      builder.Append(Environment.NewLine);
      builder.Append(SJ.MY(2533)); 
      builder.Append(user.User);
      builder.Append(Environment.NewLine);
      builder.Append(Environment.NewLine);
      builder.Append(SJ.MY(7800));
      builder.Append(Environment.OSVersion.ToString());
      builder.Append(Environment.NewLine);
      builder.Append(SJ.MY(7809));
      builder.Append(Environment.Version.ToString());
      builder.Append(Environment.NewLine);
      // Only the folder of the executable is reported, not the file name.
      string pathFile = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
      builder.Append(SJ.MY(1411) + pathFile);
      builder.Append(Environment.NewLine);
      builder.Append(TSY.MY(SingleInstance.ProductCode));
      builder.Append(Environment.NewLine);
      builder.Append(Environment.NewLine);
      builder.Append(exceptionItem.Message);
      builder.Append(Environment.NewLine);
      builder.Append(Environment.NewLine);
      builder.Append(exceptionItem.ToString());
      browserShell.Send(SJ.MY(7832), builder.ToString());
    }

    private void Exception_Load(object sender, EventArgs e)
    {
      // SelectionFont is set before each AppendText so the appended text takes that font: bold for
      // the message, regular for the full dump.
      richTextBox1.SelectionFont = new Font(SJ.MY(6867), 9, FontStyle.Bold); 
      richTextBox1.AppendText(exceptionItem.Message);
      richTextBox1.AppendText(Environment.NewLine); 
      richTextBox1.AppendText(Environment.NewLine);
      richTextBox1.SelectionFont = new Font(SJ.MY(6867), 9, FontStyle.Regular); 
      richTextBox1.AppendText(exceptionItem.ToString());
    }

    private void closeButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void closeApplication(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Abort;
      this.Close();
    }
  }
}
