/*
 * Shows a dialog that gathers a preset product's details and the presets it includes, and records
 * how its output should be produced. The caller fills the list through CheckedPresets, and may
 * replace the product through Product, before showing the form. Create closes it with OK after
 * btnCreate_Click copies the form fields into m_PresetProduct. The caller then reads Product,
 * CheckedPresets, the source and file-path properties and the output-mode flags. In ScriptVOX
 * mode, the gender and age combos read and edit the selected preset in place, and
 * m_busyInitialized keeps code-driven combo changes from being written back.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace PresetDialogs
{
	//
	// we use a preset product object in the PresetProductDlg to collect preset details and create the object
	// inside of this class we have to list the presets it contains, plus additional product information.
	//
	public class PresetProductDlg : System.Windows.Forms.Form
	{
		public PresetProductDlg()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The default product here can be swapped through the Product setter, and all later
			// handlers write into whichever instance is current at that time.
			m_PresetProduct = new ZalriDor.VoiceMorph.PresetProduct();

			// This runs after InitializeComponent because it fills combos that must already exist.
			InitializeGenderAndAgeLists();

			string logitechPreset = System.Configuration.ConfigurationManager.AppSettings.Get("LogitechPreset");
			// The Logitech option appears only when the setting exists, is non-empty and is not
			// "0"; otherwise it stays hidden as the designer left it.
			if (logitechPreset != null && logitechPreset.Length > 0 && logitechPreset != "0")
			{
				radioButtonLogitech.Visible = true;
			}
		}

		// initialize the options for gender and age
		//	get the names of the options from the PresetItem class

		private void InitializeGenderAndAgeLists()
		{
			// This is raised while the combos are refilled so the selection handlers do not write
			// a value into any preset.
			m_busyInitialized = true;

			comboGender.Items.Clear();
			// The items are the enum names as strings, which lets the combo handlers turn them
			// back into enum values with Enum.Parse.
			string[] genders = Enum.GetNames(typeof(ZalriDor.VoiceMorph.PresetItem.Gender));
			foreach (string gender in genders)
				comboGender.Items.Add(gender);

			// Setting index 0 needs at least one enum member; on an empty combo this assignment
			// throws.
			comboGender.SelectedIndex = 0;

			comboAge.Items.Clear();
			string[] ages = Enum.GetNames(typeof(ZalriDor.VoiceMorph.PresetItem.Age));
			foreach (string age in ages)
				comboAge.Items.Add(age);

			comboAge.SelectedIndex = 0;

			m_busyInitialized = false;
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Accessor Methods

		// return the preset product
		public ZalriDor.VoiceMorph.PresetProduct Product
		{
			get
			{
				return this.m_PresetProduct;
			}
			set
			{
				this.m_PresetProduct = value;
			}
		}


		// retrieve the presets attached for the preset product
		public ArrayList CheckedPresets
		{
			get
			{
				ArrayList arrayList = new ArrayList();

				foreach (ZalriDor.VoiceMorph.PresetItem preset in lstPresets.CheckedItems)
				{
					// Each checked preset is copied so that stamping the product ID does not
					// change the item held in the list.
					ZalriDor.VoiceMorph.PresetItem p = preset.Copy();
					// ensure that each preset has the same produc id
					p.ProductID = m_PresetProduct.ProductID;
					// The ID comes from m_PresetProduct, so it reflects txtProdID only after
					// btnCreate_Click has parsed it.
					arrayList.Add(p);
				}

				return arrayList;
			}
			set
			{
				// Items are appended unchecked, and existing entries are not cleared, so setting
				// the list twice shows both sets.
				ArrayList arrayList = value;
				foreach (ZalriDor.VoiceMorph.PresetItem preset in arrayList)
					this.lstPresets.Items.Add(preset, false);
			}
		}

		// return the state indicating whether to create a zip file or a preset file
		public bool IsZipSource
		{
			get
			{
				return this.radioZip.Checked;
			}
		}

		public string ZipFilePath
		{
			get
			{
				return this.txtZipFile.Text;
			}
		}

		public string PresetFilePath
		{
			get
			{
				return this.txtPresetFile.Text;
			}
		}

		public bool IsLogitechOutput
		{
			get
			{
				return this.radioButtonLogitech.Checked;
			}
		}

		public bool IsDiamondWareOutput
		{
			get
			{
				return this.radioButtonDiamondWare.Checked;
			}
		}

		public bool IsScriptVoxOutput
		{
			get
			{
				return this.radioButtonScriptVOX.Checked;
			}
		}

		#endregion

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lstPresets = new System.Windows.Forms.CheckedListBox();
			this.btnCreate = new System.Windows.Forms.Button();
			this.txtProdID = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.chkCertificate = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtProdName = new System.Windows.Forms.TextBox();
			this.txtSuiteID = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.txtSuiteName = new System.Windows.Forms.TextBox();
			this.txtPresetFile = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.savePresetFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.txtZipFile = new System.Windows.Forms.TextBox();
			this.btnBrowseZip = new System.Windows.Forms.Button();
			this.radioUser = new System.Windows.Forms.RadioButton();
			this.radioZip = new System.Windows.Forms.RadioButton();
			this.openZipFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.chkPurchase = new System.Windows.Forms.CheckBox();
			this.checkBoxVersionRequired = new System.Windows.Forms.CheckBox();
			this.numericVersion = new System.Windows.Forms.NumericUpDown();
			this.groupBoxOutput = new System.Windows.Forms.GroupBox();
			this.radioButtonDiamondWare = new System.Windows.Forms.RadioButton();
			this.radioButtonScriptVOX = new System.Windows.Forms.RadioButton();
			this.radioButtonLogitech = new System.Windows.Forms.RadioButton();
			this.radioButtonMorphVOXOutput = new System.Windows.Forms.RadioButton();
			this.groupBoxScriptVOXParams = new System.Windows.Forms.GroupBox();
			this.comboAge = new System.Windows.Forms.ComboBox();
			this.comboGender = new System.Windows.Forms.ComboBox();
			this.labelAge = new System.Windows.Forms.Label();
			this.labelGender = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxVersion = new System.Windows.Forms.TextBox();
			this.buttonEditNames = new System.Windows.Forms.Button();
			this.buttonEditProductName = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericVersion)).BeginInit();
			this.groupBoxOutput.SuspendLayout();
			this.groupBoxScriptVOXParams.SuspendLayout();
			this.SuspendLayout();
			// 
			// lstPresets
			// 
			this.lstPresets.Location = new System.Drawing.Point(16, 48);
			this.lstPresets.Name = "lstPresets";
			this.lstPresets.Size = new System.Drawing.Size(256, 109);
			this.lstPresets.TabIndex = 2;
			this.lstPresets.SelectedIndexChanged += new System.EventHandler(this.lstPresets_SelectedIndexChanged);
			// 
			// btnCreate
			// 
			this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCreate.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnCreate.Location = new System.Drawing.Point(484, 354);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(75, 23);
			this.btnCreate.TabIndex = 17;
			this.btnCreate.Text = "Create";
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// txtProdID
			// 
			this.txtProdID.Location = new System.Drawing.Point(144, 165);
			this.txtProdID.Name = "txtProdID";
			this.txtProdID.Size = new System.Drawing.Size(56, 20);
			this.txtProdID.TabIndex = 6;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 168);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 23);
			this.label2.TabIndex = 5;
			this.label2.Text = "Product ID:";
			// 
			// chkCertificate
			// 
			this.chkCertificate.Location = new System.Drawing.Point(296, 88);
			this.chkCertificate.Name = "chkCertificate";
			this.chkCertificate.Size = new System.Drawing.Size(144, 24);
			this.chkCertificate.TabIndex = 13;
			this.chkCertificate.Text = "Requires Certificate";
			this.chkCertificate.CheckedChanged += new System.EventHandler(this.chkCertificate_CheckedChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 192);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(79, 23);
			this.label3.TabIndex = 7;
			this.label3.Text = "Product Name:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(296, 168);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 23);
			this.label4.TabIndex = 9;
			this.label4.Text = "Suite ID:";
			// 
			// txtProdName
			// 
			this.txtProdName.Location = new System.Drawing.Point(144, 189);
			this.txtProdName.Name = "txtProdName";
			this.txtProdName.Size = new System.Drawing.Size(128, 20);
			this.txtProdName.TabIndex = 8;
			// 
			// txtSuiteID
			// 
			this.txtSuiteID.Location = new System.Drawing.Point(424, 165);
			this.txtSuiteID.MaxLength = 6;
			this.txtSuiteID.Name = "txtSuiteID";
			this.txtSuiteID.Size = new System.Drawing.Size(56, 20);
			this.txtSuiteID.TabIndex = 10;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(296, 192);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 23);
			this.label5.TabIndex = 11;
			this.label5.Text = "Suite Name:";
			// 
			// txtSuiteName
			// 
			this.txtSuiteName.Location = new System.Drawing.Point(424, 189);
			this.txtSuiteName.Name = "txtSuiteName";
			this.txtSuiteName.Size = new System.Drawing.Size(128, 20);
			this.txtSuiteName.TabIndex = 12;
			// 
			// txtPresetFile
			// 
			this.txtPresetFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.txtPresetFile.Location = new System.Drawing.Point(16, 353);
			this.txtPresetFile.Name = "txtPresetFile";
			this.txtPresetFile.Size = new System.Drawing.Size(184, 20);
			this.txtPresetFile.TabIndex = 15;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnBrowse.Location = new System.Drawing.Point(208, 353);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(75, 23);
			this.btnBrowse.TabIndex = 16;
			this.btnBrowse.Text = "Browse";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// label6
			// 
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label6.Location = new System.Drawing.Point(16, 338);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(100, 13);
			this.label6.TabIndex = 14;
			this.label6.Text = "Preset File:";
			// 
			// txtZipFile
			// 
			this.txtZipFile.Enabled = false;
			this.txtZipFile.Location = new System.Drawing.Point(296, 48);
			this.txtZipFile.Name = "txtZipFile";
			this.txtZipFile.Size = new System.Drawing.Size(176, 20);
			this.txtZipFile.TabIndex = 3;
			// 
			// btnBrowseZip
			// 
			this.btnBrowseZip.Enabled = false;
			this.btnBrowseZip.Location = new System.Drawing.Point(480, 48);
			this.btnBrowseZip.Name = "btnBrowseZip";
			this.btnBrowseZip.Size = new System.Drawing.Size(75, 23);
			this.btnBrowseZip.TabIndex = 4;
			this.btnBrowseZip.Text = "Browse";
			this.btnBrowseZip.Click += new System.EventHandler(this.btnBrowseZip_Click);
			// 
			// radioUser
			// 
			this.radioUser.Checked = true;
			this.radioUser.Location = new System.Drawing.Point(16, 16);
			this.radioUser.Name = "radioUser";
			this.radioUser.Size = new System.Drawing.Size(104, 24);
			this.radioUser.TabIndex = 0;
			this.radioUser.TabStop = true;
			this.radioUser.Text = "User Presets";
			this.radioUser.CheckedChanged += new System.EventHandler(this.radioUser_CheckedChanged);
			// 
			// radioZip
			// 
			this.radioZip.Enabled = false;
			this.radioZip.Location = new System.Drawing.Point(296, 16);
			this.radioZip.Name = "radioZip";
			this.radioZip.Size = new System.Drawing.Size(104, 24);
			this.radioZip.TabIndex = 1;
			this.radioZip.Text = "Zip File";
			this.radioZip.CheckedChanged += new System.EventHandler(this.radioZip_CheckedChanged);
			// 
			// chkPurchase
			// 
			this.chkPurchase.Enabled = false;
			this.chkPurchase.Location = new System.Drawing.Point(296, 120);
			this.chkPurchase.Name = "chkPurchase";
			this.chkPurchase.Size = new System.Drawing.Size(136, 24);
			this.chkPurchase.TabIndex = 18;
			this.chkPurchase.Text = "Requires Purchase";
			// 
			// checkBoxVersionRequired
			// 
			this.checkBoxVersionRequired.AutoSize = true;
			this.checkBoxVersionRequired.Location = new System.Drawing.Point(424, 92);
			this.checkBoxVersionRequired.Name = "checkBoxVersionRequired";
			this.checkBoxVersionRequired.Size = new System.Drawing.Size(107, 17);
			this.checkBoxVersionRequired.TabIndex = 19;
			this.checkBoxVersionRequired.Text = "Version Required";
			this.checkBoxVersionRequired.UseVisualStyleBackColor = true;
			this.checkBoxVersionRequired.CheckedChanged += new System.EventHandler(this.checkBoxVersionRequired_CheckedChanged);
			// 
			// numericVersion
			// 
			this.numericVersion.Enabled = false;
			this.numericVersion.Location = new System.Drawing.Point(424, 120);
			this.numericVersion.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.numericVersion.Name = "numericVersion";
			this.numericVersion.Size = new System.Drawing.Size(48, 20);
			this.numericVersion.TabIndex = 20;
			this.numericVersion.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			// 
			// groupBoxOutput
			// 
			this.groupBoxOutput.Controls.Add(this.radioButtonDiamondWare);
			this.groupBoxOutput.Controls.Add(this.radioButtonScriptVOX);
			this.groupBoxOutput.Controls.Add(this.radioButtonLogitech);
			this.groupBoxOutput.Controls.Add(this.radioButtonMorphVOXOutput);
			this.groupBoxOutput.Location = new System.Drawing.Point(289, 245);
			this.groupBoxOutput.Name = "groupBoxOutput";
			this.groupBoxOutput.Size = new System.Drawing.Size(266, 98);
			this.groupBoxOutput.TabIndex = 23;
			this.groupBoxOutput.TabStop = false;
			this.groupBoxOutput.Text = "Output Mode";
			// 
			// radioButtonDiamondWare
			// 
			this.radioButtonDiamondWare.AutoSize = true;
			this.radioButtonDiamondWare.Location = new System.Drawing.Point(135, 25);
			this.radioButtonDiamondWare.Name = "radioButtonDiamondWare";
			this.radioButtonDiamondWare.Size = new System.Drawing.Size(93, 17);
			this.radioButtonDiamondWare.TabIndex = 3;
			this.radioButtonDiamondWare.TabStop = true;
			this.radioButtonDiamondWare.Text = "DiamondWare";
			this.radioButtonDiamondWare.UseVisualStyleBackColor = true;
			this.radioButtonDiamondWare.Visible = false;
			// 
			// radioButtonScriptVOX
			// 
			this.radioButtonScriptVOX.AutoSize = true;
			this.radioButtonScriptVOX.Location = new System.Drawing.Point(16, 70);
			this.radioButtonScriptVOX.Name = "radioButtonScriptVOX";
			this.radioButtonScriptVOX.Size = new System.Drawing.Size(74, 17);
			this.radioButtonScriptVOX.TabIndex = 2;
			this.radioButtonScriptVOX.Text = "ScriptVOX";
			this.radioButtonScriptVOX.UseVisualStyleBackColor = true;
			this.radioButtonScriptVOX.Visible = false;
			this.radioButtonScriptVOX.CheckedChanged += new System.EventHandler(this.radioButtonScriptVOX_CheckedChanged);
			// 
			// radioButtonLogitech
			// 
			this.radioButtonLogitech.AutoSize = true;
			this.radioButtonLogitech.Location = new System.Drawing.Point(16, 47);
			this.radioButtonLogitech.Name = "radioButtonLogitech";
			this.radioButtonLogitech.Size = new System.Drawing.Size(66, 17);
			this.radioButtonLogitech.TabIndex = 1;
			this.radioButtonLogitech.Text = "Logitech";
			this.radioButtonLogitech.UseVisualStyleBackColor = true;
			this.radioButtonLogitech.Visible = false;
			// 
			// radioButtonMorphVOXOutput
			// 
			this.radioButtonMorphVOXOutput.AutoSize = true;
			this.radioButtonMorphVOXOutput.Checked = true;
			this.radioButtonMorphVOXOutput.Location = new System.Drawing.Point(16, 24);
			this.radioButtonMorphVOXOutput.Name = "radioButtonMorphVOXOutput";
			this.radioButtonMorphVOXOutput.Size = new System.Drawing.Size(77, 17);
			this.radioButtonMorphVOXOutput.TabIndex = 0;
			this.radioButtonMorphVOXOutput.TabStop = true;
			this.radioButtonMorphVOXOutput.Text = "MorphVOX";
			this.radioButtonMorphVOXOutput.UseVisualStyleBackColor = true;
			// 
			// groupBoxScriptVOXParams
			// 
			this.groupBoxScriptVOXParams.Controls.Add(this.comboAge);
			this.groupBoxScriptVOXParams.Controls.Add(this.comboGender);
			this.groupBoxScriptVOXParams.Controls.Add(this.labelAge);
			this.groupBoxScriptVOXParams.Controls.Add(this.labelGender);
			this.groupBoxScriptVOXParams.Enabled = false;
			this.groupBoxScriptVOXParams.Location = new System.Drawing.Point(12, 245);
			this.groupBoxScriptVOXParams.Name = "groupBoxScriptVOXParams";
			this.groupBoxScriptVOXParams.Size = new System.Drawing.Size(260, 87);
			this.groupBoxScriptVOXParams.TabIndex = 24;
			this.groupBoxScriptVOXParams.TabStop = false;
			this.groupBoxScriptVOXParams.Text = "ScriptVOX Preset Trigger Parameters";
			this.groupBoxScriptVOXParams.Visible = false;
			// 
			// comboAge
			// 
			this.comboAge.FormattingEnabled = true;
			this.comboAge.Location = new System.Drawing.Point(132, 48);
			this.comboAge.Name = "comboAge";
			this.comboAge.Size = new System.Drawing.Size(121, 21);
			this.comboAge.TabIndex = 3;
			this.comboAge.SelectedIndexChanged += new System.EventHandler(this.comboAge_SelectedIndexChanged);
			// 
			// comboGender
			// 
			this.comboGender.FormattingEnabled = true;
			this.comboGender.Location = new System.Drawing.Point(132, 21);
			this.comboGender.Name = "comboGender";
			this.comboGender.Size = new System.Drawing.Size(121, 21);
			this.comboGender.TabIndex = 2;
			this.comboGender.SelectedIndexChanged += new System.EventHandler(this.comboGender_SelectedIndexChanged);
			// 
			// labelAge
			// 
			this.labelAge.AutoSize = true;
			this.labelAge.Location = new System.Drawing.Point(6, 51);
			this.labelAge.Name = "labelAge";
			this.labelAge.Size = new System.Drawing.Size(29, 13);
			this.labelAge.TabIndex = 1;
			this.labelAge.Text = "Age:";
			// 
			// labelGender
			// 
			this.labelGender.AutoSize = true;
			this.labelGender.Location = new System.Drawing.Point(6, 24);
			this.labelGender.Name = "labelGender";
			this.labelGender.Size = new System.Drawing.Size(45, 13);
			this.labelGender.TabIndex = 0;
			this.labelGender.Text = "Gender:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 215);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 23);
			this.label1.TabIndex = 25;
			this.label1.Text = "Version Number:";
			// 
			// textBoxVersion
			// 
			this.textBoxVersion.Location = new System.Drawing.Point(144, 212);
			this.textBoxVersion.Name = "textBoxVersion";
			this.textBoxVersion.Size = new System.Drawing.Size(128, 20);
			this.textBoxVersion.TabIndex = 26;
			this.textBoxVersion.Text = "1.0";
			// 
			// buttonEditNames
			// 
			this.buttonEditNames.Location = new System.Drawing.Point(144, 17);
			this.buttonEditNames.Name = "buttonEditNames";
			this.buttonEditNames.Size = new System.Drawing.Size(128, 23);
			this.buttonEditNames.TabIndex = 27;
			this.buttonEditNames.Text = "Edit Localized Names";
			this.buttonEditNames.UseVisualStyleBackColor = true;
			this.buttonEditNames.Click += new System.EventHandler(this.buttonEditNames_Click);
			// 
			// buttonEditProductName
			// 
			this.buttonEditProductName.Location = new System.Drawing.Point(101, 187);
			this.buttonEditProductName.Name = "buttonEditProductName";
			this.buttonEditProductName.Size = new System.Drawing.Size(37, 23);
			this.buttonEditProductName.TabIndex = 28;
			this.buttonEditProductName.Text = "lang";
			this.buttonEditProductName.UseVisualStyleBackColor = true;
			this.buttonEditProductName.Click += new System.EventHandler(this.buttonEditProductName_Click);
			// 
			// PresetProductDlg
			// 
			this.AcceptButton = this.btnCreate;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 389);
			this.Controls.Add(this.buttonEditProductName);
			this.Controls.Add(this.buttonEditNames);
			this.Controls.Add(this.textBoxVersion);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBoxScriptVOXParams);
			this.Controls.Add(this.groupBoxOutput);
			this.Controls.Add(this.numericVersion);
			this.Controls.Add(this.checkBoxVersionRequired);
			this.Controls.Add(this.chkPurchase);
			this.Controls.Add(this.radioZip);
			this.Controls.Add(this.radioUser);
			this.Controls.Add(this.btnBrowseZip);
			this.Controls.Add(this.txtZipFile);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.txtPresetFile);
			this.Controls.Add(this.txtSuiteName);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.txtSuiteID);
			this.Controls.Add(this.txtProdName);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.chkCertificate);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtProdID);
			this.Controls.Add(this.btnCreate);
			this.Controls.Add(this.lstPresets);
			this.Name = "PresetProductDlg";
			this.Text = "Create Product Preset";
			
			((System.ComponentModel.ISupportInitialize)(this.numericVersion)).EndInit();
			this.groupBoxOutput.ResumeLayout(false);
			this.groupBoxOutput.PerformLayout();
			this.groupBoxScriptVOXParams.ResumeLayout(false);
			this.groupBoxScriptVOXParams.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
			Loader.ResourceLoader.load_resources(this);

		}
		#endregion

		#region Control Event Handlers

		//
		// Create the product
		// 
		private void btnCreate_Click(object sender, System.EventArgs e)
		{
			// Get the product information as appropriate
			this.m_PresetProduct.ProductName = this.txtProdName.Text;
			// int.Parse throws on empty or non-numeric text, which happens after ProductName is
			// already assigned, so the product is left partly updated.
			this.m_PresetProduct.ProductID = int.Parse(this.txtProdID.Text);
			this.m_PresetProduct.SuiteID = int.Parse(this.txtSuiteID.Text);
			this.m_PresetProduct.SuiteName = this.txtSuiteName.Text;
			this.m_PresetProduct.RequiresCertificate = this.chkCertificate.Checked;
			// chkPurchase keeps its checked state while disabled, so it counts only when the
			// certificate box is also checked.
			this.m_PresetProduct.RequiresPurchase = this.chkPurchase.Checked && this.chkCertificate.Checked;
			// This is reset on every Create so a value from an earlier click does not carry over.
			// For example, with the box checked and the spinner at 3, it becomes 3; with the box
			// cleared, it stays 0.
			this.m_PresetProduct.VersionRequired   = 0;
			
			// Empty text keeps whatever VersionNumber the product already has.
			if(this.textBoxVersion.Text.Length > 0)
				this.m_PresetProduct.VersionNumber = this.textBoxVersion.Text;
			
			if(this.checkBoxVersionRequired.Checked && this.numericVersion.Value > 0)
				this.m_PresetProduct.VersionRequired = (int) this.numericVersion.Value;   
		}

		// choose the file for the presets
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			this.savePresetFileDialog.Filter = "Preset Files (*.sbpreset)|*.sbpreset";

			// Cancelling leaves the current path unchanged.
			if (DialogResult.OK != this.savePresetFileDialog.ShowDialog(this))
				return;

			this.txtPresetFile.Text = this.savePresetFileDialog.FileName;
		}


		// enable the zip file option
		private void radioZip_CheckedChanged(object sender, System.EventArgs e)
		{
			// This handler and radioUser_CheckedChanged set the same three controls to opposite
			// states, so either one firing on a switch leaves them consistent.
			this.lstPresets.Enabled = !this.radioZip.Checked;
			this.txtZipFile.Enabled = this.radioZip.Checked;
			this.btnBrowseZip.Enabled = this.radioZip.Checked;
		}

		// enable the user presets option
		private void radioUser_CheckedChanged(object sender, System.EventArgs e)
		{
			this.lstPresets.Enabled = this.radioUser.Checked;
			this.txtZipFile.Enabled = !this.radioUser.Checked;
			this.btnBrowseZip.Enabled = !this.radioUser.Checked;
		}

		// browse for the zip file
		private void btnBrowseZip_Click(object sender, System.EventArgs e)
		{
			this.openZipFileDialog.Filter = "Preset Zip Files (*.zip)|*.zip";
			if (DialogResult.OK != this.openZipFileDialog.ShowDialog(this))
				return;

			this.txtZipFile.Text = this.openZipFileDialog.FileName;
		}

		// certificate checkbox changed
		private void chkCertificate_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the enabled state changes; the purchase box keeps its check mark, which is why
			// btnCreate_Click also tests chkCertificate.
			this.chkPurchase.Enabled = this.chkCertificate.Checked;
		}

		private void checkBoxVersionRequired_CheckedChanged(object sender, System.EventArgs e)
		{
			this.numericVersion.Enabled = this.checkBoxVersionRequired.Checked;
		}

		private void radioButtonScriptVOX_CheckedChanged(object sender, System.EventArgs e)
		{
			// The trigger parameters can be edited only in ScriptVOX mode.
			this.groupBoxScriptVOXParams.Enabled = this.radioButtonScriptVOX.Checked;
		}

		private void lstPresets_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The combos show the first selected preset's values, and the flag stops the combo
			// handlers from writing those values straight back.
			if (this.radioButtonScriptVOX.Checked && lstPresets.SelectedItems.Count> 0)
			{
				ZalriDor.VoiceMorph.PresetItem preset = lstPresets.SelectedItems[0] as ZalriDor.VoiceMorph.PresetItem;

				this.m_busyInitialized = true;
				// The enum value is converted to its name so it matches the string items added in
				// InitializeGenderAndAgeLists.
				this.comboGender.SelectedItem = preset.VoiceGender.ToString();
				this.comboAge.SelectedItem = preset.VoiceAge.ToString();
				this.m_busyInitialized = false;

			}
		}

		private void comboGender_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The change goes into the preset object stored in the list itself, not a copy;
			// CheckedPresets copies it later.
			if (!this.m_busyInitialized && this.radioButtonScriptVOX.Checked && lstPresets.SelectedItems.Count > 0)
			{
				ZalriDor.VoiceMorph.PresetItem preset = lstPresets.SelectedItems[0] as ZalriDor.VoiceMorph.PresetItem;
				string genderName = comboGender.SelectedItem as string;
				// The name came from Enum.GetNames, so it parses back to the same member.
				ZalriDor.VoiceMorph.PresetItem.Gender gender =  (ZalriDor.VoiceMorph.PresetItem.Gender) Enum.Parse(typeof(ZalriDor.VoiceMorph.PresetItem.Gender),genderName);
				preset.VoiceGender = gender;
			}
		}

		private void comboAge_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!this.m_busyInitialized && this.radioButtonScriptVOX.Checked && lstPresets.SelectedItems.Count > 0)
			{
				ZalriDor.VoiceMorph.PresetItem preset = lstPresets.SelectedItems[0] as ZalriDor.VoiceMorph.PresetItem;
				string ageName = comboAge.SelectedItem as string;
				ZalriDor.VoiceMorph.PresetItem.Age age =  (ZalriDor.VoiceMorph.PresetItem.Age) Enum.Parse(typeof(ZalriDor.VoiceMorph.PresetItem.Age),ageName);
				preset.VoiceAge = age;
			}
		}


		private void buttonEditNames_Click(object sender, System.EventArgs e)
		{
			// With no selection, nothing opens; otherwise the editor gets the list's own preset
			// object.
			if(this.lstPresets.SelectedIndex != -1)
			{
				ZalriDor.VoiceMorph.PresetItem preset = lstPresets.SelectedItem as ZalriDor.VoiceMorph.PresetItem;		    
				PresetLocalizedNameEditor dlg = new PresetLocalizedNameEditor(preset);
				dlg.ShowDialog(this);
			}
		}

		private void buttonEditProductName_Click(object sender, System.EventArgs e)
		{
			// The name is copied from the text box first so the editor starts from what the user
			// typed, even before Create is pressed.
			m_PresetProduct.ProductName = this.txtProdName.Text;
			PresetProductLocalizedNameEditor dlg = new PresetProductLocalizedNameEditor(m_PresetProduct);
			dlg.ShowDialog(this);
		}
		#endregion

		private System.Windows.Forms.CheckedListBox lstPresets;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtProdID;
		private System.Windows.Forms.CheckBox chkCertificate;
		private System.Windows.Forms.TextBox txtProdName;
		private System.Windows.Forms.TextBox txtSuiteID;
		private System.Windows.Forms.TextBox txtSuiteName;
		private System.Windows.Forms.TextBox txtPresetFile;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.SaveFileDialog savePresetFileDialog;
		private System.Windows.Forms.Button btnBrowseZip;
		private System.Windows.Forms.RadioButton radioUser;
		private System.Windows.Forms.RadioButton radioZip;
		private System.Windows.Forms.TextBox txtZipFile;
		private System.Windows.Forms.OpenFileDialog openZipFileDialog;
		private System.Windows.Forms.CheckBox chkPurchase;
		/// <summary>
		/// This is the product the dialog builds; the Product property exposes it, and
		/// btnCreate_Click, CheckedPresets and the name editor all use it.
		/// </summary>
		private ZalriDor.VoiceMorph.PresetProduct m_PresetProduct;
		private System.Windows.Forms.CheckBox checkBoxVersionRequired;
		private System.Windows.Forms.NumericUpDown numericVersion;
		private System.Windows.Forms.GroupBox groupBoxOutput;
		private System.Windows.Forms.RadioButton radioButtonScriptVOX;
		private System.Windows.Forms.RadioButton radioButtonLogitech;
		private System.Windows.Forms.RadioButton radioButtonMorphVOXOutput;
		private System.Windows.Forms.GroupBox groupBoxScriptVOXParams;
		private System.Windows.Forms.Label labelAge;
		private System.Windows.Forms.Label labelGender;
		private System.Windows.Forms.ComboBox comboAge;
		private System.Windows.Forms.ComboBox comboGender;
		/// <summary>
		/// This is true only while code sets combo selections, and the combo handlers skip any
		/// write to a preset while it is set.
		/// </summary>
		private bool m_busyInitialized;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxVersion;
		private System.Windows.Forms.RadioButton radioButtonDiamondWare;
		private System.Windows.Forms.Button buttonEditNames;
		private System.Windows.Forms.Button buttonEditProductName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
	}
}
