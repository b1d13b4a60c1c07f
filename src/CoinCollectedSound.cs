/*
 * Plays coin pickups round-robin across several AudioSources, moving one clip higher on each
 * pickup. After a second with no pickup, Update resets the step and, if the top clip was reached
 * while alive, triggers a random voice line.
 */
using UnityEngine;

public class CoinCollectedSound : SoundPlayer {

	float LastTime;
	int count = 0;

	int lastused = 0;
	public AudioSource[] AudioSources;

	AudioSource GetNextSource()
	{
		// Increments before reading, so the first call uses index 1; the index wraps to 0 at the
		// array length.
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

		if(extra == 10)
		{
			toset.clip = Clips[0];
			toset.Play();
			return;
		}

		toset.clip = Clips[count];
		toset.Play();

		// Clamped so the step holds on the last clip; with four clips, count goes 1, 2, 3, 3.
		count = Mathf.Clamp(count + 1, 0, Clips.Length - 1);

		LastTime = Time.time;

	}

	void Update()
	{
		if(count > 0 && Time.time - LastTime >  1f)
		{
			if(ScoreManager.Alive && count == Clips.Length - 1)
			{
				if(Random.value > 0.5f)
				{
					SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.Laugh);
				}
				else
				{
					SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.Yeah);
				}
			}
			
			count = 0;
		}
	}
}
