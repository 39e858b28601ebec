/*
 * Shows sound packs as nodes grouped under folder nodes in mp_BoardList and handles playing,
 * previewing, downloading, deleting and regrouping them. A click selects a pack and, once
 * CheckActivation passes, stores its ID string in MJ.UN.LN; Play reads that same value back. An
 * unloaded pack goes instead through CN(ME), whose confirm and download dialogs end with a list
 * reload by UN(). Organize mode is entered and left through FinishClicked and sets the list's NN
 * flag, which blocks downloads and activation checks and allows dragging. MoveNode and MoveFolder
 * then rewrite the Background FolderGroup from the list's new node order, and nodes dropped on
 * mp_NewFolders become a new Folder in FinishNewFolder. The item, download and manage dialogs are
 * each wrapped by setting mainWindow.IgnoreBackgroundMonitor to true and then back to false.
 */
namespace ZalriDor.VoiceMorph.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using ZalriDor.MorphGlue;
    using ZalriDor.VoiceMorph.Folders;

    public partial class KB : UserControl, ZB
    {
        /// <summary>
        /// Passed to the CE.UN calls that set volume, play and stop, and its ZN() is called
        /// wherever a preview is stopped.
        /// </summary>
        private SN Board;
        private WF mainWindow;
        /// <summary>
        /// Press state for drag detection: mouseIsDown, dragNode and mouseDownPoint are set
        /// together in BoardListMouseDown and cleared together in BoardListMouseUp.
        /// </summary>
        private bool mouseIsDown;
        private YZ dragNode;
        /// <summary>
        /// True between StartOrganizing and StopOrganizing; FinishClicked uses it to choose the
        /// next step, and the mouse-move and new-folder drag handlers act only while it is set.
        /// </summary>
        private bool organizing;
        /// <summary>
        /// The node that the preview, properties and delete actions work on. It is set by a node
        /// click, by SelectProduct (the first matching node) and by the right-click handler, so it
        /// is null until one of those runs.
        /// </summary>
        private YZ selectedNode;
        /// <summary>
        /// Integer level passed to both preview calls, unlike the playing volume, which is a
        /// fraction made by dividing the slider value by 100.
        /// </summary>
        private const int PreviewVolume = 30;
        private IContainer components;
        private Label mp_BoardsLabel;
        private LZ mp_BoardList;
        private Label mp_ProgramLabel;
        private IE mp_Volume;
        private Label mp_BoardLabel;
        private JK mp_BoardImage;
        private Timer mp_PreviewTimer;
        private Label mp_VolumeLabel;
        private Label mp_StandardHeader;
        private ContextMenuStrip mp_RightClickMenu;
        private ToolStripMenuItem mp_PropertiesMenuItem;
        private Panel mp_NewFoldersPanel;
        private Label mp_NewFoldersLabel;
        private LZ mp_NewFolders;
        private QM mp_ManageButton;
        private QM mp_Preview;
        private QM mp_ImageProTrans;
        private QM mp_Finish;
        private QM mp_Cancel;
        private ToolStripSeparator mp_MenuSeparator;
        private ToolStripMenuItem mp_DeleteMenuItem;
        private FK mp_NewFolderFrame;
        private TextBox mp_NewFolderTextbox;
        private FK mp_SearchFrame;
        private TextBox mp_SearchTextBox;
        /// <summary>
        /// Reset to Point.Empty on mouse up; BoardListMouseMove measures drag distance from this
        /// point.
        /// </summary>
        private Point mouseDownPoint = Point.Empty;

        /// <summary>
        /// Later handlers use mainWindow for every dialog and Board for every play, stop and
        /// preview call, so both must be supplied here.
        /// </summary>
        public KB(WF mainWindow, SN Board)
        {
            this.ZN();

            //--------------
            // Remember the board
            this.Board = Board;
            // Remember the main window
            this.mainWindow = mainWindow;
        }

        /// <summary>
        /// Rebuilds the list with the same call SearchTextChanged makes, but with an empty string
        /// in place of the search box text. It then reselects the last played pack or the first
        /// loaded one. Downloads, deletes and manage-dialog changes all end here.
        /// </summary>
        public void UN()
        {
            // Refill the list
            CE.UN.UN(this.mp_BoardList, string.Empty);
            this.mp_BoardList.TN();
            this.mp_BoardList.Refresh();

            //---------------
            // Select the active product
            this.SelectActiveProduct();
        }
        /// <summary>
        /// Tries the ID saved in MJ.UN.LN first and falls back to the first loaded pack from
        /// CE.UN.dzb(). The fallback runs when that ID resolves to nothing or to a pack that isn't
        /// loaded. If no pack is loaded, nothing is selected and LN is left as it was.
        /// </summary>
        private void SelectActiveProduct()
        {
            // Select the last product played
            bool found = false;
            if (!string.IsNullOrEmpty(MJ.UN.LN))
            {
                // Selecting the current pro selects the current board
                ME Product = CE.UN.UN(MJ.UN.LN);
                if (null != Product)
                {
                    if (Product.Loaded)
                    {
                        this.SelectProduct(Product);

                        //---------
                        // Get the this product group image
                        this.mp_BoardList.MN(this.FindNodeDataForProduct(Product));
                        // LN is rewritten from the selected pack's own UN, so the stored string
                        // always matches the pack actually shown.
                        MJ.UN.LN = Product.UN.ToString();

                        //---------
                        // Select the product
                        this.mp_BoardList.CN(this.FindNodeDataForProduct(Product));
                        found = true;
                    }
                }
            }
            if (!found)
            {
                // Search for the first loaded pack
                foreach (ME Product in CE.UN.dzb())
                {
                    if (Product.Loaded)
                    {
                        this.SelectProduct(Product);

                        //---------
                        // Get the this product group image
                        this.mp_BoardList.MN(this.FindNodeDataForProduct(Product));
                        MJ.UN.LN = Product.UN.ToString();

                        //---------
                        // Select the product
                        this.mp_BoardList.CN(this.FindNodeDataForProduct(Product));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only while something is playing. It calls the same NN that Play uses to stop, then
        /// repeats Play's start sequence, but takes the volume from mp_Volume.CN rather than
        /// MJ.UN.EN; a slider value of 75 gives 75 / 100.0f = 0.75f. Nothing happens if MJ.UN.LN
        /// resolves to no product.
        /// </summary>
        public void CN()
        {
            ME product = CE.UN.UN(MJ.UN.LN);
            if (null != product)
            {
                if (CE.UN.IsPlaying)
                {
                    CE.UN.NN(this.Board);
                    float fVolume = (float)(this.mp_Volume.CN) / 100.0f;

                    CE.UN.UN(this.Board, fVolume);
                    CE.UN.UN(this.Board, product, true);

                    CE.UN.UN(this.Board);
                }
            }
        }

        /// <summary>
        /// Scans the child nodes of every top-level group in order and returns the first one whose
        /// ME tag has the same UN, or null when none matches. If a pack sits in two folders, the
        /// node in the earlier group wins. The outer break ends the scan as soon as the inner loop
        /// has found a match.
        /// </summary>
        private YZ FindNodeDataForProduct(ME Product)
        {
            YZ data = null;
            foreach (YZ group in this.mp_BoardList.UN)
            {
                foreach (YZ node in group.Nodes)
                {
                    ME Prod = node.Tag as ME;
                    if (null != Prod)
                    {
                        if (Prod.UN == Product.UN)
                        {
                            data = node;
                            break;
                        }
                    }
                }
                if (null != data)
                {
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// Always returns true. The clicked node is stored after SelectProduct, so it replaces the
        /// first-match node SelectProduct picked; this matters when the same pack appears under
        /// several folders.
        /// </summary>
        private bool BoardNodeClicked(object sender, YZ VoiceNode, bool Show)
        {
            ME Voice = VoiceNode.Tag as ME;
            if (null != Voice)
            {
                // Clicking any node whose HighlightType isn't AZ.CN turns the preview toggle off.
                if (AZ.CN != VoiceNode.HighlightType)
                {
                    // Only highlight one button
                    this.mp_Preview.UN = false;
                }
               
                // Set the images
                this.SelectProduct(Voice);

                // Remember the last product selected
                this.selectedNode = VoiceNode;

                // A loaded pack may play. An unloaded one goes to the download flow in CN(ME),
                // except while the list's NN flag is set, which StartOrganizing keeps on for the
                // whole of organize mode.
                if (Voice.Loaded)
                {
                    // Checks and downloads the the soft activation
                    if (this.CheckActivation(Voice))
                    {
                        // Save off the last product Id
                        MJ.UN.LN = Voice.UN.ToString();

                        // IsPlaying is cleared before Play so that Play's toggle takes its start
                        // branch and plays the newly clicked pack; without this, a click during
                        // playback would reach the stop branch. With Show false and nothing
                        // playing, the pack is only selected.
                        if (Show || CE.UN.IsPlaying)
                        {
                            //------------
                            // Tell the grid to start playing
                            if (CE.UN.IsPlaying)
                            {
                                // First stop
                                CE.UN.IsPlaying = false;
                            }
                            this.Play(this, new EventArgs());
                        }
                    }
                }
                else
                {
                    // Is this board locked mid-wipe?
                    if (!this.mp_BoardList.NN)
                    {
                        this.CN(Voice);
                    }
                }
            }   
            return true;
        }

        /// <summary>
        /// Updates the image and both labels from the pack, then points selectedNode at the first
        /// list node that holds it, which is null if no node does.
        /// </summary>
        private void SelectProduct(ME Product)
        {
            //--------------
            // Set the image
            this.mp_BoardImage.UN = Product.XN();
            this.mp_ProgramLabel.Text = Product.FN();
            this.mp_BoardLabel.Text = Product.JN();

            // Point at the new node
            this.selectedNode = this.FindNodeDataForProduct(Product);
        }

        /// <summary>
        /// Returns true for packs with neither CN nor MN set and for packs already marked EN.
        /// Otherwise it asks ICN.UN and, on success, sets EN so later calls skip the lookup; a
        /// failed lookup returns false and is tried again on the next call. While the list's NN
        /// flag is set, it returns false without looking.
        /// </summary>
        private bool CheckActivation(ME Voice)
        {
            bool bReturn = true;
            if (Voice.CN || Voice.MN)
            {
                // Don't keep checking if this pack isn't found
                if (!Voice.EN)
                {
                    if (!this.mp_BoardList.NN)
                    {
                        // Check to see if the local file exists
                        bool bHasFile = ICN.UN(Voice.UN, string.Empty,
                                              Voice.JN(),
                                              false, CE.UN.dyy(Voice));
                        if (!bHasFile)
                        {
                            bReturn = false;
                        }
                        else
                        {
                            Voice.EN = true;
                        }
                    }
                    else
                    {
                        bReturn = false;
                    }
                }
            }
            return bReturn;
        }
        
        /// <summary>
        /// Node activation and the Properties menu both end in ShowItemDialog, which ignores a node
        /// whose Tag isn't an ME.
        /// </summary>
        private bool BoardNodeActivated(object sender, YZ VoiceNode, bool Show)
        {
            this.ShowItemDialog(VoiceNode.Tag as ME, VoiceNode.BoardImage);
            return true;
        }

        /// <summary>
        /// The modal dialog's result is not used; only the monitor flag is switched around it.
        /// </summary>
        private void ShowItemDialog(ME Voice, Image VoiceImage)
        {
            if (Voice != null)
            {
                UI itemDialog = new UI(this);
                itemDialog.Item = Voice;
                itemDialog.ItemImage = VoiceImage;
                itemDialog.StartPosition = FormStartPosition.CenterParent;

                // Prevent the audio monitor from triggering the main form
                mainWindow.IgnoreBackgroundMonitor = true;
                DialogResult dr = itemDialog.ShowDialog(this);
                mainWindow.IgnoreBackgroundMonitor = false;
            }
        }

        /// <summary>
        /// Works on the pack named by MJ.UN.LN, not on selectedNode, and toggles: it starts
        /// playback at the saved volume MJ.UN.EN when nothing plays and calls NN when something
        /// does. BoardNodeClicked relies on this by clearing IsPlaying first. A loaded pack that
        /// fails CheckActivation does nothing.
        /// </summary>
        private void Play(object sender, EventArgs e)
        {
            ME product = CE.UN.UN(MJ.UN.LN);
            if (null != product)
            {
                if (product.Loaded)
                {
                    // Checks and downloads the the soft activation
                    if (this.CheckActivation(product))
                    {
                        // remember the active product on the form
                        MJ.UN.IN = product.CN;

                        // Start playing, or stop if already playing
                        if (!CE.UN.IsPlaying)
                        {
                            // EN holds the fraction VolumeChanged stored, for example 0.45 for a
                            // slider value of 45.
                            float fVolume = MJ.UN.EN;

                            // Volume is set before the pack is assigned and before the final UN
                            // call, the same order CN() uses.
                            CE.UN.UN(this.Board, fVolume);
                            CE.UN.UN(this.Board, product, true);

                            CE.UN.UN(this.Board);
                        }
                        else
                        {
                            CE.UN.NN(this.Board);
                        }

                        return;
                    }
                }
                else
                {
                    // Prevent actions if this pack is not yet available
                    if (!this.mp_BoardList.NN)
                    {
                        bool Success = this.CN(product);
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only when the user confirms in SB and the HL download dialog succeeds; the
        /// list is then rebuilt through UN(). Cancelling either dialog returns false and leaves the
        /// list untouched. There is no early return, so the monitor flag is reset on every path.
        /// </summary>
        public bool CN(ME product)
        {
            bool bReturn = false;

            // Prevent the audio monitor from triggering the main form
            mainWindow.IgnoreBackgroundMonitor = true;
            SB displayBoard = new SB();
            displayBoard.Item = product;
            displayBoard.StartPosition = FormStartPosition.CenterParent;

            if (DialogResult.OK == displayBoard.ShowDialog(this))
            {
                WB prefs = new WB();
                prefs.ProductID = product.UN;
                HL downloadForm = new HL(IP.DOWNLOAD_PACK_PROGRESS_TITLE, IP.DOWNLOADING_PACK, true, prefs);
                downloadForm.StartPosition = FormStartPosition.CenterParent;
                // The dialog result is cast to int and compared with 1, the integer value of
                // DialogResult.OK.
                if (1 == (int)downloadForm.ShowDialog(this))
                {
                    this.UN();
                    bReturn = true;
                }
            }

            mainWindow.IgnoreBackgroundMonitor = false;
            return bReturn;
        }

        /// <summary>
        /// The toggle is flipped before the null check, so a call whose Pack isn't an ME still
        /// changes the toggle state. When flipped on, the pack is previewed at PreviewVolume if
        /// CheckActivation passes; when flipped off, Board.ZN() is called.
        /// </summary>
        private void PreviewPack(object sender, object Pack)
        {
            ME voicePack = Pack as ME;

            // Used for keeping track of preview toggling without another
            // mouse left button up
            this.mp_Preview.UN = !this.mp_Preview.UN;

            if (null != voicePack)
            {
                if (this.mp_Preview.UN)
                {
                    if (this.CheckActivation(voicePack))
                    {
                        // Preview at the preview volume
                        CE.UN.UN(voicePack, PreviewVolume);
                    }
                }
                else
                {
                    this.Board.ZN();
                }
            }
        }

        /// <summary>
        /// Unlike PreviewPack, this reads the toggle without flipping it and previews
        /// selectedNode's pack. Nothing plays if no node has been selected yet.
        /// </summary>
        private void PreviewClicked(object sender, EventArgs e)
        {
            if (this.mp_Preview.UN)
            {
                //--------------
                // Preview the active Pack
                YZ DataNode = this.selectedNode;
                if (null != DataNode)
                {
                    if (null != DataNode.Tag)
                    {
                        ME product = DataNode.Tag as ME;

                        if (null != product && this.CheckActivation(product))
                        {
                            // Preview at the preview volume
                            CE.UN.UN(product, PreviewVolume);
                        }
                    }
                }
            }
            else
            {
                //---------
                // Stop any preview playing
                this.Board.ZN();
            }
        }
        /// <summary>
        /// Opens the manage dialog with its Item set to null.
        /// </summary>
        private void ManageClicked(object sender, EventArgs e)
        {
            this.egm(null);
        }

        /// <summary>
        /// Stops board playback; DeleteMenuClicked calls it before deleting a whole pack.
        /// </summary>
        public void EN()
        {
            CE.UN.NN(this.Board);
        }
        /// <summary>
        /// Only a Changed result triggers a reload through CE.UN.NN() and UN(). The group shown
        /// afterwards is the dialog's Item if set, otherwise the product passed in, and none when
        /// both are null.
        /// </summary>
        public void egm(ME product)
        {
            this.mainWindow.IgnoreBackgroundMonitor = true;
            SM dm = new SM(this);
            dm.Item = product;
            dm.ShowDialog(this);

            if (dm.Changed)
            {
                CE.UN.NN();
                this.UN();

                if (null != product || null != dm.Item)
                {
                    // Display this new group
                    this.mp_BoardList.MN(this.FindNodeDataForProduct(null != dm.Item ? dm.Item : product));
                }
            }
            this.mainWindow.IgnoreBackgroundMonitor = false;
        }

        /// <summary>
        /// Divides the slider value by 100, so 30 becomes 0.3f. The result is saved to MJ.UN.EN for
        /// the next Play, applied to the board, and followed by DM.UN.NN(). Changes made while
        /// MJ.UN.LN resolves to no product are neither saved nor applied.
        /// </summary>
        private void VolumeChanged(object sender, int Value)
        {
            ME product = CE.UN.UN(MJ.UN.LN);
            if (null != product)
            {
                float fVolume = (float)(Value) / 100.0f;
                //----------------
                // Save this volume
                MJ.UN.EN = fVolume;
                if (null != product)
                {
                    CE.UN.UN(this.Board, fVolume);
                }
                DM.UN.NN();
            }
        }

        /// <summary>
        /// The old image is disposed before the new one is loaded, so repeated toggling doesn't
        /// pile up undisposed images; the new image and text follow the toggle's UN state.
        /// </summary>
        private void BackgroundToggleChanged(object sender, EventArgs e)
        {
            if (null != this.mp_ImageProTrans.Image)
            {
                this.mp_ImageProTrans.Image.Dispose();
                this.mp_ImageProTrans.Image = null;
            }
            if (this.mp_ImageProTrans.UN)
            {
                this.mp_ImageProTrans.Image = WT.edj(KD.UN(69397));
                this.mp_ImageProTrans.Text = IP.STOP_BACKGROUND;
            }
            else
            {
                this.mp_ImageProTrans.Image = WT.edj(KD.UN(69323));
                this.mp_ImageProTrans.Text = IP.PLAY_BACKGROUND;
            }
        }

        /// <summary>
        /// Turning preview on restarts mp_PreviewTimer from zero by stopping and disabling it
        /// before enabling and starting it again, so PreviewTimerTick turns the toggle off one full
        /// interval after the latest start. Turning preview off stops the timer and the preview.
        /// </summary>
        private void PreviewToggleChanged(object sender, EventArgs e)
        {
            if (null != this.mp_Preview.Image)
            {
                this.mp_Preview.Image.Dispose();
                this.mp_Preview.Image = null;
            }
            if (this.mp_Preview.UN)
            {
                this.mp_Preview.Text = IP.STOP_PREVIEW;
                this.mp_Preview.Image = WT.edj(KD.UN(69430));
                this.mp_PreviewTimer.Stop();
                this.mp_PreviewTimer.Enabled = false;
                this.mp_PreviewTimer.Enabled = true;
                this.mp_PreviewTimer.Start();
            }
            else
            {
                //---------
                // Check the toggle button for single button repeats
                // without a mouse up
                this.mp_PreviewTimer.Stop();
                this.mp_PreviewTimer.Enabled = false;
                this.mp_Preview.Text = IP.START_PREVIEW;
                this.mp_Preview.Image = WT.edj(KD.UN(69356));

                //---------
                // Stop the preview
                this.Board.ZN();
            }
        }

        /// <summary>
        /// Turns the toggle off once the timer interval has passed after a preview started.
        /// </summary>
        private void PreviewTimerTick(object sender, EventArgs e)
        {
            this.mp_Preview.UN = false;
        }

        /// <summary>
        /// Remembers the node for the menu actions, then shows the menu only for ME nodes. The
        /// items at index 1 and 2 appear only for loaded packs whose UN isn't -1, so a pack with UN
        /// -1 gets neither. Right-clicking a folder node still updates selectedNode but shows no
        /// menu.
        /// </summary>
        private void BoardNodeMenuRequested(object sender, YZ data, Point point)
        {
            this.selectedNode = data;
            if (data.Tag is ME)
            {
                ME product = data.Tag as ME;
                this.mp_RightClickMenu.Items[1].Visible = product.Loaded && -1 != product.UN;
                this.mp_RightClickMenu.Items[2].Visible = product.Loaded && -1 != product.UN;

                this.mp_RightClickMenu.Show(this.mp_BoardList, point);
            }
        }

        /// <summary>
        /// Uses the node stored by the last right-click.
        /// </summary>
        private void PropertiesMenuClicked(object sender, EventArgs e)
        {
            this.ShowItemDialog(this.selectedNode.Tag as ME, this.selectedNode.BoardImage);
        }

        /// <summary>
        /// Clears the staged folders, then moves the list up to where the panel starts while
        /// keeping the list's bottom fixed. With the panel top at 40 and the list spanning 120 to
        /// 400, the list becomes top 40, height 360. Finish is re-enabled and relabelled;
        /// StopOrganizing overrides its colour afterwards.
        /// </summary>
        private void HideNewFolders()
        {
            this.mp_NewFoldersPanel.Visible = false;
            this.mp_NewFolders.UN.Clear();
            this.mp_NewFolders.TN();

            //----------
            // Start the listview over the new panel
            int NewHeight = this.mp_BoardList.Bottom - this.mp_NewFoldersPanel.Top;
            this.mp_BoardList.Top = this.mp_NewFoldersPanel.Top;
            this.mp_BoardList.Height = NewHeight;

            //---------
            // re-enable the finish button
            this.mp_Cancel.Text = IP.NEW_FOLDER;
            this.mp_Finish.Enabled = true;
            this.mp_Finish.Text = IP.ORGANIZE;
            this.mp_Finish.ForeColor = Color.Red;
            this.mp_Finish.BackColor = Color.FromArgb(20, 20, 20);
        }

        /// <summary>
        /// Mirror of HideNewFolders: the list starts 8 pixels below the panel and keeps its bottom,
        /// so a panel bottom of 100 and a list bottom of 400 give top 108, height 292. Finish is
        /// enabled only when UpdateFinish finds both a name and a staged folder.
        /// </summary>
        private void ShowNewFolders()
        {
            //------------
            // Show the new folder box
            this.mp_NewFoldersPanel.Visible = true;

            //--------
            // Re-arrange the mp_BoardList
            int iShim = this.mp_NewFoldersPanel.Bottom + 8;
            int BoardListHeight = this.mp_BoardList.Bottom - iShim;

            this.mp_BoardList.Top = iShim;
            this.mp_BoardList.Height = BoardListHeight;

            this.mp_Finish.ForeColor = Color.White;
            this.mp_Cancel.Text = IP.CANCEL;
            this.mp_Finish.Text = IP.FINISH;

            this.UpdateFinish();
        }
        /// <summary>
        /// One button, three steps: outside organize mode it starts organizing; while the staging
        /// list is visible it commits the new folder; otherwise it leaves organize mode.
        /// </summary>
        private void FinishClicked(object sender, EventArgs e)
        {
            if (!this.organizing)
            {
                this.StartOrganizing();
            }
            else if (this.mp_NewFolders.Visible)
            {
                this.FinishNewFolder();
            }
            else
            {
                this.StopOrganizing(false);
            }
        }
        /// <summary>
        /// Setting the list's NN flag here makes CheckActivation return false and keeps clicks from
        /// opening the download flow while nodes are dragged. The search box is hidden, and
        /// mp_ImageProTrans, mp_Preview and mp_ManageButton are disabled until StopOrganizing.
        /// </summary>
        private void StartOrganizing()
        {
            this.organizing = true;

            this.mp_Cancel.Visible = true;
            this.mp_Finish.ForeColor = Color.Red;
            this.mp_BoardList.NN = true;
            this.mp_StandardHeader.Visible = false;
            this.mp_SearchFrame.Visible = false;
            this.mp_SearchTextBox.Visible = false;

            this.mp_ImageProTrans.Enabled = false;
            this.mp_Preview.Enabled = false;
            this.mp_ManageButton.Enabled = false;
        }
        /// <summary>
        /// HideNewFolders must run first because it sets Finish's colour to red, which the Silver
        /// here has to overwrite. Every flag and control that StartOrganizing changed is restored.
        /// </summary>
        private void StopOrganizing(bool RefreshList)
        {
            this.HideNewFolders();
            this.organizing = false;

            this.mp_Cancel.Visible = false;
            this.mp_Finish.ForeColor = Color.Silver;
            this.mp_BoardList.NN = false;
            this.mp_StandardHeader.Visible = true;
            this.mp_SearchTextBox.Visible = true;
            this.mp_SearchFrame.Visible = true;

            this.mp_ImageProTrans.Enabled = true;
            this.mp_Preview.Enabled = true;
            this.mp_ManageButton.Enabled = true;

            //---------
            // Cancel may not need to refresh as the
            // list hasn't changed and True may have
            // already refreshed the list
            if (!RefreshList)
            {
                IL.UN.CN();
            }
        }

        /// <summary>
        /// Records which node, if any, was under the press and where; BoardListMouseMove starts a
        /// drag only from this node.
        /// </summary>
        private void BoardListMouseDown(object sender, MouseEventArgs e)
        {
            this.mouseIsDown = true;

            YZ ClickNode = this.mp_BoardList.eea(e.X, e.Y);
            this.dragNode = ClickNode;
            this.mouseDownPoint = new Point(e.X, e.Y);
        }
        /// <summary>
        /// With the button down in organize mode, a drag starts once the pointer, still over the
        /// pressed node, has moved more than 10 in combined horizontal and vertical distance: 6
        /// right and 5 down gives 11 and starts it, while 4 and 4 gives 8 and doesn't. Moving off
        /// the pressed node never starts a drag. With no button down, organize mode selects the
        /// hovered node instead.
        /// </summary>
        private void BoardListMouseMove(object sender, MouseEventArgs e)
        {
            YZ ClickNode = this.mp_BoardList.eea(e.X, e.Y);
            if (null != ClickNode)
            {
                if (this.mouseIsDown)
                {
                    if (this.organizing && null != this.dragNode
                     && this.dragNode == ClickNode)
                    {
                        int xD = Math.Abs(e.X - this.mouseDownPoint.X);
                        int yD = Math.Abs(e.Y - this.mouseDownPoint.Y);

                        // Start dragging once the mouse moved far enough
                        if ((xD + yD) > 10)
                        {
                            // DoDragDrop blocks until the drop ends; the returned effect is not
                            // used.
                            DragDropEffects effect =
                                this.DoDragDrop(this.dragNode, DragDropEffects.Move);
                        }
                    }
                }
                else if (this.organizing)
                {
                    // Otherwise if standard pack organize, slected the node for easier
                    // dragging
                    ClickNode.Selected = true;
                    this.mp_BoardList.Invalidate();
                }
            }
        }
        private void BoardListMouseUp(object sender, MouseEventArgs e)
        {
            this.dragNode = null;
            this.mouseIsDown = false;
            this.mouseDownPoint = Point.Empty;
        }

        private void BoardListDragLeave(object sender, DragEventArgs e)
        {
        }
        /// <summary>
        /// Accepts every drag over the list as a move; BoardListDragDrop decides what actually
        /// changes.
        /// </summary>
        private void BoardListDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Drop coordinates arrive in screen space and are converted to the list's client space
        /// before hit-testing.
        /// </summary>
        private void BoardListDragDrop(object sender, DragEventArgs e)
        {
            YZ BoardMovingNode = (YZ)e.Data.GetData(typeof(YZ));
            Point ScreenPoint = new Point(e.X, e.Y);
            Point ClientPointOfControl = this.mp_BoardList.PointToClient(ScreenPoint);

            //-----------
            // Find the destination folder node
            List<YZ> foundNodes = this.mp_BoardList.NN(ClientPointOfControl.X,
                                                       ClientPointOfControl.Y);

            // When the hit-test returns nodes, a move needs at least two of them and a non-empty
            // Name on one of the first two. The target is the second node, or the first when the
            // second has no parent. A single node, or two with empty names, moves nothing.
            if (foundNodes.Count > 0)
            {
                bool Virt0 = false;
                bool Virt1 = false;
                if (foundNodes[0].Name != string.Empty)
                {
                    Virt0 = true;
                }
                if (foundNodes.Count > 1 && foundNodes[1].Name != string.Empty)
                {
                    Virt1 = true;
                }

                // Drag over a sub item prodrec
                if (foundNodes.Count > 1 && (Virt0 || Virt1))
                {
                    YZ DragTo = foundNodes[1];
                    if (null == DragTo.Parent)
                    {
                        DragTo = foundNodes[0];
                    }
                    MoveNode(BoardMovingNode, DragTo, Virt0, Virt1);
                }
            }
            else
            {
                // Allow dropping in a virtual board space
                YZ dropParent = this.mp_BoardList.RN(ClientPointOfControl.X, ClientPointOfControl.Y);
                // With no node under the point, RN supplies a parent node for that area. The move
                // goes ahead only if that parent differs from the dragged node's parent, is
                // Virtual and has children; its last child then becomes the target, with
                // LeftVirtual passed as true.
                if (null != dropParent)
                {
                    if (dropParent != BoardMovingNode.Parent)
                    {
                        if (dropParent.Virtual)
                        {
                            if (dropParent.Nodes.Count > 0)
                            {
                                YZ Destination = dropParent.Nodes.Last();
                                MoveNode(BoardMovingNode, Destination, true, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves are allowed within one folder or into a Virtual folder. A move into another folder
        /// that already holds a child with the same Name is refused as a conflict. After the list
        /// changes, both parent folders have their Items rebuilt in child-node order, so the
        /// Background FolderGroup matches what the list shows.
        /// </summary>
        private void MoveNode(YZ LeftNode, YZ RightNode,
                              bool LeftVirtual, bool RightVirtual)
        {
            YZ LeftParent = LeftNode.Parent;
            YZ RightParent = RightNode.Parent;
            FolderGroup boards = IL.UN.UN(FolderType.Background);

            //---------
            // Move and create new grouping
            if (RightParent == LeftParent || RightParent.Virtual)
            {
                bool Conflict = false;
                // Make sure that the moving "From" node
                // is not the same as the "To" node.
                if (RightParent != LeftParent)
                {
                    // Do not move between folders with the same product!
                    foreach (YZ child in RightParent.Nodes)
                    {
                        if (child.Name == LeftNode.Name)
                        {
                            Conflict = true;
                        }
                    }
                }
                if (!Conflict)
                {
                    // The list's MN handles moves within one parent and moves out of a Virtual
                    // parent. CN handles moves out of a non-virtual parent, with bRightLeft true
                    // only when the left node was flagged virtual and the right one wasn't.
                    bool bVirtual = true;
                    if (RightParent != LeftParent)
                    {
                        if (!LeftParent.Virtual)
                        {
                            bVirtual = false;
                        }
                    }

                    if (bVirtual)
                    {
                        this.mp_BoardList.MN(LeftNode, RightNode);
                    }
                    else
                    {
                        // Check the grid for our current standard view mode.
                        bool bRightLeft = LeftVirtual && !RightVirtual;
                        this.mp_BoardList.CN(LeftNode, RightNode, bRightLeft);
                    }
                    
                    this.mp_BoardList.TN();
                    this.mp_BoardList.Refresh();

                    this.mp_BoardList.ZN();

                    // Parents are read again because the list calls above may have given LeftNode
                    // a new parent; reusing LeftParent would rebuild the folder it just left. A
                    // move within one folder rebuilds that same folder twice with identical
                    // contents.
                    YZ leftParent = LeftNode.Parent;
                    YZ rightParent = RightNode.Parent;

                    //---------
                    // Fix the pool's boards folder
                    // myPacksFolder.Folders
                    // Nodes on the listview will display
                    // alphabetically with the virtual folders
                    // first
                    MI FolderPrefs = leftParent.Tag as MI;
                    // Folders are matched by the MI Name on the parent's Tag, and a parent without
                    // a matching folder changes nothing. Each rebuilt item gets the child's Name,
                    // the pack's UN and the folder's ProductID, with the pack as its Tag.
                    Folder myPacksLeftFolder = boards.GetFolder(FolderPrefs.Name);
                    if (null != myPacksLeftFolder)
                    {
                        myPacksLeftFolder.Items.Clear();
                        foreach (YZ childNode in leftParent.Nodes)
                        {
                            ME product = childNode.Tag as ME;

                            FolderItem myFolderProduct = new FolderItem(childNode.Name,
                                                                        string.Empty,
                                                                        product.UN, myPacksLeftFolder.ProductID);
                            myFolderProduct.Tag = product;
                            myPacksLeftFolder.Items.Add(myFolderProduct);
                        }
                    }
                    MI myPacksRighttag = rightParent.Tag as MI;
                    Folder myPacksRightFolder = boards.GetFolder(myPacksRighttag.Name);
                    if (null != myPacksRightFolder)
                    {
                        myPacksRightFolder.Items.Clear();
                        foreach (YZ childNode in rightParent.Nodes)
                        {
                            ME product = childNode.Tag as ME;

                            FolderItem myFolderProduct = new FolderItem(childNode.Name,
                                                                        string.Empty,
                                                                        product.UN, myPacksRightFolder.ProductID);
                            myFolderProduct.Tag = product;
                            myPacksRightFolder.Items.Add(myFolderProduct);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reached through BoardListFolderMoved. After the list moves the folder node,
        /// boards.Folders is rebuilt in the list's top-level order by matching each node's MI ID to
        /// a folder's ProductID. Folders that match no top-level node are not added back.
        /// </summary>
        private void MoveFolder(YZ LeftNode, YZ rightNode)
        {
            YZ destinationNode = rightNode;
            // A non-product target is replaced by its parent when it has one; a top-level target
            // is used as it is.
            if (!destinationNode.IsProduct)
            {
                if (null != destinationNode.Parent)
                {
                    destinationNode = destinationNode.Parent;
                }
            }

            FolderGroup boards = IL.UN.UN(FolderType.Background);

            this.mp_BoardList.CN(LeftNode, destinationNode);
            this.mp_BoardList.TN();
            this.mp_BoardList.Refresh();

            //----------
            // Remove the background group field
            this.mp_BoardList.ZN();

            this.mp_BoardList.MN(LeftNode);


            //---------
            // Fix the all Boards folder
            // myPacksFolder.Folders
            // Nodes on the listview will display
            // alphabetically with the virtual folders
            // first
            List<Folder> FoldersInOrder = new List<Folder>();
            foreach (YZ node in this.mp_BoardList.UN)
            {
                MI prefs = node.Tag as MI;
                foreach (Folder folder in boards.Folders)
                {
                    if (folder.ProductID == prefs.ID)
                    {
                        FoldersInOrder.Add(folder);
                        break;
                    }
                }
            }

            // Reset the control's background music folders to the listview organized order
            boards.Folders.Clear();
            boards.Folders.AddRange(FoldersInOrder);
        }

        /// <summary>
        /// Only Virtual nodes are deleted here, and only after a yes. A child node is removed from
        /// its parent's Folder by matching its pack's UN to a FolderItem ID. When the parent's UN
        /// is below 1 after that, node switches to the parent and the whole folder is removed
        /// further down.
        /// </summary>
        private void DeleteBoardNode(object sender, YZ node)
        {
            if (node.Virtual)
            {
                string Notice = IP.DELETE_FOLDER;
                YZ parent = node.Parent;
                if (null != parent)
                {
                    // A child node gets the item wording with its own name; a top-level node keeps
                    // the folder wording.
                    Notice = string.Format(IP.DELETE_BOARD_ITEM, node.Name);
                }
                if (DialogResult.Yes == BL.UN(this, Notice,
                                              string.Format(IP.DELETE_BOARD_ITEM_CAPTION, node.Name),
                                              MessageBoxButtons.YesNo))
                {
                    // Delete a board from a custom folder
                    FolderGroup boards = IL.UN.UN(FolderType.Background);

                    //------------
                    // Delete the custom folder
                    bool DeleteFolder = false;
                    if (null != parent)
                    {
                        Folder rightFolder = boards.GetFolder(parent.Name);

                        // Always delete from the my pack collection
                        foreach (FolderItem FolderProd in rightFolder.Items)
                        {
                            ME product = node.Tag as ME;
                            if (null != product)
                            {
                                if (product.UN == FolderProd.ID)
                                {
                                    // Both branches below break straight after Remove, so the
                                    // foreach never resumes over the changed Items collection.
                                    bool bRemoved = rightFolder.Items.Remove(FolderProd);

                                    // Remove the item from the listview and refresh
                                    this.mp_BoardList.NN(node);

                                    if (node.Parent.UN < 1)
                                    {
                                        //-------
                                        // Delete The entire folder node
                                        DeleteFolder = true;
                                        node = node.Parent;
                                        break;
                                    }
                                    else
                                    {
                                        this.mp_BoardList.TN();
                                        this.mp_BoardList.Refresh();
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //--------
                    // Remove the folder and its node
                    if (null == parent || DeleteFolder)
                    {
                        // Here node is the folder node chosen above; its Folder is found by Name
                        // and removed from boards.Folders after the node leaves the list.
                        Folder product = boards.GetFolder(node.Name);
                        MI FolderPrefs = node.Tag as MI;
                        if (null != FolderPrefs)
                        {
                            // Remove the node
                            this.mp_BoardList.NN(node);
                            this.mp_BoardList.TN();
                            this.mp_BoardList.Refresh();
                        }
                        boards.Folders.Remove(product);
                    }
                }
            }
        }
        private void NewFoldersDragLeave(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Drops onto the staging list are allowed only while organizing; otherwise Effect is not
        /// set here.
        /// </summary>
        private void NewFoldersDragEnter(object sender, DragEventArgs e)
        {
            if (this.organizing)
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Only folder nodes (IsProduct false) are staged. Each gets a new YZ marked Custom and
        /// Virtual that copies the name, display name, image, loaded flag and Tag, while the
        /// original stays in mp_BoardList. Nothing checks for repeats, so dropping the same folder
        /// twice stages it twice.
        /// </summary>
        private void NewFoldersDragDrop(object sender, DragEventArgs e)
        {
            YZ node = (YZ)e.Data.GetData(typeof(YZ));
            if (null != node)
            {
                if (!node.IsProduct)
                {
                    // Create a new virtual node
                    YZ newFolder = new YZ(null, node.Name, false);
                    newFolder.DisplayName = node.DisplayName;
                    newFolder.BoardImage = node.BoardImage;
                    newFolder.Loaded = node.Loaded;
                    newFolder.Custom = true;
                    newFolder.Virtual = true;
                    newFolder.Tag = node.Tag;

                    this.mp_NewFolders.UN.Add(newFolder);
                    this.mp_NewFolders.TN();
                    this.mp_NewFolders.Refresh();

                    // enable the finish button
                    this.UpdateFinish();
                }
            }
        }
        private void NewFolderItemRemoved(object sender, YZ Item)
        {
            bool deleted = this.mp_NewFolders.UN.Remove(Item);
            this.mp_NewFolders.TN();
            this.mp_NewFolders.Refresh();
        }

        private void NewFolderNameChanged(object sender, EventArgs e)
        {
            this.UpdateFinish();
        }

        /// <summary>
        /// Hides the staging panel but leaves organize mode on.
        /// </summary>
        private void CloseNewFoldersClicked(object sender, EventArgs e)
        {
            this.HideNewFolders();
        }

        private void NewFoldersPanelClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Does nothing when no folders are staged. The typed name is compared case-insensitively
        /// with every top-level node, so Rock conflicts with an existing rock. A conflict shows
        /// NAME_TAKEN and leaves the panel and the staged items as they are.
        /// </summary>
        private void FinishNewFolder()
        {
            // Finish the new folders
            if (this.mp_NewFolders.UN.Count > 0)
            {
                bool Conflict = false;
                foreach (YZ NewFolderItem in mp_BoardList.UN)
                {
                    if (NewFolderItem.Name.ToLower() == this.mp_NewFolderTextbox.Text.ToLower())
                    {
                        Conflict = true;
                    }
                }
                if (!Conflict)
                {
                    // Add a virtual folder and items to the background folders
                    Guid NewTime = Guid.NewGuid();
                    // The folder ID is the hash of a fresh Guid made non-negative: a hash of -123
                    // becomes 123, and the same number serves as the MI ID, the Folder ID and
                    // every item's parent ID.
                    int FolderId = NewTime.GetHashCode();
                    if (FolderId < 0)
                    {
                        FolderId = -FolderId;
                    }
                    MI FolderPrefs = new MI();
                    FolderPrefs.Name = this.mp_NewFolderTextbox.Text;
                    FolderPrefs.ID = FolderId;

                    //---------
                    // Add the items to the board folders collection
                    FolderGroup boards = IL.UN.UN(FolderType.Background);

                    Folder NewFolder = new Folder(FolderPrefs.Name, FolderId);
                    NewFolder.StandardPack = false;
                    NewFolder.Tag = FolderPrefs;

                    // Each staged node's pack is passed through UN(), stamped with the new
                    // FolderId as ParentID and wrapped in a FolderItem.
                    foreach (YZ VNode in mp_NewFolders.UN)
                    {
                        ME product = (VNode.Tag as ME).UN();
                        product.ParentID = FolderId;

                        FolderItem directRight = new FolderItem(VNode.Name,
                                                                string.Empty,
                                                                product.UN, FolderId);
                        directRight.Tag = product;
                        NewFolder.Items.Add(directRight);
                    }

                    // Always add items to the my packs folders
                    boards.Folders.Add(NewFolder);

                    //---------
                    // Empty the list and reload the Folders
                    this.mp_NewFolders.UN.Clear();
                    // The staging list is emptied before the board list is rebuilt with an empty
                    // string; the search box is cleared only after StopOrganizing has made it
                    // visible again.
                    CE.UN.UN(this.mp_BoardList, string.Empty);
                    this.mp_BoardList.TN();
                    this.mp_BoardList.Refresh();

                    // Cancel refreshing the control and finish
                    this.StopOrganizing(false);
                    this.mp_SearchTextBox.Text = string.Empty;
                }
                else
                {
                    DialogResult join = BL.UN(this, string.Format(IP.NAME_TAKEN, this.mp_NewFolderTextbox.Text), IP.NAME_TAKEN_TITLE);
                }
            }
        }

        /// <summary>
        /// The same button opens or closes staging. When the staging list is hidden, it asks for a
        /// name in PB and opens the panel only on OK; when the list is shown, it closes the panel.
        /// </summary>
        private void NewFolderClicked(object sender, EventArgs e)
        {
            if (!this.mp_NewFolders.Visible)
            {
                // Create a new folder
                PB nameNew = new PB();
                if (DialogResult.OK == nameNew.ShowDialog(this))
                {
                    this.mp_NewFolderTextbox.Text = nameNew.UN;
                    this.ShowNewFolders();
                }
            }
            else
            {
                this.HideNewFolders();
            }
        }

        /// <summary>
        /// Rebuilds the list filtered by the current search text on every change.
        /// </summary>
        private void SearchTextChanged(object sender, EventArgs e)
        {
            CE.UN.UN(this.mp_BoardList, this.mp_SearchTextBox.Text);
            this.mp_BoardList.TN();
            this.mp_BoardList.Refresh();
        }

        /// <summary>
        /// Finish turns dark green when enabled and silver otherwise.
        /// </summary>
        private void UpdateFinish()
        {
            this.mp_Finish.Enabled = ThereAreEnoughFolders();
            if (this.mp_Finish.Enabled)
            {
                this.mp_Finish.BackColor = Color.DarkGreen;
            }
            else
            {
                this.mp_Finish.BackColor = Color.Silver;
            }
        }
        /// <summary>
        /// Enough means a non-empty folder name and at least one staged folder, so a name with
        /// nothing staged still disables Finish.
        /// </summary>
        private bool ThereAreEnoughFolders()
        {
            bool FolderAvailable = true;
            if (this.mp_NewFolderTextbox.Text == string.Empty)
            {
                FolderAvailable = false;
            }
            if (FolderAvailable)
            {
                if (this.mp_NewFolders.UN.Count == 0)
                {
                    FolderAvailable = false;
                }
            }
            return FolderAvailable;
        }

        private void DeleteMenuClicked(object sender, EventArgs e)
        {
            // Only sound files and boards can be deleted this way
            ME product = this.selectedNode.Tag as ME;
            if (null != product)
            {
                // A pack with UN 0 is deleted on its own after a yes, using the path combined from
                // its RN and EN, and the method returns whatever the answer was.
                if (0 == product.UN)
                {
                    // Delete single board
                    string Notice = string.Format(IP.DELETE_ITEM, product.XN());
                    DialogResult delete = BL.UN(this, Notice, IP.DELETE_ITEM_TITLE, MessageBoxButtons.YesNo);
                    if (DialogResult.Yes == delete)
                    {
                        // Get the board Id
                        ZL.UN(QL.MN, product.UN, product.YN, Path.Combine(product.RN, product.EN));
                        this.UN();
                    }
                    return;
                }
            }

            // Any other pack whose UN isn't -1, or a node whose Tag isn't an ME, is deleted as a
            // whole pack after playback stops. A UN of -1 leads to no action, matching the
            // right-click rule that hides these items.
            if (null == product || -1 != product.UN)
            {
                MI prefs = null;
                if (null != product)
                {
                    // A pack node's record comes from CE.UN.dzf by its UN; a folder node supplies
                    // its own MI Tag.
                    prefs = CE.UN.dzf(product.UN);
                }
                else
                {
                    prefs = this.selectedNode.Tag as MI;
                }

                string Notice = string.Format(IP.DELETE_PACK, prefs.Name);
                DialogResult delete = BL.UN(this, Notice, IP.DELETE_PACK_TITLE, MessageBoxButtons.YesNo);
                if (DialogResult.Yes == delete)
                {
                    // Stop the playing voice
                    this.EN();

                    // Delete the pack and rebuild the list
                    ZL.UN(QL.MN, prefs.ID, prefs.Name, prefs.PackFile);
                    this.UN();
                    return;
                }
            }
        }

        /// <summary>
        /// List callback that hands folder moves to MoveFolder.
        /// </summary>
        private void BoardListFolderMoved(YZ LeftNode, YZ rightNode)
        {
            this.MoveFolder(LeftNode, rightNode);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
