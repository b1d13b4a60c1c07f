/*
 * Activates a missile and places it right of the warning marker's x at the given height. It picks
 * one of three animal animations by type and pushes the missile left every physics step at a
 * random 2–3 speed plus the shared scroll speed. An animal sound for the type plays once after a
 * short random delay, and reaching the destroy zone removes the parent object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissileMovement : MonoBehaviour {

	public Rigidbody2D rigid;
	public Animator ThisAnimator;
	public Transform trans;
	
	private int Type;
	
	private void Awake () {
	}
	
	public void Launch (float height, int type) {
	
		Type = type;
	
		gameObject.SetActive(true);
		
		switch (Type) {
		
			case 0:
			
				ThisAnimator.SetTrigger("Dog");
			
			break;
			
			case 1:
			
				ThisAnimator.SetTrigger("Pig");
			
			break;
			
			case 2:
			
				ThisAnimator.SetTrigger("Monkey");
			
			break;
			
			
		}
		
		// This x is 1.5 units beyond the marker's x of 5.5 times the aspect ratio.
		transform.position = new Vector3(5.5f * Screen.width / Screen.height + 1.5f, height);
		rigid.velocity = -new Vector2(UnityEngine.Random.Range(2f, 3f), 0) + TrampolineMoveLeft.Speed;
		StartCoroutine("MakeSound");
	
	}
	
	private IEnumerator MakeSound () {
	
		float rand = UnityEngine.Random.Range(0.25f, 0.75f);
		yield return new WaitForSeconds(rand);
		SoundManager.DoPlaySound(SoundEvent.AnimalSound, Type);
	
	}
	
	private void FixedUpdate () {

		// The speed is drawn again every physics step, so the missile's pace varies between 2 and
		// 3 plus the scroll speed.
		rigid.velocity = -new Vector2(UnityEngine.Random.Range(2f, 3f), 0)+ TrampolineMoveLeft.Speed;
		
	}

	private void OnTriggerEnter2D (Collider2D coll) {
		
		switch (coll.tag) {
			
			case "DestroyZone":
				
				// Destroying the parent also removes this object along with it.
				Destroy(transform.parent.gameObject);
				
			break;
			
		}
		
	}

}
