using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Media;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Threading;

using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Folders;
using ZalriDor.MorphGlue;

namespace A
{
	public class FileMorphForm : System.Windows.Forms.Form
	{
		#region Privates

		private JY _pitchShift = null;
		private AY _voiceEffects = null;
		
		private byte[] _playbackWavBuffer = null;

		private System.Threading.Thread _createPreviewThread = null;
		private System.Threading.Thread _loadBufferThread = null;
		private AudioTrack _sourceFileHolder = null;
		private AudioTrack _previewFileHolder = null;

		private int _audioVolume = 50;					// 0 - 100%
		private bool _prePreviewNoiseReduction = false;

		private int _noiseReductionLevel = 0;			// 0 - 100%
		private bool _enableNoiseReduction = true;
		private bool _performPreRender = false;
		private NoiseReductionMode _noiseReductionAlgorithm = NoiseReductionMode.CN;

		private bool _audioVolumeChanged = false;
		private bool _noiseReductionLevelChanged = false;

		private int _morphWarnings = 0;
		private int _morphTimeouts = 0;

		private NoiseReducer _volumeLeveler = null;
		private NoiseReducer _preNrVolumeLeveler = null;
		private NoiseReducer _postNrVolumeLeveler = null;

		private KS _outputFormat;

		private Thread _transformThread	= null;			// worker bee thread transforms the file

		private SpeechBuilder _workerBee = null;

		private bool _archoringPreviewPlayback = false;

		private WC _suspendNotify;

		private HS _mediaControlManager = null;
		
		internal delegate void CompleteDelegate(bool error);
		private delegate void MorphFileDelegate();
		internal delegate void PreviewEndDelegate(AudioTrack holder);

		private System.ComponentModel.IContainer components = null;
		private Wizard Wizard;
		private WizardPage IntroPage;
		private System.Windows.Forms.Panel IntroPanel;
		private System.Windows.Forms.Label IntroLabel;
		private WizardPage SourcePage;
		private System.Windows.Forms.GroupBox SourceGroupBox;
		private System.Windows.Forms.TextBox _sourcePath;
		private System.Windows.Forms.Button SourceBrowseButton;
		private System.Windows.Forms.Label SourceLabel;
		private System.Windows.Forms.PictureBox SourcePicture;
		private System.Windows.Forms.Panel SourceHeaderPanel;
		private System.Windows.Forms.Label SourceHeaderLabel;
		private WizardPage NoiseReductionPage;
		private WizardPage OutputPage;
		private WizardPage ProgressPage;
		private System.Windows.Forms.GroupBox TonalGroupBox;
		private System.Windows.Forms.Label VolumeLabel;
		private System.Windows.Forms.RadioButton PostNoiseRadio;
		private System.Windows.Forms.RadioButton PreNoiseRadio;
		private System.Windows.Forms.NumericUpDown NumericVolume;
		private System.Windows.Forms.TrackBar VolumeTrackBar;
		private System.Windows.Forms.Label PreRenderLabel;
		private System.Windows.Forms.CheckBox PreRenderCheck;
		private System.Windows.Forms.CheckBox PreviewCheck;
		private System.Windows.Forms.CheckBox CheckNoise;
		private System.Windows.Forms.GroupBox NoiseGroupBox;
		private System.Windows.Forms.NumericUpDown NumericNoiseReduction;
		private System.Windows.Forms.Label NoiseReductionLabel;
		private System.Windows.Forms.TrackBar NoiseReductionTrackBar;
		private System.Windows.Forms.Label NoiseHeaderLabel;
		private System.Windows.Forms.PictureBox NoiseHeaderPicture;
		private System.Windows.Forms.Label NoiseDescriptionLabel;
		private System.Windows.Forms.PictureBox OutputHeaderPicture;
		private System.Windows.Forms.Panel OutputHeaderPanel;
		private System.Windows.Forms.Label OutputHeaderLabel;
		private System.Windows.Forms.GroupBox DestinationGroupBox;
		private System.Windows.Forms.TextBox _destPath;
		private System.Windows.Forms.Button OutputConfigure;
		private System.Windows.Forms.GroupBox PresetGroupBox;
		private System.Windows.Forms.Label PresetNameLabel;
		private System.Windows.Forms.Label PresetNameCaption;
		private System.Windows.Forms.Label PresetCategoryCaption;
		private System.Windows.Forms.PictureBox TranslationImage;
		private System.Windows.Forms.ComboBox _saveToList;
		private System.Windows.Forms.Label SaveToLabel;
		private System.Windows.Forms.Label OutputDescriptionLabel;
		private System.Windows.Forms.PictureBox ProgressHeaderPicture;
		private System.Windows.Forms.Panel ProgressHeaderPanel;
		private System.Windows.Forms.Label ProgressHeaderLabel;
		private System.Windows.Forms.Label ProgressDescriptionLabel;
		private System.Windows.Forms.Label ProgressCompleteLabel;
		private System.Windows.Forms.ProgressBar ProgressBar;
		private System.Windows.Forms.Label ProgressCaption;
		private System.Windows.Forms.PictureBox IntroPicture;
		private System.Windows.Forms.Panel PresetHeaderPanel;
		private System.Windows.Forms.Label PresetHeaderLabel;
		private System.Windows.Forms.Label PresetCategoryLabel;
		private System.Windows.Forms.CheckBox NativePlayer;
		private System.Windows.Forms.Button DonePlayButton;
		private System.Windows.Forms.OpenFileDialog OpenDialog;
		private System.Windows.Forms.Timer PreviewTimer;
		private System.Windows.Forms.SaveFileDialog SaveAsDialog;
		private System.Windows.Forms.Label ProgressLabel;
		private System.Windows.Forms.Label ErrorLabel;
		private System.Windows.Forms.Timer PreviewTimerClose;
		private System.Windows.Forms.Timer PlaybackTimer;
		private System.Windows.Forms.ComboBox NoiseReductionAlgorithm;
		#endregion

		#region Events

		internal event PreviewEndDelegate PreviewEnd;

		private void DisableNext(object sender, EventArgs e)
		{
			Wizard.NextEnabled = false;
		}

