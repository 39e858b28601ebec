using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VoiceChanger.Tests
{
    /// <summary>
    /// Closes the modal windows that a job opens on this thread, and records their types.
    /// </summary>
    sealed class ModalCloser : IDisposable
    {
        readonly Timer timer = new Timer { Interval = 200 };
        public readonly List<Type> Closed = new List<Type>();

        public ModalCloser(Action<Form> beforeClose = null)
        {
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
                {
                    if (!form.Modal) continue;
                    beforeClose?.Invoke(form);
                    Closed.Add(form.GetType());
                    form.Close();
                }
            };
            timer.Start();
        }

        public void Dispose() => timer.Dispose();
    }

    static class FormCollectionExtensions
    {
        public static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form f in forms) yield return f;
        }
    }
}
