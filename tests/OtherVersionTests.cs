using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using A;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using EffectEditors;
using AddOnActivation;
using Xunit;

namespace VoiceChanger.Tests
{
    public class OtherVersionTests
    {
        // The target-voice dialog (MC's audio menu): OK with a file lays that file's spectrum on the
        // engine as its target; Clear and OK take the target away again.
        [Fact]
        public void TargetVoiceFileBecomesTheEngineTarget()
        {
            string wav = Path.Combine(Path.GetTempPath(), "target-" + Guid.NewGuid().ToString("N") + ".wav");
            var tone = new SignalGenerator(44100, 1) { Frequency = 300, Gain = 0.5, Type = SignalGeneratorType.Sin };
            WaveFileWriter.CreateWaveFile16(wav, tone.Take(TimeSpan.FromSeconds(1)));
            var engine = new JY();
            FieldInfo target = typeof(JY).GetField("spectralTarget", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                using (var dialog = new TargetVoiceEntry(engine))
                {
                    dialog.Show();
                    dialog.Controls["textTargetFile"].Text = wav;
                    ((Button)dialog.Controls["btnOK"]).PerformClick();
                    Assert.NotNull(target.GetValue(engine));

                    ((Button)dialog.Controls["buttonClear"]).PerformClick();
                    ((Button)dialog.Controls["btnOK"]).PerformClick();
                    Assert.Null(target.GetValue(engine));
                }
            }
            finally
            {
                File.Delete(wav);
            }
        }

        // The add-on manager (MC's tools menu) lists an installed voice pack that must be bought as
        // not activated, and Activate leaves it so: the licence client refuses the purchase.
        [Fact]
        public void AddOnManagerKeepsAnUnboughtPackUnactivated()
        {
            string folder = PresetContainer.Instance.GetPresetFolder(PresetContainer.FolderLocation.UserAppData, true);
            string file = Path.Combine(folder, "premium-" + Guid.NewGuid().ToString("N") + ".sbpreset");
            // A voice pack laid out as the shipped one: its library (product 4301, to be bought) and one voice.
            string settings = string.Format("<Preset><{6}><{0}>4301</{0}><{1}>Premium voices</{1}><{2}>1</{2}>"
                + "<{3}>0</{3}><{4}>True</{4}></{6}><Custom_Presets><Preset><ID>{5}</ID><Name>Premium voice</Name>"
                + "<ProductID>4301</ProductID><PitchShift>1</PitchShift><Timbre>0</Timbre><TimbreStrength>0</TimbreStrength>"
                + "<SampleFile></SampleFile><TargetFile></TargetFile><Icon></Icon><UseTDMode>True</UseTDMode>"
                + "<VisualDrawMode>Linear</VisualDrawMode></Preset></Custom_Presets></Preset>",
                SJ.MY(5438), SJ.MY(5363), SJ.MY(20694), SJ.MY(20709), SJ.MY(5496), Guid.NewGuid(), SJ.MY(20650));
            try
            {
                var pack = new CPY(file);
                pack.Add("Settings.xml", System.Text.Encoding.UTF8.GetBytes(settings));
                pack.Save();
                PresetContainer.Instance.Load();
                using (var closer = new ModalCloser())
                using (var dialog = new ActivateAddOns())
                {
                    dialog.Show();
                    var grid = (DataGridView)dialog.Controls["dataGridView1"];
                    DataGridViewRow row = Find(grid, 4301);
                    Assert.True(((ActivateAddOns.ProductHolder)row.DataBoundItem).RequiresPurchase);
                    Assert.False(((ActivateAddOns.ProductHolder)row.DataBoundItem).IsActivated);

                    row.Selected = true;
                    ((Button)dialog.Controls["panelTop"].Controls["buttonActivate"]).PerformClick();

                    Assert.NotEmpty(closer.Closed);
                    Assert.False(((ActivateAddOns.ProductHolder)Find(grid, 4301).DataBoundItem).IsActivated);
                }
            }
            finally
            {
                File.Delete(file);
                PresetContainer.Instance.Load();
            }
        }

        // The other version's editor of a background's names per language: a language that has a name but no description
        // (as its Remove allows) is edited like any other; the sound effect's name editor too.
        [Fact]
        public void ABackgroundNameWithoutADescriptionCanBeEdited()
        {
            var item = new ZalriDor.VoiceMorph.BackgroundItem();
            item.LocalizedProductName["fr"] = "Pluie";
            using (var editor = new Dialogs.BackLocalizedProductEditor(item))
            using (new ModalCloser(dialog =>
            {
                MainWindow.Field<TextBox>(dialog, "valueTextBox").Text = "Averse";
                MainWindow.Field<Button>(dialog, "okButton").PerformClick();
            }))
            {
                editor.Show();
                MainWindow.Field<ListView>(editor, "listView1").Items[0].Selected = true;
                MainWindow.Field<Button>(editor, "buttonEdit").PerformClick();
            }
            Assert.Equal("Averse", item.LocalizedProductName["fr"]);

            // The sound effect's name editor, the same way.
            var sound = new A.SoundEffect(Guid.NewGuid(), 0, "Rain", "rain.wav", "1", "");
            sound.LocalizedNames["fr"] = "Pluie";
            using (var editor = new Dialogs.SoundLocalizedNameEditor(sound))
            using (new ModalCloser(dialog =>
            {
                MainWindow.Field<TextBox>(dialog, "valueTextBox").Text = "Averse";
                MainWindow.Field<Button>(dialog, "okButton").PerformClick();
            }))
            {
                editor.Show();
                MainWindow.Field<ListView>(editor, "listView1").Items[0].Selected = true;
                MainWindow.Field<Button>(editor, "buttonEdit").PerformClick();
            }
            Assert.Equal("Averse", sound.LocalizedNames["fr"]);
        }

        static DataGridViewRow Find(DataGridView grid, int productId)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (((ActivateAddOns.ProductHolder)row.DataBoundItem).ProductId == productId) return row;
            }
            throw new InvalidOperationException("product " + productId + " is not listed");
        }
    }
}
