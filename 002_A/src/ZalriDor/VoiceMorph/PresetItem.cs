/*
 * Holds one voice preset: pitch and timbre values, an equalizer, optional translator clips and
 * their playback options, post effects, spectral curve points and voice metadata, and moves them
 * to and from XML by hand. Save writes the full Preset element that Load reads back. SaveForExport
 * writes a different layout: it adds gender, age and full clip strings, stores the spectral curve
 * as a base64 block of floats, and leaves out product ID, target file, localized names, flags and
 * draw mode. Load fills the fields in place and needs the Name, ID, ProductID, PitchShift, Timbre,
 * TimbreStrength, SampleFile and TargetFile elements; the other elements are optional, and a field
 * keeps its current value when its element is absent. The localized getters pick text by the
 * current UI language, and Clone returns a copy that shares every reference field except the clip
 * list.
 */
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph.PostFX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using static ZalriDor.Audio.VST;

namespace ZalriDor.VoiceMorph
{
    /// <summary>
    /// The XmlIgnore attributes below keep the voice metadata, trial flag, VST node and Loaded out
    /// of any XmlSerializer output. PresetID has only a getter, so XmlSerializer would skip it too.
    /// The Save and Load methods build and read their XML by hand and do not depend on these
    /// attributes.
    /// </summary>
    [Serializable()]
    public class PresetItem : IFavorites
    {
        private string _presetName;
        /// <summary>
        /// Keys are matched against the lowercased two-letter UI language, so they must be
        /// lowercase to be found. Save writes each entry as a NameX element with a Lang attribute,
        /// and Load adds them back with Dictionary.Add.
        /// </summary>
        private Dictionary<string, string> _localizedPresetNames = new Dictionary<string, string>();
        private string _presetDescription;
        /// <summary>
        /// Filled only through the LocalizedDescriptions property. None of the Save, SaveForExport
        /// or Load methods write or read this dictionary or the plain description.
        /// </summary>
        private Dictionary<string, string> _localizedDescriptions = new Dictionary<string, string>();
        private Guid _presetID;
        private int _productID;
        private string _sampleFile;
        private string _targetFile;
        private string _icon;
        private string _comments;
        private float _pitchShift;
        private float _timbre;
        private float _timbreStrength;
        private EqualizerItem _eq;
        private string _presetFile;
        private bool _noTimbreShift;
        private bool _noTimbreStrength;
        private bool _noPitchShift;
        private bool _relativeTimbreShift;
        /// <summary>
        /// A null list means the preset is not a translation preset. Any non-null list, even an
        /// empty one, makes TranslationPreset true and makes both save methods write a
        /// TranslatorClips block. Items are cast to string wherever the list is enumerated.
        /// </summary>
        private ArrayList _translatorClips;
        private bool _clipInSilence;
        private bool _clipAllowVoice;
        /// <summary>
        /// Kept at 100 when a loaded TranslatorClips block has no ReplacePercent child, or when
        /// there is no block at all.
        /// </summary>
        private int _clipPercentReplace = 100;
        private bool _clipMixVoice;
        private bool _clipOneShot;
        /// <summary>
        /// This default survives Load when the TimeSpace element is missing.
        /// </summary>
        private int _clipTimeSpace = 88200;
        private int _clipPostVoiceTime;
        private List<PostEffect> _effects;
        /// <summary>
        /// Defaults to true for both constructors. Load changes it only when a UseTDMode element is
        /// present.
        /// </summary>
        private bool _tdMode = true;
        /// <summary>
        /// Items must be SpectralPoint, because both save methods cast each item in their foreach
        /// loops. Save may replace the contents from the learning settings before it writes them.
        /// </summary>
        private ArrayList _spectralPoints = new ArrayList();
        private PostFX.DrawModeType _spectralDrawMode;

