/*
 * Button loads FadeScene2Test through SceneChanger with the loading icon turned on.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FadeScene1Test : MonoBehaviour {
	void OnGUI() {
		if (GUI.Button(new Rect(Screen.width/2-50, Screen.height/2-16, 100, 32), "次のシーンへ")) {
			SceneChanger.IsLoadingIcon = true;
			SceneChanger.NextScene("FadeScene2Test");
		}
	}
}
