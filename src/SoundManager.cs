/*
 * Routes every sound in the game. Any code calls the static DoPlaySound with an event and an
 * integer, and while this component is enabled the handler forwards it to the matching
 * SoundPlayer's Play, rewriting the integer for a few events. It also owns the music and effects
 * mute switches, which are saved in PlayerPrefs with 0 meaning on, so a missing key means on.
 * Music is muted through BGMPlayer volumes and effects by deactivating each player's GameObject.
 * Mute and click actions are ignored while a Chartboost impression is visible. A static helper
 * maps a trampoline size to an index from 0 to 2.
 */
using UnityEngine;
using ChartboostSDK;

public class SoundManager : MonoBehaviour {

	public PowerupManager PowerupMan;

	public BGMPlayer BGMSource;
	public PlayerBouncedSound PlayerBouncedSource;
	public CoinCollectedSound CoinCollectedSource;
	public SoundPlayer PowerupCollectedSource;
	public SoundPlayer HundredMetersSource;
	public SoundPlayer PlayerDeathSource;
	public SoundPlayer PauseSource;
	public SoundPlayer RestartSource;
	public SoundPlayer GameStartedSource;
	public SoundPlayer PerfectBounceSource;
	public SoundPlayer WingFlapSource;
	public SoundPlayer BadBounceSource;
	public SoundPlayer PlayerCannonSource;
	public PowerupCountDown PowerupCountDownSource;
	public VoiceOverPlayer VOSource;
	public CoinLoopPlayer CoinLoopSource;
	public CoinLoopPlayer DistLoopSource;
	public SoundPlayer SwimSoundSource;
	public SoundPlayer MissileWarningSource;
	public SoundPlayer MissileFireSource;
	public SoundPlayer CloudCollisionSource;
	public SoundPlayer CloudParachuteSource;
	public SoundPlayer AnimalSoundSource;
	
	/// <summary>
	/// Stopped every time a cloud collision sound plays.
	/// </summary>
	public  AudioSource CloudCollisionStop;
	
	public AudioSource GUIClickSound;
	
	public SoundPlayer OxygenPickupSource;
	public SoundPlayer TutorialSoundSource;

	public ToggleSprite[] SFXToggles;
	public ToggleSprite[] MusicToggles;


	/// <summary>
	/// Applies the saved settings, which also writes them back and refreshes the toggle sprites;
	/// this is skipped if an impression is visible at start.
	/// </summary>
	void Start()
	{
		GUIMuteMusic(PlayerPrefs.GetInt("Music_Enabled", 0) == 0);
		GUIMuteSFX(PlayerPrefs.GetInt("SFX_Enabled", 0) == 0);
	}

	public delegate void SoundAction(SoundEvent soundevent, int extradata);
	public static event SoundAction OnPlaySound;

	public static void DoPlaySound(SoundEvent soundevent, int extradata)
	{
		// With no subscriber, for example while this component is disabled, the event plays
		// nothing.
		if(OnPlaySound != null) OnPlaySound(soundevent, extradata);
	}

	void HandleOnPlaySound (SoundEvent soundevent, int extra)
	{
		switch(soundevent)
		{
		case SoundEvent.PlayerBounced:
			// BounceAround replaces extra with clip 6; SpacyTimes shifts it by 3, so 1 becomes 4.
			if(PowerupMan.GetCurrentPowerup() == PowerupType.BounceAround)
			{
				extra = 6;
			}
			else if(PowerupMan.GetCurrentPowerup() == PowerupType.SpacyTimes)
			{
				extra += 3;
			}
			PlayerBouncedSource.Play(extra);
			break;
		case SoundEvent.CoinCollected:
			CoinCollectedSource.Play(extra);
			break;
		case SoundEvent.CoinCount:
			// Always sends 10, which CoinCollectedSound plays as its first clip without stepping.
			CoinCollectedSource.Play(10);
			break;
		case SoundEvent.PowerupCollected:
			PowerupCollectedSource.Play(extra);
			break;
		case SoundEvent.PowerupCountDown:
			PowerupCountDownSource.Play(extra);
			break;
		case SoundEvent.HundredMeters:
			HundredMetersSource.Play(extra);
			break;
		case SoundEvent.PlayerDeath:
			PlayerDeathSource.Play(extra);
			break;
		case SoundEvent.Pause:
			PauseSource.Play(extra);
			break;
		case SoundEvent.Restart:
			RestartSource.Play(extra);
			break;
		case SoundEvent.GameStarted:
			GameStartedSource.Play(extra);
			break;
		case SoundEvent.BGM:
			BGMSource.Play(extra);
			break;
		case SoundEvent.PerfectBounce:
			PerfectBounceSource.Play(extra);
			break;
		case SoundEvent.WingFlap:
			WingFlapSource.Play(extra);
			break;
		case SoundEvent.VO:
			VOSource.Play(extra);
			break;
		case SoundEvent.CoinLoop:
			CoinLoopSource.Play(extra);
			break;
		case SoundEvent.DistanceLoop:
			DistLoopSource.Play(extra);
			break;
		case SoundEvent.PlayerCannon:
			PlayerCannonSource.Play(extra);
			break;
		case SoundEvent.SwimSound:
			SwimSoundSource.Play(extra);
			break;
		case SoundEvent.MissileWarning:
			MissileWarningSource.Play(extra);
			break;
		case SoundEvent.MissileFire:
			MissileFireSource.Play(extra);
			break;
		case SoundEvent.CloudCollision:
			CloudCollisionSource.Play(extra);
			CloudCollisionStop.Stop();
			break;
		case SoundEvent.CloudParachute:
			CloudParachuteSource.Play(extra);
			break;
		case SoundEvent.AnimalSound:
			// Extra values 0, 1 and 2 (the range GetTrampolineSizeExtra returns) pick a random
			// clip from 0–3, 4–7 or 8–12, since the integer Random.Range excludes its upper bound;
			// any other value plays nothing.
			switch(extra)
			{
			case 0:
				AnimalSoundSource.Play(Random.Range(0,4));
				break;
			case 1:
				AnimalSoundSource.Play(Random.Range(4,8));
				break;
			case 2:
				AnimalSoundSource.Play(Random.Range(8,13));
				break;
			}
			break;
		case SoundEvent.Tutorial:
			TutorialSoundSource.Play(extra);
			break;
		case SoundEvent.OxygenPickup:
			OxygenPickupSource.Play(extra);
			break;
		case SoundEvent.BadBounce:
			BadBounceSource.Play(extra);
			break;
		}
	}

