/*
 * Scrolls a bonus coin left at the shared trampoline speed and destroys it once it passes x = -10
 * or when the game restarts.
 */
using UnityEngine;

public class CoinBonus : MonoBehaviour {

	public Rigidbody2D rigid;

	private void FixedUpdate () {

		rigid.MovePosition(rigid.position + TrampolineMoveLeft.Speed*Time.deltaTime);
		
		// Removal depends on position alone, with no trigger involved.
		if (transform.position.x<-10f) {
		
			Destroy(gameObject);
		
		}
		
	}

    private void OnEnable()
    {
        ScoreManager.OnRestartGame += HandleRestartGame;
    }

    private void OnDisable()
    {
        ScoreManager.OnRestartGame -= HandleRestartGame;
    }

    private void HandleRestartGame()
    {
        Destroy(gameObject);
    }

}
