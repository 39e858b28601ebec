/*
 * Declares the delegate signatures and small enums that the namespace uses for callbacks, plus one
 * single-method interface. It also provides a task extension that lets a caller stop waiting on a
 * Task<T> once a CancellationToken fires. WithCancellation stores a TaskCompletionSource, the
 * token and the task in a CancellationState. It registers OnCanceled on the token and attaches
 * OnCompleted as a continuation, and whichever callback runs first settles the returned task. The
 * Try* calls make the later callback a no-op, and the wrapped task keeps running either way.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace A
{
    #region event handlers

    public delegate void AF(ZalriDor.VoiceMorph.EqualizerItem eqItem, bool pre);

    public delegate void AR(object sender, object item);

    public enum NodeHighlightType
    {
        UN = 0,
        NN = 1,
        CN = 2,
        MN = 3,
    }

    public delegate void BA();

    public delegate bool BY(object sender);

    public enum NoiseReductionMode
    {
        UN = 0,
        NN = 1,
        CN = 2,
    }

    public delegate void CY(object sender);

    public delegate void DA(byte[] buffer, bool dspOn, SoundDoneHandler callBack);

    public delegate void ScrollValueChangedHandler(object sender, ScrollAction action);

    public delegate void DR(object sender);

    public delegate void DY(int threshold);

    public delegate void EA(float pitch);

    public delegate void EF();

    public delegate void EY();

    /// <summary>
    /// With several handlers attached, invoking a delegate that returns a value, such as this list,
    /// gives only the last handler's return value.
    /// </summary>
    public delegate System.Collections.Generic.List<string> FY(object sender);

    public delegate void GA(object sender, string deviceName, bool was);

    public delegate void GV(VoiceSample item);

    public delegate void GX(Guid uniqueVSTID);

    /// <summary>
    /// The default of -1 comes from this delegate declaration, so callers invoking through the
    /// delegate may omit channelOverride whatever defaults the target method declares.
    /// </summary>
    public delegate void HR(object sender, bool on, int channelOverride = -1);

    public delegate void HX();

    public delegate bool HY(object sender);

    public delegate void IA(object sender);

    public delegate void IY();

    public delegate void JA();

    public delegate void JR(object sender);

    public delegate void JX(Guid uniqueVSTID, int uniqueID, float gain);

    public enum KE
    {
        UN = 0,
        NN = 1,
        CN = 2,
        MN = 3,
        EN = 4
    }

    public delegate void KX(Guid uniqueVSTID, bool bypass);

    public delegate string KY(object sender);

    public delegate void LE(object sender, int pos);

    public delegate void LX(double newVolume);

    public delegate void LY(object sender, bool isListening);

    public delegate void MF(long msPos);

    public delegate void MY(object sender);

    public delegate void NA();

    public enum NB
    {
        UN = 0,
        NN = 1,
    }

    public enum VisualizerMode
    {
        UN = 0,
        NN = 1,
        CN = 2,
        MN = 3,
        EN = 4,
    }

    public delegate bool NX(Guid uniqueVSTID, IntPtr hostHandle, string filename);

    public delegate void NY(object sender, string newVersion, string graphicUrl, string clickUrl);

    public delegate void OY(object sender);

    public delegate void OZ(object sender, TileNode item, System.Drawing.Point ptClient);

    public delegate string PlaybackDeviceQueryHandler(object sender);

    public delegate void AnalysisProgressHandler(VoiceSample item, string text, int progress);

    public delegate void PX(Guid uniqueVSTID);

    public delegate void RecordBufferReadyHandler(int length);

    public delegate System.Collections.Generic.List<string> QA(object sender, bool was);

    public delegate void CloseRequestHandler(object sender);

    /// <summary>
    /// Every handler must assign profileTitle; when several handlers are attached, the caller sees
    /// the value written by the last one invoked.
    /// </summary>
    public delegate void ProfileImportHandler(object sender, string profileFilePath, out string profileTitle);

    public delegate float FloatQueryHandler();

    public delegate System.Collections.Generic.List<string> RY(object sender);

    public delegate void SL();

    public delegate void SoundDoneHandler();

    public delegate void TX(Guid uniqueVSTID, int uniqueID, float mix);

    public delegate void TY(object sender, string id);

    public delegate void NodeButtonHandler(object sender, object item);

    public delegate void UA(bool on);

    public delegate void UY(object sender, bool hasError, string errMsg);

    public delegate void VA(object sender, string menuName);

    public delegate void VR(object sender, bool prefs);

    public delegate void VX(ZalriDor.VoiceMorph.PresetItem presetItem);

    public delegate void VY(int threshold);

    public enum WI
    {
        UN = 0,
        NN = 1,
        CN = 2,
    }

    public delegate void WY(bool cancel);

    public delegate void XF(ZalriDor.MorphGlue.EffectType type, bool on);

    public delegate void XR(object sender, object item);

    public delegate void YA(float timbre);

    public delegate void YF(bool pre);

    public delegate void HotKeyHandler(int id, int state);

    public delegate string ZA(object sender);

    public interface IPanel
    {
        void UN();
    }

    public delegate void ZM(object sender, EventArgs e);

    public delegate void ZX(Guid uniqueVSTID, float mix);

    public delegate bool ZY(object sender);

    #endregion

    public static class TaskHelper
    {
        /// <summary>
        /// Waits for the task until the token is cancelled; cancelling ends the wait, not the task.
        /// </summary>
        public static Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
        {
            // Bundling the completion source, token and task in one object gives both callbacks
            // access to them through instance methods.
            CancellationState<T> state = new CancellationState<T>();
            state.completionSource = new TaskCompletionSource<T>();
            state.cancellationToken = cancellationToken;
            state.task = task;
            // If the token is already cancelled, Register runs OnCanceled at once, so the returned
            // task is cancelled before this method returns.
            cancellationToken.Register(state.OnCanceled);
            // ExecuteSynchronously asks for the continuation to run on the thread that completes
            // the task, so the outcome is copied across without an extra scheduling hop.
            task.ContinueWith(state.OnCompleted, TaskContinuationOptions.ExecuteSynchronously);
            return state.completionSource.Task;
        }

        private sealed class CancellationState<T0>
        {
            public TaskCompletionSource<T0> completionSource;
            public CancellationToken cancellationToken;
            public Task<T0> task;

            public CancellationState()
            {
            }

            internal void OnCanceled()
            {
                // Passing the token records it in the OperationCanceledException seen by awaiters,
                // letting them tell this cancellation from others.
                completionSource.TrySetCanceled(cancellationToken);
            }

            internal void OnCompleted(Task<T0> completed)
            {
                // The continuation receives the same task as its argument, so task and completed
                // refer to one object here.
                if (task.IsCanceled)
                {
                    completionSource.TrySetCanceled();
                }
                else if (task.IsFaulted)
                {
                    // Exception is an AggregateException, and it becomes the stored exception
                    // itself, so awaiting the returned task throws that AggregateException rather
                    // than its inner exception.
                    completionSource.TrySetException(completed.Exception);
                }
                else
                {
                    // Result returns without blocking because the task has already run to
                    // completion on this branch.
                    completionSource.TrySetResult(completed.Result);
                }
            }
        }
    }
}
