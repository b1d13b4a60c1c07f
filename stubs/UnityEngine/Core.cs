// Stand-in for the Unity engine's value types and static services: Vector2, Vector3, Quaternion,
// Color, Mathf, Random, Time, Input, Screen, Camera, Application and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp(t, 0f, 1f);
			return a + (b - a) * t;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Exp(float p) { return (float)Math.Exp(p); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();

		/// <summary>Both ends included.</summary>
		public static float value { get { return rng.Next(int.MaxValue) / (float)(int.MaxValue - 1); } }

		public static float Range(float min, float max) { return min + value * (max - min); }

		/// <summary>The upper end left out.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public static class Time
	{
		internal const float fixedDeltaTime = 0.02f;
		internal static double gameTime, realTime;
		internal static bool inFixed;
		static float frameDelta;

		public static float timeScale = 1f;
		/// <summary>
		/// Inside FixedUpdate this still gives the frame's game time. Unity's Time.time gives
		/// Time.fixedTime there.
		/// </summary>
		public static float time { get { return (float)gameTime; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get { return 1f / 60f; } }
		public static float unscaledTime { get { return (float)realTime; } }

		internal static void Reset()
		{
			gameTime = realTime = 0;
			frameDelta = 0;
			timeScale = 1f;
			inFixed = false;
		}

		internal static void BeginFrame()
		{
			realTime += 1.0 / 60.0;
			frameDelta = unscaledDeltaTime * timeScale;
			gameTime += frameDelta;
		}
	}

	public enum KeyCode { Escape }

	/// <summary>Set by the host each frame.</summary>
	public static class Input
	{
		static bool held, wasHeld, down, keyReleased, keyUp;
		static float axis;
		static Vector3 mouse;

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// This is always zero here, where Unity reports the device's accelerometer.
		/// </summary>
		public static Vector3 acceleration { get { return Vector3.zero; } }

		/// <summary>
		/// Only button 0 is modelled: buttons 1 and 2 always read false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		/// <summary>
		/// Any axis but Horizontal reads 0 here, and the host's value comes back unsmoothed. Unity
		/// throws ArgumentException for an axis that is not set up and smooths keyboard axes.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? axis : 0f; }
		/// <summary>
		/// The key argument is ignored: any key asked about reports the host's one back-key
		/// release.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return keyUp; }

		/// <summary>The host's call: the mouse button held or not, and where.</summary>
		public static void SetMouse(bool pressed, Vector3 position)
		{
			held = pressed;
			mouse = position;
		}

		public static void SetAxis(float value) { axis = value; }

		/// <summary>The host's call: the back key pressed and released; GetKeyUp sees it in the next frame.</summary>
		public static void ReleaseKey(KeyCode key) { keyReleased = true; }

		internal static void BeginFrame()
		{
			down = held && !wasHeld;
			wasHeld = held;
			keyUp = keyReleased;
			keyReleased = false;
		}

		internal static void Reset()
		{
			held = wasHeld = down = keyReleased = keyUp = false;
			axis = 0f;
			mouse = new Vector3(Screen.width / 2f, Screen.height / 2f);
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720 here, unlike Unity, which reports the real window or
		/// display.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public class Camera : Behaviour
	{
		internal static Camera cached;
		public float orthographicSize = 5f;

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				if (cached != null && cached.gameObject.activeInHierarchy) return cached;
				foreach (GameObject go in Host.scene)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.CompareTag("MainCamera") && go.activeInHierarchy) return cached = c;
				}
				return null;
			}
		}

		/// <summary>An orthographic camera: screen pixels to world units around the camera's position.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float aspect = (float)Screen.width / Screen.height;
			// Every camera is treated as orthographic and unrotated here, and z comes back as p.z.
			// Unity places the point p.z in front of the camera, so for an unrotated camera z is
			// the camera's z plus p.z.
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
		}
	}

	public static class Application
	{
		/// <summary>
		/// Both are fixed to false here, where Unity reports the running platform.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static int targetFrameRate;

		public static void Quit()
		{
			Host.Print("quit");
			Host.QuitRequested = true;
		}

		public static void OpenURL(string url) { Host.Print("url " + url); }

		/// <summary>There is no renderer, so no picture is written.</summary>
		public static void CaptureScreenshot(string filename) { Host.Print("screenshot " + filename); }

		public static void LoadLevel(int index) { Host.RequestLoad(index); }
	}

	/// <summary>Kept in the host's prefs file, one key:type=value line each.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<string, string>> values = new Dictionary<string, KeyValuePair<string, string>>();

		static string Get(string key, string type)
		{
			KeyValuePair<string, string> v;
			return values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, "int");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, "float");
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue) { return Get(key, "string") ?? defaultValue; }

		public static void SetInt(string key, int value) { values[key] = new KeyValuePair<string, string>("int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { values[key] = new KeyValuePair<string, string>("float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { values[key] = new KeyValuePair<string, string>("string", value); }

		public static void Save()
		{
			var lines = new List<string>();
			foreach (KeyValuePair<string, KeyValuePair<string, string>> v in values)
				lines.Add(v.Key + ":" + v.Value.Key + "=" + v.Value.Value);
			File.WriteAllLines(Host.PrefsFile, lines);
		}

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(Host.PrefsFile)) return;
			foreach (string line in File.ReadAllLines(Host.PrefsFile))
			{
				int colon = line.IndexOf(':'), eq = line.IndexOf('=', colon + 1);
				if (colon > 0 && eq > colon)
					values[line.Substring(0, colon)] = new KeyValuePair<string, string>(line.Substring(colon + 1, eq - colon - 1), line.Substring(eq + 1));
			}
		}
	}
}
