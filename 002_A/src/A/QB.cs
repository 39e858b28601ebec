/*
 * A settings panel copies values from MJ.UN into its controls, tracks whether any control differs
 * from the stored value, and writes everything back through egn when saved. isLoading stays true
 * while LoadSettings fills the controls, so change handlers skip their work during that time.
 * UpdateChangedState sets settingsChanged, which enables or disables crd and cre. It also sets
 * restartNeeded, which SaveSettings and RestartAudio consume by calling JF.UN.UN with false and
 * then true. Several handlers also pass the new value to JF.UN or host at once, before anything is
 * saved.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using ZalriDor.VoiceMorph;

namespace A
{
    public partial class QB : UserControl, ZB
    {
        private bool useWas = false;
        private bool useDirectShow = false;
        /// <summary>
        /// True when at least one control differs from its MJ.UN value; it drives the Enabled state
        /// of crd and cre.
        /// </summary>
        private bool settingsChanged = false;
        /// <summary>
        /// Cleared when the control is hidden so RN reloads the values the next time it becomes
        /// visible.
        /// </summary>
        private bool settingsLoaded = false;
        /// <summary>
        /// Starts true so change handlers that fire before the first LoadSettings completes skip
        /// UpdateChangedState and their live calls.
        /// </summary>
        private bool isLoading = true;

        /// <summary>
        /// Set by UpdateChangedState for certain differences; cleared only by RestartAudio, so
        /// reverting a control by hand does not reset it.
        /// </summary>
        private bool restartNeeded = false;
        /// <summary>
        /// May be null; RestartAudio and FN check for that before using it.
        /// </summary>
        private SN engine;
        private WF host = null;

        public QB(WF UN, SN NN)
        {
            this.host = UN;
            this.engine = NN;

            AN();

            // These are shown unconditionally here; only MN hides csf, csd, cse and csg, when the
            // cqs selection is not index 0.
            this.cqu.Visible = true;
            this.cqv.Visible = true;
            this.cse.Visible = true;
            this.csf.Visible = true;
            this.csd.Visible = true;
            this.csg.Visible = true;

            LoadSettings();
            crv.SetToolTip(this.crk, IP.PREF_SNDQUALITY);
            crv.SetToolTip(this.crr, IP.PREF_UNVOICE_THRESH);
        }

        /// <summary>
        /// Assigning control values can raise change handlers, so isLoading guards the whole
        /// method. The method ends with crd and cre disabled because the controls now match MJ.UN.
        /// </summary>
        private void LoadSettings()
        {
            isLoading = true;
            settingsChanged = false;
            useWas = MJ.UN.EN;
            // useDirectShow is true whenever either stored flag is set, matching how egn writes
            // MJ.UN.AN.
            this.useDirectShow = (MJ.UN.AN || MJ.UN.EN);

            csc.Visible = useWas;
            csc.Checked = MJ.UN.RN;

            // Same rule as XN: csb appears only for the two-channel case, where AC is 2 and cqu
            // index 1.
            this.csb.Visible = MJ.UN.AC > 1;
            this.csb.Checked = MJ.UN.VC;

            cqw.Checked = MJ.UN.FC;

            CN();

            int fftFrame = MJ.UN.UN;
            int stft = MJ.UN.NN;

            this.crk.Value = GetQualityLevel(fftFrame, stft);
            // Clamped into the slider's range, because assigning an out-of-range Value to a
            // trackbar throws; a stored value below Minimum shows as Minimum.
            this.cro.Value = Math.Min(this.cro.Maximum, Math.Max(this.cro.Minimum, MJ.UN.NC));
            this.cru.Checked = MJ.UN.VN;
            // The slider holds 80 minus the stored value. For example, a stored 30 shows as 50,
            // and egn writes back 80 - 50 = 30.
            this.crr.Value = Math.Min(this.crr.Maximum, Math.Max(this.crr.Minimum, 80 - MJ.UN.UC));
            this.crn.Checked = MJ.UN.CC;
            this.cri.Checked = MJ.UN.MC;
            this.crh.Checked = MJ.UN.EC;

            // The items are rebuilt on every load. Index 0 stands for 60 and index 1 for any other
            // value; egn and UpdateChangedState read the index as 0 → 60, otherwise 50.
            crg.NN.Clear();
            crg.NN.Add(KD.UN(71866));
            crg.NN.Add(KD.UN(71877));
            if (MJ.UN.CC == 60)
            {
                crg.SelectedIndex = 0;
            }
            else
            {
                crg.SelectedIndex = 1;
            }

            crg.Invalidate();

            crx.Checked = MJ.UN.IC;

            csc.Checked = MJ.UN.RN;

            crd.Enabled = false;
            cre.Enabled = false;

            settingsLoaded = true;
            isLoading = false;
        }

        /// <summary>
        /// Inverse of ApplyQualityLevel. (1024,4) gives 1, (2048,4) gives 2, (2048,8) gives 3 and
        /// (2048,16) gives 4. Any other pair, such as (4096,8), falls back to 3.
        /// </summary>
        private int GetQualityLevel(int fftFrame, int stft)
        {
            int level = 3;
            if ((1024 == fftFrame) && (4 == stft))
            {
                level = 1;
            }
            else if ((2048 == fftFrame) && (4 == stft))
            {
                level = 2;
            }
            else if ((2048 == fftFrame) && (8 == stft))
            {
                level = 3;
            }
            else if ((2048 == fftFrame) && (16 == stft))
            {
                level = 4;
            }
            return level;
        }

        /// <summary>
        /// Writes every control into MJ.UN and returns true in every case. The mode flags are
        /// written first because MJ.UN.AN, just assigned, decides which fields receive the cqz and
        /// cra selections.
        /// </summary>
        public bool egn()
        {
            MJ.UN.AN = useDirectShow ? true : useWas;
            MJ.UN.EN = useWas;
            MJ.UN.FC = cqw.Checked;
            MJ.UN.RN = csc.Checked;
            // The selected item is cast to EC. Any exception, for example from an empty list or an
            // item of another type, is swallowed and leaves the stored value unchanged.
            try { if (MJ.UN.AN) { MJ.UN.EN = ((EC)cqz.CN).UN; } else { MJ.UN.UN = ((EC)cqz.CN).UN; } } catch { }
            try { if (MJ.UN.AN) { MJ.UN.RN = ((EC)cra.CN).UN; } else { MJ.UN.NN = ((EC)cra.CN).UN; } } catch { }
            if (cqu.SelectedIndex == 0)
            {
                MJ.UN.AC = 1;
            }
            else
            {
                MJ.UN.AC = 2;
            }
            // Index 1 gives 48000; index 0 or no selection gives 44100.
            if (cse.SelectedIndex == 1)
            {
                MJ.UN.CN = 48000.0;
            }
            else
            {
                MJ.UN.CN = 44100.0;
            }
            if (csd.SelectedIndex == 1)
            {
                MJ.UN.YC = 32;
            }
            else
            {
                MJ.UN.YC = 16;
            }
            MJ.UN.VN = cru.Checked;
            MJ.UN.CC = crn.Checked;
            MJ.UN.MC = cri.Checked;
            MJ.UN.EC = crh.Checked;
            // Converts the crk slider into the pair of MJ.UN.UN and MJ.UN.NN values.
            ApplyQualityLevel();

            MJ.UN.NC = this.cro.Value;
            MJ.UN.UC = 80 - this.crr.Value;

            MJ.UN.CC = (0 == crg.SelectedIndex) ? 60 : 50;

            MJ.UN.IC = crx.Checked;

            return true;
        }

        /// <summary>
        /// The checks run in order: 1 and 2 have their own pairs. The third check catches 3 and any
        /// value other than 4, giving (2048,8), so the last block runs only for 4.
        /// </summary>
        private void ApplyQualityLevel()
        {
            if (1 == crk.Value)
            {
                MJ.UN.UN = 1024;
                MJ.UN.NN = 4;
                return;
            }
            if (2 == crk.Value)
            {
                MJ.UN.UN = 2048;
                MJ.UN.NN = 4;
                return;
            }
            if (4 != crk.Value)
            {
                MJ.UN.UN = 2048;
                MJ.UN.NN = 8;
                return;
            }
            if (4 == crk.Value)
            {
                MJ.UN.UN = 2048;
                MJ.UN.NN = 16;
                return;
            }
        }

        /// <summary>
        /// Starts an external program with shell execute on OS major versions above 5. On older
        /// systems it tries three commands in turn and shows a message only when all three throw.
        /// </summary>
        private void NN(object UN, EventArgs NN)
        {
            if (System.Environment.OSVersion.Version.Major > 5)
            {
                Process process = new Process();
                process.StartInfo.FileName = KD.UN(71920);
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.RedirectStandardOutput = false;
                process.StartInfo.Arguments = KD.UN(9987);
                process.Start();
                return;
            }
            try
            {
                Process.Start(KD.UN(26758), KD.UN(26783));
            }
            catch
            {
                try
                {
                    Process.Start(KD.UN(26796), KD.UN(26783));
                }
                catch
                {
                    try
                    {
                        Process.Start(KD.UN(71943), KD.UN(71968));
                    }
                    catch
                    {
                        // The format receives two newlines for placeholder 0 and one newline for
                        // placeholder 1.
                        BL.UN(this, string.Format(IP.MISSING_SNDVOL32, Environment.NewLine + Environment.NewLine, Environment.NewLine), IP.MISSING_SNDVOL32_TITLE);
                    }
                }
            }
        }

        /// <summary>
        /// Tries two commands in turn; the message appears only if both throw.
        /// </summary>
        private void CN(object UN, EventArgs NN)
        {
            try
            {
                Process.Start(KD.UN(26758));
            }
            catch
            {
                try
                {
                    Process.Start(KD.UN(26796));
                }
                catch
                {
                    BL.UN(this, string.Format(IP.MISSING_SNDVOL32, Environment.NewLine + Environment.NewLine, Environment.NewLine), IP.MISSING_SNDVOL32_TITLE);
                }
            }
        }

        /// <summary>
        /// Index 0 sets both useWas and useDirectShow, index 1 sets only useDirectShow, and any
        /// other index clears both. The format controls stay visible only for index 0.
        /// </summary>
        private void MN(object UN, EventArgs NN)
        {
            useWas = cqs.SelectedIndex == 0;
            this.useDirectShow = (useWas ? true : 1 == cqs.SelectedIndex);

            csc.Visible = useWas;

            bool showFormat = (useDirectShow && useWas);
            this.csg.Visible = this.csf.Visible = this.csd.Visible = this.cse.Visible = showFormat;

            CN();
            UpdateChangedState();
        }

        private void EN(object UN, EventArgs NN)
        {
            // Save current settings
            SaveSettings();
        }
        /// <summary>
        /// egn must run before the restart so RestartAudio works with the newly written values.
        /// Afterwards the buttons are disabled because the controls and MJ.UN now match.
        /// </summary>
        private void SaveSettings()
        {
            DM.UN.NN();

            egn();

            if (restartNeeded)
            {
                RestartAudio();
            }
            settingsChanged = false;
            crd.Enabled = false;
            cre.Enabled = false;
        }

        /// <summary>
        /// Does nothing while loading, leaving restartNeeded set. Otherwise it clears the flag even
        /// when engine is null and no JF.UN call is made.
        /// </summary>
        private void RestartAudio()
        {
            if (!isLoading)
            {
                if (null != engine)
                {
                    JF.UN.UN(this, false, -1);
                    JF.UN.UN(this, true, -1);
                }
                restartNeeded = false;
            }
        }

        /// <summary>
        /// Reloads only on the first visible change after being hidden. Edits not written by egn
        /// are then replaced by the MJ.UN values.
        /// </summary>
        private void RN(object UN, EventArgs NN)
        {
            if (this.Visible)
            {
                if (!settingsLoaded)
                {
                    LoadSettings();
                }
            }
            else
            {
                settingsLoaded = false;
            }
        }

        private void YN(object UN, EventArgs NN)
        {
            UpdateChangedState();
        }

        private void AN(object UN, EventArgs NN)
        {
            UpdateChangedState();
        }

        private void XN(object UN, EventArgs NN)
        {
            UpdateChangedState();
            // Index 1 is the two-channel choice, because egn maps it to AC = 2; this matches the
            // AC > 1 rule in LoadSettings.
            this.csb.Visible = cqu.SelectedIndex == 1;
        }

        /// <summary>
        /// Each comparison runs only while settingsChanged is still false, so evaluation stops at
        /// the first difference found. Only the checks up to the quality level set restartNeeded;
        /// the later ones just enable the buttons.
        /// </summary>
        private void UpdateChangedState()
        {
            if (!isLoading)
            {
                // A change in either mode flag skips every other comparison and sets restartNeeded
                // in the else branch at the end.
                settingsChanged = (useWas != MJ.UN.EN);
                this.settingsChanged = settingsChanged ? true : (useDirectShow != (MJ.UN.AN || MJ.UN.EN));

                if (!settingsChanged)
                {
                    bool deviceMode = (useDirectShow ? true : useWas);
                    // The Count check avoids casting a selection from an empty list. deviceMode
                    // picks the same pair of MJ.UN fields that egn writes for each mode.
                    if (cra.NN.Count > 0)
                    {
                        if (deviceMode)
                        {
                            settingsChanged = (MJ.UN.RN != ((EC)cra.CN).UN);
                        }
                        else
                        {
                            settingsChanged = (MJ.UN.NN != ((EC)cra.CN).UN);
                        }
                        if (settingsChanged)
                        {
                            restartNeeded = true;
                        }
                    }
                    if (!settingsChanged)
                    {
                        if (cqz.NN.Count > 0)
                        {
                            if (deviceMode)
                            {
                                settingsChanged = (MJ.UN.EN != ((EC)cqz.CN).UN);
                            }
                            else
                            {
                                settingsChanged = (MJ.UN.UN != ((EC)cqz.CN).UN);
                            }
                            if (settingsChanged)
                            {
                                restartNeeded = true;
                            }
                        }
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = crx.Checked != MJ.UN.IC;
                        if (settingsChanged)
                        {
                            restartNeeded = true;
                        }
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = csc.Checked != MJ.UN.RN;
                        if (settingsChanged)
                        {
                            restartNeeded = true;
                        }
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (MJ.UN.FC != cqw.Checked);
                        if (settingsChanged)
                        {
                            restartNeeded = true;
                        }
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (MJ.UN.AC != ((0 == cqu.SelectedIndex) ? 1 : 2));
                        if (settingsChanged)
                        {
                            restartNeeded = true;
                        }
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (MJ.UN.CN != ((0 == cse.SelectedIndex) ? 44100 : 48000));
                        if (settingsChanged)
                        {
                            restartNeeded = true;
                        }
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (MJ.UN.YC != ((0 == csd.SelectedIndex) ? 16 : 32));
                        if (settingsChanged)
                        {
                            restartNeeded = true;
                        }
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (cru.Checked != MJ.UN.VN);
                        if (settingsChanged)
                        {
                            restartNeeded = true;
                        }
                    }
                    if (!settingsChanged)
                    {
                        // Compares against the level derived from the stored pair. A stored
                        // (2048,8) gives 3, so moving crk to 4 counts as a change.
                        settingsChanged = crk.Value != GetQualityLevel(MJ.UN.UN, MJ.UN.NN);
                        if (settingsChanged)
                        {
                            restartNeeded = true;
                        }
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (cro.Value != MJ.UN.NC);
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (crr.Value != 80 - MJ.UN.UC);
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (cri.Checked != MJ.UN.MC);
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (crn.Checked != MJ.UN.CC);
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (crh.Checked != MJ.UN.EC);
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = ((0 == crg.SelectedIndex) ? 60 : 50) != MJ.UN.CC;
                    }
                    if (!settingsChanged)
                    {
                        settingsChanged = (csb.Checked != MJ.UN.VC);
                    }
                }
                else
                {
                    restartNeeded = true;
                }

                crd.Enabled = settingsChanged;
                cre.Enabled = settingsChanged;
            }
        }

        /// <summary>
        /// Saves pending changes when validation runs while the control is visible. It never sets
        /// Cancel, so validation always proceeds.
        /// </summary>
        private void NN(object UN, System.ComponentModel.CancelEventArgs NN)
        {
            if (settingsChanged)
            {
                if (this.Visible)
                {
                    SaveSettings();
                }
            }
        }

        /// <summary>
        /// Discards edits by reloading from MJ.UN. The reload runs with isLoading set, so the live
        /// JF.UN calls in the change handlers do not repeat for the restored values. That is why
        /// JF.UN.UN is called here with false and then true when engine.CN is true.
        /// </summary>
        private void FN(object UN, EventArgs NN)
        {
            if (settingsChanged)
            {
                LoadSettings();

                if (null != engine)
                {
                    if (engine.CN)
                    {
                        {
                            JF.UN.UN(this, false, -1);
                            JF.UN.UN(this, true, -1);
                        }
                    }
                }
                settingsChanged = false;
                crd.Enabled = false;
                cre.Enabled = false;
            }
        }

        /// <summary>
        /// Checking crh needs confirmation; if the user declines, it is unchecked before the value
        /// is passed to JF.UN along with 60 or 50 from crg.
        /// </summary>
        private void JN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {
                if (crh.Checked)
                {
                    if (!ConfirmQualityReduction())
                    {
                        crh.Checked = false;
                    }
                }
                JF.UN.UN(crh.Checked, (0 == crg.SelectedIndex) ? 60 : 50);
                UpdateChangedState();
            }
        }

        /// <summary>
        /// Only a Yes answer returns true; No, or closing the box, returns false.
        /// </summary>
        private bool ConfirmQualityReduction()
        {
            DialogResult answer = BL.UN(this, IP.FEATURE_QUALITY_REDUCTION_MESSAGE, IP.FEATURE_QUALITY_REDUCTION_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            bool confirmed = false;
            if (DialogResult.Yes == answer)
            {
                confirmed = true;
            }
            return confirmed;
        }

        private void TN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {
                if (cru.Checked)
                {
                    if (!ConfirmQualityReduction())
                    {
                        cru.Checked = false;
                    }
                }
                UpdateChangedState();
            }
        }

        private void KN(object UN, EventArgs NN)
        {
            UpdateChangedState();
        }

        private void ZN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {
                UpdateChangedState();
                JF.UN.UN(this.cro.Value);
            }
        }

        /// <summary>
        /// UpdateChangedState runs first, comparing against the still-stored pair, so restartNeeded
        /// is set. The new pair is written only long enough for RestartAudio to run, which also
        /// clears the flag. The old pair is then restored, so MJ.UN keeps its values until egn
        /// saves.
        /// </summary>
        private void QN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {
                UpdateChangedState();
                int savedFftFrame = MJ.UN.UN;
                int savedStft = MJ.UN.NN;
                this.ApplyQualityLevel();
                RestartAudio();
                MJ.UN.UN = savedFftFrame;
                MJ.UN.NN = savedStft;
            }
        }

        private void GN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {
                UpdateChangedState();
                // Uses the same 80-minus inversion as egn for the value passed on.
                JF.UN.NN(80 - this.crr.Value);
            }
        }

        private void PN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {
                UpdateChangedState();
                JF.UN.UN(cri.Checked);
            }
            // Runs even while loading, so cro's Enabled state follows cri after LoadSettings too.
            this.cro.Enabled = cri.Checked;
        }

        /// <summary>
        /// Same live call as JN but without the confirmation prompt.
        /// </summary>
        private void HN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {

                {
                    JF.UN.UN(crh.Checked, (0 == crg.SelectedIndex) ? 60 : 50);
                }
                UpdateChangedState();
            }
        }

        private void LN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {
                JF.UN.NN(crn.Checked);
                UpdateChangedState();
            }
        }

        private void BN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {
                host.MN(cqw.Checked);
                UpdateChangedState();
            }
        }

        private void IN(object UN, EventArgs NN)
        {
            // cry and crr are enabled together with crx, including during loading.
            if (crx.Checked)
            {
                cry.Enabled = true;
                crr.Enabled = true;
            }
            else
            {
                cry.Enabled = false;
                crr.Enabled = false;
            }
            if (!isLoading)
            {
                UpdateChangedState();
                // UpdateChangedState compares before this write. After it, MJ.UN.IC already
                // matches crx, so a later save does not count it again.
                MJ.UN.IC = crx.Checked;

                RestartAudio();
            }
        }

        private void VN(object UN, EventArgs NN)
        {
            // After confirmation, each listed key goes through MJ.UN.UN and the controls are
            // reloaded. restartNeeded is then forced so SaveSettings writes the controls back and
            // restarts even if nothing else differs.
            if (DialogResult.Yes == BL.UN(this, IP.DEFAULT_PREFS, IP.DEFAULT_PREFS_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
            {
                MJ.UN.UN(PrefKey.UseWAS);
                MJ.UN.UN(PrefKey.UseDirectShow);
                MJ.UN.UN(PrefKey.PlaybackDeviceDS);
                MJ.UN.UN(PrefKey.PlaybackDevice);
                MJ.UN.UN(PrefKey.RecordDeviceDS);
                MJ.UN.UN(PrefKey.RecordDevice);
                MJ.UN.UN(PrefKey.Channels);
                MJ.UN.UN(PrefKey.BitDepth);
                MJ.UN.UN(PrefKey.SampleRate);
                MJ.UN.UN(PrefKey.RemotingServer);
                MJ.UN.UN(PrefKey.FFTFrame);
                MJ.UN.UN(PrefKey.STFT);
                MJ.UN.UN(PrefKey.HQMode);
                MJ.UN.UN(PrefKey.BackgroundThresholdVolume);
                MJ.UN.UN(PrefKey.FullDuplexDelay);
                MJ.UN.UN(PrefKey.EchoCancel);
                MJ.UN.UN(PrefKey.UnvoicedThreshold);
                MJ.UN.UN(PrefKey.HQMode);
                MJ.UN.UN(PrefKey.BackgroundCancellation);
                MJ.UN.UN(PrefKey.Huminator);
                MJ.UN.UN(PrefKey.HumFreq);
                MJ.UN.UN(PrefKey.UnvoicedParser);
                MJ.UN.UN(PrefKey.TrueStereo);

                LoadSettings();

                restartNeeded = true;

                SaveSettings();
            }
        }

        /// <summary>
        /// Public way to make the controls show the current MJ.UN values again.
        /// </summary>
        public void UN()
        {
            LoadSettings();
        }

        private void DN(object UN, EventArgs NN)
        {
            // Remembers whether engine.CN was true so JF.UN.UN with true runs after the dialog
            // only in that case.
            bool wasRunning = engine.CN;
            if (wasRunning)
            {
                JF.UN.UN(this, false, -1);
            }

            XI calibration = new XI(engine, 44100);
            calibration.ShowDialog(this);
            // Results is read before Dispose. A null result leaves MJ.UN.MN and MJ.UN.EN
            // unchanged.
            ZV result = calibration.Results;
            calibration.Dispose();
            if (result != null)
            {
                MJ.UN.MN = result.MagnitudeMaximum;
                MJ.UN.EN = result.MagnitudeMinimum;
            }

            if (wasRunning)
            {
                JF.UN.UN(this, true, -1);
            }
        }

        /// <summary>
        /// Like SN and IN, this writes to MJ.UN right away and restarts, instead of waiting for a
        /// save.
        /// </summary>
        private void WN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {
                UpdateChangedState();
                MJ.UN.VC = csb.Checked;
                RestartAudio();
            }
        }

        private void SN(object UN, EventArgs NN)
        {
            if (!isLoading)
            {
                UpdateChangedState();
                MJ.UN.RN = csc.Checked;
                RestartAudio();
            }
        }

        private void UC(object UN, EventArgs NN)
        {
            UpdateChangedState();
        }

        private void NC(object UN, EventArgs NN)
        {
            UpdateChangedState();
        }

        /// <summary>
        /// Disposes cqq, when set, only on the disposing path, then lets the base class release the
        /// rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (cqq != null)
                {
                    cqq.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
