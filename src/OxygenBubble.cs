/*
 * Moves the bubble each physics step by the shared scroll speed, with no game-started check, and
 * deactivates it when the game restarts.
 */
using UnityEngine;

public class OxygenBubble : MonoBehaviour {
	public Rigidbody2D rigid;
	void FixedUpdate() {
		rigid.MovePosition(rigid.position + TrampolineMoveLeft.Speed * Time.deltaTime);
	}
	void OnEnable() {
		ScoreManager.OnRestartGame += HandleRestartGame;
	}
	
	void OnDisable() {
		ScoreManager.OnRestartGame -= HandleRestartGame;
	}
	
	private void HandleRestartGame() {
		this.gameObject.SetActive(false);
	}
}
