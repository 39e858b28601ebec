using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using A;
using Xunit;
using ZalriDor.VoiceMorph;

namespace VoiceChanger.Tests
{
    /// <summary>
    /// The main window as the start joins it: the voice kept in the profile, the hub events of its pages (equalizer,
    /// new learning profile), the tip of the day; the profile import, a second take on the voice-match page and the
    /// removal of a sound-effect pack.
    /// </summary>
    [Collection("Start")]
    public class HubAndResourcesTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "hub-" + Guid.NewGuid().ToString("N"));
        readonly string keptConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public HubAndResourcesTests()
        {
            Directory.CreateDirectory(folder);
            // Settings, voices, profiles and the trial record of a start of this test.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            LearningSettings.Instance.Profiles = new LearningProfile[0];
            // The settings of this start, with the tip of the day that a start opens turned off, but for its own test.
            AppPreferences.Instance.Load();
            AppPreferences.Instance.TipOfDay = false;
            AppPreferences.Instance.UpdateServiceUrl = MainWindow.NoUpdateService;
        }

        public void Dispose()
        {
            PresetContainer.Instance.ClearChanged();
            LearningSettings.Instance.Profiles = new LearningProfile[0];
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", keptConfig);
        }

        static Control Find(Control root, int name)
        {
            return root.Controls.Find(SJ.MY(name), true)[0];
        }

        string Voice(string name, double hz, double seconds)
        {
            return LearningTests.Sawtooth(Path.Combine(folder, name), hz, seconds);
        }

        // The voices the program ships with, in the user's voice folder of this start; the first one becomes the last voice.
        PresetItem ShippedVoice()
        {
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Presets");
            foreach (string file in Directory.GetFiles(shipped, "*.sbpreset"))
                File.Copy(file, Path.Combine(PresetContainer.Instance.GetPresetFolder(PresetContainer.FolderLocation.UserAppData, true), Path.GetFileName(file)));
            PresetContainer.Instance.Load();
            PresetItem voice = PresetContainer.Instance.Presets.Cast<PresetItem>().First(p => p.Loaded);
            AppPreferences.Instance.LastPreset = voice.PresetID;
            return voice;
        }

        // The window started as the program starts it; the job runs once the splash is gone, and the window is closed
        // after it. The tip of the day that the start opens, and questions (answered yes), are closed.
        static List<Type> Run(Action<MainForm> job)
        {
            var closed = new List<Type>();
            AppPreferences.Instance.Save();
            using (var closer = new System.Windows.Forms.Timer { Interval = 100 })
            using (MainForm form = new MainForm())
            {
                closer.Tick += delegate
                {
                    foreach (Form dialog in new List<Form>(Application.OpenForms.Cast()))
                    {
                        if (!(dialog is AdLink || dialog is MessageBoxForm || dialog is AnnouncementDialog) || !dialog.Modal) continue;
                        closed.Add(dialog.GetType());
                        if (dialog is MessageBoxForm) dialog.DialogResult = DialogResult.Yes;
                        else dialog.Close();
                    }
                };
                closer.Start();
                // Pages that read their resources through Assembly.GetEntryAssembly() find none under the test host.
                ThreadExceptionEventHandler ignore = delegate { };
                Application.ThreadException += ignore;
                try
                {
                    form.Show();
                    Splash.WaitUntilClosed();
                    job(form);
                }
                finally
                {
                    form.Close();
                    Application.ThreadException -= ignore;
                }
            }
            return closed;
        }

        [Fact]
        public void TheStartAppliesTheValuesKeptInTheProfileForTheLastVoice()
        {
            PresetItem voice = ShippedVoice();
            var profile = new LearningProfile("Mine", "", "", Guid.NewGuid().ToString());
            profile.LearnedItems.Add(new LearningItem { PresetID = voice.PresetID, Pitch = 1.5f, TimbreShift = 0.25f, TimbreStrength = 0.5f, UserModified = true });
            LearningSettings.Instance.Profiles = new[] { profile };
            LearningSettings.Instance.Save();
            AppPreferences.Instance.VoiceProfile = "Mine";
            AppPreferences.Instance.PitchShift = 1f;
            AppPreferences.Instance.TimbreShift = 0f;
            AppPreferences.Instance.TimbreStrength = 0f;

            Run(form => { });

            Assert.Equal(1.5f, AppPreferences.Instance.PitchShift);
            Assert.Equal(0.25f, AppPreferences.Instance.TimbreShift);
            Assert.Equal(0.5f, AppPreferences.Instance.TimbreStrength);
        }

        [Fact]
        public void AMovedBandAndAChosenEqualizerPresetReachTheEngineAtOnce()
        {
            var presets = new EqualizerPresetStore();
            var bright = new EqualizerItem("Bright");
            bright.SetBand(4000, 9);
            presets.AddUserItem(bright);
            presets.SaveUserItems();

            Run(form =>
            {
                Control page = Find(form, 8115);
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find(form, 11494), new object[] { EventArgs.Empty });
                Application.DoEvents();
                object engine = MainWindow.Field<object>(MainWindow.Field<JY>(form, "tk"), "morph");
                float[] before = (float[])engine.GetType().GetField("InputCurve").GetValue(engine);

                MainWindow.Call(MainWindow.Field<SkinnedSlider>(page, "band30Slider"), "StepUp");
                float[] moved = (float[])engine.GetType().GetField("InputCurve").GetValue(engine);
                Assert.NotSame(before, moved);

                MenuItem custom = MainWindow.Field<ContextMenu>(page, "presetMenu").MenuItems.Cast<MenuItem>().Last();
                custom.MenuItems[0].PerformClick();
                Assert.NotSame(moved, engine.GetType().GetField("InputCurve").GetValue(engine));
                Assert.Equal(9, AppPreferences.Instance.EQBand4000);
            });
        }

        [Fact]
        public void TheAudioPageSendsTheValuesBeingTriedToTheEngineAtOnce()
        {
            Run(form =>
            {
                Control page = Find(form, 8157);
                JY engine = MainWindow.Field<JY>(form, "tk");
                Func<string, object> morph = name => MainWindow.Field<object>(engine, "morph").GetType().GetField(name).GetValue(MainWindow.Field<object>(engine, "morph"));

                // Each box is turned over twice, so that both of its states must reach the engine.
                Action<string, Func<object>> both = (box, state) =>
                {
                    CheckBox check = MainWindow.Field<CheckBox>(page, box);   // turning the hum filter on is confirmed (yes)
                    for (int i = 0; i < 2; i++)
                    {
                        check.Checked = !check.Checked;
                        Assert.Equal(check.Checked, state());
                    }
                };
                both("backgroundCancellationCheckBox", () => morph("GateOn"));
                both("huminatorCheckBox", () => morph("HumOn"));
                TrackBar background = MainWindow.Field<TrackBar>(page, "backgroundThresholdTrackBar");
                background.Value = background.Value == background.Minimum + 1 ? background.Minimum + 2 : background.Minimum + 1;
                Assert.Equal(background.Value, morph("GateThreshold"));
                TrackBar unvoiced = MainWindow.Field<TrackBar>(page, "unvoicedThresholdTrackBar");
                unvoiced.Value = unvoiced.Value == unvoiced.Minimum + 1 ? unvoiced.Minimum + 2 : unvoiced.Minimum + 1;
                Assert.Equal(80 - unvoiced.Value, morph("MorphThreshold"));
            });
        }

        [Fact]
        public void TheNewProfileEntryLearnsAProfileThatBecomesTheCurrentOne()
        {
            PresetItem voice = ShippedVoice();
            var mine = new LearningProfile("Mine", "", "", Guid.NewGuid().ToString());
            mine.LearnedItems.Add(new LearningItem { PresetID = voice.PresetID, Pitch = 1.5f });
            LearningSettings.Instance.Profiles = new[] { mine };
            LearningSettings.Instance.Save();
            AppPreferences.Instance.VoiceProfile = "Mine";
            string sample = Voice("mine.wav", 120, 1.5);
            // What a recording screen would do: the new profile's voice sample stands at its path when learning starts.
            PresetItemEventHandler record = (sender, item) => File.Copy(sample, ((LearningControl)sender).Profile.FilePath, true);
            EventHub.Instance.ANEvent += record;
            try
            {
                Run(form =>
                {
                    DropDownComboBox profiles = MainWindow.Field<DropDownComboBox>(Find(form, 8002), "cyj");
                    profiles.SelectedIndex = profiles.YY.Count - 1;   // the new-profile entry, always the last
                });
            }
            finally
            {
                EventHub.Instance.ANEvent -= record;
            }

            Assert.Equal(MorphVOXPro.MyResources.DEFAULT_PROFILE, AppPreferences.Instance.VoiceProfile);
            LearningProfile learned = LearningSettings.Instance.GetProfile(AppPreferences.Instance.VoiceProfile);
            Assert.Contains(learned.Items, item => item.PresetID == voice.PresetID);
            Assert.Equal(1.5f, LearningSettings.Instance.GetProfile("Mine").Items[0].Pitch);
        }

        [Fact]
        public void TheTipOfTheDayOpensAtStart()
        {
            // With the automatic update check off, the start shows it a second after the window, once.
            AppPreferences.Instance.TipOfDay = true;
            AppPreferences.Instance.PromptNewUpdateDlg = false;

            List<Type> closed = Run(form =>
            {
                for (DateTime until = DateTime.Now.AddSeconds(4); DateTime.Now < until; Thread.Sleep(20))
                    Application.DoEvents();
            });

            Assert.Single(closed, typeof(AdLink));
        }

        [Fact]
        public void AProfileImportedIntoAStoreWithNothingLoadedPointsAtItsVoiceSample()
        {
            // A profile archive as the import reads it: the profile and its voice sample under the entry names the
            // program looks for (its own string accessor).
            var profile = new LearningProfile("Other", "", "/elsewhere/voice.wav", Guid.NewGuid().ToString());
            using (var writer = new StreamWriter(Path.Combine(folder, SJ.MY(21938))))
                new System.Xml.Serialization.XmlSerializer(typeof(LearningProfile)).Serialize(writer, profile);
            File.Copy(Voice("voice.wav", 120, 0.5), Path.Combine(folder, SJ.MY(21945)));
            string file = Path.Combine(folder, "import.vlp");
            var archive = new CPY(file);
            archive.AddFile(Path.Combine(folder, SJ.MY(21938)));
            archive.AddFile(Path.Combine(folder, SJ.MY(21945)));
            archive.Save();
            // The store as the program first makes it, before any profile is loaded.
            var store = (LearningSettings)Activator.CreateInstance(typeof(LearningSettings), true);

            LearningProfile imported = store.ImportProfile(file);

            Assert.Equal("Other", imported.Title);
            store.Load();   // what the next start reads
            string sample = store.GetProfile("Other").FilePath;
            Assert.Equal(Path.Combine(store.GetAppDataFolder(), SJ.MY(21945)), sample);
            Assert.True(File.Exists(sample));
        }

        [Fact]
        public void ASecondTakeOfTheSameVoiceReportsOnlyToItsOwnProgressWindow()
        {
            var voices = new NG();
            var windows = new List<ProgressDialog>();
            var errors = new List<Exception>();
            ThreadExceptionEventHandler record = (sender, e) => errors.Add(e.Exception);
            Application.ThreadException += record;
            try
            {
                // As the voice-match page analyses each take: the same voice, its analysis in a progress window.
                foreach (string take in new[] { Voice("take1.wav", 150, 1), Voice("take2.wav", 200, 1) })
                {
                    var window = new ProgressDialog("", "", false, new VoiceAnalysisTask(voices.AddVoice("take", take)));
                    windows.Add(window);
                    window.ShowDialog();
                    window.Dispose();
                    Application.DoEvents();
                }
            }
            finally
            {
                Application.ThreadException -= record;
            }

            Assert.Empty(errors);
            Assert.All(windows, w => Assert.Equal(DialogResult.OK, w.DialogResult));
        }

        [Fact]
        public void DeletingADownloadedPackRemovesItsFile()
        {
            int setId = 9300 + new Random().Next(600);
            Guid id = Guid.NewGuid();
            string pack = Path.Combine(SfxManager.Instance.GetSfxFolder(SfxManager.SfxLocation.CommonApplicationData, true),
                "ZalriDor_FactoryContent_" + id.ToString("N") + ".sbfx");
            var zip = new CPY(pack);
            zip.Add("SfxBank/sfx.xml", Encoding.UTF8.GetBytes("<SfxList><SfxSetInfo><GUID>p</GUID><Location>x</Location><version>1</version><sortOrder>"
                + setId + "</sortOrder></SfxSetInfo><sfxFileInfo><UUID>" + id + "</UUID><DisplayName>Horn</DisplayName><FileName>horn.wav</FileName>"
                + "<duration>1</duration><IconLocation>horn.png</IconLocation></sfxFileInfo></SfxList>"));
            zip.Add("horn.wav", File.ReadAllBytes(Voice("horn.wav", 300, 0.2)));
            // The sound's own picture: the page lists no sound without one under the test host.
            using (var icon = new System.Drawing.Bitmap(8, 8))
            using (var png = new MemoryStream())
            {
                icon.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                zip.Add("horn.png", png.ToArray());
            }
            zip.Save();
            SfxManager.Instance.Reload();

            List<Type> closed;
            try
            {
                closed = Run(form =>
                {
                    Control page = Find(form, 8021);
                    var item = new TileNode { Tag = SfxManager.Instance.GetBasicEffects().Single(e => e.Id == id) };
                    page.GetType().GetField("contextItem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, item);
                    Func<bool> listed = () => MainWindow.Field<BoardView>(page, "boardView").Nodes.SelectMany(n => n.Nodes).Any(n => n.Loaded && n.Tag is SoundEffect e && e.Id == id);
                    Assert.True(listed());
                    MainWindow.Call(page, "OnDeleteMenuClick", null, EventArgs.Empty);
                    // The page is refilled: the pack's sound is no longer listed as loaded.
                    Assert.False(listed());
                });
            }
            finally
            {
                bool left = File.Exists(pack);
                if (left) File.Delete(pack);
                Assert.False(left);
            }
            Assert.Contains(typeof(MessageBoxForm), closed);
        }
    }
}
