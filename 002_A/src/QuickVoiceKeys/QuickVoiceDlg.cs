/*
 * Shows the quick voices in a grid with an on/off column, a key column and an edit-button column,
 * and holds three more hotkeys (listen, next, previous) in read-only text boxes switched by
 * checkboxes. The caller sets Engine and MorphForm, then QuickKeys, whose setter fills the grid.
 * Each grid click or menu command either toggles a row or asks for a new key through EditKey. It
 * then writes the change into the QuickKeyInfo whose Name matches the row. EditKey is shared by
 * the grid and the three extra hotkeys, so from either place a key held by a quick voice can be
 * taken from it. SaveSettings stores only the three extra hotkeys; quick voice edits stay in the
 * QuickKeys items, which the caller reads back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.VoiceMorph.Properties;
using ZalriDor.VoiceMorph.QuickFX;
using QuickEffectKeys;
using PreferencePages;
using Dialogs;
using ns12;
using ns8;

namespace QuickVoiceKeys
{
	public class QuickVoiceDlg : Form
	{
		/// <summary>
		/// Item indexes in namesTable, in the order InitGrid adds its columns. HandleColumnClick
		/// also compares them with the clicked grid column, which works because the table style
		/// lists the columns in the same order.
		/// </summary>
		private const int ColumnActive = 0;
		private const int ColumnName = 1;
		private const int ColumnKey = 2;
		private const int ColumnButton = 3;

		/// <summary>
		/// Handed to every key dialog EditKey opens; it is null until Engine is set.
		/// </summary>
		private AudioEngine audioEngine;
		/// <summary>
		/// Last mouse-down position over the grid. It is kept so the context menu items, which run
		/// after the press, act on the row that was right-clicked. It is null before the first
		/// press.
		/// </summary>
		private DataGrid.HitTestInfo hitTest;
		private DataTable namesTable;
		/// <summary>
		/// Items are changed in place and matched to grid rows by Name, so the caller sees every
		/// edit through the same list.
		/// </summary>
		private ArrayList quickKeys;
		private VoiceMorphForm morphForm;
		private System.Windows.Forms.TextBox txtSFListen;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnSFListen;
		private System.Windows.Forms.CheckBox chkSFListen;
		private System.Windows.Forms.Button btnSFNext;
		private System.Windows.Forms.CheckBox chkSFNext;
		private System.Windows.Forms.TextBox txtSFNext;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ContextMenu gridMenu;
		private System.Windows.Forms.MenuItem menuItemPlay;
		private System.Windows.Forms.MenuItem menuItemSet;
		private System.Windows.Forms.MenuItem menuItemActivate;
		private System.Windows.Forms.TextBox txtSFPrev;
		private System.Windows.Forms.Button btnSFPrev;
		private System.Windows.Forms.CheckBox chkSFPrev;
		private System.ComponentModel.Container components;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickVoiceDlg));
			this.txtSFPrev = new System.Windows.Forms.TextBox();
			this.chkSFPrev = new System.Windows.Forms.CheckBox();
			this.txtSFListen = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.btnSFListen = new System.Windows.Forms.Button();
			this.chkSFListen = new System.Windows.Forms.CheckBox();
			this.btnSFNext = new System.Windows.Forms.Button();
			this.chkSFNext = new System.Windows.Forms.CheckBox();
			this.btnSFPrev = new System.Windows.Forms.Button();
			this.txtSFNext = new System.Windows.Forms.TextBox();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.gridMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemPlay = new System.Windows.Forms.MenuItem();
			this.menuItemSet = new System.Windows.Forms.MenuItem();
			this.menuItemActivate = new System.Windows.Forms.MenuItem();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			//
			// txtSFPrev
			//
			resources.ApplyResources(this.txtSFPrev, "txtSFPrev");
			this.txtSFPrev.Name = "txtSFPrev";
			this.txtSFPrev.ReadOnly = true;
			//
			// chkSFPrev
			//
			resources.ApplyResources(this.chkSFPrev, "chkSFPrev");
			this.chkSFPrev.Name = "chkSFPrev";
			this.chkSFPrev.CheckedChanged += new System.EventHandler(this.chkSFPrev_CheckedChanged);
			//
			// txtSFListen
			//
			resources.ApplyResources(this.txtSFListen, "txtSFListen");
			this.txtSFListen.Name = "txtSFListen";
			this.txtSFListen.ReadOnly = true;
			//
			// label2
			//
			resources.ApplyResources(this.label2, "label2");
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Name = "label2";
			//
			// btnSFListen
			//
			resources.ApplyResources(this.btnSFListen, "btnSFListen");
			this.btnSFListen.Name = "btnSFListen";
			this.btnSFListen.Click += new System.EventHandler(this.btnSFListen_Click);
			//
			// chkSFListen
			//
			resources.ApplyResources(this.chkSFListen, "chkSFListen");
			this.chkSFListen.Name = "chkSFListen";
			this.chkSFListen.CheckedChanged += new System.EventHandler(this.chkSFListen_CheckedChanged);
			//
			// btnSFNext
			//
			resources.ApplyResources(this.btnSFNext, "btnSFNext");
			this.btnSFNext.Name = "btnSFNext";
			this.btnSFNext.Click += new System.EventHandler(this.btnSFNext_Click);
			//
			// chkSFNext
			//
			resources.ApplyResources(this.chkSFNext, "chkSFNext");
			this.chkSFNext.Name = "chkSFNext";
			this.chkSFNext.CheckedChanged += new System.EventHandler(this.chkSFNext_CheckedChanged);
			//
			// btnSFPrev
			//
			resources.ApplyResources(this.btnSFPrev, "btnSFPrev");
			this.btnSFPrev.Name = "btnSFPrev";
			this.btnSFPrev.Click += new System.EventHandler(this.btnSFPrev_Click);
			//
			// txtSFNext
			//
			resources.ApplyResources(this.txtSFNext, "txtSFNext");
			this.txtSFNext.Name = "txtSFNext";
			this.txtSFNext.ReadOnly = true;
			//
			// dataGrid1
			//
			resources.ApplyResources(this.dataGrid1, "dataGrid1");
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.ContextMenu = this.gridMenu;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.ParentRowsVisible = false;
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.RowHeadersVisible = false;
			this.dataGrid1.RowHeaderWidth = 0;
			this.dataGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseDown);
			//
			// gridMenu
			//
			this.gridMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.menuItemPlay, this.menuItemSet, this.menuItemActivate });
			//
			// menuItemPlay
			//
			this.menuItemPlay.Index = 0;
			resources.ApplyResources(this.menuItemPlay, "menuItemPlay");
			this.menuItemPlay.Click += new System.EventHandler(this.menuItemPlay_Click);
			//
			// menuItemSet
			//
			this.menuItemSet.Index = 1;
			resources.ApplyResources(this.menuItemSet, "menuItemSet");
			this.menuItemSet.Click += new System.EventHandler(this.menuItemSet_Click);
			//
			// menuItemActivate
			//
			this.menuItemActivate.Index = 2;
			resources.ApplyResources(this.menuItemActivate, "menuItemActivate");
			this.menuItemActivate.Click += new System.EventHandler(this.menuItemActivate_Click);
			//
			// btnOK
			//
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			//
			// btnCancel
			//
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			//
			// label1
			//
			resources.ApplyResources(this.label1, "label1");
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Name = "label1";
			//
			// QuickVoiceDlg
			//
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.AddRange(new Control[] {
				this.label1,
				this.btnCancel,
				this.btnOK,
				this.dataGrid1,
				this.txtSFPrev,
				this.txtSFListen,
				this.txtSFNext,
				this.chkSFPrev,
				this.label2,
				this.btnSFListen,
				this.chkSFListen,
				this.btnSFNext,
				this.chkSFNext,
				this.btnSFPrev});
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QuickVoiceDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.HelpRequested +=
				new System.Windows.Forms.HelpEventHandler(this.QuickVoiceDlg_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);
			base.PerformLayout();

			Loader.ResourceLoader.load_resources(this);
		}

		public QuickVoiceDlg()
		{
			// Handlers are attached here, so setting Checked below may already run the
			// CheckedChanged handlers. The lines after it then set the same enabled state again.
			this.InitializeComponent();

			this.chkSFListen.Checked = AppSettings2.GClass74_0.Boolean_14;
			this.txtSFListen.Text = AppSettings2.GClass74_0.String_13;
			this.btnSFListen.Enabled = this.chkSFListen.Checked;
			this.txtSFListen.Enabled = this.chkSFListen.Checked;
			this.chkSFNext.Checked = AppSettings2.GClass74_0.Boolean_15;
			this.txtSFNext.Text = AppSettings2.GClass74_0.String_14;
			this.btnSFNext.Enabled = this.chkSFNext.Checked;
			this.txtSFNext.Enabled = this.chkSFNext.Checked;
			this.chkSFPrev.Checked = AppSettings2.GClass74_0.Boolean_16;
			this.txtSFPrev.Text = AppSettings2.GClass74_0.String_15;
			this.btnSFPrev.Enabled = this.chkSFPrev.Checked;
			this.txtSFPrev.Enabled = this.chkSFPrev.Checked;

			// The table starts empty; rows arrive only when QuickKeys is set.
			this.InitGrid();
		}

		public AudioEngine Engine
		{
			set
			{
				this.audioEngine = value;
			}
		}

		public VoiceMorphForm MorphForm
		{
			set
			{
				this.morphForm = value;
			}
		}

		/// <summary>
		/// Setting the list adds one grid row per item. Reading it returns the same list, with the
		/// dialog's edits applied to its items.
		/// </summary>
		public ArrayList QuickKeys
		{
			get
			{
				return this.quickKeys;
			}
			set
			{
				this.quickKeys = value;
				this.FillGrid();
			}
		}

		private void InitGrid()
		{
			this.namesTable = new DataTable("NamesTable");
			this.namesTable.Columns.Add(new DataColumn("Вкл.",
				typeof(bool)));
			this.namesTable.Columns.Add(new DataColumn("Name"));
			this.namesTable.Columns.Add(new DataColumn("Клавиши"));
			this.namesTable.Columns.Add(new DataColumn("GridButton"));
			DataSet dataSet = new DataSet();
			dataSet.Tables.Add(this.namesTable);
			this.dataGrid1.SetDataBinding(dataSet, "NamesTable");
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.RowHeadersVisible = false;
			DataGridTableStyle dataGridTableStyle = new DataGridTableStyle();
			dataGridTableStyle.MappingName = "NamesTable";
			// Width left after the 30-pixel check column and 20 more pixels, halved, for the name
			// column; key and button columns take half of that each. For a 400-pixel grid: (400 -
			// 30 - 20) / 2 = 175 for the name and 87 each for the others.
			int num = (this.dataGrid1.Size.Width - 30 - 20) / 2;
			DataGridBoolColumn dataGridBoolColumn = new DataGridBoolColumn();
			dataGridBoolColumn.HeaderText = "Вкл.";
			dataGridBoolColumn.Width = 30;
			dataGridBoolColumn.MappingName = "Вкл.";
			dataGridTableStyle.GridColumnStyles.Add(dataGridBoolColumn);
			DataGridTextBoxColumn dataGridTextBoxColumn = new DataGridTextBoxColumn();
			dataGridTextBoxColumn.MappingName = "Name";
			dataGridTextBoxColumn.HeaderText = "Name";
			dataGridTextBoxColumn.Width = num;
			dataGridTableStyle.GridColumnStyles.Add(dataGridTextBoxColumn);
			dataGridTextBoxColumn = new DataGridTextBoxColumn();
			dataGridTextBoxColumn.MappingName = "Клавиши";
			dataGridTextBoxColumn.HeaderText = "Клавиши";
			dataGridTextBoxColumn.Width = num / 2;
			dataGridTableStyle.GridColumnStyles.Add(dataGridTextBoxColumn);
			ButtonColumn buttonColumn = new ButtonColumn();
			buttonColumn.MappingName = "GridButton";
			buttonColumn.HeaderText = "Изменить";
			buttonColumn.Width = num / 2;
			dataGridTableStyle.GridColumnStyles.Add(buttonColumn);
			dataGridTableStyle.RowHeadersVisible = false;
			this.dataGrid1.TableStyles.Add(dataGridTableStyle);
		}

		private void FillGrid()
		{
			foreach (QuickKeyInfo current in this.quickKeys)
			{
				DataRow dataRow = this.namesTable.NewRow();
				dataRow["Вкл."] = current.Active;
				dataRow["Name"] = current.Name;
				dataRow["Клавиши"] = current.Key;
				this.namesTable.Rows.Add(dataRow);
			}
			this.namesTable.AcceptChanges();
		}

		private void dataGrid1_MouseDown(object sender, MouseEventArgs e)
		{
			// The hit test is stored before the button check so that a right-click also records
			// the row the context menu will use.
			this.hitTest = this.dataGrid1.HitTest(e.X, e.Y);

			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			// Row is negative when the press lands outside a data row, such as on a header, so
			// such presses do nothing.
			if (this.hitTest.Row >= 0)
			{
				this.HandleColumnClick(this.hitTest.Column);
			}
		}

		/// <summary>
		/// The table index of the row from the last hit test. The hit test gives the row's place in
		/// the grid's view, which differs from its table index once a column header has sorted it.
		/// </summary>
		private int GetTableRow()
		{
			CurrencyManager manager = (CurrencyManager)this.dataGrid1.BindingContext[this.dataGrid1.DataSource, this.dataGrid1.DataMember];
			return this.namesTable.Rows.IndexOf(((DataRowView)manager.List[this.hitTest.Row]).Row);
		}

		private void HandleColumnClick(int column)
		{
			int index = column;
			int row = this.GetTableRow();
			// Column 0 flips the row's check box. Columns 2 and 3 both open the key dialog. A
			// click on the name column does nothing.
			if (index != ColumnActive)
			{
				if ((index != ColumnKey) && (index != ColumnButton))
				{
					return;
				}

				// EditKey returns the old text on cancel, so the row and item are rewritten with
				// the same value then. The item is found by name, and the first item with an equal
				// Name gets the key.
				this.namesTable.Rows[row][ColumnKey] = this.EditKey(
				(string)this.namesTable.Rows[row][ColumnKey]);
				foreach (QuickKeyInfo current in this.quickKeys)
				{
					if (current.Name.CompareTo(
						(string)this.namesTable.Rows[row][ColumnName]) == 0)
					{
						current.Key = (string)
							this.namesTable.Rows[row][ColumnKey];
						break;
					}
				}
			}
			else
			{
				this.namesTable.Rows[row][ColumnActive] = !(bool)
					this.namesTable.Rows[row][ColumnActive];
				this.namesTable.AcceptChanges();
				foreach (QuickKeyInfo current in this.quickKeys)
				{
					if (current.Name.CompareTo(
						(string)this.namesTable.Rows[row][ColumnName]) == 0)
					{
						current.Active = (bool)this.namesTable.Rows[row][ColumnActive];
						break;
					}
				}
			}
		}

		/// <summary>
		/// Writes only the three extra hotkeys and their on/off flags, and always returns true.
		/// </summary>
		public bool SaveSettings()
		{
			AppSettings2.GClass74_0.Boolean_14 = this.chkSFListen.Checked;
			AppSettings2.GClass74_0.String_13 = this.txtSFListen.Text;
			AppSettings2.GClass74_0.Boolean_15 = this.chkSFNext.Checked;
			AppSettings2.GClass74_0.String_14 = this.txtSFNext.Text;
			AppSettings2.GClass74_0.Boolean_16 = this.chkSFPrev.Checked;
			AppSettings2.GClass74_0.String_15 = this.txtSFPrev.Text;
			return true;
		}

		/// <summary>
		/// Returns the text to show: the old text on Cancel or when the user declines to take a
		/// used key, otherwise the new key. An empty or unchanged new key skips the search, and only
		/// the quick voice list is searched. If a quick voice holds the key and the user agrees,
		/// that voice is switched off and its key cleared in both the list and its grid row.
		/// Example: a key held by the third item stops the search with num = 2, so quickKeys[2] is
		/// the owner.
		/// </summary>
		private string EditKey(string keyText)
		{
			using (ToggleKeyDlg keyDlg = new ToggleKeyDlg())
			{
			keyDlg.Joystick = this.audioEngine;
			keyDlg.KeyText = keyText;
			if (DialogResult.OK != keyDlg.ShowDialog(this))
			{
				return keyText;
			}

			bool flag = false;
			int num = 0;
			if (keyDlg.KeyText.Length > 0 && keyDlg.KeyText.CompareTo(keyText) != 0)
			{
				foreach (QuickKeyInfo quickKeyInfo in this.quickKeys)
				{
					if (quickKeyInfo.Key.CompareTo(keyDlg.KeyText) == 0)
					{
						flag = true;
						break;
					}
					num++;
				}
			}

			if (flag)
			{
				// The message format gets four arguments: the new key, a double line break, the
				// owner's name and the double line break again.
				string text = Environment.NewLine + Environment.NewLine;
				QuickKeyInfo owner = (QuickKeyInfo)this.quickKeys[num];

				if (DialogResult.Yes != MessageBox.Show(this, string.Format(
					Resources.MAPPINGKEY_USED_TEXT,
					new object[] {
						keyDlg.KeyText,
						text,
						owner.Name, text }),
					Resources.MAPPINGKEY_USED_TITLE, MessageBoxButtons.YesNo,
					MessageBoxIcon.Exclamation))
				{
					return keyText;
				}

				keyText = keyDlg.KeyText;
				owner.Active = false;
				owner.Key = string.Empty;
				foreach (DataRow dataRow in this.namesTable.Rows)
				{
					if (owner.Name.CompareTo((string)dataRow[ColumnName]) == 0)
					{
						dataRow[ColumnActive] = false;
						dataRow[ColumnKey] = string.Empty;
						break;
					}
				}
			}
			else
			{
				keyText = keyDlg.KeyText;
			}
			return keyText;
			}
		}

		private void btnSFListen_Click(object sender, System.EventArgs e)
		{
			txtSFListen.Text = this.EditKey(txtSFListen.Text);
		}

		private void btnSFNext_Click(object sender, System.EventArgs e)
		{
			this.txtSFNext.Text = this.EditKey(this.txtSFNext.Text);
		}

		private void btnSFPrev_Click(object sender, System.EventArgs e)
		{
			this.txtSFPrev.Text = this.EditKey(this.txtSFPrev.Text);
		}

		/// <summary>
		/// A switched-off hotkey keeps its text, greyed out. SaveSettings still stores that text,
		/// with its flag false.
		/// </summary>
		private void chkSFListen_CheckedChanged(object sender, System.EventArgs e)
		{
			this.btnSFListen.Enabled = this.chkSFListen.Checked;
			this.txtSFListen.Enabled = this.chkSFListen.Checked;
		}

		private void chkSFNext_CheckedChanged(object sender, System.EventArgs e)
		{
			this.btnSFNext.Enabled = this.chkSFNext.Checked;
			this.txtSFNext.Enabled = this.chkSFNext.Checked;
		}

		private void chkSFPrev_CheckedChanged(object sender, System.EventArgs e)
		{
			this.btnSFPrev.Enabled = this.chkSFPrev.Checked;
			this.txtSFPrev.Enabled = this.chkSFPrev.Checked;
		}

		/// <summary>
		/// Builds the help page address from the two values returned by AdInfoProvider.smethod_29
		/// and opens it. Any exception from either call shows the offline message instead.
		/// </summary>
		private void QuickVoiceDlg_HelpRequested(object sender,
			HelpEventArgs hlpevent)
		{
			try
			{
				int adid;
				string adtype;
				AdInfoProvider.smethod_29(4100, out adid, out adtype);
				string url =
					string.Format("http://www.zalridor.com/support/MVPro40/MorphDocQuickVoices.aspx?ADTYPE={0}&ADID={1}", adtype, adid);
				BrowserLauncher.smethod_0(this, url);
			}
			catch
			{
				MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
			}
			// Marked handled in both cases so the form runs no default help action.
			hlpevent.Handled = true;
		}

		private void menuItemPlay_Click(object sender, System.EventArgs e)
		{
			// Passes the clicked row's name to method_156 on the main form. Nothing happens until
			// MorphForm is set, or when the last press missed every row.
			if (this.morphForm != null && this.hitTest != null && this.hitTest.Row >= 0)
			{
				this.morphForm.method_156(
					(string)this.namesTable.Rows[this.GetTableRow()][ColumnName]);
			}
		}

		private void menuItemSet_Click(object sender, System.EventArgs e)
		{
			// Each menu item reuses the column handler, acting as a click on the key column or the
			// check column of the right-clicked row.
			if (this.hitTest != null && this.hitTest.Row >= 0)
			{
				this.HandleColumnClick(ColumnKey);
			}
		}

		private void menuItemActivate_Click(object sender, System.EventArgs e)
		{
			if (this.hitTest != null && this.hitTest.Row >= 0)
			{
				this.HandleColumnClick(ColumnActive);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
