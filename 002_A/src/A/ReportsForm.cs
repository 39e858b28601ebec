using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace A
{
	/// <summary>
	/// Edits the pack's names and descriptions per language. The two dictionaries on the pack share the
	/// same keys and are kept in step on every add, edit and remove.
	/// </summary>
	public class ReportsForm : System.Windows.Forms.Form
	{
		#region Methods

		//==============================================================================
		#region Name: ReportsForm, Decl: public ReportsForm(SoundEffectPack pack)
		public ReportsForm(SoundEffectPack pack)
		{
			InitializeComponent();
			this.pack = pack;
		}
		#endregion
		#region Name: ReportsForm_Load, Decl: private void ReportsForm_Load(object sender, System.EventArgs e)
		private void ReportsForm_Load(object sender, System.EventArgs e)
		{
			// Read-only display; this form never writes the value back.
			SUP_TXT_PWD.Text = pack.Name;
			RefreshReports();
		}
		#endregion

		#region Name: RefreshReports, Returns: void
		void RefreshReports()
		{
			// The list is rebuilt from the dictionary after every change, so dictionary order
			// decides display order.
			MV_LST_REPORTS.Items.Clear();
			Dictionary<string,string>.Enumerator enumerator = pack.LocalizedNames.GetEnumerator();
			while(enumerator.MoveNext())
			{
				string Reportname = enumerator.Current.Key;
				string DestUrl = enumerator.Current.Value;

				ListViewItem lvi = new ListViewItem(Reportname);
				lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, DestUrl));

				MV_LST_REPORTS.Items.Add(lvi);
			}
		}
		#endregion

		#region Name: AddReport_Click, Decl: private void AddReport_Click(object sender, System.EventArgs e)
		private void AddReport_Click(object sender, System.EventArgs e)
		{
			// Empty strings give the report dialog blank fields for a new entry.
			EntryDialog report = new EntryDialog(string.Empty,string.Empty,string.Empty);
			if(DialogResult.OK == report.ShowDialog(this))
			{
				// Names are stored lower-cased, so "Sales" and "sales" count as duplicates. An
				// existing entry is kept and the add is dropped.
				if(pack.LocalizedNames.ContainsKey(report.EntryName.ToLower()) == true)
				{
					DialogResult result = MessageBox.Show(SJ.MY(6100) + report.EntryName);
					return;
				}
				// Both dictionaries get the same key, so later edits and removes find the entry in
				// each.
				pack.LocalizedNames.Add(report.EntryName.ToLower(),report.EntryValue);
				pack.LocalizedDescriptions.Add(report.EntryName.ToLower(),report.EntryDescription);
				RefreshReports();
			}
		}
		#endregion

		#region Name: editReport_Click, Returns: void, Access: private
		void editReport_Click(object sender, System.EventArgs e)
		{
			EditSelectedReport();
		} 
		#endregion
		#region Name: EditSelectedReport, Returns: void, Access: private
		private void EditSelectedReport () {
			if (MV_LST_REPORTS.SelectedItems.Count > 0) {
				ListViewItem lvi = MV_LST_REPORTS.SelectedItems [0];

				string Reportname = lvi.Text;
				// Column 1 holds the destination set in RefreshReports.
				string DestUrl = lvi.SubItems [1].Text;

				System.Collections.Generic.Dictionary<string, string> Shorturls = pack.LocalizedDescriptions;

				// Relies on YY holding every key in MY; a missing key throws KeyNotFoundException.
				EntryDialog report = new EntryDialog (Reportname, DestUrl, Shorturls [Reportname]);
				if (DialogResult.OK == report.ShowDialog (this)) {
					// The name keeps its original key; only the values change, even if the name
					// was edited in the dialog.
					if (pack.LocalizedNames.ContainsKey (Reportname)) {
						pack.LocalizedNames [Reportname] = report.EntryValue;
						pack.LocalizedDescriptions [Reportname] = report.EntryDescription;
						RefreshReports ();
					}
				}
			}
		}
		#endregion

		#region Name: removeReport_Click, Decl: private void removeReport_Click(object sender, System.EventArgs e)
		private void removeReport_Click(object sender, System.EventArgs e)
		{

			if(MV_LST_REPORTS.SelectedItems.Count > 0)
			{
				string Reportname = MV_LST_REPORTS.SelectedItems[0].Text;
				if(pack.LocalizedNames.ContainsKey(Reportname)== true)
				{
					pack.LocalizedNames.Remove(Reportname);
					// YY is checked separately so a key missing there does not stop removal from
					// MY.
					if(pack.LocalizedDescriptions.ContainsKey(Reportname) == true)
					{
						pack.LocalizedDescriptions.Remove (Reportname);
					}
					RefreshReports();
				}
			}
		}
		#endregion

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
			this.SUP_LBL_PWD = new System.Windows.Forms.Label();
			this.SUP_TXT_PWD = new System.Windows.Forms.TextBox();
			this.MV_LST_REPORTS = new System.Windows.Forms.ListView();
			this.MV_CLMN_HDR_REPORTNAME = new System.Windows.Forms.ColumnHeader();
			this.MV_CLMN_HDR_DESTURL = new System.Windows.Forms.ColumnHeader();
			this.MV_BTN_ADD = new System.Windows.Forms.Button();
			this.MV_BTN_RMV = new System.Windows.Forms.Button();
			this.MV_BTN_EDIT = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.SUP_LBL_PWD.AutoSize = true;
			this.SUP_LBL_PWD.Location = new System.Drawing.Point(9, 12);
			this.SUP_LBL_PWD.Name = SJ.MY(3336);
			this.SUP_LBL_PWD.Size = new System.Drawing.Size(75, 13);
			this.SUP_LBL_PWD.TabIndex = 0;
			this.SUP_LBL_PWD.Text = SJ.MY(6173);

			this.SUP_TXT_PWD.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.SUP_TXT_PWD.Location = new System.Drawing.Point(96, 9);
			this.SUP_TXT_PWD.Name = SJ.MY(5852);
			this.SUP_TXT_PWD.ReadOnly = true;
			this.SUP_TXT_PWD.Size = new System.Drawing.Size(239, 20);
			this.SUP_TXT_PWD.TabIndex = 1;

			this.MV_LST_REPORTS.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {this.MV_CLMN_HDR_REPORTNAME,this.MV_CLMN_HDR_DESTURL});
			this.MV_LST_REPORTS.Location = new System.Drawing.Point(12, 35);
			this.MV_LST_REPORTS.Name = SJ.MY(6200);
			this.MV_LST_REPORTS.Size = new System.Drawing.Size(323, 178);
			this.MV_LST_REPORTS.TabIndex = 2;
			this.MV_LST_REPORTS.UseCompatibleStateImageBehavior = false;
			this.MV_LST_REPORTS.View = System.Windows.Forms.View.Details;

			this.MV_CLMN_HDR_REPORTNAME.Text = SJ.MY(6219);
			this.MV_CLMN_HDR_REPORTNAME.Width = 81;

			this.MV_CLMN_HDR_DESTURL.Text = SJ.MY(4971);
			this.MV_CLMN_HDR_DESTURL.Width = 226;

			this.MV_BTN_ADD.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.MV_BTN_ADD.Location = new System.Drawing.Point(12, 219);
			this.MV_BTN_ADD.Name = SJ.MY(6236);
			this.MV_BTN_ADD.Size = new System.Drawing.Size(75, 23);
			this.MV_BTN_ADD.TabIndex = 3;
			this.MV_BTN_ADD.Text = SJ.MY(6255);
			this.MV_BTN_ADD.UseVisualStyleBackColor = true;
			this.MV_BTN_ADD.Click += new System.EventHandler(this.AddReport_Click);

			this.MV_BTN_RMV.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.MV_BTN_RMV.Location = new System.Drawing.Point(177, 219);
			this.MV_BTN_RMV.Name = SJ.MY(6262);
			this.MV_BTN_RMV.Size = new System.Drawing.Size(75, 23);
			this.MV_BTN_RMV.TabIndex = 4;
			this.MV_BTN_RMV.Text = SJ.MY(6287);
			this.MV_BTN_RMV.UseVisualStyleBackColor = true;
			this.MV_BTN_RMV.Click += new System.EventHandler(this.removeReport_Click);

			this.MV_BTN_EDIT.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.MV_BTN_EDIT.Location = new System.Drawing.Point(96, 219);
			this.MV_BTN_EDIT.Name = SJ.MY(6300);
			this.MV_BTN_EDIT.Size = new System.Drawing.Size(75, 23);
			this.MV_BTN_EDIT.TabIndex = 5;
			this.MV_BTN_EDIT.Text = SJ.MY(6321);
			this.MV_BTN_EDIT.UseVisualStyleBackColor = true;
			this.MV_BTN_EDIT.Click += new System.EventHandler(this.editReport_Click);

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(347, 269);
			this.Controls.Add(this.MV_BTN_EDIT);
			this.Controls.Add(this.MV_BTN_RMV);
			this.Controls.Add(this.MV_BTN_ADD);
			this.Controls.Add(this.MV_LST_REPORTS);
			this.Controls.Add(this.SUP_TXT_PWD);
			this.Controls.Add(this.SUP_LBL_PWD);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = SJ.MY(28198);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = SJ.MY(28253);
			this.Load += new System.EventHandler(this.ReportsForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion

		#region Fields

		//==============================================================================
		#region Name: pack, Decl: private SoundEffectPack pack
		private SoundEffectPack pack;
		#endregion

		#region Name: components, Decl: private System.ComponentModel.IContainer components
		private System.ComponentModel.IContainer components;
		#endregion

		#region Name: SUP_LBL_PWD, Decl: private System.Windows.Forms.Label SUP_LBL_PWD
		private System.Windows.Forms.Label SUP_LBL_PWD;
		#endregion

		#region Name: SUP_TXT_PWD, Decl: private System.Windows.Forms.TextBox SUP_TXT_PWD
		private System.Windows.Forms.TextBox SUP_TXT_PWD;
		#endregion

		#region Name: MV_LST_REPORTS, Decl: private System.Windows.Forms.ListView MV_LST_REPORTS
		private System.Windows.Forms.ListView MV_LST_REPORTS;
		#endregion

		#region Name: MV_BTN_ADD, Decl: private System.Windows.Forms.Button MV_BTN_ADD
		private System.Windows.Forms.Button MV_BTN_ADD;
		#endregion

		#region Name: MV_BTN_RMV, Decl: private System.Windows.Forms.Button MV_BTN_RMV
		private System.Windows.Forms.Button MV_BTN_RMV;
		#endregion

		#region Name: MV_CLMN_HDR_REPORTNAME, Decl: private System.Windows.Forms.ColumnHeader MV_CLMN_HDR_REPORTNAME
		private System.Windows.Forms.ColumnHeader MV_CLMN_HDR_REPORTNAME;
		#endregion

		#region Name: MV_CLMN_HDR_DESTURL, Decl: private System.Windows.Forms.ColumnHeader MV_CLMN_HDR_DESTURL
		private System.Windows.Forms.ColumnHeader MV_CLMN_HDR_DESTURL;
		#endregion

		#region Name: MV_BTN_EDIT, Decl: private System.Windows.Forms.Button MV_BTN_EDIT
		private System.Windows.Forms.Button MV_BTN_EDIT;
		#endregion
		#endregion
	}
}
