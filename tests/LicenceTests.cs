using System;
using System.IO;
using System.Windows.Forms;
using A;
using Xunit;
using ZalriDor.Security.Client.Helpers;

namespace VoiceChanger.Tests
{
    public class LicenceTests
    {
        // The start's licence check: once the trial has run out, the program does not start, and the
        // client reports the trial as expired.
        [Fact]
        public void StartIsRefusedWhenTheTrialHasEnded()
        {
            string record = TrialRecord.PathOf(SingleInstance.ProductCode);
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
                SSY status = NSY.MY(SingleInstance.ProductCode);
                Assert.Equal(PSY.Expired, status.Status);
                Assert.Equal(0, status.MinutesLeft);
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
