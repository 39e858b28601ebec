/*
 * Asks the user to confirm downloading the pack that a background item belongs to, after the
 * caller sets Item. The Load handler titles the form with the item's name and builds a description
 * whose last paragraph depends on whether the pack is free, premium and paid, or premium and
 * unpaid. The purchase button shows only in the last case. OK and Cancel close the form with the
 * matching DialogResult, while Purchase closes it and starts the purchase flow through NSY.MY for
 * the pack.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalriDor.Security.Client.Helpers;
using ZalriDor.VoiceMorph;

namespace A
{
    public class SB : Form
    {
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

        private IContainer components;
        private Label m_LabelTitle;
        private Label m_LabelDescription;
        private FlatButton m_ButtonOK;
        private FlatButton m_ButtonCancel;
        private FlatButton m_ButtonPurchase;

        public SB()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Item must be set and GetCategory must return a category for its ProductID, since both
        /// are dereferenced without checks.
        /// </summary>
        private void SB_Load(object sender, EventArgs e)
        {
            BackgroundCategory pack = BackgroundManager.Instance.GetCategory(Item.ProductID);
            string title = String.Format(MorphVOXPro.MyResources.DOWNLOAD_PACK_TITLE, Item.GetLocalizedName());
            this.Text = title;
            string description = String.Format(MorphVOXPro.MyResources.DOWNLOAD_PACK_DESC, pack.Name);
            description += Environment.NewLine;
            description += Environment.NewLine;
            if (pack.RequiresPurchase)
            {
                if (NSY.MY(pack.ID).Status != PSY.Purchased)
                {
                    m_ButtonPurchase.Visible = true;
                    description += String.Format(MorphVOXPro.MyResources.DOWNLOAD_PACK_PREMIUM, Item.GetLocalizedName());
                }
                else
                {
                    m_ButtonPurchase.Visible = false;
                    description += String.Format(MorphVOXPro.MyResources.DOWNLOAD_PACK_PREMIUM_PAID, Item.GetLocalizedName());
                }
            }
            else
            {
                m_ButtonPurchase.Visible = false;
                description += String.Format(MorphVOXPro.MyResources.DOWNLOAD_PACK_FREE, pack.Name);
            }
            m_LabelTitle.Text = Item.GetLocalizedName();
            m_LabelDescription.Text = description;
        }

        /// <summary>
        /// No DialogResult is set here, so the modal caller sees Cancel, as Form.Close reports for
        /// a dialog closed with None.
        /// </summary>
        private void OnPurchaseClick(object sender, EventArgs e)
        {
            Close();
            BackgroundCategory pack = BackgroundManager.Instance.GetCategory(Item.ProductID);
            NSY.MY(this, pack.Name, pack.ID, KD.UN(59854));
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The OK button has no DialogResult in its settings, so this handler sets it before
        /// closing.
        /// </summary>
        private void OnOKClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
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

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SB));
            this.m_LabelTitle = new Label();
            this.m_LabelDescription = new Label();
            this.m_ButtonOK = new FlatButton();
            this.m_ButtonCancel = new FlatButton();
            this.m_ButtonPurchase = new FlatButton();
            this.SuspendLayout();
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
            // m_ButtonOK
            // 
            resources.ApplyResources(this.m_ButtonOK, KD.UN(47483));
            this.m_ButtonOK.BorderColor = Color.FromArgb(80, 80, 80);
            this.m_ButtonOK.BorderRoundSize = 3;
            this.m_ButtonOK.BorderThickness = 2;
            this.m_ButtonOK.CheckBoxMode = false;
            this.m_ButtonOK.Checked = false;
            this.m_ButtonOK.ForeColor = Color.Silver;
            this.m_ButtonOK.HighlightColor = Color.FromArgb(50, 75, 100);
            this.m_ButtonOK.Name = KD.UN(47483);
            this.m_ButtonOK.PrimaryImage = null;
            this.m_ButtonOK.SecondaryImage = null;
            this.m_ButtonOK.UseVisualStyleBackColor = true;
            this.m_ButtonOK.Click += new EventHandler(this.OnOKClick);
            // 
            // m_ButtonCancel
            // 
            resources.ApplyResources(this.m_ButtonCancel, KD.UN(223));
            this.m_ButtonCancel.BorderColor = Color.FromArgb(80, 80, 80);
            this.m_ButtonCancel.BorderRoundSize = 3;
            this.m_ButtonCancel.BorderThickness = 2;
            this.m_ButtonCancel.CheckBoxMode = false;
            this.m_ButtonCancel.Checked = false;
            this.m_ButtonCancel.DialogResult = DialogResult.Cancel;
            this.m_ButtonCancel.ForeColor = Color.Silver;
            this.m_ButtonCancel.HighlightColor = Color.FromArgb(50, 75, 100);
            this.m_ButtonCancel.Name = KD.UN(223);
            this.m_ButtonCancel.PrimaryImage = null;
            this.m_ButtonCancel.SecondaryImage = null;
            this.m_ButtonCancel.UseVisualStyleBackColor = true;
            this.m_ButtonCancel.Click += new EventHandler(this.OnCancelClick);
            // 
            // m_ButtonPurchase
            // 
            resources.ApplyResources(this.m_ButtonPurchase, KD.UN(30672));
            this.m_ButtonPurchase.BorderColor = Color.FromArgb(192, 0, 0);
            this.m_ButtonPurchase.BorderRoundSize = 3;
            this.m_ButtonPurchase.BorderThickness = 3;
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
            // SB
            // 
            this.AcceptButton = this.m_ButtonOK;
            resources.ApplyResources(this, KD.UN(466));
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.CancelButton = this.m_ButtonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.m_ButtonPurchase);
            this.Controls.Add(this.m_ButtonCancel);
            this.Controls.Add(this.m_ButtonOK);
            this.Controls.Add(this.m_LabelDescription);
            this.Controls.Add(this.m_LabelTitle);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = KD.UN(59861);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.SB_Load);
            this.ResumeLayout(false);
        }
    }
}
