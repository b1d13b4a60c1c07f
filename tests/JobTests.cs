/*
 * Runs the game end to end through Launch, with one fact per player action. Each test makes its
 * own game with new Launch, Launch.Dead or Again, then moves time with Run, RunUntil, Frame or
 * Play, while Input, Tap and Click act for the player. Checks read three kinds of result: the
 * lines the engine stubs print (show, hide, text, sound, store, ad, post), static game state such
 * as ScoreManager, TrampolineSpawner and TrampolineMoveLeft, and the prefs file, whose lines read
 * name:type=value. A mark taken from game.Mark before an action is passed to Saw or Since right
 * after it, so each check is tied to that action.
 */
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing a player does, in the order of a play.</summary>
public class JobTests
{
	[Fact]
	public void LaunchLoadsTheGameAndIsReady()
	{
		var game = new Launch(Launch.Trained);
		Assert.True(game.Saw("hide LoadScreen"));
		Assert.Equal(1f, Launch.Player.GetComponent<Rigidbody2D>().gravityScale);
		// The same start position is checked after a frozen second and after a restart further
		// down, so a change to the spawn point touches all three checks.
		Assert.Equal(new Vector3(2.4619f, 3.4352f, 0f), Launch.Player.transform.position);
	}

	[Fact]
	public void BounceTrainingIsHitInOrderAndSaved()
	{
		// With no prefs argument the tutorial runs, and clicking Tilt dismisses its first overlay
		// and begins Bounce Training.
		var game = new Launch();
		game.Click("Tilt");
		Assert.True(game.Saw("text StartText: Bounce Training"));
		var control = GameObject.Find("TutorialTrampoline(Clone)").GetComponent<TutorialTrampolineController>();
		// The test steers toward the trampoline that TrampolineToHit names for each stage, so the
		// order of hits follows that array.
		for (int stage = 0; stage < control.TrampolineToHit.Length; stage++)
		{
			Transform target = control.Trampolines[control.TrampolineToHit[stage]].transform;
			game.RunUntil(() =>
			{
				// The axis is three times the horizontal gap, clamped: 0.2 units off gives 0.6,
				// and a third of a unit or more gives full tilt. The lambda runs inside RunUntil
				// before the loop moves on, so it reads the current stage.
				Input.SetAxis(Mathf.Clamp((target.position.x - Launch.Player.transform.position.x) * 3f, -1f, 1f));
				// A stage ends when CountText reads the next count, e.g. "2 <I>I</I> 5" after the
				// second hit, within six seconds.
				return game.Saw("text CountText: " + (stage + 1) + " <I>I</I> 5");
			}, 6f);
		}
		Assert.True(game.Saw("text StartText: Awesome!"));
		// The finished tutorial is written to the prefs file as TUT_STARTGAME with value 1.
		Assert.Contains("TUT_STARTGAME:int=1", File.ReadAllLines(game.Prefs));
		game.RunUntil(() => TrampolineSpawner.GameStarted, 1f);
	}

	[Fact]
	public void TutorialOverlaysFreezePlayUntilTheirButton()
	{
		// Without trained prefs, the Tilt overlay shows and time scale stays 0 until its button is
		// clicked.
		var game = new Launch();
		Assert.True(game.Saw("show Tilt(Clone)"));
		Assert.Equal(0f, Time.timeScale);
		// A full second run at time scale 0 must leave the player exactly at the start position.
		game.Run(1f);
		Assert.Equal(new Vector3(2.4619f, 3.4352f, 0f), Launch.Player.transform.position);
		Assert.Contains(Host.Lines, l => l.EndsWith("sound TutorialMusic: TutorialTheme"));
		Assert.Contains(Host.Lines, l => l.EndsWith("sound TutorialSound: TutorialSound0"));
		game.Click("Tilt");
		Assert.Equal(1f, Time.timeScale);
		game.Run(0.1f);
		Assert.True(game.Saw("hide Tilt(Clone)"));

		// The mark taken before Help separates this show of Tilt(Clone) from the one printed at
		// launch.
		int mark = game.Mark;
		game.Click("Help");
		Assert.True(game.Saw("show Tilt(Clone)", mark));
		Assert.Equal(0f, Time.timeScale);

		// A relaunch by Again must open on the Perfect overlay and not Tilt, so what it carries
		// over records the step already passed.
		game = game.Again();
		Assert.True(game.Saw("show Perfect(Clone)"));
		Assert.False(game.Saw("show Tilt(Clone)"));
	}

