/*
 * A trampoline that scrolls with the shared speed once the game has started. It hides the parent
 * of any checker it touches and destroys itself at the destroy zone or on restart.
 */
using UnityEngine;

public class SkyTrampoline : MonoBehaviour {
	private Rigidbody2D rigid;

	// Use this for initialization
	void Start () {	
		rigid = gameObject.GetComponent<Rigidbody2D>();
	}

	void OnEnable() {
		ScoreManager.OnRestartGame += HandleRestartGame;
	}
	
	void OnDisable() {
		ScoreManager.OnRestartGame -= HandleRestartGame;
	}

	private void HandleRestartGame() {
		Destroy(gameObject);
	}

	void OnTriggerEnter2D (Collider2D coll) {
		switch(coll.tag) {
		case "TrampolineChecker":
			coll.transform.parent.gameObject.SetActive(false);
			break;
		case "DestroyZone":
			Destroy(gameObject);
			break;
		}
	}

	void FixedUpdate() {
		if(TrampolineSpawner.GameStarted)
			rigid.MovePosition(rigid.position + TrampolineMoveLeft.Speed * Time.deltaTime);
	}
}
