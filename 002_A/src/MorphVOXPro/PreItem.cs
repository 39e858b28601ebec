/*
 * Detail window for one preset item, opened over the PresetBox that carries out the follow-up
 * actions. Load fills in the name, image and description, and sets up the two action buttons from
 * the item's ProductID and its subscription state. Each action button first closes the window,
 * then either hands the item back to the box (to edit, download or reset after a delete) or starts
 * a purchase prompt. Item and ItemImage must be set before the form is shown, because Load reads
 * them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.VoiceMorph;

namespace MorphVOXPro
{
    public class PreItem : Form
    {
        /// <summary>
        /// Box that receives the edit, download and reset calls after this window closes.
        /// </summary>
        PresetBox _box;
        PresetItem _item;
        Image _itemImage;
        public PreItem(PresetBox box)
        {
            _box = box;
            InitializeComponent();
        }

        public PresetItem Item
        {
            get { return _item; }
            set { _item = value; }
        }

        public Image ItemImage
        {
            get { return _itemImage; }
            set { _itemImage = value; }
        }

        private void OnCancel(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds the description in this order: the item text, a blank line, the formatted pack
        /// line, another blank line, and, only for items that can be bought, a purchase-status
        /// line. For example, description "Deep" in pack "Heroes" yields Deep, a blank line, the
        /// PACK_PART_OF text naming Heroes, a blank line, then either PACK_CAN_PURCHASE or
        /// PACK_YOU_PURCHASED.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            _name.Text = this.Item.Name();
            _image.Image = this.ItemImage;
            PackInfo sub = Utilities.Products.GetSubscriptionModalities(this.Item);
            string desc = this.Item.Description();
            
            desc += Environment.NewLine;
            desc += Environment.NewLine;

            desc += string.Format(Properties.Resources.PACK_PART_OF, sub.DisplayName());
            desc += Environment.NewLine;
            desc += Environment.NewLine;

            // ProductID -1 turns the two buttons into Edit and Delete, and ProductID 1 hides both.
            // Any other value shows the buy button only while the subscription can be bought and
            // is not yet Subscribed.
            if (-1 == this.Item.ProductID)
            {
                _buyButton.Text = Properties.Resources.EDIT;
                _downloadButton.Text = Properties.Resources.DELETE;
            }
            else if (1 == this.Item.ProductID)
            {
                _buyButton.Visible = false;
                _downloadButton.Visible = false;
            }
            else
            {
                if (sub.CanSubscribe)
                {
                    if (ProductStore.GetProduct(sub.SubscriptionID).Status != IAPProductStatus.Subscribed)
                    {
                        _buyButton.Visible = true;
                        desc += Properties.Resources.PACK_CAN_PURCHASE;
                    }
                    else
                    {
                        _buyButton.Visible = false;
                        desc += Properties.Resources.PACK_YOU_PURCHASED;
                    }
                }
                else
                {
                    _buyButton.Visible = false;
                }
                // Unloaded items relabel the second button Download. Loaded ones keep its designer
                // text, and a click then takes the delete branch.
                if (false == this.Item.Loaded)
                {
                    _downloadButton.Text = Properties.Resources.DOWNLOAD;
                }
            }
            _desc.Text = desc;
        }

        /// <summary>
        /// Closes first. For ProductID -1 it asks the box to edit the item; otherwise it looks up
        /// the item's subscription again and opens the purchase prompt, owned by this form.
        /// </summary>
        private void OnBuyClicked(object sender, EventArgs e)
        {
            this.Close();

            if (-1 == this.Item.ProductID)
            {
                _box.OnEdit(this.Item);
            }
            else
            {
                PackInfo sub = Utilities.Products.GetSubscriptionModalities(this.Item);
                ProductStore.PromptToPurchase(this, sub.SubscriptionID, sub.SubscriptionName, Properties.Resources.SUBSCRIPTION_PURCHASE_DESC);
            }
        }

        /// <summary>
        /// A loaded item is offered for deletion behind a Yes/No confirmation, and an unloaded one
        /// is passed to the box to download.
        /// </summary>
        private void OnDownloadClicked(object sender, EventArgs e)
        {
            this.Close();
            if (this.Item.Loaded)
            {
                // ProductID -1 deletes only this preset's own file. Any ID other than -1 or 1
                // deletes the whole subscription pack, which is why that confirmation names the
                // pack rather than the item.
                if (-1 == this.Item.ProductID)
                {
                    string query = string.Format(Properties.Resources.DELETE_ITEM, this.Item.Name());
                    if (DialogResult.Yes == SkinnedMessageBox.Show(this, query, Properties.Resources.DELETE_ITEM_TITLE, MessageBoxButtons.YesNo))
                    {
                        VoiceFiles.DeleteVoice(VoiceType.Pack, this.Item.ProductID, this.Item.PresetName, this.Item.PresetFile);
                        _box.OnReset();
                    }
                }
                else if (1 != this.Item.ProductID)
                {
                    PackInfo sub = Utilities.Products.GetSubscriptionModalities(this.Item);
                    if (sub != null)
                    {
                        string query = string.Format(Properties.Resources.DELETE_PACK, sub.SubscriptionName);
                        if (DialogResult.Yes == SkinnedMessageBox.Show(this, query, Properties.Resources.DELETE_PACK_TITLE, MessageBoxButtons.YesNo))
                        {
                            VoiceFiles.DeleteVoice(VoiceType.Pack, sub.SubscriptionID, sub.SubscriptionName, sub.PackFile);
                            // The box is reset only after a confirmed delete; answering No changes
                            // nothing.
                            _box.OnReset();
                        }
                    }
                }

            }
            else
            {
                _box.OnDownloadItem(this.Item);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreItem));
            this._okButton = new NavButton();
            this._name = new System.Windows.Forms.Label();
            this._desc = new System.Windows.Forms.Label();
            this._downloadButton = new NavButton();
            this._buyButton = new NavButton();
            this._image = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._image)).BeginInit();
            this.SuspendLayout();
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this._okButton.BorderRoundSize = 3;
            this._okButton.BorderThickness = 2;
            this._okButton.CheckBoxMode = false;
            this._okButton.Checked = false;
            this._okButton.ForeColor = System.Drawing.Color.Silver;
            this._okButton.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(75)))), ((int)(((byte)(100)))));
            this._okButton.Name = "_okButton";
            this._okButton.PrimaryImage = null;
            this._okButton.SecondaryImage = null;
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OnCancel);
            // 
            // _name
            // 
            resources.ApplyResources(this._name, "_name");
            this._name.ForeColor = System.Drawing.Color.White;
            this._name.Name = "_name";
            // 
            // _desc
            // 
            resources.ApplyResources(this._desc, "_desc");
            this._desc.ForeColor = System.Drawing.Color.White;
            this._desc.Name = "_desc";
            // 
            // _downloadButton
            // 
            resources.ApplyResources(this._downloadButton, "_downloadButton");
            this._downloadButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this._downloadButton.BorderRoundSize = 3;
            this._downloadButton.BorderThickness = 2;
            this._downloadButton.CheckBoxMode = false;
            this._downloadButton.Checked = false;
            this._downloadButton.ForeColor = System.Drawing.Color.Silver;
            this._downloadButton.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(75)))), ((int)(((byte)(100)))));
            this._downloadButton.Name = "_downloadButton";
            this._downloadButton.PrimaryImage = null;
            this._downloadButton.SecondaryImage = null;
            this._downloadButton.UseVisualStyleBackColor = true;
            this._downloadButton.Click += new System.EventHandler(this.OnDownloadClicked);
            // 
            // _buyButton
            // 
            resources.ApplyResources(this._buyButton, "_buyButton");
            this._buyButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._buyButton.BorderRoundSize = 3;
            this._buyButton.BorderThickness = 2;
            this._buyButton.CheckBoxMode = false;
            this._buyButton.Checked = false;
            this._buyButton.ForeColor = System.Drawing.Color.Red;
            this._buyButton.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(75)))), ((int)(((byte)(100)))));
            this._buyButton.Name = "_buyButton";
            this._buyButton.PrimaryImage = null;
            this._buyButton.SecondaryImage = null;
            this._buyButton.UseVisualStyleBackColor = true;
            this._buyButton.Click += new System.EventHandler(this.OnBuyClicked);
            // 
            // _image
            // 
            resources.ApplyResources(this._image, "_image");
            this._image.Name = "_image";
            this._image.TabStop = false;
            // 
            // PreItem
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ControlBox = false;
            this.Controls.Add(this._image);
            this.Controls.Add(this._buyButton);
            this.Controls.Add(this._downloadButton);
            this.Controls.Add(this._desc);
            this.Controls.Add(this._name);
            this.Controls.Add(this._okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "PreItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this._image)).EndInit();
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        System.ComponentModel.IContainer components;
        NavButton _okButton;
        System.Windows.Forms.Label _name;
        System.Windows.Forms.Label _desc;
        NavButton _downloadButton;
        NavButton _buyButton;
        System.Windows.Forms.PictureBox _image;

    }
}
