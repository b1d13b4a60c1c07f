/*
 * Shows a countdown for the active powerup: a radial fill and a clock hand that shrink while their
 * colour shifts from white to red, plus a pulse in the last three seconds. PowerupManager's hit
 * event starts the timer from PowerupDuration, and player death or the end of the time hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupCounter : MonoBehaviour {


	public Image UIImage;
	public Image child;
	public Image ClockHand;
	
	//powerup timer
	bool Timer;
	float EndTime;
	float Duration = 7.5f;
	
	// Update is called once per frame
	void Update () {
		if(Timer){
			// Fraction of time left, from 1 at pickup down to 0: with a 7.5 s duration and 3 s
			// left it is 0.4.
			float val =(EndTime-Time.time)/Duration; 
			UIImage.fillAmount = val;//timeslider
			ClockHand.transform.eulerAngles = new Vector3(0f,0f,360f*val);
			Color clockcol;
			if(val<.375){
				clockcol = new Color(1,0,0);//red
			}else if(val >.625){
				clockcol = new Color(1,1,1);
			}else{
				// Between 0.625 and 0.375, green and blue fall linearly: val 0.5 gives (1, 0.5,
				// 0.5).
				float mid = (val-.375f)/.25f;
				clockcol = new Color(1,mid,mid);
				//middle
			}
			UIImage.color = clockcol;
			ClockHand.color = clockcol;
			//pulse bigger at every second - from 1 to 2
			if(EndTime-Time.time<3f){
				// Scale is 1 plus the fraction of the current second left: 2.3 s left gives 1.3,
				// shrinking toward 1 within each second.
				transform.localScale = Vector3.one* (1f+1f*((EndTime-Time.time)%1f));
			}else{
				transform.localScale = Vector3.one;
			}
			if(EndTime<Time.time){
				Timer = false;
				child.enabled =false;
				ClockHand.enabled = false;
				UIImage.color = new Color(1f,1f,1f);
				ClockHand.color = new Color(1f,1f,1f);
				//disable powerup
			}
		}
	}

	void OnEnable(){
		PowerupManager.OnPowerupHit+= PowerupWasHit;
		ScoreManager.OnPlayerDeath+= HandlePlayerDeath;
	}
	
	void OnDisable(){
		PowerupManager.OnPowerupHit-= PowerupWasHit;
		ScoreManager.OnPlayerDeath-= HandlePlayerDeath;
	}

	//active the powerup timer
	public void PowerupWasHit(PowerupType which,Vector3 pos){
		child.enabled =true;
		ClockHand.enabled = true;
		Timer = true;
		// Takes the duration from PowerupManager, so each new pickup restarts the full countdown.
		Duration = PowerupManager.PowerupDuration;
		EndTime = Time.time+Duration;
	}

	void HandlePlayerDeath(){
		Timer = false;
		transform.localScale = Vector3.one;
		UIImage.fillAmount =0f;
		child.enabled =false;
		ClockHand.enabled =false;
		UIImage.color = new Color(1f,1f,1f);
		ClockHand.color = new Color(1f,1f,1f);
	}
}
