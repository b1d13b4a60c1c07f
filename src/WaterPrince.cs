using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the underwater phase: the prince and horse animations, the oxygen supply and voice
/// sounds. ReadyToStart shows the underwater tutorial and starts the player's timer; TimeStart
/// records the start distance, fills the oxygen and begins random voice lines; TimeUp ends the run
/// and stops them. While running, Update drains oxygen faster the farther the player gets, bobs
/// both figures along sine curves tied to distance and sends the level to the OxySwitcher every
/// frame. Bubbles refill it through OxygenCollected.
/// </summary>
public class WaterPrince : MonoBehaviour {

	public Animator PrinceAnimator;
	public Animator HorseAnimator;
	public Animator ThisAnimator;

	public PlayerInput playeri;

	public Transform PlayerTrans;
	public Transform HorseTrans;

	public bool ReadyStart = false;

	public bool Started = false;
	public bool Ended = false;

	public OxySwitcher OxySwitch;

	/// <summary>
	/// Kept in 0 to 1 by clamping; 1 is a full tank.
	/// </summary>
	float OxygenAmount = 0f;

	/// <summary>
	/// Distance at TimeStart; the drain grows with the distance covered beyond it.
	/// </summary>
	float StartDist = 0f;
	/// <summary>
	/// Set once the drowning line has played, so it plays once until oxygen is collected or a new
	/// run starts.
	/// </summary>
	bool DrowningSound = false;

	void OnEnable()
	{
		Ended = false;
		PrinceAnimator.gameObject.SetActive(true);
		HorseAnimator.gameObject.SetActive(true);

		PrinceAnimator.SetTrigger("ForceStill");
		HorseAnimator.SetTrigger("ForceStill");
		
		PrinceAnimator.SetFloat("Speed", 0);
		HorseAnimator.SetFloat("Speed", 0);

		PlayerTrans.localPosition = Vector3.zero;
		HorseTrans.localPosition = Vector3.zero;

		OxySwitch.SetValue(1f);
	}

	void OnDisable()
	{
		OxySwitch.SetValue(-1f);
	}

	public bool HasOxygen()
	{
		return (OxygenAmount > 0);
	}

	void Update()
	{
		if(Started && !Ended)
		{
			// Drain per second is 0.065 * (1 + e^(d/250)), with d the distance since start: 0.13
			// at d = 0 (a full tank lasts about 7.7 s at that rate) and about 0.242 at d = 250.
			float oxyDecr = 0.065f * (1f + Mathf.Exp((ScoreManager.Distance - StartDist)/250));
			OxygenAmount = Mathf.Clamp(OxygenAmount - Time.deltaTime * oxyDecr, 0, 1);

			SetSpeed(-TrampolineMoveLeft.Speed.x);
			SetAnimSpeed(-TrampolineMoveLeft.Speed.x / 12.5f);

			// Target height is 1 + 2 * sin(0.125 * (distance + offset)), so it ranges from -1 to
			// 3; the offsets 5.4 and 1.5 put the prince and horse out of phase. The Lerp factor
			// grows with the scroll speed, so faster scrolling follows the curve more tightly.
			PlayerTrans.localPosition = Vector3.Lerp(PlayerTrans.localPosition, new Vector3(0, 1+(2 * Mathf.Sin(0.125f * (ScoreManager.Distance + 5.4f))), 0), -1 * TrampolineMoveLeft.Speed.x * Time.deltaTime);
			HorseTrans.localPosition = Vector3.Lerp(HorseTrans.localPosition, new Vector3(0, 1+(2 * Mathf.Sin(0.125f * (ScoreManager.Distance + 1.5f))), 0), -1 * TrampolineMoveLeft.Speed.x * Time.deltaTime);

			if(!DrowningSound)
			{
				// Warns when oxygen would run out within about 1.8 s at the current rate; with a
				// drain of 0.13, that is below 0.234.
				if((OxygenAmount - 1.8f * oxyDecr)< 0)
				{
					DrowningSound = true;
					SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.HighPriority + VoiceOverPlayer.Drowning);
				}
			}
		}
		else if(Ended)
		{
			// After TimeUp, oxygen reads empty, the animations run at normal pace with speed 2,
			// and both figures ease back to the origin.
			OxygenAmount = 0;

			SetAnimSpeed(1);
			SetSpeed(2);
			
			PlayerTrans.localPosition = Vector3.Lerp(PlayerTrans.localPosition, Vector3.zero, 1f * Time.deltaTime);
			HorseTrans.localPosition = Vector3.Lerp(HorseTrans.localPosition, Vector3.zero, 1f * Time.deltaTime);
		}
		else
		{
			// Before TimeStart, the tank shows full and both figures rest at the origin.
			OxygenAmount = 1f;

			SetAnimSpeed(1);
			SetSpeed(0);
			
			PlayerTrans.localPosition = Vector3.Lerp(PlayerTrans.localPosition, Vector3.zero, 1f * Time.deltaTime);
			HorseTrans.localPosition = Vector3.Lerp(HorseTrans.localPosition, Vector3.zero, 1f * Time.deltaTime);
		}

