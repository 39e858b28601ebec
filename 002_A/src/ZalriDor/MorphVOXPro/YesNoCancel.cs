/*
 * Modal three-way prompt whose answer is read from DialogResult after it closes. Callers can only
 * write to it: Message, SetImage and YesEnabled go straight into the controls. mQuestion and
 * mTitleLabel get their text only from the form's resources.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Strings = MorphVOXPro.MyResources;

namespace ZalriDor.MorphVOXPro
{
	public class YesNoCancel : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button mNoButton;
		private System.Windows.Forms.Button mYesButton;
		private System.Windows.Forms.Label  mQuestion;

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label mTitleLabel;
		private System.Windows.Forms.Label mMessageLabel;
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.PictureBox mPictureBox;

		public YesNoCancel()
		{
			InitializeComponent();
		}


		public string Message
		{
			set{ mMessageLabel.Text = value; }
		}

		public Image SetImage
		{
			set { mPictureBox.Image = value; }
		}

		public bool YesEnabled
		{
			set { mYesButton.Enabled = value; }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// AcceptButton and CancelButton are both the Cancel button, so Enter and Esc each give
		/// Cancel. Every button also carries its own DialogResult, which its click handler sets
		/// again before closing.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YesNoCancel));
            this.mNoButton = new System.Windows.Forms.Button();
            this.mYesButton = new System.Windows.Forms.Button();
            this.mQuestion = new System.Windows.Forms.Label();
            this.mTitleLabel = new System.Windows.Forms.Label();
            this.mMessageLabel = new System.Windows.Forms.Label();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.mPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mNoButton
            // 
            resources.ApplyResources(this.mNoButton, "mNoButton");
            this.mNoButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.mNoButton.Name = "mNoButton";
            this.mNoButton.Click += new System.EventHandler(this.NoButton_Click);
            // 
            // mYesButton
            // 
            resources.ApplyResources(this.mYesButton, "mYesButton");
            this.mYesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.mYesButton.Name = "mYesButton";
            this.mYesButton.Click += new System.EventHandler(this.YesButton_Click);
            // 
            // mQuestion
            // 
            resources.ApplyResources(this.mQuestion, "mQuestion");
            this.mQuestion.Name = "mQuestion";
            // 
            // mTitleLabel
            // 
            resources.ApplyResources(this.mTitleLabel, "mTitleLabel");
            this.mTitleLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mTitleLabel.Name = "mTitleLabel";
            // 
            // mMessageLabel
            // 
            resources.ApplyResources(this.mMessageLabel, "mMessageLabel");
            this.mMessageLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mMessageLabel.Name = "mMessageLabel";
            // 
            // m_btnClose
            // 
            resources.ApplyResources(this.m_btnClose, "m_btnClose");
            this.m_btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // mPictureBox
            // 
            resources.ApplyResources(this.mPictureBox, "mPictureBox");
            this.mPictureBox.BackColor = System.Drawing.Color.Black;
            this.mPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mPictureBox.Name = "mPictureBox";
            this.mPictureBox.TabStop = false;
            // 
            // YesNoCancel
            // 
            this.AcceptButton = this.m_btnClose;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_btnClose;
            this.Controls.Add(this.mPictureBox);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.mMessageLabel);
            this.Controls.Add(this.mTitleLabel);
            this.Controls.Add(this.mQuestion);
            this.Controls.Add(this.mYesButton);
            this.Controls.Add(this.mNoButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "YesNoCancel";
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.YesNoCancel_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}


		private void YesButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Yes;
			Close();
		}


		private void NoButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.No;
			Close();
		}

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Marking the event handled stops the help request from also reaching the parent control.
		/// </summary>
		private void YesNoCancel_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			A.ShellHelper.ShowVersionedMessage( this, Strings.YN_HELP );
			hlpevent.Handled = true;
		}
	}
}
