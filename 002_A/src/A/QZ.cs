/*
 * Shows a dialog about the pack that holds a sound effect, with download, cancel and, in some
 * cases, buy buttons. SFXItem must be set before the form loads, because the Load handler looks up
 * its pack through SfxManager and reads the pack's members directly. The download and cancel
 * buttons report OK or Cancel through DialogResult. The buy button instead closes the form and
 * hands the pack's name, id and version to NSY.MY.
 */
using System;
using ZalriDor.Security.Client.Helpers;


using System.ComponentModel;


using System.Windows.Forms;

namespace A

{
    public class QZ : Form

    {

        SoundEffect sfxItem;

        public SoundEffect SFXItem

        {

            get { return sfxItem; }

            set { sfxItem = value; }

        }

        private IContainer components;

        private Label titleLabel;

        private Label descriptionLabel;

        private FlatButton buyButton;

        private FlatButton cancelButton;

        private FlatButton downloadButton;

        public QZ()

        {

            InitializeComponent();

        }

        private void QZ_Load(Object sender, EventArgs e)

        {

            SoundEffectPack pack = SfxManager.Instance.GetSetForEffect(SFXItem);

            String title = String.Format(MorphVOXPro.MyResources.DOWNLOAD_PACK_TITLE, SFXItem.Name);

            this.Text = title;

            String description = String.Format(MorphVOXPro.MyResources.DOWNLOAD_PACK_DESC, pack.Name);

            description += Environment.NewLine;

            description += Environment.NewLine;

            // There are three outcomes. A protected pack whose NSY.MY status is anything but
            // PSY.US_IN_STORE shows the buy button and the premium text. A protected pack with
            // that status gets the paid text. An unprotected pack always hides the buy button.
            if (pack.IsProtected)

            {

                if (NSY.MY(pack.PackId).Status !=

                     PSY.US_IN_STORE)

                {

                    buyButton.Visible = true;

                    description += String.Format(MorphVOXPro.MyResources.DOWNLOAD_PACK_PREMIUM, SFXItem.Name);

                }

                else

                {

                    buyButton.Visible = false;

                    description += String.Format(MorphVOXPro.MyResources.DOWNLOAD_PACK_PREMIUM_PAID, SFXItem.Name);

                }

            }

            else

            {

                buyButton.Visible = false;

                description += String.Format(MorphVOXPro.MyResources.DOWNLOAD_PACK_FREE, pack.Name);

            }

            titleLabel.Text = SFXItem.Name;

            descriptionLabel.Text = description;

        }

        private void buyButton_Click(Object sender, EventArgs e)

        {

            // The form is closed first. The pack is then looked up again and passed on.
            Close();

            SoundEffectPack pack = SfxManager.Instance.GetSetForEffect(SFXItem);

            NSY.MY(this, pack.Name, pack.PackId, pack.Version.ToString());

        }

        private void cancelButton_Click(Object sender, EventArgs e)

        {

            DialogResult = DialogResult.Cancel;

            Close();

        }

        private void downloadButton_Click(Object sender, EventArgs e)

        {

            DialogResult = DialogResult.OK;

            Close();

        }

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

                new System.ComponentModel.ComponentResourceManager(typeof(QZ));

            this.titleLabel = new System.Windows.Forms.Label();

            this.descriptionLabel = new System.Windows.Forms.Label();

            this.buyButton = new FlatButton();

            this.cancelButton = new FlatButton();

            this.downloadButton = new FlatButton();

            this.SuspendLayout();

            resources.ApplyResources(this.titleLabel, SJ.MY(48606));

            this.titleLabel.ForeColor = System.Drawing.Color.White;

            this.titleLabel.Name = SJ.MY(48606);

            resources.ApplyResources(this.descriptionLabel, SJ.MY(290));

            this.descriptionLabel.ForeColor = System.Drawing.Color.White;

            this.descriptionLabel.Name = SJ.MY(290);

            resources.ApplyResources(this.buyButton, SJ.MY(31980));

            this.buyButton.BackColor = System.Drawing.Color.FromArgb(((byte)(20)), ((byte)(20)), ((byte)(20)));

            this.buyButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(192)), ((byte)(0)), ((byte)(0)));

            this.buyButton.BorderRoundSize = 3;

            this.buyButton.BorderThickness = 3;

            this.buyButton.CheckBoxMode = false;

            this.buyButton.Checked = false;

            this.buyButton.ForeColor = System.Drawing.Color.Red;

            this.buyButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));

            this.buyButton.Name = SJ.MY(31980);

            this.buyButton.PrimaryImage = null;

            this.buyButton.SecondaryImage = null;

            this.buyButton.UseVisualStyleBackColor = false;

            this.buyButton.Click += new System.EventHandler(this.buyButton_Click);

            resources.ApplyResources(this.cancelButton, SJ.MY(110));

            this.cancelButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));

            this.cancelButton.BorderRoundSize = 3;

            this.cancelButton.BorderThickness = 2;

            this.cancelButton.CheckBoxMode = false;

            this.cancelButton.Checked = false;

            this.cancelButton.ForeColor = System.Drawing.Color.Silver;

            this.cancelButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));

            this.cancelButton.Name = SJ.MY(110);

            this.cancelButton.PrimaryImage = null;

            this.cancelButton.SecondaryImage = null;

            this.cancelButton.UseVisualStyleBackColor = true;

            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);

            resources.ApplyResources(this.downloadButton, SJ.MY(48621));

            this.downloadButton.BorderColor = System.Drawing.Color.FromArgb(((byte)(80)), ((byte)(80)), ((byte)(80)));

            this.downloadButton.BorderRoundSize = 3;

            this.downloadButton.BorderThickness = 2;

            this.downloadButton.CheckBoxMode = false;

            this.downloadButton.Checked = false;

            this.downloadButton.ForeColor = System.Drawing.Color.Silver;

            this.downloadButton.HighlightColor = System.Drawing.Color.FromArgb(((byte)(50)), ((byte)(75)), ((byte)(100)));

            this.downloadButton.Name = SJ.MY(48621);

            this.downloadButton.PrimaryImage = null;

            this.downloadButton.SecondaryImage = null;

            this.downloadButton.UseVisualStyleBackColor = true;

            this.downloadButton.Click += new System.EventHandler(this.downloadButton_Click);

            resources.ApplyResources(this, SJ.MY(353));

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.BackColor = System.Drawing.Color.Black;

            this.ControlBox = false;

            this.Controls.Add(this.downloadButton);

            this.Controls.Add(this.cancelButton);

            this.Controls.Add(this.buyButton);

            this.Controls.Add(this.descriptionLabel);

            this.Controls.Add(this.titleLabel);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;

            this.Name = SJ.MY(48644);

            this.ShowIcon = false;

            this.ShowInTaskbar = false;

            this.Load += new System.EventHandler(this.QZ_Load);

            this.ResumeLayout(false);

        }
    }
}
