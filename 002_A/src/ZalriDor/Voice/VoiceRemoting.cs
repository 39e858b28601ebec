using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ZalriDor.Voice;

namespace ZalriDor.Voice
{
	/// <summary>
	/// Derives from MarshalByRefObject so remote callers get a proxy and every call runs in the
	/// process that hosts this object.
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
			return A.TW.MY.MY(this);
		}

		public string GetVoiceName(string id)
		{
			return A.TW.MY.dxe(this, id);
		}

		public void SetVoice(string id)
		{
			A.TW.MY.SY(this, id);
		}

		public string GetCurrentVoiceID()
		{
			string text = string.Empty;
			return A.TW.MY.dxr(this);
		}

        //----- Profile -----

		public List<string> GetProfileList()
		{
			List<string> List = new List<string>();
			return A.TW.MY.dxb(this);
		}

		public string GetProfileName(string id)
		{
			string result = string.Empty;
			return A.TW.MY.YY(this, id);
		}

        public void SetProfile(string id)
		{
			A.TW.MY.PY(this, id);
		}

		public string GetCurrentProfileID()
		{
			string result = string.Empty;
			return A.TW.MY.dxc(this);
		}

		public void LearnCurrentProfile()
		{
			A.TW.MY.EY(this);
		}

		public bool IsLearningProfile()
		{
			return A.TW.MY.dxs(this);
		}

		public void ImportProfile(string profilePath)
		{
			string result;
			A.TW.MY.MY(this, profilePath, out result);
        }

		public bool IsImportingProfile()
		{
			return A.TW.MY.dxd(this);
		}

        //----- Morph -----

		public void SetMorph(bool isMorphing)
		{
			A.TW.MY.SY(this, isMorphing);
		}

		public bool GetMorph()
		{
			return A.TW.MY.dxf(this);
		}

		public void SetListen(bool isListening)
		{
			A.TW.MY.PY(this, isListening);
		}

		public bool GetListen()
		{
			return A.TW.MY.dxj(this);
		}

        //----- Utility -----

		public bool IsServerAlive()
		{
			// Always true. A caller that gets this answer has reached the server, so the remote
			// channel works.
			return true;
		}

		public int GetSDKVersion()
		{
			// Returns the same number as _REMOTINGSDK_VERSION. Keep the two equal.
			return 7;
		}

        //----- Voice Adjust -----

		public void SetPitch(int pitch)
		{

			// -200 to 200 => 0.25 to 4.0
			pitch = Math.Min(200, Math.Max(-200, pitch));
			// Each 100 steps is one octave. For example, 100 gives 2^1 = 2.0, -200 gives 2^-2 =
			// 0.25, and 0 gives 1.0.
			float p = pitch / 100.0f;
			float val = (float)Math.Pow(2, p);
			A.TW.MY.MY(val);

        }

		public int GetPitch()
		{
			// This is the inverse of SetPitch. For example, a stored 0.5 gives log2 = -1, which is
			// returned as -100. The clamp keeps the result within -200..200, and the int cast
			// truncates toward zero.
			float p = (float)Math.Log(A.TW.MY.dxm(), 2);
			p = Math.Min(2.0f, Math.Max(-2.0f, p));
			return (int)(p * 100);
		}

		public void SetTimbre(int timbre)
		{
			timbre = Math.Min(100, Math.Max(-100, timbre));
			float p = timbre / 100.0f;
			// Positive values are halved and negative values are not. So 100 is stored as 0.5 and
			// -100 as -1.0. GetTimbre depends on this asymmetry.
			if (timbre >= 0)
			{
				p /= 2;
			}
			A.TW.MY.YY(p);

        }

		public int GetTimbre()
		{
			float p = A.TW.MY.YY();
			// Undoes the halving done in SetTimbre. For example, a stored 0.5 is returned as 100.
			if (p >= 0)
			{
				p *= 2;
			}
            p = Math.Min(1.0f, Math.Max(-1.0f, p));
			return (int)(p * 100);
		}

		public void SetTimbreStrength(int timbreStrength)
		{
			// Clamped to 0..100 and stored as 0.0..1.0. For example, 40 is stored as 0.4.
			timbreStrength = Math.Min(100, Math.Max(0, timbreStrength));
			float p = timbreStrength / 100.0f;
			A.TW.MY.SY(p);

        }

		public int GetTimbreStrength()
		{
			return (int)(A.TW.MY.SY() * 100);
		}

		public void SaveVoiceChanges()
		{
			A.TW.MY.MY();
		}

        //----- File Test -----
		public bool SetPlayFile(string fileName)
		{
			return A.TW.MY.dxx(fileName);
		}

		public bool IsFilePlaying()
		{
			return A.TW.MY.dxu();
		}

		public void SetFileVolume(double volume)
		{
			A.TW.MY.YY(volume);
		}

		public void StartFile()
		{
			A.TW.MY.LY();
		}

		public void PauseFile()
		{
			A.TW.MY.WY();
		}

		public void StopFile()
		{
			A.TW.MY.CY();
		}

		public void StartFileAtPosition(long msPos)
		{
			A.TW.MY.MY(msPos);
		}

        //----- was -----

		public bool IsWASDriver()
		{
			return A.TW.MY.dxl(this);
		}

		public void SetMicName(string deviceName, bool was)
		{
			A.TW.MY.SY(this, deviceName, was);
		}

		public List<string> GetMicList(bool was)
		{
			return A.TW.MY.dxh(this, was);
		}

		public string GetMicName()
		{
			return A.TW.MY.dxg(this);
		}

		public List<string> GetSpeakerList(bool was)
		{
			return A.TW.MY.dxi(this, was);
		}

        public void SetPlaybackName(string deviceName, bool was)
        {
			A.TW.MY.PY(this, deviceName, was);
        }

        public string GetPlaybackName()
        {
            return A.TW.MY.dxk(this);
        }

    }
}
