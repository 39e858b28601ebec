using System.Drawing;
using System.Windows.Forms;

namespace A
{
	// The designer half of the backgrounds page BackgroundsPage, which is not in the repository: it builds the controls that
	// the page's code names, in a plain layout, and joins them to the page's handlers.
	public partial class BackgroundsPage
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			this.headerLabel = new Label { Location = new Point(8, 8), AutoSize = true };
			this.captionLabel = new Label { Location = new Point(8, 28), AutoSize = true };
			this.searchLabel = new Label { Location = new Point(8, 54), AutoSize = true };
			this.searchFrame = new RoundedPanel { Location = new Point(80, 50), Size = new Size(200, 24) };
			this.searchTextBox = new TextBox { Location = new Point(4, 3), Size = new Size(192, 18), BorderStyle = BorderStyle.None };
			this.searchFrame.Controls.Add(this.searchTextBox);
			this.board = new TileView { Location = new Point(8, 80), Size = new Size(300, 300), AllowDrop = true };
			this.titleDisplay = new TransparentTextPanel { Location = new Point(320, 80), Size = new Size(220, 24) };
			this.infoLabel = new Label { Location = new Point(320, 110), Size = new Size(220, 60) };
			this.detailLabel = new Label { Location = new Point(320, 176), Size = new Size(220, 40) };
			this.volumeSlider = new SkinnedSlider { Location = new Point(320, 224), Size = new Size(220, 24), Minimum = 0, Maximum = 100 };
			this.playButton = new FlatButton { Location = new Point(320, 256), Size = new Size(70, 26), CheckBoxMode = true, Text = "Play" };
			this.previewButton = new FlatButton { Location = new Point(396, 256), Size = new Size(70, 26), CheckBoxMode = true, Text = "Preview" };
			this.manageButton = new FlatButton { Location = new Point(472, 256), Size = new Size(70, 26), Text = "Manage" };
			this.newFolderButton = new FlatButton { Location = new Point(320, 288), Size = new Size(110, 26), Text = "New folder" };
			this.organizeButton = new FlatButton { Location = new Point(436, 288), Size = new Size(106, 26), Text = "Organize" };
			this.newFolderPanel = new Panel { Location = new Point(320, 320), Size = new Size(220, 120), Visible = false };
			this.folderNameLabel = new Label { Location = new Point(0, 0), AutoSize = true };
			this.folderNameFrame = new RoundedPanel { Location = new Point(0, 18), Size = new Size(220, 24) };
			this.folderNameTextBox = new TextBox { Location = new Point(4, 3), Size = new Size(212, 18), BorderStyle = BorderStyle.None };
			this.folderNameFrame.Controls.Add(this.folderNameTextBox);
			this.newFolderBoard = new TileView { Location = new Point(0, 46), Size = new Size(220, 74), AllowDrop = true };
			this.newFolderPanel.Controls.AddRange(new Control[] { this.folderNameLabel, this.folderNameFrame, this.newFolderBoard });
			this.previewTimer = new Timer(this.components) { Interval = 10000 };
			this.viewMenuItem = new ToolStripMenuItem("View");
			this.menuSeparator = new ToolStripSeparator();
			this.deleteMenuItem = new ToolStripMenuItem(MorphVOXPro.MyResources.DELETE);
			this.boardMenu = new ContextMenuStrip(this.components);
			this.boardMenu.Items.AddRange(new ToolStripItem[] { this.viewMenuItem, this.menuSeparator, this.deleteMenuItem });

			this.board.ItemKeyEnter += this.OnBoardItemClick;
			this.board.ItemDoubleClick += this.OnBoardItemDoubleClick;
			this.board.ItemMenuClick += this.OnBoardItemRightClick;
			this.board.TrackBarMouseDown += this.OnPreviewRequested;
			this.board.HideTracker += this.OnBoardItemDelete;
			this.board.DownDragPressed += this.OnFolderMoved;
			this.board.MouseDown += this.OnBoardMouseDown;
			this.board.MouseMove += this.OnBoardMouseMove;
			this.board.MouseUp += this.OnBoardMouseUp;
			this.board.DragEnter += this.OnBoardDragEnter;
			this.board.DragOver += this.OnBoardDragLeave;
			this.board.DragDrop += this.OnBoardDragDrop;
			this.newFolderBoard.HideTracker += this.OnNewFolderItemDelete;
			this.newFolderBoard.DragEnter += this.OnNewFolderDragEnter;
			this.newFolderBoard.DragOver += this.OnNewFolderDragLeave;
			this.newFolderBoard.DragDrop += this.OnNewFolderDragDrop;
			this.volumeSlider.Changed += this.OnVolumeChanged;
			this.playButton.Click += this.OnPlayBackgroundClick;
			this.playButton.CheckedChanged += this.OnPlayButtonCheckedChanged;
			this.previewButton.Click += this.OnPreviewClick;
			this.previewButton.CheckedChanged += this.OnPreviewButtonCheckedChanged;
			this.manageButton.Click += this.OnManageClick;
			this.newFolderButton.Click += this.OnNewFolderClick;
			this.organizeButton.Click += this.OnOrganizeClick;
			this.folderNameTextBox.TextChanged += this.OnFolderNameChanged;
			this.folderNameTextBox.Leave += this.OnFolderNameLeave;
			this.searchTextBox.TextChanged += this.OnSearchTextChanged;
			this.previewTimer.Tick += this.OnPreviewTimerTick;
			this.viewMenuItem.Click += this.OnViewMenuItemClick;
			this.deleteMenuItem.Click += this.OnDeleteMenuItemClick;

			this.Controls.AddRange(new Control[] { this.headerLabel, this.captionLabel, this.searchLabel, this.searchFrame, this.board,
				this.titleDisplay, this.infoLabel, this.detailLabel, this.volumeSlider, this.playButton, this.previewButton,
				this.manageButton, this.newFolderButton, this.organizeButton, this.newFolderPanel });
			this.Name = "backgroundList";
			this.ForeColor = Color.Silver;
			this.Size = new Size(560, 450);
			this.ResumeLayout(false);
		}
	}
}
