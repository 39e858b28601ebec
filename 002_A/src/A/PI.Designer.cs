using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.Folders;

namespace A
{
	public class PI : Form
	{
		#region Fields
		internal event ClipLoadedHandler ClipLoaded;
		private FC morphParameters;
		private AJ additionalSettings;
		private int noiseReductionStrength;
		private int audioVolume;
		private bool volumeBeforeNoiseReduction;
		private bool updatingNoiseReduction;
		private bool updatingVolume;
		private bool skipPreviewProcessing;
		private YC outputFormat;
		private UV volumeProcessor;
		private UV noiseProcessor;
		private Thread previewLoadThread;
		private NV previewClip;
		private NV sourceClip;
		private byte[] previewBuffer;
		private SN player;
		private bool cleanupEnabled;
		private Thread cleanupThread;
		private Thread morphThread;
		private DV fileMorpher;
		private int completedSteps;
		private int totalSteps;
		private UV previewProcessor;
		private bool isPlaying;
		private UC previewNoiseFilter;
		private CV noiseCleanupMode;
		private IContainer components;
		private FS morphButton;
		private TS skinButton1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private TS skinButton2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox sourceFileTextBox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label3;
		private TS skinButton3;
		private TS skinButton4;
		private TS skinButton5;
		private System.Windows.Forms.GroupBox volumeGroupBox;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.RadioButton volumeAfterRadioButton;
		private System.Windows.Forms.RadioButton volumeBeforeRadioButton;
		private System.Windows.Forms.NumericUpDown volumeUpDown;
		private System.Windows.Forms.TrackBar volumeTrackBar;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox bypassCheckBox;
		private System.Windows.Forms.CheckBox previewCheckBox;
		private System.Windows.Forms.CheckBox cleanupCheckBox;
		private System.Windows.Forms.GroupBox noiseReductionGroupBox;
		private System.Windows.Forms.NumericUpDown noiseReductionUpDown;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TrackBar noiseReductionTrackBar;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox outputFileTextBox;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label voiceNameLabel;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.PictureBox voiceImagePictureBox;
		private System.Windows.Forms.ComboBox outputFormatComboBox;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label percentLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label voiceFolderLabel;
		private System.Windows.Forms.CheckBox externalPlayerCheckBox;
		private System.Windows.Forms.Button playButton;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Timer previewRestartTimer;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.Label errorLabel;
		private System.Windows.Forms.Timer playbackTimer;
		private System.Windows.Forms.Timer previewLoopTimer;
		private System.Windows.Forms.ComboBox noiseCleanupComboBox;
		#endregion Fields

		#region Delegates

		private delegate void StartMorphCallback();

		internal delegate void MorphFinishedHandler(bool error);

		internal delegate void ClipLoadedHandler(NV holder);

		#endregion Delegates

		#region Methods

		private void OnDisableMorphButton(object sender, System.EventArgs e)
		{
			morphButton.UN = false;
			return;
		}

