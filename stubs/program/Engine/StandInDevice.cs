// Stand-in for the sound card and the voice engine's sound driver (outside code; no sound card here).
// It lists one playback and one record device (and a loop-back entry), by name for DirectShow and by
// Guid for the session API, and it is the engine's microphone: silence, or the WAV file that the
// environment variable VOICECHANGER_INPUT_WAV names, played in a loop.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace A
{
	internal static class StandInDevice
	{
		public const string InputVariable = "VOICECHANGER_INPUT_WAV";
		public const string PlaybackName = "Stand-in Speakers";
		public const string VirtualName = "Stand-in Voice Changer Output";
		public const string RecordName = "Stand-in Microphone";
		public const string LoopbackName = "Stand-in Speakers (loop-back)";

		private static readonly object sync = new object();
		private static string inputPath;
		/// <summary>The input file at each rate asked for, and where each reader of that rate is in it.</summary>
		private static readonly Dictionary<int, float[]> inputSamples = new Dictionary<int, float[]>();
		private static readonly Dictionary<int, long> inputPositions = new Dictionary<int, long>();

		public static List<SS> Playback(bool directShow, bool useWas)
		{
			return Entries(directShow, useWas, PlaybackName, VirtualName);
		}

		public static List<SS> Record(bool directShow, bool useWas, bool loopback)
		{
			return loopback ? Entries(directShow, useWas, RecordName, LoopbackName) : Entries(directShow, useWas, RecordName);
		}

		/// <summary>The session API (WAS) and DirectShow name the same endpoints differently, as the real ones do.</summary>
		private static List<SS> Entries(bool directShow, bool useWas, params string[] names)
		{
			List<SS> list = new List<SS>();
			foreach (string name in names)
			{
				string shown = directShow && !useWas ? "DirectSound: " + name : name;
				list.Add(new SS(shown, IdOf(shown)));
			}
			return list;
		}

		/// <summary>A stable id per device name, so that a stored device is found again on the next start.</summary>
		public static Guid IdOf(string name)
		{
			using (MD5 md5 = MD5.Create())
			{
				return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
			}
		}

		/// <summary>Reads the next block of the microphone at the given rate: the input file in a loop, or silence.</summary>
		public static float[] Read(int count, int rate)
		{
			float[] block = new float[count];
			lock (sync)
			{
				string path = Environment.GetEnvironmentVariable(InputVariable);
				if (path != inputPath)
				{
					inputPath = path;
					inputSamples.Clear();
					inputPositions.Clear();
				}
				if (string.IsNullOrEmpty(path))
				{
					return block;
				}
				float[] samples;
				if (!inputSamples.TryGetValue(rate, out samples))
				{
					try
					{
						samples = EngineDsp.DecodeFile(path, rate);
					}
					catch (Exception)
					{
						samples = new float[0];
					}
					inputSamples[rate] = samples;
					inputPositions[rate] = 0;
				}
				if (samples.Length == 0)
				{
					return block;
				}
				long position = inputPositions[rate];
				for (int i = 0; i < count; i++)
				{
					block[i] = samples[position];
					position = (position + 1) % samples.Length;
				}
				inputPositions[rate] = position;
			}
			return block;
		}
	}
}
