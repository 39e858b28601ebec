/*
 * Lets the user choose a file through an open-file dialog and plays it through the AudioEngine
 * passed in, with play, stop and repeat buttons and a MorphTrackControl that shows the position as
 * a 0 to 100 percentage. A 250 ms timer polls the engine's position and moves the track bar. At
 * the end of the file it either restarts or stops, depending on the repeat button. Dragging the
 * track bar raises SeekRequested, which stops playback and restarts it at the matching byte
 * offset. fileLength, read when a file is chosen or Play is clicked, is the shared scale for every
 * percentage and seek offset.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using ns8;
using Dialogs;
using App.Morphing;

namespace AudioFileDialogs
{
	public class RecordPreviewDlg : System.Windows.Forms.Form
	{
        private AudioEngine bga;
        private VoiceMorphForm vmf;
        /// <summary>
        /// Byte length of the chosen file, set when a file is chosen and in btnPlay_Click; until
        /// then it is zero and seeks are ignored.
        /// </summary>
        private long fileLength;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox gbPreview;
        private ImageButtons.ImageButton btnPlay;
        private ImageButtons.ImageButton btnRepeat;
        private ImageButtons.ImageButton btnStop;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label labelSourceFile;
        private System.Windows.Forms.TextBox textSourceFile;
        private System.Windows.Forms.Button btnSetSource;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.OpenFileDialog openSourceDialog;
        private System.Windows.Forms.Button btnRecordToFile;
        private System.Windows.Forms.Timer timerPlayHead;
        private MorphTrackControl morphTrackControl1;
        public RecordPreviewDlg(AudioEngine audioHandler, VoiceMorphForm parent)
        {
            InitializeComponent();
            bga = audioHandler;
            vmf = parent;
        }

        private void btnSetSource_Click(object sender, System.EventArgs e)
        {
            if (DialogResult.OK == openSourceDialog.ShowDialog(this))
            {
                textSourceFile.Text = openSourceDialog.FileName;
                fileLength = new FileInfo(textSourceFile.Text).Length;
            }
        }

        private void btnPlay_Click(object sender, System.EventArgs e)
        {
            // An empty or missing path does nothing, so fileLength keeps its previous value.
            if (textSourceFile.Text != string.Empty && File.Exists(textSourceFile.Text))
            {
                FileInfo fi = new FileInfo(textSourceFile.Text);
                fileLength  = fi.Length ;
                play();
            }
        }

        private void play()
        {
            morphTrackControl1.Value = 0;
            // Passes the path, start offset 0 and 1.0 to method_25; btnPlay.Checked then marks
            // playback as running, which FormClosing relies on.
            bga.method_25(textSourceFile.Text, 0, 1.0);
            btnPlay.Checked = true;
            timerPlayHead.Enabled = true;
            timerPlayHead.Start();
        }

        private void play(long position)
        {
            if (File.Exists(textSourceFile.Text))
            {        
                // Converts the offset to a percent of fileLength, e.g. offset 500 of a 2000-byte
                // file gives 25.
                int percent = (int)(100 * position / fileLength);
                morphTrackControl1.Value = percent;
                bga.method_25(textSourceFile.Text, position, 1.0);
                btnPlay.Checked = true;
                timerPlayHead.Enabled = true;
                timerPlayHead.Start();
            }
        }


        private void btnStop_Click(object sender, System.EventArgs e)
        {
            this.stop();
            morphTrackControl1.Value = 0;
        }

        private void stop()
        {
            // Stops the engine through method_28 and halts the timer, and clears btnPlay.Checked
            // so closing the dialog skips a second stop.
            bga.method_28();
            timerPlayHead.Stop();
            timerPlayHead.Enabled = false;
            btnPlay.Checked = false;
        }

        private void timerPlayHead_Tick(object sender, System.EventArgs e)
        {
            long position = bga.method_30();

            // A reading at or past fileLength, or a reading of 0, falls through to the
            // end-of-track handling below; otherwise the bar shows the percentage, e.g. 150000 of
            // 600000 bytes gives 25.
            if (position < fileLength)
            {
                if (position != 0)
                {
                    int percent = (int)(100 * position / fileLength);
                    morphTrackControl1.Value = percent;
                    return;
                }
            }

            // The repeat button starts checked; with it off playback stops, with it on play()
            // restarts from offset 0.
            if (!btnRepeat.Checked)
            {
                morphTrackControl1.Value = 0;
                this.stop();
            }
            else
            {
                morphTrackControl1.Value = 0;
                play();
            }
        }

        private void btnRepeat_Click(object sender, System.EventArgs e)
        {
            btnRepeat.Checked = !btnRepeat.Checked;
        }

        /// <summary>
        /// Raised by the track bar only when a mouse press or drag ends on a changed value.
        /// </summary>
        private void morphTrackControl1_SeekRequested(object sender, int value)
        {
            this.stop();

            System.Threading.Thread.Sleep(500);

            if (fileLength <= 0)
            {
                return;
            }

            // Worked example: fileLength 1000 and value 33 give 330, rounded down to 328; value
            // 100 gives 1000, which exceeds 996 and is clamped to fileLength - 4.
            long seekPos = fileLength * value / 100;

            // round to four byte boundary
            seekPos = seekPos - (seekPos % 4);

            // Keeps the start offset at least four bytes before the end and never below zero.
            if (seekPos <= (fileLength - 4))
            {
                if (seekPos < 0)
                {
                    seekPos = 0;
                }
            }
            else
            {
                seekPos = fileLength - 4;
            }

            //seek to position
            this.play(seekPos);
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();        	
        }

        /// <summary>
        /// Stops only when playback is marked running by btnPlay.Checked.
        /// </summary>
        private void RecordPreviewDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (btnPlay.Checked)
            {
                this.stop();
            }
        }

        private void btnRecordToFile_Click(object sender, System.EventArgs e)
        {
            vmf.method_23(textSourceFile.Text);
        }
        
        #region Windows Form Designer generated code
        /// <summary>
        /// components owns the tooltip and the timer, so disposing it also disposes the timer.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		
	/// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordPreviewDlg));
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbPreview = new System.Windows.Forms.GroupBox();
            this.morphTrackControl1 = new App.Morphing.MorphTrackControl();
            this.btnRepeat = new ImageButtons.ImageButton();
            this.btnStop = new ImageButtons.ImageButton();
            this.btnPlay = new ImageButtons.ImageButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelSourceFile = new System.Windows.Forms.Label();
            this.textSourceFile = new System.Windows.Forms.TextBox();
            this.btnSetSource = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.btnRecordToFile = new System.Windows.Forms.Button();
            this.openSourceDialog = new System.Windows.Forms.OpenFileDialog();
            this.timerPlayHead = new System.Windows.Forms.Timer(this.components);
            this.gbPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnRepeat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlay)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.toolTip.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbPreview
            // 
            resources.ApplyResources(this.gbPreview, "gbPreview");
            this.gbPreview.Controls.Add(this.morphTrackControl1);
            this.gbPreview.Controls.Add(this.btnRepeat);
            this.gbPreview.Controls.Add(this.btnStop);
            this.gbPreview.Controls.Add(this.btnPlay);
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.TabStop = false;
            this.toolTip.SetToolTip(this.gbPreview, resources.GetString("gbPreview.ToolTip"));
            // 
            // morphTrackControl1
            // 
            resources.ApplyResources(this.morphTrackControl1, "morphTrackControl1");
            this.morphTrackControl1.BackColor = System.Drawing.Color.Transparent;
            this.morphTrackControl1.BackImage = ((System.Drawing.Image)(resources.GetObject("morphTrackControl1.BackImage")));
            this.morphTrackControl1.Value = 0;
            this.morphTrackControl1.Maximum = 100;
            this.morphTrackControl1.Minimum = 0;
            this.morphTrackControl1.Name = "morphTrackControl1";
            this.morphTrackControl1.ProgressImage = ((System.Drawing.Image)(resources.GetObject("morphTrackControl1.ProgressImage")));
            this.morphTrackControl1.ThumbHighlightImage = ((System.Drawing.Image)(resources.GetObject("morphTrackControl1.ThumbHighlightImage")));
            this.morphTrackControl1.ThumbImage = ((System.Drawing.Image)(resources.GetObject("morphTrackControl1.ThumbImage")));
            this.toolTip.SetToolTip(this.morphTrackControl1, resources.GetString("morphTrackControl1.ToolTip"));
            this.morphTrackControl1.SeekRequested += new SeekRequestedHandler(this.morphTrackControl1_SeekRequested);
            // 
            // btnRepeat
            // 
            resources.ApplyResources(this.btnRepeat, "btnRepeat");
            this.btnRepeat.AllowDrag = false;
            this.btnRepeat.Checked = true;
            this.btnRepeat.CheckedDisabledImage = ((System.Drawing.Image)(resources.GetObject("btnRepeat.CheckedDisabledImage")));
            this.btnRepeat.CheckedEnterImage = ((System.Drawing.Image)(resources.GetObject("btnRepeat.CheckedEnterImage")));
            this.btnRepeat.CheckedLeaveImage = ((System.Drawing.Image)(resources.GetObject("btnRepeat.CheckedLeaveImage")));
            this.btnRepeat.CheckedPressImage = ((System.Drawing.Image)(resources.GetObject("btnRepeat.CheckedPressImage")));
            this.btnRepeat.ImageLocation = null;
            this.btnRepeat.Name = "btnRepeat";
            this.btnRepeat.NormalDisabledImage = ((System.Drawing.Image)(resources.GetObject("btnRepeat.NormalDisabledImage")));
            this.btnRepeat.NormalEnterImage = ((System.Drawing.Image)(resources.GetObject("btnRepeat.NormalEnterImage")));
            this.btnRepeat.NormalLeaveImage = ((System.Drawing.Image)(resources.GetObject("btnRepeat.NormalLeaveImage")));
            this.btnRepeat.NormalPressImage = ((System.Drawing.Image)(resources.GetObject("btnRepeat.NormalPressImage")));
            this.btnRepeat.TabStop = false;
            this.toolTip.SetToolTip(this.btnRepeat, resources.GetString("btnRepeat.ToolTip"));
            this.btnRepeat.Click += new System.EventHandler(this.btnRepeat_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.AllowDrag = false;
            this.btnStop.Checked = false;
            this.btnStop.ImageLocation = null;
            this.btnStop.Name = "btnStop";
            this.btnStop.NormalDisabledImage = ((System.Drawing.Image)(resources.GetObject("btnStop.NormalDisabledImage")));
            this.btnStop.NormalEnterImage = ((System.Drawing.Image)(resources.GetObject("btnStop.NormalEnterImage")));
            this.btnStop.NormalLeaveImage = ((System.Drawing.Image)(resources.GetObject("btnStop.NormalLeaveImage")));
            this.btnStop.NormalPressImage = ((System.Drawing.Image)(resources.GetObject("btnStop.NormalPressImage")));
            this.btnStop.TabStop = false;
            this.toolTip.SetToolTip(this.btnStop, resources.GetString("btnStop.ToolTip"));
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnPlay
            // 
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.AllowDrag = false;
            this.btnPlay.Checked = false;
            this.btnPlay.CheckedDisabledImage = ((System.Drawing.Image)(resources.GetObject("btnPlay.CheckedDisabledImage")));
            this.btnPlay.CheckedEnterImage = ((System.Drawing.Image)(resources.GetObject("btnPlay.CheckedEnterImage")));
            this.btnPlay.CheckedLeaveImage = ((System.Drawing.Image)(resources.GetObject("btnPlay.CheckedLeaveImage")));
            this.btnPlay.CheckedPressImage = ((System.Drawing.Image)(resources.GetObject("btnPlay.CheckedPressImage")));
            this.btnPlay.ImageLocation = null;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.NormalDisabledImage = ((System.Drawing.Image)(resources.GetObject("btnPlay.NormalDisabledImage")));
            this.btnPlay.NormalEnterImage = ((System.Drawing.Image)(resources.GetObject("btnPlay.NormalEnterImage")));
            this.btnPlay.NormalLeaveImage = ((System.Drawing.Image)(resources.GetObject("btnPlay.NormalLeaveImage")));
            this.btnPlay.NormalPressImage = ((System.Drawing.Image)(resources.GetObject("btnPlay.NormalPressImage")));
            this.btnPlay.TabStop = false;
            this.toolTip.SetToolTip(this.btnPlay, resources.GetString("btnPlay.ToolTip"));
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // labelSourceFile
            // 
            resources.ApplyResources(this.labelSourceFile, "labelSourceFile");
            this.labelSourceFile.Name = "labelSourceFile";
            this.toolTip.SetToolTip(this.labelSourceFile, resources.GetString("labelSourceFile.ToolTip"));
            // 
            // textSourceFile
            // 
            resources.ApplyResources(this.textSourceFile, "textSourceFile");
            this.textSourceFile.Name = "textSourceFile";
            this.textSourceFile.ReadOnly = true;
            this.toolTip.SetToolTip(this.textSourceFile, resources.GetString("textSourceFile.ToolTip"));
            // 
            // btnSetSource
            // 
            resources.ApplyResources(this.btnSetSource, "btnSetSource");
            this.btnSetSource.Name = "btnSetSource";
            this.toolTip.SetToolTip(this.btnSetSource, resources.GetString("btnSetSource.ToolTip"));
            this.btnSetSource.UseVisualStyleBackColor = true;
            this.btnSetSource.Click += new System.EventHandler(this.btnSetSource_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.toolTip.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // btnRecordToFile
            // 
            resources.ApplyResources(this.btnRecordToFile, "btnRecordToFile");
            this.btnRecordToFile.Name = "btnRecordToFile";
            this.toolTip.SetToolTip(this.btnRecordToFile, resources.GetString("btnRecordToFile.ToolTip"));
            this.btnRecordToFile.UseVisualStyleBackColor = true;
            this.btnRecordToFile.Click += new System.EventHandler(this.btnRecordToFile_Click);
            // 
            // openSourceDialog
            // 
            this.openSourceDialog.FileName = "openFileDialog1";
            resources.ApplyResources(this.openSourceDialog, "openSourceDialog");
            // 
            // timerPlayHead
            // 
            this.timerPlayHead.Interval = 250;
            this.timerPlayHead.Tick += new System.EventHandler(this.timerPlayHead_Tick);
            // 
            // RecordPreviewDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnRecordToFile);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnSetSource);
            this.Controls.Add(this.textSourceFile);
            this.Controls.Add(this.labelSourceFile);
            this.Controls.Add(this.gbPreview);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecordPreviewDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RecordPreviewDlg_FormClosing);
            this.gbPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnRepeat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            Loader.ResourceLoader.load_resources(this);
        }
        #endregion       
	}
}
