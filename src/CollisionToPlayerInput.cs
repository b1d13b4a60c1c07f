/*
 * Forwards trigger hits on this collider to a PlayerInput, and can shift itself by (-1, 0.6).
 */
using UnityEngine;

public class CollisionToPlayerInput : MonoBehaviour {

	public PlayerInput parent;

	private void OnTriggerEnter2D (Collider2D coll) {
		
		parent.OnTriggerEnter2D(coll);
		
	}
	
	public void AdjustPos () {
		transform.position+=new Vector3(-1f, 0.6f, 0f);
	}
	
}
