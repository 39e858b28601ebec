using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using A;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Xunit;

namespace VoiceChanger.Tests
{
    /// <summary>
    /// The tools that make or change files and settings: the file-morph wizard FileMorphForm, the add-on voice splicer MO, the
    /// background manager BackgroundManagerDialog and the spectral envelope editor AmplitudeRangeForm.
    /// </summary>
    [Collection("Start")]
    public class EditorsTests : ShippedVoices
    {
        // A 440 Hz sine as a 16-bit mono WAV file.
        string Tone(string name, double seconds)
        {
            string path = Path.Combine(folder, name);
            var tone = new SignalGenerator(44100, 1) { Frequency = 440, Gain = 0.5, Type = SignalGeneratorType.Sin };
            WaveFileWriter.CreateWaveFile16(path, tone.Take(TimeSpan.FromSeconds(seconds)));
            return path;
        }

        // Frequency of the first channel between two times, from its zero crossings.
        static double Frequency(string wav, double from, double to)
        {
            using (var reader = new WaveFileReader(wav))
            {
                ISampleProvider samples = reader.ToSampleProvider();
                int channels = samples.WaveFormat.Channels, rate = samples.WaveFormat.SampleRate;
                var buffer = new float[(int)(to * rate) * channels];
                int read = samples.Read(buffer, 0, buffer.Length), crossings = 0;
                for (int i = (int)(from * rate) + 1; i < read / channels; i++)
                    if ((buffer[(i - 1) * channels] < 0) != (buffer[i * channels] < 0)) crossings++;
                return crossings / 2.0 / (read / channels / (double)rate - from);
            }
        }

        [Fact]
        public void TheFileMorphWizardWritesTheFileThroughTheCurrentVoice()
        {
            string source = Tone("voice.wav", 2);
            string output = Path.Combine(folder, "morphed.wav");
            string error = null;
            float shift = 0;
            var user = new User().At<FileMorphForm>(wizard =>
            {
                // Next past the introduction, the source typed, Next past the clean-up, the output chosen, Next to morph.
                Wizard pages = MainWindow.All<Wizard>(wizard).Single();
                pages.Next();
                MainWindow.Field<TextBox>(wizard, "_sourcePath").Text = Tone("first.wav", 2);
                pages.Next();
                // A cleaned-up preview, then another source: its cleaned-up preview plays too.
                CheckBox cleanUp = MainWindow.Field<CheckBox>(wizard, "CheckNoise"), preview = MainWindow.Field<CheckBox>(wizard, "PreviewCheck");
                cleanUp.Checked = preview.Checked = true;
                MainWindow.Until(() => MainWindow.Field<byte[]>(wizard, "_playbackWavBuffer") != null);
                preview.Checked = false;
                pages.Back();
                MainWindow.Field<TextBox>(wizard, "_sourcePath").Text = source;
                pages.Next();
                preview.Checked = true;
                MainWindow.Until(() => MainWindow.Field<byte[]>(wizard, "_playbackWavBuffer") != null);
                Assert.NotNull(MainWindow.Field<byte[]>(wizard, "_playbackWavBuffer"));
                cleanUp.Checked = preview.Checked = false;
                pages.Next();
                MainWindow.Click(MainWindow.Field<Control>(wizard, "OutputConfigure"));
                MainWindow.Until(() => MainWindow.Field<TextBox>(wizard, "_destPath").Text.Length > 0);
                pages.Next();
                Label failed = MainWindow.Field<Label>(wizard, "ErrorLabel");
                MainWindow.Until(() => MainWindow.Field<Button>(wizard, "DonePlayButton").Visible || failed.Visible);
                error = failed.Visible ? failed.Text : null;
                wizard.Close();
            }).AtFileDialog(output);
            MainWindow.Run(user, form =>
            {
                shift = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset).PitchShift;
                MainWindow.Field<ToolStripItem>(form, "wj").PerformClick();
            });
            Assert.Null(error);
            Assert.InRange(Frequency(output, 0.5, 1.5), 440 * shift - 20, 440 * shift + 20);
        }

