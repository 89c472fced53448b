// Stand-in for Unity's UI and event system (not the engine itself): Text, Slider, RawImage,
// Button and EventSystem, with only the members the game's scripts and the example host call.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class RawImage : Behaviour
	{
		public Texture texture;

		// Nothing is drawn here, so a fade changes nothing.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
	}

	/// <summary>A change of value, clamped to minValue..maxValue, calls the wired handler.</summary>
	public class Slider : Behaviour
	{
		private float current;

		public float minValue;
		public float maxValue = 1;

		/// <summary>The handler the scene wires to the slider; the stand-in's own form of Unity's event.</summary>
		public Action onValueChanged;

		public float value
		{
			get { return current; }
			set
			{
				float next = Math.Max(minValue, Math.Min(maxValue, value));
				if (next == current) return;
				current = next;
				if (onValueChanged != null) EngineHost.Call(onValueChanged);
			}
		}
	}

	/// <summary>A press calls the wired handler, unless the button is disabled.</summary>
	public class Button : Behaviour
	{
		/// <summary>The handler the scene wires to the button; the stand-in's own form of Unity's event.</summary>
		public Action onClick;

		/// <summary>What a tap does; the stand-in's own.</summary>
		public void Press()
		{
			if (enabled && onClick != null) EngineHost.Call(onClick);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		private static EventSystem system;

		public static EventSystem current { get { return system ?? (system = new EventSystem()); } }

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	// The scripts import this namespace and use nothing from it.
	public enum TimeScope { Today, Week, AllTime }
}
