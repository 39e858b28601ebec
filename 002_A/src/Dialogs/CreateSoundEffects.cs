/*
 * Builds a sound-effect package in a dialog. The package fields and a checked list of
 * SoundEffectItem objects are edited here and written out through PackStore on Save. Load fills
 * the fields and the list from a package file, and Add creates a new item with a fresh Guid.
 * Selecting an item copies its values into the edit boxes, and Update writes them back into that
 * same object. The form's single AddOnEntry is shared with the localized-product editor, so names
 * edited there travel with the entry that Save writes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;

namespace Dialogs
{
	public class CreateSoundEffects : System.Windows.Forms.Form
	{
        /// <summary>
        /// Passed to every new SoundEffectItem. Nothing in this form assigns it after the
        /// constructor, so items get an empty string.
        /// </summary>
        private string resourcePath;
        /// <summary>
        /// Package metadata that Save fills from the form and hands to PackStore. It starts as a
        /// fresh entry, so Save and the localized-name editor work before any Load, and a
        /// successful Load replaces it with the loaded entry.
        /// </summary>
        private AddOnEntry addOnEntry;
        /// <summary>
        /// Handles both reading (Load, then Entry) and writing (SaveSoundEffects) of package files.
        /// </summary>
        private PackStore packStore;

		private System.Windows.Forms.Label labelPackName;
		private System.Windows.Forms.Label labelPackageDescription;
        private System.Windows.Forms.TextBox textPackageName;
		private System.Windows.Forms.TextBox textPackageDescription;
		private System.Windows.Forms.SaveFileDialog saveFileDialogPackage;
		private System.Windows.Forms.OpenFileDialog openFileDialogPackage;
        private System.Windows.Forms.Label labelFile;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textFile;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Button btnUpdate;
		private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Holds SoundEffectItem objects. The check state, not the selection, decides which items
        /// Save includes, and both Load and Add check each item they insert.
        /// </summary>
        private System.Windows.Forms.CheckedListBox lbSoundEffects;
		private System.Windows.Forms.TextBox textName;
		private System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.Button btnFile;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.TextBox textDetails;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.OpenFileDialog openFileDialogSound;
		private System.Windows.Forms.Label labelID;
		private System.Windows.Forms.TextBox textID;
		private System.Windows.Forms.Label labelProductID;
		private System.Windows.Forms.TextBox txtProductID;
		private System.Windows.Forms.CheckBox checkVersionRequire;
		private System.Windows.Forms.NumericUpDown numericVersion;
        private System.Windows.Forms.CheckBox checkRequireCertificate;
        private System.Windows.Forms.CheckBox checkRequirePurchase;
        private System.Windows.Forms.Button buttonEditSfxNames;
        private System.Windows.Forms.Button buttonLocalizedProductName;
		private System.ComponentModel.Container components;

		public CreateSoundEffects()
		{
            InitializeComponent();
			resourcePath = string.Empty;
            addOnEntry = null;
            packStore = new PackStore(null);
            addOnEntry = new AddOnEntry();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labelPackName = new System.Windows.Forms.Label();
            this.labelPackageDescription = new System.Windows.Forms.Label();
            this.textPackageName = new System.Windows.Forms.TextBox();
            this.textPackageDescription = new System.Windows.Forms.TextBox();
            this.saveFileDialogPackage = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialogPackage = new System.Windows.Forms.OpenFileDialog();
            this.labelFile = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textFile = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lbSoundEffects = new System.Windows.Forms.CheckedListBox();
            this.textName = new System.Windows.Forms.TextBox();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnFile = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.textDetails = new System.Windows.Forms.TextBox();
            this.openFileDialogSound = new System.Windows.Forms.OpenFileDialog();
            this.labelID = new System.Windows.Forms.Label();
            this.textID = new System.Windows.Forms.TextBox();
            this.labelProductID = new System.Windows.Forms.Label();
            this.txtProductID = new System.Windows.Forms.TextBox();
            this.checkVersionRequire = new System.Windows.Forms.CheckBox();
            this.numericVersion = new System.Windows.Forms.NumericUpDown();
            this.checkRequireCertificate = new System.Windows.Forms.CheckBox();
            this.checkRequirePurchase = new System.Windows.Forms.CheckBox();
            this.buttonEditSfxNames = new System.Windows.Forms.Button();
            this.buttonLocalizedProductName = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericVersion)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPackName
            // 
            this.labelPackName.Location = new System.Drawing.Point(16, 8);
            this.labelPackName.Name = "labelPackName";
            this.labelPackName.Size = new System.Drawing.Size(88, 16);
            this.labelPackName.TabIndex = 12;
            this.labelPackName.Text = "Package Name:";
            // 
            // labelPackageDescription
            // 
            this.labelPackageDescription.Location = new System.Drawing.Point(16, 32);
            this.labelPackageDescription.Name = "labelPackageDescription";
            this.labelPackageDescription.Size = new System.Drawing.Size(112, 23);
            this.labelPackageDescription.TabIndex = 13;
            this.labelPackageDescription.Text = "Package Description:";
            // 
            // textPackageName
            // 
            this.textPackageName.Location = new System.Drawing.Point(200, 8);
            this.textPackageName.Name = "textPackageName";
            this.textPackageName.Size = new System.Drawing.Size(196, 20);
            this.textPackageName.TabIndex = 14;
            // 
            // textPackageDescription
            // 
            this.textPackageDescription.Location = new System.Drawing.Point(200, 32);
            this.textPackageDescription.Multiline = true;
            this.textPackageDescription.Name = "textPackageDescription";
            this.textPackageDescription.Size = new System.Drawing.Size(196, 48);
            this.textPackageDescription.TabIndex = 15;
            // 
            // saveFileDialogPackage
            // 
            this.saveFileDialogPackage.Filter = "Sound Effects (*.sbfx)|*.sbfx";
            // 
            // openFileDialogPackage
            // 
            this.openFileDialogPackage.Filter = "Sound Effects (*.zip)|*.zip|Old Sound FX (*.sbfx)|*.sbfx";
            // 
            // labelFile
            // 
            this.labelFile.Location = new System.Drawing.Point(200, 354);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size(100, 16);
            this.labelFile.TabIndex = 5;
            this.labelFile.Text = "File:";
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(200, 250);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(72, 16);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Name:";
            // 
            // textFile
            // 
            this.textFile.Location = new System.Drawing.Point(200, 378);
            this.textFile.Name = "textFile";
            this.textFile.Size = new System.Drawing.Size(152, 20);
            this.textFile.TabIndex = 6;
            this.textFile.DoubleClick += new System.EventHandler(this.textFile_DoubleClick);
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(200, 298);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(100, 16);
            this.labelDescription.TabIndex = 2;
            this.labelDescription.Text = "Description:";
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(288, 410);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 9;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(309, 467);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(229, 467);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 11;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lbSoundEffects
            // 
            this.lbSoundEffects.Location = new System.Drawing.Point(18, 214);
            this.lbSoundEffects.Name = "lbSoundEffects";
            this.lbSoundEffects.Size = new System.Drawing.Size(176, 184);
            this.lbSoundEffects.TabIndex = 0;
            this.lbSoundEffects.SelectedIndexChanged += new System.EventHandler(this.lbSoundEffects_SelectedIndexChanged);
            // 
            // textName
            // 
            this.textName.Location = new System.Drawing.Point(200, 266);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(176, 20);
            this.textName.TabIndex = 3;
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(16, 410);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(75, 23);
            this.btnLoad.TabIndex = 16;
            this.btnLoad.Text = "Load";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnFile
            // 
            this.btnFile.Location = new System.Drawing.Point(352, 378);
            this.btnFile.Name = "btnFile";
            this.btnFile.Size = new System.Drawing.Size(24, 23);
            this.btnFile.TabIndex = 7;
            this.btnFile.Text = "...";
            this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(200, 410);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 8;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // textDetails
            // 
            this.textDetails.Location = new System.Drawing.Point(200, 322);
            this.textDetails.Name = "textDetails";
            this.textDetails.Size = new System.Drawing.Size(176, 20);
            this.textDetails.TabIndex = 4;
            // 
            // openFileDialogSound
            // 
            this.openFileDialogSound.Filter = "Ogg Vorbis (*.ogg)|*.ogg|Wave (*.wav)|*.wav|RAW (*.raw)|*.raw";
            // 
            // labelID
            // 
            this.labelID.Location = new System.Drawing.Point(200, 194);
            this.labelID.Name = "labelID";
            this.labelID.Size = new System.Drawing.Size(100, 23);
            this.labelID.TabIndex = 19;
            this.labelID.Text = "ID:";
            // 
            // textID
            // 
            this.textID.Location = new System.Drawing.Point(200, 218);
            this.textID.Name = "textID";
            this.textID.ReadOnly = true;
            this.textID.Size = new System.Drawing.Size(176, 20);
            this.textID.TabIndex = 20;
            // 
            // labelProductID
            // 
            this.labelProductID.Location = new System.Drawing.Point(16, 161);
            this.labelProductID.Name = "labelProductID";
            this.labelProductID.Size = new System.Drawing.Size(100, 20);
            this.labelProductID.TabIndex = 21;
            this.labelProductID.Text = "Product ID:";
            // 
            // txtProductID
            // 
            this.txtProductID.Location = new System.Drawing.Point(200, 161);
            this.txtProductID.Name = "txtProductID";
            this.txtProductID.Size = new System.Drawing.Size(104, 20);
            this.txtProductID.TabIndex = 22;
            // 
            // checkVersionRequire
            // 
            this.checkVersionRequire.AutoSize = true;
            this.checkVersionRequire.Location = new System.Drawing.Point(16, 90);
            this.checkVersionRequire.Name = "checkVersionRequire";
            this.checkVersionRequire.Size = new System.Drawing.Size(101, 17);
            this.checkVersionRequire.TabIndex = 23;
            this.checkVersionRequire.Text = "Version Require";
            this.checkVersionRequire.UseVisualStyleBackColor = true;
            this.checkVersionRequire.Click += new System.EventHandler(this.checkVersionRequire_Click);
            // 
            // numericVersion
            // 
            this.numericVersion.Enabled = false;
            this.numericVersion.Location = new System.Drawing.Point(200, 89);
            this.numericVersion.Name = "numericVersion";
            this.numericVersion.Size = new System.Drawing.Size(52, 20);
            this.numericVersion.TabIndex = 24;
            this.numericVersion.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // checkRequireCertificate
            // 
            this.checkRequireCertificate.AutoSize = true;
            this.checkRequireCertificate.Location = new System.Drawing.Point(15, 113);
            this.checkRequireCertificate.Name = "checkRequireCertificate";
            this.checkRequireCertificate.Size = new System.Drawing.Size(113, 17);
            this.checkRequireCertificate.TabIndex = 25;
            this.checkRequireCertificate.Text = string.Intern("Require Authorization");
            this.checkRequireCertificate.UseVisualStyleBackColor = true;
            this.checkRequireCertificate.Click += new System.EventHandler(this.checkRequireCertificate_Click);
            // 
            // checkRequirePurchase
            // 
            this.checkRequirePurchase.AutoSize = true;
            this.checkRequirePurchase.Enabled = false;
            this.checkRequirePurchase.Location = new System.Drawing.Point(15, 134);
            this.checkRequirePurchase.Name = "checkRequirePurchase";
            this.checkRequirePurchase.Size = new System.Drawing.Size(111, 17);
            this.checkRequirePurchase.TabIndex = 26;
            this.checkRequirePurchase.Text = string.Intern("Require Purchase");
            this.checkRequirePurchase.UseVisualStyleBackColor = true;
            // 
            // buttonEditSfxNames
            // 
            this.buttonEditSfxNames.Location = new System.Drawing.Point(16, 189);
            this.buttonEditSfxNames.Name = "buttonEditSfxNames";
            this.buttonEditSfxNames.Size = new System.Drawing.Size(100, 23);
            this.buttonEditSfxNames.TabIndex = 27;
            this.buttonEditSfxNames.Text = "Localized Names";
            this.buttonEditSfxNames.UseVisualStyleBackColor = true;
            this.buttonEditSfxNames.Click += new System.EventHandler(this.buttonEditSfxNames_Click);
            // 
            // buttonLocalizedProductName
            // 
            this.buttonLocalizedProductName.Location = new System.Drawing.Point(154, 6);
            this.buttonLocalizedProductName.Name = "buttonLocalizedProductName";
            this.buttonLocalizedProductName.Size = new System.Drawing.Size(40, 23);
            this.buttonLocalizedProductName.TabIndex = 28;
            this.buttonLocalizedProductName.Text = "lang";
            this.buttonLocalizedProductName.UseVisualStyleBackColor = true;
            this.buttonLocalizedProductName.Click += new System.EventHandler(this.buttonLocalizedProductName_Click);
            // 
            // CreateSoundEffects
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(408, 502);
            this.ControlBox = false;
            this.Controls.Add(this.buttonLocalizedProductName);
            this.Controls.Add(this.buttonEditSfxNames);
            this.Controls.Add(this.checkRequirePurchase);
            this.Controls.Add(this.checkRequireCertificate);
            this.Controls.Add(this.numericVersion);
            this.Controls.Add(this.checkVersionRequire);
            this.Controls.Add(this.txtProductID);
            this.Controls.Add(this.textID);
            this.Controls.Add(this.textPackageDescription);
            this.Controls.Add(this.textPackageName);
            this.Controls.Add(this.textFile);
            this.Controls.Add(this.textDetails);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.labelProductID);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.labelPackageDescription);
            this.Controls.Add(this.labelPackName);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnFile);
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.lbSoundEffects);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateSoundEffects";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CreateSoundEffects";
            this.Load += new System.EventHandler(this.CreateSoundEffects_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericVersion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            Loader.ResourceLoader.load_resources(this);

        }
		#endregion

		private void btnLoad_Click(object sender, System.EventArgs e)
		{
            // Because of the &&, Load runs only when a file was picked. If Load returns false or
            // gives no Entry, the form keeps its current contents.
            if (DialogResult.OK == openFileDialogPackage.ShowDialog(this) && packStore.Load(openFileDialogPackage.FileName))
            {
                addOnEntry = packStore.Entry;
                if (addOnEntry != null)
                {
                    textPackageName.Text = addOnEntry.Name;
                    textPackageDescription.Text = addOnEntry.Description;

                    // NumericUpDown throws if Version lies outside the control's Minimum..Maximum.
                    // Loading neither ticks Version Require nor enables this box, so unless the
                    // user ticks it, Save writes version 0 whatever is shown here. The
                    // authorization and purchase boxes are not set from the entry either.
                    numericVersion.Value = addOnEntry.Version;
                    txtProductID.Text = addOnEntry.ProductId.ToString();

                    // Clearing first replaces, rather than appends to, items from an earlier Load
                    // or Add.
                    lbSoundEffects.Items.Clear();
                    foreach (SoundEffectItem sfxPackage2 in addOnEntry.SoundEffects)
                    {
                        lbSoundEffects.Items.Add(sfxPackage2);
                        lbSoundEffects.SetItemCheckState(lbSoundEffects.Items.Count - 1, System.Windows.Forms.CheckState.Checked);
                    }
                }
            }
		}

		private void lbSoundEffects_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // If nothing is selected, or the selection is not a SoundEffectItem, the edit boxes
            // keep showing their last values.
            SoundEffectItem sfxPackage = lbSoundEffects.SelectedItem as SoundEffectItem;
            if (sfxPackage != null)
            {
                textID.Text = sfxPackage.Id.ToString();
                textName.Text = sfxPackage.Name;
                textDetails.Text = sfxPackage.Details;
                textFile.Text = sfxPackage.FileName;
            }
		}

		private void btnFile_Click(object sender, System.EventArgs e)
		{
			if(DialogResult.OK == openFileDialogSound.ShowDialog(this) )
			{
				textFile.Text = openFileDialogSound.FileName;
			}
		}

		private void btnUpdate_Click(object sender, System.EventArgs e)
		{
			// Changes the selected object in place. It keeps its Id and check state, and Save
			// passes this same object when it is checked.
			SoundEffectItem thisSfx = lbSoundEffects.SelectedItem as SoundEffectItem;
			if( thisSfx != null)
			{
                thisSfx.Name = textName.Text;
                thisSfx.Details = textDetails.Text;
				thisSfx.FileName = textFile.Text;
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
            // A product ID that is empty or not an integer, for example "abc", becomes -1 rather
            // than stopping the add. Save applies the same -1 rule.
            int result = -1;
            try { result = int.Parse(txtProductID.Text); }
            catch { }

            // Each click makes a new Guid, so adding the same fields twice yields two distinct
            // items.
            SoundEffectItem soundEffectItem = new SoundEffectItem(Guid.NewGuid(), result, textName.Text, textDetails.Text, textFile.Text, this.resourcePath);
			textID.Text = soundEffectItem.Id.ToString();
			lbSoundEffects.Items.Add(soundEffectItem);

            lbSoundEffects.SetItemCheckState(lbSoundEffects.Items.Count - 1, System.Windows.Forms.CheckState.Checked);
		}

		private void textFile_DoubleClick(object sender, System.EventArgs e)
		{
		}


		private void btnSave_Click(object sender, System.EventArgs e)
		{ 
			// btnSave carries DialogResult.OK, so the form closes after this handler unless the
			// else branch resets it.
			if( DialogResult.OK == saveFileDialogPackage.ShowDialog(this) )
			{
				string fileName = saveFileDialogPackage.FileName; 
				// Version stays 0 unless Version Require is ticked. For example, with the box
				// showing 3 and the tick off, 0 is saved; with the tick on, 3 is saved.
				int version = 0;
                if (checkVersionRequire.Checked)
                {
                    version = (int)numericVersion.Value;
                }

                int productId;
                if (!int.TryParse(txtProductID.Text, out productId))
                {
                    productId = -1;
                }

                addOnEntry.Name = textPackageName.Text;
                addOnEntry.Description = textPackageDescription.Text;
                addOnEntry.Version = version;
                addOnEntry.ProductId = productId;
                addOnEntry.RequiresCertificate = this.checkRequireCertificate.Checked;
                addOnEntry.RequiresPurchase = this.checkRequirePurchase.Checked;
                // Only checked items are written. Unchecked ones stay in the list but are left out
                // of the file.
                packStore.SaveSoundEffects(addOnEntry, fileName, lbSoundEffects.CheckedItems, true);
			}
			else
			{
				// Nothing was saved, so the window stays open with its edits.
				this.DialogResult = DialogResult.None;
			}
		}

		private void CreateSoundEffects_Load(object sender, System.EventArgs e)
		{
		
		}

		private void checkVersionRequire_Click(object sender, System.EventArgs e)
		{
            // A CheckBox toggles Checked before raising Click, so this reads the new state.
            numericVersion.Enabled = checkVersionRequire.Checked;
		}

        private void checkRequireCertificate_Click(object sender, System.EventArgs e)
        {
            // Allows Require Purchase only together with Require Authorization. Unticking
            // authorization clears and disables purchase; ticking it re-enables purchase without
            // ticking it.
            if (checkRequirePurchase.Checked && !checkRequireCertificate.Checked)
            {
                checkRequirePurchase.Checked = false;
            }
            checkRequirePurchase.Enabled = checkRequireCertificate.Checked;
        }

        private void buttonEditSfxNames_Click(object sender, EventArgs e)
        {
            //open dialog for the particular item selected
            if (this.lbSoundEffects.SelectedIndex != -1)
            {
                // The editor gets the selected item itself, so the localized names it changes
                // belong to that item.
                SoundEffectItem sfxPackage = this.lbSoundEffects.SelectedItem as SoundEffectItem;
                SoundLocalizedNameEditor sfxEditor = new SoundLocalizedNameEditor(sfxPackage);
                sfxEditor.ShowDialog(this);
            }    

        }

        private void buttonLocalizedProductName_Click(object sender, EventArgs e)
        {
            // Passes the shared entry, so edits there land in what Save writes. The editor shows
            // addOnEntry.Name, which is taken from the package-name box only at Save, so text
            // typed there since is not shown.
            SoundLocalizedProductEditor editor = new SoundLocalizedProductEditor(this.addOnEntry);
            editor.ShowDialog(this);
        }

		
	}
}
