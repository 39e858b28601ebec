using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using A;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using ns21;
using ns39;
using ZalriDor.VoiceMorph;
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
            var product = new LicensingProduct("Premium voices", 4301) { RequiresPurchase = true, VersionMajor = 1, VersionMinor = "0" };
            var preset = new PresetItem("Premium voice", Guid.NewGuid(), 4301, file);
            try
            {
                PresetContainer.Instance.SavePresets(file, new List<PresetItem> { preset }, product);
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
