// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines, Invoke, destroys,
// scene loads and the printed lines. Host is the engine's own side, not its scripting API: only
// the example program and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public double until;
			public long frame;
			public bool dead;
		}

		class Timer
		{
			public double due;
			public bool unscaled;
			public Object owner;
			public Action action;
		}

		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static List<GameObject> scene = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Routine> routines = new List<Routine>();
		static List<Timer> timers = new List<Timer>();
		static List<Timer> destroys = new List<Timer>();
		static bool building;
		static int pendingLoad = -1;
		static long frameCount;
		static double fixedTime;

		/// <summary>Where the printed lines go besides Lines.</summary>
		public static TextWriter Out = Console.Out;
		public static List<string> Lines = new List<string>();
		public static int Errors;
		public static bool QuitRequested;
		public static string PrefsFile = "prefs.txt";

		/// <summary>A new launch: empty scene, clocks, input and prefs as a new process has them.</summary>
		public static void NewLaunch(string prefsFile)
		{
			foreach (GameObject go in scene.ToArray()) Remove(go);
			routines.Clear();
			timers.Clear();
			destroys.Clear();
			Physics2D.Reset();
			Lines.Clear();
			Errors = 0;
			QuitRequested = false;
			pendingLoad = -1;
			frameCount = 0;
			fixedTime = 0;
			building = false;
			Time.Reset();
			Input.Reset();
			AudioListener.pause = false;
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			Camera.cached = null;
			PrefsFile = prefsFile;
			PlayerPrefs.Load();
			Seed(Environment.TickCount);
			Soomla.Profile.SoomlaProfile.Reset();
		}

		public static void Seed(int seed) { Random.rng = new System.Random(seed); }

		/// <summary>Takes a built hierarchy out of the scene as a prefab template: no lifecycle, physics or prints.</summary>
		public static GameObject MakePrefab(GameObject root)
		{
			Leave(root, false);
			return root;
		}

		public static void LoadFirstScene() { LoadNow(0); }

		/// <summary>Advances one frame of 1/60 s of unscaled time.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.BeginFrame();
			Input.BeginFrame();
			StartPass();
			while (fixedTime + Time.fixedDeltaTime <= Time.gameTime + 1e-6)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				StartPass();
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.live && mb.started) Call(mb, "FixedUpdate");
				Physics2D.Step();
				Resume(r => r.wait is WaitForFixedUpdate);
				Time.inFixed = false;
			}
			StartPass();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && mb.started) Call(mb, "Update");
			Resume(r => r.frame < frameCount && (r.wait == null || (r.wait is WaitForSeconds && Time.gameTime >= r.until)));
			foreach (Timer t in timers.ToArray())
			{
				if (t.due > (t.unscaled ? Time.realTime : Time.gameTime) || !timers.Contains(t)) continue;
				timers.Remove(t);
				if (!t.owner.destroyed) t.action();
			}
			Resume(r => r.wait is WaitForEndOfFrame);
			foreach (Timer t in destroys.ToArray())
			{
				if (t.due > Time.gameTime) continue;
				destroys.Remove(t);
				Remove((GameObject)t.owner);
			}
			if (pendingLoad >= 0) LoadNow(pendingLoad);
		}

		/// <summary>The end of the run: prefs are saved once more, as the engine does on quit.</summary>
		public static void End() { PlayerPrefs.Save(); }

		internal static void RequestLoad(int index) { pendingLoad = index; }

		static void LoadNow(int index)
		{
			pendingLoad = -1;
			foreach (GameObject go in scene.ToArray())
				if (go.transform.parent == null) Remove(go);
			routines.Clear();
			timers.Clear();
			destroys.Clear();
			Camera.cached = null;
			building = true;
			SceneManager.Build(index);
			building = false;
			foreach (GameObject go in scene.ToArray()) Refresh(go, false);
		}

		static void StartPass()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.live || mb.started) continue;
				mb.started = true;
				object result = Call(mb, "Start");
				if (result is IEnumerator e) StartCoroutine(mb, e, "Start");
			}
		}

		internal static void Register(GameObject go)
		{
			scene.Add(go);
		}

		internal static void Added(Component c, bool refresh = true)
		{
			if (c.owner.template) return;
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			Physics2D.Track(c);
			if (refresh) Refresh(c.owner, false);
		}

		/// <summary>Brings each behaviour's Awake, OnEnable and OnDisable up to date with its object's state.</summary>
		internal static void Refresh(GameObject go, bool recurse = true)
		{
			if (building || go.template || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				bool act = go.activeInHierarchy;
				if (c is Animator an)
				{
					if (act && !an.wasActive) an.Fire("enable");
					if (!act) an.generation++;
					an.wasActive = act;
				}
				if (c is AudioSource src && !act) src.Stop();
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (act && !mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake");
					act = go.activeInHierarchy;
				}
				bool should = act && mb.isEnabled;
				if (should && !mb.live)
				{
					mb.live = true;
					Call(mb, "OnEnable");
				}
				else if (!should && mb.live)
				{
					mb.live = false;
					Call(mb, "OnDisable");
				}
				if (!go.activeInHierarchy) StopCoroutines(mb, null);
			}
			if (recurse)
				foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void QueueDestroy(GameObject go, float t)
		{
			if (go.template || go.destroyed) return;
			destroys.Add(new Timer { due = Time.gameTime + t, owner = go });
		}

		static void Remove(GameObject go)
		{
			if (go.destroyed) return;
			if (go.IsUI && go.activeInHierarchy) Show(go, "hide " + go.name);
			go.active = false;
			Refresh(go);
			// Removal calls OnDisable through Refresh but never OnDestroy. Unity calls OnDestroy
			// on each awoken behaviour of a destroyed object.
			Leave(go, true);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		/// <summary>Takes an object and its children out of the scene: destroyed, or kept as a prefab template.</summary>
		static void Leave(GameObject go, bool destroy)
		{
			if (destroy) go.destroyed = true;
			else go.template = true;
			scene.Remove(go);
			foreach (Component c in go.components)
			{
				if (destroy) c.destroyed = true;
				if (c is MonoBehaviour mb) behaviours.Remove(mb);
				Physics2D.Forget(c);
			}
			foreach (Transform child in go.transform.children) Leave(child.gameObject, destroy);
		}

		/// <summary>Copies a hierarchy into the scene: inner references point at the copies.</summary>
		internal static GameObject Clone(GameObject original, Vector3? position)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(original, map);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
			if (position.HasValue) root.transform.position = position.Value;
			if (root.IsUI && root.activeInHierarchy) Show(root, "show " + root.name);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component c && !(c is Transform)) Added(c, false);
			Refresh(root);
			return root;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.IsUI ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.tag;
			go.layer = src.layer;
			go.active = src.active;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).isEnabled = b.isEnabled;
			for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Any))
				{
					if (f.IsStatic || f.IsLiteral || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
			if (value is Events.UnityEventBase ev) return ev.Copy();
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array copied = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copied.SetValue(Remap(a.GetValue(i), map), i);
				return copied;
			}
			// Any other reference, such as a List or a plain class instance, is shared between the
			// original and the copy. Unity's Instantiate gives the copy its own serialized lists
			// and classes.
			return value;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Any))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a message method by name whatever its access; an exception prints an error line.</summary>
		internal static object Call(MonoBehaviour mb, string method, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), method);
			if (m == null) return null;
			return Invoke(mb, m, m.GetParameters().Length == 0 ? null : args);
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Error(mb.GetType().Name + "." + m.Name, e.InnerException);
				return null;
			}
		}

		internal static void Error(string where, Exception e)
		{
			Errors++;
			Print("error " + where + ": " + e.Message);
			Console.Error.WriteLine(e);
		}

		internal static void Show(GameObject go, string line)
		{
			if (!building && !go.template) Print(line);
		}

		public static void Print(string line)
		{
			line = "[" + Time.unscaledTime.ToString("0.00", CultureInfo.InvariantCulture) + "] " + line;
			Lines.Add(line);
			Out.WriteLine(line);
		}

		internal static void AddTimer(float seconds, Object owner, Action action, bool unscaled = false)
		{
			timers.Add(new Timer { due = (unscaled ? Time.realTime : Time.gameTime) + seconds, unscaled = unscaled, owner = owner, action = action });
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			// An inactive object gets null here with no error line. Unity logs an error when a
			// coroutine is started on an inactive object.
			if (routine == null || !mb.gameObject.activeInHierarchy) return null;
			var r = new Routine { owner = mb, name = name };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			// The returned handle is an empty object tied to no routine.
			return new Coroutine();
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			foreach (Routine r in routines)
				if (r.owner == mb && (name == null || r.name == name)) r.dead = true;
			routines.RemoveAll(r => r.dead);
		}

		static void Resume(Predicate<Routine> due)
		{
			foreach (Routine r in routines.FindAll(due))
				if (!r.dead) Step(r);
			routines.RemoveAll(r => r.dead);
		}

		static void Step(Routine r)
		{
			while (!r.dead)
			{
				bool more;
				try
				{
					more = r.stack.Peek().MoveNext();
				}
				catch (Exception e)
				{
					Error(r.owner.GetType().Name + "." + (r.name ?? "coroutine"), e);
					r.dead = true;
					return;
				}
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) r.dead = true;
					continue;
				}
				object current = r.stack.Peek().Current;
				if (current is IEnumerator inner)
				{
					r.stack.Push(inner);
					continue;
				}
				// A yielded value other than null, an IEnumerator, WaitForSeconds,
				// WaitForEndOfFrame or WaitForFixedUpdate is stored, but no Resume predicate
				// matches it, so the routine never resumes. Unity waits one frame for an unknown
				// value and waits for a yielded Coroutine to finish.
				r.wait = current;
				r.frame = frameCount;
				if (current is WaitForSeconds w) r.until = Time.gameTime + w.seconds;
				return;
			}
		}
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class WaitForFixedUpdate { }
}
