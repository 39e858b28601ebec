using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using A;
using Xunit;
using ZalriDor.MorphVOXPro;
using ZalriDor.VoiceMorph;

namespace VoiceChanger.Tests
{
    /// <summary>
    /// Other versions' dialogs that the voice page VoiceListPage opens: the voice's details window
    /// (PresetDownloadDialog) and the pack download offer (PackDownloadDialog).
    /// </summary>
    [Collection("Voices")]
    public class OtherVersionsTests2
    {
        // A voice of a pack, installed where the program reads the user's packs.
        static PresetItem InstallVoice(int productId, bool mustBeBought, out string file)
        {
            string folder = PresetContainer.Instance.GetPresetFolder(PresetContainer.FolderLocation.UserAppData, true);
            file = Path.Combine(folder, "pack-" + Guid.NewGuid().ToString("N") + ".sbpreset");
            var product = new LicensingProduct("Pack " + productId, productId) { RequiresPurchase = mustBeBought, VersionMajor = 1, VersionMinor = "0" };
            var voice = new PresetItem("Voice " + productId, Guid.NewGuid(), productId, file);
            PresetContainer.Instance.SavePresets(file, new List<PresetItem> { voice }, product);
            PresetContainer.Instance.Load();
            return PresetContainer.Instance.GetPreset(voice.PresetID);
        }

        // VoiceListPage's details window: a voice of a pack that is not bought offers the purchase, and the purchase
        // goes to the licence client.
        [Fact]
        public void DetailsOfAnUnboughtPackOfferAPurchaseThatIsRefused()
        {
            PresetItem voice = InstallVoice(4311, true, out string file);
            bool offered = false;
            string text = null;
            var closed = new List<Type>();
            try
            {
                // The purchase path does not call back into the voice page that opens the window.
                using (var dialog = new PresetDownloadDialog(null) { Item = voice })
                {
                    // The purchase is clicked once the dialog waits for input, as a user does.
                    var click = new Timer { Interval = 100 };
                    click.Tick += delegate
                    {
                        click.Stop();
                        offered = dialog.Controls["m_btnPurchase"].Visible;
                        text = dialog.Controls["m_lblDescription"].Text;
                        using (var closer = new ModalCloser())
                        {
                            ((Button)dialog.Controls["m_btnPurchase"]).PerformClick();
                            closed.AddRange(closer.Closed);
                        }
                    };
                    dialog.Shown += delegate { click.Start(); };
                    dialog.ShowDialog();
                    click.Dispose();
                }
                Assert.True(offered);
                Assert.Contains(MorphVOXPro.MyResources.PACK_CAN_PURCHASE, text);
                Assert.NotEmpty(closed);
            }
            finally
            {
                File.Delete(file);
                PresetContainer.Instance.Load();
            }
        }

        // VoiceListPage's download offer: OK means download; the buy button shows only for a pack that must be
        // bought and is not.
        [Fact]
        public void DownloadOfferShowsTheBuyButtonOnlyForAnUnboughtPack()
        {
            PresetItem premium = InstallVoice(4312, true, out string premiumFile);
            PresetItem free = InstallVoice(4313, false, out string freeFile);
            try
            {
                foreach (PresetItem voice in new[] { premium, free })
                {
                    using (var dialog = new PackDownloadDialog { Item = voice })
                    {
                        bool offered = false;
                        dialog.Shown += delegate
                        {
                            offered = dialog.Controls["m_btnPurchase"].Visible;
                            ((Button)dialog.Controls["m_btnGetItem"]).PerformClick();
                        };
                        Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                        Assert.Equal(voice == premium, offered);
                    }
                }
            }
            finally
            {
                File.Delete(premiumFile);
                File.Delete(freeFile);
                PresetContainer.Instance.Load();
            }
        }
    }
}
