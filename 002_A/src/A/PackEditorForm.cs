using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace A
{
	/// <summary>
	/// Edits a voice package: its settings, voice list, expiry and report destinations, then writes
	/// it to a file chosen by the user.
	/// </summary>
	public class PackEditorForm : System.Windows.Forms.Form
	{
		#region Constructors

		//==============================================================================
		#region Name: PackEditorForm, Decl: public PackEditorForm()
		public PackEditorForm()
		{
			InitializeComponent();
			voiceTag = string.Empty;
			pack = null;
			// Starts with an empty pack so saving works before any file is opened.
			packFile = new SoundEffectPackFile(null);
			pack = new SoundEffectPack();
		}
		#endregion

		#endregion

		#region Methods

		//==============================================================================
		#region Name: Dispose, Returns: void, Access: protected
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
		#endregion
		#region Name: InitializeComponent, Returns: void, Access: private
		private void InitializeComponent()
		{
			this.SUP_LBL_MVPATH = new System.Windows.Forms.Label();
			this.SUP_LBL_PWD = new System.Windows.Forms.Label();
			this.SUP_TXT_MVPATH = new System.Windows.Forms.TextBox();
			this.SUP_TXT_PWD = new System.Windows.Forms.TextBox();
			this.MVSP_FD_SAVE_DIALOG = new System.Windows.Forms.SaveFileDialog();
			this.MVSP_FD_OPEN_DIALOG = new System.Windows.Forms.OpenFileDialog();
			this.SUP_LBL_JSSURI_TITLE = new System.Windows.Forms.Label();
			this.SUP_LBL_JSSURI_RESPONSE = new System.Windows.Forms.Label();
			this.SUP_TXT_JSSURI = new System.Windows.Forms.TextBox();
			this.SUP_LBL_RVPW = new System.Windows.Forms.Label();
			this.SUP_BTN_OK = new System.Windows.Forms.Button();
			this.MVSP_BTN_CANCEL = new System.Windows.Forms.Button();
			this.MVSP_BTN_REPORTS = new System.Windows.Forms.Button();
			this.MVSP_LBL_VOICESLIST = new System.Windows.Forms.CheckedListBox();
			this.MVSP_TXT_PHONEBOOKNAME = new System.Windows.Forms.TextBox();
			this.MVSP_BTN_PHONEBOOKADD = new System.Windows.Forms.Button();
			this.MVSP_BTN_PHONEBOOKREMOVE = new System.Windows.Forms.Button();
			this.MVSP_BTN_PHONEBOOKUPDT = new System.Windows.Forms.Button();
			this.MVSP_TXT_PHONEBOOKREVO = new System.Windows.Forms.TextBox();
			this.MVSP_FD_PHONEBOOKOPEN = new System.Windows.Forms.OpenFileDialog();
			this.SUP_LBL_PHNBOOK_VOICEID = new System.Windows.Forms.Label();
			this.SUP_TXT_PHNBOOK_VOICEID = new System.Windows.Forms.TextBox();
			this.SUP_LBL_PHNBOOK_TITLE = new System.Windows.Forms.Label();
			this.SUP_TXT_PHNBOOK_CUSTOMURL = new System.Windows.Forms.TextBox();
			this.SUP_CB_SJP = new System.Windows.Forms.CheckBox();
			this.MVSP_TXT_JSS_FREQ = new System.Windows.Forms.NumericUpDown();
			this.MV_CHK_JSS_FREQ = new System.Windows.Forms.CheckBox();
			this.MV_CHK_JSS_POST_RES = new System.Windows.Forms.CheckBox();
			this.MV_BTN_REPORT_LOG = new System.Windows.Forms.Button();
			this.VV_BTN_USER = new System.Windows.Forms.Button();
			this.VV_BTN_ADMIN = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.MVSP_TXT_JSS_FREQ)).BeginInit();
			this.SuspendLayout();

			this.SUP_LBL_MVPATH.Location = new System.Drawing.Point(16, 8);
			this.SUP_LBL_MVPATH.Name = SJ.MY(3539);
			this.SUP_LBL_MVPATH.Size = new System.Drawing.Size(88, 16);
			this.SUP_LBL_MVPATH.TabIndex = 12;
			this.SUP_LBL_MVPATH.Text = SJ.MY(28310);

			this.SUP_LBL_PWD.Location = new System.Drawing.Point(16, 32);
			this.SUP_LBL_PWD.Name = SJ.MY(3492);
			this.SUP_LBL_PWD.Size = new System.Drawing.Size(112, 23);
			this.SUP_LBL_PWD.TabIndex = 13;
			this.SUP_LBL_PWD.Text = SJ.MY(28337);

			this.SUP_TXT_MVPATH.Location = new System.Drawing.Point(200, 8);
			this.SUP_TXT_MVPATH.Name = SJ.MY(3461);
			this.SUP_TXT_MVPATH.Size = new System.Drawing.Size(196, 20);
			this.SUP_TXT_MVPATH.TabIndex = 14;

			this.SUP_TXT_PWD.Location = new System.Drawing.Point(200, 32);
			this.SUP_TXT_PWD.Multiline = true;
			this.SUP_TXT_PWD.Name = SJ.MY(3603);
			this.SUP_TXT_PWD.Size = new System.Drawing.Size(196, 48);
			this.SUP_TXT_PWD.TabIndex = 15;

			this.MVSP_FD_SAVE_DIALOG.Filter = SJ.MY(28378);

			this.MVSP_FD_OPEN_DIALOG.Filter = SJ.MY(28437);

			this.SUP_LBL_JSSURI_TITLE.Location = new System.Drawing.Point(200, 354);
			this.SUP_LBL_JSSURI_TITLE.Name = SJ.MY(3442);
			this.SUP_LBL_JSSURI_TITLE.Size = new System.Drawing.Size(100, 16);
			this.SUP_LBL_JSSURI_TITLE.TabIndex = 5;
			this.SUP_LBL_JSSURI_TITLE.Text = SJ.MY(28550);

			this.SUP_LBL_JSSURI_RESPONSE.Location = new System.Drawing.Point(200, 250);
			this.SUP_LBL_JSSURI_RESPONSE.Name = SJ.MY(3336);
			this.SUP_LBL_JSSURI_RESPONSE.Size = new System.Drawing.Size(72, 16);
			this.SUP_LBL_JSSURI_RESPONSE.TabIndex = 1;
			this.SUP_LBL_JSSURI_RESPONSE.Text = SJ.MY(5764);

			this.SUP_TXT_JSSURI.Location = new System.Drawing.Point(200, 378);
			this.SUP_TXT_JSSURI.Name = SJ.MY(3355);
			this.SUP_TXT_JSSURI.Size = new System.Drawing.Size(152, 20);
			this.SUP_TXT_JSSURI.TabIndex = 6;
			this.SUP_TXT_JSSURI.DoubleClick += new System.EventHandler(this.MVSP_TXT_JSSURI_TextChanged);

			this.SUP_LBL_RVPW.Location = new System.Drawing.Point(200, 298);
			this.SUP_LBL_RVPW.Name = SJ.MY(3648);
			this.SUP_LBL_RVPW.Size = new System.Drawing.Size(100, 16);
			this.SUP_LBL_RVPW.TabIndex = 2;
			this.SUP_LBL_RVPW.Text = SJ.MY(28561);

			this.SUP_BTN_OK.Location = new System.Drawing.Point(288, 410);
			this.SUP_BTN_OK.Name = SJ.MY(3410);
			this.SUP_BTN_OK.Size = new System.Drawing.Size(75, 23);
			this.SUP_BTN_OK.TabIndex = 9;
			this.SUP_BTN_OK.Text = SJ.MY(28586);
			this.SUP_BTN_OK.Click += new System.EventHandler(this.MVSP_BTN_PHONEBOOKUPDT_Click);

			this.MVSP_BTN_CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.MVSP_BTN_CANCEL.Location = new System.Drawing.Point(309, 467);
			this.MVSP_BTN_CANCEL.Name = SJ.MY(110);
			this.MVSP_BTN_CANCEL.Size = new System.Drawing.Size(75, 23);
			this.MVSP_BTN_CANCEL.TabIndex = 10;
			this.MVSP_BTN_CANCEL.Text = MorphVOXPro.MyResources.CANCEL;

			this.MVSP_BTN_REPORTS.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.MVSP_BTN_REPORTS.Location = new System.Drawing.Point(229, 467);
			this.MVSP_BTN_REPORTS.Name = SJ.MY(3321);
			this.MVSP_BTN_REPORTS.Size = new System.Drawing.Size(75, 23);
			this.MVSP_BTN_REPORTS.TabIndex = 11;
			this.MVSP_BTN_REPORTS.Text = SJ.MY(28599);
			this.MVSP_BTN_REPORTS.Click += new System.EventHandler(this.MVSP_BTN_ADMIN_RENDER_Click);

			this.MVSP_LBL_VOICESLIST.Location = new System.Drawing.Point(18, 214);
			this.MVSP_LBL_VOICESLIST.Name = SJ.MY(28608);
			this.MVSP_LBL_VOICESLIST.Size = new System.Drawing.Size(176, 184);
			this.MVSP_LBL_VOICESLIST.TabIndex = 0;
			this.MVSP_LBL_VOICESLIST.SelectedIndexChanged += new System.EventHandler(this.MVSP_LBL_VOICESLIST_SelectedIndexChanged);

			this.MVSP_TXT_PHONEBOOKNAME.Location = new System.Drawing.Point(200, 266);
			this.MVSP_TXT_PHONEBOOKNAME.Name = SJ.MY(3260);
			this.MVSP_TXT_PHONEBOOKNAME.Size = new System.Drawing.Size(176, 20);
			this.MVSP_TXT_PHONEBOOKNAME.TabIndex = 3;

			this.MVSP_BTN_PHONEBOOKADD.Location = new System.Drawing.Point(16, 410);
			this.MVSP_BTN_PHONEBOOKADD.Name = SJ.MY(3395);
			this.MVSP_BTN_PHONEBOOKADD.Size = new System.Drawing.Size(75, 23);
			this.MVSP_BTN_PHONEBOOKADD.TabIndex = 16;
			this.MVSP_BTN_PHONEBOOKADD.Text = SJ.MY(28637);
			this.MVSP_BTN_PHONEBOOKADD.Click += new System.EventHandler(this.MVSP_BTN_UPDATEVOICE_Click);

			this.MVSP_BTN_PHONEBOOKREMOVE.Location = new System.Drawing.Point(352, 378);
			this.MVSP_BTN_PHONEBOOKREMOVE.Name = SJ.MY(206);
			this.MVSP_BTN_PHONEBOOKREMOVE.Size = new System.Drawing.Size(24, 23);
			this.MVSP_BTN_PHONEBOOKREMOVE.TabIndex = 7;
			this.MVSP_BTN_PHONEBOOKREMOVE.Text = SJ.MY(6860);
			this.MVSP_BTN_PHONEBOOKREMOVE.Click += new System.EventHandler(this.MVSP_TXT_JSSURI_DoubleClick);

			this.MVSP_BTN_PHONEBOOKUPDT.Location = new System.Drawing.Point(200, 410);
			this.MVSP_BTN_PHONEBOOKUPDT.Name = SJ.MY(3429);
			this.MVSP_BTN_PHONEBOOKUPDT.Size = new System.Drawing.Size(75, 23);
			this.MVSP_BTN_PHONEBOOKUPDT.TabIndex = 8;
			this.MVSP_BTN_PHONEBOOKUPDT.Text = SJ.MY(6255);
			this.MVSP_BTN_PHONEBOOKUPDT.Click += new System.EventHandler(this.MVSP_BTN_PHONEBOOKADD_Click);

			this.MVSP_TXT_PHONEBOOKREVO.Location = new System.Drawing.Point(200, 322);
			this.MVSP_TXT_PHONEBOOKREVO.Name = SJ.MY(3372);
			this.MVSP_TXT_PHONEBOOKREVO.Size = new System.Drawing.Size(176, 20);
			this.MVSP_TXT_PHONEBOOKREVO.TabIndex = 4;

			this.MVSP_FD_PHONEBOOKOPEN.Filter = SJ.MY(28646);

			this.SUP_LBL_PHNBOOK_VOICEID.Location = new System.Drawing.Point(200, 194);
			this.SUP_LBL_PHNBOOK_VOICEID.Name = SJ.MY(3306);
			this.SUP_LBL_PHNBOOK_VOICEID.Size = new System.Drawing.Size(100, 23);
			this.SUP_LBL_PHNBOOK_VOICEID.TabIndex = 19;
			this.SUP_LBL_PHNBOOK_VOICEID.Text = SJ.MY(28769);

			this.SUP_TXT_PHNBOOK_VOICEID.Location = new System.Drawing.Point(200, 218);
			this.SUP_TXT_PHNBOOK_VOICEID.Name = SJ.MY(3247);
			this.SUP_TXT_PHNBOOK_VOICEID.ReadOnly = true;
			this.SUP_TXT_PHNBOOK_VOICEID.Size = new System.Drawing.Size(176, 20);
			this.SUP_TXT_PHNBOOK_VOICEID.TabIndex = 20;

			this.SUP_LBL_PHNBOOK_TITLE.Location = new System.Drawing.Point(16, 161);
			this.SUP_LBL_PHNBOOK_TITLE.Name = SJ.MY(3277);
			this.SUP_LBL_PHNBOOK_TITLE.Size = new System.Drawing.Size(100, 20);
			this.SUP_LBL_PHNBOOK_TITLE.TabIndex = 21;
			this.SUP_LBL_PHNBOOK_TITLE.Text = SJ.MY(28776);

			this.SUP_TXT_PHNBOOK_CUSTOMURL.Location = new System.Drawing.Point(200, 161);
			this.SUP_TXT_PHNBOOK_CUSTOMURL.Name = SJ.MY(3222);
			this.SUP_TXT_PHNBOOK_CUSTOMURL.Size = new System.Drawing.Size(104, 20);
			this.SUP_TXT_PHNBOOK_CUSTOMURL.TabIndex = 22;

			this.SUP_CB_SJP.AutoSize = true;
			this.SUP_CB_SJP.Location = new System.Drawing.Point(16, 90);
			this.SUP_CB_SJP.Name = SJ.MY(3183);
			this.SUP_CB_SJP.Size = new System.Drawing.Size(101, 17);
			this.SUP_CB_SJP.TabIndex = 23;
			this.SUP_CB_SJP.Text = SJ.MY(28799);
			this.SUP_CB_SJP.UseVisualStyleBackColor = true;
			this.SUP_CB_SJP.Click += new System.EventHandler(this.MV_CHK_JSS_FREQ_Click);

			this.MVSP_TXT_JSS_FREQ.Enabled = false;
			this.MVSP_TXT_JSS_FREQ.Location = new System.Drawing.Point(200, 89);
			this.MVSP_TXT_JSS_FREQ.Name = SJ.MY(3154);
			this.MVSP_TXT_JSS_FREQ.Size = new System.Drawing.Size(52, 20);
			this.MVSP_TXT_JSS_FREQ.TabIndex = 24;
			this.MVSP_TXT_JSS_FREQ.Value = new decimal(new int[] {3,0,0,0});

			this.MV_CHK_JSS_FREQ.AutoSize = true;
			this.MV_CHK_JSS_FREQ.Location = new System.Drawing.Point(15, 113);
			this.MV_CHK_JSS_FREQ.Name = SJ.MY(3107);
			this.MV_CHK_JSS_FREQ.Size = new System.Drawing.Size(113, 17);
			this.MV_CHK_JSS_FREQ.TabIndex = 25;
			this.MV_CHK_JSS_FREQ.Text = SJ.MY(28830);
			this.MV_CHK_JSS_FREQ.UseVisualStyleBackColor = true;
			this.MV_CHK_JSS_FREQ.Click += new System.EventHandler(this.MV_CHK_JSS_POST_RES_Click);

			this.MV_CHK_JSS_POST_RES.AutoSize = true;
			this.MV_CHK_JSS_POST_RES.Enabled = false;
			this.MV_CHK_JSS_POST_RES.Location = new System.Drawing.Point(15, 134);
			this.MV_CHK_JSS_POST_RES.Name = SJ.MY(3066);
			this.MV_CHK_JSS_POST_RES.Size = new System.Drawing.Size(111, 17);
			this.MV_CHK_JSS_POST_RES.TabIndex = 26;
			this.MV_CHK_JSS_POST_RES.Text = SJ.MY(28869);
			this.MV_CHK_JSS_POST_RES.UseVisualStyleBackColor = true;

			this.MV_BTN_REPORT_LOG.Location = new System.Drawing.Point(16, 189);
			this.MV_BTN_REPORT_LOG.Name = SJ.MY(28902);
			this.MV_BTN_REPORT_LOG.Size = new System.Drawing.Size(100, 23);
			this.MV_BTN_REPORT_LOG.TabIndex = 27;
			this.MV_BTN_REPORT_LOG.Text = SJ.MY(28939);
			this.MV_BTN_REPORT_LOG.UseVisualStyleBackColor = true;
			this.MV_BTN_REPORT_LOG.Click += new System.EventHandler(this.MV_BTN_REPORT_LOG_Click);

			this.VV_BTN_USER.Location = new System.Drawing.Point(154, 6);
			this.VV_BTN_USER.Name = SJ.MY(28970);
			this.VV_BTN_USER.Size = new System.Drawing.Size(40, 23);
			this.VV_BTN_USER.TabIndex = 28;
			this.VV_BTN_USER.Text = SJ.MY(4876);
			this.VV_BTN_USER.UseVisualStyleBackColor = true;
			this.VV_BTN_USER.Click += new System.EventHandler(this.VV_BTN_USER_Click);

			this.VV_BTN_ADMIN.Location = new System.Drawing.Point(18, 451);
			this.VV_BTN_ADMIN.Name = SJ.MY(29023);
			this.VV_BTN_ADMIN.Size = new System.Drawing.Size(75, 23);
			this.VV_BTN_ADMIN.TabIndex = 29;
			this.VV_BTN_ADMIN.Text = SJ.MY(29044);
			this.VV_BTN_ADMIN.UseVisualStyleBackColor = true;
			this.VV_BTN_ADMIN.Click += new System.EventHandler(this.VV_BTN_ADMIN_Click);

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.MVSP_BTN_CANCEL;
			this.ClientSize = new System.Drawing.Size(408, 502);
			this.ControlBox = false;
			this.Controls.Add(this.VV_BTN_ADMIN);
			this.Controls.Add(this.VV_BTN_USER);
			this.Controls.Add(this.MV_BTN_REPORT_LOG);
			this.Controls.Add(this.MV_CHK_JSS_POST_RES);
			this.Controls.Add(this.MV_CHK_JSS_FREQ);
			this.Controls.Add(this.MVSP_TXT_JSS_FREQ);
			this.Controls.Add(this.SUP_CB_SJP);
			this.Controls.Add(this.SUP_TXT_PHNBOOK_CUSTOMURL);
			this.Controls.Add(this.SUP_TXT_PHNBOOK_VOICEID);
			this.Controls.Add(this.SUP_TXT_PWD);
			this.Controls.Add(this.SUP_TXT_MVPATH);
			this.Controls.Add(this.SUP_TXT_JSSURI);
			this.Controls.Add(this.MVSP_TXT_PHONEBOOKREVO);
			this.Controls.Add(this.MVSP_TXT_PHONEBOOKNAME);
			this.Controls.Add(this.SUP_LBL_PHNBOOK_TITLE);
			this.Controls.Add(this.SUP_LBL_PHNBOOK_VOICEID);
			this.Controls.Add(this.MVSP_BTN_PHONEBOOKADD);
			this.Controls.Add(this.SUP_LBL_PWD);
			this.Controls.Add(this.SUP_LBL_MVPATH);
			this.Controls.Add(this.MVSP_BTN_REPORTS);
			this.Controls.Add(this.MVSP_BTN_CANCEL);
			this.Controls.Add(this.SUP_BTN_OK);
			this.Controls.Add(this.MVSP_BTN_PHONEBOOKUPDT);
			this.Controls.Add(this.MVSP_BTN_PHONEBOOKREMOVE);
			this.Controls.Add(this.SUP_LBL_JSSURI_TITLE);
			this.Controls.Add(this.SUP_LBL_RVPW);
			this.Controls.Add(this.SUP_LBL_JSSURI_RESPONSE);
			this.Controls.Add(this.MVSP_LBL_VOICESLIST);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = SJ.MY(29067);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = SJ.MY(29067);
			this.Load += new System.EventHandler(this.MVSP_Load);
			((System.ComponentModel.ISupportInitialize)(this.MVSP_TXT_JSS_FREQ)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#region Name: MVSP_BTN_UPDATEVOICE_Click, Decl: private void MVSP_BTN_UPDATEVOICE_Click(object sender, System.EventArgs e)
		private void MVSP_BTN_UPDATEVOICE_Click(object sender, System.EventArgs e)
		{
			if(MVSP_FD_OPEN_DIALOG.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				// The pack is replaced only when the file loads; on failure the current fields are
				// left as they were.
				if  (packFile.Load(MVSP_FD_OPEN_DIALOG.FileName))
				{
					pack = packFile.Pack;
					
					if(pack != null)
					{
						SUP_TXT_MVPATH.Text = pack.Name;
						SUP_TXT_PWD.Text = pack.Description;
						// The cast assumes the stored value fits the control's range; a value
						// outside it makes NumericUpDown throw.
						MVSP_TXT_JSS_FREQ.Value = pack.Version;
						SUP_TXT_PHNBOOK_CUSTOMURL.Text = pack.PackId.ToString();

						// Clear list
						MVSP_LBL_VOICESLIST.Items.Clear();
						
						// Every voice loaded from a file starts checked, so saving right away
						// keeps them all.
						foreach(SoundEffect voice in pack.Effects)
						{
							MVSP_LBL_VOICESLIST.Items.Add(voice);
							MVSP_LBL_VOICESLIST.SetItemCheckState(MVSP_LBL_VOICESLIST.Items.Count-1, CheckState.Checked);
						}
					}
				}
			}
		}
		#endregion
		#region Name: MVSP_LBL_VOICESLIST_SelectedIndexChanged, Returns: void, Access: private
		void MVSP_LBL_VOICESLIST_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SoundEffect voice = MVSP_LBL_VOICESLIST.SelectedItem as SoundEffect;
			if(voice != null)
			{
				SUP_TXT_PHNBOOK_VOICEID.Text = voice.Id.ToString();
				MVSP_TXT_PHONEBOOKNAME.Text = voice.Name;
				MVSP_TXT_PHONEBOOKREVO.Text = voice.Description;
				SUP_TXT_JSSURI.Text = voice.FileName;
			}
		} 
		#endregion
		#region Name: MVSP_TXT_JSSURI_DoubleClick, Returns: void, Access: private
		/// <summary>
		/// Only fills the path box; the voice changes when the update handler runs.
		/// </summary>
		void MVSP_TXT_JSSURI_DoubleClick(object sender, System.EventArgs e)
		{
			if(MVSP_FD_PHONEBOOKOPEN.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				SUP_TXT_JSSURI.Text = MVSP_FD_PHONEBOOKOPEN.FileName;
			}
		} 
		#endregion
		#region Name: MVSP_BTN_PHONEBOOKUPDT_Click, Decl: private void MVSP_BTN_PHONEBOOKUPDT_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Changes the selected voice in place; the list text is not refreshed here.
		/// </summary>
		private void MVSP_BTN_PHONEBOOKUPDT_Click(object sender, System.EventArgs e)
		{
			SoundEffect voice = MVSP_LBL_VOICESLIST.SelectedItem as SoundEffect;
			if(voice != null)
			{
				voice.Name = MVSP_TXT_PHONEBOOKNAME.Text;
				voice.Description = MVSP_TXT_PHONEBOOKREVO.Text;
				voice.FileName = SUP_TXT_JSSURI.Text;
			}
		} 
		#endregion
		#region Name: MVSP_BTN_PHONEBOOKADD_Click, Returns: void, Access: private
		void MVSP_BTN_PHONEBOOKADD_Click(object sender, System.EventArgs e)
		{
			// Text that is not a number leaves the id at -1 instead of failing; for example "abc"
			// gives -1 and "12" gives 12.
			int VoiceId = -1;
			try{VoiceId = int.Parse(SUP_TXT_PHNBOOK_CUSTOMURL.Text);}catch{}
			SoundEffect voice = new SoundEffect(System.Guid.NewGuid(),VoiceId,
				MVSP_TXT_PHONEBOOKNAME.Text,
				SUP_TXT_JSSURI.Text,
				string.Empty,this.voiceTag) { Description = MVSP_TXT_PHONEBOOKREVO.Text };
			SUP_TXT_PHNBOOK_VOICEID.Text = voice.Id.ToString();
			MVSP_LBL_VOICESLIST.Items.Add(voice);
			// New voices are checked so that they are included when the pack is saved.
			MVSP_LBL_VOICESLIST.SetItemCheckState(MVSP_LBL_VOICESLIST.Items.Count-1, CheckState.Checked);
		} 
		#endregion
		#region Name: MVSP_TXT_JSSURI_TextChanged, Returns: void, Access: private
		void MVSP_TXT_JSSURI_TextChanged(object sender, EventArgs e)
		{
			
		} 
		#endregion
		#region Name: MVSP_BTN_ADMIN_RENDER_Click, Decl: private void MVSP_BTN_ADMIN_RENDER_Click(object sender, System.EventArgs e)
		/// <summary>
		/// Only the checked voices are written; unchecked entries remain in the list but are left
		/// out of the file.
		/// </summary>
		private void MVSP_BTN_ADMIN_RENDER_Click(object sender, System.EventArgs e)
		{
			if(MVSP_FD_SAVE_DIALOG.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				string mvpath = MVSP_FD_SAVE_DIALOG.FileName;

				int expires = 0;
				// 0 is written when expiry is turned off; otherwise the spinner value, 3 by
				// default.
				if(SUP_CB_SJP.Checked) {expires = (int)MVSP_TXT_JSS_FREQ.Value;}
				pack.Name = SUP_TXT_MVPATH.Text;        			
				pack.Description = SUP_TXT_PWD.Text;					
				pack.Version = expires;         
				pack.PackId = int.Parse(SUP_TXT_PHNBOOK_CUSTOMURL.Text);       
				pack.IsProtected = MV_CHK_JSS_FREQ.Checked;    
				pack.IsHidden = MV_CHK_JSS_POST_RES.Checked;

				packFile.Save(pack, mvpath, MVSP_LBL_VOICESLIST.CheckedItems, true);
			}
			else
			{
				// Nothing was saved, so the window stays open with its edits.
				this.DialogResult = System.Windows.Forms.DialogResult.None;
			}
		} 
		#endregion
		#region Name: MVSP_Load, Decl: private void MVSP_Load(object sender, System.EventArgs e)
		private void MVSP_Load(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region Name: MV_CHK_JSS_FREQ_Click, Returns: void, Access: private
		void MV_CHK_JSS_FREQ_Click(object sender, EventArgs e)
		{
			// The spinner is only editable while expiry is on; its value is kept when it is turned
			// off.
			MVSP_TXT_JSS_FREQ.Enabled = SUP_CB_SJP.Checked;
		} 
		#endregion

		//==============================================================================
		#region Name: MV_CHK_JSS_POST_RES_Click, Decl: private void MV_CHK_JSS_POST_RES_Click(object sender, System.EventArgs e)
		private void MV_CHK_JSS_POST_RES_Click(object sender, System.EventArgs e)
		{
			// The second option depends on the first. Turning the first off also clears and
			// disables the second, so it is never saved on by itself.
			if(MV_CHK_JSS_POST_RES.Checked)
			{
				if(MV_CHK_JSS_FREQ.Checked == false)
				{
					MV_CHK_JSS_POST_RES.Checked = false;
				}
			}
			MV_CHK_JSS_POST_RES.Enabled = MV_CHK_JSS_FREQ.Checked;
		} 
		#endregion

		#region Name: MV_BTN_REPORT_LOG_Click, Returns: void, Access: private
		void MV_BTN_REPORT_LOG_Click(object sender, System.EventArgs e)
		{
			if(MVSP_LBL_VOICESLIST.SelectedIndex != -1)
			{
				// The selected item is passed on as a SoundEffect; an item of any other type arrives as
				// null.
				Dialogs.SoundLocalizedNameEditor r = new Dialogs.SoundLocalizedNameEditor(MVSP_LBL_VOICESLIST.SelectedItem as SoundEffect);
				r.ShowDialog(this);
			}
		} 
		#endregion

		#region Name: VV_BTN_USER_Click, Decl: private void VV_BTN_USER_Click(object sender, System.EventArgs e)
		private void VV_BTN_USER_Click(object sender, System.EventArgs e)
		{
			// The reports dialog edits this pack directly, so its changes apply even if the editor
			// is cancelled later.
			ReportsForm f = new ReportsForm(pack);
			f.ShowDialog(this);
		} 
		#endregion

		#region Name: VV_BTN_ADMIN_Click, Returns: void, Access: private
		void VV_BTN_ADMIN_Click(object sender, System.EventArgs e)
		{
			if(MVSP_FD_SAVE_DIALOG.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				string mvpath = MVSP_FD_SAVE_DIALOG.FileName;

				int expires = 0;
				if(SUP_CB_SJP.Checked) {expires = (int)MVSP_TXT_JSS_FREQ.Value;}
				pack.Name = SUP_TXT_MVPATH.Text;        			
				pack.Description = SUP_TXT_PWD.Text;					
				pack.Version = expires;         
				pack.PackId = int.Parse(SUP_TXT_PHNBOOK_CUSTOMURL.Text);       
				pack.IsProtected = MV_CHK_JSS_FREQ.Checked;    
				pack.IsHidden = MV_CHK_JSS_POST_RES.Checked;

				// Saves packFile.SourceArchivePath rather than the edited pack and voice selection written above.
				packFile.ImportPack(packFile.SourceArchivePath,mvpath);
			}
		} 
		#endregion
		#endregion

		#region Fields

		#region Name: packFile, Decl: private SoundEffectPackFile packFile
		private SoundEffectPackFile packFile;
		#endregion

		#region Name: components, Decl: private System.ComponentModel.Container components
		private System.ComponentModel.Container components;
		#endregion

		#region Name: SUP_LBL_MVPATH, Decl: private System.Windows.Forms.Label SUP_LBL_MVPATH
		private System.Windows.Forms.Label SUP_LBL_MVPATH;
		#endregion

		#region Name: SUP_LBL_PWD, Decl: private System.Windows.Forms.Label SUP_LBL_PWD
		private System.Windows.Forms.Label SUP_LBL_PWD;
		#endregion

		#region Name: SUP_TXT_MVPATH, Decl: private System.Windows.Forms.TextBox SUP_TXT_MVPATH
		private System.Windows.Forms.TextBox SUP_TXT_MVPATH;
		#endregion

		#region Name: SUP_TXT_PWD, Decl: private System.Windows.Forms.TextBox SUP_TXT_PWD
		private System.Windows.Forms.TextBox SUP_TXT_PWD;
		#endregion

		#region Name: MVSP_FD_SAVE_DIALOG, Decl: private System.Windows.Forms.SaveFileDialog MVSP_FD_SAVE_DIALOG
		private System.Windows.Forms.SaveFileDialog MVSP_FD_SAVE_DIALOG;
		#endregion

		#region Name: MVSP_FD_OPEN_DIALOG, Decl: private System.Windows.Forms.OpenFileDialog MVSP_FD_OPEN_DIALOG
		private System.Windows.Forms.OpenFileDialog MVSP_FD_OPEN_DIALOG;
		#endregion

		#region Name: SUP_LBL_JSSURI_TITLE, Decl: private System.Windows.Forms.Label SUP_LBL_JSSURI_TITLE
		private System.Windows.Forms.Label SUP_LBL_JSSURI_TITLE;
		#endregion

		#region Name: SUP_LBL_JSSURI_RESPONSE, Decl: private System.Windows.Forms.Label SUP_LBL_JSSURI_RESPONSE
		private System.Windows.Forms.Label SUP_LBL_JSSURI_RESPONSE;
		#endregion

		#region Name: SUP_TXT_JSSURI, Decl: private System.Windows.Forms.TextBox SUP_TXT_JSSURI
		private System.Windows.Forms.TextBox SUP_TXT_JSSURI;
		#endregion

		#region Name: SUP_LBL_RVPW, Decl: private System.Windows.Forms.Label SUP_LBL_RVPW
		private System.Windows.Forms.Label SUP_LBL_RVPW;
		#endregion

		#region Name: SUP_BTN_OK, Decl: private System.Windows.Forms.Button SUP_BTN_OK
		private System.Windows.Forms.Button SUP_BTN_OK;
		#endregion

		#region Name: MVSP_BTN_CANCEL, Decl: private System.Windows.Forms.Button MVSP_BTN_CANCEL
		private System.Windows.Forms.Button MVSP_BTN_CANCEL;
		#endregion

		#region Name: MVSP_BTN_REPORTS, Decl: private System.Windows.Forms.Button MVSP_BTN_REPORTS
		private System.Windows.Forms.Button MVSP_BTN_REPORTS;
		#endregion

		#region Name: MVSP_LBL_VOICESLIST, Decl: private System.Windows.Forms.CheckedListBox MVSP_LBL_VOICESLIST
		private System.Windows.Forms.CheckedListBox MVSP_LBL_VOICESLIST;
		#endregion

		#region Name: MVSP_TXT_PHONEBOOKNAME, Decl: private System.Windows.Forms.TextBox MVSP_TXT_PHONEBOOKNAME
		private System.Windows.Forms.TextBox MVSP_TXT_PHONEBOOKNAME;
		#endregion

		#region Name: MVSP_BTN_PHONEBOOKADD, Decl: private System.Windows.Forms.Button MVSP_BTN_PHONEBOOKADD
		private System.Windows.Forms.Button MVSP_BTN_PHONEBOOKADD;
		#endregion

		#region Name: MVSP_BTN_PHONEBOOKREMOVE, Decl: private System.Windows.Forms.Button MVSP_BTN_PHONEBOOKREMOVE
		private System.Windows.Forms.Button MVSP_BTN_PHONEBOOKREMOVE;
		#endregion

		#region Name: MVSP_BTN_PHONEBOOKUPDT, Decl: private System.Windows.Forms.Button MVSP_BTN_PHONEBOOKUPDT
		private System.Windows.Forms.Button MVSP_BTN_PHONEBOOKUPDT;
		#endregion

		#region Name: MVSP_TXT_PHONEBOOKREVO, Decl: private System.Windows.Forms.TextBox MVSP_TXT_PHONEBOOKREVO
		private System.Windows.Forms.TextBox MVSP_TXT_PHONEBOOKREVO;
		#endregion

		#region Name: MVSP_FD_PHONEBOOKOPEN, Decl: private System.Windows.Forms.OpenFileDialog MVSP_FD_PHONEBOOKOPEN
		private System.Windows.Forms.OpenFileDialog MVSP_FD_PHONEBOOKOPEN;
		#endregion

		#region Name: SUP_LBL_PHNBOOK_VOICEID, Decl: private System.Windows.Forms.Label SUP_LBL_PHNBOOK_VOICEID
		private System.Windows.Forms.Label SUP_LBL_PHNBOOK_VOICEID;
		#endregion

		#region Name: SUP_TXT_PHNBOOK_VOICEID, Decl: private System.Windows.Forms.TextBox SUP_TXT_PHNBOOK_VOICEID
		private System.Windows.Forms.TextBox SUP_TXT_PHNBOOK_VOICEID;
		#endregion

		#region Name: SUP_LBL_PHNBOOK_TITLE, Decl: private System.Windows.Forms.Label SUP_LBL_PHNBOOK_TITLE
		private System.Windows.Forms.Label SUP_LBL_PHNBOOK_TITLE;
		#endregion

		#region Name: SUP_TXT_PHNBOOK_CUSTOMURL, Decl: private System.Windows.Forms.TextBox SUP_TXT_PHNBOOK_CUSTOMURL
		private System.Windows.Forms.TextBox SUP_TXT_PHNBOOK_CUSTOMURL;
		#endregion

		#region Name: SUP_CB_SJP, Decl: private System.Windows.Forms.CheckBox SUP_CB_SJP
		private System.Windows.Forms.CheckBox SUP_CB_SJP;
		#endregion

		#region Name: MVSP_TXT_JSS_FREQ, Decl: private System.Windows.Forms.NumericUpDown MVSP_TXT_JSS_FREQ
		private System.Windows.Forms.NumericUpDown MVSP_TXT_JSS_FREQ;
		#endregion

		#region Name: MV_CHK_JSS_FREQ, Decl: private System.Windows.Forms.CheckBox MV_CHK_JSS_FREQ
		private System.Windows.Forms.CheckBox MV_CHK_JSS_FREQ;
		#endregion

		#region Name: MV_CHK_JSS_POST_RES, Decl: private System.Windows.Forms.CheckBox MV_CHK_JSS_POST_RES
		private System.Windows.Forms.CheckBox MV_CHK_JSS_POST_RES;
		#endregion

		#region Name: MV_BTN_REPORT_LOG, Decl: private System.Windows.Forms.Button MV_BTN_REPORT_LOG
		private System.Windows.Forms.Button MV_BTN_REPORT_LOG;
		#endregion

		#region Name: VV_BTN_USER, Decl: private System.Windows.Forms.Button VV_BTN_USER
		private System.Windows.Forms.Button VV_BTN_USER;
		#endregion

		#region Name: VV_BTN_ADMIN, Decl: private System.Windows.Forms.Button VV_BTN_ADMIN
		private System.Windows.Forms.Button VV_BTN_ADMIN;
		#endregion

		#region Name: voiceTag, Decl: private string voiceTag
		private string voiceTag;
		#endregion

		#region Name: pack, Decl: private SoundEffectPack pack
		private SoundEffectPack pack;
		#endregion
		#endregion
	}
}