        public enum Gender { NotSet, Male, Female, Neutral }
        /// <summary>
        /// SaveForExport writes the enum name through ToString, so "Adult" is stored rather than
        /// 30.
        /// </summary>
        public enum Age { NotSet, Child=10, Teen=15, Adult=30, Senior=65 }
        /// <summary>
        /// Neither enum is read by Load, so these field defaults (Male, Adult) stay in place unless
        /// the properties are set.
        /// </summary>
        Gender _gender = Gender.Male;
        Age _age = Age.Adult;

        private Boolean _trialSkip = false;
        /// <summary>
        /// Set by Load to the last VST node under VSTData that has child nodes. It stays null when
        /// no such node exists.
        /// </summary>
        private XmlNode _vstInfo = null;

        /// <summary>
        /// Only the file path and Loaded are set. The name, equalizer and string fields stay null,
        /// so Save and SaveForExport fail on PresetName.ToString or _eq until Load or the setters
        /// fill them.
        /// </summary>
        public PresetItem(string presetFile)
        {
            _presetFile = presetFile;
            Loaded = true;
        }
        /// <summary>
        /// Sets every string field to empty and creates an equalizer, so Save can run on the result
        /// straight away. ParentID starts equal to the product ID.
        /// </summary>
        public PresetItem(string presetName, Guid presetID, int productID, string presetFile)
        {
            _presetFile = presetFile;
            _presetName = presetName;
            _presetID = presetID;
            _productID = productID;
            ParentID = _productID;
            _sampleFile = string.Empty;
            _targetFile = string.Empty;
            _icon = string.Empty;
            _comments = string.Empty;
            _pitchShift = 0.0f;
            _timbre = 0;
            _relativeTimbreShift = false;
            // The equalizer is named after the preset, so a preset called "Robot" gets "Robot_EQ".
            _eq = new EqualizerItem(presetName + "_EQ");
            _tdMode = true;
            _spectralDrawMode = DrawModeType.Linear;
            Loaded = true;
        }
        public string PresetName
        {
            get { return _presetName; }
            set { _presetName = value; }
        }
        public Dictionary<string, string> LocalizedPresetNames
        {
            get { return _localizedPresetNames; }
            set { _localizedPresetNames = value; }
        }
        public string Description
        {
            get { return _presetDescription; }
            set { _presetDescription = value; }
        }
        public Dictionary<string, string> LocalizedDescriptions
        {
            get { return _localizedDescriptions; }
            set { _localizedDescriptions = value; }
        }
        public Guid PresetID
        {
            get { return _presetID; }
        }
        /// <summary>
        /// The setter copies the value into ParentID only while ParentID is still 0. For example,
        /// ParentID 0 and ProductID set to 5 gives ParentID 5. Setting ProductID to 7 afterwards
        /// leaves ParentID at 5.
        /// </summary>
        public int ProductID
        {
            get { return _productID; }
            set
            {
                _productID = value;
                if (ParentID == 0)
                {
                    ParentID = _productID;
                }
            }
        }
        /// <summary>
        /// Both the full constructor and Load set this to the product ID unconditionally. Only the
        /// ProductID setter respects a value that is already set.
        /// </summary>
        public int ParentID { get; set; }
        public string SampleFile
        {
            get { return _sampleFile; }
            set { _sampleFile = value; }
        }
        public string TargetFile
        {
            get { return _targetFile; }
            set { _targetFile = value; }
        }
        public string Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
        public string Comments
        {
            get { return _comments; }
            set { _comments = value; }
        }
        public float PitchShift
        {
            get { return _pitchShift; }
            set { _pitchShift = value; }
        }
        public float Timbre
        {
            get { return _timbre; }
            set { _timbre = value; }
        }
        public float TimbreStrength
        {
            get { return _timbreStrength; }
            set { _timbreStrength = value; }
        }
        public EqualizerItem EQ
        {
            get { return _eq; }
            set { _eq = value; }
        }

