using UnityEngine;

/// <summary>
/// Base of the game's managers: Instance is the live T in the scene, else a new GameObject with a
/// T added. A destroyed instance is never handed out.
/// </summary>
public class CAB_Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
				if (instance == null) {
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
