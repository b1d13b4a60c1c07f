/*
 * Checks single game rules against Launch sessions or against static calls made directly. Each
 * test starts a fresh launch (or seeds the host), sets state through statics or private fields
 * read by reflection, runs frames, and asserts on the lines the host printed or on values read
 * back. Tests share the host's statics, so they rely on each Launch restoring them and on the
 * assembly's disabled test parallelization.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// GetField returns null for an unknown name, so a misspelled field only fails later, when
	/// SetValue or GetValue is called on it.
	/// </summary>
	static FieldInfo Private<T>(string name)
	{
		return typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
	}

	[Fact]
	public void PastFiveHundredMetresTrampolinesShrinkAndSpreadOut()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		var spawner = Launch.Find<TrampolineSpawner>("TrampolineSpawner");
		FieldInfo spawnAt = Private<TrampolineSpawner>("SpawnAt"), nextScale = Private<TrampolineSpawner>("NextScale");
		Private<TrampolineSpawner>("SpawnAtC").SetValue(spawner, 1e6f);
		foreach (float distance in new[] { 100f, 1600f })
		{
			var gaps = new List<float>();
			var scales = new List<float>();
			for (int i = 0; i < 25; i++)
			{
				// Each pass pins the distance and puts SpawnAt just behind it, so the next frame
				// reaches a spawn; the gap is how far ahead SpawnAt has moved since then.
				ScoreManager.Distance = distance;
				spawnAt.SetValue(spawner, distance - 0.01f);
				game.Frame();
				gaps.Add((float)spawnAt.GetValue(spawner) - ScoreManager.Distance);
				scales.Add((float)nextScale.GetValue(spawner));
			}
			// Near the start, gaps lie in 3–7 and scales in 0.5–1.
			if (distance < 500f)
			{
				Assert.All(gaps, g => Assert.InRange(g, 3f, 7f));
				Assert.All(scales, s => Assert.InRange(s, 0.5f, 1f));
			}
			else
			{
				// Past 500 m the gap bounds are 1.25 times the near ones (3 → 3.75, 7 → 8.75) and
				// the scale bounds 0.65 times (0.5 → 0.325, 1 → 0.65); Contains proves at least
				// one gap really goes beyond the old upper bound of 7.
				Assert.All(gaps, g => Assert.InRange(g, 3.75f, 8.75f));
				Assert.Contains(gaps, g => g > 7f);
				Assert.All(scales, s => Assert.InRange(s, 0.325f, 0.65f));
			}
		}
	}

	[Fact]
	public void ThreeCoinSpawnsInFourAreASingleCoin()
	{
		// A fixed seed keeps the counts repeatable. Of 4000 draws about 3000 should be the first
		// possibility, and each of the others should fall in 250–420.
		Host.Seed(3);
		int[] counts = new int[CoinCollections.Possibilities.Length];
		for (int i = 0; i < 4000; i++) counts[Array.IndexOf(CoinCollections.Possibilities, CoinCollections.GetNext())]++;
		Assert.InRange(counts[0], 2850, 3150);
		Assert.All(counts.Skip(1), c => Assert.InRange(c, 250, 420));
	}

	[Fact]
	public void TheRoundsCoinsGoToTheWalletInBatchesDownToTheLastCoin()
	{
		new Launch(Launch.Trained);
		CoinLevelCounter level = Launch.Find<GUISwitcher>("GUI").ScoreText2;
		level.SetScore(250);
		// 250 coins yield a batch of 3 and 99 coins a batch of 1, so the batch shrinks with the
		// count; zero moves nothing and shows "0".
		Assert.Equal(3, level.CollectCoins());
		Assert.Equal("247", level.ToSet.text);
		level.SetScore(99);
		Assert.Equal(1, level.CollectCoins());
		level.SetScore(0);
		Assert.Equal(0, level.CollectCoins());
		Assert.Equal("0", level.ToSet.text);
	}

	[Fact]
	public void AVoiceLineWaitsForThePlayingOneUnlessItIsHighPriority()
	{
		var game = new Launch(Launch.Trained);
		int mark = game.Mark;
		// No frame runs between these calls, so Wahoo is still playing when the rest arrive. Yeah
		// is dropped, Whoops gets through because of the HighPriority offset, -10 prints nothing,
		// and Laugh played underwater is printed as WaterLaugh.
		SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.Wahoo);
		SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.Yeah);
		SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.HighPriority + VoiceOverPlayer.Whoops);
		TrampolineSpawner.CurrentGameState = GameState.Underwater;
		SoundManager.DoPlaySound(SoundEvent.VO, -10);
		SoundManager.DoPlaySound(SoundEvent.VO, VoiceOverPlayer.Laugh);
		// Keeps only what follows the first ": ", which is the clip name.
		string[] lines = game.Since(mark, "sound VoiceOver: ").Select(l => l.Substring(l.IndexOf(": ") + 2)).ToArray();
		Assert.Equal(3, lines.Length);
		Assert.StartsWith("Wahoo", lines[0]);
		Assert.StartsWith("Whoops", lines[1]);
		Assert.StartsWith("WaterLaugh", lines[2]);
	}

	[Fact]
	public void EachOverlayShowsOnceAndWorldHintsForTheirFirstFiveStarts()
	{
		var game = new Launch("TUT_STARTGAME:int=1", "TUT_SKY:int=4");
		// After Tilt is dismissed, asking again for Tilt or Standard creates no clone.
		game.Click("Tilt");
		int mark = game.Mark;
		TutorialManager.DoShowTutorial(TutorialType.Tilt, "");
		TutorialManager.DoShowTutorial(TutorialType.Standard, "");
		Assert.False(game.Saw("(Clone)", mark));
		// The counter answers false on three calls and true on the fourth.
		Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => TutorialManager.CheckIfSeenTimes("TAPTAP", 3)));

		game.Start();
		GameObject sky = game.Place(s => s.SkyTrampolinePrefab, 5f, 0f);
		GameObject water = game.Place(s => s.WaterTrampolinePrefab, 9f, 0f);
		game.Frame();
		Assert.False(Hint(sky).activeSelf);
		Assert.True(Hint(water).activeSelf);
	}

	static GameObject Hint(GameObject trampoline)
	{
		// Reads the host Transform's private children list; the hint is taken to be the first
		// child.
		var children = (List<Transform>)typeof(Transform).GetField("children", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(trampoline.transform);
		return children[0].gameObject;
	}

	[Fact]
	public void TheStoresPriceIsShownAndKeptButThePlaceholderPriceIsNot()
	{
		var game = new Launch(Launch.Trained);
		// Before any store refresh the launch shows 3.49 USD.
		Assert.True(game.Saw("text AdsPrice: 3.49 USD"));
		var item = new MarketItem("no_ads_product", MarketItem.Consumable.NONCONSUMABLE, 4.99);
		item.MarketPriceAndCurrency = "€4,99";
		item.MarketCurrencyCode = "EUR";
		StoreEvents.OnMarketItemsRefreshFinished(new List<MarketItem> { item });
		// The symbol is dropped from "€4,99" and the currency code is appended instead. The next
		// launch, read from saved prefs, shows the same text and never the 3.49 price.
		Assert.True(game.Saw("text AdsPrice: 4,99 EUR"));
		game = game.Again();
		Assert.True(game.Saw("text AdsPrice: 4,99 EUR"));
		Assert.False(game.Saw("3.49"));
	}

	[Fact]
	public void TheRatePromptWaitsForFiveLaunchesAndNotAfterRating()
	{
		var game = Launch.Dead(Launch.TrainedWith("NUM_LAUNCHES:int=3"));
		// At three launches a restart goes straight back into a run, with no prompt in the way.
		game.Click("Restart");
		Assert.True(ScoreManager.Alive);

		game = Launch.Dead(Launch.TrainedWith("NUM_LAUNCHES:int=4"));
		game.Click("Restart");
		game.Click("NeverRate");
		Assert.True(ScoreManager.Alive);
		Assert.False(game.Saw("rating page"));
		game.Start();
		game.RunUntil(() => !ScoreManager.Alive, 10f);
		int mark = game.Mark;
		game.Click("Restart");
		game.Frame();
		Assert.True(ScoreManager.Alive);
		Assert.False(game.Saw("show RateButton", mark));
		// A Unity == null check also treats a destroyed button as gone.
		Assert.True(Launch.Find<GUISwitcher>("GUI").RateButton == null);
	}

	[Fact]
	public void OxygenDrainsUnderwaterAndABubbleRefillsItOnlyDuringTheSwim()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		var prince = Launch.Find<PlayerInput>("Player").WaterP;
		// OxygenCollected is true only while the swim is running: false before the dive and false
		// once it has ended.
		Assert.False(prince.OxygenCollected());
		game.Dive();
		var gauge = Launch.Find<OxySwitcher>("OxySwitcher").img;
		Assert.Equal("Oxygen3", gauge.sprite.name);
		// 2.6 seconds underwater drains one step, from Oxygen3 to Oxygen2; a bubble refills it on
		// the next frame and plays the pickup sound.
		game.Run(2.6f);
		Assert.Equal("Oxygen2", gauge.sprite.name);
		int mark = game.Mark;
		Assert.True(prince.OxygenCollected());
		game.Frame();
		Assert.Equal("Oxygen3", gauge.sprite.name);
		Assert.True(game.Saw("sound OxygenPickup", mark));
		game.RunUntil(() => prince.Ended, 30f);
		Assert.False(prince.OxygenCollected());
	}

	[Fact]
	public void TheBounceSoundFollowsTheTrampolineSizeAndThePowerup()
	{
		// 0.6 maps to 0, 0.666 and 0.8 map to 1, 0.833 and 1 map to 2. With extra 1, the clip goes
		// from 1 to 4 after SpacyTimes and to 6 after BounceAround.
		Assert.Equal(new[] { 0, 1, 1, 2, 2 }, new[] { 0.6f, 0.666f, 0.8f, 0.833f, 1f }.Select(SoundManager.GetTrampolineSizeExtra));
		var game = new Launch(Launch.Trained);
		game.Start();
		var powerups = Launch.Find<PowerupManager>("PowerupManager");
		int mark = game.Mark;
		SoundManager.DoPlaySound(SoundEvent.PlayerBounced, 1);
		powerups.PowerupWasHit(PowerupType.SpacyTimes, Vector3.zero);
		SoundManager.DoPlaySound(SoundEvent.PlayerBounced, 1);
		powerups.PowerupWasHit(PowerupType.BounceAround, Vector3.zero);
		SoundManager.DoPlaySound(SoundEvent.PlayerBounced, 1);
		Assert.Equal(new[] { "PlayerBounced1", "PlayerBounced4", "PlayerBounced6" },
			game.Since(mark, "sound PlayerBounced: ").Select(l => l.Substring(l.LastIndexOf(' ') + 1)));
	}

	[Fact]
	public void ATapLongBeforeTheLandingIsNoPerfectBounce()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		var body = Launch.Player.GetComponent<Rigidbody2D>();
		// Waits until the player is falling while still above 2.5, so the tap lands well before
		// touchdown and the bounce stays ordinary, at 7–7.5 upward.
		game.RunUntil(() => body.velocity.y < -1f && Launch.Player.transform.position.y > 2.5f, 3f);
		int mark = game.Mark;
		game.Tap();
		game.RunUntil(() => game.Saw("sound PlayerBounced", mark), 3f);
		Assert.False(game.Saw("PerfectBounce", mark));
		Assert.InRange(body.velocity.y, 7f, 7.5f);
	}

	[Fact]
	public void MissilesInTheSkyComeSinglyAndInVolleysOfThree()
	{
		var game = new Launch(Launch.Trained);
		game.Start();
		game.Place(s => s.SkyTrampolinePrefab, 0f, 0f);
		game.RunUntil(() => game.Saw("show Flying(Clone)"), 6f);
		game.Click("Flying");
		Launch.Find<PlayerInput>("Player").ToDisable[0].enabled = false;
		game.RunUntil(() =>
		{
			// Every host line begins with a bracketed time, parsed with the invariant culture.
			// Each warning is compared with the one two places earlier: times 10.0, 10.2 and 10.4
			// differ by 0.4, below 0.6, so they count as a volley.
			float[] warned = game.Since(0, "sound MissileWarning").Select(l => float.Parse(l.Substring(1, l.IndexOf(']') - 1), CultureInfo.InvariantCulture)).ToArray();
			return warned.Skip(2).Where((t, i) => t - warned[i] < 0.6f).Any();
		}, 30f);
		Assert.Equal(GameState.Flying, TrampolineSpawner.CurrentGameState);
	}

	[Fact]
	public void ASharedRunThatIsNoNewBestUsesAnOpening()
	{
		// A stored best of 1000 keeps this short run from being a new best.
		var game = Launch.Dead(Launch.TrainedWith("BESTDIST:float=1000"));
		Assert.False(ScoreManager.NewBest);
		game.Click("Twitter");
		Launch.Find<GUISwitcher>("GUI").ChangeGUIMode(GUIMode.GameOver);
		game.Click("Twitter");
		// Both posts, one from the death screen and one from GameOver, must avoid "new best" and
		// end with the same fixed suffix.
		string[] tweets = game.Since(0, "post TWITTER: ");
		Assert.Equal(2, tweets.Length);
		Assert.All(tweets, t => Assert.DoesNotContain("new best", t));
		Assert.All(tweets, t => Assert.EndsWith("https://t.co/7DtIPiajTn", t));
	}
}
