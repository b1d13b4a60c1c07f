/*
 * Runs the game headless from the command line: Main reads options and an input script, starts the
 * host, registers the code-built scenes, loads the first one, and lets InputScript drive frames
 * until the script ends or the game quits. InputScript parses timed commands and sorts them by
 * time. Before each Host.Frame it applies the commands that are due, feeds the mouse and axis to
 * Input, and prints a status line once per whole second.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the game. It loads scene 0, plays a script of inputs
/// against the loop, and prints what a player would see and hear.
/// </summary>
public static class Program {

	const string Usage = "usage: dotnet run --project example -- [--prefs FILE] [--seed N] SCRIPT   (SCRIPT - reads standard input)";

	public static int Main(string[] args)
	{
		string prefs = "prefs.txt";
		int? seed = null;
		string path = null;
		for(int i = 0; i < args.Length; i++) {
			if(args[i] == "--prefs" && i + 1 < args.Length) {
				prefs = args[++i];
			} else if(args[i] == "--seed" && i + 1 < args.Length) {
				seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
			} else if(path == null) {
				path = args[i];
			} else {
				// A second positional argument clears the path, which sends Main to the usage
				// message and exit code 2.
				path = null;
				break;
			}
		}
		if(path == null) {
			Console.Error.WriteLine(Usage);
			return 2;
		}

		InputScript script;
		try {
			// Standard input is split on '\n' only; any '\r' left at a line end is removed by the
			// Trim in InputScript.
			script = new InputScript(path == "-" ? Console.In.ReadToEnd().Split('\n') : File.ReadAllLines(path));
		} catch(Exception e) when (e is IOException || e is FormatException) {
			Console.Error.WriteLine(e.Message);
			return 2;
		}

		// The host is started and seeded before the scenes are registered, and they are registered
		// before the first scene loads.
		Host.NewLaunch(prefs);
		if(seed.HasValue) {
			Host.Seed(seed.Value);
		}
		Scenes.Register();
		Host.LoadFirstScene();
		script.Run();
		Host.End();
		// Exit 0 when the host counted no errors, and 1 otherwise; 2 is kept for usage and
		// script-reading failures.
		return Host.Errors > 0 ? 1 : 0;
	}
}

/// <summary>
/// One command a line, "seconds command": tap [X Y], press X Y, mouse X Y, release,
/// swipe X1 Y1 X2 Y2 SECONDS, axis V, key Escape, click NAME, quit. # starts a comment.
/// </summary>
public class InputScript {

	readonly List<KeyValuePair<float, string[]>> Commands = new List<KeyValuePair<float, string[]>>();
	int Next;
	bool Held;
	bool TapRelease;
	Vector3 Mouse = new Vector3(Screen.width / 2f, Screen.height / 2f);
	/// <summary>
	/// Only SwipeEnd starts at -1; a value below zero means no swipe is running, and Run keeps
	/// going while one is, even after the last command.
	/// </summary>
	float SwipeStart, SwipeEnd = -1f;
	Vector3 SwipeFrom, SwipeTo;

	public InputScript(IEnumerable<string> lines)
	{
		int number = 0;
		foreach(string raw in lines) {
			number++;
			// number counts every raw line, blank and comment ones too, so errors name the file's
			// own line.
			string line = raw.Split('#')[0].Trim();
			if(line.Length == 0) {
				continue;
			}
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			float time;
			if(words.Length < 2 || !float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out time)) {
				throw new FormatException("line " + number + ": expected '<seconds> <command>'");
			}
			Commands.Add(new KeyValuePair<float, string[]>(time, words));
		}
		// List.Sort is not stable, so commands sharing a time may not run in file order.
		Commands.Sort((a, b) => a.Key.CompareTo(b.Key));
	}

	/// <summary>Runs frames until the script ends or the game quits, with a status line each second.</summary>
	public void Run()
	{
		int lastSecond = 0;
		while(!Host.QuitRequested) {
			// Commands run if they are due by the end of the coming frame. At time 1.00 with a
			// 0.02 step, a command at 1.02 runs now; the 0.0001 absorbs float rounding.
			float upcoming = Time.unscaledTime + Time.unscaledDeltaTime;
			while(Next < Commands.Count && Commands[Next].Key <= upcoming + 0.0001f) {
				if(!Apply(Commands[Next++].Value)) {
					return;
				}
			}
			if(Next >= Commands.Count && SwipeEnd < 0f) {
				return;
			}
			if(SwipeEnd >= 0f) {
				// Example: a 0.5 s swipe started at 2.0 gives t = 0.5 when upcoming is 2.25,
				// putting the mouse halfway. At t = 1 the button is released and SwipeEnd is
				// reset.
				float t = Mathf.Clamp((upcoming - SwipeStart) / Mathf.Max(SwipeEnd - SwipeStart, 0.0001f), 0f, 1f);
				Mouse = Vector3.Lerp(SwipeFrom, SwipeTo, t);
				Held = t < 1f;
				if(t >= 1f) {
					SwipeEnd = -1f;
				}
			}
			// A tap holds the button for this one frame only; clearing TapRelease after the frame
			// makes the next frame a release.
			Input.SetMouse(Held || TapRelease, Mouse);
			Host.Frame();
			TapRelease = false;
			// Prints once per new whole second; a frame that skips several seconds still prints
			// one line.
			if((int)Time.unscaledTime > lastSecond) {
				lastSecond = (int)Time.unscaledTime;
				Status();
			}
		}
	}

	public static void Status()
	{
		GameObject player = GameObject.Find("Player");
		Vector3 pos = player != null ? player.transform.position : Vector3.zero;
		Host.Print(string.Format(CultureInfo.InvariantCulture, "status state={0} started={1} paused={2} player=({3:0.00},{4:0.00}) distance={5:0.0}",
			TrampolineSpawner.CurrentGameState, TrampolineSpawner.GameStarted, Time.timeScale == 0f, pos.x, pos.y, ScoreManager.Distance));
	}

	bool Apply(string[] words)
	{
		switch(words[1]) {
		case "tap":
			Mouse = Point(words, 2, new Vector3(Screen.width / 2f, Screen.height / 2f));
			TapRelease = true;
			break;
		case "press":
			Mouse = Point(words, 2, Mouse);
			Held = true;
			break;
		case "mouse":
			Mouse = Point(words, 2, Mouse);
			break;
		case "release":
			Held = false;
			break;
		case "swipe":
			SwipeFrom = Point(words, 2, Mouse);
			SwipeTo = Point(words, 4, Mouse);
			SwipeStart = Time.unscaledTime;
			SwipeEnd = SwipeStart + Number(words, 6);
			Mouse = SwipeFrom;
			Held = true;
			break;
		case "axis":
			Input.SetAxis(Number(words, 2));
			break;
		case "key":
			// Any key command releases Escape; the word after it is not read.
			Input.ReleaseKey(KeyCode.Escape);
			break;
		case "click":
			Click(words.Length > 2 ? words[2] : "");
			break;
		case "quit":
			// Returning false stops Run at once, without another frame.
			return false;
		default:
			Host.Print("unknown command " + words[1]);
			break;
		}
		return true;
	}

	/// <summary>Clicks the active, interactable Button, or flips the Toggle, on the object of that name.</summary>
	public static bool Click(string name)
	{
		// Falls back to the name with "(Clone)" so instantiated prefabs can be clicked by their
		// base name.
		GameObject go = GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
		Button butt = go != null ? go.GetComponent<Button>() : null;
		Toggle toggle = go != null ? go.GetComponent<Toggle>() : null;
		if(butt != null && butt.enabled && butt.interactable) {
			butt.onClick.Invoke();
			return true;
		}
		if(toggle != null && toggle.enabled) {
			toggle.isOn = !toggle.isOn;
			return true;
		}
		Host.Print("no button " + name);
		return false;
	}

	static float Number(string[] words, int index)
	{
		if(index >= words.Length) {
			throw new FormatException("'" + string.Join(" ", words) + "': missing a number");
		}
		return float.Parse(words[index], CultureInfo.InvariantCulture);
	}

	static Vector3 Point(string[] words, int index, Vector3 fallback)
	{
		// A point takes the two numbers at index and index + 1. The fallback is used only when
		// index is past the end, so a lone X throws FormatException while the script runs, not
		// while it is parsed.
		return index < words.Length ? new Vector3(Number(words, index), Number(words, index + 1)) : fallback;
	}
}
