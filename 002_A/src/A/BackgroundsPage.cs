/*
 * Runs the background-sound page: a tile board of background items grouped under category nodes,
 * with play, preview, volume, manage and an organize mode for building user folders. The active
 * item is kept as an ID string in AppPreferences.Instance.BackgroundFile. Clicks and
 * SelectActiveBoard write it, and OnPlayBackgroundClick, SY and OnVolumeChanged read it back
 * through BackgroundManager.Instance.GetItem. Playback goes through the BackgroundManager
 * singleton with the player given at construction. In organize mode, drags on the board reorder or
 * copy nodes and rewrite the matching Folder entries of FolderRepository's background group, which
 * ExitOrganizeMode saves. The viewer, purchase and manager dialogs are wrapped in
 * owner.IgnoreBackgroundMonitor set to true and then back to false.
 */
namespace A
{
    using ZalriDor.MorphGlue;
    using System;
    using ZalriDor.Security.Client.Helpers;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.IO;
    using System.Linq;
    using System.Net.Cache;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.Threading;
    using System.Windows.Forms;
    using ZalriDor.VoiceMorph;
    using ZalriDor.VoiceMorph.Folders;
    using ZalriDor.Security.Client.Helpers;

    public partial class BackgroundsPage : UserControl, IPage
    {
        /// <summary>
        /// Passed to every BackgroundManager playback call and used for BY when preview ends;
        /// assigned once in the constructor.
        /// </summary>
        private JY player;
        private MainForm owner;
        /// <summary>
        /// Together with dragNode and mouseDownPoint, set on press and cleared on release;
        /// OnBoardMouseMove reads them to decide when a press turns into a drag.
        /// </summary>
        private bool mouseDown;
        private TileNode dragNode;
        /// <summary>
        /// True from EnterOrganizeMode until ExitOrganizeMode; it gates dragging, hover selection
        /// and which of its three actions the organize button takes.
        /// </summary>
        private bool organizeMode;
        /// <summary>
        /// Node last clicked, right-clicked or shown in the info labels; preview, view and delete
        /// act on it, and it can be null when FindNode finds no node for the shown item.
        /// </summary>
        private TileNode selectedNode;
        private IContainer components;
        private Label headerLabel;
        private TileView board;
        private Label infoLabel;
        private SkinnedSlider volumeSlider;
        private Label detailLabel;
        private TransparentTextPanel titleDisplay;
        private System.Windows.Forms.Timer previewTimer;
        private Label captionLabel;
        private Label searchLabel;
        private ContextMenuStrip boardMenu;
        private ToolStripMenuItem viewMenuItem;
        private Panel newFolderPanel;
        private Label folderNameLabel;
        private TileView newFolderBoard;
        private FlatButton manageButton;
        private FlatButton previewButton;
        private FlatButton playButton;
        private FlatButton organizeButton;
        private FlatButton newFolderButton;
        private ToolStripSeparator menuSeparator;
        private ToolStripMenuItem deleteMenuItem;
        private RoundedPanel folderNameFrame;
        private TextBox folderNameTextBox;
        private RoundedPanel searchFrame;
        private TextBox searchTextBox;

        /// <summary>
        /// Keeps the owning form for its IgnoreBackgroundMonitor flag and the player for playback;
        /// the board is not filled here, MY does that.
        /// </summary>
        public BackgroundsPage(MainForm MY, JY YY)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            this.InitializeComponent();

            this.player = YY;
            this.owner = MY;
        }

        /// <summary>
        /// Rebuilds the whole board with an empty filter and reselects the active item; download,
        /// uninstall and manager-dialog paths call it to show changed content.
        /// </summary>
        public void MY()
        {
            BackgroundManager.Instance.FillTree(this.board, "");
            this.board.RecalcMaxWidth();
            this.board.Refresh();
            // Must follow FillTree, because FindNode searches the node objects that FillTree has
            // just created.
            this.SelectActiveBoard();
        }

        private void SelectActiveBoard()
        {
            // Only records whether the saved item was restored, so that the fallback loop below is
            // skipped.
            bool bPlay = false;

            // if there's a valid saved activeboardid, use it. otherwise, default.
            if (!string.IsNullOrEmpty(AppPreferences.Instance.BackgroundFile))
            {
                // The saved item is used only if it exists and is Loaded; an item not yet
                // downloaded falls through to the fallback.
                BackgroundItem item = BackgroundManager.Instance.GetItem(AppPreferences.Instance.BackgroundFile);
                if (item != null && item.Loaded)
                {
                    ShowItemInfo(item);

                    this.board.EnsureVisible(FindNode(item));
                    // Rewrites the preference with the item's ID string, so it holds that form
                    // from now on.
                    AppPreferences.Instance.BackgroundFile = item.ID.ToString();
                    this.board.HighlightSelected(FindNode(item));
                    bPlay = true;
                }
            }

            // Fallback picks the first Loaded item in GetAllBackgrounds order; if none is loaded,
            // nothing is highlighted and the preference is left as it was.
            if (!bPlay)
            {
                List<BackgroundItem> items = BackgroundManager.Instance.GetAllBackgrounds();
                foreach (BackgroundItem iter in items)
                {
                    if (true == iter.Loaded)
                    {
                        ShowItemInfo(iter);

                        this.board.EnsureVisible(FindNode(iter));
                        AppPreferences.Instance.BackgroundFile = iter.ID.ToString();
                        this.board.HighlightSelected(FindNode(iter));
                        break; // only the first item loaded
                    }
                }
            }
        }

