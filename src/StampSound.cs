/*
 * Plays the assigned AudioSource whenever PlaySound is called.
 */
using UnityEngine;

public class StampSound : MonoBehaviour {
	public AudioSource Source;

	public void PlaySound() {
		Source.Play();
	}
}
