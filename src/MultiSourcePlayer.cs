/*
 * Rotates over AudioSources so overlapping plays don't cut each other off; -1 picks a random clip
 * and any other value indexes Clips.
 */
using UnityEngine;

public class MultiSourcePlayer : SoundPlayer {

	int lastused = 0;
	public AudioSource[] AudioSources;

	AudioSource GetNextSource()
	{
		// Increments before reading, so the first call uses index 1, not 0.
		lastused++;
		if(lastused == AudioSources.Length)
		{
			lastused = 0;
		}
		return AudioSources[lastused];
	}

	public override void Play(int extra)
	{
		AudioSource toset = GetNextSource();
		if(extra == -1)
		{
			toset.clip = Clips[Random.Range(0, Clips.Length)];
		}
		else
		{
			toset.clip = Clips[extra];
		}
		toset.Play();
	}
}
