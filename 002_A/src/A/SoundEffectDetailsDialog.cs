/*
 * Shows one sound effect's name, image and description, and offers actions that depend on the
 * item's SetId, its pack and whether it is loaded. SFXItem and ItemImage are read when the form
 * loads, so they must be set before it is shown. The SoundEffectsPage given to the constructor is
 * kept for the click handlers. Each handler closes the dialog first and then does one of these:
 * hands the item to library.YY, starts a pack purchase through NSY.MY, deletes a user item, or
 * uninstalls the item's pack after a yes/no confirmation.
 */
using System;
using ZalriDor.Security.Client.Helpers;


using System.ComponentModel;


using System.Windows.Forms;

using System.Drawing;

namespace A

{
    public class SoundEffectDetailsDialog : Form

    {

        /// <summary>
        /// The page passed to the constructor. The action and delete handlers call its YY and WY
        /// members after this dialog has closed.
        /// </summary>
        SoundEffectsPage library;

        SoundEffect sfxItem;

        public SoundEffect SFXItem

        {

            get { return sfxItem; }

            set { sfxItem = value; }

        }

        Image itemImage;

        public Image ItemImage

        {

            get { return itemImage; }

            set { itemImage = value; }

        }

        /// <summary>
        /// InitializeComponent runs after the library is stored. No item data is read until Load.
        /// </summary>
        public SoundEffectDetailsDialog(SoundEffectsPage library)

        {

            this.library = library;

            InitializeComponent();

        }

        private void closeButton_Click(Object sender, EventArgs e)

        {

            Close();

        }

        /// <summary>
        /// Fills the view. SetId -1 allows edit and delete, 1 hides both buttons, and any other
        /// value is treated as a pack item. In that case pack is used without a null check.
        /// </summary>
        private void ZZ_Load(Object sender, EventArgs e)

        {

            titleLabel.Text = SFXItem.Name;

            descriptionLabel.Text = SFXItem.Description;

            itemPictureBox.Image = ItemImage;

            // The label text set above is replaced at the end of this method by this longer text.
            // It adds two blank lines, then an optional pack line, then purchase text for hidden
            // packs.
            String description = SFXItem.Description;

            description += Environment.NewLine;

            description += Environment.NewLine;

            SoundEffectPack pack = SfxManager.Instance.GetSetForEffect(SFXItem);

            if (pack != null)

            {

                description += String.Format(MorphVOXPro.MyResources.PACK_PART_OF, pack.Name);

                description += Environment.NewLine;

                description += Environment.NewLine;

            }

            if (-1 == SFXItem.SetId)

            {

                actionButton.Text = MorphVOXPro.MyResources.EDIT;

                deleteButton.Text = MorphVOXPro.MyResources.DELETE;

            }

            else if (1 == SFXItem.SetId)

            {

                actionButton.Visible = false;

                deleteButton.Visible = false;

            }

            else

            {

                // Purchase state here is decided by pack.IsHidden, while QZ decides it by
                // pack.IsProtected.
                if (pack.IsHidden)

                {

                    if (NSY.MY(pack.PackId).Status !=

                        PSY.US_IN_STORE)

                    {

                        actionButton.Visible = true;

                        description += MorphVOXPro.MyResources.PACK_CAN_PURCHASE;

                    }

                    else

                    {

                        actionButton.Visible = false;

                        description += MorphVOXPro.MyResources.PACK_YOU_PURCHASED;

                    }

                }

                else

                {

                    actionButton.Visible = false;

                }

                // The caption follows pack.Loaded, while deleteButton_Click branches on
                // SFXItem.Loaded.
                if (!pack.Loaded)

                {

                    deleteButton.Text = MorphVOXPro.MyResources.DOWNLOAD;

                }

            }

            descriptionLabel.Text = description;

        }

        /// <summary>
        /// Closes first, then for SetId -1 edits the item, otherwise starts the pack purchase.
        /// </summary>
        private void actionButton_Click(Object sender, EventArgs e)

        {

            Close();

            if (-1 == SFXItem.SetId)

            {

                // SetId is -1 in this branch, so FindSet is always called with -1.
                library.YY(SfxManager.Instance.FindSet(SFXItem.SetId));

            }

            else

            {

                SoundEffectPack pack = SfxManager.Instance.GetSetForEffect(SFXItem);

                NSY.MY(this, pack.Name, pack.PackId, pack.Version.ToString());

            }

        }

        /// <summary>
        /// Loaded -1 items are deleted after a yes; loaded pack items remove the whole pack after a
        /// yes. Unloaded items go to library.YY instead, and a loaded item with SetId 1 does nothing.
        /// </summary>
        private void deleteButton_Click(Object sender, EventArgs e)

