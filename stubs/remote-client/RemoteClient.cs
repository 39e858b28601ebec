// Example remote-control client (README): with the program running and its remote control on, it lists the
// voices through the program's TCP remoting service VoiceRemoting and, given a voice id, sets that voice.
// Run: mono RemoteClient.exe [port] [voice id]   (port: the program's remoting port setting, 9001 by default)
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using ZalriDor.Voice;

namespace RemoteClient
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 9001;
			ChannelServices.RegisterChannel(new TcpChannel(0), false);
			// The name the program registers the service under (MC.SY(true)): its hidden string 8488, which the
			// program's string accessor answers as s8488.
			string url = "tcp://127.0.0.1:" + port + "/s8488";
			VoiceRemoting voice = (VoiceRemoting)Activator.GetObject(typeof(VoiceRemoting), url);
			Console.WriteLine("server alive: " + voice.IsServerAlive() + ", SDK version " + voice.GetSDKVersion());
			foreach (string id in voice.GetVoiceList())
			{
				Console.WriteLine(id + "  " + voice.GetVoiceName(id));
			}
			if (args.Length > 1)
			{
				voice.SetVoice(args[1]);
				Console.WriteLine("current voice: " + voice.GetCurrentVoiceID());
			}
			return 0;
		}
	}
}
