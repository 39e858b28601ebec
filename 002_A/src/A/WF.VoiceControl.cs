/*
 * Lets other threads read and change the voice-morphing state, and applies presets and learned
 * profiles to the audio engine held in tp. Setters marshal themselves onto the UI thread with a
 * fire-and-forget BeginInvoke. Getters instead block on their BeginInvoke's wait handle and then
 * return a per-getter cache field (vd through vo) that the UI-thread run has just filled. Preset
 * application goes through CN(PresetItem, bool), which first passes the gating checks in
 * NN(PresetItem, bool) and UN(YJ, PresetItem, bool). It then pushes pitch, timbre, equalizer, post
 * effects, spectral points and VST state, taken from the preset or from its LearningItem.
 * Equalizer values are copied band by band into the IB control and MJ.UN, and PC/HC turn the band
 * gains into multiplier arrays for tp.
 */
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.PostFX;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace A
{
    public partial class WF : Form
    {
        /// <summary>
        /// When called off the UI thread, this posts itself with BeginInvoke and returns at once
        /// without waiting, so FC runs later on the UI thread; a call already on the UI thread runs
        /// FC directly.
        /// </summary>
        public void RN(object state)
        {
            if (base.InvokeRequired)
            {
                DR d = new DR(this.RN);
                IAsyncResult asyncResult = base.BeginInvoke(d, new object[]
                {
                    state
                });
                return;
            }
            this.FC();
        }

        private void TN(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Calls ebg, the same call CN(object, bool) uses to change the MJ.UN.MN state, and mirrors
        /// the flag it returns into the xg check box.
        /// </summary>
        private void KN(object sender, EventArgs e)
        {
            bool flag = this.ebg();
            this.xg.Checked = flag;
        }

        /// <summary>
        /// The form is hidden only when MJ.UN.PC is set, but it is minimized in every case, so with
        /// PC false the window stays minimized but visible.
        /// </summary>
        private void JC()
        {
            if (MJ.UN.PC)
            {
                base.Visible = false;
            }
            base.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Returns false when JH.UN.efi has no info for the preset; otherwise the result is
        /// whatever the gating check NN(preset, interactive) decides.
        /// </summary>
        public bool UN(PresetItem preset, bool interactive)
        {
            bool flag = false;
            YJ info = JH.UN.efi(preset);
            if (info != null)
            {
                flag = true;
                if (flag)
                {
                    flag = this.NN(preset, interactive);
                }
            }
            return flag;
        }

        /// <summary>
        /// Off the UI thread, this posts itself and blocks on the async wait handle; the UI-thread
        /// run refills vd, and the waiting caller then returns that same field. Every call
        /// therefore hands out one shared list instance, which the next call clears and refills.
        /// </summary>
        private List<string> ear(object state)
        {
            if (base.InvokeRequired)
            {
                RY d = new RY(this.ear);
                bool flag = base.BeginInvoke(d, new object[]
                {
                    state
                }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                this.vd.Clear();
                foreach (PresetItem presetItem in JH.UN.UN)
                {
                    if (presetItem.Loaded)
                    {
                        // IDs are returned as Guid.ToString() text, which UN(object, string) and
                        // ebv turn back into a Guid with new Guid.
                        this.vd.Add(presetItem.PresetID.ToString());
                    }
                }
            }
            return this.vd;
        }

        /// <summary>
        /// Resolves a preset ID string to the text from ecs(), using the same wait-then-read
        /// pattern with the ve field; a null ID or an unknown preset gives an empty string.
        /// </summary>
        private string UN(object state, string presetId)
        {
            if (base.InvokeRequired)
            {
                YY d = new YY(this.UN);
                bool flag = base.BeginInvoke(d, new object[]
                {
                    state,
                    presetId
                }).AsyncWaitHandle.WaitOne();
            }
            else if (presetId != null)
            {
                // new Guid throws FormatException when the text is not in a GUID format, and that
                // exception surfaces on the UI thread.
                PresetItem presetItem = JH.UN.UN(new Guid(presetId));
                this.ve = (presetItem != null) ? presetItem.ecs() : string.Empty;
            }
            else
            {
                this.ve = string.Empty;
            }
            return this.ve;
        }

        /// <summary>
        /// Returns the titles of all learning profiles, or an empty list when GJ.UN.UN is null; vf
        /// is shared between calls in the same way ear shares vd.
        /// </summary>
        private List<string> eba(object state)
        {
            if (base.InvokeRequired)
            {
                FY d = new FY(this.eba);
                bool flag = base.BeginInvoke(d, new object[]
                {
                    state
                }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                this.vf.Clear();
                if (GJ.UN.UN != null)
                {
                    foreach (LearningProfile learningProfile in GJ.UN.UN)
                    {
                        this.vf.Add(learningProfile.Title);
                    }
                }
            }
            return this.vf;
        }

        /// <summary>
        /// Returns value unchanged and ignores state.
        /// </summary>
        private string NN(object state, string value)
        {
            return value;
        }

        /// <summary>
        /// Fire-and-forget marshal of AN(text) onto the UI thread; the caller does not wait for AN
        /// to finish.
        /// </summary>
        private void ebu(object state, string text)
        {
            if (base.InvokeRequired)
            {
                TY d = new TY(this.ebu);
                IAsyncResult asyncResult = base.BeginInvoke(d, new object[]
                {
                    state,
                    text
                });
                return;
            }
            this.AN(text);
        }

        /// <summary>
        /// Reads MJ.UN.NC through the vg cache; YN uses the same value as the key for looking up
        /// the current LearningProfile with GJ.UN.UN.
        /// </summary>
        private string eas(object state)
        {
            if (base.InvokeRequired)
            {
                KY d = new KY(this.eas);
                bool flag = base.BeginInvoke(d, new object[]
                {
                    state
                }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                this.vg = MJ.UN.NC;
            }
            return this.vg;
        }

        /// <summary>
        /// GJ.UN.UN serves as a busy flag. An off-thread call made while it is set returns at once.
        /// Because the flag is set before marshalling, a second off-thread caller that arrives
        /// before the UI-thread run starts is also turned away. The UI-thread run clears the flag
        /// at the end, and eat reports it so callers can poll. A direct UI-thread call does not
        /// check the flag.
        /// </summary>
        private void YN(object state)
        {
            if (base.InvokeRequired && GJ.UN.UN)
            {
                return;
            }
            GJ.UN.UN = true;
            if (base.InvokeRequired)
            {
                OY d = new OY(this.YN);
                IAsyncResult asyncResult = base.BeginInvoke(d, new object[]
                {
                    state
                });
                return;
            }
            // Nothing is offered unless a learning profile exists for MJ.UN.NC; in that case the
            // busy flag is still cleared below.
            LearningProfile learningProfile = GJ.UN.UN(MJ.UN.NC);
            if (learningProfile != null)
            {
                List<PresetItem> list = new List<PresetItem>();
                // Collects the loaded presets whose learning item is still in default mode and not
                // user-modified; these are the candidates the QJ dialog receives.
                foreach (PresetItem presetItem in JH.UN.UN)
                {
                    if (presetItem.Loaded)
                    {
                        LearningItem learningItem = GJ.UN.UN(presetItem);
                        if (learningItem.DefaultMode)
                        {
                            if (!learningItem.UserModified)
                            {
                                list.Add(presetItem);
                            }
                        }
                    }
                }
                if (list.Count > 0)
                {
                    // QJ is given the candidate list, the engine tp and the band frequencies from
                    // eax, and it is shown modally over this form.
                    QJ dialog = new QJ(list, this.tp, this.eax());
                    if (DialogResult.OK == dialog.ShowDialog(this))
                    {
                        // The profile is looked up again after the dialog closes, rather than
                        // reusing learningProfile from before it was shown.
                        LearningProfile learningProfile2 = GJ.UN.UN(MJ.UN.NC);
                        if (learningProfile2 != null)
                        {
                            // Appends the text "1" to UniqueID each time the dialog is confirmed,
                            // so "abc" becomes "abc1"; GJ.UN.ecv is then called.
                            learningProfile2.UniqueID += 1.ToString();
                        }
                        GJ.UN.ecv();
                    }
                }
            }
            GJ.UN.UN = false;
        }

        /// <summary>
        /// Reports the busy flag that YN sets and clears.
        /// </summary>
        private bool eat(object state)
        {
            return GJ.UN.UN;
        }

        /// <summary>
        /// Imports a learning profile from path, using the IsProfileImportBusy flag with the same
        /// guard pattern as YN. When the call is marshalled, the caller gets back an empty title.
        /// The out value written by the UI-thread run goes only into the object array passed to
        /// BeginInvoke, so only a direct UI-thread call receives the loaded title.
        /// </summary>
        private void UN(object state, string path, out string title)
        {
            title = string.Empty;
            if (base.InvokeRequired && GJ.UN.IsProfileImportBusy)
            {
                return;
            }
            GJ.UN.IsProfileImportBusy = true;
            if (base.InvokeRequired)
            {
                QY d = new QY(this.UN);
                IAsyncResult asyncResult = base.BeginInvoke(d, new object[]
                {
                    state,
                    path,
                    title
                });
                return;
            }
            if (File.Exists(path))
            {
                // GJ.UN.NN loads the profile from the file; when it returns null, the title stays
                // empty and the element refresh is skipped.
                LearningProfile learningProfile = GJ.UN.NN(path);
                if (learningProfile != null)
                {
                    title = learningProfile.Title;
                    // Looks up the element named by KD.UN(8121) and casts it with as to VB, then
                    // calls UN() and passes the current preset to NN.
                    ZB element = this.ebp(KD.UN(8121));
                    if (element != null)
                    {
                        VB vb = element as VB;
                        vb.UN();
                        vb.NN(JH.UN.UN(MJ.UN.CN));
                    }
                }
                // Reapplies the current preset with force true. Without force, CN returns early
                // when the preset ID matches the current one, so the imported learning data would
                // not be pushed to the engine.
                PresetItem presetItem = JH.UN.UN(MJ.UN.CN);
                if (presetItem != null)
                {
                    bool applied = this.CN(presetItem, true);
                }
            }
            // Reached on every UI-thread path, including when the file does not exist, so the busy
            // flag is always released there.
            GJ.UN.IsProfileImportBusy = false;
        }

        private bool ebb(object state)
        {
            return GJ.UN.IsProfileImportBusy;
        }

        /// <summary>
        /// Passes path to tp.UN with a null second argument; any exception is swallowed and
        /// reported as false, and true means the call returned normally.
        /// </summary>
        private bool ebo(string path)
        {
            bool result = false;
            try
            {
                this.tp.UN(path, null);
                result = true;
            }
            catch
            {
            }
            return result;
        }

        private bool ebk()
        {
            return this.tp.YN();
        }

        /// <summary>
        /// Narrows the value to float for tp.MN, so values beyond float precision are rounded.
        /// </summary>
        private void UN(double value)
        {
            this.tp.MN((float)value);
        }

        /// <summary>
        /// Same as UN(long) with position 0.
        /// </summary>
        private void TC()
        {
            this.tp.UN(0L);
        }

        private void UN(long position)
        {
            this.tp.UN(position);
        }

        private void KC()
        {
            this.tp.MC();
        }

        private void OC()
        {
            this.tp.CC();
        }

        /// <summary>
        /// ebd is called only when the requested value differs from MJ.UN.CN, so a request matching
        /// the current value does nothing. The call is fire-and-forget, so an off-thread caller
        /// cannot tell when the change has happened, and should read it back with CN(object).
        /// </summary>
        private void NN(object state, bool enabled)
        {
            if (base.InvokeRequired)
            {
                PY d = new PY(this.NN);
                base.BeginInvoke(d, new object[]
                {
                    state,
                    enabled
                });
                return;
            }
            if (enabled)
            {
                if (!MJ.UN.CN)
                {
                    bool flag = this.ebd();
                    return;
                }
            }
            else if (MJ.UN.CN)
            {
                bool flag = this.ebd();
            }
        }

        /// <summary>
        /// Getter partner of NN(object, bool); it reads MJ.UN.CN on the UI thread through the vh
        /// cache.
        /// </summary>
        private bool CN(object state)
        {
            if (base.InvokeRequired)
            {
                HY d = new HY(this.CN);
                bool flag = base.BeginInvoke(d, new object[]
                {
                    state
                }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                this.vh = MJ.UN.CN;
            }
            return this.vh;
        }

        /// <summary>
        /// Same pattern as NN(object, bool), but keyed on MJ.UN.MN and calling ebg whenever the
        /// requested value differs from it.
        /// </summary>
        private void CN(object state, bool enabled)
        {
            if (base.InvokeRequired)
            {
                LY d = new LY(this.CN);
                IAsyncResult asyncResult = base.BeginInvoke(d, new object[]
                {
                    state,
                    enabled
                });
                return;
            }
            if (enabled)
            {
                if (!MJ.UN.MN)
                {
                    bool flag = this.ebg();
                    return;
                }
            }
            else if (MJ.UN.MN)
            {
                bool flag = this.ebg();
            }
        }

        /// <summary>
        /// Reads MJ.UN.MN through the vi cache, using the wait-then-read pattern.
        /// </summary>
        private bool ebr(object state)
        {
            if (base.InvokeRequired)
            {
                BY d = new BY(this.ebr);
                bool flag = base.BeginInvoke(d, new object[]
                {
                    state
                }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                this.vi = MJ.UN.MN;
            }
            return this.vi;
        }

        /// <summary>
        /// Pitch setter. A value exactly equal to MJ.UN.UN is a no-op; the float comparison is
        /// exact, so 1.0f against 1.0000001f counts as a change. Otherwise JH.UN.EN and
        /// JF.UN.CN(this) run first, then MN(pitch) and UN(this, pitch).
        /// </summary>
        private void UN(float pitch)
        {
            if (base.InvokeRequired)
            {
                EA d = new EA(this.UN);
                IAsyncResult asyncResult = base.BeginInvoke(d, new object[]
                {
                    pitch
                });
                return;
            }
            if (pitch != MJ.UN.UN)
            {
                JH.UN.EN();
                JF.UN.CN(this);
                this.MN(pitch);
                this.UN(this, pitch);
            }
        }

        /// <summary>
        /// The RA delegate takes no arguments, so BeginInvoke gets an empty array; the UI-thread
        /// run fills vj, which the caller then reads.
        /// </summary>
        private float eaw()
        {
            if (base.InvokeRequired)
            {
                RA d = new RA(this.eaw);
                bool flag = base.BeginInvoke(d, new object[0]).AsyncWaitHandle.WaitOne();
            }
            else
            {
                this.vj = MJ.UN.UN;
            }
            return this.vj;
        }

        /// <summary>
        /// Timbre setter. It passes the new timbre together with the current strength MJ.UN.CN, so
        /// CN(this, timbre, strength) always receives both values.
        /// </summary>
        private void NN(float timbre)
        {
            if (base.InvokeRequired)
            {
                YA d = new YA(this.NN);
                base.BeginInvoke(d, new object[]
                {
                    timbre
                });
                return;
            }
            if (timbre != MJ.UN.NN)
            {
                JH.UN.EN();
                JF.UN.CN(this);
                this.EN(timbre);
                this.CN(this, timbre, MJ.UN.CN);
            }
        }

        /// <summary>
        /// Reuses the RA delegate type from eaw, because both getters return float and take no
        /// arguments.
        /// </summary>
        private float ebe()
        {
            if (base.InvokeRequired)
            {
                RA d = new RA(this.ebe);
                bool flag = base.BeginInvoke(d, new object[0]).AsyncWaitHandle.WaitOne();
            }
            else
            {
                this.vk = MJ.UN.NN;
            }
            return this.vk;
        }

        /// <summary>
        /// Strength setter, mirroring NN(float): it pairs the current timbre MJ.UN.NN with the new
        /// strength and runs only on an exact change.
        /// </summary>
        private void CN(float strength)
        {
            if (base.InvokeRequired)
            {
                YA d = new YA(this.CN);
                base.BeginInvoke(d, new object[]
                {
                    strength
                });
                return;
            }
            if (strength != MJ.UN.CN)
            {
                JH.UN.EN();
                JF.UN.CN(this);
                this.RN(strength);
                this.CN(this, MJ.UN.NN, strength);
            }
        }

        /// <summary>
        /// Reads MJ.UN.CN as a float through the vl cache.
        /// </summary>
        private float ebh()
        {
            if (base.InvokeRequired)
            {
                RA d = new RA(this.ebh);
                bool flag = base.BeginInvoke(d, new object[0]).AsyncWaitHandle.WaitOne();
            }
            else
            {
                this.vl = MJ.UN.CN;
            }
            return this.vl;
        }

        /// <summary>
        /// Reads the MJ.UN.EN flag through the vm cache.
        /// </summary>
        private bool ebt(object state)
        {
            if (base.InvokeRequired)
            {
                TA d = new TA(this.ebt);
                bool flag = base.BeginInvoke(d, new object[]
                {
                    state
                }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                this.vm = MJ.UN.EN;
            }
            return this.vm;
        }

        /// <summary>
        /// Builds a new list of the ec.UN names from SN.UN(input, true, false). It runs on the
        /// calling thread without marshalling, unlike the neighbouring getters.
        /// </summary>
        private List<string> ebl(object state, bool input)
        {
            List<string> list = new List<string>();
            foreach (EC ec in SN.UN(input, true, false))
            {
                list.Add(ec.UN);
            }
            return list;
        }

        /// <summary>
        /// Sets MJ.UN.AN, stores enabled and name in MJ.UN.EN and MJ.UN.RN, then calls UN(active,
        /// -1). The active value is read from eav before these fields change and is passed back in.
        /// </summary>
        private void UN(object state, string name, bool enabled)
        {
            if (base.InvokeRequired)
            {
                OA d = new OA(this.UN);
                IAsyncResult asyncResult = base.BeginInvoke(d, new object[]
                {
                    state,
                    name,
                    enabled
                });
                return;
            }
            bool active = this.eav();
            MJ.UN.AN = true;
            MJ.UN.EN = enabled;
            MJ.UN.RN = name;
            this.UN(active, -1);
        }

        /// <summary>
        /// When MJ.UN.AN is set, this returns the name stored by UN(object, string, bool);
        /// otherwise it returns MJ.UN.NN converted with ToString.
        /// </summary>
        private string ebc(object state)
        {
            if (base.InvokeRequired)
            {
                ZA d = new ZA(this.ebc);
                bool flag = base.BeginInvoke(d, new object[]
                {
                    state
                }).AsyncWaitHandle.WaitOne();
            }
            else if (MJ.UN.AN)
            {
                this.vn = MJ.UN.RN;
            }
            else
            {
                this.vn = MJ.UN.NN.ToString();
            }
            return this.vn;
        }

        /// <summary>
        /// Same as ebl, but it uses the two-argument SN.UN overload and an explicit enumerator.
        /// </summary>
        private List<string> ebw(object state, bool input)
        {
            List<string> list = new List<string>();
            using (List<EC>.Enumerator enumerator = SN.UN(input, true).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    EC ec = enumerator.Current;
                    list.Add(ec.UN);
                }
            }
            return list;
        }

        /// <summary>
        /// Counterpart of UN(object, string, bool) that stores the name in MJ.UN.EN instead of
        /// MJ.UN.RN, then triggers the same UN(active, -1) call.
        /// </summary>
        private void NN(object state, string name, bool enabled)
        {
            if (base.InvokeRequired)
            {
                GA d = new GA(this.NN);
                IAsyncResult asyncResult = base.BeginInvoke(d, new object[]
                {
                    state,
                    name,
                    enabled
                });
                return;
            }
            bool active = this.eav();
            MJ.UN.AN = true;
            MJ.UN.EN = enabled;
            MJ.UN.EN = name;
            this.UN(active, -1);
        }

        /// <summary>
        /// The marshalled run does nothing on the UI thread, so waiting on it only orders the call
        /// after earlier queued UI work. The value is then read from MJ.UN.EN on the calling
        /// thread.
        /// </summary>
        private string ebx(object state)
        {
            if (base.InvokeRequired)
            {
                PA d = new PA(this.ebx);
                bool flag = base.BeginInvoke(d, new object[]
                {
                    state
                }).AsyncWaitHandle.WaitOne();
            }
            return MJ.UN.EN;
        }

        /// <summary>
        /// If the lookup finds nothing or throws, vo keeps its previous value, so the caller gets
        /// the last ID that was read successfully, or null if none has been.
        /// </summary>
        private string ebs(object state)
        {
            if (base.InvokeRequired)
            {
                XY d = new XY(this.ebs);
                bool flag = base.BeginInvoke(d, new object[]
                {
                    state
                }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                try
                {
                    PresetItem presetItem = JH.UN.UN(MJ.UN.CN);
                    if (presetItem != null)
                    {
                        this.vo = presetItem.PresetID.ToString();
                    }
                }
                catch
                {
                }
            }
            return this.vo;
        }

        /// <summary>
        /// An empty ID is ignored. Otherwise the preset must be loaded and must pass the
        /// interactive gating check NN(preset, true), and it is then applied with force true even
        /// if it is already current.
        /// </summary>
        private void ebv(object state, string presetId)
        {
            if (base.InvokeRequired)
            {
                AY d = new AY(this.ebv);
                IAsyncResult asyncResult = base.BeginInvoke(d, new object[]
                {
                    state,
                    presetId
                });
                return;
            }
            if (string.Empty != presetId)
            {
                Guid presetID = new Guid(presetId);
                PresetItem presetItem = JH.UN.UN(presetID);
                if (presetItem != null && presetItem.Loaded && this.NN(presetItem, true))
                {
                    bool applied = this.CN(presetItem, true);
                }
            }
        }

        /// <summary>
        /// Re-runs UN(active, -1) with the current active state from eav, then calls DM.
        /// </summary>
        private void ZC()
        {
            bool active = this.eav();
            this.UN(active, -1);
            this.DM();
        }

        /// <summary>
        /// This method and the four below it forward to tp and do nothing while tp is null.
        /// </summary>
        private void NN(int value)
        {
            if (this.tp != null)
            {
                this.tp.NN(value);
            }
        }

        private void CN(int value)
        {
            if (this.tp != null)
            {
                this.tp.CN(value);
            }
        }

        private void RN(bool value)
        {
            if (this.tp != null)
            {
                this.tp.MN(value);
            }
        }

        private void NN(bool value, int index)
        {
            if (this.tp != null)
            {
                this.tp.UN(value, index);
            }
        }

        private void YN(bool value)
        {
            if (this.tp != null)
            {
                this.tp.EN(value);
            }
        }

        /// <summary>
        /// Gating check. A preset with ProductID 1 always passes. WF.ur is a process-wide cache: 0
        /// means not checked yet, 1 means DCN.UN accepted the file path next to the executable, and
        /// -1 means it did not. The path is checked once, and -1 then blocks every other preset.
        /// </summary>
        private bool NN(PresetItem preset, bool interactive)
        {
            if (1 == preset.ProductID)
            {
                return true;
            }
            if (WF.ur == 0)
            {
                WF.ur = (DCN.UN(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), KD.UN(8685))) ? 1 : -1);
            }
            if (-1 == WF.ur)
            {
                return false;
            }
            // A preset whose info has neither the NN nor the UN flag set passes without further
            // checks; otherwise UN(YJ, PresetItem, bool) decides.
            bool flag = true;
            YJ info = JH.UN.efi(preset);
            if (info.NN || info.UN)
            {
                flag = this.UN(info, preset, interactive);
            }
            return flag;
        }

        /// <summary>
        /// A preset with TrialSkip already set passes at once. In interactive mode, a true result
        /// from the ICN.UN prompt sets TrialSkip on the preset object, so later checks on that
        /// object pass. In non-interactive mode it passes only when ICN.UN(info.UN).Status equals
        /// LCN.NC.
        /// </summary>
        private bool UN(YJ info, PresetItem preset, bool interactive)
        {
            bool flag = true;
            if (!preset.TrialSkip)
            {
                if (interactive)
                {
                    if (ICN.UN(info.UN, string.Empty, info.EN(), false, JH.UN.efj(preset)))
                    {
                        preset.TrialSkip = true;
                    }
                    else
                    {
                        flag = false;
                    }
                }
                else
                {
                    flag = false;
                    if (ICN.UN(info.UN).Status == LCN.NC)
                    {
                        flag = true;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Always returns false, whatever info holds.
        /// </summary>
        public bool UN(YJ info)
        {
            return false;
        }

        /// <summary>
        /// Walks the presets in order and stops at the first loaded one that passes UN(preset,
        /// false) and applies with CN(preset, false), making it current. If none succeeds, MJ.UN.CN
        /// is left unchanged.
        /// </summary>
        public void QC()
        {
            foreach (PresetItem presetItem in JH.UN.UN)
            {
                if (presetItem.Loaded)
                {
                    if (this.UN(presetItem, false) && this.CN(presetItem, false))
                    {
                        MJ.UN.CN = presetItem.PresetID;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Non-forced apply, so a call for the preset that is already current returns early unless
        /// JH.UN.UN is set.
        /// </summary>
        private bool ebq(PresetItem preset)
        {
            return this.CN(preset, false);
        }

        /// <summary>
        /// Applies a preset to the engine and UI. The ul field stops nested calls: a call made
        /// while ul is set skips all work and still returns true. The only false result comes from
        /// UN(preset, false) failing, and ul is reset on that path and on both normal exits.
        /// </summary>
        private bool CN(PresetItem preset, bool force)
        {
            if (!this.ul)
            {
                this.ul = true;
                if (!this.UN(preset, false))
                {
                    this.ul = false;
                    return false;
                }
                // When MJ.UN.QC is false and JH.UN.UN is set, the user is asked about the current
                // preset's name; Yes runs XM before switching, and No just continues with the
                // switch.
                if (!MJ.UN.QC && JH.UN.UN)
                {
                    PresetItem presetItem = JH.UN.UN(MJ.UN.CN);
                    if (presetItem != null && DialogResult.Yes == BL.UN(this, string.Format(IP.MODIFIED_ALIAS_MESSAGE, presetItem.ecs()), IP.MODIFIED_ALIAS_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                    {
                        this.XM();
                    }
                }
                // A non-forced call for the preset that is already current stops here with true,
                // unless JH.UN.UN is set.
                if (!force && MJ.UN.CN == preset.PresetID && !JH.UN.UN)
                {
                    this.ul = false;
                    return true;
                }
                bool flag = false;
                // When tp is ready and MJ.UN.NN is false, tp.NN(true) is called around the update,
                // and flag remembers this so the matching tp.NN(false) at the end runs only in
                // that case.
                if (this.tp != null && this.tp.CN && !MJ.UN.NN)
                {
                    this.tp.NN(true);
                    flag = true;
                }
                // A LearningItem for the preset selects the learned branch; null uses the preset's
                // own settings.
                LearningItem learningItem = GJ.UN.UN(preset);
                if (learningItem == null)
                {
                    JF.UN.UN(this, preset.PitchShift);
                    JF.UN.UN(this, preset.Timbre, preset.TimbreStrength);
                    this.MN(preset.PitchShift);
                    this.EN(preset.Timbre);
                    this.RN(preset.TimbreStrength);
                    EqualizerItem equalizer = preset.EQ;
                    this.NN(equalizer, false);
                    // Builds flat envelopes of 2048 entries. The source array and tq.CN are filled
                    // with 1f, while array2 is left at zero; tp.PN receives them with the array
                    // length 2048.
                    float[] array = new float[2048];
                    float[] array2 = new float[2048];
                    this.tq.CN = new float[2048];
                    for (int i = 0; i < 2048; i++)
                    {
                        array[i] = 1f;
                        this.tq.CN[i] = 1f;
                    }
                    this.tq.EN = this.tq.CN.Length;
                    this.tq.UN = preset.PitchShift;
                    this.tq.NN = preset.Timbre;
                    this.tq.CN = preset.TimbreStrength;
                    this.tq.EN = new float[2048];
                    this.tq.RN = new float[2048];
                    this.tq.YN = 0;
                    // Both tq.EN and tq.RN get 150f, and these values are passed to tp.PN with the
                    // envelopes.
                    this.tq.EN = 150f;
                    this.tq.RN = 150f;
                    this.tq.MN = preset.TDMode;
                    if (this.tp != null && this.tp.CN)
                    {
                        this.tp.QN(preset.TDMode);
                        this.tp.PN(array, array2, array.Length, this.tq.EN, this.tq.RN, this.tq.YN, this.tq.EN, this.tq.RN);
                    }
                    // Every known effect type is first switched off in MJ.UN and then the preset's
                    // effects are switched on, so any effect not listed in the preset ends up off.
                    foreach (object obj in Enum.GetValues(typeof(EffectType)))
                    {
                        EffectType effectType = (EffectType)obj;
                        PostEffect postEffect = MJ.UN.UN(effectType);
                        if (postEffect != null)
                        {
                            postEffect.On = false;
                            MJ.UN.UN(postEffect);
                        }
                    }
                    if (preset.Effects != null)
                    {
                        foreach (PostEffect postEffect2 in preset.Effects)
                        {
                            postEffect2.On = true;
                            MJ.UN.UN(postEffect2);
                        }
                    }
                    // QO.UN and DO.UN are reset before the preset's spectral points are added, and
                    // DO.UN.NN runs only after the list is complete.
                    QO.UN.UN();
                    DO.UN.UN();
                    foreach (object obj2 in preset.SpectralPoints)
                    {
                        SpectralPoint item = (SpectralPoint)obj2;
                        DO.UN.UN.Add(item);
                    }
                    DO.UN.NN();
                    JF.UN.EN(this);
                    // The VST state is touched only when the preset has VSTInfo, whereas the
                    // learned branch passes null to WH.UN.UN when no VST text is stored.
                    if (preset.VSTInfo != null)
                    {
                        this.UN(true);
                        WH.UN.UN(preset.VSTInfo);
                    }
                }
                else
                {
                    // Learned branch: pitch, timbre shift, strength and source/target frequencies
                    // come from the LearningItem, while TDMode still comes from the preset.
                    JF.UN.UN(this, learningItem.Pitch);
                    JF.UN.UN(this, learningItem.TimbreShift, learningItem.TimbreStrength);
                    float[] source = new float[2048];
                    float[] target = new float[2048];
                    this.tq.UN = learningItem.Pitch;
                    this.tq.NN = learningItem.TimbreShift;
                    this.tq.CN = learningItem.TimbreStrength;
                    this.tq.EN = learningItem.SourceFrequency;
                    this.tq.RN = learningItem.TargetFrequency;
                    this.tq.MN = preset.TDMode;
                    if (this.tp != null && this.tp.CN)
                    {
                        this.tp.QN(preset.TDMode);
                    }
                    // Stored envelopes are sent to tp together with two new zero arrays of 2048
                    // entries, and tq records the source envelope and its length.
                    if (learningItem.SourceEnvelope != null)
                    {
                        source = learningItem.SourceEnvelope;
                        target = learningItem.TargetEnvelope;
                        if (this.tp != null && this.tp.CN)
                        {
                            this.tp.PN(source, target, source.Length, new float[2048], new float[2048], this.tq.YN, this.tq.EN, this.tq.RN);
                        }
                        this.tq.CN = source;
                        this.tq.EN = source.Length;
                    }
                    else
                    {
                        this.RN(0f);
                    }
                    this.MN(learningItem.Pitch);
                    this.EN(learningItem.TimbreShift);
                    this.RN(learningItem.TimbreStrength);
                    // The ten stored EQ gains map in order to 30, 60, 125, 250, 500, 1000, 2000,
                    // 4000, 8000 and 16000 Hz. EQ must hold at least ten values, or an
                    // IndexOutOfRangeException is thrown.
                    EqualizerItem equalizerItem = new EqualizerItem();
                    equalizerItem.UN(30, learningItem.EQ[0]);
                    equalizerItem.UN(60, learningItem.EQ[1]);
                    equalizerItem.UN(125, learningItem.EQ[2]);
                    equalizerItem.UN(250, learningItem.EQ[3]);
                    equalizerItem.UN(500, learningItem.EQ[4]);
                    equalizerItem.UN(1000, learningItem.EQ[5]);
                    equalizerItem.UN(2000, learningItem.EQ[6]);
                    equalizerItem.UN(4000, learningItem.EQ[7]);
                    equalizerItem.UN(8000, learningItem.EQ[8]);
                    equalizerItem.UN(16000, learningItem.EQ[9]);
                    // markModified is false, so changed bands reach MJ.UN and PC runs, but
                    // JH.UN.EN does not.
                    this.NN(equalizerItem, false);
                    // Uses the same VV.NN calculation as PC, but takes its input arrays from the
                    // equalizer item instead of the control; the result and its length are kept in
                    // tq.
                    this.tq.UN = VV.NN(equalizerItem.eap(), equalizerItem.eao(), MJ.UN.UN, MJ.UN.CN);
                    this.tq.CN = this.tq.UN.Length;
                    // The pre-equalizer is rebuilt the same way from EQPre, also needs ten
                    // entries, and goes through CN(EqualizerItem, bool) and HC.
                    EqualizerItem equalizerItem2 = new EqualizerItem();
                    equalizerItem2.UN(30, learningItem.EQPre[0]);
                    equalizerItem2.UN(60, learningItem.EQPre[1]);
                    equalizerItem2.UN(125, learningItem.EQPre[2]);
                    equalizerItem2.UN(250, learningItem.EQPre[3]);
                    equalizerItem2.UN(500, learningItem.EQPre[4]);
                    equalizerItem2.UN(1000, learningItem.EQPre[5]);
                    equalizerItem2.UN(2000, learningItem.EQPre[6]);
                    equalizerItem2.UN(4000, learningItem.EQPre[7]);
                    equalizerItem2.UN(8000, learningItem.EQPre[8]);
                    equalizerItem2.UN(16000, learningItem.EQPre[9]);
                    this.CN(equalizerItem2, false);
                    this.tq.NN = VV.NN(equalizerItem2.eap(), equalizerItem2.eao(), MJ.UN.UN, MJ.UN.CN);
                    this.tq.MN = this.tq.NN.Length;
                    // The same off-then-on pass as the preset branch, this time switching on the
                    // learned PostEffects.
                    foreach (object obj3 in Enum.GetValues(typeof(EffectType)))
                    {
                        EffectType effectType2 = (EffectType)obj3;
                        PostEffect postEffect3 = MJ.UN.UN(effectType2);
                        if (postEffect3 != null)
                        {
                            postEffect3.On = false;
                            MJ.UN.UN(postEffect3);
                        }
                    }
                    foreach (PostEffect postEffect4 in learningItem.PostEffects)
                    {
                        postEffect4.On = true;
                        MJ.UN.UN(postEffect4);
                    }
                    QO.UN.UN();
                    DO.UN.UN();
                    // Learned spectral points and their draw mode are used when there is at least
                    // one; otherwise the preset's points and draw mode are used.
                    if (learningItem.SpectralPoints.Count > 0)
                    {
                        foreach (SpectralPoint item2 in learningItem.SpectralPoints)
                        {
                            DO.UN.UN.Add(item2);
                        }
                        DO.UN.UN = learningItem.SpectralDrawMode;
                    }
                    else
                    {
                        DO.UN.UN = preset.SpectralDrawMode;
                        foreach (object obj4 in preset.SpectralPoints)
                        {
                            SpectralPoint item3 = (SpectralPoint)obj4;
                            DO.UN.UN.Add(item3);
                        }
                    }
                    DO.UN.NN();
                    // VST state is restored inside try, and any exception is swallowed so the rest
                    // of the preset still applies. Non-empty text is placed as InnerXml under the
                    // root element of a document loaded from KD.UN(8718). Null text clears the
                    // state with WH.UN.UN(null), and an empty string leaves it as it was.
                    try
                    {
                        string text = learningItem.VSTInfo;
                        if (text != null)
                        {
                            if (text.Length > 0)
                            {
                                this.UN(true);
                                XmlDocument xmlDocument = new XmlDocument();
                                xmlDocument.LoadXml(KD.UN(8718));
                                XmlNode xmlNode = xmlDocument.DocumentElement;
                                xmlNode.InnerXml = text;
                                WH.UN.UN(xmlNode);
                            }
                        }
                        else
                        {
                            WH.UN.UN(null);
                        }
                    }
                    catch
                    {
                    }
                    // In this branch JF.UN.EN runs only when tp exists and tp.CN is set, while the
                    // preset branch calls it unconditionally.
                    if (this.tp != null && this.tp.CN)
                    {
                        JF.UN.EN(this);
                    }
                }
                // Steps shared by both branches: UI and state updates, then MJ.UN.CN becomes the
                // applied preset's ID. That ID is what the early return above compares against on
                // the next call.
                this.NN(preset);
                JH.UN.MN();
                this.aab.UN = NB.UN;
                this.aah.Visible = false;
                this.UN(JH.UN.efj(preset));
                MJ.UN.CN = preset.PresetID;
                this.CN(preset);
                this.YE();
                // Undoes the tp.NN(true) from the start of the update only when this call made it.
                if (this.tp != null && flag)
                {
                    this.tp.NN(false);
                }
                this.ul = false;
            }
            return true;
        }

        private void ZN(object sender, EventArgs e)
        {
            this.GC();
        }

        /// <summary>
        /// Hands the current preset to JH.UN.NN; an ID with no matching preset does nothing.
        /// </summary>
        public void GC()
        {
            this.UN(MJ.UN.CN);
        }

        public void UN(Guid presetId)
        {
            PresetItem presetItem = JH.UN.UN(presetId);
            if (presetItem != null)
            {
                JH.UN.NN(presetItem);
            }
        }

        /// <summary>
        /// Routes to the pre-equalizer (CN) or the main equalizer (NN), both with markModified
        /// true.
        /// </summary>
        private void UN(EqualizerItem equalizer, bool pre)
        {
            if (pre)
            {
                this.CN(equalizer, true);
                return;
            }
            this.UN(equalizer);
        }

        private void UN(EqualizerItem equalizer)
        {
            this.NN(equalizer, true);
        }

        /// <summary>
        /// Compares each of the ten bands with the IB control found by KD.UN(8234), and copies only
        /// the bands that differ into the control and into MJ.UN. If, for example, only the 1000 Hz
        /// band differs, ib.TN and MJ.UN.AN are updated and PC runs once. JH.UN.EN also runs when
        /// markModified is set. A null equalizer or a missing control does nothing.
        /// </summary>
        private void NN(EqualizerItem equalizer, bool markModified)
        {
            if (equalizer != null)
            {
                bool flag = false;
                ZB element = this.ebp(KD.UN(8234));
                if (element != null)
                {
                    IB ib = (IB)element;
                    if (ib.NN != equalizer.EQBand30)
                    {
                        ib.NN = equalizer.EQBand30;
                        MJ.UN.CN = equalizer.EQBand30;
                        flag = true;
                    }
                    if (ib.MN != equalizer.EQBand60)
                    {
                        ib.MN = equalizer.EQBand60;
                        MJ.UN.MN = equalizer.EQBand60;
                        flag = true;
                    }
                    if (ib.RN != equalizer.EQBand125)
                    {
                        ib.RN = equalizer.EQBand125;
                        MJ.UN.EN = equalizer.EQBand125;
                        flag = true;
                    }
                    if (ib.AN != equalizer.EQBand250)
                    {
                        ib.AN = equalizer.EQBand250;
                        MJ.UN.RN = equalizer.EQBand250;
                        flag = true;
                    }
                    if (ib.FN != equalizer.EQBand500)
                    {
                        ib.FN = equalizer.EQBand500;
                        MJ.UN.YN = equalizer.EQBand500;
                        flag = true;
                    }
                    if (ib.TN != equalizer.EQBand1000)
                    {
                        ib.TN = equalizer.EQBand1000;
                        MJ.UN.AN = equalizer.EQBand1000;
                        flag = true;
                    }
                    if (ib.ZN != equalizer.EQBand2000)
                    {
                        ib.ZN = equalizer.EQBand2000;
                        MJ.UN.XN = equalizer.EQBand2000;
                        flag = true;
                    }
                    if (ib.GN != equalizer.EQBand4000)
                    {
                        ib.GN = equalizer.EQBand4000;
                        MJ.UN.FN = equalizer.EQBand4000;
                        flag = true;
                    }
                    if (ib.HN != equalizer.EQBand8000)
                    {
                        ib.HN = equalizer.EQBand8000;
                        MJ.UN.JN = equalizer.EQBand8000;
                        flag = true;
                    }
                    if (ib.BN != equalizer.EQBand16000)
                    {
                        ib.BN = equalizer.EQBand16000;
                        MJ.UN.TN = equalizer.EQBand16000;
                        flag = true;
                    }
                    if (flag && markModified)
                    {
                        JH.UN.EN();
                        this.PC();
                    }
                    else if (flag)
                    {
                        this.PC();
                    }
                }
            }
        }

        /// <summary>
        /// Same compare-and-copy as NN(EqualizerItem, bool), but for the pre-equalizer fields of
        /// the control and MJ.UN, and it recomputes with HC instead of PC.
        /// </summary>
        private void CN(EqualizerItem equalizer, bool markModified)
        {
            if (equalizer != null)
            {
                bool flag = false;
                ZB element = this.ebp(KD.UN(8234));
                if (element != null)
                {
                    IB ib = (IB)element;
                    if (ib.CN != equalizer.EQBand30)
                    {
                        ib.CN = equalizer.EQBand30;
                        MJ.UN.KN = equalizer.EQBand30;
                        flag = true;
                    }
                    if (ib.EN != equalizer.EQBand60)
                    {
                        ib.EN = equalizer.EQBand60;
                        MJ.UN.ZN = equalizer.EQBand60;
                        flag = true;
                    }
                    if (ib.YN != equalizer.EQBand125)
                    {
                        ib.YN = equalizer.EQBand125;
                        MJ.UN.QN = equalizer.EQBand125;
                        flag = true;
                    }
                    if (ib.XN != equalizer.EQBand250)
                    {
                        ib.XN = equalizer.EQBand250;
                        MJ.UN.GN = equalizer.EQBand250;
                        flag = true;
                    }
                    if (ib.JN != equalizer.EQBand500)
                    {
                        ib.JN = equalizer.EQBand500;
                        MJ.UN.PN = equalizer.EQBand500;
                        flag = true;
                    }
                    if (ib.KN != equalizer.EQBand1000)
                    {
                        ib.KN = equalizer.EQBand1000;
                        MJ.UN.HN = equalizer.EQBand1000;
                        flag = true;
                    }
                    if (ib.QN != equalizer.EQBand2000)
                    {
                        ib.QN = equalizer.EQBand2000;
                        MJ.UN.LN = equalizer.EQBand2000;
                        flag = true;
                    }
                    if (ib.PN != equalizer.EQBand4000)
                    {
                        ib.PN = equalizer.EQBand4000;
                        MJ.UN.BN = equalizer.EQBand4000;
                        flag = true;
                    }
                    if (ib.LN != equalizer.EQBand8000)
                    {
                        ib.LN = equalizer.EQBand8000;
                        MJ.UN.IN = equalizer.EQBand8000;
                        flag = true;
                    }
                    if (ib.IN != equalizer.EQBand16000)
                    {
                        ib.IN = equalizer.EQBand16000;
                        MJ.UN.VN = equalizer.EQBand16000;
                        flag = true;
                    }
                    if (flag && markModified)
                    {
                        JH.UN.EN();
                        this.HC();
                    }
                    else if (flag)
                    {
                        this.HC();
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the pre or main multipliers without changing any band values.
        /// </summary>
        private void AN(bool pre)
        {
            if (pre)
            {
                this.HC();
                return;
            }
            this.PC();
        }

        /// <summary>
        /// Combines the band frequencies from eax with the gains from ebf through VV.NN, using
        /// MJ.UN.UN and MJ.UN.CN, and sends the result to tp.UN.
        /// </summary>
        public void PC()
        {
            int[] frequencies = this.eax();
            int[] array = this.ebf();
            float[] multipliers = VV.NN(frequencies, array, MJ.UN.UN, MJ.UN.CN);
            this.tp.UN(multipliers);
        }

        /// <summary>
        /// Same as PC, but takes the gains from ebi and sends the multipliers to tp.NN, so the main
        /// and pre curves reach the engine through separate calls.
        /// </summary>
        public void HC()
        {
            int[] frequencies = this.eax();
            int[] array = this.ebi();
            float[] multipliers = VV.NN(frequencies, array, MJ.UN.UN, MJ.UN.CN);
            this.tp.NN(multipliers);
        }
    }
}
