/*
 * Shows read-only rich text in a borderless, topmost dialog. The UN setter strips each hyperlink
 * field out of the RTF and loads the rest into the text view. It then re-adds each link at the end
 * of the loaded text through textView.UN. Clicking a link passes the part after '^' to IF.UN.
 */
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System;

namespace A
{
	public class SF : System.Windows.Forms.Form
	{
		private ZS textView;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Panel textPanel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public SF()
		{
			InitializeComponent();

			textView = new ZS();
			textView.ReadOnly = true;
			textPanel.Controls.Add(textView);
			textView.Size = textPanel.ClientSize;
			textView.LinkClicked += new LinkClickedEventHandler(OnLinkClicked);
		}

		public string UN
		{
			set 
			{
				ArrayList urls = new ArrayList();
				string rtf = value; 
				int index = rtf.IndexOf("\\protect\\field{\\*\\fldinst {HYPERLINK");
				while (index >= 0)
				{
					// The cut runs from the field start to six characters past the first "}}}}}}"
					// in the whole string. Each pass removes one field, and the search starts
					// again on the shortened text.
					int length = rtf.IndexOf("}}}}}}")+12-index;
					urls.Add(rtf.Substring(index,length));
					rtf = rtf.Remove(index,length);
					index = rtf.IndexOf("\\protect\\field{\\*\\fldinst {HYPERLINK");
				}

				MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(rtf));
				textView.LoadFile(ms, RichTextBoxStreamType.RichText);

				foreach (string url in urls)
				{
					index = url.IndexOf("\" \"");
					// Fields without a quote-space-quote separator, or with it at position 0, are
					// skipped. The fixed offsets 15 and 14 cut the link text and address out of
					// the saved field.
					if (index > 0)
					{
						string lt = url.Substring(15, index-15);
						index+=14;
						int index2 = url.IndexOf("\"}{");
						string lu = url.Substring(index, index2-index);
						textView.UN(lu, lt, textView.Text.Length-1);
					}
				}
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
					components.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SF));
			this.okButton = new System.Windows.Forms.Button();
			this.textPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "olkButton4");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "olkButton4";
			// 
			// textPanel
			// 
			resources.ApplyResources(this.textPanel, "olkPanel3");
			this.textPanel.Name = "olkPanel3";
			// 
			// SF
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.okButton;
			this.ControlBox = false;
			this.Controls.Add(this.textPanel);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "olkForm8";
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.SF_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void SF_Load(object sender, System.EventArgs e)
		{
		}

		private void OnLinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			// Without a '^', IndexOf gives -1, so the whole link text is passed on.
			string lt = e.LinkText.Substring(e.LinkText.IndexOf("^")+1);
			IF.UN(this, lt);
		}
	}

	
}