        /// <summary>
        /// Reads and writes the same equalizer field as EQ, so the two properties are
        /// interchangeable.
        /// </summary>
        public EqualizerItem EQPre
        {
            get { return _eq; }
            set { _eq = value; }
        }
        public bool NoTimbreShift
        {
            get { return _noTimbreShift; }
            set { _noTimbreShift = value; }
        }
        public bool NoTimbreStrength
        {
            get { return _noTimbreStrength; }
            set { _noTimbreStrength = value; }
        }
        public bool NoPitchShift
        {
            get { return _noPitchShift; }
            set { _noPitchShift = value; }
        }
        public bool RelativeTimbreShift
        {
            get { return _relativeTimbreShift; }
            set { _relativeTimbreShift = value; }
        }

        public string PresetFile
        {
            get { return _presetFile; }
            set { _presetFile = value; }
        }
        /// <summary>
        /// True for any non-null clip list, including one with no entries.
        /// </summary>
        public bool TranslationPreset
        {
            get
            {
                return _translatorClips != null;
            }
        }
        public ArrayList TranslationClips
        {
            get { return _translatorClips; }
            set { _translatorClips = value; }
        }
        public bool ClipInSilence
        {
            get { return _clipInSilence; }
            set { _clipInSilence = value; }
        }
        public bool ClipAllowVoice
        {
            get { return _clipAllowVoice; }
            set { _clipAllowVoice = value; }
        }
        public int ClipReplacePercent
        {
            get { return _clipPercentReplace; }
            set { _clipPercentReplace = value; }
        }
        public bool ClipMixVoice
        {
            get { return _clipMixVoice; }
            set { _clipMixVoice = value; }
        }
        public bool ClipOneShot
        {
            get { return _clipOneShot; }
            set { _clipOneShot = value; }
        }
        public int ClipTimeSpace
        {
            get { return _clipTimeSpace; }
            set { _clipTimeSpace = value; }
        }
        public int ClipPostVoiceTime
        {
            get { return _clipPostVoiceTime; }
            set { _clipPostVoiceTime = value; }
        }
        public List<PostEffect> Effects
        {
            get { return _effects; }
            set { _effects = value; }
        }
        public bool TDMode
        {
            get { return _tdMode; }
            set { _tdMode = value; }
        }
        /// <summary>
        /// Replacing the list swaps the instance that Save clears and refills from the learning
        /// settings.
        /// </summary>
        public ArrayList SpectralPoints
        {
            get { return _spectralPoints; }
            set { _spectralPoints = value; }
        }
        public PostFX.DrawModeType SpectralDrawMode
        {
            get { return _spectralDrawMode; }
            set { _spectralDrawMode = value; }
        }
        [XmlIgnore]
        public Gender VoiceGender { get => _gender; set => _gender = value; }
        [XmlIgnore]
        public Age VoiceAge { get => _age; set => _age = value; }
        [XmlIgnore]
        public Boolean TrialSkip { get => _trialSkip; set => _trialSkip = value; }
        [XmlIgnore]
        public XmlNode VSTInfo { get => _vstInfo; set => _vstInfo = value; }

