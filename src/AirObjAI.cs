/*
 * Moves an animated flyer left inside its parent at a random speed and picks a Dog, Pig or Monkey
 * animation trigger each time it is enabled. GoToRandomSpot sets its position, scale and speed,
 * and ParentLooped shifts it by LoopDist when the parent wraps.
 */
using UnityEngine;

public class AirObjAI : MonoBehaviour {
	private Animator anim;
	private float speed;

	private Transform trans;
	private Vector3 BaseScale = Vector3.zero;

	public float LoopDist = 30f;

	private void Awake() {
		anim = gameObject.GetComponent<Animator>();
		trans = transform;
		BaseScale = trans.localScale;
	}
	private void OnEnable() {
		float TestVal = Random.value;
		anim.speed = Random.Range(0.8f, 1.2f);
		if (TestVal < 0.33f) {
			anim.SetTrigger("Dog"); 
		} else if (TestVal < 0.66f) {
			anim.SetTrigger("Pig"); 
		} else {
			anim.SetTrigger("Monkey"); 
		}
	}
	private void Update() {
		trans.localPosition += new Vector3(speed * Time.deltaTime, 0, 0);
		// The test uses world x but the shift uses local units: once the flyer passes world x
		// -1.5, it jumps LoopDist ahead.
		if (trans.position.x < -1.5f) {
			trans.localPosition += new Vector3(LoopDist , 0, 0);
		}
	}
	internal void GoToRandomSpot(float spot) {
		trans.localPosition = new Vector3(Random.Range((spot - 0.05f) * LoopDist, (spot + 0.05f) * LoopDist), Random.Range(1.5f, 3.5f), 0);
		trans.localScale = BaseScale * Random.Range(0.8f, 1.2f);
		speed = -Random.Range(0.5f, 1.25f);
	}
	internal void ParentLooped() {
		if (trans.localPosition.x < 20f) {
			trans.localPosition += new Vector3(LoopDist, 0, 0);
		} else if (trans.localPosition.x > (LoopDist - 20f)) {
			trans.localPosition -= new Vector3(LoopDist, 0, 0);
		}
	}
}