		private void OnBrowseSourceClick(object sender, System.EventArgs e)
		{
			openFileDialog.InitialDirectory = MJ.UN.YC;
			openFileDialog.ShowHelp = true;
			if (DialogResult.OK == openFileDialog.ShowDialog(this))
			{
				sourceFileTextBox.Text = openFileDialog.FileName;
				MJ.UN.YC = Path.GetDirectoryName(openFileDialog.FileName);
			}
			if (openFileDialog.FileName.Length > 0)
			{
				if (WV.UN(openFileDialog.FileName))
				{
					if (sourceFileTextBox.Text.Length > 0)
					{
						morphButton.UN = true;
					}
					else
					{
						morphButton.UN = false;
					}
				}
				else
				{
					BL bl = new BL(IP.UNKNOWN_FILE_FORMAT, IP.UNKNOWN_FILE_FORMAT, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
					DialogResult dialogResult = bl.ShowDialog(this);
				}
			}
		}

		private void OnSourceFileCommitted(object sender, System.EventArgs e)
		{
			if (sourceFileTextBox.Text.Length > 0)
			{
				morphButton.UN = true;
			}
			else
			{
				morphButton.UN = false;
			}
			ReleasePreviewClip();
		}

		private void OnSourceFileTextChanged(object sender, System.EventArgs e)
		{
			if (sourceFileTextBox.Text.Length > 0)
			{
				morphButton.UN = true;
				return;
			}
			morphButton.UN = false;
		}

		private void ReleasePreviewClip()
		{
			if (previewClip != null)
			{
				BI.UN.NN(previewClip);
				string path = Path.Combine(MJ.UN.EC, previewClip.TempFile);
				try
				{
					File.Delete(path);
				}
				catch
				{
				}
				previewClip = null;
				previewProcessor = null;
			}
		}

		private void OnPreviewStopped(object sender, XS e)
		{
			StopPreview();
		}

		private void OnPreviewClosed(object sender, XS e)
		{
			StopPreview();
		}

		private void OnPreviewCheckedChanged(object sender, System.EventArgs e)
		{
			if (previewCheckBox.Checked)
			{
				previewCheckBox.Text = IP.STOP_PREVIEW;
				StartPreview();
			}
			else
			{
				previewCheckBox.Text = IP.PREVEW_AUDIO;
				StopPreview();
			}
		}

		private void StartPreview()
		{
			cleanupEnabled = cleanupCheckBox.Checked;
			if (sourceFileTextBox.Text.Length > 0)
			{
				string text = sourceFileTextBox.Text;
				Cursor = Cursors.WaitCursor;
				NV clip = BI.UN.UN(text);
				if (clip == null)
				{
					clip = new NV(text);
					ParameterizedThreadStart start = LoadPreviewClip;
					previewLoadThread = new Thread(start);
					previewLoadThread.Start(clip);
				}
				else
				{
					PlayPreviewClip(clip);
				}
			}
		}

		private void LoadPreviewClip(object state)
		{
			try
			{
				NV clip = state as NV;
				bool eob = false;
				II result = BI.UN.UN(clip, 5.0, out eob, 2);
				ClipLoaded.Invoke(clip);
			}
			catch
			{
				BeginInvoke((MethodInvoker)delegate
				{
					Cursor = Cursors.Default;
					previewCheckBox.Checked = false;
				});
			}
		}

		private void OnPreviewClipLoaded(NV clip)
		{
			if (InvokeRequired)
			{
				ClipLoadedHandler method = OnPreviewClipLoaded;
				BeginInvoke(method, new object[]{clip});
			}
			else
			{
				PlayPreviewClip(clip);
			}
		}

		private void PlayPreviewClip(NV clip)
		{
			int bitDepth = clip.BitDepth;
			int channels = clip.Channels;
			int bufferSize = clip.UN * 4;
			byte[] array = new byte[bufferSize];
			string path = Path.Combine(MJ.UN.EC, clip.TempFile);
			previewClip = clip;
			using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				int bytesRead = fileStream.Read(array, 0, bufferSize);
				if (!skipPreviewProcessing)
				{
					if (previewProcessor == null)
					{
						previewProcessor = new UV(clip);
						previewProcessor.UN += this.OnPreviewProgress;
					}
					if (cleanupCheckBox.Checked)
					{
						if (!previewProcessor.Analyzed)
						{
							previewProcessor.UN(false, 5f);
							previewProcessor.UN();
						}
						if (volumeBeforeNoiseReduction)
						{
							array = previewProcessor.NN(audioVolume, array);
						}
						if (noiseCleanupMode == CV.UN || noiseCleanupMode == CV.CN)
						{
							array = previewProcessor.UN(noiseReductionStrength, array);
						}
						if (noiseCleanupMode == CV.NN || noiseCleanupMode == CV.CN)
						{
							FC filterSettings = VV.UN(1f, 0f, 0f);
							filterSettings.NN = true;
							filterSettings.XN = noiseReductionStrength;
							bool filtered = previewNoiseFilter.UN(array, bytesRead, filterSettings, clip.SampleRate, clip.BitDepth, clip.Channels);
							previewNoiseFilter.NN();
							previewNoiseFilter.UN();
						}
						if (!volumeBeforeNoiseReduction)
						{
							array = previewProcessor.NN(audioVolume, array);
						}
						previewProcessor.UN(true, 5f);
					}
				}
				fileStream.Close();
			}
			Cursor = Cursors.Default;
			if (array.Length != 0)
			{
				previewBuffer = new byte[array.Length];
				for (int i = 0; i < array.Length; i++)
				{
					previewBuffer[i] = array[i];
				}
				player.UN(MJ.UN.EN, array, 1.0, MJ.UN.EN);
				previewLoopTimer.Start();
			}
		}

