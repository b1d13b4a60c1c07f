/*
 * Play(-10) stops the sound; any other value starts a random clip only when nothing is playing, so
 * repeated calls never cut it off.
 */
using UnityEngine;

public class DrowningSound : SoundPlayer {

	public override void Play(int extra)
	{
		if(extra == -10)
		{
			Source.Stop();
		}
		else
		{
			if(!Source.isPlaying)
			{
				
				Source.clip = Clips[Random.Range(0,Clips.Length)];
				Source.Play();
			}
		}
	}
}
