/*
 * Keeps one after-effect's settings in ten private fields behind plain properties, and moves them
 * in and out of XML. WriteXml appends one child element per setting under a caller-supplied
 * parent. ReadXml looks the same element names up again under a parent node, so the two methods
 * must keep matching names. Both format numbers through the single culture that CultureCache
 * builds once and hands out, so a preset written on one machine parses the same way on another.
 * Clone and Equals work field by field.
 */
using System;
using System.Xml;
using System.Globalization;

namespace ZalriDor.MorphGlue
{
    /// <summary>
    /// Marked serializable so the runtime's serializers can store instances; they take all ten
    /// fields, the on flag included.
    /// </summary>
    [Serializable]
    public class PostEffect
    {
        /// <summary>
        /// Backing fields for the properties below. No property checks or clamps its value, so any
        /// float, including a negative one or NaN, is stored as given.
        /// </summary>
        EffectType m_type;
        float m_mix;
        float m_delay;
        float m_decay;
        float m_reverbfactor;
        float m_wetlevel;
        float m_drylevel;
        float m_distortionlevel;
        bool m_playback;
        bool m_on;

        public EffectType EffectsType
        {
            get { return m_type; }
            set { m_type = value; }
        }
        
        public float Mix
        {
            get { return m_mix; }
            set { m_mix = value; }
        }

        public float DelayTime
        {
            get { return m_delay; }
            set { m_delay = value; }
        }
        
        public float DecayTime
        {
            get { return m_decay; }
            set { m_decay = value; }
        }

        public float ReverbFactor
        {
            get { return m_reverbfactor; }
            set { m_reverbfactor = value; }
        }

        public float WetLevel
        {
            get { return m_wetlevel; }
            set { m_wetlevel = value; }
        }

        public float DryLevel
        {
            get { return m_drylevel; }
            set { m_drylevel = value; }
        }

        public float DistortionLevel
        {
            get { return m_distortionlevel; }
            set { m_distortionlevel = value; }
        }

        public bool PlayBackground
        {
            get { return m_playback; }
            set { m_playback = value; }
        }

        public bool On
        {
            get { return m_on; }
            set { m_on = value; }
        }

        #region Constructors
        
        /// <summary>
        /// Defaults are no effect type and a full mix of 1.0. Every time and level is zero, and
        /// background playback and the on flag are both off.
        /// </summary>
        public PostEffect()
        {
            m_type = EffectType.No;
            m_mix = 1.0F;
            m_delay = 0.0F;
            m_decay = 0.0F;
            m_reverbfactor = 0.0F;
            m_wetlevel = 0.0F;
            m_drylevel = 0.0F;
            m_distortionlevel = 0.0f;
            m_playback = false;
            m_on = false;
        }

        /// <summary>
        /// Same defaults as the parameterless constructor, except that the effect type comes from
        /// the caller; Clone relies on this to set the type first.
        /// </summary>
        public PostEffect(EffectType type)
        {
            m_type = type;
            m_mix = 1.0F;
            m_delay = 0.0F;
            m_decay = 0.0F;
            m_reverbfactor = 0.0F;
            m_wetlevel = 0.0F;
            m_drylevel = 0.0F;
            m_distortionlevel = 0.0f;
            m_playback = false;
            m_on = false;
        }

        #endregion

        /// <summary>
        /// Creates a new instance with the same type, then copies the other nine values through the
        /// property setters. The copy shares no state with the original, so later edits to one
        /// leave the other unchanged.
        /// </summary>
        public PostEffect Clone()
        {
            PostEffect clone = new PostEffect(this.m_type);

            clone.DecayTime = this.m_decay;
            clone.DelayTime = this.m_delay;
            clone.DistortionLevel = this.m_distortionlevel;
            clone.DryLevel = this.m_drylevel;
            clone.Mix = this.m_mix;
            clone.ReverbFactor = this.m_reverbfactor;
            clone.WetLevel = this.m_wetlevel;
            clone.PlayBackground = this.m_playback;
            clone.On = this.m_on;

            return clone;
        }

