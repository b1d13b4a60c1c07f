/*
 * Gives a sprite a random palette color at start and again every 0.1 seconds; the same color may
 * repeat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColorAnimator : MonoBehaviour {

	public SpriteRenderer sprite;
	public Color[] colors;

	private void Start () {
		
		StartCoroutine("SwapColors");
		sprite.color=colors[UnityEngine.Random.Range(0, colors.Length)];
		
	}
	
	private IEnumerator SwapColors () {
	
		while (true) {
		
			// The loop waits before its first change, so the color set in Start holds for the
			// first 0.1 s.
			yield return new WaitForSeconds(0.1f);
		
			sprite.color=colors[UnityEngine.Random.Range(0, colors.Length)];
		
		}
	
	}

}
