using A;
using Xunit;

namespace VoiceChanger.Tests
{
    public class FoundationTests
    {
        // The settings job: what is saved is there after the next start reads the file again.
        [Fact]
        public void SettingsSurviveSaveAndLoad()
        {
            AppPreferences prefs = AppPreferences.Instance;
            prefs.Load();
            prefs.PitchShift = 1.5f;
            prefs.HumFreq = 50;
            prefs.ShowTrayIcon = true;
            prefs.VoiceProfile = "profile one";
            prefs.Save();

            prefs.Clear();
            prefs.Load();

            Assert.Equal(1.5f, prefs.PitchShift);
            Assert.Equal(50, prefs.HumFreq);
            Assert.True(prefs.ShowTrayIcon);
            Assert.Equal("profile one", prefs.VoiceProfile);
        }
    }
}
