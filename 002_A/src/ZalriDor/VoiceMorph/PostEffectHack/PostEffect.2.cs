/*
 * Holds one post-processing effect's settings (type, mix, delay, decay, reverb, wet and dry
 * levels, distortion, and background and on flags) as a serializable value object. CopyTo and
 * CopyFrom move every setting to and from the matching ZalriDor.MorphGlue.PostEffect, Clone makes
 * an independent copy, and Equals compares settings field by field.
 */
using System;
using ZalriDor.MorphGlue;

namespace ZalriDor.VoiceMorph.PostEffectHack
{
    [Serializable]
    public class PostEffect
    {
        #region Declarations

        private EffectType _type;
        private float _mix;
        private float _delayTime;
        private float _decayTime;
        private float _reverbFactor;
        private float _wetLevel;
        private float _dryLevel;
        private float _distortionLevel;
        private bool _playBackground;
        private bool _on;

        #endregion

        #region Constructors

        public PostEffect()
        {
            // A new effect is of type No with full mix, every level and time at zero, and both
            // flags off.
            _type = EffectType.No;
            _mix = 1.0f;
            _delayTime = 0;
            _decayTime = 0;
            _reverbFactor = 0;
            _wetLevel = 0;
            _dryLevel = 0;
            _distortionLevel = 0;
            _playBackground = false;
            _on = false;
        }

        /// <summary>
        /// Same defaults as the parameterless constructor, except the effect type.
        /// </summary>
        public PostEffect(EffectType type)
        {
            _type = type;
            _mix = 1.0f;
            _delayTime = 0;
            _decayTime = 0;
            _reverbFactor = 0;
            _wetLevel = 0;
            _dryLevel = 0;
            _distortionLevel = 0;
            _playBackground = false;
            _on = false;
        }

        #endregion

        #region Properties

        public EffectType EffectsType
        {
            get { return _type; }
            set { _type = value; }
        }

        public float Mix
        {
            get { return _mix; }
            set { _mix = value; }
        }

        public float DelayTime
        {
            get { return _delayTime; }
            set { _delayTime = value; }
        }

        public float DecayTime
        {
            get { return _decayTime; }
            set { _decayTime = value; }
        }

        public float ReverbFactor
        {
            get { return _reverbFactor; }
            set { _reverbFactor = value; }
        }

        public float WetLevel
        {
            get { return _wetLevel; }
            set { _wetLevel = value; }
        }

        public float DryLevel
        {
            get { return _dryLevel; }
            set { _dryLevel = value; }
        }

        public float DistortionLevel
        {
            get { return _distortionLevel; }
            set { _distortionLevel = value; }
        }

        public bool PlayBackground
        {
            get { return _playBackground; }
            set { _playBackground = value; }
        }

        public bool On
        {
            get { return _on; }
            set { _on = value; }
        }

        #endregion

        public PostEffect Clone()
        {
            // Every field is a value type, so the copy shares no state with this instance.
            PostEffect item = new PostEffect(_type);
            item.DecayTime = _decayTime;
            item.DelayTime = _delayTime;
            item.DistortionLevel = _distortionLevel;
            item.DryLevel = _dryLevel;
            item.Mix = _mix;
            item.ReverbFactor = _reverbFactor;
            item.WetLevel = _wetLevel;
            item.PlayBackground = _playBackground;
            item.On = _on;
            return item;
        }

        public void CopyTo(ZalriDor.MorphGlue.PostEffect item)
        {
            // item must not be null; each of the ten settings is written onto it.
            item.EffectsType = _type;
            item.DecayTime = this._decayTime;
            item.DelayTime = this._delayTime;
            item.DistortionLevel = this._distortionLevel;
            item.DryLevel = this._dryLevel;
            item.Mix = this._mix;
            item.ReverbFactor = this._reverbFactor;
            item.WetLevel = this._wetLevel;
            item.PlayBackground = _playBackground;
            item.On = _on;
        }

        public void CopyFrom(ZalriDor.MorphGlue.PostEffect item)
        {
            // Reads the same ten settings back, overwriting every field of this instance.
            _type = item.EffectsType;
            _decayTime = item.DecayTime;
            _delayTime = item.DelayTime;
            _distortionLevel = item.DistortionLevel;
            _dryLevel = item.DryLevel;
            _mix = item.Mix;
            _reverbFactor = item.ReverbFactor;
            _wetLevel = item.WetLevel;
            _playBackground = item.PlayBackground;
            _on = item.On;
        }
        public override bool Equals(object obj)
        {
            bool ret = true;
            // The name resolves to this namespace's PostEffect, so a
            // ZalriDor.MorphGlue.PostEffect, or any other type, makes the result false.
            PostEffect item = obj as PostEffect;

            if (null == item)
                return false;

            if (_type != item.EffectsType)
                ret = false;

            // Float settings must match exactly: 0.5 and 0.50001 count as different.
            if (_mix != item.Mix)
                ret = false;

            if (_delayTime != item.DelayTime)
                ret = false;

            if (_decayTime != item.DecayTime)
                ret = false;

            if (_reverbFactor != item.ReverbFactor)
                ret = false;

            if (_wetLevel != item.WetLevel)
                ret = false;

            if (_dryLevel != item.DryLevel)
                ret = false;

            if (_distortionLevel != item.DistortionLevel)
                ret = false;

            // The result stays true only if every comparison above finds equal values.
            if (_playBackground != item.PlayBackground)
                ret = false;

            return ret;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
