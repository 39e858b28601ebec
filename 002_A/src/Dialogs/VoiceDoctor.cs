/*
 * A wizard dialog that records a test take of a read-aloud phrase from the chosen microphone,
 * rates its input level and turns the take into a learning profile. It then offers setting changes
 * based on what it measured. The caller supplies an audio engine that does the recording, level
 * sampling and playback, and the form reads and writes device, profile and option settings through
 * AppSettings2.GClass74_0 and LearningDataLocator.GClass98_0. A take is started and stopped by
 * btnRecord_Click, sampled every 250 ms by timer1_Elapsed and closed by finishTest; the flags set
 * during the take (GoodLevel, HighLevel, LowestLevel, PeakLevel) are shared with the Results page,
 * which turns them into Yes/No choices. The profile list and chosen settings are written only when
 * the form closes with DialogResult.OK, and closing is refused while learning is still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Resources;
using System.Windows.Forms;
using System.Timers;
using System.IO;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Properties;

namespace Dialogs
{
	/// <summary>
	/// Page order is fixed in InitializeComponent as Intro, Settings, Devices, Profiles, Record,
	/// Process, Results, Finish; the page handlers below then skip or jump between these depending
	/// on the constructor flags.
	/// </summary>
	public class VoiceDoctor : System.Windows.Forms.Form
	{
		#region Private Members

		/// <summary>
		/// Engine supplied by the caller and never created or disposed here; every record, stop,
		/// level read and playback call goes through it, and learningControl1 receives the same
		/// instance before processing.
		/// </summary>
		private ns8.AudioEngine AudioHandler = null;
		/// <summary>
		/// Set only when populateLists matches a saved microphone by Guid_1.
		/// </summary>
		private Guid capDriver;
		/// <summary>
		/// Path of the recorded take: created empty by Path.GetTempFileName in the constructor,
		/// overwritten by each recording, read for playback and Ogg conversion, and deleted when
		/// the form closes.
		/// </summary>
		private string promptFile;
		/// <summary>
		/// Holds the selected microphone's String_0, copied in updatePreferences, and is passed as
		/// the second argument to method_71 when a take starts.
		/// </summary>
		private string tempFile;
		/// <summary>
		/// Set by finishTest once a take has ended; wizardPageRecord_NextPage combines it with the
		/// file's existence to decide Boolean_0 when the Record page is shown again.
		/// </summary>
		private bool ReadyForPreview;
		/// <summary>
		/// Milliseconds of recording counted by timer1_Elapsed in 250 ms steps; reset to 0 at each
		/// new take.
		/// </summary>
		private int ElapsedCount;
		private bool FileCreated;
		/// <summary>
		/// Read-aloud text from the VD_PHRASE resource, loaded in the Load handler and redrawn by
		/// SetDisplay.
		/// </summary>
		private string phrase;
		/// <summary>
		/// Words of phrase, split in the Load handler with empty entries dropped.
		/// </summary>
		private ArrayList phrasearray;
		/// <summary>
		/// True once any sample of the current take fell in the good band (above 0.08, at most
		/// 0.6); after that, quiet samples no longer recolour the prompt, and finishTest reports a
		/// good level.
		/// </summary>
		private bool GoodLevel;
		/// <summary>
		/// Same trigger as GoodLevel and also cleared when a take starts; only while it is true
		/// does timer1_Elapsed track LowestLevel.
		/// </summary>
		private bool GoodSound;
		/// <summary>
		/// Set by any sample above 0.6 in the current take; it selects the VD_HIGHVOL message and
		/// adds the high-input alert on the Results page.
		/// </summary>
		private bool HighLevel;
		/// <summary>
		/// Quietest sample seen since the first good one in the take; it starts at 1.0, so the
		/// first tracked sample always replaces it.
		/// </summary>
		private float LowestLevel;
		private int VolumeLevel;
		/// <summary>
		/// Background level derived from LowestLevel in finishTest, from 10 up to 100, compared
		/// with Int32_15 on the Results page and written to Int32_15 on OK close when _setBE is
		/// true.
		/// </summary>
		private int PeakLevel;
		/// <summary>
		/// When false, the Settings and Devices pages pass wizardPageIntro to method_5 on entry,
		/// and Settings passes wizardPageRecord to method_3 on Event_3.
		/// </summary>
		private bool _showPrefs;
		/// <summary>
		/// Yes/No answer for the background alert; set true when the alert is added, because Yes
		/// starts checked, and read only in VoiceDoctor_Closing.
		/// </summary>
		private bool _setBE;
		/// <summary>
		/// Yes/No answer for the Huminator alert, handled the same way as _setBE; a true value
		/// turns Boolean_26 on at OK close.
		/// </summary>
		private bool _setHuminator;
		/// <summary>
		/// Set from the silencetest argument of MorphManager_InputDevicesRefreshed; when true the
		/// Results page shows only VD_TESTSTOP instead of recommendations.
		/// </summary>
		private bool _showResults;
		/// <summary>
		/// When true the Load handler stores the device choices and moves straight to the Profiles
		/// page, and the Profiles handlers clear Boolean_1.
		/// </summary>
		private bool _voiceProfile;
		/// <summary>
		/// When true the Profiles page forces new-profile mode instead of listing saved profiles.
		/// </summary>
		private bool _newProfile;

		/// <summary>
		/// Length of a take: with 250 ms ticks ElapsedCount reaches 15000 on the 60th tick, which
		/// still samples, and the 61st tick (15250) ends the take.
		/// </summary>
		private const int recordtimeInMilliseconds = 15000;
		/// <summary>
		/// Interval of timer1 in milliseconds, and also the step added to ElapsedCount on each
		/// tick.
		/// </summary>
		private const int RecordTimerFrequency = 250;
        #endregion

		#region Wizard Members

        /// <summary>
        /// Hosts the eight pages; its Boolean_0, Boolean_1 and Boolean_2 flags are set by the page
        /// handlers below.
        /// </summary>
        private ns32.Wizard wizardVoiceDoctor;

        private ns32.WizardPage wizardPageIntro;

        private ns32.WizardPage wizardPageSettings;

        private ns32.WizardPage wizardPageRecord;

        private ns32.WizardPage wizardPageProcess;

        private ns32.WizardPage wizardPageFinish;

        private System.Windows.Forms.Label labelWelcomeTop;
		private System.Windows.Forms.PictureBox pictureWelcome;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelWelcome;
		private System.Windows.Forms.Label labelPrefTop;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.GroupBox gbPrefs;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkEchoCancel;
		private System.Windows.Forms.Label labelLearnTop;
		private System.Windows.Forms.GroupBox gbRecord;
		private System.Windows.Forms.LinkLabel linkHelpVD;
		private System.Windows.Forms.Button btnRecord;
		private System.Windows.Forms.Button btnPlayback;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.PictureBox pictureLearn;
		private System.Windows.Forms.Label labelLearning;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelProcessTop;
		/// <summary>
		/// Runs the learning pass on the Process page; it receives the profile, the preset list
		/// from PresetDialogs.AudioEngine.GClass120_0 and AudioHandler just before StartProcessing.
		/// </summary>
		private LearningProgress.LearningControl learningControl1;
		private System.Windows.Forms.Label labelFinishTop;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label labelFinishDetails;
		private System.Windows.Forms.Label labelFinish;
		private System.Windows.Forms.PictureBox pictureFinish;
		/// <summary>
		/// timer1 and sndAlarmTimer are System.Timers timers with SynchronizingObject set to the
		/// form, so their Elapsed handlers run on the UI thread and may touch controls directly.
		/// </summary>
		private System.Timers.Timer timer1;
		private System.Timers.Timer timer2;
        
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// One-shot timer that ends playback; btnPlayback_Click sets its interval to the length of
        /// the clip.
        /// </summary>
        private System.Timers.Timer sndAlarmTimer;

        /// <summary>
        /// Shows phrase; SetDisplay recolours it to reflect the live input level.
        /// </summary>
        private System.Windows.Forms.RichTextBox rtbPrompt;
		private System.Windows.Forms.Panel panelPrompt;
		private System.Windows.Forms.Label labelPromptLabel;
		private System.Windows.Forms.Label lblLevelGood;
		private System.Windows.Forms.CheckBox checkTTS;
        /// <summary>
        /// Level meter with a Ceiling of 32000, matching the val * 32000 scaling in timer1_Elapsed.
        /// </summary>
        private DualPlotControl morphVUMeter1;
        /// <summary>
        /// Turns green on a good sample and red on a loud one; reset to the control colour at each
        /// new take.
        /// </summary>
        private System.Windows.Forms.Panel panelIndicator;
		private System.Windows.Forms.Button btnRecordVolume;
        private ns32.WizardPage wizardPageResults;

        private System.Windows.Forms.Label label7;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label lblVoiceCount;
		private System.Windows.Forms.Label lblVoicesCount;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label lblRecommendations;
		/// <summary>
		/// Receives the alert labels and Yes/No radio buttons built in wizardPageResults_NextPage;
		/// cleared each time that handler runs.
		/// </summary>
		private System.Windows.Forms.Panel panelResults;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.LinkLabel linkIntergrate;
		private System.Windows.Forms.Label lblSetDefault;
		private System.Windows.Forms.Button btnDefaultDriver;
		private System.Windows.Forms.Label lblDefaultDeviceOK;
		private ns32.WizardPage wizardPageDevices;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.GroupBox groupBoxDevices;
		private System.Windows.Forms.Label labelRecordingDevicesInfo;
		private System.Windows.Forms.Label labelDevices;
		private System.Windows.Forms.ComboBox comboBoxPlayback;
		private System.Windows.Forms.ComboBox comboBoxMicrophone;
		private System.Windows.Forms.Label labelPlaybackDevices;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label labelMicrophoneList;
		private ns32.WizardPage wizardPageProfiles;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.Label labelVoiceProfileTitle;
		private System.Windows.Forms.GroupBox groupBoxVoiceProfile;
		private System.Windows.Forms.Label labelVoiceProfileIntro;
		private System.Windows.Forms.ComboBox comboBoxVoiceProfile;
		private System.Windows.Forms.Label labelVoiceProfileLabel;
		private System.Windows.Forms.TextBox textBoxVoiceDescription;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Label labelProfileInst;
		private System.Windows.Forms.RadioButton radioButtonNewProfile;
		private System.Windows.Forms.RadioButton radioButtonExistingProfile;
		private System.Windows.Forms.Button btnDelProfile;
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructors
        /// <summary>
        /// showPrefs decides whether the Settings and Devices pages are used, profilePane jumps to
        /// the Profiles page on load, and newProfile forces a new profile there.
        /// InitializeComponent runs first because it creates every control the handlers use.
        /// </summary>
        public VoiceDoctor (ns8.AudioEngine audioHandler,Guid capDriver, bool showPrefs, bool profilePane, bool newProfile)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			AudioHandler = audioHandler;
			// GetTempFileName creates an empty file at a unique path, so the path exists from the
			// start; each take is written there and VoiceDoctor_Closing deletes it.
			promptFile = System.IO.Path.GetTempFileName();
			ElapsedCount= 0;
			FileCreated = audioHandler.Boolean_0;
			ReadyForPreview = false;
			_showPrefs = showPrefs;
			// Start value for LowestLevel; btnRecord_Click resets it the same way before each
			// take.
			LowestLevel = 1.0f;
			GoodSound = false;
			_showResults = false;
			PeakLevel = 0;
			_setBE = false;
			_setHuminator = false;
			HighLevel = false;
			_voiceProfile = profilePane;
			_newProfile = newProfile;

			//Setup to recive messages from other places in the system
            AppEvents.GClass82_0.Event_7 -= new AudioStateHandler(MorphManager_InputDevicesRefreshed);
            // Removing the handler before adding it keeps this instance subscribed at most once to
            // Event_7; VoiceDoctor_Closing removes it again when the close goes ahead.
            AppEvents.GClass82_0.Event_7 += new AudioStateHandler(MorphManager_InputDevicesRefreshed);
		
			VolumeLevel = AppSettings2.GClass74_0.Int32_12;
			GoodLevel = false;
		}

        #endregion

        #region Class Dispose
        /// <summary>
        /// Unhooks OnRB_Click from the radio buttons that wizardPageResults_NextPage added to
        /// panelResults, then disposes the designer container and the base form.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
            foreach (Control c in panelResults.Controls)
            {
                if (c is RadioButton)
                {
                    RadioButton R = c as RadioButton;
                    R.Click -= new EventHandler(this.OnRB_Click);
                }
            }
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoiceDoctor));
            this.wizardVoiceDoctor = new ns32.Wizard();
            this.wizardPageDevices = new ns32.WizardPage();
            this.groupBoxDevices = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.labelMicrophoneList = new System.Windows.Forms.Label();
            this.comboBoxPlayback = new System.Windows.Forms.ComboBox();
            this.comboBoxMicrophone = new System.Windows.Forms.ComboBox();
            this.labelPlaybackDevices = new System.Windows.Forms.Label();
            this.labelRecordingDevicesInfo = new System.Windows.Forms.Label();
            this.labelDevices = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.wizardPageSettings = new ns32.WizardPage();
            this.gbPrefs = new System.Windows.Forms.GroupBox();
            this.lblDefaultDeviceOK = new System.Windows.Forms.Label();
            this.btnDefaultDriver = new System.Windows.Forms.Button();
            this.lblSetDefault = new System.Windows.Forms.Label();
            this.linkIntergrate = new System.Windows.Forms.LinkLabel();
            this.label9 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.chkEchoCancel = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelPrefTop = new System.Windows.Forms.Label();
            this.wizardPageIntro = new ns32.WizardPage();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelWelcome = new System.Windows.Forms.Label();
            this.pictureWelcome = new System.Windows.Forms.PictureBox();
            this.labelWelcomeTop = new System.Windows.Forms.Label();
            this.wizardPageFinish = new ns32.WizardPage();
            this.label4 = new System.Windows.Forms.Label();
            this.labelFinishDetails = new System.Windows.Forms.Label();
            this.labelFinish = new System.Windows.Forms.Label();
            this.pictureFinish = new System.Windows.Forms.PictureBox();
            this.labelFinishTop = new System.Windows.Forms.Label();
            this.wizardPageResults = new ns32.WizardPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panelResults = new System.Windows.Forms.Panel();
            this.lblRecommendations = new System.Windows.Forms.Label();
            this.lblVoiceCount = new System.Windows.Forms.Label();
            this.lblVoicesCount = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.wizardPageProcess = new ns32.WizardPage();
            this.learningControl1 = new LearningProgress.LearningControl();
            this.labelProcessTop = new System.Windows.Forms.Label();
            this.wizardPageRecord = new ns32.WizardPage();
            this.gbRecord = new System.Windows.Forms.GroupBox();
            this.btnRecordVolume = new System.Windows.Forms.Button();
            this.panelIndicator = new System.Windows.Forms.Panel();
            this.morphVUMeter1 = new DualPlotControl();
            this.checkTTS = new System.Windows.Forms.CheckBox();
            this.lblLevelGood = new System.Windows.Forms.Label();
            this.labelPromptLabel = new System.Windows.Forms.Label();
            this.panelPrompt = new System.Windows.Forms.Panel();
            this.rtbPrompt = new System.Windows.Forms.RichTextBox();
            this.linkHelpVD = new System.Windows.Forms.LinkLabel();
            this.btnRecord = new System.Windows.Forms.Button();
            this.btnPlayback = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.pictureLearn = new System.Windows.Forms.PictureBox();
            this.labelLearning = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelLearnTop = new System.Windows.Forms.Label();
            this.wizardPageProfiles = new ns32.WizardPage();
            this.groupBoxVoiceProfile = new System.Windows.Forms.GroupBox();
            this.btnDelProfile = new System.Windows.Forms.Button();
            this.labelProfileInst = new System.Windows.Forms.Label();
            this.radioButtonNewProfile = new System.Windows.Forms.RadioButton();
            this.radioButtonExistingProfile = new System.Windows.Forms.RadioButton();
            this.textBoxVoiceDescription = new System.Windows.Forms.TextBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelVoiceProfileLabel = new System.Windows.Forms.Label();
            this.comboBoxVoiceProfile = new System.Windows.Forms.ComboBox();
            this.labelVoiceProfileIntro = new System.Windows.Forms.Label();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.labelVoiceProfileTitle = new System.Windows.Forms.Label();
            this.timer1 = new System.Timers.Timer();
            this.sndAlarmTimer = new System.Timers.Timer();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer2 = new System.Timers.Timer();
            this.wizardVoiceDoctor.SuspendLayout();
            this.wizardPageDevices.SuspendLayout();
            this.groupBoxDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.wizardPageSettings.SuspendLayout();
            this.gbPrefs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.wizardPageIntro.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureWelcome)).BeginInit();
            this.wizardPageFinish.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureFinish)).BeginInit();
            this.wizardPageResults.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.wizardPageProcess.SuspendLayout();
            this.wizardPageRecord.SuspendLayout();
            this.gbRecord.SuspendLayout();
            this.panelPrompt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLearn)).BeginInit();
            this.wizardPageProfiles.SuspendLayout();
            this.groupBoxVoiceProfile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sndAlarmTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timer2)).BeginInit();
            this.SuspendLayout();
            // 
            // wizardVoiceDoctor
            // 
            resources.ApplyResources(this.wizardVoiceDoctor, "wizardVoiceDoctor");
            this.wizardVoiceDoctor.Controls.Add(this.wizardPageDevices);
            this.wizardVoiceDoctor.Controls.Add(this.wizardPageSettings);
            this.wizardVoiceDoctor.Controls.Add(this.wizardPageIntro);
            this.wizardVoiceDoctor.Controls.Add(this.wizardPageFinish);
            this.wizardVoiceDoctor.Controls.Add(this.wizardPageResults);
            this.wizardVoiceDoctor.Controls.Add(this.wizardPageProcess);
            this.wizardVoiceDoctor.Controls.Add(this.wizardPageRecord);
            this.wizardVoiceDoctor.Controls.Add(this.wizardPageProfiles);
            this.wizardVoiceDoctor.Name = "wizardVoiceDoctor";
            this.wizardVoiceDoctor.GClass135_0.method_1(new ns32.WizardPage[] {
            this.wizardPageIntro,
            this.wizardPageSettings,
            this.wizardPageDevices,
            this.wizardPageProfiles,
            this.wizardPageRecord,
            this.wizardPageProcess,
            this.wizardPageResults,
            this.wizardPageFinish});
            this.toolTip1.SetToolTip(this.wizardVoiceDoctor, resources.GetString("wizardVoiceDoctor.ToolTip"));
            this.wizardVoiceDoctor.Load += new System.EventHandler(this.wizardVoiceDoctor_Load);
            // 
            // wizardPageDevices
            // 
            resources.ApplyResources(this.wizardPageDevices, "wizardPageDevices");
            this.wizardPageDevices.Controls.Add(this.groupBoxDevices);
            this.wizardPageDevices.Controls.Add(this.labelDevices);
            this.wizardPageDevices.Controls.Add(this.pictureBox3);
            this.wizardPageDevices.Boolean_0 = false;
            this.wizardPageDevices.Name = "wizardPageDevices";
            this.toolTip1.SetToolTip(this.wizardPageDevices, resources.GetString("wizardPageDevices.ToolTip"));
            this.wizardPageDevices.Event_1 += new ns32.WizardPageEventHandler(this.wizardPageDevices_Back);
            this.wizardPageDevices.Event_2 += new EventHandler(this.wizardPageDevices_EnterPage);
            // 
            // groupBoxDevices
            // 
            resources.ApplyResources(this.groupBoxDevices, "groupBoxDevices");
            this.groupBoxDevices.Controls.Add(this.label5);
            this.groupBoxDevices.Controls.Add(this.labelMicrophoneList);
            this.groupBoxDevices.Controls.Add(this.comboBoxPlayback);
            this.groupBoxDevices.Controls.Add(this.comboBoxMicrophone);
            this.groupBoxDevices.Controls.Add(this.labelPlaybackDevices);
            this.groupBoxDevices.Controls.Add(this.labelRecordingDevicesInfo);
            this.groupBoxDevices.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxDevices.Name = "groupBoxDevices";
            this.groupBoxDevices.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBoxDevices, resources.GetString("groupBoxDevices.ToolTip"));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.toolTip1.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // labelMicrophoneList
            // 
            resources.ApplyResources(this.labelMicrophoneList, "labelMicrophoneList");
            this.labelMicrophoneList.Name = "labelMicrophoneList";
            this.toolTip1.SetToolTip(this.labelMicrophoneList, resources.GetString("labelMicrophoneList.ToolTip"));
            // 
            // comboBoxPlayback
            // 
            resources.ApplyResources(this.comboBoxPlayback, "comboBoxPlayback");
            this.comboBoxPlayback.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPlayback.FormattingEnabled = true;
            this.comboBoxPlayback.Name = "comboBoxPlayback";
            this.toolTip1.SetToolTip(this.comboBoxPlayback, resources.GetString("comboBoxPlayback.ToolTip"));
            // 
            // comboBoxMicrophone
            // 
            resources.ApplyResources(this.comboBoxMicrophone, "comboBoxMicrophone");
            this.comboBoxMicrophone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMicrophone.FormattingEnabled = true;
            this.comboBoxMicrophone.Name = "comboBoxMicrophone";
            this.toolTip1.SetToolTip(this.comboBoxMicrophone, resources.GetString("comboBoxMicrophone.ToolTip"));
            // 
            // labelPlaybackDevices
            // 
            resources.ApplyResources(this.labelPlaybackDevices, "labelPlaybackDevices");
            this.labelPlaybackDevices.Name = "labelPlaybackDevices";
            this.toolTip1.SetToolTip(this.labelPlaybackDevices, resources.GetString("labelPlaybackDevices.ToolTip"));
            // 
            // labelRecordingDevicesInfo
            // 
            resources.ApplyResources(this.labelRecordingDevicesInfo, "labelRecordingDevicesInfo");
            this.labelRecordingDevicesInfo.Name = "labelRecordingDevicesInfo";
            this.toolTip1.SetToolTip(this.labelRecordingDevicesInfo, resources.GetString("labelRecordingDevicesInfo.ToolTip"));
            // 
            // labelDevices
            // 
            resources.ApplyResources(this.labelDevices, "labelDevices");
            this.labelDevices.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.labelDevices.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelDevices.ForeColor = System.Drawing.Color.White;
            this.labelDevices.Name = "labelDevices";
            this.toolTip1.SetToolTip(this.labelDevices, resources.GetString("labelDevices.ToolTip"));
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.BackColor = System.Drawing.Color.Black;
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox3, resources.GetString("pictureBox3.ToolTip"));
            // 
            // wizardPageSettings
            // 
            resources.ApplyResources(this.wizardPageSettings, "wizardPageSettings");
            this.wizardPageSettings.Controls.Add(this.gbPrefs);
            this.wizardPageSettings.Controls.Add(this.pictureBox1);
            this.wizardPageSettings.Controls.Add(this.labelPrefTop);
            this.wizardPageSettings.Boolean_0 = false;
            this.wizardPageSettings.Name = "wizardPageSettings";
            this.toolTip1.SetToolTip(this.wizardPageSettings, resources.GetString("wizardPageSettings.ToolTip"));
            this.wizardPageSettings.Event_2 += new System.EventHandler(this.wizardPageSettings_EnterPage);
            this.wizardPageSettings.Event_3 += new System.EventHandler(this.wizardPageSettings_NextPage);
            // 
            // gbPrefs
            // 
            resources.ApplyResources(this.gbPrefs, "gbPrefs");
            this.gbPrefs.Controls.Add(this.lblDefaultDeviceOK);
            this.gbPrefs.Controls.Add(this.btnDefaultDriver);
            this.gbPrefs.Controls.Add(this.lblSetDefault);
            this.gbPrefs.Controls.Add(this.linkIntergrate);
            this.gbPrefs.Controls.Add(this.label9);
            this.gbPrefs.Controls.Add(this.label3);
            this.gbPrefs.Controls.Add(this.chkEchoCancel);
            this.gbPrefs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbPrefs.Name = "gbPrefs";
            this.gbPrefs.TabStop = false;
            this.toolTip1.SetToolTip(this.gbPrefs, resources.GetString("gbPrefs.ToolTip"));
            // 
            // lblDefaultDeviceOK
            // 
            resources.ApplyResources(this.lblDefaultDeviceOK, "lblDefaultDeviceOK");
            this.lblDefaultDeviceOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblDefaultDeviceOK.Name = "lblDefaultDeviceOK";
            this.toolTip1.SetToolTip(this.lblDefaultDeviceOK, resources.GetString("lblDefaultDeviceOK.ToolTip"));
            // 
            // btnDefaultDriver
            // 
            resources.ApplyResources(this.btnDefaultDriver, "btnDefaultDriver");
            this.btnDefaultDriver.Name = "btnDefaultDriver";
            this.toolTip1.SetToolTip(this.btnDefaultDriver, resources.GetString("btnDefaultDriver.ToolTip"));
            this.btnDefaultDriver.UseVisualStyleBackColor = true;
            this.btnDefaultDriver.Click += new System.EventHandler(this.btnDefaultDriver_Click);
            // 
            // lblSetDefault
            // 
            resources.ApplyResources(this.lblSetDefault, "lblSetDefault");
            this.lblSetDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblSetDefault.Name = "lblSetDefault";
            this.toolTip1.SetToolTip(this.lblSetDefault, resources.GetString("lblSetDefault.ToolTip"));
            // 
            // linkIntergrate
            // 
            resources.ApplyResources(this.linkIntergrate, "linkIntergrate");
            this.linkIntergrate.Name = "linkIntergrate";
            this.linkIntergrate.TabStop = true;
            this.toolTip1.SetToolTip(this.linkIntergrate, resources.GetString("linkIntergrate.ToolTip"));
            this.linkIntergrate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkIntergrate_LinkClicked);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label9.Name = "label9";
            this.toolTip1.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label3.Name = "label3";
            this.toolTip1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // chkEchoCancel
            // 
            resources.ApplyResources(this.chkEchoCancel, "chkEchoCancel");
            this.chkEchoCancel.Name = "chkEchoCancel";
            this.toolTip1.SetToolTip(this.chkEchoCancel, resources.GetString("chkEchoCancel.ToolTip"));
            this.chkEchoCancel.CheckedChanged += new System.EventHandler(this.chkEchoCancel_CheckedChanged);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
            // 
            // labelPrefTop
            // 
            resources.ApplyResources(this.labelPrefTop, "labelPrefTop");
            this.labelPrefTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.labelPrefTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelPrefTop.ForeColor = System.Drawing.Color.White;
            this.labelPrefTop.Name = "labelPrefTop";
            this.toolTip1.SetToolTip(this.labelPrefTop, resources.GetString("labelPrefTop.ToolTip"));
            // 
            // wizardPageIntro
            // 
            resources.ApplyResources(this.wizardPageIntro, "wizardPageIntro");
            this.wizardPageIntro.Controls.Add(this.label2);
            this.wizardPageIntro.Controls.Add(this.label1);
            this.wizardPageIntro.Controls.Add(this.labelWelcome);
            this.wizardPageIntro.Controls.Add(this.pictureWelcome);
            this.wizardPageIntro.Controls.Add(this.labelWelcomeTop);
            this.wizardPageIntro.Boolean_0 = false;
            this.wizardPageIntro.Name = "wizardPageIntro";
            this.toolTip1.SetToolTip(this.wizardPageIntro, resources.GetString("wizardPageIntro.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Name = "label2";
            this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // labelWelcome
            // 
            resources.ApplyResources(this.labelWelcome, "labelWelcome");
            this.labelWelcome.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelWelcome.Name = "labelWelcome";
            this.toolTip1.SetToolTip(this.labelWelcome, resources.GetString("labelWelcome.ToolTip"));
            // 
            // pictureWelcome
            // 
            resources.ApplyResources(this.pictureWelcome, "pictureWelcome");
            this.pictureWelcome.BackColor = System.Drawing.Color.Black;
            this.pictureWelcome.Name = "pictureWelcome";
            this.pictureWelcome.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureWelcome, resources.GetString("pictureWelcome.ToolTip"));
            // 
            // labelWelcomeTop
            // 
            resources.ApplyResources(this.labelWelcomeTop, "labelWelcomeTop");
            this.labelWelcomeTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.labelWelcomeTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelWelcomeTop.ForeColor = System.Drawing.Color.White;
            this.labelWelcomeTop.Name = "labelWelcomeTop";
            this.toolTip1.SetToolTip(this.labelWelcomeTop, resources.GetString("labelWelcomeTop.ToolTip"));
            // 
            // wizardPageFinish
            // 
            resources.ApplyResources(this.wizardPageFinish, "wizardPageFinish");
            this.wizardPageFinish.Controls.Add(this.label4);
            this.wizardPageFinish.Controls.Add(this.labelFinishDetails);
            this.wizardPageFinish.Controls.Add(this.labelFinish);
            this.wizardPageFinish.Controls.Add(this.pictureFinish);
            this.wizardPageFinish.Controls.Add(this.labelFinishTop);
            this.wizardPageFinish.Boolean_0 = false;
            this.wizardPageFinish.Name = "wizardPageFinish";
            this.toolTip1.SetToolTip(this.wizardPageFinish, resources.GetString("wizardPageFinish.ToolTip"));
            this.wizardPageFinish.Event_3 += new System.EventHandler(this.wizardPageFinish_NextPage);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.toolTip1.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // labelFinishDetails
            // 
            resources.ApplyResources(this.labelFinishDetails, "labelFinishDetails");
            this.labelFinishDetails.Name = "labelFinishDetails";
            this.toolTip1.SetToolTip(this.labelFinishDetails, resources.GetString("labelFinishDetails.ToolTip"));
            // 
            // labelFinish
            // 
            resources.ApplyResources(this.labelFinish, "labelFinish");
            this.labelFinish.Name = "labelFinish";
            this.toolTip1.SetToolTip(this.labelFinish, resources.GetString("labelFinish.ToolTip"));
            // 
            // pictureFinish
            // 
            resources.ApplyResources(this.pictureFinish, "pictureFinish");
            this.pictureFinish.BackColor = System.Drawing.Color.Black;
            this.pictureFinish.Name = "pictureFinish";
            this.pictureFinish.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureFinish, resources.GetString("pictureFinish.ToolTip"));
            // 
            // labelFinishTop
            // 
            resources.ApplyResources(this.labelFinishTop, "labelFinishTop");
            this.labelFinishTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.labelFinishTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelFinishTop.ForeColor = System.Drawing.Color.White;
            this.labelFinishTop.Name = "labelFinishTop";
            this.toolTip1.SetToolTip(this.labelFinishTop, resources.GetString("labelFinishTop.ToolTip"));
            // 
            // wizardPageResults
            // 
            resources.ApplyResources(this.wizardPageResults, "wizardPageResults");
            this.wizardPageResults.Controls.Add(this.groupBox1);
            this.wizardPageResults.Controls.Add(this.label8);
            this.wizardPageResults.Controls.Add(this.pictureBox2);
            this.wizardPageResults.Controls.Add(this.label7);
            this.wizardPageResults.Boolean_0 = false;
            this.wizardPageResults.Name = "wizardPageResults";
            this.toolTip1.SetToolTip(this.wizardPageResults, resources.GetString("wizardPageResults.ToolTip"));
            this.wizardPageResults.Event_3 += new System.EventHandler(this.wizardPageResults_NextPage);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.panelResults);
            this.groupBox1.Controls.Add(this.lblRecommendations);
            this.groupBox1.Controls.Add(this.lblVoiceCount);
            this.groupBox1.Controls.Add(this.lblVoicesCount);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBox1, resources.GetString("groupBox1.ToolTip"));
            // 
            // panelResults
            // 
            resources.ApplyResources(this.panelResults, "panelResults");
            this.panelResults.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelResults.Name = "panelResults";
            this.toolTip1.SetToolTip(this.panelResults, resources.GetString("panelResults.ToolTip"));
            // 
            // lblRecommendations
            // 
            resources.ApplyResources(this.lblRecommendations, "lblRecommendations");
            this.lblRecommendations.Name = "lblRecommendations";
            this.toolTip1.SetToolTip(this.lblRecommendations, resources.GetString("lblRecommendations.ToolTip"));
            // 
            // lblVoiceCount
            // 
            resources.ApplyResources(this.lblVoiceCount, "lblVoiceCount");
            this.lblVoiceCount.Name = "lblVoiceCount";
            this.toolTip1.SetToolTip(this.lblVoiceCount, resources.GetString("lblVoiceCount.ToolTip"));
            // 
            // lblVoicesCount
            // 
            resources.ApplyResources(this.lblVoicesCount, "lblVoicesCount");
            this.lblVoicesCount.Name = "lblVoicesCount";
            this.toolTip1.SetToolTip(this.lblVoicesCount, resources.GetString("lblVoicesCount.ToolTip"));
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.toolTip1.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.BackColor = System.Drawing.Color.Black;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox2, resources.GetString("pictureBox2.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label7.ForeColor = System.Drawing.Color.White;
            this.label7.Name = "label7";
            this.toolTip1.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // wizardPageProcess
            // 
            resources.ApplyResources(this.wizardPageProcess, "wizardPageProcess");
            this.wizardPageProcess.Controls.Add(this.learningControl1);
            this.wizardPageProcess.Controls.Add(this.labelProcessTop);
            this.wizardPageProcess.Boolean_0 = false;
            this.wizardPageProcess.Name = "wizardPageProcess";
            this.toolTip1.SetToolTip(this.wizardPageProcess, resources.GetString("wizardPageProcess.ToolTip"));
            this.wizardPageProcess.Event_3 += new System.EventHandler(this.wizardPageLearn_NextPage);
            // 
            // learningControl1
            // 
            resources.ApplyResources(this.learningControl1, "learningControl1");
            this.learningControl1.AudioEngine = null;
            this.learningControl1.Name = "learningControl1";
            this.learningControl1.ProfileItems = ((System.Collections.ArrayList)(resources.GetObject("learningControl1.Presets")));
            this.learningControl1.Profile = null;
            this.toolTip1.SetToolTip(this.learningControl1, resources.GetString("learningControl1.ToolTip"));
            // 
            // labelProcessTop
            // 
            resources.ApplyResources(this.labelProcessTop, "labelProcessTop");
            this.labelProcessTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.labelProcessTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelProcessTop.ForeColor = System.Drawing.Color.White;
            this.labelProcessTop.Name = "labelProcessTop";
            this.toolTip1.SetToolTip(this.labelProcessTop, resources.GetString("labelProcessTop.ToolTip"));
            // 
            // wizardPageRecord
            // 
            resources.ApplyResources(this.wizardPageRecord, "wizardPageRecord");
            this.wizardPageRecord.Controls.Add(this.gbRecord);
            this.wizardPageRecord.Controls.Add(this.label10);
            this.wizardPageRecord.Controls.Add(this.pictureLearn);
            this.wizardPageRecord.Controls.Add(this.labelLearning);
            this.wizardPageRecord.Controls.Add(this.label6);
            this.wizardPageRecord.Controls.Add(this.labelLearnTop);
            this.wizardPageRecord.Boolean_0 = false;
            this.wizardPageRecord.Name = "wizardPageRecord";
            this.toolTip1.SetToolTip(this.wizardPageRecord, resources.GetString("wizardPageRecord.ToolTip"));
            this.wizardPageRecord.Event_0 += new ns32.WizardPageEventHandler(this.wizardPageRecord_Back);
            this.wizardPageRecord.Event_1 += new ns32.WizardPageEventHandler(this.wizardPageRecord_Next);
            this.wizardPageRecord.Event_3 += new System.EventHandler(this.wizardPageRecord_NextPage);
            // 
            // gbRecord
            // 
            resources.ApplyResources(this.gbRecord, "gbRecord");
            this.gbRecord.Controls.Add(this.btnRecordVolume);
            this.gbRecord.Controls.Add(this.panelIndicator);
            this.gbRecord.Controls.Add(this.morphVUMeter1);
            this.gbRecord.Controls.Add(this.checkTTS);
            this.gbRecord.Controls.Add(this.lblLevelGood);
            this.gbRecord.Controls.Add(this.labelPromptLabel);
            this.gbRecord.Controls.Add(this.panelPrompt);
            this.gbRecord.Controls.Add(this.linkHelpVD);
            this.gbRecord.Controls.Add(this.btnRecord);
            this.gbRecord.Controls.Add(this.btnPlayback);
            this.gbRecord.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.gbRecord.Name = "gbRecord";
            this.gbRecord.TabStop = false;
            this.toolTip1.SetToolTip(this.gbRecord, resources.GetString("gbRecord.ToolTip"));
            // 
            // btnRecordVolume
            // 
            resources.ApplyResources(this.btnRecordVolume, "btnRecordVolume");
            this.btnRecordVolume.Name = "btnRecordVolume";
            this.toolTip1.SetToolTip(this.btnRecordVolume, resources.GetString("btnRecordVolume.ToolTip"));
            this.btnRecordVolume.Click += new System.EventHandler(this.btnRecordVolume_Click);
            // 
            // panelIndicator
            // 
            resources.ApplyResources(this.panelIndicator, "panelIndicator");
            this.panelIndicator.Name = "panelIndicator";
            this.toolTip1.SetToolTip(this.panelIndicator, resources.GetString("panelIndicator.ToolTip"));
            // 
            // morphVUMeter1
            // 
            resources.ApplyResources(this.morphVUMeter1, "morphVUMeter1");
            this.morphVUMeter1.BackColor = System.Drawing.Color.Transparent;
            this.morphVUMeter1.TraceColor = System.Drawing.Color.Gray;
            this.morphVUMeter1.FirstTraceValue = 0F;
            this.morphVUMeter1.Name = "morphVUMeter1";
            this.morphVUMeter1.Mode = PlotMode.const_0;
            this.morphVUMeter1.SecondTraceValue = 0F;
            this.toolTip1.SetToolTip(this.morphVUMeter1, resources.GetString("morphVUMeter1.ToolTip"));
            this.morphVUMeter1.Ceiling = 32000F;
            this.morphVUMeter1.Background = null;
            // 
            // checkTTS
            // 
            resources.ApplyResources(this.checkTTS, "checkTTS");
            this.checkTTS.Name = "checkTTS";
            this.toolTip1.SetToolTip(this.checkTTS, resources.GetString("checkTTS.ToolTip"));
            this.checkTTS.CheckedChanged += new System.EventHandler(this.checkTTS_CheckedChanged);
            // 
            // lblLevelGood
            // 
            resources.ApplyResources(this.lblLevelGood, "lblLevelGood");
            this.lblLevelGood.Name = "lblLevelGood";
            this.toolTip1.SetToolTip(this.lblLevelGood, resources.GetString("lblLevelGood.ToolTip"));
            // 
            // labelPromptLabel
            // 
            resources.ApplyResources(this.labelPromptLabel, "labelPromptLabel");
            this.labelPromptLabel.Name = "labelPromptLabel";
            this.toolTip1.SetToolTip(this.labelPromptLabel, resources.GetString("labelPromptLabel.ToolTip"));
            // 
            // panelPrompt
            // 
            resources.ApplyResources(this.panelPrompt, "panelPrompt");
            this.panelPrompt.BackColor = System.Drawing.Color.Black;
            this.panelPrompt.Controls.Add(this.rtbPrompt);
            this.panelPrompt.Name = "panelPrompt";
            this.toolTip1.SetToolTip(this.panelPrompt, resources.GetString("panelPrompt.ToolTip"));
            // 
            // rtbPrompt
            // 
            resources.ApplyResources(this.rtbPrompt, "rtbPrompt");
            this.rtbPrompt.BackColor = System.Drawing.Color.Black;
            this.rtbPrompt.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbPrompt.ForeColor = System.Drawing.Color.White;
            this.rtbPrompt.Name = "rtbPrompt";
            this.rtbPrompt.ReadOnly = true;
            this.toolTip1.SetToolTip(this.rtbPrompt, resources.GetString("rtbPrompt.ToolTip"));
            // 
            // linkHelpVD
            // 
            resources.ApplyResources(this.linkHelpVD, "linkHelpVD");
            this.linkHelpVD.Name = "linkHelpVD";
            this.linkHelpVD.TabStop = true;
            this.toolTip1.SetToolTip(this.linkHelpVD, resources.GetString("linkHelpVD.ToolTip"));
            this.linkHelpVD.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelpVD_LinkClicked);
            // 
            // btnRecord
            // 
            resources.ApplyResources(this.btnRecord, "btnRecord");
            this.btnRecord.Name = "btnRecord";
            this.toolTip1.SetToolTip(this.btnRecord, resources.GetString("btnRecord.ToolTip"));
            this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
            // 
            // btnPlayback
            // 
            resources.ApplyResources(this.btnPlayback, "btnPlayback");
            this.btnPlayback.Name = "btnPlayback";
            this.toolTip1.SetToolTip(this.btnPlayback, resources.GetString("btnPlayback.ToolTip"));
            this.btnPlayback.Click += new System.EventHandler(this.btnPlayback_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.toolTip1.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // pictureLearn
            // 
            resources.ApplyResources(this.pictureLearn, "pictureLearn");
            this.pictureLearn.BackColor = System.Drawing.Color.Black;
            this.pictureLearn.Name = "pictureLearn";
            this.pictureLearn.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureLearn, resources.GetString("pictureLearn.ToolTip"));
            // 
            // labelLearning
            // 
            resources.ApplyResources(this.labelLearning, "labelLearning");
            this.labelLearning.Name = "labelLearning";
            this.toolTip1.SetToolTip(this.labelLearning, resources.GetString("labelLearning.ToolTip"));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.toolTip1.SetToolTip(this.label6, resources.GetString("label6.ToolTip"));
            // 
            // labelLearnTop
            // 
            resources.ApplyResources(this.labelLearnTop, "labelLearnTop");
            this.labelLearnTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.labelLearnTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelLearnTop.ForeColor = System.Drawing.Color.White;
            this.labelLearnTop.Name = "labelLearnTop";
            this.toolTip1.SetToolTip(this.labelLearnTop, resources.GetString("labelLearnTop.ToolTip"));
            // 
            // wizardPageProfiles
            // 
            resources.ApplyResources(this.wizardPageProfiles, "wizardPageProfiles");
            this.wizardPageProfiles.Controls.Add(this.groupBoxVoiceProfile);
            this.wizardPageProfiles.Controls.Add(this.pictureBox4);
            this.wizardPageProfiles.Controls.Add(this.labelVoiceProfileTitle);
            this.wizardPageProfiles.Boolean_0 = false;
            this.wizardPageProfiles.Name = "wizardPageProfiles";
            this.toolTip1.SetToolTip(this.wizardPageProfiles, resources.GetString("wizardPageProfiles.ToolTip"));
            this.wizardPageProfiles.Event_1 += new ns32.WizardPageEventHandler(this.wizardPageVoiceProfile_Back);
            this.wizardPageProfiles.Event_2 += new EventHandler(this.wizardPageVoiceProfile_EnterPage);
            this.wizardPageProfiles.Event_3 += new EventHandler(this.wizardPageVoiceProfile_NextPage);
            // 
            // groupBoxVoiceProfile
            // 
            resources.ApplyResources(this.groupBoxVoiceProfile, "groupBoxVoiceProfile");
            this.groupBoxVoiceProfile.Controls.Add(this.btnDelProfile);
            this.groupBoxVoiceProfile.Controls.Add(this.labelProfileInst);
            this.groupBoxVoiceProfile.Controls.Add(this.radioButtonNewProfile);
            this.groupBoxVoiceProfile.Controls.Add(this.radioButtonExistingProfile);
            this.groupBoxVoiceProfile.Controls.Add(this.textBoxVoiceDescription);
            this.groupBoxVoiceProfile.Controls.Add(this.labelDescription);
            this.groupBoxVoiceProfile.Controls.Add(this.labelVoiceProfileLabel);
            this.groupBoxVoiceProfile.Controls.Add(this.comboBoxVoiceProfile);
            this.groupBoxVoiceProfile.Controls.Add(this.labelVoiceProfileIntro);
            this.groupBoxVoiceProfile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxVoiceProfile.Name = "groupBoxVoiceProfile";
            this.groupBoxVoiceProfile.TabStop = false;
            this.toolTip1.SetToolTip(this.groupBoxVoiceProfile, resources.GetString("groupBoxVoiceProfile.ToolTip"));
            // 
            // btnDelProfile
            // 
            resources.ApplyResources(this.btnDelProfile, "btnDelProfile");
            this.btnDelProfile.Image = ZalriDor.VoiceMorph.Properties.Resources.Delete24_24;
            this.btnDelProfile.Name = "btnDelProfile";
            this.toolTip1.SetToolTip(this.btnDelProfile, resources.GetString("btnDelProfile.ToolTip"));
            this.btnDelProfile.UseVisualStyleBackColor = true;
            this.btnDelProfile.Click += new System.EventHandler(this.btnDelProfile_Click);
            // 
            // labelProfileInst
            // 
            resources.ApplyResources(this.labelProfileInst, "labelProfileInst");
            this.labelProfileInst.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelProfileInst.Name = "labelProfileInst";
            this.toolTip1.SetToolTip(this.labelProfileInst, resources.GetString("labelProfileInst.ToolTip"));
            // 
            // radioButtonNewProfile
            // 
            resources.ApplyResources(this.radioButtonNewProfile, "radioButtonNewProfile");
            this.radioButtonNewProfile.Name = "radioButtonNewProfile";
            this.toolTip1.SetToolTip(this.radioButtonNewProfile, resources.GetString("radioButtonNewProfile.ToolTip"));
            this.radioButtonNewProfile.UseVisualStyleBackColor = true;
            this.radioButtonNewProfile.CheckedChanged += new System.EventHandler(this.radioButtonNewProfile_CheckedChanged);
            // 
            // radioButtonExistingProfile
            // 
            resources.ApplyResources(this.radioButtonExistingProfile, "radioButtonExistingProfile");
            this.radioButtonExistingProfile.Checked = true;
            this.radioButtonExistingProfile.Name = "radioButtonExistingProfile";
            this.radioButtonExistingProfile.TabStop = true;
            this.toolTip1.SetToolTip(this.radioButtonExistingProfile, resources.GetString("radioButtonExistingProfile.ToolTip"));
            this.radioButtonExistingProfile.UseVisualStyleBackColor = true;
            this.radioButtonExistingProfile.CheckedChanged += new System.EventHandler(this.radioButtonExistingProfile_CheckedChanged);
            // 
            // textBoxVoiceDescription
            // 
            resources.ApplyResources(this.textBoxVoiceDescription, "textBoxVoiceDescription");
            this.textBoxVoiceDescription.Name = "textBoxVoiceDescription";
            this.toolTip1.SetToolTip(this.textBoxVoiceDescription, resources.GetString("textBoxVoiceDescription.ToolTip"));
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            this.toolTip1.SetToolTip(this.labelDescription, resources.GetString("labelDescription.ToolTip"));
            // 
            // labelVoiceProfileLabel
            // 
            resources.ApplyResources(this.labelVoiceProfileLabel, "labelVoiceProfileLabel");
            this.labelVoiceProfileLabel.Name = "labelVoiceProfileLabel";
            this.toolTip1.SetToolTip(this.labelVoiceProfileLabel, resources.GetString("labelVoiceProfileLabel.ToolTip"));
            // 
            // comboBoxVoiceProfile
            // 
            resources.ApplyResources(this.comboBoxVoiceProfile, "comboBoxVoiceProfile");
            this.comboBoxVoiceProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVoiceProfile.FormattingEnabled = true;
            this.comboBoxVoiceProfile.Name = "comboBoxVoiceProfile";
            this.toolTip1.SetToolTip(this.comboBoxVoiceProfile, resources.GetString("comboBoxVoiceProfile.ToolTip"));
            this.comboBoxVoiceProfile.SelectedIndexChanged += new System.EventHandler(this.comboBoxVoiceProfile_SelectedIndexChanged);
            this.comboBoxVoiceProfile.TextChanged += new System.EventHandler(this.comboBoxVoiceProfile_TextChanged);
            // 
            // labelVoiceProfileIntro
            // 
            resources.ApplyResources(this.labelVoiceProfileIntro, "labelVoiceProfileIntro");
            this.labelVoiceProfileIntro.Name = "labelVoiceProfileIntro";
            this.toolTip1.SetToolTip(this.labelVoiceProfileIntro, resources.GetString("labelVoiceProfileIntro.ToolTip"));
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.BackColor = System.Drawing.Color.Black;
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox4, resources.GetString("pictureBox4.ToolTip"));
            // 
            // labelVoiceProfileTitle
            // 
            resources.ApplyResources(this.labelVoiceProfileTitle, "labelVoiceProfileTitle");
            this.labelVoiceProfileTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.labelVoiceProfileTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelVoiceProfileTitle.ForeColor = System.Drawing.Color.White;
            this.labelVoiceProfileTitle.Name = "labelVoiceProfileTitle";
            this.toolTip1.SetToolTip(this.labelVoiceProfileTitle, resources.GetString("labelVoiceProfileTitle.ToolTip"));
            // 
            // timer1
            // 
            this.timer1.AutoReset = false;
            this.timer1.SynchronizingObject = this;
            this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
            // 
            // sndAlarmTimer
            // 
            this.sndAlarmTimer.AutoReset = false;
            this.sndAlarmTimer.Enabled = true;
            this.sndAlarmTimer.SynchronizingObject = this;
            this.sndAlarmTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.sndAlarmTimer_Elapsed);
            // 
            // timer2
            // 
            this.timer2.AutoReset = false;
            this.timer2.Enabled = true;
            this.timer2.SynchronizingObject = this;
            // 
            // VoiceDoctor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.wizardVoiceDoctor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VoiceDoctor";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Closing += new System.ComponentModel.CancelEventHandler(this.VoiceDoctor_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.VoiceDoctor_HelpRequested);
            this.wizardVoiceDoctor.ResumeLayout(false);
            this.wizardPageDevices.ResumeLayout(false);
            this.groupBoxDevices.ResumeLayout(false);
            this.groupBoxDevices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.wizardPageSettings.ResumeLayout(false);
            this.gbPrefs.ResumeLayout(false);
            this.gbPrefs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.wizardPageIntro.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureWelcome)).EndInit();
            this.wizardPageFinish.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureFinish)).EndInit();
            this.wizardPageResults.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.wizardPageProcess.ResumeLayout(false);
            this.wizardPageRecord.ResumeLayout(false);
            this.gbRecord.ResumeLayout(false);
            this.panelPrompt.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureLearn)).EndInit();
            this.wizardPageProfiles.ResumeLayout(false);
            this.groupBoxVoiceProfile.ResumeLayout(false);
            this.groupBoxVoiceProfile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sndAlarmTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timer2)).EndInit();
            this.ResumeLayout(false);
            Loader.ResourceLoader.load_resources(this);
		}
        #endregion

        #region Form Load
        /// <summary>
        /// Builds the phrase, restores the echo-cancel and speech checkboxes, fills the device
        /// lists and, in profile mode, skips ahead to the Profiles page.
        /// </summary>
        private void wizardVoiceDoctor_Load(object sender, System.EventArgs e)
		{
			phrase = ZalriDor.VoiceMorph.Properties.Resources.VD_PHRASE;
			phrasearray = new ArrayList();
			// Splits on single spaces; the length test drops the empty entries that doubled or
			// edge spaces produce, so "a  b" yields only "a" and "b".
			foreach (string w in phrase.Split(' '))
			{
				if (w.Length > 0)
				{
					phrasearray.Add(w);
				}
			}

            this.chkEchoCancel.Checked = AppSettings2.GClass74_0.Boolean_18;

            this.rtbPrompt.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Center;

            this.checkTTS.Checked = AppSettings2.GClass74_0.Boolean_22;

            // Boolean_5 is passed as isDefault, so in this call both device lists match saved
            // entries by their String_0 names when it is true and by GUID when it is false.
            populateLists(AppSettings2.GClass74_0.Boolean_5);
			if (_voiceProfile)
			{
				// Stores the selections populateLists just made into the settings and tempFile,
				// the work the Devices page's Event_1 handler does in the normal flow.
				this.updatePreferences();
				
				// The existing-profile option and delete button are enabled only when at least one
				// saved profile exists; otherwise new-profile mode is forced.
				if ((LearningDataLocator.GClass98_0.LearningProfile_0 != null) && (LearningDataLocator.GClass98_0.LearningProfile_0.Length > 0))
				{
					radioButtonExistingProfile.Enabled = true;
					btnDelProfile.Enabled = true;
				}
				else
				{
					radioButtonExistingProfile.Enabled = false;
					radioButtonNewProfile.Checked = true;
					btnDelProfile.Enabled = false;
				}
				wizardVoiceDoctor.Boolean_1 = false;  //so we can't go back from here
				// Hands the Profiles page to method_3, the same call the Settings handler makes
				// with the Record page.
				wizardVoiceDoctor.method_3(wizardPageProfiles);
			}
        }

        #endregion

        #region VoiceMorph Manager Events
        /// <summary>
        /// Handler for AppEvents Event_7, which may be raised off the UI thread; BeginInvoke
        /// reposts the call onto the form's thread and returns without waiting.
        /// </summary>
        private void MorphManager_InputDevicesRefreshed(object obj, bool silencetest) 
		{
			// If we get this message while we are running we need to quit.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new AudioStateHandler(MorphManager_InputDevicesRefreshed), new object[] { obj, silencetest });
				return;
			}

			// Without silencetest the wizard's method_2 is called at once; with it, the Finish
			// labels are rewritten and _showResults is set first, so the Results page shows only
			// VD_TESTSTOP.
			if (!silencetest)
			{
				wizardVoiceDoctor.method_2();
				return;
			}

            this.labelFinish.Text = Resources.OPTIMIZED_STOPPED;
            this.labelFinishDetails.Text = Resources.RERUN_VD;
            _showResults = silencetest;
            wizardVoiceDoctor.method_2();
		}

        #endregion

        #region Settings Tab Events
        /// <summary>
        /// Settings page Event_2 handler; when preferences are hidden it passes the Intro page to
        /// method_5, as the Devices page does on entry.
        /// </summary>
        private void wizardPageSettings_EnterPage(object sender, System.EventArgs e)
        {
            //Display the welcome page
            if (!_showPrefs)
            {
                wizardVoiceDoctor.method_5(wizardPageIntro);
            }
        }

        /// <summary>
        /// On the Settings page's Event_3, hidden preferences send method_3 the Record page.
        /// </summary>
        private void wizardPageSettings_NextPage(object sender, System.EventArgs e)
        {
            if (!_showPrefs)
            {
                wizardVoiceDoctor.method_3(wizardPageRecord);
            }
        }

        #endregion

        #region Record Page

        /// <summary>
        /// Leaving the Record page in either direction while timer1 runs ends the take through
        /// finishTest, so sampling stops and the result is reported.
        /// </summary>
        private void wizardPageRecord_Back(object sender, ns32.WizardPageEventArgs e)
        {
            if (timer1.Enabled)
            {
                finishTest();
            }
        }

        private void wizardPageRecord_Next(object sender, ns32.WizardPageEventArgs e)
        {
            if (timer1.Enabled)
            {
                this.finishTest();
            }

        }

        // We are back now we should be careful to enable/dissable the next button
        // If we have been here before we don't want to reactivate next
        private void wizardPageRecord_NextPage(object sender, System.EventArgs e)
        {
            // Sets Boolean_1 again after the Profiles and Process handlers may have cleared it.
            wizardVoiceDoctor.Boolean_1 = true;
            // Boolean_0 comes back true only when a take has finished (ReadyForPreview, set by
            // finishTest) and the prompt file is still on disk; a first visit before any recording
            // leaves it false.
            if ((ReadyForPreview == true) && File.Exists(promptFile))
            {
                wizardVoiceDoctor.Boolean_0 = true;
                return;
            }

            wizardVoiceDoctor.Boolean_0 = false;
        }
        #endregion

        #region Learning Methods and Events
        /// <summary>
        /// Process page handler: saves the take as an Ogg file named after the profile title and
        /// starts learning on it.
        /// </summary>
        private void wizardPageLearn_NextPage(object sender, System.EventArgs e)
		{

            // We should not go forward
            this.wizardVoiceDoctor.Boolean_1 = false;
            this.wizardVoiceDoctor.Boolean_0 = false;

            // When the take file is absent, NORECORDING is shown and the wizard's method_4 is
            // called without starting any processing.
            if (File.Exists(this.promptFile) == false)
            {
                MessageBox.Show(ZalriDor.VoiceMorph.Properties.Resources.NORECORDING);
                this.wizardVoiceDoctor.method_4();
                return;
            }

            // The combo text is the profile title both for a typed new profile and for a selected
            // existing one; storing it in String_24 lets populateProfileList reselect it later.
            string text = this.comboBoxVoiceProfile.Text;

            // Remember the selected profile name
            AppSettings2.GClass74_0.String_24 = text;

            string path = LearningDataLocator.GClass98_0.method_0();

            // Ogg file to save it all in.
            string str2 = ImageLoader.smethod_2(text);
            // File name is smethod_2 of the title plus .ogg in the folder from method_0;
            // deleteProfile rebuilds the same path from the title, so the two must stay in step.
            path = path + @"\" + str2 + ".ogg";
            // The take is converted before the profile is built, so the FilePath handed to
            // learningControl1 names the converted file.
            AudioFileDialogs.OggConverter.ConvertToOgg(this.promptFile, path, AppSettings2.GClass74_0.Int32_20, 1, AppSettings2.GClass74_0.Double_1);

            LearningProfile info = new LearningProfile();
            info.FilePath = path;
            info.Title = text;
            info.Description = this.textBoxVoiceDescription.Text;
            // A fresh GUID each run; on OK close this profile replaces any saved profile with the
            // same title.
            info.UniqueID = Guid.NewGuid().ToString();
            this.learningControl1.Profile = info;
            this.learningControl1.ProfileItems = PresetDialogs.AudioEngine.GClass120_0.ArrayList_0;
            this.learningControl1.AudioEngine = this.AudioHandler;
            this.learningControl1.StartProcessing();
        }


        /// <summary>
        /// Removes every saved profile whose Title equals name, duplicates included, persists the
        /// list through method_4, refreshes the combo and deletes the matching .ogg file. When
        /// LearningProfile_0 is null nothing happens, the file included.
        /// </summary>
        private void deleteProfile(string name)
        {
            LearningProfile[] newProfiles;
            if (LearningDataLocator.GClass98_0.LearningProfile_0 != null)
            {
                List<LearningProfile> lp = new List<LearningProfile>();
                foreach (LearningProfile info in LearningDataLocator.GClass98_0.LearningProfile_0)
                {
                    if (name != info.Title)
                    {
                        lp.Add(info);
                    }
                }
                newProfiles = lp.ToArray();
                LearningDataLocator.GClass98_0.LearningProfile_0 = newProfiles;
                LearningDataLocator.GClass98_0.method_4();
                // The first remaining title becomes String_24, so populateProfileList selects it;
                // with none left, String_24 keeps the deleted name and nothing is selected.
                if (LearningDataLocator.GClass98_0.LearningProfile_0.Length > 0)
                {
                    AppSettings2.GClass74_0.String_24 = LearningDataLocator.GClass98_0.LearningProfile_0[0].Title;
                }
                this.populateProfileList();
                // An empty list after deletion forces new-profile mode, as the Load handler does.
                if ((LearningDataLocator.GClass98_0.LearningProfile_0 == null) || (LearningDataLocator.GClass98_0.LearningProfile_0.Length <= 0))
                {
                    this.radioButtonExistingProfile.Enabled = false;
                    this.radioButtonNewProfile.Checked = true;
                    this.btnDelProfile.Enabled = false;
                }
                string outpath = LearningDataLocator.GClass98_0.method_0();
                string str2 = ImageLoader.smethod_2(name);
                outpath = outpath + @"\" + str2 + ".ogg";
                // Path is built exactly as in wizardPageLearn_NextPage; File.Delete does not throw
                // when the file is already gone.
                System.IO.File.Delete(outpath);
            }
        }

        #region Misc Page Events

        /// <summary>
        /// Clears Boolean_1 and Boolean_2 on the Finish page, as the Results page does.
        /// </summary>
        private void wizardPageFinish_NextPage(object sender, EventArgs e)
        {
            wizardVoiceDoctor.Boolean_1 = false;
            wizardVoiceDoctor.Boolean_2 = false;
        }

        // Various events for the help links
        private void linkHelpVD_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // adid and adtype from smethod_29(4100, ...) go into the help link's query string; any
            // failure, in the lookup or in starting the browser, shows the offline message
            // instead.
            try
            {
                int adid;
                string adtype;
                ns12.AdInfoProvider.smethod_29(4100, out adid, out adtype);
                string url = string.Format("http://www.vendor.example/support/MVPro40/faq.aspx?ADTYPE={0}&ADID={1}#QLowMic", adtype, adid);
                BrowserLauncher.smethod_0(this, url);
            }
            catch
            {
                MessageBox.Show(this, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TEXT, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TITLE);
            }
        }

        private void VoiceDoctor_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
        {
            try
            {
                int adid;
                string adtype;
                ns12.AdInfoProvider.smethod_29(4100, out adid, out adtype);
                string url = string.Format("http://www.vendor.example/support/MVPro40/MorphDocVoiceDoctor.aspx?ADTYPE={0}&ADID={1}", adtype, adid);
                BrowserLauncher.smethod_0(this, url);
            }
            catch
            {
                MessageBox.Show(this, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TEXT, ZalriDor.VoiceMorph.Properties.Resources.OFFLINE_TITLE);
            }
            // Marking the request handled stops Windows Forms passing it on to parent controls,
            // whether or not the page opened.
            e.Handled = true;
        }

        #endregion

        #region Field Events

        /// <summary>
        /// Each 250 ms tick reads one level from method_74, draws it on the meter and classifies
        /// it: above 0.6 is too loud, above 0.08 up to 0.6 is good, above 0.01 up to 0.08 is soft,
        /// and 0.01 or less is silent.
        /// </summary>
        private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            ElapsedCount += RecordTimerFrequency;
            if (ElapsedCount <= recordtimeInMilliseconds)
            {
                // Get the RMS - Base scale in Morph is 0 to 32000
                float val = this.AudioHandler.method_74();
                // With the meter's Ceiling at 32000, a val of 0.5 draws at 16000, halfway up.
                this.morphVUMeter1.FirstTraceValue = val * 32000.0f;
                this.morphVUMeter1.SecondTraceValue = val * 32000.0f;
                // Soft and silent samples recolour the prompt only while no good sample has been
                // seen, so one good sample keeps it green for the rest of the take; for example
                // 0.3 followed by 0.05 stays green.
                if (val <= 0.6)
                {
                    // This could be background noise or too quiet to record...
                    if (val <= 0.08)
                    {
                        // Too quiet
                        if ((val > 0.01) && (GoodLevel == false))
                        {
                            SetDisplay(1);
                        }
                        else if (GoodLevel == false)
                        {
                            SetDisplay(0);
                        }
                    }
                    else
                    {
                        // Good Level
                        SetDisplay(2);
                        GoodLevel = true;
                        GoodSound = true;
                        this.panelIndicator.BackColor = System.Drawing.Color.Green;
                    }
                }
                else
                {
                    // Too Loud
                    this.panelIndicator.BackColor = System.Drawing.Color.Red;
                    // A loud sample sets HighLevel but not GoodLevel, so a take that is only ever
                    // too loud still ends with the bad-level message.
                    HighLevel = true;
                }
                // LowestLevel follows the quietest sample after the first good one, whichever band
                // it falls in; samples 0.3, 0.05, 0.2 leave it at 0.05.
                if (GoodSound && (val < LowestLevel))
                {
                    LowestLevel = val;
                }
            }
            else
            {
                // On the tick after 15000 ms the timer is stopped and the take is closed.
                this.timer1.Enabled = false; // turn off the timer
                this.finishTest();
            }
        }

        /// <summary>
        /// Stops sampling, stops the engine's recording through method_72, zeroes the meter and
        /// reports the take. It is reached from the Stop button, the end of the timer, leaving the
        /// Record page and closing, and each of these calls it only while timer1 is enabled.
        /// </summary>
        private void finishTest()
        {
            this.timer1.Enabled = false; // turn off the timer
            this.AudioHandler.method_72();
            this.morphVUMeter1.FirstTraceValue = 0;
            this.morphVUMeter1.SecondTraceValue = 0;

            // Bad level: red VD_BADLEVEL text and the help link, also spoken when checkTTS is on.
            if (GoodLevel == false)
            {
                this.lblLevelGood.Text = ZalriDor.VoiceMorph.Properties.Resources.VD_BADLEVEL;
                this.lblLevelGood.ForeColor = System.Drawing.Color.Red;
                linkHelpVD.Visible = true;
                lblLevelGood.Visible = true;
                if (this.checkTTS.Checked)
                {
                    ns34.SpeechSynthesizer.GClass144_0.method_0(ZalriDor.VoiceMorph.Properties.Resources.VD_BADLEVEL);
                }

            }
            else
            {
                //Good Level
                string s = ZalriDor.VoiceMorph.Properties.Resources.VD_GOODLEVEL;
                this.lblLevelGood.ForeColor = System.Drawing.Color.Green;
                linkHelpVD.Visible = false;

                // A take with good samples that also went above 0.6 reports VD_HIGHVOL in a darker
                // red, with the help link shown.
                if (this.HighLevel == true)
                {
                    s = ZalriDor.VoiceMorph.Properties.Resources.VD_HIGHVOL;
                    linkHelpVD.Visible = true;
                    lblLevelGood.ForeColor = System.Drawing.Color.Firebrick;
                }

                this.lblLevelGood.Text = s;
                lblLevelGood.Visible = true;

                // Reads the message aloud when checkTTS is on. After this, PeakLevel is set to
                // min(100, LowestLevel × 650 + 10), truncated to int: 0.05 gives 42.5, stored as
                // 42, and anything from about 0.139 up is capped at 100. It is computed only on
                // this good-level path, so a bad take leaves the previous value.
                if (this.checkTTS.Checked)
                {
                    ns34.SpeechSynthesizer.GClass144_0.method_0(s);
                }

                // The noise recommendations will work for TeamSpeak or Ventrilo etc.
                PeakLevel = (int)Math.Min(100f, LowestLevel * 650f + 10f);
            }

            // Both outcomes re-arm the Record caption, enable playback and set ReadyForPreview and
            // Boolean_0, so even a bad take can be played back.
            this.btnRecord.Text = ZalriDor.VoiceMorph.Properties.Resources.RECORD;
            this.btnPlayback.Enabled = true;
            this.ReadyForPreview = true;
            wizardVoiceDoctor.Boolean_0 = true;
        }

        #endregion

        #region Preview Sound Clip Event
        /// <summary>
        /// Ends playback: stops the timer, stops the player through method_42 and restores the
        /// LISTEN caption. btnPlayback_Click also calls it directly with null arguments to stop
        /// early, so it must not use sender or e.
        /// </summary>
        private void sndAlarmTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            sndAlarmTimer.Stop();
            sndAlarmTimer.Enabled = false;  // turn off the timer
            AudioHandler.method_42(); //stop the player 
            this.btnPlayback.Text = ZalriDor.VoiceMorph.Properties.Resources.LISTEN;
        }
        #endregion

        #region Preview and Record Buttons
        /// <summary>
        /// Toggle keyed on the button caption: when it reads STOP, playback ends at once; otherwise
        /// the take is played on the selected output device and a timer is set to end it.
        /// </summary>
        private void btnPlayback_Click(object sender, System.EventArgs e)
		{
            //This only gets active if we have a sound file.
            if (this.btnPlayback.Text == ZalriDor.VoiceMorph.Properties.Resources.STOP)
            {
                this.sndAlarmTimer_Elapsed(null, null);
                return;
            }

            // Playback needs both the take file and a selected playback device; without either,
            // the click does nothing.
            if (File.Exists(this.promptFile) == true && this.comboBoxPlayback.SelectedItem != null)
            {
                //Do not need a multiplier for the default device but we add it anyway in case we want to up the volume later.  Specially for the people who are using the VAC Cable
                this.AudioHandler.method_38(this.promptFile, ((ns8.AudioDevice)this.comboBoxPlayback.SelectedItem).String_0, 1, AppSettings2.GClass74_0.Int32_21);

                this.btnPlayback.Text = ZalriDor.VoiceMorph.Properties.Resources.STOP;
                FileInfo f = new FileInfo(this.promptFile);

                // Duration is estimated from file size at 88200 bytes per second, the rate of the
                // 44100 Hz, 16-bit, mono take started in btnRecord_Click; a 15 s take of about
                // 1,323,000 bytes gives 15000 ms, and anything under one second of data still gets
                // 1000 ms.
                this.sndAlarmTimer.Interval = Math.Max(1d, (f.Length / 88200d)) * 1000d;
                this.sndAlarmTimer.Enabled = true;
                sndAlarmTimer.Start();
            }
		}

		/// <summary>
		/// Toggle on timer1: when idle it resets the take state, starts recording into promptFile
		/// and starts sampling; while recording it ends the take through finishTest.
		/// </summary>
		private void btnRecord_Click(object sender, System.EventArgs e)
		{
			if (this.timer1.Enabled == false)
			{
                LowestLevel = 1.0f;
                GoodLevel = false;
                HighLevel = false;

				// Pitch 1.0 and zero formant shift and strength leave the voice unaltered, while
				// the unvoiced, background and Huminator options are copied from Int32_14,
				// Int32_15, Boolean_25 and Boolean_26.
				ns8.AudioEncoderSettings morphOptions = new ns8.AudioEncoderSettings();

				morphOptions.Pitch = 1.0f;
				morphOptions.PitchFrameSize = 0;
				morphOptions.PitchOverSample = 0;
				morphOptions.FormantShift = 0f;
				morphOptions.FormantStrength = 0f;
				morphOptions.MinDelay = 0f;
                morphOptions.UnvoicedThreshold = AppSettings2.GClass74_0.Int32_14;
                morphOptions.HQMode = true;
                morphOptions.BackgroundThresholdVolume = AppSettings2.GClass74_0.Int32_15;
                morphOptions.BackgroundCancellation = AppSettings2.GClass74_0.Boolean_25;
                morphOptions.Huminator = AppSettings2.GClass74_0.Boolean_26;

                // The 44100, 16 and 1 arguments are the format behind btnPlayback_Click's 88200
                // bytes-per-second estimate; changing one means changing the other.
                this.AudioHandler.method_71(this.promptFile, tempFile, morphOptions, 15, false,
                    44100, 16, 1); //48000 is a better choice once we put 16 bit in...
				this.ElapsedCount = 0; 
				this.timer1.Interval = RecordTimerFrequency;
				// AutoReset is switched on here although the designer set it off, so timer1 keeps
				// ticking every 250 ms until finishTest disables it.
				this.timer1.AutoReset = true;
				this.timer1.Enabled = true;
                this.timer1.Start();
				this.btnRecord.Text = ZalriDor.VoiceMorph.Properties.Resources.STOP;
				this.btnPlayback.Enabled = false;
				this.GoodSound = false;

				this.lblLevelGood.Visible = false;
				linkHelpVD.Visible = false;
				this.panelIndicator.BackColor = System.Drawing.SystemColors.Control;
				// Resets the prompt to the gray silent colour at the start of a take.
				SetDisplay(0);

                if (this.checkTTS.Checked)
                {
                    string message = ZalriDor.VoiceMorph.Properties.Resources.VD_READPHRASE + phrase;
                    ns34.SpeechSynthesizer.GClass144_0.method_0(message);
                }
			}
			else
			{
				this.finishTest();
			}
		}

		
		/// <summary>
		/// Closing is refused while the Process page is current and Boolean_0 is still false:
		/// learning is stopped and e.Cancel set, so the user must close again. Otherwise recording
		/// is ended, the take file deleted and, only on DialogResult.OK, the profile list and
		/// chosen settings are saved.
		/// </summary>
		private void VoiceDoctor_Closing(object sender, CancelEventArgs e)
		{
            if (wizardVoiceDoctor.GClass134_0 == wizardPageProcess && !wizardVoiceDoctor.Boolean_0)
            {
                //We are still cooking.
                learningControl1.StopProcessing();
                e.Cancel = true;
            }

            // e.Cancel may also have been set by other Closing handlers; nothing below runs in
            // that case, including the Event_7 unsubscription.
            if (!e.Cancel)
            {
                if (this.timer1.Enabled)
                {
                    this.finishTest();
                }
                if (File.Exists(promptFile) == true)
                {
                    File.Delete(promptFile);
                }

                if (DialogResult.OK == this.DialogResult)
                {
                    // We want to save our changes to the profile and move it to the front of the list
                    List<LearningProfile> NewStruct = new List<LearningProfile>();

                    bool foundit = false;
                    // The learned profile replaces any saved profile with the same Title at that
                    // profile's position, and a new title is appended at the end: [A, B, C]
                    // finishing B gives [A, B', C], and finishing D gives [A, B, C, D].
                    if (LearningDataLocator.GClass98_0.LearningProfile_0 != null)
                    {
                        foreach (LearningProfile i in LearningDataLocator.GClass98_0.LearningProfile_0)
                        {
                            if (i.Title != this.learningControl1.Profile.Title)
                            {
                                NewStruct.Add(i);
                            }
                            else
                            {
                                foundit = true;
                                // A GUID is generated only if the learned profile's UniqueID is
                                // empty.
                                if (String.IsNullOrEmpty(this.learningControl1.Profile.UniqueID))
                                {
                                    this.learningControl1.Profile.UniqueID = Guid.NewGuid().ToString();
                                }
                                NewStruct.Add(this.learningControl1.Profile);
                            }
                        }
                    }

                    if (!foundit)
                    {
                        NewStruct.Add(this.learningControl1.Profile);
                    }

                    LearningDataLocator.GClass98_0.LearningProfile_0 = NewStruct.ToArray();
                    // method_4 is called after each change to LearningProfile_0, here and in
                    // deleteProfile.
                    LearningDataLocator.GClass98_0.method_4();


                    AppSettings2.GClass74_0.Boolean_18 = this.chkEchoCancel.Checked;

                    //If we got a better Humin result then take it
                    if (_setHuminator)
                    {
                        AppSettings2.GClass74_0.Boolean_26 = true;
                    }

                    //If we need to lower the silence level.
                    if (_setBE)
                    {
                        // PeakLevel is written only when the Results page showed the background
                        // alert and Yes stayed selected.
                        AppSettings2.GClass74_0.Int32_15 = PeakLevel;
                    }
                    // method_8 is raised only after all the settings above are written.
                    AppEvents.GClass82_0.method_8(this, null);
                }
                AppEvents.GClass82_0.Event_7 -= new AudioStateHandler(MorphManager_InputDevicesRefreshed);
            }
 			
        }
        #endregion
        #endregion

        #region helper methods

        /// <summary>
        /// Recolours the whole prompt: state 2 uses light green, 1 olive and 0 gray, and
        /// timer1_Elapsed and btnRecord_Click pass only these three. The 32000-character selection
        /// spans the whole phrase, and after the text is reassigned the selection and centring are
        /// applied again.
        /// </summary>
        private void SetDisplay(int DisplayState)
        {
            this.rtbPrompt.SelectionStart = 0;
            this.rtbPrompt.SelectionLength = 32000;

            if (DisplayState == 3) // Too Loud;
            {
                this.rtbPrompt.SelectionColor = System.Drawing.Color.FromArgb(255, 0, 0);
            }

            if (DisplayState == 2)  // Good Level
            {
                    this.rtbPrompt.SelectionColor = System.Drawing.Color.FromArgb(100, 255, 100);   //Everythings Good.
            }
            else if (DisplayState == 1) 	//Too Soft
            {
                    this.rtbPrompt.SelectionColor = System.Drawing.Color.FromArgb(150, 150, 70);    //some, but not enough yet.
            }
            else //0 or anything we didn't explicitly know to check for
            {
                    this.rtbPrompt.SelectionColor = System.Drawing.Color.Gray;    //nada
            }

            this.rtbPrompt.Text = phrase;
            this.rtbPrompt.SelectionStart = 0;
            this.rtbPrompt.SelectionLength = 32000;
            this.rtbPrompt.SelectionAlignment = System.Windows.Forms.HorizontalAlignment.Center;

        }

		#endregion

		private void checkTTS_CheckedChanged(object sender, System.EventArgs e)
		{
			// Stores the speech option at once, unlike the echo-cancel box, which is saved only on
			// OK close.
			AppSettings2.GClass74_0.Boolean_22 = checkTTS.Checked;
		}

		/// <summary>
		/// Opens the system recording-volume control: on OS major version above 5 the Sound control
		/// panel on tab 1; otherwise sndvol32.exe, then SndVol.exe, then a MISSING_SNDVOL32 message
		/// whose {0} receives two line breaks and {1} one.
		/// </summary>
		private void btnRecordVolume_Click(object sender, System.EventArgs e)
		{
            //Check OS if Vista launch new dialogue otherwise set u using SndVol32
            if (System.Environment.OSVersion.Version.Major > 5)	//Vista is 6 so its anything above 5.
            {
                System.Diagnostics.Process.Start("control", "mmsys.cpl,,1");
            }
            else
            {
                try
                {
                    System.Diagnostics.Process.Start("sndvol32.exe", "-r -d0");
                }
                catch
                {
                    try
                    {
                        System.Diagnostics.Process.Start("SndVol.exe");
                    }
                    catch
                    {
                        MessageBox.Show(string.Format(ZalriDor.VoiceMorph.Properties.Resources.MISSING_SNDVOL32, System.Environment.NewLine + System.Environment.NewLine, System.Environment.NewLine), ZalriDor.VoiceMorph.Properties.Resources.MISSING_SNDVOL32_TITLE);
                    }
                }
            }
		}

        #region Learning Page events

        /// <summary>
        /// Rebuilds the Results page from scratch: it clears panelResults and stacks alerts from y
        /// = 10, each block followed by a 5-pixel gap, with a Yes/No pair under the background and
        /// Huminator alerts. lblVoiceCount shows the number of items in the learned profile.
        /// </summary>
        private void wizardPageResults_NextPage(object sender, EventArgs e)
        {
            this.wizardVoiceDoctor.Boolean_1 = false;
            this.wizardVoiceDoctor.Boolean_2 = false;
            this.panelResults.Controls.Clear();
            this.lblVoiceCount.Text = this.learningControl1.Profile.Items.Length.ToString();

            if (!this._showResults)
            {
                //First we need to get the number of checks that deviate from the defaults

                bool NoResults = true;
                int y = 10;
                // diff is how far PeakLevel lies from the Int32_15 setting, and -5 to 3 counts as
                // close enough: PeakLevel 42 against 35 gives 7 and a VD_HIGHER alert, against 40
                // gives 2 and no alert, against 48 gives -6 and a VD_LOWER alert.
                int diff = PeakLevel - AppSettings2.GClass74_0.Int32_15;

                // PeakLevel is measured only by a take whose level was good.
                if (GoodLevel && (diff > 3 || diff < -5))
                {
                    //recommend Changing the Background Noise Level setting.

                    //Add a label with the text 
                    var lblBEAlert = new Label();
                    lblBEAlert.Left = 0;
                    lblBEAlert.Top = y;
                    lblBEAlert.AutoSize = false;
                    lblBEAlert.Width = this.panelResults.Width - 24;
                    lblBEAlert.Height = 80;
                    lblBEAlert.Text = String.Format(ZalriDor.VoiceMorph.Properties.Resources.VD_SNDREDUCTION, PeakLevel > AppSettings2.GClass74_0.Int32_15 ? ZalriDor.VoiceMorph.Properties.Resources.VD_HIGHER : ZalriDor.VoiceMorph.Properties.Resources.VD_LOWER);
                    this.panelResults.Controls.Add(lblBEAlert);
                    y += (lblBEAlert.Height + 5);
                    
                    ////Now We Need two radio buttons.
                    var rbYes = new RadioButton();
                    rbYes.Text = "Yes";
                    rbYes.Name = "BackgroundYes";
                    rbYes.Left = 5;
                    rbYes.AutoSize = true;
                    // AutoCheck is off on all four buttons, so Windows Forms does not group them
                    // by container; OnRB_Click checks and unchecks them by name instead, keeping
                    // the background pair and the Huminator pair independent.
                    rbYes.AutoCheck = false;
                    rbYes.Checked = true;
                    rbYes.Top = y;
                    rbYes.Click += OnRB_Click;
                    
                    this.panelResults.Controls.Add(rbYes);
                    // Adding the alert with Yes checked sets _setBE, so closing without clicking
                    // applies the change.
                    _setBE = true;

                    var rbNo = new RadioButton();
                    rbNo.Text = "No";
                    rbNo.Name = "BackgroundNo";
                    rbNo.Left = rbYes.Right + 5;
                    rbNo.AutoSize = true;
                    rbNo.AutoCheck = false;
                    rbNo.Top = y;
                    rbNo.Click += OnRB_Click;
                    this.panelResults.Controls.Add(rbNo);

                    y += (rbNo.Height + 5);
                    NoResults = false;
                }

                // The Huminator alert is offered when learningControl1 reports items and
                // Boolean_26 is not already on; Yes turns Boolean_26 on at close.
                if (learningControl1.HasItems && !AppSettings2.GClass74_0.Boolean_26) // if Humin Result is True.
                {
                    //recommend Changing the Enhanced Voice Quality setting.
                    var lblHuminAlert = new Label();
                    lblHuminAlert.Left = 0;
                    lblHuminAlert.Top = y;
                    lblHuminAlert.AutoSize = false;
                    lblHuminAlert.Width = this.panelResults.Width - 24;
                    lblHuminAlert.Height = 72;
                    lblHuminAlert.Text = ZalriDor.VoiceMorph.Properties.Resources.VD_HUMDETECT;
                    this.panelResults.Controls.Add(lblHuminAlert);
                    y += (lblHuminAlert.Height + 5);

                    ////Now We Need two radio buttons.
                    var rbYes = new RadioButton();
                    rbYes.Text = "Yes";
                    rbYes.Name = "HuminatorYes";
                    rbYes.Left = 5;
                    rbYes.AutoSize = true;
                    rbYes.AutoCheck = false;
                    rbYes.Checked = true;
                    rbYes.Top = y;
                    rbYes.Click += OnRB_Click;
                    
                    this.panelResults.Controls.Add(rbYes);
                    _setHuminator = true;

                    var rbNo = new RadioButton();
                    rbNo.Text = "No";
                    rbNo.Name = "HuminatorNo";
                    rbNo.Left = rbYes.Right + 5;
                    rbNo.AutoSize = true;
                    rbNo.AutoCheck = false;
                    rbNo.Top = y;
                    rbNo.Click += OnRB_Click;
                    
                    this.panelResults.Controls.Add(rbNo);

                    y += (rbNo.Height + 5);
                    NoResults = false;
                }

                // A loud take adds only advice text; it has no Yes/No pair and changes no setting.
                if (HighLevel)
                {
                    //recommend Changing the Heigh Input Volume Level setting.
                    var lblHVMAlert = new Label();
                    lblHVMAlert.Left = 0;
                    lblHVMAlert.Top = y;
                    lblHVMAlert.AutoSize = false;
                    lblHVMAlert.Width = this.panelResults.Width - 24;
                    lblHVMAlert.Height = 72;
                    lblHVMAlert.Text = ZalriDor.VoiceMorph.Properties.Resources.VD_MICHIGHDETECT;
                    this.panelResults.Controls.Add(lblHVMAlert);
                    y += (lblHVMAlert.Height + 5);
                    NoResults = false;
                }

                // Shown only when none of the three alerts above was added.
                if (NoResults)
                {
                    var lblNoResults = new Label();
                    lblNoResults.Left = 0;
                    lblNoResults.Top = y;
                    lblNoResults.AutoSize = false;
                    lblNoResults.Width = this.panelResults.Width - 24;
                    lblNoResults.Height = 40;
                    lblNoResults.Text = ZalriDor.VoiceMorph.Properties.Resources.VD_NO_RECOMMEND;
                    this.panelResults.Controls.Add(lblNoResults);
                    y += (lblNoResults.Height + 5);
                }
            }
            else // We were canceled with a bit of data to save
            {
                // Reached after MorphManager_InputDevicesRefreshed set _showResults; no alert is
                // built, so _setBE and _setHuminator keep their earlier values.
                var lblSilence = new Label();
                lblSilence.Left = 0;
                lblSilence.Top = 10;
                lblSilence.AutoSize = false;
                lblSilence.Width = this.panelResults.Width - 24;
                lblSilence.Height = 40;
                lblSilence.Text = ZalriDor.VoiceMorph.Properties.Resources.VD_TESTSTOP;
                this.panelResults.Controls.Add(lblSilence);
            }
        }

        /// <summary>
        /// Checks the named button and unchecks every other radio button whose name contains
        /// "background" in any case, leaving the Huminator pair alone.
        /// </summary>
        private void ClickOnRBGroup(string name)
        {
            RadioButton rb;
            foreach (Control c in this.panelResults.Controls)
            {
                if (c is RadioButton)
                {
                    rb = c as RadioButton;
                    if (name == rb.Name)
                    {
                        rb.Checked = true;
                    }
                    else if (rb.Name.ToLower().Contains("background"))
                    {
                        rb.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same as ClickOnRBGroup, for names containing "huminator".
        /// </summary>
        private void ClickOnRBGroup2(string name)
        {
            RadioButton rb;
            foreach (Control c in this.panelResults.Controls)
            {
                if (c is RadioButton)
                {
                    rb = c as RadioButton;
                    if (name == rb.Name)
                    {
                        rb.Checked = true;
                    }
                    else if (rb.Name.ToLower().Contains("huminator"))
                    {
                        rb.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Maps each button name to its pair and flag; clicking an already checked button sets the
        /// same values again, and names outside the switch are ignored.
        /// </summary>
        private void OnRB_Click(object sender, EventArgs e)
        {
            Control rb = sender as Control;
            string name = rb.Name;
            switch (name)
            {
                case "BackgroundYes":
                    this.ClickOnRBGroup(name);
                    _setBE = true;
                    break;
                case "BackgroundNo":
                    this.ClickOnRBGroup(name);
                    _setBE = false;
                    break;
                case "HuminatorYes":
                    this.ClickOnRBGroup2(name);
                    _setHuminator = true;
                    break;
                case "HuminatorNo":
                    this.ClickOnRBGroup2(name);
                    _setHuminator = false;
                    break;
            }
        }

        private void linkIntergrate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            BrowserLauncher.smethod_1(this,"http://www.vendor.example/support/MVPro40/MorphDocIntegration.aspx");
        }


        #endregion


        /// <summary>
        /// Writes four device-preference values under a HKEY_CURRENT_USER subkey, creating the
        /// subkey when it does not exist, then opens the Sound control panel on tab 2 for OS major
        /// version 5 or lower and on tab 1 above that. Any exception, from the registry or from
        /// starting the panel, is shown with its message under NODEFDEVICE_TITLE.
        /// </summary>
        private void btnDefaultDriver_Click(object sender, EventArgs e)
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
                if (key != null)
                {
                    Microsoft.Win32.RegistryKey subKey = key.OpenSubKey(ns9.x1110bdd110cdcea4_3.Decode("", 1184087365), true);
                    //make sure we can get into it, otherwise we will make a new one and send the rest
                    if (subKey == null)
                    {
                        subKey = key.CreateSubKey(ns9.x1110bdd110cdcea4_3.Decode("", 1272628579));
                    }
                    if (subKey != null)
                    {
                        subKey.SetValue("Record", "ZalriDor Audio Driver");
                        subKey.SetValue("ConsoleVoiceComRecord", "ZalriDor Audio Driver");
                        subKey.SetValue("PreferredOnly", 0);
                        subKey.SetValue("SetupPreferredAudioDevicesCount", 0);
                    }
                }

                if (System.Environment.OSVersion.Version.Major <= 5)	//XP and older
                {
                    System.Diagnostics.Process.Start("control", "mmsys.cpl,,2");	//XP Uses 2
                }
                else
                {
                    System.Diagnostics.Process.Start("control", "mmsys.cpl,,1");
                }
            }
            catch (System.Exception ex)
            {
                string p = Environment.NewLine + Environment.NewLine;
                System.Windows.Forms.MessageBox.Show(Resources.NODEFDEVICE_TEXT + p + ex.Message, Resources.NODEFDEVICE_TITLE);
            }
        }

        #region Devices page events

        /// <summary>
        /// Devices page Event_1 handler; stores the current device selections.
        /// </summary>
        private void wizardPageDevices_Back(object sender, ns32.WizardPageEventArgs e)
        {
            this.updatePreferences();
        }


        /// <summary>
        /// Copies the selected output and input device names (String_0) into String_4 and String_5
        /// and sets Boolean_5, so populateLists later matches by name. Each empty catch covers a
        /// combo with no selection, which leaves that setting, and tempFile for the microphone, as
        /// it was.
        /// </summary>
        private void updatePreferences()
        {
            AppSettings2.GClass74_0.Boolean_5 = true;
            try
            {
                AppSettings2.GClass74_0.String_4 = ((ns8.AudioDevice)this.comboBoxPlayback.SelectedItem).String_0;
            }
            catch { }

            try
            {
                AppSettings2.GClass74_0.String_5 = ((ns8.AudioDevice)this.comboBoxMicrophone.SelectedItem).String_0;
                this.tempFile = AppSettings2.GClass74_0.String_5;
            }
            catch { }
        }
        private void wizardPageDevices_EnterPage(object sender, EventArgs e)
        {
            //Display the welcome page
            if (!_showPrefs)
            {
                wizardVoiceDoctor.method_5(wizardPageIntro);
            }
        }

        /// <summary>
        /// Refills both device combos from the engine's lists and selects index 0, then moves the
        /// selection to the saved device if one is found; a saved device that is no longer listed
        /// leaves the first entry selected. Playback matches String_4 by name when Boolean_5 is set
        /// and Guid_0 otherwise; the microphone matches String_5 by name when isDefault is true and
        /// Guid_1 otherwise.
        /// </summary>
        private void populateLists(bool isDefault)
        {
            this.comboBoxMicrophone.Items.Clear();
            this.comboBoxPlayback.Items.Clear();

            ArrayList arrayList0 = ns8.AudioEngine.smethod_0(isDefault);
            foreach (ns8.AudioDevice info3 in arrayList0)
            {
                this.comboBoxMicrophone.Items.Add(info3);
            }

            ArrayList arrayList1 = ns8.AudioEngine.smethod_2(isDefault);
            foreach (ns8.AudioDevice info3 in arrayList1)
            {
                this.comboBoxPlayback.Items.Add(info3);
            }

            if (this.comboBoxPlayback.Items.Count > 0)
            {
                this.comboBoxPlayback.SelectedIndex = 0;
                if (AppSettings2.GClass74_0.Boolean_5)
                {
                    string s = AppSettings2.GClass74_0.String_4;
                    foreach (ns8.AudioDevice i in this.comboBoxPlayback.Items)
                    {
                        if (i.String_0 == s)
                        {
                            this.comboBoxPlayback.SelectedItem = i;
                            break;
                        }
                    }
                }
                else
                {
                    Guid gu = AppSettings2.GClass74_0.Guid_0;
                    foreach (ns8.AudioDevice i in this.comboBoxPlayback.Items)
                    {
                        if (i.Guid_0 == gu)
                        {
                            this.comboBoxPlayback.SelectedItem = i;
                            break;
                        }
                    }
                }
            }

            if (this.comboBoxMicrophone.Items.Count > 0)
            {
                this.comboBoxMicrophone.SelectedIndex = 0;

                if (!isDefault)
                {
                    Guid gu = AppSettings2.GClass74_0.Guid_1;
                    foreach (ns8.AudioDevice i in this.comboBoxMicrophone.Items)
                    {
                        if (i.Guid_0 == gu)
                        {
                            this.comboBoxMicrophone.SelectedItem = i;
                            // capDriver is set only on this GUID match.
                            this.capDriver = i.Guid_0;
                            break;
                        }
                    }
                }
                else
                {
                    string s = AppSettings2.GClass74_0.String_5;
                    foreach (ns8.AudioDevice i in this.comboBoxMicrophone.Items)
                    {
                        if (i.String_0 == s)
                        {
                            this.comboBoxMicrophone.SelectedItem = i;
                            break;
                        }
                    }
                }
            }
        }

        private void chkEchoCancel_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Profiles page Event_3 handler. Boolean_0 follows the final combo text, so a title must
        /// be typed or an existing profile selected; a new profile with an empty box leaves
        /// Boolean_0 false until comboBoxVoiceProfile_TextChanged sees text.
        /// </summary>
        private void wizardPageVoiceProfile_NextPage(object sender, EventArgs e)
        {
            if (_voiceProfile)
            {
                wizardVoiceDoctor.Boolean_1 = false;  //deny backup
            }
            if (_newProfile)
            {
                // Checking the radio button calls prepareNewProfile through CheckedChanged only
                // when its state changes; the direct call covers a button that was already
                // checked.
                this.radioButtonNewProfile.Checked = true;
                this.prepareNewProfile();
            }
            else
            {
                if ((LearningDataLocator.GClass98_0.LearningProfile_0 != null) && (LearningDataLocator.GClass98_0.LearningProfile_0.Length > 0))
                {
                    this.radioButtonExistingProfile.Enabled = true;
                    this.populateProfileList();
                }
                else
                {
                    this.radioButtonExistingProfile.Enabled = false;
                    this.radioButtonNewProfile.Checked = true;
                }
            }

            if (comboBoxVoiceProfile.Text != string.Empty)
            {
                wizardVoiceDoctor.Boolean_0 = true;
            }
            else
            {
                wizardVoiceDoctor.Boolean_0 = false;
            }
        }

        private void wizardPageVoiceProfile_EnterPage(object sender, EventArgs e)
        {
            if (_voiceProfile)
            {
                wizardVoiceDoctor.Boolean_1 = false;  //deny backup
            }
        }

        // populate the comboBox with the saved learning profiles
        private void populateProfileList()
        {
            // Titles are added in stored order, and the entry equal to String_24 is selected, the
            // last one if several match; selecting it fires SelectedIndexChanged, which fills the
            // description.
            this.comboBoxVoiceProfile.Items.Clear();
            if (LearningDataLocator.GClass98_0.LearningProfile_0 != null)
            {
                foreach (ZalriDor.VoiceMorph.LearningProfile item in LearningDataLocator.GClass98_0.LearningProfile_0)
                {
                    string s = item.Title;
                    this.comboBoxVoiceProfile.Items.Add(s);
                    if (s == AppSettings2.GClass74_0.String_24)
                    {
                        this.comboBoxVoiceProfile.SelectedIndex = this.comboBoxVoiceProfile.Items.Count - 1;
                    }
                }
            }
        }

        private void wizardPageVoiceProfile_Back(object sender, ns32.WizardPageEventArgs e)
        {
        }

        #endregion

        private void comboBoxVoiceProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shows the description of the first saved profile with the selected title; with no
            // match the box is left unchanged.
            string user = (string)comboBoxVoiceProfile.SelectedItem;

            ZalriDor.VoiceMorph.LearningProfile current;
            if (LearningDataLocator.GClass98_0.LearningProfile_0 != null)
            {
                foreach (ZalriDor.VoiceMorph.LearningProfile p in LearningDataLocator.GClass98_0.LearningProfile_0)
                {
                    current = p;

                    if (current.Title == user)
                    {
                        textBoxVoiceDescription.Text = current.Description;

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Switches to choosing a saved profile: refills the list, makes the combo selection-only
        /// and enables delete whenever the profile array exists.
        /// </summary>
        private void radioButtonExistingProfile_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonExistingProfile.Checked == true)
            {
                this.populateProfileList();
                this.comboBoxVoiceProfile.DropDownStyle = ComboBoxStyle.DropDownList;
                labelProfileInst.Text = Resources.PROFILE_EXISTING;
                this.btnDelProfile.Enabled = ((null == LearningDataLocator.GClass98_0.LearningProfile_0) ? false : true);
            }
        }

        private void radioButtonNewProfile_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonNewProfile.Checked == true)
            {
                this.prepareNewProfile();
                this.btnDelProfile.Enabled = false;
            }
        }

        /// <summary>
        /// Empties the combo and lets the user type a title. The text is cleared just before the
        /// length test, so this leaves Boolean_0 false, and comboBoxVoiceProfile_TextChanged turns
        /// it on once a name is typed.
        /// </summary>
        private void prepareNewProfile()
        {
            this.comboBoxVoiceProfile.Items.Clear();
            this.comboBoxVoiceProfile.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBoxVoiceProfile.Text = string.Empty;
            this.textBoxVoiceDescription.Text = string.Empty;
            labelProfileInst.Text = Resources.PROFILE_NEW;
            if (comboBoxVoiceProfile.Text.Length > 0)
            {
                wizardVoiceDoctor.Boolean_0 = true;
            }
            else
            {
                wizardVoiceDoctor.Boolean_0 = false;
            }
        }

        /// <summary>
        /// Keeps Boolean_0 in step with whether the combo holds any text, typed or selected.
        /// </summary>
        private void comboBoxVoiceProfile_TextChanged(object sender, EventArgs e)
        {
            if (comboBoxVoiceProfile.Text.Length > 0)
            {
                wizardVoiceDoctor.Boolean_0 = true;
            }
            else
            {
                wizardVoiceDoctor.Boolean_0 = false;
            }
        }

        /// <summary>
        /// Deletes the profile named by the combo text after a Yes/No confirmation; No leaves
        /// everything unchanged.
        /// </summary>
        private void btnDelProfile_Click(object sender, EventArgs e)
        {
            string name = this.comboBoxVoiceProfile.Text;
            //This Question Delete the '{0}' Learning Profile from Morph Voice?
            string text = string.Format(Resources.DELETE_PROFILE_TXT, name);

            if (MessageBox.Show(this, text, Resources.DELETE_PROFILE_TITLE, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.deleteProfile(name);
            }
        }
    }
}