	void OnEnable()
	{
		// Subscribing only while enabled means deactivating this object silences every event.
		OnPlaySound += HandleOnPlaySound;
	}

	void OnDisable()
	{
		OnPlaySound -= HandleOnPlaySound;
	}

	public void GUIClick()
	{
		if(!Chartboost.isImpressionVisible())
		{
			this.GUIClickSound.Play();
		}
	}

	/// <summary>
	/// Sizes below 0.666 give 0, below 0.833 give 1, otherwise 2; boundaries fall in the upper
	/// band, so 0.666 gives 1 and 0.7 gives 1.
	/// </summary>
	public static int GetTrampolineSizeExtra(float size)
	{
		int ans = 0;

		if(size < 0.666f)
		{
			ans = 0;
		}
		else if (size < 0.833f)
		{
			ans = 1;
		}
		else
		{
			ans = 2;
		}
		
		return ans;
	}
	
	/// <summary>
	/// toplay true means music on; it is saved as 0 for on and 1 for off, matching the check in
	/// Start.
	/// </summary>
	public void GUIMuteMusic(bool toplay)
	{
		if(!Chartboost.isImpressionVisible())
		{
			BGMSource.SetPlay(toplay);
			for(int i = 0; i < MusicToggles.Length; i++)
			{
				MusicToggles[i].SwapSprite(toplay);
			}

			if(toplay)
			{
				PlayerPrefs.SetInt("Music_Enabled", 0);
			}
			else
			{
				PlayerPrefs.SetInt("Music_Enabled", 1);
			}
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Effects are switched by activating or deactivating each player's GameObject, which also
	/// stops their Update loops and event subscriptions while off.
	/// </summary>
	public void GUIMuteSFX(bool toplay)
	{
		if(!Chartboost.isImpressionVisible())
		{
			PlayerBouncedSource.gameObject.SetActive(toplay);
			CoinCollectedSource.gameObject.SetActive(toplay);
			PowerupCollectedSource.gameObject.SetActive(toplay);
			HundredMetersSource.gameObject.SetActive(toplay);
			PlayerDeathSource.gameObject.SetActive(toplay);
			PauseSource.gameObject.SetActive(toplay);
			RestartSource.gameObject.SetActive(toplay);
			GameStartedSource.gameObject.SetActive(toplay);
			PerfectBounceSource.gameObject.SetActive(toplay);
			WingFlapSource.gameObject.SetActive(toplay);
			PowerupCountDownSource.gameObject.SetActive(toplay);
			VOSource.gameObject.SetActive(toplay);
			CoinLoopSource.gameObject.SetActive(toplay);
			DistLoopSource.gameObject.SetActive(toplay);
			PlayerCannonSource.gameObject.SetActive(toplay);
			SwimSoundSource.gameObject.SetActive(toplay);
			MissileWarningSource.gameObject.SetActive(toplay);
			MissileFireSource.gameObject.SetActive(toplay);
			CloudCollisionSource.gameObject.SetActive(toplay);
			CloudParachuteSource.gameObject.SetActive(toplay);
			AnimalSoundSource.gameObject.SetActive(toplay);
			GUIClickSound.gameObject.SetActive(toplay);
			OxygenPickupSource.gameObject.SetActive(toplay);
			TutorialSoundSource.gameObject.SetActive(toplay);
			BadBounceSource.gameObject.SetActive(toplay);

			for(int i = 0; i < SFXToggles.Length; i++)
			{
				SFXToggles[i].SwapSprite(toplay);
			}
			if(toplay)
			{
				PlayerPrefs.SetInt("SFX_Enabled", 0);
			}
			else
			{
				PlayerPrefs.SetInt("SFX_Enabled", 1);
			}
			PlayerPrefs.Save();
		}
	}
}
