/*
 * Hosts the voice morphing application's main window. Construction loads the global settings and
 * UI culture. The window paints and hit-tests its own drag strip and resize grip, and it opens the
 * settings, effects, key-map, nickname, preset-creation, tweak and about windows. Most dialog
 * flows run in one order: SuspendSettings unlocks the engine held in main and reports whether it
 * was locked, the dialog runs, then ResumeSettings relocks when needed and re-registers hotkeys
 * from snHotkeys. The shared snSettingsEffects object is refilled from SettingsGlobals.Instance
 * before each effects dialog. Requests from other threads come in through ActivationRequested,
 * RaiseVox and InvokeSettingsUpdate, which move the work onto the UI thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using WM = System.Windows.Input;
using WMM = System.Windows.Media;
using System.ServiceModel;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace MorphVOXPro
{
    public partial class MorphVox : System.Windows.Forms.Form
	{
        /// <summary>
        /// Each Guid field below is declared next to a sound file name constant. The pairs cover
        /// audition, next and previous for sound effects and for targets, plus morph on/off and
        /// mute on/off.
        /// </summary>
        Guid auditionGuid = new Guid("262C1D47-F0D5-41c6-9230-34E78A12A51C");
        const string AUDITION_CONTEXT_STRING = "sfx_audition.ogg";

        Guid nextGuid = new Guid("B304119C-E8E9-427b-9264-4F1759D92BF0");
        const string NEXT_CONTEXT_STRING = "sfx_next.ogg";

        Guid prevGuid = new Guid("CF4BA352-141D-4a4e-B2EF-83DBD1BB03F5");
        const string PREV_CONTEXT_STRING = "sfx_prev.ogg";

        Guid targetAuditionGuid = new Guid("B22A181F-EEB8-4a8b-BECC-352E1E4E406F");
        const string TARGET_AUDITION_CONTEXT_STRING = "alias_audition.ogg";

        Guid targetNextGuid = new Guid("B86CA987-3C3A-42c0-ACE3-E109758191C3");
        const string TARGET_NEXT_CONTEXT_STRING = "alias_next.ogg";

        Guid targetPrevGuid = new Guid("E6C55972-8050-45fe-9365-C427B8F5B691");
        const string TARGET_PREV_CONTEXT_STRING = "alias_prev.ogg";

        Guid enableGuid = new Guid("7CF54A56-B2C8-406d-8C27-F64F3CEF188A");
        const string ENABLE_CONTEXT_STRING = "morphon.ogg";

        Guid disableGuid = new Guid("CBB4E681-EDD9-44fd-9B9E-72447B56F34A");
        const string DISABLE_CONTEXT_STRING = "morphoff.ogg";

        Guid muteOnGuid = new Guid("3166E29E-F597-45d1-8260-53D59EAE338E");
        const string MUTE_ON_CONTEXT_STRING = "muteon.ogg";

        Guid muteOffGuid = new Guid("80E7CF97-F829-42bb-B07C-5691F5237E2C");
        const string MUTE_OFF_CONTEXT_STRING = "muteoff.ogg";

        #region Pane Names

        /// <summary>
        /// Keys that name the panes of the main window; each is a distinct string so one pane can
        /// be looked up by one key.
        /// </summary>
        const string VOICE_PANE_KEY = "VoicePane";
        const string SOUND_PANE_KEY = "SoundPane";
        const string BACKGROUND_PANE_KEY = "BackgroundPane";
        const string PLUGIN_PANE_KEY = "PluginPane";
        const string TWEAK_PANE_KEY = "TweakPane";
        const string EFFECTS_PANE_KEY = "EffectsPane";
        const string MICROPHONE_PANE_KEY = "MicrophonePane";
        const string KEY_MAPPING_PANE_KEY = "KeyMappingPane";
        const string ANALYZER_PANE_KEY = "AnalyzerPane";

        #endregion

        #region Static Fields

        /// <summary>
        /// Static, so these are shared by every instance of the form rather than held per window.
        /// </summary>
        static Abeyance formAbeyance;
        static Abeyance settingsAbeyance;
        static Abeyance presetAbyance;
        static Abeyance backgroundAbyance;
        static AppLauncher appLauncher;
        
        #endregion
        /// <summary>
        /// Replaced with the dialog's list when the key-map dialog closes with OK (see
        /// ShowKeyMapDialog).
        /// </summary>
        List<ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo> outOfThisWorldQuickFX;
        /// <summary>
        /// Replaced with the dialog's list when the nickname dialog closes with OK (see
        /// ShowNicknameDialog).
        /// </summary>
        List<ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo> nicknameQuickFX;
        /// <summary>
        /// Backing field for Aborting; it starts false and is only changed through the property in
        /// this code.
        /// </summary>
        bool abort = false;

        /// <summary>
        /// Engine object used by every dialog flow here for locking, hotkey registration and hash
        /// validation; the dialogs receive it as their context.
        /// </summary>
        MorphEngine main;
        /// <summary>
        /// Effect values shared across ShowEffectsDialog, ShowAdvancedEffectsDialog and
        /// CreatePreset; each of them overwrites the fields it needs before handing the object to
        /// its dialog.
        /// </summary>
        EffectSettings snSettingsEffects;
        bool ForceMute = false;
        /// <summary>
        /// Eleven ModuleHost fields, mod0 through mod10, held side by side.
        /// </summary>
        ModuleHost mod0;
        ModuleHost mod1;
        ModuleHost mod2;
        ModuleHost mod3;
        ModuleHost mod4;
        ModuleHost mod5;
        ModuleHost mod6;
        ModuleHost mod7;
        ModuleHost mod8;
        ModuleHost mod9;
        ModuleHost mod10;

        SessionState snm;

        private TcpChannel remChannel;
        private RemoteClientManager clientManager;

        bool IncrementGlobal;

        Guid PluginGuid = Guid.Empty;
        /// <summary>
        /// Hotkey state handed to the effects and preset dialogs; ResumeSettings reads its Changed
        /// flag to decide whether hotkeys are re-registered with the engine.
        /// </summary>
        HotkeySettings snHotkeys = new HotkeySettings();

        /// <summary>
        /// Current volume level.
        /// </summary>
        double currentVolume;

        int currentBrightness;

        int playerLevel;

        private static int display;

        private const string MorphSupport = "MorphSupport.dll";

        bool stateFlag = false;

        System.Windows.Threading.DispatcherTimer snw;
        /// <summary>
        /// Starts at -1 rather than 0.
        /// </summary>
        int TimerCount = -1;

        System.Windows.Threading.DispatcherTimer sne;
        bool ignorePresetMonitor;
        bool ignoreSFXMonitor;
        bool ignoreBackgroundMonitor;

        /// <summary>
        /// Shared by OnPaint and WndProc, so the painted grip and the area that reports a resize
        /// hit stay the same 16-pixel square.
        /// </summary>
        const int RESIZE_HANDLE_SIZE = 16; // Size of Resize Area
        /// <summary>
        /// Height of the top strip that OnPaint fills and that WndProc reports as draggable;
        /// changing one without the other makes them disagree.
        /// </summary>
        const int TITLE_DRAG_HANDLE_SIZE = 32; // Size of Title Drag Area
        /// <summary>
        /// Backing delegate for the ActivationRequested event, updated without locks by its add and
        /// remove accessors.
        /// </summary>
        FW snc;

        bool SpawnCanceled = false;

        bool loadComplete;
        float scaleX;
        float scaleY;
        float fontScale;
        bool closingHandled;
        string lastPresetName;
        /// <summary>
        /// Starts empty rather than null, so string operations on it need no null check.
        /// </summary>
        string statusMessage = string.Empty;

        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem toolStripMenuItem4;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ContextMenu contextMenu1;
        private SplitContainer splitContainer1;
        private NavigationPane navigationPane;
        private StatusPane statusPane;
        private System.Windows.Forms.Timer timer1;
        private SplitContainer splitContainer2;
        private LinkLabel linkLabel1;
        private LinkLabel linkLabel2;
        private LinkLabel linkLabel3;
        private Panel panel1;
        private ToggleLink toggleLink1;
        private ToggleLink toggleLink2;
        private ToggleLink morphToggle;
        private HeaderPane headerPane;
        private LinkLabel linkLabel4;
        private LinkLabel linkLabel5;
        private LinkLabel linkLabel6;
        private LinkLabel linkLabel7;
        private ToolTip toolTip1;
        private ContextMenuStrip contextMenuStrip3;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem toolStripMenuItem11;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripMenuItem toolStripMenuItem14;
        private ToolStripMenuItem toolStripMenuItem15;
        private ToolStripMenuItem toolStripMenuItem16;
        private ToolStripMenuItem toolStripMenuItem17;
        private ToolStripMenuItem toolStripMenuItem18;
        private ToolStripMenuItem toolStripMenuItem19;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem toolStripMenuItem20;
        private ToolStripMenuItem toolStripMenuItem21;
        private ToolStripMenuItem toolStripMenuItem22;
        private ToolStripMenuItem toolStripMenuItem23;
        private ToolStripMenuItem toolStripMenuItem24;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem toolStripMenuItem25;
        private ToolStripMenuItem toolStripMenuItem26;
        private ToolStripMenuItem toolStripMenuItem27;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem toolStripMenuItem28;
        private ToolStripMenuItem toolStripMenuItem29;
        private ToolStripMenuItem toolStripMenuItem30;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem toolStripMenuItem31;
        private ToolStripMenuItem toolStripMenuItem32;
        private ToolStripMenuItem toolStripMenuItem33;
        private ToolStripMenuItem toolStripMenuItem34;
        private ToolStripMenuItem toolStripMenuItem35;
        private ToolStripMenuItem toolStripMenuItem36;
        private ToolStripMenuItem toolStripMenuItem37;
        private ToolStripMenuItem toolStripMenuItem38;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem toolStripMenuItem39;
        private ToolStripMenuItem toolStripMenuItem40;
        private ToolStripMenuItem toolStripMenuItem41;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem toolStripMenuItem42;
        private ToolStripMenuItem toolStripMenuItem43;
        private ToolStripMenuItem toolStripMenuItem44;
        private ToolStripMenuItem toolStripMenuItem45;
        private ToolStripMenuItem toolStripMenuItem46;
        private ToolStripMenuItem toolStripMenuItem47;
        private ToolStripMenuItem toolStripMenuItem48;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem toolStripMenuItem49;
        private ToolStripMenuItem toolStripMenuItem50;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem toolStripMenuItem51;
        private ToolStripMenuItem toolStripMenuItem52;
        private ToolStripMenuItem toolStripMenuItem53;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripMenuItem toolStripMenuItem54;
        private ToolStripMenuItem toolStripMenuItem55;
        private ToolStripMenuItem toolStripMenuItem56;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripMenuItem toolStripMenuItem57;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripMenuItem toolStripMenuItem58;
        private ToolStripMenuItem toolStripMenuItem59;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem toolStripMenuItem60;
        private ToolStripMenuItem toolStripMenuItem61;
        private ToolStripMenuItem toolStripMenuItem62;
        private ToolStripMenuItem toolStripMenuItem63;
        private ToolStripMenuItem toolStripMenuItem64;
        private ToolStripMenuItem toolStripMenuItem65;
        private ToolStripMenuItem toolStripMenuItem66;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripMenuItem toolStripMenuItem67;
        private ToolStripMenuItem toolStripMenuItem68;
        private SaveFileDialog saveFileDialog1;
        private LinkLabel linkLabel8;
        private Panel panel2;
        private LinkLabel linkLabel9;
        private LinkLabel linkLabel10;
        private Label label1;
        private Label label2;
        private PeerMonitor peerMonitor;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Timer timer3;
        private System.Windows.Forms.Timer timer4;
        private System.Windows.Forms.Timer timer5;
        private LinkLabel linkLabel11;
        private LevelMeter levelMeter;
        private Label label3;
        private MeterPanel meterPanel1;
        private MeterPanel meterPanel2;
        private ToolStripMenuItem toolStripMenuItem69;
        private NotifyIcon trayIcon;
        private ContextMenuStrip voiceContextMenu;
        private ToolStripMenuItem toolStripMenuItem70;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripMenuItem toolStripMenuItem71;
        private ToolStripMenuItem toolStripMenuItem72;
        private ToolStripMenuItem toolStripMenuItem73;
        private ToolStripSeparator toolStripSeparator20;
        private ToolStripMenuItem toolStripMenuItem74;
        private ToolStripSeparator toolStripSeparator21;
        private ToolStripComboBox presetComboBox;

        /// <summary>
        /// Loads global settings first so the stored language can choose the thread culture before
        /// the window's controls are set up.
        /// </summary>
        public MorphVox()
        {
            // The settings load and culture change are skipped when the form is in design mode.
            if (!this.DesignMode)
            {
                SettingsGlobals.Instance.Load();
                string language = SettingsGlobals.Instance.Language;
                try
                {
                    // An empty language string leaves the current culture unchanged. A name
                    // CultureInfo rejects throws, and the empty catch swallows it, so startup goes
                    // on with the default culture.
                    if (language.Length > 0)
                    {
                        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(language);
                        Thread.CurrentThread.CurrentCulture = culture;
                        Thread.CurrentThread.CurrentUICulture = culture;
                    }
                }
                catch
                {
                }
            }

            // Runs after the culture is set, and the styles, event hookup and menu colouring below
            // come after it.
            this.OK();
            // Double buffering with all painting in WM_PAINT and user painting lets OnPaint draw
            // the whole surface without flicker; ResizeRedraw repaints everything on resize, which
            // moves the grip and stretches the top strip.
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            // This subscription is removed again in OnMainFormClosing; the two handlers must stay
            // matched.
            this.ActivationRequested += new FW(this.BringFormToFront);

            // The menu renderer and text colour are applied only to contextMenuStrip3; the other
            // context menus keep their default look.
            MenuRenderer renderer = new MenuRenderer(new MenuColorTable());
            contextMenuStrip3.Renderer = renderer;
            contextMenuStrip3.ForeColor = MenuColorTable.TextColor;
            // Only the top-level items that are ToolStripMenuItem are walked here; FixColors then
            // descends into each one's drop-down.
            foreach (ToolStripMenuItem item in contextMenuStrip3.Items)
            {
                FixColors(item);
            }
        }

        /// <summary>
        /// Plain wrapper over abort with no side effects; any code that reads it just sees the last
        /// value set.
        /// </summary>
        public bool Aborting
        {
            get
            {
                return this.abort;
            }
            set
            {
                this.abort = value;
            }
        }

        /// <summary>
        /// When set, CreatePreset raises this flag around its own preset file writes and clears it
        /// afterwards.
        /// </summary>
        public bool IgnorePresetMonitor
        {
            get
            {
                return this.ignorePresetMonitor;
            }
            set
            {
                this.ignorePresetMonitor = value;
            }
        }

        public bool IgnoreSFXMonitor
        {
            get
            {
                return this.ignoreSFXMonitor;
            }
            set
            {
                this.ignoreSFXMonitor = value;
            }
        }

        public bool IgnoreBackgroundMonitor
        {
            get
            {
                return this.ignoreBackgroundMonitor;
            }
            set
            {
                this.ignoreBackgroundMonitor = value;
            }
        }

        /// <summary>
        /// Applies the menu text color to an item and all of its sub-items.
        /// </summary>
        /// <param name="subItem"></param>
        void FixColors(ToolStripMenuItem subItem)
        {
            // Recurses depth-first through DropDownItems. Separators and other non-menu items are
            // skipped, so only menu items at every depth get the text colour. For example, a
            // submenu two levels deep is reached by two nested calls.
            subItem.ForeColor = MenuColorTable.TextColor;
            foreach (ToolStripItem item in subItem.DropDownItems)
            {
                if (item is ToolStripMenuItem)
                {
                    FixColors((ToolStripMenuItem)item);
                }
            }
        }


        #region Hit Testing for ***Non-Standard (sort of) Title Bar/Drag Window***

        //Sizing Grip Overrides below .OnPaint and .WndProc are to draw a Grip & Resize Window (since we've Hidden The Title Bar)

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            //Draw Grip At Bottom Right of Window (to resize)

            //Create a Rectangle at Bottom Right of Window
            Rectangle resizerect = new Rectangle(
                (this.ClientSize.Width - RESIZE_HANDLE_SIZE),
                (this.ClientSize.Height - RESIZE_HANDLE_SIZE),
                RESIZE_HANDLE_SIZE,
                RESIZE_HANDLE_SIZE);

            //Pass Reference of the Panel (Sizing Area)
            ControlPaint.DrawSizeGrip(e.Graphics, this.BackColor, resizerect);

            // Top bar
            Rectangle r = new Rectangle(0, 0, this.ClientSize.Width, TITLE_DRAG_HANDLE_SIZE);
            // Fills a strip across the full client width whose height matches the drag area tested
            // in WndProc, so the visible bar and the draggable region line up.
            e.Graphics.FillRectangle(System.Drawing.Brushes.DarkBlue, r);

        }

        /// <summary>
        /// Answers the Windows non-client hit-test message itself, so the form can be moved and
        /// resized through its own painted regions rather than standard borders.
        /// </summary>
        protected override void WndProc(ref Message m)
        {

            // For the hit-test message, LParam carries the cursor position in screen coordinates.
            // The Point(int) constructor splits it into a low-word X and a high-word Y. It is
            // converted to client coordinates before it is compared with the handle sizes.
            if (m.Msg == 0x0084)
            {
                //Get Mouse Position from Message
                Point clientPos = new Point(unchecked((int)m.LParam.ToInt64()));
                //Convert Mouse Pos to Client Co-Ords (Relative Position)
                clientPos = PointToClient(clientPos);

                // The top strip is checked first, so a point that is also inside the grip corner
                // counts as the drag area. For example, with a 400-pixel-high client area, a click
                // at Y = 10 returns the caption result. A click at X = width - 5, Y = 390 falls
                // into the resize branch.
                if (clientPos.Y < TITLE_DRAG_HANDLE_SIZE)
                {
                    //Is the mouse is within the Titlebar/Drag Area
                    m.Result = (System.IntPtr)(2);//Lie to the client (for Hit Testing)
                    // Returning without calling base keeps the default handler from replacing
                    // m.Result.
                    return; //Dont Pass to Base
                }
                else if (clientPos.X >= this.ClientSize.Width - RESIZE_HANDLE_SIZE && clientPos.Y >= this.ClientSize.Height - RESIZE_HANDLE_SIZE)
                {
                    //Is the mouse is within the Resizing Area
                    m.Result = (System.IntPtr)(17);//Lie to the client (for Hit Testing)
                    return; //Dont Pass to Base
                }
            }

            // Every other message, and any hit-test point outside both regions, goes through the
            // normal form handling.
            base.WndProc(ref m); //Allow Base to handle message
            return;
        }
        #endregion end Title Bar = Drag Window Code

        /// <summary>
        /// Custom accessors store handlers in snc with lock-free compare-and-swap loops, so
        /// subscribers can be added or removed from any thread.
        /// </summary>
        public event FW ActivationRequested

        {
            add
            {
                // Reads the current list, builds a combined copy, then swaps it in only if snc
                // still holds the list that was read. If another thread changed it in between,
                // CompareExchange returns the newer value and the loop retries with it.
                FW fw = this.snc;
                FW fw2;
                do
                {
                    fw2 = fw;
                    FW value2 = (FW)Delegate.Combine(fw2, value);
                    fw = Interlocked.CompareExchange<FW>(ref this.snc, value2, fw2);
                }
                while (fw != fw2);
            }
            remove
            {
                // Same retry loop as add, but with Delegate.Remove. Removing a handler that was
                // never added leaves the list as it was.
                FW fw = this.snc;
                FW fw2;
                do
                {
                    fw2 = fw;
                    FW value2 = (FW)Delegate.Remove(fw2, value);
                    fw = Interlocked.CompareExchange<FW>(ref this.snc, value2, fw2);
                }
                while (fw != fw2);
            }
        }

        /// <summary>
        /// Raises ActivationRequested by calling the handler list directly, on whichever thread
        /// calls this method.
        /// </summary>
        public void RaiseVox(object state)
        {
            // Copies the delegate into a local first, so a concurrent remove that sets snc to null
            // cannot cause a null call between the check and the invoke.
            FW dlgt = this.snc;
            if (dlgt != null)
            {
                dlgt(state);
            }
        }

        /// <summary>
        /// Runs when the main form closes. It can veto a close by the user to keep the app in the
        /// tray; otherwise it unhooks events and shuts down the audio devices.
        /// </summary>
        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            if (SettingsGlobals.Instance.MinimizeToTray)
            {
                // The tray prompt appears only for a close the user started and only while the
                // form's DialogResult is not OK, so closes by code or by Windows skip straight to
                // shutdown.
                if (CloseReason.UserClosing == e.CloseReason && DialogResult.OK != base.DialogResult)
                {
                    // USER CHOOSING TO MINIMIZE TO TRAY ON CLOSE - INTERCEPT CLOSE HERE AND MINIMIZE
                    if (DialogResult.Yes == splat.Show(this, Literals.MINIMIZE_TO_TRAY, Literals.MINIMIZE_TO_TRAY_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk))
                    {
                        // Cancelling the close keeps every object alive; LS() runs instead and
                        // nothing below is reached.
                        e.Cancel = true;
                        this.LS();
                        return;
                    }
                }
            }
            // The handlers are detached before the device shutdown so that no activation or peer
            // event reaches a form that is going away.
            this.ActivationRequested -= new FW(this.BringFormToFront);
            peerMonitor.PeerEvent -= new PeerEventHandler(this.JY);
            InputDevices.Instance.Shutdown();
            OutputDevices.Instance.Shutdown();
            this.PS();
        }

        /// <summary>
        /// Refreshes the tray menu's preset combo box and tooltip from PresetManager. It does
        /// nothing unless minimize-to-tray is on.
        /// </summary>
        private void UpdateTrayPresets()
        {
            if (SettingsGlobals.Instance.MinimizeToTray)
            {
                ToolStripComboBox presetcb = null;

                // The combo box is found by its resource key among the top-level items only,
                // because the second argument stops the search from descending into sub-items.
                ToolStripItem[] lvitems = voiceContextMenu.Items.Find(Properties.Resources.XXXXCOMBOBOX, false);

                if (lvitems != null)
                {
                    presetcb = (ToolStripComboBox)lvitems[0];
                }

                if (presetcb != null)
                {

                    // The list is rebuilt from scratch each time, so presets that are no longer
                    // loaded drop out.
                    presetcb.Items.Clear();

                    foreach (ZalriDor.VoiceMorph.PresetItem pitem in PresetManager.Instance.Presets)
                    {
                        // Only presets whose Loaded flag is true are listed.
                        if (pitem.Loaded == true)
                        {
                            presetcb.Items.Add(pitem);
                        }
                    }

                    ZalriDor.VoiceMorph.PresetItem active = PresetManager.Instance.FindPreset(SettingsGlobals.Instance.ActivePreset);

                    // With no matching active preset, the tooltip and selection keep their
                    // previous values.
                    if (null != active)
                    {
                        trayIcon.Text = Application.ProductName + Properties.Resources.XXXXPrintGlobals7 + active.PresetName;

                        // Matches the active preset by the start of its display text. A result of
                        // -1 means no match, and the selection is then left alone.
                        int index = presetcb.FindString(active.PresetName);
                        if (index >= 0)
                        {
                            // The handler is detached while the index is set so that this
                            // code-driven selection does not run TN as if the user had picked a
                            // preset, and is reattached right after.
                            presetcb.SelectedIndexChanged -= new EventHandler(this.TN);
                            presetcb.SelectedIndex = index;
                            presetcb.SelectedIndexChanged += new EventHandler(this.TN);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Can be called from any thread, for example through RaiseVox; the actual BringToFront
        /// always runs on the UI thread.
        /// </summary>
        private void BringFormToFront(object state)
        {
            if (base.InvokeRequired)
            {
                // BeginInvoke queues a call back to this same method on the UI thread and returns
                // without waiting, so the calling thread is not blocked.
                FW f = new FW(this.BringFormToFront);
                base.BeginInvoke(f, new object[]{state});
                return;
            }
            base.BringToFront();
        }

        private Form GetForm()
        {
            return this;
        }

        /// <summary>
        /// Keeps the FFT size and overlap at one of four accepted pairs: 1024/4, 2048/4, 2048/8 or
        /// 2048/16. Any other pair is reset to 2048/8. For example, 1024/8 fails all four checks
        /// and becomes 2048/8, while 2048/16 is kept.
        /// </summary>
        private void ValidateFftSettings()
        {
            int width = SettingsGlobals.Instance.FftSize;
            int height = SettingsGlobals.Instance.FftOverlap;
            if (1024 != width || 4 != height)
            {
                if (2048 != width || 4 != height)
                {
                    if (2048 != width || 8 != height)
                    {
                        if (2048 != width || 16 != height)
                        {
                            SettingsGlobals.Instance.FftSize = 2048;
                            SettingsGlobals.Instance.FftOverlap = 8;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans every argument, including the executable path the runtime puts first. Arguments
        /// are lowercased before they are compared with the resource strings.
        /// </summary>
        private void ParseCommandLine()
        {

            foreach (string arg in System.Environment.GetCommandLineArgs())
            {
                // If both switches appear, the one later on the command line wins, because each
                // match overwrites DebugMode in argument order.
                if (arg.ToLower() == Properties.Resources.XXXX_DEBUG)
                {
                    SettingsGlobals.Instance.DebugMode = true;
                }

                if (arg.ToLower() == Properties.Resources.XXXX_DEBUG_USAGE)
                {
                    SettingsGlobals.Instance.DebugMode = false;
                }
            }
        }

        /// <summary>
        /// Makes sure the stored voice and settings identifiers exist or are validated, then
        /// applies the saved morph-enabled state to the toggle.
        /// </summary>
        private void InitializeHashes()
        {
            try
            {
                // Registered installs pass their stored hashes through the engine's validators and
                // store what comes back. Other installs only create a new Guid for each id that is
                // still Guid.Empty, so existing ids are kept.
                if (SettingsGlobals.Instance.IsRegistered)
                {
                    SettingsGlobals.Instance.VoiceHash = main.ValidateVoiceHash(SettingsGlobals.Instance.VoiceHash, SettingsGlobals.Instance.SettingsHash);
                    SettingsGlobals.Instance.SettingsHash = main.ValidateSettingsHash(SettingsGlobals.Instance.SettingsHash, SettingsGlobals.Instance.SettingsHash);
                }
                else
                {
                    Guid hash = SettingsGlobals.Instance.VoiceGuid;
                    if (Guid.Empty == hash)
                    {
                        SettingsGlobals.Instance.VoiceGuid = main.NewVoiceGuid();
                    }

                    hash = SettingsGlobals.Instance.SettingsGuid;
                    if (Guid.Empty == hash)
                    {
                        SettingsGlobals.Instance.SettingsGuid = main.NewSettingsGuid();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the block above is reported in a plain message box and startup
                // continues; the morph toggle below is still set.
                DialogResult dr = MessageBox.Show(ex.Message);
            }

            // The toggle and YY() both take the saved MorphEnabled value, so the control and the
            // call agree on startup.
            morphToggle.Checked = SettingsGlobals.Instance.MorphEnabled;
            this.YY(SettingsGlobals.Instance.MorphEnabled);

            this.GP();
        }

        private void SetupPanes()
        {
        }

        /// <summary>
        /// Enabled is already set to true, so the Start call that follows does not change the
        /// timer's state further.
        /// </summary>
        public void StartTimer()
        {
            this.timer5.Enabled = true;
            this.timer5.Start();
        }

        /// <summary>
        /// Runs the modal settings dialog between SuspendSettings and ResumeSettings. Afterwards it
        /// re-checks the active preset and refreshes the player panel and tray menu.
        /// </summary>
        public void SettingsUpdate(bool JCaller, bool JPTT, bool JOnTop)
        {

            bool settingsLocked = this.SuspendSettings();

            SettingsDialog adsg = new SettingsDialog(main, SettingsGlobals.Instance.MorphEnabled, JCaller, JPTT, JOnTop, dyk()); // Settings Dialog

            // The OK/Cancel result is turned into 1 or 0 but not used further here; resuming and
            // refreshing happen either way.
            int okcancelRegister = (DialogResult.OK == adsg.ShowDialog(this)) ? 1 : 0;
            adsg.Dispose();

            // Passing -1 matches the parameter's default code.
            this.ResumeSettings(settingsLocked, -1);

            this.OP();

            ZalriDor.VoiceMorph.PresetItem currentPreset = PresetManager.Instance.FindPreset(SettingsGlobals.Instance.ActivePreset);
            // When SY rejects the active preset, the first entry of PresetManager.Presets is
            // selected in the player panel instead. If no active preset is found at all,
            // currentPreset stays null and is passed to SelectPreset as null.
            if (null != currentPreset)
            {
                if (!this.SY(currentPreset, true))
                {
                    currentPreset = PresetManager.Instance.Presets[0];
                }
            }

            // The player pane is looked up by its resource key; if the lookup returns something
            // that is not a PlayerPanel, the refresh is skipped.
            PlayerPanel rwsx = this.dzc(Properties.Resources.XXXX_PLAYER_PANEL_KEY) as PlayerPanel;

            if (null != rwsx)
            {
                rwsx.ReloadPresets();
                rwsx.SelectPreset(currentPreset);
            }

            this.UpdateTrayPresets();
        }

        /// <summary>
        /// A delegate target for other threads. It hops to the UI thread with a blocking Invoke, so
        /// the caller waits until the settings dialog has closed. The caller flag becomes the first
        /// SettingsUpdate argument; state is only passed along to the marshalled call.
        /// </summary>
        public void InvokeSettingsUpdate(object state, bool caller)
        {
            if (base.InvokeRequired)
            {
                SettingsUpdateHandler d = new SettingsUpdateHandler(this.InvokeSettingsUpdate);
                object obj = base.Invoke(d, new object[]{state, caller});
                return;
            }
            this.SettingsUpdate(caller, false, false);
        }

        /// <summary>
        /// Returns whether the engine was locked before. The caller must hand that value to
        /// ResumeSettings so the lock is restored only when it was there to begin with. The engine
        /// is unlocked in both cases.
        /// </summary>
        private bool SuspendSettings()
        {
            bool locked = main.SettingsLocked;
            if (locked)
            {
                this.XY();
            }
            // unlock settings (suspend)
            main.UnlockSettings();
            return locked;
        }

        /// <summary>
        /// Re-applies the lock state and hotkeys after a dialog. relock should be the value
        /// SuspendSettings returned.
        /// </summary>
        private void ResumeSettings(bool relock, int code = -1)
        {
            if (relock)
            {
                this.dyd(code);
            }

            // Hotkeys are pushed to the engine only when snHotkeys reports a change. Otherwise the
            // engine is not relocked here, and only VY() runs.
            if (this.snHotkeys.Changed)
            {
                bool OK = main.SetToggleHotkey(snHotkeys.ToggleKey, snHotkeys.ToggleModifiers);

                // re-lock settings (resume)
                main.LockSettings(true);

                main.SetHotkeysEnabled(this.snHotkeys.Enabled);
                main.SetPushToTalk(this.snHotkeys.PushToTalk);
                main.SetPushToMute(this.snHotkeys.PushToMute);

                // Each entry is registered at its own Slot, with its toggle flag and target
                // applied to that slot. Id and Atom are passed by ref so the engine can write
                // values back. ApplyHotkeys then runs once after all entries are registered.
                foreach (KeyValuePair<int, HotkeyEntry> pair in this.snHotkeys.Entries)
                {
                    HotkeyEntry msgGlobals = pair.Value;
                    int location = msgGlobals.Slot;
                    bool active = main.RegisterHotkey(msgGlobals.Key, msgGlobals.Modifiers, msgGlobals.Action, location, msgGlobals.Parameter, ref msgGlobals.Id, ref msgGlobals.Atom);
                    main.SetHotkeyToggle(location, msgGlobals.IsToggle);
                    main.SetHotkeyTarget(location, msgGlobals.Target);
                }

                main.ApplyHotkeys();
            }

            this.VY();
        }

        /// <summary>
        /// Unlocks the engine directly rather than through SuspendSettings, so no earlier lock
        /// state is recorded or restored here. Only VY() and OP() run afterwards.
        /// </summary>
        public void ShowKeyMapDialog()
        {
            // unlock settings (suspend)
            main.UnlockSettings();

            KeyMapDialog bwy = new KeyMapDialog();
            bwy.Owner = this;
            bwy.ExecutingForm = this;
            bwy.Context = main;
            // The dialog edits a list loaded from QuickFxStore. On OK the list is saved back and
            // also kept in outOfThisWorldQuickFX; on cancel both the store and the field stay as
            // they were.
            bwy.QuickFX = QuickFXUtilitity.Load(QuickFxStore.Instance.GetEntries());
            if (DialogResult.OK == bwy.ShowDialog(this))
            {
                bool saved = bwy.KeysDirty();
                QuickFXUtilitity.Save(bwy.QuickFX);
                outOfThisWorldQuickFX = bwy.QuickFX;
            }
            bwy.Dispose();

            VY();

            this.OP();
        }

        /// <summary>
        /// Follows the same unlock, dialog, VY(), OP() order as ShowKeyMapDialog, but its list is
        /// built from the preset collection.
        /// </summary>
        public void ShowNicknameDialog()
        {
            // unlock settings (suspend)
            main.UnlockSettings();

            SetNicknameDialog bwy = new SetNicknameDialog();
            bwy.Owner = this;
            bwy.ExecutingForm = this;
            bwy.Context = main;
            // On OK the edited list is saved through NicknameDialogUtility and kept in
            // nicknameQuickFX; on cancel nothing is saved.
            bwy.QuickFX = NicknameDialogUtility.Load(PresetManager.Instance.Presets);
            if (DialogResult.OK == bwy.ShowDialog(this))
            {
                bool saved = bwy.KeysDirty();
                NicknameDialogUtility.Save(bwy.QuickFX);
                nicknameQuickFX = bwy.QuickFX;
            }
            bwy.Dispose();

            VY();

            this.OP();
        }

        private void OnShowTweakMonitor(object sender, EventArgs e)
        {
            this.ShowTweakMonitor();
        }

        public void ShowTweakMonitor()
        {
            // Shown modelessly with this form as owner, so the call returns at once and the
            // monitor stays above the main window.
            TweakMonitor w = new TweakMonitor(main, this);
            w.Owner = this;
            w.Show(this);
        }

        private void OnShowEffects(object sender, EventArgs e)
        {
            this.ShowEffectsDialog(string.Empty);
        }

        private void ShowEffects()
        {
            this.ShowEffectsDialog(string.Empty);
        }

        /// <summary>
        /// Loads the current settings into the shared snSettingsEffects, then runs the effects
        /// dialog and resumes settings. The name argument is accepted but not read by this method.
        /// </summary>
        public void ShowEffectsDialog(string name)
        {
            bool settingsLocked = this.SuspendSettings();

            ZalriDor.VoiceMorph.PresetItem aX = PresetManager.Instance.FindPreset(SettingsGlobals.Instance.ActivePreset);
          
            snSettingsEffects.Pitch = SettingsGlobals.Instance.Pitch;
            snSettingsEffects.SimPitch = SettingsGlobals.Instance.SimPitch;
            snSettingsEffects.TimbreShift = SettingsGlobals.Instance.TimbreShift;
            snSettingsEffects.SimTimbre = SettingsGlobals.Instance.SimTimbre;
            snSettingsEffects.TimbreStrength = SettingsGlobals.Instance.TimbreStrength;
            // The level count is half the FFT size. For example, with the 2048 size that
            // ValidateFftSettings falls back to, there are 1024 levels.
            snSettingsEffects.PitchParmLevels = SettingsGlobals.Instance.FftSize / 2;
            // Both curves are built from dyk() frequencies at the current FFT size and sample
            // rate. The pitch curve takes its values from dys() and the timbre curve from dyv().
            snSettingsEffects.PitchParmValues = SignalUtility.BuildCurve(dyk(), dys(), SettingsGlobals.Instance.FftSize, SettingsGlobals.Instance.SampleRate);
            snSettingsEffects.TimbreParmLevels = SettingsGlobals.Instance.FftSize / 2;
            snSettingsEffects.TimbreParmValues = SignalUtility.BuildCurve(dyk(), dyv(), SettingsGlobals.Instance.FftSize, SettingsGlobals.Instance.SampleRate);
            snSettingsEffects.Gain = SettingsGlobals.Instance.Gain;
            snSettingsEffects.Global = SettingsGlobals.Instance.Global;
            snSettingsEffects.Mix = SettingsGlobals.Instance.Mix;
            snSettingsEffects.VolumeSlider = SettingsGlobals.Instance.VolumeSlider;
            snSettingsEffects.MonitorVolume = ((float)SettingsGlobals.Instance.MonitorVolume);
            snSettingsEffects.EqBandCount = EqualizerSettings.Instance.Bands.Length;
            // Holds the same Bands array that EqualizerSettings keeps, and its count is set from
            // that array's Length just above, so the two agree.
            snSettingsEffects.eq = EqualizerSettings.Instance.Bands;
            snSettingsEffects.InputGain = SettingsGlobals.Instance.InputGain;
            snSettingsEffects.OutputGain = SettingsGlobals.Instance.OutputGain;

            // post effects -------------
            List<ZalriDor.MorphGlue.PostEffect> LX = new List<ZalriDor.MorphGlue.PostEffect>();

            // Walks every EffectType value and collects only effects that exist and are switched
            // on. The list is built here but not handed to the dialog.
            foreach (ZalriDor.MorphGlue.EffectType du in System.Enum.GetValues(typeof(ZalriDor.MorphGlue.EffectType)))
            {
                ZalriDor.MorphGlue.PostEffect effect = SettingsGlobals.Instance.GetPostEffect(du);
                if (effect != null && effect.On)
                {
                    LX.Add(effect);
                }
            }
            // -------- post effects

            BusyIndicator.Instance.Show(this.GetForm(), true, 2);

            bool dpmicValue = this.SuspendSettings();

            EffectsDialog asxi = new EffectsDialog(main, snSettingsEffects, snHotkeys); // FX Settings Dialog

            DialogResult dr = asxi.ShowDialog();
            asxi.Dispose();

            // The lock state from the first SuspendSettings call is the one restored, after the
            // dialog closes whatever its result.
            this.ResumeSettings(settingsLocked, -1);

            this.OP();
        }

        /// <summary>
        /// Opens the preset-creation dialog. On OK it writes the recording and settings into a new
        /// preset file, loads it and selects it. It returns the new preset's Guid, or Guid.Empty if
        /// the dialog is cancelled. leo, when given, supplies pitch and timbre in place of the
        /// global settings.
        /// </summary>
        public Guid CreatePreset(FZ leo = null)
        {
            Guid hash = Guid.Empty;

            bool SettingsLocked = this.SuspendSettings();

            // Both the IgnorePresetMonitor flag and the folder monitor are switched off while
            // preset files are written. They are switched back on after the OK and cancel branches
            // join, so both paths restore them.
            this.IgnorePresetMonitor = true;

            PresetFolderMonitor.Instance.SetEnabled(false);

            CreatePresetDialog tsaGK = new CreatePresetDialog(leo);

            tsaGK.Engine = main;
            tsaGK.Hotkeys = snHotkeys;

            snSettingsEffects.SimPitch = SettingsGlobals.Instance.SimPitch;
            snSettingsEffects.SimTimbre = SettingsGlobals.Instance.SimTimbre;
            snSettingsEffects.Gain = SettingsGlobals.Instance.Gain;
            snSettingsEffects.Global = SettingsGlobals.Instance.Global;
            snSettingsEffects.Mix = SettingsGlobals.Instance.Mix;
            snSettingsEffects.VolumeSlider = SettingsGlobals.Instance.VolumeSlider;
            snSettingsEffects.MonitorVolume = ((float)SettingsGlobals.Instance.MonitorVolume);
            snSettingsEffects.InputGain = SettingsGlobals.Instance.InputGain;
            snSettingsEffects.OutputGain = SettingsGlobals.Instance.OutputGain;

            // With leo, the pitch and timbre curves are built from ten fixed band frequencies, 30
            // Hz to 16 kHz, each with a gain of 0, in place of the stored dyk/dys/dyv values.
            // EqBandCount and eq are also left as they were.
            if (leo != null)
            {
                snSettingsEffects.Pitch = leo.Pitch;
                snSettingsEffects.TimbreShift = leo.TimbreShift;
                snSettingsEffects.TimbreStrength = leo.TimbreStrength;
                int[] freqs = { 30, 60, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };
                int[] gains = new int[10];
                snSettingsEffects.PitchParmLevels = SettingsGlobals.Instance.FftSize / 2;
                float[] eqPitch = SignalUtility.BuildCurve(freqs, gains, SettingsGlobals.Instance.FftSize, SettingsGlobals.Instance.SampleRate);
                snSettingsEffects.PitchParmValues = eqPitch;
                snSettingsEffects.TimbreParmLevels = SettingsGlobals.Instance.FftSize / 2;
                float[] eqTimbre = SignalUtility.BuildCurve(freqs, gains, SettingsGlobals.Instance.FftSize, SettingsGlobals.Instance.SampleRate);
                snSettingsEffects.TimbreParmValues = eqTimbre;
            }
            else
            {
                snSettingsEffects.Pitch = SettingsGlobals.Instance.Pitch;
                snSettingsEffects.TimbreShift = SettingsGlobals.Instance.TimbreShift;
                snSettingsEffects.TimbreStrength = SettingsGlobals.Instance.TimbreStrength;
                snSettingsEffects.PitchParmLevels = SettingsGlobals.Instance.FftSize / 2;
                snSettingsEffects.PitchParmValues = SignalUtility.BuildCurve(dyk(), dys(), SettingsGlobals.Instance.FftSize, SettingsGlobals.Instance.SampleRate);
                snSettingsEffects.TimbreParmLevels = SettingsGlobals.Instance.FftSize / 2;
                snSettingsEffects.TimbreParmValues = SignalUtility.BuildCurve(dyk(), dyv(), SettingsGlobals.Instance.FftSize, SettingsGlobals.Instance.SampleRate);
                snSettingsEffects.EqBandCount = EqualizerSettings.Instance.Bands.Length;
                snSettingsEffects.eq = EqualizerSettings.Instance.Bands;
            }

            tsaGK.Effects = snSettingsEffects;
            DialogResult dr = tsaGK.ShowDialog(this);

            if (DialogResult.OK == dr)
            {
                List<ZalriDor.MorphGlue.PostEffect> LX = new List<ZalriDor.MorphGlue.PostEffect>();
                ZalriDor.VoiceMorph.EqualizerItem oqai = new ZalriDor.VoiceMorph.EqualizerItem();

                // Only a preset made without leo resets the equalizer item and takes the post
                // effects that are switched on. With leo both are passed as they are, so the
                // effect list stays empty.
                if (leo == null)
                {
                    oqai.Reset();

                    foreach (ZalriDor.MorphGlue.EffectType du in System.Enum.GetValues(typeof(ZalriDor.MorphGlue.EffectType)))
                    {
                        ZalriDor.MorphGlue.PostEffect effect = SettingsGlobals.Instance.GetPostEffect(du);
                        if (effect != null && effect.On)
                        {
                            LX.Add(effect);
                        }
                    }
                }

                // The recorded audio goes to a temporary wave file first; AddPreset receives that
                // path, and the file is deleted once the preset has been written to its own path.
                string tempPath = System.IO.Path.GetTempFileName();
                SignalUtility.WriteWave(tsaGK.RecordedAudio, tempPath, SettingsGlobals.Instance.BitsPerSample, 1, SettingsGlobals.Instance.SampleRate);

                // AddPreset reads pitch and timbre from SettingsGlobals, not from
                // snSettingsEffects or leo, and returns the Guid that names the preset's path
                // below.
                hash = PresetManager.Instance.AddPreset(tsaGK.PresetName, SettingsGlobals.Instance.Pitch, SettingsGlobals.Instance.TimbreShift, SettingsGlobals.Instance.TimbreStrength, tempPath, tsaGK.Description, oqai.GetGains(), LX,
                    EqualizerSettings.Instance.Bands);

                // Settings are resumed before the file write and load, and the cancel branch also
                // calls ResumeSettings, so each path resumes exactly once.
                this.ResumeSettings(SettingsLocked, -1);
                
                string targetPath = PresetManager.Instance.GetPresetPath(hash.ToString());

                PresetManager.Instance.WritePreset(hash, targetPath);

                System.IO.File.Delete(tempPath);

                // The written file is loaded back before EP() runs, so FindPreset below can locate
                // the new preset by its hash.
                PresetManager.Instance.LoadPreset(targetPath);

                this.EP();

                ZalriDor.VoiceMorph.PresetItem newPreset = PresetManager.Instance.FindPreset(hash);
                bool selected = this.dzd(newPreset);
            }
            else
            {
                this.ResumeSettings(SettingsLocked, -1);
            }
            
            // Cleanup and Dispose run after both branches, so the dialog is released whether the
            // user confirmed or cancelled.
            tsaGK.Cleanup();
            tsaGK.Dispose();
            this.OP();

            this.IgnorePresetMonitor = false;

            PresetFolderMonitor.Instance.SetEnabled(true);

            // The player panel and tray menu are refreshed on both paths, so a cancelled dialog
            // also reloads them.
            PlayerPanel rwsx = this.dzc(Properties.Resources.XXXX_PLAYER_PANEL_KEY) as PlayerPanel;
            if (null != rwsx)
            {
                rwsx.ReloadPresets();
            }
            this.UpdateTrayPresets();
            return hash;
        }

        private void OnShowAdvancedEffects(object sender, EventArgs e)
        {
            this.ShowAdvancedEffectsDialog();
        }

        private void ShowAdvancedEffects()
        {
            this.ShowAdvancedEffectsDialog();
        }

        /// <summary>
        /// Shows the advanced effects dialog only when an active preset can be found; with or
        /// without it, settings are resumed exactly once.
        /// </summary>
        public void ShowAdvancedEffectsDialog()
        {
            bool settingsLocked = this.SuspendSettings();

            ZalriDor.VoiceMorph.PresetItem aX = PresetManager.Instance.FindPreset(SettingsGlobals.Instance.ActivePreset);

            // With no active preset the dialog is skipped and the settings are resumed at once.
            if (null != aX)
            {
                snSettingsEffects.Pitch = SettingsGlobals.Instance.Pitch;
                snSettingsEffects.SimPitch = SettingsGlobals.Instance.SimPitch;
                snSettingsEffects.TimbreShift = SettingsGlobals.Instance.TimbreShift;
                snSettingsEffects.SimTimbre = SettingsGlobals.Instance.SimTimbre;
                snSettingsEffects.TimbreStrength = SettingsGlobals.Instance.TimbreStrength;
                snSettingsEffects.PitchParmLevels = SettingsGlobals.Instance.FftSize / 2;
                snSettingsEffects.PitchParmValues = SignalUtility.BuildCurve(dyk(), dys(), SettingsGlobals.Instance.FftSize, SettingsGlobals.Instance.SampleRate);
                snSettingsEffects.TimbreParmLevels = SettingsGlobals.Instance.FftSize / 2;
                snSettingsEffects.TimbreParmValues = SignalUtility.BuildCurve(dyk(), dyv(), SettingsGlobals.Instance.FftSize, SettingsGlobals.Instance.SampleRate);
                snSettingsEffects.Gain = SettingsGlobals.Instance.Gain;
                snSettingsEffects.Global = SettingsGlobals.Instance.Global;
                snSettingsEffects.Mix = SettingsGlobals.Instance.Mix;
                snSettingsEffects.VolumeSlider = SettingsGlobals.Instance.VolumeSlider;
                snSettingsEffects.MonitorVolume = ((float)SettingsGlobals.Instance.MonitorVolume);
                snSettingsEffects.EqBandCount = EqualizerSettings.Instance.Bands.Length;
                snSettingsEffects.eq = EqualizerSettings.Instance.Bands;
                snSettingsEffects.InputGain = SettingsGlobals.Instance.InputGain;
                snSettingsEffects.OutputGain = SettingsGlobals.Instance.OutputGain;

                // The shared snSettingsEffects filled above and the current hotkeys are passed in;
                // the dialog's result is not checked, and the resume and OP() steps run for both
                // OK and cancel.
                AdvancedEffectsDialog oyx = new AdvancedEffectsDialog(main, snSettingsEffects, snHotkeys); // Advanced Effects Button
                DialogResult dr = oyx.ShowDialog(this);
                oyx.Dispose();

                bool z23qqq = this.SuspendSettings();

                // The lock state restored is the one captured at the top of the method, not the
                // result of the SuspendSettings call just before.
                this.ResumeSettings(settingsLocked, -1);

                this.OP();
            }
            else
            {
                this.ResumeSettings(settingsLocked, -1);
            }
        }



        private void OnShowAbout(object sender, EventArgs e)
        {
            this.ShowAbout();
        }

        /// <summary>
        /// Shows the Helper dialog modally with this form as owner and disposes it after it closes.
        /// The dialog result is stored but not acted on.
        /// </summary>
        public void ShowAbout()
        {
            DialogResult ysss;

            Helper aboot = new Helper();

            ysss = aboot.ShowDialog(this);
            aboot.Dispose();
        }

	}
}
