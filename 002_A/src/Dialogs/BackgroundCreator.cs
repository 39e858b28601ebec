/*
 * Builds and edits a pack of background sound entries in a Windows Forms window, keeping every
 * entry as a BackgroundItem in the checked list box lbBackgrounds. Add checks the required fields
 * and creates a new entry with a fresh GUID. Selecting an entry copies its title, details and file
 * back into the text boxes, and Update writes those boxes back into the selected object. Load
 * appends the entries read through BackgroundLibrary.Instance and remembers the file name in
 * m_openedFileName, which Save later passes on together with every listed entry. The two localize
 * buttons open dialogs that change the selected item in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using ZalriDor.VoiceMorph;
using System.Windows.Forms;

namespace Dialogs
{
    /// <summary>
    /// Keeps no item collection of its own: lbBackgrounds is the only store of entries, and every
    /// handler reads or changes the objects held there directly.
    /// </summary>
    public class BackgroundCreator : Form
    {

        #region Constructors

        public BackgroundCreator()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        private void btnFile_Click(object sender, EventArgs e)
        {
            // Picking a sound only fills the path box; nothing is added to the list until Add is
            // pressed.
            if (DialogResult.OK == this.openSoundFileDialog.ShowDialog(this))
            {
                this.textFile.Text = this.openSoundFileDialog.FileName;
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Stays -1 when the product ID box does not hold a whole number, so "" or "12a" gives
            // -1 while "42" gives 42.
            int productID = -1;
            bool error = false;
            // All three checks run before the decision, so every empty required field gets its
            // error marker at once, not just the first one found.
            if (this.textFile.Text == string.Empty)
            {
                error = true;
                this.errorProvider.SetError(this.textFile, "Can't be empty");
            }
            if (this.textName.Text == string.Empty)
            {
                error = true;
                this.errorProvider.SetError(this.textName, "Can't be empty");
            }
            if (this.textPackageName.Text == string.Empty)
            {
                error = true;
                this.errorProvider.SetError(this.textPackageName, "Can't be empty");
            }
            if (!error)
            {
                try
                {
                    // int.Parse throws on empty, non-numeric or out-of-range text, and the catch
                    // lets the -1 default stand.
                    productID = int.Parse(this.txtProductID.Text);
                }
                catch
                {
                }

                BackgroundItem item = new BackgroundItem();
                // Every Add makes a new GUID, so adding the same file twice gives two separate
                // entries.
                item.ID = Guid.NewGuid();
                // FileInfo splits the typed path, so "C:\Sounds\rain.wav" stores SoundFile
                // "rain.wav" and Directory "C:\Sounds".
                System.IO.FileInfo soundFile = new System.IO.FileInfo(this.textFile.Text);
                item.SoundFile = soundFile.Name;
                item.Directory = soundFile.DirectoryName;
                item.Description = this.textDetails.Text;
                item.Title = this.textName.Text;
                item.ProductName = this.textPackageName.Text;
                item.ProductDescription = this.textPackageDescription.Text;
                item.ProductID = productID;
                item.RequiresCertificate = this.checkRequireCertificate.Checked;
                item.RequiresPurchase = this.checkRequirePurchase.Checked;
                this.textID.Text = item.ID.ToString();
                this.lbBackgrounds.Items.Add(item);
                // Count - 1 is the index of the entry just added, so each new entry starts
                // checked.
                this.lbBackgrounds.SetItemCheckState(this.lbBackgrounds.Items.Count - 1, CheckState.Checked);
            }

        }

        private void textFile_TextChanged(object sender, EventArgs e)
        {
            // An empty message removes the marker that Add set, as soon as the user edits the
            // field.
            this.errorProvider.SetError(this.textFile, "");
        }

        private void textName_TextChanged(object sender, EventArgs e)
        {
            this.errorProvider.SetError(this.textName, "");
        }

        private void textPackageName_TextChanged(object sender, EventArgs e)
        {
            this.errorProvider.SetError(this.textPackageName, "");
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // The list holds the object itself, so changing its properties updates the entry
            // without removing it and adding it again; ID, product ID and the flags stay as they
            // were.
            BackgroundItem current = this.lbBackgrounds.SelectedItem as BackgroundItem;
            if (current != null)
            {
                current.Title = this.textName.Text;
                current.Description = this.textDetails.Text;
                if (System.IO.Path.IsPathRooted(this.textFile.Text))
                {
                    System.IO.FileInfo soundFile = new System.IO.FileInfo(this.textFile.Text);
                    current.SoundFile = soundFile.Name;
                    current.Directory = soundFile.DirectoryName;
                }
                else
                {
                    current.SoundFile = this.textFile.Text;
                }

                current.ProductName = this.textPackageName.Text;
                current.ProductDescription = this.textPackageDescription.Text;
            }
        }

        private void checkRequireCertificate_CheckedChanged(object sender, EventArgs e)
        {
            // Purchase can only be required together with a certificate: unchecking the
            // certificate first clears purchase, then disables it.
            if (this.checkRequirePurchase.Checked && !this.checkRequireCertificate.Checked)
            {
                this.checkRequirePurchase.Checked = false;
            }
            this.checkRequirePurchase.Enabled = this.checkRequireCertificate.Checked;
        }

        private void checkRequirePurchase_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void checkVersionRequire_CheckedChanged(object sender, EventArgs e)
        {
            this.numericVersion.Enabled = this.checkVersionRequire.Checked;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == this.saveBackgroundsDialog.ShowDialog(this))
            {
                string fileName = this.saveBackgroundsDialog.FileName;
                // Stays 0 unless the version check box is ticked.
                decimal version = 0;
                if (this.checkVersionRequire.Checked)
                {
                    version = this.numericVersion.Value;
                }
                List<BackgroundItem> items = new List<BackgroundItem>();
                // The foreach casts each list entry to BackgroundItem, so the list must hold
                // nothing else.
                foreach (BackgroundItem item in this.lbBackgrounds.Items)
                {
                    items.Add(item);
                }
                // m_openedFileName is still the empty string if no file was loaded in this window.
                BackgroundLibrary.Instance.SaveBackgrounds(fileName, items, m_openedFileName);
            }
            else
            {
                // Nothing was saved, so the window stays open with its entries.
                this.DialogResult = DialogResult.None;
            }
        }

        private void buttonLocalizeBackground_Click(object sender, EventArgs e)
        {
            BackgroundItem item = this.lbBackgrounds.SelectedItem as BackgroundItem;
            if (item != null)
            {
                // The dialog edits the selected item directly; its result is not checked.
                BackLocalizedNameEditor dlg = new BackLocalizedNameEditor(item);
                dlg.ShowDialog(this);
                dlg.Dispose();
            }
        }

        private void buttonLocalizeProduct_Click(object sender, EventArgs e)
        {
            BackgroundItem item = this.lbBackgrounds.SelectedItem as BackgroundItem;
            if (item != null)
            {
                BackLocalizedProductEditor dlg = new BackLocalizedProductEditor(item);
                dlg.ShowDialog(this);
                dlg.Dispose();

                // update all other items in this config list
                foreach (BackgroundItem backItem in this.lbBackgrounds.Items)
                {
                    // The item that was just edited is skipped, and every other entry is given the
                    // same localized product name and description values it now holds.
                    if (backItem != item)
                    {
                        backItem.LocalizedProductName = item.LocalizedProductName;
                        backItem.LocalizedProductDesc = item.LocalizedProductDesc;
                    }
                }
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == this.openBackgroundsDialog.ShowDialog(this))
            {
                // Kept so that a later Save can pass the loaded file name to SaveBackgrounds.
                m_openedFileName = this.openBackgroundsDialog.FileName;

                List<BackgroundItem> items = BackgroundLibrary.Instance.LoadBackgrounds(m_openedFileName);
                // Package name, description and product ID are taken only from the first loaded
                // item. Loaded entries are added after any already listed, and an empty file
                // leaves the boxes unchanged.
                bool first = false;
                foreach (BackgroundItem item in items)
                {
                    if (!first)
                    {
                        this.textPackageName.Text = item.ProductName;
                        this.textPackageDescription.Text = item.ProductDescription;
                        this.txtProductID.Text = item.ProductID.ToString();
                        first = true;
                    }
                    this.lbBackgrounds.Items.Add(item);
                    this.lbBackgrounds.SetItemCheckState(this.lbBackgrounds.Items.Count - 1, CheckState.Checked);
                }
            }
        }

        private void lbBackgrounds_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the selection is cleared, and then the boxes keep their
            // text. Package fields and flags are not refreshed from the selected entry.
            BackgroundItem item = this.lbBackgrounds.SelectedItem as BackgroundItem;
            if (item != null)
            {
                this.textID.Text = item.ID.ToString();
                this.textName.Text = item.Title;
                this.textDetails.Text = item.Description;
                this.textFile.Text = item.SoundFile;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the ErrorProvider, so disposing it releases the provider with the
            // form.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Methods

        #region Fields
        private IContainer components;
        private OpenFileDialog openSoundFileDialog;
        private OpenFileDialog openBackgroundsDialog;
        private CheckBox checkRequirePurchase;
        private CheckBox checkRequireCertificate;
        private NumericUpDown numericVersion;
        private CheckBox checkVersionRequire;
        private TextBox txtProductID;
        private TextBox textID;
        private TextBox textName;
        private Label labelProductID;
        private Label labelID;
        private Button btnSave;
        private Button btnCancel;
        private Label labelName;
        private TextBox textFile;
        private TextBox textDetails;
        private Button btnLoad;
        private Button btnUpdate;
        private Button btnAdd;
        private Button btnFile;
        private Label labelFile;
        private TextBox textPackageName;
        private Label labelPackageDescription;
        private Label labelPackName;
        private SaveFileDialog saveBackgroundsDialog;
        private TextBox textPackageDescription;
        private Label labelDescription;
        private CheckedListBox lbBackgrounds;
        /// <summary>
        /// Empty until Load succeeds; it is replaced on each later Load.
        /// </summary>
        private string m_openedFileName = string.Empty;
        private ErrorProvider errorProvider;
        private Button buttonLocalizeBackground;
        private Button buttonLocalizeProduct;
        #endregion Fields

        /// <summary>
        /// Texts and layout come from the form's resources keyed by control name, and
        /// numericVersion starts at 3. btnSave and btnCancel carry DialogResult values, so when the
        /// form is shown with ShowDialog, clicking them closes it after their Click handlers run,
        /// unless btnSave's file dialog is cancelled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BackgroundCreator));
            this.openSoundFileDialog = new OpenFileDialog();
            this.openBackgroundsDialog = new OpenFileDialog();
            this.checkRequirePurchase = new CheckBox();
            this.checkRequireCertificate = new CheckBox();
            this.numericVersion = new NumericUpDown();
            this.checkVersionRequire = new CheckBox();
            this.txtProductID = new TextBox();
            this.textID = new TextBox();
            this.textName = new TextBox();
            this.labelProductID = new Label();
            this.labelID = new Label();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            this.labelName = new Label();
            this.textFile = new TextBox();
            this.textDetails = new TextBox();
            this.btnLoad = new Button();
            this.btnUpdate = new Button();
            this.btnAdd = new Button();
            this.btnFile = new Button();
            this.labelFile = new Label();
            this.textPackageName = new TextBox();
            this.labelPackageDescription = new Label();
            this.labelPackName = new Label();
            this.saveBackgroundsDialog = new SaveFileDialog();
            this.textPackageDescription = new TextBox();
            this.labelDescription = new Label();
            this.lbBackgrounds = new CheckedListBox();
            this.errorProvider = new ErrorProvider(this.components);
            this.buttonLocalizeBackground = new Button();
            this.buttonLocalizeProduct = new Button();
            this.numericVersion.BeginInit();
            this.errorProvider.BeginInit();
            this.SuspendLayout();
            // 
            // openSoundFileDialog
            // 
            resources.ApplyResources(this.openSoundFileDialog, "openBackgroundsFile");
            // 
            // openBackgroundsDialog
            // 
            resources.ApplyResources(this.openBackgroundsDialog, "openBackgroundsDlg");
            // 
            // checkRequirePurchase
            // 
            resources.ApplyResources(this.checkRequirePurchase, "checkRequirePurchase");
            this.checkRequirePurchase.Name = "checkRequirePurchase";
            this.checkRequirePurchase.UseVisualStyleBackColor = true;
            this.checkRequirePurchase.CheckedChanged += new EventHandler(this.checkRequirePurchase_CheckedChanged);
            // 
            // checkRequireCertificate
            // 
            resources.ApplyResources(this.checkRequireCertificate, "checkRequireCertificate");
            this.checkRequireCertificate.Name = "checkRequireCertificate";
            this.checkRequireCertificate.UseVisualStyleBackColor = true;
            this.checkRequireCertificate.CheckedChanged += new EventHandler(this.checkRequireCertificate_CheckedChanged);
            // 
            // numericVersion
            // 
            resources.ApplyResources(this.numericVersion, "numericVersion");
            this.numericVersion.Name = "numericVersion";
            this.numericVersion.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // checkVersionRequire
            // 
            resources.ApplyResources(this.checkVersionRequire, "checkVersionRequire");
            this.checkVersionRequire.Name = "checkVersionRequire";
            this.checkVersionRequire.UseVisualStyleBackColor = true;
            this.checkVersionRequire.CheckedChanged += new EventHandler(this.checkVersionRequire_CheckedChanged);
            // 
            // txtProductID
            // 
            resources.ApplyResources(this.txtProductID, "txtProductID");
            this.txtProductID.Name = "txtProductID";
            // 
            // textID
            // 
            resources.ApplyResources(this.textID, "textID");
            this.textID.Name = "textID";
            this.textID.ReadOnly = true;
            // 
            // textName
            // 
            resources.ApplyResources(this.textName, "textName");
            this.textName.Name = "textName";
            this.textName.TextChanged += new EventHandler(this.textName_TextChanged);
            // 
            // labelProductID
            // 
            resources.ApplyResources(this.labelProductID, "labelProductID");
            this.labelProductID.Name = "labelProductID";
            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textFile
            // 
            resources.ApplyResources(this.textFile, "textFile");
            this.textFile.Name = "textFile";
            this.textFile.TextChanged += new EventHandler(this.textFile_TextChanged);
            // 
            // textDetails
            // 
            resources.ApplyResources(this.textDetails, "textDetails");
            this.textDetails.Name = "textDetails";
            // 
            // btnLoad
            // 
            resources.ApplyResources(this.btnLoad, "btnLoad");
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Click += new EventHandler(this.btnLoad_Click);
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnFile
            // 
            resources.ApplyResources(this.btnFile, "btnFile");
            this.btnFile.Name = "btnFile";
            this.btnFile.Click += new EventHandler(this.btnFile_Click);
            // 
            // labelFile
            // 
            resources.ApplyResources(this.labelFile, "labelFile");
            this.labelFile.Name = "labelFile";
            // 
            // textPackageName
            // 
            resources.ApplyResources(this.textPackageName, "textPackageName");
            this.textPackageName.Name = "textPackageName";
            this.textPackageName.TextChanged += new EventHandler(this.textPackageName_TextChanged);
            // 
            // labelPackageDescription
            // 
            resources.ApplyResources(this.labelPackageDescription, "labelPackageDescription");
            this.labelPackageDescription.Name = "labelPackageDescription";
            // 
            // labelPackName
            // 
            resources.ApplyResources(this.labelPackName, "labelPackName");
            this.labelPackName.Name = "labelPackName";
            // 
            // saveBackgroundsDialog
            // 
            resources.ApplyResources(this.saveBackgroundsDialog, "saveBackgroundsDlg");
            // 
            // textPackageDescription
            // 
            resources.ApplyResources(this.textPackageDescription, "textPackageDescription");
            this.textPackageDescription.Name = "textPackageDescription";
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // lbBackgrounds
            // 
            resources.ApplyResources(this.lbBackgrounds, "lbBackgrounds");
            this.lbBackgrounds.Name = "lbBackgrounds";
            this.lbBackgrounds.SelectedIndexChanged += new EventHandler(this.lbBackgrounds_SelectedIndexChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // buttonLocalizeBackground
            // 
            resources.ApplyResources(this.buttonLocalizeBackground, "buttonLocalizeBackground");
            this.buttonLocalizeBackground.Name = "buttonLocalizeBackground";
            this.buttonLocalizeBackground.UseVisualStyleBackColor = true;
            this.buttonLocalizeBackground.Click += new EventHandler(this.buttonLocalizeBackground_Click);
            // 
            // buttonLocalizeProduct
            // 
            resources.ApplyResources(this.buttonLocalizeProduct, "buttonLocalizeProduct");
            this.buttonLocalizeProduct.Name = "buttonLocalizeProduct";
            this.buttonLocalizeProduct.UseVisualStyleBackColor = true;
            this.buttonLocalizeProduct.Click += new EventHandler(this.buttonLocalizeProduct_Click);
            // 
            // BackgroundCreator
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.buttonLocalizeProduct);
            this.Controls.Add(this.buttonLocalizeBackground);
            this.Controls.Add(this.checkRequirePurchase);
            this.Controls.Add(this.checkRequireCertificate);
            this.Controls.Add(this.numericVersion);
            this.Controls.Add(this.checkVersionRequire);
            this.Controls.Add(this.txtProductID);
            this.Controls.Add(this.textID);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.labelProductID);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.textFile);
            this.Controls.Add(this.textDetails);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnFile);
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.textPackageName);
            this.Controls.Add(this.labelPackageDescription);
            this.Controls.Add(this.labelPackName);
            this.Controls.Add(this.textPackageDescription);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.lbBackgrounds);
            this.Name = "BackgroundCreator";
            this.numericVersion.EndInit();
            this.errorProvider.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            Loader.ResourceLoader.load_resources(this);

        }
    }
}
