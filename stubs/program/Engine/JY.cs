// Stand-in for the real-time voice engine and its sound driver (outside code; no sound card here).
// The program's windows and pages drive it through JY (MC.tk, the pages' engine, the dialogs' player).
// Devices and the microphone are the stand-in device (StandInDevice); the audio runs in blocks of 50 ms
// on a timer, in real time. What it is handed is processed for real (EngineDsp; NAudio.Core reads and
// writes WAV, resamples and shifts the pitch): the morph, the effects chain, the sounds it plays and
// records. Levels and spectrum for the meters and the visualiser come from the audio it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using NAudio.Wave;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph.PostFX;

namespace A
{
	public partial class JY
	{
		private const int BlockMs = 50;
		private const int SpectrumBins = 512;

		/// <summary>A sound the engine plays: into the voice before the morph, after it, or straight to the playback device.</summary>
		private class Sound
		{
			public float[] Samples;
			public long Position;
			public float Volume = 1f;
			public bool Loop;
			public bool Paused;
			public SoundDoneHandler Done;
		}

		private readonly object sync = new object();
		private System.Threading.Timer pump;
		private int rate = 44100;
		private int playbackRate = 44100;
		private bool running;
		private bool bypass;
		private bool microphoneOn = true;
		private readonly EngineDsp.MorphState morph = new EngineDsp.MorphState();
		private readonly EngineDsp.Morpher voiceMorpher = new EngineDsp.Morpher();
		private readonly Dictionary<PostEffect, EngineDsp.EffectState> effectStates = new Dictionary<PostEffect, EngineDsp.EffectState>();
		private PostEffect[] chainSnapshot = new PostEffect[0];
		private float[] spectralPoints;
		private bool backgroundCancellation;

		private readonly List<Sound> preMorph = new List<Sound>();
		private readonly List<Sound> postMorph = new List<Sound>();
		private readonly List<Sound> direct = new List<Sound>();
		private Sound stream;
		private float streamVolume = 1f;
		private Sound background;
		private float backgroundVolume = 1f;
		private double soundVolume = 1.0;

		private readonly List<float[]> clips = new List<float[]>();
		private bool clipsOn;
		private Sound clip;
		private int nextClip;
		private double clipVolume = 1.0;
		private bool clipInSilence;
		private bool clipAllowVoice;
		private int clipReplacePercent;
		private bool clipMixVoice;
		private bool clipOneShot;
		private int clipSpaceMs;
		private int clipPostVoiceMs;
		private int sinceClipMs;
		private bool clipPlayedInBurst;
		private int silentMs;

		private float inputPeak;
		private float outputPeak;
		private float[] lastOutput = new float[0];

		public static JY Instance { get; private set; }

		public JY()
		{
			Instance = this;
		}

		#region devices

		/// <summary>Playback devices of the stand-in device.</summary>
		public static List<SS> MY(bool directShow, bool useWas)
		{
			return StandInDevice.Playback(directShow, useWas);
		}

		/// <summary>Record devices of the stand-in device; with loopback, the loop-back of the speakers too.</summary>
		public static List<SS> MY(bool useWas, bool directShow, bool loopback)
		{
			return StandInDevice.Record(directShow, useWas, loopback);
		}

		/// <summary>The record device of that name when there is one, else the default record device.</summary>
		public string YY(string inputName, bool useWas)
		{
			foreach (SS device in StandInDevice.Record(true, useWas, true))
			{
				if (device.Name == inputName)
				{
					return inputName;
				}
			}
			return StandInDevice.Record(true, useWas, false)[0].Name;
		}

		/// <summary>Name of the default playback device.</summary>
		public string YY(bool useWas)
		{
			return StandInDevice.Playback(true, useWas)[0].Name;
		}

		/// <summary>Id of the default record device.</summary>
		public Guid YY()
		{
			return StandInDevice.Record(false, true, false)[0].Id;
		}

		public Guid DefaultPlaybackDevice()
		{
			return StandInDevice.Playback(false, true)[0].Id;
		}