		private void SourceBrowse_Click(object sender, EventArgs e)
		{
			OpenDialog.InitialDirectory = AppPreferences.Instance.LastAudioFindFolder;
			OpenDialog.ShowHelp = true;

			if(DialogResult.OK == OpenDialog.ShowDialog(this))
			{
				_sourcePath.Text = OpenDialog.FileName;
				AppPreferences.Instance.LastAudioFindFolder = Path.GetDirectoryName(OpenDialog.FileName);
			}

			if(OpenDialog.FileName.Length > 0)
			{
				if(AudioDecoder.IsSupported(OpenDialog.FileName))
				{
					if(_sourcePath.Text.Length > 0)
						Wizard.NextEnabled = true;
					else
						Wizard.NextEnabled = false;
				}
				else
				{
					MessageBoxForm dialog = new MessageBoxForm(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT, MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT, 
						MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);

					dialog.ShowDialog(this);
				}
			}
		}

		private void SourcePath_TextChanged(object sender, System.EventArgs e)
		{
			if(_sourcePath.Text.Length > 0)
				Wizard.NextEnabled = true;
			else
				Wizard.NextEnabled = false;

			ReleasePreviewFile();
		}


		private void UpdateNextButton(object sender, System.EventArgs e)
		{
			if(_sourcePath.Text.Length > 0)
				Wizard.NextEnabled = true;
			else
				Wizard.NextEnabled = false;
		}

		private void ReleasePreviewFile()
		{
			if(_previewFileHolder != null)
			{
				AudioFileConverter.Instance.Remove(_previewFileHolder);
				string tempFile = Path.Combine(AppPreferences.Instance.TempFolder, _previewFileHolder.TempFile);

				try
				{
					File.Delete(tempFile);
				}
				catch
				{
				}

				_previewFileHolder = null;
				_volumeLeveler = null;
			}
		}

		private void PageLeaving(object sender, PageEventArgs e)
		{
			EndPreview();
		}

		private void PageCancelling(object sender, PageEventArgs e)
		{
			EndPreview();
		}

		private void PreviewCheck_CheckedChanged(object sender, System.EventArgs e)				// preview
		{
			if(PreviewCheck.Checked)
			{
				PreviewCheck.Text = MorphVOXPro.MyResources.STOP_PREVIEW;
				CreatePreviewBuffer();
			}
			else
			{
				PreviewCheck.Text = MorphVOXPro.MyResources.PREVEW_AUDIO;
				EndPreview();
			}
		}

		private void CreatePreviewBuffer()
		{
			_enableNoiseReduction = CheckNoise.Checked;

			if(_sourcePath.Text.Length > 0)
			{
				string sourcePath = _sourcePath.Text;
				this.Cursor = Cursors.WaitCursor;
				AudioTrack sourceHolder = AudioFileConverter.Instance.FindByPath(sourcePath);

				if(sourceHolder == null)
				{
					sourceHolder = new AudioTrack(sourcePath);

					ParameterizedThreadStart threadStart = new ParameterizedThreadStart(RiffLoaderCallback);

					_createPreviewThread = new Thread(threadStart);

					_createPreviewThread.Start(sourceHolder);
				}
				else
				{
					CreatePreviewBufferFinish(sourceHolder);
				}
			}
		}

		private void RiffLoaderCallback(object state)
		{
			try
			{
				AudioTrack sourceHolder = state as AudioTrack;

				bool cancel = false;

				AudioFileConverter.Instance.Convert(sourceHolder, 5.0, out cancel, 2);

				this.PreviewEnd.Invoke(sourceHolder);
			}
			catch
			{
			}
		}

		private void RiffLoaderEnd(AudioTrack sourceHolder)
		{
			if(this.InvokeRequired)
			{
				PreviewEndDelegate endDelegate = new PreviewEndDelegate(RiffLoaderEnd);
				this.BeginInvoke(endDelegate, new object[] { sourceHolder });
				return;
			}

			CreatePreviewBufferFinish(sourceHolder);
		}

		private void CreatePreviewBufferFinish(AudioTrack sourceHolder)
		{
			int bitDepth = sourceHolder.BitDepth;
			int channels = sourceHolder.Channels;
			int length = sourceHolder.BytesPerSecond * 4;

			byte[] bytes = new byte[length];
			string tempFile = Path.Combine(AppPreferences.Instance.TempFolder, sourceHolder.TempFile);
			_previewFileHolder = sourceHolder;

			using (FileStream rw = new FileStream(tempFile, FileMode.Open, FileAccess.Read))
			{
				int loaded = rw.Read(bytes, 0, length);
				
				if(!_performPreRender)
				{
					if(_volumeLeveler == null)
					{
						_volumeLeveler = new NoiseReducer(sourceHolder);
						_volumeLeveler.ProgressChanged += VolumeLevelProgress;
					}

					if(CheckNoise.Checked)
					{
						if(!_volumeLeveler.Analyzed)
						{
							_volumeLeveler.Analyze(false, 5.0f);
							_volumeLeveler.CalculateNoiseProfile();
						}

						if(_prePreviewNoiseReduction)
							bytes = _volumeLeveler.ApplyVolume(_audioVolume, bytes);
                    
						if(_noiseReductionAlgorithm == NoiseReductionMode.UN || _noiseReductionAlgorithm == NoiseReductionMode.CN)
						{
							bytes = _volumeLeveler.ReduceNoise(_noiseReductionLevel, bytes);
						}

						if(_noiseReductionAlgorithm == NoiseReductionMode.NN || _noiseReductionAlgorithm == NoiseReductionMode.CN)
						{
							HS options = AudioTools.CreateMorphParameters(1f, 0f, 0f);
							options.NoiseReductionOn = true;
							options.NoiseReduction = _noiseReductionLevel;

							bool eff = _voiceEffects.Process(bytes, loaded, options, 
								(int) AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);

							_voiceEffects.Flush();
							_voiceEffects.Reset();
						}

						if(!_prePreviewNoiseReduction)
							bytes = _volumeLeveler.ApplyVolume(_audioVolume, bytes);

						_volumeLeveler.Analyze(true, 5.0f);
					}
				}

				rw.Close();
			}

			this.Cursor = Cursors.Default;

			if(bytes.Length > 0)
			{
				this._playbackWavBuffer = new byte[bytes.Length];

				for(int i = 0; i < bytes.Length; i++)
				{
					_playbackWavBuffer[i] = bytes[i];
				}
				
				_pitchShift.MY((float) AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, 2);
				_pitchShift.MY(AppPreferences.Instance.PlaybackDeviceDS, bytes, 1.0, AppPreferences.Instance.UseWAS);

				PlaybackTimer.Start();
			}
		}

