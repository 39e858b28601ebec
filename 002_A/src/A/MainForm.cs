/*
 * The main window of a voice-morphing application. It applies the stored culture, builds the pages
 * and menus, creates the audio engine held in tk, and starts it with settings read from
 * AppPreferences. It then answers requests raised on the EventHub singleton. Most changes follow
 * one pattern: dyi stops the engine and reports whether it ran, the dialog or change happens, then
 * MY(wasRunning, option) restarts it through dyd. Handlers that can be reached from other threads
 * re-post themselves to the UI thread before touching controls. On close, PS saves window geometry
 * and preferences, stops timers and watchers and closes the engine, and then the hub handlers are
 * removed.
 */
namespace A {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Threading;
    using System.Windows.Forms;
    using ZalriDor.MorphVOX.PluginInterface;
    using ZalriDor.Security.Client.Helpers;
    using ZalriDor.Voice;
    using ZalriDor.VoiceMorph;
    using ZalriDor.VoiceMorph.QuickFX;
    
    public partial class MainForm : Form {
        // Sound ids of the hot-key feedback sounds (record on/off, noise gate on/off) and of the
        // voice sample played when a voice is switched by hot key.
        private Guid sf = Guid.NewGuid();
        private Guid sl = Guid.NewGuid();
        private Guid sn = Guid.NewGuid();
        private Guid sp = Guid.NewGuid();
        private Guid sr = Guid.NewGuid();
        /// <summary>
        /// Hot-key callbacks, bound once in the constructor to ZS, XS, GS and JS. VY passes these
        /// same delegate instances to every registration: tc for the fixed keys, td for quick
        /// sound-effect keys, te for quick voice keys, and tf for the push-to-talk sound.
        /// </summary>
        private HotKeyHandler tc;
        private HotKeyHandler td;
        private HotKeyHandler te;
        private HotKeyHandler tf;
        /// <summary>
        /// Quick sound-effect key list. VY loads it on first use and EY replaces it after an OK.
        /// Its order fixes the hot-key ids, which count up from 13.
        /// </summary>
        private List<QuickKeyInfo> th;
        /// <summary>
        /// Quick voice key list, filled the same way by VY and HY. Its ids count up from 200.
        /// </summary>
        private List<QuickKeyInfo> ti;
        /// <summary>
        /// The audio engine. It stays null until the start handler creates it, which is why dyi,
        /// dyd, XY and the toggles check it before use.
        /// </summary>
        private JY tk;
        /// <summary>
        /// Morph settings of the voice that is applied. Both envelopes are 2048 entries long.
        /// </summary>
        private HS tl = new HS();
        /// <summary>
        /// Set while the start handler or the tray-list rebuild runs. YY(PresetItem) reads it to
        /// keep the clip-loading progress dialog hidden during those phases.
        /// </summary>
        private bool tm;
        /// <summary>
        /// Watchers on the user folders for voices (to), sound effects (tp) and backgrounds (tq).
        /// The start handler creates and starts them; PS stops them.
        /// </summary>
        private FolderWatcher to;
        private FolderWatcher tp;
        private FolderWatcher tq;
        private GP ty;
        /// <summary>
        /// Remoting channel. BY treats null as "remote control off" and non-null as "on", and
        /// toggles it only when the preference disagrees with that state.
        /// </summary>
        private System.Runtime.Remoting.Channels.Tcp.TcpChannel tz;
        private SettingsTab ua;
        private bool ub;
        /// <summary>
        /// Id handed to PluginManager.InitPlugin during start.
        /// </summary>
        private Guid uc = Guid.NewGuid();
        /// <summary>
        /// Effect state passed to the new-voice wizard and to the file-morph and record-and-morph
        /// dialogs together with tl.
        /// </summary>
        private WC ud = new WC();
        private float ue;
        private int uf;
        private int ug;
        private int uh;
        /// <summary>
        /// Raised as the first step of PS, so anything reading Aborting during shutdown sees the
        /// window as closing.
        /// </summary>
        private bool aborting;
        private bool uj;
        private int ul = -1;
        /// <summary>
        /// Timer created only under trial status. It ticks FK once a minute.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer um;
        private bool ut;
        private bool uu;
        private float uv;
        private float uw;
        private float ux;
        private bool uy;
        private string uz = string.Empty;
        private string va = string.Empty;
        /// <summary>
        /// The new-voice path sets IgnorePresetMonitor only around its own create and save. It is
        /// cleared again straight after the save.
        /// </summary>
        private bool ignorePresetMonitor;
        private bool ignoreSFXMonitor;
        private bool ignoreBackgroundMonitor;

        /// <summary>
        /// The culture has to be set before OK() and the toolbar setup so that everything built
        /// afterwards uses it. An empty name keeps the system culture. A name CultureInfo rejects
        /// is dropped by the empty catch, which also leaves the system culture.
        /// </summary>
        public MainForm() {
            if (!DesignMode) {
                AppPreferences.Instance.Load();
                string cultureName = AppPreferences.Instance.CultureName;
                try {
                    if (cultureName.Length > 0) {
                        CultureInfo culture = new CultureInfo(cultureName);
                        Thread.CurrentThread.CurrentCulture = culture;
                        Thread.CurrentThread.CurrentUICulture = culture;
                    }
                }
                catch {
                }
            }

            this.OK();
            // One renderer instance is shared by both tool strips wf and zz. MY(ToolStripItem)
            // then walks every item, including nested drop-downs, to apply the text colour,
            // because the renderer does not do that.
            ToolbarRenderer renderer = new ToolbarRenderer(new A.DarkMenuColorTable());
            this.wf.Renderer = renderer;
            this.wf.ForeColor = A.DarkMenuColorTable.SY;
            this.zz.Renderer = renderer;
            this.zz.ForeColor = A.DarkMenuColorTable.SY;
            foreach (ToolStripItem item in this.wf.Items) {
                this.MY(item);
            }

            foreach (ToolStripItem item in this.zz.Items) {
                this.MY(item);
            }

            // Method-group conversions made once here. VY registers these same four delegate
            // instances on every call.
            this.tc = this.ZS;
            this.td = this.XS;
            this.te = this.GS;
            this.tf = this.JS;
        }

        public bool Aborting {
            get {
                return this.aborting;
            }
            set {
                this.aborting = value;
            }
        }

        public bool IgnorePresetMonitor {
            get {
                return this.ignorePresetMonitor;
            }
            set {
                this.ignorePresetMonitor = value;
            }
        }

        public bool IgnoreSFXMonitor {
            get {
                return this.ignoreSFXMonitor;
            }
            set {
                this.ignoreSFXMonitor = value;
            }
        }

        public bool IgnoreBackgroundMonitor {
            get {
                return this.ignoreBackgroundMonitor;
            }
            set {
                this.ignoreBackgroundMonitor = value;
            }
        }

        /// <summary>
        /// Gives a menu item and every item below it the menu text colour.
        /// </summary>
        private void MY(ToolStripItem menuItem) {
            menuItem.ForeColor = A.DarkMenuColorTable.SY;
            // Only ToolStripMenuItem carries DropDownItems. Separators and other item kinds get
            // the colour but are not recursed into.
            ToolStripMenuItem dropDown = menuItem as ToolStripMenuItem;
            if (dropDown != null) {
                foreach (ToolStripItem child in dropDown.DropDownItems) {
                    this.MY(child);
                }
            }
        }

