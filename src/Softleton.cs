/*
 * The first instance to Awake becomes Instance, and later instances destroy their own component
 * immediately.
 */
using UnityEngine;

public abstract class Softleton<T> : MonoBehaviour where T : Softleton<T> {

    private static T _instance;
    public static T Instance {
        get {
            return _instance;
        }
    }

    void Awake() {
        if (_instance != null) {
            DestroyImmediate(this);
            return;
        }
        _instance = (T)this;
    }
}
