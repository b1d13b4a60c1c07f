/*
 * Base player that subclasses override: -1 plays a random clip, and any other value indexes Clips
 * directly and plays it on Source.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour {

	public AudioSource Source;
	public AudioClip[] Clips;
	
	
	public virtual void Play(int extra)
	{
		if(extra == -1)
		{
			// Random.Range with integers excludes the upper bound, so every index can come up; an
			// empty Clips array throws.
			Source.clip = Clips[Random.Range(0,Clips.Length)];	
		}
		else
		{
			Source.clip = Clips[extra];
		}
		
		Source.Play();
	}
}
