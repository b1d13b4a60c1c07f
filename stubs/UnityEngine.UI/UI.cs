// Stand-in for the Unity engine's UI (UnityEngine.UI: Text, Image, Button, Toggle) and its events
// (UnityEngine.Events). A text change is printed; a click comes from the host.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		[SerializeField] string shown = "";

		/// <summary>Each change prints the new text.</summary>
		public string text
		{
			get { return shown; }
			set
			{
				if (value == shown) return;
				shown = value;
				Host.Show(gameObject, "text " + name + ": " + value);
			}
		}
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		public Color color = new Color(1, 1, 1);
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Behaviour
	{
		[SerializeField] bool on = true;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		/// <summary>A new value calls the onValueChanged listeners with it.</summary>
		public bool isOn
		{
			get { return on; }
			set
			{
				if (value == on) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase Copy();
	}

	/// <summary>A copy made by Instantiate keeps the listeners the original had then.</summary>
	public class UnityEvent : UnityEventBase
	{
		List<Action> listeners = new List<Action>();

		public void AddListener(Action call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (Action call in listeners.ToArray())
			{
				try { call(); }
				catch (Exception e) { Host.Error(call.Method.DeclaringType.Name + "." + call.Method.Name, e); }
			}
		}

		internal override UnityEventBase Copy() { return new UnityEvent { listeners = new List<Action>(listeners) }; }
	}

	public class UnityEvent<T> : UnityEventBase
	{
		List<Action<T>> listeners = new List<Action<T>>();

		public void AddListener(Action<T> call) { listeners.Add(call); }

		public void Invoke(T value)
		{
			foreach (Action<T> call in listeners.ToArray())
			{
				try { call(value); }
				catch (Exception e) { Host.Error(call.Method.DeclaringType.Name + "." + call.Method.Name, e); }
			}
		}

		internal override UnityEventBase Copy() { return new UnityEvent<T> { listeners = new List<Action<T>>(listeners) }; }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Where the host registers the builder of each scene by index.</summary>
	public static class SceneManager
	{
		static Dictionary<int, Action> builders = new Dictionary<int, Action>();

		public static void Register(int index, Action build) { builders[index] = build; }

		internal static void Build(int index) { builders[index](); }
	}
}
