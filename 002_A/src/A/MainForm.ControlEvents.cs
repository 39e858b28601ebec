/*
 * Handles the main form's control events. The biggest job is writing a plain-text report of the
 * current preset's learned voice settings to the file chosen in zg. The other handlers forward
 * clicks and Space/Return keys to the form's own methods, animate the zl link's colors, and run
 * timers. Those timers drive a trial-minutes countdown and one-shot notifications. The report and
 * the countdown both read shared singletons (AppPreferences, PresetContainer, LearningSettings)
 * and the field ul, so those must be loaded before these handlers fire.
 */
using System;
using ZalriDor.Security.Client.Helpers;
using System.Drawing;
using System.IO;
using System.ServiceModel;

using ZalriDor.VoiceMorph;
using ZalriDor.MorphGlue;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Remoting;
using ZalriDor.ZenviRa;

namespace A
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Nothing is written unless zg.ShowDialog returns OK and the last-used preset still
        /// exists; a cancelled dialog or a missing preset returns silently with no message.
        /// </summary>
        private void CK(object sender, System.EventArgs e)
        {
            // Now generate the local .txt file to be saved 

            if (DialogResult.OK == zg.ShowDialog(this))
            {
                PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
                if (preset != null)
                {
                    // The learning item is not null-checked, so every field read below assumes
                    // LearningSettings has an entry for this preset.
                    LearningItem learning = LearningSettings.Instance.GetLearningItem(preset);

                    string report = string.Empty;
                    string newLine = Environment.NewLine;
                    string blankLine = newLine + newLine;
                    report += SJ.MY(10315) + newLine;
                    report += SJ.MY(10370) + blankLine;
                    report += SJ.MY(10425);
                    report += preset.PresetName;
                    report += blankLine;

                    // Pitch is stored as a frequency ratio and converted to octaves by log base 2:
                    // a ratio of 2.0 gives 1, 1.0 gives 0, and 0.5 gives -1.
                    float pitchOctaves = (float)Math.Log(learning.Pitch, 2.0);
                    float timbreOctaves = 0.0f;
                    // Negative timbre shifts are reported as stored, while positive ones are
                    // doubled: 0.25 becomes 0.5 but -0.25 stays -0.25.
                    if (learning.TimbreShift < 0.0f) timbreOctaves = learning.TimbreShift;
                    else timbreOctaves = learning.TimbreShift * 2.0f;

                    report += SJ.MY(10440);
                    // Positive and zero values get a prefix string each and negative values get
                    // none, because the formatted number already carries its own minus sign. The
                    // same three-way pattern repeats for timbre and for each EQ gain.
                    if (pitchOctaves > 0.0f)
                    {
                        report += SJ.MY(7965);
                    }
                    else if (pitchOctaves == 0.0f)
                    {
                        report += SJ.MY(772);
                    }
                    report += String.Format(SJ.MY(10473), pitchOctaves);
                    report += newLine;

                    report += SJ.MY(10486);
                    if (timbreOctaves > 0.0f)
                    {
                        report += SJ.MY(7965);
                    }
                    else if (timbreOctaves == 0.0f)
                    {
                        report += SJ.MY(772);
                    }
                    report += String.Format(SJ.MY(10473), timbreOctaves);
                    report += newLine;

                    report += SJ.MY(2479);
                    // TimbreStrength is written as a percentage, so 0.75 is appended as 75.
                    report += learning.TimbreStrength * 100f;
                    report += SJ.MY(2021);
                    report += blankLine;

                    report += SJ.MY(10519) + newLine;
                    report += SJ.MY(10554) + newLine;
                    report += SJ.MY(10589);
                    report += blankLine;

                    // eqGains is indexed by the same i as eqBands, so EQ must hold at least as
                    // many entries as dyk() returns or the loop throws IndexOutOfRangeException.
                    int[] eqGains = learning.EQ;
                    int[] eqBands = dyk();
                    string padding = SJ.MY(10698);
                    for (int i = 0; i < eqBands.Length; i++)
                    {
                        string band = eqBands[i].ToString();
                        // Bands of 1000 or more are shown in thousands using integer division plus
                        // a suffix, so 1500 prints as "1" and 16000 as "16".
                        if (eqBands[i] >= 1000) band = (eqBands[i] / 1000).ToString() + SJ.MY(10719);
                        // Pads each band label to a five-character column; a longer label gets no
                        // padding.
                        report += band + padding.Substring(0, Math.Max(0, Math.Min(padding.Length, 5 - band.Length))) + SJ.MY(10722);

                        if (eqGains[i] > 0)
                        {
                            report += SJ.MY(7965);
                        }
                        else if (eqGains[i] == 0)
                        {
                            report += SJ.MY(772);
                        }
                        // Gains are stored as integers in fifths of a unit; dividing by 5.0f turns
                        // a stored 7 into 1.4 and -3 into -0.6.
                        float gain = eqGains[i] / 5.0f;
                        report += gain.ToString();
                        report += newLine;
                    }
                    report += blankLine;

                    report += SJ.MY(10727) + newLine;
                    report += SJ.MY(10754) + blankLine;
                    // Each post effect gets its own prefixed entry. Only the two compressor types
                    // add parameter lines, and a type matched by no case writes just the prefix
                    // and a newline.
                    foreach (PostEffect pe in learning.PostEffects)
                    {
                        report += SJ.MY(10781);
                        switch (pe.EffectsType)
                        {
                            case EffectType.DistortionPlusCompressor:
                                {
                                    report += SJ.MY(10792);
                                    report += newLine;
                                    // Mix is scaled by ten and rounded, so 0.46 prints as 5.
                                    report += SJ.MY(10807) + (Math.Round(pe.Mix * 10.0f)).ToString();
                                    report += newLine;
                                    // Math.Round rounds halves to even by default, so a
                                    // DistortionLevel of 10000 gives 2.5 and prints as 2, not 3.
                                    report += SJ.MY(10842) + (Math.Round(pe.DistortionLevel / 4000.0f)).ToString();
                                    report += newLine;
                                    break;
                                }
                            case EffectType.Compressor:
                                {
                                    report += SJ.MY(10869);
                                    report += newLine;
                                    report += SJ.MY(10884) + (Math.Round(pe.DistortionLevel)).ToString();
                                    report += newLine;
                                    // Unlike the combined effect, this Mix is not rounded, so the
                                    // float's own formatting can print a fractional value such as
                                    // 3.5.
                                    report += SJ.MY(10907) + (pe.Mix * 10.0f).ToString();
                                    report += newLine;
                                    break;
                                }
                            case EffectType.Distortion:
                                {
                                    report += SJ.MY(10930);
                                    break;
                                }
                            case EffectType.Robot:
                                {
                                    report += SJ.MY(10945);
                                    break;
                                }
                            case EffectType.Compander:
                                {
                                    report += SJ.MY(10968);
                                    break;
                                }
                            case EffectType.Limiter:
                                {
                                    report += SJ.MY(10983);
                                    break;
                                }
                        }

                        report += newLine;
                    }

                    // Constructing a StreamWriter from a path creates the file or overwrites an
                    // existing one, using UTF-8 encoding.
                    StreamWriter writer = new StreamWriter(zg.FileName);
                    writer.Write(report);
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        private void RK(object sender, System.EventArgs e)
        {
            IY();
        }

        private void TK(object sender, System.EventArgs e)
        {
            this.NK();
        }

        private void BK(object sender, System.EventArgs e)
        {
            this.UP();
        }

        private void VK(object sender, System.EventArgs e)
        {
            EY();
        }

        private void DK(object sender, System.EventArgs e)
        {
            HY();
        }

        private void QK(object sender, System.EventArgs e)
        {

        }

        private void ZK(object sender, System.EventArgs e)
        {

        }

        private void UK(object sender, System.EventArgs e)
        {

        }

        private void OK(object sender, System.EventArgs e)
        {
            this.ZK();
        }

        private void ZK()
        {
            this.VK();
            zj.BackColor = Color.FromArgb(20, 20, 20);
            zj.LinkColor = Color.FromArgb(120, 200, 255);
            WY(SJ.MY(8186));
        }

        private void IK(object sender, System.EventArgs e)
        {
            DY();
        }

        /// <summary>
        /// yg stays visible whenever FR.MY() returns false; nothing else changes here.
        /// </summary>
        private void XK(object sender, System.EventArgs e)
        {
            if (FR.MY())
            {
                yg.Visible = false;
            }

        }

        /// <summary>
        /// Adds only the Underline bit to zl's current style, keeping bold or italic. A new Font is
        /// needed because Font objects cannot be changed in place.
        /// </summary>
        private void GK(object sender, System.EventArgs e)
        {
            zl.ForeColor = Color.Red;
            zl.Font = new Font(zl.Font, zl.Font.Style | FontStyle.Underline);
        }

        /// <summary>
        /// Clears only the Underline bit, reversing GK, and returns zl to IndianRed.
        /// </summary>
        private void JK(object sender, System.EventArgs e)
        {
            zl.ForeColor = Color.IndianRed;
            zl.Font = new Font(zl.Font, zl.Font.Style & ~FontStyle.Underline);
        }

        /// <summary>
        /// While zl is Red, as GK sets it, the color is left alone. Otherwise IndianRed switches to
        /// Salmon and any other color becomes IndianRed, so repeated calls make zl alternate
        /// between the two shades.
        /// </summary>
        private void AK(object sender, System.EventArgs e)
        {
            if (zl.ForeColor != Color.Red)
            {
                if (zl.ForeColor == Color.IndianRed)
                {
                    zl.ForeColor = Color.Salmon;
                }
                else
                {
                    zl.ForeColor = Color.IndianRed;
                }
            }
        }

        private void FK(object sender, System.EventArgs e)
        {
            this.UK();
        }

        private void MN(object sender, System.EventArgs e)
        {
            // um is stopped while DY runs so it cannot tick again mid-call; restarting it begins a
            // full new interval.
            um.Stop();
            DY();
            um.Start();
        }

        private void UK()
        {
            // -1 marks that the remaining minutes have not been loaded yet, so the first call
            // fetches MinutesLeft and later calls count down from it.
            if (-1 == ul)
            {
                SSY trial = NSY.MY(SingleInstance.ProductCode);
                ul = trial.MinutesLeft;
            }
            else
            {
                if (ul > 0)
                {
                    // Each call takes one minute off ul, so the displayed time only tracks real
                    // minutes if this runs once per minute.
                    --ul;
                }
                else
                {
                    // At zero, um is replaced by a new timer that ticks hourly and runs MN. The
                    // old timer is stopped first so it stops firing, and any handlers it had are
                    // not carried over to the new one.
                    um.Stop();
                    um = new System.Windows.Threading.DispatcherTimer();
                    um.Tick += new EventHandler(this.MN);
                    um.Interval = new TimeSpan(1, 0, 0);
                    um.Start();
                }
            }
            // Splits ul minutes into days, hours and minutes by truncation: for 1530, days is 1,
            // hours is (1530 - 1440) / 60 = 1, and minutes is 1530 - 1440 - 60 = 30.
            int days = (int)(ul / 60.0 / 24.0);
            int hours = (int)((ul - (24 * 60 * days)) / 60.0);
            int minutes = ul - (24 * 60 * days) - (60 * hours);
            zm.Text = String.Format(MorphVOXPro.MyResources.MAIN_TRAIL_ELAPSED, days, hours, minutes);
        }


        private void YN(object sender, System.EventArgs e)
        {
            // zo is stopped and disabled before the event is raised, so this handler fires only
            // once per start of zo.
            zo.Stop();
            zo.Enabled = false;

            EventHub.Instance.RaiseYE(this);
        }

        private void SN(object sender, System.EventArgs e)
        {
            // Runs on every tick of its timer, so alarms are checked only as often as that timer
            // fires.
            AlarmScheduler.Instance.CheckAlarms();
        }

        private void PN(object sender, System.EventArgs e)
        {
            // Like YN, this stops zr before raising so the notification fires once per start of
            // zr.
            zr.Stop();
            zr.Enabled = false;

            EventHub.Instance.RaiseME(this, true);
        }

        private WC dyl()
        {
            return ud;
        }

        private HS dym()
        {
            return tl;
        }

        private void KN(object sender, System.EventArgs e)
        {
            // KN and NN share these three reset steps and differ only afterwards: KN calls EP,
            // while NN reloads the last-used preset through SY(preset, true).
            PresetContainer.Instance.ClearChanged();

            zn.State = PresetEditState.Normal;

            zt.Visible = false;

            EP();
        }

        private void NN(object sender, System.EventArgs e)
        {
            PresetContainer.Instance.ClearChanged();

            zn.State = PresetEditState.Normal;

            zt.Visible = false;

            PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);

            this.SY(preset, true);
        }

        private void EN(object sender, System.EventArgs e)
        {

            // Keeps a single GP window. A new one is created only if none exists or the last one
            // was closed.
            if (ty == null || ty.IsDisposed)
            {
                ty = new GP();
                // Show(this) makes the form the window's owner, so the window stays above it and
                // minimizes along with it.
                ty.Show(this);
            }
            else
            {
                ty.BringToFront();
            }
        }

        private void HN(object sender, System.EventArgs e)
        {
            this.KS();
        }

        private void LN(object sender, System.EventArgs e)
        {
            dyq();
        }

        private void WN(object sender, System.EventArgs e)
        {
            dyt();
        }

        private void CN(object sender, System.EventArgs e)
        {
            // Flips the stored mute preference by passing its negation to YY, so each call toggles
            // mute.
            this.YY(!AppPreferences.Instance.MuteMicrophone);
        }

        private void RN(object sender, System.EventArgs e)
        {
            // Setting DialogResult before Close lets a caller that opened this form with
            // ShowDialog see OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void KY(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.KS();
        }

        /// <summary>
        /// Refreshes the three check marks from AppPreferences each time this runs, so they reflect
        /// changes made elsewhere since the last refresh.
        /// </summary>
        private void MY(object sender, CancelEventArgs e)
        {
            aac.Checked = AppPreferences.Instance.AudioEngineOn;
            aad.Checked = AppPreferences.Instance.DuplexOn;
            aae.Checked = AppPreferences.Instance.MuteMicrophone;
        }

        private void TN(object sender, EventArgs e)
        {
            // Skipped while tm is true. Otherwise it takes the first item matching the key
            // SJ.MY(8215) among zz's direct items and casts it to a combo box to read its selected
            // preset.
            if (tm == false)
            {
                ToolStripItem[] items = zz.Items.Find(SJ.MY(8215), false);
                if (items != null)
                {
                    var preset = (PresetItem)((ToolStripComboBox)items[0]).SelectedItem;
                    if (preset != null)
                    {
                        // dzd runs only when the combo box actually has a selected PresetItem.
                        dzd(preset);
                    }
                }
            }
        }

        private void MY(object sender, KeyPressEventArgs e)
        {
            // In KeyPress events Enter arrives as '\r', so this and the two handlers below accept
            // Space or Enter like a click.
            if (e.KeyChar == ' ' || e.KeyChar == '\r')
            {
                dyt();
            }
        }

        private void YY(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ' || e.KeyChar == '\r')
            {
                dyq();
            }
        }

        private void SY(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == ' ' || e.KeyChar == '\r')
            {
                this.YY(!vy.Checked);
            }
        }

        private void MY(object sender, PreviewKeyDownEventArgs e)
        {
            // This and the handlers below test the same two keys at PreviewKeyDown, where
            // Keys.Return is the Enter key. Each maps them to a different action method.
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.EK();
            }
        }
        private void YY(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.CK();
            }
        }

        private void SY(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.TK();
            }
        }

        private void PY(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.HK();
            }
        }

        private void KY(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.LK();
            }
        }

        private void NY(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.WK();
            }
        }

        private void EY(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.RK();
            }
        }

        private void HY(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.ZK();
            }
        }

        private void LY(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.BK();
            }
        }

        private void WY(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.DK();
            }
        }

        private void CY(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
            {
                this.QK();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // zy is disposed only when vb is non-null, so a null vb also skips disposing the tray
            // icon.
            if (disposing && (vb != null))
            {
                vb.Dispose();
                // Mono's NotifyIcon does not add itself to the container it is given; left to its
                // finalizer, the tray icon blocks the end of the process.
                zy.Dispose();
            }
            // The base class disposes its components after the fields above are released.
            base.Dispose(disposing);
        }

    }
}
