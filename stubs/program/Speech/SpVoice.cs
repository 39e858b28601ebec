// Stand-in for the SAPI text-to-speech voice SpeechLib.SpVoice (a Windows COM object that can't be had here).
// It makes no sound: it keeps each text it is asked to speak, in order, and writes it to the console
// ("speech: <text>"), so an alarm or a spoken time can be seen to have been said.
using System;
using System.Collections.Generic;

namespace SpeechLib
{
	public class SpVoice
	{
		private static readonly List<string> spoken = new List<string>();

		/// <summary>
		/// The texts spoken so far in this process, oldest first.
		/// </summary>
		public static string[] Spoken
		{
			get { lock (spoken) { return spoken.ToArray(); } }
		}

		public int Speak(string Text, SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault)
		{
			lock (spoken)
			{
				spoken.Add(Text);
			}
			Console.WriteLine("speech: " + Text);
			return 1;
		}
	}
}
