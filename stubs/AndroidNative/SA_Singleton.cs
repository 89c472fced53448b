// Stand-in for the Android native plug-in's singleton base (no plug-in here): Instance is the live
// T in the scene, else a new GameObject with a T added.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	public static T instance { get { return Instance; } }

	/// <summary>True once the instance that was made has been destroyed.</summary>
	public static bool IsDestroyed { get { return (object)_instance != null && _instance == null; } }
}
