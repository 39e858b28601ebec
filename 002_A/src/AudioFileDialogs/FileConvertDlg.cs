/*
 * Takes a source audio file and a destination path, builds a FileConverter from them plus the
 * injected encoder settings, clip list, player and VST info, and runs its method_0 on a worker
 * thread. Transform, ClipData, Player and VstInformation must be set before OK or Play is pressed,
 * because btnOK_Click and btnPlay_Click use those fields without checks. Progress and completion
 * come back through two application-wide events that are subscribed in the constructor and removed
 * in Dispose, and both handlers move themselves onto the UI thread. While mThread is non-null a
 * conversion is running and the OK button acts as abort, until OnDone clears the thread through
 * CleanupThread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using ZalriDor.VoiceMorph;
using PresetDialogs;
using AudioFileDialogs;
using ns22;
using Dialogs;
using ns12;
using ns8;

namespace AudioFileDialogs
{
	/// <summary>
	/// Summary description for FileConvertDlg.
	/// </summary>
	public class FileConvertDlg : System.Windows.Forms.Form
	{
		#region Member Variables

		private ns8.AudioEncoderSettings mTransform;
		private ArrayList mASPList;
		private FileConverter mFileConvert;
		/// <summary>
		/// Non-null only while a conversion runs; btnOK_Click uses it to choose between starting a
		/// conversion and aborting one.
		/// </summary>
		private Thread mThread;
		/// <summary>
		/// Set from the save dialog's filter index in btnDstBrowse_Click; it chooses the presets
		/// offered, the encoder format and which playback path btnPlay_Click takes.
		/// </summary>
		private OutputFormat mFileType;
		/// <summary>
		/// Set when playback starts, and cleared by btnPlay_Click, timer1_Tick or closing the form;
		/// timer1_Tick keys off it.
		/// </summary>
		private bool mPlaying;
		private PresetItem mPresetItem;
		private ns8.AudioEngine mPlayer;
		private Dialogs.VstHostInfo mVstInfo;
		private System.Windows.Forms.Button btnSrcBrowse;
		private System.Windows.Forms.Button btnDstBrowse;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.OpenFileDialog openFileDialogSrc;
		private System.Windows.Forms.SaveFileDialog saveFileDialogDst;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnPlay;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.CheckBox chkLaunchPlayer;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox comboPreset;
		private System.Windows.Forms.Label lblSrcFile;
		private System.Windows.Forms.Label lblDstFile;
		
		private System.ComponentModel.IContainer components;
		#endregion // Member Variables

		#region Construction and Destruction

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sourceFile">source file path (optional)</param>
		public FileConvertDlg(String sourceFile, PresetItem presetItem)
		{
			InitializeComponent();
			mThread = null;

			// These handlers can be raised on any thread, so OnProgress and OnDone re-post
			// themselves with BeginInvoke; Dispose removes them with new delegates, which works
			// because delegate equality compares target and method.
			AppEvents.GClass82_0.Event_12 += new Dialogs.ProgressHandler(OnProgress);
			AppEvents.GClass82_0.Event_13 += new Dialogs.StatusHandler(OnDone);

			this.progressBar1.Maximum = 100;
			this.progressBar1.Minimum = 0;
			this.progressBar1.Step = 10;

			// sourceFile must not be null; an empty string leaves the label as the resources set
			// it.
			if (sourceFile.Length > 0) {
				this.lblSrcFile.Text = sourceFile;
			}

			mPresetItem = presetItem;
			mFileType = OutputFormat.const_1;
			mPlaying = false;

			// set window title to the real time voice changer name.
			this.Text = this.Text + " - " + presetItem.GetLocalizedName();

			// The checkbox shows the inverse of the stored flag Boolean_6, which
			// chkLaunchPlayer_CheckedChanged writes back inverted; when the flag is false,
			// btnPlay_Click opens the file externally.
			chkLaunchPlayer.Checked = !AppSettings2.GClass74_0.Boolean_6;

			// This single placeholder entry stays until a destination is chosen, when
			// btnDstBrowse_Click replaces it with the presets for that format.
			this.comboPreset.Items.Add(ZalriDor.VoiceMorph.Properties.Resources.CVTFILE_ADDDST);
			this.comboPreset.SelectedIndex = 0;


		}


		//
		// Accessors for Filter info structures
		//
		public AudioEncoderSettings Transform
		{
			set { mTransform = value; }
		}

		public ArrayList ClipData
		{
			set { mASPList = value; }
		}

		public ns8.AudioEngine Player
		{
			set { mPlayer = value; }
		}

		public Dialogs.VstHostInfo VstInformation
		{
			set { mVstInfo = value; }
		}

		/// <summary>
		/// Cleanup any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Any running conversion is stopped and joined first; CleanupThread does nothing when
			// no thread exists.
			CleanupThread();

			AppEvents.GClass82_0.Event_12 -= new Dialogs.ProgressHandler(OnProgress);
			AppEvents.GClass82_0.Event_13 -= new Dialogs.StatusHandler(OnDone);

			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		#endregion Construction and Destruction

		#region UI Elements

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container ();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileConvertDlg));
			this.btnSrcBrowse = new System.Windows.Forms.Button ();
			this.btnDstBrowse = new System.Windows.Forms.Button ();
			this.label1 = new System.Windows.Forms.Label ();
			this.btnCancel = new System.Windows.Forms.Button ();
			this.btnOK = new System.Windows.Forms.Button ();
			this.label2 = new System.Windows.Forms.Label ();
			this.label3 = new System.Windows.Forms.Label ();
			this.label4 = new System.Windows.Forms.Label ();
			this.openFileDialogSrc = new System.Windows.Forms.OpenFileDialog ();
			this.saveFileDialogDst = new System.Windows.Forms.SaveFileDialog ();
			this.progressBar1 = new System.Windows.Forms.ProgressBar ();
			this.lblStatus = new System.Windows.Forms.Label ();
			this.btnPlay = new System.Windows.Forms.Button ();
			this.pictureBox1 = new System.Windows.Forms.PictureBox ();
			this.timer1 = new System.Windows.Forms.Timer (this.components);
			this.chkLaunchPlayer = new System.Windows.Forms.CheckBox ();
			this.label5 = new System.Windows.Forms.Label ();
			this.comboPreset = new System.Windows.Forms.ComboBox ();
			this.lblSrcFile = new System.Windows.Forms.Label ();
			this.lblDstFile = new System.Windows.Forms.Label ();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit ();
			this.SuspendLayout ();
			// 
			// btnSrcBrowse
			// 
			this.btnSrcBrowse.AccessibleDescription = null;
			this.btnSrcBrowse.AccessibleName = null;
			resources.ApplyResources (this.btnSrcBrowse, "btnSrcBrowse");
			this.btnSrcBrowse.BackgroundImage = null;
			this.btnSrcBrowse.Font = null;
			this.btnSrcBrowse.Name = "btnSrcBrowse";
			this.btnSrcBrowse.Click += new System.EventHandler (this.btnSrcBrowse_Click);
			// 
			// btnDstBrowse
			// 
			this.btnDstBrowse.AccessibleDescription = null;
			this.btnDstBrowse.AccessibleName = null;
			resources.ApplyResources (this.btnDstBrowse, "btnDstBrowse");
			this.btnDstBrowse.BackgroundImage = null;
			this.btnDstBrowse.Font = null;
			this.btnDstBrowse.Name = "btnDstBrowse";
			this.btnDstBrowse.Click += new System.EventHandler (this.btnDstBrowse_Click);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources (this.label1, "label1");
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Name = "label1";
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources (this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			resources.ApplyResources (this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.Font = null;
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler (this.btnOK_Click);
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources (this.label2, "label2");
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Name = "label2";
			// 
			// label3
			// 
			this.label3.AccessibleDescription = null;
			this.label3.AccessibleName = null;
			resources.ApplyResources (this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			this.label4.AccessibleDescription = null;
			this.label4.AccessibleName = null;
			resources.ApplyResources (this.label4, "label4");
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label4.Name = "label4";
			// 
			// openFileDialogSrc
			// 
			resources.ApplyResources (this.openFileDialogSrc, "openFileDialogSrc");
			// 
			// saveFileDialogDst
			// 
			resources.ApplyResources (this.saveFileDialogDst, "saveFileDialogDst");
			// 
			// progressBar1
			// 
			this.progressBar1.AccessibleDescription = null;
			this.progressBar1.AccessibleName = null;
			resources.ApplyResources (this.progressBar1, "progressBar1");
			this.progressBar1.BackgroundImage = null;
			this.progressBar1.Font = null;
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// lblStatus
			// 
			this.lblStatus.AccessibleDescription = null;
			this.lblStatus.AccessibleName = null;
			resources.ApplyResources (this.lblStatus, "lblStatus");
			this.lblStatus.Name = "lblStatus";
			// 
			// btnPlay
			// 
			this.btnPlay.AccessibleDescription = null;
			this.btnPlay.AccessibleName = null;
			resources.ApplyResources (this.btnPlay, "btnPlay");
			this.btnPlay.BackgroundImage = null;
			this.btnPlay.Font = null;
			this.btnPlay.Name = "btnPlay";
			this.btnPlay.Click += new System.EventHandler (this.btnPlay_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.AccessibleDescription = null;
			this.pictureBox1.AccessibleName = null;
			resources.ApplyResources (this.pictureBox1, "pictureBox1");
			this.pictureBox1.BackgroundImage = null;
			this.pictureBox1.Font = null;
			this.pictureBox1.ImageLocation = null;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler (this.timer1_Tick);
			// 
			// chkLaunchPlayer
			// 
			resources.ApplyResources (this.chkLaunchPlayer, "chkLaunchPlayer");
			this.chkLaunchPlayer.BackgroundImage = null;
			this.chkLaunchPlayer.Font = null;
			this.chkLaunchPlayer.MinimumSize = new System.Drawing.Size (115, 18);
			this.chkLaunchPlayer.Name = "chkLaunchPlayer";
			this.chkLaunchPlayer.UseVisualStyleBackColor = true;
			this.chkLaunchPlayer.CheckedChanged += new System.EventHandler (this.chkLaunchPlayer_CheckedChanged);
			// 
			// label5
			// 
			this.label5.AccessibleDescription = null;
			this.label5.AccessibleName = null;
			resources.ApplyResources (this.label5, "label5");
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label5.Name = "label5";
			// 
			// comboPreset
			// 
			this.comboPreset.AccessibleDescription = null;
			this.comboPreset.AccessibleName = null;
			resources.ApplyResources (this.comboPreset, "comboPreset");
			this.comboPreset.BackgroundImage = null;
			this.comboPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboPreset.DropDownWidth = 350;
			this.comboPreset.Font = null;
			this.comboPreset.FormattingEnabled = true;
			this.comboPreset.Name = "comboPreset";
			// 
			// lblSrcFile
			// 
			this.lblSrcFile.AccessibleDescription = null;
			this.lblSrcFile.AccessibleName = null;
			resources.ApplyResources (this.lblSrcFile, "lblSrcFile");
			this.lblSrcFile.Font = null;
			this.lblSrcFile.Name = "lblSrcFile";
			// 
			// lblDstFile
			// 
			this.lblDstFile.AccessibleDescription = null;
			this.lblDstFile.AccessibleName = null;
			resources.ApplyResources (this.lblDstFile, "lblDstFile");
			this.lblDstFile.Font = null;
			this.lblDstFile.Name = "lblDstFile";
			// 
			// FileConvertDlg
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources (this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add (this.lblDstFile);
			this.Controls.Add (this.lblSrcFile);
			this.Controls.Add (this.comboPreset);
			this.Controls.Add (this.label5);
			this.Controls.Add (this.chkLaunchPlayer);
			this.Controls.Add (this.pictureBox1);
			this.Controls.Add (this.btnPlay);
			this.Controls.Add (this.lblStatus);
			this.Controls.Add (this.progressBar1);
			this.Controls.Add (this.label4);
			this.Controls.Add (this.label3);
			this.Controls.Add (this.label2);
			this.Controls.Add (this.btnOK);
			this.Controls.Add (this.btnCancel);
			this.Controls.Add (this.label1);
			this.Controls.Add (this.btnDstBrowse);
			this.Controls.Add (this.btnSrcBrowse);
			this.Font = null;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FileConvertDlg";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler (this.FileConvertDlg_FormClosing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler (this.FileConvertDlg_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit ();
			this.ResumeLayout (false);
			this.PerformLayout ();
			Loader.ResourceLoader.load_resources(this);
		}

		#endregion // UI Elements



		private void btnSrcBrowse_Click(object sender, System.EventArgs e)
		{
			// The last folder and filter index are restored from settings and saved back, so the
			// dialog reopens where the user left it.
			openFileDialogSrc.InitialDirectory = AppSettings2.GClass74_0.String_20;
			openFileDialogSrc.FilterIndex = AppSettings2.GClass74_0.Int32_17;
			OpenFilterBuilder glo = new OpenFilterBuilder();
			openFileDialogSrc.Filter = glo.GetOpenFilterList();						

			if (System.Windows.Forms.DialogResult.OK == openFileDialogSrc.ShowDialog(this))
			{
				AppSettings2.GClass74_0.String_20 = Path.GetDirectoryName(openFileDialogSrc.FileName);
				AppSettings2.GClass74_0.Int32_17 = openFileDialogSrc.FilterIndex;

				// Folder and filter are stored even if AudioFileUtil.smethod_0 then rejects the
				// file, and a rejected file leaves the previous source unchanged.
				if (false == AudioFileUtil.smethod_0(openFileDialogSrc.FileName))
				{
					System.Windows.Forms.MessageBox.Show (ZalriDor.VoiceMorph.Properties.Resources.FILETYPE_ERROR_TEXT, 
						ZalriDor.VoiceMorph.Properties.Resources.FILETYPE_ERROR_TITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return;
				}

				this.lblSrcFile.Text = openFileDialogSrc.FileName;
				// OK is enabled only once both labels hold a path, and choosing a new source hides
				// the play controls left from an earlier result.
				btnOK.Enabled = (lblDstFile.Text.Length > 0);

				btnPlay.Visible = false;
				chkLaunchPlayer.Visible =  false;

				this.progressBar1.Visible = false;
				this.lblStatus.Text = string.Empty;
			}			
		}

		private void btnDstBrowse_Click(object sender, System.EventArgs e)
		{
			saveFileDialogDst.InitialDirectory = AppSettings2.GClass74_0.String_21;
			saveFileDialogDst.FilterIndex = AppSettings2.GClass74_0.Int32_18;
			OpenFilterBuilder glo = new OpenFilterBuilder();
			saveFileDialogDst.Filter = glo.GetOutputSaveAsFilterList();						
			saveFileDialogDst.FileName = "FileMorphOutput";

			if (System.Windows.Forms.DialogResult.OK != saveFileDialogDst.ShowDialog(this))
			{
				return;
			}

			AppSettings2.GClass74_0.String_21 = Path.GetDirectoryName(saveFileDialogDst.FileName);
			AppSettings2.GClass74_0.Int32_18 = saveFileDialogDst.FilterIndex;

			lblDstFile.Text = saveFileDialogDst.FileName;

			// As with the source, OK needs both paths, and the old result's play controls and
			// progress are hidden.
			btnOK.Enabled = (lblSrcFile.Text.Length > 0);
			btnPlay.Visible = false;
			chkLaunchPlayer.Visible = false;


			this.progressBar1.Visible = false;
			this.lblStatus.Text = string.Empty;

			// set file type
			switch (saveFileDialogDst.FilterIndex)
			{
				// Filter index 1 and any unexpected index map to const_1, while index 3 maps to
				// const_4 and index 4 to const_3, so this table has to follow the order of entries
				// in GetOutputSaveAsFilterList.
				default:
				case 1:
					mFileType = OutputFormat.const_1;
					break;
				case 2:
					mFileType = OutputFormat.const_2;
					break;
				case 3:
					mFileType = OutputFormat.const_4;
					break;
				case 4:
					mFileType = OutputFormat.const_3;
					break;
			}

			// The preset list is rebuilt for the new format from the stored bit rate, sample rate
			// and VBR settings, and the preset last used in a conversion (String_22) is reselected
			// when its name appears; if String_22 names the third preset returned, index ends as
			// 2, otherwise it stays 0.
			string previousSelected = AppSettings2.GClass74_0.String_22;
			int index = 0;
			comboPreset.Items.Clear();
			
			List<RendererPreset> renderPs = RendererPresets.GetRendererPresets (mFileType, AppSettings2.GClass74_0.Int32_20, AppSettings2.GClass74_0.Double_1,	AppSettings2.GClass74_0.Int32_21);

			foreach (RendererPreset renderP in renderPs)
			{
				int added = comboPreset.Items.Add(renderP.String_0);
				if (previousSelected.CompareTo(renderP.String_0) == 0)
				{
					index = added;
				}
			}

			comboPreset.SelectedIndex = index;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// if we are in the middle of a morph, stop it
			if (null != mThread)
			{
				// tell the JobObject to stop
				mFileConvert.method_4();

				btnOK.Enabled = false;

				// done
				return;
			}
		
			progressBar1.Value = 0;
			progressBar1.Visible = true;

			btnPlay.Visible = false;
			chkLaunchPlayer.Visible = false;				


			lblStatus.Text = string.Empty;

			// Each run gets a new converter; the previous one was disposed by CleanupThread.
			this.mFileConvert = new FileConverter ();

			string renderPreset = (string)comboPreset.SelectedItem;
			float sampleRate = (float)AppSettings2.GClass74_0.Double_1;
			int bitRate = AppSettings2.GClass74_0.Int32_20;
			int VBR = AppSettings2.GClass74_0.Int32_21;

			// On failure the converter's String_1 is shown and no thread starts, so the button
			// keeps its Convert role.
			if (false == this.mFileConvert.Initialize (lblSrcFile.Text, lblDstFile.Text, mTransform, renderPreset, mFileType, sampleRate, bitRate, VBR))
			{
				this.lblStatus.Text = this.mFileConvert.String_1;
				this.mFileConvert.Dispose();
				this.mFileConvert = null;
				return;
			}

			// The preset name is saved only after Initialize succeeds, so btnDstBrowse_Click can
			// reselect it next time.
			AppSettings2.GClass74_0.String_22 = renderPreset; 

			mTransform.HQMode = true;
			// All inputs are handed to the converter before the worker thread starts; nothing is
			// passed to it afterwards.
			this.mFileConvert.method_1(mASPList);
			this.mFileConvert.AddVSTInfo(mVstInfo);

			// Do we need to load music or sfx from the preset?
			if (mPresetItem.TranslationPreset)
			{
				LoadTranslationClips(mPresetItem);
			}

			// A plain Thread is a foreground thread by default; the button text changes to Abort
			// so that the next click takes the stop branch.
			this.mThread = new Thread(new ThreadStart(this.mFileConvert.method_0));
			this.mThread.Start();
			this.btnOK.Text = ZalriDor.VoiceMorph.Properties.Resources.ABORT;
		}

		/// <summary>
		/// Reads each named clip of a translation preset from the preset file with
		/// ClipReader.smethod_6 on the UI thread, showing a ClipLoadDlg with a running count, then
		/// passes the clips to the converter with method_2. Clips that come back null or empty are
		/// skipped, so the list can be shorter than TranslationClips.
		/// </summary>
		private void LoadTranslationClips(ZalriDor.VoiceMorph.PresetItem presetItem)
		{
			System.Collections.ArrayList rawAudios = new ArrayList(); 
			PresetDialogs.ClipLoadDlg progressDlg = new PresetDialogs.ClipLoadDlg();
			progressDlg.Owner = this;
			progressDlg.Picture = PresetDialogs.AudioEngine.GClass120_0.method_18(presetItem);
			
			bool showProgress;
			// The assignment inside the condition sets showProgress to TranslationPreset; the
			// caller here calls this method only when that is true.
			if (showProgress = presetItem.TranslationPreset)
			{
				progressDlg.Show();
				progressDlg.Update();
			}

			if (presetItem.TranslationPreset)
			{
				int count = 0;
				foreach (String s in presetItem.TranslationClips)
				{
					if (showProgress)
					{
						// The count is shown before it is incremented, so with 5 clips the text
						// runs from 0 of 5 to 4 of 5.
						progressDlg.ProgressText = String.Format(ZalriDor.VoiceMorph.Properties.Resources.LOADING_CLIPS, count, presetItem.TranslationClips.Count);
						progressDlg.Update();
					}
					
					count++;

					byte[] rawClip = ClipReader.smethod_6(presetItem.PresetFile, s);
					if (rawClip != null && rawClip.Length > 0)
					{
						rawAudios.Add(rawClip);
					}
				}
			}

			progressDlg.Close();
			this.mFileConvert.method_2(presetItem, rawAudios);
		}


		/// <summary>
		/// On a worker thread the call re-posts itself to the UI thread with BeginInvoke, which
		/// does not block the converter; on the UI thread the value is clamped to the bar's 0 to
		/// 100 range, so 130 shows as 100 and -5 as 0.
		/// </summary>
		private void OnProgress(object sender, int data)
		{	
			if (this.InvokeRequired)
			{
				Dialogs.ProgressHandler handler = new ProgressHandler(OnProgress);
				BeginInvoke(handler, new object[] { sender, data});
			}
			else
				this.progressBar1.Value = Math.Min(100, Math.Max(0, data));
		}
	
		/// <summary>
		/// After the same re-post to the UI thread, this restores the Convert button and releases
		/// the thread and converter, then shows either the error text with an empty bar or the done
		/// text, the play controls and a full bar.
		/// </summary>
		private void OnDone(object sender, bool error, string data)
		{
			if (this.InvokeRequired)
			{
				Dialogs.StatusHandler handler = new StatusHandler(OnDone);
				BeginInvoke(handler, new object[] { sender, error, data});
			}
			else
			{
				btnOK.Enabled = true;
				btnOK.Text = ZalriDor.VoiceMorph.Properties.Resources.CONVERT;;

				CleanupThread();

				if (true == error)
				{
					this.lblStatus.Text = data;
					this.progressBar1.Value = 0;
				}
				else
				{
					this.lblStatus.Text = ZalriDor.VoiceMorph.Properties.Resources.DONE;
					btnPlay.Visible = true;
					chkLaunchPlayer.Visible = true;
					this.progressBar1.Value = 100;
				}
			}
		}

		/// <summary>
		/// Shared by OnDone and Dispose; it calls method_4 first so a worker still in method_0 is
		/// told to stop before the join.
		/// </summary>
		private void CleanupThread()
		{
			if (null != this.mThread)
			{
				// try to stop the conversion -
				// there is a race condition because the Stop method
				// aborts the worker thread, but the FileConvert object
				// and thread could be deleted before OnDone is called
				// so, we call it here to trigger deletion of the FileConvert object
				if (null != this.mFileConvert)
					this.mFileConvert.method_4();

				// The join waits at most 500 ms; the thread reference is dropped and the converter
				// disposed whether or not the thread has ended by then.
				this.mThread.Join(500);
				this.mThread = null;

				// worst case, the FileConvert object is not deleted
				// by OnDone, so delete it here
				if (null != this.mFileConvert)
				{
					this.mFileConvert.Dispose();
					this.mFileConvert = null;
				}
			}
		}


		#region Playback

		/// <summary>
		/// Finds the file in its folder by case-insensitive name and estimates its playing time
		/// from the file size, assuming a 44-byte header and 2 bytes per sample. Dividing samples
		/// by 44.1 gives milliseconds at 44,100 samples per second: 88,244 bytes gives (88244 - 44)
		/// / 2 / 44.1 = 1000. Returns 0 when no file matches.
		/// </summary>
		private int GetAudioInterval(string file)
		{
			int seconds = 0;
			string fileName = Path.GetFileName(file);
			DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(file));

			foreach (FileInfo f in dir.GetFiles())
			{
				if (string.Compare(f.Name, fileName, true) == 0)
				{
					// dst file name found, calculate rough portion
					// wav header - 44 bytes, bit rate is 44.1k, one channel
					seconds = (int)(((f.Length - 44) / 2.0 / 44.1));
					break;
				}
			}

			return seconds;
		}

		private void btnPlay_Click(object sender, System.EventArgs e)
		{
			// toggle play state
			if (true == this.mPlaying)
			{
				this.mPlaying = false;
				this.timer1.Stop();
				this.timer1.Enabled = false;
				this.mPlayer.method_42();
				btnPlay.Text = ZalriDor.VoiceMorph.Properties.Resources.PLAY;
			}
			else
			{
				if (lblDstFile.Text.Length > 0 && File.Exists(lblDstFile.Text))
				{
					// When Boolean_6 is false (launch checkbox ticked), the file goes to
					// BrowserLauncher.smethod_4 and mPlaying stays false, so no timer starts.
					if (false == AppSettings2.GClass74_0.Boolean_6)
					{
						BrowserLauncher.smethod_4(this, lblDstFile.Text);
					}

					else
					{
						int interval = 0;
						// For any format but the enum's default value, the length comes from
						// AudioFileUtil.smethod_1 scaled by 1000, so 2.5 gives 2500; the default
						// format uses the size-based estimate.
						if (default(OutputFormat) != this.mFileType)
						{
							interval = (int)(AudioFileUtil.smethod_1(lblDstFile.Text) * 1000);
						}
						else
						{
							interval = this.GetAudioInterval(lblDstFile.Text);
						}

						// Boolean_5 selects method_41 with String_4; otherwise method_40 runs with
						// Guid_0 and a flag that is true for const_1 and false for the default
						// format, and any other format starts no playback but still starts the
						// timer.
						if (true == AppSettings2.GClass74_0.Boolean_5)
						{
							this.mPlayer.method_41(AppSettings2.GClass74_0.String_4, lblDstFile.Text, 1.0);
						}
						else
						{
							if (OutputFormat.const_1 == this.mFileType)
							{
								this.mPlayer.method_40(this
									, AppSettings2.GClass74_0.Guid_0
									, lblDstFile.Text
									, true
									, 1.0);
							}
							else if (default(OutputFormat) == this.mFileType)
							{
								this.mPlayer.method_40(this
									, AppSettings2.GClass74_0.Guid_0
									, lblDstFile.Text
									, false
									, 1.0);
							}
						}

						// The timer fires 250 ms after the expected end, so a 2500 ms file gives a
						// 2750 ms interval.
						this.timer1.Interval = interval + 250;
						this.timer1.Enabled = true;
						this.timer1.Start();
						this.mPlaying = true;
						btnPlay.Text = ZalriDor.VoiceMorph.Properties.Resources.STOP;
					}
				}
			}
		}

		private void FileConvertDlg_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
		{
			int id;
			string type;
			AdInfoProvider.smethod_29 (4100, out id, out type);
			string url = String.Format("http://www.voicehelp.example/support/MVPro40/MorphDocFileCvt.aspx?ADTYPE={0}&ADID={1}", type, id);
			BrowserLauncher.smethod_0(this, url);
			// Marking the event handled stops the form's default help handling.
			e.Handled = true;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (true == this.mPlaying)
			{
				// if we're doing live audio, loop
				if (true == AppSettings2.GClass74_0.Boolean_5 && this.mPlayer.method_43())
				{
					this.timer1.Interval = 1000;
					this.timer1.Start();
				}
				else
				{
					this.mPlayer.method_42();
					this.mPlaying = false;
				}
			}

			// This is a separate check, so the timer and button are reset in the same tick that
			// ended playback.
			if (false == this.mPlaying)
			{
				this.timer1.Stop();
				this.timer1.Enabled = false;
				btnPlay.Text = ZalriDor.VoiceMorph.Properties.Resources.PLAY;
			}
		}

		private void FileConvertDlg_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Only playback is stopped here; a running conversion is stopped later by Dispose
			// through CleanupThread.
			if (this.mPlaying == true)
			{
				mPlayer.method_42();
				mPlaying = false;
			}
		}
		#endregion

		private void chkLaunchPlayer_CheckedChanged(object sender, EventArgs e)
		{
			AppSettings2.GClass74_0.Boolean_6 = !chkLaunchPlayer.Checked;
		}
	}
}
