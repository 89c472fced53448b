/*
 * Keeps the first instance alive across scene loads and immediately destroys the GameObject of any
 * later copy.
 */
using UnityEngine;

public class RecordInstanceOrDestroy : MonoBehaviour {
    public static RecordInstanceOrDestroy Instance = null;
    static RecordInstanceOrDestroy instanceRef;

    void Start() {
    }

    void Update() {

    }

    void Awake () {
        if (instanceRef == null) {
            Instance = instanceRef = this;
            DontDestroyOnLoad(gameObject);
        } else {
            DestroyImmediate(gameObject);
        }
    }
}