		private void PreviewButtonClick(object sender, EventArgs e)
		{
			if(PreviewCheck.Checked && _playbackWavBuffer != null)
			{
				_pitchShift.MY((float) AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, 2);
				_pitchShift.MY(AppPreferences.Instance.PlaybackDeviceDS, _playbackWavBuffer, 1.0, AppPreferences.Instance.UseWAS);

				PlaybackTimer.Start();
			}
		}

		private void VolumeLevelProgress(int percent, string filename)
		{
		}

		private void EndPreview()
		{
			this.Cursor = Cursors.Default;
			PreviewTimer.Stop();
			PlaybackTimer.Stop();
			_playbackWavBuffer = null;
			_pitchShift.BY();
		}

		private void NoiseReductionAlgorithm_SelectedIndexChanged(object sender, EventArgs e)
		{
			_noiseReductionAlgorithm = (NoiseReductionMode) this.NoiseReductionAlgorithm.SelectedIndex;

			if(PreviewCheck.Checked)
			{
			    PlaybackTimer.Stop();
				PreviewTimer.Stop();
				PreviewTimer.Enabled = false;
				PreviewTimer.Enabled = true;
				PreviewTimer.Start();
			}
		}

		private void EnableNoise_CheckedChanged(object sender, System.EventArgs e)
		{
			NoiseGroupBox.Enabled = CheckNoise.Checked;
			TonalGroupBox.Enabled = CheckNoise.Checked;
			NoiseReductionAlgorithm.Enabled = CheckNoise.Checked;

		    if(PreviewCheck.Checked)
		    {
		        EndPreview();
		        CreatePreviewBuffer();
		    }
		}
		
		private void AudioVolumeTrackBar_Scroll(object sender, System.EventArgs e)
		{
			NumericVolume.Value = VolumeTrackBar.Value;
		}

		private void NumericVolume_ValueChanged(object sender, System.EventArgs e)
		{
			if(!_audioVolumeChanged)
			{
				_audioVolumeChanged = true;
				VolumeTrackBar.Value = (int) NumericVolume.Value;
				_audioVolume = (int) NumericVolume.Value;
            
				if(PreviewCheck.Checked)
				{
				    PlaybackTimer.Stop();
					PreviewTimer.Stop();
					PreviewTimer.Enabled = false;
					PreviewTimer.Enabled = true;
					PreviewTimer.Start();
				}
            
				_audioVolumeChanged = false;
			}
		}

		private void NoiseReductionTrackBar_Scroll(object sender, System.EventArgs e)
		{
			NumericNoiseReduction.Value = NoiseReductionTrackBar.Value;
		}

		private void NumericNoiseReduction_ValueChanged(object sender, System.EventArgs e)
		{
			if(!_noiseReductionLevelChanged)
			{
				_noiseReductionLevelChanged = true;
				NoiseReductionTrackBar.Value = (int) NumericNoiseReduction.Value;
				_noiseReductionLevel = (int) NumericNoiseReduction.Value;

			    if(PreviewCheck.Checked)
			    {
			        PlaybackTimer.Stop();
			        PreviewTimer.Stop();
			        PreviewTimer.Enabled = false;
			        PreviewTimer.Enabled = true;
			        PreviewTimer.Start();
			    }

				_noiseReductionLevelChanged = false;
			}
		}

		private void RadioPreNoise_Click(object sender, System.EventArgs e)
		{
			_prePreviewNoiseReduction = PreNoiseRadio.Checked;

		    if(PreviewCheck.Checked)
		    {
		        PlaybackTimer.Stop();
		        PreviewTimer.Stop();
		        PreviewTimer.Enabled = false;
		        PreviewTimer.Enabled = true;
		        PreviewTimer.Start();
		    }
		}

		private void PreRenderCheck_CheckedChanged(object sender, System.EventArgs e)
		{
			_performPreRender = PreRenderCheck.Checked;

		    if(PreviewCheck.Checked)
		    {
		        PlaybackTimer.Stop();
		        PreviewTimer.Stop();
		        PreviewTimer.Enabled = false;
		        PreviewTimer.Enabled = true;
		        PreviewTimer.Start();
		    }
		}

		private void PreviewTimer_Tick(object sender, EventArgs e)
		{
			PreviewTimer.Stop();
			PreviewTimer.Enabled = false;

			if(PreviewCheck.Checked)
			{
				EndPreview();
				CreatePreviewBuffer();
			}
		}

		private void TranslationPresetChanged(object sender, System.EventArgs e)
		{
			Guid presetId = AppPreferences.Instance.LastPreset;
			PresetItem translationPreset = PresetContainer.Instance.GetPreset(presetId);

			if(translationPreset != null)
			{
				PresetNameLabel.Text = translationPreset.GetLocalizedName();

				Folder folder = FolderRepository.Instance.GetGroup(FolderType.Voice).GetFolderByID(translationPreset.ParentID);
				
				if(folder != null)
				{
					PresetCategoryLabel.Text = folder.Name;
				}

				TranslationImage.Image = PresetContainer.Instance.GetPresetImage(translationPreset);
			}

			Wizard.NextEnabled = _destPath.Text.Length > 0;
		}

