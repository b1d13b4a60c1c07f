/*
 * A powerup pickup that scrolls left with the trampolines, passes its type to PowerupManager when
 * touched, and destroys itself on contact, past x -2, or on player death. A random pickup rerolls
 * until its type differs from the one set by the previous pickup.
 */
using UnityEngine;

public class PowerupCol : MonoBehaviour {

	/// <summary>
	/// Type of the most recently started pickup; random pickups reroll to avoid it.
	/// </summary>
	static PowerupType LastUsed = PowerupType.Rand;
	private Rigidbody2D rigid;
	private float movespeed;
	public PowerupType WhichPowerup = PowerupType.Rand;
	void Start () {
		if(WhichPowerup==PowerupType.Rand){
			GetNewPowerup();
			//stop duplicates!!!
			while(WhichPowerup==LastUsed){
				GetNewPowerup();
			}
		}
		LastUsed = WhichPowerup;
		rigid = gameObject.GetComponent<Rigidbody2D>();
		// Random in -5..1 clamped to 0..1: about 5/6 of pickups get no drift, the rest drift right
		// by up to 1.
		movespeed = Mathf.Clamp(Random.Range(-5f,1f),0f,1f);
	}

	void GetNewPowerup(){
		// The floor of 0..3.25 gives 0, 1 or 2 with chance 1/3.25 each, and 3 (GoldEater) about
		// 1/13 of the time.
		int num = Mathf.FloorToInt(Random.Range(0f,3.25f));
		switch(num){
		case 0:
			WhichPowerup = PowerupType.FlyHigh;
			break;
		case 1:
			WhichPowerup = PowerupType.BounceAround;
			break;
		case 2:
			WhichPowerup = PowerupType.SpacyTimes;
			break;
		case 3:
			WhichPowerup = PowerupType.GoldEater;
			break;
		}
	}
	void OnTriggerEnter2D(Collider2D col){
		SoundManager.DoPlaySound(SoundEvent.PowerupCollected,-1);
		PowerupManager.DoPowerupHit(WhichPowerup,transform.position);
		Destroy(gameObject);
	}

	
	void FixedUpdate () {
		if(TrampolineSpawner.GameStarted){
			if(TrampolineMoveLeft.Speed.x!=0){
				rigid.MovePosition(rigid.position+ (TrampolineMoveLeft.Speed+new Vector2(movespeed,0))*Time.deltaTime);
			}
			if(transform.position.x<-2f){
				//bye bye
				Destroy(gameObject);
			}
		}
	}

	void OnEnable(){
		ScoreManager.OnPlayerDeath+= HandlePlayerDeath;
	}
	
	void OnDisable(){
		ScoreManager.OnPlayerDeath-= HandlePlayerDeath;
	}
	
	void HandlePlayerDeath(){
		Destroy(gameObject);
	}
}
