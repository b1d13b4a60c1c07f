/*
 * Each time the object is enabled, a Coin-tagged object starts sparkling through its animator at
 * random intervals of 1.5 to 4 seconds. Collected stops that loop and fires one last sparkle.
 * GetNewSprite swaps in a random sprite that differs from the previous pick whenever more than one
 * sprite exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinSparkler : MonoBehaviour {

	public Sprite[] PossibleSprites;
	
	private Animator ThisAnimator;
	private SpriteRenderer SRend;
	
	private int last;
	
	// Use this for initialization; a pooled coin sparkles again each time it is reused.
	private void OnEnable () {

		// last is reset to 0, so the first GetNewSprite after enabling avoids index 0 if there are
		// other sprites.
		last = 0;
		ThisAnimator = gameObject.GetComponent<Animator>();
		SRend = gameObject.GetComponent<SpriteRenderer>();
		
		if (gameObject.CompareTag("Coin")) {
			StartCoroutine("SparkleRandomly");	
		}
	}
	
	private IEnumerator SparkleRandomly () {
	
		while(true) {
		
			float wait = UnityEngine.Random.Range(1.5f, 4f); 
		
			yield return new WaitForSeconds(wait);
			
			ThisAnimator.SetTrigger("Sparkle");
		
		}
		
	}
	
	public void GetNewSprite () {

        int rand = UnityEngine.Random.Range(0, PossibleSprites.Length);
		// With a single sprite the loop is skipped and index 0 repeats; with more, it redraws
		// until the pick differs from last.
		while (rand==last && PossibleSprites.Length>1) {
			rand = UnityEngine.Random.Range(0, PossibleSprites.Length);
		}
		
		last = rand;

        SRend.sprite = PossibleSprites[rand];
		
	}
	
	public void Collected () {
	
		StopCoroutine("SparkleRandomly");
		// Resetting first clears any Sparkle trigger still pending from the loop before it is set
		// again.
		ThisAnimator.ResetTrigger("Sparkle");
		ThisAnimator.SetTrigger("Sparkle");
		
	}

}