		private void OnPreviewLoopTick(object sender, System.EventArgs e)
		{
			if (previewCheckBox.Checked && previewBuffer != null)
			{
				player.UN(MJ.UN.EN, previewBuffer, 1.0, MJ.UN.EN);
				previewLoopTimer.Start();
			}
		}

		private void OnPreviewProgress(int percent, string message)
		{
		}

		private void StopPreview()
		{
			Cursor = Cursors.Default;
			previewRestartTimer.Stop();
			previewLoopTimer.Stop();
			previewBuffer = null;
			player.ZN();
		}

		private void OnNoiseCleanupModeChanged(object sender, System.EventArgs e)
		{
			noiseCleanupMode = (CV)noiseCleanupComboBox.SelectedIndex;
			if (previewCheckBox.Checked)
			{
				previewLoopTimer.Stop();
				previewRestartTimer.Stop();
				previewRestartTimer.Enabled = false;
				previewRestartTimer.Enabled = true;
				previewRestartTimer.Start();
			}
		}

		private void OnCleanupCheckedChanged(object sender, System.EventArgs e)
		{
			noiseReductionGroupBox.Enabled = cleanupCheckBox.Checked;
			volumeGroupBox.Enabled = cleanupCheckBox.Checked;
			noiseCleanupComboBox.Enabled = cleanupCheckBox.Checked;
			if (previewCheckBox.Checked)
			{
				StopPreview();
				StartPreview();
			}
		}

		private void OnNoiseReductionScroll(object sender, System.EventArgs e)
		{
			noiseReductionUpDown.Value = noiseReductionTrackBar.Value;
		}

		private void OnNoiseReductionValueChanged(object sender, System.EventArgs e)
		{
			if (!updatingNoiseReduction)
			{
				updatingNoiseReduction = true;
				noiseReductionTrackBar.Value = (int)noiseReductionUpDown.Value;
				noiseReductionStrength = (int)noiseReductionUpDown.Value;
				if (previewCheckBox.Checked)
				{
					previewLoopTimer.Stop();
					previewRestartTimer.Stop();
					previewRestartTimer.Enabled = false;
					previewRestartTimer.Enabled = true;
					previewRestartTimer.Start();
				}
				updatingNoiseReduction = false;
			}
		}

		private void OnVolumeScroll(object sender, System.EventArgs e)
		{
			volumeUpDown.Value = volumeTrackBar.Value;
		}

		private void OnVolumeValueChanged(object sender, System.EventArgs e)
		{
			if (!updatingVolume)
			{
				updatingVolume = true;
				volumeTrackBar.Value = (int)volumeUpDown.Value;
				audioVolume = (int)volumeUpDown.Value;
				if (previewCheckBox.Checked)
				{
					previewLoopTimer.Stop();
					previewRestartTimer.Stop();
					previewRestartTimer.Enabled = false;
					previewRestartTimer.Enabled = true;
					previewRestartTimer.Start();
				}
				updatingVolume = false;
			}
		}

