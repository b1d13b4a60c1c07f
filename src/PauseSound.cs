/*
 * Plays the clip at index extra; a negative or too-large value throws.
 */
using UnityEngine;

public class PauseSound : SoundPlayer {

	public override void Play(int extra)
	{
		Source.clip = Clips[extra];
		Source.Play();
	}
}