		/// <summary>The engine's own output driver is missing (none of the stand-in device's outputs is there).</summary>
		public bool DriverMissing
		{
			get { return StandInDevice.Playback(false, true).Count == 0; }
		}

		/// <summary>The copy is registered: asks the licence client, which knows no licence for a copy never bought.</summary>
		public static bool IsRegistered()
		{
			ZalriDor.Security.Client.Helpers.SSY status = ZalriDor.Security.Client.Helpers.NSY.MY(0);
			return status.Status == ZalriDor.Security.Client.Helpers.PSY.Activated || status.Status == ZalriDor.Security.Client.Helpers.PSY.Licensed;
		}

		#endregion

		#region engine

		/// <summary>Opens the engine on devices named for DirectShow.</summary>
		public void YY(Control owner, string input, string output, HS settings, bool listen, bool exclusive, float sampleRate,
			int bits, int channels, bool useWas, string requestedInput)
		{
			Open(settings, sampleRate);
		}

		/// <summary>Opens the engine on devices by id.</summary>
		public void MY(Control owner, Guid input, Guid output, HS settings, bool listen, bool exclusive, float sampleRate, int bits, int channels)
		{
			Open(settings, sampleRate);
		}

		private void Open(HS settings, float sampleRate)
		{
			lock (sync)
			{
				rate = sampleRate >= 8000f ? (int)sampleRate : 44100;
				EngineDsp.MorphState s = EngineDsp.MorphState.From(settings);
				morph.Shift = s.Shift;
				morph.Timbre = s.Timbre;
				morph.Strength = s.Strength;
				morph.TimeDomain = s.TimeDomain;
				morph.InputCurve = s.InputCurve;
				morph.OutputCurve = s.OutputCurve;
				morph.EnvelopeCurve = s.EnvelopeCurve;
				morph.MorphThreshold = s.MorphThreshold;
			}
		}

		public void Start()
		{
			lock (sync)
			{
				running = true;
				EnsurePump();
			}
		}

		public void Stop()
		{
			lock (sync)
			{
				running = false;
			}
		}

		/// <summary>Stops everything and lets go of the devices and keys.</summary>
		public void Close()
		{
			WY();
			lock (sync)
			{
				running = false;
				preMorph.Clear();
				postMorph.Clear();
				direct.Clear();
				stream = null;
				background = null;
				clip = null;
				CloseRecording();
				if (pump != null)
				{
					pump.Dispose();
					pump = null;
				}
			}
		}

		/// <summary>The engine is running.</summary>
		public bool SY
		{
			get { return running; }
		}

		/// <summary>Listen: the morphed voice also goes to the playback device. The stand-in device plays nothing
		/// out, so there is nothing to route.</summary>
		public void MY(bool listenOn)
		{
		}

		/// <summary>Listen through the given playback device (see above).</summary>
		public void HY(bool listenOn, string device)
		{
		}

		public void SetBypass(bool on)
		{
			lock (sync)
			{
				bypass = on;
			}
		}

		public void SetMicrophone(bool on)
		{
			lock (sync)
			{
				microphoneOn = on;
			}
		}

		/// <summary>Pitch ratio, 0.25 to 4.</summary>
		public void YY(float pitch)
		{
			lock (sync)
			{
				morph.Shift = pitch;
			}
		}

		/// <summary>Timbre shift and strength.</summary>
		public void VY(float timbre, float strength)
		{
			lock (sync)
			{
				morph.Timbre = timbre;
				morph.Strength = strength;
				morph.EnvelopeCurve = envelopeSource == null ? null
					: EngineDsp.EnvelopeCurve(envelopeSource, envelopeTarget, envelopeLength, strength);
			}
		}

		private float[] envelopeSource;
		private float[] envelopeTarget;
		private int envelopeLength;

		/// <summary>Time-domain morph mode.</summary>
		public void VY(bool timeDomain)
		{
			lock (sync)
			{
				morph.TimeDomain = timeDomain;
			}
		}

