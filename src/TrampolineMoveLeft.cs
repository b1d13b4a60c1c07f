/*
 * Moves the trampoline each physics step by the static Speed, which other scrolling objects also
 * read. It triggers a wobble when the player touches it and is deactivated, not destroyed, at the
 * destroy zone.
 */
using UnityEngine;

public class TrampolineMoveLeft : MonoBehaviour {
	public Rigidbody2D rigid;
	public static Vector2 Speed;
	public Animator anim;
	
	void FixedUpdate() {
		
		if(TrampolineSpawner.GameStarted)
			rigid.MovePosition(rigid.position + Speed * Time.deltaTime);
	}

	void OnTriggerEnter2D (Collider2D coll) {
		switch(coll.tag) {
			case "Player":
			anim.SetTrigger("Wobble");
			break;
			case "DestroyZone":
			gameObject.SetActive(false);
			break;
		}
	}

}