        /// <summary>
        /// MemberwiseClone copies field references, so the localized dictionaries, equalizer,
        /// effects list, spectral points and VST node are shared with the original. Changes made to
        /// them through either object show in both. Only the clip list gets a fresh ArrayList,
        /// holding the same strings.
        /// </summary>
        public PresetItem Clone()
        {
            PresetItem copy = (PresetItem)this.MemberwiseClone();
            if (_translatorClips != null)
            {
                ArrayList clips = new ArrayList();
                // Each item is cast to string, so a non-string entry throws InvalidCastException
                // here.
                foreach (string clip in _translatorClips)
                {
                    clips.Add(clip);
                }
                copy.TranslationClips = clips;
            }

            return copy;
        }
        public override string ToString()
        {
            return GetLocalizedName();
        }
        /// <summary>
        /// Falls back to the base name when no entry matches. For example, with UI culture fr-FR
        /// the key "fr" is looked up, and a dictionary holding only "de" returns _presetName.
        /// </summary>
        public string GetLocalizedName()
        {
            string name = _presetName;
            // TwoLetterISOLanguageName gives "de" for de-DE. ToLower makes the lookup ignore the
            // culture's casing, but stored keys must already be lowercase.
            string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
            if (_localizedPresetNames.ContainsKey(language))
            {
                name = _localizedPresetNames[language];
            }
            return name;
        }
        /// <summary>
        /// Uses the same language lookup as GetLocalizedName. It falls back to Description, which
        /// may be null because neither constructor sets it.
        /// </summary>
        public string GetLocalizedDescription()
        {
            string description = Description;
            string language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
            if (_localizedDescriptions.ContainsKey(language))
            {
                description = _localizedDescriptions[language];
            }
            return description;
        }
        /// <summary>
        /// Returns the same Guid as PresetID.
        /// </summary>
        public Guid GetObjectID()
        {
            return _presetID;
        }
        /// <summary>
        /// Both constructors set this to true.
        /// </summary>
        [XmlIgnore]
        public bool Loaded { get; set; }
        #region Save/Load
        /// <summary>
        /// Appends one Preset element to parent. Each child is followed by a newline whitespace
        /// node so the saved file is readable. Element order does not matter to Load, which finds
        /// each child by name.
        /// </summary>
        public void Save(XmlDocument doc, XmlNode parent)

        {

            // The same provider is used to parse these numbers in Load, so the decimal separator
            // written here is the one Load expects.
            IFormatProvider provider = PostEffect.CultureCache.GetCulture();



            XmlNode preset = doc.CreateElement("Preset");
            XmlNode element = doc.CreateElement("ID");
            element.InnerText = PresetID.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("Name");
            // Throws NullReferenceException when the name is null, which happens after the
            // path-only constructor if no name has been set.
            element.InnerText = PresetName.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));

            // The NameX elements are appended back to back, with no whitespace nodes between them.
            foreach (var lname in _localizedPresetNames)
            {
                element = doc.CreateElement("NameX");
                var lang = doc.CreateAttribute("Lang");
                lang.Value = lname.Key;
                element.Attributes.Append(lang);
                element.InnerText = lname.Value;



                preset.AppendChild(element);
            }

            element = doc.CreateElement("ProductID");
            element.InnerText = ProductID.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("PitchShift");
            element.InnerText = PitchShift.ToString(provider);
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("Timbre");
            element.InnerText = Timbre.ToString(provider);
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("TimbreStrength");
            element.InnerText = TimbreStrength.ToString(provider);
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("SampleFile");
            // SampleFile and TargetFile must be non-null here. Load reads both back as required
            // elements.
            element.InnerText = SampleFile.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("TargetFile");
            element.InnerText = TargetFile.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            // Only a null icon is skipped. An empty string still writes an empty Icon element, and
            // Load turns a missing Icon into an empty string anyway.
            if (Icon != null)
            {
                element = doc.CreateElement("Icon");
                element.InnerText = Icon.ToString();
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }
            if (Comments != null)
            {
                element = doc.CreateElement("Comments");
                element.InnerText = Comments;
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }

            // The block is written only when at least one flag is true. When it is absent, Load
            // leaves all four flags at their current values. Booleans are written as "True" or
            // "False", which bool.Parse accepts.
            if (_noTimbreShift || _noTimbreStrength || _noPitchShift || _relativeTimbreShift)
            {
                element = doc.CreateElement("OtherFlags");
                XmlNode flag = doc.CreateElement("NoTimbreShift");
                flag.InnerText = _noTimbreShift.ToString();
                element.AppendChild(flag);
                flag = doc.CreateElement("NoTimbreStrength");
                flag.InnerText = _noTimbreStrength.ToString();
                element.AppendChild(flag);
                flag = doc.CreateElement("NoPitchShift");
                flag.InnerText = _noPitchShift.ToString();
                element.AppendChild(flag);
                flag = doc.CreateElement("RelativeTimbreShift");
                flag.InnerText = _relativeTimbreShift.ToString();
                element.AppendChild(flag);
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }

            // Load reads the equalizer back from an Equalizer element through
            // EqualizerItem.ReadXml.
            _eq.WriteXml(doc, preset);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));

            if (_translatorClips != null)
            {
                XmlNode setting;
                element = doc.CreateElement("TranslatorClips");
                // Only the file name part of each clip is stored, so "clips/hello.wav" becomes
                // "hello.wav", and Load restores just that name.
                foreach (string clip in _translatorClips)
                {
                    setting = doc.CreateElement("Clip");
                    FileInfo clipFile = new FileInfo(clip);
                    setting.InnerText = clipFile.Name;
                    element.AppendChild(setting);
                }
                setting = doc.CreateElement("GuardSilence");
                setting.InnerText = _clipInSilence.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("AllowVoice");
                setting.InnerText = _clipAllowVoice.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("ReplacePercent");
                setting.InnerText = _clipPercentReplace.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("MixVoice");
                setting.InnerText = _clipMixVoice.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("OneShot");
                setting.InnerText = _clipOneShot.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("TimeSpace");
                setting.InnerText = _clipTimeSpace.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("PostVoiceTime");
                setting.InnerText = _clipPostVoiceTime.ToString();
                element.AppendChild(setting);
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }

            if (_effects != null)
            {
                // The whitespace node goes before the first effect and after every effect. Two
                // effects give: newline, effect, newline, effect, newline.
                bool first = true;
                element = doc.CreateElement("Effects");
                foreach (PostEffect effect in _effects)
                {
                    XmlNode effectNode = doc.CreateElement("Effect");
                    effect.WriteXml(doc, effectNode);
                    if (first)
                    {
                        element.AppendChild(doc.CreateWhitespace(Environment.NewLine));
                    }
                    element.AppendChild(effectNode);
                    element.AppendChild(doc.CreateWhitespace(Environment.NewLine));
                    first = false;
                }
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }
            element = doc.CreateElement("UseTDMode");
            element.InnerText = _tdMode.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));

            // When the learning settings return an item for this preset, its points replace
            // _spectralPoints in place before writing. Saving therefore also changes this object's
            // state.
            LearningItem learningItem = A.LearningSettings.Instance.GetLearningItem(this);
            if (learningItem != null)
            {
                _spectralPoints.Clear();
                _spectralPoints.AddRange(learningItem.SpectralPoints);
            }
            // No Visual element is written when there are no points, and Load then keeps whatever
            // points it already had.
            if (_spectralPoints.Count > 0)
            {
                element = doc.CreateElement("Visual");
                foreach (SpectralPoint point in _spectralPoints)
                {
                    point.Save(doc, element);
                }
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }

            element = doc.CreateElement("VisualDrawMode");
            // Written as the enum name, which Load turns back into the value with Enum.Parse.
            element.InnerText = _spectralDrawMode.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));

            // The VSTData content comes from VSTFXoperations.WriteXML, not from _vstInfo.
            element = doc.CreateElement("VSTData");
            VSTFXoperations.WriteXML(doc, element);
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            parent.AppendChild(preset);
            parent.AppendChild(doc.CreateWhitespace(Environment.NewLine));
        }

        /// <summary>
        /// Writes an export layout that differs from Save. It adds Gender and Age, stores full clip
        /// strings and a sampled curve, and omits NameX, ProductID, TargetFile, OtherFlags and
        /// VisualDrawMode. Load needs ProductID and TargetFile and reads Visual only through Point
        /// children, so this output is not a round trip through Load.
        /// </summary>
        public void SaveForExport(XmlDocument doc, XmlNode parent)

        {

            IFormatProvider provider = PostEffect.CultureCache.GetCulture();



            XmlNode preset = doc.CreateElement("Preset");
            XmlNode element = doc.CreateElement("ID");
            element.InnerText = PresetID.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("Name");
            element.InnerText = PresetName.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("PitchShift");
            element.InnerText = PitchShift.ToString(provider);
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("Timbre");
            element.InnerText = Timbre.ToString(provider);
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("TimbreStrength");
            element.InnerText = TimbreStrength.ToString(provider);
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("SampleFile");
            element.InnerText = SampleFile.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            if (Icon != null)
            {
                element = doc.CreateElement("Icon");
                element.InnerText = Icon.ToString();
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }
            if (Comments != null)
            {
                element = doc.CreateElement("Comments");
                element.InnerText = Comments;
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }
            element = doc.CreateElement("UseTDMode");
            element.InnerText = _tdMode.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("Gender");
            element.InnerText = _gender.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            element = doc.CreateElement("Age");
            element.InnerText = _age.ToString();
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            _eq.WriteXml(doc, preset);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));

            if (_translatorClips != null)
            {
                XmlNode clipNode, setting;
                element = doc.CreateElement("TranslatorClips");
                foreach (string clip in _translatorClips)
                {
                    clipNode = doc.CreateElement("Clip");
                    // The full stored string is written, not just the file name as in Save.
                    clipNode.InnerText = clip;
                    element.AppendChild(clipNode);
                }
                setting = doc.CreateElement("GuardSilence");
                setting.InnerText = _clipInSilence.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("AllowVoice");
                setting.InnerText = _clipAllowVoice.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("ReplacePercent");
                setting.InnerText = _clipPercentReplace.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("MixVoice");
                setting.InnerText = _clipMixVoice.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("OneShot");
                setting.InnerText = _clipOneShot.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("TimeSpace");
                setting.InnerText = _clipTimeSpace.ToString();
                element.AppendChild(setting);
                setting = doc.CreateElement("PostVoiceTime");
                setting.InnerText = _clipPostVoiceTime.ToString();
                element.AppendChild(setting);
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }

            if (_effects != null)
            {
                bool first = true;
                element = doc.CreateElement("Effects");
                foreach (PostEffect effect in _effects)
                {
                    XmlNode effectNode = doc.CreateElement("Effect");
                    effect.WriteXml(doc, effectNode);
                    if (first)
                    {
                        element.AppendChild(doc.CreateWhitespace(Environment.NewLine));
                    }
                    element.AppendChild(effectNode);
                    element.AppendChild(doc.CreateWhitespace(Environment.NewLine));
                    first = false;
                }
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }

            // The points are fed through A.SpectralEnvelope with this preset's draw mode. After
            // Update, the float array from its Values is stored instead of the points themselves.
            // The points are not copied, so the same SpectralPoint objects are shared with the
            // curve.
            A.SpectralEnvelope curve = new A.SpectralEnvelope();
            curve.Reset();
            curve.DrawMode = SpectralDrawMode;
            foreach (SpectralPoint point in SpectralPoints)
            {
                curve.SpectralPoints.Add(point);
            }
            curve.Update();
            float[] values = curve.Values;
            if (values.Length != 0)
            {
                element = doc.CreateElement("Visual");
                // Each float takes four bytes from BitConverter in the machine's byte order. Two
                // values give 8 bytes: value i fills bytes i*4 to i*4+3, so on a little-endian
                // machine 1.0f becomes 00 00 80 3F.
                byte[] data = new byte[values.Length * 4];
                for (int i = 0; i < values.Length; i++)
                {
                    byte[] valueBytes = BitConverter.GetBytes(values[i]);
                    for (int j = 0; j < valueBytes.Length; j++)
                    {
                        data[i * 4 + j] = valueBytes[j];
                    }
                }
                // An empty Values array writes no Visual element at all.
                element.InnerText = Convert.ToBase64String(data);
                preset.AppendChild(element);
                preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            }

            element = doc.CreateElement("VSTData");
            VSTFXoperations.WriteXML(doc, element);
            preset.AppendChild(element);
            preset.AppendChild(doc.CreateWhitespace(Environment.NewLine));
            parent.AppendChild(preset);
            parent.AppendChild(doc.CreateWhitespace(Environment.NewLine));
        }

        /// <summary>
        /// Reads into the existing object rather than into a fresh one. Missing required elements
        /// throw NullReferenceException, and bad numbers, Guids or booleans throw format
        /// exceptions. Optional fields keep their earlier values when their elements are absent.
        /// </summary>
        public void Load(XmlNode node)

        {
            IFormatProvider provider = PostEffect.CultureCache.GetCulture();

            XmlNode element = node.SelectSingleNode("Name");
            // Name is required. SelectSingleNode returns null when it is missing, and reading
            // InnerText then throws.
            _presetName = element.InnerText;

            foreach (XmlNode nameNode in node.SelectNodes("NameX"))
            {
                var att = nameNode.Attributes["Lang"];
                if (att != null)
                {
                    string key = att.Value;
                    string lname = nameNode.InnerText;
                    // Dictionary.Add throws ArgumentException on a duplicate Lang value, including
                    // a key left over from an earlier Load into this same object.
                    _localizedPresetNames.Add(key, lname);
                }
            }

            element = node.SelectSingleNode("ID");
            string idText = element.InnerText;
            // The Guid constructor accepts the forms Guid.ToString produces, so the ID that Save
            // writes parses back to the same value.
            _presetID = new Guid(idText);
            element = node.SelectSingleNode("ProductID");
            string productText = element.InnerText;
            _productID = int.Parse(productText);
            // Overwrites any earlier ParentID, unlike the ProductID setter.
            ParentID = _productID;
            element = node.SelectSingleNode("PitchShift");
            string pitchText = element.InnerText;
            // Parsed with the same culture provider that Save formats with.
            _pitchShift = float.Parse(pitchText, provider);
            element = node.SelectSingleNode("Timbre");
            string timbreText = element.InnerText;
            _timbre = float.Parse(timbreText, provider);
            element = node.SelectSingleNode("TimbreStrength");
            string strengthText = element.InnerText;
            _timbreStrength = float.Parse(strengthText, provider);
            element = node.SelectSingleNode("SampleFile");
            SampleFile = element.InnerText;
            element = node.SelectSingleNode("TargetFile");
            TargetFile = element.InnerText;
            element = node.SelectSingleNode("Icon");
            if (element != null)
            {
                Icon = element.InnerText;
            }
            else
            {
                Icon = string.Empty;
            }
            // When Comments is missing, the previous value stays, which is an empty string for the
            // full constructor and null for the path-only one.
            element = node.SelectSingleNode("Comments");
            if (element != null)
            {
                Comments = element.InnerText;
            }
            element = node.SelectSingleNode("Equalizer");
            // A new equalizer replaces whatever EQ held before, including one created by the
            // constructor.
            EQ = new EqualizerItem();
            EQ.ReadXml(element);
            // Each flag is read only when its own child element exists.
            element = node.SelectSingleNode("OtherFlags");
            if (element != null)
            {
                XmlNode flag = element.SelectSingleNode("NoTimbreShift");
                if (flag != null)
                {
                    _noTimbreShift = bool.Parse(flag.InnerText);
                }
                flag = element.SelectSingleNode("NoTimbreStrength");
                if (flag != null)
                {
                    _noTimbreStrength = bool.Parse(flag.InnerText);
                }
                flag = element.SelectSingleNode("NoPitchShift");
                if (flag != null)
                {
                    _noPitchShift = bool.Parse(flag.InnerText);
                }
                flag = element.SelectSingleNode("RelativeTimbreShift");
                if (flag != null)
                {
                    _relativeTimbreShift = bool.Parse(flag.InnerText);
                }
            }
            element = node.SelectSingleNode("TranslatorClips");
            if (element != null)
            {
                // The list is created even when the block has no Clip children, which makes
                // TranslationPreset true with zero clips.
                XmlNodeList clipNodes = element.SelectNodes("Clip");
                if (clipNodes != null)
                {
                    _translatorClips = new ArrayList();
                    foreach (XmlNode clipNode in clipNodes)
                    {
                        _translatorClips.Add(clipNode.InnerText);
                    }
                }
                XmlNode setting = element.SelectSingleNode("GuardSilence");
                if (setting != null)
                {
                    _clipInSilence = bool.Parse(setting.InnerText);
                }
                setting = element.SelectSingleNode("AllowVoice");
                if (setting != null)
                {
                    _clipAllowVoice = bool.Parse(setting.InnerText);
                }
                setting = element.SelectSingleNode("ReplacePercent");
                if (setting != null)
                {
                    _clipPercentReplace = int.Parse(setting.InnerText);
                }
                setting = element.SelectSingleNode("MixVoice");
                if (setting != null)
                {
                    _clipMixVoice = bool.Parse(setting.InnerText);
                }
                setting = element.SelectSingleNode("OneShot");
                if (setting != null)
                {
                    _clipOneShot = bool.Parse(setting.InnerText);
                }
                setting = element.SelectSingleNode("TimeSpace");
                if (setting != null)
                {
                    _clipTimeSpace = int.Parse(setting.InnerText);
                }
                setting = element.SelectSingleNode("PostVoiceTime");
                if (setting != null)
                {
                    _clipPostVoiceTime = int.Parse(setting.InnerText);
                }

            }
            element = node.SelectSingleNode("Effects");
            if (element != null)
            {
                XmlNodeList effectNodes = element.SelectNodes("Effect");
                if (effectNodes != null)
                {
                    _effects = new List<PostEffect>();
                    foreach (XmlNode effectNode in effectNodes)
                    {
                        // Each effect is created with EffectType.PitchShift and then filled by
                        // ReadXml from its node. The list is replaced, not appended to.
                        PostEffect effect = new PostEffect(EffectType.PitchShift);
                        effect.ReadXml(effectNode);
                        _effects.Add(effect);
                    }
                }
            }
            element = node.SelectSingleNode("UseTDMode");
            if (element != null)
            {
                TDMode = bool.Parse(element.InnerText);
            }

            element = node.SelectSingleNode("Visual");
            if (element != null)
            {
                XmlNodeList pointNodes = element.SelectNodes("Point");
                if (pointNodes != null)
                {
                    // Clears only when a Visual element exists. The base64 Visual written by
                    // SaveForExport has no Point children, so loading it leaves an empty point
                    // list.
                    _spectralPoints.Clear();
                    foreach (XmlNode pointNode in pointNodes)
                    {
                        SpectralPoint point = new SpectralPoint();
                        point.Load(pointNode);
                        _spectralPoints.Add(point);
                    }
                }
            }

            
            element = node.SelectSingleNode("VSTData");
            if (element != null)
            {
                XmlNodeList nodes = element.SelectNodes("VST");
                // The last VST node with children wins, and empty VST nodes are skipped.
                foreach (XmlNode vstNode in nodes)
                {
                    if (vstNode.ChildNodes.Count > 0)
                    {
                        _vstInfo = vstNode;
                    }
                }
            }

            element = node.SelectSingleNode("VisualDrawMode");
            if (element != null)
            {
                // Enum.Parse is case-sensitive here and throws ArgumentException on a name that
                // DrawModeType does not define.
                SpectralDrawMode = (PostFX.DrawModeType)Enum.Parse(typeof(PostFX.DrawModeType), element.InnerText);
            }
        }
        #endregion
    }
}