        {

            Close();

            if (SFXItem.Loaded)

            {

                if (-1 == SFXItem.SetId)

                {

                    String message = String.Format(MorphVOXPro.MyResources.DELETE_ITEM,

                        SFXItem.GetLocalizedName());

                    // Any answer other than Yes leaves the item untouched, and the dialog has
                    // already closed.
                    if (DialogResult.Yes ==

                        MessageBoxForm.UN(this, message, MorphVOXPro.MyResources.DELETE_ITEM_TITLE, MessageBoxButtons.YesNo))

                    {

                        // The removal is done by a SoundEffectPackFile built with null. RaiseGH is
                        // raised only after RemoveEffect returns.
                        SoundEffectPackFile deleter = new SoundEffectPackFile(null);

                        deleter.RemoveEffect(SFXItem);

                        EventHub.Instance.RaiseGH();

                        return;

                    }

                }

                else if (1 != SFXItem.SetId)

                {

                    SoundEffectPack pack = SfxManager.Instance.GetSetForEffect(SFXItem);

                    String message = String.Format(MorphVOXPro.MyResources.DELETE_PACK, pack.Name);

                    if (DialogResult.Yes ==

                        MessageBoxForm.UN(this, message, MorphVOXPro.MyResources.DELETE_PACK_TITLE, MessageBoxButtons.YesNo))

                    {

                        // library.WY is called before ProductInstaller.UN receives the pack's id,
                        // name and file path.
                        library.WY();

                        ProductInstaller.UN(UninstallKind.CN, pack.PackId, pack.Name, pack.GetFilePath());

                        return;

                    }

                }

            }

            else

            {

                library.YY(SFXItem);

            }

        }

        private IContainer components;

        private Label titleLabel;

        private Label descriptionLabel;

        private PictureBox itemPictureBox;

        private FlatButton actionButton;

        private FlatButton deleteButton;

        private FlatButton closeButton;

        protected override void Dispose(Boolean disposing)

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

        private void InitializeComponent()

        {

            System.ComponentModel.ComponentResourceManager resources =

                new System.ComponentModel.ComponentResourceManager(typeof(SoundEffectDetailsDialog));

            this.titleLabel = new System.Windows.Forms.Label();

            this.descriptionLabel = new System.Windows.Forms.Label();

            this.itemPictureBox = new System.Windows.Forms.PictureBox();

            this.actionButton = new FlatButton();

            this.deleteButton = new FlatButton();

            this.closeButton = new FlatButton();

            ((System.ComponentModel.ISupportInitialize)(this.itemPictureBox)).BeginInit();

            this.SuspendLayout();

            resources.ApplyResources(this.titleLabel, SJ.MY(48606));

            this.titleLabel.ForeColor = System.Drawing.Color.White;

            this.titleLabel.Name = SJ.MY(48606);

            resources.ApplyResources(this.descriptionLabel, SJ.MY(290));

            this.descriptionLabel.ForeColor = System.Drawing.Color.White;

            this.descriptionLabel.Name = SJ.MY(290);

            resources.ApplyResources(this.itemPictureBox, SJ.MY(48673));

            this.itemPictureBox.Name = SJ.MY(48673);

            this.itemPictureBox.TabStop = false;

            resources.ApplyResources(this.actionButton, SJ.MY(31980));

            this.actionButton.BackColor = System.Drawing.Color.FromArgb(((byte)(20)), ((byte)(20)), ((byte)(20)));

            this.actionButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(0)), ((byte)(0)));

            this.actionButton.BorderRoundSize = 3;

            this.actionButton.BorderThickness = 3;

            this.actionButton.CheckBoxMode = false;

            this.actionButton.Checked = false;

            this.actionButton.ForeColor = System.Drawing.Color.Red;

            this.actionButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));

            this.actionButton.Name = SJ.MY(31980);

            this.actionButton.PrimaryImage = null;

            this.actionButton.SecondaryImage = null;

            this.actionButton.UseVisualStyleBackColor = false;

            this.actionButton.Click += new System.EventHandler(this.actionButton_Click);

            resources.ApplyResources(this.deleteButton, SJ.MY(48692));

            this.deleteButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));

            this.deleteButton.BorderRoundSize = 3;

            this.deleteButton.BorderThickness = 2;

            this.deleteButton.CheckBoxMode = false;

            this.deleteButton.Checked = false;

            this.deleteButton.ForeColor = System.Drawing.Color.Silver;

            this.deleteButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));

            this.deleteButton.Name = SJ.MY(48692);

            this.deleteButton.PrimaryImage = null;

            this.deleteButton.SecondaryImage = null;

            this.deleteButton.UseVisualStyleBackColor = true;

            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);

            resources.ApplyResources(this.closeButton, SJ.MY(7599));

            this.closeButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));

            this.closeButton.BorderRoundSize = 3;

            this.closeButton.BorderThickness = 2;

            this.closeButton.CheckBoxMode = false;

            this.closeButton.Checked = false;

            this.closeButton.ForeColor = System.Drawing.Color.Silver;

            this.closeButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));

            this.closeButton.Name = SJ.MY(7599);

            this.closeButton.PrimaryImage = null;

            this.closeButton.SecondaryImage = null;

            this.closeButton.UseVisualStyleBackColor = true;

            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);

            resources.ApplyResources(this, SJ.MY(353));

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.BackColor = System.Drawing.Color.Black;

            this.ControlBox = false;

            this.Controls.Add(this.closeButton);

            this.Controls.Add(this.deleteButton);

            this.Controls.Add(this.actionButton);

            this.Controls.Add(this.itemPictureBox);

            this.Controls.Add(this.descriptionLabel);

            this.Controls.Add(this.titleLabel);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;

            this.Name = SJ.MY(48717);

            this.ShowIcon = false;

            this.ShowInTaskbar = false;

            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;

            this.Load += new System.EventHandler(this.ZZ_Load);

            ((System.ComponentModel.ISupportInitialize)(this.itemPictureBox)).EndInit();

            this.ResumeLayout(false);

        }
    }
}