		private void OnVolumeOrderChanged(object sender, System.EventArgs e)
		{
			volumeBeforeNoiseReduction = volumeBeforeRadioButton.Checked;
			if (previewCheckBox.Checked)
			{
				previewLoopTimer.Stop();
				previewRestartTimer.Stop();
				previewRestartTimer.Enabled = false;
				previewRestartTimer.Enabled = true;
				previewRestartTimer.Start();
			}
		}

		private void OnBypassCheckedChanged(object sender, System.EventArgs e)
		{
			skipPreviewProcessing = bypassCheckBox.Checked;
			if (previewCheckBox.Checked)
			{
				previewLoopTimer.Stop();
				previewRestartTimer.Stop();
				previewRestartTimer.Enabled = false;
				previewRestartTimer.Enabled = true;
				previewRestartTimer.Start();
			}
		}

		private void OnPreviewRestartTick(object sender, System.EventArgs e)
		{
			previewRestartTimer.Stop();
			previewRestartTimer.Enabled = false;
			if (previewCheckBox.Checked)
			{
				StopPreview();
				StartPreview();
			}
		}

		private void OnSelectedVoiceChanged(object sender, System.EventArgs e)
		{
			Guid offsetClip = MJ.UN.CN;
			PresetItem presetItem = JH.UN.UN(offsetClip);
			if (presetItem != null)
			{
				voiceNameLabel.Text = presetItem.ecs();
				Folder folderByID = IL.UN.UN(FolderType.Voice).GetFolderByID(presetItem.ParentID);
				if (folderByID != null)
				{
					voiceFolderLabel.Text = folderByID.Name;
				}
				voiceImagePictureBox.Image = JH.UN.efj(presetItem);
			}
			NV clip = BI.UN.UN(sourceFileTextBox.Text);
			if (clip == null)
			{
				clip = new NV(sourceFileTextBox.Text);
			}
			sourceClip = clip;
			morphButton.UN = outputFileTextBox.Text.Length > 0;
		}

		private void OnSaveAsClick(object sender, System.EventArgs e)
		{
			saveFileDialog.InitialDirectory = MJ.UN.DN;
			saveFileDialog.FilterIndex = MJ.UN.EC;
			VH filterProvider = new VH();
			saveFileDialog.Filter = filterProvider.GetOutputSaveAsFilterList();
			saveFileDialog.FileName = KD.UN(79430);
			saveFileDialog.ShowHelp = true;
			saveFileDialog.OverwritePrompt = true;
			saveFileDialog.CreatePrompt = false;
			if (DialogResult.OK == saveFileDialog.ShowDialog(this))
			{
				MJ.UN.DN = Path.GetDirectoryName(saveFileDialog.FileName);
				MJ.UN.EC = saveFileDialog.FilterIndex;
				outputFileTextBox.Text = saveFileDialog.FileName;
				morphButton.UN = outputFileTextBox.Text.Length > 0;
				switch (saveFileDialog.FilterIndex)
				{
				case 4:
					outputFormat = YC.MN;
					break;
				case 3:
					outputFormat = YC.EN;
					break;
				case 2:
					outputFormat = YC.CN;
					break;
				default:
					outputFormat = YC.NN;
					break;
				}
				string lastFormat = MJ.UN.WN;
				int selectedIndex = 0;
				outputFormatComboBox.Items.Clear();
				foreach (TC current in XC.UN(outputFormat, sourceClip.BitDepth, sourceClip.SampleRate, sourceClip.Channels))
				{
					int index = outputFormatComboBox.Items.Add(current.UN);
					if (lastFormat.CompareTo(current.UN) == 0)
					{
						selectedIndex = index;
					}
				}
				outputFormatComboBox.SelectedIndex = selectedIndex;
			}
		}