		/// <summary>Spectral envelopes of the speaker and of the target voice.</summary>
		public void QY(float[] source, float[] target, int length, float[] curveSource, float[] curveTarget, int mode,
			float frequencySource, float frequencyTarget)
		{
			lock (sync)
			{
				envelopeSource = source;
				envelopeTarget = target;
				envelopeLength = length;
				morph.EnvelopeCurve = EngineDsp.EnvelopeCurve(source, target, length, morph.Strength);
			}
		}

		/// <summary>Equalizer curve before the morph.</summary>
		public void MY(float[] curve)
		{
			lock (sync)
			{
				morph.InputCurve = curve;
			}
		}

		/// <summary>Equalizer curve after the morph.</summary>
		public void YY(float[] curve)
		{
			lock (sync)
			{
				morph.OutputCurve = curve;
			}
		}

		/// <summary>
		/// The spectral points (range 0 to 1 over 80 Hz to 5120 Hz on a log scale, amplitude -1 to 1 as
		/// -12 dB to +12 dB) become a gain curve over the spectrum.
		/// </summary>
		public void SetSpectralPoints(IEnumerable<SpectralPoint> points)
		{
			List<SpectralPoint> list = new List<SpectralPoint>();
			if (points != null)
			{
				list.AddRange(points);
			}
			list.Sort((a, b) => a.Range.CompareTo(b.Range));
			float[] curve = null;
			if (list.Count > 0)
			{
				curve = new float[SpectrumBins];
				for (int i = 0; i < curve.Length; i++)
				{
					double hz = (i + 0.5) * 22050.0 / curve.Length;
					float range = (float)((Math.Log(Math.Max(hz, 1.0) / 20.0, 2.0) - 2.0) / 6.0);
					float amplitude = list[0].Amplitude;
					for (int p = 0; p < list.Count; p++)
					{
						if (list[p].Range <= range)
						{
							amplitude = list[p].Amplitude;
							if (p + 1 < list.Count && list[p + 1].Range > list[p].Range)
							{
								float t = Math.Min(1f, (range - list[p].Range) / (list[p + 1].Range - list[p].Range));
								amplitude = list[p].Amplitude + (list[p + 1].Amplitude - list[p].Amplitude) * t;
							}
						}
					}
					curve[i] = (float)Math.Pow(10.0, amplitude * 12.0 / 20.0);
				}
			}
			lock (sync)
			{
				spectralPoints = curve;
				morph.SpectralCurve = Combine(spectralPoints, spectralTarget);
			}
		}

		private float[] spectralTarget;

		/// <summary>
		/// Target audio of the spectral processor: its long-term spectrum, normalised to a mean gain of 1,
		/// is laid on the voice. A buffer too short to hold audio clears the target.
		/// </summary>
		public void PY(byte[] target)
		{
			float[] curve = null;
			float[] samples = EngineDsp.Decode(target, 44100);
			if (samples.Length >= 256)
			{
				curve = new float[SpectrumBins];
				int frames = 0;
				for (int at = 0; at + 1024 <= samples.Length; at += 1024)
				{
					float[] frame = new float[1024];
					Array.Copy(samples, at, frame, 0, 1024);
					float[] magnitudes = EngineDsp.Magnitudes(frame, SpectrumBins);
					for (int i = 0; i < curve.Length; i++)
					{
						curve[i] += magnitudes[i];
					}
					frames++;
				}
				double mean = 0;
				foreach (float m in curve)
				{
					mean += m;
				}
				mean /= curve.Length;
				for (int i = 0; i < curve.Length; i++)
				{
					curve[i] = mean > 0 && frames > 0 ? (float)Math.Max(0.0625, Math.Min(16.0, curve[i] / mean)) : 1f;
				}
			}
			lock (sync)
			{
				spectralTarget = curve;
				morph.SpectralCurve = Combine(spectralPoints, spectralTarget);
			}
		}

		private static float[] Combine(float[] a, float[] b)
		{
			if (a == null || b == null)
			{
				return a ?? b;
			}
			float[] both = new float[a.Length];
			for (int i = 0; i < both.Length; i++)
			{
				both[i] = a[i] * b[i];
			}
			return both;
		}

