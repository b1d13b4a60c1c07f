/*
 * Drives the background music and ambient loops. A fading main loop, a one-shot Source for other
 * music clips, and loops tied to each game state are all kept here. Play turns negative codes into
 * control actions and treats any other value as an index into Clips that takes over from the main
 * loop. Game-state, death and restart events, subscribed in OnEnable, start and stop the state
 * loops and the game-over music. SetPlay mutes by zeroing every volume, and Update fades the main
 * loop only while sound is on.
 */
using UnityEngine;

public class BGMPlayer : SoundPlayer {

	public AudioSource MainLoop;
	/// <summary>
	/// Scene volume of MainLoop, captured in Awake; the fade never rises above it and unmuting
	/// restores it.
	/// </summary>
	float MainLoopVolume;

	/// <summary>
	/// Source's scene volume, restored by CheckVolume on unmute.
	/// </summary>
	float SourceVolume;

	public AudioSource WaterLoop;
	public AudioSource PlaneLoop;
	public AudioSource WindLoop;

	public AudioSource CloudMusicSource;
	public AudioSource GameOverMusicSource;
	public AudioSource WaterMusicSource;
	public AudioSource TutorialMusicSource;

	/// <summary>
	/// True makes Update fade MainLoop in, restarting it if stopped; false fades it out and pauses
	/// it.
	/// </summary>
	bool PlayMain = true;
	public bool PlaySound = true;

	void Awake()
	{
		MainLoopVolume = MainLoop.volume;
		MainLoop.loop = true;
		// Overrides the true initializer, so the main loop stays silent until a Play code or the
		// Trampolines state sets the flag again.
		PlayMain = false;

		SourceVolume = Source.volume;
	}

	public void SetPlay(bool toplay)
	{
		PlaySound = toplay;
		CheckVolume();
	}

	/// <summary>
	/// Muting works through volume only, so sources keep playing silently; unmuting restores
	/// MainLoop and Source to their Awake values and every other source to 1.
	/// </summary>
	void CheckVolume()
	{
		if(!PlaySound)
		{
			MainLoop.volume = 0;
			Source.volume = 0;

			WaterLoop.volume = 0f;
			PlaneLoop.volume = 0f;
			WindLoop.volume = 0f;

			CloudMusicSource.volume = 0f;
			GameOverMusicSource.volume = 0f;
			WaterMusicSource.volume = 0f;
			TutorialMusicSource.volume = 0f;
		}
		else
		{
			MainLoop.volume = MainLoopVolume;
			Source.volume = SourceVolume;
			
			WaterLoop.volume = 1f;
			PlaneLoop.volume = 1f;
			WindLoop.volume = 1f;
			
			CloudMusicSource.volume = 1f;
			GameOverMusicSource.volume = 1f;
			WaterMusicSource.volume = 1f;
			TutorialMusicSource.volume = 1f;
		}
	}

	public override void Play(int extra)
	{
		switch(extra)
		{
		case -4:
			// Clearing NoStart here means a later Play(-20) does nothing.
			NoStart = false;
			CheckVolume();
			
			PlayMain = true;
			MainLoop.Play();
			
			Source.Stop();
			
			break;
		case -1:
			PlayMain = true;
			Source.Stop();
			break;
		case -10:
			TutorialMusicSource.Play();
			break;
		case -11:
			TutorialMusicSource.Stop();
			break;
		// Any other value indexes Clips, and a negative one not handled above throws; clearing
		// PlayMain lets Update fade the main loop out while this clip plays.
		default:
			PlayMain = false;
			Source.clip = Clips[extra];
			Source.Play();
			break;
		case -20:
			// Acts only while NoStart is still true, so this code starts the music at most once.
			if(NoStart)
			{
				NoStart = false;
				CheckVolume();
				
				PlayMain = true;
				MainLoop.Play();
				
				Source.Stop();
			}
			break;
		}
		// Runs again after a play call while muted, so a newly started source does not bypass mute;
		// while sound is on, the main loop keeps its fade.
		if(!PlaySound)
		{
			CheckVolume();
		}
	}

	/// <summary>
	/// True until the first Play(-4) or Play(-20); nothing here sets it back.
	/// </summary>
	bool NoStart = true;
	/// <summary>
	/// Fades by unscaledDeltaTime, so it still runs when timeScale is 0; for example, fading from 0
	/// to a MainLoopVolume of 0.5 takes half a second.
	/// </summary>
	void Update()
	{
		if(PlaySound)
		{
			if(PlayMain)
			{
				
				if(MainLoop.isPlaying)
				{
					MainLoop.volume = Mathf.Clamp(MainLoop.volume + Time.unscaledDeltaTime, 0f, MainLoopVolume);
				}
				else
				{
					MainLoop.Play();
					// Restarted at zero so the following frames fade it in instead of jumping to
					// full volume.
					MainLoop.volume = 0f;
				}
			}
			else
			{
				if(MainLoop.isPlaying)
				{
					MainLoop.volume = Mathf.Clamp(MainLoop.volume - Time.unscaledDeltaTime, 0f, MainLoopVolume);
					if(MainLoop.volume < 0.01f)
					{
						MainLoop.Pause();
					}
				}
			}
		}
	}

	void OnEnable()
	{
		TrampolineSpawner.OnGameStateChanged += HandleOnGameStateChanged;
		ScoreManager.OnPlayerDeath += HandlePlayerDeath;
		ScoreManager.OnRestartGame += HandleRestartGame;
	}

	void OnDisable()
	{
		TrampolineSpawner.OnGameStateChanged -= HandleOnGameStateChanged;
		ScoreManager.OnPlayerDeath -= HandlePlayerDeath;
		ScoreManager.OnRestartGame -= HandleRestartGame;
	}

	/// <summary>
	/// Treats TrampolineSpawner.CurrentGameState as the state being left: its loops are stopped
	/// first, then the loops for newstate are started.
	/// </summary>
	void HandleOnGameStateChanged (GameState newstate)
	{
		Source.Stop();
		switch(TrampolineSpawner.CurrentGameState)
		{
		case GameState.Trampolines:
			
			// Leaving the trampolines fades the main loop out via Update.
			PlayMain = false;
			break;
		case GameState.Flying:
			WindLoop.Stop();
			PlaneLoop.Stop();
			CloudMusicSource.Stop();
			break;
		case GameState.Underwater:
			WaterLoop.Stop();
			WaterMusicSource.Stop();
			break;
		}
		
		switch(newstate)
		{
		case GameState.Trampolines:
			PlayMain = true;
			break;
		case GameState.Flying:
			CloudMusicSource.Play();
			WindLoop.Play();
			PlaneLoop.Play();
			break;
		case GameState.Underwater:
			WaterLoop.Play();
			WaterMusicSource.Play();
			break;
		}
	}

	void HandlePlayerDeath ()
	{
		// Stopped outright instead of faded, so the game-over music plays without overlap.
		MainLoop.Stop();
		PlayMain = false;
		Source.Stop();
		GameOverMusicSource.Play();
	}

	void HandleRestartGame ()
	{
		GameOverMusicSource.Stop();
	}

}
