/*
 * Hides and disables a collected bonus coin while playing the coin loop sound, and switches off
 * any Coin-tagged object it overlaps.
 */
using UnityEngine;

public class BonusCoin : MonoBehaviour {

	public SpriteRenderer SRend;
	public Collider2D coll;
	
	public void Collected () {
	
		coll.enabled = false;
		SRend.enabled = false;
		SoundManager.DoPlaySound(SoundEvent.CoinLoop, 0);
	}

	private void OnTriggerEnter2D (Collider2D coll) {
		
		// The parameter coll shadows the field of the same name.
		if (coll.gameObject.CompareTag("Coin")) {

			coll.gameObject.SetActive(false);
			
		}
		
	}
	
}