		/// <summary>Hum filter on the given mains frequency.</summary>
		public void MY(bool on, int frequency)
		{
			lock (sync)
			{
				morph.HumOn = on;
				morph.HumFrequency = frequency;
			}
		}

		/// <summary>Morph threshold: quieter input (on a 0 to 32767 scale) passes unmorphed.</summary>
		public void YY(int threshold)
		{
			lock (sync)
			{
				morph.MorphThreshold = threshold;
			}
		}

		/// <summary>Background threshold: with background cancellation on, quieter input is silenced.</summary>
		public void SetBackgroundThreshold(int threshold)
		{
			lock (sync)
			{
				morph.GateThreshold = threshold;
				morph.GateOn = backgroundCancellation;
			}
		}

		/// <summary>Background cancellation on or off.</summary>
		public void PY(bool on)
		{
			lock (sync)
			{
				backgroundCancellation = on;
				morph.GateOn = on;
			}
		}

		/// <summary>Echo cancellation. The stand-in's output never reaches its microphone, so there is no echo to take out.</summary>
		public void KY(bool on)
		{
		}

		#endregion

		#region sounds

		/// <summary>Volume of the sounds and clips the engine plays.</summary>
		public void MY(double volume)
		{
			lock (sync)
			{
				soundVolume = volume;
			}
		}

		/// <summary>Plays a sound through the engine: with dsp, into the voice before the morph; else after it.</summary>
		public void MY(byte[] data, bool dsp, double volume, SoundDoneHandler done)
		{
			Sound sound = new Sound { Samples = EngineDsp.Decode(data, rate), Volume = (float)volume, Done = done };
			lock (sync)
			{
				(dsp ? preMorph : postMorph).Add(sound);
				EnsurePump();
			}
		}

		/// <summary>Plays a sound file through the engine after the morph, from a start in milliseconds.</summary>
		public void MY(string file, double volume, long startMs, SoundDoneHandler done)
		{
			Sound sound = new Sound { Samples = EngineDsp.DecodeFile(file, rate), Volume = (float)volume, Done = done };
			sound.Position = Math.Min(sound.Samples.Length, startMs * rate / 1000);
			lock (sync)
			{
				postMorph.Add(sound);
				EnsurePump();
			}
		}

		public void MY(string file, long startMs, double volume)
		{
			MY(file, volume, startMs, null);
		}

		/// <summary>
		/// Plays part of a sound file through the engine: count bytes (all when 0) from offset bytes of its
		/// 16-bit audio, at a speed of rate (1 is as recorded).
		/// </summary>
		public void MY(string file, double volume, SoundDoneHandler done, float speed, int offset, int count)
		{
			float[] all = EngineDsp.DecodeFile(file, rate);
			int from = Math.Max(0, Math.Min(all.Length, offset / 2));
			int length = count > 0 ? Math.Min(all.Length - from, count / 2) : all.Length - from;
			speed = speed > 0.01f ? speed : 1f;
			float[] part = new float[(int)(length / speed)];
			for (int i = 0; i < part.Length; i++)
			{
				part[i] = all[from + Math.Min(length - 1, (int)(i * speed))];
			}
			lock (sync)
			{
				postMorph.Add(new Sound { Samples = part, Volume = (float)volume, Done = done });
				EnsurePump();
			}
		}

		/// <summary>Format of the playback device: the sounds played straight to it are resampled to this rate.</summary>
		public void MY(float sampleRate, int bits, int channels)
		{
			lock (sync)
			{
				playbackRate = sampleRate >= 8000f ? (int)sampleRate : 44100;
			}
		}

		private void PlayDirect(float[] samples, double volume)
		{
			lock (sync)
			{
				direct.Clear();
				direct.Add(new Sound { Samples = samples, Volume = (float)volume });
				EnsurePump();
			}
		}

		/// <summary>Plays a buffer on the playback device of that name.</summary>
		public void MY(string device, byte[] data, double volume, bool useWas)
		{
			PlayDirect(EngineDsp.Decode(data, playbackRate), volume);
		}