        /// <summary>
        /// Start: hands the engine to the parts that play through it, loads the voices, profiles,
        /// sounds, alarms and add-ons, creates the pages, starts the engine with the stored voice and
        /// registers the hot keys, the hub requests and the folder monitors.
        /// </summary>
        private void MY(object sender, EventArgs e) {
            // tm stays true until the end of this handler, so the last voice applied below loads
            // its clips without the progress dialog.
            this.tm = true;
            SplashScreen.ShowSplashThreaded(this);
            this.YY(Application.ProductName);
            // Stored geometry is used only when both stored width and height are positive.
            // Otherwise the window keeps its designer size and position, for example on a first
            // run with nothing stored.
            if (AppPreferences.Instance.AppSize.Width > 0 && AppPreferences.Instance.AppSize.Height > 0) {
                this.MinimumSize = AppPreferences.Instance.AppMinSize;
                this.Location = AppPreferences.Instance.AppLocation;
                this.Size = AppPreferences.Instance.AppSize;
            }

            // The engine must exist before the singletons below are handed it. LearningSettings
            // gets this window as its Engine before its Load runs.
            this.tk = new JY();
            PostEffectsManager.Instance.MY(this.tk);
            SoundCache.Instance.OwningControl = this;
            SoundCache.Instance.SoundInterface = this.tk;
            AlarmScheduler.Instance.PlaybackStream = this.tk;
            LearningSettings.Instance.Engine = this;
            LearningSettings.Instance.Load();
            PresetContainer.Instance.Load();
            SfxManager.Instance.Reload();
            BackgroundManager.Instance.ReloadLocal();
            SpectralEnvelope.Instance.Load();
            AlarmScheduler.Instance.Load();
            AudioFileConverter.Instance.Reset();
            PluginManager.Instance.LoadPlugins();
            PluginManager.Instance.InitPlugin(this.uc);
            this.FP();

            // Each page is named with a string from SJ.MY. dzc later finds a page by that name, so
            // the voice-list page is always fetched with SJ.MY(8002) and the sound-settings page
            // with SJ.MY(8157).
            this.zi.Controls.Add(new VoiceListPage(this, this.tk) { Name = SJ.MY(8002) });
            this.zi.Controls.Add(new SoundEffectsPage(this, this.tk) { Name = SJ.MY(8021) });
            this.zi.Controls.Add(new BackgroundsPage(this, this.tk) { Name = SJ.MY(8040) });
            this.zi.Controls.Add(new VoicePacksPage(this.tk) { Name = SJ.MY(8069) });
            this.zi.Controls.Add(new VoiceMatchPage(this, this.tk) { Name = SJ.MY(8090) });
            this.zi.Controls.Add(new TweakVoicePage(this, this.tk) { Name = SJ.MY(8115) });
            this.zi.Controls.Add(new EffectsPage(this.tk) { Name = SJ.MY(8134) });
            this.zi.Controls.Add(new SoundSettingsPage(this, this.tk) { Name = SJ.MY(8157) });
            this.zi.Controls.Add(new HotKeyPage(this.tk, this) { Name = SJ.MY(8186) });
            // Every page fills the host and starts hidden. Only the page picked through dzc below
            // is acted on.
            foreach (Control page in this.zi.Controls) {
                page.Dock = DockStyle.Fill;
                page.Visible = false;
            }
            this.TP();
            this.DP();
            this.SubscribeHub();

            // The stored voice is applied first. A missing voice, one that is not loaded, or a
            // failed SY(preset, true) makes BS() run instead.
            PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
            if (preset == null || !preset.Loaded || !this.SY(preset, true)) {
                this.BS();
            }

            this.dzc(SJ.MY(8002)).MY();

            // The engine starts only after the voice is applied, because dyd reads the voice's
            // learning envelopes and loads its clips through LastPreset.
            this.dyd();
            this.MS();
            this.PY();
            this.VY();
            this.FY();
            if (AppPreferences.Instance.RemotingServer) {
                this.SY(true);
            }

            // Each watcher is built on a folder path obtained with a true flag. Its
            // UpdateRequested event goes to the matching MY, YY or SY overload.
            this.to = new FolderWatcher(PresetContainer.Instance.GetPresetFolder(PresetContainer.FolderLocation.UserAppData, true));
            this.to.UpdateRequested += this.MY;
            this.tp = new FolderWatcher(SfxManager.Instance.GetSfxFolder(SfxManager.SfxLocation.UserApplicationData, true));
            this.tp.UpdateRequested += this.YY;
            this.tq = new FolderWatcher(BackgroundManager.Instance.GetPath(BackgroundManager.Location.UserData, true));
            this.tq.UpdateRequested += this.SY;
            this.to.Start();
            this.tp.Start();
            this.tq.Start();

            this.MY();
            // Under trial status UK runs and the one-minute timer um starts. For any other status,
            // zm and zl are hidden.
            if (NSY.MY(SingleInstance.ProductCode).Status == PSY.Trial) {
                this.UK();
                this.um = new System.Windows.Threading.DispatcherTimer();
                this.um.Interval = new TimeSpan(0, 1, 0);
                this.um.Tick += new EventHandler(this.FK);
                this.um.Start();
            }
            else {
                this.zm.Visible = false;
                this.zl.Visible = false;
            }

            // The alarm timer zp runs only when at least one alarm was loaded.
            if (AlarmScheduler.Instance.Alarms.Count > 0) {
                this.zp.Enabled = true;
                this.zp.Start();
            }

            this.EK();
            if (AppPreferences.Instance.StartMinimized) {
                this.NS();
            }

            // Closing the splash leads to MY(object) being queued, so the update check and tip of
            // the day come after this handler has finished.
            this.AY();
            this.tm = false;
        }

        /// <summary>
        /// Closing with the tray icon on asks whether to hide to the tray instead; every other close
        /// runs the shutdown.
        /// </summary>
        private void MY(object sender, FormClosingEventArgs e) {
            if (AppPreferences.Instance.ShowTrayIcon) {
                if (CloseReason.UserClosing == e.CloseReason) {
                    // A form whose DialogResult is already OK closes without the tray question.
                    // Answering No also falls through to the full shutdown.
                    if (DialogResult.OK != this.DialogResult) {
                        if (DialogResult.Yes == MessageBoxForm.UN(this, MorphVOXPro.MyResources.MINIMIZE_TO_TRAY, MorphVOXPro.MyResources.MINIMIZE_TO_TRAY_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk)) {
                            e.Cancel = true;
                            this.LS();
                            return;
                        }
                    }
                }
            }

            // PS runs before the hub handlers are removed, so shutdown work still happens while
            // the window is subscribed.
            this.PS();
            this.UnsubscribeHub();
        }

        /// <summary>
        /// Stops the engine and reports whether it was running, so that MY(wasRunning, option) can
        /// start it again.
        /// </summary>
        private bool dyi() {
            // A null engine counts as not running. In that case nothing is stopped and the later
            // restart is skipped.
            bool wasRunning = (this.tk != null) && this.tk.SY;
            if (wasRunning) {
                this.XY();
            }

            return wasRunning;
        }

        /// <summary>
        /// Starts the engine again with the stored settings when it ran before.
        /// </summary>
        private void MY(bool wasRunning, int option) {
            // option is passed on to dyd, where any value other than -1 replaces the stored
            // channel count for this start only.
            if (wasRunning) {
                this.dyd(option);
            }
        }

        /// <summary>
        /// Rebuilds the tray menu's list of recent voices from the loaded voices and selects the
        /// current one.
        /// </summary>
        private void MY() {
            // aai lists only the loaded voices, in container order. The stored voice is then
            // selected through SY(preset); a LastPreset that no longer resolves leaves nothing
            // selected.
            this.tm = true;
            this.aai.Items.Clear();
            foreach (PresetItem item in PresetContainer.Instance.Presets) {
                if (item.Loaded) {
                    this.aai.Items.Add(item);
                }
            }

            PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
            if (preset != null) {
                this.SY(preset);
            }

            this.tm = false;
        }

        /// <summary>
        /// Shows the stored settings in the window: always on top, the tray icon and the morph,
        /// listen and mute toggles.
        /// </summary>
        private void PY() {
            // Only the controls are set here, except for YY(MuteMicrophone), which also drives the
            // engine and the level timer.
            this.TopMost = AppPreferences.Instance.AlwaysOnTop;
            this.zy.Visible = AppPreferences.Instance.ShowTrayIcon;
            this.vx.Checked = AppPreferences.Instance.AudioEngineOn;
            this.vw.Checked = AppPreferences.Instance.DuplexOn;
            this.YY(AppPreferences.Instance.MuteMicrophone);
        }

        /// <summary>
        /// Answers the hub: the remote control (VoiceRemoting), the add-ons, the pages and the
        /// engine's buffer calls reach this window through it.
        /// </summary>
        private void SubscribeHub() {
            // Every += here has a matching -= in UnsubscribeHub. A new handler must be added to
            // both lists, or the closed window keeps receiving hub events. The overloaded names
            // MY, SY, YY, PY and KY are picked by each event's delegate type.
            EventHub hub = EventHub.Instance;
            hub.DNEvent += this.MY;
            hub.QNEvent += this.SY;
            hub.ZNEvent += this.PY;
            hub.INEvent += this.KY;
            hub.XNEvent += this.MY;
            hub.FNEvent += this.YY;
            hub.YEEvent += this.NY;
            hub.NEEvent += this.SY;
            hub.LEEvent += this.NP;
            hub.WEEvent += this.dye;
            hub.CEEvent += this.MY;
            hub.REEvent += this.dzi;
            hub.TEEvent += this.dzf;
            hub.BEEvent += this.dyn;
            hub.VEEvent += this.YY;
            hub.DEEvent += this.dzh;
            hub.QEEvent += this.dyf;
            hub.ZEEvent += this.EY;
            hub.UEEvent += this.dyg;
            hub.OEEvent += this.MY;
            hub.IEEvent += this.dyo;
            hub.XEEvent += this.YY;
            hub.GEEvent += this.SY;
            hub.JEEvent += this.SY;
            hub.AEEvent += this.dze;
            hub.AHEvent += this.LY;
            hub.FHEvent += this.PY;
            hub.JHEvent += this.AddOnsReloaded;
            hub.MLEvent += this.MY;
            hub.YLEvent += this.MK;
            hub.SLEvent += this.MY;
            hub.PLEvent += this.dza;
            hub.KLEvent += this.MY;
            hub.NLEvent += this.MY;
            hub.ELEvent += this.MY;
            hub.HLEvent += this.MY;
            hub.LLEvent += this.SY;
            hub.WLEvent += this.PY;
            hub.CLEvent += this.dzl;
            hub.RLEvent += this.MY;
            hub.TLEvent += this.MY;
            hub.BLEvent += this.YY;
            hub.VLEvent += this.YY;
            hub.DLEvent += this.MY;
            hub.QLEvent += this.YY;
            hub.ZLEvent += this.KY;
            hub.ULEvent += this.NY;
            hub.OLEvent += this.EY;
            hub.ILEvent += this.VY;
            hub.JLEvent += this.PY;
            hub.MWEvent += this.RequestMainForm;
            hub.FLEvent += this.dyl;
            hub.HHEvent += this.dym;
            hub.NHEvent += this.JY;
            hub.RWEvent += this.YY;
            hub.YWEvent += this.dzb;
            hub.SWEvent += this.dyx;
            hub.PWEvent += this.MY;
            hub.KWEvent += this.CS;
            hub.EWEvent += this.RS;
            hub.HWEvent += this.WS;
            hub.NWEvent += this.MY;
            hub.LHEvent += this.MY;
            hub.WHEvent += this.dyj;
            hub.CHEvent += this.YY;
            hub.RHEvent += this.dyr;
            hub.THEvent += this.SY;
            hub.BHEvent += this.dyu;
            hub.VHEvent += this.dzg;
            hub.DHEvent += this.dyy;
            hub.QHEvent += this.MY;
            hub.ZHEvent += this.dyp;
            hub.UHEvent += this.dzj;
            hub.OHEvent += this.YY;
            hub.IHEvent += this.dzk;
            hub.ANEvent += this.MY;
            hub.MEEvent += this.NewProfileRequested;
            hub.GHEvent += this.TP;
            hub.GLEvent += this.MY;
            hub.LWEvent += this.EY;
            hub.WWEvent += this.MY;
            hub.MHEvent += this.SY;
            hub.YHEvent += this.YY;
            hub.SHEvent += this.NY;
            hub.PHEvent += this.YY;
            hub.KHEvent += this.KY;
        }

