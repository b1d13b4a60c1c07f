/*
 * Drives the player through three game states, Trampolines, Flying and Underwater. Each frame,
 * Update reads taps for the current state and CheckForSounds plays voice lines. Each physics step,
 * FixedUpdate sets the shared scroll speed TrampolineMoveLeft.Speed, updates the animator and runs
 * that state's physics. Trigger contacts bounce the player, collect coins, kill it on the floor or
 * start a state change. A change sets Transitioning and turns colliders off, then a Ready method
 * asks TrampSpawn to switch state, and HandleOnGameStateChanged places the player when the new
 * state is reported. Powerups run as named coroutines that a second pickup restarts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;



public class PlayerInput : MonoBehaviour {

	/// <summary>
	/// LastBounce and LastTap start at -100 so the first tap or bounce can never land inside the
	/// other's 0.075 s perfect-bounce window.
	/// </summary>
	private float LastBounce=-100f;
	private float LastTap=-100f;
	public TrampolineSpawner TrampSpawn;
	/// <summary>
	/// Velocity from the previous Update; CheckForSounds compares it with the current velocity to
	/// find the top of an arc, where y turns from positive to negative.
	/// </summary>
	private Vector3 LastVel = Vector3.zero;
	


	public Rigidbody2D rigid;
	public Animator ThisAnimator;
	public Transform  PlayerTransform;
	bool Wings, FallSlow, EntrySlow;
	/// <summary>
	/// Screen position of the mouse at the previous Update while swiping underwater, so each frame
	/// measures only its own movement.
	/// </summary>
	private Vector3 StartPos=Vector3.zero;
	public WaterPrince WaterP;
	public GameObject ExplosionObj;
	public GameObject DeathSplash;
	public GameObject CloudsObj;

	//collider hit variables
	bool falling,readybounce;
	
	bool dead=false; //are you dead
	bool BounceIsPerfect;	//was your last bounce one of the perfect bounces (max height)
	//gameobject the underwater tap warning is on (to stop taps)
	public GameObject TapWarningObject;
	/// <summary>
	/// Set while the player moves between states; it blocks flying taps, scrolling, trampoline and
	/// underwater physics, and every collision except coins.
	/// </summary>
	bool Transitioning=false;
	
	//collider will stop when these gameobjects are transitioning
	public Collider2D[] ToDisable;
	/// <summary>
	/// Underwater scroll speed, raised by swipes, decayed in UnderwaterPhysics and applied as
	/// leftward speed.
	/// </summary>
	float UnderwaterSpeed=0f;
	/// <summary>
	/// Underwater taps since the warning last cleared; the sixth tap shows the warning.
	/// </summary>
	int NumTaps=0;
	/// <summary>
	/// Time.time from which the trampoline speed formula measures elapsed time.
	/// </summary>
	public static float TrampolineStartTime;
	Vector2 TrampolineHalfSpeed;
	/// <summary>
	/// Elapsed trampoline time saved on leaving Trampolines and restored into TrampolineStartTime
	/// on return.
	/// </summary>
	float TrampolineBankedTime;
	bool DesktopControls=false;
	
	/// <summary>
	/// Gravity stays off until HandleGameIsReady, so the player hangs still before play begins.
	/// </summary>
	void Start () {

		dead = false;
		rigid.gravityScale = 0;
		WaterP.gameObject.SetActive(false);
	}
	/// <summary>
	/// Subscribes to static events; OnDisable removes the same handlers so a disabled player is not
	/// called.
	/// </summary>
	void OnEnable(){

		ScoreManager.OnRestartGame+= HandleRestartGame;
		ScreenWidthFixed.OnGameIsReady+= HandleGameIsReady;
		TrampolineSpawner.OnGameStateChanged+= HandleOnGameStateChanged;
	}

	void OnDisable(){

		ScoreManager.OnRestartGame-= HandleRestartGame;
		ScreenWidthFixed.OnGameIsReady-= HandleGameIsReady;
		TrampolineSpawner.OnGameStateChanged-= HandleOnGameStateChanged;
	}
	void HandleGameIsReady(){
		rigid.gravityScale = 1;
		PlayerTransform.position = new Vector3(2.4619f,3.4352f,0f);
	}
	void HandleRestartGame(){
		dead = false;
		EntrySlow = false;
		rigid.gravityScale = 1;
		BounceIsPerfect = false;
		
		//restart begins from first trampoline - therefore set last bounce to 0
		LastVel = Vector3.zero;
		LastBounce=0f;
		
		//make sure powerups turned off (as the animator will reload)
		Wings = false;
		FallSlow = false;
		// Stops the powerup, sky and tap-warning coroutines so none of them finishes inside the
		// new run.
		StopAllCoroutines();
		PlayerTransform.position = new Vector3(2.4619f, 3.4352f, 0f);
		ResetAllTriggers();
		//triggers to put back to normal
		ThisAnimator.SetBool("Dead",false);
		ThisAnimator.SetTrigger("LoseWings");
		ThisAnimator.SetTrigger("SkyToNormal");
		falling = false;
		readybounce = false;
		rigid.velocity = Vector3.zero;
	}

	/// <summary>
	/// The first switch reads TrampolineSpawner.CurrentGameState as the state being left; the
	/// second sets up newstate.
	/// </summary>
	void HandleOnGameStateChanged(GameState newstate){
		//set player velocity to 0
		rigid.velocity = Vector3.zero;

		//initial stuff depending on what was went
		switch( TrampolineSpawner.CurrentGameState){
		case GameState.Trampolines:
			//bank the extra time
			TrampolineBankedTime = Time.time - TrampolineStartTime;
			break;
		case GameState.Flying:
			//start/stop animations
			CloudsObj.SetActive(false);
			PlayerTransform.position = new Vector3(2.5f,8f,0f);
			// Slow entry fall: TrampolinePhysics keeps gravity low until the next trampoline
			// contact clears EntrySlow.
			EntrySlow = true;
			rigid.gravityScale =1f;
			
			break;
		case GameState.Underwater:
			TapWarningObject.SetActive(false);
			WaterP.gameObject.SetActive(false);
			break;
		}


		switch( newstate){
		case GameState.Trampolines:
			//bring back the banked time
			TrampolineStartTime = Time.time - TrampolineBankedTime;
			break;
		case GameState.Flying:
			//start/stop animations
			CloudsObj.SetActive(true);
			// Adds the distance travelled on trampolines, measured from the start x of about 2.46,
			// before the player is moved.
			ScoreManager.Distance+= PlayerTransform.position.x-2.46f;
			rigid.gravityScale =1f;
			PlayerTransform.position = new Vector3(2.5f,23f,0f);
			rigid.rotation = 0f;
			//assign half trampoline speed (add this to average of 2 player velocity after bouncing trampoline)
			TrampolineHalfSpeed = TrampolineMoveLeft.Speed/2f;
			break;
		case GameState.Underwater:
			//turn on oxygen meter
			NumTaps = 0;
			rigid.gravityScale = 0;
			PlayerTransform.position += new Vector3(0f,100f,0f);
			rigid.rotation = 0f;
			UnderwaterSpeed = 0f;
			WaterP.gameObject.SetActive(true);
			break;
		}
	}

	void Update () {
		if(TrampolineSpawner.GameStarted && !dead){
			switch(TrampolineSpawner.CurrentGameState){
			case GameState.Trampolines:
				if(Input.GetMouseButtonDown(0)){
					TrampolineTapped();
				}
				break;
			case GameState.Flying:
				if(Input.GetMouseButtonDown(0)){
					FlyingTapped();
				}
				break;
			case GameState.Underwater:
				if(Input.GetMouseButtonDown(0)){
					StartPos = Input.mousePosition;
					NumTaps++;
					// The sixth and later taps show the warning once; DisableTapWarning hides it
					// and zeroes the count 5 s later.
					if(NumTaps>5 && !TapWarningObject.activeInHierarchy){
						EnableTapWarning();
					}
					
				}else if(Input.GetMouseButton(0)&&WaterP.Started){
					// While the button is held, the world-space distance moved since the last
					// frame becomes swipe speed, then StartPos moves on.
					UnderwaterSwipe(Camera.main.ScreenToWorldPoint(Input.mousePosition)-Camera.main.ScreenToWorldPoint(StartPos));
					//underwater accelerate
					StartPos = Input.mousePosition;
				}
				break;
			}

		}
		// Runs in every state, even when dead, so LastVel stays current.
		CheckForSounds();
	}

	void EnableTapWarning(){
		
		TapWarningObject.SetActive(true);
		StartCoroutine("DisableTapWarning");
	}
	IEnumerator DisableTapWarning (){
		yield return new WaitForSeconds(5f);
		NumTaps = 0;
		TapWarningObject.SetActive(false);
	}
	void UpdateTrampolineSpeed(){
		if(!dead && TrampolineSpawner.GameStarted && !Transitioning && !TutorialTrampolineController.StopMove){
			switch(TrampolineSpawner.CurrentGameState){
			case GameState.Trampolines:
				//constant movement
				TrampolineMoveLeft.Speed = -new Vector2(.05f+.3f*Mathf.Pow(Time.time-TrampolineStartTime,.8f),0f);
				if(rigid.position.y > 0){
					if(rigid.position.x > 5f){

						// Past x = 5 the scroll speeds up to pull the player back: at x = 6 the
						// speed is multiplied by 1.3.
						TrampolineMoveLeft.Speed*= 1+(rigid.position.x-5f)*.3f;

					}
				}

				break;
			case GameState.Flying:
				// The same growth as on trampolines, minus the half speed saved on entering
				// Flying.
				TrampolineMoveLeft.Speed = -new Vector2(.05f+.3f*Mathf.Pow(Time.time-TrampolineStartTime,.8f),0f)-TrampolineHalfSpeed;
				
				break;
			case GameState.Underwater:
				TrampolineMoveLeft.Speed = -new Vector2(UnderwaterSpeed,0f);
				break;
			}
		}else{
			// Scrolling stops when dead, not started, transitioning or paused by the tutorial.
			TrampolineMoveLeft.Speed = Vector2.zero;
		}
		
	}
	
	
	
	
	public void StartTimer(){
		WaterP.TimeStart();
	}
	void CheckForSounds(){

		switch(TrampolineSpawner.CurrentGameState){
		case GameState.Trampolines:
			// Below y 1.2, and while the animator's Dead flag is still false, one of four cries is
			// picked, each with chance 1/4, on every Update call.
			if (rigid.position.y < 1.2f  && !ThisAnimator.GetBool("Dead")) {
				//player is about to die
				if(Random.value>.5f){
					if(Random.value>.5f){
						SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.HighPriority + VoiceOverPlayer.Gulp);
					}else{
						SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.HighPriority + VoiceOverPlayer.Scream);
					}
				}else{
					if(Random.value>.5f){
						SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.HighPriority + VoiceOverPlayer.UhOh);
					}else{
						SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.HighPriority + VoiceOverPlayer.Whoops);
					}
				}
			}

			
			//player was at impact velocity pre bounce
			if(LastVel.y>0){
				// A voice plays at the top of an arc with 10% chance.
				if(rigid.velocity.y<0 && Random.value>.9f){
					if(BounceIsPerfect){
						SoundManager.DoPlaySound(SoundEvent.VO,VoiceOverPlayer.Woah);
					}else{
						if(Random.value>.5f){
							SoundManager.DoPlaySound(SoundEvent.VO,VoiceOverPlayer.Wahoo);
						}else{
							SoundManager.DoPlaySound(SoundEvent.VO,VoiceOverPlayer.Laugh);
						}
					}
				}
			}

			break;
		case GameState.Flying:
			//player was at impact velocity pre bounce
			if(LastVel.y>0){
				if(rigid.velocity.y<0 && Random.value>.9f){
					
					if(Random.value>.5f){
						SoundManager.DoPlaySound(SoundEvent.VO,VoiceOverPlayer.Wahoo);
					}else{
						SoundManager.DoPlaySound(SoundEvent.VO,VoiceOverPlayer.Laugh);
					}
					
				}
			}
			break;
		case GameState.Underwater:
			break;
		}
		// Must come after the checks above so they compare against the previous frame.
		LastVel = rigid.velocity;
	}

	void UnderwaterSwipe(Vector3 swipe){
		if(WaterP.HasOxygen()){
			// Swipes add 0.1 speed per world unit, but only while oxygen remains.
			UnderwaterSpeed+= .1f*swipe.magnitude;
		}
	}
	
	void FlyingTapped(){
		if(!Transitioning){
			Vector3 vel = rigid.velocity;
			// Each flap lands between 3 and 4 upward: falling at -5 gives -2, clamped to 3; rising
			// at 2 gives 5, clamped to 4.
			vel.y = Mathf.Clamp(vel.y+3f,3f,4f);
			rigid.velocity = vel;
		}
	}
	
	void TrampolineTapped(){
		Vector3 vel = rigid.velocity;
		
		if (Wings) { // WINGS ON
			//play wing flap animation
			ThisAnimator.SetTrigger("FlapWings");
			//add velocity
			SoundManager.DoPlaySound(SoundEvent.WingFlap, -1 );
			vel.y = Mathf.Clamp(vel.y + 3,3,4) ;
		}else if(Mathf.Abs(LastBounce-Time.time)<.075f){
			
			// A tap within 0.075 s after a trampoline contact makes a perfect bounce, adding 2 to
			// the bounce speed already set.
			vel.y += 2f;
			SoundManager.DoPlaySound(SoundEvent.PerfectBounce,-1);
			BounceIsPerfect =true;

		}else{
			
			// Otherwise remember the tap, so a trampoline contact within 0.075 s after it can
			// still be perfect.
			LastTap = Time.time;
		}
		
		rigid.velocity = vel;
	}
	
	void UpdateAnimationsTrampoline(){
		// The Dead animator bool follows height alone; CheckForSounds reads it to stop the cries.
		ThisAnimator.SetBool("Dead",rigid.position.y < 1.2f);

		//negative momentum - means falling
		if(falling){
		}else{
			// Once upward speed drops below 5 the fall animation starts; falling stays set until a
			// bounce clears it, so the trigger fires once per arc.
			if(rigid.velocity.y<5){
				falling = true;
				ThisAnimator.ResetTrigger("StartBounce");
				ThisAnimator.SetTrigger("StartFall");
				return;
			}
		}
		
		//positive momentum - means bouncing
		if(!FallSlow && !Wings && !readybounce){
			// Below y 3 the bounce animation is armed once per descent; readybounce clears again
			// above y 3.
			if(rigid.position.y<3f){
				ThisAnimator.ResetTrigger("StartFall");
				ThisAnimator.SetTrigger("StartBounce");
				readybounce=true;
				return;
			}
		}
		if(rigid.position.y>3f){
			readybounce = false;
		}
		
	}
	
	
	/// <summary>
	/// Order per step: scroll speed, then animation, then the state's physics.
	/// </summary>
	void FixedUpdate () {
		UpdateTrampolineSpeed();
		
		UpdateAnimationsTrampoline();

		switch(TrampolineSpawner.CurrentGameState){
		case GameState.Trampolines:
			TrampolinePhysics();
			//physics
			break;
		case GameState.Flying:
			break;
		case GameState.Underwater:
			UnderwaterPhysics();
			//physics plummet to the bottom - control how high/fast you go with swiping
			break;
		}

	}

	public void SetDesktopControls(bool set){
		DesktopControls = set;
	}

	void TrampolinePhysics(){
		if((TrampolineSpawner.GameStarted && !Transitioning) || TutorialTrampolineController.StopMove){
			
			//set player velocity as tilt
			
			Vector3 vel = rigid.velocity;
			
			// With slow fall or slow entry, gravity is 0.1 while falling and 0.8 while rising.
			if(FallSlow || EntrySlow){
				if(rigid.velocity.y<0){
					rigid.gravityScale = .1f;
				}else{
					rigid.gravityScale =.8f;
				}
			}
			// On mobile, tilt sets horizontal speed. Elsewhere it comes from the keyboard axis
			// (×5) or, with desktop controls, from the mouse offset from screen centre: the right
			// edge gives 10·0.5 = 5.
			vel.x = 10f*Input.acceleration.x;
			if(!Application.isMobilePlatform){
				if(!DesktopControls){
					vel.x = 5f*Input.GetAxis("Horizontal");
				}else{
					vel.x = 10f*((Input.mousePosition.x-.5f*Screen.width)/(Screen.width));
				}
			}
			rigid.velocity = vel;
			// Leans the sprite 5 degrees per unit of sideways speed.
			rigid.rotation = 5f*vel.x;
			
		}
	}
	
	void UnderwaterPhysics(){
		if(!Transitioning && WaterP.Started){
			//speed gives less oxygen depletion
			if(WaterP.HasOxygen()){
				// With oxygen, speed decays by e^(-dt/3), halving about every 2.1 s.
				UnderwaterSpeed*= Mathf.Exp(-Time.deltaTime/3f);
			}else if(UnderwaterSpeed>1f){
				// Without oxygen, speed halves about every 0.23 s until it is at most 1, then the
				// dive ends. ReturnFromUnderwater sets Transitioning, which stops further calls
				// while it stays set.
				UnderwaterSpeed*= Mathf.Exp(-3f*Time.deltaTime);
			}else{
				ReturnFromUnderwater();
			}
		}
	}

	/// <summary>
	/// Contacts are ignored when dead; while transitioning, only coins count.
	/// </summary>
	public void OnTriggerEnter2D (Collider2D coll) {
		
		if(!dead){
			if(!Transitioning){
				
				switch(coll.tag){
				case "Trampoline":
					//cancel slow green fall
					if(EntrySlow){
						EntrySlow = false;
						rigid.gravityScale = 1f;
						ExplosionObj.SetActive(true);
						ThisAnimator.ResetTrigger("GoToSky");
						ThisAnimator.ResetTrigger("LeaveSky");
						ThisAnimator.SetTrigger("SkyToNormal");// play entry on the anim
						SoundManager.DoPlaySound(SoundEvent.CloudParachute, 1);
						PlayerTransform.position+= Vector3.down*1f;
					}


					
					//fudge the height so they go to what we want - think about the arc
					Vector3 vel = rigid.velocity;
					// Every trampoline sets a fixed upward speed of 7.5 rather than reflecting the
					// fall, so bounce height is constant; a perfect bounce gives 9.5.
					vel.y = 7.5f;

					//did we time this properly?
					BounceIsPerfect = false;
					// True when the last tap was less than 0.075 s ago.
					if(LastTap-Time.time > -0.075f){
						vel.y += 2f;
						SoundManager.DoPlaySound(SoundEvent.PerfectBounce,-1);
						BounceIsPerfect =true;
					}else{
						
						// Recorded only for bounces that were not perfect, so TrampolineTapped can
						// still reward a late tap.
						LastBounce = Time.time;
					}
					rigid.velocity = vel;
					falling = false;
					SoundManager.DoPlaySound(SoundEvent.PlayerBounced, SoundManager.GetTrampolineSizeExtra(coll.transform.localScale.x));
					break;
				case "SkyTrampoline":
					//cancel slow green fall
					if(EntrySlow){
						EntrySlow = false;
						rigid.gravityScale = 1f;
						ExplosionObj.SetActive(true);
						ThisAnimator.ResetTrigger("GoToSky");
						ThisAnimator.ResetTrigger("LeaveSky");
						ThisAnimator.SetTrigger("SkyToNormal");// play entry on the anim
						PlayerTransform.position+= Vector3.down*1f;
						SoundManager.DoPlaySound(SoundEvent.CloudParachute, 1);
					}

					//fudge the height so they go to what we want - think about the arc
					vel = rigid.velocity;
					vel.y = 10f;
					// Subtracts the scroll speed from horizontal velocity so the launch offsets
					// the leftward scroll.
					vel.x-= TrampolineMoveLeft.Speed.x;
					rigid.velocity = vel;
					SoundManager.DoPlaySound(SoundEvent.PlayerBounced, SoundManager.GetTrampolineSizeExtra(3f));
					falling = false;
					// ChangeToSky turns gravity off, so the upward speed of 10 carries the player
					// to y 10, where CheckSkyLeave switches state.
					ChangeToSky();
					coll.GetComponent<Animator>().SetTrigger("Enter");
					
					
					break;
				case "WaterTrampoline":
					//cancel slow green fall
					if(EntrySlow){
						EntrySlow = false;
						rigid.gravityScale = 1f;

						ThisAnimator.ResetTrigger("GoToSky");
						ThisAnimator.ResetTrigger("LeaveSky");
						ThisAnimator.SetTrigger("SkyToNormal");// play entry on the anim
						SoundManager.DoPlaySound(SoundEvent.CloudParachute, 1);
					}
					

					SoundManager.DoPlaySound(SoundEvent.PlayerCannon, 2);
					ChangeToUnderwater();
					coll.GetComponent<Animator>().SetTrigger("Enter");
					break;
				case "Coin":
					//give points
					ScoreManager.DoScoreAdd(1);
					//tell it to delete
					coll.gameObject.GetComponent<CoinRandomSpin>().Collected();
					break;
				case "BonusCoin":
					//give points
					ScoreManager.DoScoreAdd(1);
					coll.gameObject.GetComponent<BonusCoin>().Collected();
					break;
				case "Floor":
					//Do lose sound
					SoundManager.DoPlaySound(SoundEvent.PlayerDeath,-1);
					// Dead blocks further input and contacts until HandleRestartGame clears it.
					dead = true;
					Vector3 deathpos = PlayerTransform.position;
					deathpos.y = 0f;
					deathpos.x+= .2f;
					DeathSplash.transform.position = deathpos;
					DeathSplash.SetActive(true);
					ScoreManager.DoPlayerDeath();
					AdvertManager.DoTriggerAd(AdEvent.FullScreen);
					if(FallSlow){
						//turn off green light
						StopCoroutine("DoFallPower");
						ThisAnimator.SetBool("LowGrav",false);
						FallSlow = false;
						rigid.gravityScale = 1f;
					}
					//player is at the floor - keep y velocity pointing down
					vel = rigid.velocity;
					// Forces y velocity downward so the floor contact never sends the player back
					// up.
					vel.y = -Mathf.Abs(vel.y);
					rigid.velocity = vel;
					break;
				case "Missile":
					// A missile sends the player from the sky back to the trampolines.
					ReturnFromSky();
				
					break;
				}
			}else{
				
				switch(coll.tag){
				case "Coin":
					//give points
					ScoreManager.DoScoreAdd(1);
					//tell it to delete
					coll.gameObject.GetComponent<CoinRandomSpin>().Collected();
					break;
				case "BonusCoin":
					//give points
					ScoreManager.DoScoreAdd(1);
					coll.gameObject.GetComponent<BonusCoin>().Collected();
					break;
				}

			}
		}
		
	}

	//coroutine stops when we fire
	public void DoWingPowerup(){
		// Stopping by name first restarts the timer, so a second pickup runs a full duration from
		// now.
		StopCoroutine("DoWings");
		StartCoroutine("DoWings");
	}
	public void DoFallPowerup(){
		StopCoroutine("DoFallPower");
		StartCoroutine("DoFallPower");
	}
	IEnumerator DoWings(){
		// Triggers fire only on the first gain, so a restart keeps the wings without replaying the
		// animation.
		if(!Wings){
			Wings = true;
			ThisAnimator.ResetTrigger("LoseWings");
			ThisAnimator.SetTrigger("GainWings");
		}
		ExplosionObj.SetActive(true);
		yield return new WaitForSeconds(PowerupManager.PowerupDuration);
		ThisAnimator.ResetTrigger("GainWings");
		ThisAnimator.SetTrigger("LoseWings");
		ExplosionObj.SetActive(true);
		Wings=false;
	}
	
	IEnumerator DoFallPower(){
		FallSlow = true;
		ThisAnimator.SetBool("LowGrav",true);
		//play boom, start animation
		ExplosionObj.SetActive(true);
		yield return new WaitForSeconds(PowerupManager.PowerupDuration);
		ExplosionObj.SetActive(true);
		//stop animation
		ThisAnimator.SetBool("LowGrav",false);
		FallSlow=false;
		rigid.gravityScale = 1f;
	}

	public void ChangeToSky(){
		ThisAnimator.ResetTrigger("LeaveSky");
		// Gravity goes to 0 and colliders go off; the player rises on its bounce speed until
		// CheckSkyLeave sees y 10.
		StartCoroutine("CheckSkyLeave");
		rigid.gravityScale = 0f;
		SetTransitioning(true);
	}

	IEnumerator CheckSkyLeave(){
		// Polls once per physics step.
		while(rigid.position.y<10f){
			yield return new WaitForFixedUpdate();
		}

		ReadyForSky();
	}

	public void ReturnFromSky(){
		
		SoundManager.DoPlaySound(SoundEvent.CloudCollision, -1);

		TrampSpawn.StopAirSpawns();

		ThisAnimator.ResetTrigger("GoToSky");
		ThisAnimator.ResetTrigger("SkyToNormal");
		ThisAnimator.SetTrigger("LeaveSky");
		CloudsObj.SetActive(false);
		// Low gravity lets the player drift slowly down from the sky.
		rigid.gravityScale = .1f;
		rigid.velocity = Vector2.zero;
		SetTransitioning(true);
		//check for player back on the ground
		StartCoroutine("CheckSkyReturn");
	}

	IEnumerator CheckSkyReturn(){
		yield return new WaitForSeconds(.2f);
		SoundManager.DoPlaySound(SoundEvent.CloudParachute, 0);
		// After 0.2 s, waits until the player has fallen to y 18 or below; entering Flying places
		// it at y 23.
		while(rigid.position.y>18f){
			yield return new WaitForFixedUpdate();
		}
		
		ReadyFromSky();
	}

	public void ChangeToUnderwater(){
		// ReadyForWater switches state 1.467 s later; in the meantime the player is lifted 100
		// units, stopped and held with gravity off.
		Invoke("ReadyForWater",1.467f);

		PlayerTransform.position += new Vector3(0f,100f,0f);
		rigid.velocity = Vector3.zero;
		rigid.gravityScale = 0;
		SetTransitioning(true);
	}

	

	//takeover effects
	public void ReturnFromUnderwater(){
		WaterP.TimeUp();
		SetTransitioning(true);
	}

	public void ReadyForSky(){
		ThisAnimator.SetTrigger("GoToSky");
		TrampSpawn.ChangeToFlying();
		SetTransitioning(false);
	}
	public void ReadyFromSky(){
		TrampSpawn.ChangeToTrampolines();
		SetTransitioning(false);
	}
	public void ReadyForWater(){
		TrampSpawn.ChangeToUnderWater();
		SetTransitioning(false);
	}
	/// <summary>
	/// Leaves Transitioning unchanged; FireAt clears it.
	/// </summary>
	public void ReadyFromWater(){
		TrampSpawn.ChangeToTrampolines();
	}



	/// <summary>
	/// While transitioning, every listed collider is off; clearing the flag turns all of them back
	/// on.
	/// </summary>
	void SetTransitioning(bool set){
		Transitioning = set;
		for(int i = 0;i<ToDisable.Length;i++){
			ToDisable[i].enabled = !set;
		}
	}

	public void FireAt(Vector3 position){
		SetTransitioning(false);
		// Clamps x to 1..100 and launches straight up at 10. Setting readybounce keeps
		// UpdateAnimationsTrampoline from firing StartBounce at once.
		position.x = Mathf.Clamp(position.x,1f,100f);
		PlayerTransform.position = position;
		rigid.velocity = new Vector2(0f,10f);
		ThisAnimator.ResetTrigger("StartFall");
		ThisAnimator.SetTrigger("Fired");
		falling = false;
		readybounce = true;
		rigid.gravityScale = 1f;
	}

	/// <summary>
	/// Clears pending triggers so transitions queued before a restart don't fire afterward.
	/// </summary>
	void ResetAllTriggers(){
		ThisAnimator.ResetTrigger("StartBounce");
		ThisAnimator.ResetTrigger("StartFall");
		ThisAnimator.ResetTrigger("StartFlying");
		ThisAnimator.ResetTrigger("GainWings");
		ThisAnimator.ResetTrigger("GoToSky");
		ThisAnimator.ResetTrigger("LeaveSky");
		ThisAnimator.ResetTrigger("SkyToNormal");
	}





}
