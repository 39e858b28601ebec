using System;
using System.IO;
using System.Collections;
using ZalriDor.MorphGlue;
using ZalriDor.MorphSkin;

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
    System.Collections.ArrayList clips = new System.Collections.ArrayList();

    public SpeechBuilder()
    {
      engine = null;
      errorMessage = String.Empty;
      tempFile = String.Empty;
      outputFile = String.Empty;
      buildMode = KS.Standard;
      preset = null;
      soundEffects = null;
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
    /// Removes the temporary and output files and clears the paths so a second call does nothing.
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

    public bool Prepare(string sourcePath, string targetPath, HS parameters, string presetFile, KS mode, float sampleRate, int bitsPerSample, int channels)
    {
      // Model-file mode needs the configured model path to exist; otherwise nothing is stored and
      // false is returned.
      if (KS.ModelFile == mode)
      {
        if (!File.Exists(NC.MY.AY))
        {
          return false;
        }
      }
      buildMode = mode;
      presetFileName = presetFile;
      sourceFile = sourcePath;
      targetFile = targetPath;
      // Deletes any earlier output file before taking the new target as the output.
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
    /// Runs synchronously; callers run it on a worker thread and poll Progress and IsFinished, or
    /// call Cancel.
    /// </summary>
    public void Build()
    {
      progress = 0;
      finished = false;
      cancelled = false;
      if (engine.MY(sourceFile, outputFile, morphParameters, NC.MY.AY,
        ES.MY(buildMode), presetFileName, buildMode, rate,
        bits, channelCount))
      {
        if (null != postEffects)
        {
          foreach (PostEffect effect in postEffects)
          {
            engine.MY(effect);
          }
        }
        if (null != soundEffects && soundEffects.MY)
        {
          engine.MY(soundEffects.acm, soundEffects.aci);
          engine.SY(true);
          engine.PY(soundEffects.YY);
          engine.MY(soundEffects.ack);
          engine.YY(soundEffects.acj);

          System.Collections.Generic.Dictionary<int, TO>.Enumerator layers = soundEffects.acl.GetEnumerator();
          while (layers.MoveNext())
          {
            TO layer = layers.Current.Value;
            int id = layer.PY;
            engine.MY(layer.MY, layer.YY, layer.SY, id,
              layer.chx, ref layer.chy, ref layer.chz);
            engine.YY(id, layer.cib);
            engine.MY(id, layer.cia);
          }
          engine.EY();
        }
        // Effects, layers and clips are all set up before the engine starts.
        ApplyTranslationClips();
        if (NC.MY.IS)
        {
          engine.HY(NC.MY.PY,NC.MY.KY);
        }
        engine.MY();
        // Polls every half second until the engine reports done or Cancel is called.
        while (!engine.YY() && !cancelled)
        {
          progress = engine.MY();
          TW.MY.MY(this, progress);
          System.Threading.Thread.Sleep(500);
        }
        engine.PY();
      }
      else
      {
        errorMessage = engine.MY;
      }
      if (tempFile.Length > 0)
      {
        File.Delete(tempFile);
        tempFile = String.Empty;
      }
      // The output path is cleared on every path, so a later DeleteFiles no longer removes the
      // produced file.
      outputFile = String.Empty;
      finished = true;
      TW.MY.MY(this, engine.MY, engine.MY);
    }
    public void SetPostEffects(System.Collections.Generic.List<ZalriDor.MorphGlue.PostEffect> effects)
    {
      postEffects = effects;
    }
    public void SetSoundEffects(WC effects)
    {
      soundEffects = effects;
    }
    public void SetPreset(ZalriDor.VoiceMorph.PresetItem presetItem, ArrayList clipList)
    {
      preset = presetItem;
      clips = clipList;
    }
    private void ApplyTranslationClips()
    {
      if (null != preset)
      {
        if (preset.TranslationPreset && null != engine)
        {
          engine.YY();
          foreach (byte[] clip in clips)
          {
            engine.MY(clip);
          }
          engine.SY(NC.MY.GY,
            preset.ClipInSilence,
            preset.ClipAllowVoice,
            preset.ClipReplacePercent,
            preset.ClipMixVoice,
            preset.ClipOneShot,
            preset.ClipTimeSpace,
            preset.ClipPostVoiceTime);
          engine.YY(true);
        }
      }
    }
    public void Cancel()
    {
      // Repeated calls stop the engine only once.
      if (!cancelled)
      {
        if (null != engine)
        {
          engine.KY();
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
