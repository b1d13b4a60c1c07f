/*
 * Drives a side-scrolling run by turning a distance counter into trampolines, coins, powerup
 * boxes, world-change trampolines, oxygen tanks and missiles. Once the run starts, FixedUpdate
 * advances ScoreManager.Distance. Each spawner coroutine compares that distance with its own
 * threshold (SpawnAt, SpawnAtC, SpawnOxygenTank), places an object near x 13 and pushes the
 * threshold ahead. Trampolines and basic coins come from pools filled in Start and are freed by
 * deactivating them. Handlers for restart, death, readiness, powerup hits and state changes start
 * and stop the coroutines by name, and the floor and coin powerups switch spawning to continuous
 * modes for PowerupDuration seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrampolineSpawner : MonoBehaviour {

    public delegate void GameStateChanged(GameState newstate);
    /// <summary>
    /// Raised by DoChangeGameState; this class subscribes to it in OnEnable.
    /// </summary>
    public static event GameStateChanged OnGameStateChanged;
       public TextBouncer StartText;
	public TextBouncer CountText;

	public ScoreManager ScoreMan;
	public GameObject TrampolinePrefab;
	public GameObject BonusTrampolinePrefab;
	public GameObject CoinBasicPrefab;

	public GameObject CoinPowerupLine;

	public GameObject PowerupBox;
	public GameObject SkyTrampolinePrefab;
	public GameObject WaterTrampolinePrefab;
	public GameObject MissilePrefab;
	public Transform PlayerTransform;

	public GameObject BestScoreObject;

	private bool GameReady;

	public GameObject TutorialTrampolinePrefab;
	public static bool GameStarted;
	bool FloorPowerupActive;
	bool CoinPowerupActive;
	/// <summary>
	/// Base gap in distance between oxygen tanks underwater; it is set to 15 on each dive and grows
	/// by 7.5 after each tank.
	/// </summary>
	public static float OxyDist = 20.0f;

	float SpawnAt; //trampoline spawn distance
	float SpawnAtC; //coin spawn distance
	/// <summary>
	/// Distance at which the next oxygen tank appears while underwater.
	/// </summary>
	float SpawnOxygenTank;
	public GameObject OxygenTank;

	/// <summary>
	/// Assigned only after the change handlers have run, so during HandleOnGameStateChanged it
	/// still holds the previous state.
	/// </summary>
	public static GameState CurrentGameState;

	/// <summary>
	/// Pools used by GetTrampoline and GetCoinObj; an inactive object counts as free.
	/// </summary>
	List<GameObject> PooledTrampolines;
	List<GameObject> PooledCoins;

	/// <summary>
	/// Powerup boxes spawned in a row since the last world-change trampoline.
	/// </summary>
	int LastPowerup;
	/// <summary>
	/// World-change trampolines spawned in a row since the last box.
	/// </summary>
	int LastWorld;
	/// <summary>
	/// Which world trampoline came last, so that sky and water alternate.
	/// </summary>
	bool LastWater;

	/// <summary>
	/// Scales of the previous and the upcoming trampoline, shifted along by GetNewScale.
	/// </summary>
	float LastScale = 1f;
	float NextScale = 1f;

	/// <summary>
	/// One instance of each unpooled prefab, created far off-screen in Start and destroyed in
	/// HandleGameIsReady.
	/// </summary>
	List<GameObject> TempLagFix = new List<GameObject>();

    /// <summary>
    /// Invokes subscribers first and sets CurrentGameState afterwards; with no subscribers, neither
    /// happens.
    /// </summary>
    public static void DoChangeGameState(GameState newstate)
    {
        if (OnGameStateChanged != null) {
            OnGameStateChanged(newstate);
            CurrentGameState = newstate;
        }
    }

    public void ChangeToUnderWater()
    {
        DoChangeGameState(GameState.Underwater);
    }
    public void ChangeToTrampolines()
    {
        DoChangeGameState(GameState.Trampolines);
    }
    public void ChangeToFlying()
    {
        DoChangeGameState(GameState.Flying);
    }

    /// <summary>
    /// Returns the first inactive pooled trampoline, moved to vec and scaled on x and y. When every
    /// pooled one is active, it instantiates a new one and adds it to the pool.
    /// </summary>
    GameObject GetTrampoline (Vector3 vec, float scale)
    {
		int i;

		GameObject dat;
		for (i=0; i<PooledTrampolines.Count; i++)
        {
			dat = PooledTrampolines[i];
			if (!dat.activeInHierarchy)
            {
				dat.transform.position = vec;
				dat.transform.localScale = new Vector3 (scale, scale, 1f);
				dat.SetActive (true);
				return dat;
			}
		}
		
		dat = Instantiate (TrampolinePrefab, vec, Quaternion.identity) as GameObject;
		dat.transform.localScale = new Vector3 (scale, scale, 1f);
		PooledTrampolines.Add (dat);
		return dat;
	}

	/// <summary>
	/// Same pooling as GetTrampoline, for basic coins and without scaling.
	/// </summary>
	GameObject GetCoinObj (Vector3 vec)
    {
		int i;

		GameObject dat;
		for (i=0; i<PooledCoins.Count; i++)
        {
			dat = PooledCoins[i];
			if (!dat.activeInHierarchy)
            {
				dat.transform.position = vec;

				dat.SetActive (true);
				return dat;
			}
		}
		
		dat = Instantiate (CoinBasicPrefab, vec, Quaternion.identity) as GameObject;
		PooledCoins.Add (dat);
		return dat;
        
    }

	/// <summary>
	/// Runs every frame, and the inner loop spawns once the run has passed SpawnAt. Each spawn sets
	/// SpawnAt above the current distance, so at most one trampoline appears per frame.
	/// </summary>
	IEnumerator SpawnTrampolines ()
    {
	    SpawnAt = 0f;
        GameObject newObj;

		while (true)
        {
			while (SpawnAt < ScoreManager.Distance)
            {
				GetNewScale();
				if (FloorPowerupActive)
                {
					// x is 13 minus how far the distance has overshot SpawnAt, so a late spawn
					// sits further left and the spacing holds; e.g. SpawnAt 100 at distance 100.3
					// gives x 12.7. Bonus pieces are instantiated, not pooled.
					newObj = Instantiate (BonusTrampolinePrefab, new Vector3(13f - (ScoreManager.Distance-SpawnAt), 0f, 0f), Quaternion.identity) as GameObject ;
					// The gap is the sum of the two scales, the same spacing DoFloorPowerup uses.
					SpawnAt = ScoreManager.Distance + (LastScale + NextScale);
					newObj.transform.localScale = NextScale*Vector3.one;
				}
                else
                {
					newObj = GetTrampoline(new Vector3(13f - (ScoreManager.Distance-SpawnAt), 0f, 0f), NextScale);
					if (ScoreManager.Distance > 500)
					{
						// Past 500 the random 3 to 7 gap is stretched: at distance 900 the factor
						// is 1.1 (a gap of 3.3 to 7.7), and it reaches the 1.25 cap at 1500.
						SpawnAt = ScoreManager.Distance + (1f + Mathf.Min(0.25f, (ScoreManager.Distance - 500)/4000))*Random.Range(3f, 7f);
					}
					else 
					{
						SpawnAt = ScoreManager.Distance + Random.Range (3f, 7);
					}
				}

				//trampoline Y positions are always exactly 0, so no need to set the Y of newObj
			}
			
			//trampolines can stay inactive, it shouldn't be too hard to reuse them

			yield return null;
		}
	}

	/// <summary>
	/// This method handles changing trampoline sizing, making runs more difficult.
	/// </summary>
	void GetNewScale()
	{
		// Redraws until the fresh value differs from LastScale by at least 0.075; this check comes
		// before the distance shrink below.
		LastScale = NextScale;
		NextScale = Random.Range(0.5f, 1f);


		while (Mathf.Abs(NextScale-LastScale) < 0.075f)
		{
			NextScale = Random.Range(0.5f, 1f);
		}

		
		//past 500m, difficulty is gradually increased
		//this results in smaller trampolines, much closer together
		if (ScoreManager.Distance > 500)
		{
			// At distance 800 the factor is 0.9; from 1550 on it stays at 0.65, so scales fall to
			// 0.325 to 0.65.
			NextScale *= 1f - Mathf.Min(0.35f, (ScoreManager.Distance - 500)/3000f);
		}
	}

	IEnumerator SpawnCoins ()
    {
		// When the coin powerup is already on, SpawnAtC keeps the value DoCoinPowerup set;
		// otherwise the first coins come 2 to 4 units in.
		if (!CoinPowerupActive)
        {
			SpawnAtC = Random.Range(2f, 4f);
		}

		while (true)
        {
			while (SpawnAtC < ScoreManager.Distance)
            {
				
				Vector3 pos;
				CoinClass group;
				float delay;

				// Reads the static state on every spawn, so the pattern switches as soon as the
				// world changes.
				switch (CurrentGameState)
				{
					case GameState.Trampolines:

						if (CoinPowerupActive)
						{
							// In powerup mode one coin line is placed per unit of distance at
							// height 3.5, continuing the lines DoCoinPowerup laid.
							pos = new Vector3(13f - (ScoreManager.Distance - SpawnAtC), 3.5f);
							Instantiate (CoinPowerupLine, pos, Quaternion.identity);
							
							SpawnAtC = ScoreManager.Distance + 1;
						}
						else
						{
							// The formation's base height is random within MinY to MaxY, and each
							// offset in Positions gets a pooled coin.
							group = CoinCollections.GetNext();
							pos = new Vector3(13f - (ScoreManager.Distance - SpawnAtC), Random.Range(group.MinY, group.MaxY));
							
							for (int i=0; i < group.Positions.Length; i++)
							{
								GetCoinObj(pos + group.Positions[i]);
							}
							
							delay = Random.Range(group.Delay,group.Delay*1.5f);
							// The gap is the formation's Delay scaled by 1 to 1.5 and then by 3 to
							// 6; e.g. Delay 2 gives 6 to 18 units.
							SpawnAtC = ScoreManager.Distance + delay*Random.Range(3f, 6f);
							
							break;
						}
					break;

					case GameState.Flying:

						group = CoinCollections.GetNext();
						// The same formations, lifted by 20 for the sky level.
						pos = new Vector3(13f - (ScoreManager.Distance - SpawnAtC), 20f + Random.Range(group.MinY, group.MaxY));
						
						for (int i=0; i < group.Positions.Length; i++)
						{
							GetCoinObj(pos + group.Positions[i]);
						}
						
						delay = Random.Range(group.Delay,group.Delay*1.5f);
						SpawnAtC = ScoreManager.Distance + delay*Random.Range(3f, 6f);

				break;
					case GameState.Underwater:
						// Once the run passes SpawnOxygenTank, a tank replaces this step's coin.
						// Each tank raises OxyDist by 7.5, so from the dive value of 15 the next
						// tank comes 18 to 27 units later, then 24 to 36.
						if (ScoreManager.Distance > SpawnOxygenTank)
							{
							OxyDist += 7.5f;
							SpawnOxygenTank = ScoreManager.Distance + Random.Range (0.8f, 1.2f)*OxyDist; 
							OxygenTank.gameObject.SetActive(true);
							// The tank and the coins follow the same wave around y -17.1 with
							// amplitude 1.5; the tank is one scene object, moved and reactivated
							// at x 13.
							OxygenTank.transform.position = new Vector3(13f, -17.1f + 1.5f*Mathf.Sin((13f + ScoreManager.Distance)*0.125f));
						}
						else
						{
							pos = new Vector3(13f - (ScoreManager.Distance - SpawnAtC), -17.1f + 1.5f*Mathf.Sin((13f + SpawnAtC)*0.125f));
							GetCoinObj(pos);
						}
						
						// The next underwater pick lands 1.25 to 12.5 units ahead.
						SpawnAtC = ScoreManager.Distance + Random.Range (1f, 10f)*(1.25f);
					break;
				}
			}

			yield return null;
		}
	}
	
	/// <summary>
	/// Waits, spawns one box or world-change trampoline at x 13, then waits 15 to 25 seconds and
	/// repeats. A first launch decides which world comes first and has a 35% chance of the shorter
	/// 10 to 17.5 second wait.
	/// </summary>
	IEnumerator SpawnPowerups (bool firstlaunch)
    {
		float delay = 0f;
		
		if (firstlaunch)
        {
			LastWater = Random.value > 0.5f;
			
			if (Random.value > 0.65)
			{
				delay = Random.Range(10, 17.5f);
			}
			else
			{
				delay = Random.Range(17.5f, 22.5f);
			}
		}
		else
		{
			delay = Random.Range(10f, 20f);
		}

		while (true)
        {
			yield return new WaitForSeconds(delay);

			int rand;
			
			if (firstlaunch)
			{
				//players shouldn't have to wait for such a long time to see a powerup if they got two powerups in a row
				if (delay > 17.5f || LastPowerup > 2)
				{
					// With ints, Random.Range excludes the maximum, so (0, 2) yields 0 or 1, a
					// world trampoline, and (2, 4) yields 2 or 3, a box.
					rand = Random.Range (0, 2);
				}
				else
				{
					rand = Random.Range (2, 4); //only return pow boxes on first serving
				}
				
				firstlaunch = false;
			}
			else if (ScoreManager.Distance < 75)
			{
				//50m = a little early to have a second world trampoline, confusing
				rand = Random.Range (2, 4);
			}
			else if (LastPowerup > 2)
			{
				//second worldchange should have higher probability
				rand = Random.Range (0, 2);
			}
			else if (LastWorld > 1)
			{
				// Even odds between a world trampoline and a box.
				rand = Random.Range (0, 4);
			}
			else
			{
				// A box; e.g. right after a world change, LastWorld is 1 and LastPowerup is 0, so
				// a box follows.
				rand = Random.Range (2, 4);
			}

			switch (rand)
			{
				// Cases 0 and 1 act alike: they place the world opposite to LastWater, flip it,
				// and end the box streak.
				case 0:
				if (LastWater)
				{
					Instantiate (SkyTrampolinePrefab, new Vector3(13f, 0f, 0f), Quaternion.identity);
					LastWater = false;
				}
				else
				{
					Instantiate (WaterTrampolinePrefab, new Vector3(13f, 0f, 0f), Quaternion.identity);
					LastWater = true;
				}
				
				LastWorld++;
				LastPowerup = 0;
				break;
				case 1:
				if (LastWater)
				{
					Instantiate (SkyTrampolinePrefab, new Vector3(13f, 0f, 0f), Quaternion.identity);
					LastWater = false;
				}
				else
				{
					Instantiate (WaterTrampolinePrefab, new Vector3(13f, 0f, 0f), Quaternion.identity);
					LastWater = true;
				}
				
				LastWorld++;
				LastPowerup = 0;
				break;
				default:
				// Boxes float at a random height of 2.5 to 5, and each one ends the world-change
				// streak.
				Instantiate (PowerupBox, new Vector3(13f, Random.Range(2.5f, 5), 0f), Quaternion.identity);
				LastPowerup++;
				LastWorld = 0;
				break;
			}

			delay = Random.Range (15f, 25f);
		}
	}
     
	/// <summary>
	/// Prefills the pools with 15 inactive coins and 7 inactive trampolines before laying out the
	/// start.
	/// </summary>
	void Start ()
	{
		PooledTrampolines = new List<GameObject>();
		PooledCoins = new List<GameObject>();
        GameObject o;
		
		//Instantiate coins to trigger Shader Compilation via early call
		for (int i = 0; i < 15; i ++)
		{
			o = Instantiate (CoinBasicPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			o.SetActive(false);
			PooledCoins.Add (o);
		}

		for (int i = 0; i < 7; i ++)
		{
			o = Instantiate (TrampolinePrefab, Vector3.zero, Quaternion.identity) as GameObject;
			PooledTrampolines.Add (o);
			o.SetActive (false);
		}

		SpawnStartTrampolines ();

		//temp lag fix
		TempLagFix.Add (Instantiate (BonusTrampolinePrefab, new Vector3(100f, 100f, 100f), Quaternion.identity) as GameObject);
		TempLagFix.Add (Instantiate (CoinPowerupLine, new Vector3(100f, 100f, 100f), Quaternion.identity) as GameObject);
		TempLagFix.Add (Instantiate (PowerupBox, new Vector3(100f, 100f, 100f), Quaternion.identity) as GameObject);
		TempLagFix.Add (Instantiate (SkyTrampolinePrefab, new Vector3(100f, 100f, 100f), Quaternion.identity) as GameObject);
		TempLagFix.Add (Instantiate (WaterTrampolinePrefab, new Vector3(100f, 100f, 100f), Quaternion.identity) as GameObject);

		CoinCollections.GetNext();
		CoinCollections.GetNext();
		CoinCollections.GetNext();


		// These statics outlive this object, so they are reset here.
		ScoreManager.Distance = 0f;
		GameStarted = false;
		
		// Started by name so that StopAllCoroutines in GameStart cancels it; after 15 seconds it
		// hands the sleep timeout back to the system.
		StartCoroutine("ChangeTimeoutScreen");
	}
    
	void HandleGameIsReady ()
	{
		// GameStart does nothing until this is set.
		GameReady = true;
		//disable potential coins from the tutorial
		for (int i = 0; i < PooledCoins.Count; i++)
		{
			PooledCoins[i].SetActive(false);
		}
		
		
		//go away
		for (int i = 0; i < TempLagFix.Count; i++)
		{
			Destroy(TempLagFix[i]);
		}
        
		TempLagFix = null;
	}
    
    void GameStart ()
	{
		// Starts only when no Chartboost impression is showing and the scene is ready.
		if (!ChartboostSDK.Chartboost.isImpressionVisible() && GameReady) 
		{
			ScoreManager.Distance = 0f;
            
			// Clears leftover coroutines, including the sleep timer, before the spawners start;
			// starting them by name lets later StopCoroutine calls find them.
			StopAllCoroutines ();
			
			PlayerInput.TrampolineStartTime = Time.time;
			StartCoroutine ("SpawnTrampolines");
			StartCoroutine ("SpawnCoins");
			StartCoroutine ("SpawnPowerups", true);
			
			GameStarted = true;

			// Keeps the screen awake during play; after death, ChangeTimeoutScreen restores the
			// system setting 15 seconds later.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
            
			SetBestPos (new Vector3 (Camera.main.transform.position.x, Camera.main.transform.position.y, 0f));
        }

	}

	void FixedUpdate ()
    {
        if (GameStarted)
        {
			float last = ScoreManager.Distance;
			// Distance grows when Speed.x is negative; inside FixedUpdate, Time.deltaTime is the
			// fixed step.
			ScoreManager.Distance -= TrampolineMoveLeft.Speed.x * Time.deltaTime;
			// Plays the hundred-metre sound on crossing a hundreds boundary; e.g. 99.9 to 100.1
			// moves the floor from 0 to 1.
			if (Mathf.FloorToInt(last/100f) != Mathf.FloorToInt(ScoreManager.Distance/100f))
			{
				SoundManager.DoPlaySound(SoundEvent.HundredMeters, -1);
			}
		}
		else if (Time.timeScale > 0 && !TutorialTrampolineController.StopMove) //cannot start on power up
        {
			
			// Horizontal axis input or device tilt above 0.05, or the tutorial's QuickStart flag,
			// starts the run.
			if ((Mathf.Abs(Input.GetAxis("Horizontal")) > 0.05f || Mathf.Abs(Input.acceleration.x) > 0.05f) || TutorialTrampolineController.QuickStart)
            {
                //game is started by clicking right or left (also works as quickstart)
                GameStart ();
			}
            else if (!(Application.isMobilePlatform) && Input.GetMouseButtonDown(0))
			{
                // Off mobile, a left mouse click also starts the run.
                GameStart ();
			}
		}
	}

	public void DoFloorPowerup (Vector3 pos)
    {
		// Lays bonus trampolines from just left of the hit point up to x 14. Each piece gets the
		// scale from before GetNewScale (now LastScale), and the next piece sits LastScale +
		// NextScale further on.
		float setat = Mathf.Round (pos.x - 0.75f);
		
		while (setat < 14)
        {
			float pastScale = NextScale;
			GetNewScale();
			GameObject newObj = Instantiate (BonusTrampolinePrefab, new Vector3(setat, 0f, 0f), Quaternion.identity) as GameObject;
			newObj.transform.localScale = pastScale*Vector3.one;
			setat += (LastScale + NextScale);
		}

		// Hands the floor back to SpawnTrampolines; e.g. if setat ends at 14.6, SpawnAt is
		// Distance + 1.6, so the next piece appears at x 13 after 1.6 more units.
		SpawnAt = ScoreManager.Distance + (setat - 13);
		// Restarting by name resets the timer when a second floor powerup is hit before the first
		// ends.
		StopCoroutine ("PowerupFloor");
		StartCoroutine ("PowerupFloor");
	}

	IEnumerator PowerupFloor ()
    {
		FloorPowerupActive = true;

		yield return new WaitForSeconds(PowerupManager.PowerupDuration);

		FloorPowerupActive = false;
	}

	public void DoCoinPowerup(Vector3 pos)
    {
		float setat = Mathf.Round (pos.x);
		
		// One coin line per whole unit, from the rounded hit x up to 13.
		while (setat < 13.25f)
        {
			Instantiate (CoinPowerupLine, new Vector3(setat, 3.5f, 0f), Quaternion.identity);
			setat++;
		}
		// SpawnAtC becomes the distance at which the next line reaches x 13, so the coin spawner
		// continues the line without a gap.
		SpawnAtC = ScoreManager.Distance + (setat - 13); //necessary for the initial delay
		StopCoroutine ("PowerupCoin");
		StartCoroutine ("PowerupCoin");
	}

	IEnumerator PowerupCoin()
    {
		CoinPowerupActive = true;
		
		yield return new WaitForSeconds(PowerupManager.PowerupDuration);
		
		CoinPowerupActive = false;
	}
    
	void OnEnable ()
	{
		ScoreManager.OnRestartGame += HandleRestartGame;
		ScoreManager.OnPlayerDeath += HandlePlayerDeath;
		ScreenWidthFixed.OnGameIsReady += HandleGameIsReady;
		OnGameStateChanged += HandleOnGameStateChanged;
		PowerupManager.OnPowerupHit += PowerupWasHit;
	}

	/// <summary>
	/// Any powerup hit pauses powerup spawning for 10 seconds; after that, SpawnPowerups runs again
	/// as a non-first launch.
	/// </summary>
	void PowerupWasHit(PowerupType which, Vector3 pos)
	{
		StopCoroutine ("SpawnPowerups");
		StartCoroutine ("ReturnPowerups");
	}
	
	IEnumerator ReturnPowerups()
    {
		yield return new WaitForSeconds(10f);
		StartCoroutine("SpawnPowerups", false);
	}

	void OnDisable ()
	{
		PowerupManager.OnPowerupHit -= PowerupWasHit;
		ScoreManager.OnRestartGame -= HandleRestartGame;
		ScreenWidthFixed.OnGameIsReady -= HandleGameIsReady;
		ScoreManager.OnPlayerDeath -= HandlePlayerDeath;
		OnGameStateChanged -= HandleOnGameStateChanged;
	}

	void HandleOnGameStateChanged(GameState newstate)
	{
		// CurrentGameState still holds the state being left, since DoChangeGameState assigns it
		// only after the handlers run; leaving the sky stops the missiles.
		switch (CurrentGameState)
		{
			case GameState.Trampolines:
			break;
			
			case GameState.Flying:
				StopCoroutine ("SpawnMissiles");
				break;
			
			case GameState.Underwater:
			break;
		}
		
		// A box's pause ends with the world change, so ReturnPowerups cannot restart the powerups
		// in a world that stops them, or beside the ones started here.
		StopCoroutine ("ReturnPowerups");
		switch (newstate)
		{
			case GameState.Trampolines:
				StartCoroutine ("SpawnPowerups", false); //does not start bad pows
				break;
			
			case GameState.Flying:
				StopCoroutine ("SpawnPowerups"); //this causes pows to stop, otherwise they can spawn during boss and mess it up
				StartCoroutine ("SpawnMissiles");
				break;
			
			case GameState.Underwater:
				// Oxygen spacing starts over on each dive.
				OxyDist = 15;
				SpawnOxygenTank = ScoreManager.Distance + OxyDist; //first in 15m
				StopCoroutine("SpawnPowerups");
				break;
		}
	}
    
	public void SetBestPos (Vector3 center)
    {
		// Shown only when the best score exceeds 10. x puts the marker at the best distance
		// relative to the camera; e.g. best 120 at distance 0 with the camera at x 0 gives 122.46.
		if (ScoreMan.GetBestScore() > 10)
		{
			BestScoreObject.transform.localPosition = new Vector3(ScoreMan.GetBestScore() + 2.46f - ScoreManager.Distance, 0, 10) - center;
		}
	}
    
	void HandleRestartGame ()
	{

		// Frees every pooled coin and trampoline; unpooled pieces, lines and boxes are not touched
		// here.
		for (int i = 0; i < PooledCoins.Count; i++)
		{
			GameObject dat = PooledCoins[i];
			if (dat.activeInHierarchy)
			{
				dat.SetActive(false);
			}
		}

		for (int i = 0; i < PooledTrampolines.Count; i++)
        {
			GameObject dat = PooledTrampolines[i];
			if (dat.activeInHierarchy)
            {
                dat.SetActive(false);
            }
        }

        ScoreManager.Distance = 0;
        
        GameStarted = false;
		GameReady = true;

        // Ends the spawners, missiles, powerup timers and sleep timer; the flags those timers
        // would clear are reset by hand below.
        StopAllCoroutines ();
        
        SpawnStartTrampolines ();
        SoundManager.DoPlaySound (SoundEvent.BGM, -4);
        SoundManager.DoPlaySound (SoundEvent.GameStarted, -1);
        
        FloorPowerupActive = false;
        CoinPowerupActive = false;
        // Thresholds and scales are reset after SpawnStartTrampolines has drawn its scales, so the
        // run's first spawn starts from scale 1.
        SpawnAt = 0f;
        SpawnAtC = 0f;
        LastScale = 1f;
		NextScale = 1f;
        
        SetBestPos (new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0f));
    }
    
    void SpawnStartTrampolines ()
	{
		bool tutorial = TutorialManager.CheckStartTutorial(); //check PlayerPrefs to see if tutorial() was taken

		//note: NextScale is used two times before any distance is spawned
		if (!tutorial)
		{
            //create both trampolines, then randomize
            //bounce trampoline target
			GetNewScale();
			// This trampoline's size is its own 0.75 to 1 draw; the GetNewScale call only advances
			// the scale pair.
			GetTrampoline (new Vector3(2.7126f, 0f, 0f), Random.Range(0.75f, 1f));
            //first normal trampoline
			GetNewScale();
			// The two following trampolines use the drawn scales at slightly randomised x.
			GetTrampoline (new Vector3(Random.Range(6f, 6.5f), 0f, 0f), NextScale);
            //second normal trampoline
			GetNewScale();
			GetTrampoline (new Vector3(Random.Range(8.75f, 9.25f), 0f, 0f), NextScale);
        }
        else
        {
            //positions are put inside of the tutorial object
            GameObject newtrampoline = Instantiate (TutorialTrampolinePrefab, new Vector3(2.5f, 0f, 0f), Quaternion.identity) as GameObject;
			// The tutorial prefab drives the start and count texts itself.
			newtrampoline.GetComponent<TutorialTrampolineController>().StartText = StartText;
			newtrampoline.GetComponent<TutorialTrampolineController>().CountText = CountText;
        }
    }

	/// <summary>
	/// Starts after 2 seconds, then loops on a roll of 0 to 3: 0 or 2 fires one missile, 1 fires a
	/// three-missile volley, and 3 matches no case, so it rolls again at once.
	/// </summary>
	IEnumerator SpawnMissiles()
    {
		int count = 0;
		float delay = 2f;
		int tospawn = 0;

		yield return new WaitForSeconds(delay);

		while (true)
        {
			switch (tospawn)
			{
				case 0:
				case 2:
				count++;
				// x is 5.5 times the screen aspect ratio, e.g. 9.78 at 16:9, and the height is 20
				// to 25 in the sky level.
				GameObject newObj = Instantiate(MissilePrefab, new Vector3(5.5f * Screen.width/Screen.height, Random.Range(20f, 25f), 0f), Quaternion.identity) as GameObject ;
				newObj.GetComponent<DangerMissileController>().Player = PlayerTransform;
				// Waits shrink as count rises: count 1 gives a factor of about 1.19 (2.4 to 3.6
				// seconds) and count 30 about 0.39. The factor never drops below 0.25.
				delay = Random.Range(2f, 3f)*(0.25f + Mathf.Exp(-count/15f));
				yield return new WaitForSeconds(delay);
				break;
				case 1:
				// A volley adds 3 to count, so it speeds up later waits more than a single missile
				// does.
				count += 3;
				yield return new WaitForSeconds(0.5f); //make pre-attack special move possible
				// The three missiles share a base height: two at pos (the second at z 1) and one 2
				// units higher, spawned 0.25 seconds apart.
				float pos = 20f + Random.Range(0.5f, 3f);

				GameObject newObj1 = Instantiate(MissilePrefab, new Vector3(5.5f * Screen.width/Screen.height, pos, 0f), Quaternion.identity) as GameObject ;
				newObj1.GetComponent<DangerMissileController>().Player = PlayerTransform;
				yield return new WaitForSeconds(0.25f);
				GameObject newObj2 = Instantiate(MissilePrefab, new Vector3(5.5f * Screen.width/Screen.height, pos, 1), Quaternion.identity) as GameObject ;
				newObj2.GetComponent<DangerMissileController>().Player = PlayerTransform;
				yield return new WaitForSeconds(0.25f);
				GameObject newObj3 = Instantiate(MissilePrefab, new Vector3(5.5f * Screen.width/Screen.height, pos + 2f, 0f), Quaternion.identity) as GameObject ;
				newObj3.GetComponent<DangerMissileController>().Player = PlayerTransform;
				delay = Random.Range(4f, 5f)*(0.25f + Mathf.Exp(-count/15f));
				yield return new WaitForSeconds(delay);
				break;
			}


			tospawn = Random.Range(0, 4);
		}
	}
	
	void HandlePlayerDeath ()
	{
		// Clearing GameReady blocks GameStart until a restart or a ready event sets it again.
		GameReady = false;

		StopAllCoroutines ();
		
		StartCoroutine ("ChangeTimeoutScreen");
	}
	
	IEnumerator ChangeTimeoutScreen ()
	{
		yield return new WaitForSeconds(15f);
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	/// <summary>
	/// Stops only the missiles; powerup spawning is left as it is.
	/// </summary>
	internal void StopAirSpawns()
	{
		StopCoroutine ("SpawnMissiles");
	}
}
