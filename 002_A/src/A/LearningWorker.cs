/*
 * Learns per-preset voice settings from a profile's recorded audio. DoWork reads the profile file,
 * converts it from Ogg to WAV if needed, and passes it once to _morph.ScanSource. It then walks
 * the presets in order, building one LearningItem per loaded preset from _morph.Learn against that
 * preset's target audio, or reusing the stored item when the user has modified it. Progress
 * fields, status text and RaiseGN calls follow each step. AbortLearning only sets a flag, and
 * DoWork checks it between presets. RaiseJN is called at the end in every path, after which
 * IsFinished is true.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

using ZalriDor.VoiceMorph;

namespace A
{
    public class LearningWorker
    {
        /// <summary>
        /// Profile whose FilePath supplies the source audio and whose LearnedItems list DoWork
        /// clears and refills.
        /// </summary>
        LearningProfile _profile;
        /// <summary>
        /// Processed in list order; the index plus one becomes OverallProgress.
        /// </summary>
        List<PresetItem> _presets;
        JY _morph;
        /// <summary>
        /// Passed as the fourth argument to ScanSource; separate from _shiftTime.
        /// </summary>
        float _shiftTimeParameter;
        int _mediaType;
        /// <summary>
        /// Passed to AudioTools.EQBandsWithSource to compute each learned item's EQPre.
        /// </summary>
        int[] _eqBands;
        /// <summary>
        /// True only while DoWork is running.
        /// </summary>
        bool _busy;
        /// <summary>
        /// Percent for the current preset, stepping through 0, 20, 40, 60, 80 and 100.
        /// </summary>
        int _itemProgress;
        int _overallProgress;
        string _statusText;
        /// <summary>
        /// Set by AbortLearning and never reset here, so later presets are skipped for the rest of
        /// this worker's life.
        /// </summary>
        bool _aborted;
        bool _finished;

        /// <summary>
        /// Starts from ScanSource's estimate and is forced to 1 once any learned shift reports an
        /// envelope.
        /// </summary>
        int _profileUpgrade;
        /// <summary>
        /// Passed as the second argument to ScanSource; change it through ShiftTime before calling
        /// DoWork.
        /// </summary>
        float _shiftTime;

        /// <summary>
        /// Only stores state; all file access and learning happen in DoWork.
        /// </summary>
        public LearningWorker(LearningProfile lprofile, List<PresetItem> lpresets, int[] eq21bands, JY vm898morph, float shifttime, int mediatype, int targetsamplerate)
        {
            _profile = lprofile;
            _presets = lpresets;
            _eqBands = eq21bands;
            _morph = vm898morph;
            _shiftTimeParameter = shifttime;
            _mediaType = mediatype;
            _busy = false;
            _itemProgress = 0;
            _overallProgress = 0;
            _statusText = string.Empty; ;
            _aborted = false;
            _finished = false;
            // The shifttime argument goes to _shiftTimeParameter, so this value stays 60 unless
            // the ShiftTime setter changes it.
            _shiftTime = 60;

            _profileUpgrade = 0;
        }

        public LearningProfile Profile
        {
            get { return _profile; }
        }

        public int ProfileUpgrade
        {
            get { return _profileUpgrade; }
        }

        public float ShiftTime
        {
            get { return _shiftTime; }
            set { _shiftTime = value; }
        }

        public List<PresetItem> Presets
        {
            get { return _presets; }
        }

        public bool Busy
        {
            get { return _busy; }
        }

        public int ItemProgress
        {
            get { return _itemProgress; }
        }

        public int OverallProgress
        {
            get { return _overallProgress; }
        }

        public string StatusText
        {
            get { return _statusText; }
        }

        public bool IsFinished
        {
            get { return _finished; }
        }

        public bool IsAborted
        {
            get { return _aborted; }
        }

        /// <summary>
        /// Runs synchronously on the calling thread. If the profile file does not exist,
        /// LearnedItems is left untouched, but RaiseJN is still raised and the worker is marked
        /// finished.
        /// </summary>
        public void DoWork()
        {
            int estimatedupgrade = 0;

            _busy = true;

            string profilepath = _profile.FilePath;

            if (File.Exists(profilepath))
            {
                FileInfo fi = new FileInfo(profilepath);
                FileStream fs1 = fi.OpenRead();

                // The whole file is read into memory with a single Read call before any format
                // check.
                byte[] inbuff2 = new byte[fs1.Length];
                int bytesread2 = fs1.Read(inbuff2, 0, (int)fs1.Length);
                fs1.Close();

                MemoryStream ms = new MemoryStream(inbuff2);

                Stream s = null;
                if (ms != null)
                {
                    // Ogg input is converted so that ScanSource always receives WAV bytes.
                    if (Sound.IsOgg(ms))
                        s = Sound.OggToWav(ms);
                    else
                        s = ms;

                    // Rewinds before the full-length read below, since the format check or
                    // conversion may have moved the position.
                    s.Seek(0, SeekOrigin.Begin);
                }

                if (s != null)
                {
                    byte[] buff = new byte[s.Length];
                    int bytesRead = s.Read(buff, 0, (int)s.Length);
                    s.Close();

                    // The count is taken once and reused as the total in every progress report.
                    int ct = _presets.Count;

                    // Learned items are rebuilt from scratch; user-modified entries survive only
                    // because they were fetched before this clear through LearningSettings.GetLearningItem.
                    _profile.LearnedItems.Clear();

                    // Runs once before any Learn call; estimatedupgrade comes back by ref and
                    // seeds _profileUpgrade.
                    _morph.ScanSource(buff, _shiftTime, ref estimatedupgrade, _shiftTimeParameter, _mediaType, 1);

                    _profileUpgrade = estimatedupgrade;

                    for (int rpos = 0; rpos < ct && !_aborted; rpos++)
                    {
                        // One-based, so with 5 presets the third one reports 3 of 5.
                        this._overallProgress = rpos + 1;

                        PresetItem pi = _presets[rpos];

                        string itemname = pi.GetLocalizedName();

                        LearningItem learned = LearningSettings.Instance.GetLearningItem(pi);

                        this._itemProgress = 0;

                        // Resets the item percent to 0 with an empty status for every preset,
                        // including ones that are skipped below.
                        EventHub.Instance.RaiseGN(this, pi, this._overallProgress, ct, this._itemProgress, "");

                        // Presets that are not loaded add no item to the profile.
                        if (pi != null && pi.Loaded)
                        {
                            this._statusText = itemname;

                            this._itemProgress = 20;

                            _statusText = String.Format(MorphVOXPro.MyResources.LEARNING_START, itemname);

                            EventHub.Instance.RaiseGN(this, pi, this._overallProgress, ct, this._itemProgress, this._statusText);

                            this._itemProgress = 40;

                            _statusText = String.Format(MorphVOXPro.MyResources.LEARNING_LOAD, itemname);

                            EventHub.Instance.RaiseGN(this, pi, this._overallProgress, ct, this._itemProgress, this._statusText);

                            byte[] targetbuff = null;

                            //  Create shiny new LearningItem object
                            //
                            LearningItem item = new LearningItem();

                            //  If user has has modified automated learning values, and there is
                            //  existing analysis stored for it, simply use that analysis.
                            //
                            if  ( (learned == null) ||
                                  (learned.UserModified == false) )
                            {
                                //  Load preset file to get the WAV to use as the reference target
                                //  for scanning the source audio to determine source vs. target deltas
                                //
                                EU hlpini = new EU(pi.PresetFile);

                                // If the preset file holds no stream for TargetFile, the else
                                // branch below gives neutral values instead.
                                MemoryStream ms2 = hlpini.GetStream(pi.TargetFile);
                                if (ms2 != null)
                                {
                                    if (Sound.IsOgg(ms2))
                                        ms2 = Sound.OggToWav(ms2);

                                    ms2.Seek(0, SeekOrigin.Begin);

                                    targetbuff = new byte[ms2.Length];
                                    int bytes2 = ms2.Read(targetbuff, 0, (int)ms2.Length);
                                    ms2.Close();

                                    this._itemProgress = 60;

                                    _statusText = String.Format(MorphVOXPro.MyResources.LEARNING_ANALYZE, itemname);

                                    EventHub.Instance.RaiseGN(this, pi, this._overallProgress, ct, this._itemProgress, this._statusText);

                                    // Neutral starting values (pitch ratio 1, no envelope, no
                                    // timbre) that Learn receives and updates by ref.
                                    HS shift = new HS();
                                    shift.Shift = 1.0f;
                                    shift.Envelope = 0.0f;
                                    shift.Timbre = 0.0f;

                                    _statusText = String.Format(MorphVOXPro.MyResources.LEARNING_ANALYZE, itemname);

                                    // Uses the application's current sample rate rather than
                                    // anything passed to the constructor.
                                    _morph.Learn(ref shift, targetbuff, AppPreferences.Instance.SampleRate);

                                    // A negative learned Shift falls back to the preset's own
                                    // PitchShift. For example, Shift -1 gives item.Pitch =
                                    // pi.PitchShift.
                                    if (pi.NoPitchShift || shift.Shift < 0)
                                        item.Pitch = pi.PitchShift;
                                    else
                                        item.Pitch = shift.Shift;

                                    // The relative mode takes priority and ignores a negative
                                    // Shift. For example, learned timbre 0.2 plus preset timbre
                                    // 0.1 gives 0.3.
                                    if (pi.RelativeTimbreShift)
                                        item.TimbreShift = shift.Timbre + pi.Timbre;
                                    else if (pi.NoTimbreShift || shift.Shift < 0)
                                        item.TimbreShift = pi.Timbre;
                                    else
                                        item.TimbreShift = shift.Timbre;

                                    // Otherwise TimbreStrength keeps whatever value a new
                                    // LearningItem starts with.
                                    if (pi.NoTimbreStrength)
                                        item.TimbreStrength = pi.TimbreStrength;

                                    // Once set to 1, it is not lowered by later presets.
                                    if (shift.HasEnvelope)
                                        _profileUpgrade = 1;

                                    item.SourceEnvelope = shift.EnvelopeSource;
                                    item.TargetEnvelope = shift.EnvelopeTarget;
                                    item.SourceFrequency = shift.FrequencyShiftSource;
                                    item.TargetFrequency = shift.FrequencyShiftTarget;

                                    // EQPre is derived from the learned timbre and the
                                    // constructor's bands, with 4096 as the third argument.
                                    item.EQPre = AudioTools.EQBandsWithSource(shift.Timbre, _eqBands, 4096, AppPreferences.Instance.SampleRate);

                                    //  Store 10-band equalizer settings
                                    item.EQ[0] = pi.EQ.EQBand30;
                                    item.EQ[1] = pi.EQ.EQBand60;
                                    item.EQ[2] = pi.EQ.EQBand125;
                                    item.EQ[3] = pi.EQ.EQBand250;
                                    item.EQ[4] = pi.EQ.EQBand500;
                                    item.EQ[5] = pi.EQ.EQBand1000;
                                    item.EQ[6] = pi.EQ.EQBand2000;
                                    item.EQ[7] = pi.EQ.EQBand4000;
                                    item.EQ[8] = pi.EQ.EQBand8000;
                                    item.EQ[9] = pi.EQ.EQBand16000;

                                    //  Store effects settings
                                    //
                                    item.ClearEffects();
                                    // Cleared first, so an item never keeps effects when the
                                    // preset has none.
                                    if (pi.Effects != null)
                                        item.SetEffects(pi.Effects);

                                    //  Store spectral settings
                                    //
                                    item.SpectralPoints.Clear();

                                    // Points are added one by one into the item's own list, so the
                                    // item's list is separate from the preset's list.
                                    foreach(ZalriDor.VoiceMorph.PostFX.SpectralPoint	thePoint in pi.SpectralPoints)
                                        item.SpectralPoints.Add(thePoint);
                                    
                                    item.SpectralDrawMode = pi.SpectralDrawMode;

                                    // The VST settings are stored as the XML node's inner text.
                                    if (pi.VSTInfo != null)
                                        item.VSTInfo = pi.VSTInfo.InnerXml;

                                }
                                else
                                {
                                    //  Any where there are no target audio files, we get no pitch shift
                                    //  and 0 timbre.
                                    item.Pitch = 1.0f;
                                    item.TimbreShift = 0.0f;
                                }

                                // Reached both with and without target audio, so every freshly
                                // built item reports 80.
                                this._itemProgress = 80;

                                _statusText = String.Format(MorphVOXPro.MyResources.LEARNING_TAB_RESULTS, itemname);

                                EventHub.Instance.RaiseGN(this, pi, this._overallProgress, ct, this._itemProgress, this._statusText);

                                // Only freshly built items get these fields set; a reused
                                // user-modified item keeps its own.
                                item.PresetID = pi.PresetID;
                                item.PresetName = pi.PresetName;

                                item.DefaultMode = false;
                            }
                            else
                            {
                                //  The user modified values are kept as they are and added to
                                //  the collection of LearningItems for the LearningProfile.
                                //
                                item = learned;
                            }

                            // Each loaded preset contributes exactly one item, in preset order.
                            _profile.LearnedItems.Add(item);

                            this._itemProgress = 100;

                            _statusText = String.Format(MorphVOXPro.MyResources.LEARNING_FINISHED, itemname);

                            EventHub.Instance.RaiseGN(this, pi, this._overallProgress, ct, this._itemProgress, this._statusText);

                            // Pauses 100 ms per preset, so each step stays visible to observers of
                            // the progress fields.
                            Thread.Sleep(100);
                        }

                        // The check comes after the current preset's item is added, so that item
                        // stays in the profile when the loop stops.
                        if (_aborted)
                        {
                            _statusText = MorphVOXPro.MyResources.LEARNING_ABORT;
                            EventHub.Instance.RaiseGN(this, pi, this._overallProgress, ct, this._itemProgress, this._statusText);
                            break;
                        }
                    } //  end of for loop

                    // Called after the loop ends, whether it finished or was aborted, but not when
                    // the profile file is missing.
                    _morph.EndVMParms();
                } //  end of test for if s has been allocated
            } // end of test for existence of profile file

            // Passes the abort flag so the receiver can tell a completed run from an aborted one.
            EventHub.Instance.RaiseJN(this, _aborted);

            _busy = false;
            _finished = true;

        }

        //  Use this to abort learning process in another thread
        public void AbortLearning()
        {
            // The loop only checks this between presets, so the preset in progress completes
            // first.
            _aborted = true;
        }

    }
}