	[Fact]
	public void RunScrollsSpawnsCountsAndSteers()
	{
		var game = new Launch(Launch.Trained);
		// Speed is 0 before Start and negative half a second after it, and by distance 3 it must
		// be lower still, so the scroll speeds up as the run goes on.
		Assert.Equal(0f, TrampolineMoveLeft.Speed.x);
		game.Start();
		game.Run(0.5f);
		float early = TrampolineMoveLeft.Speed.x;
		float x = Launch.Player.transform.position.x;
		// Full right tilt for 0.4 s must carry the player more than 1.5 units, an average above
		// 3.75 units per second.
		Input.SetAxis(1f);
		game.Run(0.4f);
		Input.SetAxis(0f);
		Assert.True(Launch.Player.transform.position.x > x + 1.5f);
		game.RunUntil(() => game.Saw("text Distance: Dist:3"), 5f);
		Assert.True(TrampolineMoveLeft.Speed.x < early && early < 0f);

		int mark = game.Mark;
		// Tapping just after a bounce sound, then one frame, must give PerfectBounce and an upward
		// velocity above 9.
		game.RunUntil(() => game.Saw("sound PlayerBounced", mark), 3f);
		game.Tap();
		game.Frame();
		Assert.True(game.Saw("sound PerfectBounce", mark));
		Assert.True(Launch.Player.GetComponent<Rigidbody2D>().velocity.y > 9f);

		mark = game.Mark;
		// At 99.99 the run is 0.01 short of 100, so a tenth of a second of running crosses it and
		// HundredMeters plays.
		ScoreManager.Distance = 99.99f;
		game.Run(0.1f);
		Assert.True(game.Saw("sound HundredMeters", mark));
	}