		private void OnMorphClick(object sender, System.EventArgs e)
		{
			morphButton.NN = false;
			morphButton.UN = false;
			completedSteps = 0;
			totalSteps = 0;
			errorLabel.Visible = false;
			playButton.Visible = false;
			externalPlayerCheckBox.Visible = false;
			string text = sourceFileTextBox.Text;
			if (File.Exists(text))
			{
				cleanupEnabled = cleanupCheckBox.Checked;
				NV clip = BI.UN.UN(text);
				if (clip == null)
				{
					clip = new NV(text);
				}
				sourceClip = clip;
				cleanupThread = new System.Threading.Thread(PrepareSourceClip);
				cleanupThread.Start();
			}
		}

		private void PrepareSourceClip()
		{
			try
			{
				totalSteps++;
				if (sourceClip != null)
				{
					sourceClip.Channels = 2;
					BI.UN.NN(sourceClip);
					volumeProcessor = new UV(sourceClip);
					volumeProcessor.UN += OnVolumeProgress;
					noiseProcessor = new UV(sourceClip);
					noiseProcessor.UN += OnNoiseProgress;
					bool eob = false;
					II result = BI.UN.UN(sourceClip, -1.0, out eob, 2);
					completedSteps++;
					if (cleanupEnabled)
					{
						if (volumeBeforeNoiseReduction)
						{
							sourceClip.AudioVolume = audioVolume;
							volumeProcessor.NN(audioVolume);
						}
						if (noiseCleanupMode == CV.UN || noiseCleanupMode == CV.CN)
						{
							sourceClip.NoiseReduction = true;
							sourceClip.NoiseReductionStrength = noiseReductionStrength;
							sourceClip.PreNRVolume = volumeBeforeNoiseReduction;
							noiseProcessor.UN(noiseReductionStrength);
						}
						if (!volumeBeforeNoiseReduction)
						{
							sourceClip.AudioVolume = audioVolume;
							new UV(sourceClip);
							volumeProcessor.NN(audioVolume);
						}
						completedSteps++;
					}
					noiseProcessor.CN(2);
					StartMorph();
				}
			}
			catch (Exception ex)
			{
				string message = ex.Message;
				BeginInvoke((MethodInvoker)delegate
				{
					errorLabel.Text = message;
					errorLabel.Visible = true;
					statusLabel.Text = IP.MORPHING_INCOMPLETE;
					morphButton.UN = true;
				});
			}
		}

		private void OnVolumeProgress(int percent, string message)
		{
			if (this.InvokeRequired)
			{
				SI method = OnNoiseProgress;
				this.BeginInvoke(method, percent, message);
				return;
			}
			statusLabel.Text = message;
			progressBar.Value = percent;
			percentLabel.Text = String.Format(KD.UN(79461), percent);
		}

		private void OnNoiseProgress(int percent, string message)
		{
			if (this.InvokeRequired)
			{
				SI method = OnNoiseProgress;
				this.BeginInvoke(method, percent, message);
				return;
			}
			statusLabel.Text = message;
			progressBar.Value = percent;
			percentLabel.Text = String.Format(KD.UN(79461), percent);
		}

