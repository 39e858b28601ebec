/*
 * Connects the main form to the voice engine and its settings: handlers answer queries and
 * commands that may arrive on other threads, and the remaining methods apply voice presets,
 * equalizer bands and license checks. Most handlers check InvokeRequired and queue themselves
 * again on the UI thread with BeginInvoke. Setters return at once, while getters block on the
 * async wait handle until the UI-thread run has stored the value in a field such as ut, uu or uv,
 * and then return it. Selecting a preset runs through YY(PresetItem, bool) for licensing and
 * SY(PresetItem, bool) for the apply, which pushes pitch, timbre, EQ curves, envelopes, post
 * effects, spectral points and plugin data to tk and tl, then records the preset in
 * AppPreferences.Instance.LastPreset. Equalizer values are kept in step across the TweakVoicePage
 * sliders, AppPreferences and the engine curve, while the LearningSettings flags DetectionSalvage
 * and IsProfileImportBusy drop repeated background requests while one is pending.
 */
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.PostFX;
using System;
using ZalriDor.Security.Client.Helpers;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace A
{
public partial class MainForm : Form
    {
        /// <summary>
        /// Collects the titles of all learning profiles in stored order, and returns an empty list
        /// rather than null when Profiles is null; the sender is not used.
        /// </summary>
        private List<string> dyn(object sender)
        {
            List<string> result = new List<string>();
            if (LearningSettings.Instance.Profiles != null)
            {
                foreach (LearningProfile item in LearningSettings.Instance.Profiles)
                {
                    result.Add(item.Title);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the given value unchanged; the sender is ignored.
        /// </summary>
        private string YY(object sender , string value)
        {
            return value;
        }

        /// <summary>
        /// Fire-and-forget: from a background thread it queues itself on the UI thread and returns
        /// at once, so HY(value) always runs on the UI thread and the caller never waits for it.
        /// </summary>
        private void dzh(object sender , string value)
        {
            if (InvokeRequired)
            {
                IdHandler d = dzh;
                BeginInvoke(d , new object[] { sender, value });
            }
            else
            {
                HY(value);
            }
        }

        /// <summary>
        /// Reads the current voice profile name directly from AppPreferences, without marshalling
        /// to the UI thread.
        /// </summary>
        private string dyf(object sender)
        {
            return AppPreferences.Instance.VoiceProfile;
        }

        /// <summary>
        /// Runs the learning dialog for presets that still use default learning data.
        /// DetectionSalvage works as a busy flag: a background call returns early while it is set,
        /// and otherwise sets it before queuing the UI-thread run. Further background calls are
        /// therefore dropped until that run clears the flag at the end. A call already on the UI
        /// thread does not check the flag.
        /// </summary>
        private void EY(object sender)
        {
            if (InvokeRequired && LearningSettings.Instance.DetectionSalvage)
            {
                return;
            }
            LearningSettings.Instance.DetectionSalvage = true;
            SenderCompleteHandler callback = default;
            if (InvokeRequired)
            {
                callback = new SenderCompleteHandler(EY);
                BeginInvoke(callback, new object[] { sender });
                return;
            }
            else
            {
                // Nothing is offered when the current voice profile name has no matching learning
                // profile; the flag is still cleared at the end.
                LearningProfile profile = LearningSettings.Instance.GetProfile(AppPreferences.Instance.VoiceProfile);
                if (profile != null)
                {
                    List<PresetItem> presets = new List<PresetItem>();
                    // Only loaded presets whose learning item is still in default mode and was not
                    // edited by the user are offered. For example, of three loaded default presets
                    // where one was user-modified, two go to the dialog.
                    foreach (PresetItem item in PresetContainer.Instance.Presets)
                    {
                        if (!item.Loaded)
                        {
                            continue;
                        }
                        LearningItem learningItem = LearningSettings.Instance.GetLearningItem(item);
                        if (learningItem.DefaultMode && !learningItem.UserModified)
                        {
                            presets.Add(item);
                        }
                    }
                    // The dialog is skipped when no preset qualifies; it receives the engine tk
                    // and the ten band frequencies from dyk.
                    if (presets.Count > 0 && new LearningDialog(presets , tk , dyk()).ShowDialog(this) == DialogResult.OK)
                    {
                        // The profile is looked up again after the dialog closes. On OK its
                        // UniqueID is raised by one (4 becomes 5) before all learning settings are
                        // saved, so the save includes the new ID.
                        LearningProfile currentProfile = LearningSettings.Instance.GetProfile(AppPreferences.Instance.VoiceProfile);
                        if (currentProfile != null)
                        {
                            currentProfile.UniqueID = currentProfile.UniqueID + 1;
                        }
                        LearningSettings.Instance.Save();
                    }
                }
            }
            // Reached on the UI thread on every path, including cancel and no matching profile;
            // the background path returned earlier without clearing the flag.
            LearningSettings.Instance.DetectionSalvage = false;
        }

        /// <summary>
        /// Reports whether a learning run is pending or in progress.
        /// </summary>
        private bool dyg(object sender)
        {
            return LearningSettings.Instance.DetectionSalvage;
        }

        /// <summary>
        /// Imports a learning profile file and refreshes the voice list, using IsProfileImportBusy
        /// the same way EY uses DetectionSalvage. The title is set only on the UI-thread path, so
        /// it stays empty for a background caller, a missing file or a failed import.
        /// </summary>
        private void MY(object sender , string fileName , out string title)
        {
            title = string.Empty;
            if (InvokeRequired && LearningSettings.Instance.IsProfileImportBusy)
            {
                return;
            }
            // The flag is set before queuing, so it stays set while the UI-thread run is pending
            // and a second background request returns early.
            LearningSettings.Instance.IsProfileImportBusy = true;
            if (InvokeRequired)
            {
                ProfileTitleHandler oE = this.MY;
                BeginInvoke(oE , new object[] { sender, fileName, title });
                return;
            }
            else if (File.Exists(fileName))
            {
                // ImportProfile may return null; in that case the title stays empty and the voice
                // list is not refreshed, but the last preset is still reapplied below.
                LearningProfile learningProfile = LearningSettings.Instance.ImportProfile(fileName);
                if (learningProfile != null)
                {
                    title = learningProfile.Title;
                    // dzc looks up a page by key, and the list is rebuilt and reselected only when
                    // that page is a VoiceListPage.
                    if (dzc(SJ.MY(8002)) is VoiceListPage rI)
                    {
                        rI.MY();
                        rI.YY(PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset));
                    }
                }
                // Reapplies the last preset with force set, so SY(PresetItem, bool) does not skip
                // it even when it is current and unchanged; this picks up any imported learning
                // data.
                PresetItem learningItem = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
                if (learningItem != null)
                {
                    this.SY(learningItem , true);
                }
            }
            LearningSettings.Instance.IsProfileImportBusy = false;
        }

        /// <summary>
        /// Reports whether a profile import is pending or running.
        /// </summary>
        private bool dyo(object sender)
        {
            return LearningSettings.Instance.IsProfileImportBusy;
        }

        /// <summary>
        /// Returns true only when tk.MY(fileName, null) completes; any exception is swallowed and
        /// reported as false.
        /// </summary>
        private bool dzb(string fileName)
        {
            bool result = false;
            try
            {
                tk.MY(fileName , null);
                result = true;
            }
            catch
            {
            }
            return result;
        }

        private bool dyx()
        {
            return tk.NY();
        }

        /// <summary>
        /// Narrows the double to float before passing it on; a value beyond float range becomes
        /// infinity.
        /// </summary>
        private void MY(double value)
        {
            tk.KY((float)value);
        }

        /// <summary>
        /// Makes the same engine call as MY(long) with position 0.
        /// </summary>
        private void WS()
        {
            tk.MY(0L);
        }

        private void MY(long position)
        {
            tk.MY(position);
        }

        private void CS()
        {
            tk.SS();
        }

        private void RS()
        {
            tk.YS();
        }

        /// <summary>
        /// Switches the audio engine to the requested state. dyq is called only when AudioEngineOn
        /// differs from enabled, so the same call serves both directions and asking for the current
        /// state does nothing.
        /// </summary>
        private void YY(object sender , bool enabled)
        {
            if (InvokeRequired)
            {
                MorphingHandler xE = this.YY;
                BeginInvoke(xE , new object[] { sender, enabled });
            }
            else if (enabled)
            {
                if (!AppPreferences.Instance.AudioEngineOn)
                {
                    _ = dyq();
                }
            }
            else if (AppPreferences.Instance.AudioEngineOn)
            {
                dyq();
            }
        }

        /// <summary>
        /// Synchronous getter: a background caller queues this method on the UI thread and blocks
        /// on the wait handle until the run has copied AudioEngineOn into ut, then returns ut. On
        /// the UI thread it reads and caches the value directly.
        /// </summary>
        private bool SY(object sender)
        {
            if (InvokeRequired)
            {
                SenderPredicate callback = SY;
                BeginInvoke(callback , new object[] { sender }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                ut = AppPreferences.Instance.AudioEngineOn;
            }
            return ut;
        }

        /// <summary>
        /// Follows the same pattern as the engine switch, but for DuplexOn and dyt; dyt runs only
        /// when the requested state differs from the current one.
        /// </summary>
        private void SY(object sender , bool enabled)
        {
            if (InvokeRequired)
            {
                ListeningHandler jE = this.SY;
                BeginInvoke(jE , new object[] { sender, enabled });
            }
            else if (enabled)
            {
                if (!AppPreferences.Instance.DuplexOn)
                {
                    _ = dyt();
                }
            }
            else if (AppPreferences.Instance.DuplexOn)
            {
                _ = dyt();
            }
        }

        /// <summary>
        /// Blocking getter with the same pattern, caching DuplexOn in uu.
        /// </summary>
        private bool dze(object sender)
        {
            if (InvokeRequired)
            {
                SenderCheckHandler callback = dze;
                BeginInvoke(callback , new object[] { sender }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                uu = AppPreferences.Instance.DuplexOn;
            }
            return uu;
        }

        /// <summary>
        /// Sets the pitch shift. An equal value does nothing, so repeating the current pitch never
        /// marks the preset modified. Otherwise the preset is flagged as changed and the change
        /// event raised before PY and MY(this, pitch) apply the value.
        /// </summary>
        private void MY(float pitch)
        {
            if (InvokeRequired)
            {
                PitchHandler lH = this.MY;
                // The float is boxed into the argument array for BeginInvoke.
                object message = pitch;
                _ = BeginInvoke(lH , new object[] { message });
            }
            else if (pitch != AppPreferences.Instance.PitchShift)
            {
                PresetContainer.Instance.MarkChanged();
                EventHub.Instance.RaiseEE(this);
                PY(pitch);
                this.MY(this , pitch);
            }
        }

        /// <summary>
        /// Blocking getter for PitchShift, cached in uv; it takes no sender, so BeginInvoke is
        /// called without arguments.
        /// </summary>
        private float dyj()
        {
            if (InvokeRequired)
            {
                FloatRequestHandler callback = dyj;
                _ = BeginInvoke(callback).AsyncWaitHandle.WaitOne();
            }
            else
            {
                uv = AppPreferences.Instance.PitchShift;
            }
            return uv;
        }

        /// <summary>
        /// Setter for timbre shift. The paired call also passes the current TimbreStrength, so
        /// shift and strength always travel together.
        /// </summary>
        private void YY(float timbre)
        {
            if (InvokeRequired)
            {
                TimbreHandler cH = YY;
                BeginInvoke(cH , new object[] { timbre });
            }
            else if (timbre != AppPreferences.Instance.TimbreShift)
            {
                PresetContainer.Instance.MarkChanged();
                EventHub.Instance.RaiseEE(this);
                KY(timbre);
                SY(this , timbre , AppPreferences.Instance.TimbreStrength);
            }
        }

        /// <summary>
        /// Blocking getter for TimbreShift, cached in uw.
        /// </summary>
        private float dyr()
        {
            if (InvokeRequired)
            {
                FloatProvider callback = dyr;
                BeginInvoke(callback).AsyncWaitHandle.WaitOne();
            }
            else
            {
                uw = AppPreferences.Instance.TimbreShift;
            }
            return uw;
        }

        /// <summary>
        /// Mirror of the timbre setter for strength; it sends the current TimbreShift together with
        /// the new strength.
        /// </summary>
        private void SY(float strength)
        {
            if (InvokeRequired)
            {
                TimbreStrengthHandler cH = SY;
                BeginInvoke(cH , new object[] { strength });
            }
            else if (strength != AppPreferences.Instance.TimbreStrength)
            {
                PresetContainer.Instance.MarkChanged();
                EventHub.Instance.RaiseEE(this);
                NY(strength);
                SY(this , AppPreferences.Instance.TimbreShift , strength);
            }
        }

        /// <summary>
        /// Blocking getter for TimbreStrength, cached in ux.
        /// </summary>
        private float dyu()
        {
            if (InvokeRequired)
            {
                FloatValueHandler callback = dyu;
                _ = BeginInvoke(callback).AsyncWaitHandle.WaitOne();
            }
            else
            {
                ux = AppPreferences.Instance.TimbreStrength;
            }
            return ux;
        }

        /// <summary>
        /// Blocking getter for UseWAS, cached in uy.
        /// </summary>
        private bool dzg(object sender)
        {
            if (InvokeRequired)
            {
                SenderFlagHandler vH = dzg;
                BeginInvoke(vH , new object[] { sender }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                uy = AppPreferences.Instance.UseWAS;
            }
            return uy;
        }

        /// <summary>
        /// Returns the names of the devices from A.JY.MY(option, true, false) in the order given;
        /// the sender is unused.
        /// </summary>
        private List<string> dyy(object sender , bool option)
        {
            List<string> list = new List<string>();
            List<SS> devices = A.JY.MY(option , true , false);
            foreach (SS item in devices)
            {
                list.Add(item.Name);
            }
            return list;
        }

        /// <summary>
        /// Changes the recording device. dyi() is read before the preferences change and passed to
        /// MY(restart, -1). Selecting a device by name always switches to DirectShow mode and
        /// stores flag as UseWAS.
        /// </summary>
        private void MY(object sender , string name , bool flag)
        {
            if (InvokeRequired)
            {
                DeviceChangedHandler qH = MY;
                BeginInvoke(qH , new object[] { sender, name, flag });
            }
            else
            {
                bool restart = dyi();
                AppPreferences.Instance.UseDirectShow = true;
                AppPreferences.Instance.UseWAS = flag;
                AppPreferences.Instance.RecordDeviceDS = name;
                MY(restart , -1);
            }
        }

        /// <summary>
        /// Blocking getter for the recording device. It gives the device name when DirectShow is
        /// on, otherwise RecordDevice as text, and the UI-thread run stores the result in uz.
        /// </summary>
        private string dyp(object sender)
        {
            if (InvokeRequired)
            {
                SenderLabelHandler zH = dyp;
                BeginInvoke(zH , new object[] { sender }).AsyncWaitHandle.WaitOne();
            }
            else if (AppPreferences.Instance.UseDirectShow)
            {
                uz = AppPreferences.Instance.RecordDeviceDS;
            }
            else
            {
                uz = AppPreferences.Instance.RecordDevice.ToString();
            }
            return uz;
        }

        /// <summary>
        /// Same as dyy except that A.JY.MY is called with two arguments.
        /// </summary>
        private List<string> dzj(object sender , bool option)
        {
            List<string> list = new List<string>();
            List<SS> devices = A.JY.MY(option , true);
            foreach (SS item in devices)
            {
                list.Add(item.Name);
            }
            return list;
        }

        /// <summary>
        /// Playback counterpart of the recording device setter; it stores PlaybackDeviceDS and
        /// restarts the same way.
        /// </summary>
        private void YY(object sender , string name , bool flag)
        {
            if (InvokeRequired)
            {
                DeviceHandler oH = YY;
                BeginInvoke(oH , new object[] { sender, name, flag });
            }
            else
            {
                bool restart = dyi();
                AppPreferences.Instance.UseDirectShow = true;
                AppPreferences.Instance.UseWAS = flag;
                AppPreferences.Instance.PlaybackDeviceDS = name;
                MY(restart , -1);
            }
        }

        /// <summary>
        /// Waits for the UI-thread run when called from another thread, then returns
        /// PlaybackDeviceDS directly instead of a cached field.
        /// </summary>
        private string dzk(object sender)
        {
            if (InvokeRequired)
            {
                SenderTextHandler iH = dzk;
                bool flag = BeginInvoke(iH , new object[] { sender }).AsyncWaitHandle.WaitOne();
            }
            return AppPreferences.Instance.PlaybackDeviceDS;
        }

        /// <summary>
        /// Blocking getter for the last preset's ID as text, cached in va. When the preset is not
        /// found or the lookup throws, va keeps whatever it held before.
        /// </summary>
        private string dzf(object sender)
        {
            if (InvokeRequired)
            {
                SenderStringHandler tE = dzf;
                _ = BeginInvoke(tE , new object[] { sender }).AsyncWaitHandle.WaitOne();
            }
            else
            {
                try
                {
                    PresetItem learningItem = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
                    if (learningItem != null)
                    {
                        va = learningItem.PresetID.ToString();
                    }
                }
                catch
                {
                }
            }
            return va;
        }

        /// <summary>
        /// Selects a preset by its ID string. An empty string, or any other text that is not a
        /// valid GUID, is ignored. The preset must be loaded and must
        /// pass the licensed check with a dialog.
        /// </summary>
        private void dzi(object sender , string presetId)
        {
            if (InvokeRequired)
            {
                IdChangedHandler rE = dzi;
                BeginInvoke(rE , new object[] { sender, presetId });
            }
            else if (!(string.Empty == presetId) && Guid.TryParse(presetId , out Guid guid))
            {
                PresetItem learningItem = PresetContainer.Instance.GetPreset(guid);
                // YY with showDialog true may show the license dialog. Only when it passes is the
                // preset applied without force, so selecting the current unmodified preset again
                // changes nothing.
                if (learningItem != null && learningItem.Loaded && YY(learningItem , true))
                {
                    _ = SY(learningItem , true);
                }
            }
        }

        /// <summary>
        /// Restarts with the current dyi() value in the same way the device setters do, then calls
        /// OP().
        /// </summary>
        private void TS()
        {
            bool flag = dyi();
            MY(flag , -1);
            OP();
        }

        /// <summary>
        /// Each of these wrappers forwards to tk only when tk exists; without an engine the value
        /// is dropped.
        /// </summary>
        private void YY(int value)
        {
            if (tk != null)
            {
                tk.YY(value);
            }
        }

        private void SY(int value)
        {
            if (tk != null)
            {
                tk.SetBackgroundThreshold(value);
            }
        }

        private void KY(bool enabled)
        {
            if (tk != null)
            {
                tk.PY(enabled);
            }
        }

        private void YY(bool enabled , int value)
        {
            if (tk != null)
            {
                tk.MY(enabled , value);
            }
        }

        private void NY(bool enabled)
        {
            if (tk != null)
            {
                tk.KY(enabled);
            }
        }

        /// <summary>
        /// License gate for a preset. Presets with ProductID 1 pass at once. uh caches a one-time
        /// check of a path next to the executable: 0 means not checked yet, 1 means passed and -1
        /// means failed, and after a failure every other preset is refused without further checks.
        /// Otherwise only libraries that need a purchase or a certificate go to MY(license, preset,
        /// showDialog); all others pass.
        /// </summary>
        private bool YY(PresetItem preset , bool showDialog)
        {
            if (1 == preset.ProductID)
            {
                return true;
            }
            if (uh == 0)
            {
                uh = (HSY.MY(Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) , SJ.MY(8517))) ? 1 : (-1));
            }
            if (-1 == uh)
            {
                return false;
            }
            bool result = true;
            LicensingProduct license = PresetContainer.Instance.GetLibrary(preset);
            if (license.RequiresPurchase || license.RequiresCertificate)
            {
                result = MY(license , preset , showDialog);
            }
            return result;
        }

        /// <summary>
        /// TrialSkip returns true at once. With a dialog, a pass sets TrialSkip so the dialog is
        /// not shown again for this preset object. Without a dialog the preset passes only when the
        /// license status is PSY.Licensed, and TrialSkip is left as it was.
        /// </summary>
        private bool MY(LicensingProduct license , PresetItem preset , bool showDialog)
        {
            bool result = true;
            if (!preset.TrialSkip)
            {
                if (showDialog)
                {
                    if (!NSY.MY(license.ProductID , string.Empty , license.GetLocalizedName() , false , PresetContainer.Instance.GetPresetImage(preset)))
                    {
                        result = false;
                    }
                    else
                    {
                        preset.TrialSkip = true;
                    }
                }
                else
                {
                    result = ((NSY.MY(license.ProductID).Status == PSY.Licensed) ? true : false);
                }
            }
            return result;
        }

        public bool MY(LicensingProduct MY)
        {
            return false;
        }

        /// <summary>
        /// Selects the first loaded preset, in PresetContainer order, that passes the silent
        /// license check and applies; its ID is stored. If none qualifies, LastPreset keeps its old
        /// value.
        /// </summary>
        public void BS()
        {
            foreach (PresetItem item in PresetContainer.Instance.Presets)
            {
                if (!item.Loaded)
                {
                    continue;
                }
                if (MY(item , false) && SY(item , false))
                {
                    AppPreferences.Instance.LastPreset = item.PresetID;
                    break;
                }
            }
        }

        /// <summary>
        /// Applies a preset without force, so the current unchanged preset is skipped but still
        /// reported as true.
        /// </summary>
        private bool dzd(PresetItem preset)
        {
            return SY(preset , false);
        }

        /// <summary>
        /// Applies a preset to the engine and UI. ub guards against reentry: a call made while
        /// another apply runs does nothing and returns true. False comes back only when the silent
        /// license check fails. With force false, choosing the preset that is already current and
        /// unmodified returns true without changing anything.
        /// </summary>
        private bool SY(PresetItem preset , bool force)
        {
            if (!ub)
            {
                ub = true;
                // This check never shows a dialog; callers that want one run YY(preset, true)
                // first, as dzi does.
                if (!MY(preset , false))
                {
                    ub = false;
                    return false;
                }
                // When the current preset has unsaved edits and FirstModifiedVoiceFlag is off, the
                // user is asked about the modified voice, and on Yes EP() runs before anything is
                // overwritten.
                if (!AppPreferences.Instance.FirstModifiedVoiceFlag && PresetContainer.Instance.IsChanged)
                {
                    PresetItem learningItem = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
                    if (learningItem != null && MessageBoxForm.UN(this , string.Format(MorphVOXPro.MyResources.MODIFIED_ALIAS_MESSAGE , learningItem.GetLocalizedName()) , MorphVOXPro.MyResources.MODIFIED_ALIAS_CAPTION , MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        EP();
                    }
                }
                if (!force && AppPreferences.Instance.LastPreset == preset.PresetID && !PresetContainer.Instance.IsChanged)
                {
                    ub = false;
                    return true;
                }
                bool flag = false;
                // When the engine is running and not already muted, the microphone is muted for
                // the whole apply and undone at the end. The flag records whether this call set
                // it, so a state set by someone else is never undone here.
                if (tk != null && tk.SY && !AppPreferences.Instance.MuteMicrophone)
                {
                    tk.SetMicrophone(false);
                    flag = true;
                }
                LearningItem learning = LearningSettings.Instance.GetLearningItem(preset);
                // Without a learning item, the preset's own values drive the engine.
                if (learning == null)
                {
                    EventHub.Instance.RaiseDN(this , preset.PitchShift);
                    EventHub.Instance.RaiseQN(this , preset.Timbre , preset.TimbreStrength);
                    PY(preset.PitchShift);
                    KY(preset.Timbre);
                    NY(preset.TimbreStrength);
                    YY(preset.EQ , false);
                    // array is a flat envelope of 1 over all 2048 bins and array2 stays all zero.
                    // tl gets the same flat source envelope, fresh zero curves, mode 0 and 150 for
                    // both frequency values.
                    float[] array = new float[2048];
                    float[] array2 = new float[2048];
                    tl.EnvelopeSource = new float[2048];
                    for (int i = 0; i < 2048; i++)
                    {
                        array[i] = 1f;
                        tl.EnvelopeSource[i] = 1f;
                    }
                    tl.EnvelopeLength = tl.EnvelopeSource.Length;
                    tl.Shift = preset.PitchShift;
                    tl.Timbre = preset.Timbre;
                    tl.Envelope = preset.TimbreStrength;
                    tl.CurveSource = new float[2048];
                    tl.CurveTarget = new float[2048];
                    tl.EnvelopeMode = 0;
                    tl.FrequencyShiftSource = 150f;
                    tl.FrequencyShiftTarget = 150f;
                    tl.TimeDomain = preset.TDMode;
                    // The engine is updated only while tk exists and tk.SY is true; tl is filled
                    // either way.
                    if (tk != null && tk.SY)
                    {
                        tk.VY(preset.TDMode);
                        tk.QY(array , array2 , array.Length , tl.CurveSource , tl.CurveTarget , tl.EnvelopeMode , tl.FrequencyShiftSource , tl.FrequencyShiftTarget);
                    }
                    // Every post effect known to the preferences is switched off first and then
                    // only the preset's effects are switched on, so effects from the previous
                    // preset do not carry over.
                    foreach (EffectType current2 in Enum.GetValues(typeof(EffectType)))
                    {
                        PostEffect postEffect = AppPreferences.Instance.GetPostEffect(current2);
                        if (postEffect != null)
                        {
                            postEffect.On = false;
                            AppPreferences.Instance.SetPostEffect(postEffect);
                        }
                    }
                    if (preset.Effects != null)
                    {
                        foreach (PostEffect effect in preset.Effects)
                        {
                            effect.On = true;
                            AppPreferences.Instance.SetPostEffect(effect);
                        }
                    }
                    // The effects are reloaded and the spectral envelope is rebuilt from the
                    // preset's points before the change event is raised.
                    PostEffectsManager.Instance.MY();
                    SpectralEnvelope.Instance.Reset();
                    foreach (ZalriDor.VoiceMorph.PostFX.SpectralPoint spectralPoint in preset.SpectralPoints)
                    {
                        SpectralEnvelope.Instance.SpectralPoints.Add(spectralPoint);
                    }
                    SpectralEnvelope.Instance.Update();
                    EventHub.Instance.RaiseIN(this);
                    // Plugin data is loaded only when the preset has some; otherwise this branch
                    // leaves the plugin state as it is.
                    if (preset.VSTInfo != null)
                    {
                        PluginManager.Instance.LoadPluginData(preset.VSTInfo);
                    }
                }
                else
                {
                    // With a learning item, the learned pitch, timbre, frequencies and envelopes
                    // replace the preset's values, while TDMode still comes from the preset.
                    EventHub.Instance.RaiseDN(this , learning.Pitch);
                    EventHub.Instance.RaiseQN(this , learning.TimbreShift , learning.TimbreStrength);
                    float[] sourceEnvelope = new float[2048];
                    float[] targetEnvelope = new float[2048];
                    tl.Shift = learning.Pitch;
                    tl.Timbre = learning.TimbreShift;
                    tl.Envelope = learning.TimbreStrength;
                    tl.FrequencyShiftSource = learning.SourceFrequency;
                    tl.FrequencyShiftTarget = learning.TargetFrequency;
                    tl.TimeDomain = preset.TDMode;
                    if (tk != null && tk.SY)
                    {
                        tk.VY(preset.TDMode);
                    }
                    // Learned envelopes go to the engine only when a source envelope exists. The
                    // length sent is the source length, and the two curves are new zero arrays.
                    if (learning.SourceEnvelope != null)
                    {
                        sourceEnvelope = learning.SourceEnvelope;
                        targetEnvelope = learning.TargetEnvelope;
                        if (tk != null && tk.SY)
                        {
                            tk.QY(sourceEnvelope , targetEnvelope , sourceEnvelope.Length , new float[2048] , new float[2048] , tl.EnvelopeMode , tl.FrequencyShiftSource , tl.FrequencyShiftTarget);
                        }
                        tl.EnvelopeSource = sourceEnvelope;
                        tl.EnvelopeLength = sourceEnvelope.Length;
                    }
                    else
                    {
                        NY(0f);
                    }
                    PY(learning.Pitch);
                    KY(learning.TimbreShift);
                    NY(learning.TimbreStrength);
                    // learning.EQ holds ten values in dyk order: index 0 goes to 30 Hz, index 5 to
                    // 1000 Hz and index 9 to 16000 Hz. YY with false updates the sliders and
                    // preferences without marking the preset changed, and the same values become
                    // tl.InputCurve.
                    EqualizerItem equalizerItem = new EqualizerItem();
                    equalizerItem.SetBand(30 , learning.EQ[0]);
                    equalizerItem.SetBand(60 , learning.EQ[1]);
                    equalizerItem.SetBand(125 , learning.EQ[2]);
                    equalizerItem.SetBand(250 , learning.EQ[3]);
                    equalizerItem.SetBand(500 , learning.EQ[4]);
                    equalizerItem.SetBand(1000 , learning.EQ[5]);
                    equalizerItem.SetBand(2000 , learning.EQ[6]);
                    equalizerItem.SetBand(4000 , learning.EQ[7]);
                    equalizerItem.SetBand(8000 , learning.EQ[8]);
                    equalizerItem.SetBand(16000 , learning.EQ[9]);
                    YY(equalizerItem , false);
                    tl.InputCurve = AudioTools.BuildEqualizerCurve(equalizerItem.EQBands() , equalizerItem.EQValues() , AppPreferences.Instance.FFTFrame , AppPreferences.Instance.SampleRate);
                    tl.InputCurveLength = tl.InputCurve.Length;
                    // learning.EQPre uses the same index order. It goes through SY to the pre-EQ
                    // sliders and becomes tl.OutputCurve.
                    EqualizerItem equalizerItem2 = new EqualizerItem();
                    equalizerItem2.SetBand(30 , learning.EQPre[0]);
                    equalizerItem2.SetBand(60 , learning.EQPre[1]);
                    equalizerItem2.SetBand(125 , learning.EQPre[2]);
                    equalizerItem2.SetBand(250 , learning.EQPre[3]);
                    equalizerItem2.SetBand(500 , learning.EQPre[4]);
                    equalizerItem2.SetBand(1000 , learning.EQPre[5]);
                    equalizerItem2.SetBand(2000 , learning.EQPre[6]);
                    equalizerItem2.SetBand(4000 , learning.EQPre[7]);
                    equalizerItem2.SetBand(8000 , learning.EQPre[8]);
                    equalizerItem2.SetBand(16000 , learning.EQPre[9]);
                    SY(equalizerItem2 , false);
                    tl.OutputCurve = AudioTools.BuildEqualizerCurve(equalizerItem2.EQBands() , equalizerItem2.EQValues() , AppPreferences.Instance.FFTFrame , AppPreferences.Instance.SampleRate);
                    tl.OutputCurveLength = tl.OutputCurve.Length;
                    foreach (EffectType current3 in Enum.GetValues(typeof(EffectType)))
                    {
                        PostEffect postEffect2 = AppPreferences.Instance.GetPostEffect(current3);
                        if (postEffect2 != null)
                        {
                            postEffect2.On = false;
                            AppPreferences.Instance.SetPostEffect(postEffect2);
                        }
                    }
                    // After all effects are switched off above, only the learned post effects are
                    // switched on.
                    foreach (PostEffect postEffect3 in learning.PostEffects)
                    {
                        postEffect3.On = true;
                        AppPreferences.Instance.SetPostEffect(postEffect3);
                    }
                    PostEffectsManager.Instance.MY();
                    SpectralEnvelope.Instance.Reset();
                    // Learned spectral points and their draw mode are used when there are any; an
                    // empty learned list falls back to the preset's points and draw mode.
                    if (learning.SpectralPoints.Count > 0)
                    {
                        foreach (ZalriDor.VoiceMorph.PostFX.SpectralPoint spectralPoint2 in learning.SpectralPoints)
                        {
                            SpectralEnvelope.Instance.SpectralPoints.Add(spectralPoint2);
                        }
                        SpectralEnvelope.Instance.DrawMode = learning.SpectralDrawMode;
                    }
                    else
                    {
                        SpectralEnvelope.Instance.DrawMode = preset.SpectralDrawMode;
                        foreach (ZalriDor.VoiceMorph.PostFX.SpectralPoint spectralPoint3 in preset.SpectralPoints)
                        {
                            SpectralEnvelope.Instance.SpectralPoints.Add(spectralPoint3);
                        }
                    }
                    SpectralEnvelope.Instance.Update();
                    try
                    {
                        // The stored plugin text becomes the inner XML of the document element
                        // loaded from SJ.MY(8550), and that node is passed to the plugin manager.
                        // A null text passes null instead. Any parse or load exception is
                        // swallowed.
                        string xML = learning.VSTInfo;
                        if (xML != null)
                        {
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.LoadXml(SJ.MY(8550));
                            XmlNode xmlNode = xmlDocument.DocumentElement;
                            xmlNode.InnerXml = xML;
                            PluginManager.Instance.LoadPluginData(xmlNode);
                        }
                        else
                        {
                            PluginManager.Instance.LoadPluginData(null);
                        }
                    }
                    catch
                    {
                    }
                    // Unlike the branch without learning data, this one raises the change event
                    // only while the engine is running.
                    if (tk != null && tk.SY)
                    {
                        EventHub.Instance.RaiseIN(this);
                    }
                }
                // The steps after applying update the UI and persist the selection. AppPreferences.Instance.LastPreset must
                // hold the new preset ID before SY(preset) and SK run.
                YY(preset);
                PresetContainer.Instance.ClearChanged();
                zn.State = PresetEditState.Normal;
                zt.Visible = false;
                MY(PresetContainer.Instance.GetPresetImage(preset));
                AppPreferences.Instance.LastPreset = preset.PresetID;
                SY(preset);
                SK();
                // The microphone is turned back on only when this call muted it.
                if (tk != null && flag)
                {
                    tk.SetMicrophone(true);
                }
                ub = false;
            }
            return true;
        }

        /// <summary>
        /// Event handler that plays the sample of the last selected preset.
        /// </summary>
        private void BY(object sender , EventArgs e)
        {
            VS();
        }

        public void VS()
        {
            MY(AppPreferences.Instance.LastPreset);
        }

        /// <summary>
        /// Plays the sample of the preset with this ID; an unknown ID does nothing.
        /// </summary>
        public void MY(Guid MY)
        {
            PresetItem learningItem = PresetContainer.Instance.GetPreset(MY);
            if (learningItem != null)
            {
                PresetContainer.Instance.PlaySample(learningItem);
            }
        }

        /// <summary>
        /// Sends an equalizer to the pre-EQ sliders when pre is true and to the main sliders
        /// otherwise; both paths mark the preset changed when any band moves.
        /// </summary>
        private void MY(EqualizerItem equalizer , bool pre)
        {
            if (pre)
            {
                SY(equalizer , true);
            }
            else
            {
                MY(equalizer);
            }
        }

        private void MY(EqualizerItem equalizer)
        {
            YY(equalizer , true);
        }

        /// <summary>
        /// Copies ten bands into the TweakVoicePage sliders and the matching AppPreferences EQBand
        /// values, writing only the bands that differ. If the page is not found, nothing is
        /// written, not even preferences. When any band changed, DS() rebuilds the engine curve
        /// once, and the preset is marked changed only if markModified is set. Example: only 60 Hz
        /// differs, so one slider and one preference change, followed by one rebuild.
        /// </summary>
        private void YY(EqualizerItem equalizer , bool markModified)
        {
            if (equalizer == null)
            {
                return;
            }
            bool flag = false;
            if (dzc(SJ.MY(8115)) is TweakVoicePage panel)
            {
                if (panel.YY != equalizer.EQBand30)
                {
                    panel.YY = equalizer.EQBand30;
                    AppPreferences.Instance.EQBand30 = equalizer.EQBand30;
                    flag = true;
                }
                if (panel.PY != equalizer.EQBand60)
                {
                    panel.PY = equalizer.EQBand60;
                    AppPreferences.Instance.EQBand60 = equalizer.EQBand60;
                    flag = true;
                }
                if (panel.NY != equalizer.EQBand125)
                {
                    panel.NY = equalizer.EQBand125;
                    AppPreferences.Instance.EQBand125 = equalizer.EQBand125;
                    flag = true;
                }
                if (panel.HY != equalizer.EQBand250)
                {
                    panel.HY = equalizer.EQBand250;
                    AppPreferences.Instance.EQBand250 = equalizer.EQBand250;
                    flag = true;
                }
                if (panel.WY != equalizer.EQBand500)
                {
                    panel.WY = equalizer.EQBand500;
                    AppPreferences.Instance.EQBand500 = equalizer.EQBand500;
                    flag = true;
                }
                if (panel.RY != equalizer.EQBand1000)
                {
                    panel.RY = equalizer.EQBand1000;
                    AppPreferences.Instance.EQBand1000 = equalizer.EQBand1000;
                    flag = true;
                }
                if (panel.BY != equalizer.EQBand2000)
                {
                    panel.BY = equalizer.EQBand2000;
                    AppPreferences.Instance.EQBand2000 = equalizer.EQBand2000;
                    flag = true;
                }
                if (panel.DY != equalizer.EQBand4000)
                {
                    panel.DY = equalizer.EQBand4000;
                    AppPreferences.Instance.EQBand4000 = equalizer.EQBand4000;
                    flag = true;
                }
                if (panel.ZY != equalizer.EQBand8000)
                {
                    panel.ZY = equalizer.EQBand8000;
                    AppPreferences.Instance.EQBand8000 = equalizer.EQBand8000;
                    flag = true;
                }
                if (panel.OY != equalizer.EQBand16000)
                {
                    panel.OY = equalizer.EQBand16000;
                    AppPreferences.Instance.EQBand16000 = equalizer.EQBand16000;
                    flag = true;
                }
                if (flag & markModified)
                {
                    PresetContainer.Instance.MarkChanged();
                    DS();
                }
                else if (flag)
                {
                    DS();
                }
            }
        }

        /// <summary>
        /// Works like the main EQ copy, but for the pre-EQ sliders and the PreEQBand preferences,
        /// and rebuilds through QS().
        /// </summary>
        private void SY(EqualizerItem equalizer , bool markModified)
        {
            if (equalizer == null)
            {
                return;
            }
            bool flag = false;
            if (dzc(SJ.MY(8115)) is TweakVoicePage panel)
            {
                if (panel.SY != equalizer.EQBand30)
                {
                    panel.SY = equalizer.EQBand30;
                    AppPreferences.Instance.PreEQBand30 = equalizer.EQBand30;
                    flag = true;
                }
                if (panel.KY != equalizer.EQBand60)
                {
                    panel.KY = equalizer.EQBand60;
                    AppPreferences.Instance.PreEQBand60 = equalizer.EQBand60;
                    flag = true;
                }
                if (panel.EY != equalizer.EQBand125)
                {
                    panel.EY = equalizer.EQBand125;
                    AppPreferences.Instance.PreEQBand125 = equalizer.EQBand125;
                    flag = true;
                }
                if (panel.LY != equalizer.EQBand250)
                {
                    panel.LY = equalizer.EQBand250;
                    AppPreferences.Instance.PreEQBand250 = equalizer.EQBand250;
                    flag = true;
                }
                if (panel.CY != equalizer.EQBand500)
                {
                    panel.CY = equalizer.EQBand500;
                    AppPreferences.Instance.PreEQBand500 = equalizer.EQBand500;
                    flag = true;
                }
                if (panel.TY != equalizer.EQBand1000)
                {
                    panel.TY = equalizer.EQBand1000;
                    AppPreferences.Instance.PreEQBand1000 = equalizer.EQBand1000;
                    flag = true;
                }
                if (panel.VY != equalizer.EQBand2000)
                {
                    panel.VY = equalizer.EQBand2000;
                    AppPreferences.Instance.PreEQBand2000 = equalizer.EQBand2000;
                    flag = true;
                }
                if (panel.QY != equalizer.EQBand4000)
                {
                    panel.QY = equalizer.EQBand4000;
                    AppPreferences.Instance.PreEQBand4000 = equalizer.EQBand4000;
                    flag = true;
                }
                if (panel.UY != equalizer.EQBand8000)
                {
                    panel.UY = equalizer.EQBand8000;
                    AppPreferences.Instance.PreEQBand8000 = equalizer.EQBand8000;
                    flag = true;
                }
                if (panel.IY != equalizer.EQBand16000)
                {
                    panel.IY = equalizer.EQBand16000;
                    AppPreferences.Instance.PreEQBand16000 = equalizer.EQBand16000;
                    flag = true;
                }
                if (flag & markModified)
                {
                    PresetContainer.Instance.MarkChanged();
                    QS();
                }
                else if (flag)
                {
                    QS();
                }
            }
        }

        /// <summary>
        /// Rebuilds the pre-EQ or main curve from the sliders as they stand, without changing any
        /// value.
        /// </summary>
        private void EY(bool pre)
        {
            if (pre)
            {
                QS();
            }
            else
            {
                DS();
            }
        }

        /// <summary>
        /// Builds the main EQ curve from the ten band frequencies and the main sliders, sized by
        /// FFTFrame and SampleRate, and sends it to tk.MY. When the page is missing, dys gives ten
        /// zeros.
        /// </summary>
        public void DS()
        {
            int[] array = dyk();
            int[] values = dys();
            float[] array2 = AudioTools.BuildEqualizerCurve(array , values , AppPreferences.Instance.FFTFrame , AppPreferences.Instance.SampleRate);
            tk.MY(array2);
        }

        /// <summary>
        /// Pre-EQ counterpart of DS: it reads the pre sliders through dyv and sends the curve to
        /// tk.YY.
        /// </summary>
        public void QS()
        {
            int[] array = dyk();
            int[] values = dyv();
            float[] curve = AudioTools.BuildEqualizerCurve(array , values , AppPreferences.Instance.FFTFrame , AppPreferences.Instance.SampleRate);
            tk.YY(curve);
        }

        /// <summary>
        /// Returns a new array on each call, so callers may change it. Its order sets the index
        /// order of every ten-value EQ array in this class.
        /// </summary>
        public int[] dyk()
        {
            return new int[10] { 30, 60, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };
        }

        /// <summary>
        /// Reads the main sliders in dyk order; all ten values are zero when the page is not found.
        /// </summary>
        public int[] dys()
        {
            int[] array = new int[10];
            if (dzc(SJ.MY(8115)) is TweakVoicePage panel)
            {
                array[0] = panel.YY;
                array[1] = panel.PY;
                array[2] = panel.NY;
                array[3] = panel.HY;
                array[4] = panel.WY;
                array[5] = panel.RY;
                array[6] = panel.BY;
                array[7] = panel.DY;
                array[8] = panel.ZY;
                array[9] = panel.OY;
            }
            return array;
        }

        /// <summary>
        /// Reads the pre-EQ sliders in dyk order; all zeros when the page is not found.
        /// </summary>
        public int[] dyv()
        {
            int[] array = new int[10];
            if (dzc(SJ.MY(8115)) is TweakVoicePage panel)
            {
                array[0] = panel.SY;
                array[1] = panel.KY;
                array[2] = panel.EY;
                array[3] = panel.LY;
                array[4] = panel.CY;
                array[5] = panel.TY;
                array[6] = panel.VY;
                array[7] = panel.QY;
                array[8] = panel.UY;
                array[9] = panel.IY;
            }
            return array;
        }

        /// <summary>
        /// License gate for a sound effect. Only packs that are protected or hidden, and whose
        /// effect is not yet marked, go to the dialog; on success IsFavorite is set, so later calls
        /// pass at once. A null pack, or one that needs neither, passes.
        /// </summary>
        private bool MY(SoundEffect item)
        {
            bool result = true;
            SoundEffectPack license = SfxManager.Instance.GetSetForEffect(item);
            if (license != null && (license.IsProtected || license.IsHidden) && !item.IsFavorite)
            {
                if (!NSY.YY(license.PackId , string.Empty , license.GetLocalizedName() , false , true))
                {
                    result = false;
                }
                else
                {
                    item.IsFavorite = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Dispatches hot keys on the UI thread. Only state 1 triggers an action, so other states
        /// such as a key release are ignored. For example, command 2 runs US(), 400 runs IS(), and
        /// 12 speaks a text using the 24-hour clock setting. Numbers without a case, such as 1 or
        /// 9, do nothing.
        /// </summary>
        private void ZS(int command , int state)
        {
            if (InvokeRequired)
            {
                HotKeyHandler callback = ZS;
                BeginInvoke(callback , new object[] { command, state });
            }
            else
            {
                if (1 != state)
                {
                    return;
                }
                switch (command)
                {
                    case 2:
                        US();
                        break;
                    case 3:
                        OS();
                        break;
                    case 4:
                        FS();
                        break;
                    case 5:
                        AS();
                        break;
                    case 6:
                        MP();
                        break;
                    case 7:
                        YP();
                        break;
                    case 8:
                        SP();
                        break;
                    case 10:
                        PP();
                        break;
                    case 11:
                        KP();
                        break;
                    case 12:
                        TextSpeaker.Instance.Speak(SJ.MY(8696) , AppPreferences.Instance.Use24HourClock);
                        break;
                    case 400:
                        IS();
                        break;
                }
            }
        }
    }
}
