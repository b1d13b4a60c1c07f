using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game as the example joins it: fresh prefs (or the given ones), the game's
/// statics as a new process has them, scene 0 loaded, and frames run by the host's calls.
/// </summary>
public class Launch
{
	public readonly string Prefs;

	public Launch(params string[] prefs) : this(Path.GetTempFileName())
	{
		File.WriteAllLines(Prefs, prefs);
		Load();
	}

	Launch(string prefsFile) { Prefs = prefsFile; }

	/// <summary>The next launch, with the prefs this one saved.</summary>
	public Launch Again()
	{
		Host.End();
		var next = new Launch(Prefs);
		next.Load();
		return next;
	}

	void Load()
	{
		ResetStatics();
		Host.Out = TextWriter.Null;
		Host.NewLaunch(Prefs);
		Host.Seed(7);
		Scenes.Register();
		Host.LoadFirstScene();
		RunUntil(() => GameObject.Find("LoadScreen") == null && Host.Lines.Any(l => l.Contains("hide LoadScreen")), 2f);
	}

	/// <summary>Prefs of a player who has done the bounce training and seen the tilt overlay.</summary>
	public static readonly string[] Trained = { "TUT_STARTGAME:int=1", "TUT_TILT:int=1", "TUT_PERFECT:int=1" };

	public static string[] TrainedWith(params string[] more) { return Trained.Concat(more).ToArray(); }

	/// <summary>The game's statics as the first launch found them, before any game code ran.</summary>
	static readonly (FieldInfo, object)[] Initial = (from t in typeof(PlayerInput).Assembly.GetTypes()
		where !t.IsGenericTypeDefinition
		from f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
		where !f.IsLiteral && !f.IsInitOnly
		select (f, f.GetValue(null))).ToArray();

	static void ResetStatics()
	{
		foreach ((FieldInfo field, object value) in Initial) field.SetValue(null, value);
	}

	public void Run(float seconds)
	{
		for (float end = Time.unscaledTime + seconds; Time.unscaledTime < end && !Host.QuitRequested;) Frame();
	}

	/// <summary>Runs with a player steering over the trampolines.</summary>
	public void Play(float seconds)
	{
		for (float end = Time.unscaledTime + seconds; Time.unscaledTime < end && !Host.QuitRequested;)
		{
			Steer();
			Frame();
		}
	}

	public void RunUntil(Func<bool> done, float seconds)
	{
		for (float end = Time.unscaledTime + seconds; !done(); Frame())
			Assert.True(Time.unscaledTime < end, "timed out; last lines:\n" + string.Join("\n", Host.Lines.Skip(Host.Lines.Count - 15)));
	}

	/// <summary>One frame; the mouse button held before it is let go after it, as a tap.</summary>
	public void Frame()
	{
		Host.Frame();
		if (tapped) Input.SetMouse(false, Input.mousePosition);
		tapped = false;
	}

	bool tapped;

	public void Tap(float x = 640f, float y = 360f)
	{
		Input.SetMouse(true, new Vector3(x, y));
		tapped = true;
	}

	public void Click(string name) { Assert.True(InputScript.Click(name), "no button " + name); }

	public int Mark { get { return Host.Lines.Count; } }

	/// <summary>The lines printed since the mark that contain the text.</summary>
	public string[] Since(int mark, string text)
	{
		return Host.Lines.Skip(mark).Where(l => l.Contains(text)).ToArray();
	}

	public bool Saw(string text, int mark = 0) { return Since(mark, text).Length > 0; }

	public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	public static GameObject Player { get { return GameObject.Find("Player"); } }

	/// <summary>How many coroutines of that name the engine runs for the behaviour.</summary>
	public static int Running(MonoBehaviour owner, string routine)
	{
		var all = (System.Collections.IList)typeof(Host).GetField("routines", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		return all.Cast<object>().Count(r => r.GetType().GetField("owner").GetValue(r) == (object)owner
			&& (string)r.GetType().GetField("name").GetValue(r) == routine && !(bool)r.GetType().GetField("dead").GetValue(r));
	}

	/// <summary>A launch whose first run has just ended on the floor.</summary>
	public static Launch Dead(params string[] prefs)
	{
		var game = new Launch(prefs.Length > 0 ? prefs : Trained);
		game.Start();
		game.RunUntil(() => !ScoreManager.Alive, 10f);
		return game;
	}

	/// <summary>Dives through the spawner's water trampoline and dismisses the underwater overlay.</summary>
	public void Dive()
	{
		Place(s => s.WaterTrampolinePrefab, 0f, 0f);
		RunUntil(() => TrampolineSpawner.CurrentGameState == GameState.Underwater, 5f);
		RunUntil(() => Saw("show Underwater(Clone)"), 2f);
		Click("Underwater");
	}

	/// <summary>Starts a run by the axis, as a player tilting does.</summary>
	public void Start()
	{
		Input.SetAxis(0.1f);
		RunUntil(() => TrampolineSpawner.GameStarted, 2f);
		Input.SetAxis(0f);
	}

	/// <summary>Places one of the spawner's prefabs as the spawner would, x from the player.</summary>
	public GameObject Place(Func<TrampolineSpawner, GameObject> prefab, float dx, float y)
	{
		var spawner = Find<TrampolineSpawner>("TrampolineSpawner");
		Vector3 p = Player.transform.position;
		return (GameObject)UnityEngine.Object.Instantiate(prefab(spawner), new Vector3(p.x + dx, y, 0f), Quaternion.identity);
	}

	/// <summary>Steers over the next trampoline while rising, and over the nearest while falling, as a player would.</summary>
	public void Steer()
	{
		float x = Player.transform.position.x, best = float.MaxValue;
		float ahead = Player.GetComponent<Rigidbody2D>().velocity.y > 0f ? 0.8f : -1f;
		var pool = (System.Collections.Generic.List<GameObject>)typeof(TrampolineSpawner)
			.GetField("PooledTrampolines", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<TrampolineSpawner>("TrampolineSpawner"));
		foreach (GameObject t in pool.Where(t => t.activeInHierarchy))
		{
			float tx = t.transform.position.x;
			if (tx > x + ahead && tx - x < best - x) best = tx;
		}
		Input.SetAxis(best == float.MaxValue ? 0f : Mathf.Clamp((best - x) * 2f, -1f, 1f));
	}
}
