/*
 * Runs one engine job that turns sourceFile into outputFile with given morph parameters and output
 * format. Prepare records the settings and creates the engine and must come first. Build opens the
 * engine, adds any post effects, plugin regions and translation clips, and then polls every 500
 * ms, raising progress through EventHub until the engine finishes or Cancel sets the flag. Cancel
 * and IsCancelled are read while Build or AudioDecoder.Decode are running.
 */
using System;
using System.IO;
using System.Collections;
using ZalriDor.MorphGlue;

namespace A
{
  public class SpeechBuilder
  {
    private ES engine;
    private int progress;
    private bool finished;
    private bool cancelled;
    private string errorMessage;
    private float rate;
    private int bits;
    private int channelCount;
    private string sourceFile;
    private string targetFile;
    private KS buildMode;
    private string presetFileName;
    private string outputFile;
    private string tempFile;
    private HS morphParameters;
    private System.Collections.Generic.List<ZalriDor.MorphGlue.PostEffect> postEffects;
    private ZalriDor.VoiceMorph.PresetItem preset;
    private WC soundEffects;
    /// <summary>
    /// Byte arrays handed to the engine as clips; replaced by SetPreset.
    /// </summary>
    System.Collections.ArrayList clips = new System.Collections.ArrayList();

    public SpeechBuilder()
    {
      engine = null;
      errorMessage = String.Empty;
      tempFile = String.Empty;
      outputFile = String.Empty;
      buildMode = KS.Wave;
      preset = null;
      soundEffects = null;
      // Defaults of 44100 Hz, 16-bit mono until Prepare sets the format.
      rate = 44100f;
      bits = 16;
      channelCount = 1;
    }
    public string OutputPath
    {
      set
      {
        outputFile = value;
      }
      get
      {
        return outputFile;
      }
    }
    /// <summary>
    /// Deletes the temporary and output files whose paths are set and clears the paths; an empty
    /// path means there is nothing to delete.
    /// </summary>
    public void DeleteFiles()
    {
      if (tempFile.Length > 0)
      {
        File.Delete(tempFile);
        tempFile = String.Empty;
      }
      if (outputFile.Length > 0)
      {
        File.Delete(outputFile);
        outputFile = String.Empty;
      }
    }

