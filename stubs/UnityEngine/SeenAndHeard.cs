// Stand-in for what the Unity engine shows and plays: sprites, particles, the Animator with the
// animation events its clips would fire, and audio. There is no renderer or sound device: a sound
// played becomes a printed line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Art is a name only.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { objectName = name; }
	}

	public class Texture2D : Object { }

	public class AudioClip : Object
	{
		public float length = 1f;

		public AudioClip(string name, float length = 1f)
		{
			objectName = name;
			this.length = length;
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1);
	}

	public class Renderer
	{
		public int sortingOrder;
	}

	public class ParticleSystem : Component
	{
		readonly Renderer particleRenderer = new Renderer();
		public float gravityModifier;

		public Renderer renderer { get { return particleRenderer; } }
	}

	public enum AnimatorUpdateMode { Normal, UnscaledTime }

	public class Animator : Behaviour
	{
		class AnimationEvent
		{
			public string when;
			public float seconds;
			public string method;
		}

		[SerializeField] List<AnimationEvent> events = new List<AnimationEvent>();
		readonly HashSet<string> triggers = new HashSet<string>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		internal bool wasActive;
		internal int generation;

		public float speed = 1f;
		/// <summary>UnscaledTime: clips play, and events fire, while the game is paused.</summary>
		public AnimatorUpdateMode updateMode;

		/// <summary>
		/// The host's call, standing in for an event on a clip: when trigger X is set ("X"), bool X
		/// turns true ("X") or the object is enabled ("enable"), then after seconds of game time
		/// method is sent to this object's behaviours.
		/// </summary>
		public void AddEvent(string when, float seconds, string method)
		{
			events.Add(new AnimationEvent { when = when, seconds = seconds, method = method });
		}

		internal void Fire(string when)
		{
			foreach (AnimationEvent e in events)
			{
				if (e.when != when) continue;
				int started = generation;
				string method = e.method;
				Host.AddTimer(e.seconds, this, () =>
				{
					if (generation == started && gameObject.activeInHierarchy) gameObject.SendMessage(method);
				}, updateMode == AnimatorUpdateMode.UnscaledTime);
			}
		}

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			if (gameObject.activeInHierarchy) Fire(name);
		}

		public void ResetTrigger(string name) { triggers.Remove(name); }

		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			bools[name] = value;
			if (value && !was && gameObject.activeInHierarchy) Fire(name);
		}

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool ignoreListenerPause;
		[SerializeField] bool looping;
		bool playing;
		double startedAt, passEnds;

		/// <summary>Turned off, the pass that is playing still ends in unscaled time.</summary>
		public bool loop
		{
			get { return looping; }
			set
			{
				Settle();
				if (looping && !value && clip != null)
				{
					passEnds = startedAt + (Math.Floor((Time.realTime - startedAt) / clip.length) + 1) * clip.length;
				}
				looping = value;
			}
		}

		/// <summary>While it loops, or until its last pass has played; once ended it stays stopped until the next Play.</summary>
		public bool isPlaying
		{
			get
			{
				Settle();
				return playing && clip != null;
			}
		}

		void Settle()
		{
			if (playing && !looping && Time.realTime >= passEnds) playing = false;
		}

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy || clip == null) return;
			playing = true;
			startedAt = Time.realTime;
			passEnds = startedAt + clip.length;
			bool muted = volume <= 0f || (AudioListener.pause && !ignoreListenerPause);
			Host.Show(gameObject, "sound " + name + ": " + clip.name + (muted ? " (muted)" : ""));
		}

		public void Stop() { playing = false; }

		public void Pause() { playing = false; }
	}

	public static class AudioListener
	{
		public static bool pause;
	}
}
