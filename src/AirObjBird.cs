/*
 * Drifts a bird sideways inside its parent, facing left or right at random, and moves it forward
 * once its local x drops below -5. The parent calls GoToRandomSpot to place it and ParentLooped to
 * shift it by LoopDist when it is near either end.
 */
using UnityEngine;

public class AirObjBird : MonoBehaviour {
	
	private float speed;

	private Transform trans;
	private float Direction;
	private Vector3 BaseScale = Vector3.zero;

	public float LoopDist = 30f;

	private void Awake() {
		trans = transform;
		BaseScale = trans.localScale;
	}

	private void Update() {
		trans.localPosition += Direction * new Vector3(speed * Time.deltaTime, 0, 0);
		if (trans.localPosition.x < -5f) {
			trans.localPosition += new Vector3(LoopDist + 20f , 0, 0);
		}
	}
	internal void GoToRandomSpot(float spot) {
		trans.localPosition = new Vector3(Random.Range(spot * LoopDist, (spot + 0.1f) * LoopDist), Random.Range(2.5f, 3.5f), 0);
		
		// The sign of a uniform draw gives ±1, which both flips the sprite and reverses the travel
		// direction.
		Direction = Mathf.Sign(Random.Range(-1f, 1f));
		trans.localScale = Vector3.Scale(BaseScale, new Vector3(Direction, 1, 1)) * Random.Range(0.8f, 1.2f);

		speed = -Random.Range(0.25f, 0.5f);
	}
	internal void ParentLooped() {
		if (trans.localPosition.x < 10f) {
			trans.localPosition += new Vector3(LoopDist, 0, 0);
		} else if (trans.localPosition.x > (LoopDist - 10f)) {
			trans.localPosition -= new Vector3(LoopDist, 0, 0);
		}
	}
}