		private void OutputConfigure_Click(object sender, System.EventArgs e)
		{
			SaveAsDialog.InitialDirectory = AppPreferences.Instance.LastDstWaveFolder;
			SaveAsDialog.FilterIndex = AppPreferences.Instance.LastDstRenderFilter;

			FileFormatHandler dialogFilters = new FileFormatHandler();
			SaveAsDialog.Filter = dialogFilters.GetOutputSaveAsFilterList();

			SaveAsDialog.FileName = SJ.MY(76923);
			SaveAsDialog.ShowHelp = true;
			SaveAsDialog.OverwritePrompt = true;
			SaveAsDialog.CreatePrompt = false;

			if(DialogResult.OK == SaveAsDialog.ShowDialog(this))
			{
				AppPreferences.Instance.LastDstWaveFolder = Path.GetDirectoryName(SaveAsDialog.FileName);
				AppPreferences.Instance.LastDstRenderFilter = SaveAsDialog.FilterIndex;
				_destPath.Text = SaveAsDialog.FileName;

				Wizard.NextEnabled = _destPath.Text.Length > 0;

				switch(SaveAsDialog.FilterIndex)
				{
					case 4:
						_outputFormat = KS.MP3;
						break;
					case 3:
						_outputFormat = KS.Wma;
						break;
					case 2:
						_outputFormat = KS.Ogg;
						break;
					default : 
						_outputFormat = KS.Wave;
						break;
				}
				string extension2 = AppPreferences.Instance.LastDstRenderPreset;

				int selectedIndex = 0;
				_saveToList.Items.Clear();

				IList saveToList = ES.GetPresets(_outputFormat, AppPreferences.Instance.BitDepth, AppPreferences.Instance.SampleRate, 2);

				foreach(WS saveTo in saveToList)
				{
					int woof = _saveToList.Items.Add(saveTo.Name);

					if(extension2.CompareTo(saveTo.Name) == 0)
						selectedIndex = woof;
				}

				_saveToList.SelectedIndex = selectedIndex;
			}
		}

		private void Complete_Click(object sender, EventArgs e)
		{
			Wizard.BackEnabled = false;
			Wizard.NextEnabled = false;

			_morphWarnings = 0;
			_morphTimeouts = 0;

			ErrorLabel.Visible = false;
			DonePlayButton.Visible = false;
			NativePlayer.Visible = false;

			string sourcePath = _sourcePath.Text;

			if(System.IO.File.Exists(sourcePath))
			{
				_enableNoiseReduction = CheckNoise.Checked;

				AudioTrack sourceHolder = AudioFileConverter.Instance.FindByPath(sourcePath);

				if(sourceHolder == null)
				{
					sourceHolder = new AudioTrack(sourcePath);
				}

				_sourceFileHolder = sourceHolder;

				_loadBufferThread = new Thread(new ThreadStart(LoadBuffer));
				_loadBufferThread.Start();
			}
		}

		private void LoadBuffer()
		{
			try
			{
				++_morphTimeouts;

				if(_sourceFileHolder != null)
				{
					_sourceFileHolder.Channels = 2;
				
					AudioFileConverter.Instance.Remove(_sourceFileHolder);

					_preNrVolumeLeveler = new NoiseReducer(_sourceFileHolder);
					_preNrVolumeLeveler.ProgressChanged +=
						this.PreNrVolumeLevelProgress;

					_postNrVolumeLeveler = new NoiseReducer(_sourceFileHolder);
					_postNrVolumeLeveler.ProgressChanged += 
						this.PostNrVolumeLevelProgress;

					bool cancel = false;
				
					AudioFileConverter.Instance.Convert(_sourceFileHolder, -1.0, out cancel, 2);

					++_morphWarnings;

					if(_enableNoiseReduction)
					{
						if(_prePreviewNoiseReduction)
						{
							_sourceFileHolder.AudioVolume = _audioVolume;
							_preNrVolumeLeveler.ApplyVolume(_audioVolume);
						}

						if(_noiseReductionAlgorithm == NoiseReductionMode.UN || _noiseReductionAlgorithm == NoiseReductionMode.CN)
						{
							_sourceFileHolder.NoiseReduction = true;
							_sourceFileHolder.NoiseReductionStrength = _noiseReductionLevel;
							_sourceFileHolder.PreNRVolume = _prePreviewNoiseReduction;
							_postNrVolumeLeveler.ReduceNoise(_noiseReductionLevel);
						}

						if(!_prePreviewNoiseReduction)
						{
							_sourceFileHolder.AudioVolume = _audioVolume;
							new NoiseReducer(_sourceFileHolder);
							_preNrVolumeLeveler.ApplyVolume(_audioVolume);
						}

						++_morphWarnings;
					}

					_postNrVolumeLeveler.AddWaveHeader(2);

					// drop back to UI thread to handle morphing

					this.MorphFileOnUiThread();
				}
			}
			catch
			{
			}
		}

		private void PreNrVolumeLevelProgress(int percent, string filename)
		{
			if(this.InvokeRequired)
			{
				ProgressMessageHandler progressDelegate = 
					new ProgressMessageHandler(PostNrVolumeLevelProgress);

				this.Invoke(progressDelegate, new object[] { percent, filename });
				return;
			}

			ProgressLabel.Text = filename;
			ProgressBar.Value = percent;

			ProgressCompleteLabel.Text = string.Format(SJ.MY(76954), percent);
		}

		private void PostNrVolumeLevelProgress(int percent, string filename)
		{
			if(this.InvokeRequired)
			{
				ProgressMessageHandler progressDelegate = 
					new ProgressMessageHandler(PostNrVolumeLevelProgress);

				this.Invoke(progressDelegate, new object[] { percent, filename });
				return;
			}

			ProgressLabel.Text = filename;
			ProgressBar.Value = percent;

			ProgressCompleteLabel.Text = string.Format(SJ.MY(76954), percent);
		}

