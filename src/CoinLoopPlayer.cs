/*
 * Keeps a looping clip running while Play keeps being called; once calls stop for 0.15 seconds,
 * looping is switched off and the current pass ends on its own.
 */
using UnityEngine;

public class CoinLoopPlayer : SoundPlayer {

	float LastTime;

	void Start()
	{
		Source.clip = Clips[0];
	}

	public override void Play(int extra)
	{
		LastTime = Time.time;
		Source.loop = true;
		if(!Source.isPlaying)
		{
			Source.Play();
		}
	}
	
	void Update()
	{
		if(Time.time - LastTime > 0.15f)
		{
			Source.loop = false;
		}
	}
}
