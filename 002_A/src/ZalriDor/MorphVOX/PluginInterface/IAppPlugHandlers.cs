/*
 * The handler objects that IAppPlugInterface.GetAppHandler hands to an add-on: file formats
 * (A.XU), the add-on's filters in the voice chain (CFilterHandler), sound buffers that the add-on
 * plays through the program (WTAppPlugStreamSoundBufferHandler) and the voice splicer (A.MO).
 */
using System;
using System.Collections.Generic;

namespace ZalriDor.MorphVOX.PluginInterface
{
	public interface IAppPlugFileFormatHandler
	{
		string GetOpenFilterList();

		string GetOutputSaveAsFilterList();
	}

	public interface IAppPlugFilterHandler
	{
		bool LoadFilterModule(Guid uniqueVSTID, IntPtr hostHandle, String filename, int callerID);

		bool UnloadFilterModule(Guid uniqueVSTID, String filename, int callerID);

		void SetFilterActive(Guid uniqueVSTID, bool active);

		bool AddFilter(Guid uniqueVSTID, int index, int srcPins, int dstPins, int uniqueID, bool bypass, ref List<int> inputConnections, ref List<int> outputConnections);

		void RemoveAllFilters(Guid uniqueVSTID);

		void UpdateFilterStatus(Guid uniqueVSTID);

		bool CheckFilterStatus(Guid uniqueVSTID);

		void ToggleVSTBypass(Guid uniqueVSTID, int uniqueID, bool bypass);

		void SetVSTGain(Guid uniqueVSTID, int uniqueID, float gain);

		void SetVSTMix(Guid uniqueVSTID, int uniqueID, float mix);

		void SetVSTMasterBypass(Guid uniqueVSTID, bool bypass);

		void SetVSTMasterGain(Guid uniqueVSTID, float gain);

		void SetVSTMasterMix(Guid uniqueVSTID, float mix);

		void GetPostVSTValues(Guid uniqueVSTID, ref float left, ref float right);

		void GetAliasInfo(Guid uniqueVSTID);

		void SetPresetDirtyFlag(Guid uniqueVSTID);
	}

	public interface IAppPlugStreamSoundBufferHandler
	{
		/// <summary>
		/// Plays the buffer; when it ends the add-on with callerID gets UpdateStatus(1, "").
		/// </summary>
		void StartStreamBuffer(byte[] buffer, int callerID);

		void StopStreamBuffer();

		void PreviewStreamBuffer(byte[] buffer);

		bool IsPlayingAsync();
	}

	public interface IAppPlugVoiceSplicerHandler
	{
		void SetActive(bool active);

		string GetOpenFilterList();

		string[] GetOpenFilterExtensions();

		string GetOutputSaveAsFilterList();

		string[] GetOutputFormats();

		string[] GetSaveAsFilterExtensions();

		string[] GetOutputPresets(string outputFormat);

		void LoadFile(int pluginID, string filename);

		void CancelLoadFile();

		long GetAudioTime(string filename);

		void GetAudioFormat(out int bitDepth, out int channels, out double sampleRate);

		void FlushAudioGraphSegments();

		string GetAudioGraphSegment(string filename, int channelIndex, int sampleGraphSize, int startGraph, int endGraph);

		string GetAliasInfo();

		void PlayVoicePreview(Guid presetID);

		void SendPlaylist(string playlistStr);

		void PlayPlaylist(int pluginID, TimeSpan preferredStart, TimeSpan start, TimeSpan end, bool repeat);

		void StopPlaylist();

		void PausePlaylist();

		TimeSpan GetPlaylistPosition();

		void ToggleRepeat(bool repeat);

		void GetPostVolumeLevels(ref float left, ref float right);

		void SetVolume(float volume);

		float GetRenderProgress();

		void RenderToFile(string destinationFile, string fileTypeStr, string fileSettings, TimeSpan start, TimeSpan end, float volume);

		void CancelRenderToFile();
	}
}
