/*
 * Play(0) plays Clips[0], and once it finishes Update follows with Clips[1]; any other value stops
 * playback and cancels the follow-up.
 */
using UnityEngine;

public class ParachuteSound : SoundPlayer {

	/// <summary>
	/// Set while the first clip plays so Update queues the second clip exactly once; cleared on
	/// enable.
	/// </summary>
	bool open;

	void OnEnable()
	{
		open = false;
	}

	public override void Play(int extra)
	{
		if(extra == 0)
		{
			Source.clip = Clips[0];
			Source.Play();
			open = true;
		}
		else
		{
			open = false;
			Source.Stop();
		}
	}

	void Update()
	{
		if(open)
		{
			if(!Source.isPlaying)
			{
				Source.clip = Clips[1];
				Source.Play();
				open = false;
			}
		}
	}
}
