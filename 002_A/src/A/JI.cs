/*
 * Holds one voice-library entry: an id, a product number, and a primary title, phrase and sound
 * clip, each with a dictionary of per-language overrides. It also carries pitch and timbre
 * settings, source and target items, a sound data cache and a dirty flag. The UN, NN and CN
 * getters pick the override matching the current thread's UI language and otherwise fall back to
 * the primary text. ToString shows the localized title. Every other member stores and returns its
 * value with no checks or side effects, so setting a property never raises DirtyFlag by itself.
 */
using System;
using System.Collections.Generic;

namespace A;

/// <summary>
/// Lightweight reference to a voice in the voice library
/// </summary>
public class JI
{
    private Guid id;

    private string title;

    /// <summary>
    /// Starts empty, so UN returns Title until an entry is added. Keys must be lowercase two-letter
    /// language codes, because UN looks them up lowercased and the dictionary uses the default
    /// case-sensitive string comparer.
    /// </summary>
    private Dictionary<string, string> localizedTitles = new Dictionary<string, string>();

    private string phrase;

    /// <summary>
    /// Same key rule as localizedTitles; read by NN.
    /// </summary>
    private Dictionary<string, string> localizedPhrases = new Dictionary<string, string>();

    private string soundClip;

    /// <summary>
    /// Same key rule as localizedTitles; read by CN.
    /// </summary>
    private Dictionary<string, string> localizedSoundClips = new Dictionary<string, string>();

    private int productId;

    private NV soundDataCache;

    private LV targetItem;

    private LV sourceItem;

    private float pitchShift;

    private float timbreShift;

    /// <summary>
    /// timbreStrength starts at 100, while pitchShift and timbreShift start at 0.
    /// </summary>
    private float timbreStrength = 100F;

    /// <summary>
    /// Changed only through DirtyFlag; no other setter in this class touches it.
    /// </summary>
    private bool dirtyFlag;

    public JI()
    {
    }

    /// <summary>
    /// Gets or sets a guid identifying the voice
    /// </summary>
    public Guid ID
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
    /// Gets the title of the voice localized to the current UI culture
    /// </summary>
    public string UN
    {
        get
        {
            string title = Title;

            // The key comes from the calling thread's UI culture at call time. For example, fr-CA
            // gives "fr": if LocalizedTitleHolder has "fr", that value is returned; otherwise
            // Title is returned, which is null if never set.
            string lang = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
            if (LocalizedTitleHolder.ContainsKey(lang))
            {
                title = LocalizedTitleHolder[lang];
            }
            return title;
        }
    }

    /// <summary>
    /// Gets or sets the title of the voice (primary language version)
    /// </summary>
    public string Title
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
    /// Gets or sets the localized titles for the voice
    /// </summary>
    public Dictionary<string, string> LocalizedTitleHolder
    {
        get
        {
            return localizedTitles;
        }
        // Replaces the dictionary reference rather than copying entries, so later edits to the
        // passed dictionary show through here. The getter likewise hands out the live dictionary
        // that callers can add to.
        set
        {
            localizedTitles = value;
        }
    }

    /// <summary>
    /// Gets the phrase localized to the current UI culture
    /// </summary>
    public string NN
    {
        get
        {
            string phrase = Phrase;

            // Same lookup as UN, applied to the phrase dictionary, with Phrase as the fallback.
            string lang = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
            if (LocalizedPhraseHolder.ContainsKey(lang))
            {
                phrase = LocalizedPhraseHolder[lang];
            }
            return phrase;
        }
    }

    /// <summary>
    /// Gets or sets the phrase the voice should record (primary language version)
    /// </summary>
    public string Phrase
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
    /// Gets or sets the localized phrases for the voice
    /// </summary>
    public Dictionary<string, string> LocalizedPhraseHolder
    {
        get
        {
            return localizedPhrases;
        }
        set
        {
            localizedPhrases = value;
        }
    }

    /// <summary>
    /// Gets the SoundClip localized to the current UI culture
    /// </summary>
    public string CN
    {
        get
        {
            string soundClip = SoundClip;

            // Same lookup as UN, applied to the sound clip dictionary, with SoundClip as the
            // fallback.
            string lang = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
            if (LocalizedSoundClipHolder.ContainsKey(lang))
            {
                soundClip = LocalizedSoundClipHolder[lang];
            }
            return soundClip;
        }
    }

    /// <summary>
    /// Gets or sets the sound clip for the voice (primary language version)
    /// </summary>
    public string SoundClip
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
    /// Gets or sets the localized sound clips for the voice
    /// </summary>
    public Dictionary<string, string> LocalizedSoundClipHolder
    {
        get
        {
            return localizedSoundClips;
        }
        set
        {
            localizedSoundClips = value;
        }
    }

    /// <summary>
    /// Gets or sets an identifier for the product featuring this voice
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

    /// <summary>
    /// Sound fonts data cache for this voice
    /// </summary>
    public NV SoundDataCache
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

    /// <summary>
    /// Gets or sets a target item selected from a candidate list
    /// </summary>
    public LV TargetItem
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

    /// <summary>
    /// Source item selected from a candidate list
    /// </summary>
    public LV SourceItem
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
    /// Gets or sets a pitch adjustment for this voice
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
    /// Gets or sets a timbre shift for this voice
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

    /// <summary>
    /// Gets or sets a timbre strength for this voice
    /// </summary>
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

    /// <summary>
    /// Gets or sets whether the record needs to be committed to the database
    /// </summary>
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

    /// <summary>
    /// Gets the localized title of the voice
    /// </summary>
    public override string ToString()
    {
        // Goes through UN, so under a UI language that has an override the text shown is that
        // override rather than Title.
        return UN;
    }
}
