/*
 * A fixed-size modal dialog collects two strings in a group box and toggles its OK button as the
 * first box gains or loses text, with Enter and Escape mapped to OK and Cancel. Callers read the
 * entries through PrimaryText and SecondaryText. EntryEventArgs carries four strings and a kind
 * value to event handlers.
 */
using System;
using System.Windows.Forms;
using SM;
using SBSkin;
using SBPrime;

namespace A
{
	public class ZF : Form
	{
		Button cancelButton;
		Button okButton;
		GroupBox entryGroupBox;
		Label firstLabel;
		Label secondLabel;
		TextBox primaryTextBox;
		TextBox secondaryTextBox;
		private System.ComponentModel.Container components = null;
		public ZF()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Reads the box directly and nothing clears it on Cancel, so check the dialog result
		/// before use.
		/// </summary>
		public string PrimaryText 
		{
			get {return primaryTextBox.Text;}
		}
		public string SecondaryText
		{
			get {return secondaryTextBox.Text;}
		}
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose( disposing );
		}
		void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new 
				System.ComponentModel.ComponentResourceManager(typeof(ZF));
			cancelButton = new Button();
			okButton = new Button();
			entryGroupBox = new GroupBox();
			secondaryTextBox = new TextBox();
			primaryTextBox = new TextBox();
			secondLabel = new Label();
			firstLabel = new Label();
			entryGroupBox.SuspendLayout();
			this.SuspendLayout();
			
			resources.ApplyResources(cancelButton, KD.UN(223));
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Name = KD.UN(223);
			
			resources.ApplyResources(okButton, KD.UN(242));
			okButton.DialogResult = DialogResult.OK;
			okButton.Name = KD.UN(242);
			
			resources.ApplyResources(entryGroupBox, KD.UN(7624));
			entryGroupBox.Controls.Add(secondaryTextBox);
			entryGroupBox.Controls.Add(primaryTextBox);
			entryGroupBox.Controls.Add(secondLabel);
			entryGroupBox.Controls.Add(firstLabel);
			entryGroupBox.FlatStyle = FlatStyle.System;
			entryGroupBox.Name = KD.UN(7624);
			entryGroupBox.TabStop = false;

			resources.ApplyResources(secondaryTextBox, KD.UN(7645));
			secondaryTextBox.Name = KD.UN(7645);

			resources.ApplyResources(primaryTextBox, KD.UN(7666));
			primaryTextBox.Name = KD.UN(7666);
			primaryTextBox.TextChanged += new EventHandler(OnPrimaryTextChanged);

			resources.ApplyResources(secondLabel, KD.UN(6041));
			secondLabel.FlatStyle = FlatStyle.System;
			secondLabel.Name = KD.UN(6041);

			resources.ApplyResources(firstLabel, KD.UN(3537));
			firstLabel.FlatStyle = FlatStyle.System;
			firstLabel.Name = KD.UN(3537);
            
			AcceptButton = okButton;
			resources.ApplyResources(this, KD.UN(466));
			CancelButton = cancelButton;
			Controls.Add(entryGroupBox);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			HelpButton = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = KD.UN(7681);
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Hide;
			entryGroupBox.ResumeLayout(false);
			entryGroupBox.PerformLayout();
			this.ResumeLayout(false);
		}

		void OnPrimaryTextChanged(object sender, EventArgs e)
		{
			// Any character counts, so a single space enables OK.
			if (primaryTextBox.Text.Length > 0)
			{
				okButton.Enabled = true;
			}
			else
			{
				okButton.Enabled = false;
			}
		}
	}

	public class EntryEventArgs : EventArgs
	{
		private LF.PF kind;
		string first = "";
		string second = "";
		string third = "";
		string fourth = "";
        /// <summary>
        /// Arguments are stored as given, so a null argument replaces the empty-string default.
        /// </summary>
        public EntryEventArgs(string firstValue, string secondValue, string thirdValue, string fourthValue,
            LF.PF kindValue)
		{
			first = firstValue;
            second = secondValue;
			fourth = fourthValue;
			third = thirdValue;
			kind = kindValue;
		}
		public string First
		{
			get {return first;}
		}
		public string Fourth
		{
			get {return fourth;}
		}
		public string Second
		{
			get {return second;}
		}
		public string Third
		{
			get {return third;}
		}
		public LF.PF Kind
		{
			get {return kind;}
		}
	}
}
