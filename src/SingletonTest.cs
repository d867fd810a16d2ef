/*
 * Keeps the first instance in a static field and keeps it alive across scene loads. Later
 * instances only log an error and are not removed.
 */
using UnityEngine;

public class SingletonTest : MonoBehaviour {
	public int Count;

    private static SingletonTest instance = null;
 
    private void Awake() {
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad(gameObject); // シーン切り替えを行ってもオブジェクトを破棄しない
        }
        else {
			Debug.LogError (transform.name + " はSingletonオブジェクトです");
		}
    }
 
    public static SingletonTest GetInstance() {
        return instance;
    }
}
