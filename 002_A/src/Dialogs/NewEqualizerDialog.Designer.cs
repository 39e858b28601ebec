namespace Dialogs
{
	public class NewEqualizerDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox groupNewEQ;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelDetails;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TextBox txtDetails;

		private System.ComponentModel.Container components;

        public new string Name
        {
            get { return this.txtName.Text; }
        }

        public string Details
        {
            get { return this.txtDetails.Text; }
        }

		public NewEqualizerDialog()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			this.InitializeComponent();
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewEqualizerDialog));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.groupNewEQ = new System.Windows.Forms.GroupBox();
			this.txtDetails = new System.Windows.Forms.TextBox();
			this.txtName = new System.Windows.Forms.TextBox();
			this.labelDetails = new System.Windows.Forms.Label();
			this.labelName = new System.Windows.Forms.Label();
			this.groupNewEQ.SuspendLayout();
			this.SuspendLayout();
			//
			// btnCancel
			//
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			//
			// btnOK
			//
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Font = null;
			this.btnOK.Name = "btnOK";
			//
			// groupNewEQ
			//
			this.groupNewEQ.AccessibleDescription = null;
			this.groupNewEQ.AccessibleName = null;
			resources.ApplyResources(this.groupNewEQ, "groupNewEQ");
			this.groupNewEQ.BackgroundImage = null;
			this.groupNewEQ.Controls.Add(this.txtDetails);
			this.groupNewEQ.Controls.Add(this.txtName);
			this.groupNewEQ.Controls.Add(this.labelDetails);
			this.groupNewEQ.Controls.Add(this.labelName);
			this.groupNewEQ.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupNewEQ.Font = null;
			this.groupNewEQ.Name = "groupNewEQ";
			this.groupNewEQ.TabStop = false;
			//
			// txtDetails
			//
			this.txtDetails.AccessibleDescription = null;
			this.txtDetails.AccessibleName = null;
			resources.ApplyResources(this.txtDetails, "txtDetails");
			this.txtDetails.BackgroundImage = null;
			this.txtDetails.Font = null;
			this.txtDetails.Name = "txtDetails";
			//
			// txtName
			//
			this.txtName.AccessibleDescription = null;
			this.txtName.AccessibleName = null;
			resources.ApplyResources(this.txtName, "txtName");
			this.txtName.BackgroundImage = null;
			this.txtName.Font = null;
			this.txtName.Name = "txtName";
			this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
			//
			// labelDetails
			//
			this.labelDetails.AccessibleDescription = null;
			this.labelDetails.AccessibleName = null;
			resources.ApplyResources(this.labelDetails, "labelDetails");
			this.labelDetails.Font = null;
			this.labelDetails.Name = "labelDetails";
			//
			// labelName
			//
			this.labelName.AccessibleDescription = null;
			this.labelName.AccessibleName = null;
			resources.ApplyResources(this.labelName, "labelName");
			this.labelName.Font = null;
			this.labelName.Name = "labelName";
			//
			// NewEqualizerDialog
			//
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this.btnOK;
			this.BackgroundImage = null;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.groupNewEQ);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			base.Name = "NewEqualizerDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.groupNewEQ.ResumeLayout(false);
			this.groupNewEQ.PerformLayout();
			this.ResumeLayout(false);
			Loader.ResourceLoader.load_resources(this);

		}

		private void txtName_TextChanged(object sender, System.EventArgs e)
		{
			if (txtName.Text.Length > 0)
			{
				btnOK.Enabled = true;
			} 
			else
			{
				btnOK.Enabled = false;
			}
		}

	}
}
