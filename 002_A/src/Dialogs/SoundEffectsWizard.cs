/*
 * Runs a seven-page wizard that builds a new sound-effect pack or edits an existing one, driven by
 * the show and close events of its pages. All pages sit in one fixed sequence, and the radio
 * buttons plus editExisting decide which pages each handler passes over, so the create and load
 * paths share that sequence. The pack's location is kept in packFilePath, set either from the
 * typed name or from the chosen AddOnEntry. The list box holds the SoundEffectItem objects that
 * the save page converts and hands to packStore. Previews share _isPlaying, the timer and
 * Method_StopPlay, which every exit from the modify page and the form's Closing call to reset
 * playback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using ZalriDor.VoiceMorph;
using ns8;
using ns12;
using ns22;
using AudioFileDialogs;
using ns32;

namespace Dialogs
{
    public class SoundEffectsWizard : Form
    {
        #region Member Variables
        /// <summary>
        /// True when the catalog holds at least one entry whose Int32_0 is -1. It is only computed
        /// in Load when no pack was passed in, and it decides whether the choice page is skipped.
        /// </summary>
        private bool hasCustomPacks;
        private PackStore packStore;
        /// <summary>
        /// Full path of the pack being built or edited. It is set on leaving the create page or the
        /// load page, or on showing the modify page while editing, and it serves both the
        /// duplicate-name check and the save.
        /// </summary>
        private string packFilePath;
        /// <summary>
        /// Stops the chosen pack's items from being reloaded over the user's edits when the load
        /// step runs again; it is cleared whenever another pack is picked in the combo.
        /// </summary>
        private bool packLoaded;
        /// <summary>
        /// Pack to edit: given by the editing constructor or taken from the combo box; it stays
        /// null on the create path.
        /// </summary>
        private AddOnEntry selectedPack;
        /// <summary>
        /// Set only by the constructor that takes an AddOnEntry; it sends Load straight to the
        /// modify page and makes that page load the items itself.
        /// </summary>
        private bool editExisting;
        /// <summary>
        /// Assigned through AudioHandler. Previews of local files call it directly, while the timer
        /// and stop logic skip it while it is null.
        /// </summary>
        private AudioEngine audioEngine;
        /// <summary>
        /// True from a preview start that did not throw until Method_StopPlay runs; the Listen
        /// button toggles on it.
        /// </summary>
        private bool _isPlaying;
        private Wizard wizardSfx;
        private WizardPage wizardPageIntro;
        private Label labelWelcomeTop;
        private PictureBox pictIntro;
        private Label labelIntro;
        private Label labelWelcome;
        private WizardPage wizardPageLoadPack;
        private WizardPage wizardPageModifyPack;
        private WizardPage wizardPageSavePack;
        private WizardPage wizardPageFinish;
        private Label label1;
        private GroupBox gbSfxPack;
        private Label lblSfxLoad;
        private RadioButton rbCreatePack;
        private RadioButton rbLoadPack;
        private WizardPage wizardPageCreatePack;
        private WizardPage wizardPageLoadExisting;
        private Label lblCreateNewTitle;
        private Label labelLoadExistingPack;
        private Label labelChooseName;
        private Label labelNameLabel;
        private TextBox textNewName;
        private Label labelLoadPackText;
        private Label labelPackList;
        private ComboBox comboLoadSfxPack;
        private Label labelModifyTitle;
        private Label labelModifyIntroText;
        private ListBox lbSoundEffects;
        private Button buttonListen;
        private Button buttonAdd;
        private Button buttonRemove;
        private Label labelSaveTitle;
        private Label labelSaveIntroText;
        private GroupBox gbSaveList;
        private TextBox textPackNameSave;
        private Label labelPackNameSaveLabel;
        private Label labelSoundEffectsSaveList;
        private Label labelContinueSaveText;
        private PictureBox pictureBox1;
        private Label labelFinishTitle;
        private Label labelFinishedLabel;
        private Label labelFinishedText;
        private TextBox textListSfxSave;
        private ErrorProvider errorProvider;
        private OpenFileDialog openFileDialog;
        private Button buttonRename;
        private ProgressBar pbSave;
        /// <summary>
        /// Ticks every 1000 ms while a preview runs, so the button can revert once playback ends by
        /// itself.
        /// </summary>
        private Timer timerPlayback;
        private Button btnDescription;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructor, Destructor, and Init
        /// <summary>
        /// Editing entry point: the default constructor builds the form first, then the pack and
        /// edit flag are set, before Load reads them.
        /// </summary>
        public SoundEffectsWizard(AddOnEntry product) : this()
        { 
            selectedPack = product;
            editExisting = true;
        }
        public SoundEffectsWizard()
        {
            InitializeComponent();
            selectedPack = null;
            editExisting = false;
            hasCustomPacks = false;
            packStore = new PackStore(null);
            packLoaded = false;
            // The combo starts empty so that the load page's first forward show fills it from the
            // catalog.
            comboLoadSfxPack.Items.Clear();
        }

        /// <summary>
        /// Write-only; the owner assigns the engine, which previews of files on disk need.
        /// </summary>
        public AudioEngine AudioHandler
        {
            set
            {
                audioEngine = value;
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
        /// Registers the page order Intro, LoadPack, CreatePack, LoadExisting, ModifyPack,
        /// SavePack, Finish through GClass135_0.method_1. Going by the handler names, page Event_0
        /// is wired to close-from-back, Event_1 to close-from-next, Event_2 to show-from-back and
        /// Event_3 to show-from-next. The create option starts checked and the file dialog allows
        /// multiple selection.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundEffectsWizard));
			this.wizardSfx = new ns32.Wizard();
			this.wizardPageIntro = new ns32.WizardPage();
			this.labelWelcome = new System.Windows.Forms.Label();
			this.labelIntro = new System.Windows.Forms.Label();
			this.pictIntro = new System.Windows.Forms.PictureBox();
			this.labelWelcomeTop = new System.Windows.Forms.Label();
			this.wizardPageFinish = new ns32.WizardPage();
			this.labelFinishedText = new System.Windows.Forms.Label();
			this.labelFinishedLabel = new System.Windows.Forms.Label();
			this.labelFinishTitle = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.wizardPageSavePack = new ns32.WizardPage();
			this.pbSave = new System.Windows.Forms.ProgressBar();
			this.labelContinueSaveText = new System.Windows.Forms.Label();
			this.gbSaveList = new System.Windows.Forms.GroupBox();
			this.textListSfxSave = new System.Windows.Forms.TextBox();
			this.labelSoundEffectsSaveList = new System.Windows.Forms.Label();
			this.textPackNameSave = new System.Windows.Forms.TextBox();
			this.labelPackNameSaveLabel = new System.Windows.Forms.Label();
			this.labelSaveIntroText = new System.Windows.Forms.Label();
			this.labelSaveTitle = new System.Windows.Forms.Label();
			this.wizardPageModifyPack = new ns32.WizardPage();
			this.btnDescription = new System.Windows.Forms.Button();
			this.buttonRename = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonListen = new System.Windows.Forms.Button();
			this.lbSoundEffects = new System.Windows.Forms.ListBox();
			this.labelModifyIntroText = new System.Windows.Forms.Label();
			this.labelModifyTitle = new System.Windows.Forms.Label();
			this.wizardPageLoadExisting = new ns32.WizardPage();
			this.comboLoadSfxPack = new System.Windows.Forms.ComboBox();
			this.labelPackList = new System.Windows.Forms.Label();
			this.labelLoadPackText = new System.Windows.Forms.Label();
			this.labelLoadExistingPack = new System.Windows.Forms.Label();
			this.wizardPageCreatePack = new ns32.WizardPage();
			this.textNewName = new System.Windows.Forms.TextBox();
			this.labelNameLabel = new System.Windows.Forms.Label();
			this.labelChooseName = new System.Windows.Forms.Label();
			this.lblCreateNewTitle = new System.Windows.Forms.Label();
			this.wizardPageLoadPack = new ns32.WizardPage();
			this.lblSfxLoad = new System.Windows.Forms.Label();
			this.gbSfxPack = new System.Windows.Forms.GroupBox();
			this.rbLoadPack = new System.Windows.Forms.RadioButton();
			this.rbCreatePack = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.timerPlayback = new System.Windows.Forms.Timer(this.components);
			this.wizardSfx.SuspendLayout();
			this.wizardPageIntro.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictIntro)).BeginInit();
			this.wizardPageFinish.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.wizardPageSavePack.SuspendLayout();
			this.gbSaveList.SuspendLayout();
			this.wizardPageModifyPack.SuspendLayout();
			this.wizardPageLoadExisting.SuspendLayout();
			this.wizardPageCreatePack.SuspendLayout();
			this.wizardPageLoadPack.SuspendLayout();
			this.gbSfxPack.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// wizardSfx
			// 
			this.wizardSfx.Controls.Add(this.wizardPageFinish);
			this.wizardSfx.Controls.Add(this.wizardPageSavePack);
			this.wizardSfx.Controls.Add(this.wizardPageModifyPack);
			this.wizardSfx.Controls.Add(this.wizardPageLoadExisting);
			this.wizardSfx.Controls.Add(this.wizardPageCreatePack);
			this.wizardSfx.Controls.Add(this.wizardPageLoadPack);
			this.wizardSfx.Controls.Add(this.wizardPageIntro);
			resources.ApplyResources(this.wizardSfx, "wizardSfx");
			this.wizardSfx.Name = "wizardSfx";
			this.wizardSfx.GClass135_0.method_1(new ns32.WizardPage[] {
				this.wizardPageIntro,
				this.wizardPageLoadPack,
				this.wizardPageCreatePack,
				this.wizardPageLoadExisting,
				this.wizardPageModifyPack,
				this.wizardPageSavePack,
				this.wizardPageFinish});
			this.wizardSfx.Validating += new System.ComponentModel.CancelEventHandler(this.wizardSfx_Validating);
			// 
			// wizardPageIntro
			// 
			this.wizardPageIntro.Controls.Add(this.labelWelcome);
			this.wizardPageIntro.Controls.Add(this.labelIntro);
			this.wizardPageIntro.Controls.Add(this.pictIntro);
			this.wizardPageIntro.Controls.Add(this.labelWelcomeTop);
			resources.ApplyResources(this.wizardPageIntro, "wizardPageIntro");
			this.wizardPageIntro.Boolean_0 = false;
			this.wizardPageIntro.Name = "wizardPageIntro";
			// 
			// labelWelcome
			// 
			resources.ApplyResources(this.labelWelcome, "labelWelcome");
			this.labelWelcome.Name = "labelWelcome";
			// 
			// labelIntro
			// 
			resources.ApplyResources(this.labelIntro, "labelIntro");
			this.labelIntro.Name = "labelIntro";
			// 
			// pictIntro
			// 
			this.pictIntro.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.pictIntro, "pictIntro");
			this.pictIntro.Name = "pictIntro";
			this.pictIntro.TabStop = false;
			// 
			// labelWelcomeTop
			// 
			this.labelWelcomeTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.labelWelcomeTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelWelcomeTop, "labelWelcomeTop");
			this.labelWelcomeTop.ForeColor = System.Drawing.Color.White;
			this.labelWelcomeTop.Name = "labelWelcomeTop";
			// 
			// wizardPageFinish
			// 
			this.wizardPageFinish.Controls.Add(this.labelFinishedText);
			this.wizardPageFinish.Controls.Add(this.labelFinishedLabel);
			this.wizardPageFinish.Controls.Add(this.labelFinishTitle);
			this.wizardPageFinish.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.wizardPageFinish, "wizardPageFinish");
			this.wizardPageFinish.Boolean_0 = false;
			this.wizardPageFinish.Name = "wizardPageFinish";
			this.wizardPageFinish.Event_3 += new System.EventHandler(this.wizardPageFinish_ShowFromNext);
			// 
			// labelFinishedText
			// 
			this.labelFinishedText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.labelFinishedText, "labelFinishedText");
			this.labelFinishedText.Name = "labelFinishedText";
			// 
			// labelFinishedLabel
			// 
			resources.ApplyResources(this.labelFinishedLabel, "labelFinishedLabel");
			this.labelFinishedLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelFinishedLabel.Name = "labelFinishedLabel";
			// 
			// labelFinishTitle
			// 
			this.labelFinishTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.labelFinishTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelFinishTitle, "labelFinishTitle");
			this.labelFinishTitle.ForeColor = System.Drawing.Color.White;
			this.labelFinishTitle.Name = "labelFinishTitle";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// wizardPageSavePack
			// 
			this.wizardPageSavePack.Controls.Add(this.pbSave);
			this.wizardPageSavePack.Controls.Add(this.labelContinueSaveText);
			this.wizardPageSavePack.Controls.Add(this.gbSaveList);
			this.wizardPageSavePack.Controls.Add(this.labelSaveIntroText);
			this.wizardPageSavePack.Controls.Add(this.labelSaveTitle);
			resources.ApplyResources(this.wizardPageSavePack, "wizardPageSavePack");
			this.wizardPageSavePack.Boolean_0 = false;
			this.wizardPageSavePack.Name = "wizardPageSavePack";
			this.wizardPageSavePack.Event_1 += new ns32.WizardPageEventHandler(this.wizardPageSavePack_CloseFromNext);
			this.wizardPageSavePack.Event_3 += new System.EventHandler(this.wizardPageSavePack_ShowFromNext);
			// 
			// pbSave
			// 
			resources.ApplyResources(this.pbSave, "pbSave");
			this.pbSave.Name = "pbSave";
			this.pbSave.Step = 1;
			this.pbSave.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// labelContinueSaveText
			// 
			resources.ApplyResources(this.labelContinueSaveText, "labelContinueSaveText");
			this.labelContinueSaveText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelContinueSaveText.Name = "labelContinueSaveText";
			// 
			// gbSaveList
			// 
			this.gbSaveList.Controls.Add(this.textListSfxSave);
			this.gbSaveList.Controls.Add(this.labelSoundEffectsSaveList);
			this.gbSaveList.Controls.Add(this.textPackNameSave);
			this.gbSaveList.Controls.Add(this.labelPackNameSaveLabel);
			this.gbSaveList.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.gbSaveList, "gbSaveList");
			this.gbSaveList.Name = "gbSaveList";
			this.gbSaveList.TabStop = false;
			// 
			// textListSfxSave
			// 
			resources.ApplyResources(this.textListSfxSave, "textListSfxSave");
			this.textListSfxSave.Name = "textListSfxSave";
			this.textListSfxSave.ReadOnly = true;
			// 
			// labelSoundEffectsSaveList
			// 
			resources.ApplyResources(this.labelSoundEffectsSaveList, "labelSoundEffectsSaveList");
			this.labelSoundEffectsSaveList.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelSoundEffectsSaveList.Name = "labelSoundEffectsSaveList";
			// 
			// textPackNameSave
			// 
			resources.ApplyResources(this.textPackNameSave, "textPackNameSave");
			this.textPackNameSave.Name = "textPackNameSave";
			this.textPackNameSave.ReadOnly = true;
			// 
			// labelPackNameSaveLabel
			// 
			resources.ApplyResources(this.labelPackNameSaveLabel, "labelPackNameSaveLabel");
			this.labelPackNameSaveLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelPackNameSaveLabel.Name = "labelPackNameSaveLabel";
			// 
			// labelSaveIntroText
			// 
			resources.ApplyResources(this.labelSaveIntroText, "labelSaveIntroText");
			this.labelSaveIntroText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelSaveIntroText.Name = "labelSaveIntroText";
			// 
			// labelSaveTitle
			// 
			this.labelSaveTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.labelSaveTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelSaveTitle, "labelSaveTitle");
			this.labelSaveTitle.ForeColor = System.Drawing.Color.White;
			this.labelSaveTitle.Name = "labelSaveTitle";
			// 
			// wizardPageModifyPack
			// 
			this.wizardPageModifyPack.Controls.Add(this.btnDescription);
			this.wizardPageModifyPack.Controls.Add(this.buttonRename);
			this.wizardPageModifyPack.Controls.Add(this.buttonRemove);
			this.wizardPageModifyPack.Controls.Add(this.buttonAdd);
			this.wizardPageModifyPack.Controls.Add(this.buttonListen);
			this.wizardPageModifyPack.Controls.Add(this.lbSoundEffects);
			this.wizardPageModifyPack.Controls.Add(this.labelModifyIntroText);
			this.wizardPageModifyPack.Controls.Add(this.labelModifyTitle);
			resources.ApplyResources(this.wizardPageModifyPack, "wizardPageModifyPack");
			this.wizardPageModifyPack.Boolean_0 = false;
			this.wizardPageModifyPack.Name = "wizardPageModifyPack";
			this.wizardPageModifyPack.Event_1 += new ns32.WizardPageEventHandler(this.wizardPageModifyPack_CloseFromNext);
			this.wizardPageModifyPack.Event_0 += new ns32.WizardPageEventHandler(this.wizardPageModifyPack_CloseFromBack);
			this.wizardPageModifyPack.Event_2 += new System.EventHandler(this.wizardPageModifyPack_ShowFromBack);
			this.wizardPageModifyPack.Event_3 += new System.EventHandler(this.wizardPageModifyPack_ShowFromNext);
			// 
			// btnDescription
			// 
			resources.ApplyResources(this.btnDescription, "btnDescription");
			this.btnDescription.Name = "btnDescription";
			this.btnDescription.Click += new System.EventHandler(this.btnDescription_Click);
			// 
			// buttonRename
			// 
			resources.ApplyResources(this.buttonRename, "buttonRename");
			this.buttonRename.Name = "buttonRename";
			this.buttonRename.Click += new System.EventHandler(this.buttonRename_Click);
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonListen
			// 
			resources.ApplyResources(this.buttonListen, "buttonListen");
			this.buttonListen.Name = "buttonListen";
			this.buttonListen.Click += new System.EventHandler(this.buttonListen_Click);
			// 
			// lbSoundEffects
			// 
			resources.ApplyResources(this.lbSoundEffects, "lbSoundEffects");
			this.lbSoundEffects.Name = "lbSoundEffects";
			this.lbSoundEffects.SelectedIndexChanged += new System.EventHandler(this.lbSoundEffects_SelectedIndexChanged);
			this.lbSoundEffects.DoubleClick += new System.EventHandler(this.lbSoundEffects_DoubleClick);
			// 
			// labelModifyIntroText
			// 
			resources.ApplyResources(this.labelModifyIntroText, "labelModifyIntroText");
			this.labelModifyIntroText.Name = "labelModifyIntroText";
			// 
			// labelModifyTitle
			// 
			this.labelModifyTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.labelModifyTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelModifyTitle, "labelModifyTitle");
			this.labelModifyTitle.ForeColor = System.Drawing.Color.White;
			this.labelModifyTitle.Name = "labelModifyTitle";
			// 
			// wizardPageLoadExisting
			// 
			this.wizardPageLoadExisting.Controls.Add(this.comboLoadSfxPack);
			this.wizardPageLoadExisting.Controls.Add(this.labelPackList);
			this.wizardPageLoadExisting.Controls.Add(this.labelLoadPackText);
			this.wizardPageLoadExisting.Controls.Add(this.labelLoadExistingPack);
			resources.ApplyResources(this.wizardPageLoadExisting, "wizardPageLoadExisting");
			this.wizardPageLoadExisting.Boolean_0 = false;
			this.wizardPageLoadExisting.Name = "wizardPageLoadExisting";
			this.wizardPageLoadExisting.Event_1 += new ns32.WizardPageEventHandler(this.wizardPageLoadExisting_CloseFromNext);
			this.wizardPageLoadExisting.Event_2 += new System.EventHandler(this.wizardPageLoadExisting_ShowFromBack);
			this.wizardPageLoadExisting.Event_3 += new System.EventHandler(this.wizardPageLoadExisting_ShowFromNext);
			// 
			// comboLoadSfxPack
			// 
			this.comboLoadSfxPack.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboLoadSfxPack, "comboLoadSfxPack");
			this.comboLoadSfxPack.Name = "comboLoadSfxPack";
			this.comboLoadSfxPack.SelectedIndexChanged += new System.EventHandler(this.comboLoadSfxPack_SelectedIndexChanged);
			// 
			// labelPackList
			// 
			resources.ApplyResources(this.labelPackList, "labelPackList");
			this.labelPackList.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelPackList.Name = "labelPackList";
			// 
			// labelLoadPackText
			// 
			resources.ApplyResources(this.labelLoadPackText, "labelLoadPackText");
			this.labelLoadPackText.Name = "labelLoadPackText";
			// 
			// labelLoadExistingPack
			// 
			this.labelLoadExistingPack.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.labelLoadExistingPack.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.labelLoadExistingPack, "labelLoadExistingPack");
			this.labelLoadExistingPack.ForeColor = System.Drawing.Color.White;
			this.labelLoadExistingPack.Name = "labelLoadExistingPack";
			// 
			// wizardPageCreatePack
			// 
			this.wizardPageCreatePack.Controls.Add(this.textNewName);
			this.wizardPageCreatePack.Controls.Add(this.labelNameLabel);
			this.wizardPageCreatePack.Controls.Add(this.labelChooseName);
			this.wizardPageCreatePack.Controls.Add(this.lblCreateNewTitle);
			resources.ApplyResources(this.wizardPageCreatePack, "wizardPageCreatePack");
			this.wizardPageCreatePack.Boolean_0 = false;
			this.wizardPageCreatePack.Name = "wizardPageCreatePack";
			this.wizardPageCreatePack.Event_1 += new ns32.WizardPageEventHandler(this.wizardPageCreatePack_CloseFromNext);
			this.wizardPageCreatePack.Event_0 += new ns32.WizardPageEventHandler(this.wizardPageCreatePack_CloseFromBack);
			this.wizardPageCreatePack.Event_2 += new System.EventHandler(this.wizardPageCreatePack_ShowFromBack);
			this.wizardPageCreatePack.Event_3 += new System.EventHandler(this.wizardPageCreatePack_ShowFromNext);
			// 
			// textNewName
			// 
			resources.ApplyResources(this.textNewName, "textNewName");
			this.textNewName.Name = "textNewName";
			this.textNewName.TextChanged += new System.EventHandler(this.textNewName_TextChanged);
			this.textNewName.Validating += new System.ComponentModel.CancelEventHandler(this.textNewName_Validating);
			// 
			// labelNameLabel
			// 
			resources.ApplyResources(this.labelNameLabel, "labelNameLabel");
			this.labelNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelNameLabel.Name = "labelNameLabel";
			// 
			// labelChooseName
			// 
			resources.ApplyResources(this.labelChooseName, "labelChooseName");
			this.labelChooseName.Name = "labelChooseName";
			// 
			// lblCreateNewTitle
			// 
			this.lblCreateNewTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.lblCreateNewTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.lblCreateNewTitle, "lblCreateNewTitle");
			this.lblCreateNewTitle.ForeColor = System.Drawing.Color.White;
			this.lblCreateNewTitle.Name = "lblCreateNewTitle";
			// 
			// wizardPageLoadPack
			// 
			this.wizardPageLoadPack.Controls.Add(this.lblSfxLoad);
			this.wizardPageLoadPack.Controls.Add(this.gbSfxPack);
			this.wizardPageLoadPack.Controls.Add(this.label1);
			resources.ApplyResources(this.wizardPageLoadPack, "wizardPageLoadPack");
			this.wizardPageLoadPack.Boolean_0 = false;
			this.wizardPageLoadPack.Name = "wizardPageLoadPack";
			this.wizardPageLoadPack.Event_2 += new System.EventHandler(this.wizardPageLoadPack_ShowFromBack);
			this.wizardPageLoadPack.Event_3 += new System.EventHandler(this.wizardPageLoadPack_ShowFromNext);
			// 
			// lblSfxLoad
			// 
			resources.ApplyResources(this.lblSfxLoad, "lblSfxLoad");
			this.lblSfxLoad.Name = "lblSfxLoad";
			// 
			// gbSfxPack
			// 
			resources.ApplyResources(this.gbSfxPack, "gbSfxPack");
			this.gbSfxPack.Controls.Add(this.rbLoadPack);
			this.gbSfxPack.Controls.Add(this.rbCreatePack);
			this.gbSfxPack.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbSfxPack.Name = "gbSfxPack";
			this.gbSfxPack.TabStop = false;
			// 
			// rbLoadPack
			// 
			resources.ApplyResources(this.rbLoadPack, "rbLoadPack");
			this.rbLoadPack.Name = "rbLoadPack";
			// 
			// rbCreatePack
			// 
			resources.ApplyResources(this.rbCreatePack, "rbCreatePack");
			this.rbCreatePack.Checked = true;
			this.rbCreatePack.Name = "rbCreatePack";
			this.rbCreatePack.TabStop = true;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.White;
			this.label1.Name = "label1";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this.wizardSfx;
			// 
			// openFileDialog
			// 
			this.openFileDialog.Multiselect = true;
			// 
			// timerPlayback
			// 
			this.timerPlayback.Interval = 1000;
			this.timerPlayback.Tick += new System.EventHandler(this.timerPlayback_Tick);
			// 
			// SoundEffectsWizard
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.wizardSfx);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SoundEffectsWizard";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.SoundEffectsWizard_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.SoundEffectsWizard_Closing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SoundEffectsWizard_HelpRequested);
			this.wizardSfx.ResumeLayout(false);
			this.wizardPageIntro.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictIntro)).EndInit();
			this.wizardPageFinish.ResumeLayout(false);
			this.wizardPageFinish.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.wizardPageSavePack.ResumeLayout(false);
			this.wizardPageSavePack.PerformLayout();
			this.gbSaveList.ResumeLayout(false);
			this.gbSaveList.PerformLayout();
			this.wizardPageModifyPack.ResumeLayout(false);
			this.wizardPageLoadExisting.ResumeLayout(false);
			this.wizardPageLoadExisting.PerformLayout();
			this.wizardPageCreatePack.ResumeLayout(false);
			this.wizardPageCreatePack.PerformLayout();
			this.wizardPageLoadPack.ResumeLayout(false);
			this.gbSfxPack.ResumeLayout(false);
			this.gbSfxPack.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
        }
        #endregion

        #region Event Handlers and Private Methods

        private void SoundEffectsWizard_Load(object sender, System.EventArgs e)
        {
            // Without a pack to edit we start fresh and check whether
            // any user-made packs exist that could be loaded.
            if (null == selectedPack)
            {
                // Example: catalog entries with Int32_0 values 3, -1 and 7 give true. -1 is also
                // the value the save step writes into new packs.
                hasCustomPacks = AddOnCatalog.GClass125_0.ArrayList_0.Cast<AddOnEntry>().Any(product => product.Int32_0 == -1);
            }
            else
            {
                // Forcing the load option makes later handlers take their load branches, and
                // method_3 is handed the modify page directly.
                rbLoadPack.Checked = true;
                wizardSfx.method_3(wizardPageModifyPack);
            }
        }

        private void textNewName_TextChanged(object sender, System.EventArgs e)
        {
            if (textNewName.Text.Length > 0)
            {
                // Only letters, digits and whitespace are kept, so typing "My-Pack" leaves
                // "MyPack".
                for (int charIndex = 0; charIndex < textNewName.Text.Length; charIndex++)
                {
                    char c = textNewName.Text[charIndex];
                    if (!(char.IsLetter(c) || char.IsNumber(c) || char.IsWhiteSpace(c)))
                    {
                        //invalid char
                        // remove if found
                        string strInvalidChar = c.ToString();
                        // Setting Text below raises TextChanged again, so this handler reruns on
                        // the shortened text. The caret is then put one place left of where it
                        // stood.
                        int idxInsertPoint = textNewName.SelectionStart;
                        textNewName.Text = textNewName.Text.Replace(strInvalidChar, "");
                        // note - this removes all instances of the char from the
                        // text string. We could just remove the one invalid char by finding
                        // out where the invalid char was then updating the textbox
                        textNewName.SelectionStart = idxInsertPoint - 1;
                    }
                }
            }
            // Boolean_0 follows whether any name text remains, and the error icon shows "Name
            // Required" while it is empty.
            if (textNewName.Text.Length <= 0 )
            {
                errorProvider.SetError(textNewName,"Name Required");
                wizardSfx.Boolean_0 = false;
            }
            else
            {
                errorProvider.SetError(textNewName,"");
                wizardSfx.Boolean_0 = true;
            }
        }

        /// <summary>
        /// Forward from the intro: with no user-made packs the choice page hands the create page to
        /// method_3.
        /// </summary>
        private void wizardPageLoadPack_ShowFromNext(object sender, System.EventArgs e)
        {
            if (!hasCustomPacks)
            {
                wizardSfx.method_3(wizardPageCreatePack);
            }
        }

        /// <summary>
        /// Backward counterpart: with nothing to load, method_5 is given the intro page.
        /// </summary>
        private void wizardPageLoadPack_ShowFromBack(object sender, System.EventArgs e)
        {
            if (!hasCustomPacks)
            {
                wizardSfx.method_5(wizardPageIntro);
            }
        }

        /// <summary>
        /// On the create path this page is passed over to the modify page.
        /// </summary>
        private void wizardPageLoadExisting_ShowFromNext(object sender, System.EventArgs e)
        {
            if (rbCreatePack.Checked)
            {
                wizardSfx.method_3(wizardPageModifyPack);
            }
            else
            {
                // The combo is filled only once. Setting index 0 raises SelectedIndexChanged,
                // which sets selectedPack and clears packLoaded, and Boolean_0 is set true only
                // when at least one pack was found.
                if (0 == comboLoadSfxPack.Items.Count)
                {
                    foreach (AddOnEntry product in AddOnCatalog.GClass125_0.ArrayList_0)
                    {
                        if (-1 != product.Int32_0)
                        {
                            continue;
                        }
                        comboLoadSfxPack.Items.Add(product); 
                    }
                    if (comboLoadSfxPack.Items.Count > 0)
                    {
                        comboLoadSfxPack.SelectedIndex = 0;
                        wizardSfx.Boolean_0 = true;
                    }
                }
            }
        }

        /// <summary>
        /// Back from the modify page on the create path, method_5 is given the create page instead.
        /// </summary>
        private void wizardPageLoadExisting_ShowFromBack(object sender, System.EventArgs e)
        {
            if (rbCreatePack.Checked)
            {
                wizardSfx.method_5(wizardPageCreatePack);
            }
        }

        /// <summary>
        /// Repeats the empty-name check when focus leaves the box, keeping Boolean_0 and the error
        /// icon in step with it.
        /// </summary>
        private void textNewName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (textNewName.Text.Length > 0)
            {
                errorProvider.SetError(textNewName,"");
                wizardSfx.Boolean_0 = true;
            }
            else
            {
                errorProvider.SetError(textNewName,"Name Required");
                wizardSfx.Boolean_0 = false;
            }
        }

        /// <summary>
        /// On the load path this page hands LoadExisting to method_3. On the create path, an empty
        /// name sets Boolean_0 false on arrival.
        /// </summary>
        private void wizardPageCreatePack_ShowFromNext(object sender, System.EventArgs e)
        {
            if (rbLoadPack.Checked)
            {
                wizardSfx.method_3(wizardPageLoadExisting);
            }
            else
            {
                if (textNewName.Text.Length == 0)
                {
                    wizardSfx.Boolean_0 = false;
                }
            }
        }

        /// <summary>
        /// Each selected file is tried on its own, so good files are still added when others fail.
        /// The failures are gathered into one message box, one reason per line.
        /// </summary>
        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            OpenFilterBuilder enc = new OpenFilterBuilder();
            openFileDialog.Filter = enc.GetOpenFilterList();
            if (DialogResult.OK == openFileDialog.ShowDialog(this))
            {
                List<string> errorList = new List<string>();
                foreach (string path in openFileDialog.FileNames)
                {
                    string error = AddSoundEffectFile(path);
                    if (string.Empty != error)
                    {
                        errorList.Add(error);
                    }
                }
                if (errorList.Count > 0)
                {
                    string msg = string.Empty;
                    foreach(string error in errorList)
                    {
                        msg += error + "\r\n";
                    }
                    MessageBox.Show("Unable add files because of:\r\n\r\n" + msg, "Error adding files");
                }
            }
        }

        /// <summary>
        /// Adds the file to the list if it is a valid sound file that is not listed yet.
        /// 
        /// return error string
        ///     empty - if added fine
        ///     error - if something stopped it
        /// </summary>
        private string AddSoundEffectFile(string filePath)
        {
            // The format check comes first, then the duplicate check, so an unsupported file that
            // is already listed reports only the format error.
            string sResult = string.Empty;
            FileInfo fileInfo = new FileInfo(filePath);
            string name = fileInfo.Name;
            if (!AudioConverter.smethod_0(filePath))
            {
                sResult = ZalriDor.VoiceMorph.Properties.Resources.UNKNOWN_FILE_FORMAT + ": " + name;
            }
            else if (IsFileAlreadyAdded(filePath))
            {
                sResult = string.Format(ZalriDor.VoiceMorph.Properties.Resources.NAME_ADDED_ALREADY, name);
            }
            else
            {
                // The item gets a fresh Guid, -1, the file name with its extension as display
                // name, an empty description, the source path and the current packFilePath.
                SoundEffectItem item = new SoundEffectItem(Guid.NewGuid(), -1, name, "", filePath, packFilePath);
                lbSoundEffects.Items.Add(item);
                // Selects the first file added to an empty selection, which enables the item
                // buttons through SelectedIndexChanged.
                if (lbSoundEffects.SelectedItems.Count == 0)
                {
                    lbSoundEffects.SelectedItem = item;
                }
            }
            return sResult;
        }

        /// <summary>
        /// Compares String_2 with plain string equality. "C:\a.wav" and "c:\A.wav" therefore count
        /// as different files.
        /// </summary>
        private bool IsFileAlreadyAdded(string filePath)
        {
            bool result = false;
            foreach (SoundEffectItem item in lbSoundEffects.Items)
            {
                if (item.String_2 == filePath)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        private void wizardPageCreatePack_CloseFromBack(object sender, ns32.WizardPageEventArgs e)
        {
            errorProvider.SetError(textNewName,"");
        }

        private void wizardPageCreatePack_CloseFromNext(object sender, ns32.WizardPageEventArgs e)
        {
            errorProvider.SetError(textNewName,"");
            // Built here so that the modify page can check for an existing file. Example: the name
            // " Birds " gives the sound-effects directory plus "\Birds.sbfx".
            string path = AddOnCatalog.GClass125_0.GetSoundEffectsDirectory(AddOnCatalog.SoundEffectKind.const_1, true) + "\\" + textNewName.Text.Trim() + ".sbfx";
            packFilePath = path;
        }

        /// <summary>
        /// The preview, remove, rename and description buttons are enabled only while an item is
        /// selected.
        /// </summary>
        private void lbSoundEffects_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lbSoundEffects.SelectedItems.Count > 0)
            {
                buttonListen.Enabled = true;
                buttonRemove.Enabled = true;
                buttonRename.Enabled = true;
                btnDescription.Enabled = true;
            }
            else
            {
                buttonListen.Enabled = false;
                buttonRemove.Enabled = false;
                buttonRename.Enabled = false;
                btnDescription.Enabled = false;
            }
        }

        /// <summary>
        /// Toggles the preview. Double-click always starts one instead.
        /// </summary>
        private void buttonListen_Click(object sender, System.EventArgs e)
        {
            if (_isPlaying)
            {
               Method_StopPlay(); 
            }
            else
            {
                Method_StartPlay();
            }
        }

        private void lbSoundEffects_DoubleClick(object sender, System.EventArgs e)
        {
            Method_StartPlay();
        }

        /// <summary>
        /// Does nothing without a selected SoundEffectItem.
        /// </summary>
        private void Method_StartPlay()
        {
            if (lbSoundEffects.SelectedItems.Count > 0)
            {
                SoundEffectItem soundEffect = lbSoundEffects.SelectedItem as SoundEffectItem;
                if (null != soundEffect)
                {
                    try
                    {
                        // A String_2 that names no file on disk is passed as the whole item to the
                        // catalog with the Double_0 setting.
                        if (!System.IO.File.Exists(soundEffect.String_2))
                        {
                            // not on the local disk, let the catalog play it
                            AddOnCatalog.GClass125_0.method_11(soundEffect, AppSettings2.GClass74_0.Double_0);
                        }
                        else
                        {
                            // Boolean_5 chooses whether String_4 or the engine's method_2 result
                            // is passed as the first argument.
                            if (AppSettings2.GClass74_0.Boolean_5)
                            {
                                audioEngine.method_41(AppSettings2.GClass74_0.String_4, soundEffect.String_2, 1.0);
                            }
                            else
                            {
                                audioEngine.method_41(audioEngine.method_2(), soundEffect.String_2, 1.0);
                            }
                        }

                        // Only reached when no call above threw. An exception is swallowed and
                        // leaves _isPlaying false and the button text unchanged.
                        _isPlaying = true;
                        buttonListen.Text = ZalriDor.VoiceMorph.Properties.Resources.STOP;
                        timerPlayback.Enabled = true;
                        timerPlayback.Start();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// After a removal the first remaining item is selected, so the buttons stay usable while
        /// the list is not empty.
        /// </summary>
        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            if (lbSoundEffects.SelectedItems.Count > 0)
            {
                SoundEffectItem item = lbSoundEffects.SelectedItem as SoundEffectItem;
                lbSoundEffects.Items.Remove(item);
                if (lbSoundEffects.Items.Count != 0)
                {
                    lbSoundEffects.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Edits String_0, the name shown in the list, and only when the dialog returns OK.
        /// </summary>
        private void buttonRename_Click(object sender, System.EventArgs e)
        {
            if (lbSoundEffects.SelectedItems.Count <= 0) return;
            SoundEffectItem soundEffect = lbSoundEffects.SelectedItem as SoundEffectItem;
            SoundEffectsRename soundEffectsRename = new SoundEffectsRename(soundEffect.String_0);
            if (DialogResult.OK != soundEffectsRename.ShowDialog(this)) return;

            soundEffect.String_0 = soundEffectsRename.String_0;
            // udpdate item
            ArrayList array = new ArrayList();
            // Clearing and re-adding every item makes the ListBox read each item's display text
            // again, because it does not redraw an item whose fields changed in place. Reselecting
            // soundEffect keeps the user's place.
            foreach (SoundEffectItem item in lbSoundEffects.Items)
            {
                array.Add(item);
            }
            lbSoundEffects.Items.Clear();
            foreach (SoundEffectItem item in array)
            {
                lbSoundEffects.Items.Add(item);
            }
            lbSoundEffects.SelectedItem = soundEffect;
        }


        /// <summary>
        /// Edit description button click
        /// </summary>
        private void btnDescription_Click(object sender, System.EventArgs e)
        {
            // Overwrites String_1 on the item only when the dialog returns OK, so Cancel keeps the
            // old description.
            if (lbSoundEffects.SelectedItems.Count > 0)
            {
                SoundEffectItem soundEffect = lbSoundEffects.SelectedItem as SoundEffectItem;
                SoundEffectDescription description = new SoundEffectDescription(soundEffect.String_1);
                if (DialogResult.OK == description.ShowDialog(this))
                {
                    soundEffect.String_1 = description.Description;
                }
            }
        }

        /// <summary>
        /// Fills the read-only summary: the typed name when creating, otherwise the chosen pack's
        /// String_0, and each effect's String_0 on its own line.
        /// </summary>
        private void wizardPageSavePack_ShowFromNext(object sender, System.EventArgs e)
        {
            if (rbCreatePack.Checked)
            {
                textPackNameSave.Text = textNewName.Text;
            }
            else
            {
                textPackNameSave.Text = selectedPack.String_0;
            }
            textListSfxSave.Text = string.Empty;
            foreach (SoundEffectItem effect in lbSoundEffects.Items)
            {
                textListSfxSave.Text += effect.String_0 + Environment.NewLine;
            }
            pbSave.Value = 0;
        }

        /// <summary>
        /// Converts every local source file, saves the pack, then deletes the temporary files.
        /// Moving past this page is what writes the pack.
        /// </summary>
        private void wizardPageSavePack_CloseFromNext(object sender, ns32.WizardPageEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            int num = 0;
            int num2 = lbSoundEffects.Items.Count;
            float num3 = 0f;
            ArrayList arrayList = new ArrayList();
            try
            {
            foreach (SoundEffectItem item in lbSoundEffects.Items)
            {
                num++;
                // Percent of items handled so far. Example: with 4 items it is 25, 50, 75 and 100.
                // With no items the loop never runs, so there is no division by zero.
                num3 = (float)num / (float)num2 * 100f;
                string sourcePath = item.String_2;
                if (System.IO.File.Exists(sourcePath))
                {
                    // Each file on disk is converted into a new temp file, and String_2 is
                    // switched to that copy so SaveSoundEffects reads the converted audio. Items
                    // whose String_2 is not on disk are passed on unchanged.
                    string text = System.IO.Path.GetTempFileName();
                    arrayList.Add(text); // so we can delete it after save is done
                    AudioConverter converter = new AudioConverter();
                    converter.method_1(sourcePath, text, -1f);
                    item.String_2 = text;
                }
                pbSave.Value = (int)num3;
                pbSave.Invalidate();
            }
            AddOnEntry pack = new AddOnEntry();
            pack.String_0 = textPackNameSave.Text;
            // The new entry is tagged with -1, the value Load and the combo filling use to find
            // user-made packs.
            pack.Int32_0 = -1;
            packStore.SaveSoundEffects(pack, packFilePath, lbSoundEffects.Items, false);
            }
            finally
            {
            // clean up after save
            foreach (string path in arrayList) // delete all the temp files
            {
                // Deleting runs only after SaveSoundEffects has returned, so the converted copies
                // exist while it reads them.
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
            Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Back from the load page on the load path, method_5 is given the choice page.
        /// </summary>
        private void wizardPageCreatePack_ShowFromBack(object sender, System.EventArgs e)
        {
            if (rbLoadPack.Checked)
            {
                wizardSfx.method_5(wizardPageLoadPack);
            }
        }

        /// <summary>
        /// Only used outside edit mode. packFilePath comes from the chosen entry's method_0, and
        /// its items replace the list only when the file exists and they were not loaded already.
        /// </summary>
        private void wizardPageLoadExisting_CloseFromNext(object sender, ns32.WizardPageEventArgs e)
        {
            if (!editExisting)
            {
                AddOnEntry pack = selectedPack;
                string path = pack.method_0();
                packFilePath = path;
                if (rbLoadPack.Checked && System.IO.File.Exists(packFilePath) && !packLoaded)
                {
                    lbSoundEffects.Items.Clear();
                    foreach (SoundEffectItem item in pack.ArrayList_0)
                    {
                        lbSoundEffects.Items.Add(item);
                    }
                    packLoaded = true;
                }
            }
        }

        /// <summary>
        /// In edit mode this page does the load itself, because the load page is never visited.
        /// Boolean_1 is set false on arrival.
        /// </summary>
        private void wizardPageModifyPack_ShowFromNext(object sender, System.EventArgs e)
        {
            if (editExisting)
            {
                wizardSfx.Boolean_1 = false;
                AddOnEntry pack = selectedPack;
                string path = pack.method_0();
                packFilePath = path;
                if (rbLoadPack.Checked && System.IO.File.Exists(packFilePath) && !packLoaded)
                {
                    lbSoundEffects.Items.Clear();
                    foreach (SoundEffectItem item in pack.ArrayList_0)
                    {
                        lbSoundEffects.Items.Add(item);
                    }
                    packLoaded = true;
                    return;
                }
            }
            else if (rbCreatePack.Checked)
            { 
                // A pack file that already exists at the typed name's path sends the user back.
                // The name, the path and Boolean_0 are cleared, and method_5 is given the create
                // page.
                if (System.IO.File.Exists(packFilePath))
                {
                    MessageBox.Show(string.Format(ZalriDor.VoiceMorph.Properties.Resources.SFX_DUP_NAME, textNewName.Text));
                    textNewName.Text = string.Empty;
                    packFilePath = string.Empty;
                    wizardSfx.Boolean_0 = false;
                    wizardSfx.method_5(wizardPageCreatePack);
                }
            }

        }

        /// <summary>
        /// A new choice clears packLoaded so that the next load step reads the newly chosen pack.
        /// </summary>
        private void comboLoadSfxPack_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            packLoaded = false;
            selectedPack = comboLoadSfxPack.SelectedItem as AddOnEntry;
        }

        /// <summary>
        /// Boolean_1 is set false once the finish page is reached.
        /// </summary>
        private void wizardPageFinish_ShowFromNext(object sender, System.EventArgs e)
        {
            wizardSfx.Boolean_1 = false;
        }

        /// <summary>
        /// Leaving the modify page in either direction stops any running preview.
        /// </summary>
        private void wizardPageModifyPack_CloseFromNext(object sender, ns32.WizardPageEventArgs e)
        {
            Method_StopPlay();
        }

        private void wizardPageModifyPack_CloseFromBack(object sender, ns32.WizardPageEventArgs e)
        {
            Method_StopPlay();
        }

        /// <summary>
        /// Stops any running preview before the form closes.
        /// </summary>
        private void SoundEffectsWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Method_StopPlay();
        }

        private void wizardSfx_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// In edit mode Boolean_1 is kept false when returning from the save page as well.
        /// </summary>
        private void wizardPageModifyPack_ShowFromBack(object sender, System.EventArgs e)
        {
            if (editExisting)
            {
                wizardSfx.Boolean_1 = false;
            }
        }

        /// <summary>
        /// Opens the online help page in a browser. Any exception while building or opening the
        /// address shows the offline message instead.
        /// </summary>
        private void SoundEffectsWizard_HelpRequested(object sender, HelpEventArgs e)
        {
            try
            {
                int programID;
                string deviceString;
                AdInfoProvider.smethod_29(4100, out programID, out deviceString);
                string url = String.Format("http://www.voicehelp.example/support/MVPro40/MorphDocSfxCreator.aspx?ADTYPE={0}&ADID={1}", deviceString, programID);
                BrowserLauncher.smethod_0(this, url);
            }
            catch
            {
                MessageBox.Show(this, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TEXT, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TITLE);
            }
            // Marks the request as handled so no further help processing runs.
            e.Handled = true;
        }

        private void timerPlayback_Tick(object sender, System.EventArgs e)
        {
            // Polls the engine. When method_43 returns false the preview has ended and the UI is
            // reset.
            if(_isPlaying && audioEngine != null)
            {
                if (!audioEngine.method_43()) // no longer playing, reset UI
                {
                    Method_StopPlay();
                }
            }
        }
        /// <summary>
        /// Can be called any number of times: the UI state is reset first, then the engine and the
        /// catalog are told to stop, and errors from either are ignored.
        /// </summary>
        private void Method_StopPlay()
        {
            _isPlaying = false;
            buttonListen.Text = ZalriDor.VoiceMorph.Properties.Resources.LISTEN;
            timerPlayback.Stop();
            try
            {
                if (null != audioEngine)
                {
                    audioEngine.method_42();
                }
                AddOnCatalog.GClass125_0.method_13();
            }
            catch
            {
            }
        }
        #endregion

    }
}
