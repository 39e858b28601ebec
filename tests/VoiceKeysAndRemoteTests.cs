using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using A;
using Xunit;
using ZalriDor.Voice;

namespace VoiceChanger.Tests
{
    /// <summary>
    /// Switching the voice without the voice list: remote control (VoiceRemoting over the TCP channel that MC opens),
    /// a hot key set on the hot-key page HotKeyPage, and the quick voice keys set in QuickVoiceKeysDialog.
    /// </summary>
    [Collection("Start")]
    public class VoiceKeysAndRemoteTests : ShippedVoices
    {
        // A loaded voice other than the one the window has now.
        static ZalriDor.VoiceMorph.PresetItem OtherVoice()
        {
            return PresetContainer.Instance.Presets.First(p => p.Loaded && p.PresetID != AppPreferences.Instance.LastPreset);
        }

        [Fact]
        public void AVoiceSelectedByRemoteControlBecomesTheWindowsVoice()
        {
            int port = 20000 + new Random().Next(30000);
            AppPreferences.Instance.Load();
            AppPreferences.Instance.RemotingServer = true;
            AppPreferences.Instance.RemotingPort = port;
            AppPreferences.Instance.Save();
            string chosen = null, reported = null;
            Exception refused = null;
            try
            {
                MainWindow.Run(new User(), form =>
                {
                    // A client as stubs/remote-client: the service under the name MC registers, on another thread.
                    var voice = (VoiceRemoting)Activator.GetObject(typeof(VoiceRemoting), "tcp://127.0.0.1:" + port + "/" + SJ.MY(8488));
                    // A name where the id belongs changes nothing.
                    new VoiceRemoting().SetVoice("Robot");
                    chosen = OtherVoice().PresetID.ToString();
                    MainWindow.Wait(Task.Run(() => voice.SetVoice(chosen)));
                    MainWindow.Until(() => AppPreferences.Instance.LastPreset.ToString() == chosen);
                    reported = MainWindow.Wait(Task.Run(() => voice.GetCurrentVoiceID()));
                    // The service answers this machine alone: a call to the machine's network address is refused.
                    var network = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                        .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(u => u.Address)
                        .First(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a));
                    var outside = (VoiceRemoting)Activator.GetObject(typeof(VoiceRemoting), "tcp://" + network + ":" + port + "/" + SJ.MY(8488));
                    refused = Record.Exception(() => MainWindow.Wait(Task.Run(() => outside.GetCurrentVoiceID())));
                });
            }
            finally
            {
                AppPreferences.Instance.RemotingServer = false;
                foreach (IChannel channel in ChannelServices.RegisteredChannels)
                    ChannelServices.UnregisterChannel(channel);
            }
            Assert.Equal(chosen, AppPreferences.Instance.LastPreset.ToString());
            Assert.Equal(chosen, reported);
            Assert.NotNull(refused);
        }

        // The key capture dialog as the user answers it: a key pressed in its box, then OK.
        static Action<MorphVOXPro.KeyCaptureDialog> PressKey(Keys key)
        {
            return dialog =>
            {
                MainWindow.Press(dialog.Controls.Find("_MappedKey", true)[0], key);
                MainWindow.Click(dialog.Controls.Find("_OKButton", true)[0]);
            };
        }

        [Fact]
        public void AMuteKeySetOnTheHotKeyPageTogglesTheMicrophone()
        {
            var muted = new List<bool>();
            MainWindow.Run(new User().At(PressKey(Keys.F7)), form =>
            {
                // The hot-key page through its link; the mute key's box ticked, its key set, then Apply.
                MainWindow.Click(form.Controls.Find(SJ.MY(11346), true)[0]);
                HotKeyPage page = (HotKeyPage)form.Controls.Find(SJ.MY(8186), true)[0];
                MainWindow.Field<CheckBox>(page, "muteKeyCheckBox").Checked = true;
                MainWindow.Click(MainWindow.Field<Control>(page, "muteKeyButton"));
                MainWindow.Click(MainWindow.Field<Control>(page, "applyButton"));
                muted.Add(AppPreferences.Instance.MuteMicrophone);
                MainWindow.Press(form, Keys.F7);
                muted.Add(AppPreferences.Instance.MuteMicrophone);
                MainWindow.Press(form, Keys.F7);
                muted.Add(AppPreferences.Instance.MuteMicrophone);
            });
            Assert.Equal("F7", AppPreferences.Instance.MuteKeyValue);
            Assert.Equal(new[] { muted[0], !muted[0], muted[0] }, muted);
        }

