/*
 * Scrolls a water decor layer left at Speed times the trampoline speed and shifts it forward by
 * loopdist when it passes -loopdist. All decor children start hidden, and at each wrap each child
 * is shown with a 30% chance, giving every lap a new mix.
 */
using UnityEngine;

public class WaterBGRand : MonoBehaviour {
	public float Speed;
	public float loopdist;

	public GameObject[] ChildObjects;


	private Transform trans;

	private void Start() {
		trans = transform;
		var temppos = transform.position;
		// A random start offset of up to 0.75 loopdist staggers the layers.
		temppos.x = -Random.Range(0f, loopdist * 0.75f);
		transform.position = temppos;

		for (int i = 0; i < ChildObjects.Length; i++) {
			ChildObjects[i].SetActive(false);
		}
	}

	private void FixedUpdate() {
		trans.position += new Vector3(Speed * TrampolineMoveLeft.Speed.x * Time.deltaTime, 0, 0);
		if (trans.position.x < -loopdist) {
			transform.position += new Vector3(loopdist, 0, 0);
			for (int i = 0; i < ChildObjects.Length; i++) {
				ChildObjects[i].SetActive(Random.value > 0.7f);
			}
		}
	}
	private void OnEnable() {
		var temppos = transform.position;
		temppos.x = -Random.Range(0f, loopdist * 0.75f);
		transform.position = temppos;

		for (int i = 0; i < ChildObjects.Length; i++) {
			ChildObjects[i].SetActive(false);
		}
	}
	private void OnDisable() {

	}
}
