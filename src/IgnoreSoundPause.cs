/*
 * Marks each assigned audio source to keep playing while the audio listener is paused.
 */
using UnityEngine;

public class IgnoreSoundPause : MonoBehaviour {
	public AudioSource[] src;

	void Awake() {
		for(int i = 0; i<src.Length; i++) {
			src[i].ignoreListenerPause = true;
		}
	}
}
