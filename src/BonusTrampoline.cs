/*
 * Drives a spawned trampoline. Its sprite is shown only from the end of its first frame, and it
 * scrolls at the shared TrampolineMoveLeft.Speed once the game has started. Trigger contacts are
 * handled by tag, and it destroys itself at the destroy zone or when the game restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusTrampoline : MonoBehaviour {
	
	private Animator anim;
	private Rigidbody2D rigid;
	
	// Use this for initialization
	private void Start () {
	
		rigid = gameObject.GetComponent<Rigidbody2D>();
		anim = gameObject.GetComponent<Animator>();
		
		StartCoroutine("Appear");
	
	}
	
	private IEnumerator Appear() {
	
		yield return new WaitForEndOfFrame();
		
		// The SpriteRenderer is only ever enabled here, after the first frame has finished.
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
	
	}

	private void FixedUpdate () {

		if (TrampolineSpawner.GameStarted==true) {
			// Speed is scaled by deltaTime to give this physics step's offset.
			rigid.MovePosition(rigid.position + TrampolineMoveLeft.Speed*Time.deltaTime);
		}
		
	}
	
	private void OnTriggerEnter2D (Collider2D coll) {
		switch (coll.tag) {
		
			case "Player":
			
				anim.SetTrigger("Wobble");
			
				break;
				
			case "TrampolineChecker":

				// This switches off the checker's parent object, not the checker itself.
				coll.transform.parent.gameObject.SetActive(false);

				break;
				
			case "DestroyZone":
			
				Destroy(gameObject);
			
				break;
		
		}
	}

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a destroyed trampoline off the
        // static restart event.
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