		public void MY(Control owner, Guid device, byte[] data, double volume)
		{
			PlayDirect(EngineDsp.Decode(data, playbackRate), volume);
		}

		/// <summary>Plays a file on the playback device of that name.</summary>
		public void YY(string device, string file, double volume, bool useWas)
		{
			PlayDirect(EngineDsp.DecodeFile(file, playbackRate), volume);
		}

		public void YY(string file, string device, bool isWave, double volume, bool useWas)
		{
			PlayDirect(EngineDsp.DecodeFile(file, playbackRate), volume);
		}

		public void MY(Control owner, Guid device, string file, bool isWave, double volume)
		{
			PlayDirect(EngineDsp.DecodeFile(file, playbackRate), volume);
		}

		public void MY(string file, string device, double volume, bool useWas)
		{
			PlayDirect(EngineDsp.DecodeFile(file, playbackRate), volume);
		}

		public void MY(string file, Control owner, Guid device, double volume)
		{
			PlayDirect(EngineDsp.DecodeFile(file, playbackRate), volume);
		}

		public void MY(string file, string device, double volume, int channels, bool useWas)
		{
			PlayDirect(EngineDsp.DecodeFile(file, playbackRate), volume);
		}

		public void MY(string file, Control owner, Guid device, double volume, int channels)
		{
			PlayDirect(EngineDsp.DecodeFile(file, playbackRate), volume);
		}

		/// <summary>A sound is playing on the playback device or through the running engine.</summary>
		public bool KY()
		{
			lock (sync)
			{
				return direct.Exists(s => s.Position < s.Samples.Length) || running && preMorph.Count + postMorph.Count > 0;
			}
		}

		/// <summary>Stops what plays on the playback device and through the engine.</summary>
		public void BY()
		{
			lock (sync)
			{
				direct.Clear();
				preMorph.Clear();
				postMorph.Clear();
			}
		}

		/// <summary>Back to the start of what plays on the playback device, and on.</summary>
		public void RY()
		{
			lock (sync)
			{
				foreach (Sound s in direct)
				{
					s.Position = 0;
					s.Paused = false;
				}
			}
		}

		/// <summary>Pauses or resumes what plays on the playback device.</summary>
		public void TY()
		{
			lock (sync)
			{
				foreach (Sound s in direct)
				{
					s.Paused = !s.Paused;
				}
			}
		}

		#endregion

		#region file stream (add-ons)

		/// <summary>Loads a sound file for the add-ons' file stream, mixed after the morph; done runs at its end.</summary>
		public void MY(string file, SoundDoneHandler done)
		{
			float[] samples = EngineDsp.DecodeFile(file, rate);
			lock (sync)
			{
				stream = new Sound { Samples = samples, Paused = true, Done = done };
			}
		}

		public void SS()
		{
			lock (sync)
			{
				if (stream != null)
				{
					stream.Paused = false;
					EnsurePump();
				}
			}
		}

		public void YS()
		{
			lock (sync)
			{
				if (stream != null)
				{
					stream.Paused = true;
				}
			}
		}

		/// <summary>Moves the file stream to a position in milliseconds.</summary>
		public void MY(long positionMs)
		{
			lock (sync)
			{
				if (stream != null)
				{
					stream.Position = Math.Max(0, Math.Min(stream.Samples.Length, positionMs * rate / 1000));
				}
			}
		}

		public void KY(float volume)
		{
			lock (sync)
			{
				streamVolume = volume;
			}
		}

		/// <summary>The file stream is playing.</summary>
		public bool NY()
		{
			lock (sync)
			{
				return stream != null && !stream.Paused && stream.Position < stream.Samples.Length;
			}
		}

		#endregion

		#region background

		/// <summary>Background sound from a file, played in a loop after the morph.</summary>
		public void YY(string file)
		{
			float[] samples = EngineDsp.DecodeFile(file, rate);
			lock (sync)
			{
				background = new Sound { Samples = samples, Loop = true, Paused = true };
			}
		}

