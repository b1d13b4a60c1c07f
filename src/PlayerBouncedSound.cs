/*
 * Plays the bounce clip chosen by extra, a random grass clip on SurfaceSource and, on roughly one
 * call in ten, a random horse clip.
 */
using UnityEngine;

public class PlayerBouncedSound : SoundPlayer {

	public AudioClip[] SurfaceGrassClips;
	public AudioSource SurfaceSource;
	
	public AudioClip[] HorseClips;
	public AudioSource HorseSource;
	
	public override void Play (int extra)
	{
		Source.clip = Clips[extra];
		Source.Play();
		
		SurfaceSource.clip = SurfaceGrassClips[Random.Range(0, SurfaceGrassClips.Length)];
		SurfaceSource.Play();
		
		// Random.value lies in [0, 1], so exceeding 0.9 happens about 10% of the time.
		if(Random.value > 0.9f)
		{
			HorseSource.clip = HorseClips[Random.Range(0, HorseClips.Length)];
			HorseSource.Play();
		}
	}
}
