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
	public class EX : System.Windows.Forms.Form
	{
		#region Privates

		private JY _pitchShift = null;
		private AY _voiceEffects = null;
		
		private byte[] _playbackWavBuffer = null;

		private System.Threading.Thread _createPreviewThread = null;
		private System.Threading.Thread _loadBufferThread = null;
		private QX _sourceFileHolder = null;
		private QX _previewFileHolder = null;

		private int _audioVolume = 50;					// 0 - 100%
		private bool _prePreviewNoiseReduction = false;

		private int _noiseReductionLevel = 0;			// 0 - 100%
		private bool _enableNoiseReduction = true;
		private bool _performPreRender = false;
		private ZX _noiseReductionAlgorithm = ZX.SY;

		private bool _audioVolumeChanged = false;
		private bool _noiseReductionLevelChanged = false;

		private int _morphWarnings = 0;
		private int _morphTimeouts = 0;

		private DX _volumeLeveler = null;
		private DX _preNrVolumeLeveler = null;
		private DX _postNrVolumeLeveler = null;

		private KS _outputFormat;

		private Thread _transformThread	= null;			// worker bee thread transforms the file

		private BG _workerBee = null;

		private bool _archoringPreviewPlayback = false;

		private WC _suspendNotify;

		private HS _mediaControlManager = null;
		
		internal delegate void CompleteDelegate(bool error);
		private delegate void MorphFileDelegate();
		internal delegate void PreviewEndDelegate(QX holder);

		private System.ComponentModel.IContainer components = null;
		private OA Wizard;
		private XA IntroPage;
		private System.Windows.Forms.Panel IntroPanel;
		private System.Windows.Forms.Label IntroLabel;
		private XA SourcePage;
		private System.Windows.Forms.GroupBox SourceGroupBox;
		private System.Windows.Forms.TextBox _sourcePath;
		private System.Windows.Forms.Button SourceBrowseButton;
		private System.Windows.Forms.Label SourceLabel;
		private System.Windows.Forms.PictureBox SourcePicture;
		private System.Windows.Forms.Panel SourceHeaderPanel;
		private System.Windows.Forms.Label SourceHeaderLabel;
		private XA NoiseReductionPage;
		private XA OutputPage;
		private XA ProgressPage;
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
			Wizard.MY = false;
		}

		private void SourceBrowse_Click(object sender, EventArgs e)
		{
			OpenDialog.InitialDirectory = NC.MY.KS;
			OpenDialog.ShowHelp = true;

			if(DialogResult.OK == OpenDialog.ShowDialog(this))
			{
				_sourcePath.Text = OpenDialog.FileName;
				NC.MY.KS = Path.GetDirectoryName(OpenDialog.FileName);
			}

			if(OpenDialog.FileName.Length > 0)
			{
				if(VG.MY(OpenDialog.FileName))
				{
					if(_sourcePath.Text.Length > 0)
						Wizard.MY = true;
					else
						Wizard.MY = false;
				}
				else
				{
					WO dialog = new WO(MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT, MorphVOXPro.MyResources.UNKNOWN_FILE_FORMAT, 
						MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);

					dialog.ShowDialog(this);
				}
			}
		}

		private void SourcePath_TextChanged(object sender, System.EventArgs e)
		{
			if(_sourcePath.Text.Length > 0)
				Wizard.MY = true;
			else
				Wizard.MY = false;

			ReleasePreviewFile();
		}


		private void UpdateNextButton(object sender, System.EventArgs e)
		{
			if(_sourcePath.Text.Length > 0)
				Wizard.MY = true;
			else
				Wizard.MY = false;
		}

		private void ReleasePreviewFile()
		{
			if(_previewFileHolder != null)
			{
				WX.MY.YY(_previewFileHolder);
				string tempFile = Path.Combine(NC.MY.SS, _previewFileHolder.TempFile);

				try
				{
					File.Delete(tempFile);
				}
				catch
				{
				}

				_previewFileHolder = null;
			}
		}

		private void PageLeaving(object sender, UA e)
		{
			EndPreview();
		}

		private void PageCancelling(object sender, UA e)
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
				QX sourceHolder = WX.MY.MY(sourcePath);

				if(sourceHolder == null)
				{
					sourceHolder = new QX(sourcePath);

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
				QX sourceHolder = state as QX;

				bool cancel = false;

				WX.MY.MY(sourceHolder, 5.0, out cancel, 2);

				this.PreviewEnd.Invoke(sourceHolder);
			}
			catch
			{
			}
		}

		private void RiffLoaderEnd(QX sourceHolder)
		{
			if(this.InvokeRequired)
			{
				PreviewEndDelegate endDelegate = new PreviewEndDelegate(RiffLoaderEnd);
				this.BeginInvoke(endDelegate, new object[] { sourceHolder });
				return;
			}

			CreatePreviewBufferFinish(sourceHolder);
		}

		private void CreatePreviewBufferFinish(QX sourceHolder)
		{
			int bitDepth = sourceHolder.BitDepth;
			int channels = sourceHolder.Channels;
			int length = sourceHolder.MY * 4;

			byte[] bytes = new byte[length];
			string tempFile = Path.Combine(NC.MY.SS, sourceHolder.TempFile);
			_previewFileHolder = sourceHolder;

			using (FileStream rw = new FileStream(tempFile, FileMode.Open, FileAccess.Read))
			{
				int loaded = rw.Read(bytes, 0, length);
				
				if(!_performPreRender)
				{
					if(_volumeLeveler == null)
					{
						_volumeLeveler = new DX(sourceHolder);
						_volumeLeveler.MY += new VX(VolumeLevelProgress);
					}

					if(CheckNoise.Checked)
					{
						if(!_volumeLeveler.Analyzed)
						{
							_volumeLeveler.MY(false, 5.0f);
							_volumeLeveler.MY();
						}

						if(_prePreviewNoiseReduction)
							bytes = _volumeLeveler.YY(_audioVolume, bytes);
                    
						if(_noiseReductionAlgorithm == ZX.MY || _noiseReductionAlgorithm == ZX.SY)
						{
							bytes = _volumeLeveler.MY(_noiseReductionLevel, bytes);
						}

						if(_noiseReductionAlgorithm == ZX.YY || _noiseReductionAlgorithm == ZX.SY)
						{
							HS options = TG.MY(1f, 0f, 0f);
							options.YY = true;
							options.LY = _noiseReductionLevel;

							bool eff = _voiceEffects.MY(bytes, loaded, options, 
								(int) NC.MY.SY, NC.MY.KS, NC.MY.NS);

							_voiceEffects.YY();
							_voiceEffects.MY();
						}

						if(!_prePreviewNoiseReduction)
							bytes = _volumeLeveler.YY(_audioVolume, bytes);

						_volumeLeveler.MY(true, 5.0f);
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
				
				_pitchShift.MY((float) NC.MY.SY, NC.MY.KS, 2);
				_pitchShift.MY(NC.MY.KY, bytes, 1.0, NC.MY.KY);

				PlaybackTimer.Start();
			}
		}

		private void PreviewButtonClick(object sender, EventArgs e)
		{
			if(PreviewCheck.Checked && _playbackWavBuffer != null)
			{
				_pitchShift.MY((float) NC.MY.SY, NC.MY.KS, 2);
				_pitchShift.MY(NC.MY.KY, _playbackWavBuffer, 1.0, NC.MY.KY);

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
			_noiseReductionAlgorithm = (ZX) this.NoiseReductionAlgorithm.SelectedIndex;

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
			Guid presetId = NC.MY.SY;
			PresetItem translationPreset = WU.MY.MY(presetId);

			if(translationPreset != null)
			{
				PresetNameLabel.Text = translationPreset.eaf();

				Folders.Folder folder = CO.MY.MY(FolderType.Voice).GetFolderByID(translationPreset.ParentID);
				
				if(folder != null)
				{
					PresetCategoryLabel.Text = folder.Name;
				}

				TranslationImage.Image = WU.MY.ecx(translationPreset);
			}

			Wizard.MY = _destPath.Text.Length > 0;
		}

		private void OutputConfigure_Click(object sender, System.EventArgs e)
		{
			SaveAsDialog.InitialDirectory = NC.MY.GY;
			SaveAsDialog.FilterIndex = NC.MY.SS;

			XU dialogFilters = new XU();
			SaveAsDialog.Filter = dialogFilters.GetOutputSaveAsFilterList();

			SaveAsDialog.FileName = SJ.MY(76923);
			SaveAsDialog.ShowHelp = true;
			SaveAsDialog.OverwritePrompt = true;
			SaveAsDialog.CreatePrompt = false;

			if(DialogResult.OK == SaveAsDialog.ShowDialog(this))
			{
				NC.MY.GY = Path.GetDirectoryName(SaveAsDialog.FileName);
				NC.MY.SS = SaveAsDialog.FilterIndex;
				_destPath.Text = SaveAsDialog.FileName;

				Wizard.MY = _destPath.Text.Length > 0;

				switch(SaveAsDialog.FilterIndex)
				{
					case 4:
						_outputFormat = KS.eap;
						break;
					case 3:
						_outputFormat = KS.eao;
						break;
					case 2:
						_outputFormat = KS.ean;
						break;
					default : 
						_outputFormat = KS.Wave;
						break;
				}
				string extension2 = NC.MY.JY;

				int selectedIndex = 0;
				_saveToList.Items.Clear();

				IList saveToList = ES.MY(_outputFormat, NC.MY.KS, NC.MY.SY, 2);

				foreach(WS saveTo in saveToList)
				{
					int woof = _saveToList.Items.Add(saveTo.MY);

					if(extension2.CompareTo(saveTo.MY) == 0)
						selectedIndex = woof;
				}

				_saveToList.SelectedIndex = selectedIndex;
			}
		}

		private void Complete_Click(object sender, EventArgs e)
		{
			Wizard.YY = false;
			Wizard.MY = false;

			_morphWarnings = 0;
			_morphTimeouts = 0;

			ErrorLabel.Visible = false;
			DonePlayButton.Visible = false;
			NativePlayer.Visible = false;

			string sourcePath = _sourcePath.Text;

			if(System.IO.File.Exists(sourcePath))
			{
				_enableNoiseReduction = CheckNoise.Checked;

				QX sourceHolder = WX.MY.MY(sourcePath);

				if(sourceHolder == null)
				{
					sourceHolder = new QX(sourcePath);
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
				
					WX.MY.YY(_sourceFileHolder);

					_preNrVolumeLeveler = new DX(_sourceFileHolder);
					_preNrVolumeLeveler.MY +=
						new VX(this.PreNrVolumeLevelProgress);

					_postNrVolumeLeveler = new DX(_sourceFileHolder);
					_postNrVolumeLeveler.MY += 
						new VX(this.PostNrVolumeLevelProgress);

					bool cancel = false;
				
					WX.MY.MY(_sourceFileHolder, -1.0, out cancel, 2);

					++_morphWarnings;

					if(_enableNoiseReduction)
					{
						if(_prePreviewNoiseReduction)
						{
							_sourceFileHolder.AudioVolume = _audioVolume;
							_preNrVolumeLeveler.YY(_audioVolume);
						}

						if(_noiseReductionAlgorithm == ZX.MY || _noiseReductionAlgorithm == ZX.SY)
						{
							_sourceFileHolder.NoiseReduction = true;
							_sourceFileHolder.NoiseReductionStrength = _noiseReductionLevel;
							_sourceFileHolder.PreNRVolume = _prePreviewNoiseReduction;
							_postNrVolumeLeveler.MY(_noiseReductionLevel);
						}

						if(!_prePreviewNoiseReduction)
						{
							_sourceFileHolder.AudioVolume = _audioVolume;
							new DX(_sourceFileHolder);
							_preNrVolumeLeveler.YY(_audioVolume);
						}

						++_morphWarnings;
					}

					_postNrVolumeLeveler.SY(2);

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
				VX progressDelegate = 
					new VX(PostNrVolumeLevelProgress);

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
				VX progressDelegate = 
					new VX(PostNrVolumeLevelProgress);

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

			string bufferFile = Path.Combine(NC.MY.SS, _sourceFileHolder.TempFile);

			if(VG.MY(bufferFile))
			{
				_workerBee = new BG();

				// get settings for engine
				float outputSampleRate = (float) NC.MY.SY;
				int outputChannels = NC.MY.KS;
				int outputBitsPerSample = 2;

				Guid id = NC.MY.SY;

				PresetItem item = WU.MY.MY(id);

				if(item != null)
				{
					string saveTo = (string) _saveToList.SelectedItem;
					NC.MY.JY = saveTo;

					if(_mediaControlManager != null)
					{
						if(_workerBee.MY(bufferFile, _destPath.Text, _mediaControlManager, saveTo, _outputFormat, 
							outputSampleRate, outputChannels, 
							outputBitsPerSample) == true)
						{
							_mediaControlManager.MY = true;

							if(_noiseReductionAlgorithm == ZX.YY || _noiseReductionAlgorithm == ZX.SY)
							{
								_mediaControlManager.YY = true;
								_mediaControlManager.LY = _noiseReductionLevel;
							}
							else
							{
								_mediaControlManager.YY = false;
								_mediaControlManager.LY = 0;
							}

							// get render effects
							List<PostEffect> getEffects = new List<PostEffect>();

							foreach(EffectType morphCapability in Enum.GetValues(typeof(EffectType)))
							{
								PostEffect effect = NC.MY.MY(morphCapability);

								if(effect != null)
								{
									if(effect.On == true)
									{
										getEffects.Add(effect);
									}
								}
							}

							// pass render effects to engine
							_workerBee.MY(getEffects);

							if(this._suspendNotify != null)
							{
								_workerBee.MY(this._suspendNotify);
							}

							if(item.TranslationPreset == true)
							{
								LoadTranslationClips(item);
							}

							++_morphTimeouts;
							_transformThread = new Thread(new ThreadStart(_workerBee.YY));
							_transformThread.Start();
						}
					}
				}				
			}
			else
			{
				ErrorLabel.Text = MorphVOXPro.MyResources.FORMAT_ERROR_NR;
				ErrorLabel.Visible = true;

				Wizard.YY();
			}
		}

		private void LoadTranslationClips(PresetItem item)
		{
			ArrayList translationClips = new ArrayList();
			MU dlog = new MU();
			dlog.Owner = this;

			dlog.MY = WU.MY.ecx(item);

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
						dlog.MY = string.Format(MorphVOXPro.MyResources.LOADING_CLIPS, clipCount, item.TranslationClips.Count);
						dlog.Update();
					}

					++clipCount;

					byte[] bytes = TG.MY(item.PresetFile, file);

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

			_workerBee.MY(item, translationClips);
		}

		private void MorphProgress(object sender, int percent)
		{
			if(this.InvokeRequired)
			{
				SE progressDelegate = new SE(this.MorphProgress);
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
				PE completeDelegate = new PE(this.MorphComplete);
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

			Wizard.MY = false;
			Wizard.YY = false;

			if(Wizard.MY != ProgressPage)
				Wizard.YY();
		}

		private void DestroyTransformThread()
		{
			if(_transformThread != null)
			{
				if(_workerBee != null)
				{
					_workerBee.PY();
				}

				bool killed = _transformThread.Join(500);

				_transformThread = null;

				if(_workerBee != null)
				{
					_workerBee.MY();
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
						if(NC.MY.LY == true)
						{
							int duration;

							if(_outputFormat == KS.UNKNOWN)
								duration = this.GetWaveDuration(_destPath.Text);
							else
								duration = (int) (VG.eev(_destPath.Text) * 1000);
				
							if(NC.MY.HY == true)
							{
								_pitchShift.MY((float) NC.MY.SY, NC.MY.KS, 2);
								_pitchShift.YY(NC.MY.KY, _destPath.Text, 1.0, NC.MY.KY);
							}
							else if(KS.Wave == _outputFormat)
							{
								_pitchShift.MY(this, NC.MY.MY, _destPath.Text, true, 1.0);
							}
							else if(_outputFormat == KS.UNKNOWN)
							{
								_pitchShift.MY(this, NC.MY.MY, _destPath.Text, false, 1.0);
							}

							PreviewTimerClose.Interval = duration + 250;
							PreviewTimerClose.Enabled = true;
							PreviewTimerClose.Start();

							_archoringPreviewPlayback = true;
							DonePlayButton.Text = MorphVOXPro.MyResources.STOP;
						}
						else
						{
							JW.PY(this, _destPath.Text);
						}
					}
				}
			}
		}

		private void PreviewTimerClose_Tick(object sender, EventArgs e)
		{
			if(_archoringPreviewPlayback)
			{
				if(NC.MY.HY == true && _pitchShift.KY() == true)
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
			NC.MY.LY = !this.NativePlayer.Checked;
		}

		private void ConfigActivity(object sender, System.EventArgs e)
		{
			Wizard.YY = false;
			Wizard.MY = true;
		}

		private void PageChanging(object sender, UA e)
		{
		}

		#endregion
	}
}
