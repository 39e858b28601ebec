/*
 * Dialog that edits quick-key mappings in a grid and two optional keys kept in AppPreferences. The
 * constructor loads those preferences and builds the table; the caller then assigns SoundManager,
 * Morpher and QuickFXQuickKeyInfoList, whose setter adds one row per entry. Each mouse-down stores
 * a grid hit test that GetHitRow, the click handler and the context-menu handlers read. Edits go
 * to the table row and, by name, to the matching list entry, which the caller reads back through
 * the getter; DoPersist stores only the preferences.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;
using System.Collections.Generic;
using ZalriDor.VoiceMorph.QuickFX;

namespace A
{
    /// <summary>
    /// type for the QuickKey pref dialog
    /// </summary>
    public class QuickFXKeysDialog : System.Windows.Forms.Form
    {
        #region fields
        /// <summary>
        /// associated sound manager
        /// </summary>
        private JY _mhJY;
        /// <summary>
        /// the grid
        /// </summary>
        private System.Windows.Forms.DataGrid.HitTestInfo _mhDataGridHitTestInfo;
        /// <summary>
        /// the table
        /// </summary>
        private System.Data.DataTable _mhDataTable;
        /// <summary>
        /// the list of keys
        /// </summary>
        private System.Collections.Generic.List<QuickKeyInfo> _mhQuickFXQuickKeyInfoList;
        /// <summary>
        /// fetch a morpher instance
        /// </summary>
        private MainForm _mhMorpher = null;
        /// <summary>
        /// column 0 is on/off
        /// </summary>
        private const int FX_COLUMN_ACTIVE = 0;
        /// <summary>
        /// column 1 is the name
        /// </summary>
        private const int FX_COLUMN_KEYFORMAT = 1;
        /// <summary>
        /// column 2 is the key
        /// </summary>
        private const int FX_COLUMN_KEYS = 2;
        /// <summary>
        /// column 3 is change
        /// </summary>
        private const int FX_COLUMN_CHANGE = 3;
        /// <summary>
        /// Both text boxes are read-only, so their keys change only through the buttons that call
        /// HandleButtonClick; each text box and its button are enabled only while the matching
        /// checkbox is checked.
        /// </summary>
        private System.Windows.Forms.TextBox _mhUTTextBoxAutoCostumeReset;
        private System.Windows.Forms.CheckBox _mhUTCheckBoxAutoCostumeReset;
        private System.Windows.Forms.TextBox _mhUTTextBoxAutoCostume;
        private System.Windows.Forms.Label _mhUTLabelAutoCostume;
        private System.Windows.Forms.Button _mhUTButtonAutoCostume;
        private System.Windows.Forms.CheckBox _mhUTCheckBoxAutoCostume;
        private System.Windows.Forms.Button _mhUTButtonAutoCostumeReset;
        private System.Windows.Forms.DataGrid _mhUTDataGrid;
        private System.Windows.Forms.Button _mhUTButtonOk;
        private System.Windows.Forms.Button _mhUTButtonCancel;
        private System.Windows.Forms.Label _mhUTLabelInfo;
        /// <summary>
        /// The three context-menu items act on the row from the last mouse-down, including a
        /// right-click, because OnUTDataGridMouseDown stores the hit test for every button.
        /// </summary>
        private System.Windows.Forms.ContextMenu _mhUTContextMenu;
        private System.Windows.Forms.MenuItem _mhUTRampToMorphMenuItem;
        private System.Windows.Forms.MenuItem _mhUTChangeKeyMenuItem;
        private System.Windows.Forms.MenuItem _mhUTToggleActiveMenuItem;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        #region constructor
        /// <summary>
        /// ctor
        /// </summary>
        public QuickFXKeysDialog()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            // Enabled states are set by hand below because assigning Checked raises CheckedChanged
            // only when the value changes, and the checkboxes start unchecked; a stored false
            // would otherwise leave the controls enabled.
            _mhUTCheckBoxAutoCostume.Checked = AppPreferences.Instance.KMSFListenOn;
            _mhUTTextBoxAutoCostume.Text = AppPreferences.Instance.KMSFListenValue;
            _mhUTButtonAutoCostume.Enabled = _mhUTCheckBoxAutoCostume.Checked;
            _mhUTTextBoxAutoCostume.Enabled = _mhUTCheckBoxAutoCostume.Checked;
            _mhUTCheckBoxAutoCostumeReset.Checked = AppPreferences.Instance.KMSFPlayOn;
            _mhUTTextBoxAutoCostumeReset.Text = AppPreferences.Instance.KMSFPlayValue;
            _mhUTButtonAutoCostumeReset.Enabled = _mhUTCheckBoxAutoCostumeReset.Checked;
            _mhUTTextBoxAutoCostumeReset.Enabled = _mhUTCheckBoxAutoCostumeReset.Checked;

            // and the table
            SetupTable();
        }
        #endregion

        #region properties
        /// <summary>
        /// associate a sound manager (JY)
        /// </summary>
        public JY SoundManager
        {
            set
            {
                this._mhJY = value;
            }
        }

        /// <summary>
        /// associate a morpher instance (MC)
        /// </summary>
        public MainForm Morpher
        {
            set
            {
                this._mhMorpher = value;
            }
        }

        /// <summary>
        /// set up and pick up the key commands
        /// </summary>
        public List<QuickKeyInfo> QuickFXQuickKeyInfoList
        {
            set
            {
                this._mhQuickFXQuickKeyInfoList = value;
                // UpdateDataTable appends one row per entry without clearing earlier rows. The
                // list is kept, not copied, so Active and Key edits made in this dialog change the
                // caller's QuickKeyInfo objects directly.
                UpdateDataTable();
            }

            get
            {
                return _mhQuickFXQuickKeyInfoList;
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region private methods
        /// <summary>
        /// set up the key table
        /// </summary>
        private void SetupTable()
        {
            // The table name, the column names and the grid table style's MappingName values use
            // the same SJ.MY strings, so the style and the bindings apply only while these stay
            // equal.
            _mhDataTable = new System.Data.DataTable(SJ.MY(32840));

            // has to have this column first
            _mhDataTable.Columns.Add(new DataColumn(SJ.MY(1981), typeof(bool)));

            // the rest can be out of order
            // morph name
            _mhDataTable.Columns.Add(new DataColumn(SJ.MY(4971)));
            // display format
            _mhDataTable.Columns.Add(new DataColumn(SJ.MY(32861)));
            // change key button
            _mhDataTable.Columns.Add(new DataColumn(SJ.MY(32870)));

            // make this bindable
            System.Data.DataSet mhDataSet;
            mhDataSet = new System.Data.DataSet();
            mhDataSet.Tables.Add(_mhDataTable);
            // Binding to the DataSet with the table name as DataMember makes the grid's
            // CurrencyManager list the table's rows, which GetHitRow relies on.
            _mhUTDataGrid.SetDataBinding(mhDataSet, SJ.MY(32840));
            _mhUTDataGrid.CaptionVisible = false;
            _mhUTDataGrid.RowHeadersVisible = false;

            // then tell the grid about it
            DataGridTableStyle mhDataGridTableStyle = new DataGridTableStyle();
            mhDataGridTableStyle.MappingName = SJ.MY(32840);

            // these are some pixel widths
            int iKeyFormat = (((_mhUTDataGrid.Size.Width - 30) - 20) / 2);

            // the table styles
            // _mhActive
            DataGridBoolColumn mhDataGridBoolColumn = new DataGridBoolColumn();
            mhDataGridBoolColumn.HeaderText = MorphVOXPro.MyResources.ON;
            // Column widths come from the grid width: iKeyFormat is (width - 30 for this checkbox
            // column - 20) / 2. A 450-pixel grid gives 200 for the name and 100 each for the key
            // and change columns, 430 in all, with 20 pixels left over.
            mhDataGridBoolColumn.Width = 30;
            mhDataGridBoolColumn.MappingName = SJ.MY(1981);
            mhDataGridTableStyle.GridColumnStyles.Add(mhDataGridBoolColumn);

            // morph name
            DataGridTextBoxColumn mhDataGridTextBoxColumn = new DataGridTextBoxColumn();
            mhDataGridTextBoxColumn.MappingName = SJ.MY(4971);
            mhDataGridTextBoxColumn.HeaderText = MorphVOXPro.MyResources.NAME;
            mhDataGridTextBoxColumn.Width = iKeyFormat;
            mhDataGridTableStyle.GridColumnStyles.Add(mhDataGridTextBoxColumn);

            // key format
            mhDataGridTextBoxColumn = new DataGridTextBoxColumn();
            mhDataGridTextBoxColumn.MappingName = SJ.MY(32861);
            mhDataGridTextBoxColumn.HeaderText = MorphVOXPro.MyResources.KEYMAP_BTN_SET;
            mhDataGridTextBoxColumn.Width = iKeyFormat / 2;
            mhDataGridTableStyle.GridColumnStyles.Add(mhDataGridTextBoxColumn);

            // change key
            ButtonColumn mhDataGridButtonColumn = new ButtonColumn();
            mhDataGridButtonColumn.MappingName = SJ.MY(32870);
            mhDataGridButtonColumn.HeaderText = MorphVOXPro.MyResources.CHANGE;
            mhDataGridButtonColumn.Width = iKeyFormat / 2;
            // The four styles are added in this order, so grid column 0 is active, 1 the name, 2
            // the key and 3 the change button; these are the indexes HandleLeftClick switches on.
            mhDataGridTableStyle.GridColumnStyles.Add(mhDataGridButtonColumn);

            // add the style
            mhDataGridTableStyle.RowHeadersVisible = false;
            _mhUTDataGrid.TableStyles.Add(mhDataGridTableStyle);
        }
        /// <summary>
        /// add in all the morphs
        /// </summary>
        private void UpdateDataTable()
        {
            // The key string goes into the third column, and the change-button column is left
            // unset.
            foreach (QuickKeyInfo mhQuickFXQuickKeyInfo in _mhQuickFXQuickKeyInfoList)
            {
                System.Data.DataRow mhDataRow;
                mhDataRow = _mhDataTable.NewRow();

                mhDataRow[SJ.MY(1981)] = mhQuickFXQuickKeyInfo.Active;
                mhDataRow[SJ.MY(4971)] = mhQuickFXQuickKeyInfo.Name;
                mhDataRow[SJ.MY(32861)] = mhQuickFXQuickKeyInfo.Key;

                _mhDataTable.Rows.Add(mhDataRow);
            }
            // AcceptChanges marks the new rows as unchanged, so the table holds no pending edits.
            _mhDataTable.AcceptChanges();
        }
        /// <summary>
        /// user clicked the data grid
        /// </summary>
        private void OnUTDataGridMouseDown(object mh, System.Windows.Forms.MouseEventArgs mhMouseEventArgs)
        {
            // The hit test is stored for every mouse button, so the context-menu handlers, which
            // run after a right-click, can find the row.
            _mhDataGridHitTestInfo = _mhUTDataGrid.HitTest(
                mhMouseEventArgs.X, mhMouseEventArgs.Y);

            if (MouseButtons.Left == mhMouseEventArgs.Button)
            {
                // Row is -1 for hits outside the data rows, such as column headers or empty space,
                // and those hits are ignored.
                if (_mhDataGridHitTestInfo.Row >= 0)
                {
                    HandleLeftClick(_mhDataGridHitTestInfo.Column);
                }
            }
        }

        /// <summary>
        /// user has left clicked a table cell
        /// </summary>
        /// <param name="iColumn"></param>
        private void HandleLeftClick(int iColumn)
        {
            // Callers must first check that the stored hit-test row is 0 or more, because
            // GetHitRow uses it as an index into the bound list.
            System.Data.DataRow mhHitRow = GetHitRow();
            switch (iColumn)
            {
                case FX_COLUMN_ACTIVE:
                    // invert status
                    mhHitRow[0] = !(bool)mhHitRow[0];
                    _mhDataTable.AcceptChanges();
                    // and change the status
                    foreach (QuickKeyInfo mhQuickFXQuickKeyInfo in _mhQuickFXQuickKeyInfoList)
                    {
                        if (mhQuickFXQuickKeyInfo.Name.CompareTo((string)mhHitRow[1]) == 0)
                        {
                            mhQuickFXQuickKeyInfo.Active = (bool)mhHitRow[0];
                            break;
                        }
                    }
                    break;
                // A click on the name column changes nothing.
                case FX_COLUMN_KEYFORMAT:
                    break;
                    case FX_COLUMN_KEYS:
                    // Both the key column and the change-button column open key capture; the
                    // returned string goes into the row even when it is the old key, then to the
                    // list entry found by name.
                    case FX_COLUMN_CHANGE:
                        // get the new key format
                        mhHitRow[2] = 
                            HandleButtonClick((string)mhHitRow[2]);

                        // change it in the list structure
                        foreach (QuickKeyInfo mhQuickFXQuickKeyInfo in _mhQuickFXQuickKeyInfoList)
                        {
                            if (mhQuickFXQuickKeyInfo.Name.CompareTo((string)mhHitRow[1]) == 0)
                            {
                                mhQuickFXQuickKeyInfo.Key = (string)mhHitRow[2];
                                break;
                            }
                        }
                        break;
            }
        }

        /// <summary>
        /// table row shown at the last hit-test grid row
        /// </summary>
        private System.Data.DataRow GetHitRow()
        {
            // The CurrencyManager for the grid's DataSource and DataMember lists DataRowViews in
            // the order the grid shows them, so the stored row index picks the row that was
            // clicked.
            CurrencyManager mhCurrencyManager = (CurrencyManager)_mhUTDataGrid.BindingContext[_mhUTDataGrid.DataSource, _mhUTDataGrid.DataMember];
            return ((DataRowView)mhCurrencyManager.List[_mhDataGridHitTestInfo.Row]).Row;
        }

        /// <summary>
        /// Between this dialog and prefs, it's not nice to automatically
        /// change state.  Call when user hits Ok to update values to persist.
        /// </summary>
        public bool DoPersist()
        {
            // Only the two checkbox states and the two key texts are written, and the key list is
            // not saved here; the method returns true in every case.
            AppPreferences.Instance.KMSFListenOn = _mhUTCheckBoxAutoCostume.Checked;
            AppPreferences.Instance.KMSFListenValue = _mhUTTextBoxAutoCostume.Text;
            AppPreferences.Instance.KMSFPlayOn = _mhUTCheckBoxAutoCostumeReset.Checked;
            AppPreferences.Instance.KMSFPlayValue = _mhUTTextBoxAutoCostumeReset.Text;

            return true;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickFXKeysDialog));
            this._mhUTTextBoxAutoCostumeReset = new System.Windows.Forms.TextBox();
            this._mhUTCheckBoxAutoCostumeReset = new System.Windows.Forms.CheckBox();
            this._mhUTTextBoxAutoCostume = new System.Windows.Forms.TextBox();
            this._mhUTLabelAutoCostume = new System.Windows.Forms.Label();
            this._mhUTButtonAutoCostume = new System.Windows.Forms.Button();
            this._mhUTCheckBoxAutoCostume = new System.Windows.Forms.CheckBox();
            this._mhUTButtonAutoCostumeReset = new System.Windows.Forms.Button();
            this._mhUTDataGrid = new System.Windows.Forms.DataGrid();
            this._mhUTContextMenu = new System.Windows.Forms.ContextMenu();
            this._mhUTRampToMorphMenuItem = new System.Windows.Forms.MenuItem();
            this._mhUTChangeKeyMenuItem = new System.Windows.Forms.MenuItem();
            this._mhUTToggleActiveMenuItem = new System.Windows.Forms.MenuItem();
            this._mhUTButtonOk = new System.Windows.Forms.Button();
            this._mhUTButtonCancel = new System.Windows.Forms.Button();
            this._mhUTLabelInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._mhUTDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _mhUTTextBoxAutoCostumeReset
            // 
            resources.ApplyResources(this._mhUTTextBoxAutoCostumeReset, SJ.MY(33243));
            this._mhUTTextBoxAutoCostumeReset.Name = SJ.MY(33243);
            this._mhUTTextBoxAutoCostumeReset.ReadOnly = true;
            // 
            // _mhUTCheckBoxAutoCostumeReset
            // 
            resources.ApplyResources(this._mhUTCheckBoxAutoCostumeReset, SJ.MY(33262));
            this._mhUTCheckBoxAutoCostumeReset.Name = SJ.MY(33262);
            this._mhUTCheckBoxAutoCostumeReset.CheckedChanged += new System.EventHandler(this.OnAutoCostumeResetCheckedChanged);
            // 
            // _mhUTTextBoxAutoCostume
            // 
            resources.ApplyResources(this._mhUTTextBoxAutoCostume, SJ.MY(32891));
            this._mhUTTextBoxAutoCostume.Name = SJ.MY(32891);
            this._mhUTTextBoxAutoCostume.ReadOnly = true;
            // 
            // _mhUTLabelAutoCostume
            // 
            resources.ApplyResources(this._mhUTLabelAutoCostume, SJ.MY(27454));
            this._mhUTLabelAutoCostume.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._mhUTLabelAutoCostume.Name = SJ.MY(27454);
            // 
            // _mhUTButtonAutoCostume
            // 
            resources.ApplyResources(this._mhUTButtonAutoCostume, SJ.MY(32914));
            this._mhUTButtonAutoCostume.Name = SJ.MY(32914);
            this._mhUTButtonAutoCostume.Click += new System.EventHandler(this.OnUTButtonAutoCostumeClick);
            // 
            // _mhUTCheckBoxAutoCostume
            // 
            resources.ApplyResources(this._mhUTCheckBoxAutoCostume, SJ.MY(32937));
            this._mhUTCheckBoxAutoCostume.Name = SJ.MY(32937);
            this._mhUTCheckBoxAutoCostume.CheckedChanged += new System.EventHandler(this.OnAutoCostumeCheckedChanged);
            // 
            // _mhUTButtonAutoCostumeReset
            // 
            resources.ApplyResources(this._mhUTButtonAutoCostumeReset, SJ.MY(33281));
            this._mhUTButtonAutoCostumeReset.Name = SJ.MY(33281);
            this._mhUTButtonAutoCostumeReset.Click += new System.EventHandler(this.OnAutoCostumeResetClick);
            // 
            // _mhUTDataGrid
            // 
            resources.ApplyResources(this._mhUTDataGrid, SJ.MY(32960));
            this._mhUTDataGrid.CaptionVisible = false;
            this._mhUTDataGrid.ContextMenu = this._mhUTContextMenu;
            this._mhUTDataGrid.DataMember = "";
            this._mhUTDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this._mhUTDataGrid.Name = SJ.MY(32960);
            this._mhUTDataGrid.ParentRowsVisible = false;
            this._mhUTDataGrid.ReadOnly = true;
            this._mhUTDataGrid.RowHeadersVisible = false;
            this._mhUTDataGrid.RowHeaderWidth = 0;
            this._mhUTDataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnUTDataGridMouseDown);
            // 
            // _mhUTContextMenu
            // 
            this._mhUTContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this._mhUTRampToMorphMenuItem,
                this._mhUTChangeKeyMenuItem,
                this._mhUTToggleActiveMenuItem});
            resources.ApplyResources(this._mhUTContextMenu, SJ.MY(32979));
            // 
            // _mhUTRampToMorphMenuItem
            // 
            resources.ApplyResources(this._mhUTRampToMorphMenuItem, SJ.MY(33010));
            this._mhUTRampToMorphMenuItem.Index = 0;
            this._mhUTRampToMorphMenuItem.Click += new System.EventHandler(this.OnUTRampToMorphMenuItemClick);
            // 
            // _mhUTChangeKeyMenuItem
            // 
            resources.ApplyResources(this._mhUTChangeKeyMenuItem, SJ.MY(33035));
            this._mhUTChangeKeyMenuItem.Index = 1;
            this._mhUTChangeKeyMenuItem.Click += new System.EventHandler(this.OnChangeKey);
            // 
            // _mhUTToggleActiveMenuItem
            // 
            resources.ApplyResources(this._mhUTToggleActiveMenuItem, SJ.MY(33058));
            this._mhUTToggleActiveMenuItem.Index = 2;
            this._mhUTToggleActiveMenuItem.Click += new System.EventHandler(this.OnToggleActive);
            // 
            // _mhUTButtonOk
            // 
            resources.ApplyResources(this._mhUTButtonOk, SJ.MY(129));
            this._mhUTButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._mhUTButtonOk.Name = SJ.MY(129);
            // 
            // _mhUTButtonCancel
            // 
            resources.ApplyResources(this._mhUTButtonCancel, SJ.MY(110));
            this._mhUTButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._mhUTButtonCancel.Name = SJ.MY(110);
            // 
            // _mhUTLabelInfo
            // 
            resources.ApplyResources(this._mhUTLabelInfo, SJ.MY(193));
            this._mhUTLabelInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._mhUTLabelInfo.Name = SJ.MY(193);
            // 
            // QuickFXKeysDialog
            // 
            this.AcceptButton = this._mhUTButtonOk;
            resources.ApplyResources(this, SJ.MY(353));
            this.CancelButton = this._mhUTButtonCancel;
            this.Controls.Add(this._mhUTLabelInfo);
            this.Controls.Add(this._mhUTButtonCancel);
            this.Controls.Add(this._mhUTButtonOk);
            this.Controls.Add(this._mhUTDataGrid);
            this.Controls.Add(this._mhUTTextBoxAutoCostumeReset);
            this.Controls.Add(this._mhUTTextBoxAutoCostume);
            this.Controls.Add(this._mhUTCheckBoxAutoCostumeReset);
            this.Controls.Add(this._mhUTLabelAutoCostume);
            this.Controls.Add(this._mhUTButtonAutoCostume);
            this.Controls.Add(this._mhUTCheckBoxAutoCostume);
            this.Controls.Add(this._mhUTButtonAutoCostumeReset);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = SJ.MY(6706);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this._mhUTDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Shows the key capture dialog with the current key mh and returns the key to keep: mh
        /// unchanged on cancel or on a declined conflict, otherwise the captured key. The value set
        /// through SoundManager is passed to the dialog as its KeyboardHook.
        /// </summary>
        private string HandleButtonClick(string mh)
        {
            MorphVOXPro.KeyCaptureDialog mhKeyDialog = new MorphVOXPro.KeyCaptureDialog();
            mhKeyDialog.KeyboardHook = _mhJY;
            mhKeyDialog.MappedKey = mh;

            // The key dialog returns its result in MappedKey. Anything other than OK keeps the old key.
            DialogResult mhDialogResultKeyDialog = mhKeyDialog.ShowDialog(this);
            if (DialogResult.OK == mhDialogResultKeyDialog)
            {
                // check for uniqueness
                bool bKeyUsed = false;
                // iIndex stops at the position of the first list entry that already uses the
                // captured key, and it is read only when bKeyUsed is true.
                int iIndex = 0;
                // An empty or unchanged key is never checked against other entries, so any number
                // of entries can be left unbound and an entry keeps its own key.
                if (mhKeyDialog.MappedKey.Length > 0 && mhKeyDialog.MappedKey.CompareTo(mh) != 0)
                {
                    using (System.Collections.Generic.List<QuickKeyInfo>.Enumerator e = _mhQuickFXQuickKeyInfoList.GetEnumerator())
                    {
                        while (e.MoveNext())
                        {
                            // The first entry with the same key is found.
                            if (e.Current.Key.CompareTo(mhKeyDialog.MappedKey) == 0)
                            {
                                bKeyUsed = true;
                                break;
                            }
                            iIndex++;
                        }
                    }
                }

                // Example: if F5 is captured while list entry 3 holds F5, answering Yes moves F5
                // here and leaves entry 3 inactive with an empty key, in both the list and its
                // table row; answering No returns the old key. The check looks only at list
                // entries.
                if (bKeyUsed)
                {
                    string mhNewLine = Environment.NewLine + Environment.NewLine;
                    if (DialogResult.Yes == MessageBoxForm.UN(
                        this,
                        String.Format(MorphVOXPro.MyResources.MAPPINGKEY_USED_TEXT, mhKeyDialog.MappedKey, mhNewLine, _mhQuickFXQuickKeyInfoList[iIndex].Name, mhNewLine),
                        MorphVOXPro.MyResources.MAPPINGKEY_USED_TITLE,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning))
                    {
                        mh = mhKeyDialog.MappedKey;
                        // clear it out
                        _mhQuickFXQuickKeyInfoList[iIndex].Active = false;
                        _mhQuickFXQuickKeyInfoList[iIndex].Key = String.Empty;

                        foreach (System.Data.DataRow mhDataRow in _mhDataTable.Rows)
                        {
                            // The cleared entry's table row is found by name; with duplicate
                            // names, the first row with that name is cleared.
                            if (_mhQuickFXQuickKeyInfoList[iIndex].Name.CompareTo((string)mhDataRow[1]) == 0)
                            {
                                mhDataRow[0] = false;
                                mhDataRow[2] = String.Empty;
                                break;
                            }
                        }
                    }

                }
                else
                {
                    mh = mhKeyDialog.MappedKey;
                }
            }

            // The dialog is disposed here because a form shown with ShowDialog is not disposed
            // when it closes.
            mhKeyDialog.Dispose();
            return mh;
        }

        /// <summary>
        /// name of new auto costume
        /// </summary>
        private void OnUTButtonAutoCostumeClick(object mh, System.EventArgs mhEventArgs)
        {
            // The same capture and conflict check runs here, so taking a key that a list entry
            // holds clears that entry.
            _mhUTTextBoxAutoCostume.Text =
                    HandleButtonClick(
                    _mhUTTextBoxAutoCostume.Text);
        }
        /// <summary>
        /// name of auto RESET costume
        /// </summary>
        private void OnAutoCostumeResetClick(object mh, System.EventArgs mhEventArgs)
        {
            // Same flow for the second preference key; its read-only text box is written only from
            // here.
            _mhUTTextBoxAutoCostumeReset.Text =
                   HandleButtonClick(
                   _mhUTTextBoxAutoCostumeReset.Text);
        }

        /// enable all the controls much better
        private void OnAutoCostumeCheckedChanged(object mh, System.EventArgs mhEventArgs)
        {
            // Keeps the button and text box in step with the checkbox; the text stays while the
            // controls are disabled and is still saved by DoPersist.
            _mhUTButtonAutoCostume.Enabled = _mhUTCheckBoxAutoCostume.Checked;
            _mhUTTextBoxAutoCostume.Enabled = _mhUTCheckBoxAutoCostume.Checked;
        }

        private void OnAutoCostumeResetCheckedChanged(object mh, System.EventArgs mhEventArgs)
        {
            _mhUTButtonAutoCostumeReset.Enabled = _mhUTCheckBoxAutoCostumeReset.Checked;
            _mhUTTextBoxAutoCostumeReset.Enabled = _mhUTCheckBoxAutoCostumeReset.Checked;
        }

        /// <summary>
        /// help for this dialog
        /// </summary>
        private void OnHelpRequested(object mh, System.Windows.Forms.HelpEventArgs mhEventArgs)
        {
            // An exception of any type from showing help falls back to calling MessageBoxForm.UN
            // with the offline text and title; the event is marked handled either way, so the
            // request is not passed on to parent controls.
            try
            {
                // display help
                ShellHelper.ShowVersionedMessage(this, SJ.MY(33300));
            }
            catch
            {
                // go online
                MessageBoxForm.UN(
                    this,
                    MorphVOXPro.MyResources.OFFLINE_TEXT,
                    MorphVOXPro.MyResources.OFFLINE_TITLE);
            }

            // kill whatever is going on
            mhEventArgs.Handled = true;
        }

        /// <summary>
        /// ramp to key settings on this morph
        /// </summary>
        private void OnUTRampToMorphMenuItemClick(object mh, System.EventArgs mhEventArgs)
        {
            // Does nothing until Morpher is assigned or when no row was hit; otherwise passes the
            // hit row's name column to the morpher's PY.
            if (_mhMorpher != null)
            {
                if (_mhDataGridHitTestInfo.Row >= 0)
                {
                    _mhMorpher.PY(
                        (string)GetHitRow()[1]);
                }
            }
        }

        /// <summary>
        /// toggles the active state from the menu
        /// </summary>
        private void OnToggleActive(object mh, System.EventArgs mhEventArgs)
        {
            // The menu toggle reuses the left-click path, so it updates both the row and the list
            // entry; the Row check covers right-clicks outside any row.
            if (_mhDataGridHitTestInfo.Row >= 0)
            {
                HandleLeftClick(FX_COLUMN_ACTIVE);
            }
        }
        /// <summary>
        /// changes the key mapping from the menu
        /// </summary>
        private void OnChangeKey(object mh, System.EventArgs mhEventArgs)
        {
            if (_mhDataGridHitTestInfo.Row >= 0)
            {
                // FX_COLUMN_KEYS opens key capture for the hit row, the same as clicking its key
                // or change cell.
                HandleLeftClick(FX_COLUMN_KEYS);
            }
        }
        #endregion
    }
}
