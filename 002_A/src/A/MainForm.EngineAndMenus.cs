/*
 * Part of MainForm that hands audio buffers and Guid-checked callback calls to tk, records each
 * setting sent to tk in ud, and handles the form's menus, page links, timer and window events.
 * Callbacks act only when tk exists and the Guid equals uc. A timer tick reads two levels from tk
 * for the meters and, after a warm-up, tracks their running average to show a single echo prompt.
 * Each navigation handler resets every link through VK, highlights one link, and shows the page
 * under zi whose name matches, using WY and dzc. Other menu handlers save a language and restart,
 * run backup and restore followed by a full reload, edit registry values, send a report message
 * and rebuild the voice profile menus.
 */
using System;
using ZalriDor.Security.Client.Helpers;

using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

using System.Drawing;

namespace A
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Can be called from any thread. Off the UI thread it queues itself again through
        /// BeginInvoke with the same buffer and returns at once without waiting, so the work below
        /// always runs on the UI thread and the caller gets no sign of when it finished.
        /// </summary>
        public void MY(byte[] buffer)
        {
            if (InvokeRequired)
            {
                ByteBufferHandler d = MY;
                IAsyncResult result = this.BeginInvoke(d, new object[1] { buffer });
                return;
            }
            // When AppPreferences.Instance.UseDirectShow is set, the three settings are pushed to tk first and the buffer is
            // then passed through the second overload; otherwise a single call hands the form and
            // buffer to tk.
            if (AppPreferences.Instance.UseDirectShow)
            {
                tk.MY(AppPreferences.Instance.SampleRate, AppPreferences.Instance.BitDepth, AppPreferences.Instance.Channels);
                tk.MY(AppPreferences.Instance.PlaybackDeviceDS, buffer, AppPreferences.Instance.FXVolume, AppPreferences.Instance.UseWAS);
            }
            else
            {
                tk.MY(this, AppPreferences.Instance.PlaybackDevice, buffer, AppPreferences.Instance.FXVolume);
            }
        }

        public bool dza()
        {
            return tk.KY();
        }


        #region SystemAudioCaptureCallback
        /// <summary>
        /// Each callback in this region acts only when tk is not null and id equals uc; any other
        /// Guid is ignored and the default result is returned. On a match, ud records the handle
        /// and name and sets its MY flag whether or not tk.MY returned true.
        /// </summary>
        public bool MY(Guid id, IntPtr handle, string name)
        {
            bool result = false;

            if (tk != null)
            {
                if (uc == id)
                {
                    result = tk.MY(handle, name);

                    ud.aci = name;
                    ud.MY = true;
                    ud.acm = handle;
                }
            }
            return result;
        }



        /// <summary>
        /// Unlike the other callbacks, this one clears ud.MY and ud.aci even when tk is null or the
        /// Guid does not match, so the recorded state always ends up off after the call.
        /// </summary>
        public bool MY(Guid id, string name)
        {
            bool result = false;


            if (tk != null)
            {
                if (uc == id)
                {
                    result = tk.EY();
                }
            }

            ud.MY = false;
            ud.aci = String.Empty;

            return result;
        }

        public void MY(Guid id, bool enabled)
        {
            if (tk != null)
            {
                if (uc == id)
                {
                    tk.CY(enabled);
                }
            }
        }

        /// <summary>
        /// AddRange copies the ints of both lists into the new entry before tk.YY receives the
        /// lists by ref. The entry therefore keeps their contents from before the call, even if
        /// tk.YY changes or replaces the lists. The entry goes into ud.acl under index before tk.YY
        /// runs, so it is recorded whatever tk.YY returns.
        /// </summary>
        public bool MY(Guid id, int param1, int param2, int param3, int index, bool enabled, ref System.Collections.Generic.List<int> firstList, ref System.Collections.Generic.List<int> secondList)
        {
            bool result = false;

            if (tk != null)
            {
                if (uc == id)
                {
                    TO entry = new TO();
                    entry.MY = param1;
                    entry.YY = param2;
                    entry.SY = param3;
                    entry.PY = index;

                    entry.chx = enabled;
                    entry.chy.AddRange(firstList);
                    entry.chz.AddRange(secondList);

                    ud.acl.Add(index, entry);

                    result = tk.YY(param1, param2, param3, index, enabled, ref  firstList, ref  secondList);
                }
            }
            return result;
        }

        public void SY(Guid id)
        {
            if (tk != null)
            {
                if (uc == id)
                {
                    tk.LS();
                    // ud.acl is emptied right after tk.LS, so every entry added by the
                    // eight-argument MY is dropped here.
                    ud.acl.Clear();
                }
            }
        }

        public void PY(Guid id)
        {
            if (tk != null)
            {
                if (uc == id)
                {
                    tk.WS();
                }
            }
        }

        public bool dzl(Guid id)
        {
            bool result = false;

            if (tk != null)
            {
                if (uc == id)
                {
                    result = tk.HY();
                }
            }

            return result;
        }


        /// <summary>
        /// The index is forwarded to tk even when ud.acl has no entry for it, and the recorded
        /// entry is updated only if one exists, so an unknown index leaves ud unchanged. The two
        /// (Guid, int, float) methods below follow the same rule and store into cia and cib.
        /// </summary>
        public void MY(Guid id, int index, bool enabled)
        {
            if (tk != null)
            {
                if (uc == id)
                {
                    tk.YY(index, enabled);

                    if (ud.acl.ContainsKey(index) == true)
                    {
                        ud.acl[index].chx = enabled;
                    }
                }
            }
        }

        public void MY(Guid id, int index, float value)
        {
            if (tk != null)
            {
                if (uc == id)
                {
                    tk.MY(index, value);

                    if (ud.acl.ContainsKey(index) == true)
                    {
                        ud.acl[index].cia = value;
                    }
                }
            }
        }

        public void YY(Guid id, int index, float value)
        {
            if (tk != null)
            {
                if (uc == id)
                {
                    tk.YY(index, value);

                    if (ud.acl.ContainsKey(index) == true)
                    {
                        ud.acl[index].cib = value;
                    }
                }
            }
        }

        public void YY(Guid id, bool enabled)
        {
            if (tk != null)
            {
                if (uc == id)
                {
                    tk.RY(enabled);

                    // ud.YY is set only after tk.RY has received the flag, so ud holds the last
                    // value that was sent on a matching Guid.
                    ud.YY = enabled;
                }
            }
        }

        public void MY(Guid id, float value)
        {
            if (tk != null)
            {
                if (uc == id)
                {
                    tk.EY(value);

                    ud.ack = value;
                }
            }
        }

        public void YY(Guid id, float value)
        {
            if (tk != null)
            {
                if (uc == id)
                {
                    tk.HY(value);

                    ud.acj = value;
                }
            }
        }

        /// <summary>
        /// When id differs from uc, both ref arguments keep exactly what the caller passed. A
        /// matching id with tk null sets both to zero. Locals are filled by tk.NY first and copied
        /// out afterwards, so first and second are written only after tk.NY returns.
        /// </summary>
        public void KY(Guid id, ref float first, ref float second)
        {
            if (id == uc)
            {
                if (tk != null)
                {
                    float value1 = 0.0F;
                    float value2 = 0.0F;

                    tk.NY(ref value1, ref value2);
                    first = value1;
                    second = value2;
                }
                else
                {
                    first = 0;
                    second = 0;
                }
            }
        }

        public void NY(Guid id)
        {
            if (id == uc)
            {
                // A matching id builds and passes on the preset XML through SK; any other id does
                // nothing.
                SK();
            }
        }

        /// <summary>
        /// Builds an XML element from a fixed template and appends the current preset's name and
        /// the preset count. Nothing is sent when no preset matches AppPreferences.Instance.LastPreset, and any exception
        /// from PluginManager.Instance.MY is discarded.
        /// </summary>
        private void SK()
        {
            XmlDocument document = new XmlDocument();
            // The template is a hidden string; where it is no XML document, nothing is sent.
            try
            {
                document.LoadXml(SJ.MY(9155));
            }
            catch (XmlException)
            {
                return;
            }

            XmlNode root = document.DocumentElement;

            // The count written below is the total number of presets, not the position of this
            // one; with three presets loaded it is "3" whichever preset is current.
            ZalriDor.VoiceMorph.PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);

            if (preset != null)
            {
                XmlNode nameNode = document.CreateElement(SJ.MY(9293));
                nameNode.InnerText = preset.PresetName;
                root.AppendChild(nameNode);

                XmlNode countNode = document.CreateElement(SJ.MY(9312));
                countNode.InnerText = PresetContainer.Instance.Presets.Count.ToString();
                root.AppendChild(countNode);

                try
                {
                    // root is the template's document element with the two new children appended,
                    // so LoadPluginData receives the template content plus the name and count.
                    PluginManager.Instance.LoadPluginData(root);
                }
                catch { }
            }
        }

        private void EY(Guid id)
        {
            if (id == uc)
            {
                PresetContainer.Instance.MarkChanged();
            }
        }
        #endregion


        public void YY(double value)
        {
            tk.MY(value);
        }

        private void PK()
        {
            foreach (string name in PluginManager.Instance.GetMenuNames())
            {
                PluginDescriptor item = PluginManager.Instance.GetPluginDescriptor(name);
            }
        }

        private void MS(object sender, EventArgs e)
        {
            if (PluginManager.Instance.Plugins.Count == 0)
            {
                // VoicePackDownloadDialog reads its item when it loads; with no add-on installed there is none to name.
                VoicePackDownloadDialog dialog = new VoicePackDownloadDialog() { Item = new TileNode() };
                dialog.ShowDialog(this);
            }
        }

        private void PY(ZalriDor.VoiceMorph.PresetItem preset)
        {
            if (InvokeRequired)
            {
                PresetHandler d = PY;
                // Unlike MY(byte[]), this waits: BeginInvoke queues the call on the UI thread and
                // AsyncWaitHandle.WaitOne blocks the calling thread until RaiseAL has run there.
                bool result = BeginInvoke(d, new object[1] { preset }).AsyncWaitHandle.WaitOne();
                return;
            }


            EventHub.Instance.RaiseAL(preset);
        }

        private void KK()
        {
            // The target is the executable's folder joined with SJ.MY(9333) and then with
            // SJ.MY(9348).
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Application.ExecutablePath), SJ.MY(9333)), SJ.MY(9348)));
            startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            startInfo.CreateNoWindow = true;
            // Verb takes effect only when UseShellExecute is true, so the start goes through the
            // shell.
            startInfo.UseShellExecute = true;
            startInfo.Verb = SJ.MY(9391);
            startInfo.Arguments = SJ.MY(9402);

            try
            {
                System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo);
                // WaitForExit blocks the UI thread until the started process ends, so the success
                // box appears only after it has finished.
                process.WaitForExit();

                DialogResult result = MessageBoxForm.UN(this, MorphVOXPro.MyResources.REINSTALL_DRIVER_DONE, MorphVOXPro.MyResources.REINSTALL_DRIVER_DONE_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            }
            catch (Exception e)
            {
                // Any exception, from the start or from the wait, is reported with its Message
                // appended after SJ.MY(9405).
                DialogResult result = MessageBoxForm.UN(this, MorphVOXPro.MyResources.REINSTALL_DRIVER_ERROR + SJ.MY(9405) + e.Message, MorphVOXPro.MyResources.REINSTALL_DRIVER_ERR_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void YS(object sender, EventArgs e)
        {
            // Each of the language handlers YS, SS, PS, KS, NS, ES and HS passes one fixed key to
            // LY.
            LY(SJ.MY(9410));
        }

        /// <summary>
        /// The culture is saved before the prompt, so it still applies at the next start when the
        /// user answers No. On Yes, uj is set before Application.Restart, which closes the forms of
        /// the running instance and starts a new one.
        /// </summary>
        private void LY(string language)
        {
            AppPreferences.Instance.CultureName = language;
            AppPreferences.Instance.Save();

            DialogResult DResult = MessageBoxForm.UN(this, MorphVOXPro.MyResources.CHANGE_LANG, MorphVOXPro.MyResources.CHANGE_LANG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

            if (DialogResult.Yes == DResult)
            {
                this.uj = true;
                Application.Restart();
            }
        }

        private void SS(object sender, EventArgs e)
        {
            LY(SJ.MY(9421));
        }

        private void PS(object sender, EventArgs e)
        {
            LY(SJ.MY(9432));
        }

        private void KS(object sender, EventArgs e)
        {
            LY(SJ.MY(9443));
        }

        private void NS(object sender, EventArgs e)
        {
            LY(SJ.MY(9454));
        }

        private void ES(object sender, EventArgs e)
        {
            LY(SJ.MY(9465));
        }

        private void HS(object sender, EventArgs e)
        {
            LY(SJ.MY(9476));
        }


        private void LS(object sender, EventArgs e)
        {
            bool isChecked = dyq();

            // wr shows whatever dyq returns, so its check mark follows that result rather than
            // toggling on its own.
            wr.Checked = isChecked;
        }

        private void WS(object sender, EventArgs e)
        {
            dyt();
        }

        /// <summary>
        /// Timer tick that drives the level meters and the echo check. Nothing is sampled while tk
        /// is null, while AppPreferences.Instance.IsCompactMode is set, or while the window is minimized.
        /// </summary>
        private void CS(object sender, EventArgs e)
        {
            // Levels come back through ref floats and are scaled by 32000 for AP; a level of 0.25
            // reaches AP as 8000.
            float level1 = 0; float level2 = 0;

            if (tk != null)
            {
                if (AppPreferences.Instance.IsCompactMode == false)
                {
                    if (WindowState != FormWindowState.Minimized)
                    {
                        if (tk.SY == true)
                        {
                            tk.KY(ref level1, ref level2);
                            AP(level1 * 32000, level2 * 32000);

                            // ug counts the first 50 sampled ticks as a warm-up, and no echo
                            // averaging happens before it reaches 50. Within this method ug only
                            // grows.
                            if (ug < 50)
                            {
                                ug++;
                            }
                            else
                            {
                                // Once AppPreferences.Instance.SuppressScreechTest is set, by either branch below and whatever the
                                // user answered, no further echo samples are taken and the prompt
                                // is not shown again.
                                if (AppPreferences.Instance.SuppressScreechTest == false)
                                {
                                    // Each tick adds the mean of both levels to ue. uf counts the
                                    // first ten such ticks, and during those ticks ue only grows.
                                    float average = (level1 + level2) / 2;
                                    ue += average;

                                    if (uf < 10)
                                    {
                                        uf++;
                                    }
                                    else
                                    {
                                        // With uf at 10 the test is ue divided by 10. ue then
                                        // loses a tenth after every test, so a steady average a
                                        // settles ue at 10a before each test. The prompt therefore
                                        // fires once the sustained average passes 0.5. For
                                        // example, levels 0.6 and 0.8 give a = 0.7, ue approaches
                                        // 7, and 7 / 10 passes the limit.
                                        if (ue / uf > 0.5)
                                        {
                                            bool wasActive = dyi();

                                            // The prompt depends on HQMode: with it on, Yes turns
                                            // DuplexOn off; with it off, Yes turns HQMode on.
                                            if (AppPreferences.Instance.HQMode == true)
                                            {
                                                DialogResult answer = MessageBoxForm.UN(this, MorphVOXPro.MyResources.ECHO_VOLUME_MESSAGE.Replace(SJ.MY(9487), SJ.MY(9492)), MorphVOXPro.MyResources.ECHO_VOLUME_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                                                if (DialogResult.Yes == answer)
                                                {
                                                    AppPreferences.Instance.DuplexOn = false;
                                                    bool state = AppPreferences.Instance.StandardUIFlag;
                                                }

                                                AppPreferences.Instance.SuppressScreechTest = true;
                                            }
                                            else
                                            {
                                                DialogResult answer = MessageBoxForm.UN(this, MorphVOXPro.MyResources.ECHO_CANCELLATION_MESSAGE.Replace(SJ.MY(9487), SJ.MY(9492)), MorphVOXPro.MyResources.ECHO_CANCELLATION_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                                                if (DialogResult.Yes == answer)
                                                {
                                                    AppPreferences.Instance.HQMode = true;
                                                }

                                                AppPreferences.Instance.SuppressScreechTest = true;
                                            }

                                            // Preferences are saved once for both branches. Then
                                            // MY(wasActive, -1) and OP run with the state dyi
                                            // returned before the prompt was shown.
                                            AppPreferences.Instance.Save();

                                            MY(wasActive, -1);
                                            OP();
                                        }

                                        ue -= ue / 10;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // When tk.SY is false the meters are set to zero instead of keeping
                            // the last reading.
                            AP(0, 0);
                        }
                    }
                }
            }
        }

        public void NK()
        {
            // Uses the same key that LK shows, so edz is called only when that page exists under
            // zi and is a BackgroundsPage; otherwise nothing happens.
            BackgroundsPage panel = dzc(SJ.MY(8040)) as BackgroundsPage;

            if ((panel != null))
            {
                panel.edz(null);
            }
        }

        private void RS(object sender, EventArgs e)
        {
            DY();
        }

        private void TS(object sender, EventArgs e)
        {
            // Minimizing hides the form only when the tray icon option is on; with the option off,
            // the minimized window stays as it is.
            if (AppPreferences.Instance.ShowTrayIcon == true)
            {
                if (WindowState == FormWindowState.Minimized)
                {
                    this.Hide();
                }
            }
        }

        private void BS(object sender, EventArgs e)
        {

        }

        private void VS(object sender, EventArgs e)
        {
        }

        private void YY(object sender, MouseEventArgs e)
        {
        }

        private void SY(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// An 8-pixel strip along each edge of ClientRectangle selects a sizing cursor, and corners
        /// give the diagonals. In a 400 by 300 client area, the point (395, 5) is right and top,
        /// which gives SizeNESW. The point (200, 296) is bottom only, which gives SizeNS. Because
        /// of the else-if pairs, a point counts as at most one of left or right and one of top or
        /// bottom.
        /// </summary>
        private void PY(object sender, MouseEventArgs e)
        {
            Rectangle bounds = ClientRectangle;

            bool left = false;
            bool right = false;
            bool top = false;
            bool bottom = false;

            if (e.X > bounds.Right - 8)
            {
                right = true;
            }
            else if (e.X < bounds.Left + 8)
            {
                left = true;
            }

            if (e.Y > bounds.Bottom - 8)
            {
                bottom = true;
            }
            else if (e.Y < bounds.Top + 8)
            {
                top = true;
            }

            if (((left == true) && (top == true)) || ((right == true) && (bottom == true)))
            {
                Cursor = Cursors.SizeNWSE;
            }
            else if (((left == true) && (bottom == true)) || ((right == true) && (top == true)))
            {
                Cursor = Cursors.SizeNESW;
            }
            else if (((left == true) || (right == true)))
            {
                Cursor = Cursors.SizeWE;
            }
            else if (((top == true) || (bottom == true)))
            {
                Cursor = Cursors.SizeNS;
            }
        }

        private void DS(object sender, EventArgs e)
        {
            EK();
        }

        /// <summary>
        /// Every section method follows the same order: VK resets all links, this section's link
        /// gets the darker background and light blue text, and then WY shows the page. Calling VK
        /// after the highlight would leave no link highlighted.
        /// </summary>
        private void EK()
        {
            VK();
            vu.BackColor = Color.FromArgb(20, 20, 20);

            vu.LinkColor = Color.FromArgb(120, 200, 255);

            WY(SJ.MY(8002));
        }

        private void QS(object sender, EventArgs e)
        {
            HK();
        }

        private void HK()
        {
            VK();
            vt.BackColor = Color.FromArgb(20, 20, 20);

            vt.LinkColor = Color.FromArgb(120, 200, 255);


            WY(SJ.MY(8021));
        }

        private void ZS(object sender, EventArgs e)
        {
            LK();
        }

        private void LK()
        {
            VK();
            vs.BackColor = Color.FromArgb(20, 20, 20);

            vs.LinkColor = Color.FromArgb(120, 200, 255);

            WY(SJ.MY(8040));
        }

        private void US(object sender, EventArgs e)
        {
            WK();
        }

        private void WK()
        {
            VK();
            wd.BackColor = Color.FromArgb(20, 20, 20);

            wd.LinkColor = Color.FromArgb(120, 200, 255);


            WY(SJ.MY(8069));
        }

        private void OS(object sender, EventArgs e)
        {
            CK();
        }

        private void CK()
        {
            VK();
            wc.BackColor = Color.FromArgb(20, 20, 20);

            wc.LinkColor = Color.FromArgb(120, 200, 255);


            WY(SJ.MY(8115));
        }

        private void IS(object sender, EventArgs e)
        {
            RK();
        }

        private void RK()
        {
            VK();
            zs.BackColor = Color.FromArgb(20, 20, 20);

            zs.LinkColor = Color.FromArgb(120, 200, 255);


            WY(SJ.MY(8090));
            // This section alone looks its page up again after showing it and calls MY on it.
            IPage page = dzc(SJ.MY(8090));
            page.MY();
        }

        private void XS(object sender, EventArgs e)
        {
            TK();
        }

        private void TK()
        {
            VK();

            zk.BackColor = Color.FromArgb(20, 20, 20);

            zk.LinkColor = Color.FromArgb(120, 200, 255);

            WY(SJ.MY(8134));
        }


        private void GS(object sender, EventArgs e)
        {
            BK();
        }

        private void BK()
        {
            VK();
            zh.BackColor = Color.FromArgb(20, 20, 20);

            zh.LinkColor = Color.FromArgb(120, 200, 255);


            WY(SJ.MY(8157));
        }






        /// <summary>
        /// Resets all nine navigation links to the default dark gray background and white text,
        /// including zj, which no section method here highlights.
        /// </summary>
        private void VK()
        {
            vu.BackColor = Color.FromArgb(40, 40, 40);
            vt.BackColor = Color.FromArgb(40, 40, 40);

            wd.BackColor = Color.FromArgb(40, 40, 40);
            wc.BackColor = Color.FromArgb(40, 40, 40);

            zk.BackColor = Color.FromArgb(40, 40, 40);


            vs.BackColor = Color.FromArgb(40, 40, 40);

            zh.BackColor = Color.FromArgb(40, 40, 40);

            zj.BackColor = Color.FromArgb(40, 40, 40);

            zs.BackColor = Color.FromArgb(40, 40, 40);


            vu.LinkColor = Color.FromArgb(255, 255, 255);
            vt.LinkColor = Color.FromArgb(255, 255, 255);
            wd.LinkColor = Color.FromArgb(255, 255, 255);
            wc.LinkColor = Color.FromArgb(255, 255, 255);
            zk.LinkColor = Color.FromArgb(255, 255, 255);
            vs.LinkColor = Color.FromArgb(255, 255, 255);
            zh.LinkColor = Color.FromArgb(255, 255, 255);
            zj.LinkColor = Color.FromArgb(255, 255, 255);
            zs.LinkColor = Color.FromArgb(255, 255, 255);
        }

        /// <summary>
        /// Only direct children of zi are hidden, while dzc searches all descendants. When no page
        /// has the name, visibility stays as it was, although VK has already cleared the link
        /// highlights.
        /// </summary>
        private void WY(string name)
        {
            IPage page = dzc(name);

            if (page != null)
            {
                Control control = page as Control;

                control.Visible = true;
                control.BringToFront();

                foreach (Control child in zi.Controls)
                {
                    if (control != child)
                    {
                        child.Visible = false;
                    }
                }
            }
        }

        private IPage dzc(string name)
        {
            IPage page = null;

            // Find with true also searches nested controls and can return several matches. Only
            // the first is used, and a first match that does not implement IPage yields null, the
            // same as no match.
            Control[] found = zi.Controls.Find(name, true);

            if (found.Length > 0)
            {
                page = found[0] as IPage;
            }
            return page;
        }

        private void JS(object sender, EventArgs e)
        {
            DK();
        }

        private void DK()
        {
            // The menu opens at wb's top edge, 20 pixels left of its right edge. The point is
            // converted to screen coordinates because Show takes a screen point. Selecting
            // Items[0] needs at least one item in wf.
            Point location = new Point(wb.Right - 20, wb.Top);
            wf.Show(PointToScreen(location));
            wf.Focus();
            wf.Items[0].Select();
        }

        /// <summary>
        /// Runs as the menu opens. wb stays highlighted until the closed handler below restores the
        /// default color. The three check marks are read again from AppPreferences on every
        /// opening, so they reflect changes made elsewhere.
        /// </summary>
        private void AS(object sender, System.EventArgs e)
        {
            wb.BackColor = Color.FromArgb(40, 80, 120);

            xq.Visible = false;
            xr.Visible = false;

            wr.Checked = AppPreferences.Instance.AudioEngineOn;
            ws.Checked = AppPreferences.Instance.DuplexOn;
            wt.Checked = AppPreferences.Instance.MuteMicrophone;
        }

        private void MY(object sender, ToolStripDropDownClosedEventArgs e)
        {
            wb.BackColor = Color.FromArgb(40, 40, 40);
        }



        private void FS(object sender, EventArgs e)
        {
            // DialogResult is set before Close, so the code that showed this form reads OK as the
            // outcome.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void MP(object sender, EventArgs e)
        {
            BY();
        }

        private void YP(object sender, EventArgs e)
        {
            // Preferences are saved first, so the stored settings are current when BackupDialog
            // opens.
            AppPreferences.Instance.Save();
            new BackupDialog().ShowDialog(this);
        }

        /// <summary>
        /// Restore of a backup (RestoreDialog), then a full reload. The three monitors are paused, JU is
        /// switched off, and all are resumed in reverse order whether or not the restore succeeded.
        /// </summary>
        private void SP(object sender, EventArgs e)
        {
            // dyi's result is taken before anything is stopped, so MY(wasActive, -1) can put the
            // same state back afterwards.
            bool wasActive = dyi();

            if (to != null)
            {
                to.Stop();
            }

            if (tp != null)
            {
                tp.Stop();
            }

            if (tq != null)
            {
                tq.Stop();
            }

            // SetWatchersPaused is called with false here and with true at the end, bracketing the
            // restore.
            PluginManager.Instance.SetWatchersPaused(false);

            // The full refresh runs only when the restore succeeded; the previous state is restored
            // in both branches.
            RestoreDialog restore = new RestoreDialog();
            restore.ShowDialog(this);
            if (restore.MY)
            {
                // AppPreferences.Instance.Load runs first, so every later reload in this branch
                // runs after the restored preferences are in memory.
                AppPreferences.Instance.Load();
                PY();
                PluginManager.Instance.ReloadPlugins();
                FavoritesLocator.Instance.Reload();
                AlarmScheduler.Instance.Load();

                MY(wasActive, -1);
                PluginManager.Instance.InitPlugin(uc);

                LearningSettings.Instance.Load();

                CP();

                OP();
                MS();
            }
            else
            {
                MY(wasActive, -1);
            }

            // OP runs here after either branch, so after a successful restore it has run twice.
            OP();

            // to, tp and tq are started again only if they exist, in the same order they were
            // stopped.
            if (to != null)
            {
                to.Start();
            }

            if (tp != null)
            {
                tp.Start();
            }

            if (tq != null)
            {
                tq.Start();
            }

            PluginManager.Instance.SetWatchersPaused(true);
        }

        private void PP(object sender, EventArgs e)
        {
            // dyt's result sets both ws and vw, and Invalidate makes vw repaint with the new check
            // state.
            ws.Checked = dyt();
            vw.Checked = ws.Checked;
            vw.Invalidate();
        }

        private void KP(object sender, EventArgs e)
        {
            try
            {
                Microsoft.Win32.RegistryKey root = Microsoft.Win32.Registry.CurrentUser;

                if (root != null)
                {
                    // The key is opened writable, or created when missing. If both give null, no
                    // value is changed, but the process below still starts.
                    Microsoft.Win32.RegistryKey key = root.OpenSubKey(SJ.MY(9004), true);

                    if (key == null)
                    {
                        key = root.CreateSubKey(SJ.MY(9004));
                    }


                    if (key != null)
                    {
                        // using(key) covers the whole if/else, so the key is disposed after its
                        // values are written or removed.
                        using (key)
                        if (dyz() == false)
                        {
                            key.SetValue(SJ.MY(9089), SJ.MY(9102));
                            key.SetValue(SJ.MY(9495), SJ.MY(9102));
                            key.SetValue(SJ.MY(9538), 0);
                            key.SetValue(SJ.MY(9565), 0);
                        }
                        else
                        {
                            try
                            {
                                key.DeleteValue(SJ.MY(9089));
                                key.DeleteValue(SJ.MY(9495));
                            }
                            catch { }
                        }
                    }
                }

                // A major OS version above 5 selects argument SJ.MY(9643), otherwise SJ.MY(9668);
                // the program SJ.MY(9628) is the same in both cases.
                if (Environment.OSVersion.Version.Major > 5)
                {
                    System.Diagnostics.Process.Start(SJ.MY(9628), SJ.MY(9643));
                }
                else
                {
                    System.Diagnostics.Process.Start(SJ.MY(9628), SJ.MY(9668));
                }

                // wv is set from a fresh dyz call, so it shows the state after the change rather
                // than assuming the toggle worked.
                wv.Checked = dyz();
            }
            catch (Exception ex)
            {
                // Any failure, from the registry or from the process start, is shown in one box
                // with the exception message after two line breaks.
                MessageBoxForm.UN(this, MorphVOXPro.MyResources.NODEFDEVICE_TEXT + System.Environment.NewLine + System.Environment.NewLine + ex.Message, MorphVOXPro.MyResources.NODEFDEVICE_TITLE);
            }
        }

        private void NP(object sender, EventArgs e)
        {
            ShellHelper.ShowVersionedMessage(this, SJ.MY(9693));
        }

        private void EP(object sender, EventArgs e)
        {
            // Each of these help handlers passes one fixed key to ShellHelper.ShowVersionedMessage
            // with the form as owner.
            string address = SJ.MY(9744);

            ShellHelper.ShowVersionedMessage(this, address);
        }

        private void WP(object sender, EventArgs e)
        {
            string address = SJ.MY(9831);

            ShellHelper.ShowVersionedMessage(this, address);
        }

        private void CP(object sender, EventArgs e)
        {
            string address = SJ.MY(9922);

            ShellHelper.ShowVersionedMessage(this, address);
        }

        private void RP(object sender, EventArgs e)
        {
            string address = SJ.MY(10015);

            ShellHelper.ShowVersionedMessage(this, address);
        }

        private void TP(object sender, EventArgs e)
        {
            MapiMailer report = new MapiMailer();
            // The same value is passed as both of the first two arguments.
            report.AddRecipient(SJ.MY(775), SJ.MY(775), false);


            // The lookup uses SingleInstance.ProductCode; only the User of the result is used, at
            // the end of the body.
            SSY info = NSY.MY(SingleInstance.ProductCode);


            // The body starts with two blank lines. Next come the formatted header from
            // Application.ProductName and ProductVersion, then the OS version, the runtime version
            // and the saved culture name, each after its own fixed label and on its own line. A
            // blank line and the user follow at the end.
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            text.Append(System.Environment.NewLine);
            text.Append(System.Environment.NewLine);

            string header = string.Format(SJ.MY(1396), Application.ProductName, Application.ProductVersion);
            text.Append(header);
            text.Append(System.Environment.NewLine);

            text.Append(SJ.MY(7800));
            text.Append(System.Environment.OSVersion);

            text.Append(System.Environment.NewLine);
            text.Append(SJ.MY(10140));
            text.Append(System.Environment.Version);

            text.Append(System.Environment.NewLine);
            text.Append(SJ.MY(1058) + AppPreferences.Instance.CultureName);

            text.Append(System.Environment.NewLine);
            text.Append(System.Environment.NewLine);
            text.Append(SJ.MY(2533));
            text.Append(info.User);

            report.Send(SJ.MY(10163), text.ToString());
        }

        private void VP(object sender, EventArgs e)
        {
            DialogResult DResult = MessageBoxForm.UN(this, MorphVOXPro.MyResources.REINSTALL_DRIVER, MorphVOXPro.MyResources.REINSTALL_DRIVER_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (DialogResult.Yes == DResult)
            {
                // KK runs only on Yes and blocks until the started process exits.
                KK();
            }
        }

        private void DP(object sender, EventArgs e)
        {
            string address = LearningSettings.Instance.GetAppDataFolder();
            ShellHelper.LaunchApplication(this, address);
        }








        private void QP(object sender, EventArgs e)
        {
            // QP through GP reuse the keys of the language handlers above, so both menus offer the
            // same seven cultures through LY.
            LY(SJ.MY(9410));
        }

        private void ZP(object sender, EventArgs e)
        {
            LY(SJ.MY(9421));
        }

        private void UP(object sender, EventArgs e)
        {
            LY(SJ.MY(9432));
        }

        private void OP(object sender, EventArgs e)
        {
            LY(SJ.MY(9443));
        }

        private void IP(object sender, EventArgs e)
        {
            LY(SJ.MY(9454));
        }

        private void XP(object sender, EventArgs e)
        {
            LY(SJ.MY(9476));
        }

        private void GP(object sender, EventArgs e)
        {
            LY(SJ.MY(9465));
        }

        private void JP(object sender, EventArgs e)
        {
            QK();
        }

        private void AP(object sender, EventArgs e)
        {
            QK();
        }

        private void QK()
        {
            ShellHelper.ShowVersionedMessage(this, SJ.MY(10212));
        }

        private void FP(object sender, EventArgs e)
        {
            // tk is passed to the dialog's constructor, so the dialog receives the reference the
            // form holds.
            EffectEditors.TargetVoiceEntry dialog = new EffectEditors.TargetVoiceEntry(tk);
            dialog.ShowDialog(this);

        }

        private void MK(object sender, EventArgs e)
        {
            MY(true, false, false);
        }






        private void YK(object sender, EventArgs e)
        {
            QY();
        }

        private void SK(object sender, EventArgs e)
        {
            MY(false, true, true);
        }

        /// <summary>
        /// Handlers are detached before the items are cleared so old items do not keep references
        /// to AY and FY. Only the first menu marks the profile whose title matches AppPreferences.Instance.VoiceProfile.
        /// </summary>
        private void PK(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in xi.DropDownItems)
            {
                item.Click -= AY;
            }

            xi.DropDownItems.Clear();


            // If Profiles is null, this menu stays empty, because it was cleared before the check;
            // the second menu behaves the same way.
            if (LearningSettings.Instance.Profiles != null)
            {
                foreach (ZalriDor.VoiceMorph.LearningProfile profile in LearningSettings.Instance.Profiles)
                {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(profile.Title);

                    menuItem.ForeColor = A.DarkMenuColorTable.SY;


                    menuItem.Click += AY;

                    if (profile.Title == AppPreferences.Instance.VoiceProfile)
                    {
                        menuItem.Checked = true;
                    }

                    // Items keep the order of LearningSettings.Instance.Profiles. If several
                    // profiles carry the title stored in VoiceProfile, each of them is checked.
                    int index = xi.DropDownItems.Add(menuItem);
                }
            }


            foreach (ToolStripMenuItem item in xj.DropDownItems)
            {
                item.Click -= FY;
            }

            xj.DropDownItems.Clear();

            if (LearningSettings.Instance.Profiles != null)
            {
                foreach (ZalriDor.VoiceMorph.LearningProfile profile in LearningSettings.Instance.Profiles)
                {
                    // The second menu gets the same titles, but with the FY handler and no check
                    // mark.
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(profile.Title);
                    menuItem.ForeColor = A.DarkMenuColorTable.SY;
                    menuItem.Click += FY;

                    int index = xj.DropDownItems.Add(menuItem);
                }
            }
        }
        private void KK(object sender, EventArgs e)
        {
            ProfileImportDialog dialog = new ProfileImportDialog();
            dialog.ShowDialog(this);

            // The preset is reapplied only when the dialog reports a change through its QueryPerformed flag
            // and a preset matches AppPreferences.Instance.LastPreset.
            if (dialog.QueryPerformed == true)
            {
                ZalriDor.VoiceMorph.PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);

                if (preset != null)
                {
                    SY(preset, true);
                }
            }
        }

        private void NK(object sender, EventArgs e)
        {
            ExportProfileDialog dialog = new ExportProfileDialog();
            dialog.ShowDialog(this);
        }

        private void EK(object sender, EventArgs e)
        {
            // The cast to RenderSettings selects which MY overload receives the null.
            MY((ZalriDor.MorphVOXPro.RenderSettings)null);
        }


        private void HK(object sender, EventArgs e)
        {
            EP();
        }

        private void LK(object sender, EventArgs e)
        {
            ZalriDor.VoiceMorph.PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);

            // As in the import handler, nothing happens when no preset matches LastPreset.
            if (preset != null)
            {
                MY(preset);
            }
        }

        private void WK(object sender, EventArgs e)
        {
            UY();
        }
    }
}
