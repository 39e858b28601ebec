/*
 * Holds the settings of one post-processing effect as a serializable value object and moves them
 * to and from the ZalriDor.MorphGlue.PostEffect counterpart by copying every field. Clone builds
 * an independent copy, CopyTo and CopyFrom convert in each direction, and Equals compares the
 * parameter fields.
 */
using System;
using ZalriDor.MorphGlue;

namespace ZalriDor.VoiceMorph.PostEffectHack
{
	[Serializable]
	public class PostEffect
	{
		EffectType _type;
		float _mix;
		float _delayTime;
		float _decayTime;
		float _reverbFactor;
		float _wetLevel;
		float _dryLevel;
		float _distortionLevel;
		bool _playBackground;
		bool _on;

		/// <summary>
		/// Starts with type No, a full mix of 1.0, every time and level at zero, background
		/// playback off and the effect switched off.
		/// </summary>
		public PostEffect()
		{
			_type = EffectType.No;
			_mix = 1.0f;
			_delayTime = 0.0f;
			_decayTime = 0.0f;
			_reverbFactor = 0.0f;
			_wetLevel = 0.0f;
			_dryLevel = 0.0f;
			_distortionLevel = 0.0f;
			_playBackground = false;
			_on = false;
		}

		/// <summary>
		/// Uses the same defaults as the parameterless constructor, except that the type comes from
		/// the argument.
		/// </summary>
		public PostEffect(EffectType type)
		{
			_type = type;
			_mix = 1.0f;
			_delayTime = 0.0f;
			_decayTime = 0.0f;
			_reverbFactor = 0.0f;
			_wetLevel = 0.0f;
			_dryLevel = 0.0f;
			_distortionLevel = 0.0f;
			_playBackground = false;
			_on = false;
		}

		public bool On
		{
			get { return _on; }
			set { _on = value; }
		}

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

		/// <summary>
		/// Passes the type through the constructor and sets the rest through the property setters,
		/// so On is copied as well.
		/// </summary>
		public PostEffect Clone()
		{
			return new PostEffect(_type)
			{
				DecayTime = _decayTime,
				DelayTime = _delayTime,
				DistortionLevel = _distortionLevel,
				DryLevel = _dryLevel,
				Mix = _mix,
				ReverbFactor = _reverbFactor,
				WetLevel = _wetLevel,
				PlayBackground = _playBackground,
				On = _on
			};
		}

		/// <summary>
		/// Writes every field, On included, into the given MorphGlue object, overwriting whatever
		/// it held.
		/// </summary>
		public void CopyTo(ZalriDor.MorphGlue.PostEffect item)
		{
			// The cast maps by underlying numeric value, so both EffectType enums must give each
			// member the same number.
			item.EffectsType = (ZalriDor.MorphGlue.EffectType)_type;
			item.DecayTime = _decayTime;
			item.DelayTime = _delayTime;
			item.DistortionLevel = _distortionLevel;
			item.DryLevel = _dryLevel;
			item.Mix = _mix;
			item.ReverbFactor = _reverbFactor;
			item.WetLevel = _wetLevel;
			item.PlayBackground = _playBackground;
			item.On = _on;
		}

		/// <summary>
		/// Overwrites every field of this object from item, relying on the same numeric match
		/// between the enums as CopyTo.
		/// </summary>
		public void CopyFrom(ZalriDor.MorphGlue.PostEffect item)
		{
			this._type = (EffectType)item.EffectsType;
			this._decayTime = item.DecayTime;
			this._delayTime = item.DelayTime;
			this._distortionLevel = item.DistortionLevel;
			this._dryLevel = item.DryLevel;
			this._mix = item.Mix;
			this._reverbFactor = item.ReverbFactor;
			this._wetLevel = item.WetLevel;
			this._playBackground = item.PlayBackground;
			this._on = item.On;
		}

		/// <summary>
		/// Returns false for null or any object that is not this PostEffect type, and otherwise
		/// true only if the type and all eight parameter fields match exactly. On is not compared,
		/// so two effects that differ only in On count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool result = true;
			PostEffect lhs = obj as PostEffect;
			if (lhs == null)
			{
				return false;
			}

			if (_type != lhs.EffectsType)
			{
				result = false;
			}
			if (_mix != lhs.Mix)
			{
				result = false;
			}
			if (_delayTime != lhs.DelayTime)
			{
				result = false;
			}
			if (_decayTime != lhs.DecayTime)
			{
				result = false;
			}
			if (_reverbFactor != lhs.ReverbFactor)
			{
				result = false;
			}
			if (_wetLevel != lhs.WetLevel)
			{
				result = false;
			}
			if (_dryLevel != lhs.DryLevel)
			{
				result = false;
			}
			if (_distortionLevel != lhs.DistortionLevel)
			{
				result = false;
			}
			if (_playBackground != lhs.PlayBackground)
			{
				result = false;
			}
			return result;

		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