    /// <summary>
    /// Returns false only in MP3 mode when the library path in AppPreferences doesn't exist.
    /// Otherwise it deletes any earlier output file, stores the settings and creates a fresh
    /// engine.
    /// </summary>
    public bool Prepare(string sourcePath, string targetPath, HS parameters, string presetFile, KS mode, float sampleRate, int bitsPerSample, int channels)
    {
      if (KS.MP3 == mode)
      {
        if (!File.Exists(AppPreferences.Instance.Mp3Dll))
        {
          return false;
        }
      }
      buildMode = mode;
      presetFileName = presetFile;
      sourceFile = sourcePath;
      targetFile = targetPath;
      if (outputFile.Length > 0)
      {
        File.Delete(outputFile);
        outputFile = String.Empty;
      }
      outputFile = targetFile;
      morphParameters = parameters;
      engine = new ES();
      rate = sampleRate;
      bits = bitsPerSample;
      channelCount = channels;
      return true;
    }
    /// <summary>
    /// Resets progress and the flags and calls engine.Open with the stored settings. When Open
    /// fails, only the error message is kept. In both cases the temp file is removed, the output
    /// path cleared, finished set and PE raised with the engine's error state.
    /// </summary>
    public void Build()
    {
      progress = 0;
      finished = false;
      cancelled = false;
      if (engine.Open(sourceFile, outputFile, morphParameters, AppPreferences.Instance.Mp3Dll,
        ES.FormatExtension(buildMode), presetFileName, buildMode, rate,
        bits, channelCount))
      {
        if (null != postEffects)
        {
          foreach (PostEffect effect in postEffects)
          {
            engine.AddEffect(effect);
          }
        }
        // Plugin settings are applied only when soundEffects is set and its MY value is true; each
        // entry of acl adds one region, and its keys aren't used.
        if (null != soundEffects && soundEffects.MY)
        {
          engine.SetPlugin(soundEffects.acm, soundEffects.aci);
          engine.SetPluginOn(true);
          engine.SetPluginBypass(soundEffects.YY);
          engine.SetPluginGains(soundEffects.ack, soundEffects.acj);

          System.Collections.Generic.Dictionary<int, TO>.Enumerator layers = soundEffects.acl.GetEnumerator();
          while (layers.MoveNext())
          {
            TO layer = layers.Current.Value;
            int id = layer.PY;
            engine.AddPluginRegion(layer.MY, layer.YY, layer.SY, id,
              layer.chx, ref layer.chy, ref layer.chz);
            engine.SetRegionInverse(id, layer.cib);
            engine.SetRegionMix(id, layer.cia);
          }
          engine.ApplyPlugin();
        }
        ApplyTranslationClips();
        if (AppPreferences.Instance.UnvoicedParser)
        {
          engine.SetUnvoicedRange(AppPreferences.Instance.UnvoicedMaxMagn,AppPreferences.Instance.UnvoicedMinMagn);
        }
        engine.Start();
        // Polls every 500 ms and forwards engine.Progress as a progress event.
        while (!engine.IsDone && !cancelled)
        {
          progress = engine.Progress;
          EventHub.Instance.RaiseSE(this, progress);
          System.Threading.Thread.Sleep(500);
        }
        engine.Stop();
      }
      else
      {
        errorMessage = engine.ErrorMessage;
      }
      if (tempFile.Length > 0)
      {
        File.Delete(tempFile);
        tempFile = String.Empty;
      }
      // Clearing the path keeps a later Prepare or DeleteFiles from deleting the finished output.
      outputFile = String.Empty;
      finished = true;
      EventHub.Instance.RaisePE(this, engine.HasError, engine.ErrorMessage);
    }
    public void SetPostEffects(System.Collections.Generic.List<ZalriDor.MorphGlue.PostEffect> effects)
    {
      postEffects = effects;
    }
    public void SetSoundEffects(WC effects)
    {
      soundEffects = effects;
    }
    /// <summary>
    /// Keeps the caller's clip list itself, so later changes to that list are seen when Build runs.
    /// </summary>
    public void SetPreset(ZalriDor.VoiceMorph.PresetItem presetItem, ArrayList clipList)
    {
      preset = presetItem;
      clips = clipList;
    }
    /// <summary>
    /// Loads clips and clip options only when the preset is a translation preset and an engine
    /// exists; every clip element must be a byte array.
    /// </summary>
    private void ApplyTranslationClips()
    {
      if (null != preset)
      {
        if (preset.TranslationPreset && null != engine)
        {
          engine.ClearClips();
          foreach (byte[] clip in clips)
          {
            engine.AddClip(clip);
          }
          engine.SetClipOptions(AppPreferences.Instance.MorphThreshold,
            preset.ClipInSilence,
            preset.ClipAllowVoice,
            preset.ClipReplacePercent,
            preset.ClipMixVoice,
            preset.ClipOneShot,
            preset.ClipTimeSpace,
            preset.ClipPostVoiceTime);
          engine.SetClipsOn(true);
        }
      }
    }
    /// <summary>
    /// Calls engine.Cancel at most once and sets the flag that ends Build's loop and stops
    /// AudioDecoder's callbacks.
    /// </summary>
    public void Cancel()
    {
      if (!cancelled)
      {
        if (null != engine)
        {
          engine.Cancel();
        }
        cancelled = true;
      }
    }
    public bool IsCancelled
    {
      get
      {
        return cancelled;
      }
    }
    public int Progress
    {
      get
      {
        return progress;
      }
    }
    public bool IsFinished
    {
      get
      {
        return finished;
      }
    }
    public string ErrorMessage
    {
      get
      {
        return errorMessage;
      }
    }
  }
}