        [Fact]
        public void TheVoiceSplicerRendersEachPartOfItsPlaylistWithItsOwnVoice()
        {
            PresetContainer.Instance.Load();
            ZalriDor.VoiceMorph.PresetItem voice = PresetContainer.Instance.Presets.First(p => p.PitchShift > 1);
            string source = Tone("speech.wav", 2), output = Path.Combine(folder, "spliced.wav");
            // What an add-on gets from the program: the splicer handler of its application interface.
            var splicer = (ZalriDor.MorphVOX.PluginInterface.IAppPlugVoiceSplicerHandler)new OU()
                .GetAppHandler(ZalriDor.MorphVOX.PluginInterface.AppHandlerTypes.VoiceSplicerHandler);
            splicer.LoadFile(0, source);
            string entry = "<{0}><FileName>{1}</FileName><StartTime>{2}</StartTime><EndTime>{3}</EndTime><PresetID>{4}</PresetID></{0}>";
            splicer.SendPlaylist("<" + SJ.MY(65835) + ">"
                + string.Format(entry, SJ.MY(65872), source, "00:00:00", "00:00:01", voice.PresetID)
                + string.Format(entry, SJ.MY(65872), source, "00:00:01", "00:00:02", Guid.Empty)
                + "</" + SJ.MY(65835) + ">");

            splicer.RenderToFile(output, "Wave", splicer.GetOutputPresets("Wave")[0], TimeSpan.Zero, TimeSpan.FromSeconds(2), 1f);

            Assert.InRange(Frequency(output, 0.2, 0.8), 440 * voice.PitchShift - 20, 440 * voice.PitchShift + 20);
            Assert.InRange(Frequency(output, 1.2, 1.8), 420, 460);

            // A file at another rate than the host's is loaded at the host's rate.
            string other = Path.Combine(folder, "other-rate.wav");
            WaveFileWriter.CreateWaveFile16(other, new SignalGenerator(22050, 1).Take(TimeSpan.FromSeconds(2)));
            splicer.LoadFile(0, other);
            Assert.InRange(splicer.GetAudioTime(other), 1900, 2100);

            // A cancelled load keeps nothing of a file: loaded afterwards, it is whole.
            string again = Tone("again.wav", 2);
            splicer.CancelLoadFile();
            splicer.GetAudioTime(again);
            splicer.LoadFile(0, again);
            Assert.InRange(splicer.GetAudioTime(again), 1900, 2100);

            // An entry whose file was never loaded is left out of the render, as playback leaves it out.
            splicer.SendPlaylist("<" + SJ.MY(65835) + ">"
                + string.Format(entry, SJ.MY(65872), source, "00:00:00", "00:00:01", Guid.Empty)
                + string.Format(entry, SJ.MY(65872), Path.Combine(folder, "never-loaded.wav"), "00:00:01", "00:00:02", Guid.Empty)
                + "</" + SJ.MY(65835) + ">");
            splicer.RenderToFile(output, "Wave", splicer.GetOutputPresets("Wave")[0], TimeSpan.Zero, TimeSpan.FromSeconds(2), 1f);
            Assert.InRange(Frequency(output, 0.2, 0.8), 420, 460);
        }

