/*
 * Records audio into a temporary file, lets the user preview it with volume and noise reduction
 * applied, and then morphs the prepared audio into a chosen output file. YV is a separate helper
 * that gathers OI items and keeps running magnitude and frequency accumulators. In FV, recording
 * fills recordingFile. PlayPreview and PrepareAudio both read that file and use the same volume,
 * noise strength, noise mode and order fields, which the controls set. PrepareAudio runs on
 * prepareThread and hands off to StartMorph, which starts morpher on morphThread. Progress and
 * completion callbacks come back from worker threads and are re-posted to the UI thread with
 * BeginInvoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;

namespace A
{
	/// <summary>
	/// Gathers OI items in dkz and feeds each item's Magnitude and Frequency into separate KV
	/// accumulators. ToString reports frequencies.UN, frequencies.CN, magnitudes.UN and the item
	/// count.
	/// </summary>
	public class YV
	{
		private KV magnitudes;
		private KV frequencies;
		public List<OI> dkz = new List<OI>();
		private int index = -1;
		public YV(int UN)
		{
			this.magnitudes = new KV();
			this.frequencies = new KV();
			this.index = UN;
		}
		/// <summary>
		/// Each added item goes into both accumulators before it joins dkz, so the accumulators and
		/// dkz.Count stay in step. The item's LineageIndex is overwritten with NN.
		/// </summary>
		public void UN(OI UN, int NN)
		{
			this.magnitudes.MN(UN.Magnitude);
			this.frequencies.MN(UN.Frequency);
			UN.LineageIndex = NN;
			this.dkz.Add(UN);
		}
		public override string ToString()
		{
			return string.Format(KD.UN(81767), new object[]
			{
				this.frequencies.UN,
				this.frequencies.CN,
				this.magnitudes.UN,
				this.dkz.Count
			});
		}
	}
	public class FV : Form
	{
		private delegate void StartMorphCallback();
		internal delegate void AudioLoadedHandler(NV holder);
		private SN audioEngine;
		private FC morphSettings;
		private AJ extraEffect;
		private string recordingFile;
		private bool useDeviceName;
		private bool useDefaultDevice;
		private string deviceName;
		private Guid deviceId;
		private string playbackDeviceName;
		private Guid playbackDeviceId;
		/// <summary>
		/// Not read anywhere in this class; RecordTimer_Tick compares elapsedTime against the
		/// literal 15000000 directly.
		/// </summary>
		private const int MaxRecordingTime = 15000000;
		private const int TimerInterval = 250;
		/// <summary>
		/// Milliseconds of recording so far, counted by RecordTimer_Tick in 250 ms steps and reset
		/// on each new recording.
		/// </summary>
		private int elapsedTime;
		/// <summary>
		/// True once StopRecording has run. StopListening only sets wizard.UN when this is set and
		/// the recording file is non-empty.
		/// </summary>
		private bool recordingDone;
		private int noiseReductionStrength;
		private int volume;
		private bool volumeBeforeNoiseReduction;
		/// <summary>
		/// Re-entrancy guard for NoiseUpDown_ValueChanged while it writes back to the track bar.
		/// updatingVolume plays the same role for the volume pair.
		/// </summary>
		private bool updatingNoiseReduction;
		private bool updatingVolume;
		private bool bypassProcessing;
		private YC outputFormat;
		private UV volumeProcessor;
		private UV noiseProcessor;
		private Thread previewThread;
		private NV previewAudio;
		private NV sourceAudio;
		private bool applyProcessing;
		private Thread prepareThread;
		private Thread morphThread;
		private DV morpher;
		private int stepsDone;
		private int stepsStarted;
		/// <summary>
		/// Built once from the first audio previewed and kept for later previews, so its analysis
		/// is done only once.
		/// </summary>
		private UV previewProcessor;
		private bool playing;
		private UC noiseFilter;
		private CV noiseReductionMode;
		internal event FV.AudioLoadedHandler AudioLoaded;
		private static EN refreshHandler = null;
		private System.ComponentModel.IContainer components = null;
		private FS wizard;
		private TS finishPage;
		private System.Windows.Forms.Label errorLabel;
		private System.Windows.Forms.CheckBox openExternallyCheckBox;
		private System.Windows.Forms.Button playButton;
		private System.Windows.Forms.Label finishTitleLabel;
		private System.Windows.Forms.PictureBox finishPicture;
		private System.Windows.Forms.Panel finishHeaderPanel;
		private System.Windows.Forms.Label finishDescriptionLabel;
		private TS progressPage;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.Label progressCaptionLabel;
		private System.Windows.Forms.Label percentLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label progressTitleLabel;
		private System.Windows.Forms.PictureBox progressPicture;
		private System.Windows.Forms.Panel progressHeaderPanel;
		private System.Windows.Forms.Label progressDescriptionLabel;
		private TS outputPage;
		private System.Windows.Forms.GroupBox presetGroupBox;
		private System.Windows.Forms.Label folderLabel;
		private System.Windows.Forms.Label presetLabel;
		private System.Windows.Forms.Label folderCaptionLabel;
		private System.Windows.Forms.Label presetCaptionLabel;
		private System.Windows.Forms.PictureBox presetPicture;
		private System.Windows.Forms.GroupBox outputGroupBox;
		private System.Windows.Forms.ComboBox qualityComboBox;
		private System.Windows.Forms.TextBox outputFileTextBox;
		private System.Windows.Forms.Label outputFileLabel;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Label outputTitleLabel;
		private System.Windows.Forms.PictureBox outputPicture;
		private System.Windows.Forms.Panel outputHeaderPanel;
		private System.Windows.Forms.Label outputDescriptionLabel;
		private TS processingPage;
		private System.Windows.Forms.GroupBox volumeGroupBox;
		private System.Windows.Forms.Label volumeLabel;
		private System.Windows.Forms.RadioButton volumeAfterRadioButton;
		private System.Windows.Forms.RadioButton volumeBeforeRadioButton;
		private System.Windows.Forms.NumericUpDown volumeUpDown;
		private System.Windows.Forms.TrackBar volumeTrackBar;
		private System.Windows.Forms.Label volumeCaptionLabel;
		private System.Windows.Forms.CheckBox bypassCheckBox;
		private System.Windows.Forms.CheckBox previewCheckBox;
		private System.Windows.Forms.CheckBox applyProcessingCheckBox;
		private System.Windows.Forms.GroupBox noiseGroupBox;
		private System.Windows.Forms.NumericUpDown noiseUpDown;
		private System.Windows.Forms.Label noiseLabel;
		private System.Windows.Forms.TrackBar noiseTrackBar;
		private System.Windows.Forms.Label processingTitleLabel;
		private System.Windows.Forms.PictureBox processingPicture;
		private System.Windows.Forms.Panel processingHeaderPanel;
		private System.Windows.Forms.Label processingDescriptionLabel;
		private TS recordPage;
		private System.Windows.Forms.Label recordTitleLabel;
		private System.Windows.Forms.PictureBox recordPicture;
		private System.Windows.Forms.Panel recordHeaderPanel;
		private System.Windows.Forms.Label recordDescriptionLabel;
		private System.Windows.Forms.GroupBox recordGroupBox;
		private System.Windows.Forms.Button recordButton;
		private UK levelMeter;
		private System.Windows.Forms.Button setupButton;
		private System.Windows.Forms.Timer recordTimer;
		private System.Windows.Forms.Button listenButton;
		private System.Windows.Forms.Timer listenTimer;
		private System.Windows.Forms.Timer previewTimer;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Timer playTimer;
		private System.Windows.Forms.ComboBox noiseModeComboBox;
		/// <summary>
		/// Can be called from any thread: off the UI thread it re-posts itself with BeginInvoke and
		/// returns at once. The Guid out value is ignored; only the changed flag matters. When it
		/// is set, any recording is stopped and the device fields are reloaded from MJ.UN.
		/// </summary>
		public void UN()
		{
			if (base.InvokeRequired)
			{
				EN method = new EN(this.UN);
				IAsyncResult asyncResult = base.BeginInvoke(method, new object[0]);
				return;
			}
			Guid guid;
			bool flag;
			string text = this.UN(out guid, out flag);
			if (flag)
			{
				this.StopRecording();
				this.useDeviceName = MJ.UN.AN;
				this.useDefaultDevice = MJ.UN.EN;
				this.deviceName = text;
				this.deviceId = MJ.UN.NN;
			}
		}
		/// <summary>
		/// Checks the stored capture device and reports in NN whether it changed. In name mode
		/// (MJ.UN.AN) an empty stored name sets MJ.UN.EN. The name audioEngine.NN returns is
		/// compared with the stored one and saved back. In Guid mode the stored Guid is searched
		/// for in the list from SN.UN(false, false, false). If it is not found, audioEngine.NN()
		/// supplies a new Guid, which is saved and flagged as a change. The return value is only
		/// non-empty in name mode.
		/// </summary>
		public string UN(out Guid UN, out bool NN)
		{
			NN = false;
			string text = string.Empty;
			UN = Guid.Empty;
			if (MJ.UN.AN)
			{
				if (MJ.UN.RN.Length == 0)
				{
					MJ.UN.EN = true;
				}
				text = this.audioEngine.NN(MJ.UN.RN, MJ.UN.EN);
				NN = (text != MJ.UN.RN);
				MJ.UN.RN = text;
			}
			else
			{
				bool flag = false;
				UN = MJ.UN.NN;
				using (List<EC>.Enumerator enumerator = SN.UN(false, false, false).GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						if (enumerator.Current.UN == UN)
						{
							flag = true;
							break;
						}
					}
				}
				if (!flag)
				{
					NN = true;
					UN = this.audioEngine.NN();
					MJ.UN.NN = UN;
				}
			}
			return text;
		}
		private void Page_DisableNext(object sender, EventArgs e)
		{
			this.wizard.UN = false;
		}
		private void Page_EnableBackOnly(object sender, EventArgs e)
		{
			this.wizard.UN = false;
			this.wizard.NN = true;
		}
		/// <summary>
		/// Toggles recording. When recordTimer is off, this starts a fresh capture; when it is on,
		/// this stops the current one.
		/// </summary>
		private void RecordButton_Click(object sender, EventArgs e)
		{
			if (!this.recordTimer.Enabled)
			{
				this.recordingDone = false;
				FC fC = new FC();
				fC.UN = 1f;
				fC.UN = 0;
				fC.NN = 0;
				fC.NN = 0f;
				fC.CN = 0f;
				fC.MN = 0f;
				fC.AN = MJ.UN.UC;
				fC.UN = MJ.UN.CC;
				fC.XN = MJ.UN.NC;
				fC.NN = MJ.UN.MC;
				fC.CN = MJ.UN.EC;
				const float samples_per_second = 44100f;
				const int bitsPerSample = 16;
				const int channels = 2;
				// A stale temp file from an earlier take is removed first. An IOException is
				// ignored, so a locked file is left behind and a new temp name is used anyway.
				if (this.recordingFile != null && File.Exists(this.recordingFile))
				{
					try
					{
						File.Delete(this.recordingFile);
					}
					catch (IOException)
					{
					}
				}
				this.recordingFile = Path.GetTempFileName();
				// Recording always uses 44100 samples per second, 16 bits and 2 channels. Only the
				// device overload differs, chosen by name or by Guid.
				if (this.useDeviceName)
				{
					int num = this.audioEngine.UN(this.recordingFile, this.deviceName, fC, 15000, true, samples_per_second, bitsPerSample, channels, this.useDefaultDevice);
				}
				else
				{
					int num = this.audioEngine.UN(this.recordingFile, this.deviceId, fC, 15000, true, samples_per_second, bitsPerSample, channels);
				}
				this.elapsedTime = 0;
				this.recordTimer.Interval = 250;
				this.recordTimer.Enabled = true;
				this.recordTimer.Start();
				// Listening is disabled while recording, so the file is not played while it is
				// being written.
				this.recordButton.Text = IP.STOP;
				this.listenButton.Enabled = false;
				return;
			}
			this.StopRecording();
		}
		/// <summary>
		/// Fires every 250 ms. It adds 250 to elapsedTime and stops once the total passes 15000000.
		/// Otherwise it sets both meter channels from audioEngine.UN() scaled by 32000, so a value
		/// of 0.5 gives 16000.
		/// </summary>
		private void RecordTimer_Tick(object sender, EventArgs e)
		{
			this.elapsedTime += 250;
			if (this.elapsedTime > 15000000)
			{
				this.recordTimer.Enabled = false;
				this.StopRecording();
				return;
			}
			float num = this.audioEngine.UN();
			this.levelMeter.NN = num * 32000f;
			this.levelMeter.CN = num * 32000f;
		}
		/// <summary>
		/// Ends a recording from the button or the timer. It only sets wizard.UN to true when the
		/// recording file exists, and it marks recordingDone so StopListening may also set it
		/// later.
		/// </summary>
		private void StopRecording()
		{
			this.recordTimer.Stop();
			this.recordTimer.Enabled = false;
			this.audioEngine.WN();
			this.levelMeter.NN = 0f;
			this.levelMeter.CN = 0f;
			if (File.Exists(this.recordingFile))
			{
				this.wizard.UN = true;
			}
			this.recordButton.Text = IP.RECORD;
			this.listenButton.Enabled = true;
			this.recordingDone = true;
		}
		/// <summary>
		/// Plays the recording back on the chosen playback device. listenTimer then calls
		/// StopListening after an interval worked out from the file size.
		/// </summary>
		private void ListenButton_Click(object sender, EventArgs e)
		{
			if (this.listenButton.Text == IP.STOP)
			{
				this.StopListening();
				return;
			}
			if (File.Exists(this.recordingFile))
			{
				if (this.useDeviceName)
				{
					this.audioEngine.UN(this.recordingFile, this.playbackDeviceName, 1.0, this.useDefaultDevice);
				}
				else
				{
					this.audioEngine.UN(this.recordingFile, this, this.playbackDeviceId, 1.0);
				}
				this.listenButton.Text = IP.STOP;
				FileInfo fileInfo = new FileInfo(this.recordingFile);
				// Interval in ms is file length / 44100 / 2, using integer division, with a floor
				// of one second. For example, 1,764,000 bytes gives 20, which becomes 20000 ms;
				// 50,000 bytes gives 0, which becomes 1000 ms.
				this.listenTimer.Interval = (int)Math.Max(1.0, (double)(fileInfo.Length / 44100L / 2L)) * 1000;
				this.listenTimer.Enabled = true;
				this.listenTimer.Start();
			}
		}
		private void ListenTimer_Tick(object sender, EventArgs e)
		{
			this.StopListening();
		}
		private void StopListening()
		{
			this.listenTimer.Stop();
			this.listenTimer.Enabled = false;
			this.audioEngine.ZN();
			this.listenButton.Text = IP.LISTEN;
			if (this.recordingDone)
			{
				FileInfo fileInfo = new FileInfo(this.recordingFile);
				if (fileInfo.Length > 0L)
				{
					this.wizard.UN = true;
				}
			}
		}
		/// <summary>
		/// The check box doubles as a start/stop toggle, and its caption switches to match.
		/// </summary>
		private void PreviewCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (this.previewCheckBox.Checked)
			{
				this.previewCheckBox.Text = IP.STOP_PREVIEW;
				this.StartPreview();
				return;
			}
			this.previewCheckBox.Text = IP.PREVEW_AUDIO;
			this.StopPreview();
		}
		/// <summary>
		/// If BI.UN.UN already holds audio for the recording, it plays at once on this thread.
		/// Otherwise a new NV is loaded on previewThread, and playback follows through AudioLoaded.
		/// The wait cursor is reset in PlayPreview, or in LoadPreviewAudio's error path.
		/// </summary>
		private void StartPreview()
		{
			this.applyProcessing = this.applyProcessingCheckBox.Checked;
			this.Cursor = Cursors.WaitCursor;
			if (File.Exists(this.recordingFile))
			{
				NV nV = BI.UN.UN(this.recordingFile);
				if (nV == null)
				{
					nV = new NV(this.recordingFile);
					ParameterizedThreadStart start = new ParameterizedThreadStart(this.LoadPreviewAudio);
					this.previewThread = new Thread(start);
					this.previewThread.Start(nV);
					return;
				}
				this.PlayPreview(nV);
			}
		}
		/// <summary>
		/// Runs on the worker thread. AudioLoaded is raised from this thread, so its handler must
		/// marshal to the UI thread, as OnPreviewAudioLoaded does. On any exception the preview is
		/// unchecked and the cursor reset on the UI thread.
		/// </summary>
		private void LoadPreviewAudio(object state)
		{
			try
			{
				NV nV = state as NV;
				bool flag = false;
				BI.UN.UN(nV, 5.0, out flag, 2);
				this.AudioLoaded(nV);
			}
			catch
			{
				base.BeginInvoke(new MethodInvoker(delegate
				{
					this.previewCheckBox.Checked = false;
					this.Cursor = Cursors.Default;
				}));
			}
		}
		/// <summary>
		/// Handler for AudioLoaded. It is raised on previewThread, so it re-posts itself to the UI
		/// thread before touching controls.
		/// </summary>
		private void OnPreviewAudioLoaded(NV audio)
		{
			if (base.InvokeRequired)
			{
				FV.AudioLoadedHandler method = new FV.AudioLoadedHandler(this.OnPreviewAudioLoaded);
				IAsyncResult asyncResult = base.BeginInvoke(method, new object[]
				{
					audio
				});
				return;
			}
			this.PlayPreview(audio);
		}
		/// <summary>
		/// Reads only the first audio.UN * 4 bytes of the prepared temp file into memory and plays
		/// that buffer. It does not play the whole file.
		/// </summary>
		private void PlayPreview(NV audio)
		{
			int bitDepth = audio.BitDepth;
			int channels = audio.Channels;
			int num = audio.UN * 4;
			byte[] array = new byte[num];
			string path = Path.Combine(MJ.UN.EC, audio.TempFile);
			this.previewAudio = audio;
			using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				// num2 is the count of bytes actually read. It can be less than the buffer length
				// near the end of a short file; only the noise filter gets this count.
				int num2 = fileStream.Read(array, 0, num);
				// With bypass on, the raw bytes are played with no processing at all.
				if (!this.bypassProcessing)
				{
					if (this.previewProcessor == null)
					{
						this.previewProcessor = new UV(audio);
						this.previewProcessor.UN += new SI(this.PreviewProcessor_Progress);
					}
					if (this.applyProcessingCheckBox.Checked)
					{
						// The processor is analysed only the first time, and only when processing
						// is applied.
						if (!this.previewProcessor.Analyzed)
						{
							this.previewProcessor.UN(false, 5f);
							this.previewProcessor.UN();
						}
						// Volume runs either before or after noise reduction, never both,
						// depending on volumeBeforeNoiseReduction. PrepareAudio uses the same
						// order, so the preview matches the final result.
						if (this.volumeBeforeNoiseReduction)
						{
							array = this.previewProcessor.NN(this.volume, array);
						}
						// Modes None and CN use the processor's own noise reduction. Modes NN and
						// CN use noiseFilter, so CN applies both. StartMorph sets the morph filter
						// for the same NN and CN modes.
						if (this.noiseReductionMode == CV.None || this.noiseReductionMode == CV.CN)
						{
							array = this.previewProcessor.UN(this.noiseReductionStrength, array);
						}
						if (this.noiseReductionMode == CV.NN || this.noiseReductionMode == CV.CN)
						{
							FC fC = VV.UN(1f, 0f, 0f);
							fC.NN = true;
							fC.XN = this.noiseReductionStrength;
							bool flag = this.noiseFilter.UN(array, num2, fC, 44100f, 16, 2);
							this.noiseFilter.NN();
							this.noiseFilter.UN();
						}
						if (!this.volumeBeforeNoiseReduction)
						{
							array = this.previewProcessor.NN(this.volume, array);
						}
						this.previewProcessor.UN(true, 5f);
					}
				}
			}
			// An empty buffer, from an empty temp file, is not sent to the engine.
			if (array.Length != 0)
			{
				this.audioEngine.UN(MJ.UN.EN, array, 1.0, MJ.UN.EN);
			}
			this.Cursor = Cursors.Default;
		}
		private void StopPreview()
		{
			this.Cursor = Cursors.Default;
			this.previewTimer.Stop();
			this.audioEngine.ZN();
		}
		private void PreviewProcessor_Progress(int percent, string status)
		{
		}
		/// <summary>
		/// Each change that affects the preview (mode, bypass, strength, volume, order) stops
		/// previewTimer and starts it again. A run of quick changes therefore leads to a single
		/// restart on the next tick, not one restart per change.
		/// </summary>
		private void NoiseModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.noiseReductionMode = (CV)this.noiseModeComboBox.SelectedIndex;
			if (this.previewCheckBox.Checked)
			{
				this.previewTimer.Stop();
				this.previewTimer.Enabled = false;
				this.previewTimer.Enabled = true;
				this.previewTimer.Start();
			}
		}
		private void BypassCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			this.bypassProcessing = this.bypassCheckBox.Checked;
			if (this.previewCheckBox.Checked)
			{
				this.previewTimer.Stop();
				this.previewTimer.Enabled = false;
				this.previewTimer.Enabled = true;
				this.previewTimer.Start();
			}
		}
		/// <summary>
		/// The track bar only writes to the up-down control. NoiseUpDown_ValueChanged then updates
		/// the stored strength and schedules the preview restart, so both controls go through one
		/// path.
		/// </summary>
		private void NoiseTrackBar_Scroll(object sender, EventArgs e)
		{
			this.noiseUpDown.Value = this.noiseTrackBar.Value;
		}
		/// <summary>
		/// Writing noiseTrackBar.Value here could feed back into this handler through the pair of
		/// controls. The guard flag makes that nested call a no-op.
		/// </summary>
		private void NoiseUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (!this.updatingNoiseReduction)
			{
				this.updatingNoiseReduction = true;
				this.noiseTrackBar.Value = (int)this.noiseUpDown.Value;
				this.noiseReductionStrength = (int)this.noiseUpDown.Value;
				if (this.previewCheckBox.Checked)
				{
					this.previewTimer.Stop();
					this.previewTimer.Enabled = false;
					this.previewTimer.Enabled = true;
					this.previewTimer.Start();
				}
				this.updatingNoiseReduction = false;
			}
		}
		private void VolumeTrackBar_Scroll(object sender, EventArgs e)
		{
			this.volumeUpDown.Value = this.volumeTrackBar.Value;
		}
		private void VolumeUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (!this.updatingVolume)
			{
				this.updatingVolume = true;
				this.volumeTrackBar.Value = (int)this.volumeUpDown.Value;
				this.volume = (int)this.volumeUpDown.Value;
				if (this.previewCheckBox.Checked)
				{
					this.previewTimer.Stop();
					this.previewTimer.Enabled = false;
					this.previewTimer.Enabled = true;
					this.previewTimer.Start();
				}
				this.updatingVolume = false;
			}
		}
		/// <summary>
		/// Turning processing on or off enables the processing controls. Because it changes whether
		/// the processor is analysed, the preview is restarted at once, not deferred through
		/// previewTimer.
		/// </summary>
		private void ApplyProcessingCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			this.noiseGroupBox.Enabled = this.applyProcessingCheckBox.Checked;
			this.volumeGroupBox.Enabled = this.applyProcessingCheckBox.Checked;
			this.noiseModeComboBox.Enabled = this.applyProcessingCheckBox.Checked;
			if (this.previewCheckBox.Checked)
			{
				this.StopPreview();
				this.StartPreview();
			}
		}
		private void VolumeOrderRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			this.volumeBeforeNoiseReduction = this.volumeBeforeRadioButton.Checked;
			if (this.previewCheckBox.Checked)
			{
				this.previewTimer.Stop();
				this.previewTimer.Enabled = false;
				this.previewTimer.Enabled = true;
				this.previewTimer.Start();
			}
		}
		/// <summary>
		/// Fires once per scheduled restart: the timer is stopped first, so it does not repeat. The
		/// preview is only restarted if it is still checked.
		/// </summary>
		private void PreviewTimer_Tick(object sender, EventArgs e)
		{
			this.previewTimer.Stop();
			this.previewTimer.Enabled = false;
			if (this.previewCheckBox.Checked)
			{
				this.StopPreview();
				this.StartPreview();
			}
		}
		/// <summary>
		/// Shows the preset chosen by MJ.UN.CN with its folder name and image. If no preset
		/// matches, the labels keep their previous text. wizard.UN is set only when an output path
		/// has been entered.
		/// </summary>
		private void OutputPage_Enter(object sender, EventArgs e)
		{
			Guid cN = MJ.UN.CN;
			PresetItem presetItem = JH.UN.UN(cN);
			if (presetItem != null)
			{
				this.presetLabel.Text = presetItem.ecs();
				ZalriDor.VoiceMorph.Folders.Folder folderByID = IL.UN.UN(ZalriDor.VoiceMorph.Folders.FolderType.Voice).GetFolderByID(presetItem.ParentID);
				if (folderByID != null)
				{
					this.folderLabel.Text = folderByID.Name;
				}
				this.presetPicture.Image = JH.UN.efj(presetItem);
			}
			this.wizard.UN = (this.outputFileTextBox.Text.Length > 0);
		}
		/// <summary>
		/// Saves the last folder and filter index to MJ.UN so the next dialog opens there.
		/// </summary>
		private void BrowseButton_Click(object sender, EventArgs e)
		{
			this.saveFileDialog.InitialDirectory = MJ.UN.DN;
			this.saveFileDialog.FilterIndex = MJ.UN.EC;
			VH vH = new VH();
			this.saveFileDialog.Filter = vH.GetOutputSaveAsFilterList();
			this.saveFileDialog.FileName = KD.UN(79430);
			this.saveFileDialog.ShowHelp = true;
			this.saveFileDialog.OverwritePrompt = true;
			this.saveFileDialog.CreatePrompt = false;
			if (DialogResult.OK == this.saveFileDialog.ShowDialog(this))
			{
				MJ.UN.DN = Path.GetDirectoryName(this.saveFileDialog.FileName);
				MJ.UN.EC = this.saveFileDialog.FilterIndex;
				this.outputFileTextBox.Text = this.saveFileDialog.FileName;
				this.wizard.UN = (this.outputFileTextBox.Text.Length > 0);
				// Filter index 2 maps to MP3, 3 to FLAC and 4 to OGG; any other index, including
				// 1, maps to WAV.
				switch (this.saveFileDialog.FilterIndex)
				{
				case 2:
					this.outputFormat = YC.MP3;
					break;
				case 3:
					this.outputFormat = YC.FLAC;
					break;
				case 4:
					this.outputFormat = YC.OGG;
					break;
				default:
					this.outputFormat = YC.WAV;
					break;
				}
				// The quality list is rebuilt for the new format at 16 bits, 44100 Hz and 2
				// channels. The entry matching the saved quality text is selected; if none
				// matches, the first entry is selected.
				string wN = MJ.UN.WN;
				int num = 0;
				this.qualityComboBox.Items.Clear();
				using (List<TC>.Enumerator enumerator = XC.UN(this.outputFormat, 16, 44100.0, 2).GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						TC current = enumerator.Current;
						int num2 = this.qualityComboBox.Items.Add(current.UN);
						if (wN.CompareTo(current.UN) == 0)
						{
							num = num2;
						}
					}
				}
				this.qualityComboBox.SelectedIndex = num;
			}
		}
		/// <summary>
		/// Runs when the progress page opens. It sets both wizard flags to false, hides the result
		/// controls and resets the step counters. It then takes cached audio for the recording, or
		/// creates a new NV, and starts PrepareAudio on prepareThread.
		/// </summary>
		private void ProgressPage_Enter(object sender, EventArgs e)
		{
			this.wizard.NN = false;
			this.wizard.UN = false;
			this.stepsDone = 0;
			this.stepsStarted = 0;
			this.errorLabel.Visible = false;
			this.playButton.Visible = false;
			this.openExternallyCheckBox.Visible = false;
			string uN = this.recordingFile;
			this.applyProcessing = this.applyProcessingCheckBox.Checked;
			NV nV = BI.UN.UN(uN);
			if (nV == null)
			{
				nV = new NV(uN);
			}
			this.sourceAudio = nV;
			this.prepareThread = new Thread(new ThreadStart(this.PrepareAudio));
			this.prepareThread.Start();
		}
		/// <summary>
		/// Runs on prepareThread. It applies volume and noise reduction in the same order as the
		/// preview, and records the settings on sourceAudio. On any exception StartMorph is not
		/// reached, and the error is shown on the UI thread.
		/// </summary>
		private void PrepareAudio()
		{
			try
			{
				// stepsStarted and stepsDone count progress steps. stepsDone rises once after
				// loading, and again after processing if processing is applied.
				this.stepsStarted++;
				if (this.sourceAudio != null)
				{
					BI.UN.NN(this.sourceAudio);
					this.volumeProcessor = new UV(this.sourceAudio);
					this.volumeProcessor.UN += new SI(this.VolumeProcessor_Progress);
					this.noiseProcessor = new UV(this.sourceAudio);
					this.noiseProcessor.UN += new SI(this.NoiseProcessor_Progress);
					bool flag = false;
					II iI = BI.UN.UN(this.sourceAudio, -1.0, out flag, 2);
					this.stepsDone++;
					if (this.applyProcessing)
					{
						if (this.volumeBeforeNoiseReduction)
						{
							// Besides running the processors, the chosen settings are also stored
							// on sourceAudio itself.
							this.sourceAudio.AudioVolume = this.volume;
							this.volumeProcessor.NN(this.volume);
						}
						if (this.noiseReductionMode == CV.None || this.noiseReductionMode == CV.CN)
						{
							this.sourceAudio.NoiseReduction = true;
							this.sourceAudio.NoiseReductionStrength = this.noiseReductionStrength;
							this.sourceAudio.PreNRVolume = this.volumeBeforeNoiseReduction;
							this.noiseProcessor.UN(this.noiseReductionStrength);
						}
						if (!this.volumeBeforeNoiseReduction)
						{
							this.sourceAudio.AudioVolume = this.volume;
							new UV(this.sourceAudio);
							this.volumeProcessor.NN(this.volume);
						}
						this.stepsDone++;
					}
					// Runs whether or not processing was applied. StartMorph is reached only if
					// nothing above throws.
					this.noiseProcessor.CN(2);
					this.StartMorph();
				}
			}
			catch (Exception ex)
			{
				string message = ex.Message;
				base.BeginInvoke(new MethodInvoker(delegate
				{
					this.errorLabel.Text = message;
					this.errorLabel.Visible = true;
					this.statusLabel.Text = IP.MORPHING_INCOMPLETE;
					this.wizard.NN();
				}));
			}
		}
		/// <summary>
		/// Re-posts to the UI thread when needed. Once there, it sets the status text, the progress
		/// bar and the percent label from the reported values.
		/// </summary>
		private void VolumeProcessor_Progress(int percent, string status)
		{
			if (base.InvokeRequired)
			{
				Delegate method = new SI(this.NoiseProcessor_Progress);
				IAsyncResult asyncResult = base.BeginInvoke(method, new object[]
				{
					percent,
					status
				});
				return;
			}
			this.statusLabel.Text = status;
			this.progressBar.Value = percent;
			this.percentLabel.Text = string.Format(KD.UN(79461), percent);
		}
		private void NoiseProcessor_Progress(int percent, string status)
		{
			if (base.InvokeRequired)
			{
				Delegate method = new SI(this.NoiseProcessor_Progress);
				IAsyncResult asyncResult = base.BeginInvoke(method, new object[]
				{
					percent,
					status
				});
				return;
			}
			this.statusLabel.Text = status;
			this.progressBar.Value = percent;
			this.percentLabel.Text = string.Format(KD.UN(79461), percent);
		}
		/// <summary>
		/// Called from prepareThread, so it first re-posts itself to the UI thread. It then checks
		/// the prepared temp file with WV.UN; if that fails, FORMAT_ERROR_NR is shown and
		/// wizard.NN() is called.
		/// </summary>
		private void StartMorph()
		{
			if (base.InvokeRequired)
			{
				Delegate method = new FV.StartMorphCallback(this.StartMorph);
				IAsyncResult asyncResult = base.BeginInvoke(method, new object[0]);
				return;
			}
			string text = Path.Combine(MJ.UN.EC, this.sourceAudio.TempFile);
			if (WV.UN(text))
			{
				this.morpher = new DV();
				const float samples_per_second = 44100f;
				const int bitsPerSample = 16;
				int channels = (this.outputFormat == YC.OGG) ? 2 : 2;
				Guid cN = MJ.UN.CN;
				PresetItem presetItem = JH.UN.UN(cN);
				// The morph starts only if a preset exists for MJ.UN.CN, morphSettings is set and
				// morpher.UN accepts the input, output, quality and format. If any of these fails,
				// control falls through to the MORPHING_INCOMPLETE error below.
				if (presetItem != null)
				{
					string text2 = (string)this.qualityComboBox.SelectedItem;
					// The chosen quality text is stored back to MJ.UN.WN, and BrowseButton_Click
					// uses it to preselect that quality next time.
					MJ.UN.WN = text2;
					if (this.morphSettings != null)
					{
						if (this.morpher.UN(text, this.outputFileTextBox.Text, this.morphSettings, text2, this.outputFormat, samples_per_second, bitsPerSample, channels))
						{
							this.morphSettings.UN = MJ.UN.CC;
							if (this.noiseReductionMode == CV.NN || this.noiseReductionMode == CV.CN)
							{
								this.morphSettings.NN = true;
								this.morphSettings.XN = this.noiseReductionStrength;
							}
							else
							{
								this.morphSettings.NN = false;
								this.morphSettings.XN = 0;
							}
							// Every EffectType value is looked up in MJ.UN. Only effects that
							// exist and have On set are passed to the morpher.
							List<PostEffect> list = new List<PostEffect>();
							foreach (object current in Enum.GetValues(typeof(EffectType)))
							{
								EffectType effectType = (EffectType)current;
								PostEffect postEffect = MJ.UN.UN(effectType);
								if (postEffect != null && postEffect.On)
								{
									list.Add(postEffect);
								}
							}
							this.morpher.UN(list);
							if (this.extraEffect != null)
							{
								this.morpher.UN(this.extraEffect);
							}
							if (presetItem.TranslationPreset)
							{
								// Clips are loaded on the UI thread before morphThread starts, so
								// the morpher has them before it runs.
								this.LoadTranslationClips(presetItem);
							}
							this.stepsStarted++;
							this.morphThread = new Thread(new ThreadStart(this.morpher.NN));
							this.morphThread.Start();
							return;
						}
					}
				}
				this.errorLabel.Text = IP.MORPHING_INCOMPLETE;
				this.errorLabel.Visible = true;
				this.wizard.NN();
			}
			else
			{
				this.errorLabel.Text = IP.FORMAT_ERROR_NR;
				this.errorLabel.Visible = true;
				this.wizard.NN();
			}
		}
		/// <summary>
		/// When the preset is a translation preset, this shows an NH window whose text counts clips
		/// from zero: 3 clips show 0, 1 and 2 of 3. Each clip's bytes come from VV.UN, and empty or
		/// null results are skipped. The window is always closed, and the collected list is handed
		/// to the morpher.
		/// </summary>
		private void LoadTranslationClips(PresetItem preset)
		{
			ArrayList arrayList = new ArrayList();
			NH nH = new NH();
			nH.Owner = this;
			nH.UN = JH.UN.efj(preset);
			bool translationPreset = preset.TranslationPreset;
			if (translationPreset)
			{
				nH.Show();
				nH.Update();
			}
			if (preset.TranslationPreset)
			{
				int num = 0;
				foreach (object current in preset.TranslationClips)
				{
					string text = (string)current;
					if (translationPreset)
					{
						nH.UN = string.Format(IP.LOADING_CLIPS, num, preset.TranslationClips.Count);
						nH.Update();
					}
					num++;
					byte[] array = VV.UN(preset.PresetFile, text);
					if (array != null && array.Length != 0)
					{
						int num2 = arrayList.Add(array);
					}
				}
			}
			nH.Close();
			this.morpher.UN(preset, arrayList);
		}
		/// <summary>
		/// Re-posts to the UI thread. The bar value is clamped to 0..100, but the label shows the
		/// raw percent, so 105 sets the bar to 100 and the label to 105.
		/// </summary>
		private void Morpher_Progress(object sender, int percent)
		{
			if (base.InvokeRequired)
			{
				WR method = new WR(this.Morpher_Progress);
				IAsyncResult asyncResult = base.BeginInvoke(method, new object[]
				{
					sender,
					percent
				});
				return;
			}
			this.progressBar.Value = Math.Min(100, Math.Max(0, percent));
			this.statusLabel.Text = IP.MORPHING_FILE;
			this.percentLabel.Text = string.Format(IP.PERCENT_COMPLETE, percent);
		}
		/// <summary>
		/// Re-posts to the UI thread, stops both worker threads, then shows either the error
		/// message or the play and open controls. Both wizard flags are set to false, and
		/// wizard.NN() is called only when wizard.UN is not already finishPage.
		/// </summary>
		private void Morpher_Completed(object sender, bool failed, string message)
		{
			if (base.InvokeRequired)
			{
				SR method = new SR(this.Morpher_Completed);
				IAsyncResult asyncResult = base.BeginInvoke(method, new object[]
				{
					sender,
					failed,
					message
				});
				return;
			}
			this.StopThreads();
			if (failed)
			{
				this.errorLabel.Text = message;
				this.errorLabel.Visible = true;
				this.playButton.Visible = false;
				this.openExternallyCheckBox.Visible = false;
				this.statusLabel.Text = IP.MORPHING_INCOMPLETE;
			}
			else
			{
				this.errorLabel.Visible = false;
				this.playButton.Visible = true;
				this.openExternallyCheckBox.Visible = true;
				this.statusLabel.Text = IP.MORPHING_COMPLETE;
			}
			this.wizard.UN = false;
			this.wizard.NN = false;
			if (this.wizard.UN != this.finishPage)
			{
				this.wizard.NN();
			}
		}
		/// <summary>
		/// Calls morpher.MN() before waiting on morphThread, then calls morpher.UN() and drops it.
		/// Each Join waits at most 500 ms and its result is ignored, so a thread may still be
		/// running after the field is cleared.
		/// </summary>
		private void StopThreads()
		{
			if (this.morphThread != null)
			{
				if (this.morpher != null)
				{
					this.morpher.MN();
				}
				bool flag = this.morphThread.Join(500);
				this.morphThread = null;
				if (this.morpher != null)
				{
					this.morpher.UN();
					this.morpher = null;
				}
			}
			if (this.prepareThread != null)
			{
				bool flag2 = this.prepareThread.Join(500);
				this.prepareThread = null;
			}
		}
		/// <summary>
		/// Looks for the file in its folder by name, ignoring case, and returns 0 if it is not
		/// found. The result in ms is (length - 44) / 2 / 44.1. For example, 88244 bytes gives
		/// 88200 / 2 = 44100, and 44100 / 44.1 = 1000 ms.
		/// </summary>
		private int GetWaveDuration(string path)
		{
			int result = 0;
			string fileName = Path.GetFileName(path);
			DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(path));
			FileInfo[] files = directoryInfo.GetFiles();
			foreach (FileInfo fileInfo in files)
			{
				if (string.Compare(fileInfo.Name, fileName, true) == 0)
				{
					result = (int)((fileInfo.Length - 44L) / 2.0 / 44.1);
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// A second click while playing stops playback. When MJ.UN.XN is false, which happens when
		/// openExternallyCheckBox is checked, the file goes to IF.MN instead.
		/// </summary>
		private void PlayButton_Click(object sender, EventArgs e)
		{
			if (this.playing)
			{
				this.playing = false;
				this.playTimer.Stop();
				this.playTimer.Enabled = false;
				this.audioEngine.ZN();
				this.playButton.Text = IP.PLAY;
				return;
			}
			if (this.outputFileTextBox.Text.Length > 0 && File.Exists(this.outputFileTextBox.Text))
			{
				if (MJ.UN.XN)
				{
					int num;
					// Duration in ms comes from GetWaveDuration when the format is None, and
					// otherwise from WV.ehj scaled by 1000. playTimer fires 250 ms after that
					// duration.
					if (this.outputFormat == YC.None)
					{
						num = this.GetWaveDuration(this.outputFileTextBox.Text);
					}
					else
					{
						num = (int)(WV.ehj(this.outputFileTextBox.Text) * 1000f);
					}
					if (MJ.UN.AN)
					{
						this.audioEngine.NN(MJ.UN.EN, this.outputFileTextBox.Text, 1.0, MJ.UN.EN);
					}
					else
					{
						// When MJ.UN.AN is off, only WAV and None outputs are passed to
						// audioEngine.UN. For any other format no playback call is made here, yet
						// the timer and button state are still set.
						if (YC.WAV == this.outputFormat)
						{
							this.audioEngine.UN(this, MJ.UN.UN, this.outputFileTextBox.Text, true, 1.0);
						}
						else
						{
							if (this.outputFormat == YC.None)
							{
								this.audioEngine.UN(this, MJ.UN.UN, this.outputFileTextBox.Text, false, 1.0);
							}
						}
					}
					this.playTimer.Interval = num + 250;
					this.playTimer.Enabled = true;
					this.playTimer.Start();
					this.playing = true;
					this.playButton.Text = IP.STOP;
					return;
				}
				IF.MN(this, this.outputFileTextBox.Text);
			}
		}
		/// <summary>
		/// While MJ.UN.AN is set and audioEngine.RN() is true, the timer is re-armed every 1000 ms.
		/// Otherwise audioEngine.ZN() is called and the play button resets.
		/// </summary>
		private void PlayTimer_Tick(object sender, EventArgs e)
		{
			if (this.playing)
			{
				if (MJ.UN.AN && this.audioEngine.RN())
				{
					this.playTimer.Interval = 1000;
					this.playTimer.Start();
				}
				else
				{
					this.audioEngine.ZN();
					this.playing = false;
				}
			}
			if (!this.playing)
			{
				this.playTimer.Stop();
				this.playTimer.Enabled = false;
				this.playButton.Text = IP.PLAY;
			}
		}
		/// <summary>
		/// Stores the inverse of the check box, so checking it makes PlayButton_Click call IF.MN.
		/// </summary>
		private void OpenExternallyCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			MJ.UN.XN = !this.openExternallyCheckBox.Checked;
		}
		private void Page_EnableNextOnly(object sender, EventArgs e)
		{
			this.wizard.NN = false;
			this.wizard.UN = true;
		}
	}
}