		/// <summary>Background sound from 16-bit mono samples at the engine's rate.</summary>
		public void SetBackgroundSamples(byte[] samples)
		{
			float[] decoded = EngineDsp.Decode(samples, rate);
			lock (sync)
			{
				background = new Sound { Samples = decoded, Loop = true, Paused = true };
			}
		}

		public void FY()
		{
			lock (sync)
			{
				if (background != null)
				{
					background.Paused = false;
					EnsurePump();
				}
			}
		}

		public void MS()
		{
			lock (sync)
			{
				if (background != null)
				{
					background.Paused = true;
				}
			}
		}

		public void PY(float volume)
		{
			lock (sync)
			{
				backgroundVolume = volume;
			}
		}

		#endregion

		#region clips

		/// <summary>Drops the translation clips.</summary>
		public void UY()
		{
			lock (sync)
			{
				clips.Clear();
				clip = null;
				nextClip = 0;
			}
		}

		/// <summary>Adds a translation clip (a WAV image or 16-bit mono samples).</summary>
		public void MY(byte[] data)
		{
			float[] samples = EngineDsp.Decode(data, rate);
			lock (sync)
			{
				clips.Add(samples);
			}
		}

		/// <summary>How the clips are played while the speaker talks.</summary>
		public void OY(double volume, bool inSilence, bool allowVoice, int replacePercent, bool mixVoice, bool oneShot,
			int timeSpaceMs, int postVoiceMs)
		{
			lock (sync)
			{
				clipVolume = volume;
				clipInSilence = inSilence;
				clipAllowVoice = allowVoice;
				clipReplacePercent = replacePercent;
				clipMixVoice = mixVoice;
				clipOneShot = oneShot;
				clipSpaceMs = timeSpaceMs;
				clipPostVoiceMs = postVoiceMs;
			}
		}

		public void LY(bool on)
		{
			lock (sync)
			{
				clipsOn = on;
			}
		}

		#endregion

		#region levels

		/// <summary>Peak level of the microphone, 0 to 1.</summary>
		public float MY()
		{
			lock (sync)
			{
				return inputPeak;
			}
		}

		/// <summary>Output levels, right and left (the stand-in output is mono).</summary>
		public void KY(ref float right, ref float left)
		{
			lock (sync)
			{
				right = outputPeak;
				left = outputPeak;
			}
		}

		/// <summary>Levels of the capture: what comes in, and what goes out.</summary>
		public void NY(ref float input, ref float output)
		{
			lock (sync)
			{
				input = inputPeak;
				output = outputPeak;
			}
		}

		/// <summary>Spectrum of the last output block: size magnitudes from 0 Hz to half the rate.</summary>
		public void MY(double[] spectrum, int size)
		{
			float[] block;
			lock (sync)
			{
				block = lastOutput;
			}
			float[] magnitudes = EngineDsp.Magnitudes(block, Math.Max(1, size));
			for (int i = 0; i < size && i < spectrum.Length; i++)
			{
				spectrum[i] = magnitudes[i];
			}
		}

		#endregion

		#region the audio pump

		private void EnsurePump()
		{
			if (pump == null)
			{
				pump = new System.Threading.Timer(Tick, null, BlockMs, BlockMs);
			}
		}

		private bool Idle()
		{
			return !running && recording == null && direct.Count == 0 && preMorph.Count == 0 && postMorph.Count == 0
				&& (stream == null || stream.Paused) && (background == null || background.Paused);
		}

