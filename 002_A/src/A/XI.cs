/*
 * Runs a short voice capture and hands the captured file to a background analysis. Load copies the
 * device choices, and the Record button starts recorder.UN on a fresh temporary file. It also
 * starts a 250 ms timer that both drives the level meter and counts elapsed time. Pressing the
 * button again, or passing 3000 ms, calls StopRecording, which rejects captures under one second
 * and otherwise starts Analyze on a new thread. Analyze reports through AnalysisDone, which moves
 * back to the UI thread, stores Results and reveals the OK button.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using static A.IP;

namespace A;

/// <summary>
/// Small window for recording audio for spectrum analysis
/// </summary>
public class XI : Form
{
    /// <summary>
    /// Supplied by the constructor: its UN overloads are called on Record and on every tick, and WN
    /// is called in StopRecording.
    /// </summary>
    private SN recorder;

    /// <summary>
    /// Filled in XI_Load. useDeviceName picks which recorder.UN overload receives the device:
    /// deviceName together with deviceOption, or deviceId.
    /// </summary>
    private bool useDeviceName = false;

    private bool deviceOption = false;

    private string deviceName;

    private Guid deviceId;

    /// <summary>
    /// Maximum time in ms we'll record
    /// </summary>
    private const int MaxRecordTime = 3000;

    /// <summary>
    /// Timer period in ms
    /// </summary>
    private const int TimerPeriod = 250;

    /// <summary>
    /// Time elapsed
    /// </summary>
    private int elapsed = 0;

    /// <summary>
    /// Created anew in Analyze for each capture, on the analysis thread.
    /// </summary>
    private OV analyzer;

    /// <summary>
    /// Thread on which to run spectrum analysis
    /// </summary>
    private Thread analysisThread;

    /// <summary>
    /// Written only on the UI thread by AnalysisDone. It stays null until an analysis finishes and
    /// is null again after a failed one.
    /// </summary>
    private ZV results;

    private System.ComponentModel.IContainer components = null;

    private QM btnRecord;

    private Label lblInstructionsTitle;

    private UK vumVoice;

    private Label lblCurrentRecordingDevice;

    private Label lblResult;

    private System.Windows.Forms.Timer tmrRecording;

    private QM btnOK;

    /// <summary>
    /// File to record to
    /// </summary>
    private string captureFile = string.Empty;

    /// <summary>
    /// Number of channels to record
    /// </summary>
    private int channels = 1;

    /// <summary>
    /// Sample rate of the recording
    /// </summary>
    private int sampleRate = 44100;

    /// <summary>
    /// sampleRate is kept for the analysis in Analyze.
    /// </summary>
    public XI(SN recorder, int sampleRate)
    {
        InitializeComponent();

        this.recorder = recorder;
        this.sampleRate = sampleRate;
    }

    /// <summary>
    /// Gets or sets the spectrum analysis results
    /// </summary>
    public ZV Results
    {
        get
        {
            return results;
        }
        set
        {
            results = value;
        }
    }

    private void XI_Load(object sender, EventArgs e)
    {
        // Device choices are read once, when the window loads, so they stay fixed for every
        // capture made while it is open.
        useDeviceName = MJ.UN.AN;

        deviceOption = MJ.UN.EN;

        deviceName = MJ.UN.RN;

        deviceId = MJ.UN.NN;

        // Hide the OK button

        btnOK.Visible = false;
    }

    private void XI_FormClosing(object sender, FormClosingEventArgs e)
    {
        // A running analysis then counts as replaced and reports nothing to the closed window.
        analysisThread = null;
    }

    private void btnRecord_Click(object sender, EventArgs e)
    {

        // The timer's Enabled state doubles as the recording-in-progress flag: when it is off a
        // capture starts, and when it is on the capture stops.
        if (!tmrRecording.Enabled)
        {

            FC settings = new();
            settings.UN = 1F;
            settings.UN = 0;
            settings.NN = 0;
            settings.NN = 0f;
            settings.CN = 0f;
            settings.MN = 0F;
            settings.AN = MJ.UN.UC;

            settings.UN = MJ.UN.CC;
            settings.XN = MJ.UN.NC;
            settings.NN = MJ.UN.MC;
            settings.CN = MJ.UN.EC;

            double scale = MJ.UN.CN;

            double unused = MJ.UN.YC;

            // Prepare for capture
            captureFile = System.IO.Path.GetTempFileName();

            // Each capture goes to a new file from Path.GetTempFileName, which creates it empty.
            // Analyze later reads the same path.
            if (useDeviceName)
            {
                int amp = recorder.UN(captureFile, deviceName, settings, 3, true, sampleRate, 16, channels, deviceOption);
            }
            else
            {
                int result = recorder.UN(captureFile, deviceId, settings, 3, true, sampleRate, 16, channels);
            }

            // Update UI
            lblResult.Text = RECORDING;
            // Resetting elapsed makes both the 3000 ms limit and the one-second minimum count from
            // this start.
            elapsed = 0;
            tmrRecording.Interval = TimerPeriod;
            tmrRecording.Enabled = true;
            tmrRecording.Start();
            btnRecord.Text = STOP;
        }
        else
        {
            StopRecording();
        }
    }

    private void tmrRecording_Tick(object sender, EventArgs e)
    {
        // elapsed is advanced before the check, so ticks 1 to 12 reach 250 to 3000 ms and keep
        // recording, while tick 13 reaches 3250, which exceeds MaxRecordTime.
        this.elapsed += TimerPeriod;

        if (this.elapsed > MaxRecordTime)
        {
            tmrRecording.Enabled = false;
            StopRecording();
        }
        else
        {
            // Update VU meter
            float amp = recorder.UN();
            // Scales the level by 320000 and caps it at 32000: a level of 0.05 gives 16000, and
            // any level of 0.1 or more gives 32000.
            float VUVal = Math.Min(32000f, amp * 320000f);
            vumVoice.NN = VUVal;
            vumVoice.CN = VUVal;
        }
    }

    private void StopRecording()
    {
        tmrRecording.Enabled = false;

        recorder.WN();

        vumVoice.NN = 0;
        vumVoice.CN = 0;
        btnRecord.Text = RECORD;

        // elapsed grows only in whole timer periods, so a manual stop before the fourth tick (750
        // ms or less) is rejected with no analysis, while 1000 ms passes.
        if (this.elapsed < 1000)
        {
            lblResult.Text = CAPTURE_TOO_SHORT;
            DeleteCaptureFile(captureFile);
            return;
        }

        lblResult.Text = ANALYZE_BACKGROUND;

        // A previous analysis thread gets up to one timer period to finish and is then dropped; a
        // new thread is started either way.
        if (analysisThread != null)
        {
            bool joined = analysisThread.Join(TimerPeriod);
            analysisThread = null;
        }

        analysisThread = new Thread(Analyze);
        analysisThread.Start();
    }

    private void Analyze()
    {
        // Runs on the analysis thread, so it touches no controls directly; every UI update goes
        // through AnalysisDone.
        string message = string.Empty;
        ZV results = null;
        string file = captureFile;

        try
        {
            OV current = new OV(file, sampleRate, 1.0, 1.0);
            analyzer = current;
            current.UN();
            results = current.Results;
            message = ANALYSIS_COMPLETE;
        }
        catch (ThreadInterruptedException)
        {
            // Thread was interrupted. Normal.
            return;
        }
        catch (Exception ex)
        {
            message = ex.Message;
        }
        finally
        {
            // The finally block runs on every path, including after the return in the interrupt
            // handler. Unless a newer analysis thread or the closing of the window has replaced
            // this one, on success it passes results with ANALYSIS_COMPLETE, on failure null with
            // the exception text, and on interruption null with an empty message.
            DeleteCaptureFile(file);
            if (Thread.CurrentThread == analysisThread)
            {
                AnalysisDone(results, message);
            }
        }
    }

    private static void DeleteCaptureFile(string path)
    {
        try
        {
            System.IO.File.Delete(path);
        }
        catch (System.IO.IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }

    private delegate void AnalysisDoneHandler(ZV results, string message);
    private void AnalysisDone(ZV results, string message)
    {
        // When called from the analysis thread, it posts itself to the UI thread with the same
        // arguments and returns; that second call falls through and updates the form.
        if (InvokeRequired)
        {
            Delegate method = new AnalysisDoneHandler(AnalysisDone);
            BeginInvoke(method, [results, message]);
            return;
        }

        Results = results;
        lblResult.Text = message;

        btnOK.Visible = true;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// components owns tmrRecording, so disposing it also disposes the timer.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls, applies their resources and colours, wires the Tick, Click, Load and
    /// FormClosing handlers, and adds the controls, all with layout suspended until the end.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XI));
        this.lblInstructionsTitle = new Label();
        this.lblCurrentRecordingDevice = new Label();
        this.lblResult = new Label();
        this.tmrRecording = new System.Windows.Forms.Timer(this.components);
        this.vumVoice = new UK();
        this.btnRecord = new QM();
        this.btnOK = new QM();
        this.SuspendLayout();

        // lblInstructionsTitle
        resources.ApplyResources(this.lblInstructionsTitle, KD.UN(78815));
        this.lblInstructionsTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
        this.lblInstructionsTitle.Name = KD.UN(78815);

        // lblCurrentRecordingDevice
        resources.ApplyResources(this.lblCurrentRecordingDevice, KD.UN(78846));
        this.lblCurrentRecordingDevice.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
        this.lblCurrentRecordingDevice.Name = KD.UN(78846);

        // lblResult
        resources.ApplyResources(this.lblResult, KD.UN(78865));
        this.lblResult.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
        this.lblResult.Name = KD.UN(78865);

        // tmrRecording
        this.tmrRecording.Tick += new System.EventHandler(this.tmrRecording_Tick);

        // vumVoice
        resources.ApplyResources(this.vumVoice, KD.UN(78884));
        this.vumVoice.BackColor = System.Drawing.Color.Transparent;
        this.vumVoice.UN = System.Drawing.Color.Gray;
        this.vumVoice.NN = 0F;
        this.vumVoice.Name = KD.UN(78884);
        this.vumVoice.UN = NK.UN;
        this.vumVoice.CN = 0F;
        this.vumVoice.UN = 32000F;
        this.vumVoice.UN = null;

        // btnRecord
        resources.ApplyResources(this.btnRecord, KD.UN(78899));
        this.btnRecord.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
        this.btnRecord.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
        this.btnRecord.BorderRoundSize = 3;
        this.btnRecord.BorderThickness = 2;
        this.btnRecord.CheckBoxMode = false;
        this.btnRecord.UN = false;
        this.btnRecord.ForeColor = System.Drawing.Color.Silver;
        this.btnRecord.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(75)))), ((int)(((byte)(100)))));
        this.btnRecord.Name = KD.UN(78899);
        this.btnRecord.PrimaryImage = null;
        this.btnRecord.SecondaryImage = null;
        this.btnRecord.UseVisualStyleBackColor = true;
        this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);

        // btnOK
        resources.ApplyResources(this.btnOK, KD.UN(7718));
        this.btnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
        this.btnOK.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
        this.btnOK.BorderRoundSize = 3;
        this.btnOK.BorderThickness = 2;
        this.btnOK.CheckBoxMode = false;
        this.btnOK.UN = false;
        this.btnOK.ForeColor = System.Drawing.Color.Silver;
        this.btnOK.HighlightColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(75)))), ((int)(((byte)(100)))));
        this.btnOK.Name = KD.UN(7718);
        this.btnOK.PrimaryImage = null;
        this.btnOK.SecondaryImage = null;
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

        // 
        // XI
        //
        resources.ApplyResources(this, KD.UN(466));
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
        this.Controls.Add(this.btnOK);
        this.Controls.Add(this.lblResult);
        this.Controls.Add(this.lblCurrentRecordingDevice);
        this.Controls.Add(this.vumVoice);
        this.Controls.Add(this.lblInstructionsTitle);
        this.Controls.Add(this.btnRecord);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.Name = KD.UN(78920);
        this.ShowInTaskbar = false;
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.XI_FormClosing);
        this.Load += new System.EventHandler(this.XI_Load);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
