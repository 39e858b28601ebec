/*
 * Records input through the audio engine with the current morph settings into a user-chosen file,
 * then offers playback. The user picks a destination with the browse button, and the filter chosen
 * decides whether the engine writes that file directly or writes a temporary file that
 * EndRecording converts to Ogg. btnOK acts as Record, Stop or Resume depending on isRecording and
 * isPaused, while TogglePause and EndRecording keep the timing ticks, the effect plugin and the
 * buttons in step. The MorphSettings and AudioEngine setters must be called before Record is
 * clicked, since btnOK_Click dereferences both. Closing the form ends any recording or playback
 * and deletes any file still held in recordFile.
 */
using ldr;
using ZalriDor.VoiceMorph;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Windows.Forms;

namespace MorphVOXPro
{
	public sealed class RecordFileDlg : Form
	{
		/// <summary>
		/// Passed to StartRecording as its limit argument on both device paths.
		/// </summary>
		private const int RecordLimit = 216000;

		private const int LevelInterval = 150;

		private bool isPlaying;

		/// <summary>
		/// Stays true while paused, so isPaused only has meaning while this is set.
		/// </summary>
		private bool isRecording;

		private MorphSettings morphSettings;

		private AudioEngine audioEngine;

		/// <summary>
		/// Path the engine writes to: the destination itself for Wave, a temporary file for Ogg.
		/// While non-empty it is deleted on the next Record and on close, so EndRecording clears it
		/// for Wave to keep the saved file.
		/// </summary>
		private string recordFile;

		/// <summary>
		/// Length of the last take, which sets the first playback timer interval.
		/// </summary>
		private int recordedMilliseconds;

		/// <summary>
		/// Start of the current unpaused stretch; accumulatedTicks holds the sum of the earlier
		/// stretches.
		/// </summary>
		private long recordStartTicks;

		private long accumulatedTicks;

		private bool isPaused;

		private bool saveAsOgg;

		/// <summary>
		/// Optional; when set, it is attached to BackgroundPlayer and started once recording
		/// succeeds.
		/// </summary>
		private BackgroundSound background;

		/// <summary>
		/// Loaded into the engine only while recording is active and not paused.
		/// </summary>
		private EffectPlugin effectPlugin;

		private Button btnPlay;

		private Label lblStatus;

		private Label label4;

		private Label label3;

		private Button btnOK;

		private Button btnCancel;

		private SaveFileDialog saveFileDialogDst;

		private Button btnDstBrowse;

		private System.Timers.Timer levelTimer;

		private LevelMeter vuRecord;

		private PictureBox pictureBox1;

		private PresetItem preset;

		private System.Windows.Forms.Timer playbackTimer;

		private CheckBox chkLaunchPlayer;

		private Button btnPause;

		private Label lblDst;

		private IContainer components;

		public MorphSettings MorphSettings
		{
			set
			{
				this.morphSettings = value;
			}
		}

		public BackgroundSound Background
		{
			set
			{
				this.background = value;
			}
		}

		public AudioEngine AudioEngine
		{
			set
			{
				this.audioEngine = value;
			}
		}

		public EffectPlugin EffectPlugin
		{
			set
			{
				this.effectPlugin = value;
			}
		}

		/// <summary>
		/// The checkbox is stored inverted: checked means play in an external player, not inside
		/// the application.
		/// </summary>
		public RecordFileDlg(PresetItem presetItem)
		{
			this.InitializeComponent();
			this.preset = presetItem;
			this.isRecording = false;
			this.isPlaying = false;
			this.saveAsOgg = false;
			this.recordFile = string.Empty;
			this.recordedMilliseconds = 0;
			this.Text = this.Text + " - " + presetItem.GetName();
			this.chkLaunchPlayer.Checked = !AppSettings.Current.PlayInApplication;
		}