        /// <summary>
        /// The add-ons were reloaded: the add-on menu is built again from the new list.
        /// </summary>
        private void AddOnsReloaded() {
            // The window itself is passed as the owner for the add-on menu rebuild.
            this.LY(this);
        }

        /// <summary>
        /// The voice page's new-profile entry and the tweak page's button ask for a new learning profile.
        /// </summary>
        private void NewProfileRequested(object sender, bool prefs) {
            // Always a fresh profile over every loaded voice: the defaults-only and keep-tuned
            // filters are both off.
            this.MY(true, false, false);
        }

        /// <summary>
        /// Lets go of the hub when the window closes (a closed window answers nothing).
        /// </summary>
        private void UnsubscribeHub() {
            // Must stay the exact mirror of SubscribeHub. A handler left out here stays attached
            // to the singleton hub after the window closes.
            EventHub hub = EventHub.Instance;
            hub.DNEvent -= this.MY;
            hub.QNEvent -= this.SY;
            hub.ZNEvent -= this.PY;
            hub.INEvent -= this.KY;
            hub.XNEvent -= this.MY;
            hub.FNEvent -= this.YY;
            hub.YEEvent -= this.NY;
            hub.NEEvent -= this.SY;
            hub.LEEvent -= this.NP;
            hub.WEEvent -= this.dye;
            hub.CEEvent -= this.MY;
            hub.REEvent -= this.dzi;
            hub.TEEvent -= this.dzf;
            hub.BEEvent -= this.dyn;
            hub.VEEvent -= this.YY;
            hub.DEEvent -= this.dzh;
            hub.QEEvent -= this.dyf;
            hub.ZEEvent -= this.EY;
            hub.UEEvent -= this.dyg;
            hub.OEEvent -= this.MY;
            hub.IEEvent -= this.dyo;
            hub.XEEvent -= this.YY;
            hub.GEEvent -= this.SY;
            hub.JEEvent -= this.SY;
            hub.AEEvent -= this.dze;
            hub.AHEvent -= this.LY;
            hub.FHEvent -= this.PY;
            hub.JHEvent -= this.AddOnsReloaded;
            hub.MLEvent -= this.MY;
            hub.YLEvent -= this.MK;
            hub.SLEvent -= this.MY;
            hub.PLEvent -= this.dza;
            hub.KLEvent -= this.MY;
            hub.NLEvent -= this.MY;
            hub.ELEvent -= this.MY;
            hub.HLEvent -= this.MY;
            hub.LLEvent -= this.SY;
            hub.WLEvent -= this.PY;
            hub.CLEvent -= this.dzl;
            hub.RLEvent -= this.MY;
            hub.TLEvent -= this.MY;
            hub.BLEvent -= this.YY;
            hub.VLEvent -= this.YY;
            hub.DLEvent -= this.MY;
            hub.QLEvent -= this.YY;
            hub.ZLEvent -= this.KY;
            hub.ULEvent -= this.NY;
            hub.OLEvent -= this.EY;
            hub.ILEvent -= this.VY;
            hub.JLEvent -= this.PY;
            hub.MWEvent -= this.RequestMainForm;
            hub.FLEvent -= this.dyl;
            hub.HHEvent -= this.dym;
            hub.NHEvent -= this.JY;
            hub.RWEvent -= this.YY;
            hub.YWEvent -= this.dzb;
            hub.SWEvent -= this.dyx;
            hub.PWEvent -= this.MY;
            hub.KWEvent -= this.CS;
            hub.EWEvent -= this.RS;
            hub.HWEvent -= this.WS;
            hub.NWEvent -= this.MY;
            hub.LHEvent -= this.MY;
            hub.WHEvent -= this.dyj;
            hub.CHEvent -= this.YY;
            hub.RHEvent -= this.dyr;
            hub.THEvent -= this.SY;
            hub.BHEvent -= this.dyu;
            hub.VHEvent -= this.dzg;
            hub.DHEvent -= this.dyy;
            hub.QHEvent -= this.MY;
            hub.ZHEvent -= this.dyp;
            hub.UHEvent -= this.dzj;
            hub.OHEvent -= this.YY;
            hub.IHEvent -= this.dzk;
            hub.ANEvent -= this.MY;
            hub.MEEvent -= this.NewProfileRequested;
            hub.GHEvent -= this.TP;
            hub.GLEvent -= this.MY;
            hub.LWEvent -= this.EY;
            hub.WWEvent -= this.MY;
            hub.MHEvent -= this.SY;
            hub.YHEvent -= this.YY;
            hub.SHEvent -= this.NY;
            hub.PHEvent -= this.YY;
            hub.KHEvent -= this.KY;
        }

        /// <summary>
        /// Lets pages and add-ons get the window through the hub without holding a reference to it.
        /// </summary>
        private Form RequestMainForm() {
            return this;
        }

        /// <summary>
        /// Makes a new voice with the new-voice wizard NewVoiceWizard, from the voice-match page's settings or,
        /// without them, from the current tweaks. The engine is stopped while the wizard records
        /// and started again afterwards. The voices page then shows the new voice, its group open.
        /// Returns the new voice's id, or Guid.Empty when cancelled.
        /// </summary>
        public Guid MY(ZalriDor.MorphVOXPro.RenderSettings voice) {
            Guid id = Guid.Empty;
            bool wasRunning = this.dyi();
            NewVoiceWizard wizard = new NewVoiceWizard(voice);
            wizard.Engine = this.tk;
            wizard.MorphSettings = this.tl;
            wizard.Effects = this.ud;
            if (DialogResult.OK == wizard.ShowDialog(this)) {
                List<ZalriDor.MorphGlue.PostEffect> effects = new List<ZalriDor.MorphGlue.PostEffect>();
                // Every EffectType is visited in enum order. Only effects that the preferences
                // return as non-null and switched on are copied into the new voice, so a voice
                // saved with no effects enabled gets an empty list.
                foreach (ZalriDor.MorphGlue.EffectType type in Enum.GetValues(typeof(ZalriDor.MorphGlue.EffectType))) {
                    ZalriDor.MorphGlue.PostEffect effect = AppPreferences.Instance.GetPostEffect(type);
                    if (effect != null && effect.On) {
                        effects.Add(effect);
                    }
                }

                EqualizerItem equalizer = new EqualizerItem();
                equalizer.ReadFromSettings();
                // A voice-match result supplies its own pitch, timbre shift and strength. With
                // voice null, all three come from the current preferences.
                float pitch = (voice != null) ? voice.Pitch : AppPreferences.Instance.PitchShift;
                float timbre = (voice != null) ? voice.TimbreShift : AppPreferences.Instance.TimbreShift;
                float strength = (voice != null) ? voice.TimbreStrength : AppPreferences.Instance.TimbreStrength;
                // The flag covers only CreatePreset and SavePreset. It is cleared before CP() and
                // the voice-page refresh run.
                this.IgnorePresetMonitor = true;
                // The spectral points go in as a new List built from SpectralEnvelope's
                // collection, so later edits to that list do not reach the saved voice.
                id = PresetContainer.Instance.CreatePreset(wizard.Alias, pitch, timbre, strength, wizard.RecordedFile, wizard.ImageFile,
                        equalizer.BandTable(), effects, new List<ZalriDor.VoiceMorph.PostFX.SpectralPoint>(SpectralEnvelope.Instance.SpectralPoints));
                PresetContainer.Instance.SavePreset(id, PresetContainer.Instance.GetNewPresetPath(wizard.Alias));
                this.IgnorePresetMonitor = false;
                this.CP();
                (this.dzc(SJ.MY(8002)) as VoiceListPage)?.YY(PresetContainer.Instance.GetPreset(id));
            }

            // The restart happens whether the wizard was confirmed or cancelled. The result is
            // Guid.Empty in the cancelled case.
            this.MY(wasRunning, -1);
            return id;
        }

        /// <summary>
        /// Learns the voices of the current profile again (the learning dialog LearningDialog over every loaded
        /// voice). newProfile starts the profile afresh; defaultsOnly offers only the voices that
        /// still have their default, untuned learning; keepTuned leaves the user's tuned voices out.
        /// The engine is stopped while the dialog runs and the current voice is applied again
        /// afterwards.
        /// </summary>
        private void MY(bool newProfile, bool defaultsOnly, bool keepTuned) {
            // The engine is stopped before the profile is cleared, so no audio runs through a
            // half-reset profile.
            bool wasRunning = this.dyi();
            if (newProfile) {
                AppPreferences.Instance.VoiceProfile = string.Empty;
            }

            List<PresetItem> presets = new List<PresetItem>();
            foreach (PresetItem item in PresetContainer.Instance.Presets) {
                if (!item.Loaded) {
                    continue;
                }

                // Filter example: with defaultsOnly, a voice with no learning item is skipped.
                // With keepTuned alone, the same voice is kept, because only an existing item
                // marked UserModified excludes it.
                LearningItem learningItem = LearningSettings.Instance.GetLearningItem(item);
                if (defaultsOnly && (learningItem == null || !learningItem.DefaultMode)) {
                    continue;
                }

                if (keepTuned && learningItem != null && learningItem.UserModified) {
                    continue;
                }

                presets.Add(item);
            }

            // When the filters leave no voices, no dialog opens. The engine is still restarted and
            // the current voice re-applied below.
            if (presets.Count > 0) {
                LearningDialog dialog = new LearningDialog(presets, this.tk, this.dyk());
                if (DialogResult.OK == dialog.ShowDialog(this)) {
                    LearningSettings.Instance.Save();
                    if (newProfile) {
                        // The learning dialog titles a profile made with no current title as the default profile.
                        this.HY(MorphVOXPro.MyResources.DEFAULT_PROFILE);
                    }
                }
            }

            // Restart comes before SY(preset, true), so the voice is applied to a running engine
            // when it ran before. The voice page and tray list are refreshed last.
            this.MY(wasRunning, -1);
            PresetItem preset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
            if (preset != null) {
                this.SY(preset, true);
            }

            IPage page = this.dzc(SJ.MY(8002));
            if (page != null) {
                page.MY();
            }

            this.MY();
        }

