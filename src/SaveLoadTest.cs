/*
 * Sets a profile name at Start. Save and Load buttons call UserData and display the file path,
 * name and RandomSeed, and a third button shows the app data path. Edit mode also runs these
 * methods.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SaveLoadTest : MonoBehaviour {
	public GUIText guitext;

	void Start() {
		guitext.text = "テキスト";

		UserData.Profile().Name = "うに太郎";
	}
	
	void OnGUI() {
		if (GUI.Button(new Rect(0, 0, 100, 40), "Save")) {
			UserData.Save();
			guitext.text = "Do Save " + UserData.FilePath()+"\n";
			guitext.text += UserData.Profile().Name+"\n";
			guitext.text += UserData.Profile().RandomSeed+"\n";
		}
		if (GUI.Button(new Rect(0, 60, 100, 40), "Load")) {
			UserData.Load();
			guitext.text = "Do Load " + UserData.FilePath()+"\n";
			guitext.text += UserData.Profile().Name+"\n";
			guitext.text += UserData.Profile().RandomSeed+"\n";
		}
		if (GUI.Button(new Rect(Screen.width-100, 0, 100, 40), "path")) {
			guitext.text = Finder.LocalUserAppDataPath();
		}
	}
}