		private void MorphFileOnUiThread()
		{
			if(this.InvokeRequired)
			{
				MorphFileDelegate morphDelegate = new MorphFileDelegate(this.MorphFileOnUiThread);
				this.Invoke(morphDelegate, new object[] {});
				return;
			}

			string bufferFile = Path.Combine(AppPreferences.Instance.TempFolder, _sourceFileHolder.TempFile);

			if(AudioDecoder.IsSupported(bufferFile))
			{
				_workerBee = new SpeechBuilder();

				// get settings for engine
				float outputSampleRate = (float) AppPreferences.Instance.SampleRate;
				int outputChannels = AppPreferences.Instance.BitDepth;
				int outputBitsPerSample = 2;

				Guid id = AppPreferences.Instance.LastPreset;

				PresetItem item = PresetContainer.Instance.GetPreset(id);

				if(item != null)
				{
					string saveTo = (string) _saveToList.SelectedItem;
					AppPreferences.Instance.LastDstRenderPreset = saveTo;

					if(_mediaControlManager != null)
					{
						if(_workerBee.Prepare(bufferFile, _destPath.Text, _mediaControlManager, saveTo, _outputFormat, 
							outputSampleRate, outputChannels, 
							outputBitsPerSample) == true)
						{
							_mediaControlManager.EchoCancel = true;

							if(_noiseReductionAlgorithm == NoiseReductionMode.NN || _noiseReductionAlgorithm == NoiseReductionMode.CN)
							{
								_mediaControlManager.NoiseReductionOn = true;
								_mediaControlManager.NoiseReduction = _noiseReductionLevel;
							}
							else
							{
								_mediaControlManager.NoiseReductionOn = false;
								_mediaControlManager.NoiseReduction = 0;
							}

							// get render effects
							List<PostEffect> getEffects = new List<PostEffect>();

							foreach(EffectType morphCapability in Enum.GetValues(typeof(EffectType)))
							{
								PostEffect effect = AppPreferences.Instance.GetPostEffect(morphCapability);

								if(effect != null)
								{
									if(effect.On == true)
									{
										getEffects.Add(effect);
									}
								}
							}

							// pass render effects to engine
							_workerBee.SetPostEffects(getEffects);

							if(this._suspendNotify != null)
							{
								_workerBee.SetSoundEffects(this._suspendNotify);
							}

							if(item.TranslationPreset == true)
							{
								LoadTranslationClips(item);
							}

							++_morphTimeouts;
							_transformThread = new Thread(new ThreadStart(_workerBee.Build));
							_transformThread.Start();
						}
					}
				}				
			}
			else
			{
				ErrorLabel.Text = MorphVOXPro.MyResources.FORMAT_ERROR_NR;
				ErrorLabel.Visible = true;

				Wizard.Next();
			}
		}

		private void LoadTranslationClips(PresetItem item)
		{
			ArrayList translationClips = new ArrayList();
			PresetDialogs.ClipLoadDlg dlog = new PresetDialogs.ClipLoadDlg();
			dlog.Owner = this;

			dlog.Picture = PresetContainer.Instance.GetPresetImage(item);

			bool show = item.TranslationPreset;

			if(show == true)
			{
				dlog.Show();
				dlog.Update();
			}

			if(item.TranslationPreset == true)
			{
				int clipCount = 0;

				foreach(string file in item.TranslationClips)
				{
					if(show == true)
					{
						dlog.ProgressText = string.Format(MorphVOXPro.MyResources.LOADING_CLIPS, clipCount, item.TranslationClips.Count);
						dlog.Update();
					}

					++clipCount;

					byte[] bytes = AudioTools.ReadArchiveEntry(item.PresetFile, file);

					if(bytes != null)
					{
						if(bytes.Length > 0)
						{
							translationClips.Add(bytes);
						}
					}
				}
			}

			dlog.Close();

			_workerBee.SetPreset(item, translationClips);
		}

		private void MorphProgress(object sender, int percent)
		{
			if(this.InvokeRequired)
			{
				PercentHandler progressDelegate = new PercentHandler(this.MorphProgress);
				IAsyncResult anyResult = this.BeginInvoke(progressDelegate, new object[] { sender, percent });
				return;
			}

			ProgressBar.Value = Math.Min(100, Math.Max(0, percent));
			ProgressLabel.Text = MorphVOXPro.MyResources.MORPHING_FILE;
			
			ProgressCompleteLabel.Text = String.Format(MorphVOXPro.MyResources.PERCENT_COMPLETE, percent);
		}

		private void MorphComplete(object sender, bool error, string message)
		{
			if(this.InvokeRequired)
			{
				ErrorHandler completeDelegate = new ErrorHandler(this.MorphComplete);
				IAsyncResult anyResult = this.BeginInvoke(completeDelegate, new object[] { sender, error, message });
				return;
			}

			DestroyTransformThread();

			if(error)
			{
				ErrorLabel.Text = message;
				ErrorLabel.Visible = true;
			
				DonePlayButton.Visible = false;
				NativePlayer.Visible = false;
			
				ProgressLabel.Text = MorphVOXPro.MyResources.MORPHING_INCOMPLETE;
			}
			else
			{
				ErrorLabel.Visible = false;
			
				DonePlayButton.Visible = true;
				NativePlayer.Visible = true;
			
				ProgressLabel.Text = MorphVOXPro.MyResources.MORPHING_COMPLETE;
			}

			Wizard.NextEnabled = false;
			Wizard.BackEnabled = false;

			if(Wizard.Page != ProgressPage)
				Wizard.Next();
		}

		private void DestroyTransformThread()
		{
			if(_transformThread != null)
			{
				if(_workerBee != null)
				{
					_workerBee.Cancel();
				}

				bool killed = _transformThread.Join(500);

				_transformThread = null;

				if(_workerBee != null)
				{
					_workerBee.DeleteFiles();
					_workerBee = null;
				}
			}

			if(_loadBufferThread != null)
			{
				bool killed = _loadBufferThread.Join(500);
				_loadBufferThread = null;
			}
		}

		private int GetWaveDuration(string file)
		{
			int length = 0;
			string fileToMatch = Path.GetFileName(file);
			DirectoryInfo info = new DirectoryInfo(Path.GetDirectoryName(file));

			foreach (FileInfo fileInfo in info.GetFiles())
			{
				if(string.Compare(fileInfo.Name, fileToMatch, true) == 0)
				{
					length = (int) (((fileInfo.Length - 44) / 2.0) / 44.100);
					break;
				}
			}
			return length;
		}