		private void StartMorph()
		{
			if (this.InvokeRequired)
			{
				StartMorphCallback method = StartMorph;
				this.BeginInvoke(method, new object[] {  });
				return;
			}
			string text = Path.Combine(MJ.UN.EC, sourceClip.TempFile);
			if (WV.UN(text))
			{
				fileMorpher = new DV();
				float requestedSampleRate = 44100f;
				int requestedBitsPerSample = 16;
				int requestedChannels = 2;
				Guid offsetClip = MJ.UN.CN;
				PresetItem presetItem = JH.UN.UN(offsetClip);
				if (presetItem != null)
				{
					string selectedOutputFile = (string)outputFormatComboBox.SelectedItem;
					MJ.UN.WN = selectedOutputFile;
					if (morphParameters != null)
					{
						if (fileMorpher.UN(text, outputFileTextBox.Text, morphParameters, selectedOutputFile, outputFormat, requestedSampleRate, requestedBitsPerSample, requestedChannels))
						{
							morphParameters.AN = MJ.UN.UC;
							morphParameters.UN = MJ.UN.CC;
							morphParameters.XN = MJ.UN.NC;
							morphParameters.NN = MJ.UN.MC;
							morphParameters.CN = MJ.UN.EC;
							if (noiseCleanupMode == CV.NN || noiseCleanupMode == CV.CN)
							{
								morphParameters.NN = true;
								morphParameters.XN = noiseReductionStrength;
							}
							else
							{
								morphParameters.NN = false;
								morphParameters.XN = 0;
							}
							List<PostEffect> list = new List<PostEffect>();
							IEnumerator enumerator = Enum.GetValues(typeof(EffectType)).GetEnumerator();
							try
							{
								while (enumerator.MoveNext())
								{
									EffectType type = (EffectType)enumerator.Current;
									ZalriDor.MorphGlue.PostEffect postEffect = MJ.UN.UN(type);
									if (postEffect != null && postEffect.On)
									{
										list.Add(postEffect);
									}
								}
							}
							finally
							{
								IDisposable disposable = enumerator as IDisposable;
								if (disposable != null)
								{
									disposable.Dispose();
								}
							}
							fileMorpher.UN(list);
							if (additionalSettings != null)
							{
								fileMorpher.UN(additionalSettings);
							}
							if (presetItem.TranslationPreset)
							{
								LoadTranslationClips(presetItem);
							}
							totalSteps++;
							morphThread = new Thread(fileMorpher.NN);
							morphThread.Start();
							return;
						}
					}
				}
				errorLabel.Text = IP.MORPHING_INCOMPLETE;
				errorLabel.Visible = true;
				morphButton.NN();
			}
			else
			{
				errorLabel.Text = IP.FORMAT_ERROR_NR;
				errorLabel.Visible = true;
				morphButton.NN();
			}
		}

		private void LoadTranslationClips(PresetItem preset)
		{
			ArrayList arrayList = new ArrayList();
			NH loadingForm = new NH();
			loadingForm.Owner = this;
			loadingForm.UN = JH.UN.efj(preset);
			bool showProgress = preset.TranslationPreset;
			if (showProgress)
			{
				loadingForm.Show();
				loadingForm.Update();
			}
			if (preset.TranslationPreset)
			{
				int count = 0;
				foreach (string text in preset.TranslationClips)
				{
					if (showProgress)
					{
						loadingForm.UN = string.Format(IP.LOADING_CLIPS, count, preset.TranslationClips.Count);
						loadingForm.Update();
					}
					count++;
					byte[] array = VV.UN(preset.PresetFile, text);
					if (array != null && array.Length != 0)
					{
						int index = arrayList.Add(array);
					}
				}
			}
			loadingForm.Close();
			fileMorpher.UN(preset, arrayList);
		}

		private void OnMorphProgress(object sender, int percent)
		{
			if (this.InvokeRequired)
			{
				WR method = OnMorphProgress;
				IAsyncResult asyncResult = this.BeginInvoke(method, new object[]{sender, percent});
				return;
			}
			progressBar.Value = Math.Min(100, Math.Max(0, percent));
			statusLabel.Text = IP.MORPHING_FILE;
			percentLabel.Text = String.Format(IP.PERCENT_COMPLETE, percent);
		}