        /// <summary>
        /// Brings the window to the front; the splash screen calls it when it closes. Calls from
        /// other threads, and the splash's own (Mono answers InvokeRequired false on its thread), are
        /// queued on the UI thread, so they run after the start has subscribed the hub. It then starts
        /// the automatic update check and the tip of the day, once a start: under Mono a dialog shown
        /// while the splash's thread still holds it open can leave this window disabled.
        /// </summary>
        public void MY(object sender) {
            if (this.InvokeRequired || sender is SplashScreen) {
                BringToFrontCallback callback = new BringToFrontCallback(this.MY);
                IAsyncResult result = this.BeginInvoke(callback, new object[] { this });
                return;
            }

            this.BringToFront();
            // A new background thread is started for CheckVersion each time this point is reached,
            // so it cannot delay the UI thread.
            new Thread(new CheckVersion().Check) { IsBackground = true }.Start();
            // With the automatic update check on, the tip follows its answer when no new release is shown (SY).
            if (AppPreferences.Instance.TipOfDay && !AppPreferences.Instance.PromptNewUpdateDlg) {
                this.ES();
            }
        }

        /// <summary>
        /// Quick sound-effect keys (dialog QuickFXKeysDialog). The hot keys are let go while it runs; on OK the
        /// list is stored and kept in th. The hot keys are registered again either way.
        /// </summary>
        public void EY() {
            // The hot keys are released first so that pressing keys inside the dialog does not
            // trigger them. VY at the end registers them all again, from th, whether the dialog
            // was confirmed or not.
            this.tk.WY();
            QuickFXKeysDialog dialog = new QuickFXKeysDialog();
            dialog.Owner = this;
            dialog.SoundManager = this.tk;
            dialog.Morpher = this;
            dialog.QuickFXQuickKeyInfoList = QuickKeyMapStore.GetKeyList(SfxManager.Instance.GetBasicEffects());
            if (DialogResult.OK == dialog.ShowDialog(this)) {
                dialog.DoPersist();
                QuickKeyMapStore.PutKeyMap(dialog.QuickFXQuickKeyInfoList);
                this.th = dialog.QuickFXQuickKeyInfoList;
            }

            this.VY();
        }

        /// <summary>
        /// Quick voice keys (dialog QuickVoiceKeysDialog), kept in ti on OK, in the same way as EY.
        /// </summary>
        public void HY() {
            this.tk.WY();
            QuickVoiceKeysDialog dialog = new QuickVoiceKeysDialog();
            dialog.Owner = this;
            dialog.Effects = this.tk;
            dialog.Actions = this;
            // The dialog works on a list built from the current voices. Only an OK result replaces
            // ti and stores it.
            dialog.QuickKeys = QuickVoiceKeyStore.GetVoices(PresetContainer.Instance.Presets);
            if (DialogResult.OK == dialog.ShowDialog(this)) {
                dialog.ApplyChanges();
                QuickVoiceKeyStore.SaveVoices(dialog.QuickKeys);
                this.ti = dialog.QuickKeys;
            }

            this.VY();
        }

        /// <summary>
        /// Click handlers of the application menu's zf entry and the help menu's first entry (ye).
        /// What the two open is not in the repository, so a click does nothing.
        /// </summary>
        private void YY(object sender, EventArgs e) {
        }

        private void KY(object sender, EventArgs e) {
        }

        /// <summary>
        /// The file-morph wizard: a sound file is run through the current voice.
        /// </summary>
        private void SY(object sender, EventArgs e) {
            // The engine is stopped while the dialog runs, so the dialog can use tk with tl and ud
            // on its own. It restarts afterwards only if it was running before.
            bool wasRunning = this.dyi();
            FileMorphForm dialog = new FileMorphForm(this.tk, this.tl, this.ud);
            dialog.ShowDialog(this);
            this.MY(wasRunning, -1);
        }

        /// <summary>
        /// The record-and-morph wizard: a recording is made and run through the current voice.
        /// </summary>
        private void PY(object sender, EventArgs e) {
            bool wasRunning = this.dyi();
            RecordAndMorphForm dialog = new RecordAndMorphForm(this.tk, this.tl, this.ud);
            dialog.ShowDialog(this);
            this.MY(wasRunning, -1);
        }

        /// <summary>
        /// Initiates the settings dialog.
        /// </summary>
        public void BY() {
            // The device names are captured before the dialog, so a device change can force a
            // restart even when the engine was stopped.
            string previousInputDevice = AppPreferences.Instance.RecordDeviceDS;
            string previousOutputDevice = AppPreferences.Instance.PlaybackDeviceDS;
            PreferencesDialog pC = new PreferencesDialog();
            pC.Owner = this;
            pC.Context = this.tk;
            pC.MY = this.ua;
            // The dialog result is compared as an integer; 1 is DialogResult.OK.
            if (1 == (int)pC.ShowDialog(this)) {
                // Restart rule: the engine ran before the dialog, or either device name changed.
                // For example, a stopped engine with a new playback device still starts again at
                // the MY(flag, -1) call below.
                bool flag = this.dyi();
                if (flag == false) {
                    flag = (previousInputDevice.Equals(AppPreferences.Instance.RecordDeviceDS) == false) ||
                            (previousOutputDevice.Equals(AppPreferences.Instance.PlaybackDeviceDS) == false);
                }
                
                SoundCache.Instance.Stop();
                this.TopMost = AppPreferences.Instance.AlwaysOnTop;
                // Remoting is switched only when the preference disagrees with the current channel
                // state, so an unchanged setting never re-registers the port.
                if (this.tz != null) {
                    if (AppPreferences.Instance.RemotingServer == false) {
                        this.SY(false);
                    }
                }
                else {
                    if (AppPreferences.Instance.RemotingServer == true) {
                        this.SY(true);
                    }
                }

                // The stored values are passed to PY, KY and NY under these local names before the
                // preferences are saved.
                float gain = AppPreferences.Instance.PitchShift;
                float pitch = AppPreferences.Instance.TimbreShift;
                float smoothing = AppPreferences.Instance.TimbreStrength;
                this.PY(gain);
                this.KY(pitch);
                this.NY(smoothing);
                AppPreferences.Instance.Save();
                AlarmScheduler.Instance.Save();
                this.MY(flag, -1);
                this.OP();
                this.tk.MY(AppPreferences.Instance.DuplexOn);
                this.zy.Visible = AppPreferences.Instance.ShowTrayIcon;
                if (AppPreferences.Instance.ShowTrayIcon) {
                    this.MY();
                }

                // When the add-on with id 8449 has its UI open, RaiseFN(this, true, -1) is sent on
                // the hub.
                IPlugInterface plgI = PluginManager.Instance.GetPlugin(8449);
                if (plgI != null) {
                    if (plgI.IsUIOpen()) {
                        EventHub.Instance.RaiseFN(this, true, -1);
                    }
                }
            }
            else {
                // On cancel the engine is stopped and restarted if it was running, so any state
                // the dialog touched is dropped.
                bool flag2 = this.dyi();
                this.MY(flag2, -1);
            }

            // Checked after both branches. Answering Yes runs KK between a stop and a restart,
            // then OP.
            if (this.tk.DriverMissing) {
                DialogResult result = MessageBoxForm.UN(this, MorphVOXPro.MyResources.MISSINGDRIVERREINSTALL, 
                        MorphVOXPro.MyResources.MISSINGDRIVERREINSTALL_TITLE, MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Exclamation);
                if (result == DialogResult.Yes) {
                    bool flag3 = this.dyi();
                    this.KK();
                    this.MY(flag3, -1);
                    this.OP();
                }
            }

            // Keeps what the dialog holds in its MY property, so the next BY call hands it back to
            // a new dialog.
            this.ua = pC.MY;
        }

