/*
 * Plays a random voice clip for an exclamation code on the inherited Source. A new line starts
 * only when nothing is playing, unless HighPriority is added to the code so it can cut in. Laugh,
 * Wahoo and Yeah switch to water variants while TrampolineSpawner reports the Underwater state.
 */
using UnityEngine;

public class VoiceOverPlayer : SoundPlayer {
	public const int Gulp = 0;
	public const int Laugh = 1;
	public const int OhNo = 2;
	public const int Scream = 3;
	public const int UhOh = 4;
	public const int Wahoo = 5;
	public const int Woah = 6;
	public const int Yeah = 7;

	public const int Whoops = 8;
	public const int WaterHorse = 9;

	public const int Drowning = 10;

	public const int HighPriority = 100;

	public AudioClip[] GulpClips;
	public AudioClip[] LaughClips;
	public AudioClip[] WaterLaughClips;
	public AudioClip[] OhNoClips;
	public AudioClip[] ScreamClips;
	public AudioClip[] UhOhClips;
	public AudioClip[] WahooClips;
	public AudioClip[] WaterWahooClips;
	public AudioClip[] WoahClips;
	public AudioClip[] YeahClips;
	public AudioClip[] WaterYeahClips;

	public AudioClip[] WhoopsClips;
	public AudioClip[] WaterHorseClips;

	public AudioClip[] DrowningClips;

	/// <summary>
	/// extra is one of the constants above, optionally plus HighPriority; -10 stops playback
	/// instead of choosing a clip.
	/// </summary>
	public override void Play (int extra) {
		if (extra == -10) {
			Source.Stop();
			return;
		}
		// A low-priority code is dropped, not queued, while a clip is playing; for example, 105 is
		// reduced to Wahoo (5) and restarts Source even mid-clip.
		if (!Source.isPlaying || extra >= HighPriority) {
			if (extra >= HighPriority) {
				extra -= HighPriority;
			}
			AudioClip[] clips = null;
			switch (extra) {
				case Gulp:    clips = GulpClips; break;
				case Laugh:
					if (TrampolineSpawner.CurrentGameState == GameState.Underwater) {
						clips = WaterLaughClips;
					} else {
						clips = LaughClips;
					}
					break;
				case OhNo:    clips = OhNoClips; break;
				case Scream:  clips = ScreamClips; break;
				case UhOh:    clips = UhOhClips; break;
				case Wahoo:
					if (TrampolineSpawner.CurrentGameState == GameState.Underwater) {
						clips = WaterWahooClips;
					} else {
						clips = WahooClips;
					}
					break;
				case Woah:    clips = WoahClips; break;
				case Yeah:
					if (TrampolineSpawner.CurrentGameState == GameState.Underwater) {
						clips = WaterYeahClips;
					} else {
						clips = YeahClips;
					}
					break;

				case Whoops:  clips = WhoopsClips; break;
				case WaterHorse:  clips = WaterHorseClips; break;

				case Drowning: clips = DrowningClips; break;
			}
			// Random.Range with int bounds excludes the upper bound, so the index stays within
			// 0..Length-1.
			Source.clip = clips[Random.Range(0, clips.Length)];
			Source.Play();
		}
	}
}