        public void WriteXml(XmlDocument document, XmlNode parentNode) 
        {
            // Every number below is formatted with this shared culture, so the decimal separator
            // is always a dot; for example 0.75F is written as "0.75" even where the machine's own
            // culture uses a comma.
            IFormatProvider guildInvariantCulture = CultureCache.GetCulture();

            XmlNode effectTypeNode = document.CreateElement("EffectType");
            // The enum is written by its name, which ReadXml parses back.
            effectTypeNode.InnerText = this.m_type.ToString();
            parentNode.AppendChild(effectTypeNode);

            XmlNode effectDelayNode = document.CreateElement("EffectDelay");
            effectDelayNode.InnerText = m_delay.ToString(guildInvariantCulture);
            parentNode.AppendChild(effectDelayNode);

            XmlNode effectDecayNode = document.CreateElement("EffectDecay");
            effectDecayNode.InnerText = this.m_decay.ToString(guildInvariantCulture);
            parentNode.AppendChild(effectDecayNode);

            XmlNode effectMixNode = document.CreateElement("EffectMix");
            effectMixNode.InnerText = this.m_mix.ToString(guildInvariantCulture);
            parentNode.AppendChild(effectMixNode);

            XmlNode effectDryLevelNode = document.CreateElement("EffectDryLevel");
            effectDryLevelNode.InnerText = this.m_drylevel.ToString(guildInvariantCulture);
            parentNode.AppendChild(effectDryLevelNode);

            XmlNode effectWetLevelNode = document.CreateElement("EffectWetLevel");
            effectWetLevelNode.InnerText = this.m_wetlevel.ToString(guildInvariantCulture);
            parentNode.AppendChild(effectWetLevelNode);

            XmlNode effectReverbFactorNode = document.CreateElement("EffectReverbFactor");
            effectReverbFactorNode.InnerText = this.m_reverbfactor.ToString(guildInvariantCulture);
            parentNode.AppendChild(effectReverbFactorNode);

            XmlNode effectDistortionNode = document.CreateElement("EffectDistortion");
            effectDistortionNode.InnerText = this.m_distortionlevel.ToString(guildInvariantCulture);
            parentNode.AppendChild(effectDistortionNode);

            XmlNode effectPlaybackNode = document.CreateElement("PlayBackground");
            // Writes "True" or "False". The on flag gets no element, so a saved preset does not
            // carry it.
            effectPlaybackNode.InnerText = this.m_playback.ToString(guildInvariantCulture);
            parentNode.AppendChild(effectPlaybackNode);
        }

        /// <summary>
        /// Expects the element names WriteXml produces directly under parentNode, since
        /// SelectSingleNode is given bare names. The order of those elements does not matter.
        /// </summary>
        public void ReadXml(XmlNode parentNode) 
        {
            IFormatProvider guildInvariantCulture = CultureCache.GetCulture();
            
            XmlNode effectTypeNode = parentNode.SelectSingleNode("EffectType");
            // Parsing ignores case, so "no" and "No" give the same value. A missing node throws
            // when InnerText is read, and an unknown name makes Enum.Parse throw.
            this.m_type = (EffectType)Enum.Parse(typeof(EffectType), effectTypeNode.InnerText, true);

            XmlNode effectDelayNode = parentNode.SelectSingleNode("EffectDelay");
            // The elements from EffectDelay to EffectDistortion are required. If one is missing or
            // its text is not a number, the method throws; fields read before it keep their new
            // values and the rest keep their old ones.
            this.m_delay = Single.Parse(effectDelayNode.InnerText, guildInvariantCulture);

            XmlNode effectDecayNode = parentNode.SelectSingleNode("EffectDecay");
            this.m_decay = Single.Parse(effectDecayNode.InnerText, guildInvariantCulture);

            XmlNode effectMixNode = parentNode.SelectSingleNode("EffectMix");
            this.m_mix = Single.Parse(effectMixNode.InnerText, guildInvariantCulture);

            XmlNode effectDryLevelNode = parentNode.SelectSingleNode("EffectDryLevel");
            this.m_drylevel = Single.Parse(effectDryLevelNode.InnerText, guildInvariantCulture);

            XmlNode effectWetLevelNode = parentNode.SelectSingleNode("EffectWetLevel");
            this.m_wetlevel = Single.Parse(effectWetLevelNode.InnerText, guildInvariantCulture);

            XmlNode effectReverbFactorNode = parentNode.SelectSingleNode("EffectReverbFactor");
            this.m_reverbfactor = Single.Parse(effectReverbFactorNode.InnerText, guildInvariantCulture);

            XmlNode effectDistortionNode = parentNode.SelectSingleNode("EffectDistortion");
            this.m_distortionlevel = Single.Parse(effectDistortionNode.InnerText, guildInvariantCulture);

            // PlayBackground is optional, so presets without it still load. When the element is
            // absent, or its text is not a boolean, the catch swallows the error and the current
            // value stays. The on flag is never read here.
            try 
            {
                XmlNode effectPlaybackNode = parentNode.SelectSingleNode("PlayBackground");
                if (effectPlaybackNode != null) 
                {
                    this.m_playback = bool.Parse(effectPlaybackNode.InnerText);  
                }
            } 
            catch { }
        }

