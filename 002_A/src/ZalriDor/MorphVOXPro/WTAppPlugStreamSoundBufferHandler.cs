using System;
using System.Windows.Forms;
using A;

using PluginAPI = ZalriDor.MorphVOX.PluginInterface;
using PVEventHandler = A.SoundDoneHandler;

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

            // Start the playback, through the voice effects...
            EventHub.Instance.RaiseML(newBuffer, true, eventHandler);
        }

        public void StopStreamBuffer()
        {
            // Stop the player
            EventHub.Instance.RaiseYL();
        }

        public void PreviewStreamBuffer(byte[] buffer)
        {
            byte[] newBuffer = buffer;

            // No completion handler is passed, so previews never notify a plugin and leave the
            // stored caller unchanged.
            EventHub.Instance.RaiseSL(newBuffer);
        }

        public bool IsPlayingAsync()
        {
            return EventHub.Instance.RequestPL();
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
