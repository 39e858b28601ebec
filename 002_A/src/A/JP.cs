/*
 * Builds a read-only support report in a rich text box and lets the user view and change an
 * affiliate number. The constructor creates the controls, then ShowSystemInfo appends machine,
 * runtime, uptime and network details. It follows these with product and license lines carrying a
 * SHA-1 check value, audio settings, the pipe lists and the current preset. The constructor then
 * pulls the digits that follow a marker in the license text into affiliateId, falling back to a
 * default. Edits to the affiliate box are checked on every change, and accepted values are kept in
 * affiliateId for the save button to pass to NSY.YY. The copy menu item and the logo both copy the
 * whole report to the clipboard.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Drawing;
using ZalriDor.VoiceMorph;
using ZalriDor.Security.Client.Helpers;
using System.Collections.Generic;
using System.Diagnostics;
using ZalriDor.MorphGlue;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace A
{
    /// <summary>
    /// Shows system and license information for support.
    /// </summary>
    public class JP : System.Windows.Forms.Form
    {
        #region form controls

        private System.Windows.Forms.RichTextBox infoTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label affiliateLabel;
        private System.Windows.Forms.TextBox affiliateTextBox;
        private System.Windows.Forms.Button saveAffiliateButton;

        #endregion

        /// <summary>
        /// Holds the last accepted affiliate value: invalid edits are reverted to it, and the save
        /// button parses it.
        /// </summary>
        String affiliateId; // affiliate id

        String newLine = Environment.NewLine; // new line
        const string spacing = "                 "; // info spacing

        private const string MachineNameLabel = "Machine Name";
        private const string CurrentUserLabel = "Current User";
        private const string DomainLabel = "Domain";
        private const string OperatingSystemLabel = "Operating System";
        private const string FrameworkLabel = ".NET Framework";
        private const string TimeRunningLabel = "Time Running";
        private const string IpAddressLabel = "IP Address";
        private const string UserLabel = "User";
        private const string RemainingLabel = "Remaining";

        public JP()
        {
            //
            // Required for Windows Form Setup
            //
            this.InitializeComponent();

            // Setup the font for the textbox
            infoTextBox.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9.0f);

            // Writes into infoTextBox, so it must come after InitializeComponent has created the
            // controls.
            this.ShowSystemInfo(); // do the system info thing
            affiliateId = SJ.MY(2881); // default affiliate, overridden from the license below

            // NSY.HY supplies the license text that is searched for the opening marker SJ.MY(2884)
            // and the closing marker SJ.MY(2895).
            string licenseText = NSY.HY(SingleInstance.ProductCode);
            #region extractTags
            int i = licenseText.IndexOf(SJ.MY(2884));
            if (i >= 0)
            {
                // The closing marker is searched from the opening match onward, so a closing
                // marker earlier in the text is ignored.
                int j = licenseText.IndexOf(SJ.MY(2895), i);
                string s;
                if (j >= 0)
                {
                    // The value starts five characters after the start of the opening match and
                    // ends at the closing match.
                    i += 5;
                    s = licenseText.Substring(i, j - i);
                }
                else
                {
                    // With no closing marker, the value runs to the end of the license text.
                    i += 5;
                    s = licenseText.Substring(i);
                }

                if (s.Length != 0)
                {
                    string digits = string.Empty;
                    // Keeps only the characters Char.IsNumber accepts, in order; "a12b3" becomes
                    // "123".
                    foreach (char c in s)
                    {
                        if (Char.IsNumber(c)) digits += c.ToString();
                    }
                    // A value with no digits leaves the default in place.
                    if (digits.Length > 0)
                    {
                        affiliateId = digits; // got a real one!
                    }
                }
            }
            #endregion
            // Setting Text raises TextChanged, whose handler stores the value again and shows the
            // save button.
            affiliateTextBox.Text = affiliateId;
            // This runs after the assignment above, so the button appears only after a user edit.
            saveAffiliateButton.Visible = false;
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

        #region System Info

        private void ShowSystemInfo()
        {
            AppendSystemInfo();
            this.AppendExtraInfo();
        }

        private void AppendSystemInfo()
        {
            // Title
            infoTextBox.SelectionFont = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9.0f, System.Drawing.FontStyle.Underline);
            // Each SelectionFont assignment sets the font for the text appended after it. The
            // title is therefore underlined, and the next assignment returns to the plain 9-point
            // font for the rest of the report.
            infoTextBox.AppendText(SJ.MY(876) + newLine + newLine); // title

            infoTextBox.SelectionFont = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9.0f);

            // Machine Name
            infoTextBox.AppendText(SJ.MY(915));
            // Pads each label to a common column: the spacing text minus the label's length. A
            // label longer than the spacing text gets no padding.
            infoTextBox.AppendText(SJ.MY(944).Substring(Math.Min(SJ.MY(944).Length, SJ.MY(979).Length)));
            infoTextBox.AppendText(Environment.MachineName + newLine);

            // Current User
            infoTextBox.AppendText(SJ.MY(1004));
            // Uses the same padding rule as the machine name, computed from this label's own text.
            infoTextBox.AppendText(SJ.MY(944).Substring(Math.Min(SJ.MY(944).Length, SJ.MY(1033).Length)));
            infoTextBox.AppendText(Environment.UserName + newLine);

            // Domain
            infoTextBox.AppendText(SJ.MY(1058) + AppPreferences.Instance.CultureName);
            // The culture name from the preferences, appended just above, is followed by a blank
            // line before the operating-system entry.
            infoTextBox.AppendText(newLine + newLine);
            infoTextBox.AppendText(SJ.MY(1079));

            // The version of a system file that only Windows has; none where the file is missing.
            string systemFile = System.IO.Path.Combine(Environment.SystemDirectory, SJ.MY(1116));
            FileVersionInfo fvi = File.Exists(systemFile) ? FileVersionInfo.GetVersionInfo(systemFile) : null;

            infoTextBox.AppendText(SJ.MY(944).Substring(Math.Min(SJ.MY(944).Length, SJ.MY(1141).Length)));
            // An empty value is written when the system file was not found.
            infoTextBox.AppendText((fvi == null ? string.Empty : fvi.ProductVersion) + newLine);

            // .NET Framework
            infoTextBox.AppendText(SJ.MY(1174));
            infoTextBox.AppendText(SJ.MY(944).Substring(Math.Min(SJ.MY(944).Length, SJ.MY(1207).Length)));
            // Environment.Version is the version of the running common language runtime.
            infoTextBox.AppendText(Environment.Version.ToString() + newLine);

            // Time Running
            Int64 time = unchecked((uint)Environment.TickCount); // note this will roll over every 49.7 days
            // Whole days of uptime are counted into the hours shown below; 90000000 ms shows
            // 25 hours.
            TimeSpan span = TimeSpan.FromMilliseconds(time);
            // Minutes and Seconds are the 0–59 parts left after the whole hours; 3,725,000 ms
            // shows 1, 2 and 5.
            string sTimeSpan = (Int64)span.TotalHours + SJ.MY(1236) + span.Minutes + SJ.MY(1253) + span.Seconds + SJ.MY(1274);
            infoTextBox.AppendText(SJ.MY(1291));
            infoTextBox.AppendText(SJ.MY(944).Substring(Math.Min(SJ.MY(944).Length, SJ.MY(1320).Length)));
            infoTextBox.AppendText(sTimeSpan + newLine);

            // IP Address
            IPAddress [] ips = Dns.GetHostEntry(Environment.MachineName).AddressList; 
            String outs = "";
            // Addresses are joined with SJ.MY(1345) between them and none after the last. Three
            // addresses give two separators, and an empty list writes an empty value.
            for (int i = 0; i < ips.Length; i++)
            {
                outs += ips[i].ToString();
                if (i < (ips.Length - 1))
                    outs += SJ.MY(1345);
            }
            infoTextBox.AppendText(SJ.MY(1350));
            infoTextBox.AppendText(SJ.MY(944).Substring(Math.Min(SJ.MY(944).Length, SJ.MY(1375).Length)));
            infoTextBox.AppendText(outs + newLine);

            infoTextBox.AppendText(newLine);
            // This product line is written here and also passed to AppendLicenseInfo, where it
            // starts the hashed text.
            string productLine = String.Format(SJ.MY(1396), Application.ProductName, Application.ProductVersion);
            infoTextBox.AppendText(productLine);
            infoTextBox.AppendText(newLine);

            AppendLicenseInfo(productLine);

            // directory
            String directory = Path.GetDirectoryName(Application.ExecutablePath);
            infoTextBox.AppendText(SJ.MY(1411) + directory + newLine);

            // try to find Windows Direct Sound
            infoTextBox.AppendText(SJ.MY(1438) + VSY.MY().ToString() + newLine);
            infoTextBox.AppendText(newLine);

            infoTextBox.AppendText(SJ.MY(1473));

            // Exactly one backend line is written; UseWAS is tested first, so it wins when both
            // flags are set.
            if (AppPreferences.Instance.UseWAS)
            {
                infoTextBox.AppendText(SJ.MY(1512));
            }
            else if (AppPreferences.Instance.UseDirectShow)
            {
                infoTextBox.AppendText(SJ.MY(1555));
            }
            else
            {
                infoTextBox.AppendText(SJ.MY(1576));
            }         

            infoTextBox.AppendText(newLine);

            // The format SJ.MY(1589) receives sample rate, bit depth and channel count as
            // arguments 0, 1 and 2.
            infoTextBox.AppendText(string.Format(SJ.MY(1589), AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels));
            infoTextBox.AppendText(newLine);

            // show if debug file stuff is on
            infoTextBox.AppendText(string.Format(SJ.MY(1674), AppPreferences.Instance.TrueStereo ? SJ.MY(1724) : SJ.MY(1719)));
            infoTextBox.AppendText(newLine);

            infoTextBox.AppendText(newLine);

            // Target/Source named pipes
            infoTextBox.AppendText(SJ.MY(1731) + newLine);

            string pipeGUID = String.Empty;

            // which guid
            Guid MyPipeGUID = Guid.Empty;
            // Under DirectShow the selected device is matched by name against the string
            // RecordDeviceDS; otherwise it is matched by Id against the Guid RecordDevice. Only
            // the variable for the active mode is set.
            if (AppPreferences.Instance.UseDirectShow)
            { pipeGUID = AppPreferences.Instance.RecordDeviceDS; }
            else
            { MyPipeGUID = AppPreferences.Instance.RecordDevice; }

            // you can get some from multiple apps potentially
            foreach (SS pipe in JY.MY(AppPreferences.Instance.UseWAS, AppPreferences.Instance.UseDirectShow, true))
            {
                // Each pipe name goes on its own line, followed by the SJ.MY(1756) marker when it
                // is the device selected in the preferences.
                infoTextBox.AppendText(pipe.Name);

                // if mine
                if (AppPreferences.Instance.UseDirectShow)
                {
                    if (pipe.Name == pipeGUID)
                    {
                        infoTextBox.AppendText(SJ.MY(1756));
                    }
                }
                else if (pipe.Id == MyPipeGUID)
                {
                    infoTextBox.AppendText(SJ.MY(1756));
                }
                infoTextBox.AppendText(newLine);
            }
            infoTextBox.AppendText(newLine);

            // Source/Target named pipes
            infoTextBox.AppendText(SJ.MY(1783) + newLine);

            // which guid
            if (AppPreferences.Instance.UseDirectShow)
            {
                // The same two variables are reused for the playback device, which is matched the
                // same way in the loop below.
                pipeGUID = AppPreferences.Instance.PlaybackDeviceDS;
            }
            else
            {
                MyPipeGUID = AppPreferences.Instance.PlaybackDevice;
            }

            // you can get some from multiple apps potentially
            foreach (SS pipe in JY.MY(AppPreferences.Instance.UseDirectShow, AppPreferences.Instance.UseWAS))
            {
                infoTextBox.AppendText(pipe.Name);

                // if mine
                if (AppPreferences.Instance.UseDirectShow)
                {
                    if (pipe.Name == pipeGUID)
                    {
                        infoTextBox.AppendText(SJ.MY(1756));
                    }
                }
                else if (pipe.Id == MyPipeGUID)
                {
                    infoTextBox.AppendText(SJ.MY(1756));
                }
                infoTextBox.AppendText(newLine);
            }
            infoTextBox.AppendText(newLine);

            int fftSize = AppPreferences.Instance.STFT;
            int stepSize = AppPreferences.Instance.FFTFrame;

            string mode = string.Empty;
            // Only these four pairs of FFTFrame and STFT get a mode name; FFTFrame 2048 with STFT
            // 8 picks SJ.MY(1854). Any other pair writes the label with an empty value.
            if (stepSize == 1024 && fftSize == 4)
            { mode = SJ.MY(1820); }
            else if (stepSize == 2048 && fftSize == 4)
            { mode = SJ.MY(1833); }
            else if (stepSize == 2048 && fftSize == 8)
            { mode = SJ.MY(1854); }
            else if (stepSize == 2048 && fftSize == 16)
            { mode = SJ.MY(1877); }
            infoTextBox.AppendText(SJ.MY(1892) + mode + newLine);

            // Maps the threshold onto a 0–100 scale with integer math: 0 gives 100, 20 gives 60 *
            // 100 / 80 = 75, 30 gives 62 after truncation, and 80 gives 0.
            int volume = (80 - AppPreferences.Instance.UnvoicedThreshold) * 100 / 80;
            // Most on/off settings in this block use SJ.MY(1981) for true and SJ.MY(1974) for
            // false.
            infoTextBox.AppendText(SJ.MY(1923) + (AppPreferences.Instance.BackgroundCancellation ? SJ.MY(1981) : SJ.MY(1974)) + newLine);
            infoTextBox.AppendText(SJ.MY(1986) + AppPreferences.Instance.BackgroundThresholdVolume + SJ.MY(2021) + newLine);
            infoTextBox.AppendText(SJ.MY(2024) + (AppPreferences.Instance.UnvoicedParser ? SJ.MY(1981) : SJ.MY(1974)) + newLine);
            infoTextBox.AppendText(SJ.MY(2055) + volume + SJ.MY(2021) + newLine);
            infoTextBox.AppendText(SJ.MY(2086) + AppPreferences.Instance.HumFreq + SJ.MY(2117) + (AppPreferences.Instance.Huminator ? SJ.MY(1981) : SJ.MY(1974)) + newLine);
            infoTextBox.AppendText(SJ.MY(2130) + (AppPreferences.Instance.EchoCancel ? SJ.MY(1981) : SJ.MY(1974)) + newLine);
            infoTextBox.AppendText(SJ.MY(2173) + (AppPreferences.Instance.HQMode ? SJ.MY(1981) : SJ.MY(1974)) + newLine);
            infoTextBox.AppendText(newLine);
            infoTextBox.AppendText(SJ.MY(2212) + (AppPreferences.Instance.MuteMicrophone ? SJ.MY(1981) : SJ.MY(1974)) + newLine);
            infoTextBox.AppendText(SJ.MY(2247) + (AppPreferences.Instance.AudioEngineOn ? SJ.MY(1981) : SJ.MY(1974)) + newLine);
            infoTextBox.AppendText(SJ.MY(2268) + (AppPreferences.Instance.DuplexOn ? SJ.MY(1981) : SJ.MY(1974)) + newLine);

            // The talk key counts as on only when a key value is set and TalkKeyOn is true.
            infoTextBox.AppendText(SJ.MY(2285) + ((AppPreferences.Instance.TalkKeyValue != string.Empty && AppPreferences.Instance.TalkKeyOn) ? SJ.MY(1981) : SJ.MY(1974)));

            // The key value is shown whenever one is set, even when the talk key is off.
            if (AppPreferences.Instance.TalkKeyValue != string.Empty)
            {
                infoTextBox.AppendText(SJ.MY(2314) + AppPreferences.Instance.TalkKeyValue + SJ.MY(2321));
            }
            infoTextBox.AppendText(newLine);

            // The flag is inverted here: NoDirectInput set to true picks SJ.MY(1974), the text
            // other lines use for false.
            infoTextBox.AppendText(SJ.MY(2326) + (AppPreferences.Instance.NoDirectInput ? SJ.MY(1974) : SJ.MY(1981)) + newLine);
            infoTextBox.AppendText(SJ.MY(2373) + (AppPreferences.Instance.StandardUIFlag ? SJ.MY(1981) : SJ.MY(1974)) + newLine);
            infoTextBox.AppendText(newLine);

            PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
            // No preset section is written when the last preset is not found. The learned values
            // also need a learning item for that preset.
            if (preset != null)
            {
                infoTextBox.AppendText(SJ.MY(2398) + preset.PresetName + newLine); // which shows your current preset
                LearningItem learned = LearningSettings.Instance.GetLearningItem(preset);
                if (learned != null)
                {
                    // Pitch is shown as its base-2 logarithm: a ratio of 2 shows 1, 0.5 shows -1,
                    // and 1 shows 0.
                    float pitch = (float)Math.Log(learned.Pitch, 2);
                    infoTextBox.AppendText(SJ.MY(2423) + pitch + newLine);
                    infoTextBox.AppendText(SJ.MY(2450) + learned.TimbreShift + newLine);
                    infoTextBox.AppendText(SJ.MY(2479) + learned.TimbreStrength + newLine + newLine);
                    infoTextBox.AppendText(SJ.MY(2514) + newLine); // effects

                    foreach (PostEffect pe in learned.PostEffects)
                    {
                        // Writes one line per post effect, by its type name, in the order the
                        // learning item holds them.
                        infoTextBox.AppendText(pe.EffectsType.ToString() + newLine);
                    }
                }
            }
        }

        private void AppendLicenseInfo(String prefix)
        {
            string user = string.Empty;
            Int32 minutesLeft = 0;
            bool timedLicense = false;

            // Reads the same license record as GP.GetLicenseStatus, but the minutes are written
            // raw, not split into days and hours.
            SSY license = NSY.MY(SingleInstance.ProductCode);

            user = license.User;
            minutesLeft = license.MinutesLeft;

            timedLicense = (YSY.Timed == license.ActType);

            infoTextBox.AppendText(SJ.MY(2533));
            infoTextBox.AppendText(SJ.MY(944).Substring(Math.Min(SJ.MY(944).Length, SJ.MY(2546).Length)));
            infoTextBox.AppendText(user + newLine);
            infoTextBox.AppendText(SJ.MY(2555));
            infoTextBox.AppendText(SJ.MY(944).Substring(Math.Min(SJ.MY(944).Length, SJ.MY(2578).Length)));
            infoTextBox.AppendText(minutesLeft + newLine);
            // The hashed text is the product line, user, minutes left and SJ.MY(2597)
            // concatenated, so a change to any of them changes the hex value written below.
            string c = prefix + user + minutesLeft + SJ.MY(2597);

            infoTextBox.AppendText(HashText(c) + newLine);
            infoTextBox.AppendText(newLine);

            // A timed activation adds one extra note line.
            if (timedLicense)
            {
                infoTextBox.AppendText(SJ.MY(2612));
                infoTextBox.AppendText(newLine);
            }
        }

        private string HashText(string text)
        {
            string hash = string.Empty;
            // UnicodeEncoding yields UTF-16 little-endian bytes, two per character for most text,
            // so the hash depends on that encoding.
            byte[] bytes = new UnicodeEncoding().GetBytes(text);
            using (SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider())
            {
                // BitConverter.ToString writes each byte as two uppercase hex digits joined by
                // hyphens; SJ.MY(2637) is then removed from that text.
                hash = BitConverter.ToString(sha.ComputeHash(bytes)).Replace(SJ.MY(2637), "");
            }
            return hash;
        }

        private void AppendExtraInfo()
        {
        }
        #endregion

        /// <summary>
        /// Created in InitializeComponent and passed to the context menu, so Dispose releases the
        /// menu through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip copyContextMenu;
        private System.Windows.Forms.ToolStripMenuItem copyMenuItem;
        private ImageButtons.ImageButton logoPicture;

        #region Windows Form Designer generated code

        /// <summary>
        /// Setup the windows form details
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JP));
            this.infoTextBox = new System.Windows.Forms.RichTextBox();
            this.copyContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.okButton = new System.Windows.Forms.Button();
            this.affiliateLabel = new System.Windows.Forms.Label();
            this.affiliateTextBox = new System.Windows.Forms.TextBox();
            this.saveAffiliateButton = new System.Windows.Forms.Button();
            this.logoPicture = new ImageButtons.ImageButton();
            this.copyContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // infoTextBox
            // 
            resources.ApplyResources(this.infoTextBox, SJ.MY(2640));
            this.infoTextBox.ContextMenuStrip = this.copyContextMenu;
            this.infoTextBox.Name = SJ.MY(2640);
            this.infoTextBox.ReadOnly = true;
            this.infoTextBox.TabStop = false;
            // 
            // copyContextMenu
            // 
            this.copyContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyMenuItem});
            this.copyContextMenu.Name = SJ.MY(2661);
            resources.ApplyResources(this.copyContextMenu, SJ.MY(2661));
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Name = SJ.MY(2696);
            resources.ApplyResources(this.copyMenuItem, SJ.MY(2696));
            this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, SJ.MY(129));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = SJ.MY(129);
            // 
            // affiliateLabel
            // 
            resources.ApplyResources(this.affiliateLabel, SJ.MY(2761));
            this.affiliateLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.affiliateLabel.Name = SJ.MY(2761);
            // 
            // affiliateTextBox
            // 
            resources.ApplyResources(this.affiliateTextBox, SJ.MY(2786));
            this.affiliateTextBox.Name = SJ.MY(2786);
            this.affiliateTextBox.TextChanged += new System.EventHandler(this.affiliateTextBox_TextChanged);
            // 
            // saveAffiliateButton
            // 
            resources.ApplyResources(this.saveAffiliateButton, SJ.MY(2801));
            this.saveAffiliateButton.Name = SJ.MY(2801);
            this.saveAffiliateButton.UseVisualStyleBackColor = true;
            this.saveAffiliateButton.Click += new System.EventHandler(this.saveAffiliateButton_Click);
            // 
            // logoPicture
            // 
            this.logoPicture.AllowDrag = false;
            resources.ApplyResources(this.logoPicture, SJ.MY(2820));
            this.logoPicture.Checked = false;
            this.logoPicture.Name = SJ.MY(2820);
            this.logoPicture.TabStop = false;
            this.logoPicture.Click += new System.EventHandler(this.logoPicture_Click);
            // 
            // JP
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, SJ.MY(353));
            this.CancelButton = this.okButton;
            this.ControlBox = false;
            this.Controls.Add(this.logoPicture);
            this.Controls.Add(this.saveAffiliateButton);
            this.Controls.Add(this.affiliateTextBox);
            this.Controls.Add(this.affiliateLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.infoTextBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = SJ.MY(2843);
            this.ShowInTaskbar = false;
            this.copyContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logoPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        #endregion

        /// <summary>
        /// Runs on every change, including the ones this code makes. Text over three characters, or
        /// with any character Char.IsNumber rejects, brings up a message and restores affiliateId;
        /// that restore raises this handler again with the earlier accepted value. Empty text
        /// passes both checks and is accepted.
        /// </summary>
        private void affiliateTextBox_TextChanged(object sender, EventArgs e)
        {
            // was a dialog... lots of error checking
            if (affiliateTextBox.Text.Length > 3)
            {
                DialogResult result = MessageBox.Show(this, MorphVOXPro.MyResources.SYSINFO_AFFILIATE_TOOBIG, MorphVOXPro.MyResources.SYSINFO_AFFILIATE_INVALID_CAP, MessageBoxButtons.OK, MessageBoxIcon.Hand);

                // and undo to the old one
                affiliateTextBox.Text = affiliateId; // last edit
                return;
            }

            bool validInt = true;
            String TextStuff = affiliateTextBox.Text;
            for (int i = 0; i < TextStuff.Length; i++)
            {
                if (!Char.IsNumber(TextStuff[i]))
                {
                    validInt = false;

                    DialogResult result = MessageBox.Show(this, MorphVOXPro.MyResources.SYSINFO_AFFILIATE_NUMONLY, MorphVOXPro.MyResources.SYSINFO_AFFILIATE_INVALID_CAP, MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    // and undo
                    affiliateTextBox.Text = affiliateId;
                    // Stops at the first bad character, so only one message is shown.
                    break;
                }
            }

            if (validInt)
            {
                affiliateId = affiliateTextBox.Text;
                // The save button appears after any accepted change and is not hidden again after
                // saving.
                saveAffiliateButton.Visible = true;
            }
        }
        private void saveAffiliateButton_Click(object sender, EventArgs e)
        {
            int affiliate;
            // An empty accepted value fails to parse, so nothing is saved.
            if (!Int32.TryParse(affiliateId, out affiliate))
            {
                return;
            }
            // Sends the parsed number for this product code to NSY.YY, together with SJ.MY(2876).
            NSY.YY(SingleInstance.ProductCode, affiliate, SJ.MY(2876));
        }

        // copy it to the clipboard
        private void copyMenuItem_Click(object sender, EventArgs e)
        {
            // Selecting all first makes Copy place the whole report on the clipboard; the
            // selection stays in place afterwards.
            infoTextBox.SelectAll();
            infoTextBox.Copy();
            DialogResult dr = MessageBox.Show(this, MorphVOXPro.MyResources.SYSINFO_COPYCLIP, MorphVOXPro.MyResources.SYSINFO_COPYCLIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        // as above
        private void logoPicture_Click(object sender, EventArgs e)
        {
            // Does the same as the copy menu item.
            infoTextBox.SelectAll();
            infoTextBox.Copy();
            DialogResult dr = MessageBox.Show(this, MorphVOXPro.MyResources.SYSINFO_COPYCLIP, MorphVOXPro.MyResources.SYSINFO_COPYCLIP_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
