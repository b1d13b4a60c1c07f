/*
 * Plays the swim sound for about half of the requests, at most once per second.
 */
using UnityEngine;

public class SwimSoundMaker : MonoBehaviour {

	private float LastTime;
 
	void OnEnable() {
		LastTime = 0f;	
	}
	public void DoSwimSound() {
		if (Time.time - LastTime > 1f && Random.value > 0.5f ) {
			SoundManager.DoPlaySound(SoundEvent.SwimSound, -1);
			LastTime = Time.time;
		}
	}
}
