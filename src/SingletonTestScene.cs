/*
 * Test GUI that changes and displays the count held by SingletonTest and loads one of two test
 * scenes, so the count can be watched across scene changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SingletonTestScene : MonoBehaviour
{
	public string Name;
	void OnGUI()
	{
		// In edit mode no SingletonTest has run Awake.
		if (SingletonTest.GetInstance() == null) return;
		// RepeatButton returns true on every frame it is held, so the count keeps changing while
		// the button is pressed.
		if (GUI.RepeatButton( new Rect(Screen.width/2-128,Screen.height*0.3f,128,48), "count down"))
		{
			SingletonTest.GetInstance().Count --;
		}

		if (GUI.RepeatButton( new Rect(Screen.width/2,Screen.height*0.3f,128,48), "count up"))
		{
			SingletonTest.GetInstance().Count ++;
		}

		if (GUI.Button( new Rect(Screen.width/2-128,Screen.height*0.6f,128,48), "Go to Scene A"))
		{
			SceneChanger.IsLoadingIcon = true;
			SceneChanger.NextScene("Singleton Test SceneA");
		}

		if (GUI.Button( new Rect(Screen.width/2,Screen.height*0.6f,128,48), "Go to Scene B"))
		{
			SceneChanger.IsLoadingIcon = true;
			SceneChanger.NextScene("Singleton Test SceneB");
		}

		// D04 pads the count to four digits; for example, 7 shows as 0007.
		guiText.text = Name + " : " + SingletonTest.GetInstance().Count.ToString("D04");
	}
}
