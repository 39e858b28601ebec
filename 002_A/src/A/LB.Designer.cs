namespace A
{
    using System.Drawing;
    using System.Windows.Forms;

    public partial class SoundEffectsPage
    {
        /// <summary>
        /// The sound-effect page: a header with the volume, the search box and the organize, new
        /// folder and packs buttons, the folder panel (shown while a folder is made) and the board.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.titleLabel = new Label();
            this.headerIcon = new RoundedPanel();
            this.volumeLabel = new Label();
            this.volumeControl = new VolumeBarControl();
            this.searchLabel = new Label();
            this.searchIcon = new RoundedPanel();
            this.searchTextBox = new TextBox();
            this.organizeButton = new FlatButton();
            this.newFolderButton = new FlatButton();
            this.packsButton = new FlatButton();
            this.folderPanel = new Panel();
            this.folderNameLabel = new Label();
            this.folderNameTextBox = new TextBox();
            this.folderBoardView = new BoardView();
            this.boardView = new BoardView();
            this.itemMenu = new ContextMenuStrip(this.components);
            this.propertiesMenuItem = new ToolStripMenuItem();
            this.menuSeparator = new ToolStripSeparator();
            this.deleteMenuItem = new ToolStripMenuItem();
            this.folderPanel.SuspendLayout();
            this.itemMenu.SuspendLayout();
            this.SuspendLayout();
            //
            // header
            //
            this.headerIcon.Location = new Point(8, 8);
            this.headerIcon.Size = new Size(24, 24);
            this.titleLabel.Font = new Font(this.Font.FontFamily, 12f, FontStyle.Bold);
            this.titleLabel.ForeColor = Color.White;
            this.titleLabel.Location = new Point(38, 10);
            this.titleLabel.Size = new Size(200, 22);
            this.volumeLabel.ForeColor = Color.Silver;
            this.volumeLabel.Location = new Point(250, 12);
            this.volumeLabel.Size = new Size(60, 18);
            this.volumeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.volumeControl.AutoSize = false;
            this.volumeControl.Location = new Point(312, 8);
            this.volumeControl.Size = new Size(150, 24);
            this.volumeControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.volumeControl.ValueCommitted += new PositionChangedHandler(this.OnVolumeChanged);
            //
            // search and buttons
            //
            this.searchIcon.Location = new Point(8, 42);
            this.searchIcon.Size = new Size(20, 20);
            this.searchLabel.ForeColor = Color.Silver;
            this.searchLabel.Location = new Point(32, 44);
            this.searchLabel.Size = new Size(50, 18);
            this.searchTextBox.Location = new Point(84, 42);
            this.searchTextBox.Size = new Size(150, 20);
            this.searchTextBox.TextChanged += new System.EventHandler(this.OnSearchTextChanged);
            foreach (FlatButton button in new FlatButton[] { this.organizeButton, this.newFolderButton, this.packsButton })
            {
                button.BorderColor = Color.FromArgb(80, 80, 80);
                button.BorderRoundSize = 3;
                button.BorderThickness = 2;
                button.ForeColor = Color.Silver;
                button.HighlightColor = Color.FromArgb(50, 75, 100);
                button.Size = new Size(80, 24);
            }
            // The buttons lie in a panel of their own: Mono does not move a hidden anchored control (new folder).
            Panel buttonPanel = new Panel();
            buttonPanel.Controls.AddRange(new Control[] { this.organizeButton, this.newFolderButton, this.packsButton });
            buttonPanel.Location = new Point(214, 40);
            buttonPanel.Size = new Size(248, 24);
            buttonPanel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.organizeButton.Location = new Point(0, 0);
            this.organizeButton.Text = MorphVOXPro.MyResources.ORGANIZE;
            this.organizeButton.BackColor = Color.FromArgb(20, 20, 20);
            this.organizeButton.Click += new System.EventHandler(this.OnOrganizeClick);
            this.newFolderButton.Location = new Point(84, 0);
            this.newFolderButton.Text = MorphVOXPro.MyResources.NEW_FOLDER;
            this.newFolderButton.Visible = false;
            this.newFolderButton.Click += new System.EventHandler(this.OnNewFolderClick);
            this.packsButton.Location = new Point(168, 0);
            this.packsButton.Text = "Packs...";
            this.packsButton.Click += new System.EventHandler(this.OnManagePacksClick);
            //
            // folderPanel
            //
            this.folderNameLabel.ForeColor = Color.Silver;
            this.folderNameLabel.Location = new Point(4, 6);
            this.folderNameLabel.Size = new Size(80, 18);
            this.folderNameTextBox.Location = new Point(86, 4);
            this.folderNameTextBox.Size = new Size(200, 20);
            this.folderNameTextBox.TextChanged += new System.EventHandler(this.OnFolderNameChanged);
            this.folderBoardView.AllowDrop = true;
            this.folderBoardView.Location = new Point(4, 30);
            this.folderBoardView.Size = new Size(456, 90);
            this.folderBoardView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.folderBoardView.NodeClicked += new ItemEventHandler(this.OnFolderBoardItemRemove);
            this.folderBoardView.DragEnter += new DragEventHandler(this.OnFolderBoardDragEnter);
            this.folderBoardView.DragOver += new DragEventHandler(this.OnFolderBoardDragOver);
            this.folderBoardView.DragDrop += new DragEventHandler(this.OnFolderBoardDragDrop);
            this.folderPanel.Controls.AddRange(new Control[] { this.folderNameLabel, this.folderNameTextBox, this.folderBoardView });
            this.folderPanel.Location = new Point(4, 70);
            this.folderPanel.Size = new Size(464, 124);
            this.folderPanel.Visible = false;
            //
            // boardView
            //
            this.boardView.AllowDrop = true;
            this.boardView.Location = new Point(4, 70);
            this.boardView.Size = new Size(464, 330);
            this.boardView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.boardView.LeafExpandHoverImage = new Bitmap(16, 16); // blank: the folder marker drawn while organizing
            this.boardView.AfterSelectNode += new ItemKeyHandler(this.OnBoardItemClick);
            this.boardView.AfterExpandNode += new ItemActivateHandler(this.OnBoardItemEdit);
            this.boardView.NodeClicked += new ItemEventHandler(this.OnBoardItemDelete);
            this.boardView.NodeMoved += new ItemMoveHandler(this.OnFolderMoved);
            this.boardView.ShowContextMenu += new ItemPointHandler(this.OnBoardItemRightClick);
            this.boardView.DragEnter += new DragEventHandler(this.OnBoardDragEnter);
            this.boardView.DragOver += new DragEventHandler(this.OnBoardDragOver);
            this.boardView.DragDrop += new DragEventHandler(this.OnBoardDragDrop);
            this.boardView.MouseDown += new MouseEventHandler(this.OnBoardMouseDown);
            this.boardView.MouseMove += new MouseEventHandler(this.OnBoardMouseMove);
            this.boardView.MouseUp += new MouseEventHandler(this.OnBoardMouseUp);
            //
            // itemMenu: properties, separator, delete (OnBoardItemRightClick shows items 1 and 2 by the sound)
            //
            this.propertiesMenuItem.Text = "Properties...";
            this.propertiesMenuItem.Click += new System.EventHandler(this.OnPropertiesMenuClick);
            this.deleteMenuItem.Text = MorphVOXPro.MyResources.DELETE;
            this.deleteMenuItem.Click += new System.EventHandler(this.OnDeleteMenuClick);
            this.itemMenu.Items.AddRange(new ToolStripItem[] { this.propertiesMenuItem, this.menuSeparator, this.deleteMenuItem });
            //
            // SoundEffectsPage
            //
            this.BackColor = Color.FromArgb(30, 30, 30);
            this.Controls.AddRange(new Control[] { this.headerIcon, this.titleLabel, this.volumeLabel, this.volumeControl, this.searchIcon, this.searchLabel, this.searchTextBox, buttonPanel, this.folderPanel, this.boardView });
            this.Name = SJ.MY(8021);
            this.Size = new Size(472, 404);
            this.folderPanel.ResumeLayout(false);
            this.folderPanel.PerformLayout();
            this.itemMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
