/*
 * Holds one preset's learned voice settings, tied to that preset by PresetID: pitch and timbre
 * values, two ten-band EQ arrays, source and target envelopes and frequencies, post effects,
 * spectral points, a draw mode and VST data. XML serialization goes through the public properties,
 * with Effects and SPPoints as array views of two internal lists whose direct accessors are
 * XmlIgnore'd. Effects are stored as this namespace's PostEffect and converted from and to
 * ZalriDor.MorphGlue.PostEffect by AddEffect, SetEffects and PostEffects. Equals compares the
 * settings value by value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using ZalriDor.VoiceMorph.PostEffectHack;
using ZalriDor.VoiceMorph.PostFX;

namespace ZalriDor.VoiceMorph
{
    [Serializable]
	public class LearningItem 
	{
		private float _pitch;
		private float _timbreShift;
		private float _timbreStrength;
		/// <summary>
		/// Both EQ arrays start with ten entries; Equals reads indexes 0 to 9 on both items, so a
		/// replacement array needs at least ten.
		/// </summary>
		private int[] _eq;
        private int[] _eqPre;
		private float[] _sourceEnvelope;		
		private float[] _targetEnvelope;		
        private Guid _presetID;
        private string _presetName;
        private float _sourceFrequency;
        private float _targetFrequency;
        /// <summary>
        /// Initialized at declaration so the effect and point methods work on a new item;
        /// serialization fills them through the Effects and SPPoints setters.
        /// </summary>
        private List<PostEffect> _postEffects = new List<PostEffect>();
        private bool _userModified;
        /// <summary>
        /// True for an item built from preset values, false once GetLearningItem returns a stored
        /// item; Equals compares it, so the same settings in the two modes are unequal.
        /// </summary>
        private bool _defaultMode;
        private List<SpectralPoint> _spectralPoints = new List<SpectralPoint>();
        private PostFX.DrawModeType _spectralDrawMode;
        private string _vstInfo;
		/// <summary>
		/// Defaults: pitch and timbre shift 0, strength 1, EQ all 0, no envelopes, both frequencies
		/// 150, empty preset name and ID, DefaultMode true, linear spectral drawing.
		/// </summary>
		public LearningItem()
		{
			this._pitch = 0.0f;
			this._timbreShift = 0;
			this._timbreStrength = 1;
			this._eq = new int[10];
			for(int i = 0; i < 10; i++)
			{
				this._eq[i] = 0;
			}

            this._eqPre = new int[10];
            for(int i = 0; i < 10; i++)
            {
                this._eqPre[i] = 0;
            }
			this._sourceEnvelope = null;
			this._targetEnvelope = null;						
            this._presetID = Guid.Empty;
            this._presetName = string.Empty;
            this._sourceFrequency = 150f;
            this._targetFrequency = 150f;
            this._userModified = false;
            this._defaultMode = true;
            this._spectralDrawMode = DrawModeType.Linear;
            this._vstInfo = null;
		}

		public float Pitch
		{
			get
			{
				return this._pitch;
			}
			set
			{
				this._pitch = value;
			}
		}


		public float TimbreShift
		{
			get
			{
				return this._timbreShift;
			}
			set
			{
				this._timbreShift = value;
			}			
		}

		public float TimbreStrength
		{
			get
			{
				return this._timbreStrength;
			}
			set
			{
				this._timbreStrength = value;
			}			
		}

		public int[] EQ
		{
			get
			{
				return this._eq;
			}
			set
			{
				this._eq = value;
			}
		}

        public int[] EQPre
        {
            get
            {
                return this._eqPre;
            }
            set
            {
                this._eqPre = value;
            }
        }

		public float[] SourceEnvelope
		{
			get
			{
				return this._sourceEnvelope;
			}
			set
			{
				this._sourceEnvelope = value;
			}			
		}

		public float[] TargetEnvelope
		{
			get
			{
				return this._targetEnvelope;
			}
			set
			{
				this._targetEnvelope = value;
			}
		}


        public Guid PresetID
        {
            get
            {
                return this._presetID;
            }
            set
            {
                this._presetID = value;
            }
        }

        public string PresetName
        {
            get
            {
                return this._presetName;
            }
            set
            {
                this._presetName = value;
            }
        }


        /// <summary>
        /// The getter returns a new array on each call, but its elements are the stored effect
        /// objects. The setter clears the list and stores the given objects, not copies; a null
        /// value throws from AddRange.
        /// </summary>
        public PostEffect[] Effects
        {
            get
            {
                return _postEffects.ToArray();
            }
            set
            {
                PostEffect[] _pea = value;
                this._postEffects.Clear();
                this._postEffects.AddRange(_pea);
            }
        }

        [XmlIgnore]
        internal ReadOnlyCollection<ZalriDor.MorphGlue.PostEffect> PostEffects
        {
            get
            {
                if(_postEffects != null)
                {
                    List<ZalriDor.MorphGlue.PostEffect> tmpList = new List<ZalriDor.MorphGlue.PostEffect>();
                    foreach(PostEffect _pe in _postEffects)
                    {
                        ZalriDor.MorphGlue.PostEffect newPe = new ZalriDor.MorphGlue.PostEffect();
                        _pe.CopyTo(newPe);
                        tmpList.Add(newPe);
                    }
                    return new ReadOnlyCollection<ZalriDor.MorphGlue.PostEffect>(tmpList);
                }
                else
                    return null;
            }

        }        

        public void ClearEffects()
        {
            _postEffects.Clear();            
        }

        /// <summary>
        /// Stores a new PostEffect filled by CopyFrom, not the argument itself.
        /// </summary>
        public void AddEffect(ZalriDor.MorphGlue.PostEffect effect)
        {
            PostEffect _pe = new PostEffect();
            _pe.CopyFrom(effect);
            _postEffects.Add(_pe);
        }


        /// <summary>
        /// Replaces all effects with converted ones; an empty list leaves none, and a null list
        /// throws in the loop after the old effects have already been cleared.
        /// </summary>
        public void SetEffects(List<ZalriDor.MorphGlue.PostEffect> effects)
        {
            _postEffects.Clear();
            foreach(ZalriDor.MorphGlue.PostEffect effect in effects)
            {
                PostEffect _pe = new PostEffect();
                _pe.CopyFrom(effect);
                _postEffects.Add(_pe);
            }
        }

        public float SourceFrequency
        {
            get
            {
                return this._sourceFrequency;
            }
            set
            {
                this._sourceFrequency = value;
            }
        }

        public float TargetFrequency
        {
            get
            {
                return this._targetFrequency;
            }
            set
            {
                this._targetFrequency = value;
            }            
        }

        public bool UserModified
        {
            get
            {
                return _userModified;
            }
            set
            {
                _userModified = value;
            }
        }

        public bool DefaultMode
        {
            get
            {
                return _defaultMode;
            }
            set
            {
                _defaultMode = value;
            }
        }

        /// <summary>
        /// Serialized view of the spectral points: the getter copies them to a new array, and the
        /// setter replaces the list contents with the given points.
        /// </summary>
        public SpectralPoint[] SPPoints
        {
            get
            {
                return _spectralPoints.ToArray();
            }
            set
            {
                SpectralPoint[] _pea = value;
                this._spectralPoints.Clear();
                this._spectralPoints.AddRange(_pea);
            }
        }

        [XmlIgnore]
        internal List<SpectralPoint> SpectralPoints
        {
            get
            {
                return _spectralPoints;
            }
            set
            {
                _spectralPoints = value;
            }
        }


        public PostFX.DrawModeType SpectralDrawMode
        {
            get
            {
                return _spectralDrawMode;
            }
            set
            {
                _spectralDrawMode = value;
            }
        }


        public string VSTInfo
        {
            get
            {
                return _vstInfo;
            }
            set
            {
                _vstInfo = value;
            }
        }

        // I made this so that we don't have to worry about importing items
        // from remote profiles that we already have.  Also useful for other
        // future-type direction checks.
        public override bool Equals(object obj)
        {
            // Starts at true and clears it on any mismatch; a null or non-LearningItem argument
            // gives false. PresetID, UserModified and VSTInfo are not compared, so items differing
            // only in those are equal.
            bool isEqual = true;
            LearningItem tmpItem = obj as LearningItem;
            if (tmpItem != null)
            {
                // Floats are compared with exact equality, so values that differ only by rounding
                // count as different.
                if(this._pitch != tmpItem.Pitch)
                    isEqual = false;
                if(this._timbreShift != tmpItem.TimbreShift)
                    isEqual = false;
                if(this._timbreStrength != tmpItem.TimbreStrength)
                    isEqual = false;
                for (int i = 0; i < 10; i++)
                {
                    if (this._eq[i] != tmpItem.EQ[i])
                    {
                        isEqual = false;
                        break;
                    }
                }
                for (int i = 0; i < 10; i++)
                {
                    if (this._eqPre[i] != tmpItem.EQPre[i])
                    {
                        isEqual = false;
                        break;
                    }
                }
                if(this._presetName != tmpItem.PresetName)
                    isEqual = false;
                if(this._sourceFrequency != tmpItem.SourceFrequency)
                    isEqual = false;
                if(this._targetFrequency != tmpItem.TargetFrequency)
                    isEqual = false;
                if (this._defaultMode != tmpItem.DefaultMode)
                    isEqual = false;
                if (this._spectralDrawMode != tmpItem.SpectralDrawMode)
                    isEqual = false;

                // Effects are compared by position once the counts agree, so [A, B] and [B, A]
                // differ unless A equals B; the per-element loop is skipped once a mismatch has
                // already been found.
                if (this._postEffects.Count != tmpItem.PostEffects.Count)
                    isEqual = false;
                else if (isEqual)
                {
                    for (int i = 0; i < this._postEffects.Count; i++)
                    {
                        PostEffect pe1 = this._postEffects[i];
                        PostEffect pe2 = tmpItem.Effects[i];
                        if (!pe1.Equals(pe2))
                        {
                            isEqual = false;
                            break;
                        }
                    }
                }
                // Spectral points follow the same count-then-position rule.
                if (this._spectralPoints.Count != tmpItem.SpectralPoints.Count)
                    isEqual = false;
                else if (isEqual)
                {
                    for(int i = 0; i < this._spectralPoints.Count; i++)
                    {
                        SpectralPoint sp1 = this._spectralPoints[i];
                        SpectralPoint sp2 = tmpItem.SpectralPoints[i];
                        if (!sp1.Equals(sp2))
                        {
                            isEqual = false;
                            break;
                        }
                    }
                }
                // Envelopes are checked only when everything else matched, and each envelope only
                // when both items have one. A null on either side counts as a match, so this=[1,2]
                // with other=null is equal, while lengths [1,2] and [1] are not.
                if(isEqual)
                {
                    if(this._sourceEnvelope != null && tmpItem.SourceEnvelope != null)
                    {
                        if(this._sourceEnvelope.Length != tmpItem.SourceEnvelope.Length)
                            isEqual = false;
                        else
                        {
                            // After the length check both lengths are equal, so Min is simply that
                            // length.
                            int count = Math.Min(this._sourceEnvelope.Length, tmpItem.SourceEnvelope.Length);
                            for(int i = 0; i < count; i++)
                            {
                                if(this._sourceEnvelope[i] != tmpItem.SourceEnvelope[i])
                                {
                                    isEqual = false;
                                    break;
                                }
                            }
                        }
                    }
                    if(this._targetEnvelope != null)
                    {
                        if(tmpItem.TargetEnvelope != null)
                        {
                            if (this._targetEnvelope.Length != tmpItem.TargetEnvelope.Length)
                                isEqual = false;
                            else
                            {
                                int count = Math.Min(this._targetEnvelope.Length, tmpItem.TargetEnvelope.Length);
                                for (int i = 0; i < count; i++)
                                {
                                    if (this._targetEnvelope[i] != tmpItem.TargetEnvelope[i])
                                    {
                                        isEqual = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
                isEqual = false;
            return isEqual;
        }

        /// <summary>
        /// Returns the default object hash, not one derived from the fields Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
	}
}
