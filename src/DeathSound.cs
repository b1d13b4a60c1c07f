/*
 * Ignores extra and plays Clips[0] on Source and DeathClip on DeathSource at the same time.
 */
using UnityEngine;

public class DeathSound : SoundPlayer {

	public AudioClip DeathClip;
	public AudioSource DeathSource;

	public override void Play(int extra)
	{
		Source.clip = Clips[0];
		Source.Play();
		
		DeathSource.clip = DeathClip;
		DeathSource.Play();
	}
}
