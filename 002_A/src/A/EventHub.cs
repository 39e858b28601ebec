/*
 * Lets components in the program talk through one shared object instead of holding references to
 * each other: one side subscribes to an event here and the other calls the matching Raise or
 * Request method. Every method reads the event's delegate and invokes it only when at least one
 * handler is attached, so calls made before anyone subscribes do nothing. Raise methods return
 * nothing, while Request methods hand back whatever the handlers produce, falling back to a fixed
 * default (false, an empty string, a new empty list, null or 1.0f) when no one is subscribed.
 * Handlers run synchronously on the calling thread, so a caller waits for all of them and receives
 * any exception one throws. The only state is the single instance and its delegate fields, and a
 * handler must be attached before the call it should hear.
 */
using System;
using System.Collections.Generic;
using ZalriDor.VoiceMorph;
using System.Windows.Forms;
using ZalriDor.MorphGlue;

namespace A
{
    public partial class EventHub
    {
        /// <summary>
        /// Created by the type's static initializer, which the runtime runs once, so the instance
        /// exists before Instance is first read and no lock is needed to build it.
        /// </summary>
        static EventHub instance = new EventHub();
        /// <summary>
        /// Private so code outside the class cannot create a second hub; subscribers and raisers
        /// meet only if they share this one object, and a separate instance would receive none of
        /// their events.
        /// </summary>
        EventHub()
        {
        }
        /// <summary>
        /// Returns the one shared hub; every subscription and every Raise or Request call must go
        /// through it for both sides to meet.
        /// </summary>
        public static EventHub Instance
        {
            get { return instance; }
        }
        /// <summary>
        /// An event field is null until the first handler is added and returns to null once the
        /// last one is removed, which is why each method tests it before calling.
        /// </summary>
        public event PitchEventHandler DNEvent;
        public void RaiseDN(object sender, float value)
        {
            // With no handler attached the call returns at once and the value is dropped; it is
            // not kept for handlers that subscribe later.
            if (this.DNEvent != null)
            {
                // Each attached handler gets the same sender and value in the order it subscribed;
                // if one throws, the rest are skipped and the exception reaches the caller of
                // RaiseDN.
                this.DNEvent(sender, value);
            }
        }
        public event ShiftHandler QNEvent;
        public void RaiseQN(object sender, float value, float value2)
        {
            if (this.QNEvent != null)
            {
                // Both floats are forwarded unchanged; the hub does no range checking, so any
                // limits on them must be kept by the caller or the handlers.
                this.QNEvent(sender, value, value2);
            }
        }
        public event SenderDoneHandler ZNEvent;
        public void RaiseZN(object sender)
        {
            if (this.ZNEvent != null)
            {
                this.ZNEvent(sender);
            }
        }
        public event SkinHandler UNEvent;
        /// <summary>
        /// The text goes to the handlers exactly as given, null or empty included.
        /// </summary>
        public void RaiseUN(object sender, string text)
        {
            if (this.UNEvent != null)
            {
                this.UNEvent(sender, text);
            }
        }
        public event SenderChangedHandler INEvent;
        public void RaiseIN(object sender)
        {
            if (this.INEvent != null)
            {
                this.INEvent(sender);
            }
        }
        public event ChannelSwitchHandler XNEvent;
        /// <summary>
        /// index defaults to -1 when the caller omits it, so handlers must expect -1 from callers
        /// that pass only the flag.
        /// </summary>
        public void RaiseXN(object sender, bool flag, int index = -1)
        {
            if (this.XNEvent != null)
            {
                this.XNEvent(sender, flag, index);
            }
        }
        public event PresetProgressHandler GNEvent;
        /// <summary>
        /// All six arguments are forwarded in the order they arrive; the hub neither checks nor
        /// stores any of them.
        /// </summary>
        public void RaiseGN(object sender, PresetItem preset, int value, int value2, int value3, string text)
        {
            if (this.GNEvent != null)
            {
                this.GNEvent(sender, preset, value, value2, value3, text);
            }
        }
        public event CompletedHandler JNEvent;
        public void RaiseJN(object sender, bool flag)
        {
            if (this.JNEvent != null)
            {
                this.JNEvent(sender, flag);
            }
        }
        public event PresetItemEventHandler ANEvent;
        public void RaiseAN(object sender, PresetItem preset)
        {
            if (this.ANEvent != null)
            {
                this.ANEvent(sender, preset);
            }
        }
        public event LofiHandler FNEvent;
        /// <summary>
        /// Same default of -1 for index as RaiseXN, but a separate event, so handlers of one never
        /// receive calls made to the other.
        /// </summary>
        public void RaiseFN(object sender, bool flag, int index = -1)
        {
            if (this.FNEvent != null)
            {
                this.FNEvent(sender, flag, index);
            }
        }
        public event PrefsHandler MEEvent;
        public void RaiseME(object sender, bool flag)
        {
            if (this.MEEvent != null)
            {
                this.MEEvent(sender, flag);
            }
        }
        public event PercentHandler SEEvent;
        /// <summary>
        /// The int is passed through with no clamping, so any range the handlers expect must be
        /// enforced before this call.
        /// </summary>
        public void RaiseSE(object sender, int value)
        {
            if (this.SEEvent != null)
            {
                this.SEEvent(sender, value);
            }
        }
        public event ErrorHandler PEEvent;
        public void RaisePE(object sender, bool flag, string text)
        {
            // The flag and text arrive at each handler together; an empty or null text is passed
            // through as given.
            if (this.PEEvent != null)
            {
                this.PEEvent(sender, flag, text);
            }
        }
        public event ResultHandler KEEvent;
        public void RaiseKE(object sender, bool flag, string text)
        {
            if (this.KEEvent != null)
            {
                this.KEEvent(sender, flag, text);
            }
        }
        public event SenderActionHandler YEEvent;
        public void RaiseYE(object sender)
        {
            if (this.YEEvent != null)
            {
                this.YEEvent(sender);
            }
        }
        public event NewVersionHandler NEEvent;
        public void RaiseNE(object sender, string text, string text2, string text3)
        {
            // Three strings go to the handlers in the order given, without null checks.
            if (this.NEEvent != null)
            {
                this.NEEvent(sender, text, text2, text3);
            }
        }
        public event SenderNotifyHandler EEEvent;
        public void RaiseEE(object sender)
        {
            if (this.EEEvent != null)
            {
                this.EEEvent(sender);
            }
        }
        public event SenderEventHandler HEEvent;
        public void RaiseHE(object sender)
        {
            if (this.HEEvent != null)
            {
                this.HEEvent(sender);
            }
        }
        public event FinishedHandler LEEvent;
        /// <summary>
        /// Takes no sender, so handlers cannot tell who raised it; it carries only the fact that it
        /// was called.
        /// </summary>
        public void RaiseLE()
        {
            if (this.LEEvent != null)
            {
                this.LEEvent();
            }
        }
        public event StringListProvider WEEvent;
        /// <summary>
        /// With nobody subscribed this returns a new empty list, so a caller can enumerate the
        /// result without a null check in that case; once a handler is attached, its return value
        /// is passed back as is, null included.
        /// </summary>
        public List<string> RequestWE(object sender)
        {
            List<string> result = new List<string>();
            if (this.WEEvent != null)
            {
                // With several subscribers each one runs, but only the list returned by the last
                // one added reaches the caller; the language discards the earlier results of a
                // multicast delegate with a return value.
                result = this.WEEvent(sender);
            }
            return result;
        }
        public event IdTextHandler CEEvent;
        public string RequestCE(object sender, string text)
        {
            // string.Empty rather than null is the default, so a caller cannot tell "no
            // subscriber" apart from a subscriber that answered with an empty string.
            string result = string.Empty;
            if (this.CEEvent != null)
            {
                result = this.CEEvent(sender, text);
            }
            return result;
        }
        public event IdChangedHandler REEvent;
        public void RaiseRE(object sender, string text)
        {
            if (this.REEvent != null)
            {
                this.REEvent(sender, text);
            }
        }
        public event SenderStringHandler TEEvent;
        public string RequestTE(object sender)
        {
            string result = string.Empty;
            if (this.TEEvent != null)
            {
                result = this.TEEvent(sender);
            }
            return result;
        }
        public event StringListHandler BEEvent;
        /// <summary>
        /// Same pattern as RequestWE but a separate event, so a handler on WEEvent does not answer
        /// this request.
        /// </summary>
        public List<string> RequestBE(object sender)
        {
            List<string> result = new List<string>();
            if (this.BEEvent != null)
            {
                result = this.BEEvent(sender);
            }
            return result;
        }
        public event IdQueryHandler VEEvent;
        public string RequestVE(object sender, string text)
        {
            string result = string.Empty;
            if (this.VEEvent != null)
            {
                result = this.VEEvent(sender, text);
            }
            return result;
        }
        public event IdHandler DEEvent;
        public void RaiseDE(object sender, string text)
        {
            if (this.DEEvent != null)
            {
                this.DEEvent(sender, text);
            }
        }
        public event SenderNameHandler QEEvent;
        public string RequestQE(object sender)
        {
            string result = string.Empty;
            if (this.QEEvent != null)
            {
                result = this.QEEvent(sender);
            }
            return result;
        }
        public event SenderCompleteHandler ZEEvent;
        public void RaiseZE(object sender)
        {
            if (this.ZEEvent != null)
            {
                this.ZEEvent(sender);
            }
        }
        public event SenderAllowHandler UEEvent;
        /// <summary>
        /// false is the default, so with nobody subscribed the answer is always false and any
        /// action a caller gates on it stays refused until a handler is attached.
        /// </summary>
        public bool RequestUE(object sender)
        {
            bool result = false;
            if (this.UEEvent != null)
            {
                result = this.UEEvent(sender);
            }
            return result;
        }
        public event ProfileTitleHandler OEEvent;
        public void RaiseOE(object sender, string text, out string output)
        {
            // An out parameter must be assigned on every path; setting it first covers the
            // no-subscriber branch and gives the caller string.Empty there.
            output = string.Empty;
            if (this.OEEvent != null)
            {
                // Each handler must assign output, and all of them write to the same variable, so
                // with several handlers the caller receives the value left by the last one.
                this.OEEvent(sender, text, out output);
            }
        }
        public event SenderQueryHandler IEEvent;
        public bool RequestIE(object sender)
        {
            // false both when no handler exists and when the handler answers false; the caller
            // sees the two cases alike.
            bool result = false;
            if (this.IEEvent != null)
            {
                result = this.IEEvent(sender);
            }
            return result;
        }
        public event MorphingHandler XEEvent;
        public void RaiseXE(object sender, bool flag)
        {
            if (this.XEEvent != null)
            {
                this.XEEvent(sender, flag);
            }
        }
        public event SenderPredicate GEEvent;
        public bool RequestGE(object sender)
        {
            bool result = false;
            if (this.GEEvent != null)
            {
                result = this.GEEvent(sender);
            }
            return result;
        }
        public event ListeningHandler JEEvent;
        public void RaiseJE(object sender, bool flag)
        {
            if (this.JEEvent != null)
            {
                this.JEEvent(sender, flag);
            }
        }
        public event SenderCheckHandler AEEvent;
        public bool RequestAE(object sender)
        {
            bool result = false;
            if (this.AEEvent != null)
            {
                result = this.AEEvent(sender);
            }
            return result;
        }
        public event DoneHandler XHEvent;
        public void RaiseXH()
        {
            if (this.XHEvent != null)
            {
                // No arguments at all; like the other parameterless raises, handlers learn only
                // that the call happened.
                this.XHEvent();
            }
        }
        public event TriggerHandler GHEvent;
        public void RaiseGH()
        {
            if (this.GHEvent != null)
            {
                this.GHEvent();
            }
        }
        public event StartHandler JHEvent;
        public void RaiseJH()
        {
            if (this.JHEvent != null)
            {
                this.JHEvent();
            }
        }
        public event SenderHandler AHEvent;
        public void RaiseAH(object sender)
        {
            if (this.AHEvent != null)
            {
                this.AHEvent(sender);
            }
        }
        public event MenuHandler FHEvent;
        public void RaiseFH(object sender, string text)
        {
            if (this.FHEvent != null)
            {
                this.FHEvent(sender, text);
            }
        }
        public event BufferHandler MLEvent;
        /// <summary>
        /// The byte array is a reference type, so handlers see the caller's own buffer and any
        /// change one makes is visible to later handlers and to the caller; the SoundDoneHandler
        /// value is handed over as a delegate that handlers may call, while the hub itself never
        /// invokes it.
        /// </summary>
        public void RaiseML(byte[] data, bool flag, SoundDoneHandler kind)
        {
            if (this.MLEvent != null)
            {
                this.MLEvent(data, flag, kind);
            }
        }
        public event ResetHandler YLEvent;
        public void RaiseYL()
        {
            if (this.YLEvent != null)
            {
                this.YLEvent();
            }
        }
        public event ByteBufferHandler SLEvent;
        public void RaiseSL(byte[] data)
        {
            // As with RaiseML, the array is shared, not copied, with every handler.
            if (this.SLEvent != null)
            {
                this.SLEvent(data);
            }
        }
        public event BoolProvider PLEvent;
        public bool RequestPL()
        {
            bool result = false;
            if (this.PLEvent != null)
            {
                // With several handlers only the last one's bool is returned.
                result = this.PLEvent();
            }
            return result;
        }
        public event PluginHostHandler KLEvent;
        /// <summary>
        /// The Guid, the IntPtr handle and the text are forwarded as received; the hub does nothing
        /// with the handle beyond passing it on.
        /// </summary>
        public bool RequestKL(Guid id, IntPtr handle, string text)
        {
            bool result = false;
            if (this.KLEvent != null)
            {
                result = this.KLEvent(id, handle, text);
            }
            return result;
        }
        public event PluginFileHandler NLEvent;
        public bool RequestNL(Guid id, string text)
        {
            bool result = false;
            if (this.NLEvent != null)
            {
                result = this.NLEvent(id, text);
            }
            return result;
        }
        public event PluginActiveHandler ELEvent;
        public void RaiseEL(Guid id, bool flag)
        {
            if (this.ELEvent != null)
            {
                this.ELEvent(id, flag);
            }
        }
        public event PluginConnectionsHandler HLEvent;
        /// <summary>
        /// first and second are passed by ref, so a handler may fill them or replace them with new
        /// lists and the caller sees the change; with no subscriber both are left exactly as passed
        /// and the result is false.
        /// </summary>
        public bool RequestHL(Guid id, int value, int value2, int value3, int value4, bool flag, ref List<int> first, ref List<int> second)
        {
            bool result = false;
            if (this.HLEvent != null)
            {
                // With several handlers each sees the lists as the previous one left them, and the
                // bool returned is the last handler's.
                result = this.HLEvent(id, value, value2, value3, value4, flag, ref first, ref second);
            }
            return result;
        }
        public event PluginStateHandler LLEvent;
        public void RaiseLL(Guid id)
        {
            if (this.LLEvent != null)
            {
                this.LLEvent(id);
            }
        }
        public event PluginNotifyHandler WLEvent;
        public void RaiseWL(Guid id)
        {
            if (this.WLEvent != null)
            {
                this.WLEvent(id);
            }
        }
        public event PluginCheckHandler CLEvent;
        public bool RequestCL(Guid id)
        {
            // false is also what a caller gets for a Guid no handler recognises, if the handler
            // answers that way; with no handler it is always false.
            bool result = false;
            if (this.CLEvent != null)
            {
                result = this.CLEvent(id);
            }
            return result;
        }
        public event PluginBypassHandler RLEvent;
        public void RaiseRL(Guid id, int index, bool flag)
        {
            if (this.RLEvent != null)
            {
                // The Guid, index and flag are forwarded as given; index is not range-checked
                // here.
                this.RLEvent(id, index, flag);
            }
        }
        public event PluginInstanceGainHandler TLEvent;
        public void RaiseTL(Guid id, int index, float value)
        {
            if (this.TLEvent != null)
            {
                this.TLEvent(id, index, value);
            }
        }
        public event PluginMixHandler BLEvent;
        public void RaiseBL(Guid id, int index, float value)
        {
            if (this.BLEvent != null)
            {
                this.BLEvent(id, index, value);
            }
        }
        public event PluginBypassSwitchHandler VLEvent;
        public void RaiseVL(Guid id, bool flag)
        {
            if (this.VLEvent != null)
            {
                this.VLEvent(id, flag);
            }
        }
        public event PluginGainHandler DLEvent;
        public void RaiseDL(Guid id, float value)
        {
            if (this.DLEvent != null)
            {
                this.DLEvent(id, value);
            }
        }
        public event PluginMixLevelHandler QLEvent;
        public void RaiseQL(Guid id, float value)
        {
            if (this.QLEvent != null)
            {
                this.QLEvent(id, value);
            }
        }
        public event PluginLevelHandler ZLEvent;
        /// <summary>
        /// Unlike the other Raise methods, this one also defines its outputs when nobody listens,
        /// so a caller can read first and second after any call.
        /// </summary>
        public void RaiseZL(Guid id, ref float first, ref float second)
        {
            if (this.ZLEvent != null)
            {
                // With handlers attached, the hub leaves both values to them; a handler that does
                // not assign them leaves the caller's incoming values in place.
                this.ZLEvent(id, ref first, ref second);
            }
            else
            {
                // With no subscriber a caller passing 0.7 and 0.4 gets 0 and 0 back, never the
                // values it sent in.
                first = 0f;
                second = 0f;
            }
        }
        public event PluginHandler ULEvent;
        public void RaiseUL(Guid id)
        {
            if (this.ULEvent != null)
            {
                this.ULEvent(id);
            }
        }
        public event PluginLoadedHandler OLEvent;
        public void RaiseOL(Guid id)
        {
            if (this.OLEvent != null)
            {
                this.OLEvent(id);
            }
        }
        public event RefreshHandler ILEvent;
        public void RaiseIL()
        {
            if (this.ILEvent != null)
            {
                this.ILEvent();
            }
        }
        public event VolumeChangedHandler XLEvent;
        public void RaiseXL(double value)
        {
            if (this.XLEvent != null)
            {
                this.XLEvent(value);
            }
        }
        public event PresetIdHandler GLEvent;
        public void RaiseGL(Guid id)
        {
            if (this.GLEvent != null)
            {
                this.GLEvent(id);
            }
        }
        public event PresetHandler JLEvent;
        public void RaiseJL(PresetItem preset)
        {
            if (this.JLEvent != null)
            {
                this.JLEvent(preset);
            }
        }
        public event PresetItemHandler ALEvent;
        public void RaiseAL(PresetItem preset)
        {
            if (this.ALEvent != null)
            {
                this.ALEvent(preset);
            }
        }
        public event ResourceProvider FLEvent;
        public WC RequestFL()
        {
            // null is the default here, so unlike the list and string requests a caller must check
            // the result before using it whenever no handler may be attached.
            WC result = null;
            if (this.FLEvent != null)
            {
                result = this.FLEvent();
            }
            return result;
        }
        public event FormProvider MWEvent;
        public Form RequestMW()
        {
            // Same pattern as the other requests, written without this.; the result is null until
            // a handler subscribes.
            Form result = null;
            if (MWEvent != null)
            {
                result = MWEvent();
            }
            return result;
        }
        public event StageHandler LWEvent;
        public void RaiseLW(bool flag)
        {
            if (this.LWEvent != null)
            {
                this.LWEvent(flag);
            }
        }
        public event EqualizerItemHandler WWEvent;
        public void RaiseWW(EqualizerItem item, bool flag)
        {
            if (this.WWEvent != null)
            {
                this.WWEvent(item, flag);
            }
        }
        public event EffectSwitchHandler CWEvent;
        public void RaiseCW(EffectType effect, bool flag)
        {
            if (this.CWEvent != null)
            {
                this.CWEvent(effect, flag);
            }
        }
        public event IdleHandler NHEvent;
        public void RaiseNH()
        {
            if (this.NHEvent != null)
            {
                this.NHEvent();
            }
        }
        public event UpdateHandler EHEvent;
        public void RaiseEH()
        {
            if (this.EHEvent != null)
            {
                this.EHEvent();
            }
        }
        public event InfoProvider HHEvent;
        public HS RequestHH()
        {
            // Returns null with no subscriber, so callers need a null check as with RequestFL.
            HS result = null;
            if (this.HHEvent != null)
            {
                result = this.HHEvent();
            }
            return result;
        }
        public event MessageHandler RWEvent;
        public void RaiseRW(String text)
        {
            if (this.RWEvent != null)
            {
                this.RWEvent(text);
            }
        }
        public event FileCheckHandler YWEvent;
        /// <summary>
        /// The text is forwarded unchanged; false comes back both when no handler exists and when
        /// the handler answers false.
        /// </summary>
        public bool RequestYW(String text)
        {
            bool result = false;
            if (this.YWEvent != null)
            {
                result = this.YWEvent(text);
            }
            return result;
        }
        public event BoolQueryHandler SWEvent;
        public bool RequestSW()
        {
            bool result = false;
            // With several handlers only the last one's answer is returned.
            if (this.SWEvent != null)
            {
                result = this.SWEvent();
            }
            return result;
        }
        public event VolumeHandler PWEvent;
        public void RaisePW(double value)
        {
            if (this.PWEvent != null)
            {
                this.PWEvent(value);
            }
        }
        public event RefreshStateHandler KWEvent;
        public void RaiseKW()
        {
            if (this.KWEvent != null)
            {
                this.KWEvent();
            }
        }
        public event SignalHandler EWEvent;
        public void RaiseEW()
        {
            if (this.EWEvent != null)
            {
                this.EWEvent();
            }
        }
        public event ProcessHandler HWEvent;
        public void RaiseHW()
        {
            if (this.HWEvent != null)
            {
                this.HWEvent();
            }
        }
        public event PlayPositionHandler NWEvent;
        public void RaiseNW(long value)
        {
            if (this.NWEvent != null)
            {
                this.NWEvent(value);
            }
        }
        public event CallbackHandler FEEvent;
        public void RaiseFE()
        {
            if (this.FEEvent != null)
            {
                this.FEEvent();
            }
        }
        public event ThresholdHandler MHEvent;
        public void RaiseMH(int value)
        {
            // Each method from here on copies the event into a local first, so the test and the
            // call use the same delegate; if another thread removes the last handler between them,
            // the call still goes to the copy instead of to a null field.
            var handler = MHEvent;
            if (handler != null)
            {
                // Delegates cannot be changed after creation, so the copy is a snapshot: a handler
                // removed after it was taken can still be called once by this invocation.
                handler(value);
            }
        }
        public event ThresholdChangedHandler YHEvent;
        public void RaiseYH(int value)
        {
            var handler = YHEvent;
            if (handler != null)
            {
                handler(value);
            }
        }
        public event CancelHandler SHEvent;
        public void RaiseSH(bool flag)
        {
            var handler = SHEvent;
            if (handler != null)
            {
                handler(flag);
            }
        }
        public event FrequencyHandler PHEvent;
        public void RaisePH(bool flag, int value)
        {
            var handler = PHEvent;
            if (handler != null)
            {
                // flag and value are forwarded in that order, unchecked.
                handler(flag, value);
            }
        }
        public event SwitchHandler KHEvent;
        public void RaiseKH(bool flag)
        {
            var handler = KHEvent;
            if (handler != null)
            {
                handler(flag);
            }
        }
        public event PitchHandler LHEvent;
        public void RaiseLH(float value)
        {
            var handler = LHEvent;
            if (handler != null)
            {
                handler(value);
            }
        }
        public event FloatRequestHandler WHEvent;
        public float RequestWH()
        {
            // 1.0f, not 0, is returned when no handler is attached, and a caller cannot tell that
            // case from a handler that returned 1.0.
            float value = 1.0f;
            var handler = WHEvent;
            if (handler != null)
            {
                value = handler();
            }
            return value;
        }
        public event TimbreHandler CHEvent;
        public void RaiseCH(float value)
        {
            var handler = CHEvent;
            if (handler != null)
            {
                handler(value);
            }
        }
        public event FloatProvider RHEvent;
        public float RequestRH()
        {
            // Same 1.0f default as RequestWH; the snapshot copy below works the same way.
            float value = 1.0f;
            var handler = RHEvent;
            if (handler != null)
            {
                value = handler();
            }
            return value;
        }
        public event TimbreStrengthHandler THEvent;
        public void RaiseTH(float value)
        {
            var handler = THEvent;
            if (handler != null)
            {
                handler(value);
            }
        }
        public event FloatValueHandler BHEvent;
        public float RequestBH()
        {
            // Same 1.0f default; with several handlers the last one's float is returned.
            float value = 1.0f;
            var handler = BHEvent;
            if (handler != null)
            {
                value = handler();
            }
            return value;
        }
        public event SenderFlagHandler VHEvent;
        public bool RequestVH(object sender)
        {
            // false is the fallback; a handler answering false looks the same to the caller.
            bool result = false;
            var handler = VHEvent;
            if (handler != null)
            {
                result = handler(sender);
            }
            return result;
        }
        public event StringListStateHandler DHEvent;
        public List<string> RequestDH(object sender, bool flag)
        {
            // Without a handler the flag is ignored and a new empty list comes back, so each such
            // call yields a separate list instance that the caller may change freely.
            List<string> result = new List<string>();
            var handler = DHEvent;
            if (handler != null)
            {
                result = handler(sender, flag);
            }
            return result;
        }
        public event DeviceChangedHandler QHEvent;
        /// <summary>
        /// Three arguments go out in caller order; RaiseOH has the same shape but uses a separate
        /// event, so subscribing to one does not deliver calls made to the other.
        /// </summary>
        public void RaiseQH(object sender, string text, bool flag)
        {
            var handler = QHEvent;
            if (handler != null)
            {
                handler(sender, text, flag);
            }
        }
        public event SenderLabelHandler ZHEvent;
        public string RequestZH(object sender)
        {
            // string.Empty when nobody answers, never null in that case.
            string result = string.Empty;
            var handler = ZHEvent;
            if (handler != null)
            {
                result = handler(sender);
            }
            return result;
        }
        public event StringListRequestHandler UHEvent;
        public List<string> RequestUH(object sender, bool flag)
        {
            // Same fallback as RequestDH, a fresh empty list per call, but through its own event.
            List<string> result = new List<string>();
            var handler = UHEvent;
            if (handler != null)
            {
                result = handler(sender, flag);
            }
            return result;
        }
        public event DeviceHandler OHEvent;
        public void RaiseOH(object sender, string text, bool flag)
        {
            var handler = OHEvent;
            if (handler != null)
            {
                handler(sender, text, flag);
            }
        }
        public event SenderTextHandler IHEvent;
        public string RequestIH(object sender)
        {
            // Returns string.Empty with no subscriber; otherwise the handler's string is returned
            // unchanged, null included.
            string result = string.Empty;
            var handler = IHEvent;
            if (handler != null)
            {
                result = handler(sender);
            }
            return result;
        }
    }
}
