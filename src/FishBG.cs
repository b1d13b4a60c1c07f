/*
 * Scrolls a fish container left at Speed times the trampoline speed and moves it back by loopdist
 * at each wrap, calling ParentLooped on every fish so they stay spread out. Start makes two fish
 * from each of three prefabs, six in total, and spreads them along the loop. OnEnable
 * re-randomizes both the offset and the spots.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishBG : MonoBehaviour {
	public float Speed;
	public float loopdist;

	public GameObject[] FishPrefabs;
	private List<FishAI> FishObjects = new List<FishAI>();

	private Transform trans;

	private void Start() {
		trans = transform;
		for (int i = 0; i < 2; i++) {
			var newobj = Instantiate(FishPrefabs[0]) as GameObject;
			FishObjects.Add(newobj.GetComponent<FishAI>());
			newobj = Instantiate(FishPrefabs[1]) as GameObject;
			FishObjects.Add(newobj.GetComponent<FishAI>());
			newobj = Instantiate(FishPrefabs[2]) as GameObject;
			FishObjects.Add(newobj.GetComponent<FishAI>());
		}
		for (int i = 0; i < FishObjects.Count; i++) {
			FishObjects[i].LoopDist = loopdist;
			FishObjects[i].transform.parent = transform;
			// For example, fish 3 of 6 gets spot 0.5 and lands between 0.5 and 0.6 of LoopDist.
			FishObjects[i].GoToRandomSpot((float)i / FishObjects.Count);
		}

		var temppos = transform.position;
		// The start offset is up to three quarters of loopdist, so each run begins at a different
		// scroll phase.
		temppos.x = -Random.Range(0f, loopdist * 0.75f);
		transform.position = temppos;
	}

	private void Update() {
		trans.position += new Vector3(Speed * TrampolineMoveLeft.Speed.x * Time.deltaTime, 0, 0);
		if (transform.position.x < -loopdist) {
			transform.position += new Vector3(loopdist, 0, 0);
			for (int i = 0; i < FishObjects.Count; i++) {
				FishObjects[i].ParentLooped();
			}
		}
	}
	private void OnEnable() {
		var temppos = transform.position;
		temppos.x = -Random.Range(0f, loopdist * 0.75f);
		transform.position = temppos;
		for (int i = 0; i < FishObjects.Count; i++) {
			FishObjects[i].GoToRandomSpot((float)i / FishObjects.Count);
		}
	}
	private void OnDisable() {

	}
}
