/*
 * Swims a fish along x inside its parent in the direction its flipped scale faces, optionally
 * pulsing its speed with a sine wave. Left-facing fish move forward once they pass world x 0.
 * Right-facing fish move back after local x passes LoopDist plus 16. The container drives
 * GoToRandomSpot and ParentLooped.
 */
using UnityEngine;

public class FishAI : MonoBehaviour {
	private float speed;

	private float rate;
	private Transform trans;
	private float offset;
	private Vector3 BaseScale = Vector3.zero;

	public float LoopDist = 30f;

	public bool VarySpeed = true;

	private void Awake() {
		offset = Random.Range(0f, 100f);
		trans = transform;
		BaseScale = trans.localScale;
	}

	private void Update() {
		if (VarySpeed) {
			// The speed factor runs from 0.1 to 1.1. The offset, drawn once in Awake, keeps fish
			// out of step with each other.
			trans.localPosition += new Vector3(speed * (0.1f + Mathf.Abs(Mathf.Sin(rate * Time.time + offset))) * Time.deltaTime, 0, 0);
		} else {
			trans.localPosition += new Vector3(speed * Time.deltaTime, 0, 0);
		}
		if (trans.localScale.x < 0 && trans.position.x < 0) {
			trans.localPosition += new Vector3(LoopDist, 0, 0);
		}
		else if (trans.localScale.x > 0 && trans.localPosition.x > (LoopDist + 16f)) {
			trans.localPosition -= new Vector3(LoopDist + 16f, 0, 0);
			if (trans.position.x > -3) {
				trans.position -= new Vector3(trans.position.x + 5, 0, 0);
			}
		}
	}
	internal void GoToRandomSpot(float spot) {
		trans.localPosition = new Vector3(Random.Range(spot * LoopDist, (spot + 0.1f) * LoopDist), Random.Range(2f, 3.5f), 0);
		trans.localScale = Vector3.Scale(BaseScale * Random.Range(0.8f, 1.2f), new Vector3(Mathf.Sign(Random.Range(-1f, 1f)), 1, 1) );
		// The speed takes the sign of the scale, so the fish swims the way its sprite points.
		speed = Mathf.Sign(trans.localScale.x) * Random.Range(0.5f, 1.5f);
		rate = Random.Range(1f, 2f);
	}
	internal void ParentLooped() {
		if (trans.localPosition.x < 10f) {
			trans.localPosition += new Vector3(LoopDist, 0, 0);
		} else if (trans.localPosition.x > (LoopDist - 10f)) {
			trans.localPosition -= new Vector3(LoopDist, 0, 0);
		}
	}
}