		private void PlaySummaryOnClick(object sender, System.EventArgs e)
		{
			if(_archoringPreviewPlayback)
			{
				_archoringPreviewPlayback = false;
				PreviewTimerClose.Stop();
				PreviewTimerClose.Enabled = false;
				_pitchShift.BY();
				DonePlayButton.Text = MorphVOXPro.MyResources.PLAY;
			}
			else
			{
				if(_destPath.Text.Length > 0)
				{
					if(System.IO.File.Exists(_destPath.Text))
					{
						if(AppPreferences.Instance.InternalPlayback == true)
						{
							int duration;

							if(_outputFormat == KS.UNKNOWN)
								duration = this.GetWaveDuration(_destPath.Text);
							else
								duration = (int) (AudioDecoder.GetDuration(_destPath.Text) * 1000);
				
							if(AppPreferences.Instance.UseDirectShow == true)
							{
								_pitchShift.MY((float) AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, 2);
								_pitchShift.YY(AppPreferences.Instance.PlaybackDeviceDS, _destPath.Text, 1.0, AppPreferences.Instance.UseWAS);
							}
							else if(KS.Wave == _outputFormat)
							{
								_pitchShift.MY(this, AppPreferences.Instance.PlaybackDevice, _destPath.Text, true, 1.0);
							}
							else if(_outputFormat == KS.UNKNOWN)
							{
								_pitchShift.MY(this, AppPreferences.Instance.PlaybackDevice, _destPath.Text, false, 1.0);
							}

							PreviewTimerClose.Interval = duration + 250;
							PreviewTimerClose.Enabled = true;
							PreviewTimerClose.Start();

							_archoringPreviewPlayback = true;
							DonePlayButton.Text = MorphVOXPro.MyResources.STOP;
						}
						else
						{
							ShellHelper.LaunchApplication(this, _destPath.Text);
						}
					}
				}
			}
		}

		private void PreviewTimerClose_Tick(object sender, EventArgs e)
		{
			if(_archoringPreviewPlayback)
			{
				if(AppPreferences.Instance.UseDirectShow == true && _pitchShift.KY() == true)
				{
					PreviewTimerClose.Interval = 1000;
					PreviewTimerClose.Start();
				}
				else
				{
					_pitchShift.BY();
					_archoringPreviewPlayback = false;
				}
			}

			if(_archoringPreviewPlayback == false)
			{
				PreviewTimerClose.Stop();
				PreviewTimerClose.Enabled = false;
				DonePlayButton.Text = MorphVOXPro.MyResources.PLAY;
			}
		}

		private void NativePlayer_CheckedChanged(object sender, EventArgs e)
		{
			AppPreferences.Instance.InternalPlayback = !this.NativePlayer.Checked;
		}

		private void ConfigActivity(object sender, System.EventArgs e)
		{
			Wizard.BackEnabled = false;
			Wizard.NextEnabled = true;
		}

		private void PageChanging(object sender, PageEventArgs e)
		{
		}

		#endregion

		#region Construction

