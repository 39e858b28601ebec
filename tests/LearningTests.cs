using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using A;
using NAudio.Wave;
using Xunit;
using ZalriDor.VoiceMorph;

namespace VoiceChanger.Tests
{
    /// <summary>
    /// Learning profiles: learning a voice against each voice's target sample (LearningDialog, LearningControl, LearningWorker and the
    /// engine's learning), the profile store (LearningSettings) and its archive.
    /// </summary>
    [Collection("Learning")]
    public class LearningTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "learning-" + Guid.NewGuid().ToString("N"));

        readonly string store = LearningSettings.Instance.GetSettingsFilePath();
        readonly byte[] stored;

        public LearningTests()
        {
            Directory.CreateDirectory(folder);
            // The store lives in the user's application data: it is put back as it was after each test.
            stored = File.Exists(store) ? File.ReadAllBytes(store) : null;
            LearningSettings.Instance.Profiles = new LearningProfile[0];
            AppPreferences.Instance.VoiceProfile = "Mine";
        }

        public void Dispose()
        {
            LearningSettings.Instance.Profiles = new LearningProfile[0];
            if (stored != null)
                File.WriteAllBytes(store, stored);
            else if (File.Exists(store))
                File.Delete(store);
            Directory.Delete(folder, true);
        }

        // A sawtooth voice of the given pitch, 16-bit mono WAV at 44.1 kHz.
        internal static string Sawtooth(string path, double hz, double seconds)
        {
            using (var writer = new WaveFileWriter(path, new WaveFormat(44100, 16, 1)))
            {
                int count = (int)(seconds * 44100);
                for (int i = 0; i < count; i++)
                {
                    double phase = i * hz / 44100 % 1.0;
                    writer.WriteSample((float)(0.5 * (2 * phase - 1)));
                }
            }
            return path;
        }

        string Voice(string name, double hz, double seconds = 1.5)
        {
            return Sawtooth(Path.Combine(folder, name), hz, seconds);
        }

        // A voice whose preset archive holds its target sample.
        PresetItem Preset(double targetHz)
        {
            string file = Path.Combine(folder, "voice" + targetHz + ".zip");
            var archive = new CPY(file);
            archive.AddFile(Voice("target.wav", targetHz));
            archive.Save();
            return new PresetItem("Voice " + targetHz, Guid.NewGuid(), 0, file) { TargetFile = "target.wav" };
        }

        LearningProfile Profile(double voiceHz)
        {
            var profile = new LearningProfile("Mine", "", Voice("mine.wav", voiceHz), Guid.NewGuid().ToString());
            LearningSettings.Instance.Profiles = new[] { profile };
            return profile;
        }

        static DialogResult Learn(List<PresetItem> presets)
        {
            using (var dialog = new LearningDialog(presets, new JY(), new[] { 30, 60, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 }))
            using (var failsafe = new Timer { Interval = 60000 })
            {
                failsafe.Tick += delegate { dialog.Close(); };
                failsafe.Start();
                return dialog.ShowDialog();
            }
        }

        // At 11025 Hz the 8000 and 16000 Hz bands lie above the curve's highest frequency.
        [Fact]
        public void AFlatCurveGivesFlatBandsAtALowSampleRate()
        {
            int[] bands = { 30, 60, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };
            Assert.Equal(new int[10], AudioTools.EQBandsWithSource(0f, bands, 4096, 11025));
        }

        [Fact]
        public void LearningAVoiceStoresItsPitchShiftAndReadsItBackAfterARestart()
        {
            Profile(120);
            PresetItem voice = Preset(240);

            Assert.Equal(DialogResult.OK, Learn(new List<PresetItem> { voice }));

            LearningSettings.Instance.Profiles = new LearningProfile[0];
            LearningSettings.Instance.Load();
            LearningItem item = LearningSettings.Instance.GetLearningItem(voice);
            Assert.False(item.DefaultMode);
            Assert.Equal(2.0, item.Pitch, 1);
            Assert.Equal(120.0, item.SourceFrequency, 0);
            Assert.Equal(240.0, item.TargetFrequency, 0);
            Assert.Equal(10, item.EQPre.Length);
        }

        [Fact]
        public void LearningAgainKeepsValuesTheUserTunedAndTheOtherVoices()
        {
            LearningProfile profile = Profile(120);
            PresetItem tuned = Preset(240);
            PresetItem other = Preset(180);
            var kept = new LearningItem { PresetID = other.PresetID, Pitch = 3f };
            var tweak = new LearningItem { PresetID = tuned.PresetID, Pitch = 0.75f, UserModified = true };
            profile.LearnedItems.Add(kept);
            profile.LearnedItems.Add(tweak);

            Assert.Equal(DialogResult.OK, Learn(new List<PresetItem> { tuned }));

            LearningItem[] items = LearningSettings.Instance.GetProfile("Mine").Items;
            Assert.Equal(2, items.Length);
            Assert.Equal(3f, Array.Find(items, i => i.PresetID == other.PresetID).Pitch);
            Assert.Equal(0.75f, Array.Find(items, i => i.PresetID == tuned.PresetID).Pitch);
        }

        [Fact]
        public void AVoiceWithoutTargetSampleGetsNoShift()
        {
            Profile(120);
            PresetItem voice = Preset(240);
            voice.TargetFile = "missing.wav";

            Assert.Equal(DialogResult.OK, Learn(new List<PresetItem> { voice }));

            Assert.Equal(1f, LearningSettings.Instance.GetLearningItem(voice).Pitch);
        }

        [Fact]
        public void AnUnlearnedVoiceTakesItsOwnSettings()
        {
            Profile(120);
            PresetItem voice = Preset(240);
            voice.PitchShift = 1.5f;
            voice.Timbre = -0.25f;

            LearningItem item = LearningSettings.Instance.GetLearningItem(voice);

            Assert.True(item.DefaultMode);
            Assert.Equal(1.5f, item.Pitch);
            Assert.Equal(-0.25f, item.TimbreShift);
        }

        [Fact]
        public void ExportWritesTheProfileAndItsVoiceSampleIntoOneArchive()
        {
            LearningProfile profile = Profile(120);
            string file = Path.Combine(folder, "mine.vlp");

            LearningSettings.Instance.ExportProfile(file, profile, false);

            var archive = new WPY(file);
            Assert.Contains("mine.wav", archive.GetFileNames("*.wav"));
            string[] tmp = archive.GetFileNames("*.tmp");
            Assert.Single(tmp);
            var read = (LearningProfile)new System.Xml.Serialization.XmlSerializer(typeof(LearningProfile)).Deserialize(archive.GetStream(tmp[0]));
            Assert.Equal(profile.UniqueID, read.UniqueID);
        }

        // A profile archive as the import reads it: the profile under the entry name the program looks for, and
        // its voice sample (both names from the program's own string accessor).
        string ProfileArchive(LearningProfile profile)
        {
            string xml = Path.Combine(folder, SJ.MY(21938));
            using (var writer = new StreamWriter(xml))
                new System.Xml.Serialization.XmlSerializer(typeof(LearningProfile)).Serialize(writer, profile);
            string sample = Path.Combine(folder, SJ.MY(21945));
            File.Copy(profile.FilePath, sample, true);
            string file = Path.Combine(folder, "import.vlp");
            var archive = new CPY(file);
            archive.AddFile(xml);
            archive.AddFile(sample);
            archive.Save();
            return file;
        }

        [Fact]
        public void ImportAddsANewProfileAndReplacesAChangedCopyButNotAnEqualOne()
        {
            LearningProfile mine = Profile(120);
            var other = new LearningProfile("Other", "", mine.FilePath, Guid.NewGuid().ToString());

            Assert.Equal("Other", LearningSettings.Instance.ImportProfile(ProfileArchive(other)).Title);
            Assert.Equal(2, LearningSettings.Instance.Profiles.Length);

            Assert.Null(LearningSettings.Instance.ImportProfile(ProfileArchive(other)));

            other.LearnedItems.Add(new LearningItem { Pitch = 2f });
            LearningSettings.Instance.ImportProfile(ProfileArchive(other));
            LearningProfile[] profiles = LearningSettings.Instance.Profiles;
            Assert.Equal(2, profiles.Length);
            Assert.Single(profiles[1].Items);
        }

        [Fact]
        public void RestoreVoiceRelearnsTheCurrentVoiceOnlyWhenAProfileExists()
        {
            int asked = 0;
            string keptConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // A start of its own (settings, trial record and profiles in a folder of this test), shown as the program shows it.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            AppPreferences.Instance.Load();
            AppPreferences.Instance.UpdateServiceUrl = MainWindow.NoUpdateService;
            AppPreferences.Instance.Save();
            // Pages that read their resources through Assembly.GetEntryAssembly() find none under the test host.
            System.Threading.ThreadExceptionEventHandler ignore = delegate { };
            Application.ThreadException += ignore;
            using (MainForm form = new MainForm())
            using (var answer = new Timer { Interval = 100 })
            using (var failsafe = new Timer { Interval = 60000 })
            {
                // Yes to the question; learning closes its dialog itself when it is done.
                answer.Tick += delegate
                {
                    foreach (Form dialog in new List<Form>(Application.OpenForms.Cast()))
                    {
                        if (dialog is MessageBoxForm && dialog.DialogResult == DialogResult.None)
                        {
                            asked++;
                            dialog.DialogResult = DialogResult.Yes;
                        }
                        else if (dialog is AdLink)
                        {
                            dialog.Close();   // the tip of the day that the start opens
                        }
                    }
                };
                failsafe.Tick += delegate { foreach (Form dialog in new List<Form>(Application.OpenForms.Cast())) if (dialog is LearningDialog) dialog.Close(); };
                answer.Start();
                failsafe.Start();
                form.Show();
                Splash.WaitUntilClosed();
                // A fresh install has no profile: the question is asked and nothing else happens.
                LearningSettings.Instance.Profiles = new LearningProfile[0];
                form.QY();
                Assert.Equal(1, asked);
                Assert.Empty(LearningSettings.Instance.Profiles);

                LearningProfile profile = Profile(120);
                AppPreferences.Instance.VoiceProfile = "Mine";   // the start read the stored settings
                Guid voice = PresetContainer.Instance.CreatePreset("Restore Test", 1f, 0f, 0f, "", "",
                    new System.Collections.Hashtable(), new List<ZalriDor.MorphGlue.PostEffect>(), new List<ZalriDor.VoiceMorph.PostFX.SpectralPoint>());
                PresetItem learned = Preset(240);   // its archive holds the target sample
                PresetContainer.Instance.GetPreset(voice).PresetFile = learned.PresetFile;
                PresetContainer.Instance.GetPreset(voice).TargetFile = learned.TargetFile;
                AppPreferences.Instance.LastPreset = voice;
                // Twice: the first learning dialog, closed, must not take the second run's reports.
                form.QY();
                form.QY();
                Assert.Equal(3, asked);
                Assert.Equal(2.0, Array.Find(LearningSettings.Instance.GetProfile("Mine").Items, item => item.PresetID == voice).Pitch, 1);
                form.Close();
            }
            Application.ThreadException -= ignore;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", keptConfig);
        }
    }

    /// <summary>
    /// The voice-match page (VoiceMatchPage) and the calibration that the audio page (SoundSettingsPage) opens (CalibrationDialog).
    /// </summary>
    [Collection("Learning")]
    public class VoiceMatchTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "match-" + Guid.NewGuid().ToString("N"));

        public VoiceMatchTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("VOICECHANGER_INPUT_WAV", null);
            Directory.Delete(folder, true);
        }

        string Voice(string name, double hz, double seconds)
        {
            return LearningTests.Sawtooth(Path.Combine(folder, name), hz, seconds);
        }

        static VoiceSample Analysed(NG voices, string name, string file)
        {
            VoiceSample voice = voices.AddVoice(name, file);
            var done = new System.Threading.ManualResetEvent(false);
            voice.AnalysisFinished += item => done.Set();
            voice.Analyze();
            Assert.True(done.WaitOne(60000));
            return voice;
        }

        [Fact]
        public void MatchingSetsThePitchFromTheFundamentalsOfBothVoices()
        {
            using (var page = new VoiceMatchPage(null, new JY()))
            {
                page.MY();
                var voices = new NG();
                var preset = new ComparePreset { Title = "Target" };
                preset.TargetItem = Analysed(voices, "target", Voice("target.wav", 240, 2));
                preset.SourceItem = Analysed(voices, "source", Voice("source.wav", 120, 2));
                DropDownComboBox list = MainWindow.Field<DropDownComboBox>(page, "presetList");
                list.Items.Add(preset);
                list.SelectedIndex = 0;

                MainWindow.Call(page, "MatchVoice");

                Assert.Equal(1.0m, Math.Round(MainWindow.Field<BorderedNumberBox>(page, "pitchInput").Value, 1));
                Assert.False(preset.DirtyFlag);

                // A take stopped while the target's sound is still decoding: there is no target yet, and the pitch stays.
                preset.TargetItem = null;
                MainWindow.Call(page, "MatchVoice");
                Assert.Equal(1.0m, Math.Round(MainWindow.Field<BorderedNumberBox>(page, "pitchInput").Value, 1));
            }
        }

        // Silence one step above zero: no peak of its spectrum lies above 50 Hz.
        [Fact]
        public void ASilenceWithAnOffsetIsAnalysedWithoutFailing()
        {
            string file = Path.Combine(folder, "quiet.wav");
            byte[] samples = new byte[88200];
            for (int i = 0; i < samples.Length; i += 2) samples[i] = 1;
            using (var writer = new WaveFileWriter(file, new WaveFormat(44100, 16, 1)))
                writer.Write(samples, 0, samples.Length);
            VoiceSample voice = new NG().AddVoice("quiet", file);
            string failure = null;
            voice.AnalysisFailed += (item, error) => failure = error;
            var done = new System.Threading.ManualResetEvent(false);
            voice.AnalysisFinished += item => done.Set();
            voice.Analyze();
            Assert.True(done.WaitOne(60000));
            Assert.Null(failure);
        }

        // The spectrum window still drawing a long take when the next preset, which has no take, is shown in it.
        [Fact]
        public void ASpectrumWindowShowsTheLastDataGivenWhileItWasDrawing()
        {
            var take = new MorphGlue.FFT.FftAnalysis(44100, 4096, 0) { MaxMagnitude = 1 };
            double[] frame = new double[1024];
            for (int i = 0; i < 100000; i++) MainWindow.Field<List<double[]>>(take, "_dataPoints").Add(frame);
            using (var window = new SpectrogramForm(take, null))
            {
                window.Show();
                System.Threading.Thread.Sleep(50);
                window.SetData(new MorphGlue.FFT.FftAnalysis(44100, 4096, 0), null);
                MainWindow.Until(() => !MainWindow.Field<bool>(window, "_busy"));
                Assert.Empty(MainWindow.Field<List<double[]>>(window, "_columns"));
            }
        }

        // The analysis' pitch detector (OI) fed in blocks that do not divide its 2048-sample buffer follows the tone.
        [Fact]
        public void ThePitchDetectorFollowsBlocksThatDoNotFillItsBufferEvenly()
        {
            var detector = new AutocorrelationPitchDetector(44100, 50.0, 1000);
            double[] block = new double[1000];
            for (int n = 0; n < 6; n++)
            {
                for (int i = 0; i < block.Length; i++)
                    block[i] = Math.Sin(2 * Math.PI * 200 * (n * block.Length + i) / 44100.0);
                detector.MY(block);
            }
            Assert.InRange(detector.Frequency, 195, 205);
        }

        [Fact]
        public void ATakeRecordedOnTheShownPageHoldsTheVoiceOfTheMicrophone()
        {
            Environment.SetEnvironmentVariable("VOICECHANGER_INPUT_WAV", Voice("input.wav", 150, 4));
            var engine = new JY();
            engine.Start();
            using (var form = new Form())
            using (var page = new VoiceMatchPage(null, engine))
            {
                page.MY();
                form.Controls.Add(page);
                form.Show();   // the page is shown as the program shows it: the splicer takes the engine
                var preset = new ComparePreset { Title = "Target" };
                preset.TargetItem = Analysed(new NG(), "target", Voice("target.wav", 240, 2));
                DropDownComboBox list = MainWindow.Field<DropDownComboBox>(page, "presetList");
                list.Items.Add(preset);
                list.SelectedIndex = 0;

                MainWindow.Call(page, "HandleRecordClick", null, EventArgs.Empty);
                for (DateTime end = DateTime.Now.AddSeconds(1.5); DateTime.Now < end; System.Threading.Thread.Sleep(10))
                    Application.DoEvents();
                MainWindow.Call(page, "HandleRecordClick", null, EventArgs.Empty);

                Assert.InRange(preset.SourceItem.FundamentalFrequency, 140, 160);
            }
            engine.Close();
        }

        [Fact]
        public void AVoiceCreatedFromTheTakeIsAWavFileInTheMatchedPitch()
        {
            using (var page = new VoiceMatchPage(null, new JY()))
            {
                page.MY();
                typeof(VoiceMatchPage).GetField("recordedFile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(page, Voice("take.wav", 120, 2));

                string made = page.YY(new ZalriDor.MorphVOXPro.RenderSettings { Pitch = 2f });

                using (var reader = new WaveFileReader(made))
                    Assert.InRange(reader.TotalTime.TotalSeconds, 1.9, 2.1);
                Assert.InRange(Analysed(new NG(), "made", made).FundamentalFrequency, 220, 260);
            }
        }

        [Fact]
        public void CalibrationMeasuresTheMicrophoneAndStoresTheLevels()
        {
            Environment.SetEnvironmentVariable("VOICECHANGER_INPUT_WAV", Voice("input.wav", 150, 4));
            AppPreferences.Instance.UnvoicedMaxMagn = 0;
            AppPreferences.Instance.UnvoicedMinMagn = 0;
            using (var page = new SoundSettingsPage(null, new JY()))
            using (var driver = new Timer { Interval = 250 })
            {
                bool started = false;
                driver.Tick += delegate
                {
                    // The dialog's own buttons: Record once, then Close when the analysis shows it.
                    foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
                    {
                        if (!(form is CalibrationDialog)) continue;
                        Button close = (Button)form.Controls.Find(SJ.MY(7599), false)[0];
                        if (close.Visible) close.PerformClick();
                        else if (!started) ((Button)form.Controls.Find(SJ.MY(76392), false)[0]).PerformClick();
                        started = true;
                    }
                };
                driver.Start();
                MainWindow.Call(page, "OnCalibrateClick", null, EventArgs.Empty);
            }
            Assert.True(AppPreferences.Instance.UnvoicedMaxMagn > 0.1);
            Assert.True(AppPreferences.Instance.UnvoicedMinMagn < -0.1);
        }

        // A spectrum (4096 bins at 44.1 kHz, about 5.4 Hz a bin) with one peak at the given bin.
        static double[] Spectrum(int bin)
        {
            double[] s = new double[4096];
            for (int i = 0; i < s.Length; i++) s[i] = 1;
            s[bin - 1] = s[bin + 1] = 50;
            s[bin] = 100;
            return s;
        }

        [Fact]
        public void AClearedSpectrumKeepsNoPeaksOfTheVoiceBefore()
        {
            var spectrum = new MorphGlue.FFT.FftAnalysis(44100, 4096, 0);
            spectrum.AddData(Spectrum(56));   // about 300 Hz
            spectrum.Clear();
            spectrum.AddData(Spectrum(37));   // about 200 Hz
            Assert.InRange(spectrum.GetWeightedFrequency(), 195, 205);
        }
    }

    [CollectionDefinition("Learning", DisableParallelization = true)]
    public class LearningCollection
    {
    }
}
