using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using A;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Xunit;
using ZalriDor.VoiceMorph.PostFX;

namespace VoiceChanger.Tests
{
    public class OtherTests
    {
        static void Press(Control control, int x, int y)
        {
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
            var args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            down.Invoke(control, new object[] { args });
            up.Invoke(control, new object[] { args });
        }

        // A 16-bit mono 300 Hz tone, as a WAV image.
        static byte[] Tone(double seconds)
        {
            var tone = new SignalGenerator(44100, 1) { Frequency = 300, Gain = 0.5 };
            var stream = new MemoryStream();
            using (var writer = new WaveFileWriter(new NAudio.Utils.IgnoreDisposeStream(stream), new WaveFormat(44100, 16, 1)))
            {
                float[] buffer = new float[(int)(44100 * seconds)];
                writer.WriteSamples(buffer, 0, tone.Read(buffer, 0, buffer.Length));
            }
            return stream.ToArray();
        }

        // The wizard's Next button, as the user presses it (a disabled button does nothing).
        static void Next(Wizard steps)
        {
            steps.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "Next >").PerformClick();
        }

        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
        }

        // The boards' scroll bar: an arrow moves the view one step and tells the board which way;
        // it never passes the last page.
        [Fact]
        public void BoardScrollBarStepsByArrow()
        {
            using (var form = new Form())
            {
                var bar = new MorphScrollBar { Size = new Size(16, 200), Maximum = 400, LargeChange = 100, SmallChange = 16 };
                form.Controls.Add(bar);
                form.Show();
                ScrollAction last = ScrollAction.MY;
                int raised = 0;
                bar.ValueChanged += (sender, action) => { last = action; raised++; };

                Press(bar, 8, 195);
                Press(bar, 8, 195);
                Assert.Equal(32, bar.Value);
                Assert.Equal(ScrollAction.SY, last);

                Press(bar, 8, 4);
                Assert.Equal(16, bar.Value);
                Assert.Equal(ScrollAction.YY, last);

                bar.Value = 290;
                Press(bar, 8, 195);
                Assert.Equal(300, bar.Value);
                Assert.Equal(4, raised);

                bar.Maximum = 200;   // a shorter board keeps the view on its last page
                Assert.Equal(100, bar.Value);

                // A skin without hover images keeps the plain arrow under the pointer.
                using (var red = new Bitmap(16, 16))
                using (var shot = new Bitmap(16, 200))
                using (var g = Graphics.FromImage(shot))
                {
                    using (var paint = Graphics.FromImage(red)) paint.Clear(Color.Red);
                    bar.ImageUpButton = bar.ImageDownButton = bar.ImageThumb = bar.ImageTracker = bar.ImageTrackerTop = bar.ImageTrackerBottom = red;
                    typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new MouseEventArgs(MouseButtons.None, 0, 8, 4, 0) });
                    typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new PaintEventArgs(g, bar.ClientRectangle) });
                    Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(8, 4).ToArgb());
                }
            }
        }

        // The sound-effect page (SoundEffectsPage, as MC creates it): it lists the sounds of the installed packs, and its
        // search box keeps only the sounds whose name holds the text.
        [Fact]
        public void SoundPageListsTheInstalledSoundsAndItsSearchFilters()
        {
            Guid id = Guid.NewGuid();
            string pack = Path.Combine(SfxManager.Instance.GetSfxFolder(SfxManager.SfxLocation.CommonApplicationData, true),
                "ZalriDor_FactoryContent_" + id.ToString("N") + ".sbfx");
            var zip = new CPY(pack);
            zip.Add("SfxBank/sfx.xml", Encoding.UTF8.GetBytes("<SfxList><SfxSetInfo><GUID>" + id + "</GUID><Location>test</Location><version>1</version><sortOrder>77</sortOrder></SfxSetInfo>"
                + "<sfxFileInfo><UUID>" + id + "</UUID><DisplayName>Klaxon</DisplayName><FileName>k.wav</FileName><duration>1</duration><IconLocation>k.png</IconLocation></sfxFileInfo></SfxList>"));
            zip.Add("k.wav", Tone(0.2));
            using (var icon = new Bitmap(8, 8))
            using (var png = new MemoryStream())
            {
                icon.Save(png, System.Drawing.Imaging.ImageFormat.Png);
                zip.Add("k.png", png.ToArray());
            }
            zip.Save();
            try
            {
                SfxManager.Instance.Reload();
                using (var page = new SoundEffectsPage(null, new JY()))
                {
                    page.MY();
                    List<TileNode> board = MainWindow.Field<BoardView>(page, "boardView").Nodes;
                    Func<bool> listed = () => board.SelectMany(n => n.Nodes).Any(n => n.Tag is SoundEffect e && e.Id == id);
                    Assert.True(listed());

                    TextBox search = MainWindow.Field<TextBox>(page, "searchTextBox");
                    search.Text = "klax";
                    Assert.True(listed());
                    Assert.All(board.SelectMany(n => n.Nodes), n => Assert.Contains("Klax", n.Name));
                    search.Text = "no such sound";
                    Assert.False(listed());
                }
            }
            finally
            {
                File.Delete(pack);
                SfxManager.Instance.Reload();
            }
        }

        // The record-and-morph wizard (RecordAndMorphForm, opened by MC): the microphone is recorded, run through the current
        // voice and written to the chosen file.
        [Fact]
        public void RecordAndMorphWizardWritesTheMorphedRecording()
        {
            string input = Path.Combine(Path.GetTempPath(), "mic-" + Guid.NewGuid().ToString("N") + ".wav");
            string output = Path.ChangeExtension(input, ".out.wav");
            File.WriteAllBytes(input, Tone(2));
            Environment.SetEnvironmentVariable("VOICECHANGER_INPUT_WAV", input);
            Guid last = AppPreferences.Instance.LastPreset;
            Guid voice = PresetContainer.Instance.CreatePreset("Morph Test", 1.5f, 0f, 0f, "", "", new Hashtable(), new List<ZalriDor.MorphGlue.PostEffect>(), new List<SpectralPoint>());
            PresetContainer.Instance.SavePreset(voice, PresetContainer.Instance.GetNewPresetPath("Morph Test"));
            AppPreferences.Instance.LastPreset = voice;
            AudioFileConverter.Instance.Reset();   // as the program's start does
            try
            {
                using (var wizard = new RecordAndMorphForm(new JY(), AudioTools.CreateMorphParameters(1.5f, 0f, 0f), null))
                {
                    wizard.Show();
                    Wizard steps = MainWindow.Field<Wizard>(wizard, "wizard");
                    Button record = MainWindow.Field<Button>(wizard, "recordButton");
                    record.PerformClick();
                    Thread.Sleep(800);
                    record.PerformClick();
                    Next(steps);
                    // What the output page's save dialog fills in.
                    MainWindow.Field<TextBox>(wizard, "outputFileTextBox").Text = output;
                    ComboBox format = MainWindow.Field<ComboBox>(wizard, "formatComboBox");
                    format.SelectedIndex = format.Items.Add(((WS)ES.GetPresets(KS.Wave, 16, 44100, 1)[0]).Name);
                    Next(steps);
                    Next(steps);
                    WaitFor(() => steps.Page.IsFinishPage);

                    Assert.True(steps.Page.IsFinishPage);
                    Assert.False(MainWindow.Field<Label>(wizard, "errorLabel").Visible);
                    float peak = 0;
                    using (var morphed = new WaveFileReader(output))
                    {
                        float[] samples = new float[morphed.WaveFormat.SampleRate];
                        int read = morphed.ToSampleProvider().Read(samples, 0, samples.Length);
                        peak = samples.Take(read).Max(Math.Abs);
                    }
                    Assert.InRange(peak, 0.1f, 1f);
                    // A closed wizard lets go of the hub, as one that the user closes does.
                    wizard.Close();
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("VOICECHANGER_INPUT_WAV", null);
                AppPreferences.Instance.LastPreset = last;
                PresetContainer.Instance.DeletePreset(voice);
                File.Delete(input);
                File.Delete(output);
            }
        }

        // Backup (BackupDialog) and restore (RestoreDialog), the two entries of MC's menu: a file the backup held is back after a
        // restore.
        [Fact]
        public void ARestoreBringsBackTheFavouritesTheBackupHeld()
        {
            string path = FavoritesLocator.Instance.GetFilePath();
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            string archive = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N") + ".bak");
            Guid marked = Guid.NewGuid();
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, marked + Environment.NewLine);
                using (var backup = new BackupDialog())
                {
                    backup.Show();
                    MainWindow.Field<TextBox>(backup, "backupFileTextBox").Text = archive;
                    MainWindow.Field<Button>(backup, "startBackupButton").PerformClick();
                }
                File.Delete(path);

                using (var restore = new RestoreDialog())
                {
                    restore.Show();
                    MainWindow.Field<TextBox>(restore, "backupFileTextBox").Text = archive;
                    MainWindow.Field<Button>(restore, "restoreButton").PerformClick();
                    Assert.True(restore.MY);
                }
                Assert.Contains(marked.ToString(), File.ReadAllText(path));
            }
            finally
            {
                if (saved != null)
                    File.WriteAllText(path, saved);
                else
                    File.Delete(path);
                File.Delete(archive);
            }
        }

        // A restore that restores nothing (an archive without its index) or only part (a folder stands where the favourites
        // file goes) is not reported as successful.
        [Fact]
        public void ARestoreThatFailsWholeOrInPartIsNotReportedAsSuccessful()
        {
            string path = FavoritesLocator.Instance.GetFilePath();
            string saved = File.Exists(path) ? File.ReadAllText(path) : null;
            string archive = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N") + ".bak");
            try
            {
                CPY noIndex = new CPY(archive);
                noIndex.Add("notes.txt", new byte[] { 1 });
                noIndex.Save();
                Assert.False(Restored(archive));

                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, "favourites");
                using (var backup = new BackupDialog())
                {
                    backup.Show();
                    MainWindow.Field<TextBox>(backup, "backupFileTextBox").Text = archive;
                    MainWindow.Field<Button>(backup, "startBackupButton").PerformClick();
                }
                File.Delete(path);
                Directory.CreateDirectory(path);
                Assert.False(Restored(archive));
            }
            finally
            {
                if (Directory.Exists(path))
                    Directory.Delete(path);
                if (saved != null)
                    File.WriteAllText(path, saved);
                else
                    File.Delete(path);
                File.Delete(archive);
            }
        }

        static bool Restored(string archive)
        {
            using (var restore = new RestoreDialog())
            {
                restore.Show();
                MainWindow.Field<TextBox>(restore, "backupFileTextBox").Text = archive;
                MainWindow.Field<Button>(restore, "restoreButton").PerformClick();
                return restore.MY;
            }
        }
    }
}
