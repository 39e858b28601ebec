using System;
using System.IO;
using System.Windows.Forms;
using A;
using Xunit;

namespace VoiceChanger.Tests
{
    public class LicenceTests
    {
        // The start's licence check: once the trial has run out, the program does not start.
        [Fact]
        public void StartIsRefusedWhenTheTrialHasEnded()
        {
            // The client's record of the product's trial, where the README says it is kept.
            string record = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VoiceChanger", "licence",
                "trial-" + SingleInstance.ProductCode + ".txt");
            byte[] kept = File.Exists(record) ? File.ReadAllBytes(record) : null;
            try
            {
                // The client's first-run record of a trial that started eight days ago.
                Directory.CreateDirectory(Path.GetDirectoryName(record));
                string started = DateTime.UtcNow.AddDays(-8).Ticks.ToString();
                File.WriteAllLines(record, new[] { started, started, "0" });

                using (var closer = new ModalCloser())
                {
                    Assert.False(SingleInstance.RunSingleInstance(new Form()));
                }
            }
            finally
            {
                if (kept != null)
                {
                    File.WriteAllBytes(record, kept);
                }
                else
                {
                    File.Delete(record);
                }
            }
        }
    }
}
