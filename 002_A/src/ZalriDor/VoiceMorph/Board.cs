/*
 * Hosts a board of sound packs and their items, and lets the user preview, buy, download, delete
 * and regroup sounds. Clicks go through SelectVoice, which lets playback start only when
 * CheckPurchase allows it and uses the static PlayingItemFolderKey to toggle the preview of one
 * item; OnPlaybackFinished clears that key when playback ends. A configurator mode runs from
 * btnDone to FinishReadyConfigurator: items are dragged into CustomArea, named and saved as a new
 * folder in the Sound folder group. Drag and drop on the board reorders items and folders and
 * rewrites that group to match. The store, download and pack dialogs are wrapped by setting
 * _MainForm.IgnoreSFXMonitor to true and back to false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using ZalriDor.VoiceMorph.Folders;


namespace ZalriDor.VoiceMorph
{
    public partial class Board : UserControl, IPlugin
    {
        /// <summary>
        /// Set by SelectVoice to the selected item whenever its ID differs from the key of the item
        /// now previewing.
        /// </summary>
        private SoundItem _SoundItem;
        private VoiceProduct _Product;
        /// <summary>
        /// True between mouse down (FreeSelect) and mouse up (CustomHeaders_MouseUp). While it is
        /// set, ValidateHover may start a drag instead of hover-selecting.
        /// </summary>
        private bool DragSelect;
        /// <summary>
        /// Header under the pointer at mouse down. A drag starts only while the pointer is still
        /// over this same header.
        /// </summary>
        private HeaderVisual ItemDragged;
        /// <summary>
        /// True from ReadyConfigurator until FinishReadyConfigurator. It decides what btnDone does,
        /// and drags start and drag-over accepts a move only while it is set.
        /// </summary>
        private bool _IsInCustomMode;
        /// <summary>
        /// Static holder for the completion delegate passed to PlayFX. A new one is created for
        /// each preview.
        /// </summary>
        private static SelectCallback m_SelectCallback;
        private MainForm _MainForm;
        /// <summary>
        /// Header whose context menu was last opened. Buy_Click and Delete_Click act on its Tag.
        /// </summary>
        private HeaderVisual _SelectedItem;
        private IContainer components;
        private Label lblTitle;
        private VisualBoard bd;
        private VolumeSlider sliderVolume;
        private Label lblSearch;
        private Label lblProfile;
        private Panel pnlNameBase;
        private TextBox txtCustomName;
        private Label lblCustomName;
        private VisualBoard CustomArea;
        private ContextMenuStrip PromotionMenu;
        private ToolStripMenuItem mnuBuy;
        private FlatButton btn_AddPack;
        private FlatButton btnCancel;
        private FlatButton btnDone;
        private ToolStripSeparator mnuSeparator;
        private ToolStripMenuItem mnuDelete;
        private ImageButton cbSave;
        private ImageButton cbLoad;
        private TextBox txtSearchBoard;
        /// <summary>
        /// Pointer position at mouse down, used to measure how far the pointer has moved before a
        /// drag starts. It is reset to Point.Empty on mouse up.
        /// </summary>
        private Point m_DragStartPoint = Point.Empty;

        public Board(MainForm mainForm, VoiceProduct product)
        {
            // Designer controls are created before the product and main form references are
            // stored.
            InitializeComponent();
            _Product = product;
            _MainForm = mainForm;
        }

        /// <summary>
        /// Static, so it is shared by every Board instance. It holds the ID of the sound being
        /// previewed, or Guid.Empty when none is; a second click on the same item stops it.
        /// </summary>
        private static Guid PlayingItemFolderKey = Guid.Empty;

        /// <summary>
        /// Leaves the configurator keeping folder edits, because true skips the Revert. It then
        /// clears any search filter and drops the selection.
        /// </summary>
        private void bg_Click(object sender, EventArgs e)
        {
            FinishReadyConfigurator(true);
            ShowAll();

            bd.DeselectAll();
        }

        public void ShowAll()
        {
            // An empty filter string lists everything. Display then Refresh redraws the board with
            // the result.
            App.Instance.FilterBoard(bd, "");
            bd.Display();
            bd.Refresh();
        }

        /// <summary>
        /// A null pack opens the form for creating a new pack, and a non-null pack opens it for
        /// editing that pack. After the dialog closes, the board is refreshed only when the form
        /// reports Changed.
        /// </summary>
        public void ShowFolders(PackInformation pack)
        {
            _MainForm.IgnoreSFXMonitor = true;

            PackInformationForm PackInformationForm;

            if (pack == null)
            {
                PackInformationForm = new PackInformationForm();
            }
            else
            {
                PackInformationForm = new PackInformationForm(pack);
            }

            PackInformationForm.Product = _Product;

            DialogResult DialogResult = PackInformationForm.ShowDialog(this);

            // The form's Changed flag, not the dialog result, decides whether the board is rebuilt
            // and a header reselected.
            bool Changed = PackInformationForm.Changed;

            if (Changed)
            {
                App.Instance.PlaySave();
                ShowAll();

                if (PackInformationForm.Pack != null || pack != null)
                {
                    // The form's Pack is preferred and the argument is the fallback. The lookup
                    // runs after ShowAll, so it searches the redrawn headers by ProductID.
                    HeaderVisual HeaderVisual = GetHeaderVisual(PackInformationForm.Pack != null ? PackInformationForm.Pack : pack);

                    if (HeaderVisual != null)
                    {
                        bd.Select(HeaderVisual);
                    }
                }
            }

            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // before the monitor flag is cleared.
            PackInformationForm.Dispose();

            _MainForm.IgnoreSFXMonitor = false;
        }

        /// <summary>
        /// Scans bd.Headers in order and returns the first header whose Tag is a PackInformation
        /// with the same ProductID, or null when none matches. Headers with other tags are skipped;
        /// pack must not be null.
        /// </summary>
        private HeaderVisual GetHeaderVisual(PackInformation pack)
        {
            HeaderVisual HeaderVisual = null;

            foreach (HeaderVisual VoiceHeader in bd.Headers)
            {
                PackInformation Pack = VoiceHeader.Tag as PackInformation;

                if (Pack != null)
                {
                    if (Pack.ProductID == pack.ProductID)
                    {
                        HeaderVisual = VoiceHeader;
                        break;
                    }
                }
            }

            return HeaderVisual;
        }

        /// <summary>
        /// Acts only when the header's Tag is a SoundItem and always returns true. A different item
        /// starts a preview; the item already previewing is stopped instead, so clicks toggle.
        /// </summary>
        private bool SelectVoice(object sender, HeaderVisual b, bool ShowPromotion)
        {
            SoundItem Item = b.Tag as SoundItem;

            if (Item != null)
            {
                // Comparing against the static key tells a new selection apart from a second click
                // on the item being played.
                if (PlayingItemFolderKey != Item.ID)
                {
                    // Make this the item that will be updated
                    _SoundItem = Item;
                    
                    // The new item might not be loaded
                    if (Item.Loaded)
                    {
                        // Neither playback nor the editor is touched unless CheckPurchase allows
                        // the item.
                        if (CheckPurchase(Item))
                        {
                            m_SelectCallback = new SelectCallback(OnPlaybackFinished);

                            // Only preview the voice when no other sound is playing
                            if (!Globals.Instance.Playing)
                            {
                                // The key is set before PlayFX starts, so a click that arrives
                                // during playback reaches the stop branch.
                                PlayingItemFolderKey = Item.ID;
                                PlayManager.Instance.PlayFX(_Product, Item, Globals.Instance.Volume, m_SelectCallback);
                            }

                            // This is the sound editor control. Set the item we want to edit
                            if (!Globals.Instance.EditorBusy || Globals.Instance.Playing)
                            {
                                // The editor is updated unless it is busy while nothing is
                                // playing.
                                App.Instance.SetEditorItem(Item, Globals.Instance.Volume);
                            }
                        }
                    }
                    else if (!bd.IsReadyConfiguratorMode)
                    {
                        // An unloaded item offers a download, except in configurator mode, where
                        // clicks are for arranging.
                        ShowDownload(Item);
                    }
                }
                else
                {
                    // Clearing the key first means the next click on this item starts a fresh
                    // preview.
                    PlayingItemFolderKey = Guid.Empty;

                    bd.SetActive(null);
                    PlayManager.Instance.StopFX();
                    PlayManager.Instance.Reset();
                    App.Instance.ClearEditor();
                }
            }

            return true; 
        }

        /// <summary>
        /// Asks first with DownloadPackForm. On OK, a ProgressForm drives a PackDownload for the
        /// item's ProductID, and the board is redrawn only when that progress dialog also returns
        /// OK.
        /// </summary>
        public void ShowDownload(SoundItem Item)
        {
            _MainForm.IgnoreSFXMonitor = true;

            DownloadPackForm frmDownload = new DownloadPackForm();
            frmDownload.SFXItem = Item;
            frmDownload.StartPosition = FormStartPosition.CenterParent;

            if (DialogResult.OK == frmDownload.ShowDialog(this))
            {
                PackDownload Download = new PackDownload();
                Download.ProductID = Item.ProductID;

                ProgressForm frmProgress = new ProgressForm(Strings.DOWNLOAD_PACK_PROGRESS_TITLE, Strings.DOWNLOADING_PACK, true, Download);
                frmProgress.StartPosition = FormStartPosition.CenterParent;

                if (DialogResult.OK == frmProgress.ShowDialog(this))
                {
                    ShowAll();
                }
            }

            _MainForm.IgnoreSFXMonitor = false;
        }

        /// <summary>
        /// An item is allowed unless its pack is Protected or Trial and the item is not yet
        /// Activated. No pack found also means allowed.
        /// </summary>
        private bool CheckPurchase(SoundItem Item)
        {
            bool Allowed = true;

            PackInformation Pack = App.Instance.GetPackFromItem(Item);

            if (Pack != null)
            {
                if (Pack.Protected || Pack.Trial)
                {
                    if (!Item.Activated)
                    {
                        // In configurator mode a locked item is refused at once, without running
                        // the license check.
                        if (!bd.IsReadyConfiguratorMode)
                        {
                            if (!LicenseValidator.Validate(Pack.ProductID, string.Empty, Pack.GetCode(), false, App.Instance.GetPackName(Item)))
                            {
                                Allowed = false;
                            }
                            else
                            {
                                // A passed check is stored on the item, so later selections skip
                                // LicenseValidator.
                                Item.Activated = true;
                            }
                        }
                        else
                        {
                            Allowed = false;
                        }
                    }
                }
            }

            return Allowed;
        }

        /// <summary>
        /// Playback may end off the UI thread. BeginInvoke queues this same method on the control's
        /// thread and returns at once; the second run then clears the active header and the key.
        /// </summary>
        private void OnPlaybackFinished()
        {
            if (InvokeRequired)
            {
                SelectCallback Callback = new SelectCallback(OnPlaybackFinished);
                IAsyncResult Result = BeginInvoke(Callback, new object[0]);
                return;
            }

            bd.SetActive(null);
            PlayingItemFolderKey = Guid.Empty;
        }

        /// <summary>
        /// Opens the store for a sound item header, passing the header's BoardImage as the item
        /// picture. Other headers do nothing, and the method returns true either way.
        /// </summary>
        private bool ShowStore(object sender, HeaderVisual b, bool ShowPromotion)
        {
            SoundItem Item = b.Tag as SoundItem;

            if (Item != null)
            {
                FrmStore frmStore = new FrmStore(this) { SFXItem = Item };
                frmStore.ItemImage = b.BoardImage;
                frmStore.StartPosition = FormStartPosition.CenterParent;

                _MainForm.IgnoreSFXMonitor = true;

                frmStore.ShowDialog(this);

                _MainForm.IgnoreSFXMonitor = false;
            }

            return true;
        }

        /// <summary>
        /// Handles only Virtual headers. A header with a Parent is one item inside a folder and is
        /// removed from that folder. A header without a Parent is a whole folder and is removed
        /// from the Sound group.
        /// </summary>
        private void ClickFolderProduct(object pSender, HeaderVisual ClickedFolder)
        {
            if (ClickedFolder.Virtual)
            {
                string Message = Strings.DELETE_FOLDER;

                HeaderVisual ParentFolder = ClickedFolder.Parent;

                if (ParentFolder != null)
                {
                    // An item inside a folder gets the item message with its name; a top-level
                    // folder keeps the folder message.
                    Message = String.Format(Strings.DELETE_BOARD_ITEM, ClickedFolder.Name);
                }

                if (DialogResult.Yes == MessageDialog.Show(this, Message, 
                    String.Format(Strings.DELETE_BOARD_ITEM_CAPTION, ClickedFolder.Name), MessageBoxButtons.YesNo))
                {
                    FolderGroup FolderGroup = ZalriDor.VoiceMorph.Folders.FolderManager.Instance.GetGroup(
                        FolderType.Sound);

                    bool DeleteCustomPack = false;

                    if (ParentFolder != null)
                    {
                        // The parent folder is found by the header's Name, so folder names act as
                        // keys here.
                        Folder Folder = FolderGroup.GetFolder(ParentFolder.Name);
        
                        // Remove the item from the folder
                        foreach (FolderItem FolderItem in Folder.Items)
                        {
                            SoundItem Sound = ClickedFolder.Tag as SoundItem;

                            if (Sound != null)
                            {
                                if (Sound.ID == FolderItem.ID)
                                {
                                    // Both branches break right after the removal, so the
                                    // enumeration of Folder.Items does not continue over the
                                    // changed collection.
                                    bool b = Folder.Items.Remove(FolderItem);
                                    bd.Remove(ClickedFolder);

                                    // When the last item was removed, ClickedFolder is switched to
                                    // the parent and DeleteCustomPack is set, so the block below
                                    // deletes the now empty folder.
                                    if (ClickedFolder.Parent.Count < 1)
                                    {
                                        DeleteCustomPack = true;
                                        ClickedFolder = ClickedFolder.Parent;

                                        break;
                                    }
                                    else
                                    {
                                        bd.Display();
                                        bd.Refresh();
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The single bar evaluates both operands, but on bools it gives the same
                    // result as ||.
                    if ((ParentFolder == null) | DeleteCustomPack)
                    {
                        Folder Folder = FolderGroup.GetFolder(ClickedFolder.Name);
                        // The header leaves the screen only when its Tag is a PackInformation. The
                        // folder found by name is removed from the group either way.
                        PackInformation Pack = ClickedFolder.Tag as PackInformation;

                        if (Pack != null)
                        {
                            // Locally remove the item from the screen
                            bd.Remove(ClickedFolder);
                            bd.Display();
                            bd.Refresh();
                        }    

                        // Remove the folder
                        FolderGroup.Folders.Remove(Folder);
                    }
                }
            }
        }
        
        private void SpecInfo_Click(object sender, EventArgs e)
        {
            // A null pack makes ShowFolders open the new-pack form.
            ShowFolders(null);
        }

        /// <summary>
        /// Slider values are scaled by one hundredth, so 75 becomes 0.75. The global volume and the
        /// product are written only when the value actually changes.
        /// </summary>
        private void Callback(object sender, int value)
        {
            double FloatValue = value / 100.0;

            if (Globals.Instance.Volume != FloatValue)
            {
                Globals.Instance.Volume = FloatValue;
                _Product.SetVolume(FloatValue);
            }
        }

  
        /// <summary>
        /// Hides the name panel and gives its space back to bd. It empties the staging area and
        /// returns the buttons to their New Folder and Organize labels.
        /// </summary>
        private void BeginNewFolder()
        {
            pnlNameBase.Visible = false;

            // Height of the board once it reaches up to the top of the name area
            int Height = bd.Bottom - pnlNameBase.Top;

            // Reset the Custom area
            CustomArea.Headers.Clear();
            // Headers are cleared before Display, so the staging area redraws empty.
            CustomArea.Display();

            // Expand the board back to its original size
            bd.Top = pnlNameBase.Top;

            // Reset the board back its original height
            bd.Height = Height;
            // The height is taken before Top moves, because bd.Bottom follows Top. For example,
            // panel Top 40 and bd.Bottom 500 give Top 40 and Height 460, keeping the bottom edge
            // at 500.
            btnCancel.Text = Strings.NEW_FOLDER;
            btnDone.Enabled = true;
            btnDone.Text = Strings.ORGANIZE;
            btnDone.ForeColor = Color.Red;
            btnDone.BackColor = Color.FromArgb(20, 20, 20);
        }

        /// <summary>
        /// The reverse of BeginNewFolder: it shows the name panel and moves bd to 8 pixels below
        /// it, shrinking bd so its bottom stays put. With panel Bottom 70 and bd.Bottom 500, bd
        /// gets Top 78 and Height 422.
        /// </summary>
        private void StartModification()
        {
            pnlNameBase.Visible = true;
            int Top = pnlNameBase.Bottom + 8;
            int Height = bd.Bottom - Top;
            bd.Top = Top;
            bd.Height = Height;
            btnDone.ForeColor = Color.White;
            btnCancel.Text = Strings.CANCEL;
            btnDone.Text = Strings.FINISH;

            // The Done button's state and color now depend on the name and the staged items.
            CheckDoneEnabled();
        }

        /// <summary>
        /// Three cases. Outside custom mode it enters the configurator. In custom mode with
        /// CustomArea visible it tries to create the pack. Otherwise it leaves the configurator
        /// with false, which reverts folder edits.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            if (!_IsInCustomMode)
            {
                ReadyConfigurator();
            }
            else
            {
                if (CustomArea.Visible)
                {
                    EndCustomPack();
                }
                else
                {
                    FinishReadyConfigurator(false);
                }
            }
        }

        /// <summary>
        /// Enters the configurator: sets custom mode and bd's configurator flag, and hides or
        /// disables search, profile, load and add-pack. SelectVoice and CheckPurchase read that
        /// flag.
        /// </summary>
        private void ReadyConfigurator()
        {
            _IsInCustomMode = true;
            btnCancel.Visible = true;
            btnDone.ForeColor = Color.Red;
            bd.IsReadyConfiguratorMode = true;
            lblProfile.Visible = false;
            txtSearchBoard.Visible = false;
            cbLoad.Visible = false;
            btn_AddPack.Enabled = false;
        }

        /// <summary>
        /// BeginNewFolder runs first, so the name panel collapses and staged items are dropped.
        /// When createFolders is false, FolderManager.Revert discards the folder changes made
        /// during the session; bg_Click and EndCustomPack pass true to keep them.
        /// </summary>
        private void FinishReadyConfigurator(bool createFolders)
        {
            BeginNewFolder();

            _IsInCustomMode = false;
            btnDone.Enabled = true;
            btnCancel.Visible = false;
            btnDone.ForeColor = Color.Silver;
            bd.IsReadyConfiguratorMode = false;
            lblProfile.Visible = true;
            txtSearchBoard.Visible = true;
            cbLoad.Visible = true;
            btn_AddPack.Enabled = true;

            if (!createFolders)
            {
              FolderManager.Instance.Revert();
            }
        }

        /// <summary>
        /// The Cancel button also serves as New Folder. While CustomArea is hidden it asks for a
        /// name and opens the name panel; while CustomArea is visible it discards the staged items.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (!CustomArea.Visible)
            {
                CustomPackNameForm frmCustomPackageName = new CustomPackNameForm();

                if (DialogResult.OK == frmCustomPackageName.ShowDialog(this))
                {
                    // The name from the dialog goes into txtCustomName. Its TextChanged handler
                    // re-checks whether Done may be enabled.
                    txtCustomName.Text = frmCustomPackageName.Header;
                    StartModification();
                }
            }
            else
            {
                BeginNewFolder();              
            }
        }
 
        /// <summary>
        /// Turns the staged items into a new non-standard folder under the typed name. It does
        /// nothing when nothing is staged, and shows a message instead when the name is already
        /// used.
        /// </summary>
        private void EndCustomPack()
        {
            if (CustomArea.Headers.Count > 0)
            {
                bool NameTaken = false;

                foreach (HeaderVisual HeaderVisual in bd.Headers)
                {
                    // The name is taken
                    if (HeaderVisual.Name.ToLower() == txtCustomName.Text.ToLower())
                    {
                        NameTaken = true;
                    }
                }

                if (!NameTaken)
                {
                    // The pack ID comes from the hash of a new Guid, made non-negative; a hash of
                    // -12345 gives 12345. That one number links the PackInformation, the Folder,
                    // each item's ParentID and each FolderItem.
                    Guid guid = System.Guid.NewGuid();

                    int HashCode = guid.GetHashCode();

                    if (HashCode < 0)
                    {
                        HashCode = -HashCode;
                    }

                    PackInformation PackInformation = new PackInformation(txtCustomName.Text, string.Empty, 
                        string.Empty);

                    PackInformation.ProductID = HashCode;

                    FolderGroup FolderGroup = FolderManager.Instance.GetGroup(FolderType.Sound);

                    Folder Folder = new Folder(PackInformation.Header, HashCode);
                    Folder.StandardPack = false;
                    Folder.Tag = PackInformation;
                    
                    // Write the folder and add it to the one we have here
                    // while we are at it we neeed to set the item's parent id
                    foreach (HeaderVisual HeaderVisual in CustomArea.Headers)
                    {
                        // ParentID is set on the result of Clone, not on the staged header's Tag.
                        SoundItem Item = (HeaderVisual.Tag as SoundItem).Clone();

                        Item.ParentID = HashCode;

                        FolderItem FolderItem = new FolderItem(HeaderVisual.Name, string.Empty, Item.ID,
                            HashCode);

                        FolderItem.Tag = Item;

                        Folder.Items.Add(FolderItem);
                    }

                    // Reset
                    FolderGroup.Folders.Add(Folder);
                    // The folder is added to the group before the board is refiltered with an
                    // empty string and redrawn.
                    CustomArea.Headers.Clear();

                    // Write the update pack names and redisplay;
                    App.Instance.FilterBoard(bd, "");
                    bd.Display();
                    bd.Refresh();

                    // End the new pack configurator...
                    FinishReadyConfigurator(true);
                }
                else
                {
                    // The configurator stays open, so the user can change the name and press Done
                    // again.
                    DialogResult Result = MessageDialog.Show(this,
                        string.Format(Strings.NAME_TAKEN, txtCustomName.Text),
                        Strings.NAME_TAKEN_TITLE);
                }
            }
        }

        private void txtCustomName_TextChanged(object sender, EventArgs e)
        {
            // Done is re-checked on every edit, so clearing the name disables it at once.
            CheckDoneEnabled();
        }

        private void CustomArea_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void CustomArea_DragOver(object sender, DragEventArgs e)
        {
            // Any drag over the staging area is shown as a move. What gets added is decided when
            // the drop happens.
            e.Effect = DragDropEffects.Move;  
        }

        private void CustomArea_DragDrop(object sender, DragEventArgs e)
        {
            // DragEventArgs gives screen coordinates, so they are converted to bd's client space
            // before hit testing.
            HeaderVisual Draggedheader = e.Data.GetData(typeof(HeaderVisual)) as HeaderVisual;  
 
            Point PointFromMouse = new Point(e.X, e.Y);
            Point Point = bd.PointToClient(PointFromMouse);

            List<HeaderVisual> VoiceHeaders = bd.GetDropSpot(Point.X, Point.Y);

            if (VoiceHeaders.Count > 0)
            {
                bool Before = false;
                bool After = false;

                // A non-empty name at index 0 marks a header before the drop spot, and at index 1
                // one after it. A move needs at least two headers and one of them named.
                if (VoiceHeaders[0].Name != string.Empty)
                {
                    Before = true;
                }

                if (VoiceHeaders.Count > 1)
                {
                    if (VoiceHeaders[1].Name != string.Empty)
                    {
                        After = true;
                    }
                }

                if (VoiceHeaders.Count > 1 && (Before | After))
                {
                    // The header after the spot is preferred as the target. When it has no parent,
                    // it is a top-level header, and the one before is used instead.
                    HeaderVisual Target = VoiceHeaders[1];

                    if (Target.Parent == null)
                    {
                        Target = VoiceHeaders[0];
                    }

                    Move(Draggedheader, Target, Before, After);
                }
            }
            else
            {
                // Check to see that we droped it on a folder that is open....
                HeaderVisual Target = bd.GetDropFolder(Point.X, Point.Y);

                // Fallback for a drop over an open folder. The folder must differ from the dragged
                // item's current parent, be Virtual rather than a product, and hold at least one
                // node; the item is then moved before its last node.
                if (Target != null && (object)Target != (object)Draggedheader.Parent)
                {
                    // Make sure we droped into a folder not a product
                    if (Target.Virtual)
                    {
                        if (Target.Nodes.Count > 0)
                        {
                            // Just get the last Header
                            HeaderVisual VoiceHeader  = Target.Nodes.Last();
                            Move(Draggedheader, VoiceHeader, true, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves an item within its own folder, or into a Virtual folder. It is refused when the
        /// target folder already holds a header with the same name. Afterwards the Items of the
        /// folders under the parents found after the move are rebuilt from the board's order.
        /// </summary>
        private void Move(HeaderVisual Dragged, HeaderVisual Target, bool Before, bool After)
        {
            HeaderVisual Dragsource = Dragged.Parent;
            HeaderVisual TargetSource = Target.Parent;

            FolderGroup FolderGroup = ZalriDor.VoiceMorph.Folders.FolderManager.Instance.GetGroup(
                                            FolderType.Sound);

            // The move is allowed when both headers share a parent, or when the target's parent is
            // a user-made Virtual folder.
            if ((object)TargetSource == (object)Dragsource || TargetSource.Virtual)
            {
                bool AlreadyExists = false;

                if ((object)TargetSource != (object)Dragsource)
                {
                    foreach (HeaderVisual Header in TargetSource.Nodes)
                    {
                        if (Header.Name == Dragged.Name)
                        {
                            AlreadyExists = true;
                        } 
                    }
                }

                if (!AlreadyExists)
                {
                    // Reordering inside one folder, or moving from a Virtual folder, uses
                    // MoveWithinList. Leaving a standard pack uses MoveOutofProduct.
                    bool MoveToBottom = true;

                    if ((object)TargetSource != (object)Dragsource)
                    {
                        // If the source is not virtual, the item can only leave its folder
                        if (Dragsource.Virtual == false)
                        {
                            MoveToBottom = false;
                        }
                    }

                    if (MoveToBottom)
                    {
                        bd.MoveWithinList(Dragged, Target);
                    } 
                    else
                    {
                        // Before counts only without After: Before true with After false gives
                        // true, and true with true gives false.
                        bool BeforeTest = Before && !After;

                        bd.MoveOutofProduct(Dragged, Target, BeforeTest);
                    }

                    bd.Display();
                    bd.Refresh();
                    bd.RefreshBoardImage();

                    // Now update the folders
                    HeaderVisual NewDragSource = Dragged.Parent;
                    HeaderVisual NewTargetSource = Target.Parent;

                    PackInformation DragSourcePack = NewDragSource.Tag as PackInformation;
                    // Folders are looked up by the pack's Header text, not by ProductID.
                    Folder DragSourceFolder = FolderGroup.GetFolder(DragSourcePack.Header);

                    if (DragSourceFolder != null)
                    {
                        // Items are cleared and refilled from Nodes, so the folder's order matches
                        // the board exactly, and each item keeps the folder's ProductID.
                        DragSourceFolder.Items.Clear();

                        foreach (HeaderVisual Header in NewDragSource.Nodes)
                        {
                            SoundItem Item = Header.Tag as SoundItem;
                            FolderItem Folder = new FolderItem(Header.Name, string.Empty, Item.ID,
                                        DragSourceFolder.ProductID);

                            Folder.Tag = Item;
                            DragSourceFolder.Items.Add(Folder);
                        }
                    }

                    // For the new Target now....
                    PackInformation TargetSourcePack = NewTargetSource.Tag as PackInformation;
                    Folder TargetSourceFolder = FolderGroup.GetFolder(TargetSourcePack.Header);

                    if (TargetSourceFolder != null)
                    {
                        TargetSourceFolder.Items.Clear();
                        
                        foreach (HeaderVisual Header in NewTargetSource.Nodes)
                        {
                            SoundItem Item = Header.Tag as SoundItem;
                            FolderItem Folder = new FolderItem(Header.Name, string.Empty, Item.ID,
                                TargetSourceFolder.ProductID);

                            Folder.Tag = Item;
                            TargetSourceFolder.Items.Add(Folder);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reorders whole folders. An item target is replaced by its parent, so dropping beside an
        /// item places the folder beside that item's folder. The group's Folders list is then
        /// rebuilt in the board's header order.
        /// </summary>
        private void RearrangeFolder(HeaderVisual Dragged, HeaderVisual Target)
        {
            if (!Target.IsProduct)
            {
                if (Target.Parent != null)
                {
                    Target = Target.Parent;
                }
            }

            FolderGroup FolderGroup = ZalriDor.VoiceMorph.Folders.FolderManager.Instance.GetGroup(
                                            FolderType.Sound);

            bd.MoveBeside(Dragged, Target);
            bd.Display();
            bd.Refresh();
            bd.RefreshBoardImage();

            // The dragged header is reselected after the redraw.
            bd.Select(Dragged);

            List<Folder> NewFolders = new List<ZalriDor.VoiceMorph.Folders.Folder>();

            foreach (HeaderVisual Header in bd.Headers)
            {
                PackInformation PackInformation = Header.Tag as PackInformation;

                // Get the folder in the order of the board
                foreach (ZalriDor.VoiceMorph.Folders.Folder Folder in FolderGroup.Folders)
                {
                    // Folders are matched to headers by ProductID. A folder with no matching
                    // header is not put in the new list, and is therefore gone after Clear and
                    // AddRange.
                    if (Folder.ProductID == PackInformation.ProductID)
                    {
                        NewFolders.Add(Folder);
                        break;
                    }
                }
            }

            // Now create an entirely new list and add it to the one we have here
            FolderGroup.Folders.Clear();
            FolderGroup.Folders.AddRange(NewFolders);
        }

        private void CustomHeaders_DragDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// A move is offered only in custom mode. Outside it the effect is left unchanged.
        /// </summary>
        private void CustomHeaders_DragOver(object sender, DragEventArgs e)
        {
            if (_IsInCustomMode)
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Stages a dragged item in CustomArea. Product headers are ignored, so only single sounds
        /// are staged.
        /// </summary>
        private void DownloadItems_DragDrop(object sender, DragEventArgs e)
        {
            HeaderVisual Draggedheader = e.Data.GetData(typeof(HeaderVisual)) as HeaderVisual;

            if (Draggedheader != null)
            {
                // Now we have to see if it is a pack on not.....
                if (!Draggedheader.IsProduct)
                {
                    // We add the new header
                    HeaderVisual VoiceHeader = new HeaderVisual(null, Draggedheader.Name, false);
                    VoiceHeader.DisplayName = Draggedheader.DisplayName;
                    VoiceHeader.BoardImage = Draggedheader.BoardImage;
                    VoiceHeader.Loaded = Draggedheader.Loaded;
                    VoiceHeader.Custom = true;
                    VoiceHeader.Virtual = true;
                    VoiceHeader.Tag = Draggedheader.Tag;
                    CustomArea.Headers.Add(VoiceHeader);

                    CustomArea.Display();
                    CustomArea.Refresh();

                    // A new staged item may be the one that lets Done turn on.
                    CheckDoneEnabled();
                }
            }
        }

        /// <summary>
        /// Removes a staged header from CustomArea and redraws it.
        /// </summary>
        private void CustomArea_OnDelete(object sender, HeaderVisual b)
        {
            bool Deleted = CustomArea.Headers.Remove(b);

            CustomArea.Display();
            CustomArea.Refresh();
        }

        /// <summary>
        /// Mouse down records the header and point where a drag could start.
        /// </summary>
        private void FreeSelect(object sender, MouseEventArgs e)
        {
            // Reset the drag flag
            DragSelect = true;

            ItemDragged = bd.GetHeader(e.X, e.Y);
            m_DragStartPoint = new Point(e.X, e.Y);
        }

        /// <summary>
        /// With the button held in custom mode, a drag starts once the pointer has moved more than
        /// 10 pixels in total across both axes over the pressed header. For example, 6 right and 5
        /// down gives 11. Without the button held, hovering in custom mode marks the header
        /// Selected.
        /// </summary>
        private void ValidateHover(object sender, MouseEventArgs e)
        {
            HeaderVisual HeaderVisual = bd.GetHeader(e.X, e.Y);

            if (HeaderVisual != null)
            {
                if (DragSelect)
                {
                    if (_IsInCustomMode && ItemDragged != null && (object)ItemDragged == (object)HeaderVisual)
                    {
                        // Get the offset of the last click down
                        int offSetX = Math.Abs(e.X - m_DragStartPoint.X);
                        int offSetY = Math.Abs(e.Y - m_DragStartPoint.Y);

                        if (offSetX + offSetY > 10)
                        {
                            // tell WinForms we're doing a DragDrop operation
                            // with the selected item, and that it's OK to Move
                            DragDropEffects dde2 = DoDragDrop(ItemDragged, DragDropEffects.Move);
                            return;
                        }
                    }
                }
                else if (_IsInCustomMode)
                {
                    HeaderVisual.Selected = true;
                    bd.Invalidate();
                }
            }
        }

        /// <summary>
        /// Mouse up clears the drag state, so the next move no longer counts as a drag.
        /// </summary>
        private void CustomHeaders_MouseUp(object sender, MouseEventArgs e)
        {
            ItemDragged = null;
            DragSelect = false;
            m_DragStartPoint = Point.Empty;
        }

        /// <summary>
        /// Done turns dark green when a pack can be created and silver when it cannot.
        /// </summary>
        private void CheckDoneEnabled()
        {
            btnDone.Enabled = IsCustomPackOKtoCreate();

            if (btnDone.Enabled)
            {
                btnDone.BackColor = Color.DarkGreen;
            }
            else
            {
                btnDone.BackColor = Color.Silver;
            }
        }

        /// <summary>
        /// A pack needs a non-empty name and at least one staged item. A name of only spaces
        /// passes, since it is compared only with the empty string.
        /// </summary>
        private bool IsCustomPackOKtoCreate()
        {
            bool YesItIs = true;

            if (txtCustomName.Text == string.Empty)
            {
                YesItIs = false;                
            }

            if (YesItIs)
            {
                if (CustomArea.Headers.Count  == 0)
                {
                    YesItIs = false;
                }
            }

            return YesItIs;
        }

        /// <summary>
        /// The menu opens only for sound item headers. Menu entries 1 and 2 are shown only for
        /// loaded items whose ProductID is not 1.
        /// </summary>
        private void eg_SFXShowEditMenu(object sender, HeaderVisual SelectedItem, Point p)
        {
            _SelectedItem = SelectedItem;

            if (SelectedItem.Tag is SoundItem)
            {
                SoundItem Item = SelectedItem.Tag as SoundItem;

                PromotionMenu.Items[1].Visible = Item.Loaded && !(1 == Item.ProductID);
                PromotionMenu.Items[2].Visible = Item.Loaded && !(1 == Item.ProductID);

                PromotionMenu.Show(bd, p);
            }
        }

        private void Buy_Click(object sender, EventArgs e)
        {
            // Same store dialog as ShowStore, but for the header whose context menu was opened.
            FrmStore frmStore = new FrmStore(this);
            frmStore.SFXItem = _SelectedItem.Tag as SoundItem;
            frmStore.ItemImage = _SelectedItem.BoardImage;
            frmStore.StartPosition = FormStartPosition.CenterParent;

            _MainForm.IgnoreSFXMonitor = true;

            DialogResult dr = frmStore.ShowDialog(this);

            _MainForm.IgnoreSFXMonitor = false;
        }

        private void DisplayVoiceHeaderVisual(object sender, EventArgs e)
        {
            // Applies the search box text as the board filter and redraws.
            App.Instance.FilterBoard(bd, txtSearchBoard.Text);
            bd.Display();
            bd.Refresh();
        }

        /// <summary>
        /// Stops the preview, resets the play manager and empties the editor.
        /// </summary>
        public void StopPlayer()
        {
            PlayManager.Instance.StopFX();
            PlayManager.Instance.Reset();
            App.Instance.ClearEditor();
        }

        /// <summary>
        /// A ProductID of -1 deletes one local item and then calls RemoveProducts. ProductID 1 does
        /// nothing. Any other ID deletes the whole pack, after stopping playback. Each delete asks
        /// for a yes first.
        /// </summary>
        private void Delete_Click(object sender, EventArgs e)
        {
            SoundItem Item = _SelectedItem.Tag as SoundItem;

            int ProductID = Item.ProductID;

            if (-1 == ProductID)
            {
                string t = string.Format(Strings.DELETE_ITEM, Item.GetFullName());

                if (DialogResult.Yes == MessageDialog.Show(this, t, Strings.DELETE_ITEM_TITLE,
                   MessageBoxButtons.YesNo))
                {
                    LocalPack LocalPack = new LocalPack(null);
                    LocalPack.DeleteItem(Item);
                    DownloadManager.Instance.RemoveProducts();
                }
            }
            else if (1 != ProductID)
            {
                PackInformation Pack = App.Instance.GetPackFromItem(Item);
                string t = string.Format(Strings.DELETE_PACK, Pack.Header);

                if (DialogResult.Yes == MessageDialog.Show(this, t, Strings.DELETE_PACK_TITLE,
  MessageBoxButtons.YesNo))
                {
                    StopPlayer();

                    // The pack is removed by kind, ID, header and hash code.
                    PackSerializer.DeleteProduct(ProductKind.Sound, Pack.ProductID, Pack.Header, Pack.Hashcode());
                }
            }
        }

        private void OnRearrange(HeaderVisual Dragged, HeaderVisual Target)
        {
            // Forwards a folder rearrange to RearrangeFolder.
            RearrangeFolder(Dragged, Target);
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
