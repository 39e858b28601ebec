/*
 * Shows a board of sound-effect tiles, starts and stops their playback, and lets the user sort
 * tiles into folders by drag and drop. A click goes through OnBoardItemClick and CanPlayItem to
 * SoundCache and SfxManager, and the static activeItemId records which sound counts as playing
 * until a second click or OnFocusRelease clears it. Organizing runs BeginOrganize, then
 * OnNewFolderClick and ShowFolderPanel, then drops onto folderBoardView, then CreateFolder, which
 * adds a Folder to the sound FolderGroup before EndOrganize saves the repository. Drags inside
 * boardView go to MoveBoardItem or MoveFolder, which rebuild the stored folder lists to follow the
 * board order. SfxSetDownloadTask is the work item that the download progress dialog runs.
 */
namespace A 
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using ZalriDor.VoiceMorph;
    using ZalriDor.VoiceMorph.Folders;
    using ZalriDor.Security.Client.Helpers;

    public partial class SoundEffectsPage : UserControl, IPage
    {

        #region Initialization

        /// <summary>
        /// focusReleaseHandler is static, so each new SoundEffectsPage replaces the shared delegate with one
        /// bound to the newest instance.
        /// </summary>
        public SoundEffectsPage(MainForm configuration, JY player)
        {
            InitializeComponent();
            this.player = player;
            this.configuration = configuration;
            // OnBoardItemClick hands this delegate to SoundCache.LoadSoundInto, and OnFocusRelease
            // posts this same delegate back through BeginInvoke when it is called off the UI
            // thread.
            focusReleaseHandler = new SoundDoneHandler(OnFocusRelease);
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// EndOrganize(true) runs first so that unsaved organizing is dropped before the board is
        /// rebuilt from SfxManager; the first tile is then selected.
        /// </summary>
        private void OnReloadClick(Object sender, EventArgs e)
        {
            EndOrganize(true);
            MY();
            boardView.SelectFirst();
        }
        /// <summary>
        /// Refills boardView from SfxManager with an empty filter string, so any text in
        /// searchTextBox is not applied here, unlike in OnSearchTextChanged.
        /// </summary>
        public void MY()
        {
            // The scroll value is read before the nodes are refilled and repositioned and is
            // written back afterwards, so the view keeps the same offset after a reload.
            int scrollPosition = boardView.ViewScroll.Value;
            SfxManager.Instance.FillBoard(boardView.Nodes, "");
            boardView.GenerateNodePositions();
            boardView.ViewScroll.Value = scrollPosition;
            boardView.Refresh();
        }
        /// <summary>
        /// Opens the pack wizard, for the given pack or with no pack when pack is null.
        /// IgnoreSFXMonitor on configuration stays true for the whole modal dialog and any reload,
        /// and is cleared at the end whether or not anything changed.
        /// </summary>
        public void YY(SoundEffectPack pack)
        {
            configuration.IgnoreSFXMonitor = true;
            SoundEffectsWizard dialog = pack == null ? new SoundEffectsWizard() : new SoundEffectsWizard(pack);
            dialog.SoundCue = player;
            dialog.ShowDialog(this);
            // SfxManager is reloaded and the board rebuilt only when the wizard reports a change;
            // a wizard closed without changes leaves the board as it was.
            if (dialog.Changed)
            {
                SfxManager.Instance.Reload();
                MY();
                if (dialog.Pack != null || pack != null)
                {
                    // The wizard's pack wins over the argument: a wizard opened for pack A that
                    // ends with dialog.Pack B scrolls to B, and with dialog.Pack null it falls
                    // back to A. If no board matches, nothing scrolls.
                    TileNode board = FindBoardForPack(dialog.Pack == null ? pack : dialog.Pack);
                    if (board != null)
                        boardView.BringIntoView(board);
                }
            }
            configuration.IgnoreSFXMonitor = false;
        }
        /// <summary>
        /// Scans only the top-level nodes of boardView and returns the first one whose Tag is a
        /// pack matching pack, or null. pack must not be null, because its PackId is read for each
        /// pack-tagged node.
        /// </summary>
        private TileNode FindBoardForPack(SoundEffectPack pack)
        {
            TileNode found = null;
            foreach (TileNode board in boardView.Nodes)
            {
                SoundEffectPack boardPack = board.Tag as SoundEffectPack;
                if (boardPack != null)
                {
                    // PackId alone identifies a pack unless it is -1, where the names must match
                    // too: two packs with PackId -1 named "A" and "B" do not match, while PackId 7
                    // matches PackId 7 whatever the names.
                    if (boardPack.PackId == pack.PackId && (-1 != boardPack.PackId || boardPack.Name == pack.Name))
                    {
                        found = board;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Returns true when the click started a sound or opened the download prompt. It returns
        /// false for non-sound tiles, for the stop path, for refused plays and for unloaded sounds
        /// while the board is locked.
        /// </summary>
        private bool OnBoardItemClick(object sender, TileNode item, bool dropped)
        {
            bool handled = false;
            SoundEffect sound = item.Tag as SoundEffect;
            if (sound != null)
            {
                // Clicking the item that is already active stops it instead of restarting it.
                // activeItemId is static, so this state is shared by every LevelItem instance.
                if (activeItemId != sound.Id)
                {
                    lastItem = sound;
                    if (sound.Loaded)
                    {
                        // A refused play leaves activeItemId unchanged, so the tile is not treated
                        // as playing and the next click tries again.
                        if (CanPlayItem(sound))
                        {
                            handled = true;
                            activeItemId = sound.Id;
                            // MuteMicrophone and DuplexOn decide which calls run. With the microphone muted
                            // only the local player runs; unmuted while listening only the engine plays it;
                            // unmuted and not listening, both run.
                            if (!AppPreferences.Instance.MuteMicrophone)
                                SoundCache.Instance.LoadSoundInto(player, sound, AppPreferences.Instance.FXVolume, focusReleaseHandler);
                            if (!AppPreferences.Instance.DuplexOn || AppPreferences.Instance.MuteMicrophone)
                                SfxManager.Instance.Play(sound, AppPreferences.Instance.FXVolume);
                        }
                    }
                    else
                        if (!boardView.ListLocked)
                        {
                            // An unloaded sound opens the download prompt instead of playing;
                            // while organizing (ListLocked) the click does nothing.
                            YY(sound);
                            handled = true;
                        }
                }
                else
                {
                    // A second click on the sound held in activeItemId clears the selection and
                    // activeItemId, then stops both the SoundCache and the SfxManager paths,
                    // whichever of them was started.
                    boardView.Edit_Control_Selected(null);
                    activeItemId = System.Guid.Empty;
                    SoundCache.Instance.Stop();
                    SoundCache.Instance.Reset();
                    SfxManager.Instance.Stop();
                }
            }
            return handled;
        }

        /// <summary>
        /// Shows a QZ dialog for the item, and only an OK result starts the download. The
        /// SfxSetDownloadTask takes the item's SetId as ProductID and runs under a ProgressDialog,
        /// and the board is rebuilt only when that dialog also returns OK.
        /// </summary>
        public void YY(SoundEffect item)
        {
            configuration.IgnoreSFXMonitor = true;
            QZ dialog = new QZ();
            dialog.SFXItem = item;
            dialog.StartPosition = FormStartPosition.CenterParent;
            if (DialogResult.OK == dialog.ShowDialog(this))
            {
                SfxSetDownloadTask request = new SfxSetDownloadTask();
                request.ProductID = item.SetId;
                ProgressDialog progress = new ProgressDialog(
                    MorphVOXPro.MyResources.DOWNLOAD_PACK_PROGRESS_TITLE,
                    MorphVOXPro.MyResources.DOWNLOADING_PACK,
                    true,
                    request
                    );
                progress.StartPosition = FormStartPosition.CenterParent;
                if (DialogResult.OK == progress.ShowDialog(this))
                    MY();
            }
            configuration.IgnoreSFXMonitor = false;
        }

        /// <summary>
        /// A sound without a pack, or whose pack has neither flag set, is always allowed.
        /// Otherwise, while item.IsFavorite is false, the NSY check must pass. On success item.IsFavorite is
        /// set, so later plays skip the check. While boardView.ListLocked is true, such items are refused.
        /// </summary>
        private bool CanPlayItem(SoundEffect item)
        {
            // Starts as allowed; only the protected-or-hidden, not-yet-favorite branch can turn it
            // to false.
            bool allowed = true;
            SoundEffectPack pack = SfxManager.Instance.GetSetForEffect(item);
            if (pack != null)
            {
                if (pack.IsProtected || pack.IsHidden)
                {
                    if (!item.IsFavorite)
                    {
                        if (!boardView.ListLocked)
                        {
                            // NSY.MY receives the pack id, an empty string, the localized pack
                            // name, false and the item's image, and its boolean result alone
                            // decides the outcome.
                            if (!NSY.MY(pack.PackId, string.Empty, pack.GetLocalizedName(), false, SfxManager.Instance.GetImage(item)))
                                allowed = false;
                            else
                                item.IsFavorite = true;
                        }
                        else
                            allowed = false;
                    }
                }
            }
            return allowed;
        }

        /// <summary>
        /// This is the handler passed to SoundCache.LoadSoundInto. Off the UI thread it only
        /// re-posts the static delegate with BeginInvoke and returns, so the clearing happens in
        /// the second call, which runs on the UI thread.
        /// </summary>
        private void OnFocusRelease()
        {
            if (InvokeRequired)
                BeginInvoke(focusReleaseHandler);
            else
            {
                boardView.Edit_Control_Selected(null);
                activeItemId = System.Guid.Empty;
            }
        }

        /// <summary>
        /// Opens the details dialog for a sound tile while sound monitoring is suppressed. It
        /// returns true for every tile, including tiles whose Tag is not a sound.
        /// </summary>
        private bool OnBoardItemEdit(object sender, TileNode item, bool dropped)
        {
            SoundEffect sound = item.Tag as SoundEffect;
            if (sound != null)
            {
                SoundEffectDetailsDialog properties = new SoundEffectDetailsDialog(this);
                properties.SFXItem = sound;
                properties.ItemImage = item.BoardImage;
                properties.StartPosition = FormStartPosition.CenterParent;
                configuration.IgnoreSFXMonitor = true;
                properties.ShowDialog(this);
                configuration.IgnoreSFXMonitor = false;
            }
            return true;
        }

        /// <summary>
        /// Acts only on virtual nodes, and only after the message box returns Yes. A top-level node
        /// deletes its whole folder. A child node removes one sound from its parent folder, and
        /// that folder also goes once the removal leaves it empty.
        /// </summary>
        private void OnBoardItemDelete(object sender, TileNode item)
        {
            if (item.Virtual)
            {
                string message = MorphVOXPro.MyResources.DELETE_FOLDER;
                TileNode parent = item.Parent;
                // A child node gets the item-specific message, and a top-level folder keeps the
                // folder message.
                if (parent != null)
                    message = string.Format(MorphVOXPro.MyResources.DELETE_BOARD_ITEM, item.Name);
                if (DialogResult.Yes == MessageBoxForm.UN(this, message
                    , string.Format(MorphVOXPro.MyResources.DELETE_BOARD_ITEM_CAPTION, item.Name), MessageBoxButtons.YesNo))
                {
                    FolderGroup group = FolderRepository.Instance.GetGroup(FolderType.Sound);
                    bool folderEmptied = false;
                    if (parent != null)
                    {
                        // The stored folder is found by the parent node's Name, so the board node
                        // names and the stored folder names must agree.
                        var parentFolder = group.GetFolder(parent.Name);
                        foreach (FolderItem folderItem in parentFolder.Items)
                        {
                            SoundEffect sound = item.Tag as SoundEffect;
                            if (sound != null)
                            {
                                if (sound.Id == folderItem.ID)
                                {
                                    // The loop breaks right after this removal, so enumeration
                                    // never continues over the changed Items collection.
                                    var itemRemoved = parentFolder.Items.Remove(folderItem);
                                    boardView.RemoveNode(item);
                                    // When the parent has no items left (NodeCount below 1), item is
                                    // switched to the parent, so the block below deletes the whole
                                    // folder instead of leaving an empty one.
                                    if (item.Parent.NodeCount < 1)
                                    {
                                        folderEmptied = true;
                                        item = item.Parent;
                                    }
                                    else
                                    {
                                        // When siblings remain, only a relayout and repaint are
                                        // needed.
                                        boardView.GenerateNodePositions();
                                        boardView.Refresh();
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // Reached for a top-level folder delete, or for a child delete that emptied
                    // its parent; in that case item now refers to that parent.
                    if (parent == null || folderEmptied)
                    {
                        // The board node is removed only when its Tag is a pack, but the stored folder
                        // is removed in either case.
                        var folder = group.GetFolder(item.Name);
                        SoundEffectPack pack = item.Tag as SoundEffectPack;
                        if (pack != null)
                        {
                            boardView.RemoveNode(item);
                            boardView.GenerateNodePositions();
                            boardView.Refresh();
                        }
                        group.Folders.Remove(folder);
                    }
                }
            }
        }
        private void OnManagePacksClick(object sender, EventArgs e)
        {
            YY((SoundEffectPack)null);
        }
        /// <summary>
        /// The bar reports whole numbers, which are divided by 100 to give FXVolume: 75 becomes
        /// 0.75 and 100 becomes 1.0.
        /// </summary>
        private void OnVolumeChanged(object sender, int decibels)
        {
            double amount = (double)decibels / 100;
            // An unchanged value is ignored, so player.MY is called only when the value really
            // changes.
            if (AppPreferences.Instance.FXVolume != amount)
            {
                AppPreferences.Instance.FXVolume = amount;
                player.MY(amount);
            }
        }

        /// <summary>
        /// Collapses the folder panel and lets boardView grow upward into its space while its
        /// bottom edge stays fixed; any tiles gathered in folderBoardView are discarded.
        /// </summary>
        private void HideFolderPanel()
        {
            folderPanel.Visible = false;
            // Height is computed before Top moves, because Bottom is Top plus Height. With Bottom
            // 500 and the panel top at 100, boardView ends at Top 100 and Height 400.
            int height = boardView.Bottom - folderPanel.Top;
            folderBoardView.Nodes.Clear();
            folderBoardView.GenerateNodePositions();
            boardView.Top = folderPanel.Top;
            boardView.Height = height;
            newFolderButton.Text = MorphVOXPro.MyResources.NEW_FOLDER;
            organizeButton.Enabled = true;
            organizeButton.Text = MorphVOXPro.MyResources.ORGANIZE;
            organizeButton.ForeColor = Color.Red;
            organizeButton.BackColor = Color.FromArgb(20, 20, 20);
        }

        /// <summary>
        /// Opens the folder panel and shrinks boardView so that it starts 8 pixels below the panel,
        /// with its bottom edge kept. A panel bottom of 200 and a board bottom of 500 give Top 208
        /// and Height 292.
        /// </summary>
        private void ShowFolderPanel()
        {
            folderPanel.Visible = true;
            int top = folderPanel.Bottom + 8;
            int height = boardView.Bottom - top;
            boardView.Top = top;
            boardView.Height = height;
            organizeButton.ForeColor = Color.White;
            newFolderButton.Text = MorphVOXPro.MyResources.CANCEL;
            organizeButton.Text = MorphVOXPro.MyResources.FINISH;
            // The Finish button becomes enabled only once a name and at least one gathered tile
            // are present.
            UpdateFinishButton();
        }
        /// <summary>
        /// The organize button has three roles: it starts organizing, it finishes the folder being
        /// built while folderBoardView is visible, and otherwise it ends organizing and saves.
        /// </summary>
        private void OnOrganizeClick(object sender, EventArgs e)
        {
            if (!organizing)
            {
                BeginOrganize();
                return;
            }
            if (folderBoardView.Visible)
            {
                // On success CreateFolder itself calls EndOrganize(false), so this branch returns
                // without ending organizing again.
                CreateFolder();
                return;
            }
            EndOrganize(false);
        }

        /// <summary>
        /// ListLocked makes CanPlayItem refuse protected or hidden items that are not favorites and
        /// keeps unloaded tiles from opening the download prompt. Search and pack management stay
        /// hidden or disabled until EndOrganize restores them.
        /// </summary>
        private void BeginOrganize()
        {
            organizing = true;
            newFolderButton.Visible = true;
            organizeButton.ForeColor = Color.Red;
            boardView.ListLocked = true;
            searchLabel.Visible = false;
            searchTextBox.Visible = false;
            searchIcon.Visible = false;
            packsButton.Enabled = false;
        }
        /// <summary>
        /// skipSave is true only from reload, which discards unsaved changes. FolderRepository.Save runs only
        /// when saving.
        /// </summary>
        private void EndOrganize(bool skipSave)
        {
            // HideFolderPanel runs first, so tiles gathered for an unfinished folder are dropped
            // before organizing ends.
            HideFolderPanel();
            organizing = false;
            organizeButton.Enabled = true;
            newFolderButton.Visible = false;
            organizeButton.ForeColor = Color.Silver;
            boardView.ListLocked = false;
            searchLabel.Visible = true;
            searchTextBox.Visible = true;
            searchIcon.Visible = true;
            packsButton.Enabled = true;
            if (!skipSave)
                FolderRepository.Instance.Save();
        }

        /// <summary>
        /// The same button acts as New folder or Cancel. With folderBoardView hidden it asks for a
        /// name and opens the panel on OK; with it visible it closes the panel.
        /// </summary>
        private void OnNewFolderClick(object sender, EventArgs e)
        {
            if (!folderBoardView.Visible)
            {
                NamePromptDialog dialog = new NamePromptDialog();
                if (DialogResult.OK == dialog.ShowDialog(this))
                {
                    folderNameTextBox.Text = dialog.MY;
                    ShowFolderPanel();
                }
            }
            else
                HideFolderPanel();
        }
        /// <summary>
        /// Does nothing when no tile has been gathered. The name must differ from every top-level
        /// board node name, ignoring case; otherwise a name-taken message is shown and the panel
        /// stays open.
        /// </summary>
        private void CreateFolder()
        {
            if (folderBoardView.Nodes.Count > 0)
            {
                bool found = false;
                foreach (TileNode item in boardView.Nodes)
                    if (item.Name.ToLower() == folderNameTextBox.Text.ToLower())
                    {
                        found = true;
                        break;
                    }
                if (!found)
                {
                    // The folder id is a fresh Guid's hash code made non-negative, so -52017
                    // becomes 52017. The same number serves as the pack id, the folder ProductID
                    // and each item's parent id.
                    Guid folderId = System.Guid.NewGuid();
                    int hashCode = folderId.GetHashCode();
                    if (hashCode < 0)
                        hashCode *= -1;
                    SoundEffectPack tag = new SoundEffectPack(folderNameTextBox.Text, String.Empty, String.Empty);
                    tag.PackId = hashCode;
                    FolderGroup group = FolderRepository.Instance.GetGroup(FolderType.Sound);
                    Folder folder = new Folder(tag.Name, hashCode);
                    folder.StandardPack = false;
                    folder.Tag = tag;
                    foreach (TileNode item in folderBoardView.Nodes)
                    {
                        // Each gathered tile's Tag must be a SoundEffect. ParentID is set on the
                        // value returned by Clone, not on the tile's Tag.
                        SoundEffect sound = (item.Tag as SoundEffect).Clone();
                        sound.ParentID = hashCode;
                        FolderItem folderItem = new FolderItem(item.Name, String.Empty, sound.Id, hashCode);
                        folderItem.Tag = sound;
                        folder.Items.Add(folderItem);
                    }
                    // The board is refilled from SfxManager after the folder is added, and
                    // EndOrganize(false) then saves the repository.
                    group.Folders.Add(folder);
                    folderBoardView.Nodes.Clear();
                    SfxManager.Instance.FillBoard(boardView.Nodes, "");
                    boardView.GenerateNodePositions();
                    boardView.Refresh();
                    EndOrganize(false);
                }
                else
                    MessageBoxForm.UN(this, String.Format(MorphVOXPro.MyResources.NAME_TAKEN, folderNameTextBox.Text)
                        , MorphVOXPro.MyResources.NAME_TAKEN_TITLE);
            }
        }
        private void OnFolderNameChanged(object sender, EventArgs e)
        {
            UpdateFinishButton();
        }
        private void OnBoardDragEnter(object sender, DragEventArgs e)
        {
        }
        private void OnBoardDragOver(object sender, DragEventArgs e)
        {
            // Every drag over the main board is accepted as a move; drags only begin while
            // organizing, in OnBoardMouseMove.
            e.Effect = DragDropEffects.Move;
        }
        /// <summary>
        /// The hits near the drop point decide the target. With two or more hits and at least one
        /// of the first two named, the second hit is the target unless it is top-level, in which
        /// case the first is. Whether the first and the second are named is passed as addOnTop and
        /// addBelow.
        /// </summary>
        private void OnBoardDragDrop(object sender, DragEventArgs e)
        {
            TileNode dragged = (TileNode)e.Data.GetData(typeof(TileNode));
            Point screenPoint = new Point(e.X, e.Y);
            Point clientPoint = boardView.PointToClient(screenPoint);
            List<TileNode> hits = boardView.GetNodesAround(clientPoint.X, clientPoint.Y);
            if (hits.Count > 0)
            {
                bool firstNamed = false;
                bool secondNamed = false;
                if (hits[0].Name != String.Empty)
                    firstNamed = true;
                if (hits.Count > 1)
                {
                    if (hits[1].Name != String.Empty)
                        secondNamed = true;
                }
                if (hits.Count > 1 && (firstNamed || secondNamed))
                {
                    TileNode target = hits[1];
                    if (target.Parent == null)
                        target = hits[0];
                    MoveBoardItem(dragged, target, firstNamed, secondNamed);
                }
            }
            else
            {
                // With no hits, the drop may be on a folder area. If that folder is virtual, is
                // not the dragged tile's own parent and has children, the tile is placed relative
                // to its last child with addOnTop true.
                TileNode folder = boardView.FindProductNode(clientPoint.X, clientPoint.Y);
                if (folder != null)
                    if (folder != dragged.Parent)
                        if (folder.Virtual)
                        {
                            if (folder.Nodes.Count > 0)
                            {
                                TileNode last = folder.Nodes.Last();
                                MoveBoardItem(dragged, last, true, false);
                            }
                        }
            }
        }
        /// <summary>
        /// Moves a tile only within one parent or into a virtual parent. A destination that already
        /// holds a tile with itemA's name refuses the move without a message.
        /// </summary>
        private void MoveBoardItem(TileNode itemA, TileNode itemB, bool addOnTop, bool addBelow)
        {
            TileNode parentA = itemA.Parent;
            TileNode parentB = itemB.Parent;
            FolderGroup fdrgrp = FolderRepository.Instance.GetGroup(FolderType.Sound);
            if (parentB == parentA || parentB.Virtual)
            {
                bool itemAExists = false;
                if (parentB != parentA)
                    foreach (TileNode old in parentB.Nodes)
                        if (old.Name == itemA.Name)
                        {
                            itemAExists = true;
                            break;
                        }
                if (!itemAExists)
                {
                    bool moveDirect = true;
                    // Leaving a non-virtual parent for another folder copies the item with a
                    // placement flag (CopyChannel). Every other move uses MoveChannel.
                    if (parentB != parentA && !parentA.Virtual)
                        moveDirect = false;
                    if (moveDirect)
                        boardView.MoveChannel(itemA, itemB);
                    else
                    {
                        // addDown is true only when addOnTop is set without addBelow: (true,
                        // false) gives true, while (true, true) and (false, true) give false.
                        bool addDown = addOnTop && !addBelow;
                        boardView.CopyChannel(itemA, itemB, addDown);
                    }
                    boardView.GenerateNodePositions();
                    boardView.Refresh();
                    boardView.SortNodeIndex();
                    // Both stored folders are rebuilt from the board nodes after the move, so
                    // their item order follows the board. Both parents\' tags must be packs, and every
                    // child\'s tag must be a sound effect.
                    TileNode pFolder = itemA.Parent;
                    TileNode nFolder = itemB.Parent;
                    SoundEffectPack pProduct = pFolder.Tag as SoundEffectPack;
                    // pFolder is read from itemA after the move, so it is the tile's current
                    // parent. Stored folders are looked up by pack Name, and a name with no stored
                    // folder leaves that side as it was. For a move within one folder, pFolder and
                    // nFolder are the same node and that folder is rebuilt twice.
                    Folder oldFolder = fdrgrp.GetFolder(pProduct.Name);
                    if (oldFolder != null)
                    {
                        oldFolder.Items.Clear();
                        foreach (TileNode child in pFolder.Nodes)
                        {
                            SoundEffect sound = child.Tag as SoundEffect;
                            FolderItem item =
                                new FolderItem(child.Name, String.Empty,
                                sound.Id, oldFolder.ProductID);
                            item.Tag = sound;
                            oldFolder.Items.Add(item);
                        }
                    }
                    SoundEffectPack nProduct = nFolder.Tag as SoundEffectPack;
                    Folder newFolder = fdrgrp.GetFolder(nProduct.Name);
                    if (newFolder != null)
                    {
                        newFolder.Items.Clear();
                        foreach (TileNode child in nFolder.Nodes)
                        {
                            SoundEffect sound = child.Tag as SoundEffect;
                            FolderItem item =
                                new FolderItem(child.Name, String.Empty,
                                sound.Id, newFolder.ProductID);
                            item.Tag = sound;
                            newFolder.Items.Add(item);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Moves a top-level board to the target's position, climbing from a child target to its
        /// folder, then reorders the group's stored folders to match the board.
        /// </summary>
        private void MoveFolder(TileNode board, TileNode target)
        {
            if (!target.IsProduct)
                if (target.Parent != null)
                    target = target.Parent;
            FolderGroup fdrgrp = FolderRepository.Instance.GetGroup(FolderType.Sound);
            boardView.MoveNode(board, target);
            boardView.GenerateNodePositions();
            boardView.Refresh();
            boardView.SortNodeIndex();
            boardView.BringIntoView(board);
            // Each top-level node is matched to a stored folder by the same PackId and name rule
            // as FindBoardForPack. The group is then replaced by the matches in board order, so a
            // stored folder that matches no node is not put back. Every top-level Tag must be a
            // pack.
            List<Folder> fldrs = new List<Folder>();
            foreach (TileNode folder in boardView.Nodes)
            {
                SoundEffectPack ptag = folder.Tag as SoundEffectPack;
                foreach (Folder orig in fdrgrp.Folders)
                    if (orig.ProductID == ptag.PackId && (-1 != orig.ProductID || orig.Name == ptag.Name))
                    {
                        fldrs.Add(orig);
                        break;
                    }
            }
            fdrgrp.Folders.Clear();
            fdrgrp.Folders.AddRange(fldrs);
        }
        private void OnFolderBoardDragEnter(object sender, DragEventArgs e)
        {
        }
        /// <summary>
        /// Drops onto the folder board are accepted only while organizing; otherwise Effect is left
        /// as it came in.
        /// </summary>
        private void OnFolderBoardDragOver(object sender, DragEventArgs e)
        {
            if (organizing)
                e.Effect = DragDropEffects.Move;
        }
        /// <summary>
        /// Adds a virtual, custom copy of a non-product tile that shares the original's Tag.
        /// Product tiles are ignored, and the same tile can be added more than once.
        /// </summary>
        private void OnFolderBoardDragDrop(object sender, DragEventArgs e)
        {
            TileNode item = (TileNode)e.Data.GetData(typeof(TileNode));
            if (item != null)
                if (!item.IsProduct)
                {
                    TileNode custom = new TileNode(null, item.Name, false);
                    custom.DisplayName = item.DisplayName;
                    custom.BoardImage = item.BoardImage;
                    custom.Loaded = item.Loaded;
                    custom.Custom = true;
                    custom.Virtual = true;
                    custom.Tag = item.Tag;
                    folderBoardView.Nodes.Add(custom);
                    folderBoardView.GenerateNodePositions();
                    folderBoardView.Refresh();
                    UpdateFinishButton();
                }
        }
        /// <summary>
        /// CreateFolder rechecks Nodes.Count, so removing the last tile here cannot produce an
        /// empty folder.
        /// </summary>
        private void OnFolderBoardItemRemove(object sender, TileNode item)
        {
            folderBoardView.Nodes.Remove(item);
            folderBoardView.GenerateNodePositions();
            folderBoardView.Refresh();
        }
        /// <summary>
        /// Records the pressed tile and point. OnBoardMouseMove uses them to start a drag, and
        /// OnBoardMouseUp clears them.
        /// </summary>
        private void OnBoardMouseDown(object sender, MouseEventArgs e)
        {
            mouseDown = true;
            dragItem = boardView.FindNode(e.X, e.Y);
            mouseDownPoint = new Point(e.X, e.Y);
        }
        private void OnBoardMouseMove(object sender, MouseEventArgs e)
        {
            TileNode hovered = boardView.FindNode(e.X, e.Y);
            if (hovered != null)
            {
                if (mouseDown)
                {
                    if (organizing && dragItem != null && dragItem == hovered)
                    {
                        // A drag starts once the summed horizontal and vertical travel exceeds 10
                        // pixels: 6 right and 5 down gives 11 and starts it, while 5 and 5 gives
                        // 10 and does not. The pointer must still be over the pressed tile.
                        int deltaX = Math.Abs(e.X - mouseDownPoint.X);
                        int deltaY = Math.Abs(e.Y - mouseDownPoint.Y);
                        if (deltaX + deltaY > 10)
                        {
                            DoDragDrop(dragItem, DragDropEffects.Move);
                            return;
                        }
                    }
                }
                else
                    if (organizing)
                {
                    // During organizing with no button down, hovering marks the tile selected and
                    // repaints the board.
                    hovered.Selected = true;
                    boardView.Invalidate();
                }
            }
        }
        private void OnBoardMouseUp(object sender, MouseEventArgs e)
        {
            dragItem = null;
            mouseDown = false;
            mouseDownPoint = Point.Empty;
        }
        private void UpdateFinishButton()
        {
            organizeButton.Enabled = CanFinishFolder();
            if (organizeButton.Enabled)
                organizeButton.BackColor = Color.DarkGreen;
            else
                organizeButton.BackColor = Color.Silver;
        }

        /// <summary>
        /// Finish needs a non-empty folder name and at least one gathered tile.
        /// </summary>
        private bool CanFinishFolder()
        {
            bool canFinish = true;
            if (folderNameTextBox.Text == String.Empty)
                canFinish = false;
            if (canFinish)
                if (folderBoardView.Nodes.Count == 0)
                    canFinish = false;
            return canFinish;
        }

        private void OnBoardItemRightClick(object sender, TileNode item, Point cursorPosition)
        {
            // contextItem keeps the clicked tile for the menu handlers that run after the menu
            // closes. No menu appears for non-sound tiles.
            contextItem = item;
            if (item.Tag is SoundEffect)
            {
                SoundEffect sound = item.Tag as SoundEffect;
                // Items 1 and 2 depend on the designer order of itemMenu. They are shown only for
                // loaded sounds whose SetId is not 1.
                itemMenu.Items[1].Visible = sound.Loaded && sound.SetId != 1;
                itemMenu.Items[2].Visible = sound.Loaded && sound.SetId != 1;
                itemMenu.Show(boardView, cursorPosition);
            }
        }
        private void OnPropertiesMenuClick(object sender, EventArgs e)
        {
            // Reads contextItem, which OnBoardItemRightClick set, and opens the same dialog as
            // OnBoardItemEdit.
            SoundEffectDetailsDialog properties = new SoundEffectDetailsDialog(this);
            properties.SFXItem = contextItem.Tag as SoundEffect;
            properties.ItemImage = contextItem.BoardImage;
            properties.StartPosition = FormStartPosition.CenterParent;
            configuration.IgnoreSFXMonitor = true;
            properties.ShowDialog(this);
            configuration.IgnoreSFXMonitor = false;
        }
        private void OnSearchTextChanged(object sender, EventArgs e)
        {
            // The board is refilled on every change with the search text as the filter; unlike MY,
            // this does not restore the scroll position.
            SfxManager.Instance.FillBoard(boardView.Nodes, searchTextBox.Text);
            boardView.GenerateNodePositions();
            boardView.Refresh();
        }
        /// <summary>
        /// Stops and resets SoundCache and stops SfxManager, the same sequence as the stop path in
        /// OnBoardItemClick. activeItemId and the selection are left unchanged.
        /// </summary>
        public void WY()
        {
            SoundCache.Instance.Stop();
            SoundCache.Instance.Reset();
            SfxManager.Instance.Stop();
        }

        private void OnDeleteMenuClick(object sender, EventArgs e)
        {
            SoundEffect sound = contextItem.Tag as SoundEffect;
            // SetId -1 deletes the single item. Any other value except 1 deletes the whole pack. A
            // value of 1 does nothing.
            if (-1 == sound.SetId)
            {
                string message = String.Format(MorphVOXPro.MyResources.DELETE_ITEM, sound.GetLocalizedName());
                if (DialogResult.Yes == MessageBoxForm.UN(this, message, MorphVOXPro.MyResources.DELETE_ITEM_TITLE, MessageBoxButtons.YesNo))
                {
                    // Deleting a single item also clears SoundCache after stopping playback,
                    // before the effect is removed; RaiseGH runs only after a confirmed delete.
                    SoundCache.Instance.Stop();
                    SoundCache.Instance.Reset();
                    SfxManager.Instance.Stop();
                    SoundCache.Instance.Clear();
                    SoundEffectPackFile remover = new SoundEffectPackFile(null);
                    remover.RemoveEffect(sound);
                    EventHub.Instance.RaiseGH();
                }
            }
            else
                if (1 != sound.SetId)
            {
                // The pack must be found here, because its Name is read for the message.
                SoundEffectPack pack = SfxManager.Instance.GetSetForEffect(sound);
                string message = String.Format(MorphVOXPro.MyResources.DELETE_PACK, pack.Name);
                if (DialogResult.Yes == MessageBoxForm.UN(this, message, MorphVOXPro.MyResources.DELETE_PACK_TITLE, MessageBoxButtons.YesNo))
                {
                    // WY stops playback before the pack is deleted.
                    WY();
                    ProductInstaller.UN(UninstallKind.CN, pack.PackId, pack.Name, pack.GetFilePath());
                    EventHub.Instance.RaiseGH();
                }
            }
        }

        private void OnFolderMoved(TileNode sourceBoard, TileNode clickBoard)
        {
            MoveFolder(sourceBoard, clickBoard);
        }
        protected override void Dispose(Boolean disposing)
        {
            // Disposes the designer components only on an explicit dispose, then hands off to
            // UserControl.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private SoundEffect lastItem;
        private JY player;
        /// <summary>
        /// True between OnBoardMouseDown and OnBoardMouseUp.
        /// </summary>
        private Boolean mouseDown;
        /// <summary>
        /// The tile under the pointer at mouse down, which may be null; a drag can start only from
        /// this tile.
        /// </summary>
        private TileNode dragItem;
        private Point mouseDownPoint = Point.Empty;
        /// <summary>
        /// True between BeginOrganize and EndOrganize. It gates drags, hover selection, drops onto
        /// the folder board and the organize button's role.
        /// </summary>
        private bool organizing;
        private static SoundDoneHandler focusReleaseHandler;
        private MainForm configuration;
        /// <summary>
        /// The tile last right-clicked; the menu handlers read its Tag as a SoundEffect.
        /// </summary>
        private TileNode contextItem;
        /// <summary>
        /// Guid.Empty means that no sound counts as playing. It is set when a play starts and
        /// cleared by the stop click and by OnFocusRelease.
        /// </summary>
        private static Guid activeItemId = Guid.Empty;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label titleLabel;
        private BoardView boardView;
        private VolumeBarControl volumeControl;
        private System.Windows.Forms.Label volumeLabel;
        private System.Windows.Forms.Label searchLabel;
        private System.Windows.Forms.Panel folderPanel;
        private System.Windows.Forms.TextBox folderNameTextBox;
        private System.Windows.Forms.Label folderNameLabel;
        private BoardView folderBoardView;
        private ContextMenuStrip itemMenu;
        private ToolStripMenuItem propertiesMenuItem;
        private FlatButton packsButton;
        private FlatButton newFolderButton;
        private FlatButton organizeButton;
        private ToolStripSeparator menuSeparator;
        private ToolStripMenuItem deleteMenuItem;
        private RoundedPanel headerIcon;
        private RoundedPanel searchIcon;
        private TextBox searchTextBox;

    }

    /// <summary>
    /// Downloads the sound-effect set ProductID under the progress dialog; reports whether it
    /// arrived.
    /// </summary>
    public class SfxSetDownloadTask : LL
    {
        /// <summary>
        /// The set id to fetch; YY(SoundEffect) fills it from the item's SetId.
        /// </summary>
        public int ProductID { get; set; }

        /// <summary>
        /// Passes the result of SfxManager.DownloadSet for ProductID to Dlg.UN.
        /// </summary>
        public override void UN()
        {
            Dlg.UN(SfxManager.Instance.DownloadSet(ProductID));
        }

        /// <summary>
        /// Passes false to Dlg.UN without downloading anything.
        /// </summary>
        public override void NN()
        {
            Dlg.UN(false);
        }
    }
}
