/*
 * Button returns to the previous scene through SceneChanger.PrevScene.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FadeScene2Test : MonoBehaviour {
	void OnGUI() {
		if (GUI.Button(new Rect(Screen.width/2-50, Screen.height/2-16, 100, 32), "戻る")) {
			SceneChanger.PrevScene();
		}
	}
}