        /// <summary>
        /// Registers the hot keys.
        /// </summary>
        private void VY() {
            // All keys are released before anything is registered, so calling VY twice does not
            // register a key twice.
            this.tk.WY();
            this.tk.NY(AppPreferences.Instance.NoDirectInput);
            if (AppPreferences.Instance.TalkKeyOn) {
                this.tk.MY(this, AppPreferences.Instance.TalkKeyValue);
                if (AppPreferences.Instance.PTTSoundOn) {
                    // The push-to-talk sound key uses id 1 and the tf callback, and exists only
                    // while the talk key itself is on.
                    this.tk.MY(this, 1, AppPreferences.Instance.TalkKeyValue, this.tf);
                }
            }
            else {
                this.tk.LY();
            }

            // Each fixed key needs its switch on and a non-empty key value. The ids used are 2, 3,
            // 8, 4, 5, 12 and 400, all handled by tc.
            if (AppPreferences.Instance.BypassKeyOn && (AppPreferences.Instance.BypassKeyValue.Length > 0)) {
                this.tk.MY(this, 2, AppPreferences.Instance.BypassKeyValue, tc);
            }

            if (AppPreferences.Instance.MuteKeyOn && (AppPreferences.Instance.MuteKeyValue.Length > 0)) {
                this.tk.MY(this , 3, AppPreferences.Instance.MuteKeyValue, tc);
            }

            if (AppPreferences.Instance.KMAListenOn && (AppPreferences.Instance.KMAListenValue.Length > 0)) {
                this.tk.MY(this, 8, AppPreferences.Instance.KMAListenValue, tc);
            }

            if (AppPreferences.Instance.KMSFListenOn && (AppPreferences.Instance.KMSFListenValue.Length > 0)) {
                this.tk.MY(this, 4, AppPreferences.Instance.KMSFListenValue, tc);
            }

            if (AppPreferences.Instance.KMSFPlayOn && (AppPreferences.Instance.KMSFPlayValue.Length > 0)) {
                this.tk.MY(this, 5, AppPreferences.Instance.KMSFPlayValue, tc);
            }

            if (AppPreferences.Instance.KMCCurTimeOn && (AppPreferences.Instance.KMCCurTimeValue.Length > 0)) {
                this.tk.MY(this, 12, AppPreferences.Instance.KMCCurTimeValue, tc);
            }

            if (AppPreferences.Instance.KMListenOn && (AppPreferences.Instance.KMListenValue.Length > 0)) {
                this.tk.MY(this, 400, AppPreferences.Instance.KMListenValue, tc);
            }

            if (this.th == null) {
                this.th = QuickKeyMapStore.GetKeyList(SfxManager.Instance.GetBasicEffects());
            }

            // The id advances for inactive and empty entries as well. So each entry keeps an id
            // tied to its position: the third entry is always 15, whether or not the first two are
            // active.
            int id = 13;
            foreach (QuickKeyInfo qKI in this.th) {
                if (qKI.Active) {
                    if (qKI.Key.Length > 0) {
                        this.tk.MY(this, id, qKI.Key, td);
                    }
                }

                id++;
            }

            if (this.ti == null) {
                this.ti = QuickVoiceKeyStore.GetVoices(PresetContainer.Instance.Presets);
            }

            // Quick voice ids follow the same position rule from 200. For example, the second
            // voice in ti is always 201.
            id = 200;
            foreach (QuickKeyInfo qKI in this.ti) {
                if (qKI.Active) {
                    if (qKI.Key.Length > 0) {
                        this.tk.MY(this, id, qKI.Key, te);
                    }
                }

                id++;
            }
        }

        /// <summary>
        /// Toggles vx and returns its new checked state. The engine's bypass is set to the
        /// opposite: checked means the morph is on and bypass is off. The state is stored as
        /// AudioEngineOn.
        /// </summary>
        public bool dyq() {
            bool muted = false;
            this.vx.Checked = this.vx.Checked == false;
            muted = this.vx.Checked;
            this.vx.Invalidate();
            AppPreferences.Instance.AudioEngineOn = muted;
            if (this.tk != null) {
                this.tk.SetBypass(muted == false);
            }

            return muted;
        }

        /// <summary>
        /// Toggles vw and stores it as DuplexOn. With an engine present, it also pushes the value
        /// through tk.MY(bool), re-sends the unvoiced-parser setup when that option is on, runs OP,
        /// and offers the driver reinstall exactly as BY does.
        /// </summary>
        public bool dyt() {
            bool inLoose = false;
            this.vw.Checked = this.vw.Checked == false;
            this.vw.Invalidate();
            inLoose = this.vw.Checked;
            AppPreferences.Instance.DuplexOn = inLoose;
            if (this.tk != null) {
                this.tk.MY(inLoose);
                if (AppPreferences.Instance.UnvoicedParser) {
                    this.tk.HY(AppPreferences.Instance.DuplexOn, AppPreferences.Instance.PlaybackDeviceDS);
                }

                this.OP();
                if (this.tk.DriverMissing) {
                    DialogResult result = MessageBoxForm.UN(this, MorphVOXPro.MyResources.MISSINGDRIVERREINSTALL,
                            MorphVOXPro.MyResources.MISSINGDRIVERREINSTALL_TITLE,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Exclamation);
                    if (result == DialogResult.Yes) {
                        bool flag = this.dyi();
                        this.KK();
                        this.MY(flag, -1);
                        this.OP();
                    }
                }
            }

            return inLoose;
        }

        /// <summary>
        /// Initiates the about dialog.
        /// </summary>
        public void DY() {
            NSY.MY(this, Application.ProductName, SingleInstance.ProductCode, Application.ProductVersion);
        }

        /// <summary>
        /// This handles the restore voice from the main UI.
        /// It will show the restore UI if the user has confirmed they want to restore the voice.
        /// </summary>
        public void QY() {
            DialogResult dialogResult = MessageBoxForm.UN(this, MorphVOXPro.MyResources.RESTORE_VOICE, MorphVOXPro.MyResources.RESTORE_VOICE_TITLE, MessageBoxButtons.YesNo);

            if (DialogResult.Yes == dialogResult) {
                // Nothing happens unless at least one learning profile exists and LastPreset
                // resolves.
                if (LearningSettings.Instance.Profiles.Length != 0) {
                    PresetItem presetItem = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
                    if (presetItem != null) {
                        LearningProfile learningProfile = LearningSettings.Instance.GetProfile(AppPreferences.Instance.VoiceProfile);
                        // The voice's learned entries are removed from the current profile first.
                        // The learning dialog then runs for this one voice, and the voice is
                        // re-applied whether or not the dialog was confirmed.
                        if (learningProfile != null) {
                            this.MY(learningProfile, presetItem);
                        }

                        LearningDialog fC = new LearningDialog(new List<PresetItem> { presetItem }, this.tk, this.dyk());
                        if (1 == (int)fC.ShowDialog(this)) {
                            LearningSettings.Instance.Save();
                        }

                        this.SY(presetItem, true);
                    }
                }
            }
        }

        public void ZY() {
            // Same steps as QY without the learning dialog: the voice's learned data is dropped
            // and the voice is re-applied untrained.
            DialogResult dialogResult = MessageBoxForm.UN(this, MorphVOXPro.MyResources.RESET_VOICE, MorphVOXPro.MyResources.RESET_VOICE_TITLE, MessageBoxButtons.YesNo);
            if (DialogResult.Yes == dialogResult) {
                if (LearningSettings.Instance.Profiles.Length != 0) {
                    PresetItem presetItem = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
                    if (presetItem != null) {
                        LearningProfile learningProfile = LearningSettings.Instance.GetProfile(AppPreferences.Instance.VoiceProfile);
                        if (learningProfile != null) {
                            this.MY(learningProfile, presetItem);
                        }
                        this.SY(presetItem, true);
                    }
                }
            }
        }

        private void MY(LearningProfile profile, PresetItem preset) {
			// profile.Items is read into an array before LearnedItems is cleared, so the copy
			// survives the clear. Every entry whose PresetID equals the voice's is dropped,
			// duplicates included. The result is saved at once.
			PresetContainer.Instance.ClearChanged();
			LearningItem[] items = profile.Items;
			List<LearningItem> list = new List<LearningItem>();
			for (int i = 0; i < items.Length; i++) {
				LearningItem learningItem = items[i];
				if (preset.PresetID != learningItem.PresetID) {
					list.Add(learningItem);
				}
			}
			profile.LearnedItems.Clear();
			profile.LearnedItems.AddRange(list.ToArray());
			LearningSettings.Instance.Save();
		}

        public bool dyw() {
            bool loaded = false;
            // True when LastPreset resolves to a voice.
            PresetItem presetItem = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
            if (presetItem != null) {
                loaded = true;
            }

            return loaded;
        }

        public void MY(PresetItem preset) {
            if (preset != null) {
                // Only voices with ProductID -1 can be edited. A null result from EditPreset
                // leaves the pages unchanged. Otherwise the voice list reloads, selects the edited
                // voice, and the tray list is rebuilt.
                if (preset.ProductID == -1) {
                    PresetItem presetItem = PresetContainer.Instance.EditPreset(this, preset.PresetID);
                    if (presetItem != null) {
                        VoiceListPage rI = this.dzc(SJ.MY(8002)) as VoiceListPage;
                        if (rI != null) {
                            rI.MY();
                            rI.YY(presetItem);
                        }

                        this.MY();
                    }
                }
            }
        }