		private void OnMorphCompleted(object sender, bool error, string message)
		{
			if (this.InvokeRequired)
			{
				SR method = OnMorphCompleted;
				this.BeginInvoke(method, new object[]{sender, error, message});
				return;
			}
			StopWorkerThreads();
			if (error)
			{
				errorLabel.Text = message;
				errorLabel.Visible = true;
				playButton.Visible = false;
				externalPlayerCheckBox.Visible = false;
				statusLabel.Text = IP.MORPHING_INCOMPLETE;
			}
			else
			{
				errorLabel.Visible = false;
				playButton.Visible = true;
				externalPlayerCheckBox.Visible = true;
				statusLabel.Text = IP.MORPHING_COMPLETE;
			}
			morphButton.UN = false;
			morphButton.NN = false;
			if ((object)morphButton.UN != skinButton5)
			{
				morphButton.NN();
			}
		}

		private void StopWorkerThreads()
		{
			if (morphThread != null)
			{
				if (fileMorpher != null)
				{
					fileMorpher.MN();
				}
				bool morphJoined = morphThread.Join(500);
				morphThread = null;
				if (fileMorpher != null)
				{
					fileMorpher.UN();
					fileMorpher = null;
				}
			}
			if (cleanupThread != null)
			{
				bool cleanupJoined = cleanupThread.Join(500);
				cleanupThread = null;
			}
		}

		private void OnPlayClick(object sender, System.EventArgs e)
		{
			if (isPlaying)
			{
				isPlaying = false;
				playbackTimer.Stop();
				playbackTimer.Enabled = false;
				player.ZN();
				playButton.Text = IP.PLAY;
				return;
			}
			if (outputFileTextBox.Text.Length > 0 && File.Exists(outputFileTextBox.Text))
			{
				if (MJ.UN.XN)
				{
					int duration;
					if (outputFormat == YC.UN)
					{
						duration = GetWaveDurationMilliseconds(outputFileTextBox.Text);
					}
					else
					{
						duration = (int)(WV.ehj(outputFileTextBox.Text) * 1000f);
					}
					if (MJ.UN.AN)
					{
						player.NN(MJ.UN.EN, outputFileTextBox.Text, 1.0, MJ.UN.EN);
					}
					else if (YC.NN == outputFormat)
					{
						player.UN(this, MJ.UN.UN, outputFileTextBox.Text, true, 1.0);
					}
					else if (outputFormat == YC.UN)
					{
						player.UN(this, MJ.UN.UN, outputFileTextBox.Text, false, 1.0);
					}
					playbackTimer.Interval = duration + 250;
					playbackTimer.Enabled = true;
					playbackTimer.Start();
					isPlaying = true;
					playButton.Text = IP.STOP;
					return;
				}
				IF.MN(this, outputFileTextBox.Text);
			}
		}

		private int GetWaveDurationMilliseconds(string filePath)
		{
			int result = 0;
			string fileName = Path.GetFileName(filePath);
			DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(filePath));
			FileInfo[] files = directoryInfo.GetFiles();
			FileInfo[] array = files;
			for (int i = 0; i < array.Length; i++)
			{
				FileInfo fileInfo = array[i];
				if (String.Compare(fileInfo.Name, fileName, true) == 0)
				{
					result = (int)((fileInfo.Length - 44L) / 4.0 / 44.1);
					break;
				}
			}
			return result;
		}

		private void OnPlaybackTimerTick(object sender, System.EventArgs e)
		{
			if (isPlaying)
			{
				if (MJ.UN.AN && player.RN())
				{
					playbackTimer.Interval = 1000;
					playbackTimer.Start();
				}
				else
				{
					player.ZN();
					isPlaying = false;
				}
			}
			if (!isPlaying)
			{
				playbackTimer.Stop();
				playbackTimer.Enabled = false;
				playButton.Text = IP.PLAY;
			}
		}

		private void OnExternalPlayerCheckedChanged(object sender, System.EventArgs e)
		{
			MJ.UN.XN = !externalPlayerCheckBox.Checked;
		}

		private void OnEnableMorphButton(object sender, System.EventArgs e)
		{
			morphButton.NN = false;
			morphButton.UN = true;
		}

		private void OnPlayerEvent(object sender, XS e)
		{
		}

		#endregion Methods
	}
}
