/*
 * Builds the game's two scenes in code: Register hands scene 0 and scene 1 to builder methods.
 * Scene 0 holds only a GoToScene object and scene 1 everything else. BuildGame creates the
 * managers first, then the camera, player, water prince, world, interface, sounds, spawner prefabs
 * and backgrounds, and wires each component's fields to the objects it needs. Small helpers each
 * add one kind of component and name placeholder art and audio after their object. The static
 * SoundMan is set at the start of BuildGame and read by Btn, Switch, Overlay and BuildSounds, so
 * none of them may run before it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the engine's scene files would hold, built in code: scene 0 loads the game, scene 1 is the
/// game with every object, prefab and field its scripts use. Art is placeholder names.
/// </summary>
public static class Scenes {

	/// <summary>
	/// PlayerBody sits on PlayerLayer and the powerup box on PowerupLayer; BuildGame lets the
	/// powerup layer collide with the player layer only.
	/// </summary>
	public const int PlayerLayer = 8;
	public const int PowerupLayer = 9;

	/// <summary>
	/// Holds the scene's one SoundManager; Btn reads it while wiring, and Switch's listener reads
	/// it again on every change.
	/// </summary>
	static SoundManager SoundMan;

	public static void Register()
	{
		// Maps scene indices to their builders; Program calls this before Host.LoadFirstScene.
		SceneManager.Register(0, BuildLoader);
		SceneManager.Register(1, BuildGame);
	}

	static void BuildLoader()
	{
		new GameObject("GoToScene", typeof(GoToScene));
	}

	/// <summary>
	/// The position is set after parenting and is local, so x and y are relative to parent, or are
	/// world coordinates when parent is null; z is always zero.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>
	/// Panels that start hidden are built with active false and can still be filled with children
	/// afterwards.
	/// </summary>
	static GameObject Ui(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The tag goes on the whole object, so the last Box on it decides its tag. oy moves the box
	/// up; trampolines use it to put theirs one unit above the pivot.
	/// </summary>
	static BoxCollider2D Box(GameObject go, string tag, float w, float h, float oy = 0f)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.offset = new Vector2(0f, oy);
		go.tag = tag;
		return box;
	}

	/// <summary>
	/// Bodies are kinematic unless asked otherwise; the player and the missile's animal are the
	/// only dynamic bodies built here.
	/// </summary>
	static Rigidbody2D Body(GameObject go, bool kinematic = true)
	{
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.isKinematic = kinematic;
		return body;
	}

	/// <summary>
	/// The placeholder sprite carries the object's name.
	/// </summary>
	static SpriteRenderer Art(GameObject go)
	{
		SpriteRenderer rend = go.AddComponent<SpriteRenderer>();
		rend.sprite = new Sprite(go.name);
		return rend;
	}

	/// <summary>
	/// Names count from 0: Sprites("Oxygen", 4) gives Oxygen0 to Oxygen3, and Clips below does the
	/// same for audio.
	/// </summary>
	static Sprite[] Sprites(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for(int i = 0; i < count; i++) {
			sprites[i] = new Sprite(name + i);
		}
		return sprites;
	}

	static AudioClip[] Clips(string name, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for(int i = 0; i < count; i++) {
			clips[i] = new AudioClip(name + i);
		}
		return clips;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text txt = Ui(name, parent).AddComponent<Text>();
		txt.text = text;
		return txt;
	}

	/// <summary>A button calls its action, then the click sound, as every button does.</summary>
	static Button Btn(string name, Transform parent, Action onClick, bool active = true)
	{
		Button butt = Ui(name, parent, active).AddComponent<Button>();
		butt.onClick.AddListener(onClick);
		// SoundMan.GUIClick is a method group, so this listener is bound to the SoundManager
		// current at this call, after the button's own action.
		butt.onClick.AddListener(SoundMan.GUIClick);
		return butt;
	}

	/// <summary>
	/// isOn is set before either listener is attached, so neither onChange nor the click sound is
	/// subscribed when the starting value is applied.
	/// </summary>
	static Toggle Switch(string name, Transform parent, bool on, Action<bool> onChange)
	{
		Toggle toggle = Ui(name, parent).AddComponent<Toggle>();
		toggle.isOn = on;
		toggle.onValueChanged.AddListener(onChange);
		toggle.onValueChanged.AddListener(v => SoundMan.GUIClick());
		return toggle;
	}

	/// <summary>
	/// The Image it swaps is added to the toggle's own object, and its two sprites are named after
	/// the toggle plus On or Off.
	/// </summary>
	static ToggleSprite Sprited(Toggle toggle)
	{
		ToggleSprite sprited = toggle.gameObject.AddComponent<ToggleSprite>();
		sprited.CheckToggle = toggle;
		sprited.ONSprite = new Sprite(toggle.name + "On");
		sprited.OFFSprite = new Sprite(toggle.name + "Off");
		sprited.ToChange = toggle.gameObject.AddComponent<Image>();
		return sprited;
	}

	/// <summary>
	/// Only the first clip is used; with none, clip stays unset.
	/// </summary>
	static AudioSource Source(string name, Transform parent, params AudioClip[] clip)
	{
		AudioSource src = Obj(name, parent).AddComponent<AudioSource>();
		if(clip.Length > 0) {
			src.clip = clip[0];
		}
		return src;
	}

	/// <summary>A sound player on its own object, with its source and numbered placeholder clips.</summary>
	static T Player<T>(string name, Transform parent, int clips) where T : SoundPlayer
	{
		// Source and clips share the player's object; a count of 0 gives an empty Clips array, as
		// the voice-over player gets.
		GameObject go = Obj(name, parent);
		T player = go.AddComponent<T>();
		player.Source = go.AddComponent<AudioSource>();
		player.Clips = Clips(name, clips);
		return player;
	}

	/// <summary>
	/// Adds at most one animation event; callers add more through AddEvent on the returned
	/// animator.
	/// </summary>
	static Animator Anim(GameObject go, string when = null, float seconds = 0f, string method = null)
	{
		Animator anim = go.AddComponent<Animator>();
		if(when != null) {
			anim.AddEvent(when, seconds, method);
		}
		return anim;
	}

	/// <summary>
	/// The bouncer gets its Text and an Animator on the same object.
	/// </summary>
	static TextBouncer Bouncer(string name, Transform parent)
	{
		Text txt = Label(name, parent);
		TextBouncer bouncer = txt.gameObject.AddComponent<TextBouncer>();
		bouncer.txt = txt;
		bouncer.ThisAnimator = Anim(txt.gameObject);
		return bouncer;
	}

	/// <summary>
	/// Each child gets its own art and sits 2 units further along x: with count 3, at 0, 2 and 4.
	/// </summary>
	static GameObject[] Children(string name, Transform parent, int count)
	{
		GameObject[] objs = new GameObject[count];
		for(int i = 0; i < count; i++) {
			objs[i] = Obj(name + i, parent, 2f * i, 0f);
			Art(objs[i]);
		}
		return objs;
	}

	static void BuildGame()
	{
		// Each of the 32 layers, the powerup layer itself included, is set to be ignored by it,
		// except PlayerLayer, where the flag is false.
		for(int i = 0; i < 32; i++) {
			Physics2D.IgnoreLayerCollision(PowerupLayer, i, i != PlayerLayer);
		}

		// SoundMan is created before any button, toggle or overlay, since their listeners read it.
		SoundMan = new GameObject("SoundManager").AddComponent<SoundManager>();
		// The managers exist from here on, but their fields are only filled once every object they
		// point to has been built.
		ScoreManager scoreMan = new GameObject("ScoreManager").AddComponent<ScoreManager>();
		PowerupManager powerupMan = new GameObject("PowerupManager").AddComponent<PowerupManager>();
		TutorialManager tutMan = new GameObject("TutorialManager").AddComponent<TutorialManager>();
		PBSoomla soomla = new GameObject("PBSoomla").AddComponent<PBSoomla>();
		new GameObject("DisableSWRVE", typeof(DisableSWRVE));

		// the camera and the player
		GameObject camObj = Obj("Main Camera", null, 5f, 2.8125f);
		camObj.tag = "MainCamera";
		camObj.AddComponent<Camera>();
		ScreenWidthFixed screenFix = camObj.AddComponent<ScreenWidthFixed>();
		// BestScoreObject is a child of the camera, and its ColorAnimator is given its sprite and
		// three colors.
		GameObject best = Obj("BestScoreObject", camObj.transform, 0f, 0f);
		ColorAnimator colorAnim = best.AddComponent<ColorAnimator>();
		colorAnim.sprite = Art(best);
		colorAnim.colors = new Color[] { new Color(1, 1, 1), new Color(1, 0.8f, 0.2f), new Color(1, 0.4f, 0.4f) };

		GameObject playerObj = Obj("Player", null, 2.4619f, 3.4352f);
		PlayerInput player = playerObj.AddComponent<PlayerInput>();
		player.rigid = Body(playerObj, false);
		player.ThisAnimator = Anim(playerObj);
		player.PlayerTransform = playerObj.transform;
		// The collider lives on a child on PlayerLayer tagged Player. The same collider is the one
		// entry in ToDisable, and CollisionToPlayerInput points back to the player through parent.
		GameObject playerBody = Obj("PlayerBody", playerObj.transform);
		playerBody.layer = PlayerLayer;
		player.ToDisable = new Collider2D[] { Box(playerBody, "Player", 0.5f, 0.6f) };
		playerBody.AddComponent<CollisionToPlayerInput>().parent = player;
		Art(playerBody);
		player.ExplosionObj = Obj("ExplosionObj", playerObj.transform);
		player.ExplosionObj.AddComponent<Explosion>();
		// Registers an event named enable at 0.5 s that calls Deactivate; the object starts
		// inactive.
		Anim(player.ExplosionObj, "enable", 0.5f, "Deactivate");
		player.ExplosionObj.SetActive(false);
		player.DeathSplash = Obj("DeathSplash", null);
		player.DeathSplash.AddComponent<Explosion>();
		Art(player.DeathSplash);
		player.DeathSplash.SetActive(false);
		// A 30-wide platform tagged Trampoline at y 20.3, built inactive.
		player.CloudsObj = Obj("CloudsObj", null, 5f, 20.3f);
		Box(player.CloudsObj, "Trampoline", 30f, 0.4f);
		player.CloudsObj.SetActive(false);

		// the underwater prince
		GameObject waterObj = Obj("WaterPrince", null, 2.5f, -18f);
		WaterPrince water = waterObj.AddComponent<WaterPrince>();
		// One animator gets three events: enable calls ReadyToStart, End calls ReturnAnimationOver
		// and Begin calls DoSwimSound.
		water.ThisAnimator = Anim(waterObj, "enable", 1f, "ReadyToStart");
		water.ThisAnimator.AddEvent("End", 1.5f, "ReturnAnimationOver");
		water.ThisAnimator.AddEvent("Begin", 0.5f, "DoSwimSound");
		// The water prince holds the player here, and the player is given the water prince further
		// down as WaterP.
		water.playeri = player;
		GameObject prince = Obj("Prince", waterObj.transform);
		water.PrinceAnimator = Anim(prince, "enable", 1.5f, "DoSwimSound");
		water.PlayerTrans = prince.transform;
		Box(prince, "Untagged", 0.6f, 0.6f);
		prince.AddComponent<WaterCoinCollision>().prince = water;
		prince.AddComponent<SwimSoundMaker>();
		GameObject horse = Obj("Horse", waterObj.transform);
		water.HorseAnimator = Anim(horse);
		water.HorseTrans = horse.transform;
		player.WaterP = water;

		// the world
		// its top at -1.5: a parachute landing drops the player one unit, even from the smallest bed (scale 0.325)
		GameObject floor = Obj("Floor", null, 5f, -2f);
		Box(floor, "Floor", 40f, 1f);
		// A 1-wide, 100-tall strip at x -4 tagged DestroyZone, left of the camera's x of 5.
		GameObject destroyZone = Obj("DestroyZone", null, -4f, 0f);
		Box(destroyZone, "DestroyZone", 1f, 100f);

		// Inactive at start, with a kinematic body, placed below the floor at (13, -17).
		GameObject oxygen = Obj("OxygenTank", null, 13f, -17f);
		OxygenBubble bubble = oxygen.AddComponent<OxygenBubble>();
		bubble.rigid = Body(oxygen);
		Box(oxygen, "Bubble", 0.6f, 0.6f);
		Art(oxygen);
		oxygen.SetActive(false);

		// the interface
		GameObject gui = Ui("GUI", null);
		GUISwitcher guiSwitch = gui.AddComponent<GUISwitcher>();
		// The ScreenWidthFixed later finds this object by its name with GameObject.Find, so the
		// name and this build order must stay.
		Ui("LoadScreen", gui.transform).AddComponent<Image>();
		GameObject inGame = Ui("InGame", gui.transform);
		guiSwitch.InGameObj = inGame;
		guiSwitch.ScoreText = Label("Score", inGame.transform, "0");
		guiSwitch.DistText = Label("Distance", inGame.transform, "Dist:0");
		guiSwitch.BestDistText = Label("BestDistance", inGame.transform);
		Btn("Pause", inGame.transform, guiSwitch.GUIPausePressed);
		Btn("Help", inGame.transform, tutMan.AskForTutorial);
		TextBouncer startText = Bouncer("StartText", inGame.transform);
		TextBouncer countText = Bouncer("CountText", inGame.transform);
		powerupMan.PowerupText = Label("PowerupText", inGame.transform);
		// TapToFlap and TapWarning start hidden, as do the clock and clock-hand images below.
		powerupMan.TapToFlapObject = Ui("TapToFlap", inGame.transform, false);
		GameObject counterObj = Ui("PowerupCounter", inGame.transform);
		PowerupCounter counter = counterObj.AddComponent<PowerupCounter>();
		counter.UIImage = counterObj.AddComponent<Image>();
		counter.child = Ui("Clock", counterObj.transform).AddComponent<Image>();
		counter.ClockHand = Ui("ClockHand", counterObj.transform).AddComponent<Image>();
		counter.child.enabled = false;
		counter.ClockHand.enabled = false;
		GameObject oxyObj = Ui("OxySwitcher", inGame.transform);
		OxySwitcher oxySwitch = oxyObj.AddComponent<OxySwitcher>();
		oxySwitch.img = oxyObj.AddComponent<Image>();
		// Four oxygen sprites; the same OxySwitcher is handed to the water prince.
		oxySwitch.Filled = Sprites("Oxygen", 4);
		water.OxySwitch = oxySwitch;
		player.TapWarningObject = Ui("TapWarning", inGame.transform, false);

		GameObject gameOver = Ui("GameOver", gui.transform);
		guiSwitch.GameOverObj = gameOver;
		GameObject distObj = Ui("DistanceCounter", gameOver.transform);
		ScoreCounter distCounter = distObj.AddComponent<ScoreCounter>();
		distCounter.ToSet = Label("DistanceCount", distObj.transform);
		distCounter.scoretext = "Distance: ";
		distCounter.Best = Label("BestCount", distObj.transform);
		GameObject stamp = Obj("BestStamp", distObj.transform);
		// The stamp's animator calls PlaySound 0.3 s into Best, and StampSound plays through an
		// AudioSource on the same object that holds the Stamp clip.
		distCounter.BestAnimation = Anim(stamp, "Best", 0.3f, "PlaySound");
		stamp.AddComponent<StampSound>().Source = stamp.AddComponent<AudioSource>();
		stamp.GetComponent<AudioSource>().clip = new AudioClip("Stamp");
		guiSwitch.DistText2 = distCounter;
		guiSwitch.BestDistText2 = distCounter.Best;
		GameObject levelObj = Ui("CoinLevelCounter", gameOver.transform);
		CoinLevelCounter levelCounter = levelObj.AddComponent<CoinLevelCounter>();
		levelCounter.ToSet = Label("CoinLevelCount", levelObj.transform);
		GameObject totalObj = Ui("CoinCounter", gameOver.transform);
		CoinCounter totalCounter = totalObj.AddComponent<CoinCounter>();
		totalCounter.ThisAnimator = Anim(totalObj);
		totalCounter.CoinTotalText = Label("CoinTotal", totalObj.transform);
		totalCounter.SecondText = Label("CoinWallet", totalObj.transform);
		// The level and total coin counters reference each other.
		totalCounter.CoinLevelCount = levelCounter;
		levelCounter.TotalCounter = totalCounter;
		guiSwitch.ScoreText2 = levelCounter;
		guiSwitch.TotalCoinCounter = totalCounter;
		// Calls Skip on all three game-over counters in one click, then plays the click sound like
		// every Btn.
		guiSwitch.SkipButton = Btn("Skip", gameOver.transform, () => {
			distCounter.Skip();
			levelCounter.Skip();
			totalCounter.Skip();
		});
		Btn("Restart", gameOver.transform, guiSwitch.GUIRestartGame);
		guiSwitch.TwitterButton = Btn("Twitter", gameOver.transform, soomla.GUIShareTwitter);
		guiSwitch.FaceButton = Btn("Facebook", gameOver.transform, soomla.GUIShareFacebook);
		// The two remove-ads button objects are kept so they can be handed to soomla as
		// DisableAdsButon.
		GameObject removeAds = Btn("RemoveAds", gameOver.transform, soomla.GUIBuyRemoveAds).gameObject;
		GameObject removeAdsCoins = Btn("RemoveAdsCoins", gameOver.transform, soomla.GUIBuyRemoveAdsCoins).gameObject;
		Btn("Restore", gameOver.transform, soomla.GUIRefreshPurchases);
		Btn("Screenshot", gameOver.transform, guiSwitch.GUITakeScreenShot);
		Btn("MoreGames", gameOver.transform, () => guiSwitch.GUIOpenUrl("http://games.example/more"));
		soomla.AdsPriceText = Label("AdsPrice", gameOver.transform);
		// The game-over panel is hidden only after all its children are built.
		gameOver.SetActive(false);

		guiSwitch.PausedText = new GameObject[] { Label("Paused", gui.transform, "Paused").gameObject };
		guiSwitch.PausedText[0].SetActive(false);
		// QuitObject starts hidden; QuitNo only hides it again.
		GameObject quit = Ui("QuitObject", gui.transform, false);
		guiSwitch.QuitObject = quit;
		Btn("QuitYes", quit.transform, guiSwitch.GUIDoQuit);
		Btn("QuitNo", quit.transform, () => quit.SetActive(false));
		GameObject rate = Ui("RateButton", gui.transform, false);
		guiSwitch.RateButton = rate;
		// Both rate buttons hide the rate panel before calling into soomla.
		Btn("Rate", rate.transform, () => {
			rate.SetActive(false);
			soomla.GUIRateApp();
		});
		Btn("NeverRate", rate.transform, () => {
			rate.SetActive(false);
			soomla.NeverRate();
		});
		// Music and SFX start on and get sprite toggles; DesktopControls starts off and has none.
		Toggle music = Switch("Music", gui.transform, true, SoundMan.GUIMuteMusic);
		Toggle sfx = Switch("SFX", gui.transform, true, SoundMan.GUIMuteSFX);
		Switch("DesktopControls", gui.transform, false, player.SetDesktopControls);
		SoundMan.MusicToggles = new ToggleSprite[] { Sprited(music) };
		SoundMan.SFXToggles = new ToggleSprite[] { Sprited(sfx) };
		guiSwitch.TutMan = tutMan;
		guiSwitch.SoundMan = SoundMan;

		// the managers' fields
		scoreMan.SoomlaInterface = soomla;
		scoreMan.PlayerTransform = playerObj.transform;
		scoreMan.GUISwitch = guiSwitch;
		powerupMan.InputPowerup = player;
		// Each overlay is a prefab whose animator calls the named sound method.
		tutMan.TiltObject = Overlay("Tilt", "PlayTapSound");
		tutMan.PerfectObject = Overlay("Perfect", "PlayTapSound");
		tutMan.UnderwaterObject = Overlay("Underwater", "PlaySwipeSound");
		tutMan.FlyingObject = Overlay("Flying", "PlayTapSound");
		tutMan.InGameParent = inGame.transform;
		tutMan.GuiSwitch = guiSwitch;
		// Both GuiSwitch and GUISwitch are set, to the same object.
		soomla.GuiSwitch = guiSwitch;
		soomla.GUISwitch = guiSwitch;
		soomla.ScoreMan = scoreMan;
		soomla.DisableAdsButon = new GameObject[] { removeAds, removeAdsCoins };
		soomla.AdsObject = new GameObject("Ads");
		soomla.AdsObject.AddComponent<AdvertManager>();
		soomla.UploadImage = new Texture2D();

		// Needs SoundMan and the powerup manager already made.
		BuildSounds(powerupMan);

		// the spawner and its prefabs
		TrampolineSpawner spawner = new GameObject("TrampolineSpawner").AddComponent<TrampolineSpawner>();
		spawner.StartText = startText;
		spawner.CountText = countText;
		spawner.ScoreMan = scoreMan;
		spawner.PlayerTransform = playerObj.transform;
		spawner.BestScoreObject = best;
		spawner.OxygenTank = oxygen;
		// Each prefab builder returns what Host.MakePrefab returns, not the object it built.
		spawner.TrampolinePrefab = TrampolinePrefab();
		spawner.BonusTrampolinePrefab = BonusTrampolinePrefab();
		spawner.CoinBasicPrefab = CoinPrefab();
		spawner.CoinPowerupLine = CoinLinePrefab();
		spawner.PowerupBox = PowerupPrefab();
		spawner.SkyTrampolinePrefab = WorldTrampolinePrefab<SkyTrampoline>("SkyTrampoline", "SKY");
		spawner.WaterTrampolinePrefab = WorldTrampolinePrefab<WaterTrampoline>("WaterTrampoline", "WATER");
		spawner.MissilePrefab = MissilePrefab();
		spawner.TutorialTrampolinePrefab = TutorialPrefab();
		player.TrampSpawn = spawner;
		powerupMan.TrampolinePowerup = spawner;

		screenFix.PlayerI = player;
		screenFix.Spawner = spawner;
		// Looks up the LoadScreen built earlier under GUI by its name.
		screenFix.LoadScreen = GameObject.Find("LoadScreen");
		screenFix.PlayerCannon = CannonPrefab();
		// The backgrounds are returned as live scene objects, not prefabs, unlike the cannon.
		screenFix.BG_Land = LandBackground();
		screenFix.BG_Air = AirBackground();
		screenFix.BG_Water = WaterBackground();
	}

	/// <summary>A tutorial overlay: its button resumes play, and its clip plays a tap or swipe sound.</summary>
	static GameObject Overlay(string name, string sound)
	{
		// The overlay has no parent, and its button gets only the click sound; TutorialResumer
		// holds the button.
		GameObject overlay = new GameObject(name, typeof(RectTransform));
		TutorialResumer resumer = overlay.AddComponent<TutorialResumer>();
		resumer.butt = overlay.AddComponent<Button>();
		resumer.butt.onClick.AddListener(SoundMan.GUIClick);
		Animator anim = Anim(overlay, "enable", 0.5f, sound);
		// Unscaled time keeps the 0.5 s sound event running while the time scale is zero.
		anim.updateMode = AnimatorUpdateMode.UnscaledTime;
		return Host.MakePrefab(overlay);
	}

	static void BuildSounds(PowerupManager powerupMan)
	{
		// Every sound player becomes a child of the SoundManager object.
		Transform parent = SoundMan.transform;
		SoundMan.PowerupMan = powerupMan;

		// BGM gets four clips of its own and a separate source object for each loop and theme.
		BGMPlayer bgm = Player<BGMPlayer>("BGM", parent, 4);
		bgm.MainLoop = Source("MainLoop", bgm.transform, new AudioClip("MainTheme", 30f));
		bgm.WaterLoop = Source("WaterLoop", bgm.transform, new AudioClip("Bubbling", 10f));
		bgm.PlaneLoop = Source("PlaneLoop", bgm.transform, new AudioClip("Propeller", 10f));
		bgm.WindLoop = Source("WindLoop", bgm.transform, new AudioClip("Wind", 10f));
		bgm.CloudMusicSource = Source("CloudMusic", bgm.transform, new AudioClip("SkyTheme", 30f));
		bgm.GameOverMusicSource = Source("GameOverMusic", bgm.transform, new AudioClip("GameOverTheme", 10f));
		bgm.WaterMusicSource = Source("WaterMusic", bgm.transform, new AudioClip("WaterTheme", 30f));
		bgm.TutorialMusicSource = Source("TutorialMusic", bgm.transform, new AudioClip("TutorialTheme", 30f));
		SoundMan.BGMSource = bgm;

		PlayerBouncedSound bounced = Player<PlayerBouncedSound>("PlayerBounced", parent, 7);
		bounced.SurfaceGrassClips = Clips("Grass", 2);
		bounced.SurfaceSource = Source("Surface", bounced.transform);
		bounced.HorseClips = Clips("Neigh", 2);
		bounced.HorseSource = Source("HorseNeigh", bounced.transform);
		SoundMan.PlayerBouncedSource = bounced;

		CoinCollectedSound coins = Player<CoinCollectedSound>("CoinCollected", parent, 5);
		// Coin and animal sounds each get three extra sources besides the player's own.
		coins.AudioSources = new AudioSource[] { Source("Coin1", coins.transform), Source("Coin2", coins.transform), Source("Coin3", coins.transform) };
		SoundMan.CoinCollectedSource = coins;

		DeathSound death = Player<DeathSound>("PlayerDeath", parent, 1);
		death.DeathClip = new AudioClip("Thud");
		death.DeathSource = Source("DeathThud", death.transform);
		SoundMan.PlayerDeathSource = death;

		VoiceOverPlayer vo = Player<VoiceOverPlayer>("VoiceOver", parent, 0);
		vo.GulpClips = Clips("Gulp", 2);
		vo.LaughClips = Clips("Laugh", 2);
		vo.WaterLaughClips = Clips("WaterLaugh", 2);
		vo.OhNoClips = Clips("OhNo", 2);
		vo.ScreamClips = Clips("Scream", 2);
		vo.UhOhClips = Clips("UhOh", 2);
		vo.WahooClips = Clips("Wahoo", 2);
		vo.WaterWahooClips = Clips("WaterWahoo", 2);
		vo.WoahClips = Clips("Woah", 2);
		vo.YeahClips = Clips("Yeah", 2);
		vo.WaterYeahClips = Clips("WaterYeah", 2);
		vo.WhoopsClips = Clips("Whoops", 2);
		vo.WaterHorseClips = Clips("WaterHorse", 2);
		vo.DrowningClips = Clips("Drowning", 2);
		SoundMan.VOSource = vo;

		MultiSourcePlayer animals = Player<MultiSourcePlayer>("AnimalSound", parent, 13);
		animals.AudioSources = new AudioSource[] { Source("Animal1", animals.transform), Source("Animal2", animals.transform), Source("Animal3", animals.transform) };
		SoundMan.AnimalSoundSource = animals;

		SoundMan.PauseSource = Player<PauseSound>("Pause", parent, 2);
		SoundMan.PowerupCountDownSource = Player<PowerupCountDown>("PowerupCountDown", parent, 1);
		SoundMan.CoinLoopSource = Player<CoinLoopPlayer>("CoinLoop", parent, 1);
		SoundMan.DistLoopSource = Player<CoinLoopPlayer>("DistanceLoop", parent, 1);
		SoundMan.CloudParachuteSource = Player<ParachuteSound>("CloudParachute", parent, 2);
		SoundMan.SwimSoundSource = Player<DrowningSound>("SwimSound", parent, 2);
		SoundMan.PowerupCollectedSource = Player<SoundPlayer>("PowerupCollected", parent, 2);
		SoundMan.HundredMetersSource = Player<SoundPlayer>("HundredMeters", parent, 1);
		SoundMan.RestartSource = Player<SoundPlayer>("Restart", parent, 1);
		SoundMan.GameStartedSource = Player<SoundPlayer>("GameStarted", parent, 1);
		SoundMan.PerfectBounceSource = Player<SoundPlayer>("PerfectBounce", parent, 2);
		SoundMan.WingFlapSource = Player<SoundPlayer>("WingFlap", parent, 2);
		SoundMan.BadBounceSource = Player<SoundPlayer>("BadBounce", parent, 1);
		SoundMan.PlayerCannonSource = Player<SoundPlayer>("PlayerCannon", parent, 3);
		SoundMan.MissileWarningSource = Player<SoundPlayer>("MissileWarning", parent, 1);
		SoundMan.MissileFireSource = Player<SoundPlayer>("MissileFire", parent, 1);
		SoundMan.CloudCollisionSource = Player<SoundPlayer>("CloudCollision", parent, 1);
		SoundMan.OxygenPickupSource = Player<SoundPlayer>("OxygenPickup", parent, 1);
		SoundMan.TutorialSoundSource = Player<SoundPlayer>("TutorialSound", parent, 3);
		SoundMan.CloudCollisionStop = Source("CloudWhoosh", parent, new AudioClip("Whoosh"));
		SoundMan.GUIClickSound = Source("GUIClick", parent, new AudioClip("Click"));
		// IgnoreSoundPause is given four sources: the pause sound, the GUI click, the tutorial
		// music and the tutorial sound.
		parent.gameObject.AddComponent<IgnoreSoundPause>().src = new AudioSource[] { SoundMan.PauseSource.Source, SoundMan.GUIClickSound, bgm.TutorialMusicSource, SoundMan.TutorialSoundSource.Source };
	}

	static GameObject TrampolinePrefab()
	{
		GameObject tramp = Obj("Trampoline", null);
		TrampolineMoveLeft move = tramp.AddComponent<TrampolineMoveLeft>();
		move.rigid = Body(tramp);
		move.anim = Anim(tramp);
		// The trampoline's 2 by 0.3 box sits one unit above its pivot, inside a wider 2.5 by 2
		// Checker box tagged TrampolineChecker on a child.
		Box(tramp, "Trampoline", 2f, 0.3f, 1f);
		Art(tramp);
		Box(Obj("Checker", tramp.transform), "TrampolineChecker", 2.5f, 2f, 1f);
		return Host.MakePrefab(tramp);
	}

	static GameObject BonusTrampolinePrefab()
	{
		GameObject tramp = Obj("BonusTrampoline", null);
		tramp.AddComponent<BonusTrampoline>();
		Body(tramp);
		Anim(tramp);
		Box(tramp, "Trampoline", 2f, 0.3f, 1f);
		// The bonus trampoline has the same box as a normal one, but its art is disabled.
		Art(tramp).enabled = false;
		return Host.MakePrefab(tramp);
	}

	static GameObject CoinPrefab()
	{
		GameObject coin = Obj("Coin", null);
		CoinRandomSpin spin = coin.AddComponent<CoinRandomSpin>();
		spin.ThisAnimator = Anim(coin);
		spin.SRend = Art(coin);
		spin.coll = Box(coin, "Coin", 0.4f, 0.4f);
		spin.rigid = Body(coin);
		GameObject sparkle = Obj("CoinSparkler", coin.transform);
		spin.Sparkle = sparkle.AddComponent<CoinSparkler>();
		spin.Sparkle.PossibleSprites = Sprites("Sparkle", 3);
		Anim(sparkle, "Sparkle", 0.2f, "GetNewSprite");
		Art(sparkle);
		return Host.MakePrefab(coin);
	}

	static GameObject CoinLinePrefab()
	{
		GameObject line = Obj("CoinPowerupLine", null);
		line.AddComponent<CoinBonus>().rigid = Body(line);
		for(int i = 0; i < 5; i++) {
			// Five coins are stacked at y offsets 0.55 * (i - 2): -1.1, -0.55, 0, 0.55 and 1.1,
			// centred on the line's pivot.
			GameObject coinObj = Obj("BonusCoin", line.transform, 0f, 0.55f * (i - 2));
			BonusCoin coin = coinObj.AddComponent<BonusCoin>();
			coin.SRend = Art(coinObj);
			coin.coll = Box(coinObj, "BonusCoin", 0.4f, 0.4f);
		}
		return Host.MakePrefab(line);
	}

	static GameObject PowerupPrefab()
	{
		GameObject box = Obj("PowerupBox", null);
		// On PowerupLayer, so by the rule set in BuildGame it collides with the player layer only.
		box.layer = PowerupLayer;
		box.AddComponent<PowerupCol>();
		Body(box);
		Box(box, "Untagged", 0.8f, 0.8f);
		Art(box);
		return Host.MakePrefab(box);
	}

	static GameObject WorldTrampolinePrefab<T>(string name, string hintKey) where T : MonoBehaviour
	{
		GameObject tramp = Obj(name, null);
		tramp.AddComponent<T>();
		Body(tramp);
		Anim(tramp);
		// The box is tagged with the prefab's own name, SkyTrampoline or WaterTrampoline; the hint
		// two units above carries the key.
		Box(tramp, name, 2f, 0.3f, 1f);
		Art(tramp);
		GameObject hint = Obj(name + "Hint", tramp.transform, 0f, 2f);
		hint.AddComponent<WorldBounceTutorial>().key = hintKey;
		Art(hint);
		return Host.MakePrefab(tramp);
	}

	static GameObject MissilePrefab()
	{
		GameObject missile = Obj("Missile", null);
		DangerMissileController danger = missile.AddComponent<DangerMissileController>();
		GameObject warning = Obj("Warning", missile.transform);
		danger.WarningObject = warning.transform;
		danger.WarningAnimator = Anim(warning);
		Art(warning);
		GameObject animal = Obj("Animal", missile.transform);
		// The animal has a dynamic body with gravity off and starts inactive, while the warning
		// child stays active.
		MissileMovement move = animal.AddComponent<MissileMovement>();
		move.rigid = Body(animal, false);
		move.rigid.gravityScale = 0f;
		move.ThisAnimator = Anim(animal);
		move.trans = animal.transform;
		Box(animal, "Missile", 0.6f, 0.5f);
		Art(animal);
		animal.SetActive(false);
		danger.Missile = move;
		return Host.MakePrefab(missile);
	}

	static GameObject CannonPrefab()
	{
		GameObject cannon = Obj("PlayerCannon", null);
		cannon.AddComponent<PlayerCannonFire>();
		Body(cannon);
		// Its animator calls Fire 0.5 s into the Fire event.
		Anim(cannon, "Fire", 0.5f, "Fire");
		Box(cannon, "Untagged", 1.5f, 1f, 0.5f);
		Art(cannon);
		return Host.MakePrefab(cannon);
	}

	/// <summary>Bounce training: three trampolines, hit in the order 0, 1, 2, 1, 0.</summary>
	static GameObject TutorialPrefab()
	{
		GameObject root = Obj("TutorialTrampoline", null);
		TutorialTrampolineController control = root.AddComponent<TutorialTrampolineController>();
		// Entries in TrampolineToHit are indices into Trampolines, matching each trampoline's Id.
		control.TrampolineToHit = new int[] { 0, 1, 2, 1, 0 };
		control.Trampolines = new TutorialTrampoline[3];
		for(int i = 0; i < 3; i++) {
			// x = 0.2126 + 2.3 * i gives 0.2126, 2.5126 and 4.8126: 2-wide trampolines with 0.3
			// gaps between them.
			GameObject trampObj = Obj("Tutorial" + i, root.transform, 0.2126f + 2.3f * i, 0f);
			TutorialTrampoline tramp = trampObj.AddComponent<TutorialTrampoline>();
			tramp.rigid = Body(trampObj);
			tramp.anim = Anim(trampObj);
			tramp.TutControl = control;
			tramp.Id = i;
			Box(trampObj, "Trampoline", 2f, 0.3f, 1f);
			Art(trampObj);
			// Both arrows sit two units above and start hidden.
			tramp.Arrow = Obj("Arrow", trampObj.transform, 0f, 2f);
			tramp.Arrow2 = Obj("Arrow2", trampObj.transform, 0f, 2f);
			Art(tramp.Arrow);
			Art(tramp.Arrow2);
			tramp.Arrow.SetActive(false);
			tramp.Arrow2.SetActive(false);
			control.Trampolines[i] = tramp;
		}
		return Host.MakePrefab(root);
	}

	static GameObject LandBackground()
	{
		GameObject land = Obj("BG_Land", null);
		// Speeds are 0.1, 0.3 and 0.6 for the far layer, the hills and the decor, each with a
		// loopdist of 20.
		BGMove far = Obj("LandFar", land.transform, 0f, 2f).AddComponent<BGMove>();
		far.Speed = 0.1f;
		far.loopdist = 20f;
		Art(far.gameObject);
		LandBGMove hills = Obj("LandHills", land.transform, 0f, 1f).AddComponent<LandBGMove>();
		hills.Speed = 0.3f;
		hills.loopdist = 20f;
		Art(hills.gameObject);
		LandBGMoveRandomObj decor = Obj("LandDecor", land.transform).AddComponent<LandBGMoveRandomObj>();
		decor.Speed = 0.6f;
		decor.loopdist = 20f;
		decor.Group0_loop = Children("Field", decor.transform, 2);
		decor.Group1 = Children("Barn", decor.transform, 2);
		decor.Group2 = Children("Fence", decor.transform, 2);
		decor.Group3 = Children("Windmill", decor.transform, 2);
		decor.GroupCow = Children("Cow", decor.transform, 1);
		// The one cow gets a CowTailRandom driven by an Animator on the same object.
		decor.GroupCow[0].AddComponent<CowTailRandom>().ThisAnimator = Anim(decor.GroupCow[0]);
		decor.CloudGroup = Children("Cloud", decor.transform, 3);

		TreeController trees = Obj("Trees", land.transform).AddComponent<TreeController>();
		// Four trees, each with three possible sprites, three branches per side, a kinematic body
		// and a 3-tall box raised 1.5.
		trees.AvailableTrees = new TreeRandom[4];
		for(int i = 0; i < trees.AvailableTrees.Length; i++) {
			GameObject treeObj = Obj("Tree" + i, trees.transform);
			TreeRandom tree = treeObj.AddComponent<TreeRandom>();
			tree.SRend = Art(treeObj);
			tree.PossibleTrees = Sprites("Tree", 3);
			tree.LeftBranches = Children("LeftBranch", treeObj.transform, 3);
			tree.RightBranches = Children("RightBranch", treeObj.transform, 3);
			tree.rigid = Body(treeObj);
			Box(treeObj, "Untagged", 1f, 3f, 1.5f);
			trees.AvailableTrees[i] = tree;
		}
		GameObject sign = Obj("Signpost", land.transform, 8f, 0.5f);
		sign.AddComponent<DelayThenMove>();
		Body(sign);
		Art(sign);
		return land;
	}

	static GameObject AirBackground()
	{
		// The air layer sits at y 20; WaterBackground puts its layer at y -20.
		GameObject air = Obj("BG_Air", null, 0f, 20f);
		AirBG flyers = Obj("AirFlyers", air.transform).AddComponent<AirBG>();
		flyers.Speed = 0.5f;
		flyers.loopdist = 30f;
		GameObject flyer = Obj("Flyer", null);
		Anim(flyer);
		flyer.AddComponent<AirObjAI>();
		Art(flyer);
		flyers.AirPrefabs = new GameObject[] { Host.MakePrefab(flyer) };
		AirBG2 birds = Obj("AirBirds", air.transform).AddComponent<AirBG2>();
		birds.Speed = 0.3f;
		birds.loopdist = 30f;
		birds.AirPrefabs = new GameObject[] { BirdPrefab("Bird"), BirdPrefab("Bird2") };
		return air;
	}

	static GameObject BirdPrefab(string name)
	{
		GameObject bird = Obj(name, null);
		bird.AddComponent<AirObjBird>();
		Art(bird);
		return Host.MakePrefab(bird);
	}

	static GameObject WaterBackground()
	{
		GameObject water = Obj("BG_Water", null, 0f, -20f);
		FishBG fish = Obj("Fish", water.transform).AddComponent<FishBG>();
		fish.Speed = 0.5f;
		fish.loopdist = 30f;
		fish.FishPrefabs = new GameObject[3];
		for(int i = 0; i < 3; i++) {
			GameObject fishObj = Obj("Fish" + i, null);
			// Fish 0 and 1 vary their speed; fish 2 does not.
			fishObj.AddComponent<FishAI>().VarySpeed = i != 2;
			Art(fishObj);
			fish.FishPrefabs[i] = Host.MakePrefab(fishObj);
		}
		WaterBGRand decor = Obj("WaterDecor", water.transform).AddComponent<WaterBGRand>();
		decor.Speed = 0.7f;
		decor.loopdist = 20f;
		decor.ChildObjects = Children("Seaweed", decor.transform, 3);
		GameObject bubbles = Obj("Bubbles", water.transform);
		// The bubbles' particle system is added on the same object as its sorting component.
		bubbles.AddComponent<ParticleSystemSorting>().partic = bubbles.AddComponent<ParticleSystem>();
		return water;
	}
}
