/*
 * Data holder for one comparison preset: an identifier, a title, phrase and sound clip each with
 * per-language overrides, a product number, source and target voice samples, a cached audio track,
 * pitch and timbre settings, and a dirty flag. MY, YY and SY look up the current thread's UI
 * language, as a lowercase two-letter ISO code, in the matching dictionary. When no entry exists
 * they fall back to Title, Phrase or SoundClip. ToString returns MY, so list controls show the
 * localized title, and no setter validates or reacts to its value.
 */
using System;
using System.Collections.Generic;
using MorphGlue;

namespace A
{
    public class ComparePreset
    {


        public ComparePreset()
        {


        }

        System.Guid id;

        String
        title;

        /// <summary>
        /// Keys must be lowercase two-letter codes such as "en" or "de", the form the lookups
        /// build; a key in another case or form never matches.
        /// </summary>
        System.Collections.Generic.Dictionary<System.String, System.String> localizedTitles
            = new System.Collections.Generic.Dictionary<System.String, System.String>();

        System.String
       phrase;

        System.Collections.Generic.Dictionary<System.String, System.String> localizedPhrases
            = new System.Collections.Generic.Dictionary<System.String, System.String>();

        System.String
        soundClip;

        System.Collections.Generic.Dictionary<System.String, System.String> localizedSoundClips
            = new System.Collections.Generic.Dictionary<System.String, System.String>();

        int productId;

        AudioTrack soundDataCache;

        VoiceSample
         targetItem, sourceItem;

        private float
        pitchShift, timbreShift;

        /// <summary>
        /// Changed only through DirtyFlag; setting the other properties leaves it as it was.
        /// </summary>
        bool
            dirtyFlag;

        /// <summary>
        /// timbreStrength starts at 100, while pitchShift and timbreShift start at 0.
        /// </summary>
        float timbreStrength = 100f;
        public System.Guid ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// title of preset entry in UI localized
        /// </summary>
        public String MY
        {
            get
            {

                String
                value = Title;

                // Uses the calling thread's UI culture, so threads with different cultures can get
                // different titles; de-DE, for example, gives "de".
                String
               language = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();



                // let's check if this language is available, otherwise use the default one
                if (LocalizedTitleHolder.ContainsKey(language))
                {
                    // Without a matching entry the result is Title, which is null until it is set.
                    value = LocalizedTitleHolder[language];
                }

                return value;

            }
        }

        public String Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        /// <summary>
        /// localized title
        /// </summary>
        public System.Collections.Generic.Dictionary<System.String, System.String> LocalizedTitleHolder
        {

            get
            {
                return localizedTitles;
            }
            // The setter replaces the whole dictionary, and setting it to null makes MY throw,
            // because ContainsKey is then called on null.
            set
            {
                localizedTitles = value;
            }
        }


        /// <summary>
        /// phrase localized for the current UI language
        /// </summary>
        public String YY
        {
            get
            {

                String
                value = Phrase;

                // Same language lookup as MY, applied to the phrase dictionary.
                String
               language = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();



                // let's check if this language is available, otherwise use the default one
                if (LocalizedPhraseHolder.ContainsKey(language))
                {
                    value = LocalizedPhraseHolder[language];
                }

                return value;

            }
        }
        public String Phrase
        {
            get
            {
                return phrase;
            }
            set
            {
                phrase = value;
            }
        }

        /// <summary>
        /// localized phrase
        /// </summary>
        public System.Collections.Generic.Dictionary<System.String, System.String> LocalizedPhraseHolder
        {

            get
            {
                return localizedPhrases;
            }
            // Like the title holder, replacing this with null makes YY throw when it calls
            // ContainsKey.
            set
            {
                localizedPhrases = value;
            }
        }
        public String SY
        {
            get
            {

                String
                value = SoundClip;

                // Same language lookup as MY, applied to the sound clip dictionary, with SoundClip
                // as the fallback.
                String
               language = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();



                // let's check if this language is available, otherwise use the default one
                if (LocalizedSoundClipHolder.ContainsKey(language))
                {
                    value = LocalizedSoundClipHolder[language];
                }

                return value;

            }
        }
        public String SoundClip
        {
            get
            {
                return soundClip;
            }
            set
            {
                soundClip = value;
            }
        }

        /// <summary>
        /// localized sound clip
        /// </summary>
        public System.Collections.Generic.Dictionary<System.String, System.String> LocalizedSoundClipHolder
        {

            get
            {
                return localizedSoundClips;
            }
            // Replacing this with null makes SY throw when it calls ContainsKey.
            set
            {
                localizedSoundClips = value;
            }
        }

        /// <summary>
        /// product this preset was created for
        /// </summary>
        public int ProductID
        {
            get
            {
                return productId;
            }
            set
            {
                productId = value;
            }
        }


        public AudioTrack SoundDataCache
        {
            get
            {
                return soundDataCache;
            }
            set
            {
                soundDataCache = value;
            }
        }



        public VoiceSample TargetItem
        {
            get
            {
                return targetItem;
            }
            set
            {
                targetItem = value;
            }
        }

        public VoiceSample SourceItem
        {
            get
            {
                return sourceItem;
            }
            set
            {
                sourceItem = value;
            }
        }

        /// <summary>
        /// pitch transpose
        /// </summary>
        public float PitchShift
        {
            get
            {
                return pitchShift;
            }
            set
            {
                pitchShift = value;
            }
        }



        /// <summary>
        /// timbre shift
        /// </summary>
        public float TimbreShift
        {
            get
            {
                return timbreShift;
            }
            set
            {
                timbreShift = value;
            }
        }

        public float TimbreStrength
        {
            get
            {
                return timbreStrength;
            }
            set
            {
                timbreStrength = value;
            }
        }

        public bool DirtyFlag
        {
            get
            {
                return dirtyFlag;
            }
            set
            {
                dirtyFlag = value;
            }
        }

        public override string ToString()
        {
            // Returns the localized title, so the displayed text follows the UI culture of the
            // thread that asks; with no title set it returns null.
            return MY;
        }
    }
}
