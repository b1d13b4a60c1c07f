/*
 * Moves a coin left at the shared speed and triggers its spin animation once when it passes x = 8.
 * When collected, it hides the coin, starts a sparkle, plays a sound and deactivates the coin two
 * seconds later. OnDisable restores the flag, collider and renderer, so the coin starts fresh when
 * it is reactivated.
 */
using UnityEngine;

public class CoinRandomSpin : MonoBehaviour {

	public Animator ThisAnimator;
	private bool spun = false;

	public SpriteRenderer SRend;
	public Collider2D coll;

	public Rigidbody2D rigid;

	public CoinSparkler Sparkle;

	// Update is called once per frame
	private void Update () {
	
		if (!spun) {
		
			if (transform.position.x<8f) {
			
				spun = true;
				ThisAnimator.SetTrigger("Spin");
			}
		
		}
		
	}
	
	private void FixedUpdate () {

		rigid.MovePosition(rigid.position + TrampolineMoveLeft.Speed*Time.deltaTime);

	}
	
	public void Collected () {
	
		coll.enabled = false;
		SRend.enabled = false;
		Sparkle.Collected();
		
		SoundManager.DoPlaySound(SoundEvent.CoinCollected, 0);
		
		// Deactivation waits two seconds, and the sparkle plays in the meantime on the
		// still-active object.
		Invoke("Inactive", 2f);
	}
	
	private void Inactive () {
	
		gameObject.SetActive(false);
		
	}
	
	private void OnDisable () {
	
		spun = false;
		coll.enabled = true;
		SRend.enabled = true;
		
	}

	private void OnTriggerEnter2D (Collider2D coll) {
		switch (coll.tag) {
		
			case "DestroyZone":
			
				// Deactivating rather than destroying means OnDisable resets the coin for its next
				// use.
				gameObject.SetActive(false);
				
			break;
		
		}
	}
	
}