		OxySwitch.SetValue(OxygenAmount);
	}

	/// <summary>
	/// Only accepted during a run; returning false leaves the bubble in place. It adds 0.25 plus
	/// OxyDist/200, capped at 1, so with OxyDist 50 a bubble adds 0.5.
	/// </summary>
	public bool OxygenCollected()
	{
		if(Started && !Ended)
		{
			SoundManager.DoPlaySound(SoundEvent.VO, -10);
			DrowningSound = false;
			OxygenAmount = Mathf.Clamp(OxygenAmount + 0.25f + (TrampolineSpawner.OxyDist/200), 0, 1);
			
			SoundManager.DoPlaySound(SoundEvent.OxygenPickup, -1);
			return true;
		}

		return false;
	}

	void PlaySound()
	{
		// Voice lines play only above scroll speed 2: the water-horse line half the time,
		// otherwise wahoo or laugh at a quarter each.
		if(-TrampolineMoveLeft.Speed.x > 2)
		{
			if(Random.value > 0.5f)
			{
				if(Random.value > 0.5f)
				{
					SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.Wahoo);
				}
				else
				{
					SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.Laugh);
				}
			}
			else
			{
				SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.WaterHorse);
			}
		}
	}

	public void DoSwimSound()
	{
		SoundManager.DoPlaySound(SoundEvent.SwimSound, -1);
	}

	void SetAnimSpeed(float speed)
	{
		// The clamp to 1..100 keeps the animators from running slower than normal, so Update's
		// speed/12.5 only speeds them up past a scroll speed of 12.5.
		speed = Mathf.Clamp(speed, 1, 100);
		if(HorseAnimator.gameObject.activeInHierarchy)
		{
			HorseAnimator.speed = speed;
		}
		
		if(PrinceAnimator.gameObject.activeInHierarchy)
		{
			PrinceAnimator.speed = speed;
		}
	}

	void SetSpeed(float speed)
	{
		// Parameters are set only on animators whose objects are active.
		if(HorseAnimator.gameObject.activeInHierarchy)
		{
			HorseAnimator.SetFloat("Speed", speed);
		}

		if(PrinceAnimator.gameObject.activeInHierarchy)
		{
			PrinceAnimator.SetFloat("Speed", speed);
		}
	}

	public void TimeStart()
	{
		DrowningSound = false;
		StartDist = ScoreManager.Distance;
		OxygenAmount = 1f;
		ReadyStart = false;
		Started = true;
		ThisAnimator.SetTrigger("Begin");
		
		// Started by name so that TimeUp's StopCoroutine with the same string can stop it.
		StartCoroutine("RandomSounds");
	}

	IEnumerator RandomSounds()
	{
		while(true)
		{
			// Tries one voice line every 0.75 to 3 seconds until the coroutine is stopped.
			float rand = Random.Range(0.75f, 3f);
			yield return new WaitForSeconds(rand);
			PlaySound();
		}
	}

	public void TimeUp()
	{
		OxySwitch.SetValue(-1);
		Started = false;
		Ended = true;
		ThisAnimator.SetTrigger("End");
		SoundManager.DoPlaySound(SoundEvent.VO, -10);
		SoundManager.DoPlaySound(SoundEvent.PlayerCannon, 1);
		StopCoroutine("RandomSounds");
	}

	public void ReadyToStart()
	{
		TutorialManager.DoShowTutorial(TutorialType.Underwater, "");
		ReadyStart = true;
		playeri.StartTimer();
	}

	public void ReturnAnimationOver()
	{
		ReadyStart = false;
		playeri.ReadyFromWater();
	}
}
