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

    /// <summary>
    /// The splash closes itself a second or so after the main window's start, on a thread of its own, and then calls
    /// that window: a test lets it go before the window goes, as a run of the program does.
    /// </summary>
    static class Splash
    {
        public static void WaitUntilClosed()
        {
            for (DateTime until = DateTime.Now.AddSeconds(30); Open() && DateTime.Now < until; System.Threading.Thread.Sleep(20))
            {
                // The window's start ends by telling the splash to go; a splash thread that came up only after that missed it.
                A.SplashScreen.CloseSplash(null);
                // Nothing is pumped here: under Mono two threads handling the splash's events at once can end its thread.
            }
        }

        static bool Open()
        {
            try
            {
                foreach (Form form in Application.OpenForms) if (form is A.SplashScreen) return true;
                return false;
            }
            catch (InvalidOperationException)
            {
                return true;   // the splash's thread changed the list meanwhile
            }
        }
    }

    static class FormCollectionExtensions
    {
        // A copy of the list; the splash's thread may change it meanwhile, and then the copy is taken again.
        public static IEnumerable<Form> Cast(this FormCollection forms)
        {
            while (true)
            {
                try
                {
                    var copy = new List<Form>();
                    foreach (Form f in forms) copy.Add(f);
                    return copy;
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