        /// <summary>
        /// Re-applies the active item only while something is already playing: it stops, sets the
        /// slider volume, sets the background and plays again; when stopped or with no active item
        /// it does nothing.
        /// </summary>
        public void SY()
        {
            BackgroundItem item = BackgroundManager.Instance.GetItem(AppPreferences.Instance.BackgroundFile);
            
            // if there's a valid activeboarditem, start it up
            if (item != null)
            {
                // Slider values run 0 to 100 and are scaled to 0 to 1, so 75 becomes 0.75.
                if (BackgroundManager.Instance.IsPlaying == true)
                {
                    // stop it if it was already playing
                    BackgroundManager.Instance.Stop(this.player);

                    // scale volume from 0-100
                    float fVolume = this.volumeSlider.Value / 100F;

                    // restart with new background sound
                    BackgroundManager.Instance.SetVolume(this.player, fVolume);
                    // Same SetVolume, SetBackground, Play order that OnPlayBackgroundClick uses
                    // when starting.
                    BackgroundManager.Instance.SetBackground(this.player, item, true);

                    BackgroundManager.Instance.Play(this.player);
                }
            }
        }

        /// <summary>
        /// Searches only the children of top-level nodes, matching on ID, and returns the first
        /// match; items filtered out by search or sitting at top level give null.
        /// </summary>
        private TileNode FindNode(BackgroundItem sound)
        {
            TileNode result = null;
            foreach (TileNode node in this.board.NativeItems)
            {
                foreach (TileNode child in node.Nodes)
                {
                    BackgroundItem nk = child.Tag as BackgroundItem;
                    if (nk != null)
                    {
                        if (nk.ID == sound.ID)
                        {
                            result = child;
                            break;
                        }
                    }
                }

                if (result != null) break;
            }

            return result;
        }

        /// <summary>
        /// Selects an item, shows its details and, when it is loaded and licensed, makes it active;
        /// playback follows if requested or already running. Always returns true.
        /// </summary>
        private bool OnBoardItemClick(object sender, TileNode node, bool play)
        {
            bool result = true;

            // we can't check for "IsProduct" since unlicensed boards will always be the case.
            BackgroundItem nk = node.Tag as BackgroundItem;
            if (nk != null)
            {
                // Preview stays checked only for CN-highlighted nodes; any other click unchecks it
                // and so ends a running preview.
                if (node.HighlightType != NodeHighlightType.CN)
                {
                    this.previewButton.Checked = false;
                }

                ShowItemInfo(nk);
                this.selectedNode = node;

                // Unloaded items in normal mode open the purchase and download flow through SY
                // instead of selecting.
                if (nk.Loaded == true)
                {
                    if (this.EnsureLicensed(nk))
                    {
                        AppPreferences.Instance.BackgroundFile = nk.ID.ToString();

                        // Clearing IsPlaying first makes OnPlayBackgroundClick take its start
                        // branch, so a click during playback switches to the new item instead of
                        // stopping.
                        if ((play == true) || (BackgroundManager.Instance.IsPlaying == true))
                        {
                            // already playing?
                            if (BackgroundManager.Instance.IsPlaying == true)
                                BackgroundManager.Instance.IsPlaying = false;

                            this.OnPlayBackgroundClick(this, new EventArgs()); // must happen after active board was set above
                        }
                    }
                }
                else if (this.board.IsEdit == false)
                {
                    // else show error
                    this.SY(nk);
                }
            }

            return result;
        }

        /// <summary>
        /// Fills the title, description and product labels, and moves selectedNode to the matching
        /// board node, which may be null.
        /// </summary>
        private void ShowItemInfo(BackgroundItem sound)
        {
            this.titleDisplay.Text = sound.GetLocalizedName();
            this.infoLabel.Text = sound.GetLocalizedDescription();
            this.detailLabel.Text = sound.GetLocalizedProductName();

            selectedNode = this.FindNode(sound);
        }

