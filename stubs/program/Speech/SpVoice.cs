// Stand-in for the SAPI text-to-speech voice SpeechLib.SpVoice (a Windows COM object that can't be had here).
// It makes no sound: it writes each text it is asked to speak to the console ("speech: <text>"), so an alarm
// or a spoken time can be seen to have been said.
using System;

namespace SpeechLib
{
	public class SpVoice
	{
		public int Speak(string Text, SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault)
		{
			Console.WriteLine("speech: " + Text);
			return 1;
		}
	}
}