		/// <summary>
		/// The file-morph wizard: the engine plays the previews, the morph parameters and the extra sound effects
		/// are handed to the file morpher.
		/// </summary>
		public FileMorphForm(JY engine, HS morphParameters, WC soundEffects)
		{
			_pitchShift = engine;
			_mediaControlManager = morphParameters;
			_suspendNotify = soundEffects;
			_voiceEffects = new AY();

			InitializeComponent();

			NoiseReductionAlgorithm.SelectedIndex = (int) _noiseReductionAlgorithm;
			PreviewEnd += RiffLoaderEnd;
			EventHub.Instance.SEEvent += MorphProgress;
			EventHub.Instance.PEEvent += MorphComplete;
			FormClosing += delegate
			{
				EndPreview();
				DestroyTransformThread();
				EventHub.Instance.SEEvent -= MorphProgress;
				EventHub.Instance.PEEvent -= MorphComplete;
			};
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private static Label NewLabel(Control parent, string text, int x, int y, int width, int height)
		{
			Label label = new Label();
			label.Text = text;
			label.Location = new Point(x, y);
			label.Size = new Size(width, height);
			parent.Controls.Add(label);
			return label;
		}

		private static Panel NewHeader(WizardPage page, out Label headerLabel, out PictureBox picture, string title)
		{
			Panel header = new Panel();
			header.Dock = DockStyle.Top;
			header.Height = 56;
			header.BackColor = Color.White;
			headerLabel = NewLabel(header, title, 12, 18, 400, 22);
			headerLabel.Font = new Font(headerLabel.Font, FontStyle.Bold);
			picture = new PictureBox();
			picture.Location = new Point(440, 4);
			picture.Size = new Size(48, 48);
			header.Controls.Add(picture);
			page.Controls.Add(header);
			return header;
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			Wizard = new Wizard();
			IntroPage = new WizardPage();
			SourcePage = new WizardPage();
			NoiseReductionPage = new WizardPage();
			OutputPage = new WizardPage();
			ProgressPage = new WizardPage();
			PictureBox noisePicture;
			PictureBox progressPicture;
			PictureBox outputPicture;
			PictureBox sourcePicture;

			// Intro
			IntroPanel = NewHeader(IntroPage, out IntroLabel, out IntroPicture, "Morph a sound file");
			NewLabel(IntroPage, "Runs a sound file through the current voice and its effects and saves the result.", 20, 80, 460, 40);

			// Source file
			SourceHeaderPanel = NewHeader(SourcePage, out SourceHeaderLabel, out sourcePicture, "Source file");
			SourcePicture = sourcePicture;
			SourceLabel = NewLabel(SourcePage, "Choose the sound file to morph.", 20, 70, 460, 20);
			SourceGroupBox = new GroupBox();
			SourceGroupBox.Text = "File";
			SourceGroupBox.Location = new Point(20, 100);
			SourceGroupBox.Size = new Size(460, 60);
			_sourcePath = new TextBox();
			_sourcePath.Location = new Point(10, 24);
			_sourcePath.Size = new Size(350, 20);
			_sourcePath.TextChanged += SourcePath_TextChanged;
			SourceBrowseButton = new Button();
			SourceBrowseButton.Text = "Browse...";
			SourceBrowseButton.Location = new Point(370, 22);
			SourceBrowseButton.Size = new Size(80, 23);
			SourceBrowseButton.Click += SourceBrowse_Click;
			SourceGroupBox.Controls.Add(_sourcePath);
			SourceGroupBox.Controls.Add(SourceBrowseButton);
			SourcePage.Controls.Add(SourceGroupBox);

			// Noise reduction and volume
			NewHeader(NoiseReductionPage, out NoiseHeaderLabel, out noisePicture, "Clean up");
			NoiseHeaderPicture = noisePicture;
			NoiseDescriptionLabel = NewLabel(NoiseReductionPage, "Reduce noise and set the volume before morphing.", 20, 62, 460, 18);
			CheckNoise = new CheckBox();
			CheckNoise.Text = "Clean up the sound";
			CheckNoise.Location = new Point(20, 84);
			CheckNoise.Size = new Size(200, 20);
			CheckNoise.CheckedChanged += EnableNoise_CheckedChanged;
			NoiseReductionAlgorithm = new ComboBox();
			NoiseReductionAlgorithm.DropDownStyle = ComboBoxStyle.DropDownList;
			NoiseReductionAlgorithm.Items.AddRange(new object[] { "Noise reduction", "Noise filter", "Both" });
			NoiseReductionAlgorithm.Location = new Point(240, 84);
			NoiseReductionAlgorithm.Size = new Size(160, 21);
			NoiseReductionAlgorithm.Enabled = false;
			NoiseReductionAlgorithm.SelectedIndexChanged += NoiseReductionAlgorithm_SelectedIndexChanged;
			NoiseGroupBox = new GroupBox();
			NoiseGroupBox.Text = "Noise reduction";
			NoiseGroupBox.Location = new Point(20, 110);
			NoiseGroupBox.Size = new Size(460, 60);
			NoiseGroupBox.Enabled = false;
			NoiseReductionLabel = NewLabel(NoiseGroupBox, "Level", 10, 26, 50, 18);
			NoiseReductionTrackBar = new TrackBar();
			NoiseReductionTrackBar.Maximum = 100;
			NoiseReductionTrackBar.TickFrequency = 10;
			NoiseReductionTrackBar.Location = new Point(60, 18);
			NoiseReductionTrackBar.Size = new Size(300, 40);
			NoiseReductionTrackBar.Scroll += NoiseReductionTrackBar_Scroll;
			NumericNoiseReduction = new NumericUpDown();
			NumericNoiseReduction.Location = new Point(370, 24);
			NumericNoiseReduction.Size = new Size(60, 20);
			NumericNoiseReduction.ValueChanged += NumericNoiseReduction_ValueChanged;
			NoiseGroupBox.Controls.Add(NoiseReductionTrackBar);
			NoiseGroupBox.Controls.Add(NumericNoiseReduction);
			TonalGroupBox = new GroupBox();
			TonalGroupBox.Text = "Volume";
			TonalGroupBox.Location = new Point(20, 176);
			TonalGroupBox.Size = new Size(460, 84);
			TonalGroupBox.Enabled = false;
			VolumeLabel = NewLabel(TonalGroupBox, "Level", 10, 26, 50, 18);
			VolumeTrackBar = new TrackBar();
			VolumeTrackBar.Maximum = 100;
			VolumeTrackBar.TickFrequency = 10;
			VolumeTrackBar.Value = _audioVolume;
			VolumeTrackBar.Location = new Point(60, 18);
			VolumeTrackBar.Size = new Size(300, 40);
			VolumeTrackBar.Scroll += AudioVolumeTrackBar_Scroll;
			NumericVolume = new NumericUpDown();
			NumericVolume.Location = new Point(370, 24);
			NumericVolume.Size = new Size(60, 20);
			NumericVolume.Value = _audioVolume;
			NumericVolume.ValueChanged += NumericVolume_ValueChanged;
			PreNoiseRadio = new RadioButton();
			PreNoiseRadio.Text = "Before noise reduction";
			PreNoiseRadio.Location = new Point(60, 58);
			PreNoiseRadio.Size = new Size(170, 20);
			PreNoiseRadio.Click += RadioPreNoise_Click;
			PostNoiseRadio = new RadioButton();
			PostNoiseRadio.Text = "After noise reduction";
			PostNoiseRadio.Location = new Point(240, 58);
			PostNoiseRadio.Size = new Size(170, 20);
			PostNoiseRadio.Checked = true;
			PostNoiseRadio.Click += RadioPreNoise_Click;
			TonalGroupBox.Controls.Add(VolumeTrackBar);
			TonalGroupBox.Controls.Add(NumericVolume);
			TonalGroupBox.Controls.Add(PreNoiseRadio);
			TonalGroupBox.Controls.Add(PostNoiseRadio);
			PreviewCheck = new CheckBox();
			PreviewCheck.Appearance = Appearance.Button;
			PreviewCheck.Text = MorphVOXPro.MyResources.PREVEW_AUDIO;
			PreviewCheck.Location = new Point(20, 270);
			PreviewCheck.Size = new Size(120, 24);
			PreviewCheck.CheckedChanged += PreviewCheck_CheckedChanged;
			PreRenderCheck = new CheckBox();
			PreRenderCheck.Text = "Bypass";
			PreRenderCheck.Location = new Point(160, 272);
			PreRenderCheck.Size = new Size(80, 20);
			PreRenderCheck.CheckedChanged += PreRenderCheck_CheckedChanged;
			PreRenderLabel = NewLabel(NoiseReductionPage, "Preview without clean-up", 240, 274, 240, 18);
			NoiseReductionPage.Controls.Add(CheckNoise);
			NoiseReductionPage.Controls.Add(NoiseReductionAlgorithm);
			NoiseReductionPage.Controls.Add(NoiseGroupBox);
			NoiseReductionPage.Controls.Add(TonalGroupBox);
			NoiseReductionPage.Controls.Add(PreviewCheck);
			NoiseReductionPage.Controls.Add(PreRenderCheck);

			// Output file and voice
			OutputHeaderPanel = NewHeader(OutputPage, out OutputHeaderLabel, out outputPicture, "Output file");
			OutputHeaderPicture = outputPicture;
			OutputDescriptionLabel = NewLabel(OutputPage, "Choose where the morphed file is saved and its format.", 20, 62, 460, 18);
			DestinationGroupBox = new GroupBox();
			DestinationGroupBox.Text = "Save as";
			DestinationGroupBox.Location = new Point(20, 84);
			DestinationGroupBox.Size = new Size(460, 56);
			_destPath = new TextBox();
			_destPath.ReadOnly = true;
			_destPath.Location = new Point(10, 22);
			_destPath.Size = new Size(350, 20);
			OutputConfigure = new Button();
			OutputConfigure.Text = "Save as...";
			OutputConfigure.Location = new Point(370, 20);
			OutputConfigure.Size = new Size(80, 23);
			OutputConfigure.Click += OutputConfigure_Click;
			DestinationGroupBox.Controls.Add(_destPath);
			DestinationGroupBox.Controls.Add(OutputConfigure);
			SaveToLabel = NewLabel(OutputPage, "Format", 20, 150, 60, 18);
			_saveToList = new ComboBox();
			_saveToList.DropDownStyle = ComboBoxStyle.DropDownList;
			_saveToList.Location = new Point(90, 148);
			_saveToList.Size = new Size(390, 21);
			PresetGroupBox = new GroupBox();
			PresetGroupBox.Text = "Voice";
			PresetGroupBox.Location = new Point(20, 180);
			PresetGroupBox.Size = new Size(460, 100);
			PresetHeaderPanel = new Panel();
			PresetHeaderPanel.Location = new Point(10, 18);
			PresetHeaderPanel.Size = new Size(350, 20);
			PresetHeaderLabel = NewLabel(PresetHeaderPanel, "The file is morphed with this voice:", 0, 0, 350, 20);
			PresetNameCaption = NewLabel(PresetGroupBox, "Name", 10, 44, 70, 18);
			PresetNameLabel = NewLabel(PresetGroupBox, string.Empty, 80, 44, 280, 18);
			PresetCategoryCaption = NewLabel(PresetGroupBox, "Folder", 10, 68, 70, 18);
			PresetCategoryLabel = NewLabel(PresetGroupBox, string.Empty, 80, 68, 280, 18);
			TranslationImage = new PictureBox();
			TranslationImage.Location = new Point(380, 20);
			TranslationImage.Size = new Size(64, 64);
			TranslationImage.SizeMode = PictureBoxSizeMode.Zoom;
			PresetGroupBox.Controls.Add(PresetHeaderPanel);
			PresetGroupBox.Controls.Add(TranslationImage);
			OutputPage.Controls.Add(DestinationGroupBox);
			OutputPage.Controls.Add(_saveToList);
			OutputPage.Controls.Add(PresetGroupBox);

			// Progress and result
			ProgressHeaderPanel = NewHeader(ProgressPage, out ProgressHeaderLabel, out progressPicture, "Morphing");
			ProgressHeaderPicture = progressPicture;
			ProgressPage.IsFinishPage = true;
			ProgressDescriptionLabel = NewLabel(ProgressPage, "The file is being morphed.", 20, 62, 460, 18);
			ProgressLabel = NewLabel(ProgressPage, string.Empty, 20, 90, 460, 18);
			ProgressBar = new ProgressBar();
			ProgressBar.Location = new Point(20, 112);
			ProgressBar.Size = new Size(400, 20);
			ProgressCaption = NewLabel(ProgressPage, string.Empty, 20, 140, 100, 18);
			ProgressCompleteLabel = NewLabel(ProgressPage, string.Empty, 430, 114, 60, 18);
			ErrorLabel = NewLabel(ProgressPage, string.Empty, 20, 164, 460, 36);
			ErrorLabel.ForeColor = Color.Red;
			ErrorLabel.Visible = false;
			DonePlayButton = new Button();
			DonePlayButton.Text = MorphVOXPro.MyResources.PLAY;
			DonePlayButton.Location = new Point(20, 210);
			DonePlayButton.Size = new Size(90, 24);
			DonePlayButton.Visible = false;
			DonePlayButton.Click += PlaySummaryOnClick;
			NativePlayer = new CheckBox();
			NativePlayer.Text = "Play in the system's player";
			NativePlayer.Location = new Point(130, 212);
			NativePlayer.Size = new Size(250, 20);
			NativePlayer.Visible = false;
			NativePlayer.CheckedChanged += NativePlayer_CheckedChanged;
			ProgressPage.Controls.Add(ProgressBar);
			ProgressPage.Controls.Add(DonePlayButton);
			ProgressPage.Controls.Add(NativePlayer);

			// Page order and page events
			IntroPage.ShowFromNext += ConfigActivity;
			IntroPage.CloseFromNext += delegate { DisableNext(this, EventArgs.Empty); };
			SourcePage.ShowFromNext += UpdateNextButton;
			SourcePage.ShowFromBack += UpdateNextButton;
			NoiseReductionPage.CloseFromNext += PageLeaving;
			NoiseReductionPage.CloseFromBack += PageLeaving;
			NoiseReductionPage.CloseFromCancel += PageCancelling;
			OutputPage.ShowFromNext += TranslationPresetChanged;
			OutputPage.CloseFromNext += PageChanging;
			ProgressPage.ShowFromNext += Complete_Click;
			Wizard.Pages.AddRange(new WizardPage[] { IntroPage, SourcePage, NoiseReductionPage, OutputPage, ProgressPage });
			Wizard.Dock = DockStyle.Fill;

			OpenDialog = new OpenFileDialog();
			OpenDialog.Filter = "Sound files (*.wav;*.ogg)|*.wav;*.ogg|All files (*.*)|*.*";
			SaveAsDialog = new SaveFileDialog();
			PreviewTimer = new System.Windows.Forms.Timer(components);
			PreviewTimer.Interval = 500;
			PreviewTimer.Tick += PreviewTimer_Tick;
			PlaybackTimer = new System.Windows.Forms.Timer(components);
			PlaybackTimer.Interval = 4000;
			PlaybackTimer.Tick += PreviewButtonClick;
			PreviewTimerClose = new System.Windows.Forms.Timer(components);
			PreviewTimerClose.Tick += PreviewTimerClose_Tick;

			ClientSize = new Size(500, 360);
			Controls.Add(Wizard);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Morph a sound file";
		}

		#endregion
	}
}
