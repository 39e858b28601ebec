/*
 * Fills mp_TreeView with effect nodes grouped under parent nodes through QO.UN.UN, using the board
 * and a search string, and reloads it when the search text changes or UN() is called. Clicking or
 * activating an effect opens its property form from QO.UN.UN(node) as a non-modal window owned by
 * JF.UN.eac(). mp_PropertyButtonDialog tracks the one window kept at a time, which is reopened,
 * brought forward or replaced depending on whether it belongs to the clicked effect. Toggling
 * flips the node's check, closes a property window open for a different effect and saves the new
 * state through JF.UN.UN.
 */
namespace ZalriDor.VoiceMorph.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ZalriDor.MorphGlue;

    public partial class OB : UserControl, ZB
    {
        private SN board;
        /// <summary>
        /// The one property window kept at a time; it may already be closed and disposed while
        /// still referenced, which ShowPropertyDialog checks through IsDisposed.
        /// </summary>
        private Form mp_PropertyButtonDialog;
        private IContainer components;
        private Label mp_TitleLabel;
        private LZ mp_TreeView;
        private Label mp_SearchLabel;
        private FK mp_SearchFrame;
        private TextBox mp_TreeViewSearch;
        /// <summary>
        /// Location of the last window that was replaced by another effect's window.
        /// </summary>
        private Point lastDialogLocation = Point.Empty;

        public OB(SN board)
        {
            this.board = board;
            this.CN();
        }

        /// <summary>
        /// Same fill as UN(), but ends with the list's YN() instead of Refresh().
        /// </summary>
        private void ControlLoad(object sender, EventArgs e)
        {
            // Fill the list
            QO.UN.UN(this.mp_TreeView, this.board, string.Empty);

            this.mp_TreeView.TN();
            this.mp_TreeView.YN();
        }

        private bool EffectNodeClicked(object sender, YZ VoiceNode, bool Show)
        {
            this.ShowPropertyDialog(VoiceNode);
            return true;
        }

        private void ShowPropertyDialog(YZ VoiceNode)
        {
            //--------
            // Create a new form
            Form propForm = QO.UN.UN(VoiceNode);

            // A new window is shown when none has been opened yet or the last one was closed; a
            // closed one still supplies its old Location, so the next window opens where that one
            // was.
            if(null == this.mp_PropertyButtonDialog
                || this.mp_PropertyButtonDialog.IsDisposed)
            {
                propForm.Tag = VoiceNode.Tag;
                Form host = JF.UN.eac();

                if (null != this.mp_PropertyButtonDialog)
                {
                    // Open where the closed dialog was
                    propForm.StartPosition
                    = FormStartPosition.Manual;
                    propForm.Location = this.mp_PropertyButtonDialog.Location;
                }
                else
                {
                    propForm.StartPosition
                    = FormStartPosition.Manual;
                    // Centres the form on the host: a host at X 100 that is 800 wide and a form
                    // 300 wide give X = 100 + 400 - 150 = 350; Y is worked out the same way.
                    propForm.Location = new Point(
                        host.Location.X + (host.Width / 2) - (propForm.Width / 2),
                        host.Location.Y + (host.Height / 2) - (propForm.Height / 2));
                }

                propForm.Show(host);
                this.mp_PropertyButtonDialog = propForm;
            }
            else
            {
                // If the dialog is already open for this node just bring it up
                if (this.mp_PropertyButtonDialog.Tag == VoiceNode.Tag)
                {
                    // Focus on this window
                    this.mp_PropertyButtonDialog.BringToFront();
                    propForm.Dispose();
                }
                else
                {
                    // Replace the dialog and move to the new location
                    // change to the new node
                    this.lastDialogLocation = this.mp_PropertyButtonDialog.Location;
                    

                    // For a different effect, the open window is closed and replaced by the new
                    // form at the previous window's position.
                    this.mp_PropertyButtonDialog.Close();
                    this.mp_PropertyButtonDialog = null;

                    Form host = JF.UN.eac();

                    this.mp_PropertyButtonDialog = propForm;
                    this.mp_PropertyButtonDialog.Tag = VoiceNode.Tag;

                    if (Point.Empty != this.lastDialogLocation)
                    {
                        this.mp_PropertyButtonDialog.StartPosition
                        = FormStartPosition.Manual;
                        this.mp_PropertyButtonDialog.Location = this.lastDialogLocation;
                    }
                    else
                    {
                        this.mp_PropertyButtonDialog.StartPosition
                        = FormStartPosition.Manual;
                        this.mp_PropertyButtonDialog.Location = new Point(
                            host.Location.X + (host.Width / 2) - (this.mp_PropertyButtonDialog.Width / 2),
                            host.Location.Y + (host.Height / 2) - (this.mp_PropertyButtonDialog.Height / 2));
                    }

                    this.mp_PropertyButtonDialog.Show(host);
                }
            }
        }

        private bool EffectNodeActivated(object sender, YZ VoiceNode, bool Show)
        {
            this.ShowPropertyDialog(VoiceNode);
            return true;
        }
        /// <summary>
        /// Compares each child's Tag with data using ==, handles only the first match and then
        /// leaves both loops; nothing happens when no child matches.
        /// </summary>
        private void EffectToggled(object sender, object data)
        {
            bool DataFound = false;
            foreach (YZ group in mp_TreeView.UN)
            {
                foreach (YZ child in group.Nodes)
                {
                    if (child.Tag == data)
                    {
                        // Toggle the setting
                        child.Checked = !child.Checked;
                        // Refresh to draw the check
                        this.Refresh();

                        // If the dialog is open for another property
                        // close it
                        if (null != this.mp_PropertyButtonDialog)
                        {
                            if (!this.mp_PropertyButtonDialog.IsDisposed)
                            {
                                // A window showing the toggled effect itself stays open.
                                if (this.mp_PropertyButtonDialog.Tag != child.Tag)
                                {
                                    this.mp_PropertyButtonDialog.Close();
                                }
                            }
                        }

                        // Save the setting
                        EffectType Effect = (EffectType)child.Tag;
                        // The Tag is unboxed as EffectType, and the newly flipped Checked value is
                        // what gets saved.
                        JF.UN.UN(Effect, child.Checked);

                        DataFound = true;
                    }
                    if (DataFound)
                    {
                        break;
                    }
                }

                if (DataFound)
                {
                    break;
                }
            }
        }

        private void ToggleNode(YZ Node)
        {
            // Toggle the Node
            Node.Checked = !Node.Checked;
            this.Refresh();
        }
        /// <summary>
        /// Reloads with an empty search string, whatever text is in the search box.
        /// </summary>
        public void UN()
        {
            QO.UN.UN(this.mp_TreeView, this.board, string.Empty);
            this.mp_TreeView.TN();
            this.mp_TreeView.Refresh();
        }

        private void SearchTextChanged(object sender, EventArgs e)
        {
            QO.UN.UN(this.mp_TreeView, this.board, this.mp_TreeViewSearch.Text);
            this.mp_TreeView.TN();
            this.mp_TreeView.Refresh();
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
