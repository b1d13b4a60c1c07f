/*
 * Scrolls and clears checkers like SkyTrampoline. It also destroys itself one second after any
 * game-state change, and at once on restart or at the destroy zone.
 */
using UnityEngine;

public class WaterTrampoline : MonoBehaviour {
	private Rigidbody2D rigid;
	// Use this for initialization
	void Start () {	
		rigid = gameObject.GetComponent<Rigidbody2D>();
	}

	void OnEnable() {
		TrampolineSpawner.OnGameStateChanged += HandleOnGameStateChanged;
		ScoreManager.OnRestartGame += HandleRestartGame;
	}

	/// <summary>
	/// The new state is ignored, so any change schedules destruction after 1 second.
	/// </summary>
	void HandleOnGameStateChanged (GameState newstate) {
		Destroy(gameObject,1f);
	}
	
	void OnDisable() {
		TrampolineSpawner.OnGameStateChanged -= HandleOnGameStateChanged;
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
