/*
 * Lets the user pick an audio file and passes its decoded bytes to the JY given at construction.
 * On OK, an existing file is decoded into a MemoryStream, optionally passed through LJ.MY, reduced
 * by ExtractWaveData, converted to mono 44100 Hz when the stated format differs, and handed to PY.
 * A missing or empty path sends a one-byte array instead.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using A;
namespace A
{
	/// <summary>
	/// Dialog for choosing the audio file of a spectral point.
	/// </summary>
	public class SpectralPointProperties : System.Windows.Forms.Form
	{
		private JY processor;

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.TextBox audioFileTextbox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Button clearButton;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		public SpectralPointProperties(JY processor)
		{
			InitializeComponent();
			this.processor = processor;
		}
		private void browseButton_Click(object sender, System.EventArgs e)
		{
			// The text box is read-only, so Browse and Clear are the only ways to change the path.
			// Cancelling the file dialog leaves the current path unchanged.
			if (DialogResult.OK == openFileDialog.ShowDialog(this))
				audioFileTextbox.Text = openFileDialog.FileName;
		}

		private void clearButton_Click(object sender, System.EventArgs e)
		{
			audioFileTextbox.Text = string.Empty;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			LoadAudioFile(processor, audioFileTextbox.Text);
		}

		public void LoadAudioFile(JY proc, string path)
		{
			// If there is a file, load the file data
			if (File.Exists(path))
			{
				AudioDecoder decoder = new AudioDecoder();
				MemoryStream sound;
				if (decoder.Decode(null, path, out sound))
				{
					LoadAudioData(proc, sound, 44100, 1, 16);
					sound.Close();
				}
			}
			// Otherwise, turn off this target
			else
			{
				// File.Exists is false for the empty string that Clear sets, so clearing the path
				// leads here.
				byte[] data = new byte[1];
				proc.PY(data);
			}
		}

		private void LoadAudioData(JY proc, MemoryStream stream, int sampleRate, int channels, short bitrate)
		{
			Stream cStream = null;

			// Both branches rewind before reading, so the Read below starts at byte 0 whatever
			// position the stream was left at.
			if (LJ.MY(stream))
			{
				// ogg decoder wants the stream in beginning
				stream.Seek(0, SeekOrigin.Begin);
				cStream = LJ.MY((Stream)stream);
				cStream.Seek(0, SeekOrigin.Begin);
			}
			else
			{
				cStream = stream;
				cStream.Seek(0, SeekOrigin.Begin);
			}

			if (cStream != null)
			{
				byte[] fileData = new byte[cStream.Length];
				int numRead = cStream.Read(fileData, 0, (int)(cStream.Length));

				fileData = SoundCache.ExtractWaveData(fileData);

				// LoadAudioFile passes 44100 and 1, so this test is false for that call and the
				// extracted bytes go to PY unconverted.
				if (1 != channels || 44100 != sampleRate)
				{
					// convert to mono and/or sample rate
					short[] s16 = AudioTools.BytesToSamples(fileData, fileData.Length);
					int cSamples = s16.Length;

					if (1 != channels)
					{
						int j = 0;
						// Each pass reads a left/right pair and writes their rounded mean at j,
						// which trails i, so unread samples are never overwritten; the count must
						// be even. For example, 100 and 101 give 201/2.0 + 0.5 = 101.0, which
						// stores 101.
						for (int i = 0; i < cSamples; )
						{
							short left = s16[i++];
							short right = s16[i++];
							short mono = (short)((left + (double)right) / 2.0 + 0.5);
							s16[j] = mono;
							j++;
						}
						cSamples = j;
					}

					int srcSamples = cSamples;
					short[] srcSamples16 = s16;

					if (sampleRate != 44100)
					{
						Resampler converter = new Resampler();
						converter.Initialize(sampleRate, 44100);
						double ratio = 44100.0 / sampleRate;

						// The buffer is sized at twice the expected output. For 1000 samples at
						// 22050 Hz the ratio is 2.0, which gives 4000 slots, and Process returns
						// how many it filled.
						srcSamples16 = new short[(int)(cSamples * ratio * 2)];
						srcSamples = converter.Process(srcSamples16, s16, cSamples);

						fileData = AudioTools.SamplesToBytes(srcSamples16, srcSamples);
					}

					fileData = AudioTools.SamplesToBytes(srcSamples16, srcSamples);
				}

				proc.PY(fileData);

				cStream.Close();
				cStream = null;
			}

		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpectralPointProperties));
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.audioFileTextbox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.clearButton = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// audioFileTextbox
			// 
			resources.ApplyResources(this.audioFileTextbox, "audioFileTextbox");
			this.audioFileTextbox.Name = "audioFileTextbox";
			this.audioFileTextbox.ReadOnly = true;
			// 
			// browseButton
			// 
			resources.ApplyResources(this.browseButton, "browseButton");
			this.browseButton.Name = "browseButton";
			this.browseButton.UseVisualStyleBackColor = true;
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// clearButton
			// 
			resources.ApplyResources(this.clearButton, "clearButton");
			this.clearButton.Name = "clearButton";
			this.clearButton.UseVisualStyleBackColor = true;
			this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.FileName = "openFileDialog";
			// 
			// SpectralPointProperties
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.clearButton);
			this.Controls.Add(this.browseButton);
			this.Controls.Add(this.audioFileTextbox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SpectralPointProperties";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