		private void RecordFileDlg_Load(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(RecordFileDlg));
			this.btnPlay = new Button();
			this.lblStatus = new Label();
			this.label4 = new Label();
			this.label3 = new Label();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.btnDstBrowse = new Button();
			this.saveFileDialogDst = new SaveFileDialog();
			this.levelTimer = new System.Timers.Timer();
			this.pictureBox1 = new PictureBox();
			this.playbackTimer = new System.Windows.Forms.Timer(this.components);
			this.chkLaunchPlayer = new CheckBox();
			this.btnPause = new Button();
			this.vuRecord = new LevelMeter();
			this.lblDst = new Label();
			this.levelTimer.BeginInit();
			((ISupportInitialize)this.pictureBox1).BeginInit();
			this.SuspendLayout();
			componentResourceManager.ApplyResources(this.btnPlay, "btnPlay");
			this.btnPlay.Name = "btnPlay";
			this.btnPlay.Click += new EventHandler(this.btnPlay_Click);
			componentResourceManager.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.Name = "lblStatus";
			componentResourceManager.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			componentResourceManager.ApplyResources(this.label3, "label3");
			this.label3.FlatStyle = FlatStyle.System;
			this.label3.Name = "label3";
			componentResourceManager.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			componentResourceManager.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			componentResourceManager.ApplyResources(this.btnDstBrowse, "btnDstBrowse");
			this.btnDstBrowse.Name = "btnDstBrowse";
			this.btnDstBrowse.Click += new EventHandler(this.btnDstBrowse_Click);
			componentResourceManager.ApplyResources(this.saveFileDialogDst, "saveFileDialogDst");
			this.levelTimer.AutoReset = false;
			this.levelTimer.SynchronizingObject = this;
			this.levelTimer.Elapsed += new ElapsedEventHandler(this.levelTimer_Elapsed);
			componentResourceManager.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.playbackTimer.Tick += new EventHandler(this.playbackTimer_Tick);
			componentResourceManager.ApplyResources(this.chkLaunchPlayer, "chkLaunchPlayer");
			this.chkLaunchPlayer.Name = "chkLaunchPlayer";
			this.chkLaunchPlayer.UseVisualStyleBackColor = true;
			this.chkLaunchPlayer.CheckedChanged += new EventHandler(this.chkLaunchPlayer_CheckedChanged);
			componentResourceManager.ApplyResources(this.btnPause, "btnPause");
			this.btnPause.Name = "btnPause";
			this.btnPause.UseVisualStyleBackColor = true;
			this.btnPause.Click += new EventHandler(this.btnPause_Click);
			componentResourceManager.ApplyResources(this.vuRecord, "vuRecord");
			this.vuRecord.BackColor = Color.Transparent;
			this.vuRecord.BarColor = Color.Gray;
			this.vuRecord.LeftLevel = 0f;
			this.vuRecord.Name = "vuRecord";
			this.vuRecord.MeterMode = LevelMeterMode.Normal;
			this.vuRecord.RightLevel = 0f;
			this.vuRecord.MaxLevel = 32000f;
			this.vuRecord.MeterImage = null;
			componentResourceManager.ApplyResources(this.lblDst, "lblDst");
			this.lblDst.FlatStyle = FlatStyle.System;
			this.lblDst.Name = "lblDst";
			componentResourceManager.ApplyResources(this, "$this");
			base.Controls.Add(this.lblDst);
			base.Controls.Add(this.btnPause);
			base.Controls.Add(this.chkLaunchPlayer);
			base.Controls.Add(this.pictureBox1);
			base.Controls.Add(this.vuRecord);
			base.Controls.Add(this.btnPlay);
			base.Controls.Add(this.lblStatus);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.btnOK);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnDstBrowse);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.HelpButton = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "RecordFileDlg";
			base.ShowInTaskbar = false;
			base.FormClosing += new FormClosingEventHandler(this.RecordFileDlg_FormClosing);
			base.Load += new EventHandler(this.RecordFileDlg_Load);
			base.HelpRequested += new HelpEventHandler(this.RecordFileDlg_HelpRequested);
			this.levelTimer.EndInit();
			((ISupportInitialize)this.pictureBox1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
			ResourceLoader.LoadResources(this);
		}

		/// <summary>
		/// Pause and resume only work with named devices, which is also the only mode where
		/// btnPause is shown. Pausing adds the elapsed stretch to accumulatedTicks and unloads the
		/// plugin. Resuming reloads the plugin and restarts the stretch clock, so time spent paused
		/// is never counted.
		/// </summary>
		private void TogglePause()
		{
			if (!AppSettings.Current.UseNamedDevices)
			{
				return;
			}
			if (this.isPaused)
			{
				this.audioEngine.TogglePause();
				this.StartPlugin();
				this.recordStartTicks = DateTime.Now.Ticks;
				this.isPaused = false;
				this.btnPause.Visible = AppSettings.Current.UseNamedDevices;
				this.btnOK.Text = Strings.STOP;
				return;
			}
			this.accumulatedTicks += DateTime.Now.Ticks - this.recordStartTicks;
			this.StopPlugin();
			this.audioEngine.TogglePause();
			this.isPaused = true;
			this.btnPause.Visible = false;
			this.btnOK.Text = Strings.RESUME;
		}

		private void EndRecording()
		{
			this.btnPause.Visible = false;
			this.isRecording = false;
			// Total length is the open stretch plus earlier stretches, e.g. 3 s before a pause and
			// 2 s after resuming gives 5000 ms, rounded to the nearest millisecond by the +0.5.
			TimeSpan timeSpan = new TimeSpan(DateTime.Now.Ticks - this.recordStartTicks + this.accumulatedTicks);
			this.recordedMilliseconds = (int)(timeSpan.TotalMilliseconds + 0.5);
			this.StopPlugin();
			this.levelTimer.Stop();
			this.audioEngine.StopRecording();
			// The engine wrote the raw take to the temporary recordFile, which is converted into
			// the destination here. recordFile is kept so in-app playback can use it until the
			// dialog closes.
			if (this.saveAsOgg)
			{
				try
				{
					AudioFileConverter.ConvertToOgg(this.recordFile, this.lblDst.Text, AppSettings.Current.RecordSampleRate, AppSettings.Current.RecordChannels, AppSettings.Current.RecordQuality);
				}
				catch
				{
					this.lblStatus.Text = Strings.REC_FILEOPENERROR;
				}
			}
			else
			{
				// In Wave mode recordFile is the destination, so clearing it stops FormClosing or
				// the next Record from deleting the saved file.
				this.recordFile = string.Empty;
			}
			this.vuRecord.LeftLevel = 0f;
			this.vuRecord.RightLevel = 0f;
			this.btnOK.Text = Strings.RECORD;
			// Play is offered only if a destination file now exists, so a failed conversion or
			// start leaves it hidden.
			if (File.Exists(this.lblDst.Text))
			{
				this.btnPlay.Visible = true;
				this.chkLaunchPlayer.Visible = true;
			}
			this.btnDstBrowse.Enabled = true;
		}

		/// <summary>
		/// While recording, a click resumes a paused take or stops the take. Otherwise it starts a
		/// new take into recordFile using settings derived from morphSettings.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (this.isRecording)
			{
				if (this.isPaused)
				{
					this.TogglePause();
					this.btnPause.Visible = true;
					return;
				}
				this.EndRecording();
				return;
			}
			else
			{
				// Record-only changes go to the result of Clone rather than to morphSettings: no
				// effect slot when effects are off, the recording flag on, and monitoring muted.
				MorphSettings recordSettings = this.morphSettings.Clone();
				if (!AppSettings.Current.EffectsEnabled)
				{
					recordSettings.EffectSlot = 0;
				}
				recordSettings.Recording = true;
				recordSettings.MonitorLevel = 0f;
				// Removes the file left by the previous take, which in Ogg mode is the old
				// temporary file.
				if (this.recordFile.Length > 0)
				{
					File.Delete(this.recordFile);
					this.recordFile = string.Empty;
				}
				if (this.saveAsOgg)
				{
					this.recordFile = Path.GetTempFileName();
				}
				else
				{
					this.recordFile = this.lblDst.Text;
				}
				if (this.preset.TranslationPreset)
				{
					this.LoadTranslationClips(this.preset);
				}
				this.accumulatedTicks = 0L;
				this.isPaused = false;
				float quality = (float)AppSettings.Current.RecordQuality;
				int sampleRate = AppSettings.Current.RecordSampleRate;
				int channels = AppSettings.Current.RecordChannels;
				int result;
				if (AppSettings.Current.UseNamedDevices)
				{
					this.btnPause.Visible = true;
					// The boolean tells the engine whether to write the output file itself; it is
					// false in Ogg mode, where EndRecording converts the temporary file.
					result = this.audioEngine.StartRecording(this.recordFile, AppSettings.Current.InputDeviceName, recordSettings, RecordLimit, !this.saveAsOgg, quality, sampleRate, channels);
				}
				else
				{
					this.btnPause.Visible = false;
					result = this.audioEngine.StartRecording(this.recordFile, AppSettings.Current.InputDeviceId, recordSettings, RecordLimit, !this.saveAsOgg, quality, sampleRate, channels);
				}
				// Zero means the engine opened the file and started. Any other value falls through
				// to EndRecording and an error status.
				if (result == 0)
				{
					if (this.background != null)
					{
						BackgroundPlayer.Instance.Attach(this.audioEngine, this.background);
						BackgroundPlayer.Instance.SetVolume(this.audioEngine, AppSettings.Current.BackgroundVolume);
						BackgroundPlayer.Instance.Start(this.audioEngine);
					}
					this.StartPlugin();
					this.isRecording = true;
					this.recordedMilliseconds = 0;
					this.recordStartTicks = DateTime.Now.Ticks;
					this.lblStatus.Text = string.Empty;
					this.btnPlay.Visible = false;
					this.chkLaunchPlayer.Visible = false;
					this.btnOK.Text = Strings.STOP;
					this.btnDstBrowse.Enabled = false;
					// AutoReset makes the meter poll repeat every 150 ms until EndRecording stops
					// it. SynchronizingObject runs the handler on the form's thread.
					this.levelTimer.Interval = 150.0;
					this.levelTimer.AutoReset = true;
					this.levelTimer.Enabled = true;
					this.levelTimer.Start();
					return;
				}
				this.EndRecording();
				this.lblStatus.Text = Strings.REC_FILEOPENERROR;
				return;
			}
		}

		/// <summary>
		/// Builds the plugin in the engine in order: load, enable, bypass and gains, each
		/// parameter's definition, gain and value, then commit. It does nothing unless a plugin is
		/// present, loaded and effects are enabled, and StopPlugin applies the same guard.
		/// </summary>
		private void StartPlugin()
		{
			if (this.effectPlugin != null && this.effectPlugin.IsLoaded && AppSettings.Current.EffectsEnabled)
			{
				this.audioEngine.LoadPlugin(this.effectPlugin.Handle, this.effectPlugin.FilePath);
				this.audioEngine.EnablePlugin(true);
				this.audioEngine.SetPluginBypass(this.effectPlugin.Bypassed);
				this.audioEngine.SetPluginInputGain(this.effectPlugin.InputGain);
				this.audioEngine.SetPluginOutputGain(this.effectPlugin.OutputGain);
				Dictionary<int, PluginParameter>.Enumerator enumerator = this.effectPlugin.Parameters.GetEnumerator();
				while (enumerator.MoveNext())
				{
					PluginParameter value = enumerator.Current.Value;
					int num = value.Index;
					this.audioEngine.AddPluginParameter(value.Type, value.Minimum, value.Maximum, num, value.IsSwitch, ref value.Values, ref value.Names);
					this.audioEngine.SetParameterGain(num, value.Gain);
					this.audioEngine.SetParameterValue(num, value.Value);
				}
				this.audioEngine.CommitPlugin();
			}
		}

		private void StopPlugin()
		{
			if (this.effectPlugin != null && this.effectPlugin.IsLoaded && AppSettings.Current.EffectsEnabled)
			{
				this.audioEngine.EnablePlugin(false);
				this.audioEngine.UnloadPlugin();
			}
		}

		/// <summary>
		/// Shows a progress dialog while every clip named by the preset is read and handed to the
		/// engine, then sets the translation options and enables translation. Clips that read as
		/// null or empty are skipped but still counted.
		/// </summary>
		private void LoadTranslationClips(PresetItem presetItem)
		{
			ClipLoadDlg clipLoadDlg = new ClipLoadDlg();
			clipLoadDlg.Owner = this;
			clipLoadDlg.PresetImage = PresetImageCache.Instance.GetImage(presetItem);
			bool flag;
			if (flag = presetItem.TranslationPreset)
			{
				clipLoadDlg.Show();
				clipLoadDlg.Update();
			}
			this.audioEngine.ClearTranslationClips();
			if (presetItem.TranslationPreset)
			{
				int num = 0;
				foreach (string current in presetItem.TranslationClips)
				{
					if (flag)
					{
						// The count is shown before it is incremented, so with 4 clips the
						// messages read 0 of 4 through 3 of 4.
						clipLoadDlg.StatusText = string.Format(Strings.LOADING_CLIPS, num, presetItem.TranslationClips.Count);
						clipLoadDlg.Update();
					}
					num++;
					byte[] array = this.ReadClip(presetItem.PresetFile, current);
					if (array != null && array.Length > 0)
					{
						this.audioEngine.AddTranslationClip(array);
					}
				}
				this.audioEngine.SetTranslationOptions(AppSettings.Current.ClipTriggerLevel, presetItem.ClipInSilence, presetItem.ClipAllowVoice, presetItem.ClipReplacePercent, presetItem.ClipMixVoice, presetItem.ClipOneShot, presetItem.ClipTimeSpace, presetItem.ClipPostVoiceTime);
				this.audioEngine.EnableTranslation(true);
			}
			clipLoadDlg.Close();
		}

		/// <summary>
		/// Extracts the named entry from the preset archive, decompresses it if needed, reads it
		/// whole from the start and passes the bytes to ClipData.Decode. It returns null when the
		/// archive has no such entry.
		/// </summary>
		private byte[] ReadClip(string presetFile, string clipName)
		{
			byte[] result = null;
			MemoryStream memoryStream = null;
			PresetArchive archive = new PresetArchive(presetFile);
			memoryStream = archive.ExtractFile(clipName);
			if (memoryStream != null)
			{
				if (StreamCompression.IsCompressed(memoryStream))
				{
					memoryStream = StreamCompression.Decompress(memoryStream);
				}
				memoryStream.Seek(0L, SeekOrigin.Begin);
				result = new byte[memoryStream.Length];
				memoryStream.Read(result, 0, (int)memoryStream.Length);
				result = ClipData.Decode(result);
				memoryStream.Close();
			}
			return result;
		}

		/// <summary>
		/// Starts in the last used folder, or in the user's documents folder the first time. On OK
		/// it stores the new folder and hides playback until a new take exists.
		/// </summary>
		private void btnDstBrowse_Click(object sender, EventArgs e)
		{
			if (AppSettings.Current.LastRecordFolder.Length > 0)
			{
				this.saveFileDialogDst.InitialDirectory = AppSettings.Current.LastRecordFolder;
			}
			else
			{
				this.saveFileDialogDst.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
			this.saveFileDialogDst.FileName = "RecordMorphOutput";
			this.saveFileDialogDst.Filter = "Wave Files (*.wav)|*.wav|Ogg Vorbis (*.ogg)|*.ogg";
			if (DialogResult.OK == this.saveFileDialogDst.ShowDialog(this))
			{
				AppSettings.Current.LastRecordFolder = Path.GetDirectoryName(this.saveFileDialogDst.FileName);
				this.lblDst.Text = this.saveFileDialogDst.FileName;
				this.btnOK.Enabled = (this.lblDst.Text.Length > 0);
				this.btnPlay.Visible = false;
				this.chkLaunchPlayer.Visible = false;
				this.lblStatus.Text = string.Empty;
				// FilterIndex is 1-based, so 2 is the Ogg entry and 1 is Wave.
				this.saveAsOgg = (2 == this.saveFileDialogDst.FilterIndex);
			}
		}

		/// <summary>
		/// Acts as a toggle: it stops in-app playback, or plays the take. For an Ogg destination
		/// the temporary file is played in-app, while the external player always gets the
		/// destination file.
		/// </summary>
		private void btnPlay_Click(object sender, EventArgs e)
		{
			if (this.isPlaying)
			{
				this.playbackTimer.Stop();
				this.playbackTimer.Enabled = false;
				this.audioEngine.StopPlayback();
				this.isPlaying = false;
				this.btnPlay.Text = Strings.PLAY;
				return;
			}
			if (this.lblDst.Text.Length > 0 && File.Exists(this.lblDst.Text))
			{
				if (AppSettings.Current.PlayInApplication)
				{
					if (AppSettings.Current.UseNamedDevices)
					{
						if (this.saveAsOgg)
						{
							this.audioEngine.PlayFile(this.recordFile, AppSettings.Current.OutputDeviceName, false, 1.0);
						}
						else
						{
							this.audioEngine.PlayFile(this.lblDst.Text, AppSettings.Current.OutputDeviceName, true, 1.0);
						}
					}
					else if (this.saveAsOgg)
					{
						this.audioEngine.PlayFile(this, AppSettings.Current.OutputDeviceId, this.recordFile, false, 1.0);
					}
					else
					{
						this.audioEngine.PlayFile(this, AppSettings.Current.OutputDeviceId, this.lblDst.Text, true, 1.0);
					}
					// The timer first fires 250 ms after the expected end, e.g. 5250 ms for a 5000
					// ms take.
					this.playbackTimer.Interval = this.recordedMilliseconds + 250;
					this.playbackTimer.Enabled = true;
					this.playbackTimer.Start();
					this.isPlaying = true;
					this.btnPlay.Text = Strings.STOP;
				}
				else
				{
					ShellHelper.OpenDocument(this, this.lblDst.Text);
				}
			}
		}

		/// <summary>
		/// The input level is scaled by 32000 to match the meter's MaxLevel set in
		/// InitializeComponent, and the same value drives both channels.
		/// </summary>
		private void levelTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (this.isRecording)
			{
				float num = this.audioEngine.GetInputLevel();
				this.vuRecord.LeftLevel = num * 32000f;
				this.vuRecord.RightLevel = num * 32000f;
			}
		}

		/// <summary>
		/// Builds a help address from the two values that AdTracker.GetAd returns for 4100 and
		/// opens it. Marking the event handled stops default help handling.
		/// </summary>
		private void RecordFileDlg_HelpRequested(object sender, HelpEventArgs e)
		{
			int num;
			string text;
			AdTracker.GetAd(4100, out num, out text);
			string url = string.Format("http://support.example/support/MVPro40/MorphDocRecordFile.aspx?ADTYPE={0}&ADID={1}", text, num);
			ShellHelper.OpenUrl(this, url);
			e.Handled = true;
		}

		/// <summary>
		/// Stops recording first so the file is finalized before recordFile is deleted. For Wave
		/// takes that finished, recordFile was already cleared, so only leftover temporary files
		/// are removed.
		/// </summary>
		private void RecordFileDlg_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.isRecording)
			{
				this.EndRecording();
				this.isRecording = false;
			}
			if (this.isPlaying)
			{
				this.audioEngine.StopPlayback();
				this.isPlaying = false;
			}
			if (this.recordFile.Length > 0)
			{
				File.Delete(this.recordFile);
				this.recordFile = string.Empty;
			}
		}

		/// <summary>
		/// With named devices, playback that is still running is checked again every 1000 ms.
		/// Otherwise the first tick ends playback. Either way the button text returns to Play once
		/// isPlaying is false.
		/// </summary>
		private void playbackTimer_Tick(object sender, EventArgs e)
		{
			if (this.isPlaying)
			{
				if (AppSettings.Current.UseNamedDevices && this.audioEngine.IsPlaying())
				{
					this.playbackTimer.Interval = 1000;
					this.playbackTimer.Start();
				}
				else
				{
					this.audioEngine.StopPlayback();
					this.isPlaying = false;
				}
			}
			if (!this.isPlaying)
			{
				this.playbackTimer.Stop();
				this.playbackTimer.Enabled = false;
				this.btnPlay.Text = Strings.PLAY;
			}
		}

		private void chkLaunchPlayer_CheckedChanged(object sender, EventArgs e)
		{
			AppSettings.Current.PlayInApplication = !this.chkLaunchPlayer.Checked;
		}

		private void btnPause_Click(object sender, EventArgs e)
		{
			this.TogglePause();
		}
	}
}
