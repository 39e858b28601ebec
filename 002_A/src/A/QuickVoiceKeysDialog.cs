/*
 * Edits the quick voice hotkeys in a dialog. A DataGrid is bound to a DataTable built from a list
 * of QuickKeyInfo, and a checkbox with a read-only text box holds the listening hotkey kept in
 * AppPreferences. The constructor builds the empty table, the QuickKeys setter fills it, and
 * Effects must be set before any key capture, because GetNewKey hands m_QFX to the capture dialog.
 * A left click or menu command finds the row under the last mouse-down, toggles its active flag or
 * captures a new key, and writes the change into the list entry with the same name. ApplyChanges
 * writes only the checkbox and text box back to preferences, while list entries are changed as
 * soon as each edit is made.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Windows = System.Windows;
using System.Collections.Generic;
using ZalriDor.VoiceMorph.QuickFX;



namespace A
{
	public class QuickVoiceKeysDialog : Form
	{
        public QuickVoiceKeysDialog()
        {
			InitializeComponent();
			// Setting Checked raises CheckedChanged only when the value changes, so the enabled
			// state is set here explicitly for a box that stays unchecked.
			m_checkActivateHotkeys.Checked = AppPreferences.Instance.KMAListenOn;
			m_textHotkeyRestoreDefault.Text = AppPreferences.Instance.KMAListenValue;
		    m_btnSetDefaultHotkey.Enabled = m_checkActivateHotkeys.Checked;
		    m_textHotkeyRestoreDefault.Enabled = m_checkActivateHotkeys.Checked;

			// The table must exist before QuickKeys is assigned, because AddRows adds rows to
			// m_table.
			CreateTable();
		}

        public JY Effects
		{
			set
			{
				m_QFX = value;
			}
		}

        public MainForm Actions
        {
            set
            {
                m_actions = value;
            }
        }

        /// <summary>
        /// Each assignment appends one row per entry to the existing table without clearing it. The
        /// getter returns the same list object, so it shows the edits made in this dialog.
        /// </summary>
        public List<QuickKeyInfo> QuickKeys
		{
			set
			{
				m_list = value;
				AddRows();
			}
			get
			{
				return m_list;
			}
		}

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void CreateTable()
		{
			// Column order matters: HandleColumnClick and GetNewKey read cells by index, with 0 as
			// the active flag, 1 as the name, 2 as the key and 3 as the button.
			m_table = new DataTable( SJ.MY(32840) );

			m_table.Columns.Add( new DataColumn( SJ.MY(1981), typeof( System.Boolean ) ) );
			m_table.Columns.Add( new DataColumn( SJ.MY(4971) ) );
			m_table.Columns.Add( new DataColumn( SJ.MY(32861) ) );
			m_table.Columns.Add( new DataColumn( SJ.MY(32870) ) );

			DataSet dataSet = new DataSet();
			dataSet.Tables.Add( m_table );

			m_gridQuickHotkeys.SetDataBinding( dataSet, SJ.MY(32840) );
			m_gridQuickHotkeys.CaptionVisible = false;
			m_gridQuickHotkeys.RowHeadersVisible = false;

			DataGridTableStyle table = new DataGridTableStyle();
			table.MappingName = SJ.MY(32840);

			// Subtracts 30 for the check column and 20 more, then halves the rest. A 450-pixel
			// grid gives (450-50)/2 = 200 for the name, and 100 each for the key and button
			// columns.
			Int32 wid = ( m_gridQuickHotkeys.Size.Width - 30 - 20 ) / 2;

			DataGridBoolColumn col1 = new DataGridBoolColumn();
			col1.HeaderText = MorphVOXPro.MyResources.ON;
			col1.Width = 30;
			col1.MappingName = SJ.MY(1981);
			table.GridColumnStyles.Add( col1 );
				
			DataGridTextBoxColumn col2;
			col2 = new DataGridTextBoxColumn();
			col2.MappingName = SJ.MY(4971);
			col2.HeaderText = MorphVOXPro.MyResources.NAME;
			col2.Width = wid;
			table.GridColumnStyles.Add( col2 );

			col2 = new DataGridTextBoxColumn();
			col2.MappingName = SJ.MY(32861);
			col2.HeaderText = MorphVOXPro.MyResources.KEYMAP_BTN_SET;
			col2.Width = wid / 2;
			table.GridColumnStyles.Add( col2 );

			ButtonColumn col3 = new ButtonColumn();
			col3.MappingName = SJ.MY(32870);
			col3.HeaderText = MorphVOXPro.MyResources.CHANGE;
			col3.Width = wid / 2;
			table.GridColumnStyles.Add( col3 );

			table.RowHeadersVisible = false;

			m_gridQuickHotkeys.TableStyles.Add( table );
		}

        private void AddRows()
		{
			foreach( QuickKeyInfo qki in m_list )
			{
				DataRow row = m_table.NewRow();
				row[ SJ.MY(1981) ] = qki.Active;
				row[ SJ.MY(4971) ] = qki.Name;
				row[ SJ.MY(32861) ] = qki.Key;
				m_table.Rows.Add( row );
			}
			// Marks the loaded rows as unchanged, so the table starts with no pending edits.
			m_table.AcceptChanges();
		}

		private void OnGridMouseDown( Object sender, System.Windows.Forms.MouseEventArgs e )
		{
			// Stored for every button, so a right-click also sets the row that the context menu
			// items act on.
			m_hitInfo = m_gridQuickHotkeys.HitTest(e.X, e.Y);

			if (MouseButtons.Left == e.Button)
			{
				// Row is negative when the click lands outside the data rows, such as on a header
				// or on empty space.
				if (m_hitInfo.Row >= 0)
				{
					HandleColumnClick(m_hitInfo.Column);
				}
			}
		}

		/// <summary>
		/// The table index of the row from the last hit-test. The hit-test gives the row's place in
		/// the grid's view, which differs from its table index once a column header has sorted it.
		/// </summary>
		private Int32 GetTableRow()
		{
			CurrencyManager manager = (CurrencyManager)m_gridQuickHotkeys.BindingContext[ m_gridQuickHotkeys.DataSource, m_gridQuickHotkeys.DataMember ];
			return m_table.Rows.IndexOf( ((DataRowView)manager.List[ m_hitInfo.Row ]).Row );
		}

		private void HandleColumnClick( Int32 col )
		{
			Int32 row = GetTableRow();
			switch( col )
			{
				case 0:	// active
					// Flips the active cell and then copies the new value to the list entry. The
					// entry is found by name, the only link between a row and its entry.
					m_table.Rows[ row ][ 0 ] = !(Boolean)m_table.Rows[ row ][ 0 ];
					m_table.AcceptChanges();
					foreach( QuickKeyInfo qki in m_list )
					{
						// Only the first entry whose name compares equal is updated.
						if( 0 == qki.Name.CompareTo( (String)m_table.Rows[ row ][ 1 ] ) )
						{
							qki.Active = (Boolean)m_table.Rows[ row ][ 0 ];
							break;
						}
					}
					break;

				case 1:	// name

					break;

				case 2:	// key
				// A click on the button column is handled as a click on the key column.
				case 3:
					// GetNewKey may also clear another row and entry that held the chosen key. The
					// entry for this row is then updated by name with the returned key.
					m_table.Rows[ row ][ 2 ] = GetNewKey( (String)m_table.Rows[ row ][ 2 ] );
					foreach( QuickKeyInfo qki in m_list )
					{
						if( 0 == qki.Name.CompareTo( (String)m_table.Rows[ row ][ 1 ] ) )
						{
							qki.Key = (String)m_table.Rows[ row ][ 2 ];
							break;
						}
					}
					break;

				default:

					break;
			}
			return;
		}

		/// <summary>
		/// Always returns true.
		/// </summary>
		public Boolean ApplyChanges()
		{
			AppPreferences.Instance.KMAListenOn = m_checkActivateHotkeys.Checked ;
			AppPreferences.Instance.KMAListenValue = m_textHotkeyRestoreDefault.Text ;
			return true;
		}

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickVoiceKeysDialog));
            m_textHotkeyRestoreDefault = new System.Windows.Forms.TextBox();
            m_labelHotKeyRestoreDefault = new System.Windows.Forms.Label();
            m_btnSetDefaultHotkey = new System.Windows.Forms.Button();
            m_checkActivateHotkeys = new System.Windows.Forms.CheckBox();
            m_gridQuickHotkeys = new System.Windows.Forms.DataGrid();
            m_contextMenuHotkeys = new System.Windows.Forms.ContextMenu();
            m_miHotkeysMappingReset = new System.Windows.Forms.MenuItem();
            m_miHotkeysMappingSet = new System.Windows.Forms.MenuItem();
            m_miHotkeysMappingUnSet = new System.Windows.Forms.MenuItem();
            m_btnOK = new System.Windows.Forms.Button();
            m_btnCancel = new System.Windows.Forms.Button();
            m_labelHotkeyInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridQuickHotkeys)).BeginInit();
            this.SuspendLayout();
            // 
            // m_textHotkeyRestoreDefault
            // 
            resources.ApplyResources(this.m_textHotkeyRestoreDefault, SJ.MY(32891));
            this.m_textHotkeyRestoreDefault.Name = SJ.MY(32891);
            this.m_textHotkeyRestoreDefault.ReadOnly = true;
            // 
            // m_labelHotKeyRestoreDefault
            // 
            resources.ApplyResources(this.m_labelHotKeyRestoreDefault, SJ.MY(27454));
            this.m_labelHotKeyRestoreDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_labelHotKeyRestoreDefault.Name = SJ.MY(27454);
            // 
            // m_btnSetDefaultHotkey
            // 
            resources.ApplyResources(this.m_btnSetDefaultHotkey, SJ.MY(32914));
            this.m_btnSetDefaultHotkey.Name = SJ.MY(32914);
            this.m_btnSetDefaultHotkey.Click += new System.EventHandler(this.OnSetDefaultHotkeyClick);
            // 
            // m_checkActivateHotkeys
            // 
            resources.ApplyResources(this.m_checkActivateHotkeys, SJ.MY(32937));
            this.m_checkActivateHotkeys.Name = SJ.MY(32937);
            this.m_checkActivateHotkeys.CheckedChanged += new System.EventHandler(this.OnActivateHotkeysCheckedChanged);
            // 
            // m_gridQuickHotkeys
            // 
            resources.ApplyResources(this.m_gridQuickHotkeys, SJ.MY(32960));
            this.m_gridQuickHotkeys.CaptionVisible = false;
            this.m_gridQuickHotkeys.ContextMenu = this.m_contextMenuHotkeys;
            this.m_gridQuickHotkeys.DataMember = "";
            this.m_gridQuickHotkeys.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_gridQuickHotkeys.Name = SJ.MY(32960);
            this.m_gridQuickHotkeys.ParentRowsVisible = false;
            this.m_gridQuickHotkeys.ReadOnly = true;
            this.m_gridQuickHotkeys.RowHeadersVisible = false;
            this.m_gridQuickHotkeys.RowHeaderWidth = 0;
            this.m_gridQuickHotkeys.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseDown);
            // 
            // m_contextMenuHotkeys
            // 
            this.m_contextMenuHotkeys.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_miHotkeysMappingReset,
            this.m_miHotkeysMappingSet,
            this.m_miHotkeysMappingUnSet});
            resources.ApplyResources(this.m_contextMenuHotkeys, SJ.MY(32979));
            // 
            // m_miHotkeysMappingReset
            // 
            resources.ApplyResources(this.m_miHotkeysMappingReset, SJ.MY(33010));
            this.m_miHotkeysMappingReset.Index = 0;
            this.m_miHotkeysMappingReset.Click += new System.EventHandler(this.OnMappingResetClick);
            // 
            // m_miHotkeysMappingSet
            // 
            resources.ApplyResources(this.m_miHotkeysMappingSet, SJ.MY(33035));
            this.m_miHotkeysMappingSet.Index = 1;
            this.m_miHotkeysMappingSet.Click += new System.EventHandler(this.OnMappingSetClick);
            // 
            // m_miHotkeysMappingUnSet
            // 
            resources.ApplyResources(this.m_miHotkeysMappingUnSet, SJ.MY(33058));
            this.m_miHotkeysMappingUnSet.Index = 2;
            this.m_miHotkeysMappingUnSet.Click += new System.EventHandler(this.OnMappingUnSetClick);
            // 
            // m_btnOK
            // 
            resources.ApplyResources(this.m_btnOK, SJ.MY(129));
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.Name = SJ.MY(129);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, SJ.MY(110));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = SJ.MY(110);
            // 
            // m_labelHotkeyInfo
            // 
            resources.ApplyResources(this.m_labelHotkeyInfo, SJ.MY(193));
            this.m_labelHotkeyInfo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_labelHotkeyInfo.Name = SJ.MY(193);
            // 
            // QuickVoiceKeysDialog
            // 
            this.AcceptButton = this.m_btnOK;
            resources.ApplyResources(this, SJ.MY(353));
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_labelHotkeyInfo);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_gridQuickHotkeys);
            this.Controls.Add(this.m_textHotkeyRestoreDefault);
            this.Controls.Add(this.m_labelHotKeyRestoreDefault);
            this.Controls.Add(this.m_btnSetDefaultHotkey);
            this.Controls.Add(this.m_checkActivateHotkeys);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = SJ.MY(33091);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.m_gridQuickHotkeys)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		/// <summary>
		/// Shows the key-capture dialog and returns the key to store. If the dialog is cancelled,
		/// or the user declines to take a key from another effect, the current key comes back
		/// unchanged. An empty or unchanged key is never checked against the list, so clearing or
		/// keeping a key never triggers the in-use prompt.
		/// </summary>
		private String GetNewKey( String currentKey )
		{
			MorphVOXPro.KeyCaptureDialog dlg = new MorphVOXPro.KeyCaptureDialog();
			dlg.KeyboardHook = m_QFX;
			dlg.MappedKey = currentKey;
			if( DialogResult.OK == dlg.ShowDialog( this ) )
			{
				Boolean inUse = false;
				Int32 index = 0;
				// Index counts the entries passed before a match, so m_list[index] is the owner of
				// the key only when inUse is set.
				if( dlg.MappedKey.Length > 0 && 0 != dlg.MappedKey.CompareTo( currentKey ) )
				{
					foreach( QuickKeyInfo qki in m_list )
					{
						if( 0 == qki.Key.CompareTo( dlg.MappedKey ) )
						{
							inUse = true;
							break;
						}
						index += 1;
					}
				}

				if( inUse )
				{
					String crlf = Environment.NewLine + Environment.NewLine;
					// The format arguments are the new key, a blank line, the owning effect's name
					// and another blank line.
					String message = String.Format( MorphVOXPro.MyResources.MAPPINGKEY_USED_TEXT, dlg.MappedKey, crlf, m_list[ index ].Name, crlf );
					if( DialogResult.Yes == MessageBoxForm.UN( this, message, MorphVOXPro.MyResources.MAPPINGKEY_USED_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning ) )
					{
						currentKey = dlg.MappedKey;
						// The key moves from the owning effect: that entry is deactivated and its
						// key is emptied, both in the list and in its grid row, which is found by
						// name.
						m_list[ index ].Active = false;
						m_list[ index ].Key = String.Empty;
						foreach( DataRow row in m_table.Rows )
						{
							if( 0 == m_list[ index ].Name.CompareTo( (String)row[ 1 ] ) )
							{
								row[ 0 ] = false;
                                row[ 2 ] = String.Empty;
                                break;
							}
						}
					}
				}
				else
				{
					// With no conflict the captured key is taken as is, including an empty key or
					// one equal to the current key.
					currentKey = dlg.MappedKey;
				}
			}
			// Disposed only after MappedKey has been read in every path.
			dlg.Dispose();
			return currentKey;
		}

		private void OnSetDefaultHotkeyClick( System.Object sender, System.EventArgs e )
		{
			// The default hotkey goes through the same capture and the same in-use check against
			// the quick-key list, so choosing it can take a key away from an effect.
			m_textHotkeyRestoreDefault.Text = GetNewKey( m_textHotkeyRestoreDefault.Text );
		}

		private void OnActivateHotkeysCheckedChanged( System.Object sender, System.EventArgs e )
        {
            m_btnSetDefaultHotkey.Enabled = m_checkActivateHotkeys.Checked;
            m_textHotkeyRestoreDefault.Enabled = m_checkActivateHotkeys.Checked;
        }

        /// <summary>
        /// Shows help for this dialog.
        /// </summary>
		private void OnHelpRequested( Object sender, System.Windows.Forms.HelpEventArgs e )
		{
            try
            {
				// If this throws for any reason, the offline message is shown instead. Handled is
				// set in both cases.
				ShellHelper.ShowVersionedMessage(this, SJ.MY(33118));
			}
			catch
			{
				MessageBoxForm.UN(this, MorphVOXPro.MyResources.OFFLINE_TEXT, MorphVOXPro.MyResources.OFFLINE_TITLE);
			}
			e.Handled = true;
		}

		private void OnMappingResetClick( System.Object sender, System.EventArgs e )
		{
            if( null != m_actions )
            {
                // Nothing happens before a grid click or when the last click missed every row.
                if( null != m_hitInfo && 0 <= m_hitInfo.Row )
                {
                    // Passes the name of the row under the last mouse-down to m_actions.NY.
                    m_actions.NY( (String)m_table.Rows[ GetTableRow() ][ 1 ] );
                }
            }
        }

		private void OnMappingSetClick( System.Object sender, System.EventArgs e )
		{
			if( null != m_hitInfo && 0 <= m_hitInfo.Row )
			{
				// Works like a click on the key column of the last row under the mouse.
				HandleColumnClick( 2 );
			}
		}

		private void OnMappingUnSetClick( System.Object sender, System.EventArgs e )
		{
			if( null != m_hitInfo && 0 <= m_hitInfo.Row )
			{
				// Works like a click on the active column, so it toggles the row's Active value.
				HandleColumnClick( 0 );
			}
		}

		private TextBox				m_textHotkeyRestoreDefault;
		private Label				m_labelHotKeyRestoreDefault;
		private Button				m_btnSetDefaultHotkey;
		private CheckBox			m_checkActivateHotkeys;
		private DataGrid			m_gridQuickHotkeys;
		private Button				m_btnOK;
        private Button              m_btnCancel;
		private Label				m_labelHotkeyInfo;
		private ContextMenu			m_contextMenuHotkeys;
		private MenuItem			m_miHotkeysMappingReset;
		private MenuItem			m_miHotkeysMappingSet;
		private MenuItem			m_miHotkeysMappingUnSet;

		
        private JY m_QFX;
		/// <summary>
		/// Set by OnGridMouseDown and read by the context menu handlers and by GetTableRow.
		/// </summary>
		private DataGrid.HitTestInfo	m_hitInfo;
		private DataTable				m_table;
		/// <summary>
		/// The list passed in through QuickKeys. Its entries are edited in place.
		/// </summary>
		private List<QuickKeyInfo>		m_list;
        private MainForm m_actions;

        // The columns in the data grid.
        const Int32						COL_ACTIVE			= 0;
		const Int32						COL_NAME			= 1;
		const Int32						COL_KEY				= 2;
		const Int32						COL_BUTTON			= 3;

		private System.ComponentModel.Container components = null;
	}


    /// <summary>
    /// Draws each cell of this column as a button with the "set" caption. It also keeps a hidden
    /// Button control inside the grid, positioned by Edit and removed from any earlier grid when
    /// the column moves to a new one.
    /// </summary>
    public class ButtonColumn : DataGridColumnStyle
	{
		public ButtonColumn()
		{
			m_button.Text = MorphVOXPro.MyResources.KEYMAP_BTN_SET;
			m_button.Visible = false;
			m_button.BackColor = SystemColors.Control;
		}

		protected override void Abort( Int32 rowNum )
		{
			m_inAddingNewRow = false;
			Invalidate();
		}

		protected override Boolean Commit( System.Windows.Forms.CurrencyManager dataSource, Int32 rowNum )
		{
			// Collapses the hidden button when an edit ends.
			m_button.Bounds = Rectangle.Empty;
			if( m_inAddingNewRow )
			{
				m_inAddingNewRow = false;
				Invalidate();
				return true;
			}
			return true;
		}

		protected override void Edit
		(
			System.Windows.Forms.CurrencyManager source,
			Int32 rowNum,
			Rectangle bounds,
			Boolean readOnly,
			String instantText,
			Boolean cellIsVisible
		)
		{
			if( cellIsVisible )
			{
				// Insets the button by 2 pixels on each side, so a 100×23 cell gives a 96×19
				// button at (X+2, Y+2).
				m_button.Bounds = new Rectangle
				(
					bounds.X + 2,
					bounds.Y + 2,
					bounds.Width - 4,
					bounds.Height - 4
				);
			}
			else
			{
				m_button.Visible = false;
			}

			if( m_button.Visible )
			{
				// Repaints only this cell.
				DataGridTableStyle.DataGrid.Invalidate( bounds );
			}
		}

		protected override Size GetPreferredSize( Graphics g, Object value )
		{
			// A fixed size, whatever the cell value is.
			return new Size( 48, 27 );
		}

		protected override Int32 GetMinimumHeight()
		{
			return 23;
		}

		protected override Int32 GetPreferredHeight( Graphics g, Object value )
		{
			return 23;
		}

		protected override void Paint
		(
			Graphics g,
			Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,
			Int32 rowNum
		)
		{
			Paint( g, bounds, source, rowNum, false );
		}

		protected override void Paint
		(
			Graphics g,
			Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,
			Int32 rowNum,
			Boolean alignToRight
		)
		{
			// Without brushes from the caller, the cell is filled red and its text is drawn blue.
			Paint( g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight );
		}

		protected override void Paint
		(
			Graphics g,
			Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,
			Int32 rowNum,
			Brush backBrush,
			Brush foreBrush,
			Boolean alignToRight
		)
		{
			Rectangle btn = bounds;

			g.FillRectangle( backBrush, btn );
			// The text rectangle's top moves down 2 pixels while its bottom stays where it was.
			// For a 23-pixel cell the text is centered in 21 pixels starting at Y+2, about 1 pixel
			// below the cell's middle.
			btn.Offset( 0, 2 );
			btn.Height -= 2 ;

			ControlPaint.DrawButton
			(
				g,
				new Rectangle
				(
					bounds.X + 2,
					bounds.Y + 2,
					bounds.Width - 4,
					bounds.Height - 4
				),
				ButtonState.Normal
			);
				
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Center;
			g.DrawString( MorphVOXPro.MyResources.KEYMAP_BTN_SET, DataGridTableStyle.DataGrid.Font, foreBrush, btn, sf );
		}

		protected override void SetDataGridInColumn( DataGrid grid )
		{
			base.SetDataGridInColumn( grid );
			// A control can belong to only one parent. Removing it first keeps the button attached
			// to the current grid only.
			if( null != this.m_button.Parent )
			{
				m_button.Parent.Controls.Remove( m_button );
			}

			if( null != grid )
			{
				grid.Controls.Add( m_button );
			}
		}

        private System.Windows.Forms.Button m_button = new System.Windows.Forms.Button();

        private Boolean m_inAddingNewRow;
	}
}