		private void Tick(object state)
		{
			List<SoundDoneHandler> finished = new List<SoundDoneHandler>();
			lock (sync)
			{
				if (pump == null)
				{
					return;
				}
				Record();
				int count = rate * BlockMs / 1000;
				float[] voice = running ? StandInDevice.Read(count, rate) : new float[count];
				if (!microphoneOn || (talkKeyOn && !talkKeyDown))
				{
					Array.Clear(voice, 0, voice.Length);
				}
				if (running)
				{
					inputPeak = EngineDsp.Peak(voice);
				}
				if (spliceMode)
				{
					Array.Clear(voice, 0, voice.Length);
				}
				float[] output = new float[count];
				if (running)
				{
					Mix(preMorph, voice, 1f, finished);
					if (!bypass)
					{
						voiceMorpher.Process(voice, rate, morph);
						RunChain(voice);
					}
					Clips(voice, finished);
					Array.Copy(voice, output, count);
					Mix(postMorph, output, (float)soundVolume, finished);
					if (stream != null && !stream.Paused)
					{
						MixOne(stream, output, streamVolume, finished);
					}
					if (background != null && !background.Paused)
					{
						MixOne(background, output, backgroundVolume, finished);
					}
				}
				float[] played = new float[playbackRate * BlockMs / 1000];
				Mix(direct, played, 1f, finished);
				outputPeak = Math.Max(EngineDsp.Peak(output), EngineDsp.Peak(played));
				lastOutput = running ? output : played;
				if (Idle())
				{
					pump.Dispose();
					pump = null;
					inputPeak = 0f;
				}
			}
			foreach (SoundDoneHandler done in finished)
			{
				done();
			}
		}

		private void RunChain(float[] voice)
		{
			try
			{
				chainSnapshot = effectChain.ToArray();
			}
			catch (ArgumentException)
			{
				// The list changed while it was copied: the last copy stays for this block.
			}
			foreach (PostEffect effect in chainSnapshot)
			{
				if (effect == null || !effect.On)
				{
					continue;
				}
				EngineDsp.EffectState effectState;
				if (!effectStates.TryGetValue(effect, out effectState))
				{
					effectState = new EngineDsp.EffectState();
					effectStates[effect] = effectState;
				}
				EngineDsp.ApplyEffect(effect, voice, effectState, rate);
			}
		}

		private void Mix(List<Sound> sounds, float[] into, float volume, List<SoundDoneHandler> finished)
		{
			for (int i = sounds.Count - 1; i >= 0; i--)
			{
				if (MixOne(sounds[i], into, volume, finished))
				{
					sounds.RemoveAt(i);
				}
			}
		}

		/// <summary>Mixes the next block of a sound; true when it has ended.</summary>
		private static bool MixOne(Sound sound, float[] into, float volume, List<SoundDoneHandler> finished)
		{
			if (sound.Paused)
			{
				return false;
			}
			for (int i = 0; i < into.Length; i++)
			{
				if (sound.Position >= sound.Samples.Length)
				{
					if (!sound.Loop || sound.Samples.Length == 0)
					{
						if (sound.Done != null)
						{
							finished.Add(sound.Done);
						}
						return true;
					}
					sound.Position = 0;
				}
				into[i] += sound.Samples[sound.Position++] * sound.Volume * volume;
			}
			return false;
		}

		/// <summary>
		/// Plays the next translation clip when the speaker talks (or in silence when allowed), spaced by the
		/// time space. While a clip plays, it replaces the voice by the replace percentage unless the voice
		/// is allowed or mixed in.
		/// </summary>
		private void Clips(float[] voice, List<SoundDoneHandler> finished)
		{
			bool talking = EngineDsp.Peak(voice) * 32767f > Math.Max(morph.MorphThreshold, 300);
			silentMs = talking ? 0 : silentMs + BlockMs;
			if (silentMs > clipPostVoiceMs)
			{
				clipPlayedInBurst = false;
			}
			sinceClipMs += BlockMs;
			if (!clipsOn || clips.Count == 0)
			{
				return;
			}
			if (clip == null && (talking || clipInSilence) && sinceClipMs >= clipSpaceMs && !(clipOneShot && clipPlayedInBurst))
			{
				clip = new Sound { Samples = clips[nextClip], Volume = (float)clipVolume };
				nextClip = (nextClip + 1) % clips.Count;
				clipPlayedInBurst = true;
			}
			if (clip == null)
			{
				return;
			}
			float[] mixed = new float[voice.Length];
			if (MixOne(clip, mixed, 1f, finished))
			{
				clip = null;
				sinceClipMs = 0;
			}
			float voiceGain = clipAllowVoice || clipMixVoice ? 1f : 1f - Math.Max(0, Math.Min(100, clipReplacePercent)) / 100f;
			for (int i = 0; i < voice.Length; i++)
			{
				voice[i] = voice[i] * voiceGain + mixed[i];
			}
		}

