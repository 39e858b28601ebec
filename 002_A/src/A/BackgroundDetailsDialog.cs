/*
 * Shows a background item's name, image and description, with up to two actions whose meaning
 * depends on the item's ProductID. ProductID 0 gives edit and delete, -1 hides both buttons, and
 * any other value gives purchase plus download or delete for the item's pack. The caller sets Item
 * and ItemImage before showing the form, because the Load handler reads them. Each action handler
 * closes this form first and then works through the BackgroundsPage passed to the constructor,
 * BackgroundManager, NSY and ProductInstaller.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.Security.Client.Helpers;
using ZalriDor.VoiceMorph;
using System.IO;

namespace A
{
    public class BackgroundDetailsDialog : Form
    {
        /// <summary>
        /// Parent page that the action handlers call back into after this form closes.
        /// </summary>
        private BackgroundsPage m_Browser;
        private BackgroundItem m_DownloadableItem;
        public BackgroundItem Item
        {
            get
            {
                return m_DownloadableItem;
            }

            set
            {
                m_DownloadableItem = value;
            }
        }
        private Image m_ItemImage;
        public Image ItemImage
        {
            get
            {
                return m_ItemImage;
            }
            set
            {
                m_ItemImage = value;
            }
        }

        private IContainer components;
        private FlatButton m_ButtonClose;
        private Label m_LabelTitle;
        private Label m_LabelDescription;
        private FlatButton m_ButtonAction2;
        private FlatButton m_ButtonPurchase;
        private PictureBox m_PictureBoxItemImage;

        public BackgroundDetailsDialog(BackgroundsPage p_Parent)
        {
            m_Browser = p_Parent;
            InitializeComponent();
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The pack is looked up and its Name formatted into the text for every ProductID,
        /// including 0 and -1, so GetCategory has to return a category in those cases too.
        /// </summary>
        private void UI_Load(object sender, EventArgs e)
        {
            // This description text is replaced at the end of the method by the longer built-up
            // description.
            m_LabelTitle.Text = Item.GetLocalizedName();
            m_LabelDescription.Text = Item.GetLocalizedDescription();
            m_PictureBoxItemImage.Image = ItemImage;
            BackgroundCategory pack = BackgroundManager.Instance.GetCategory(Item.ProductID);
            string description = Item.GetLocalizedDescription();
            description += Environment.NewLine;
            description += Environment.NewLine;
            description += String.Format(MorphVOXPro.MyResources.PACK_PART_OF, pack.Name);
            description += Environment.NewLine;
            description += Environment.NewLine;
            if (Item.ProductID == 0)
            {
                m_ButtonPurchase.Text = MorphVOXPro.MyResources.EDIT;
                m_ButtonAction2.Text = MorphVOXPro.MyResources.DELETE;
            }
            else if (-1 == Item.ProductID)
            {
                m_ButtonPurchase.Visible = false;
                m_ButtonAction2.Visible = false;

            }
            else
            {
                // The purchase button shows only for a pack that requires purchase and whose
                // NSY.MY status is not Purchased; the text gains a matching line either way.
                if (pack.RequiresPurchase)
                {
                    if (NSY.MY(pack.ID).Status != PSY.Purchased)
                    {
                        m_ButtonPurchase.Visible = true;
                        description += MorphVOXPro.MyResources.PACK_CAN_PURCHASE;
                    }
                    else
                    {
                        m_ButtonPurchase.Visible = false;
                        description += MorphVOXPro.MyResources.PACK_YOU_PURCHASED;
                    }
                }
                else
                {
                    m_ButtonPurchase.Visible = false;
                }

                // A pack that is not loaded relabels the second button as download; a loaded pack
                // keeps the text from resources.
                if (!pack.Loaded)
                {
                    m_ButtonAction2.Text = MorphVOXPro.MyResources.DOWNLOAD;
                }
            }

            m_LabelDescription.Text = description;
        }

        /// <summary>
        /// ProductID 0 goes to the parent's edz with the item. Other IDs open the purchase flow for
        /// the item's pack through NSY.MY.
        /// </summary>
        private void OnPurchaseClick(object sender, EventArgs e)
        {
            Close();
            if (Item.ProductID == 0)
            {
                m_Browser.edz(Item);
            }
            else
            {
                BackgroundCategory pack = BackgroundManager.Instance.GetCategory(Item.ProductID);
                NSY.MY(this, pack.Name, pack.ID, KD.UN(59854));
            }
        }

        private void OnAction2Click(object sender, EventArgs e)
        {
            Close();
            // Loaded items are deleted after a Yes confirmation. ProductID 0 removes only the
            // item's XML file under its Directory, and any other ID except -1 removes the whole
            // pack file. Unloaded items go to the parent's SY instead.
            if (Item.Loaded)
            {
                if (Item.ProductID == 0)
                {
                    // delete item
                    String question = String.Format(MorphVOXPro.MyResources.DELETE_ITEM, Item.GetLocalizedName());
                    DialogResult result = MessageBoxForm.UN(this, question, MorphVOXPro.MyResources.DELETE_ITEM_TITLE, MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        ProductInstaller.UN(UninstallKind.MN, Item.ProductID, Item.ProductName, Path.Combine(Item.Directory, Item.XmlFileName));
                        m_Browser.MY();
                    }
                }
                else if (-1 != Item.ProductID)
                {
                    // delete pack
                    BackgroundCategory pack = BackgroundManager.Instance.GetCategory(Item.ProductID);
                    String question = String.Format(MorphVOXPro.MyResources.DELETE_PACK, pack.Name);
                    DialogResult result = MessageBoxForm.UN(this, question, MorphVOXPro.MyResources.DELETE_PACK_TITLE, MessageBoxButtons.YesNo);
                    if (result == DialogResult.Yes)
                    {
                        // The parent's KY runs before the pack is uninstalled and its MY after;
                        // the single-item branch calls only MY.
                        m_Browser.KY();
                        ProductInstaller.UN(UninstallKind.MN, pack.ID, pack.Name, pack.PackFile);
                        m_Browser.MY();
                    }
                }
            }
            else
            {
                bool downloadStarted = m_Browser.SY(Item);
            }
        }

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

        /// <summary>
        /// ControlBox is off and no CancelButton is set, so the close button, which is also the
        /// AcceptButton, is the plain way to dismiss the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BackgroundDetailsDialog));
            this.m_ButtonClose = new FlatButton();
            this.m_LabelTitle = new Label();
            this.m_LabelDescription = new Label();
            this.m_ButtonAction2 = new FlatButton();
            this.m_ButtonPurchase = new FlatButton();
            this.m_PictureBoxItemImage = new PictureBox();
            ((ISupportInitialize)this.m_PictureBoxItemImage).BeginInit();
            this.SuspendLayout();
            // 
            // m_ButtonClose
            // 
            resources.ApplyResources(this.m_ButtonClose, KD.UN(7718));
            this.m_ButtonClose.BorderColor = Color.FromArgb(80, 80, 80);
            this.m_ButtonClose.BorderRoundSize = 3;
            this.m_ButtonClose.BorderThickness = 2;
            this.m_ButtonClose.CheckBoxMode = false;
            this.m_ButtonClose.Checked = false;
            this.m_ButtonClose.ForeColor = Color.Silver;
            this.m_ButtonClose.HighlightColor = Color.FromArgb(50, 75, 100);
            this.m_ButtonClose.Name = KD.UN(7718);
            this.m_ButtonClose.PrimaryImage = null;
            this.m_ButtonClose.SecondaryImage = null;
            this.m_ButtonClose.UseVisualStyleBackColor = true;
            this.m_ButtonClose.Click += new EventHandler(this.OnCloseClick);
            // 
            // m_LabelTitle
            // 
            resources.ApplyResources(this.m_LabelTitle, KD.UN(47468));
            this.m_LabelTitle.ForeColor = Color.White;
            this.m_LabelTitle.Name = KD.UN(47468);
            // 
            // m_LabelDescription
            // 
            resources.ApplyResources(this.m_LabelDescription, KD.UN(403));
            this.m_LabelDescription.ForeColor = Color.White;
            this.m_LabelDescription.Name = KD.UN(403);
            // 
            // m_ButtonAction2
            // 
            resources.ApplyResources(this.m_ButtonAction2, KD.UN(47554));
            this.m_ButtonAction2.BorderColor = Color.FromArgb(80, 80, 80);
            this.m_ButtonAction2.BorderRoundSize = 3;
            this.m_ButtonAction2.BorderThickness = 2;
            this.m_ButtonAction2.CheckBoxMode = false;
            this.m_ButtonAction2.Checked = false;
            this.m_ButtonAction2.ForeColor = Color.Silver;
            this.m_ButtonAction2.HighlightColor = Color.FromArgb(50, 75, 100);
            this.m_ButtonAction2.Name = KD.UN(47554);
            this.m_ButtonAction2.PrimaryImage = null;
            this.m_ButtonAction2.SecondaryImage = null;
            this.m_ButtonAction2.UseVisualStyleBackColor = true;
            this.m_ButtonAction2.Click += new EventHandler(this.OnAction2Click);
            // 
            // m_ButtonPurchase
            // 
            resources.ApplyResources(this.m_ButtonPurchase, KD.UN(30672));
            this.m_ButtonPurchase.BorderColor = Color.FromArgb(192, 0, 0);
            this.m_ButtonPurchase.BorderRoundSize = 3;
            this.m_ButtonPurchase.BorderThickness = 2;
            this.m_ButtonPurchase.CheckBoxMode = false;
            this.m_ButtonPurchase.Checked = false;
            this.m_ButtonPurchase.ForeColor = Color.Red;
            this.m_ButtonPurchase.HighlightColor = Color.FromArgb(50, 75, 100);
            this.m_ButtonPurchase.Name = KD.UN(30672);
            this.m_ButtonPurchase.PrimaryImage = null;
            this.m_ButtonPurchase.SecondaryImage = null;
            this.m_ButtonPurchase.UseVisualStyleBackColor = true;
            this.m_ButtonPurchase.Click += new EventHandler(this.OnPurchaseClick);
            // 
            // m_PictureBoxItemImage
            // 
            resources.ApplyResources(this.m_PictureBoxItemImage, KD.UN(47535));
            this.m_PictureBoxItemImage.Name = KD.UN(47535);
            this.m_PictureBoxItemImage.TabStop = false;
            // 
            // UI
            // 
            this.AcceptButton = this.m_ButtonClose;
            resources.ApplyResources(this, KD.UN(466));
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.ControlBox = false;
            this.Controls.Add(this.m_PictureBoxItemImage);
            this.Controls.Add(this.m_ButtonPurchase);
            this.Controls.Add(this.m_ButtonAction2);
            this.Controls.Add(this.m_LabelDescription);
            this.Controls.Add(this.m_LabelTitle);
            this.Controls.Add(this.m_ButtonClose);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = KD.UN(59884);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Load += new EventHandler(this.UI_Load);
            ((ISupportInitialize)this.m_PictureBoxItemImage).EndInit();
            this.ResumeLayout(false);
        }
    }
}
