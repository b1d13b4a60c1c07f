/*
 * Scrolls a container of birds left at Speed times the trampoline speed and shifts it forward by
 * loopdist when it passes -loopdist, then tells each bird to re-place itself. Start makes two
 * birds from the first prefab and one from the second and spaces them evenly along the loop.
 * OnEnable re-randomizes both the container offset and the bird spots.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirBG2 : MonoBehaviour {
	public float Speed;
	public float loopdist;

	public GameObject[] AirPrefabs;
	private List<AirObjBird> AirObjects = new List<AirObjBird>();

	public Transform trans;

	private void Start() {
		trans = transform;
		for (int i = 0; i < 1; i++) {
			var newobj = Instantiate(AirPrefabs[0]) as GameObject;
			AirObjects.Add(newobj.GetComponent<AirObjBird>());
			newobj = Instantiate(AirPrefabs[0]) as GameObject;
			AirObjects.Add(newobj.GetComponent<AirObjBird>());
			
			newobj = Instantiate(AirPrefabs[1]) as GameObject;
			AirObjects.Add(newobj.GetComponent<AirObjBird>());
		}
		for (int i = 0; i < AirObjects.Count; i++) {
			// The birds move in the container's local space, so the loop length is divided by its
			// x scale; for example, loopdist 30 at scale 2 gives 15.
			AirObjects[i].LoopDist = loopdist / transform.localScale.x;
			AirObjects[i].transform.parent = transform;
			AirObjects[i].GoToRandomSpot((float)i / AirObjects.Count);
		}

		var temppos = transform.position;
		temppos.x = -Random.Range(0f, loopdist * 0.75f);
		transform.position = temppos;
	}
	private void FixedUpdate() {
		trans.position += new Vector3(Speed * TrampolineMoveLeft.Speed.x * Time.deltaTime, 0, 0);
		if (trans.position.x < -loopdist) {
			trans.position += new Vector3(loopdist , 0, 0);
			for (int i = 0; i < AirObjects.Count; i++) {
				AirObjects[i].ParentLooped();
			}
		}
	}
	private void OnEnable() {
		var temppos = transform.position;
		temppos.x = -Random.Range(0f, loopdist * 0.75f);
		transform.position = temppos;
		for (int i = 0; i < AirObjects.Count; i++) {
			AirObjects[i].GoToRandomSpot((float)i / AirObjects.Count);
		}
	}
	private void OnDisable() {

	}
}
