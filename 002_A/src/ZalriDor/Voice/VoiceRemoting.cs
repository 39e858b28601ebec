/*
 * Exposes voice, profile, morph, file-test and device controls as a remotable object. Each method
 * forwards to the A.EventHub singleton and returns its answer, passing this as sender where the
 * hub takes one. Pitch and timbre are clamped integers on this side and floats on the hub side,
 * and the getters invert those mappings.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ZalriDor.Voice;

namespace ZalriDor.Voice
{
	/// <summary>
	/// Deriving from MarshalByRefObject lets remoting callers hold a proxy, so each call runs in
	/// this process.
	/// </summary>
	public class VoiceRemoting : MarshalByRefObject
	{
		private const int _REMOTINGSDK_VERSION = 7;

		public VoiceRemoting()
		{
        }


        //----- Voice -----
        public List<string> GetVoiceList()
		{
			List<string> List = new List<string>();
			return A.EventHub.Instance.RequestWE(this);
		}

		public string GetVoiceName(string id)
		{
			return A.EventHub.Instance.RequestCE(this, id);
		}

		public void SetVoice(string id)
		{
			A.EventHub.Instance.RaiseRE(this, id);
		}

		public string GetCurrentVoiceID()
		{
			string text = string.Empty;
			return A.EventHub.Instance.RequestTE(this);
		}

        //----- Profile -----

		public List<string> GetProfileList()
		{
			List<string> List = new List<string>();
			return A.EventHub.Instance.RequestBE(this);
		}

		public string GetProfileName(string id)
		{
			string result = string.Empty;
			return A.EventHub.Instance.RequestVE(this, id);
		}

        public void SetProfile(string id)
		{
			A.EventHub.Instance.RaiseDE(this, id);
		}

		public string GetCurrentProfileID()
		{
			string result = string.Empty;
			return A.EventHub.Instance.RequestQE(this);
		}

		public void LearnCurrentProfile()
		{
			A.EventHub.Instance.RaiseZE(this);
		}

		public bool IsLearningProfile()
		{
			return A.EventHub.Instance.RequestUE(this);
		}

		public void ImportProfile(string profilePath)
		{
			string result;
			A.EventHub.Instance.RaiseOE(this, profilePath, out result);
        }

		public bool IsImportingProfile()
		{
			return A.EventHub.Instance.RequestIE(this);
		}

        //----- Morph -----

		public void SetMorph(bool isMorphing)
		{
			A.EventHub.Instance.RaiseXE(this, isMorphing);
		}

		public bool GetMorph()
		{
			return A.EventHub.Instance.RequestGE(this);
		}

		public void SetListen(bool isListening)
		{
			A.EventHub.Instance.RaiseJE(this, isListening);
		}

		public bool GetListen()
		{
			return A.EventHub.Instance.RequestAE(this);
		}

        //----- Utility -----

		public bool IsServerAlive()
		{
			// Returns true unconditionally; reaching it at all shows the remote channel works.
			return true;
		}

		public int GetSDKVersion()
		{
			// Returns the constant above so clients can compare versions.
			return _REMOTINGSDK_VERSION;
		}

        //----- Voice Adjust -----

		public void SetPitch(int pitch)
		{

			// -200 to 200 => 0.25 to 4.0
			pitch = Math.Min(200, Math.Max(-200, pitch));
			// Pitch maps exponentially to a ratio, 2^(pitch/100): 100 gives 2.0 and -100 gives
			// 0.5.
			float p = pitch / 100.0f;
			float val = (float)Math.Pow(2, p);
			A.EventHub.Instance.RaiseLH(val);

        }

		public int GetPitch()
		{
			// Inverts SetPitch with log base 2, clamped to ±2, then truncated. A ratio of 1.5
			// gives 0.585, returned as 58, so setting then getting can lose a step.
			float p = (float)Math.Log(A.EventHub.Instance.RequestWH(), 2);
			p = Math.Min(2.0f, Math.Max(-2.0f, p));
			return (int)(p * 100);
		}

		public void SetTimbre(int timbre)
		{
			timbre = Math.Min(100, Math.Max(-100, timbre));
			float p = timbre / 100.0f;
			// Positive timbre is halved and negative is not: 100 sends 0.5, while -100 sends -1.0.
			if (timbre >= 0)
			{
				p /= 2;
			}
			A.EventHub.Instance.RaiseCH(p);

        }

		public int GetTimbre()
		{
			float p = A.EventHub.Instance.RequestRH();
			if (p >= 0)
			{
				// Undoes the halving for non-negative values before clamping to ±1 and scaling
				// back to -100..100.
				p *= 2;
			}
            p = Math.Min(1.0f, Math.Max(-1.0f, p));
			return (int)(p * 100);
		}

		public void SetTimbreStrength(int timbreStrength)
		{
			// Clamped to 0..100 and sent as a 0..1 fraction; GetTimbreStrength multiplies back by
			// 100 without clamping.
			timbreStrength = Math.Min(100, Math.Max(0, timbreStrength));
			float p = timbreStrength / 100.0f;
			A.EventHub.Instance.RaiseTH(p);

        }

		public int GetTimbreStrength()
		{
			return (int)(A.EventHub.Instance.RequestBH() * 100);
		}

		public void SaveVoiceChanges()
		{
			A.EventHub.Instance.RaiseNH();
		}

		public void DiscardVoiceChanges()
		{
			A.EventHub.Instance.RaiseEH();
		}

        //----- File Test -----
		public bool SetPlayFile(string fileName)
		{
			return A.EventHub.Instance.RequestYW(fileName);
		}

		public bool IsFilePlaying()
		{
			return A.EventHub.Instance.RequestSW();
		}

		public void SetFileVolume(double volume)
		{
			A.EventHub.Instance.RaisePW(volume);
		}

		public void StartFile()
		{
			A.EventHub.Instance.RaiseKW();
		}

		public void PauseFile()
		{
			A.EventHub.Instance.RaiseEW();
		}

		public void StopFile()
		{
			A.EventHub.Instance.RaiseHW();
		}

		public void StartFileAtPosition(long msPos)
		{
			// The position is in milliseconds and is passed through unchanged.
			A.EventHub.Instance.RaiseNW(msPos);
		}

        //----- was -----

		public bool IsWASDriver()
		{
			return A.EventHub.Instance.RequestVH(this);
		}

		public void SetMicName(string deviceName, bool was)
		{
			A.EventHub.Instance.RaiseQH(this, deviceName, was);
		}

		public List<string> GetMicList(bool was)
		{
			return A.EventHub.Instance.RequestDH(this, was);
		}

		public string GetMicName()
		{
			return A.EventHub.Instance.RequestZH(this);
		}

		public List<string> GetSpeakerList(bool was)
		{
			return A.EventHub.Instance.RequestUH(this, was);
		}

        public void SetPlaybackName(string deviceName, bool was)
        {
			A.EventHub.Instance.RaiseOH(this, deviceName, was);
        }

        public string GetPlaybackName()
        {
            return A.EventHub.Instance.RequestIH(this);
        }

    }
}
