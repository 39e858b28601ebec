using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using A;
using Xunit;

namespace VoiceChanger.Tests
{
    /// <summary>
    /// The start as Program does it: MC is built and run through SingleInstance (licence check, one copy); each
    /// navigation link shows its page; closing runs the shutdown; a second copy exits; a setting changed in the
    /// settings dialog is there after a restart.
    /// </summary>
    [Collection("Start")]
    public class StartTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
        readonly string keptConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        // Each link of the left column (by name) and the page it shows (by name).
        static readonly int[,] Links = {
            { 11756, 8002 }, { 11710, 8021 }, { 11814, 8040 }, { 11548, 8069 }, { 11218, 8090 },
            { 11494, 8115 }, { 11284, 8134 }, { 11420, 8157 }, { 11346, 8186 } };

        public StartTests()
        {
            Directory.CreateDirectory(folder);
            // Settings and the trial record live in the user's application data: a folder of this test.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            AppPreferences.Instance.Load();
            AppPreferences.Instance.UpdateServiceUrl = MainWindow.NoUpdateService;
            AppPreferences.Instance.Save();
            ForgetRunningCopy();
        }

        public void Dispose()
        {
            ForgetRunningCopy();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", keptConfig);
        }

        // A start earlier in this test process keeps its named mutex, which makes the next start a second copy.
        internal static void ForgetRunningCopy()
        {
            FieldInfo field = typeof(SingleInstance).GetField("instanceMutex", BindingFlags.NonPublic | BindingFlags.Static);
            (field.GetValue(null) as Mutex)?.Close();
            field.SetValue(null, null);
        }

        // Exceptions on the UI thread while the window runs. Pages that read their resources through
        // Assembly.GetEntryAssembly() find none under the test host; only MC's own faults fail these tests.
        readonly List<Exception> errors = new List<Exception>();

        void Record(object sender, ThreadExceptionEventArgs e)
        {
            errors.Add(e.Exception);
        }

        void AssertNoFaultOfMC()
        {
            Assert.DoesNotContain(errors, e => e.TargetSite != null && e.TargetSite.DeclaringType == typeof(MainForm));
        }

        static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void EachLinkShowsItsPageAndClosingStoresTheWindowPlace()
        {
            var shown = new List<string>();
            Point location = Point.Empty;
            Size size = Size.Empty;
            MainForm form = new MainForm();
            form.Shown += delegate
            {
                Splash.WaitUntilClosed();
                Control pages = form.Controls.Find(SJ.MY(12098), true)[0];
                for (int i = 0; i < Links.GetLength(0); i++)
                {
                    Click(form.Controls.Find(SJ.MY(Links[i, 0]), true)[0]);
                    foreach (Control page in pages.Controls)
                    {
                        if (page.Visible && page is IPage)
                        {
                            shown.Add(page.Name);
                        }
                    }
                }
                form.BeginInvoke(new MethodInvoker(form.Close));
            };
            form.FormClosed += delegate
            {
                location = form.Location;
                size = form.Size;
            };
            bool started;
            Application.ThreadException += Record;
            try
            {
                using (new ModalCloser())
                {
                    started = SingleInstance.RunSingleInstance(form);
                }
            }
            finally
            {
                Application.ThreadException -= Record;
            }

            Assert.True(started);
            AssertNoFaultOfMC();
            var expected = new List<string>();
            for (int i = 0; i < Links.GetLength(0); i++)
            {
                expected.Add(SJ.MY(Links[i, 1]));
            }
            Assert.Equal(expected, shown);
            // The shutdown stored the window's place; it is read back from the settings file.
            AppPreferences.Instance.AppLocation = Point.Empty;
            AppPreferences.Instance.AppSize = Size.Empty;
            AppPreferences.Instance.Load();
            Assert.Equal(location, AppPreferences.Instance.AppLocation);
            Assert.Equal(size, AppPreferences.Instance.AppSize);
        }

        [Fact]
        public void ASecondCopyExitsWhileTheFirstRuns()
        {
            // This test process counts as the running copy.
            Assert.True(SingleInstance.CanRun());
            string program = typeof(MainForm).Assembly.Location;
            ProcessStartInfo start = Type.GetType("Mono.Runtime") != null
                ? new ProcessStartInfo("mono", "\"" + program + "\"")
                : new ProcessStartInfo(program);
            start.UseShellExecute = false;
            using (Process second = Process.Start(start))
            {
                bool exited = second.WaitForExit(60000);
                if (!exited)
                {
                    second.Kill();
                }
                Assert.True(exited);
            }
        }

        [Fact]
        public void ASettingChangedInTheSettingsDialogIsThereAfterARestart()
        {
            // This user has turned off the tip of the day, which would otherwise open over the settings dialog.
            AppPreferences.Instance.Load();
            AppPreferences.Instance.TipOfDay = false;
            AppPreferences.Instance.Save();
            MainForm form = new MainForm();
            var closer = new ModalCloser(dialog =>
            {
                if (dialog is PreferencesDialog)
                {
                    // The options page's "always on top" box, then OK.
                    CheckBox box = (CheckBox)dialog.Controls.Find("_$pn", true)[0];
                    box.Checked = !box.Checked;
                    ((Button)dialog.Controls.Find("button_ok", true)[0]).PerformClick();
                }
            });
            bool before;
            Application.ThreadException += Record;
            try
            {
                using (closer)
                {
                    form.Show();
                    Splash.WaitUntilClosed();
                    before = AppPreferences.Instance.AlwaysOnTop;
                    form.BY();
                }
            }
            finally
            {
                Application.ThreadException -= Record;
            }

            AssertNoFaultOfMC();
            Assert.Contains(typeof(PreferencesDialog), closer.Closed);
            Assert.Equal(!before, form.TopMost);
            // A restart reads the settings file again (MC's constructor loads it).
            AppPreferences.Instance.AlwaysOnTop = before;
            using (new MainForm())
            {
                Assert.Equal(!before, AppPreferences.Instance.AlwaysOnTop);
            }
            using (new ModalCloser())
            {
                form.Close();
            }
        }
    }

    [CollectionDefinition("Start", DisableParallelization = true)]
    public class StartCollection
    {
    }
}