        [Fact]
        public void TheBackgroundManagerAddsAUserBackground()
        {
            string sound = Tone("rain.wav", 1);
            ZalriDor.VoiceMorph.BackgroundItem added = null;
            bool listed = false;
            var user = new User().At<BackgroundManagerDialog>(manager =>
            {
                // Add: a sound and a title in the add dialog.
                MainWindow.Click(MainWindow.Field<Control>(manager, "addButton"));
                added = manager.Item;
                listed = MainWindow.Field<ListBox>(manager, "packListBox").Items.Contains(added);
                MainWindow.Click(MainWindow.Field<Control>(manager, "okButton"));
            }).At<AddBackgroundDialog>(dialog =>
            {
                MainWindow.Click(MainWindow.Field<Control>(dialog, "m_ButtonBrowse"));
                MainWindow.Field<TextBox>(dialog, "m_TitleBox").Text = "Rain";
                MainWindow.Click(MainWindow.Field<Control>(dialog, "m_ButtonOK"));
            }).AtFileDialog(sound);
            MainWindow.Run(user, form =>
            {
                // The backgrounds page through its link, then its manage button.
                MainWindow.Click(form.Controls.Find(SJ.MY(11814), true)[0]);
                MainWindow.Click(MainWindow.Field<Control>(form.Controls.Find(SJ.MY(8040), true)[0], "manageButton"));
            });
            Assert.True(listed);
            Assert.Equal(File.ReadAllBytes(sound), File.ReadAllBytes(Path.Combine(added.Directory, added.SoundFile)));
            var saved = new ZalriDor.VoiceMorph.BackgroundItem();
            Assert.True(saved.LoadFromXmlFile(Path.Combine(added.Directory, added.XmlFileName)));
            Assert.Equal("Rain", saved.Title);
            Assert.Equal(added.ID.ToString(), AppPreferences.Instance.BackgroundFile);
        }

        [Fact]
        public void APointMovedInTheEnvelopeEditorIsWhatTheVoiceKeeps()
        {
            ZalriDor.VoiceMorph.PresetItem voice = null;
            var user = new User().At<AmplitudeRangeForm>(editor =>
            {
                // A point added in the middle of the curve and dragged up to half the amplitude; then OK. The curve's
                // plot lies inside margins of 33 (left), 20 (right), 25 (top) and 30 (bottom) pixels.
                SpectralControl curve = MainWindow.Field<SpectralControl>(editor, "loudnessDisplay");
                Rectangle area = curve.ClientRectangle;
                int x = 33 + (area.Width - 53) / 2, top = 25, height = area.Height - 55;
                MainWindow.Raise(curve, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, top + height / 2, 0));
                MainWindow.Raise(curve, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x, top + height / 4, 0));
                MainWindow.Raise(curve, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, top + height / 4, 0));
                MainWindow.Click(MainWindow.Field<Control>(editor, "okButton"));
            });
            MainWindow.Run(user, form =>
            {
                voice = PresetContainer.Instance.GetPreset(AppPreferences.Instance.LastPreset);
                using (var editor = new AmplitudeRangeForm())
                    editor.ShowDialog(form);
            });
            LearningSettings.Instance.Load();
            var kept = LearningSettings.Instance.GetLearningItem(voice).SpectralPoints;
            Assert.Contains(kept, p => Math.Abs(p.Range - 0.5) < 0.01 && Math.Abs(p.Amplitude - 0.5) < 0.01);
        }

        [Fact]
        public void ASplineThroughThreePointsAtOneHeightStaysAtThatHeight()
        {
            SpectralEnvelope envelope = SpectralEnvelope.Instance;
            var kept = envelope.SpectralPoints.ToList();
            var keptMode = envelope.DrawMode;
            try
            {
                envelope.SpectralPoints.Clear();
                foreach (float range in new[] { 0f, 0.5f, 1f })
                    envelope.SpectralPoints.Add(new ZalriDor.VoiceMorph.PostFX.SpectralPoint(range, 0.5f));
                envelope.DrawMode = ZalriDor.VoiceMorph.PostFX.DrawModeType.Spline;
                envelope.Update();
                Assert.Equal(0.5f, envelope.GetSplineValue(0.25f), 3);
            }
            finally
            {
                envelope.SpectralPoints.Clear();
                envelope.SpectralPoints.AddRange(kept);
                envelope.DrawMode = keptMode;
                envelope.Update();
            }
        }
    }
}