        #region Overrides
        public override bool Equals(object obj)
        {
            // Every check runs even after a mismatch. The result is true only if the type, mix,
            // delay, decay, reverb factor, wet level, dry level, distortion and background
            // playback all match. Floats are compared exactly, so 0.1F and 0.1000001F count as
            // different. The on flag is not compared.
            bool isSame = true;
            PostEffect inputEffect = obj as PostEffect;
            if (inputEffect == null)
                return false;
            if (m_type != inputEffect.EffectsType)
                isSame = false;
            if (m_mix != inputEffect.Mix)
                isSame = false;
            if (m_delay != inputEffect.DelayTime)
                isSame = false;
            if (m_decay != inputEffect.DecayTime)
                isSame = false;
            if (m_reverbfactor != inputEffect.ReverbFactor)
                isSame = false;
            if (m_wetlevel != inputEffect.WetLevel)
                isSame = false;
            if (m_drylevel != inputEffect.DryLevel)
                isSame = false;
            if (m_distortionlevel != inputEffect.DistortionLevel)
                isSame = false;
            if (m_playback != inputEffect.PlayBackground)
                isSame = false;

            return isSame;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + m_type.GetHashCode();
                hash = hash * 31 + FloatHash(m_mix);
                hash = hash * 31 + FloatHash(m_delay);
                hash = hash * 31 + FloatHash(m_decay);
                hash = hash * 31 + FloatHash(m_reverbfactor);
                hash = hash * 31 + FloatHash(m_wetlevel);
                hash = hash * 31 + FloatHash(m_drylevel);
                hash = hash * 31 + FloatHash(m_distortionlevel);
                hash = hash * 31 + m_playback.GetHashCode();
                return hash;
            }
        }

        // 0.0F and -0.0F compare equal, so both must give the same hash.
        private static int FloatHash(float value)
        {
            return value == 0.0F ? 0 : value.GetHashCode();
        }
        #endregion

        /// <summary>
        /// Hands out one lazily built culture shared by WriteXml and ReadXml. The protected
        /// constructor stops direct creation while still allowing subclasses.
        /// </summary>
        public class CultureCache
        {
            static CultureInfo guildInvariantCulture;

            protected CultureCache()
            {
            }

            public static CultureInfo GetCulture()
            {
                // The culture is built on the first call only. Every later call returns the same
                // instance, so the settings below are applied once and are seen by all callers.
                if (guildInvariantCulture == null) {
                    guildInvariantCulture = new CultureInfo("en-us");

                    // The date and time patterns are pinned the same way; nothing in this class
                    // formats dates with them.
                    guildInvariantCulture.DateTimeFormat.DateSeparator = "/";
                    guildInvariantCulture.DateTimeFormat.TimeSeparator = ":";
                    guildInvariantCulture.DateTimeFormat.PMDesignator = "PM";
                    guildInvariantCulture.DateTimeFormat.AMDesignator = "AM";
                    guildInvariantCulture.DateTimeFormat.ShortDatePattern = "M/d/yyyy";
                    guildInvariantCulture.DateTimeFormat.LongTimePattern = "h:mm:ss tt";

                    // These overrides pin the number symbols even if the machine's user settings
                    // for en-us differ, so -0.5F is written "-0.5". NumberDecimalDigits only
                    // affects the N format. The default formatting used by WriteXml still writes
                    // every significant digit, for example 0.125F as "0.125".
                    guildInvariantCulture.NumberFormat.NegativeSign = "-";
                    guildInvariantCulture.NumberFormat.NumberDecimalSeparator = ".";
                    guildInvariantCulture.NumberFormat.NumberGroupSeparator = ",";
                    guildInvariantCulture.NumberFormat.NumberNegativePattern = 1;
                    guildInvariantCulture.NumberFormat.PositiveSign = "+";
                    guildInvariantCulture.NumberFormat.NumberDecimalDigits = 2;
                }

                return guildInvariantCulture;
            }
        }
    }
}
