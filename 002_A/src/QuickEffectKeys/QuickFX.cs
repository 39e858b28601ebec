/*
 * Edits the hotkeys for a list of quick sound effects and four fixed shortcut keys. The
 * constructor loads the four shortcuts and their enabled flags from AppSettings2 and builds an
 * empty grid table; the caller then sets KeyList, which adds one grid row per QuickKeyInfo. Grid
 * clicks and context-menu commands go through HandleCellAction, which changes the DataTable row
 * and then copies the change into the QuickKeyInfo with the same name, so the list passed in is
 * changed in place. Every key edit goes through EditKey, which resolves clashes with other
 * effects' keys. SaveSettings writes back only the four shortcuts.
 */
namespace QuickEffectKeys
{
    using Loader;
    using Dialogs;
    using ns12;
    using PreferencePages;
    using ns8;
    using ZalriDor.VoiceMorph.Properties;
    using ZalriDor.VoiceMorph.QuickFX;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class QuickFX : Form
    {
        /// <summary>
        /// Column indices follow the order in which SetupGrid adds the columns, and the same
        /// numbers index DataRow values elsewhere.
        /// </summary>
        private const int ColumnActive = 0;
        private const int ColumnName = 1;
        private const int ColumnKey = 2;
        private const int ColumnButton = 3;
        private AudioEngine audioEngine;
        /// <summary>
        /// Set by every mouse-down on the grid, right clicks included, so the context-menu handlers
        /// act on the row last clicked.
        /// </summary>
        private System.Windows.Forms.DataGrid.HitTestInfo hitTestInfo;
        /// <summary>
        /// Mirrors keyList row by row; rows are tied back to list entries only by the Name column.
        /// </summary>
        private DataTable namesTable;
        /// <summary>
        /// Holds QuickKeyInfo entries supplied by the caller. Edits go into these same objects, so
        /// the caller reads the results from it.
        /// </summary>
        private ArrayList keyList;
        private VoiceMorphForm voiceMorph;
        private CheckBox chkSFPrev;
        private TextBox txtSFPlay;
        private CheckBox chkSFPlay;
        private TextBox txtSFListen;
        private Label label2;
        private Button btnSFListen;
        private CheckBox chkSFListen;
        private Button btnSFNext;
        private CheckBox chkSFNext;
        private TextBox txtSFPrev;
        private Button btnSFPrev;
        private Button btnSFPlay;
        private TextBox txtSFNext;
        private DataGrid dataGrid1;
        private Button btnOK;
        private Button btnCancel;
        private Label label1;
        private ContextMenu contextMenu;
        private MenuItem menuItemPlay;
        private MenuItem menuItemSet;
        private MenuItem menuItemActivate;
        private Container components;

        /// <summary>
        /// Each checkbox's state also sets the Enabled state of its key text box and edit button,
        /// the same rule the CheckedChanged handlers keep later. SetupGrid runs here, so namesTable
        /// exists before KeyList is assigned.
        /// </summary>
        public QuickFX()
        {
            this.InitializeComponent();
            this.chkSFListen.Checked = AppSettings2.Instance.QuickFXListenEnabled;
            this.txtSFListen.Text = AppSettings2.Instance.QuickFXListenKey;
            this.btnSFListen.Enabled = this.chkSFListen.Checked;
            this.txtSFListen.Enabled = this.chkSFListen.Checked;
            this.chkSFPlay.Checked = AppSettings2.Instance.QuickFXPlayEnabled;
            this.txtSFPlay.Text = AppSettings2.Instance.QuickFXPlayKey;
            this.btnSFPlay.Enabled = this.chkSFPlay.Checked;
            this.txtSFPlay.Enabled = this.chkSFPlay.Checked;
            this.chkSFNext.Checked = AppSettings2.Instance.QuickFXNextEnabled;
            this.txtSFNext.Text = AppSettings2.Instance.QuickFXNextKey;
            this.btnSFNext.Enabled = this.chkSFNext.Checked;
            this.txtSFNext.Enabled = this.chkSFNext.Checked;
            this.chkSFPrev.Checked = AppSettings2.Instance.QuickFXPrevEnabled;
            this.txtSFPrev.Text = AppSettings2.Instance.QuickFXPrevKey;
            this.btnSFPrev.Enabled = this.chkSFPrev.Checked;
            this.txtSFPrev.Enabled = this.chkSFPrev.Checked;
            this.SetupGrid();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The width left after the 30-pixel check column and a 20-pixel margin is split: half goes
        /// to Name, a quarter each to the key and button columns. For example, a 450-pixel grid
        /// gives 400, so Name is 200 and the other two are 100 each.
        /// </summary>
        private void SetupGrid()
        {
            this.namesTable = new DataTable("NamesTable");
            this.namesTable.Columns.Add(new DataColumn("Вкл.", typeof(bool)));
            this.namesTable.Columns.Add(new DataColumn("Name"));
            this.namesTable.Columns.Add(new DataColumn("Клавиши"));
            this.namesTable.Columns.Add(new DataColumn("GridButton"));
            DataSet dataSource = new DataSet();
            dataSource.Tables.Add(this.namesTable);
            this.dataGrid1.SetDataBinding(dataSource, "NamesTable");
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.RowHeadersVisible = false;
            DataGridTableStyle style1 = new DataGridTableStyle();
            style1.MappingName = "NamesTable";
            int x = (this.dataGrid1.Size.Width - 30) - 20;
            int num2 = x / 2;
            DataGridBoolColumn column1 = new DataGridBoolColumn();
            column1.HeaderText = "Вкл.";
            column1.Width = 30;
            column1.MappingName = "Вкл.";
            style1.GridColumnStyles.Add(column1);
            DataGridTextBoxColumn column2 = new DataGridTextBoxColumn();
            column2.MappingName = "Name";
            column2.HeaderText = "Name";
            column2.Width = num2;
            style1.GridColumnStyles.Add(column2);
            column2 = new DataGridTextBoxColumn();
            column2.MappingName = "Клавиши";
            column2.HeaderText = "Клавиши";
            column2.Width = num2 / 2;
            style1.GridColumnStyles.Add(column2);
            ButtonColumn class2 = new ButtonColumn();
            class2.MappingName = "GridButton";
            class2.HeaderText = "Изменить";
            class2.Width = num2 / 2;
            style1.GridColumnStyles.Add(class2);
            style1.RowHeadersVisible = false;
            this.dataGrid1.TableStyles.Add(style1);
        }

        /// <summary>
        /// Rows are appended without clearing the table first, and AcceptChanges marks them as
        /// unchanged.
        /// </summary>
        private void FillGrid()
        {
            foreach (QuickKeyInfo info in this.keyList)
            {
                DataRow row = this.namesTable.NewRow();
                row["Вкл."] = info.Active;
                row["Name"] = info.Name;
                row["Клавиши"] = info.Key;
                this.namesTable.Rows.Add(row);
            }
            this.namesTable.AcceptChanges();
        }

        /// <summary>
        /// The hit test is stored before the button check so a right click still records the row
        /// for the context menu. Only a left click on a data row (Row &gt;= 0) acts at once.
        /// </summary>
        private void dataGrid1_MouseDown(object sender, MouseEventArgs e)
        {
            this.hitTestInfo = this.dataGrid1.HitTest(e.X, e.Y);
            if (MouseButtons.Left == e.Button)
            {
                int row = this.hitTestInfo.Row;
                if (row >= 0)
                {
                    this.HandleCellAction(this.hitTestInfo.Column);
                }
            }
        }

        /// <summary>
        /// The table index of the row from the last hit test. The hit test gives the row's place in
        /// the grid's view, which differs from its table index once a column header has sorted it.
        /// </summary>
        private int GetTableRow()
        {
            CurrencyManager manager = (CurrencyManager) this.dataGrid1.BindingContext[this.dataGrid1.DataSource, this.dataGrid1.DataMember];
            return this.namesTable.Rows.IndexOf(((DataRowView) manager.List[this.hitTestInfo.Row]).Row);
        }

        /// <summary>
        /// Works on the row from the last hit test. The grid is read-only, so values change only
        /// through this method and EditKey.
        /// </summary>
        private void HandleCellAction(int column)
        {
            int row = this.GetTableRow();
            switch (column)
            {
                case ColumnActive:
                    // Flips the check value in the table first. The loop then copies it into the
                    // first QuickKeyInfo whose Name matches the row.
                    this.namesTable.Rows[row][0] = !((bool) this.namesTable.Rows[row][0]);
                    this.namesTable.AcceptChanges();
                    foreach (QuickKeyInfo info in this.keyList)
                    {
                        if (info.Name.CompareTo((string) this.namesTable.Rows[row][1]) == 0)
                        {
                            info.Active = (bool) this.namesTable.Rows[row][0];
                            break;
                        }
                    }
                    break;

                case ColumnName:
                    break;

                case ColumnKey:
                case ColumnButton:
                    // EditKey returns the old key when the dialog is cancelled or a clash is
                    // declined, so writing back is harmless in those cases.
                    this.namesTable.Rows[row][2] = this.EditKey((string) this.namesTable.Rows[row][2]);
                    foreach (QuickKeyInfo info2 in this.keyList)
                    {
                        if (info2.Name.CompareTo((string) this.namesTable.Rows[row][1]) == 0)
                        {
                            info2.Key = (string) this.namesTable.Rows[row][2];
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Always returns true. Quick-effect changes are not saved here; they live in the KeyList
        /// objects.
        /// </summary>
        public bool SaveSettings()
        {
            AppSettings2.Instance.QuickFXListenEnabled = this.chkSFListen.Checked;
            AppSettings2.Instance.QuickFXListenKey = this.txtSFListen.Text;
            AppSettings2.Instance.QuickFXPlayEnabled = this.chkSFPlay.Checked;
            AppSettings2.Instance.QuickFXPlayKey = this.txtSFPlay.Text;
            AppSettings2.Instance.QuickFXNextEnabled = this.chkSFNext.Checked;
            AppSettings2.Instance.QuickFXNextKey = this.txtSFNext.Text;
            AppSettings2.Instance.QuickFXPrevEnabled = this.chkSFPrev.Checked;
            AppSettings2.Instance.QuickFXPrevKey = this.txtSFPrev.Text;
            return true;
        }

        /// <summary>
        /// The shortcut text boxes are read-only, so keys change only through EditKey. OK and
        /// Cancel set DialogResult, and the help button raises HelpRequested.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuickFX));
            this.chkSFPrev = new CheckBox();
            this.txtSFPlay = new TextBox();
            this.chkSFPlay = new CheckBox();
            this.txtSFListen = new TextBox();
            this.label2 = new Label();
            this.btnSFListen = new Button();
            this.chkSFListen = new CheckBox();
            this.btnSFNext = new Button();
            this.chkSFNext = new CheckBox();
            this.txtSFPrev = new TextBox();
            this.btnSFPrev = new Button();
            this.btnSFPlay = new Button();
            this.txtSFNext = new TextBox();
            this.dataGrid1 = new DataGrid();
            this.contextMenu = new ContextMenu();
            this.menuItemPlay = new MenuItem();
            this.menuItemSet = new MenuItem();
            this.menuItemActivate = new MenuItem();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.label1 = new Label();
            ((ISupportInitialize) this.dataGrid1).BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.chkSFPrev, "chkSFPrev");
            this.chkSFPrev.Name = "chkSFPrev";
            this.chkSFPrev.CheckedChanged += new EventHandler(this.chkSFPrev_CheckedChanged);
            resources.ApplyResources(this.txtSFPlay, "txtSFPlay");
            this.txtSFPlay.Name = "txtSFPlay";
            this.txtSFPlay.ReadOnly = true;
            resources.ApplyResources(this.chkSFPlay, "chkSFPlay");
            this.chkSFPlay.Name = "chkSFPlay";
            this.chkSFPlay.CheckedChanged += new EventHandler(this.chkSFPlay_CheckedChanged);
            resources.ApplyResources(this.txtSFListen, "txtSFListen");
            this.txtSFListen.Name = "txtSFListen";
            this.txtSFListen.ReadOnly = true;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            resources.ApplyResources(this.btnSFListen, "btnSFListen");
            this.btnSFListen.Name = "btnSFListen";
            this.btnSFListen.Click += new EventHandler(this.btnSFListen_Click);
            resources.ApplyResources(this.chkSFListen, "chkSFListen");
            this.chkSFListen.Name = "chkSFListen";
            this.chkSFListen.CheckedChanged += new EventHandler(this.chkSFListen_CheckedChanged);
            resources.ApplyResources(this.btnSFNext, "btnSFNext");
            this.btnSFNext.Name = "btnSFNext";
            this.btnSFNext.Click += new EventHandler(this.btnSFNext_Click);
            resources.ApplyResources(this.chkSFNext, "chkSFNext");
            this.chkSFNext.Name = "chkSFNext";
            this.chkSFNext.CheckedChanged += new EventHandler(this.chkSFNext_CheckedChanged);
            resources.ApplyResources(this.txtSFPrev, "txtSFPrev");
            this.txtSFPrev.Name = "txtSFPrev";
            this.txtSFPrev.ReadOnly = true;
            resources.ApplyResources(this.btnSFPrev, "btnSFPrev");
            this.btnSFPrev.Name = "btnSFPrev";
            this.btnSFPrev.Click += new EventHandler(this.btnSFPrev_Click);
            resources.ApplyResources(this.btnSFPlay, "btnSFPlay");
            this.btnSFPlay.Name = "btnSFPlay";
            this.btnSFPlay.Click += new EventHandler(this.btnSFPlay_Click);
            resources.ApplyResources(this.txtSFNext, "txtSFNext");
            this.txtSFNext.Name = "txtSFNext";
            this.txtSFNext.ReadOnly = true;
            resources.ApplyResources(this.dataGrid1, "dataGrid1");
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.ContextMenu = this.contextMenu;
            this.dataGrid1.DataMember = "";
            this.dataGrid1.HeaderForeColor = SystemColors.ControlText;
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ParentRowsVisible = false;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.RowHeadersVisible = false;
            this.dataGrid1.RowHeaderWidth = 0;
            this.dataGrid1.MouseDown += new MouseEventHandler(this.dataGrid1_MouseDown);
            this.contextMenu.MenuItems.AddRange(new MenuItem[] { this.menuItemPlay, this.menuItemSet, this.menuItemActivate });
            this.menuItemPlay.Index = 0;
            resources.ApplyResources(this.menuItemPlay, "menuItemPlay");
            this.menuItemPlay.Click += new EventHandler(this.menuItemPlay_Click);
            this.menuItemSet.Index = 1;
            resources.ApplyResources(this.menuItemSet, "menuItemSet");
            this.menuItemSet.Click += new EventHandler(this.menuItemSet_Click);
            this.menuItemActivate.Index = 2;
            resources.ApplyResources(this.menuItemActivate, "menuItemActivate");
            this.menuItemActivate.Click += new EventHandler(this.menuItemActivate_Click);
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            base.Controls.Add(this.label1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.dataGrid1);
            base.Controls.Add(this.txtSFPlay);
            base.Controls.Add(this.txtSFListen);
            base.Controls.Add(this.txtSFPrev);
            base.Controls.Add(this.txtSFNext);
            base.Controls.Add(this.chkSFPrev);
            base.Controls.Add(this.chkSFPlay);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.btnSFListen);
            base.Controls.Add(this.chkSFListen);
            base.Controls.Add(this.btnSFNext);
            base.Controls.Add(this.chkSFNext);
            base.Controls.Add(this.btnSFPrev);
            base.Controls.Add(this.btnSFPlay);
            base.HelpButton = true;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "QuickFX";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.HelpRequested += new HelpEventHandler(this.QuickFX_HelpRequested);
            ((ISupportInitialize) this.dataGrid1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
            ResourceLoader.load_resources(this);
        }

        /// <summary>
        /// Opens ToggleKeyDlg with the current key. An empty or unchanged result is accepted without
        /// a clash search, so a key can always be cleared or kept. Only keyList is searched, not the
        /// four shortcut text boxes. KeyList must be set before a new non-empty key is chosen.
        /// </summary>
        private string EditKey(string currentKey)
        {
            ToggleKeyDlg form = new ToggleKeyDlg();
            form.AudioEngine = this.audioEngine;
            form.KeyText = currentKey;
            if (DialogResult.OK == form.ShowDialog(this))
            {
                bool flag = false;
                int index = 0;
                if ((form.KeyText.Length > 0) && (form.KeyText.CompareTo(currentKey) != 0))
                {
                    foreach (QuickKeyInfo info in this.keyList)
                    {
                        // index counts only entries that do not match, so after the break it
                        // points at the first entry holding the key. For example, if the key is
                        // already on the third entry, flag is true and index is 2.
                        if (info.Key.CompareTo(form.KeyText) == 0)
                        {
                            flag = true;
                            break;
                        }
                        index++;
                    }
                }
                if (!flag)
                {
                    currentKey = form.KeyText;
                }
                else
                {
                    string text = Environment.NewLine + Environment.NewLine;
                    // The format gets the new key, a blank-line separator, the name of the entry
                    // that holds the key, and the separator again.
                    if (DialogResult.Yes == MessageBox.Show(this, string.Format(Resources.MAPPINGKEY_USED_TEXT, new object[] { form.KeyText, text, ((QuickKeyInfo) this.keyList[index]).Name, text }), Resources.MAPPINGKEY_USED_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                    {
                        // Choosing Yes moves the key. The old holder is deactivated and cleared
                        // both in keyList and in its grid row, found by name. Choosing No leaves
                        // currentKey unchanged.
                        currentKey = form.KeyText;
                        ((QuickKeyInfo) this.keyList[index]).Active = false;
                        ((QuickKeyInfo) this.keyList[index]).Key = string.Empty;
                        foreach (DataRow row in this.namesTable.Rows)
                        {
                            if (((QuickKeyInfo) this.keyList[index]).Name.CompareTo((string) row[1]) == 0)
                            {
                                row[0] = false;
                                row[2] = string.Empty;
                                break;
                            }
                        }
                    }
                }
            }
            form.Dispose();
            return currentKey;
        }

        private void btnSFListen_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog returns the existing text, so the box is left unchanged.
            this.txtSFListen.Text = this.EditKey(this.txtSFListen.Text);
        }

        private void btnSFPlay_Click(object sender, EventArgs e)
        {
            this.txtSFPlay.Text = this.EditKey(this.txtSFPlay.Text);
        }

        private void btnSFNext_Click(object sender, EventArgs e)
        {
            this.txtSFNext.Text = this.EditKey(this.txtSFNext.Text);
        }

        /// <summary>
        /// The key box and its button are enabled only while the shortcut is turned on.
        /// </summary>
        private void chkSFListen_CheckedChanged(object sender, EventArgs e)
        {
            this.btnSFListen.Enabled = this.chkSFListen.Checked;
            this.txtSFListen.Enabled = this.chkSFListen.Checked;
        }

        private void chkSFPlay_CheckedChanged(object sender, EventArgs e)
        {
            this.btnSFPlay.Enabled = this.chkSFPlay.Checked;
            this.txtSFPlay.Enabled = this.chkSFPlay.Checked;
        }

        private void chkSFNext_CheckedChanged(object sender, EventArgs e)
        {
            this.btnSFNext.Enabled = this.chkSFNext.Checked;
            this.txtSFNext.Enabled = this.chkSFNext.Checked;
        }

        private void chkSFPrev_CheckedChanged(object sender, EventArgs e)
        {
            this.btnSFPrev.Enabled = this.chkSFPrev.Checked;
            this.txtSFPrev.Enabled = this.chkSFPrev.Checked;
        }

        /// <summary>
        /// Builds a help page address from the two values that AdInfoProvider returns and opens it
        /// in a browser. Any exception shows the offline message instead. Handled is set in both
        /// cases, so the default help handling does not run.
        /// </summary>
        private void QuickFX_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                int num;
                string str;
                AdInfoProvider.GetAdInfo(0x1004, out num, out str);
                string uniformResourceLocator = string.Format("http://www.zalridor.com/support/MVPro40/MorphDocQuickFX.aspx?ADTYPE={0}&ADID={1}", str, num);
                BrowserLauncher.Open(this, uniformResourceLocator);
            }
            catch
            {
                MessageBox.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Plays the effect named in the row under the last mouse-down. Nothing happens until
        /// VoiceMorph has been set.
        /// </summary>
        private void menuItemPlay_Click(object sender, EventArgs e)
        {
            if ((this.voiceMorph != null) && (this.hitTestInfo != null) && (this.hitTestInfo.Row >= 0))
            {
                this.voiceMorph.PlayQuickFX((string) this.namesTable.Rows[this.GetTableRow()][1]);
            }
        }

        /// <summary>
        /// Does the same as a left click on the key column: it opens the key editor for the clicked
        /// row.
        /// </summary>
        private void menuItemSet_Click(object sender, EventArgs e)
        {
            if ((this.hitTestInfo != null) && (this.hitTestInfo.Row >= 0))
            {
                this.HandleCellAction(ColumnKey);
            }
        }

        /// <summary>
        /// Does the same as a left click on the check column: it toggles the clicked row.
        /// </summary>
        private void menuItemActivate_Click(object sender, EventArgs e)
        {
            if ((this.hitTestInfo != null) && (this.hitTestInfo.Row >= 0))
            {
                this.HandleCellAction(ColumnActive);
            }
        }

        private void btnSFPrev_Click(object sender, EventArgs e)
        {
            this.txtSFPrev.Text = this.EditKey(this.txtSFPrev.Text);
        }

        /// <summary>
        /// Passed to each ToggleKeyDlg that EditKey opens.
        /// </summary>
        public AudioEngine AudioEngine
        {
            set
            {
                this.audioEngine = value;
            }
        }

        public VoiceMorphForm VoiceMorph
        {
            set
            {
                this.voiceMorph = value;
            }
        }

        /// <summary>
        /// Setting the list fills the grid right away, so set it once, after construction. The
        /// getter returns the same list, with edits applied.
        /// </summary>
        public ArrayList KeyList
        {
            get
            {
                return this.keyList;
            }
            set
            {
                this.keyList = value;
                this.FillGrid();
            }
        }
    }
}
