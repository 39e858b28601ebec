namespace ActivationUI {
	using System;
	using System.Text;
	using System.Windows.Forms;
	using System.ComponentModel;
	
	#region  ActivationForm : Form
	public class ActivationForm : Form {
	    #region  Components.
		private IContainer components;
		#endregion
		
		#region  Managed Code Components.
		#endregion
		
		#region  Constructors.
		public ActivationForm() {
			InitializeComponent();
			radioNoCode.Checked = true;
			radioActCode.Checked = false;
			radioActKey.Checked = false;
		}
		#endregion
		
		#region  Private Methods.
		private string formatKey( string sKey ) {
			sKey = stripAllWhiteSpace(sKey);

			StringBuilder sb = new StringBuilder();
			int lineLen = 0;

			foreach( char c in sKey ) {
				lineLen++;
				if( lineLen > 40 ) {
					sb.Append( Environment.NewLine );
					lineLen = 0;
				}

				sb.Append( c );
			}

			return sb.ToString();
		}

		private string stripAllWhiteSpace( string s ) {

			StringBuilder sb = new StringBuilder();

			foreach( char c in s ) {
				if( !Char.IsWhiteSpace( c ) ) {
					sb.Append( c );
				}
			}

			return sb.ToString();
		}
		#endregion
		
		#region  Event Handler Methods.
		private void btnOK_Click( object sender, EventArgs e ) {

		}

		private void radioNoCode_CheckedChanged( object sender, EventArgs e ) {
			if( radioNoCode.Checked ) {
				radioActKey.Checked  = false;
				radioActCode.Checked = false;
				textBox0.Enabled = false;
				textBox1.Enabled = false;
				btnPaste.Enabled = false;
			}
		}

		private void radioActKey_CheckedChanged( object sender, EventArgs e ) {
			if( radioActKey.Checked ) {
				radioActCode.Checked = false;
				radioNoCode.Checked = false;
				textBox0.Enabled = true;
				textBox1.Enabled = false;
				btnPaste.Enabled = false;
			}
		}

		private void radioActCode_CheckedChanged( object sender, EventArgs e ) {
			if( radioActCode.Checked ) {
				radioActKey.Checked = false;
				radioNoCode.Checked = false;
				textBox0.Enabled = false;
				textBox1.Enabled = true;
				btnPaste.Enabled = true;
			}
		}

		private void ActivationForm_Validating( object sender, CancelEventArgs e ) {
			if( radioActCode.Checked ) {
				if( textBox1.Text.Length < 10 ) {
					MessageBox.Show( this, ZalriDor.Security.Res_Default.ResourceManager.GetString( "S_MANUALACT_NOCODE" ), ZalriDor.Security.Res_Default.ResourceManager.GetString( "S_PROMPT_ERRTITLE" ), 
											MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
					return;
				}
			}
			else if( radioActKey.Checked ) {
				if( textBox0.Text.Length < 4 ) {
					MessageBox.Show( this, ZalriDor.Security.Res_Default.ResourceManager.GetString( "S_MANUALACT_NOKEY" ), ZalriDor.Security.Res_Default.ResourceManager.GetString( "Note" ), 
											MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
					return;
				}
			}
		}

		private void btnPaste_Click( object sender, EventArgs e ) {
			ActivationCode = Clipboard.GetText();
		}

#endregion

		#region  Designer Generated Code.
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager( typeof( ActivationForm) );
			this.btnOK = new System.Windows.Forms.Button();
			this.radioActKey = new System.Windows.Forms.RadioButton();
			this.textBox0 = new System.Windows.Forms.TextBox();
			this.radioNoCode = new System.Windows.Forms.RadioButton();
			this.radioActCode = new System.Windows.Forms.RadioButton();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.btnPaste = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			resources.ApplyResources( this.btnOK, "btnOK" );
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler( this.btnOK_Click );
			// 
			// radioActKey
			// 
			resources.ApplyResources( this.radioActKey, "radioActKey" );
			this.radioActKey.Name = "radioActKey";
			this.radioActKey.TabStop = true;
			this.radioActKey.UseVisualStyleBackColor = true;
			this.radioActKey.CheckedChanged += new System.EventHandler( this.radioActKey_CheckedChanged );
			// 
			// textBox0
			// 
			resources.ApplyResources( this.textBox0, "textBox0" );
			this.textBox0.Name = "textBox0";
			// 
			// radioNoCode
			// 
			resources.ApplyResources( this.radioNoCode, "radioNoCode" );
			this.radioNoCode.Name = "radioNoCode";
			this.radioNoCode.TabStop = true;
			this.radioNoCode.UseVisualStyleBackColor = true;
			this.radioNoCode.CheckedChanged += new System.EventHandler( this.radioNoCode_CheckedChanged );
			// 
			// radioActCode
			// 
			resources.ApplyResources( this.radioActCode, "radioActCode" );
			this.radioActCode.Name = "radioActCode";
			this.radioActCode.TabStop = true;
			this.radioActCode.UseVisualStyleBackColor = true;
			this.radioActCode.CheckedChanged += new System.EventHandler( this.radioActCode_CheckedChanged );
			// 
			// textBox1
			// 
			resources.ApplyResources( this.textBox1, "textBox1" );
			this.textBox1.Name = "textBox1";
			// 
			// btnPaste
			// 
			resources.ApplyResources( this.btnPaste, "btnPaste" );
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.UseVisualStyleBackColor = true;
			this.btnPaste.Click += new System.EventHandler( this.btnPaste_Click );
			// 
			// ActivationForm
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add( this.btnPaste );
			this.Controls.Add( this.textBox1 );
			this.Controls.Add( this.radioActCode );
			this.Controls.Add( this.radioNoCode );
			this.Controls.Add( this.textBox0 );
			this.Controls.Add( this.radioActKey );
			this.Controls.Add( this.btnOK );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GForm3";
			this.ShowIcon = false;
			this.Validating += new System.ComponentModel.CancelEventHandler( this.ActivationForm_Validating );
			this.ResumeLayout( false );
			this.PerformLayout();

		}
		#endregion
		
		#region  Designer Generated Declarations.
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.RadioButton radioActKey;
		private System.Windows.Forms.TextBox textBox0;
		private System.Windows.Forms.RadioButton radioNoCode;
		private System.Windows.Forms.RadioButton radioActCode;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button btnPaste;
		#endregion
		
		#region  Public Runtime Properties.
		public bool NoCodeMode {
			get { return radioNoCode.Checked; }
			set { 
				radioNoCode.Checked  = value; 
				radioActCode.Checked = ! value;
				radioActKey.Checked  = ! value;
			}
		}

		public bool KeyActivationMode {
			get { return radioActKey.Checked; }
			set { 
				radioNoCode.Checked  = ! value; 
				radioActCode.Checked = ! value;
				radioActKey.Checked  = value;
			}
		}
		
		public string ActivationKey {
			get { return textBox0.Text; }
			set { textBox0.Text = value; }
		}

		public bool CodeActivationMode {
			get { return radioActCode.Checked; }
			set { 
				radioActCode.Checked = value; 
				radioNoCode.Checked = ! value;
				radioActKey.Checked = ! value;
			}
		}

		public string ActivationCode {
			get { return textBox1.Text; }
			set { textBox1.Text = formatKey( value ); }
		}
		#endregion
	}
	#endregion
}
