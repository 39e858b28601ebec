/*
 * Every effect has an explicit number, with No at 0, so reordering members keeps their values. A
 * new effect needs an unused number, 29 or higher.
 */
namespace ZalriDor.VoiceMorph.PostEffectHack
{
	public enum EffectType
	{
		No = 0,
		Echo = 1,
		Reverb = 2,
		Chorus = 3,
		Noise = 4,
		Monotone = 5,
		Hypertone = 6,
		Vibrato = 7,
		Gravel = 8,
		Breathy = 9,
		Harmony = 10,
		Resample = 11,
		Nasal = 12,
		Background = 13,
		Phaser = 14,
		Munge = 15,
		Gapper = 16,
		LowPass = 17,
		Zany = 18,
		Tremolo = 19,
		Shifter = 20,
		LowCut = 21,
		Underwater = 22,
		ZeroPhase = 23,
		Compressor = 24,
		Spectral = 25,
		Animal = 26,
		Reverse = 27,
		Diode = 28,
	}
}
