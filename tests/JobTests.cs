using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job that design.md lists, in its order.</summary>
public class JobTests
{
	static Launch Dead(params string[] prefs)
	{
		var game = new Launch(prefs.Length > 0 ? prefs : Launch.Trained);
		game.Start();
		game.RunUntil(() => !ScoreManager.Alive, 10f);
		return game;
	}

	[Fact]
	public void LaunchLoadsTheGameAndIsReady()
	{
		var game = new Launch(Launch.Trained);
		Assert.True(game.Saw("hide LoadScreen"));
		Assert.Equal(1f, Launch.Player.GetComponent<Rigidbody2D>().gravityScale);
		Assert.Equal(new Vector3(2.4619f, 3.4352f, 0f), Launch.Player.transform.position);
	}

	[Fact]
	public void BounceTrainingIsHitInOrderAndSaved()
	{
		var game = new Launch();
		game.Click("Tilt");
		Assert.True(game.Saw("text StartText: Bounce Training"));
		var control = GameObject.Find("TutorialTrampoline(Clone)").GetComponent<TutorialTrampolineController>();
		for (int stage = 0; stage < control.TrampolineToHit.Length; stage++)
		{
			Transform target = control.Trampolines[control.TrampolineToHit[stage]].transform;
			game.RunUntil(() =>
			{
				Input.SetAxis(Mathf.Clamp((target.position.x - Launch.Player.transform.position.x) * 3f, -1f, 1f));
				return game.Saw("text CountText: " + (stage + 1) + " <I>I</I> 5");
			}, 6f);
		}
		Assert.True(game.Saw("text StartText: Awesome!"));
		Assert.Contains("TUT_STARTGAME:int=1", File.ReadAllLines(game.Prefs));
		game.RunUntil(() => TrampolineSpawner.GameStarted, 1f);
	}

	[Fact]
	public void TutorialOverlaysFreezePlayUntilTheirButton()
	{
		var game = new Launch();
		Assert.True(game.Saw("show Tilt(Clone)"));
		Assert.Equal(0f, Time.timeScale);
		game.Run(1f);
		Assert.Equal(new Vector3(2.4619f, 3.4352f, 0f), Launch.Player.transform.position);
		game.Click("Tilt");
		Assert.Equal(1f, Time.timeScale);
		game.Run(0.1f);
		Assert.True(game.Saw("hide Tilt(Clone)"));

		int mark = game.Mark;
		game.Click("Help");
		Assert.True(game.Saw("show Tilt(Clone)", mark));
		Assert.Equal(0f, Time.timeScale);

		game = game.Again();
		Assert.True(game.Saw("show Perfect(Clone)"));
		Assert.False(game.Saw("show Tilt(Clone)"));
	}

	[Fact]
	public void RunScrollsSpawnsCountsAndSteers()
	{
		var game = new Launch(Launch.Trained);
		Assert.Equal(0f, TrampolineMoveLeft.Speed.x);
		game.Start();
		game.Run(0.5f);
		float early = TrampolineMoveLeft.Speed.x;
		float x = Launch.Player.transform.position.x;
		Input.SetAxis(1f);
		game.Run(0.4f);
		Input.SetAxis(0f);
		Assert.True(Launch.Player.transform.position.x > x + 1.5f);
		game.RunUntil(() => game.Saw("text Distance: Dist:3"), 5f);
		Assert.True(TrampolineMoveLeft.Speed.x < early && early < 0f);

		int mark = game.Mark;
		game.RunUntil(() => game.Saw("sound PlayerBounced", mark), 3f);
		game.Tap();
		game.Frame();
		Assert.True(game.Saw("sound PerfectBounce", mark));
		Assert.True(Launch.Player.GetComponent<Rigidbody2D>().velocity.y > 9f);

		mark = game.Mark;
		ScoreManager.Distance = 99.99f;
		game.Run(0.1f);
		Assert.True(game.Saw("sound HundredMeters", mark));
	}

	[Fact]
	public void CoinsSpawnAndAreCollected()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		game.RunUntil(() =>
		{
			game.Steer();
			return GameObject.Find("Coin(Clone)") != null;
		}, 10f);
		game.Place(s => s.CoinBasicPrefab, 0f, Launch.Player.transform.position.y);
		int mark = game.Mark;
		game.Run(0.1f);
		Assert.True(game.Saw(": CoinCollected", mark));
		Assert.True(game.Saw("text Score: ", mark));
	}

	[Fact]
	public void FlyHighGivesWingsATextAClockAndMusicUntilItEnds()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		var box = game.Place(s => s.PowerupBox, 0f, Launch.Player.transform.position.y);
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
		game.Play(8f);
		Assert.True(game.Saw("sound PowerupCountDown", mark));
		Assert.True(game.Saw("hide PowerupText", mark));
		Assert.Equal(PowerupType.Rand, Launch.Find<PowerupManager>("PowerupManager").GetCurrentPowerup());
	}

	[Fact]
	public void SkyTrampolineLiftsToTheSkyAndAMissileBringsThePlayerDown()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		game.Place(s => s.SkyTrampolinePrefab, 0f, 0f);
		game.RunUntil(() => TrampolineSpawner.CurrentGameState == GameState.Flying, 5f);
		game.RunUntil(() => game.Saw("show Flying(Clone)"), 1f);
		game.Click("Flying");
		Assert.True(GameObject.Find("CloudsObj").activeSelf);
		Assert.True(Camera.main.transform.position.y > 20f);
		game.Tap();
		game.Frame();
		Assert.InRange(Launch.Player.GetComponent<Rigidbody2D>().velocity.y, 2.9f, 4f);

		game.RunUntil(() => game.Saw("sound MissileWarning"), 8f);
		game.RunUntil(() => game.Saw("sound MissileFire"), 2f);
		Transform animal = GameObject.Find("Animal").transform;
		Launch.Player.transform.position = animal.position;
		game.RunUntil(() => game.Saw("sound CloudCollision"), 1f);
		game.RunUntil(() => TrampolineSpawner.CurrentGameState == GameState.Trampolines, 10f);
		Assert.True(game.Saw("sound CloudParachute"));
	}
}
