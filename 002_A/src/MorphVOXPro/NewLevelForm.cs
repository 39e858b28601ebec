/*
 * Runs a step-by-step wizard that records the user reading a test phrase, judges the input level
 * while recording, lets the user play the take back, then turns the recording into a learning
 * profile and shows recommendations. The chosen API mode (useWasapi, wasapiExclusive) decides
 * whether devices are addressed by string id or by GUID, and device choices are copied into the
 * shared DecideADV settings before recording. A fixed-length recording is driven by a repeating
 * timer that samples micro.GetLevel and sets record_good, high_vol_detected and best_level.
 * stopRecord grades the take from those fields. The analysis page needs the recorded file to exist
 * and hands the profile, filters, audio object and frequency bands to learningAnalyzer. The
 * recommendation page then reads the analyzer's results and the same level flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Microsoft.Win32;

using ZalriDor.VoiceMorph;

namespace MorphVOXPro
{
    public class NewLevelForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Single audio object used for recording, playback and live level reads, and also handed
        /// to learningAnalyzer, so its recording must be stopped before analysis begins.
        /// </summary>
        MicLibManaged micro;
        /// <summary>
        /// The GUID is used to pick the input device in non-WASAPI mode and the string id in WASAPI
        /// mode. SaveDeviceSettings keeps both in step with the settings.
        /// </summary>
        Guid waveinDevice;
        string waveinDeviceId, record_fn;
        /// <summary>
        /// Set to true by stopRecord once any take finishes, even one with a bad level. Together
        /// with the file existing, it gates Next on the record page.
        /// </summary>
        bool record_valid;
        /// <summary>
        /// Recording lasts REC_LENGTH milliseconds, counted in UPDATE_RATE steps. The timer stops
        /// on the first tick where record_time passes 15000, which is tick 61 (61 × 250 = 15250).
        /// </summary>
        const int REC_LENGTH = 15000;
        const int UPDATE_RATE = 250;

        int record_time;
        bool mic_high;
        int recommendation;
        /// <summary>
        /// Becomes true on the first tick whose level is above 0.08. It is never cleared until the
        /// next recording starts, so one loud enough moment marks the whole take as good.
        /// </summary>
        bool record_good;
        bool testing_failed;

        string phrase;
        System.Collections.ArrayList phrase_list;

        /// <summary>
        /// level_seen turns on with the first good tick. After that, best_level keeps the lowest
        /// level sampled, starting from 1. stopRecord turns it into vol_setting.
        /// </summary>
        bool level_seen;
        float best_level;
        bool finished_test;
        int vol_setting;
        bool volume_option;
        /// <summary>
        /// Reflects the hum radio buttons on the recommendation page. It defaults to true when
        /// those buttons are created, matching the pre-checked "on" button.
        /// </summary>
        bool hum_filter;
        /// <summary>
        /// Set when any tick reads above 0.6. It makes stopRecord report a high-volume result and
        /// adds a warning on the recommendation page.
        /// </summary>
        bool high_vol_detected;

        bool set_limits;
        bool forceNewProfile;

        private Wizard wizard;
        private WizardPage wizardPage1;
        private WizardPage wizardPage2;
        private WizardPage wizardPage3;
        private WizardPage wizardPage4;
        private WizardPage wizardPage5;
        private System.Windows.Forms.Label lbStep1;
        private System.Windows.Forms.PictureBox pbStep1;
        private System.Windows.Forms.Label lbYourRecord;
        private System.Windows.Forms.Label lbYourRecord2;
        private System.Windows.Forms.Label lbYourRecord3;
        private System.Windows.Forms.Label lbStep1_2;
        private System.Windows.Forms.PictureBox pbStep2;
        private System.Windows.Forms.GroupBox gpStep1;
        private System.Windows.Forms.Label lbCalWork;
        private System.Windows.Forms.CheckBox cbNoCalWork;
        private System.Windows.Forms.Label lbStep1_3;
        private System.Windows.Forms.GroupBox gpStep2;
        private System.Windows.Forms.LinkLabel llResetVol;
        private System.Windows.Forms.Button btRecord;
        private System.Windows.Forms.Button btListenYour;
        private System.Windows.Forms.Label lbStep2_3;
        private System.Windows.Forms.PictureBox pbStep3;
        private System.Windows.Forms.Label lbStep3;
        private System.Windows.Forms.Label lbStep3_2;
        private System.Windows.Forms.Label lbStep2_2;
        private LearningAnalyzer learningAnalyzer;
        private System.Windows.Forms.Label lbStep2;
        private System.Windows.Forms.Label lbResetVol;
        private System.Windows.Forms.Label lbTestInfo;
        private System.Windows.Forms.Label lbTestTitle;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Timers.Timer timer_updateLevel;
        private System.Timers.Timer timer_playback;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Timers.Timer timer_test;
        private System.Windows.Forms.RichTextBox rt_phrase;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lb_rec_result;
        private System.Windows.Forms.CheckBox cbReadPhrase;
        private LevelMeter inputLevelMeterControl1;
        private System.Windows.Forms.Panel pnLevel;
        private System.Windows.Forms.Button btChangeDevice;
        private WizardPage wizardPage6;
        private System.Windows.Forms.Label bt_recommend_bad_info;
        private System.Windows.Forms.PictureBox picMiniReg;
        private System.Windows.Forms.GroupBox grpRecDevice;
        private System.Windows.Forms.Label lbResultCount;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.LinkLabel lnkVolumeMixer;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button bt_ShowList;
        private System.Windows.Forms.Label label7;
        private WizardPage wizardPage7;
        private System.Windows.Forms.PictureBox pbStep5;
        private System.Windows.Forms.GroupBox grpVol;
        private Label label15;
        private Label label16;
        private ComboBox lstDevicesPlay;
        private ComboBox lstRecDevice;
        private Label label17;
        private Label label18;
        private Label label19;
        private WizardPage wizardPage8;
        private PictureBox pbStep4;
        private Label label8;
        private GroupBox groupBox2;
        private Label label10;
        private ComboBox cbExistingProfiles;
        private Label label2;
        private TextBox txDescription;
        private Label lbNProfile2;
        private Label lbProfileInfo;
        private RadioButton rbNewProfile;
        private RadioButton rbExistingProfile;
        private Button btDeleteProfile;
        private ComboBox cbAPI;
        private Label label4;

        System.ComponentModel.IContainer components;

        /// <summary>
        /// Exclusive mode implies WASAPI: every place that stores or derives useWasapi ORs it with
        /// wasapiExclusive or sets it alongside it.
        /// </summary>
        bool wasapiExclusive;
        bool useWasapi;
        int[] freqBands;

        /// <summary>
        /// Unhooks radioButton_Click from the radio buttons that pageRecommend_ShowFromNext created
        /// at runtime in panel1, then disposes the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            foreach (Control x in panel1.Controls)
            {
                if (x is RadioButton)
                {
                    RadioButton rb = (x as RadioButton);
                    rb.Click -= new EventHandler(this.radioButton_Click);
                }
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads the test phrase and the read-aloud and calibration checkboxes from settings, then
        /// fills the device lists. When set_limits is on, it saves the current device picks, sets
        /// up the profile choices and jumps straight to wizardPage8 with Back disabled.
        /// </summary>
        private void NewLevelForm_Load(object sender, System.EventArgs e)
        {
            phrase = Resources.VD_PHRASE;
            phrase_list = new System.Collections.ArrayList();

            // Splitting on single spaces leaves empty entries where spaces repeat. For example "a
            // b" gives "a", "", "b", and the length check below drops the empty one.
            string[] ws = phrase.Split(' ');
            foreach (string w in ws)
            {
                if (w.Length > 0)
                    phrase_list.Add(w);
            }

            cbNoCalWork.Checked = DecideADV.Instance.PreventPM;

            rt_phrase.SelectionAlignment = HorizontalAlignment.Center;
            cbReadPhrase.Checked = DecideADV.Instance.ReadTestPhrases;

            FillDeviceLists();

            if (set_limits)
            {
                // In the set_limits path the devices page is skipped, so the current list
                // selections are written to settings here instead of when that page closes.
                SaveDeviceSettings();

                if (ProfileStore.Instance.Profiles != null && ProfileStore.Instance.Profiles.Length != 0)
                {
                    rbExistingProfile.Enabled = true;
                    btDeleteProfile.Enabled = true;
                }
                else
                {
                    rbExistingProfile.Enabled = false;
                    rbNewProfile.Checked = true;
                    btDeleteProfile.Enabled = false;
                }

                wizard.BackEnabled = false;
                wizard.SkipToPage(wizardPage8);
            }
        }

        /// <summary>
        /// May be raised off the UI thread, so it re-posts itself through BeginInvoke before
        /// touching controls. On a stop it records finished_test, which pageRecommend_ShowFromNext
        /// checks to show only the stopped message. It advances the wizard in both cases.
        /// </summary>
        private void OnTestStopped(object sender, bool stopped)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new TestStoppedHandler(this.OnTestStopped), new object[] { sender, stopped });
                return;
            }

            if (stopped)
            {
                lbTestTitle.Text = Resources.OPTIMIZED_STOPPED;
                lbTestInfo.Text = Resources.RERUN_VD;
                finished_test = stopped;
            }
            wizard.GoNext();
        }

        private void btRetry_Click(object sender, EventArgs e)
        {
            if (!testing_failed)
                wizard.GoToPage(wizardPage1);
        }

        private void btSkip_Click(object sender, EventArgs e)
        {
            if (!testing_failed)
                wizard.SkipToPage(wizardPage3);
        }

        /// <summary>
        /// Leaving the record page in either direction stops an active recording and any playback,
        /// so their timers do not keep firing on another page.
        /// </summary>
        private void pageRecord_CloseFromNext(object sender, WizardPageEventArgs e)
        {
            if (timer_updateLevel.Enabled)
                stopRecord();
            stopPlayback();
        }

        private void pageRecord_CloseFromBack(object sender, WizardPageEventArgs e)
        {
            if (timer_updateLevel.Enabled)
                stopRecord();
            stopPlayback();
        }

        private void pageRecord_ShowFromNext(object sender, EventArgs e)
        {
            wizard.BackEnabled = true;
            // Next is allowed only after a finished take whose file is still on disk.
            wizard.NextEnabled = record_valid && File.Exists(record_fn);
        }

        /// <summary>
        /// Disables navigation while analysis runs. If the recording is missing, it warns and steps
        /// back instead.
        /// </summary>
        private void pageAnalyze_ShowFromNext(object sender, EventArgs e)
        {
            wizard.BackEnabled = false;
            wizard.NextEnabled = false;

            if (File.Exists(record_fn))
            {
                // The profile title comes from the combo box text, so a typed new name and a
                // picked existing name are handled the same way.
                string title = cbExistingProfiles.Text;
                DecideADV.Instance.ProfileName = title;

                string path;
                LearningProfile existing = ProfileStore.Instance.FindProfile(title);
                // An existing title reuses that profile's file path, so the conversion below
                // writes to that file. A new title gets a fresh file in the profile folder named
                // with a new GUID.
                if (existing != null)
                    path = existing.FilePath;
                else
                    path = Path.Combine(ProfileStore.Instance.GetProfileFolder(),
                        string.Format(StringTable.Get(8840), Guid.NewGuid().ToString()));

                WaveConverter.Convert(record_fn, path, DecideADV.Instance.BitDepth, 1, DecideADV.Instance.SampleRate);

                // A new LearningProfile object with a new UniqueID is built even when the title
                // matches an existing profile.
                LearningProfile learning = new LearningProfile();
                learning.FilePath = path;
                learning.Title = title;
                learning.Description = txDescription.Text;
                learning.UniqueID = Guid.NewGuid().ToString();

                learningAnalyzer.Profile = learning;
                learningAnalyzer.Filters = FilterSettings.Instance.Current;
                learningAnalyzer.Micro = micro;
                learningAnalyzer.FreqBands = freqBands;
                learningAnalyzer.Start();
                return;
            }

            MessageBox.Show(Resources.NORECORDING);
            wizard.GoBack();
        }

        /// <summary>
        /// Removes every profile whose title matches, saves the store, refreshes the list, and
        /// deletes the file of the last match afterwards. If nothing matched, path stays empty and
        /// no file is touched.
        /// </summary>
        private void DeleteProfile(string title)
        {
            if (ProfileStore.Instance.Profiles == null)
                return;

            string path = string.Empty;
            List<LearningProfile> remaining = new List<LearningProfile>();
            foreach (LearningProfile profile in ProfileStore.Instance.Profiles)
            {
                if (title != profile.Title)
                    remaining.Add(profile);
                else
                    path = profile.FilePath;
            }

            ProfileStore.Instance.Profiles = remaining.ToArray();
            ProfileStore.Instance.Save();

            // The first remaining profile becomes current. If none remain, ProfileName is left as
            // it was and the controls below switch to new-profile mode.
            if (ProfileStore.Instance.Profiles.Length != 0)
                DecideADV.Instance.ProfileName = ProfileStore.Instance.Profiles[0].Title;

            FillProfileList();

            if (ProfileStore.Instance.Profiles == null || ProfileStore.Instance.Profiles.Length == 0)
            {
                rbExistingProfile.Enabled = false;
                rbNewProfile.Checked = true;
                btDeleteProfile.Enabled = false;
            }

            if (path.Length > 0)
                File.Delete(path);
        }

        private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Browser.Open(this, StringTable.Get(27766));
            }
            catch
            {
                MessageDialog.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
            }
        }

        /// <summary>
        /// Marks the event handled so the default help behavior does not run after the help page is
        /// opened or the offline message is shown.
        /// </summary>
        private void NewLevelForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                Browser.Open(this, StringTable.Get(27859));
            }
            catch
            {
                MessageDialog.Show(this, Resources.OFFLINE_TEXT, Resources.OFFLINE_TITLE);
            }
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The final page allows neither Back nor Cancel, so the wizard can only be finished from
        /// here.
        /// </summary>
        private void pageFinished_ShowFromNext(object sender, EventArgs e)
        {
            wizard.BackEnabled = false;
            wizard.CancelEnabled = false;
        }

        private void timer_playback_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            stopPlayback();
        }

        /// <summary>
        /// Runs every UPDATE_RATE ms while recording. It advances the clock, stops once the length
        /// limit passes, and otherwise grades the current level. Example: levels 0.05, 0.2, 0.03
        /// give phrase color 1, then 2, and the color stays 2 because record_good is now set.
        /// </summary>
        private void timer_updateLevel_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            record_time += UPDATE_RATE;
            if (record_time > REC_LENGTH)
            {
                timer_updateLevel.Enabled = false;
                stopRecord();
                return;
            }

            float level = micro.GetLevel();
            // The level is scaled by 32000 for the meter, so a level of 0.5 shows as 16000.
            inputLevelMeterControl1.Level = level * 32000f;
            inputLevelMeterControl1.PeakLevel = level * 32000f;

            // A level above 0.6 only marks high volume; it does not set record_good. A take that
            // is loud on every tick is therefore reported as a bad level.
            if (level > 0.6)
            {
                pnLevel.BackColor = Color.Red;
                high_vol_detected = true;
            }
            else if (level > 0.08)
            {
                SetPhraseColor(2);
                record_good = true;
                level_seen = true;
                pnLevel.BackColor = Color.Green;
            }
            else if (level > 0.01 && !record_good)
            {
                SetPhraseColor(1);
            }
            else if (!record_good)
            {
                SetPhraseColor(0);
            }

            // Records the lowest level seen after the first good tick, including silent gaps.
            // Example: 0.2 followed by 0.03 leaves best_level at 0.03.
            if (level_seen && level < best_level)
                best_level = level;
        }

        /// <summary>
        /// Stops the level timer and the recording, resets the meter, and reports a result. No good
        /// tick gives the bad-level message. Otherwise the result is good, or high volume if any
        /// tick passed 0.6. The take becomes playable and Next is enabled in every case.
        /// </summary>
        private void stopRecord()
        {
            timer_updateLevel.Enabled = false;
            micro.StopRecording();
            inputLevelMeterControl1.Level = 0f;
            inputLevelMeterControl1.PeakLevel = 0f;

            if (!record_good)
            {
                lb_rec_result.Text = Resources.VD_BADLEVEL;
                lb_rec_result.ForeColor = Color.Red;
                llResetVol.Visible = true;
                lb_rec_result.Visible = true;
                if (cbReadPhrase.Checked)
                    Narrator.Instance.Speak(Resources.VD_BADLEVEL);
            }
            else
            {
                string result = Resources.VD_GOODLEVEL;
                lb_rec_result.ForeColor = Color.Green;
                llResetVol.Visible = false;
                if (high_vol_detected)
                {
                    result = Resources.VD_HIGHVOL;
                    llResetVol.Visible = true;
                    lb_rec_result.ForeColor = Color.Firebrick;
                }
                lb_rec_result.Text = result;
                lb_rec_result.Visible = true;
                if (cbReadPhrase.Checked)
                    Narrator.Instance.Speak(result);

                // The suggested volume is best_level × 650 + 10, capped at 100 and truncated.
                // Example: 0.03 gives 29.5, which becomes 29. Any best_level of about 0.139 or
                // more reaches the 100 cap.
                vol_setting = (int)Math.Min(100f, best_level * 650f + 10f);
            }

            btRecord.Text = Resources.RECORD;
            btListenYour.Enabled = true;
            // This runs even after a bad-level result, so a poor take still lets the user move on.
            record_valid = true;
            wizard.NextEnabled = true;
        }

        /// <summary>
        /// Shared by the Stop button, the playback timer and the page-close handlers; it resets the
        /// button text that btListenYour_Click uses to decide whether to stop or play.
        /// </summary>
        private void stopPlayback()
        {
            timer_playback.Stop();
            timer_playback.Enabled = false;
            micro.StopPlayback();
            btListenYour.Text = Resources.LISTEN;
        }

        private void btListenYour_Click(object sender, EventArgs e)
        {
            // The button acts as a toggle; its current text tells whether playback is running.
            if (btListenYour.Text == Resources.STOP)
            {
                stopPlayback();
                return;
            }

            if (!File.Exists(record_fn))
                return;

            // Playback silently does nothing when no output device is selected or the recording
            // file is absent.
            AudioDevice playDevice = (AudioDevice)lstDevicesPlay.SelectedItem;
            if (playDevice == null)
                return;
            // In WASAPI mode the playback format is set from the settings and the device is named
            // by id. The other path names it by GUID and also passes this form.
            if (useWasapi)
            {
                micro.SetPlaybackFormat((float)DecideADV.Instance.SampleRate, DecideADV.Instance.BitDepth, DecideADV.Instance.BufferLength);
                micro.Play(record_fn, playDevice.DeviceId, 1.0, DecideADV.Instance.BufferLength, wasapiExclusive);
            }
            else
            {
                micro.Play(record_fn, this, playDevice.DeviceGuid, 1.0, DecideADV.Instance.BufferLength);
            }

            btListenYour.Text = Resources.STOP;

            FileInfo info = new FileInfo(record_fn);
            // Playback stops after the file size in bytes divided by 88200 (44100 Hz, 16-bit mono),
            // in seconds, and never sooner than 1 second. For example, an 882000-byte file gives 10 seconds.
            timer_playback.Interval = Math.Max(1.0, info.Length / 88200.0) * 1000.0;
            timer_playback.Enabled = true;
            timer_playback.Start();
        }

        /// <summary>
        /// Acts as a toggle: a click while the level timer runs stops the take. Otherwise it clears
        /// the level tracking, starts a new recording, and starts the level timer.
        /// </summary>
        private void btRecord_Click(object sender, EventArgs e)
        {
            if (timer_updateLevel.Enabled)
            {
                stopRecord();
                return;
            }

            level_seen = false;
            best_level = 1f;
            high_vol_detected = false;

            // A neutral effect with unit gain and no pitch, timbre or reverb change keeps the take
            // close to the raw voice. Only AGC, noise suppression and hum filtering follow the
            // user's settings.
            VoiceEffect fx = new VoiceEffect();
            fx.Gain = 1f;
            fx.Pitch = 0;
            fx.Timbre = 0;
            fx.PitchShift = 0f;
            fx.TimbreShift = 0f;
            fx.Reverb = 0f;
            fx.Agc = DecideADV.Instance.Agc;
            fx.Enabled = true;
            fx.SpeakResults = DecideADV.Instance.ReadTestPhrases;
            fx.NoiseSuppression = DecideADV.Instance.NoiseSuppression;
            fx.HumFilter = DecideADV.Instance.HumFilter;

            // The take is recorded as 44100 Hz, 16-bit, one channel. That is 44100 × 2 × 1 = 88200
            // bytes per second, the rate the playback timer in btListenYour_Click divides by.
            if (useWasapi)
                micro.Record(record_fn, waveinDeviceId, fx, 15, false, 44100f, 16, 1, wasapiExclusive);
            else
                micro.Record(record_fn, waveinDevice, fx, 15, false, 44100f, 16, 1);

            // The clock is reset after recording starts, so the REC_LENGTH limit is measured from
            // this point.
            record_time = 0;
            timer_updateLevel.Interval = UPDATE_RATE;
            timer_updateLevel.AutoReset = true;
            timer_updateLevel.Enabled = true;
            timer_updateLevel.Start();

            btRecord.Text = Resources.STOP;
            btListenYour.Enabled = false;
            record_good = false;
            lb_rec_result.Visible = false;
            llResetVol.Visible = false;
            pnLevel.BackColor = SystemColors.Control;
            SetPhraseColor(0);

            if (cbReadPhrase.Checked)
                Narrator.Instance.Speak(Resources.VD_READPHRASE + phrase);
        }

        /// <summary>
        /// Recolors the whole phrase. The selection length 32000 covers any phrase shorter than
        /// that. State 2 gives light green for a good level, 1 gives an olive tone for a faint one,
        /// and any other state ends up gray. The text is then reset and reselected, and centered
        /// again.
        /// </summary>
        private void SetPhraseColor(int state)
        {
            rt_phrase.SelectionStart = 0;
            rt_phrase.SelectionLength = 32000;

            if (state == 3)
                rt_phrase.SelectionColor = Color.FromArgb(255, 0, 0);

            if (state == 2)
                rt_phrase.SelectionColor = Color.FromArgb(100, 255, 100);
            else if (state == 1)
                rt_phrase.SelectionColor = Color.FromArgb(150, 150, 70);
            else
                rt_phrase.SelectionColor = Color.Gray;

            rt_phrase.Text = phrase;
            rt_phrase.SelectionStart = 0;
            rt_phrase.SelectionLength = 32000;
            rt_phrase.SelectionAlignment = HorizontalAlignment.Center;
        }

        private void cbReadPhrase_CheckedChanged(object sender, EventArgs e)
        {
            DecideADV.Instance.ReadTestPhrases = cbReadPhrase.Checked;
        }

        /// <summary>
        /// Opens a volume control. Major version above 5 uses one launch command. Older systems try
        /// one command, then a fallback, then show a message telling the user the tool is missing.
        /// </summary>
        private void lnkVolumeMixer_Click(object sender, EventArgs e)
        {
            if (Environment.OSVersion.Version.Major > 5)
            {
                Process.Start(StringTable.Get(9628), StringTable.Get(9643));
                return;
            }

            try
            {
                Process.Start(StringTable.Get(27984), StringTable.Get(28009));
            }
            catch
            {
                try
                {
                    Process.Start(StringTable.Get(28022));
                }
                catch
                {
                    MessageDialog.Show(this,
                        string.Format(Resources.MISSING_SNDVOL32, Environment.NewLine + Environment.NewLine, Environment.NewLine),
                        Resources.MISSING_SNDVOL32_TITLE);
                }
            }
        }

        /// <summary>
        /// Rebuilds panel1 from scratch on each visit and stacks labels downward using the running
        /// top offset. Example: the hum label at top 10 with height 72 moves top to 87 for the
        /// radio buttons. A stopped test shows only its notice. Otherwise hum and high-volume
        /// notices appear when they apply, or a "no recommendation" label.
        /// </summary>
        private void pageRecommend_ShowFromNext(object sender, EventArgs e)
        {
            wizard.BackEnabled = false;
            wizard.CancelEnabled = false;
            panel1.Controls.Clear();

            lbResultCount.Text = learningAnalyzer.Results.Items.Length.ToString();

            if (finished_test)
            {
                Label stopped = new Label();
                stopped.Left = 0;
                stopped.Top = 10;
                stopped.AutoSize = false;
                stopped.Width = panel1.Width - 24;
                stopped.Height = 40;
                stopped.Text = Resources.VD_TESTSTOP;
                panel1.Controls.Add(stopped);
                return;
            }

            bool noRecommendation = true;
            int top = 10;

            // The hum choice is offered only when the analyzer found hum and the hum filter is not
            // already on in settings.
            if (learningAnalyzer.HumDetected && !DecideADV.Instance.HumFilter)
            {
                Label hum = new Label();
                hum.Left = 0;
                hum.Top = top;
                hum.AutoSize = false;
                hum.Width = panel1.Width - 24;
                hum.Height = 72;
                hum.Text = Resources.VD_HUMDETECT;
                panel1.Controls.Add(hum);
                top += hum.Height + 5;

                RadioButton rbHumOn = new RadioButton();
                rbHumOn.Text = StringTable.Get(1724);
                rbHumOn.Name = StringTable.Get(28043);
                rbHumOn.Left = 5;
                rbHumOn.AutoSize = true;
                // AutoCheck is off, so a click does not change the check mark by itself.
                // radioButton_Click calls checkHumOption to check the clicked button and uncheck
                // its partner.
                rbHumOn.AutoCheck = false;
                rbHumOn.Checked = true;
                rbHumOn.Top = top;
                rbHumOn.Click += new EventHandler(this.radioButton_Click);
                panel1.Controls.Add(rbHumOn);
                hum_filter = true;

                RadioButton rbHumOff = new RadioButton();
                rbHumOff.Text = StringTable.Get(1719);
                rbHumOff.Name = StringTable.Get(28068);
                rbHumOff.Left = rbHumOn.Right + 5;
                rbHumOff.AutoSize = true;
                rbHumOff.AutoCheck = false;
                rbHumOff.Top = top;
                rbHumOff.Click += new EventHandler(this.radioButton_Click);
                panel1.Controls.Add(rbHumOff);
                top += rbHumOff.Height + 5;

                noRecommendation = false;
            }

            if (high_vol_detected)
            {
                Label high = new Label();
                high.Left = 0;
                high.Top = top;
                high.AutoSize = false;
                high.Width = panel1.Width - 24;
                high.Height = 72;
                high.Text = Resources.VD_MICHIGHDETECT;
                panel1.Controls.Add(high);
                top += high.Height + 5;
                noRecommendation = false;
            }

            if (noRecommendation)
            {
                Label none = new Label();
                none.Left = 0;
                none.Top = top;
                none.AutoSize = false;
                none.Width = panel1.Width - 24;
                none.Height = 40;
                none.Text = Resources.VD_NO_RECOMMEND;
                panel1.Controls.Add(none);
            }
        }

        /// <summary>
        /// Checks the radio button with the given name. It unchecks only the other buttons whose
        /// lowercased name contains the volume-group text, so the hum buttons stay as they are.
        /// </summary>
        private void checkVolumeOption(string name)
        {
            foreach (Control c in panel1.Controls)
            {
                RadioButton rb = c as RadioButton;
                if (rb == null)
                    continue;

                if (name == rb.Name)
                    rb.Checked = true;
                else if (rb.Name.ToLower().Contains(StringTable.Get(28091)))
                    rb.Checked = false;
            }
        }

        /// <summary>
        /// Does the same as checkVolumeOption for the hum group, matching names against the
        /// hum-group text instead.
        /// </summary>
        private void checkHumOption(string name)
        {
            foreach (Control c in panel1.Controls)
            {
                RadioButton rb = c as RadioButton;
                if (rb == null)
                    continue;

                if (name == rb.Name)
                    rb.Checked = true;
                else if (rb.Name.ToLower().Contains(StringTable.Get(28112)))
                    rb.Checked = false;
            }
        }

        /// <summary>
        /// Routes a click on a runtime-created radio button by its Name. The two volume names set
        /// volume_option and the two hum names set hum_filter; any other name does nothing.
        /// </summary>
        private void radioButton_Click(object sender, EventArgs e)
        {
            string name = (sender as Control).Name;

            if (name == StringTable.Get(28131))
            {
                checkVolumeOption(name);
                volume_option = true;
            }
            else if (name == StringTable.Get(28158))
            {
                checkVolumeOption(name);
                volume_option = false;
            }
            else if (name == StringTable.Get(28043))
            {
                checkHumOption(name);
                hum_filter = true;
            }
            else if (name == StringTable.Get(28068))
            {
                checkHumOption(name);
                hum_filter = false;
            }
        }

        private void llMoreInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Browser.Open(this, StringTable.Get(10015));
        }

        /// <summary>
        /// Writes four values under a current-user registry key, creating the key if it is missing,
        /// then launches a sound-settings command chosen by OS major version. Any exception on the
        /// way, including a failed launch, shows the no-default-device message with the exception
        /// text.
        /// </summary>
        private void btResetDevice_Click(object sender, EventArgs e)
        {
            try
            {
                RegistryKey root = Registry.CurrentUser;
                if (root != null)
                {
                    RegistryKey key = root.OpenSubKey(StringTable.Get(9004), true);
                    if (key == null)
                        key = root.CreateSubKey(StringTable.Get(9004));

                    if (key != null)
                    {
                        key.SetValue(StringTable.Get(9089), StringTable.Get(9102));
                        key.SetValue(StringTable.Get(9495), StringTable.Get(9102));
                        key.SetValue(StringTable.Get(9538), 0);
                        key.SetValue(StringTable.Get(9565), 0);
                    }
                }

                if (Environment.OSVersion.Version.Major > 5)
                    Process.Start(StringTable.Get(9628), StringTable.Get(9643));
                else
                    Process.Start(StringTable.Get(9628), StringTable.Get(9668));
            }
            catch (Exception ex)
            {
                string gap = Environment.NewLine + Environment.NewLine;
                MessageDialog.Show(this, Resources.NODEFDEVICE_TEXT + gap + ex.Message, Resources.NODEFDEVICE_TITLE);
            }
        }

        /// <summary>
        /// Moving forward off the devices page saves the selections, which refreshes the cached
        /// device id or GUID that btRecord_Click records from.
        /// </summary>
        private void pageDevices_CloseFromNext(object sender, WizardPageEventArgs e)
        {
            SaveDeviceSettings();
        }

        private void LoadApiSettings()
        {
            wasapiExclusive = DecideADV.Instance.WasapiExclusive;
            // Exclusive mode forces WASAPI on even if the shared-mode flag is off.
            useWasapi = DecideADV.Instance.UseWasapi | wasapiExclusive;
            waveinDeviceId = DecideADV.Instance.RecordDeviceId;
            waveinDevice = DecideADV.Instance.InputGuid;
        }

        /// <summary>
        /// Copies the API flags and the selected devices into settings. Id or GUID is used
        /// depending on useWasapi. The playback and recording parts are in separate try blocks:
        /// with no selection the property access throws, and that block leaves its old setting
        /// while the other part still runs.
        /// </summary>
        private void SaveDeviceSettings()
        {
            DecideADV.Instance.UseWasapi = useWasapi | wasapiExclusive;
            DecideADV.Instance.WasapiExclusive = wasapiExclusive;

            try
            {
                if (useWasapi)
                    DecideADV.Instance.PlaybackDeviceId = ((AudioDevice)lstDevicesPlay.SelectedItem).DeviceId;
                else
                    DecideADV.Instance.PlaybackGuid = ((AudioDevice)lstDevicesPlay.SelectedItem).DeviceGuid;
            }
            catch
            {
            }

            try
            {
                if (useWasapi)
                {
                    DecideADV.Instance.RecordDeviceId = ((AudioDevice)lstRecDevice.SelectedItem).DeviceId;
                    waveinDeviceId = DecideADV.Instance.RecordDeviceId;
                }
                else
                {
                    DecideADV.Instance.InputGuid = ((AudioDevice)lstRecDevice.SelectedItem).DeviceGuid;
                    waveinDevice = DecideADV.Instance.InputGuid;
                }
            }
            catch
            {
            }
        }

        private void btStartOver_Click(object sender, EventArgs e)
        {
            if (!testing_failed)
                wizard.GoToPage(wizardPage1);
        }

        /// <summary>
        /// Repopulates both device lists for the current API mode. It picks the first device, then
        /// the saved one if it is found, so a device that is no longer present falls back to the
        /// first entry.
        /// </summary>
        private void FillDeviceLists()
        {
            lstRecDevice.Items.Clear();
            lstDevicesPlay.Items.Clear();

            // The handler is detached while the index is set, because cbAPI_SelectedIndexChanged
            // calls this method and would otherwise start a nested refill.
            cbAPI.SelectedIndexChanged -= new EventHandler(this.cbAPI_SelectedIndexChanged);
            if (cbAPI.Items.Count > 1)
            {
                // Index 0 means exclusive, 1 means shared WASAPI and 2 means the other API, the
                // same mapping cbAPI_SelectedIndexChanged reads back.
                if (wasapiExclusive)
                    cbAPI.SelectedIndex = 0;
                else if (useWasapi)
                    cbAPI.SelectedIndex = 1;
                else
                    cbAPI.SelectedIndex = 2;
            }
            else
            {
                cbAPI.SelectedIndex = 0;
            }
            cbAPI.SelectedIndexChanged += new EventHandler(this.cbAPI_SelectedIndexChanged);

            foreach (AudioDevice device in MicLibManaged.GetRecordingDevices(wasapiExclusive, useWasapi, false))
                lstRecDevice.Items.Add(device);

            foreach (AudioDevice device in MicLibManaged.GetPlaybackDevices(useWasapi, wasapiExclusive))
                lstDevicesPlay.Items.Add(device);

            if (lstDevicesPlay.Items.Count > 0)
            {
                lstDevicesPlay.SelectedIndex = 0;
                if (useWasapi)
                {
                    string playId = DecideADV.Instance.PlaybackDeviceId;
                    foreach (AudioDevice device in lstDevicesPlay.Items)
                    {
                        if (device.DeviceId == playId)
                        {
                            lstDevicesPlay.SelectedItem = device;
                            break;
                        }
                    }
                }
                else
                {
                    Guid playGuid = DecideADV.Instance.PlaybackGuid;
                    foreach (AudioDevice device in lstDevicesPlay.Items)
                    {
                        if (device.DeviceGuid == playGuid)
                        {
                            lstDevicesPlay.SelectedItem = device;
                            break;
                        }
                    }
                }
            }

            if (lstRecDevice.Items.Count > 0)
            {
                lstRecDevice.SelectedIndex = 0;
                if (useWasapi)
                {
                    string recId = DecideADV.Instance.RecordDeviceId;
                    foreach (AudioDevice device in lstRecDevice.Items)
                    {
                        if (device.DeviceId == recId)
                        {
                            lstRecDevice.SelectedItem = device;
                            break;
                        }
                    }
                }
                else
                {
                    Guid recGuid = DecideADV.Instance.InputGuid;
                    foreach (AudioDevice device in lstRecDevice.Items)
                    {
                        if (device.DeviceGuid == recGuid)
                        {
                            lstRecDevice.SelectedItem = device;
                            // Only this GUID branch updates the cached waveinDevice. In the id
                            // branch above, waveinDeviceId is left for SaveDeviceSettings to
                            // refresh.
                            waveinDevice = device.DeviceGuid;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the profile page from state: forced new profile, existing profiles available, or
        /// none. Next then requires a non-empty profile title.
        /// </summary>
        private void pageProfile_ShowFromNext(object sender, EventArgs e)
        {
            if (set_limits)
                wizard.BackEnabled = false;

            if (forceNewProfile)
            {
                rbNewProfile.Checked = true;
                ResetNewProfile();
            }
            else if (ProfileStore.Instance.Profiles != null && ProfileStore.Instance.Profiles.Length != 0)
            {
                rbExistingProfile.Enabled = true;
                FillProfileList();
            }
            else
            {
                rbExistingProfile.Enabled = false;
                rbNewProfile.Checked = true;
            }

            wizard.NextEnabled = cbExistingProfiles.Text != string.Empty;
        }

        private void pageIntro_ShowFromNext(object sender, EventArgs e)
        {
            if (set_limits)
                wizard.BackEnabled = false;
        }

        /// <summary>
        /// Lists every profile title and selects the entry matching the current ProfileName; if
        /// titles repeat, the last match wins. Selecting an entry raises
        /// cbExistingProfiles_SelectedIndexChanged, which fills in the description.
        /// </summary>
        private void FillProfileList()
        {
            cbExistingProfiles.Items.Clear();
            if (ProfileStore.Instance.Profiles == null)
                return;

            foreach (LearningProfile profile in ProfileStore.Instance.Profiles)
            {
                string title = profile.Title;
                cbExistingProfiles.Items.Add(title);
                if (title == DecideADV.Instance.ProfileName)
                    cbExistingProfiles.SelectedIndex = cbExistingProfiles.Items.Count - 1;
            }
        }

        /// <summary>
        /// Shows the description of the first profile with the selected title; with no store loaded
        /// it leaves the text unchanged.
        /// </summary>
        private void cbExistingProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            string title = (string)cbExistingProfiles.SelectedItem;
            if (ProfileStore.Instance.Profiles == null)
                return;

            foreach (LearningProfile profile in ProfileStore.Instance.Profiles)
            {
                if (profile.Title == title)
                {
                    txDescription.Text = profile.Description;
                    return;
                }
            }
        }

        /// <summary>
        /// Existing mode switches the combo box to DropDownList, so only stored titles can be
        /// chosen.
        /// </summary>
        private void rbExistingProfile_CheckedChanged(object sender, EventArgs e)
        {
            if (rbExistingProfile.Checked)
            {
                FillProfileList();
                cbExistingProfiles.DropDownStyle = ComboBoxStyle.DropDownList;
                lbProfileInfo.Text = Resources.PROFILE_EXISTING;
                btDeleteProfile.Enabled = ProfileStore.Instance.Profiles != null;
            }
        }

        private void rbNewProfile_CheckedChanged(object sender, EventArgs e)
        {
            if (rbNewProfile.Checked)
            {
                ResetNewProfile();
                btDeleteProfile.Enabled = false;
            }
        }

        /// <summary>
        /// New-profile mode clears the list and makes the combo box editable. Next stays disabled
        /// until cbExistingProfiles_TextChanged sees a typed title.
        /// </summary>
        private void ResetNewProfile()
        {
            cbExistingProfiles.Items.Clear();
            cbExistingProfiles.DropDownStyle = ComboBoxStyle.DropDown;
            cbExistingProfiles.Text = string.Empty;
            txDescription.Text = string.Empty;
            lbProfileInfo.Text = Resources.PROFILE_NEW;
            wizard.NextEnabled = cbExistingProfiles.Text.Length > 0;
        }

        private void cbExistingProfiles_TextChanged(object sender, EventArgs e)
        {
            wizard.NextEnabled = cbExistingProfiles.Text.Length > 0;
        }

        /// <summary>
        /// Deletes by the visible title only after the user answers Yes.
        /// </summary>
        private void btDeleteProfile_Click(object sender, EventArgs e)
        {
            string title = cbExistingProfiles.Text;
            string question = string.Format(Resources.DELETE_PROFILE_TXT, title);
            if (MessageDialog.Show(this, question, Resources.DELETE_PROFILE_TITLE, MessageBoxButtons.YesNo) == DialogResult.Yes)
                DeleteProfile(title);
        }

        /// <summary>
        /// Maps the API choice back to the mode flags: 0 is exclusive, 1 is shared WASAPI, anything
        /// else is neither. It then reloads devices for that mode; settings change only when
        /// SaveDeviceSettings runs.
        /// </summary>
        private void cbAPI_SelectedIndexChanged(object sender, EventArgs e)
        {
            wasapiExclusive = cbAPI.SelectedIndex == 0;
            useWasapi = wasapiExclusive || cbAPI.SelectedIndex == 1;
            FillDeviceLists();
        }
    }
}