        /// <summary>
        /// Returns true for items needing neither certificate nor purchase, or already licensed.
        /// Otherwise it returns false in edit mode without prompting, and in normal mode returns
        /// the NSY.MY result.
        /// </summary>
        private bool EnsureLicensed(BackgroundItem sound)
        {
            bool bSuccess = true;
            if (true == sound.RequiresCertificate || sound.RequiresPurchase == true)
            {
                if (sound.Licensed == false)
                {
                    if (this.board.IsEdit == false)
                    {
                        // A true result is cached in Licensed so later calls skip the prompt for
                        // this item.
                        if (NSY.MY(sound.ProductID, string.Empty, sound.GetLocalizedProductName(), false, BackgroundManager.Instance.LoadImage(sound)) == false)
                        {
                            bSuccess = false;
                        }
                        else
                            sound.Licensed = true;
                    }
                    else
                        bSuccess = false;
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Opens the details dialog for the node's item; a node whose Tag is not a BackgroundItem
        /// passes null and nothing opens.
        /// </summary>
        private bool OnBoardItemDoubleClick(object sender, TileNode node, bool play)
        {
            this.ShowItemViewer(node.Tag as BackgroundItem, node.BoardImage);

            return true;
        }

        private void ShowItemViewer(BackgroundItem sound, Image image)
        {
            if (sound != null)
            {
                BackgroundDetailsDialog frmStreamingSoundViewer = new BackgroundDetailsDialog(this);
                frmStreamingSoundViewer.Item = sound;
                frmStreamingSoundViewer.ItemImage = image;
                frmStreamingSoundViewer.StartPosition = FormStartPosition.CenterParent;

                // The flag is held true only while the modal dialog is open and is reset when
                // ShowDialog returns.
                this.owner.IgnoreBackgroundMonitor = true;
                frmStreamingSoundViewer.ShowDialog(this);
                this.owner.IgnoreBackgroundMonitor = false;
            }
        }

        /// <summary>
        /// Toggles playback of the active item: starts it with the stored volume when stopped,
        /// stops it when playing; unloaded items go to the purchase flow outside edit mode.
        /// </summary>
        private void OnPlayBackgroundClick(object sender, EventArgs e)
        {
            BackgroundItem item = BackgroundManager.Instance.GetItem(AppPreferences.Instance.BackgroundFile);

            // if there's a valid activeboarditem, start it up
            if (item != null)
            {
                if (item.Loaded == true)
                {
                    if (this.EnsureLicensed(item))
                    {
                        // just copy tts property flag over
                        AppPreferences.Instance.KMListenOn = item.RequiresCertificate;

                        if (BackgroundManager.Instance.IsPlaying == false)
                        {
                            // Stored volume is already in the 0 to 1 range written by
                            // OnVolumeChanged.
                            float fVolume = AppPreferences.Instance.BackgroundSoundVolume;

                            BackgroundManager.Instance.SetVolume(this.player, fVolume);
                            BackgroundManager.Instance.SetBackground(this.player, item, true);

                            BackgroundManager.Instance.Play(this.player);
                        }
                        else
                        {
                            BackgroundManager.Instance.Stop(this.player);
                        }
                    }
                }
                else if (this.board.IsEdit == false)
                {
                    this.SY(item);
                }
            }
        }

        /// <summary>
        /// Shows the purchase dialog for the item and, if accepted, a progress dialog running a
        /// BackgroundPackDownloadTask for its ProductID; returns true only when both dialogs end
        /// with OK, after refreshing the board.
        /// </summary>
        public bool SY(BackgroundItem MY)
        {
            bool result = false;

            this.owner.IgnoreBackgroundMonitor = true;

            SB frmPurchaseBackgroundSounds = new SB();
            frmPurchaseBackgroundSounds.Item = MY;
            frmPurchaseBackgroundSounds.StartPosition = FormStartPosition.CenterParent;

            // 1 is the numeric value of DialogResult.OK.
            if (1 == (int)frmPurchaseBackgroundSounds.ShowDialog(this))
            {
                BackgroundPackDownloadTask request = new BackgroundPackDownloadTask();
                request.ProductID = MY.ProductID;

                ProgressDialog dlg = new ProgressDialog(MorphVOXPro.MyResources.DOWNLOAD_PACK_PROGRESS_TITLE, MorphVOXPro.MyResources.DOWNLOADING_PACK, true, request);
                
                dlg.StartPosition = FormStartPosition.CenterParent;
                // MY is called only after a successful download, so the new pack's items appear
                // and the active item is reselected.
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    this.MY();
                    result = true;
                }
            }

            this.owner.IgnoreBackgroundMonitor = false;

            return result;
        }

        /// <summary>
        /// Toggles the preview button; a non-null, licensed item is preloaded when preview turns
        /// on, and BY is called when it turns off. A null item only flips the button.
        /// </summary>
        private void OnPreviewRequested(object sender, object tag)
        {
            // item can be null
            BackgroundItem item = tag as BackgroundItem;

            this.previewButton.Checked = this.previewButton.Checked == false;
            
            if (item != null)
            {
                if (this.previewButton.Checked == true)
                {
                    if (this.EnsureLicensed(item) == true)
                    {
                        BackgroundManager.Instance.Preload(item);
                    }
                }
                else
                {
                    this.player.BY();
                }
            }
        }

        // play button pressed
        private void OnPreviewClick(object sender, EventArgs e)
        {
            // Reads the button state after the click has changed it: checked means start a preview
            // of selectedNode's item, unchecked means end it.
            if (this.previewButton.Checked == true)
            {
                TileNode selected = this.selectedNode;
                if (selected != null && selected.Tag != null)
                {
                    BackgroundItem nk = selected.Tag as BackgroundItem;
                    if (this.EnsureLicensed(nk) == true)
                    {
                        BackgroundManager.Instance.Preload(nk);
                    }
                }
            }
            else
            {
                this.player.BY();
            }
        }

        /// <summary>
        /// Opens the manager dialog with no preselected item.
        /// </summary>
        private void OnManageClick(object sender, EventArgs e)
        {
            this.edz(null);
        }

        /// <summary>
        /// Stops background playback; OnDeleteMenuItemClick calls it before removing a pack.
        /// </summary>
        public void KY()
        {
            BackgroundManager.Instance.Stop(this.player);
        }

        /// <summary>
        /// Opens the manager dialog for the given item, which may be null. When the dialog reports
        /// Changed, local items are reloaded, the board rebuilt and the dialog's chosen item, or
        /// else the passed one, scrolled into view.
        /// </summary>
        public void edz(BackgroundItem MY)
        {
            this.owner.IgnoreBackgroundMonitor = true;

            BackgroundManagerDialog frmBackgrounds = new BackgroundManagerDialog(this);
            frmBackgrounds.Item = MY;

            frmBackgrounds.ShowDialog(this);
            if (frmBackgrounds.Changed)
            {
                // ReloadLocal must come before MY so that the rebuilt board reflects the dialog's
                // changes.
                BackgroundManager.Instance.ReloadLocal();
                this.MY();

                if (MY != null || frmBackgrounds.Item != null)
                    this.board.EnsureVisible(this.FindNode(frmBackgrounds.Item != null ? frmBackgrounds.Item : MY));
            }
            this.owner.IgnoreBackgroundMonitor = false;
        }

        /// <summary>
        /// Converts the 0 to 100 slider value to 0 to 1, so 40 becomes 0.4, stores it and applies
        /// it to the player; nothing happens when there is no active item.
        /// </summary>
        private void OnVolumeChanged(object sender, int value)
        {
            BackgroundItem item = BackgroundManager.Instance.GetItem(AppPreferences.Instance.BackgroundFile);

            // if there's a valid activeboarditem, start it up
            if (item != null)
            {
                // scale volume from 0-100
                float fVolume = value / 100F;
                AppPreferences.Instance.BackgroundSoundVolume = fVolume;

                // if sound playing, restart with new background sound
                if (item != null)
                {
                    BackgroundManager.Instance.SetVolume(this.player, fVolume);
                }

                // Preferences are saved on every change, so each slider step writes them.
                AppPreferences.Instance.Save();// SAVESETTINGS.
            }
        }

        /// <summary>
        /// Swaps the play button's image and text to match Checked, with the stop image and text
        /// when checked and the play image and text when not.
        /// </summary>
        private void OnPlayButtonCheckedChanged(object sender, EventArgs e)
        {
            if (this.playButton.Image != null)
            {
                // The old image is disposed before replacement so that its GDI resources are
                // released on each toggle.
                this.playButton.Image.Dispose();
                this.playButton.Image = null;
            }

            if (this.playButton.Checked == true)
            {
                this.playButton.Image = MorphTools.LoadResourceImage(SJ.MY(68283));
                this.playButton.Text = MorphVOXPro.MyResources.STOP_BACKGROUND;
            }
            else
            {
                this.playButton.Image = MorphTools.LoadResourceImage(SJ.MY(68209));
                this.playButton.Text = MorphVOXPro.MyResources.PLAY_BACKGROUND;
            }
        }

        /// <summary>
        /// Checking the preview button restarts the preview timer; unchecking stops it, calls BY
        /// and restores the start-preview image and text.
        /// </summary>
        private void OnPreviewButtonCheckedChanged(object sender, EventArgs e)
        {
            if (this.previewButton.Image != null)
            {
                this.previewButton.Image.Dispose();
                this.previewButton.Image = null;
            }

            if (this.previewButton.Checked == true)
            {
                this.previewButton.Text = MorphVOXPro.MyResources.STOP_PREVIEW;
                this.previewButton.Image = MorphTools.LoadResourceImage(SJ.MY(68316));

                // Stopping and disabling before enabling restarts the interval from zero, so a
                // re-checked preview gets its full time.
                this.previewTimer.Stop();
                this.previewTimer.Enabled = false;
                this.previewTimer.Enabled = true;
                this.previewTimer.Start();
            }
            else
            {
                this.previewTimer.Stop();
                this.previewTimer.Enabled = false;

                this.player.BY();
                this.previewButton.Text = MorphVOXPro.MyResources.START_PREVIEW;
                this.previewButton.Image = MorphTools.LoadResourceImage(SJ.MY(68242));
            }
        }

        /// <summary>
        /// Ends a preview when the timer fires by unchecking the button, which runs the unchecked
        /// branch above.
        /// </summary>
        private void OnPreviewTimerTick(object sender, EventArgs e)
        {
            this.previewButton.Checked = false;
        }

        /// <summary>
        /// Remembers the node and shows the board menu only for BackgroundItem nodes; category
        /// nodes get no menu here.
        /// </summary>
        private void OnBoardItemRightClick(object sender, TileNode node, Point location)
        {
            this.selectedNode = node;
            if (node.Tag is BackgroundItem)
            {
                BackgroundItem nk = node.Tag as BackgroundItem;

                // Menu entries at index 1 and 2 are shown only for loaded items whose ProductID is
                // not -1.
                this.boardMenu.Items[1].Visible = nk.Loaded == true && nk.ProductID != -1;
                this.boardMenu.Items[2].Visible = nk.Loaded == true && nk.ProductID != -1;

                this.boardMenu.Show(this.board, location);
            }
        }

        /// <summary>
        /// Uses the node saved by the right-click handler.
        /// </summary>
        private void OnViewMenuItemClick(object sender, EventArgs e)
        {
            this.ShowItemViewer(this.selectedNode.Tag as BackgroundItem, this.selectedNode.BoardImage);
        }

        /// <summary>
        /// Hides and empties the new-folder board and lets the main board grow upward into the
        /// freed space, keeping its bottom edge fixed.
        /// </summary>
        private void HideNewFolderPanel()
        {
            this.newFolderPanel.Visible = false;

            this.newFolderBoard.NativeItems.Clear();
            this.newFolderBoard.RecalcMaxWidth();

            // Example: with panel Top 40 and board Bottom 500, the board moves to Top 40 with
            // Height 460.
            int h = this.board.Bottom - this.newFolderPanel.Top;
            this.board.Top = this.newFolderPanel.Top;
            this.board.Height = h;
            this.newFolderButton.Text = MorphVOXPro.MyResources.NEW_FOLDER;

            this.organizeButton.Enabled = true;
            this.organizeButton.Text = MorphVOXPro.MyResources.ORGANIZE;
            // ExitOrganizeMode sets this colour to Silver right after calling here, so red remains
            // only when the panel is cancelled during organize mode.
            this.organizeButton.ForeColor = Color.Red;
            this.organizeButton.BackColor = Color.FromArgb(20, 20, 20);
        }

        /// <summary>
        /// Shows the new-folder panel and shifts the main board down below it, keeping its bottom
        /// edge fixed; the organize button then acts as Finish.
        /// </summary>
        private void ShowNewFolderPanel()
        {
            
            this.newFolderPanel.Visible = true;
            // Example: with panel Bottom 100 and board Bottom 500, the board gets Top 108 and
            // Height 392.
            int t = this.newFolderPanel.Bottom + 8;
            int h = this.board.Bottom - t;
            this.board.Top = t;
            this.board.Height = h;
            
            this.organizeButton.ForeColor = Color.White;
            this.newFolderButton.Text = MorphVOXPro.MyResources.CANCEL;
            this.organizeButton.Text = MorphVOXPro.MyResources.FINISH;

            // Finish stays disabled until a name and at least one dropped item exist.
            UpdateOrganizeButton();
        }

        /// <summary>
        /// Outside organize mode the button enters it; inside, with the new-folder board visible,
        /// it creates the folder, and otherwise it exits and saves.
        /// </summary>
        private void OnOrganizeClick(object sender, EventArgs e)
        {
            if (false == this.organizeMode)
            {
                this.EnterOrganizeMode();
            }
            else
            {
                if (true == newFolderBoard.Visible)
                {
                    this.CreateFolder();
                }
                else
                {
                    this.ExitOrganizeMode(false);
                }
            }
        }

        private void EnterOrganizeMode()
        {
            this.organizeMode = true;

            this.newFolderButton.Visible = true;
            this.organizeButton.ForeColor = Color.Red;

            // Edit mode also changes clicks elsewhere: EnsureLicensed refuses without prompting,
            // and unloaded items do not open the purchase flow.
            this.board.IsEdit = true;

            this.searchLabel.Visible = false;
            this.searchFrame.Visible = false;
            this.searchTextBox.Visible = false;
            this.playButton.Enabled = false;
            this.previewButton.Enabled = false;
            this.manageButton.Enabled = false;
        }

        private void ExitOrganizeMode(bool skipSave)
        {
            this.HideNewFolderPanel(); // reset the add board group. needed in case user pressed the finish button first, then the exit.

            this.organizeMode = false;

            this.newFolderButton.Visible = false;
            // Set after HideNewFolderPanel so it overrides the red that call applies.
            this.organizeButton.ForeColor = Color.Silver;

            this.board.IsEdit = false;
            
            // Reset the controls
            this.searchLabel.Visible = true;
            this.searchTextBox.Visible = true;
            this.searchFrame.Visible = true;

            this.playButton.Enabled = true;
            this.previewButton.Enabled = true;
            this.manageButton.Enabled = true;

            // save this setting
            if (false == skipSave)
            {
                // Folder moves and deletes only change the in-memory repository; this Save is
                // where they are written out.
                FolderRepository.Instance.Save();
            }
        }

        /// <summary>
        /// Records the node under the pointer and the press position as the drag origin.
        /// </summary>
        private void OnBoardMouseDown(object sender, MouseEventArgs e)
        {
            this.mouseDown = true;
            this.dragNode = this.board.GetItemByPosition(e.X, e.Y);
            mouseDownPoint = new Point(e.X, e.Y);
        }

        private Point mouseDownPoint = Point.Empty;

        /// <summary>
        /// In organize mode a press on a node starts a drag once the pointer has moved far enough
        /// while still over that node; without a press, hovering selects the node.
        /// </summary>
        private void OnBoardMouseMove(object sender, MouseEventArgs e)
        {
            TileNode tn = this.board.GetItemByPosition(e.X, e.Y);
            if (tn != null)
            {
                if (this.mouseDown)
                {
                    if ((this.organizeMode == true) && (null != this.dragNode) && (this.dragNode == tn))
                    {
                        // Drag threshold uses dx plus dy above 10, so dx 6 and dy 5 (11) starts a
                        // drag while dx 5 and dy 5 (10) does not, leaving small movements free for
                        // double-clicks.
                        int dx = Math.Abs(e.X - mouseDownPoint.X);
                        int dy = Math.Abs(e.Y - mouseDownPoint.Y);

                        // verify that the mouse has moved a minimum number of pixel before we start dragging
                        // this is done to support double clicking
                        if ((dx + dy) > 10)
                        {
                            // The TileNode itself is the drag data; both drop handlers read it
                            // back with GetData(typeof(TileNode)).
                            this.DoDragDrop(this.dragNode, DragDropEffects.Move);
                        }
                    }
                }
                else if (this.organizeMode == true)
                {
                    // Invalidate forces a repaint so the selection change is drawn.
                    tn.Selected = true;
                    this.board.Invalidate();
                }
            }
        }

        /// <summary>
        /// Clearing the press state here stops later moves from starting a drag.
        /// </summary>
        private void OnBoardMouseUp(object sender, MouseEventArgs e)
        {
            this.dragNode = null;
            this.mouseDown = false;
            mouseDownPoint = Point.Empty;
        }

        private void OnBoardDragLeave(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Accepts every drag over the board as a move; the drop handler decides whether anything
        /// changes.
        /// </summary>
        private void OnBoardDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Drop coordinates arrive in screen space and are converted to board client space before
        /// hit testing.
        /// </summary>
        private void OnBoardDragDrop(object sender, DragEventArgs e)
        {
            //1. Retrieve the value from the DragEvetArgs
            TileNode data = (TileNode)e.Data.GetData(typeof(TileNode));

            //2. Convert the Screen co-ordinate to client co-ordinate
            Point point = new Point(e.X, e.Y);
            Point clientpoint = this.board.PointToClient(point);

            // see what node we hit here
            List<TileNode> nodes = this.board.AroundItem(clientpoint.X, clientpoint.Y);
            // AroundItem returns nodes near the point; a move needs two of them with at least one
            // flagged by a non-empty Name, otherwise the drop is ignored.
            if (nodes.Count > 0)
            {
                // don't allow dropping onto the dummy root node created in the backgroundsound class
                bool fxFolder1 = false;
                bool fxFolder2 = false;

                if (nodes[0].Name != string.Empty)
                    fxFolder1 = true;

                if (nodes.Count > 1)
                {
                    if (nodes[1].Name != string.Empty)
                        fxFolder2 = true;
                }

                // if two were selected and one of them is a folder or virtual board install this move here. otherwise, reject it.
                if (nodes.Count > 1 && (fxFolder1 | fxFolder2))
                {
                    // Target is the second node unless that one is top level with no parent, in
                    // which case the first is used, since MoveNode works on the target's parent.
                    TileNode target = nodes[1];
                    if (target.Parent == null)
                    {
                        target = nodes[0];// use the first item.
                    }

                    // reorder these items around.
                    MoveNode(data, target, fxFolder1, fxFolder2);
                }
            }
            else
            {
                // With nothing around the point, a drop onto a virtual node other than the dragged
                // node's own parent inserts relative to its last child; empty folders are skipped.
                TileNode t = null;
                t = this.board.GetItemByArea(clientpoint.X, clientpoint.Y);
                if (t != null)
                {
                    if (t != data.Parent && t.Virtual == true)
                    {
                        // for now, only allow dropping fx into unexpanded folders.
                        if (t.Nodes.Count > 0)
                        {
                            TileNode last = t.Nodes.Last();
                            // Flags true and false make MoveNode's before argument true if it
                            // takes the copy path.
                            MoveNode(data, last, true, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves within one parent, or into a virtual parent, then rewrites the Folder items of
        /// both parents from the board order. Drops into a non-virtual parent other than the source
        /// are ignored.
        /// </summary>
        private void MoveNode(TileNode node, TileNode targetNode, bool firstIsFolder, bool secondIsFolder) // node = sample; targetNode = target.
        {
            TileNode source = node.Parent;
            TileNode target = targetNode.Parent;

            // get groupe bgsFolders from the config file corresponding to results from the board
            FolderGroup bgsFolders = FolderRepository.Instance.GetGroup(FolderType.Background);

            // Source and target here are parents: a same-parent drop reorders, a virtual target
            // accepts items from elsewhere.
            if (target == source || target.Virtual == true)
            {
                // check for existence in folder. if this result already installed, ignore the move.
                bool exists = false;
                List<TileNode>.Enumerator h;
                // Duplicate check by Name applies only across parents; a target folder already
                // holding that name makes the move a no-op.
                if (target != source)
                {
                    h = target.Nodes.GetEnumerator();
                    while (h.MoveNext())
                    {
                        if (h.Current.Name == node.Name)
                            exists = true;
                    }
                }

                // proceed with move
                // be sure we aren't trying to swap things incorrectly. we can't reschedule board items from one folder to another unless the source and targets are in the same folder.
                if (exists == false)
                {
                    bool same = true;
                    // Leaving a non-virtual source uses Clone, which keeps the original, while
                    // moves within a parent or out of a virtual folder use MoveTo.
                    if (target != source)
                    {
                        if (source.Virtual == false)
                        {
                            same = false;
                        }
                    }

                    if (same == true)
                    {
                        this.board.MoveTo(node, targetNode);
                    }
                    else
                    {
                        bool before = firstIsFolder == true && secondIsFolder == false;
                        this.board.Clone(node, targetNode, before);
                    }

                    // Width recalculation, refresh and OnIndexChange run after every accepted
                    // move.
                    this.board.RecalcMaxWidth();
                    this.board.Refresh();
                    this.board.OnIndexChange();

                    // rebuild both folders
                    TileNode parentF1 = node.Parent;
                    // Parents are read after the move, so they reflect where the nodes now sit.
                    TileNode parentF2 = targetNode.Parent;

                    // Folders are looked up by category Name; a parent with no matching Folder,
                    // such as a pack category, keeps its stored items untouched.
                    BackgroundCategory f1 = parentF1.Tag as BackgroundCategory;
                    Folder folder1 = bgsFolders.GetFolder(f1.Name);
                    if (folder1 != null)
                    {
                        // Items are cleared and rebuilt so the stored order matches the board's
                        // child order.
                        folder1.Items.Clear();

                        IEnumerator en = parentF1.Nodes.GetEnumerator();
                        while (en.MoveNext())
                        {
                            TileNode item = en.Current as TileNode;
                            BackgroundItem tag = item.Tag as BackgroundItem;
                            // Each rebuilt entry takes the node name, the item's ID and the
                            // folder's own ProductID.
                            FolderItem bgsb = new FolderItem(item.Name, string.Empty, tag.ID, folder1.ProductID);
                            bgsb.Tag = tag;
                            folder1.Items.Add(bgsb);
                        }
                    }

                    BackgroundCategory f2 = parentF2.Tag as BackgroundCategory;
                    Folder folder2 = bgsFolders.GetFolder(f2.Name);
                    if (folder2 != null)
                    {
                        folder2.Items.Clear();

                        IEnumerator en = parentF2.Nodes.GetEnumerator();
                        while (en.MoveNext())
                        {
                            TileNode item = en.Current as TileNode;
                            BackgroundItem tag = item.Tag as BackgroundItem;
                            FolderItem bgsb = new FolderItem(item.Name, string.Empty, tag.ID, folder2.ProductID);
                            bgsb.Tag = tag;
                            folder2.Items.Add(bgsb);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves a folder node to a top-level position and reorders the group's Folders to match
        /// the top-level board order.
        /// </summary>
        private void MoveFolder(TileNode node, TileNode targetNode)
        {
            // don't allow dropping onto the dummy root node created in the backgroundsound class
            if (targetNode.IsProduct == false)
            {
                // A non-product target with a parent is replaced by that parent, so dropping on an
                // item lands on its folder.
                if (targetNode.Parent != null)
                    targetNode = targetNode.Parent;
            }

            // get groupe bgsFolders from the config file corresponding to results from the board
            FolderGroup bgsFolders = FolderRepository.Instance.GetGroup(FolderType.Background);

            this.board.Clone(node, targetNode);

            this.board.RecalcMaxWidth();
            this.board.Refresh();

            this.board.OnIndexChange();

            this.board.EnsureVisible(node);

            // now clean up the config file by recrecreating the items in it in the sequence from the board
            List<Folder> items = new List<Folder>();
            // For each top-level node, the first Folder whose ProductID equals its category ID is
            // kept; any Folder without a matching top-level node is not carried over.
            foreach (TileNode root in this.board.NativeItems)
            {
                BackgroundCategory rootData = root.Tag as BackgroundCategory;
                foreach (Folder found in bgsFolders.Folders)
                {
                    if (found.ProductID == rootData.ID)
                    {
                        items.Add(found);
                        break;
                    }
                }
            }

            // Replacing the list rather than sorting it makes the stored order exactly the board
            // order.
            bgsFolders.Folders.Clear();
            bgsFolders.Folders.AddRange(items);
        }

        /// <summary>
        /// Only virtual nodes can be deleted here: either an item in a user folder, or the folder
        /// when its last item goes. After a Yes answer the board and the repository are both
        /// updated.
        /// </summary>
        private void OnBoardItemDelete(object sender, TileNode node)
        {
            if (node.Virtual == true)
            {
                // folders and boards are both virtual
                string message = MorphVOXPro.MyResources.DELETE_FOLDER;

                TileNode folder = node.Parent;
                // A node with a parent is an item inside a folder, so the prompt names the item
                // instead of using the folder message.
                if (folder != null)
                {
                    // then we are deleting a fx sample from a user folder
                    message = string.Format(MorphVOXPro.MyResources.DELETE_BOARD_ITEM, node.Name);
                }

                DialogResult result = MessageBoxForm.UN(this, message, string.Format(MorphVOXPro.MyResources.DELETE_BOARD_ITEM_CAPTION, node.Name), MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    // get groupe bgsFolders from the config file corresponding to results from the board
                    FolderGroup bgsFolders = FolderRepository.Instance.GetGroup(FolderType.Background);

                    bool parentFolderDeleted = false;

                    if (folder != null)
                    {
                        // The repository Folder is found by the board folder's Name.
                        Folder theFolder = bgsFolders.GetFolder(folder.Name);

                        // remove the fx sample from this user folder 
                        foreach (FolderItem item in theFolder.Items)
                        {
                            BackgroundItem nkItem = node.Tag as BackgroundItem;
                            if (nkItem != null)
                            {
                                if (nkItem.ID == item.ID)
                                {
                                    // Removing the config entry and the board node together keeps
                                    // the two in step.
                                    bool r1 = theFolder.Items.Remove(item);

                                    // remove this node from the board since we removed it's corresponding configuration item.
                                    this.board.Remove(node);
                                    // When the folder is left empty, node is switched to the
                                    // folder so the block below removes it too.
                                    if (node.Parent.NodeCount < 1)
                                    {
                                        // this is the last item in a user defiend folder. remove it.
                                        parentFolderDeleted = true;
                                        node = node.Parent; // swap places in parent and child.
                                    }
                                    else
                                    {
                                        this.board.RecalcMaxWidth();
                                        this.board.Refresh();
                                    }

                                    // Leaving the loop right after Remove stops the enumeration
                                    // from continuing over the collection just changed.
                                    break;
                                }
                            }
                        }
                    }

                    // Reached when the emptied parent folder should go as well.
                    if (node == null | parentFolderDeleted == true)
                    {
                        // get the corresponding folder to this TileNode. should be named folder as returned below
                        Folder findFolder = bgsFolders.GetFolder(node.Name);

                        // The board node is removed only if it carries a BackgroundCategory; the
                        // Folder is removed from the group afterwards either way.
                        BackgroundCategory tag = node.Tag as BackgroundCategory;
                        if (tag != null)
                        {
                            // remove it from the board first.
                            this.board.Remove(node);
                            this.board.RecalcMaxWidth();
                            this.board.Refresh();
                        }

                        // remove this remaining folder from the configuration file as well
                        bgsFolders.Folders.Remove(findFolder);
                    }
                }
            }
        }

        private void OnNewFolderDragLeave(object sender, DragEventArgs e)
        {
        }

        private void OnNewFolderDragEnter(object sender, DragEventArgs e)
        {
            // Outside organize mode Effect is left unchanged, so drops on the new-folder board do
            // nothing.
            if (this.organizeMode == true)
            {
                // folders drag here from the mean
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Copies a dragged non-product node into the new-folder board as a virtual, custom node
        /// sharing the original Tag; product nodes are ignored.
        /// </summary>
        private void OnNewFolderDragDrop(object sender, DragEventArgs e)
        {
            //1. Retrieve the value from the DragEvetArgs
            TileNode data = (TileNode)e.Data.GetData(typeof(TileNode));

            if (data != null)
            {
                if (data.IsProduct == false)
                {
                    // all folders get the same createbyfile and created values on purpose.
                    TileNode item = new TileNode(null, data.Name, false);
                    item.DisplayName = data.DisplayName;
                    item.BoardImage = data.BoardImage;
                    item.Loaded = data.Loaded;
                    item.Custom = true;
                    item.Virtual = true; // always dragging folders in the editor
                    // The Tag is the same BackgroundItem reference, which CreateFolder later
                    // clones.
                    item.Tag = data.Tag;

                    this.newFolderBoard.NativeItems.Add(item);
                    this.newFolderBoard.RecalcMaxWidth();
                    this.newFolderBoard.Refresh();

                    // A drop can make Finish available once a name is also present.
                    UpdateOrganizeButton();
                }
            }
        }

        /// <summary>
        /// Removing a dropped item does not recheck the Finish button.
        /// </summary>
        private void OnNewFolderItemDelete(object sender, TileNode node)
        {
            this.newFolderBoard.NativeItems.Remove(node);
            this.newFolderBoard.RecalcMaxWidth();
            this.newFolderBoard.Refresh();
        }

        private void OnFolderNameChanged(object sender, EventArgs e)
        {
            UpdateOrganizeButton();
        }

        private void OnCancelNewFolder(object sender, EventArgs e)
        {
            HideNewFolderPanel();
        }

        private void OnFolderNameLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds a user folder from the dropped items under the typed name, adds it to the
        /// background group, rebuilds the board and leaves organize mode with a save. A name
        /// already used at top level shows an error instead.
        /// </summary>
        private void CreateFolder()
        {
            if (this.newFolderBoard.NativeItems.Count > 0)
            {
                // first, ensure we have a name
                bool exists = false;
                foreach (TileNode oneFolder in this.board.NativeItems)
                {
                    // Names are compared lower-cased only against top-level nodes, so "Rain"
                    // clashes with "rain".
                    if (oneFolder.Name.ToLower() == folderNameTextBox.Text.ToLower())// not case sensitive
                        exists = true;
                }

                // now, create a unique id
                if (exists == false)
                {
                    Guid g;
                    g = Guid.NewGuid();
                    // A new Guid's hash code serves as the folder ID, with negatives flipped
                    // positive, e.g. -12345 becomes 12345.
                    int id = g.GetHashCode();
                    if( id < 0 )
                        id = id * -1;
                    
                    BackgroundCategory item = new BackgroundCategory();
                    item.Name = folderNameTextBox.Text;
                    item.ID = id;

                    // get groupe bgsFolders from the config file corresponding to results from the board
                    FolderGroup bgsFolders = FolderRepository.Instance.GetGroup(FolderType.Background);

                    Folder folder = new Folder(item.Name, id);
                    folder.StandardPack = false;
                    folder.Tag = item;

                    foreach (TileNode file in newFolderBoard.NativeItems)
                    {
                        // Each item is cloned and given the new folder's ID as ParentID, leaving
                        // the original item's ParentID as it was.
                        BackgroundItem data = (file.Tag as BackgroundItem).Clone();
                        data.ParentID = id;

                        FolderItem bgsb = new FolderItem(file.Name, string.Empty, data.ID, id);
                        bgsb.Tag = data;
                        folder.Items.Add(bgsb);
                    }

                    // The folder only exists in memory until ExitOrganizeMode(false) below saves
                    // the repository.
                    bgsFolders.Folders.Add(folder);

                    // clean up
                    newFolderBoard.NativeItems.Clear();

                    // update the list
                    BackgroundManager.Instance.FillTree(this.board, "");
                    // FillTree above ran with an empty filter, so the rebuilt board shows the new
                    // folder whatever the search box held.
                    this.board.RecalcMaxWidth();
                    this.board.Refresh();

                    // Exiting with false saves the repository, which persists the new folder.
                    this.ExitOrganizeMode(false); // exit expand mode
                    // Clearing the box brings it in line with the unfiltered board just built.
                    searchTextBox.Text = string.Empty; // clear the search text box
                }
                else
                {
                    // On a name clash the panel and dropped items stay so the user can change the
                    // name and press Finish again.
                    MessageBoxForm.UN(this, string.Format(MorphVOXPro.MyResources.NAME_TAKEN, folderNameTextBox.Text), MorphVOXPro.MyResources.NAME_TAKEN_TITLE);
                }
            }
        }

        /// <summary>
        /// Acts as New Folder or Cancel: when hidden, asks for a name and opens the panel only on
        /// OK; when shown, closes it and discards dropped items.
        /// </summary>
        private void OnNewFolderClick(object sender, EventArgs e)
        {
            if (false == this.newFolderBoard.Visible)
            {
                NamePromptDialog frmNewFolder = new NamePromptDialog();
                // 1 is DialogResult.OK; the entered name is read from the dialog's MY property.
                if (1 == (int)frmNewFolder.ShowDialog(this))
                {
                    this.folderNameTextBox.Text = frmNewFolder.MY;
                    this.ShowNewFolderPanel();
                }
            }
            else
            {
                this.HideNewFolderPanel();
            }
        }

        /// <summary>
        /// Every keystroke rebuilds the board filtered by the box text.
        /// </summary>
        private void OnSearchTextChanged(object sender, System.EventArgs e)
        {
            BackgroundManager.Instance.FillTree(this.board, searchTextBox.Text);
            this.board.RecalcMaxWidth();
            this.board.Refresh();
        }

        /// <summary>
        /// Enables Finish when CanCreateFolder allows it and colours it green, otherwise silver.
        /// </summary>
        private void UpdateOrganizeButton()
        {
            organizeButton.Enabled = this.CanCreateFolder();
            if (organizeButton.Enabled)
                organizeButton.BackColor = Color.DarkGreen;
            else
                organizeButton.BackColor = Color.Silver;
        }

        /// <summary>
        /// Needs both a non-empty folder name and at least one dropped item.
        /// </summary>
        private bool CanCreateFolder()
        {
            bool result = true;
            if (folderNameTextBox.Text == string.Empty)
                result = false;

            if (result == true)
            {
                if (this.newFolderBoard.NativeItems.Count == 0)
                    result = false;
            }

            return result;
        }

        /// <summary>
        /// Items with ProductID 0 are uninstalled one by one from their XML file; otherwise a pack
        /// is uninstalled, taken from the item's ProductID or from the selected category node.
        /// Items with ProductID -1 do nothing.
        /// </summary>
        private void OnDeleteMenuItemClick(object sender, EventArgs e)
        {
            // right clicked a background item to delete
            BackgroundItem nkBg = selectedNode.Tag as BackgroundItem;
            // Both messages ask for Yes before anything is removed.
            if (nkBg != null && nkBg.ProductID == 0)
            {
                string deletemsg = string.Format(MorphVOXPro.MyResources.DELETE_ITEM, nkBg.GetLocalizedName());
                DialogResult result = MessageBoxForm.UN(this, deletemsg, MorphVOXPro.MyResources.DELETE_ITEM_TITLE, MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    ProductInstaller.UN(UninstallKind.MN, nkBg.ProductID, nkBg.ProductName, Path.Combine(nkBg.Directory, nkBg.XmlFileName));
                    this.MY();
                }
            }
            else if (nkBg == null || nkBg.ProductID != -1)// right clicked a background pack to delete
            {
                // we aren't given a product id here, so retrieve it from the folder items using the cached name in .Name.
                // this folder is contained in bgsFolder.
                BackgroundCategory item = null;
                // The category comes from the manager by ProductID for an item, or straight from
                // the node's Tag for a category node.
                if (nkBg != null)
                    item = BackgroundManager.Instance.GetCategory(nkBg.ProductID);
                else
                    item = selectedNode.Tag as BackgroundCategory;

                string deletemsg = string.Format(MorphVOXPro.MyResources.DELETE_PACK, item.Name);
                DialogResult result = MessageBoxForm.UN(this, deletemsg, MorphVOXPro.MyResources.DELETE_PACK_TITLE, MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    // be sure to unload bgsFolders first since background board items cache data from bgsFolders
                    this.KY();
                    // The pack is uninstalled by category ID, name and PackFile, then MY rebuilds
                    // the board without it.
                    ProductInstaller.UN(UninstallKind.MN, item.ID, item.Name, item.PackFile);
                    this.MY();
                }
            }
        }

        /// <summary>
        /// Forwards folder drops to MoveFolder.
        /// </summary>
        private void OnFolderMoved(TileNode node, TileNode targetNode)
        {
            this.MoveFolder(node, targetNode);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
