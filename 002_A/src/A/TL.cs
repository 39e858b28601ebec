/*
 * Dispatches a named request received over a pipe to a VoiceRemoting call and returns the result
 * as a JSON string. It also defines the PipeRequest data contract that carries the name and its
 * arguments. HandleRequest compares FunctionName against a fixed set of keys. Each match reads
 * only the argument fields that its call needs and wraps the outcome in a pipe result type.
 * Actions reply with a serialized zero and queries reply with their value. An unmatched name is
 * written to the console and yields an empty string.
 */
using ZalriDor.VoiceMorph.PipeRemoting;
using ZalriDor.Voice;
using System;
using System.IO.Pipes;
using System.Runtime.Serialization;
namespace A
{
	public class PipeCommandHandler
	{
		public PipeCommandHandler()
		{
		}
		/// <summary>
		/// A new VoiceRemoting is created for every request, so this class keeps no state between
		/// calls. Exceptions thrown by a voice call are not caught here and pass to the caller.
		/// </summary>
		public static string HandleRequest(PipeRequest request)
		{
			string response = string.Empty;
			VoiceRemoting voice = new VoiceRemoting();
			string functionName = request.FunctionName;
			// Keys are compared with ordinal, case-sensitive string equality, and the first branch
			// that matches handles the request.
			if (functionName == KD.UN(64874))
			{
				response = JsonHelper.Serialize<MVPipeBool>(new MVPipeBool(voice.IsServerAlive()));
			}
			else if (functionName == KD.UN(64901))
			{
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(voice.GetSDKVersion()));
			}
			else if (functionName == KD.UN(65009))
			{
				response = JsonHelper.Serialize<MVPipeStringList>(new MVPipeStringList(voice.GetVoiceList()));
			}
			else if (functionName == KD.UN(65034))
			{
				response = JsonHelper.Serialize<MVPipeString>(new MVPipeString(voice.GetVoiceName(request.StrVal)));
			}
			else if (functionName == KD.UN(65059))
			{
				voice.SetVoice(request.StrVal);
				// Actions that produce no result reply with MVPipeInt 0, so the client still gets
				// a JSON body it can parse.
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65161))
			{
				response = JsonHelper.Serialize<MVPipeString>(new MVPipeString(voice.GetCurrentVoiceID()));
			}
			else if (functionName == KD.UN(65301))
			{
				response = JsonHelper.Serialize<MVPipeStringList>(new MVPipeStringList(voice.GetProfileList()));
			}
			else if (functionName == KD.UN(65330))
			{
				response = JsonHelper.Serialize<MVPipeString>(new MVPipeString(voice.GetProfileName(request.StrVal)));
			}
			else if (functionName == KD.UN(65388))
			{
				voice.SetProfile(request.StrVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65472))
			{
				response = JsonHelper.Serialize<MVPipeString>(new MVPipeString(voice.GetCurrentProfileID()));
			}
			else if (functionName == KD.UN(65511))
			{
				voice.LearnCurrentProfile();
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65231))
			{
				response = JsonHelper.Serialize<MVPipeBool>(new MVPipeBool(voice.IsLearningProfile()));
			}
			else if (functionName == KD.UN(64928))
			{
				voice.ImportProfile(request.StrVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65628))
			{
				response = JsonHelper.Serialize<MVPipeBool>(new MVPipeBool(voice.IsImportingProfile()));
			}
			else if (functionName == KD.UN(65076))
			{
				voice.SetMorph(request.BoolVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65093))
			{
				response = JsonHelper.Serialize<MVPipeBool>(new MVPipeBool(voice.GetMorph()));
			}
			else if (functionName == KD.UN(65665))
			{
				voice.SetListen(request.BoolVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65684))
			{
				response = JsonHelper.Serialize<MVPipeBool>(new MVPipeBool(voice.GetListen()));
			}
			else if (functionName == KD.UN(65110))
			{
				voice.SetPitch(request.IntVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65127))
			{
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(voice.GetPitch()));
			}
			else if (functionName == KD.UN(65703))
			{
				voice.SetTimbre(request.IntVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65722))
			{
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(voice.GetTimbre()));
			}
			else if (functionName == KD.UN(65266))
			{
				voice.SetTimbreStrength(request.IntVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65196))
			{
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(voice.GetTimbreStrength()));
			}
			else if (functionName == KD.UN(65779))
			{
				voice.SaveVoiceChanges();
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65550))
			{
				voice.DiscardVoiceChanges();
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65812))
			{
				// SetPlayFile is the only Set call whose own bool result is returned, not a fixed
				// zero.
				response = JsonHelper.Serialize<MVPipeBool>(new MVPipeBool(voice.SetPlayFile(request.StrVal)));
			}
			else if (functionName == KD.UN(64955))
			{
				response = JsonHelper.Serialize<MVPipeBool>(new MVPipeBool(voice.IsFilePlaying()));
			}
			else if (functionName == KD.UN(64982))
			{
				// DoubleVal is read only here, and LongVal only by the start-at-position branch.
				voice.SetFileVolume(request.DoubleVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65741))
			{
				voice.StartFile();
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65760))
			{
				voice.PauseFile();
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65144))
			{
				voice.StopFile();
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65589))
			{
				voice.StartFileAtPosition(request.LongVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65835))
			{
				response = JsonHelper.Serialize<MVPipeBool>(new MVPipeBool(voice.IsWASDriver()));
			}
			else if (functionName == KD.UN(65409))
			{
				// The mic and playback device calls take BoolVal as a second argument next to
				// StrVal. The list queries take BoolVal alone.
				voice.SetMicName(request.StrVal, request.BoolVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65451))
			{
				response = JsonHelper.Serialize<MVPipeStringList>(new MVPipeStringList(voice.GetMicList(request.BoolVal)));
			}
			else if (functionName == KD.UN(65430))
			{
				response = JsonHelper.Serialize<MVPipeString>(new MVPipeString(voice.GetMicName()));
			}
			else if (functionName == KD.UN(65359))
			{
				response = JsonHelper.Serialize<MVPipeStringList>(new MVPipeStringList(voice.GetSpeakerList(request.BoolVal)));
			}
			else if (functionName == KD.UN(65858))
			{
				voice.SetPlaybackName(request.StrVal, request.BoolVal);
				response = JsonHelper.Serialize<MVPipeInt>(new MVPipeInt(0));
			}
			else if (functionName == KD.UN(65889))
			{
				response = JsonHelper.Serialize<MVPipeString>(new MVPipeString(voice.GetPlaybackName()));
			}
			else
			{
				// Unknown names are reported but not rejected: response stays empty, so the caller
				// receives an empty string instead of an error.
				Console.WriteLine(KD.UN(65920) + request.FunctionName + KD.UN(9836));
			}
			return response;
		}
	}
}
namespace ZalriDor.VoiceMorph.PipeRemoting
{
	/// <summary>
	/// Every field is exposed as a DataMember, so a data-contract serializer can carry all six
	/// values. When a request omits a member, that field keeps its default of null, false or 0.
	/// </summary>
	[DataContract]
	public class PipeRequest
	{
		private string functionName;
		private string strVal;
		private bool boolVal;
		private int intVal;
		private double doubleVal;
		private long longVal;
		public PipeRequest()
		{
		}
		[DataMember]
		public string FunctionName
		{
			get
			{
				return functionName;
			}
			set
			{
				functionName = value;
			}
		}
		[DataMember]
		public string StrVal
		{
			get
			{
				return strVal;
			}
			set
			{
				strVal = value;
			}
		}
		[DataMember]
		public bool BoolVal
		{
			get
			{
				return boolVal;
			}
			set
			{
				boolVal = value;
			}
		}
		[DataMember]
		public int IntVal
		{
			get
			{
				return intVal;
			}
			set
			{
				intVal = value;
			}
		}
		[DataMember]
		public double DoubleVal
		{
			get
			{
				return doubleVal;
			}
			set
			{
				doubleVal = value;
			}
		}
		[DataMember]
		public long LongVal
		{
			get
			{
				return longVal;
			}
			set
			{
				longVal = value;
			}
		}
	}
}
