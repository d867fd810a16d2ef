/*
 * Keeps one persistent StateTest: the first to wake survives scene loads, and any later one only
 * logs an error.
 */
using UnityEngine;

public class StateTest : MonoBehaviour {

	#region Singleton
	private static StateTest instance = null;
	#endregion

	private void Awake() {
		if(instance == null){
			instance = this;
			// ＤｏｎｔＤｅｓｔｒｏｙＯｎＬｏａｄを引き継げるとはいえ、@ｚｅｒｏシーン以外でスタートした
			// とき以外がここを通ることは無い。
			DontDestroyOnLoad(gameObject);
		}
		else{Debug.LogError(transform.name + "is Singleton");}
	}
}
