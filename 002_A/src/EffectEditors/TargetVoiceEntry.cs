/*
 * A dialog that picks a target-voice audio file and passes its converted samples to the
 * engine (JY) given to the constructor. Browse fills the read-only path box, and Clear empties it.
 * OK closes the dialog with DialogResult.OK and calls SendAudioFile. SendAudioFile decodes an
 * existing file with AudioDecoder.Decode, decompresses the result if needed, strips its wave
 * header with SoundCache.ExtractWaveData and passes the bytes to the engine's target (JY.PY). A
 * missing or empty path sends a one-byte array instead.
 */
using System;
using System.IO;
using System.Windows.Forms;
using A;

namespace EffectEditors
{
    public class TargetVoiceEntry : Form
    {
        /// <summary>
        /// This engine is set once by the constructor, and every OK click sends to it.
        /// </summary>
        private JY audioEngine;

        public TargetVoiceEntry(JY audioHandler)
        {
            InitializeComponent();
            this.audioEngine = audioHandler;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK == this.openFileDialog.ShowDialog(this)) {
                this.textTargetFile.Text = this.openFileDialog.FileName;
            }
        }

        /// <summary>
        /// After Clear, the path is empty, so File.Exists fails and the next OK sends the one-byte
        /// array.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            this.textTargetFile.Text = string.Empty;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.SendAudioFile(this.audioEngine, this.textTargetFile.Text);
        }

        public void SendAudioFile(JY engine, string fileName)
        {
            if (File.Exists(fileName)) {
                AudioDecoder converter = new AudioDecoder();
                MemoryStream converted;
                // Nothing is sent when conversion fails, so the engine keeps whatever it had
                // before.
                if (converter.Decode(null, fileName, out converted)) {
                    this.SendAudioStream(engine, converted, 44100, 1, 16);
                    converted.Close();
                }
            } else {
                // This branch also handles an empty path. The one zero byte is passed to the engine
                // in place of audio data.
                byte[] empty = new byte[1];
                engine.PY(empty);
            }
        }

        private void SendAudioStream(JY engine, MemoryStream source, int sampleRate, int channels, short bitsPerSample)
        {
            Stream stream;
            // The source is rewound after the check, so decompression starts at byte 0 whatever
            // position the check left.
            if (Sound.IsOgg(source)) {
                source.Seek(0L, SeekOrigin.Begin);
                stream = Sound.OggToWav(source);
                stream.Seek(0L, SeekOrigin.Begin);
            } else {
                stream = source;
                stream.Seek(0L, SeekOrigin.Begin);
            }
            if (stream != null) {
                // The whole stream is read into one array sized by its Length.
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, (int)stream.Length);
                data = SoundCache.ExtractWaveData(data);
                if (channels != 1 || sampleRate != 44100) {
                    short[] samples = AudioTools.BytesToSamples(data, data.Length);
                    int sampleCount = samples.Length;
                    if (channels != 1) {
                        int monoIndex = 0;
                        int index = 0;
                        while (index < sampleCount) {
                            short left = samples[index];
                            index++;
                            short right = samples[index];
                            index++;
                            samples[monoIndex] = (short)((left + right) / 2d + 0.5);
                            monoIndex++;
                        }
                        sampleCount = monoIndex;
                    }
                    short[] output = samples;
                    int outputCount = sampleCount;
                    if (sampleRate != 44100) {
                        Resampler resampler = new Resampler();
                        resampler.Initialize(sampleRate, 44100L);
                        double ratio = 44100d / sampleRate;
                        output = new short[(int)(sampleCount * ratio * 2d)];
                        outputCount = resampler.Process(output, samples, sampleCount);
                    }
                    data = AudioTools.SamplesToBytes(output, outputCount);
                }
                engine.PY(data);
                // Closes whichever stream was used. When no decompression happened, that is the
                // caller's stream, which SendAudioFile closes again afterwards.
                stream.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(TargetVoiceEntry));
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.textTargetFile = new TextBox();
            this.buttonBrowse = new Button();
            this.buttonClear = new Button();
            this.openFileDialog = new OpenFileDialog();
            base.SuspendLayout();
            componentResourceManager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            componentResourceManager.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            componentResourceManager.ApplyResources(this.textTargetFile, "textTargetFile");
            this.textTargetFile.Name = "textTargetFile";
            this.textTargetFile.ReadOnly = true;
            componentResourceManager.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            componentResourceManager.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new EventHandler(this.buttonClear_Click);
            this.openFileDialog.FileName = "openFileDialog1";
            componentResourceManager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ControlBox = false;
            base.Controls.Add(this.buttonClear);
            base.Controls.Add(this.buttonBrowse);
            base.Controls.Add(this.textTargetFile);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Name = "TargetVoiceEntry";
            base.ResumeLayout(false);
            base.PerformLayout();
            Loader.ResourceLoader.load_resources(this);
        }

        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private TextBox textTargetFile;
        private Button buttonBrowse;
        private Button buttonClear;
        private OpenFileDialog openFileDialog;
    }
}
