/*
 * Draws the particles at sorting order 5 and sets their gravity each frame from the scroll speed.
 */
using UnityEngine;

public class ParticleSystemSorting : MonoBehaviour {
	public ParticleSystem partic;

	// Use this for initialization
	void Start () {
		partic.renderer.sortingOrder = 5;
	}

	void Update() {
		// For example, a Speed.x of -3 gives a gravity modifier of 0.2.
		partic.gravityModifier = - TrampolineMoveLeft.Speed.x/15f;
	}
}