		#endregion

		#region recording

		private class Recording
		{
			public WaveFileWriter Writer;
			public int Rate;
			public int Bits;
			public int Channels;
			public long Remaining;
			public EngineDsp.MorphState Morph;
			public EngineDsp.Morpher Morpher = new EngineDsp.Morpher();
		}

		private Recording recording;
		private byte[] captureBuffer;
		private int captureLength;
		private RecordBufferReadyHandler captureReady;

		/// <summary>
		/// Records the microphone of that name to a WAV file, morphed by the settings, for at most
		/// maxSeconds. Answers the index of the record device used.
		/// </summary>
		public int MY(string path, string device, HS settings, int maxSeconds, bool exclusive, float sampleRate, int bits,
			int channels, bool useWas)
		{
			List<SS> devices = StandInDevice.Record(true, useWas, true);
			StartRecording(path, settings, maxSeconds, sampleRate, bits, channels);
			return Math.Max(0, devices.FindIndex(d => d.Name == device));
		}

		public int MY(string path, Guid device, HS settings, int maxSeconds, bool exclusive, float sampleRate, int bits, int channels)
		{
			List<SS> devices = StandInDevice.Record(false, true, true);
			StartRecording(path, settings, maxSeconds, sampleRate, bits, channels);
			return Math.Max(0, devices.FindIndex(d => d.Id == device));
		}

		private void StartRecording(string path, HS settings, int maxSeconds, float sampleRate, int bits, int channels)
		{
			lock (sync)
			{
				CloseRecording();
				Recording r = new Recording();
				r.Rate = sampleRate >= 8000f ? (int)sampleRate : 44100;
				r.Bits = bits == 8 || bits == 24 || bits == 32 ? bits : 16;
				r.Channels = Math.Max(1, Math.Min(2, channels));
				r.Remaining = (long)Math.Max(1, maxSeconds) * r.Rate;
				r.Morph = EngineDsp.MorphState.From(settings);
				r.Writer = new WaveFileWriter(path, new WaveFormat(r.Rate, r.Bits, r.Channels));
				recording = r;
				EnsurePump();
			}
		}

		/// <summary>Stops the recording and closes its file.</summary>
		public void StopRecording()
		{
			lock (sync)
			{
				CloseRecording();
				inputPeak = running ? inputPeak : 0f;
			}
		}

		private void CloseRecording()
		{
			if (recording != null)
			{
				recording.Writer.Dispose();
				recording = null;
			}
		}

		/// <summary>While recording, each block written is also copied into the buffer and ready is told its length.</summary>
		public void MY(byte[] buffer, int length, RecordBufferReadyHandler ready)
		{
			lock (sync)
			{
				captureBuffer = buffer;
				captureLength = Math.Min(length, buffer == null ? 0 : buffer.Length);
				captureReady = ready;
			}
		}

		private void Record()
		{
			Recording r = recording;
			if (r == null)
			{
				return;
			}
			int count = (int)Math.Min(r.Remaining, r.Rate * BlockMs / 1000);
			float[] block = StandInDevice.Read(count, r.Rate);
			if (!microphoneOn)
			{
				Array.Clear(block, 0, block.Length);
			}
			inputPeak = EngineDsp.Peak(block);
			r.Morpher.Process(block, r.Rate, r.Morph);
			byte[] data = EngineDsp.Encode(block, count, r.Bits, r.Channels);
			r.Writer.Write(data, 0, data.Length);
			r.Remaining -= count;
			if (captureReady != null && captureBuffer != null && captureLength > 0)
			{
				int n = Math.Min(captureLength, data.Length);
				Array.Copy(data, captureBuffer, n);
				captureReady(n);
			}
			if (r.Remaining <= 0)
			{
				CloseRecording();
			}
		}

		#endregion
	}
}
