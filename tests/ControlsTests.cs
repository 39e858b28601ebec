using System.Collections.Generic;
using System.Windows.Forms;
using A;
using Xunit;

namespace VoiceChanger.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void FileDialogReturnsTheChosenFileAndType()
        {
            using (var owner = new Form())
            {
                owner.Show();
                var dialog = new FileOpenDialog { Filter = "Sound|*.wav", FileName = "/tmp/voice.wav", LabelText = "Type" };
                dialog.TypeValues = new List<string> { "Voice", "Background" };
                Assert.Equal(DialogResult.OK, dialog.ShowDialog(owner));
                Assert.Equal("/tmp/voice.wav", dialog.FileName);
                Assert.Equal("Voice", dialog.SelectedType);
            }
        }

        [Fact]
        public void FileDialogWithoutAFileIsCancelled()
        {
            using (var owner = new Form())
            {
                owner.Show();
                var dialog = new FileOpenDialog { ShowTypeSelector = false };
                Assert.Equal(DialogResult.Cancel, dialog.ShowDialog(owner));
                Assert.Equal("", dialog.SelectedType);
            }
        }
    }
}
