using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using A;
using ZalriDor.VoiceMorph.Alarms;
using Xunit;

namespace VoiceChanger.Tests
{
    /// <summary>
    /// Add-ons, alarms and the help menu's update check and support report. Each test gets its own
    /// user settings folder (XDG_CONFIG_HOME), where the add-on data folders, the alarms file and
    /// the licence client's trial record live.
    /// </summary>
    public class AddOnsTests : IDisposable
    {
        const string AddOnMenu = "Example add-on";
        readonly string home = Path.Combine(Path.GetTempPath(), "addons-tests-" + Guid.NewGuid().ToString("N"));
        readonly string oldHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public AddOnsTests()
        {
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldHome);
            try { Directory.Delete(home, true); } catch { }
        }

        // An add-on data folder of the licensing registrar, as an add-on installer leaves it.
        string AddOnFolder(string name)
        {
            string folder = Path.Combine(home, "Licensing", "registrar_45", name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        string InstallExampleAddOn(string folderName)
        {
            string folder = AddOnFolder(folderName);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExampleAddOn.mvplug"), Path.Combine(folder, "ExampleAddOn.mvplug"));
            return folder;
        }

        [Fact]
        public void AnInstalledAddOnIsLoadedListedAndOpensWithTheHostObject()
        {
            InstallExampleAddOn("plugin_data_7301");
            PluginManager.Instance.LoadPlugins();
            Assert.Contains(AddOnMenu, PluginManager.Instance.GetMenuNames());

            using (var owner = new Form())
            {
                PluginManager.Instance.ShowPluginUI(owner, AddOnMenu);
                Assert.True(PluginManager.Instance.IsPluginUIOpen(AddOnMenu));
                // The add-on's window shows what the host object answered: the file types of the
                // file-format handler it handed out.
                Form window = Application.OpenForms.Cast<Form>().Single(f => f.Text == AddOnMenu);
                Assert.Contains("*.wav", window.Controls[0].Text);
                PluginManager.Instance.ClosePluginUI(PluginManager.Instance.GetPlugin(7301));
            }
            Assert.False(PluginManager.Instance.IsPluginUIOpen(AddOnMenu));
        }

        [Fact]
        public void AddOnFilesAreListedOncePerProductAndBrokenOrRegistrarOwnedOnesAreSkipped()
        {
            InstallExampleAddOn("plugin_data_7301");
            InstallExampleAddOn("plugin_data_7399");
            File.WriteAllText(Path.Combine(AddOnFolder("plugin_data_7302"), "Broken.mvplug"), "no assembly");
            // A folder with the registrar's key file belongs to an add-on that its Plugins.xml lists.
            string owned = AddOnFolder("plugin_data_7303");
            File.WriteAllText(Path.Combine(owned, "YF_lic_key.xml"), "<key />");
            File.WriteAllText(Path.Combine(owned, "Broken.mvplug"), "no assembly");

            PluginManager.Instance.LoadPlugins();

            Assert.Equal(new[] { AddOnMenu }, PluginManager.Instance.GetMenuNames().ToArray());
        }

        static AlarmInfo SpokenAlarm(string phrase, bool elapsed, DateTime time)
        {
            return new AlarmInfo { UseElapsed = elapsed, TimeValue = time, Started = DateTime.Now, Active = true, SayPhrase = true, Phrase = phrase };
        }

        [Fact]
        public void ADueAlarmSpeaksItsTextOnceAndOneNotDueWaits()
        {
            string phrase = "stretch " + Guid.NewGuid().ToString("N");
            AlarmInfo due = SpokenAlarm(phrase, true, new DateTime(2000, 1, 1, 0, 1, 0));
            due.Started = DateTime.Now.AddMinutes(-2);
            AlarmInfo notDue = SpokenAlarm("later " + phrase, false, DateTime.Now.AddHours(2));
            AlarmScheduler.Instance.Alarms = new ArrayList { due, notDue };

            // What is spoken is written to the console, one line each.
            TextWriter console = Console.Out;
            var said = new StringWriter();
            Console.SetOut(said);
            try
            {
                AlarmScheduler.Instance.CheckAlarms();
                AlarmScheduler.Instance.CheckAlarms();
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Single(said.ToString().Split('\n'), line => line.Contains(phrase));
            Assert.False(due.Active);
            Assert.True(notDue.Active);
        }

        [Fact]
        public void ADueFileAlarmPlaysItsSoundOnTheStreamTheAlarmsDialogHandedOn()
        {
            string wav = Path.Combine(home, "ring.wav");
            WriteTone(wav);
            var engine = new JY();
            var alarms = new ArrayList { new AlarmInfo { UseElapsed = true, TimeValue = new DateTime(2000, 1, 1), FilePath = wav } };
            using (var dialog = new AlarmsDialog())
            {
                dialog.PlaybackStream = engine;
                dialog.Alarms = alarms;
                dialog.Show();
                MainWindow.Field<CheckedListBox>(dialog, "_alarmList").SetItemChecked(0, true);
                MainWindow.Field<Button>(dialog, "_ok").PerformClick();
            }
            // As the main window does after OK (MainForm.UP).
            AlarmScheduler.Instance.Alarms = alarms;
            Assert.True(((AlarmInfo)alarms[0]).Active);

            AlarmScheduler.Instance.CheckAlarms();

            Assert.True(engine.KY());
            Assert.False(((AlarmInfo)alarms[0]).Active);
        }

        [Fact]
        public void AnAlarmUncheckedInTheAlarmsDialogIsNoLongerActive()
        {
            var alarms = new ArrayList { SpokenAlarm("off", true, new DateTime(2000, 1, 1)) };
            using (var dialog = new AlarmsDialog())
            {
                dialog.Alarms = alarms;
                dialog.Show();
                MainWindow.Field<CheckedListBox>(dialog, "_alarmList").SetItemChecked(0, false);
                MainWindow.Field<Button>(dialog, "_ok").PerformClick();
            }
            Assert.False(((AlarmInfo)alarms[0]).Active);
        }

        [Fact]
        public void AlarmsSurviveSaveAndLoadAndAnUnreadableFileLeavesTheListAsItWas()
        {
            AlarmScheduler.Instance.Alarms = new ArrayList { SpokenAlarm("kept", false, new DateTime(2000, 1, 1, 7, 30, 0)) };
            AlarmScheduler.Instance.Save();
            AlarmScheduler.Instance.Alarms = new ArrayList();
            AlarmScheduler.Instance.Load();
            Assert.Equal("kept", ((AlarmInfo)AlarmScheduler.Instance.Alarms[0]).Phrase);

            File.WriteAllText(AlarmScheduler.Instance.GetAlarmsPath(), "<broken");
            AlarmScheduler.Instance.Load();
            Assert.Equal("kept", ((AlarmInfo)AlarmScheduler.Instance.Alarms[0]).Phrase);
            Assert.False(File.Exists(AlarmScheduler.Instance.GetAlarmsPath()));
        }

        [Fact]
        public void TheErrorDialogsSupportLinkMailsTheErrorToTheMailProgram()
        {
            string outbox = Path.Combine(home, "outbox");
            Environment.SetEnvironmentVariable("MAPI_OUTBOX", outbox);
            try
            {
                using (var dialog = new ExceptionDialog(new InvalidOperationException("the sound card went away")))
                {
                    dialog.Show();
                    Assert.Contains("the sound card went away", MainWindow.Field<RichTextBox>(dialog, "richTextBox1").Text);
                    typeof(ExceptionDialog).GetMethod("supportLink_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(dialog, new object[] { null, null });
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("MAPI_OUTBOX", null);
            }
            string mail = File.ReadAllText(Directory.GetFiles(outbox).Single());
            Assert.Contains("the sound card went away", mail);
        }

        internal static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static void WaitForPort(int port)
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (var client = new System.Net.Sockets.TcpClient("127.0.0.1", port)) return;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        // One second of a 440 Hz tone, 16-bit mono 44.1 kHz.
        static void WriteTone(string path)
        {
            const int rate = 44100;
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + rate * 2); w.Write("WAVEfmt ".ToCharArray());
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(rate * 2);
                for (int i = 0; i < rate; i++) w.Write((short)(8000 * Math.Sin(2 * Math.PI * 440 * i / rate)));
            }
        }
    }
}
