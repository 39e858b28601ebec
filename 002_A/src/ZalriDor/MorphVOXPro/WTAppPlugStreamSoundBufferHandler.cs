using System;
using System.Windows.Forms;

using PluginAPI = ZalriDor.MorphVOX.PluginInterface;

namespace ZalriDor.MorphVOXPro
{
    /// <summary>
    /// Plugins reach this object by reference across remoting, so calls run in this process.
    /// </summary>
    class WTAppPlugStreamSoundBufferHandler : MarshalByRefObject, PluginAPI.IAppPlugStreamSoundBufferHandler, IDisposable
    {
        private PVEventHandler eventHandler;
        private int callerProcID;

        public WTAppPlugStreamSoundBufferHandler()
        {
            // create our event handler.
            eventHandler = new PVEventHandler(OnAudioComplete);
        }
        public void Dispose()
        {
        }
        // This method is called when the plugin wants to play voice through MorphVOX

        public void StartStreamBuffer(byte[] buffer, int callerID)
        {
            // Only the latest caller is kept, so a start before earlier playback ends sends the
            // completion notice to the new caller.
            callerProcID = callerID;

            byte[] newBuffer = buffer;

            if (AppSettings.Instance.VoiceMode == 2)
            {
                newBuffer = SoundBooster.Boost(buffer);
            }

            // Start the playback...
            AudioPlayer.Instance.PlayBuffer(newBuffer, AppSettings.Instance.PlaybackDevice, eventHandler);
        }

        public void StopStreamBuffer()
        {
            // Stop the player
            AudioPlayer.Instance.Stop();
        }

        public void PreviewStreamBuffer(byte[] buffer)
        {
            byte[] newBuffer = buffer;

            if (AppSettings.Instance.VoiceMode == 2)
            {
                newBuffer = SoundBooster.Boost(buffer);
            }

            // No completion handler is passed, so previews never notify a plugin and leave the
            // stored caller unchanged.
            AudioPlayer.Instance.PlayBuffer(newBuffer);
        }

        public bool IsPlayingAsync()
        {
            return AudioPlayer.Instance.IsPlayingAsync();
        }

        // This method is called when a player callback event is processed

        private void OnAudioComplete()
        {
           // audio played. Tell the user.
           if (callerProcID > 0)
           {
               // Zero or negative caller IDs are never notified.
               PluginAPI.IPlugInterface callerProc;
               callerProc = PluginManager.Instance.GetPlugin(callerProcID);
               if (callerProc != null)
                   callerProc.UpdateStatus(1, string.Empty);
           }
        }
    }
}