        /// <summary>
        /// This will delete the selected alias.
        /// </summary>
        public void UY() {
            PresetItem presetItem = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
            if (presetItem != null) {
                // Only voices with ProductID -1 are deleted, after confirmation, and only when the
                // voice file exists. Its learning item is removed from every profile and saved
                // once, before DeletePreset runs.
                if (presetItem.ProductID == -1) {
                    DialogResult dialogResult = MessageBoxForm.UN(this,
                            string.Format(MorphVOXPro.MyResources.VERIFY_DELETE_TEXT, presetItem.PresetName),
                            MorphVOXPro.MyResources.DELETE_ALIAS, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    
                    if (DialogResult.Yes == dialogResult) {
                        if (File.Exists(presetItem.PresetFile)) {
                            LearningItem learningItem = LearningSettings.Instance.GetLearningItem(presetItem);
                            if (learningItem != null) {
                                if (LearningSettings.Instance.Profiles != null) {
                                    if (LearningSettings.Instance.Profiles.GetLength(0) > 0) {
                                        foreach (LearningProfile lP in LearningSettings.Instance.Profiles) {
                                            lP.LearnedItems.Remove(learningItem);
                                        }

                                        LearningSettings.Instance.Save();
                                    }
                                }
                            }

                            PresetContainer.Instance.DeletePreset(presetItem.PresetID);
                        }
                    }
                }
            }
        }

        public void OY() {
        }

        /// <summary>
        /// A menu-driven check: the info page may open, and no remembered version is skipped.
        /// </summary>
        private void NY(object sender, EventArgs e) {
            this.KY(true, false);
        }

        /// <summary>
        /// No pre-fetched update info is passed, so MY queries it.
        /// </summary>
        public bool KY(bool openPage, bool automatic) {
            return this.MY(openPage, automatic, false, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Returns whether the update dialog was shown. flag2 starts as openPage and is replaced by
        /// the dialog's answer when the dialog appears.
        /// </summary>
        private bool MY(bool openPage, bool automatic, bool hasInfo, string version, string notes, string extra) {
            bool flag = false;
            bool flag2 = openPage;
            bool flag3 = hasInfo;
            string name = string.Empty;
            try {
                if (null != Thread.CurrentThread.CurrentUICulture) {
                    name = Thread.CurrentThread.CurrentUICulture.Name;
                }
            }
            catch {
            }

            // Only queried when the caller passed no info. On a failed query flag3 stays false and
            // no dialog is shown.
            if (flag3 == false) {
                flag3 = NSY.MY(SingleInstance.ProductCode, Application.ProductVersion, out version, out notes, out extra);
            }

            if (flag3) {
                if (string.IsNullOrEmpty(version) == false) {
                    // A manual check always shows a found version. An automatic check shows it
                    // only when it differs from CheckForUpdateLastVersion, so each new version is
                    // offered once automatically.
                    if ((automatic == false) || (AppPreferences.Instance.CheckForUpdateLastVersion != version)) {
                        flag = true;

                        Dialogs.UpdateDlg gR = new Dialogs.UpdateDlg();
                        gR.Version = version;
                        gR.Notes = notes;
                        gR.Extra = extra;
                        gR.CheckAutomatically = AppPreferences.Instance.PromptNewUpdateDlg;

                        DialogResult result = gR.ShowDialog(this);
                        if (DialogResult.Yes == result) {
                            flag2 = true;
                        }
                        else {
                            flag2 = false;
                        }

                        AppPreferences.Instance.PromptNewUpdateDlg = gR.CheckAutomatically;
                        if (automatic) {
                            // Only automatic checks record the offered version, so a later manual
                            // check still shows it.
                            AppPreferences.Instance.CheckForUpdateLastVersion = version;
                        }
                    }
                }
            }

            // The address is built from fixed SJ.MY pieces plus the product code and version, the
            // GMY AdId and AdType when present, and the UI culture name when known. It is then
            // handed to ShellHelper.ShowMessage.
            if (flag2) {
                string lang = SJ.MY(8305);
                lang = lang + SingleInstance.ProductCode + SJ.MY(8404) + Application.ProductVersion;
                GMY gMY = NSY.YY(SingleInstance.ProductCode);
                if (gMY != null) {
                    lang = lang + SJ.MY(8415) + gMY.AdId + SJ.MY(8428) + gMY.AdType;
                }

                if (name.Length > 0) {
                    lang = lang + SJ.MY(8445) + name;
                }

                ShellHelper.ShowMessage(this, lang);
            }

            return flag;
        }

        /// <summary>
        /// Flips the current mute state shown by vy.
        /// </summary>
        private void EY(object sender, EventArgs e) {
            this.YY(this.vy.Checked == false);
        }

        /// <summary>
        /// state true means muted. The level timer vq stops and AP(0, 0) runs; unmuting restarts
        /// vq. tk must already exist, because SetMicrophone is called without a null check.
        /// </summary>
        public void YY(bool state) {
            if (state) {
                this.vq.Stop();
                this.vq.Enabled = false;
                this.AP(0f, 0f);
                this.vy.Checked = true;
            }
            else {
                this.vq.Enabled = true;
                this.vq.Start();
                this.vy.Checked = false;
            }

            this.vy.Invalidate();
            this.wt.Checked = state;
            AppPreferences.Instance.MuteMicrophone = state;
            this.tk.SetMicrophone(state == false);
        }

        public void IY() {
            SoundEffectsWizard bR = new SoundEffectsWizard();
            bR.SoundCue = this.tk;
            bR.ShowDialog(this);
        }

        /// <summary>
        /// Returns null when the archive has no such entry. Otherwise the stream may first be
        /// replaced by LJ.MY, is rewound, read whole, and passed to ExtractWaveData.
        /// </summary>
        private byte[] MY(string archivePath, string entryName) {
            byte[] buffer = null;
            MemoryStream memoryStream = null;
            
            EU eU = new EU(archivePath);
            memoryStream = eU.GetStream(entryName);
            if (null != memoryStream) {
                if (LJ.MY(memoryStream)) {
                    memoryStream = LJ.MY((Stream)memoryStream);
                }

                memoryStream.Seek(0L, SeekOrigin.Begin);
                buffer = new byte[memoryStream.Length];
                int num = memoryStream.Read(buffer, 0, (int)memoryStream.Length);

                buffer = SoundCache.ExtractWaveData(buffer);
                memoryStream.Close();
            }

            return buffer;
        }

        private void YY(PresetItem preset) {
            PresetDialogs.ClipLoadDlg mU = new PresetDialogs.ClipLoadDlg();
            mU.Owner = this;
            mU.Picture = PresetContainer.Instance.GetPresetImage(preset);
            // The progress dialog shows only for translation voices outside the start or
            // tray-rebuild phase. mU is always created and closed, even when never shown.
            bool flag2 = (this.tm == false) && preset.TranslationPreset;
            if (flag2) {
                mU.Show(this);
                mU.Update();
            }

            // tk.UY runs for every voice, so a plain voice leaves the engine without the clips of
            // the previous translation voice.
            this.tk.UY();
            if (preset.TranslationPreset) {
                int num3 = 0;
                foreach (string text2 in preset.TranslationClips) {
                    if (flag2) {
                        // The counter is shown before it is incremented. Three clips show 0, 1 and
                        // 2 of 3.
                        mU.ProgressText = string.Format(MorphVOXPro.MyResources.LOADING_CLIPS, num3, preset.TranslationClips.Count);
                        mU.Update();
                    }

                    num3++;
                    byte[] array = this.MY(preset.PresetFile, text2);
                    // A missing or empty clip is skipped; the remaining clips are still loaded and
                    // the clip settings still applied.
                    if (array != null && array.Length != 0) {
                        this.tk.MY(array);
                    }
                }

                this.tk.OY(AppPreferences.Instance.MorphThreshold, preset.ClipInSilence, preset.ClipAllowVoice, 
                        preset.ClipReplacePercent, preset.ClipMixVoice, preset.ClipOneShot, 
                        preset.ClipTimeSpace, preset.ClipPostVoiceTime);
                this.tk.LY(true);
            }

            mU.Close();
        }

        /// <summary>
        /// Resolves the recording device and writes it back to the preferences. On the DirectShow
        /// path it returns the device name and leaves deviceId Guid.Empty. Otherwise it returns an
        /// empty string and sets deviceId.
        /// </summary>
        public string MY(out Guid deviceId, out bool changed) {
            changed = false;
            string text = string.Empty;
            deviceId = Guid.Empty;
            if (AppPreferences.Instance.UseDirectShow) {
                // An empty stored name switches UseWAS on before the engine resolves the device.
                if (AppPreferences.Instance.RecordDeviceDS.Length == 0) {
                    AppPreferences.Instance.UseWAS = true;
                }

                text = this.tk.YY(AppPreferences.Instance.RecordDeviceDS, AppPreferences.Instance.UseWAS);
                // changed is true when the engine picked a different name from the stored one.
                changed = (text != AppPreferences.Instance.RecordDeviceDS);
                AppPreferences.Instance.RecordDeviceDS = text;
            }
            else {
                bool flag = false;
                deviceId = AppPreferences.Instance.RecordDevice;
                // A stored id not found among the enumerated devices is replaced by tk.YY(), and
                // changed is set.
                foreach (SS sS in A.JY.MY(false, false, false)) {
                    if (sS.Id == deviceId) {
                        flag = true;
                        break;
                    }
                }

                if (!flag) {
                    changed = true;
                    deviceId = this.tk.YY();
                    AppPreferences.Instance.RecordDevice = deviceId;
                }
            }

            return text;
        }

        /// <summary>
        /// Same resolution for the playback device. A name, or an id, that no longer matches an
        /// enumerated device is replaced by the engine's choice, and changed is set.
        /// </summary>
        public string YY(out Guid deviceId, out bool changed) {
            changed = false;
            bool flag = false;
            string text = string.Empty;
            deviceId = Guid.Empty;
            if (AppPreferences.Instance.UseDirectShow) {
                text = AppPreferences.Instance.PlaybackDeviceDS;
                foreach (SS sS in A.JY.MY(true, AppPreferences.Instance.UseWAS)) {
                    if (sS.Name == text) {
                        flag = true;
                        break;
                    }
                }

                if (!flag) {
                    changed = true;
                    text = this.tk.YY(AppPreferences.Instance.UseWAS);
                    AppPreferences.Instance.PlaybackDeviceDS = text;
                }
            }
            else {
                deviceId = AppPreferences.Instance.PlaybackDevice;
                foreach (SS sS in A.JY.MY(false, false)) {
                    if (sS.Id == deviceId) {
                        flag = true;
                        break;
                    }
                }

                if (!flag) {
                    changed = true;
                    deviceId = this.tk.DefaultPlaybackDevice();
                    AppPreferences.Instance.PlaybackDevice = deviceId;
                }
            }

            return text;
        }

        /// <summary>
        /// Builds the complete morph settings from preferences and starts the engine. Any exception
        /// ends the attempt without a message.
        /// </summary>
        private void dyd(int option = -1) {
            if (this.tk != null) {
                try {
                    HS hS = new HS();
                    hS.Shift = AppPreferences.Instance.PitchShift;
                    hS.FrameSize = AppPreferences.Instance.FFTFrame;
                    hS.Timbre = AppPreferences.Instance.TimbreShift;
                    hS.Stft = AppPreferences.Instance.STFT;
                    hS.Envelope = AppPreferences.Instance.TimbreStrength;
                    hS.MorphThreshold = AppPreferences.Instance.UnvoicedThreshold;
                    hS.EchoCancel = AppPreferences.Instance.EchoCancel;
                    hS.NoiseReduction = AppPreferences.Instance.BackgroundThresholdVolume;
                    hS.NoiseReductionOn = AppPreferences.Instance.BackgroundCancellation;
                    hS.HumOn = AppPreferences.Instance.Huminator;
                    hS.HumFrequency = AppPreferences.Instance.HumFreq;
                    hS.UnvoicedParser = AppPreferences.Instance.UnvoicedParser;
                    hS.TrueStereo = AppPreferences.Instance.TrueStereo;
                    // The listen delay applies only in duplex mode; otherwise it is 0.
                    if (AppPreferences.Instance.DuplexOn) {
                        hS.ListenDelay = AppPreferences.Instance.FullDuplexDelay;
                    }
                    else {
                        hS.ListenDelay = 0f;
                    }

                    // Both curves hold half an FFT frame. For example, FFTFrame 2048 gives 1024
                    // points each for the input and output curves, built from the same dyk() value
                    // with dys() and dyv().
                    hS.InputCurveLength = AppPreferences.Instance.FFTFrame / 2;
                    float[] levels = AudioTools.BuildEqualizerCurve(this.dyk(), this.dys(), AppPreferences.Instance.FFTFrame, AppPreferences.Instance.SampleRate);
                    hS.InputCurve = levels;
                    hS.OutputCurveLength = AppPreferences.Instance.FFTFrame / 2;
                    float[] levels2 = AudioTools.BuildEqualizerCurve(this.dyk(), this.dyv(), AppPreferences.Instance.FFTFrame, AppPreferences.Instance.SampleRate);
                    hS.OutputCurve = levels2;
                    // The current voice's learned source and target envelopes, its TDMode, and its
                    // clips (through YY) are set before the engine starts.
                    PresetItem currentPreset = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
                    if (currentPreset != null) {
                        LearningItem learningItem = LearningSettings.Instance.GetLearningItem(currentPreset);
                        if (learningItem != null) {
                            if (learningItem.SourceEnvelope != null) {
                                hS.EnvelopeSource = learningItem.SourceEnvelope;
                                hS.EnvelopeLength = learningItem.SourceEnvelope.Length;
                            }

                            if (learningItem.TargetEnvelope != null) {
                                hS.EnvelopeTarget = learningItem.TargetEnvelope;
                            }
                        }
                        hS.TimeDomain = currentPreset.TDMode;
                        this.YY(currentPreset);
                    }

                    // Device resolution can rewrite the stored device preferences before the
                    // engine is opened.
                    string inputDevice = this.MY(out var voiceId, out bool flag);
                    string outputDevice = this.YY(out var empty, out flag);
                    float level = (float)AppPreferences.Instance.SampleRate;
                    int setting = AppPreferences.Instance.BitDepth;
                    int mode = AppPreferences.Instance.Channels;
                    // Any option other than -1 replaces the stored channel count for this start
                    // only.
                    if (option != -1) {
                        mode = option;
                    }

                    if (AppPreferences.Instance.UseDirectShow) {
                        this.tk.YY(this, inputDevice, outputDevice, hS, AppPreferences.Instance.DuplexOn, AppPreferences.Instance.HQMode, level, setting, mode, AppPreferences.Instance.UseWAS, AppPreferences.Instance.RecordDeviceDS);
                    }
                    else {
                        this.tk.MY(this, voiceId, empty, hS, AppPreferences.Instance.DuplexOn, AppPreferences.Instance.HQMode, level, setting, mode);
                    }

                    // The threshold, spectral points and unvoiced parser are applied after Start.
                    this.tk.Start();
                    this.tk.MY(AppPreferences.Instance.MorphThreshold);
                    this.tk.SetSpectralPoints(SpectralEnvelope.Instance.SpectralPoints);
                    if (AppPreferences.Instance.UnvoicedParser) {
                        this.tk.HY(AppPreferences.Instance.DuplexOn, AppPreferences.Instance.PlaybackDeviceDS);
                    }
                }
                catch {
                }
            }
        }

        private void XY() {
            if (this.tk != null) {
                this.tk.Stop();
            }
        }

        /// <summary>
        /// This method will set the gain.  This is thread safe.
        /// </summary>
        public void MY(object sender, float gain) {
            if (this.InvokeRequired) {
                System.Delegate method = new PitchEventHandler(this.MY);
                IAsyncResult fE = BeginInvoke(method, new object[] { sender, gain });
                return;
            }

            // Clamped to 0.25..4 and stored even when the engine is stopped, so the next dyd picks
            // it up. For example, 5 becomes 4 and 0.1 becomes 0.25. It is applied live only while
            // the engine runs.
            gain = Math.Min(4f, Math.Max(0.25f, gain));
            AppPreferences.Instance.PitchShift = gain;
            if (this.tk != null) {
                if (this.tk.SY) {
                    this.tk.YY(gain);
                }
            }
        }

        /// <summary>
        /// This method will set the pitch scale and smoothing factor.  This is thread safe.
        /// </summary>
        public void SY(object sender, float pitch, float smoothing) {
            if (this.InvokeRequired) {
                ShiftHandler method = new ShiftHandler(this.SY);
                var flag = BeginInvoke(method, new object[] { sender, pitch, smoothing });
                return;
            }

            // pitch is clamped to -1..0.5 and smoothing to 0..1. For example, (0.8, 1.5) becomes
            // (0.5, 1). Both are stored even when the engine is stopped.
            pitch = Math.Min(0.5f, Math.Max(-1f, pitch));
            smoothing = Math.Min(1f, Math.Max(0f, smoothing));

            AppPreferences.Instance.TimbreShift = pitch;
            AppPreferences.Instance.TimbreStrength = smoothing;

            if (this.tk != null) {
                if (this.tk.SY) {
                    this.tk.VY(pitch, smoothing);
                }
            }
        }

        /// <summary>
        /// Runs when a device change is reported. The output device is checked only when the input
        /// device did not change. On any change the engine is stopped, the sound-settings page
        /// refreshes, and the engine is started whether it ran before or not.
        /// </summary>
        public void GY() {
            MethodInvoker kY;
            if (this.InvokeRequired) {
                kY = this.GY;
                IAsyncResult fE = BeginInvoke(kY, new object[] { });
                return;
            }

            this.MY(out var id, out bool flag);
            IPage pI;
            if (false == flag) {
                var empty = this.YY(out var on, out flag);
            }

            if (flag) {
                bool flag3 = this.dyi();
            }

            pI = this.dzc(SJ.MY(8157));
            if (null != pI) {
                ((SoundSettingsPage)(object)pI).MY();
            }

            if (flag) {
                this.MY(true, -1);
            }
        }

        /// <summary>
        /// Closes the window on the UI thread, which runs the normal closing handler.
        /// </summary>
        private void PY(object sender) {
            if (this.InvokeRequired) {
                SenderDoneHandler zN = new SenderDoneHandler(this.PY);
                IAsyncResult fE = BeginInvoke(zN, new object[] { sender });
                return;
            }

            this.Close();
        }

        public void KY(object sender) {
            if (this.InvokeRequired) {
                SenderChangedHandler method = new SenderChangedHandler(this.KY);
                IAsyncResult fE = BeginInvoke(method, new object[] { sender });
                return;
            }

            // The current voice is marked as modified only when it has a learning item: zt is
            // shown and zn's state set to Modified.
            if (this.dyw()) {
                PresetItem presetItem = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
                if (presetItem != null) {
                    LearningItem learningItem = LearningSettings.Instance.GetLearningItem(presetItem);
                    if (learningItem != null) {
                        this.zt.Visible = true;
                        this.zn.State = PresetEditState.Modified;
                    }
                }
            }
        }

        private void JY() {
            if (this.InvokeRequired) {
                // Uses Invoke rather than BeginInvoke, so a caller on another thread waits until
                // the reset is done.
                IdleHandler d = new IdleHandler(this.JY);
                object obj = this.Invoke(d, new object[0]);
                return;
            }

            this.zn.State = PresetEditState.Normal;
            this.zt.Visible = false;
            PresetItem presetItem = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
            if (presetItem != null) {
                this.EP();
            }

            this.vo.Invalidate();
        }

        /// <summary>
        /// restart true starts the engine through dyd even if it was stopped; false only stops it.
        /// </summary>
        private void MY(object sender, bool restart, int option = -1) {
            if (this.InvokeRequired) {
                ChannelSwitchHandler method = new ChannelSwitchHandler(this.MY);
                IAsyncResult fE = BeginInvoke(method, new object[] { sender, restart, option });
                return;
            }

            if (restart) {
                this.MY(true, option);
            }
            else {
                bool flag = this.dyi();
            }
        }

        private void MY(object sender, PresetItem preset) {
        }

        public void YY(object sender, bool reload, int option = -1) {
            if (this.InvokeRequired) {
                LofiHandler method = new LofiHandler(this.YY);
                IAsyncResult fE = BeginInvoke(method, new object[] { sender, reload, option });
                return;
            }

            // Acts only while the engine runs: it stops and starts again with option. With reload,
            // SoundCache's sound interface then gets SetBypass(true) and MY(true).
            if (this.tk.SY) {
                this.XY();
                if (reload) {
                    this.dyd(option);
                    SoundCache.Instance.SoundInterface.SetBypass(true);
                    SoundCache.Instance.SoundInterface.MY(true);
                }
                else {
                    this.dyd(option);
                }
            }
        }

        public void YY(string text) {
            if (this.InvokeRequired) {
                System.Delegate method = new MessageHandler(this.YY);
                IAsyncResult fE = BeginInvoke(method, new object[] { text });
                return;
            }

            SplashScreen.UpdateSplash(this, text);
        }

        /// <summary>
        /// Unlike YY(string), this does not marshal to the UI thread.
        /// </summary>
        public void SY(string text) {
            SplashScreen.UpdateSplash(this, text);
        }

        public void AY() {
            SplashScreen.CloseSplash(this);
        }

        /// <summary>
        /// All language entries are hidden first. yw shows when the UI language differs from the
        /// SJ.MY(8458) code. The others show for folders beside the executable whose last two
        /// characters match a known code. A folder ending in the current UI language's two letters
        /// is skipped, and zd shows only if some entry did.
        /// </summary>
        private void FY() {
            this.yw.Visible = false;
            this.yx.Visible = false;
            this.yz.Visible = false;
            this.yy.Visible = false;
            this.za.Visible = false;
            this.zc.Visible = false;
            this.zb.Visible = false;
            this.zd.Visible = false;
            bool flag = false;
            CultureInfo currentUICulture = Thread.CurrentThread.CurrentUICulture;
            if (currentUICulture.TwoLetterISOLanguageName.ToLower() != SJ.MY(8458)) {
                this.yw.Visible = true;
                flag = true;
            }

            foreach (string text in Directory.EnumerateDirectories(Path.GetDirectoryName(Application.ExecutablePath))) {
                string text2 = text.Substring(text.Length - 2, 2);
                if (!text2.Equals(currentUICulture.TwoLetterISOLanguageName)) {
                    if (text2 == SJ.MY(8463)) {
                        this.yx.Visible = true;
                        flag = true;
                    }
                    else if (text2 == SJ.MY(8468)) {
                        this.yz.Visible = true;
                        flag = true;
                    }
                    else if (text2 == SJ.MY(8473)) {
                        this.yy.Visible = true;
                        flag = true;
                    }
                    else if (text2 == SJ.MY(8478)) {
                        this.zc.Visible = true;
                        flag = true;
                    }
                    else if (text2 == SJ.MY(8483)) {
                        this.zb.Visible = true;
                        flag = true;
                    }
                }
            }

            this.zd.Visible = flag;
        }

        /// <summary>
        /// Applies the stored mute, bypass and duplex states to the new engine, after SS().
        /// </summary>
        private void MS() {
            this.SS();
            this.tk.SetMicrophone(AppPreferences.Instance.MuteMicrophone == false);
            this.tk.SetBypass(AppPreferences.Instance.AudioEngineOn == false);
            this.tk.MY(AppPreferences.Instance.DuplexOn);
        }

        private void HY(object sender, EventArgs e) {
            // The sender's text picks which add-on UI opens.
            PluginManager.Instance.ShowPluginUI(this, sender.ToString());
        }

        public void SY(bool enable) {
            if (enable) {
                try {
                    // rejectRemoteRequests makes the channel accept local connections only. The
                    // port comes from the preferences. VoiceRemoting is SingleCall, so each remote
                    // call gets a new object. A failure is swallowed, and tz may already be set by
                    // then.
                    this.tz = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(new System.Collections.Hashtable { { "port", AppPreferences.Instance.RemotingPort }, { "rejectRemoteRequests", true } }, null, null);
                    ChannelServices.RegisterChannel(this.tz, false);
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(VoiceRemoting), SJ.MY(8488), WellKnownObjectMode.SingleCall);
                }
                catch {
                }
            }
            else {
                try {
                    if (this.tz != null) {
                        ChannelServices.UnregisterChannel(this.tz);
                        this.tz = null;
                    }
                }
                catch {
                }
            }
        }

        private void YS() {
        }

        private void SS() {
        }

        /// <summary>
        /// Aborting is raised first, then the tip, alarm and minimize timers stop and the add-on
        /// windows close.
        /// </summary>
        private void PS() {
            this.Aborting = true;
            if (this.zo != null) {
                this.zo.Stop();
                this.zo.Enabled = false;
            }

            if (this.zp != null) {
                this.zp.Stop();
                this.zp.Enabled = false;
            }

            if (this.zq != null) {
                this.zq.Stop();
                this.zq.Enabled = false;
            }

            PluginManager.Instance.CloseDefaultPluginUI();
            PluginManager.Instance.CloseAlternatePluginUI();
            // The window is set back to Normal before its geometry is read, so the stored location
            // and size are the normal bounds rather than the minimized or maximized ones.
            if (WindowState != FormWindowState.Normal) {
                WindowState = FormWindowState.Normal;
            }

            AppPreferences.Instance.AppLocation = this.Location;
            AppPreferences.Instance.AppMinSize = this.MinimumSize;
            AppPreferences.Instance.AppSize = this.Size;
            AppPreferences.Instance.Save();
            AlarmScheduler.Instance.Save();
            SpectralEnvelope.Instance.Save();
            AudioFileConverter.Instance.DeleteSessionFiles();
            if (this.to != null) {
                this.to.Stop();
            }

            if (this.tp != null) {
                this.tp.Stop();
            }

            if (this.tq != null) {
                this.tq.Stop();
            }

            // Watchers stop before the engine is stopped, its keys released and closed. The
            // announcement runs last unless uj is set.
            PluginManager.Instance.SetWatchersPaused(false);
            this.XY();
            if (this.tk != null) {
                this.tk.Stop();
                this.tk.WY();
                this.tk.Close();
            }

            if (this.uj == false) {
                this.PY(false);
            }
        }

        private void PY(bool announceFlag) {
            try {
                // All errors are swallowed. When the embedded dialog fails, BrowserUrl is passed
                // to ShellHelper.ShowMessage instead.
                AnnounceInfo announceInfo = OSY.MY(SingleInstance.ProductCode, Application.ProductVersion, AppPreferences.Instance.CultureName, announceFlag);
                if (announceInfo != null) {
                    if (announceInfo.UseEmbedded) {
                        try {
                            AnnouncementDialog embedded = new AnnouncementDialog();
                            embedded.SetInfo(announceInfo);
                            DialogResult result = embedded.ShowDialog();
                        }
                        catch {
                            ShellHelper.ShowMessage(this, announceInfo.BrowserUrl);
                        }
                    }
                    else {
                        ShellHelper.ShowMessage(this, announceInfo.BrowserUrl);
                    }
                }
            }
            catch {
            }
        }

        private void LY(object sender, EventArgs e) {
            // dyq both toggles the state and returns it. wr and vx are then set to the same value
            // so the menu and the toolbar agree.
            this.wr.Checked = this.dyq();
            this.vx.Checked = this.wr.Checked;
            this.vx.Invalidate();
        }

        private void WY(object sender, EventArgs e) {
            // The menu check mark is flipped first, and YY then applies the new state.
            this.wt.Checked = this.wt.Checked == false;
            this.YY(this.wt.Checked);
        }

        private void MY(object sender, MouseEventArgs e) {
            this.KS();
        }

        private void KS() {
            // Restores the window from the tray or taskbar.
            this.Visible = true;
            WindowState = FormWindowState.Normal;
            this.BringToFront();
        }

        private void NS() {
            // Without a tray icon the window is minimized and restored at once. zq is started; CY
            // stops zq and calls LS to hide the window.
            if (AppPreferences.Instance.ShowTrayIcon == false) {
                WindowState = FormWindowState.Minimized;
                WindowState = FormWindowState.Normal;
            }

            this.zq.Enabled = true;
            this.zq.Start();
        }

        private void CY(object sender, EventArgs e) {
            this.zq.Stop();
            this.zq.Enabled = false;
            this.LS();
        }

        private void ES() {
            // The tip of the day is shown from the zo timer, not directly here.
            this.zo.Enabled = true;
            this.zo.Start();
        }

        public void HS() {
            try {
                AdLink iR = new AdLink();
                iR.ShowDialog(this);
            }
            catch {
            }
        }

        public void NY(object sender) {
            if (InvokeRequired) {
                // Invoke waits, so a caller on another thread returns only after the dialog has
                // closed.
                SenderActionHandler method = new SenderActionHandler(this.NY);
                object obj = base.Invoke(method, new object[] { sender });
                return;
            }

            this.HS();
        }

        private void RY(object sender, EventArgs e) {
        }

        private void TY(object sender, EventArgs e) {
            // Syncs ws with the duplex state just stored by dyt.
            bool checked_ = this.dyt();
            this.ws.Checked = checked_;
        }

        private void LS() {
            // The window is hidden only when the tray icon exists to bring it back. Otherwise it
            // is only minimized and stays on the taskbar.
            if (AppPreferences.Instance.ShowTrayIcon) {
                this.Visible = false;
            }

            WindowState = FormWindowState.Minimized;
        }

        public bool MY(PresetItem preset, bool flagValue) {
            bool flag = false;
            // A voice with no library returns false without being applied. Otherwise the result
            // comes from YY(preset, flagValue).
            LicensingProduct lC = PresetContainer.Instance.GetLibrary(preset);
            if (lC != null) {
                flag = true;
                if (flag) {
                    flag = this.YY(preset, flagValue);
                }
            }

            return flag;
        }

        private List<string> dye(object sender) {
            List<string> list = new List<string>();
            // Returns the ids of the loaded voices only, as strings in container order.
            foreach (PresetItem item in PresetContainer.Instance.Presets) {
                if (true == item.Loaded) {
                    list.Add(item.PresetID.ToString());
                }
            }

            return list;
        }

        private string MY(object sender, string presetId) {
            // new Guid throws FormatException for a string that is not a Guid. An unknown id
            // returns an empty string.
            PresetItem preset = PresetContainer.Instance.GetPreset(new Guid(presetId));
            return (preset != null) ? preset.GetLocalizedName() : string.Empty;
        }
    }
}
