using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using A;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Xunit;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.QuickFX;

namespace VoiceChanger.Tests
{
    [Collection("Sounds")]
    public class SoundsTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "sounds-" + Guid.NewGuid().ToString("N"));
        readonly List<string> made = new List<string>();

        public SoundsTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            foreach (string file in made) File.Delete(file);
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        // A constant-loudness sine of the given peak, as a 16-bit mono WAV image.
        static byte[] Tone(double peak, double seconds)
        {
            var tone = new SignalGenerator(44100, 1) { Frequency = 440, Gain = peak, Type = SignalGeneratorType.Sin };
            var stream = new MemoryStream();
            using (var writer = new WaveFileWriter(new NAudio.Utils.IgnoreDisposeStream(stream), new WaveFormat(44100, 16, 1)))
            {
                float[] buffer = new float[(int)(44100 * seconds)];
                int read = tone.Read(buffer, 0, buffer.Length);
                writer.WriteSamples(buffer, 0, read);
            }
            return stream.ToArray();
        }

        // A sound-effect package in the program's format: one manifest under SfxBank, the sounds beside it.
        string Package(string folder, string name, int setId, params (Guid id, string title, string file, byte[] wav)[] sounds)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            var manifest = new StringBuilder("<SfxList><SfxSetInfo><GUID>" + name + "</GUID><Location>test</Location><version>1</version>"
                + "<sortOrder>" + setId + "</sortOrder></SfxSetInfo>");
            foreach (var s in sounds)
                manifest.Append("<sfxFileInfo><UUID>" + s.id + "</UUID><DisplayName>" + s.title + "</DisplayName><FileName>" + s.file
                    + "</FileName><duration>1</duration></sfxFileInfo>");
            manifest.Append("</SfxList>");
            // The program's own archive writer (CPY) builds the package.
            var zip = new CPY(path);
            zip.Add("SfxBank/sfx.xml", Encoding.UTF8.GetBytes(manifest.ToString()));
            foreach (var s in sounds)
                zip.Add(s.file, s.wav);
            zip.Save();
            made.Add(path);
            return path;
        }

        static float OutputPeak(JY engine)
        {
            float right = 0f, left = 0f;
            for (int i = 0; i < 20 && right == 0f; i++)
            {
                Thread.Sleep(60);
                engine.KY(ref right, ref left);
            }
            return right;
        }

        [Fact]
        public void ProgramSoundIsListedAndPlaysThroughTheEngineAtItsVolume()
        {
            Guid id = Guid.NewGuid();
            string folder = SfxManager.Instance.GetSfxFolder(SfxManager.SfxLocation.CommonApplicationData, true);
            Package(folder, "ZalriDor_FactoryContent_" + id.ToString("N") + ".sbfx", 9001, (id, "Boom", "boom.wav", Tone(0.8, 2)));

            SfxManager.Instance.Reload();
            SoundEffect boom = SfxManager.Instance.GetBasicEffects().Single(e => e.Id == id);
            var engine = new JY();
            SoundCache.Instance.SoundInterface = engine;
            SfxManager.Instance.Play(boom, 0.5);

            Assert.True(engine.KY());
            Assert.InRange(OutputPeak(engine), 0.35f, 0.45f);
            SfxManager.Instance.Stop();
        }

        [Fact]
        public void UserPackagesStayUnlistedWhileThePackageKeyDoesNotMatch()
        {
            Guid id = Guid.NewGuid();
            string folder = SfxManager.Instance.GetSfxFolder(SfxManager.SfxLocation.UserApplicationData, true);
            Package(folder, "user" + id.ToString("N") + ".sbfx", 9002, (id, "Mine", "mine.wav", Tone(0.5, 0.2)));

            SfxManager.Instance.Reload();

            Assert.DoesNotContain(SfxManager.Instance.Sets.SelectMany(s => s.Effects), e => e.Id == id);
        }

        [Fact]
        public void AddedUserSoundIsCopiedIntoItsPack()
        {
            // What the add-sounds wizard does on its last page: the chosen WAV is written into the user's pack file.
            string wav = Path.Combine(dir, "laugh.wav");
            File.WriteAllBytes(wav, Tone(0.5, 0.3));
            string packPath = Path.Combine(dir, "mine.pack");
            var sound = new SoundEffect(Guid.NewGuid(), -1, "Laugh", wav, string.Empty, packPath) { Description = "a laugh" };
            var pack = new SoundEffectPack { Name = "Mine", PackId = -1 };

            new SoundEffectPackFile(null).Save(pack, packPath, new[] { sound }, false);

            // Read back with the program's own archive reader (WPY).
            var zip = new WPY(packPath);
            MemoryStream copy = zip.GetStream("laugh.wav");
            Assert.NotNull(copy);
            Assert.Equal(File.ReadAllBytes(wav), copy.ToArray());
            Assert.Equal(2, zip.GetFileNames("*").Length);
        }

        [Fact]
        public void TheAddSoundsWizardOffersNoNextWithoutAPackToChoose()
        {
            // No user pack is listed here, so the existing-pack page has nothing to choose.
            using (var dialog = new SoundEffectsWizard())
            {
                dialog.Show();
                var wizard = MainWindow.Field<Wizard>(dialog, "wizard");
                var next = MainWindow.Field<System.Windows.Forms.Button>(wizard, "nextButton");
                wizard.Next();
                MainWindow.Field<System.Windows.Forms.RadioButton>(dialog, "existingPackRadioButton").Checked = true;
                wizard.Next();
                Assert.Same(MainWindow.Field<WizardPage>(dialog, "selectPackPage"), wizard.Page);
                Assert.False(next.Enabled);
                // Back, and the user can go on with a new pack.
                wizard.Back();
                Assert.True(next.Enabled);
            }
        }

        [Fact]
        public void BackgroundIsListedPlaysUnderTheVoiceAndStops()
        {
            // A loose background of the shared folder: its manifest and its sound.
            string folder = BackgroundManager.Instance.GetPath(BackgroundManager.Location.SharedData, true);
            string sound = Path.Combine(folder, "rain" + Guid.NewGuid().ToString("N") + ".wav");
            File.WriteAllBytes(sound, Tone(0.6, 2));
            made.Add(sound);
            var manifest = new BackgroundItem();
            manifest.LoadFromSoundFile(sound);
            manifest.Title = "Rain";
            string xml = Path.Combine(folder, SJ.MY(5303));
            manifest.ToXml().Save(xml);
            made.Add(xml);

            BackgroundManager.Instance.Refresh();
            BackgroundItem rain = BackgroundManager.Instance.GetAllBackgrounds().Single(b => b.ID == manifest.ID);
            // Packing it leaves the listed background where it is.
            BackgroundManager.Instance.SavePackage(Path.Combine(dir, "rain.pack"), new List<BackgroundItem> { rain }, null);
            Assert.True(File.Exists(Path.Combine(rain.Directory, rain.SoundFile)));
            var engine = new JY();
            SoundCache.Instance.SoundInterface = engine;
            engine.Start();
            BackgroundManager.Instance.SetVolume(engine, 0.5f);
            BackgroundManager.Instance.SetBackground(engine, rain, true);
            BackgroundManager.Instance.Play(engine);

            Assert.True(BackgroundManager.Instance.IsPlaying);
            Assert.InRange(OutputPeak(engine), 0.25f, 0.35f);
            BackgroundManager.Instance.Stop(engine);
            Thread.Sleep(200);
            float right = 1f, left = 1f;
            engine.KY(ref right, ref left);
            Assert.Equal(0f, right);
            engine.Stop();
        }

        [Fact]
        public void CatalogCategoriesAfterOneWithoutADocumentAreListed()
        {
            // A catalog of two categories and no service: only the second one's document is in the cache.
            Func<int, string, string> e = (n, inner) => "<" + SJ.MY(n) + ">" + inner + "</" + SJ.MY(n) + ">";
            Func<int, string> category = id => e(4736, e(4745, id.ToString()) + e(4758, "Weather") + e(4767, "1") + e(4782, "t.png")
                + e(4805, "0") + e(4820, "p"));
            int first = 9600 + new Random().Next(300);
            var catalog = new System.Xml.XmlDocument();
            catalog.LoadXml(e(4702, e(4719, category(first) + category(first + 1))));
            Guid rain = Guid.NewGuid();
            var page = new System.Xml.XmlDocument();
            page.LoadXml(e(4702, e(4719, e(4957, e(4966, rain.ToString()) + e(4971, "Rain") + e(4980, "rain")))));
            string before = AppPreferences.Instance.BackgroundServiceAddress;
            AppPreferences.Instance.BackgroundServiceAddress = MainWindow.NoUpdateService;
            try
            {
                LocalCache.ClearCache(SJ.MY(4566));
                LocalCache.SavePage(SJ.MY(4566), first + 1, page);

                MainWindow.Call(BackgroundManager.Instance, "ParseCatalog", catalog);

                Assert.Contains(BackgroundManager.Instance.GetAllBackgrounds(), b => b.ID == rain);
            }
            finally
            {
                LocalCache.ClearCache(SJ.MY(4566));
                AppPreferences.Instance.BackgroundServiceAddress = before;
            }
        }

        [Fact]
        public void QuickSoundKeysAreKeptByName()
        {
            var effects = new List<SoundEffect> { new SoundEffect(Guid.NewGuid(), 1, "Boom" + Guid.NewGuid().ToString("N"), "b.wav", "", "") };
            List<QuickKeyInfo> keys = QuickKeyMapStore.GetKeyList(effects);
            keys[0].Active = true;
            keys[0].Key = "CNTRL+F5";
            QuickKeyMapStore.PutKeyMap(keys);

            QuickKeyInfo again = QuickKeyMapStore.GetKeyList(effects).Single();

            Assert.True(again.Active);
            Assert.Equal("CNTRL+F5", again.Key);
        }

        [Fact]
        public void PackServiceListsAPackThatDownloads()
        {
            int setId = 9100 + new Random().Next(800);
            string served = Path.Combine(dir, "served");
            Directory.CreateDirectory(Path.Combine(served, "sfx", SingleInstance.ProductCode.ToString()));
            File.WriteAllText(Path.Combine(served, "sfx", SingleInstance.ProductCode.ToString(), "list.xml"),
                "<sfxList><sfxSets><sfxSetInfo><sfxSetID>" + setId + "</sfxSetID><location>x</location><sortOrder>2</sortOrder><version>1</version>"
                + "<favorites_allowed>1</favorites_allowed><displayName>Served</displayName></sfxSetInfo></sfxSets></sfxList>");
            File.WriteAllText(Path.Combine(served, "sfx", SingleInstance.ProductCode.ToString(), setId + ".xml"),
                "<sfxSetData><sfxFiles><sfxFileInfo><UUID>" + Guid.NewGuid() + "</UUID><DisplayName>Horn</DisplayName></sfxFileInfo></sfxFiles></sfxSetData>");
            Package(Path.Combine(served, "sfx", "packs"), setId + ".sbfx", setId, (Guid.NewGuid(), "Horn", "horn.wav", Tone(0.5, 0.2)));
            int port = 20000 + new Random().Next(30000);
            var server = new PackServer.Server(served, port);
            server.Start();
            string before = AppPreferences.Instance.SfxServiceAddress;
            AppPreferences.Instance.SfxServiceAddress = "http://127.0.0.1:" + port + "/sfx/DownloadService.asmx";
            try
            {
                LocalCache.ClearCache("Sound Effects");
                SfxManager.Instance.Reload();
                SoundEffectPack offered = SfxManager.Instance.FindSet(setId);
                Assert.False(offered.Loaded);

                string downloaded = SfxManager.Instance.GetUniquePackagePath(setId + ".sbfx");
                made.Add(downloaded);
                Assert.True(SfxManager.Instance.DownloadSet(setId));
                Assert.True(File.Exists(downloaded));
            }
            finally
            {
                AppPreferences.Instance.SfxServiceAddress = before;
            }
        }
    }
}
