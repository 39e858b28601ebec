namespace Dialogs
{
    using ImageButtons;
    using ZalriDor.VoiceMorph;
    using ZalriDor.VoiceMorph.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    public class DeleteEqualizerDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupPresets;
        private ImageButtons.ImageButton imageButton1;
        private System.Windows.Forms.ListBox lbEQItems;
        private ZalriDor.VoiceMorph.EqualizerHelper equalizerHelper;
        private System.ComponentModel.Container components;

        public DeleteEqualizerDialog(ZalriDor.VoiceMorph.EqualizerHelper eqHelper)
        {
            this.InitializeComponent();

            this.equalizerHelper = eqHelper;
            System.Collections.ArrayList customPresetList = this.equalizerHelper.GetCustomPresetList();

            btnDelete.Enabled = false;
            btnOK.Enabled = false;

            foreach (ZalriDor.VoiceMorph.EqualizerItem item in customPresetList)
            {
                this.lbEQItems.Items.Add(item);
                this.btnOK.Enabled = true;
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteEqualizerDialog));
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupPresets = new System.Windows.Forms.GroupBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.lbEQItems = new System.Windows.Forms.ListBox();
            this.imageButton1 = new ImageButtons.ImageButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.groupPresets.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).BeginInit();
            this.SuspendLayout();

            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";

            this.groupPresets.AccessibleDescription = null;
            this.groupPresets.AccessibleName = null;
            resources.ApplyResources(this.groupPresets, "groupPresets");
            this.groupPresets.BackgroundImage = null;
            this.groupPresets.Controls.Add(this.btnDelete);
            this.groupPresets.Controls.Add(this.lbEQItems);
            this.groupPresets.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupPresets.Font = null;
            this.groupPresets.Name = "groupPresets";
            this.groupPresets.TabStop = false;

            this.btnDelete.AccessibleDescription = null;
            this.btnDelete.AccessibleName = null;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.BackgroundImage = null;
            this.btnDelete.Font = null;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);

            this.lbEQItems.AccessibleDescription = null;
            this.lbEQItems.AccessibleName = null;
            resources.ApplyResources(this.lbEQItems, "lbEQItems");
            this.lbEQItems.BackgroundImage = null;
            this.lbEQItems.Font = null;
            this.lbEQItems.Name = "lbEQItems";
            this.lbEQItems.SelectedIndexChanged += new System.EventHandler(this.lbEQItems_SelectedIndexChanged);

            this.imageButton1.AccessibleDescription = null;
            this.imageButton1.AccessibleName = null;
            this.imageButton1.AllowDrag = false;
            resources.ApplyResources(this.imageButton1, "imageButton1");
            this.imageButton1.BackgroundImage = null;
            this.imageButton1.Checked = false;
            this.imageButton1.Font = null;
            this.imageButton1.Image = null;
            this.imageButton1.ImageLocation = null;
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.TabStop = false;

            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            this.AcceptButton = this.btnOK;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupPresets);
            this.Controls.Add(this.btnCancel);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = null;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeleteEqualizerDialog";
            this.ShowInTaskbar = false;
            this.groupPresets.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).EndInit();
            this.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (0 < lbEQItems.SelectedItems.Count)
            {
                if (System.Windows.Forms.DialogResult.Yes != System.Windows.Forms.MessageBox.Show(string.Format(ZalriDor.VoiceMorph.Properties.Resources.DELETE_EQ_TEXT, lbEQItems.SelectedItem.ToString()), ZalriDor.VoiceMorph.Properties.Resources.DELETE_EQ_TITLE, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation))
                {
                    return;
                }
                lbEQItems.Items.Remove(lbEQItems.SelectedItem);
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.equalizerHelper.ClearCustomList();
            foreach (ZalriDor.VoiceMorph.EqualizerItem item in lbEQItems.Items)
            {
                this.equalizerHelper.AddEQPreset(item);
            }
        }

        private void lbEQItems_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lbEQItems.SelectedItem != null)
            {
                btnDelete.Enabled = true;
                return;
            }
            btnDelete.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
