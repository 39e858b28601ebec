/*
 * Hosts the voice preset board and the voice profile list, and keeps the board's nodes, the voice
 * folder group from FolderEngine and PresetEngine's presets in step. Board events choose between
 * morphing to a preset, downloading it, editing it and deleting it. Mouse handlers start drags,
 * and DragOver moves nodes live while the pointer hovers. After each move, the affected folders'
 * item lists are rebuilt from the board's order. An edit mode locks the board and reveals a second
 * board where presets are gathered into a new folder, which PreviewNew turns into a Folder.
 * Leaving edit mode persists the folder group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using SBControls;
using ZalriDor.VoiceMorph.Folders;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Prosody;
using MorphGlue;

namespace VoxPro
{
    public partial class cControl_tabResonate : UserControl, iOSV5Control
    {
        /// <summary>
        /// Presets whose ProductID equals this value keep the second and third context-menu entries
        /// hidden, and tbResDel_Click never deletes them.
        /// </summary>
        private const int FACTORY_PACK_ID = 1;

        Form1 othMainForm;
        ImageStore imsStore;

        /// <summary>
        /// True from MouseDown until MouseUp, so MouseMove can tell a button-held drag from plain
        /// hovering.
        /// </summary>
        bool blnStopFlag;

        /// <summary>
        /// Node under the pointer at MouseDown; a drag starts only while the pointer is still over
        /// this same node.
        /// </summary>
        RenrivoBoardNode _MouseDown;

        /// <summary>
        /// Set while RebuildLearnList fills lblProfiles, so lblProfiles_LostFocus does not act on a
        /// half-built list.
        /// </summary>
        bool blnInLoading;

        /// <summary>
        /// True between ModeEdit and ModeLeaveEdit; while set, selecting or inserting a node does
        /// not morph or open the editor, and mouse drags are allowed.
        /// </summary>
        bool blnInEditMode;

        /// <summary>
        /// Node the context menu was last opened on; tlEdit_Click and tbResDel_Click act on it, not
        /// on the current selection.
        /// </summary>
        RenrivoBoardNode _DraggedNode;

        /// <summary>
        /// Client position of the last MouseDown, used to measure drag distance; reset to
        /// Point.Empty on MouseUp.
        /// </summary>
        Point _MouseDownPoint = Point.Empty;

        private IContainer components;
        private Label lblLabel;
        private TextBox txtDestination;
        private Label lblFolderTitle;
        private RenrivoBoard yzrBoard;
        private RenrivoBoard yzrLayout;
        private Panel panelOrg;
        private TextBox txtName;
        private Label lblNameCaption;
        private Label lblStatus;
        private ContextMenuStrip conDrag;
        private ToolStripMenuItem tlEdit;
        private ToolStripMenuItem tbResetFolder;
        private ToolStripSeparator tlSeparator;
        private PictureButton pbxBrowse;
        private PictureButton pbxPreview;
        private PictureButton pbxOrganize;
        private PictureButton pbxTrain;
        private PictureButton pbxTune;
        private ToolStripMenuItem tbResDel;
        private SkinListBox lblProfiles;
        private SkinButton btnLabel;
        private SkinButton btnAddRes;

        public cControl_tabResonate(Form1 othMain, ImageStore imsImages)
        {
            InitializeComponent();

            othMainForm = othMain;
            imsStore = imsImages;
        }

        public void RebuildBoard()
        {
            // The folder level is captured before the reload so it can be put back when there is
            // no current preset to navigate to.
            int intTimes = yzrBoard.CurrentLevel.FolderLevel;

            // The board is saved before PresetEngine refills it, so its current state is written
            // out before the nodes are replaced.
            yzrBoard.Save();

            PresetEngine.Instance.Load(yzrBoard, "");

            yzrBoard.ReBuild();
            yzrBoard.Refresh();

            RebuildLearnList();

            // After the reload, the current preset is looked up again by ID. If it is loaded, the
            // board shows its node; if not, the main form handles the pack download; if there is
            // no current preset, the old folder level is restored.
            PresetItem pintItem = PresetEngine.Instance.Get(MorphEngine.Instance.CurrentPresetID);
            if (pintItem != null)
            {
                if (pintItem.Loaded)
                {
                    RenrivoBoardNode _LastNode = GetNode(pintItem);
                    if (_LastNode != null)
                    {
                        yzrBoard.ShowNode(_LastNode);
                    }
                }
                else
                {
                    othMainForm.DownloadingPresetPack();
                }
            }
            else
            {
                yzrBoard.CurrentLevel.FolderLevel = intTimes;
            }
        }
        /// <summary>
        /// Selects the board node for a preset, for example after the main form has morphed to it.
        /// </summary>
        public void MorphingNode(PresetItem pintPreset)
        {
            if (pintPreset != null)
            {
                yzrBoard.SelectNode(GetNode(pintPreset));
            }
        }
        /// <summary>
        /// Searches only two levels, the roots and their direct children, and matches on PresetID
        /// rather than on object identity, so a preset reloaded by PresetEngine still finds its
        /// node. The first match wins. Returns null for a null preset or when nothing matches.
        /// </summary>
        private RenrivoBoardNode GetNode(PresetItem pintPreset)
        {
            RenrivoBoardNode _Result = null;

            if (pintPreset != null)
            {
                foreach (RenrivoBoardNode _Root in yzrBoard.Roots)
                {
                    foreach (RenrivoBoardNode _Node in _Root.Nodes)
                    {
                        PresetItem _XItem = _Node.Tag as PresetItem;
                        if (_XItem != null)
                        {
                            if (_XItem.PresetID == pintPreset.PresetID)
                            {
                                _Result = _Node;
                                // The inner break only leaves the child loop; the check below
                                // stops the root loop as well.
                                break;
                            }
                        }
                    }
                    if (_Result != null)
                    {
                        break;
                    }
                }

            }

            return _Result;
        }

        public void ShowPresetPanel(PresetItem pintItem)
        {
            othMainForm.SwitchToPreset(pintItem);
        }

        #region Form Events

        /// <summary>
        /// Inserting a node opens the preset editor unless edit mode is on. Always returns true, so
        /// the insert is never vetoed here.
        /// </summary>
        private bool yzrBoard_BeforeInsert(object sender, RenrivoBoardNode node, bool insert)
        {
            if (!blnInEditMode)
            {
                EditBoardItem(node);
            }

            return true;
        }
        private void yzrBoard_BeforeLayoutChange(object sender, object newLayout)
        {
        }

        /// <summary>
        /// Only virtual nodes are handled. A node with a parent is a preset inside a folder; a node
        /// without one is a first-level folder, and each case gets its own prompt.
        /// </summary>
        private void yzrBoard_BeforeDelete(object sender, RenrivoBoardNode node)
        {
            if (node.Virtual)
            {
                string pstring = ResKey.DELETE_FOLDER;
                RenrivoBoardNode _ParentFolder = node.Parent;
                if (_ParentFolder != null)
                {
                    pstring = String.Format(ResKey.DELETE_BOARD_ITEM, node.Name);
                }

                if (DialogResult.Yes == CustomMsgBox.Show(this, pstring, String.Format(ResKey.DELETE_BOARD_ITEM_CAPTION, node.Name), MessageBoxButtons.YesNo))
                {
                    FolderGroup pintGroup = FolderEngine.Instance.Get(FolderType.Voice);
                    bool blnRemoveFirstLevelFolder = false;

                    if (_ParentFolder != null)
                    {
                        // The parent folder is found by the parent node's name, and the FolderItem
                        // is matched by the preset's PresetID.
                        Folder _Folder = pintGroup.GetFolder(_ParentFolder.Name);
                        foreach (FolderItem item in _Folder.Items)
                        {
                            PresetItem _Preset = node.Tag as PresetItem;
                            if (_Preset != null)
                            {
                                if (_Preset.PresetID == item.ID)
                                {
                                    // The loop breaks straight after Items.Remove, so enumeration
                                    // never goes on over the changed collection.
                                    _Folder.Items.Remove(item);

                                    yzrBoard.Delete(node);
                                    // If the folder is now empty, node is switched to the folder,
                                    // and the block below removes the whole folder.
                                    if (node.Parent.Nodes.Count < 1)
                                    {
                                        blnRemoveFirstLevelFolder = true;
                                        node = node.Parent;
                                        break;
                                    }
                                    yzrBoard.ReBuild();
                                    yzrBoard.Refresh();

                                    break;
                                }
                            }
                        }
                    }

                    // Reached for a top-level folder, or for a folder emptied above. The board
                    // node is deleted only when its Tag is a RenrivoProduct, but the Folder is
                    // removed from the group in either case.
                    if (_ParentFolder == null || blnRemoveFirstLevelFolder)
                    {
                        Folder _Folder = pintGroup.GetFolder(node.Name);
                        RenrivoProduct _FolderTag = node.Tag as RenrivoProduct;
                        if (_FolderTag != null)
                        {                            
                            yzrBoard.Delete(node);
                            yzrBoard.ReBuild();
                            yzrBoard.Refresh();
                        }

                        pintGroup.Folders.Remove(_Folder);
                    }
                }
            }
        }

        /// <summary>
        /// Selecting a preset node morphs to it, or downloads it, unless edit mode is on. Always
        /// returns true, so the selection itself is never blocked.
        /// </summary>
        private bool yzrBoard_BeforeSelect(object sender, RenrivoBoardNode node, bool blnValue)
        {
            if (node.Tag is PresetItem)
            {
                PresetItem _Preset = node.Tag as PresetItem;

                if (!blnInEditMode)
                {
                    SelectAndEditPreset(_Preset);
                }
            }

            return true;
        }
        public bool EditBoardItem(RenrivoBoardNode node)
        {
            bool blnResult = true;
            if (node.Tag is PresetItem)
            {
                EditPresetItem(node.Tag as PresetItem, node.BoardImage);
            }

            return blnResult;
        }

        /// <summary>
        /// IgnorePresetMonitor stays true for as long as the modal editor is open, because
        /// ShowDialog blocks until it closes; the flag is cleared afterwards.
        /// </summary>
        private void EditPresetItem(PresetItem item, Image itemImage)
        {
            if (item != null)
            {
                ControlPanelEdit _ResEdit = new ControlPanelEdit(this);
                _ResEdit.Item = item;
                _ResEdit.ItemImage = itemImage;
                _ResEdit.StartPosition = FormStartPosition.CenterParent;
                othMainForm.IgnorePresetMonitor = true;
                _ResEdit.ShowDialog(this);
                othMainForm.IgnorePresetMonitor = false;
                _ResEdit.Dispose();
            }
        }

        /// <summary>
        /// The board is locked in edit mode, so clicks there never morph. A loaded preset is
        /// morphed with the flag true, and the action is logged only when MorphRes reports success;
        /// an unloaded one goes to the download flow.
        /// </summary>
        private void SelectAndEditPreset(PresetItem item)
        {
            if (!yzrBoard.Lock)
            {
                if (item.Loaded)
                {
                    bool blnMorphRes = othMainForm.MorphRes(item, true);

                    if (blnMorphRes)
                    {
                        ModernController.Instance.LogAction(this, item.PresetID.ToString());
                    }
                }
                else
                {
                    DownloadPreset(item);
                }
            }
        }

        /// <summary>
        /// Two modal steps: a confirmation dialog, then a progress dialog driving DownloadProgress
        /// for the preset's product. The board is rebuilt and settings saved only when both return
        /// OK. The preset monitor is muted for the whole flow.
        /// </summary>
        public void DownloadPreset(PresetItem item)
        {
            othMainForm.IgnorePresetMonitor = true;

            DownloadProductItem _DLItem = new DownloadProductItem();
            _DLItem.Item = item;
            _DLItem.StartPosition = FormStartPosition.CenterParent;
            if (DialogResult.OK == _DLItem.ShowDialog(this))
            {
                DownloadProgress _DP = new DownloadProgress();
                _DP.ProductID = item.ProductID;

                ProgressDialog _PD = new ProgressDialog(ResKey.DOWNLOAD_PACK_PROGRESS_TITLE, ResKey.DOWNLOADING_PACK, true, _DP);
                _PD.StartPosition = FormStartPosition.CenterParent;
                if (DialogResult.OK == _PD.ShowDialog(this))
                {
                    RebuildBoard();

                    othMainForm.SaveSettings();
                }
                _PD.Dispose();
            }
            _DLItem.Dispose();

            othMainForm.IgnorePresetMonitor = false;

            // Runs whether or not the download finished. The preset is fetched again by PresetID
            // so the state after any reload is used, and it is morphed (flag false) only if it is
            // now loaded.
            PresetItem _Downloaded = PresetEngine.Instance.Get(item.PresetID);
            if (_Downloaded != null)
            {
                if (_Downloaded.Loaded)
                {
                    if (othMainForm.MorphRes(_Downloaded, false))
                    {
                        ModernController.Instance.LogAction(this, _Downloaded.PresetID.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// The drop itself does nothing, because DragOver has already moved the node while the
        /// pointer hovered.
        /// </summary>
        private void cControl_tabResonate_DragDrop(object sender, DragEventArgs e)
        {

        }

        private void cControl_tabResonate_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Fires repeatedly during a drag, so each call can move the dragged node again. The screen
        /// point from the event is converted to board client coordinates before hit-testing.
        /// </summary>
        private void cControl_tabResonate_DragOver(object sender, DragEventArgs e)
        {
            RenrivoBoardNode _BoardNode = (RenrivoBoardNode)e.Data.GetData(typeof(RenrivoBoardNode));
            if (_BoardNode == null)
            {
                return;
            }

            Point ptScreen = new Point(e.X, e.Y);
            Point _MousePoint = yzrBoard.PointToClient(ptScreen);

            List<RenrivoBoardNode> _Nodes = yzrBoard.GetNodes(_MousePoint.X, _MousePoint.Y);
            if (_Nodes.Count > 0)
            {
                bool _Custom = false;
                bool _Virtual = false;
                // _Custom is set when the first hit node has a name, and _Virtual when a second
                // hit node exists with a name. Example: hits [A, B] with both named give
                // true/true, and the target is B unless B has no parent, in which case it is A.
                if (_Nodes[0].Name != String.Empty)
                {
                    _Custom = true;
                }
                if (_Nodes.Count > 1)
                {
                    if (_Nodes[1].Name != String.Empty)
                    {
                        _Virtual = true;
                    }
                }
                // With a single hit, or with two unnamed hits, nothing moves.
                if (_Nodes.Count > 1 && (_Custom || _Virtual))
                {
                    RenrivoBoardNode _Picked = _Nodes[1];
                    if (_Picked.Parent == null)
                    {
                        _Picked = _Nodes[0];
                    }

                    DragItem(_BoardNode, _Picked, _Custom, _Virtual);
                }                
            }
            else
            {
                // Over empty space, a virtual folder under the pointer that is not the dragged
                // node's current parent and has children receives the node after its last child,
                // with increment on.
                RenrivoBoardNode _Virtual = yzrBoard.GetVirtualNode(_MousePoint.X, _MousePoint.Y);
                if (_Virtual != null)
                {
                    if (_Virtual != _BoardNode.Parent)
                    {
                        if (_Virtual.Virtual)
                        {
                            if (_Virtual.Nodes.Count > 0)
                            {
                                RenrivoBoardNode _LastNode = _Virtual.Nodes.Last();

                                DragItem(_BoardNode, _LastNode, true, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The move is allowed only within the same parent, or into a virtual folder. A move into
        /// another folder is refused when a node with the same name is already there. Within one
        /// parent, or from a virtual parent, the board's MoveItem is used; otherwise its DragItem
        /// is used, with increment true only when _Custom is set and _Virtual is not.
        /// </summary>
        private void DragItem(RenrivoBoardNode _BoardNode, RenrivoBoardNode _PickedNode, bool _Custom, bool _Virtual)
        {
            RenrivoBoardNode _BoardParent = _BoardNode.Parent;
            RenrivoBoardNode _PickedParent = _PickedNode.Parent;

            FolderGroup pintGroup = FolderEngine.Instance.Get(FolderType.Voice);

            if (_PickedParent == _BoardParent || _PickedParent.Virtual)
            {
                bool _Already = false;
                if (_PickedParent != _BoardParent)
                {
                    foreach (RenrivoBoardNode _Other in _PickedParent.Nodes)
                    {
                        if (_Other.Name == _BoardNode.Name)
                        {
                            _Already = true;
                        }
                    }
                }
                if (!_Already)
                {
                    bool _Real = true;
                    if (_PickedParent != _BoardParent)
                    {
                        if (!_BoardParent.Virtual)
                        {
                            _Real = false;
                        }
                    }
                    if (_Real)
                    {
                        yzrBoard.MoveItem(_BoardNode, _PickedNode);
                    }
                    else
                    {
                        bool _Increment = (_Custom && !_Virtual);
                        yzrBoard.DragItem(_BoardNode, _PickedNode, _Increment);
                    }

                    // The board is rebuilt, refreshed and updated before the target parent is read
                    // again, so the folder lists below follow the board's new structure.
                    yzrBoard.ReBuild();
                    yzrBoard.Refresh();

                    yzrBoard.UpdateBoard();

                    // Rebuild changes
                    RenrivoBoardNode _FromParent = _BoardParent;
                    RenrivoBoardNode _ToParent = _PickedNode.Parent;

                    // Each folder's Items is cleared and refilled from its board children in board
                    // order, so the Folder model matches what the user sees. Each child's Tag is
                    // assumed to be a PresetItem, and a folder not found by root ID is skipped.
                    RenrivoProduct _FromRoot = _FromParent.Tag as RenrivoProduct;
                    Folder _FromFolder = pintGroup.GetFolder(_FromRoot.ID);
                    if (_FromFolder != null)
                    {
                        _FromFolder.Items.Clear();

                        foreach (RenrivoBoardNode _ParentItem in _FromParent.Nodes)
                        {
                            PresetItem _ChildItem = _ParentItem.Tag as PresetItem;
                            FolderItem _FolderItem = new FolderItem(_ParentItem.Name, String.Empty, _ChildItem.PresetID, _FromFolder.ProductID);

                            _FolderItem.Tag = _ChildItem;
                            _FromFolder.Items.Add(_FolderItem);
                        }
                    }

                    RenrivoProduct _ToRoot = _ToParent.Tag as RenrivoProduct;
                    Folder _ToFolder = pintGroup.GetFolder(_ToRoot.ID);
                    if (_ToFolder != null)
                    {
                        _ToFolder.Items.Clear();

                        foreach (RenrivoBoardNode _ParentItem in _ToParent.Nodes)
                        {
                            PresetItem _ChildItem = _ParentItem.Tag as PresetItem;
                            FolderItem _FolderItem = new FolderItem(_ParentItem.Name, String.Empty, _ChildItem.PresetID, _ToFolder.ProductID);

                            _FolderItem.Tag = _ChildItem;
                            _ToFolder.Items.Add(_FolderItem);
                        }
                    }                    
                }
            }
        }
        /// <summary>
        /// Moves a whole folder (product node). A picked child node is replaced by its parent so
        /// the drop target is always a folder level.
        /// </summary>
        private void DragList(RenrivoBoardNode _BoardNode, RenrivoBoardNode _PickedNode)
        {
            if (!_PickedNode.IsProduct)
            {
                if (_PickedNode.Parent != null)
                {
                    _PickedNode = _PickedNode.Parent;
                }
            }

            yzrBoard.DragItem(_BoardNode, _PickedNode);
            yzrBoard.ReBuild();
            yzrBoard.Refresh();
            yzrBoard.UpdateBoard();

            yzrBoard.SelectNode(_BoardNode);

            // Rebuild changes
            FolderGroup pintGroup = FolderEngine.Instance.Get(FolderType.Voice);

            // Reorders the group's folders to match the board's root order, taking the first
            // folder whose ProductID equals each root's product ID. Example: roots B, A with
            // folders A, B, C give B, A; a folder with no root on the board is dropped by the
            // Clear and AddRange.
            List<Folder> _NewFolders = new List<Folder>();
            foreach (RenrivoBoardNode _Prod in yzrBoard.Roots)
            {
                RenrivoProduct _P = _Prod.Tag as RenrivoProduct;

                foreach (Folder _Folder in pintGroup.Folders)
                {
                    if (_Folder.ProductID == _P.ID)
                    {
                        _NewFolders.Add(_Folder);
                        break;
                    }
                }
            }

            pintGroup.Folders.Clear();
            pintGroup.Folders.AddRange(_NewFolders);
        }

        private void yzrBoard_ProductDrag(RenrivoBoardNode _BoardNode, RenrivoBoardNode _PickedNode)
        {
            DragList(_BoardNode, _PickedNode);
        }

        /// <summary>
        /// Records the press for MouseMove; blnStopFlag marks the button as held.
        /// </summary>
        private void yzrBoard_MouseDown(object sender, MouseEventArgs e)
        {
            blnStopFlag = true;

            _MouseDown = yzrBoard.GetNodeDown(e.X, e.Y);
            _MouseDownPoint = new Point(e.X, e.Y);
        }

        /// <summary>
        /// Product (folder) nodes never start a drag or take hover selection here.
        /// </summary>
        private void yzrBoard_MouseMove(object sender, MouseEventArgs e)
        {
            RenrivoBoardNode _Node = yzrBoard.GetNodeDown(e.X, e.Y);
            if (_Node != null)
            {
                if (!_Node.IsProduct)
                {
                    if (blnStopFlag)
                    {
                        if (blnInEditMode)
                        {
                            if (_MouseDown != null && _MouseDown == _Node)
                            {
                                // The drag starts once the pointer's horizontal plus vertical
                                // travel exceeds 10 pixels. Example: 6 right and 5 down gives 11,
                                // so it starts; 4 and 4 give 8, so it does not. DoDragDrop blocks
                                // until the drop ends.
                                int intDeltaX = Math.Abs(e.X - _MouseDownPoint.X);
                                int intDeltaY = Math.Abs(e.Y - _MouseDownPoint.Y);
                                if (intDeltaX + intDeltaY > 10)
                                {
                                    DoDragDrop(_MouseDown, DragDropEffects.Move);
                                    _MouseDown = null;
                                    blnStopFlag = false;
                                    _MouseDownPoint = Point.Empty;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (blnInEditMode)
                        {
                            // Without a held button in edit mode, hovering marks the node
                            // selected, and Invalidate repaints it.
                            _Node.Selected = true;
                            yzrBoard.Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the press state so the next MouseMove is treated as hovering.
        /// </summary>
        private void yzrBoard_MouseUp(object sender, MouseEventArgs e)
        {
            _MouseDown = null;
            blnStopFlag = false;
            _MouseDownPoint = Point.Empty;
        }

        /// <summary>
        /// One button with three roles: enter edit mode; while the new-folder panel shows, finish
        /// the new folder; otherwise leave edit mode and save the folders.
        /// </summary>
        private void pbxOrganize_Click(object sender, EventArgs e)
        {
            if (!blnInEditMode)
            {
                ModeEdit();
            }
            else if (yzrLayout.Visible)
            {
                PreviewNew();
            }
            else
            {
                ModeLeaveEdit(false);
            }
        }
        /// <summary>
        /// Locking the board is what blocks SelectAndEditPreset, and the profile and destination
        /// controls are hidden while the folder structure is edited.
        /// </summary>
        private void ModeEdit()
        {
            blnInEditMode = true;
            pbxPreview.Visible = true;
            pbxOrganize.ForeColor = Color.Red;
            yzrBoard.Lock = true;

            lblStatus.Visible = false;
            lblProfiles.Visible = false;
            btnLabel.Visible = false;
            lblLabel.Visible = false;
            txtDestination.Visible = false;
        }
        private void ModeLeaveEdit(bool blnLivePreview)
        {
            // The new-folder panel is closed first, so the board has its full height back before
            // the profile controls reappear.
            ModeLeavePreview();

            blnInEditMode = false;
            pbxOrganize.Enabled = true;
            pbxPreview.Visible = false;
            pbxOrganize.ForeColor = Color.Silver;
            yzrBoard.Lock = false;
            lblStatus.Visible = true;
            lblProfiles.Visible = true;
            btnLabel.Visible = true;
            lblLabel.Visible = true;
            txtDestination.Visible = true;

            // FolderEngine.Save persists the drag, delete and new-folder changes made during edit
            // mode; every call in this control passes false.
            if (!blnLivePreview)
            {
                FolderEngine.Instance.Save();
            }
        }
        /// <summary>
        /// While the new-folder panel is hidden, this asks for a folder name and then opens the
        /// panel; while it is shown, the same button cancels it.
        /// </summary>
        private void btnLabel_Click(object sender, EventArgs e)
        {
            if (!yzrLayout.Visible)
            {
                SelectFolderName _SFN = new SelectFolderName();
                if (DialogResult.OK == _SFN.ShowDialog(this))
                {
                    txtName.Text = _SFN.FolderName;
                    PanelOrigReveal();
                }
            }
            else
            {
                ModeLeavePreview();
            }
        }

        private void yzrLayout_DragEnter(object sender, DragEventArgs e)
        {
        }

        private void yzrLayout_DragOver(object sender, DragEventArgs e)
        {
            if (blnInEditMode)
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        private void yzrLayout_DragDrop(object sender, DragEventArgs e)
        {
            if (blnInEditMode)
            {
                RenrivoBoardNode _BoardNode = (RenrivoBoardNode)e.Data.GetData(typeof(RenrivoBoardNode));
                if (_BoardNode != null)
                {
                    // The dropped preset becomes a new root node on the layout board, marked
                    // Custom and Virtual. The node shares the original node's Tag (the same
                    // PresetItem object), and PreviewNew copies that preset later. Dropping the
                    // same preset twice adds two nodes.
                    RenrivoBoardNode _NewNode = new RenrivoBoardNode(null, _BoardNode.Name, false);
                    _NewNode.DisplayName = _BoardNode.DisplayName;
                    _NewNode.BoardImage = _BoardNode.BoardImage;
                    _NewNode.Loaded = _BoardNode.Loaded;
                    _NewNode.Custom = true;
                    _NewNode.Virtual = true;
                    _NewNode.Tag = _BoardNode.Tag;

                    yzrLayout.Roots.Add(_NewNode);
                    yzrLayout.ReBuild();
                    yzrLayout.Refresh();

                    // Dropping a preset can make the panel valid, so the Finish button state is
                    // recomputed.
                    ApplyAvailable();
                }
            }
        }

        private void yzrLayout_BeforeDelete(object sender, RenrivoBoardNode node)
        {
            yzrLayout.Roots.Remove(node);
            yzrLayout.ReBuild();
            yzrLayout.Refresh();
        }

        /// <summary>
        /// Does nothing when the layout board is empty. The name is compared with existing root
        /// names without regard to case, so "Robots" clashes with "robots".
        /// </summary>
        private void PreviewNew()
        {
            if (yzrLayout.Roots.Count > 0)
            {
                bool _AlreadyFound = false;
                foreach (RenrivoBoardNode _BoardNode in yzrBoard.Roots)
                {
                    if (_BoardNode.Name.ToLower() == txtName.Text.ToLower())
                    {
                        _AlreadyFound = true;
                        break;
                    }
                }

                if (!_AlreadyFound)
                {
                    // The new folder ID comes from a fresh Guid's hash code, with a negative hash
                    // negated; for example, -12345 becomes 12345. The same ID is used for the
                    // RenrivoProduct, the Folder, each preset's ParentID and each FolderItem's
                    // product.
                    Guid pintGuid = Guid.NewGuid();
                    int intHashID = pintGuid.GetHashCode();
                    if (intHashID < 0)
                    {
                        intHashID = -intHashID;
                    }

                    RenrivoProduct pintProduct = new RenrivoProduct(txtName.Text, intHashID);

                    FolderGroup pintGroup = FolderEngine.Instance.Get(FolderType.Voice);
                    Folder _Folder = new Folder(pintProduct.BoardName, intHashID);
                    _Folder.StandardPack = false;
                    _Folder.Tag = pintProduct;

                    foreach (RenrivoBoardNode _BoardNode in yzrLayout.Roots)
                    {
                        // Each gathered preset is copied, so setting ParentID does not touch the
                        // preset that still sits in its original folder.
                        PresetItem pintPreset = (_BoardNode.Tag as PresetItem).Copy();
                        pintPreset.ParentID = intHashID;
                        FolderItem _Item = new FolderItem(_BoardNode.Name, String.Empty, pintPreset.PresetID, intHashID);

                        _Item.Tag = pintPreset;
                        _Folder.Items.Add(_Item);
                    }

                    pintGroup.Folders.Add(_Folder);

                    // The layout is cleared and the board reloaded from the engine, so the new
                    // folder shows up before edit mode is left and the folders are saved.
                    yzrLayout.Roots.Clear();

                    PresetEngine.Instance.Load(yzrBoard, "");

                    yzrBoard.ReBuild();
                    yzrBoard.Refresh();

                    ModeLeaveEdit(false);

                    txtDestination.Text = String.Empty;
                }
                else
                {
                    CustomMsgBox.Show(this, String.Format(ResKey.NAME_TAKEN, txtName.Text), ResKey.NAME_TAKEN_TITLE);
                }
            }
        }

        private void ModeLeavePreview()
        {
            panelOrg.Visible = false;

            // The distance is measured before the board moves, so the board's bottom edge stays
            // put. Example: panel top 40 and board bottom 400 give top 40 and height 360.
            int intValue = yzrBoard.Bottom - panelOrg.Top;
            yzrLayout.Roots.Clear();
            yzrLayout.ReBuild();

            txtName.Text = String.Empty;

            yzrBoard.Top = panelOrg.Top;
            yzrBoard.Height = intValue;

            pbxPreview.Text = ResKey.NEW_FOLDER;
            pbxOrganize.Enabled = true;
            pbxOrganize.Text = ResKey.ORGANIZE;
            pbxOrganize.ForeColor = Color.Red;
            pbxOrganize.BackColor = Color.FromArgb(20, 20, 20);
        }
        /// <summary>
        /// The inverse of ModeLeavePreview: the board starts 8 pixels below the panel and keeps its
        /// bottom edge. Example: panel bottom 120 and board bottom 400 give top 128 and height 272.
        /// </summary>
        private void PanelOrigReveal()
        {
            panelOrg.Visible = true;

            int intBottom = panelOrg.Bottom + 8;
            int intHeight = yzrBoard.Bottom - intBottom;

            yzrBoard.Top = intBottom;
            yzrBoard.Height = intHeight;

            pbxOrganize.ForeColor = Color.White;
            pbxPreview.Text = ResKey.CANCEL;
            pbxOrganize.Text = ResKey.FINISH;

            ApplyAvailable();
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            ApplyAvailable();
        }

        /// <summary>
        /// While the layout board is visible, Finish is enabled only when the panel is valid, and
        /// green or silver shows which; otherwise the button is always enabled.
        /// </summary>
        private void ApplyAvailable()
        {
            if (yzrLayout.Visible)
            {
                pbxOrganize.Enabled = PanelOrgCompositeValid();
                if (pbxOrganize.Enabled)
                {
                    pbxOrganize.BackColor = Color.DarkGreen;
                }
                else
                {
                    pbxOrganize.BackColor = Color.Silver;
                }
            }
            else
            {
                pbxOrganize.Enabled = true;
            }
        }
        /// <summary>
        /// A name of spaces only counts as non-empty; only the exact empty string fails.
        /// </summary>
        private bool PanelOrgCompositeValid()
        {
            bool blnValid = true;

            // Spec: Name not empty
            if (txtName.Text == String.Empty)
            {
                blnValid = false;
            }
            // Spec 2: More than 0 presets in the list
            if (blnValid)
            {
                if (yzrLayout.Roots.Count == 0)
                {
                    blnValid = false;
                }
            }

            return blnValid;
        }

        public void InitializeUserInterface()
        {
            RebuildLearnList();
        }
        /// <summary>
        /// Lists each learning profile title and selects the one matching the current profile
        /// title; if several match, the last wins. With no match, the first profile is selected.
        /// </summary>
        private void RebuildLearnList()
        {
            blnInLoading = true;

            lblProfiles.Items.Clear();

            if (LearningEngine.Instance.LearningProfiles != null)
            {
                foreach (LearningProfile _Profile in LearningEngine.Instance.LearningProfiles)
                {
                    lblProfiles.Items.Add(_Profile.Title);
                    if (_Profile.Title == MorphEngine.Instance.CurrentProfileTitle)
                    {
                        lblProfiles.SelectedIndex = lblProfiles.Items.Count - 1;
                    }
                }

                if (lblProfiles.Items.Count > 0)
                {
                    if (lblProfiles.SelectedIndex < 0)
                    {
                        lblProfiles.SelectedIndex = 0;
                    }
                }
            }

            // The new-profile entry is always appended last, so with no profiles index 0 selects
            // it.
            lblProfiles.Items.Add(ResKey.NEW_VOICE_PROFILE + StringStore.Get(6979));

            if (lblProfiles.SelectedIndex == -1)
            {
                lblProfiles.SelectedIndex = 0;
            }

            blnInLoading = false;
        }

        private void lblProfiles_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The choice is committed when the list loses focus rather than on click. A title that
        /// names an existing profile selects it; anything else, including the trailing new-profile
        /// entry, starts profile entry.
        /// </summary>
        private void lblProfiles_LostFocus(object sender, EventArgs e)
        {
            if (!blnInLoading)
            {
                string strName = lblProfiles.SelectedItem as string;

                LearningProfile _Profile = LearningEngine.Instance.GetProfile(strName);
                if (_Profile != null)
                {
                    ModernController.Instance.SelectProfile(this, strName);
                }
                else
                {
                    ModernController.Instance.EnterProfile(this, true);
                }
            }
        }

        /// <summary>
        /// The node is stored for the menu handlers before the type check. The menu opens only for
        /// preset nodes, with entries chosen by index: entry 1 needs a loaded preset, and entries 2
        /// and 3 also need a preset outside the factory pack. Entry 0 is left as it is.
        /// </summary>
        private void InitializeDragMenu(object sender, RenrivoBoardNode node, Point ptLocation)
        {
            _DraggedNode = node;
            if (node.Tag is PresetItem)
            {
                PresetItem _Preset = node.Tag as PresetItem;

                conDrag.Items[1].Visible = _Preset.Loaded;
                conDrag.Items[2].Visible = (_Preset.Loaded && _Preset.ProductID != FACTORY_PACK_ID);
                conDrag.Items[3].Visible = (_Preset.Loaded && _Preset.ProductID != FACTORY_PACK_ID);
                conDrag.Show(yzrBoard, ptLocation);
            }
        }
        private void tlEdit_Click(object sender, EventArgs e)
        {
            EditPresetItem(_DraggedNode.Tag as PresetItem, _DraggedNode.BoardImage);
        }

        /// <summary>
        /// Reloads the board with the destination box's text passed to PresetEngine.Load, in place
        /// of the empty string used elsewhere.
        /// </summary>
        private void btnAddRes_Click(object sender, EventArgs e)
        {
            PresetEngine.Instance.Load(yzrBoard, txtDestination.Text);
            yzrBoard.ReBuild();
            yzrBoard.Refresh();
        }

        /// <summary>
        /// Acts on the currently active preset, not on the node the menu was opened on. After a
        /// successful restore, the main form resets the folder and the board is rebuilt; a
        /// non-empty Guid from ResetFolder names the preset to select afterwards.
        /// </summary>
        private void tbResetFolder_Click(object sender, EventArgs e)
        {
            PresetItem _Active = PresetEngine.Instance.Get(MorphEngine.Instance.CurrentPresetID);
            if (_Active != null)
            {
                if (RestorePreset(_Active))
                {
                    Guid pintGuid = othMainForm.ResetFolder(null);
                    RebuildBoard();
                    
                    if (pintGuid != Guid.Empty)
                    {
                        _Active = PresetEngine.Instance.Get(pintGuid);
                        if (_Active != null)
                        {
                            MorphingNode(_Active);
                            return;
                        }
                    }
                }
                else if (DialogResult.Yes == CustomMsgBox.Show(this, String.Format(ResKey.MUST_PURCHASE, _Active.GetDisplayName()), ResKey.MUST_PURCHASE_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                {
                    Image _Image = null;
                    RenrivoBoardNode _Node = GetNode(_Active);
                    if (_Node != null)
                    {
                        _Image = _Node.BoardImage;
                    }

                    EditPresetItem(_Active, _Image);
                }
            }
        }
        /// <summary>
        /// Presets from a product that is neither Standard nor StandardPack count as restored at
        /// once. Otherwise they count as restored when the product's download status is Downloaded,
        /// or else when the main form's RestoreFile succeeds.
        /// </summary>
        private bool RestorePreset(PresetItem item)
        {
            bool blnResult = false;

            RenrivoProduct prdResult = PresetEngine.Instance.GetProduct(item);
            if (prdResult.Standard || prdResult.StandardPack)
            {
                if (DownloadRegEngine.Get(prdResult.ID).Status == DownloadStatus.Downloaded)
                {
                    blnResult = true;
                }
                if (!blnResult)
                {
                    blnResult = othMainForm.RestoreFile(prdResult);
                }
            }
            else
            {
                blnResult = true;
            }

            return blnResult;
        }

        private void pbxBrowse_Click(object sender, EventArgs e)
        {
            othMainForm.ShowVoiceStore();
        }

        private void pbxTrain_Click(object sender, EventArgs e)
        {
            ModernController.Instance.TrainProfile();
        }

        private void pbxTune_Click(object sender, EventArgs e)
        {
            ModernController.Instance.TuneProfile();
        }

        /// <summary>
        /// A ProductID of -1 removes the license for that single preset by its name and file. Any
        /// other product except the factory pack removes the whole pack by product ID, name and
        /// pack file. Factory-pack presets are never removed. The board is rebuilt only after the
        /// user confirms.
        /// </summary>
        private void tbResDel_Click(object sender, EventArgs e)
        {
            PresetItem _Preset = _DraggedNode.Tag as PresetItem;
            if (_Preset != null)
            {
                if (-1 == _Preset.ProductID)
                {
                    string strMsg = String.Format(ResKey.DELETE_ITEM, _Preset.GetDisplayName());

                    if (DialogResult.Yes == CustomMsgBox.Show(this, strMsg, ResKey.DELETE_ITEM_TITLE, MessageBoxButtons.YesNo))
                    {
                        LicenseEngine.Remove(LicenseType.Preset, _Preset.ProductID, _Preset.PresetName, _Preset.PresetFile);
                        RebuildBoard();
                    }                    
                }
                else if (FACTORY_PACK_ID != _Preset.ProductID)
                {
                    RenrivoProduct _Product = PresetEngine.Instance.GetProduct(_Preset);
                    if (_Product != null)
                    {
                        string strMsg = String.Format(ResKey.DELETE_PACK, _Product.Name);

                        if (DialogResult.Yes == CustomMsgBox.Show(this, strMsg, ResKey.DELETE_PACK_TITLE, MessageBoxButtons.YesNo))
                        {
                            LicenseEngine.Remove(LicenseType.Preset, _Product.ID, _Product.Name, _Product.PackFile);
                            RebuildBoard();
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Disposes the designer component container when disposing is true, then lets the base
        /// class release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
