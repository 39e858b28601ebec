using System;
using System.Collections.Generic;
using System.IO;
using A;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using Xunit;

namespace VoiceChanger.Tests
{
    public class AudioFilesTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "audiofiles-" + Guid.NewGuid().ToString("N"));

        public AudioFilesTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        // A sine tone written as a 16-bit WAV file.
        string Tone(string name, int frequency, double seconds, int rate, int channels)
        {
            string path = Path.Combine(dir, name);
            var tone = new SignalGenerator(rate, channels) { Frequency = frequency, Gain = 0.5, Type = SignalGeneratorType.Sin };
            WaveFileWriter.CreateWaveFile16(path, tone.Take(TimeSpan.FromSeconds(seconds)));
            return path;
        }

        string Morph(string source, string output, KS type, float shift, out bool error)
        {
            var builder = new SpeechBuilder();
            bool failed = true;
            ErrorHandler done = (sender, hasError, message) => { if (sender == builder) failed = hasError; };
            EventHub.Instance.PEEvent += done;
            try
            {
                string preset = ((WS)ES.GetPresets(type, 16, 44100, 1)[0]).Name;
                var voice = new HS { Shift = shift };
                Assert.True(builder.Prepare(source, output, voice, preset, type, 44100f, 16, 1), builder.ErrorMessage);
                builder.Build();
                Assert.True(builder.IsFinished);
            }
            finally
            {
                EventHub.Instance.PEEvent -= done;
            }
            error = failed;
            return builder.ErrorMessage;
        }

        [Fact]
        public void ReadsAWavFileInTheProgramsFormatAndWritesItOut()
        {
            string source = Tone("speech.wav", 300, 1.5, 22050, 1);
            string target = Path.Combine(dir, "out.wav");
            Assert.True(AudioDecoder.IsSupported(source));
            Assert.InRange(AudioDecoder.GetDuration(source), 1.49, 1.51);

            new AudioDecoder().Convert(source, target, -1f);

            var prefs = AppPreferences.Instance;
            using (var reader = new WaveFileReader(target))
            {
                Assert.Equal((int)prefs.SampleRate, reader.WaveFormat.SampleRate);
                Assert.Equal(prefs.Channels, reader.WaveFormat.Channels);
                Assert.InRange(reader.TotalTime.TotalSeconds, 1.45, 1.55);
            }
            MemoryStream pcm;
            Assert.True(new AudioDecoder().Decode(null, source, out pcm));
            Assert.InRange(pcm.Length, 1.45 * prefs.SampleRate * prefs.Channels * prefs.BitDepth / 8, 1.55 * prefs.SampleRate * prefs.Channels * prefs.BitDepth / 8);
        }

        [Fact]
        public void RefusesAFileThatIsNotAudio()
        {
            string text = Path.Combine(dir, "notes.wav");
            File.WriteAllText(text, "this is not a sound file, only text with a wav name");

            Assert.False(AudioDecoder.IsSupported(text));
            Assert.Throws<Exception>(() => new AudioDecoder().Convert(text, Path.Combine(dir, "x.wav"), -1f));
            bool error;
            Assert.NotEmpty(Morph(text, Path.Combine(dir, "y.wav"), KS.Wave, 1.5f, out error));
            Assert.True(error);
            Assert.False(File.Exists(Path.Combine(dir, "y.wav")));
        }

        [Fact]
        public void ConvertsASourceIntoTheSessionWithProgress()
        {
            string source = Tone("tone.wav", 440, 2.0, 44100, 2);
            var converter = AudioFileConverter.Instance;
            converter.Reset();
            var progress = new List<int>();
            ProgressMessageHandler onProgress = (percent, message) => progress.Add(percent);
            converter.ProgressChanged += onProgress;
            var track = new AudioTrack(source);
            bool cached;
            ConversionResult result;
            try
            {
                result = converter.Convert(track, -1.0, out cached, 2);
            }
            finally
            {
                converter.ProgressChanged -= onProgress;
            }

            Assert.True(result.Success);
            Assert.Equal(2, track.Channels);
            Assert.Equal(44100, track.SampleRate);
            Assert.True(File.Exists(Path.Combine(AppPreferences.Instance.TempFolder, track.TempFile)));
            Assert.InRange(converter.GetDuration(track).TotalSeconds, 1.99, 2.01);
            Assert.NotEmpty(progress);
            Assert.Same(track, converter.FindByPath(source));
            Assert.True(converter.Select(track));
            converter.Remove(track);
            Assert.False(converter.IsConverted(track));
        }

        [Fact]
        public void AMonoSourceConvertedToStereoUnderALimitKeepsTheRightLength()
        {
            // One second of limit stops after the first two-second block of the six-second tone.
            string source = Tone("mono.wav", 440, 6.0, 44100, 1);
            var converter = AudioFileConverter.Instance;
            converter.Reset();
            var track = new AudioTrack(source);
            bool cached;
            Assert.True(converter.Convert(track, 1.0, out cached, 2).Success);
            Assert.Equal(2, track.Channels);
            Assert.InRange(converter.GetDuration(track).TotalSeconds, 1.99, 2.01);
            converter.Remove(track);
        }

        [Fact]
        public void AVolumeChangeCancelledAsItStartsLeavesTheTrackFileAsItWas()
        {
            var track = new AudioTrack(Tone("level.wav", 440, 1.0, 44100, 2));
            AudioFileConverter.Instance.Reset();
            bool cached;
            Assert.True(AudioFileConverter.Instance.Convert(track, -1.0, out cached, 2).Success);
            string file = Path.Combine(AppPreferences.Instance.TempFolder, track.TempFile);
            byte[] before = File.ReadAllBytes(file);
            var reducer = new NoiseReducer(track);
            reducer.ProgressChanged += (percent, message) => reducer.Cancel = true;
            reducer.ApplyVolume(50);
            Assert.Equal(before, File.ReadAllBytes(file));
            AudioFileConverter.Instance.Remove(track);
        }

        [Fact]
        public void ACancelledDecodeStopsAndReportsFailure()
        {
            string source = Tone("long.wav", 440, 6.0, 44100, 2);
            var owner = new SpeechBuilder();
            owner.Cancel();

            Assert.False(new AudioFileConverter().DecodeToFile(owner, source, Path.Combine(dir, "part.raw"), 1.0, 16, 2, 44100, 0f));
            Assert.True(new FileInfo(Path.Combine(dir, "part.raw")).Length < 6 * 44100 * 4);

            // A stream that one decode hands out stays the caller's through the next decode.
            var converter = new AudioFileConverter();
            MemoryStream first, second;
            Assert.True(converter.DecodeToMemory(null, Tone("short.wav", 440, 0.5, 44100, 2), out first));
            Assert.True(converter.DecodeToMemory(null, Path.Combine(dir, "short.wav"), out second));
            Assert.Equal(second.Length, first.Length);
        }

        [Fact]
        public void AnOddLastByteIsLeftOutOfTheSamples()
        {
            Assert.Equal(new short[] { 1, 2 }, AudioTools.BytesToSamples(new byte[] { 1, 0, 2, 0, 3 }, 5));
        }

        [Fact]
        public void RefusesMp3WithoutTheEncoder()
        {
            string source = Tone("voice.wav", 440, 0.5, 44100, 1);
            Assert.False(File.Exists(AppPreferences.Instance.Mp3Dll));
            Assert.False(new SpeechBuilder().Prepare(source, Path.Combine(dir, "out.mp3"), new HS(), "", KS.MP3, 44100f, 16, 1));
        }

        [Fact]
        public void A176400HzBlockResampledTo44100FitsAnOutputOfAQuarterOfItsLength()
        {
            var resampler = new Resampler();
            resampler.Initialize(176400, 44100);
            Assert.Equal(100, resampler.Process(new short[100], new short[400], 400));
        }
    }
}
