using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using A;
using Xunit;
using ZalriDor.Security.Client.Helpers;

namespace VoiceChanger.Tests
{
    /// <summary>
    /// The licence details window of the tools menu (GP, with its system information JP) and the help menu's
    /// update check (the update dialog), each run from the main window. Each test gets its own user settings
    /// folder (XDG_CONFIG_HOME), where the settings and the licence client's trial record live.
    /// </summary>
    public class AboutAndUpdateTests : IDisposable
    {
        readonly string home = Path.Combine(Path.GetTempPath(), "about-tests-" + Guid.NewGuid().ToString("N"));
        readonly string oldHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public AboutAndUpdateTests()
        {
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            AppPreferences.Instance.Load();
            AppPreferences.Instance.UpdateServiceUrl = MainWindow.NoUpdateService;
            AppPreferences.Instance.Save();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldHome);
            try { Directory.Delete(home, true); } catch { }
        }

        // The update service stand-in on this machine, answering from the releases it ships with.
        static Process StartUpdateServer(int port)
        {
            return Process.Start(new ProcessStartInfo("mono", "UpdateServer.exe " + port + " releases.xml")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
            });
        }

        // The main window as the program shows it; the action runs on it, then it closes. Pages that read their
        // resources through Assembly.GetEntryAssembly() find none under the test host.
        static void WithMainWindow(Action<MainForm> action)
        {
            System.Threading.ThreadExceptionEventHandler ignore = delegate { };
            Application.ThreadException += ignore;
            // The tip of the day that a start opens would stand over the dialogs of these jobs: this user turned it off.
            AppPreferences.Instance.Load();
            AppPreferences.Instance.TipOfDay = false;
            AppPreferences.Instance.Save();
            MainForm form = new MainForm();
            form.Show();
            Splash.WaitUntilClosed();
            try
            {
                action(form);
            }
            finally
            {
                using (new ModalCloser())
                {
                    form.Close();
                }
                Application.ThreadException -= ignore;
            }
        }

        [Fact]
        public void ToolsLastEntryShowsTheTrialAndItsSystemInformationIsCopied()
        {
            // The start's licence check (SingleInstance) begins the trial.
            Assert.True(NSY.MY(SingleInstance.ProductCode, Application.ProductVersion, Application.ProductName, true, null));
            string report = null;
            var closer = new ModalCloser(dialog =>
            {
                if (dialog is JP && report == null)
                {
                    RichTextBox info = MainWindow.Field<RichTextBox>(dialog, "infoTextBox");
                    report = info.Text;
                    // Under Mono a text box whose caret stands at the end of its text selects nothing on its first
                    // select-all: the first copy is empty there, the second copies the report.
                    ToolStripItem copy = info.ContextMenuStrip.Items[0];
                    using (new ModalCloser())
                    {
                        copy.PerformClick();
                        copy.PerformClick();
                    }
                }
            });
            using (closer)
            {
                WithMainWindow(form =>
                {
                    MainWindow.Field<ToolStripMenuItem>(form, "zx").PerformClick();
                    GP about = Application.OpenForms.OfType<GP>().Single();
                    Assert.Equal(MorphVOXPro.MyResources.ABOUT_TRIAL, MainWindow.Field<Label>(about, "licenseTypeLabel").Text);
                    Assert.NotEqual(MorphVOXPro.MyResources.ABOUT_EXPIRED2, MainWindow.Field<TextBox>(about, "licenseStatusTextBox").Text);

                    MainWindow.Field<Button>(about, "systemInfoButton").PerformClick();
                    Assert.Contains(typeof(JP), closer.Closed);
                    Assert.Contains(Environment.MachineName, report);
                    Assert.Equal(report, Clipboard.GetText());

                    MainWindow.Field<Button>(about, "okButton").PerformClick();
                    Assert.True(about.IsDisposed);
                });
            }
        }

        [Fact]
        public void CheckForUpdatesShowsTheNewerReleaseAndUpdateOpensThePage()
        {
            int port = AddOnsTests.FreePort();
            Process server = StartUpdateServer(port);
            string opened = Path.Combine(Path.GetTempPath(), "opened-addresses.txt");
            int openedBefore = File.Exists(opened) ? File.ReadAllLines(opened).Length : 0;
            string[] shown = null;
            bool checkedBefore = false;
            var closer = new ModalCloser(dialog =>
            {
                if (dialog is Dialogs.UpdateDlg && shown == null)
                {
                    shown = new[] { MainWindow.Field<Label>(dialog, "lblVersion").Text, MainWindow.Field<TextBox>(dialog, "txtNotes").Text, MainWindow.Field<Label>(dialog, "lblExtra").Text };
                    CheckBox automatic = MainWindow.Field<CheckBox>(dialog, "chkAutoCheck");
                    checkedBefore = automatic.Checked;
                    automatic.Checked = false;
                    MainWindow.Field<Button>(dialog, "btnUpdate").PerformClick();
                }
            });
            try
            {
                AddOnsTests.WaitForPort(port);
                // The start's own check finds this release already shown: only the menu's check shows the dialog.
                AppPreferences.Instance.UpdateServiceUrl = "http://127.0.0.1:" + port + "/";
                AppPreferences.Instance.CheckForUpdateLastVersion = "5.1.0.0";
                AppPreferences.Instance.Save();
                using (closer)
                {
                    WithMainWindow(form =>
                    {
                        AppPreferences.Instance.PromptNewUpdateDlg = true;
                        MainWindow.Field<ToolStripMenuItem>(form, "yh").PerformClick();
                    });
                }
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
            }

            Assert.NotNull(shown);
            Assert.Contains("5.1.0.0", shown[0]);
            Assert.Equal("Example release notes: new voices and fixes.", shown[1]);
            Assert.Equal("Download size: 40 MB", shown[2]);
            Assert.True(checkedBefore);
            Assert.False(AppPreferences.Instance.PromptNewUpdateDlg);
            Assert.Equal(openedBefore + 1, File.ReadAllLines(opened).Length);
        }

        [Fact]
        public void TheStartShowsANewerReleaseOnceAndNotAgainOnTheNextStart()
        {
            int port = AddOnsTests.FreePort();
            Process server = StartUpdateServer(port);
            bool answered = false;
            NewVersionHandler seen = delegate { answered = true; };
            EventHub.Instance.NEEvent += seen;
            try
            {
                AddOnsTests.WaitForPort(port);
                AppPreferences.Instance.Load();
                AppPreferences.Instance.UpdateServiceUrl = "http://127.0.0.1:" + port + "/";
                AppPreferences.Instance.Save();
                using (var closer = new ModalCloser())
                {
                    for (int start = 0; start < 2; start++)
                    {
                        // The check starts once the splash has gone and answers through the hub; the window's
                        // handler then shows the dialog, or not, on this thread.
                        answered = false;
                        WithMainWindow(form =>
                        {
                            for (DateTime until = DateTime.Now.AddSeconds(30); !answered && DateTime.Now < until; System.Threading.Thread.Sleep(20)) Application.DoEvents();
                            for (DateTime until = DateTime.Now.AddSeconds(1); DateTime.Now < until; System.Threading.Thread.Sleep(20)) Application.DoEvents();
                        });
                        Assert.True(answered);
                        Assert.Single(closer.Closed, typeof(Dialogs.UpdateDlg));
                    }
                }
            }
            finally
            {
                EventHub.Instance.NEEvent -= seen;
                server.Kill();
                server.WaitForExit();
            }
        }
    }
}
