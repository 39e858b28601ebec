using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using A;
using Xunit;
using ZalriDor.MorphGlue;
using ZalriDor.VoiceMorph;
using ZalriDor.VoiceMorph.PostFX;

namespace VoiceChanger.Tests
{
    /// <summary>
    /// Voices: the preset store and list (PresetContainer, VoiceListPage's tree), the voice page (TweakVoicePage), the effects and their
    /// editors (PostEffectsManager, EffectsPage's board), the equalizer presets (EqualizerPresetStore, DeleteEqualizerDialog).
    /// </summary>
    [Collection("Voices")]
    public class VoicesTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "voices-" + Guid.NewGuid().ToString("N"));

        public VoicesTests()
        {
            Directory.CreateDirectory(folder);
            // The user's preset folder and settings live in the application data: a folder of this test.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public void Dispose()
        {
            PresetContainer.Instance.ClearChanged();
        }

        static Guid CreateUserPreset(string name, float pitch, float timbre)
        {
            var effects = new List<PostEffect> { new PostEffect(EffectType.FLANGE) { On = true, DelayTime = 0.25f } };
            Guid id = PresetContainer.Instance.CreatePreset(name, pitch, timbre, 0.5f, "", "", new Hashtable(), effects, new List<SpectralPoint>());
            PresetContainer.Instance.SavePreset(id, PresetContainer.Instance.GetNewPresetPath(name));
            return id;
        }

        [Fact]
        public void UserPresetsAreSavedToTheUserFolderAndListedAfterARestart()
        {
            Guid robot = CreateUserPreset("Robot", 1.5f, 0.25f);
            Guid giant = CreateUserPreset("Giant", 0.5f, -0.5f);

            PresetContainer.Instance.Load();   // what the next start does

            PresetItem read = PresetContainer.Instance.GetPreset(robot);
            Assert.NotNull(read);
            Assert.Equal(1.5f, read.PitchShift);
            Assert.Equal(0.25f, read.Timbre);
            Assert.Equal(EffectType.FLANGE, read.Effects.Single().EffectsType);
            Assert.StartsWith(PresetContainer.Instance.GetPresetFolder(PresetContainer.FolderLocation.UserAppData, false), read.PresetFile);

            var tree = new TileView();
            PresetContainer.Instance.FillTree(tree, "");
            TileNode user = tree.NativeItems.Single(n => n.Tag is LicensingProduct p && p.ProductID == -1);
            Assert.Equal(new[] { giant, robot }, user.Nodes.Select(n => ((PresetItem)n.Tag).PresetID).OrderBy(g => g == robot));

            PresetContainer.Instance.FillTree(tree, "gia");
            Assert.Equal("Giant", tree.NativeItems.SelectMany(n => n.Nodes).Single().Name);
        }

        // The new-voice wizard as the tools menu runs it: after Finish the voices page shows the new voice, its group
        // open with its header drawn and its tile in view. A name with a character outside letters, digits, space and
        // hyphen keeps the wizard on the name page, or sends it back there.
        [Fact]
        public void AVoiceMadeWithTheWizardIsShownOnTheVoicesPage()
        {
            // A chosen picture that can't be read is not packed into the voice; the voices page shows the voice.
            string notAPicture = Path.Combine(folder, "alias.png");
            File.WriteAllText(notAPicture, "text");
            var user = new User().AtFileDialog(notAPicture).At<NewVoiceWizard>(wizard =>
            {
                Wizard steps = MainWindow.Field<Wizard>(wizard, "wizard");
                steps.Next();
                TextBox alias = MainWindow.Field<TextBox>(wizard, "aliasTextBox");
                alias.Text = "Wizard/Voice";
                steps.Next();
                Assert.Same(steps.Pages[1], steps.Page);
                alias.Text = "Wizard Voice";
                MainWindow.Field<Button>(wizard, "browseButton").PerformClick();
                steps.Next();
                // Without a recorded phrase, Next stays on the phrase page.
                steps.Next();
                Assert.Same(steps.Pages[2], steps.Page);
                Button record = MainWindow.Field<Button>(wizard, "recordButton");
                record.PerformClick();
                System.Threading.Thread.Sleep(400);
                record.PerformClick();
                steps.Next();
                alias.Text = "Wizard/Voice";
                steps.NextTo(steps.Page);
                Assert.Same(steps.Pages[1], steps.Page);
                alias.Text = "Wizard Voice";
                steps.Next();
                steps.Next();
                MainWindow.All<Button>(steps).Single(b => b.Text == "Finish").PerformClick();
            });
            MainWindow.Run(user, form =>
            {
                MainWindow.Field<ToolStripItem>(form, "xo").PerformClick();
                TileView tree = MainWindow.Field<TileView>(form.Controls.Find(SJ.MY(8002), true)[0], "cxt");
                TileNode tile = tree.NativeItems.SelectMany(g => g.Nodes).Single(n => n.Name == "Wizard Voice");
                Assert.True(tile.Parent.Expanded);
                Assert.Equal(tile.Parent.Name, tile.Parent.DisplayName);
                Assert.InRange(tile.ItemRectangle.Top - tree.TrackBar.Value, 0, tree.ClientRectangle.Bottom - tile.ItemRectangle.Height);
            });
        }

        [Fact]
        public void ANewPresetWithATakenNameGetsANumberedFile()
        {
            string first = PresetContainer.Instance.GetNewPresetPath("Echo");
            File.WriteAllText(first, "");
            string second = PresetContainer.Instance.GetNewPresetPath("Echo");
            Assert.Equal("Echo.sbpreset", Path.GetFileName(first));
            Assert.Equal("Echo_0.sbpreset", Path.GetFileName(second));
        }

        [Fact]
        public void DeletingAUserPresetRemovesItsFile()
        {
            Guid id = CreateUserPreset("Gone", 1f, 0f);
            string file = PresetContainer.Instance.GetPreset(id).PresetFile;
            PresetContainer.Instance.DeletePreset(id);
            Assert.False(File.Exists(file));
            Assert.Null(PresetContainer.Instance.GetPreset(id));
        }

        // The voice editor (ParameterContainer, as EditPreset opens it): it shows the relative timbre shift, takes a
        // ticked option into the voice, and Enter is OK.
        [Fact]
        public void TheVoiceEditorKeepsItsOptionsAndTakesEnterAsOk()
        {
            PresetItem voice = PresetContainer.Instance.GetPreset(CreateUserPreset("Edited", 1f, 0f)).Clone();
            voice.RelativeTimbreShift = true;
            using (var dialog = new ParameterContainer { Preset = voice })
            {
                dialog.Show();
                Assert.True(MainWindow.Field<CheckBox>(dialog, "checkRelativeTimbreShift").Checked);
                MainWindow.Field<CheckBox>(dialog, "checkNoTimbreStrength").Checked = true;
                Assert.True(voice.NoTimbreStrength);
                // A chosen file that is no picture leaves the voice's icon as it was. (The placeholder picture shown
                // instead is read through Assembly.GetEntryAssembly(), which finds none under the test host.)
                string icon = voice.Icon, notAPicture = Path.Combine(folder, "icon.png");
                File.WriteAllText(notAPicture, "text");
                using (new User().AtFileDialog(notAPicture))
                    Record.Exception(() => MainWindow.Click(MainWindow.Field<Control>(dialog, "buttonIcon")));
                Assert.Equal(icon, voice.Icon);
                Assert.False(dialog.IconChanged);
                MainWindow.Call(dialog, "ProcessDialogKey", Keys.Enter);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
        }

        [Fact]
        public void ChangingThePitchOnTheVoicePageSendsItToTheEngineAndMarksThePresetChanged()
        {
            float sent = 0;
            PitchEventHandler handler = (s, v) => sent = v;
            EventHub.Instance.DNEvent += handler;
            try
            {
                using (var form = new Form())
                {
                    var page = new TweakVoicePage(null, new JY());
                    form.Controls.Add(page);
                    form.Show();
                    Application.DoEvents();
                    BorderedNumberBox pitch = MainWindow.All<BorderedNumberBox>(page).First();
                    pitch.Value = 1m;   // one octave up
                    Assert.Equal(2f, sent, 3);
                    Assert.True(PresetContainer.Instance.IsChanged);
                }
            }
            finally
            {
                EventHub.Instance.DNEvent -= handler;
            }
        }

        [Fact]
        public void VoxCancelAndVoxIsolateStayExclusive()
        {
            var engine = new JY();
            var board = new TileView();
            PostEffectsManager.Instance.FillBoard(board, engine, "");
            foreach (EffectType t in new[] { EffectType.VOX_CANCEL, EffectType.VOX_ISOLATE })
            {
                PostEffect off = AppPreferences.Instance.GetPostEffect(t);
                off.On = false;
                AppPreferences.Instance.SetPostEffect(off);
            }

            EventHub.Instance.RaiseCW(EffectType.VOX_CANCEL, true);     // the board's check mark
            EventHub.Instance.RaiseCW(EffectType.VOX_ISOLATE, true);

            Assert.False(AppPreferences.Instance.GetPostEffect(EffectType.VOX_CANCEL).On);
            Assert.True(AppPreferences.Instance.GetPostEffect(EffectType.VOX_ISOLATE).On);
            TileNode isolate = board.NativeItems.SelectMany(n => n.Nodes).Single(n => (EffectType)n.Tag == EffectType.VOX_ISOLATE);
            Assert.True(isolate.Checked);
        }

        [Fact]
        public void EachEffectOnTheBoardOpensItsEditorShowingItsSettings()
        {
            var board = new TileView();
            PostEffectsManager.Instance.FillBoard(board, new JY(), "");
            PostEffect chorus = AppPreferences.Instance.GetPostEffect(EffectType.Chorus);
            chorus.DelayTime = 0.1f;
            AppPreferences.Instance.SetPostEffect(chorus);

            foreach (TileNode node in board.NativeItems.SelectMany(n => n.Nodes))
            {
                using (Form editor = PostEffectsManager.Instance.MY(node))
                {
                    Assert.NotNull(editor);
                    Assert.IsNotType<SB>(editor);
                }
            }
            TileNode chorusNode = board.NativeItems.SelectMany(n => n.Nodes).Single(n => (EffectType)n.Tag == EffectType.Chorus);
            using (Form editor = PostEffectsManager.Instance.MY(chorusNode))
            {
                Assert.IsType<EffectEditors.ChorusEffectEditor>(editor);
                Assert.Contains(MainWindow.All<TrackBar>(editor), t => t.Value == 10);
            }
        }

        [Fact]
        public void SavedEqualizerPresetsAreReadBackAndDeletedOnes()
        {
            var presets = new EqualizerPresetStore();
            presets.LoadUserItems();
            var loud = new EqualizerItem("Loud") { EQBand1000 = 12 };
            presets.AddUserItem(loud);
            presets.AddUserItem(new EqualizerItem("Soft") { EQBand1000 = -12 });
            presets.SaveUserItems();

            var again = new EqualizerPresetStore();
            again.LoadUserItems();
            Assert.Equal(new[] { "Loud", "Soft" }, again.GetUserItems().Cast<EqualizerItem>().Select(i => i.EQName));
            Assert.Equal(12, again.GetUserItems().Cast<EqualizerItem>().First().EQBand1000);

            again.RemoveUserItem((EqualizerItem)again.GetUserItems()[0]);
            again.SaveUserItems();
            var last = new EqualizerPresetStore();
            last.LoadUserItems();
            Assert.Equal("Soft", last.GetUserItems().Cast<EqualizerItem>().Single().EQName);
        }
    }
}