        [Fact]
        public void AQuickVoiceKeySwitchesToItsVoice()
        {
            Guid target = Guid.Empty;
            var user = new User().At<QuickVoiceKeysDialog>(dialog =>
            {
                // The row of a voice other than the current one: its box ticked, then its key set.
                DataGrid grid = MainWindow.Field<DataGrid>(dialog, "m_gridQuickHotkeys");
                var keys = MainWindow.Field<List<ZalriDor.VoiceMorph.QuickFX.QuickKeyInfo>>(dialog, "m_list");
                ZalriDor.VoiceMorph.PresetItem voice = OtherVoice();
                target = voice.PresetID;
                int row = keys.FindIndex(k => k.Name == voice.GetLocalizedName());
                foreach (int column in new[] { 0, 2 })
                {
                    Rectangle cell = grid.GetCellBounds(row, column);
                    MainWindow.Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0));
                }
                MainWindow.Click(MainWindow.Field<Control>(dialog, "m_btnOK"));
            }).At(PressKey(Keys.F8));
            MainWindow.Run(user, form =>
            {
                // The menu entry of the quick voice keys.
                MainWindow.Field<ToolStripItem>(form, "xz").PerformClick();
                Assert.NotEqual(target, AppPreferences.Instance.LastPreset);
                MainWindow.Press(form, Keys.F8);
            });
            Assert.Equal(target, AppPreferences.Instance.LastPreset);
        }

        [Fact]
        public void F24PressedInTheKeyCaptureDialogIsNamed()
        {
            using (var dialog = new MorphVOXPro.KeyCaptureDialog())
            {
                MainWindow.Call(dialog, "ProcessKey", Keys.F24, true);
                Assert.Equal("F24", dialog.MappedKey);
            }
        }
    }

    /// <summary>
    /// A settings folder (XDG_CONFIG_HOME) of each test that holds the voices the program ships: the program's own folder
    /// is the test host's here, so they go into the user's voice folder, where the program finds them too.
    /// </summary>
    public abstract class ShippedVoices : IDisposable
    {
        protected readonly string folder = Path.Combine(Path.GetTempPath(), "voices-" + Guid.NewGuid().ToString("N"));
        readonly string keptConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        protected ShippedVoices()
        {
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Presets");
            foreach (string file in Directory.GetFiles(shipped))
                File.Copy(file, Path.Combine(PresetContainer.Instance.GetPresetFolder(PresetContainer.FolderLocation.UserAppData, true), Path.GetFileName(file)), true);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", keptConfig);
        }
    }

    /// <summary>
    /// The main window as Program starts it (SingleInstance: licence check, one copy), with a job run once it is shown
    /// and its splash has gone; then it closes.
    /// </summary>
    static class MainWindow
    {
        /// <summary>An update service address that nothing serves, whatever runs on this machine.</summary>
        public const string NoUpdateService = "http://127.0.0.1:1/";

        public static void Run(User user, Action<MainForm> job)
        {
            StartTests.ForgetRunningCopy();
            Exception failure = null;
            // The tip of the day that a start opens would stand over the dialogs of these jobs: this user turned it off.
            AppPreferences.Instance.Load();
            AppPreferences.Instance.TipOfDay = false;
            AppPreferences.Instance.UpdateServiceUrl = MainWindow.NoUpdateService;
            AppPreferences.Instance.Save();
            MainForm form = new MainForm();
            form.Shown += delegate
            {
                Splash.WaitUntilClosed();
                try
                {
                    job(form);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                form.BeginInvoke(new MethodInvoker(form.Close));
            };
            // Pages that read their resources through Assembly.GetEntryAssembly() find none under the test host.
            ThreadExceptionEventHandler ignore = (sender, e) => { };
            Application.ThreadException += ignore;
            try
            {
                using (user)
                {
                    Assert.True(SingleInstance.RunSingleInstance(form));
                }
            }
            finally
            {
                Application.ThreadException -= ignore;
            }
            StartTests.ForgetRunningCopy();
            if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
            user.ThrowFailure();
        }


        /// <summary>Lets the window's messages run until the condition holds (at most 30 s).</summary>
        public static void Until(Func<bool> done)
        {
            for (DateTime until = DateTime.Now.AddSeconds(30); !done() && DateTime.Now < until; Thread.Sleep(10))
                Application.DoEvents();
        }

        public static void Wait(Task task)
        {
            Until(() => task.IsCompleted);
            task.GetAwaiter().GetResult();
        }

        public static T Wait<T>(Task<T> task)
        {
            Wait((Task)task);
            return task.Result;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        public static IEnumerable<T> All<T>(Control root) where T : Control
        {
            foreach (Control c in root.Controls)
            {
                if (c is T t) yield return t;
                foreach (T d in All<T>(c)) yield return d;
            }
        }

        public static void Click(Control control)
        {
            Raise(control, "OnClick", EventArgs.Empty);
        }

        public static void Press(Control control, Keys key)
        {
            Raise(control, "OnKeyDown", new KeyEventArgs(key));
            Raise(control, "OnKeyUp", new KeyEventArgs(key));
        }

        public static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }
    }

    /// <summary>
    /// The user at the modal windows that a job opens on this thread: each new modal window gets the first waiting answer
    /// that takes it, once the window has started; a window that no answer takes is closed.
    /// </summary>
    sealed class User : IDisposable
    {
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 150 };
        readonly List<KeyValuePair<Func<Form, bool>, Action<Form>>> answers = new List<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        readonly List<Form> seen = new List<Form>();
        Exception failure;

        public User()
        {
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
                {
                    if (!form.Modal || !form.Visible || seen.Contains(form)) continue;
                    seen.Add(form);
                    var answer = answers.FirstOrDefault(a => a.Key(form));
                    if (answer.Value == null)
                    {
                        form.Close();
                        continue;
                    }
                    answers.Remove(answer);
                    // Run from the window's own message loop, so that windows the answer opens get their answers too.
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            answer.Value(form);
                        }
                        catch (Exception e)
                        {
                            failure = failure ?? e;
                            form.Close();
                        }
                    }));
                }
            };
            timer.Start();
        }

        public User At<T>(Action<T> answer) where T : Form
        {
            answers.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => answer((T)f)));
            return this;
        }

        /// <summary>The framework's open or save dialog: the file is typed as its name and accepted.</summary>
        public User AtFileDialog(string file)
        {
            answers.Add(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().DeclaringType == typeof(CommonDialog), dialog =>
            {
                MainWindow.All<ComboBox>(dialog).Last(c => c.GetType() == typeof(ComboBox)).Text = file;
                ((IButtonControl)dialog.AcceptButton).PerformClick();
            }));
            return this;
        }

        public void ThrowFailure()
        {
            if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
        }

        public void Dispose() => timer.Dispose();
    }
}
