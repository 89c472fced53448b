// Stand-in for the Unity engine (not the engine itself): value types, components, assets and the
// static services (Resources, Application, Debug, Handheld, Random, the Android device locale)
// that the game's scripts call, with only those members.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	// Kept as the Euler angles it was made from; nothing here composes rotations.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();

		/// <summary>min inclusive, max exclusive; min itself when the range is empty.</summary>
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }

		public static Quaternion rotation
		{
			get { return Quaternion.Euler(rng.Next(360), rng.Next(360), rng.Next(360)); }
		}
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
	}

	public class Collider : Component { }

	public class Rigidbody : Component
	{
		public Vector3 angularVelocity;
	}

	public class ParticleSystem : Component { }

	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play() { }

		public void PlayOneShot(AudioClip sound) { }
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public class AnimationState
	{
		public WrapMode wrapMode;
		public float speed = 1;
		public float time;
		public float length;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();

		/// <summary>The clip last played or cross-faded; the stand-in's own.</summary>
		public string LastPlayed { get; private set; }

		/// <summary>Adds a clip of that length; the stand-in's own form of Unity's AddClip.</summary>
		public void AddClip(string clipName, float length) { clips[clipName] = new AnimationState { length = length }; }

		public AnimationState this[string clipName] { get { return clips[clipName]; } }

		public bool Play(string clipName) { LastPlayed = clipName; return true; }

		public void CrossFade(string clipName) { LastPlayed = clipName; }
	}

	public class AsyncOperation
	{
		public bool isDone;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance) { return EngineHost.LoadAsset(path, systemTypeInstance); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static class Application
	{
		/// <summary>The folder saves go to; the host or a test sets it.</summary>
		public static string persistentDataPath = ".";

		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return EngineHost.LoadScene(index); }

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return EngineHost.LoadScene(levelName); }

		public static void Quit()
		{
			Debug.Log("Application.Quit()");
			EngineHost.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			EngineHost.Log.Add(line);
			Console.WriteLine(line);
		}

		public static void LogError(object message) { Log("Error: " + message); }
	}

	public static class Handheld
	{
		public static void StartActivityIndicator() { Debug.Log("[activity indicator on]"); }

		public static void StopActivityIndicator() { Debug.Log("[activity indicator off]"); }
	}

	/// <summary>
	/// The device's side of Android's Java bridge: java/util/Locale.getDefault() answers from this
	/// machine's locale (LANG, e.g. en_GB.UTF-8), as a phone answers from its settings.
	/// </summary>
	public class AndroidJavaObject
	{
		private readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "java/util/Locale" && methodName == "getDefault") return (T)(object)new AndroidJavaObject("java/util/Locale");
			throw new NotSupportedException(className + "." + methodName);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			string[] locale = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.')[0].Split('_');
			bool plain = locale[0] == "" || locale[0] == "C" || locale[0] == "POSIX";
			if (methodName == "getLanguage") return (T)(object)(plain ? "en" : locale[0].ToLowerInvariant());
			if (methodName == "getCountry") return (T)(object)(locale.Length > 1 ? locale[1].ToUpperInvariant() : "");
			throw new NotSupportedException(className + "." + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