	[Fact]
	public void CoinsSpawnAndAreCollected()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		// The test waits up to ten seconds for a spawned coin, calling Steer on each check, then
		// places a second coin at x 0 and the player's height.
		game.RunUntil(() =>
		{
			game.Steer();
			return GameObject.Find("Coin(Clone)") != null;
		}, 10f);
		game.Place(s => s.CoinBasicPrefab, 0f, Launch.Player.transform.position.y);
		int mark = game.Mark;
		game.Run(0.1f);
		// The pattern matches the clip name in the "sound source: clip" line, so it passes
		// whichever source plays CoinCollected.
		Assert.True(game.Saw(": CoinCollected", mark));
		Assert.True(game.Saw("text Score: ", mark));
	}

	[Fact]
	public void FlyHighGivesWingsATextAClockAndMusicUntilItEnds()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		var box = game.Place(s => s.PowerupBox, 0f, Launch.Player.transform.position.y);
		// The power-up is chosen after placing the box and before running, so the pick-up that
		// follows is Fly High.
		box.GetComponent<PowerupCol>().WhichPowerup = PowerupType.FlyHigh;
		game.Run(0.1f);
		Assert.True(game.Saw("text PowerupText: Fly High"));
		Assert.True(game.Saw("show TapToFlap"));
		Assert.True(game.Saw("sound BGM: BGM0"));
		Assert.True(Launch.Find<Image>("ClockHand").enabled);
		int mark = game.Mark;
		game.Tap();
		game.Frame();
		Assert.True(game.Saw("sound WingFlap", mark));
		// The test taps only below height 3, keeping the player aloft for up to nine seconds until
		// PowerupText hides. After that the manager's current power-up must be back to Rand.
		game.RunUntil(() =>
		{
			if (Launch.Player.transform.position.y < 3f) game.Tap();
			game.Frame();
			return game.Saw("hide PowerupText", mark);
		}, 9f);
		Assert.True(game.Saw("sound PowerupCountDown", mark));
		Assert.True(game.Saw("hide PowerupText", mark));
		Assert.Equal(PowerupType.Rand, Launch.Find<PowerupManager>("PowerupManager").GetCurrentPowerup());
	}

	[Fact]
	public void SkyTrampolineLiftsToTheSkyAndAMissileBringsThePlayerDown()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		// a power-up box hit just before the sky trampoline
		game.Place(s => s.PowerupBox, 0f, Launch.Player.transform.position.y).GetComponent<PowerupCol>().WhichPowerup = PowerupType.GoldEater;
		game.RunUntil(() => game.Saw("text PowerupText: Gold Eater"), 1f);
		// The time the box was taken, used at the end to wait until 10.5 s after it.
		float hit = Time.time;
		game.Place(s => s.SkyTrampolinePrefab, 0f, 0f);
		game.RunUntil(() => TrampolineSpawner.CurrentGameState == GameState.Flying, 5f);
		game.RunUntil(() => game.Saw("show Flying(Clone)"), 1f);
		// Dismissing the Flying overlay lets the sky part run, with clouds active and the camera
		// above height 20.
		game.Click("Flying");
		Assert.True(GameObject.Find("CloudsObj").activeSelf);
		Assert.True(Camera.main.transform.position.y > 20f);
		game.Tap();
		game.Frame();
		// One tap in the sky must give an upward velocity between 2.9 and 4.
		Assert.InRange(Launch.Player.GetComponent<Rigidbody2D>().velocity.y, 2.9f, 4f);

		game.RunUntil(() => game.Saw("sound MissileWarning"), 8f);
		game.RunUntil(() => game.Saw("sound MissileFire"), 2f);
		Transform animal = GameObject.Find("Animal").transform;
		// The player is moved onto the object named Animal, after which CloudCollision must play
		// within a second.
		Launch.Player.transform.position = animal.position;
		game.RunUntil(() => game.Saw("sound CloudCollision"), 1f);
		game.RunUntil(() => TrampolineSpawner.CurrentGameState == GameState.Trampolines, 10f);
		Assert.True(game.Saw("sound CloudParachute"));

		// the parachute lands on a small trampoline, and the run goes on
		game.RunUntil(() => Launch.Player.transform.position.y < 1.5f, 8f);
		// A trampoline at a third of its size, placed at x 0.3, must catch the parachute and keep
		// the player alive and above 1.5.
		game.Place(s => s.TrampolinePrefab, 0.3f, 0f).transform.localScale = new Vector3(0.33f, 0.33f, 1f);
		int mark = game.Mark;
		game.RunUntil(() => game.Saw("sound PlayerBounced", mark), 1f);
		game.Run(0.3f);
		Assert.True(ScoreManager.Alive);
		Assert.True(Launch.Player.transform.position.y > 1.5f);
		// the power-ups that the sky stopped come back once, not again when the box's pause ends
		game.Run(Mathf.Max(0f, hit + 10.5f - Time.time));
		// The wait above is clamped to zero by Mathf.Max when the sky took longer than 10.5 s. A
		// duplicate SpawnPowerups routine would make this count 2.
		Assert.Equal(1, Launch.Running(Launch.Find<TrampolineSpawner>("TrampolineSpawner"), "SpawnPowerups"));
	}

	[Fact]
	public void WaterTrampolineDivesAndTheCannonFiresThePlayerBack()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		game.Dive();
		var prince = Launch.Find<WaterPrince>("WaterPrince");
		// After Dive the prince has started with oxygen and the camera is below -10.
		Assert.True(prince.Started && prince.HasOxygen());
		Assert.True(Camera.main.transform.position.y < -10f);

		float distance = ScoreManager.Distance;
		// The test makes three swipes from x 200 to x 1000 at y 360, each a press frame, a moved
		// frame and one more frame. Within a second after release, the distance must grow by more
		// than one unit.
		for (int i = 0; i < 3; i++)
		{
			Input.SetMouse(true, new Vector3(200f, 360f));
			game.Frame();
			Input.SetMouse(true, new Vector3(1000f, 360f));
			game.Frame();
			game.Frame();
		}
		// The button is released at the last position, so this release adds no further movement.
		Input.SetMouse(false, Input.mousePosition);
		game.Run(1f);
		Assert.True(ScoreManager.Distance > distance + 1f);

		int mark = game.Mark;
		// Six taps, two frames apart, under water must bring up TapWarning.
		for (int i = 0; i < 6; i++)
		{
			game.Tap();
			game.Frame();
			game.Frame();
		}
		Assert.True(game.Saw("show TapWarning", mark));

		var tank = Launch.Find<TrampolineSpawner>("TrampolineSpawner").OxygenTank;
		// The oxygen tank is activated and set on Prince, so it is picked up within 0.1 s.
		tank.SetActive(true);
		tank.transform.position = GameObject.Find("Prince").transform.position;
		game.Run(0.1f);
		Assert.True(game.Saw("sound OxygenPickup", mark));

		// The test waits up to 30 s for the dive to end with the Drowning voice-over. The cannon
		// must then fire the player upward faster than 5, to a height between 0 and 10.
		game.RunUntil(() => prince.Ended, 30f);
		Assert.True(game.Saw("sound VoiceOver: Drowning", mark));
		game.RunUntil(() => TrampolineSpawner.CurrentGameState == GameState.Trampolines, 5f);
		game.RunUntil(() => game.Saw("sound PlayerCannon: PlayerCannon0", mark), 2f);
		game.RunUntil(() => Launch.Player.GetComponent<Rigidbody2D>().velocity.y > 5f, 2f);
		Assert.InRange(Launch.Player.transform.position.y, 0f, 10f);
	}

	[Fact]
	public void DeathShowsGameOverCountsIntoTheWalletAndSavesTheBest()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		int mark = game.Mark;
		// Three coins are collected one at a time, so the game over must show 3 in CoinTotal and
		// CoinLevelCount and put 3 in the currency_coin balance.
		for (int i = 0; i < 3; i++)
		{
			game.Place(s => s.CoinBasicPrefab, 0f, Launch.Player.transform.position.y);
			game.Run(0.1f);
		}
		// With no input the run must end by itself within ten seconds, with the death sound,
		// GameOver and an interstitial ad.
		game.RunUntil(() => !ScoreManager.Alive, 10f);
		Assert.True(game.Saw("sound PlayerDeath", mark));
		Assert.True(game.Saw("show GameOver", mark));
		Assert.True(game.Saw("ad interstitial", mark));
		game.RunUntil(() => game.Saw("text CoinTotal: 3"), 5f);
		Assert.True(game.Saw("text CoinLevelCount: 3"));
		Assert.True(game.Saw("text DistanceCount: Distance: "));
		Assert.Equal(3, StoreInventory.GetItemBalance("currency_coin"));
		Assert.Contains(File.ReadAllLines(game.Prefs), l => l.StartsWith("BESTDIST:float="));

		game = Launch.Dead();
		game.Run(0.5f);
		game.Click("Skip");
		// After Skip, DistanceCount holds the distance rounded by Mathf.RoundToInt, e.g. 12.6
		// gives "Distance: 13".
		Assert.Equal("Distance: " + Mathf.RoundToInt(ScoreManager.Distance), Launch.Find<Text>("DistanceCount").text);
	}

	[Fact]
	public void RestartStartsANewRunOrAsksForARatingAfterFiveLaunches()
	{
		var game = Launch.Dead();
		game.RunUntil(() => game.Saw("sound DistanceLoop"), 3f);
		game.Click("Restart");
		Assert.True(ScoreManager.Alive);
		Assert.True(game.Saw("show InGame"));
		// Restart must leave exactly one SpawnTrees routine, not one more for each run.
		Assert.Equal(1, Launch.Running(Launch.Find<TreeController>("Trees"), "SpawnTrees"));
		Assert.Equal(new Vector3(2.4619f, 3.4352f, 0f), Launch.Player.transform.position);
		game.Start();
		int mark = game.Mark;
		game.RunUntil(() => !ScoreManager.Alive, 10f);
		game.RunUntil(() => game.Saw("sound DistanceLoop", mark), 3f);

		// NUM_LAUNCHES starts at 4, so this launch is the fifth. Restart then asks for a rating
		// instead of a new run, keeps the player dead and saves NAG_LAST as 5.
		game = Launch.Dead(Launch.TrainedWith("NUM_LAUNCHES:int=4"));
		game.Click("Restart");
		Assert.False(ScoreManager.Alive);
		Assert.True(game.Saw("show RateButton"));
		Assert.Contains("NAG_LAST:int=5", File.ReadAllLines(game.Prefs));
	}

	[Fact]
	public void PauseResumesAndTheBackKeyAsksThenQuits()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		// The first Pause click sets time scale 0 and holds the player still for half a second;
		// the second click sets it back to 1.
		game.Click("Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(game.Saw("show Paused"));
		Vector3 frozen = Launch.Player.transform.position;
		game.Run(0.5f);
		Assert.Equal(frozen, Launch.Player.transform.position);
		game.Click("Pause");
		Assert.Equal(1f, Time.timeScale);

		// The first Escape release shows QuitObject and freezes time without quitting; only the
		// second release requests a quit.
		Input.ReleaseKey(KeyCode.Escape);
		game.Frame();
		Assert.True(game.Saw("show QuitObject"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Host.QuitRequested);
		Input.ReleaseKey(KeyCode.Escape);
		game.Frame();
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void SoundTogglesMuteAndAreKeptInPrefs()
	{
		var game = new Launch(Launch.Trained);
		// Clicking the two toggles saves Music_Enabled as 1, and after Again the Music toggle is
		// read back as off.
		game.Click("Music");
		game.Click("SFX");
		Assert.True(game.Saw("sound GUIClick: Click"));
		Assert.False(GameObject.Find("PlayerBounced") != null);
		Assert.Contains("Music_Enabled:int=1", File.ReadAllLines(game.Prefs));

		game = game.Again();
		Assert.False(Launch.Find<Toggle>("Music").isOn);
		int mark = game.Mark;
		// While muted, music still prints a line, marked (muted), but an effect such as
		// PlayerBounced prints nothing.
		SoundManager.DoPlaySound(SoundEvent.BGM, 0);
		SoundManager.DoPlaySound(SoundEvent.PlayerBounced, 0);
		Assert.True(game.Saw("sound BGM: BGM0 (muted)", mark));
		Assert.False(game.Saw("PlayerBounced", mark));

		game.Click("Music");
		game.Click("SFX");
		mark = game.Mark;
		// Once both are unmuted, each kind prints without (muted), and AnimalSound with index 1
		// gives exactly one Animal line.
		SoundManager.DoPlaySound(SoundEvent.AnimalSound, 1);
		SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.Yeah);
		SoundManager.DoPlaySound(SoundEvent.PowerupCountDown, 0);
		SoundManager.DoPlaySound(SoundEvent.BGM, 1);
		Assert.Single(game.Since(mark, ": Animal"));
		Assert.True(game.Saw("sound VoiceOver: Yeah", mark));
		Assert.True(game.Saw("sound PowerupCountDown: PowerupCountDown0", mark));
		Assert.True(game.Saw("sound BGM: BGM1", mark));
		Assert.False(game.Saw("(muted)", mark));
	}

	[Fact]
	public void StoreShowsThePriceAndRemovesAdsForCoinsButNotForMoney()
	{
		var game = Launch.Dead();
		Assert.True(game.Saw("text AdsPrice: 3.49 USD"));
		// The money purchase only prints "store unpaid" and leaves the button in place; with no
		// coins, the coin purchase plays the Whoops voice.
		game.Click("RemoveAds");
		Assert.True(game.Saw("store unpaid no_ads_product"));
		Assert.True(GameObject.Find("RemoveAds") != null);
		game.Run(1.5f);
		int mark = game.Mark;
		game.Click("RemoveAdsCoins");
		Assert.True(game.Saw("sound VoiceOver: Whoops", mark));

		// With 50000 coins given, the coin purchase sets no_ads_coins to 1 and removes its button.
		StoreInventory.GiveItem("currency_coin", 50000);
		game.Click("Restore");
		game.Click("RemoveAdsCoins");
		Assert.Equal(1, StoreInventory.GetItemBalance("no_ads_coins"));
		Assert.True(game.Saw("text CoinWallet: 0"));
		Assert.Null(GameObject.Find("RemoveAdsCoins"));

		// After Again the Ads object is gone, and a whole run ends without an interstitial.
		game = game.Again();
		Assert.Null(GameObject.Find("Ads"));
		game.Start();
		game.RunUntil(() => !ScoreManager.Alive, 10f);
		Assert.False(game.Saw("ad interstitial"));
	}

	[Fact]
	public void SharingLogsInThenPostsTheDistance()
	{
		var game = Launch.Dead();
		game.Click("Twitter");
		// Single demands exactly one TWITTER post. The post holds the new-best wording and the
		// rounded distance, e.g. ": 13m!" for 12.6.
		string tweet = game.Since(0, "post TWITTER: ").Single();
		Assert.True(ScoreManager.NewBest);
		Assert.Contains(" new best score", tweet);
		Assert.Contains(": " + Mathf.RoundToInt(ScoreManager.Distance) + "m!", tweet);
		// After posting, the Twitter button can no longer be pressed.
		Assert.False(Launch.Find<Button>("Twitter").interactable);
		game.Click("Facebook");
		Assert.Contains(" new best score", game.Since(0, "post FACEBOOK: ").Single());
	}

	[Fact]
	public void RatingOpensThePageOnceAndRestarts()
	{
		var game = Launch.Dead(Launch.TrainedWith("NUM_LAUNCHES:int=4"));
		game.Click("Restart");
		// Rating prints the rating page line, saves RATE_DONE as 1 and starts a run. A later
		// Restart then starts a run instead of asking again.
		game.Click("Rate");
		Assert.True(game.Saw("rating page"));
		Assert.True(ScoreManager.Alive);
		Assert.Contains("RATE_DONE:int=1", File.ReadAllLines(game.Prefs));
		game.Start();
		game.RunUntil(() => !ScoreManager.Alive, 10f);
		game.Click("Restart");
		Assert.True(ScoreManager.Alive);
	}

	[Fact]
	public void ScreenshotAndMoreGames()
	{
		var game = Launch.Dead();
		game.Click("Screenshot");
		game.Click("MoreGames");
		// Both clicks come first and both lines are then checked, so each is printed by the time
		// its click returns.
		Assert.True(game.Saw("screenshot Screenshot.png"));
		Assert.True(game.Saw("url http://games.example/more"));
	}

	[Fact]
	public void BackgroundsScrollLoopAndRerandomise()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		Transform far = GameObject.Find("LandFar").transform;
		float x = far.position.x;
		game.Play(1f);
		Assert.True(far.position.x < x);
		// A scroll speed of -400 for two frames must leave LandFar between -20 and 0, with a tree
		// ready and exactly one Group1 object active.
		TrampolineMoveLeft.Speed = new Vector2(-400f, 0f);
		var trees = Launch.Find<TreeController>("Trees").AvailableTrees;
		game.Frame();
		game.Frame();
		Assert.True(far.position.x > -20f && far.position.x <= 0f);
		Assert.Contains(trees, t => t.IsReady());
		Assert.Single(Launch.Find<LandBGMoveRandomObj>("LandDecor").Group1, g => g.activeSelf);
	}

	[Fact]
	public void AnalyticsVerboseLoggingIsOff()
	{
		// Verbose is set true before launching, so the assert shows that the launch itself turned
		// it off.
		SwrveLog.Verbose = true;
		new Launch(Launch.Trained);
		Assert.False(SwrveLog.Verbose);
	}
}
