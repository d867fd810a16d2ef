/*
 * Draws a test immediate-mode GUI, in edit mode too, made of a blinking box, two buttons and a
 * draggable window whose toolbar switches between instruction texts. The window position is
 * clamped every frame so it stays on screen.
 */
using UnityEngine;


[ExecuteInEditMode()]
public class Test : MonoBehaviour {
	
	#region guiskin_
	public GUISkin guiskin_;
	public GUIText guitext;
	private int selected  = 0;
	public string[] targetButtonNames ; 
	private Rect windowRect = new Rect (20, 120, 250,200) ;
	#endregion
	private void Start() {
		// guitext must be assigned in the inspector; Start clears its text.
		guitext.text = string.Empty;
	}
	
	#region GUI 関数
	private void OnGUI() {
		// 点滅するテキスト
		if (Time.time%2 < 1)
			GUI.Box(new Rect(10.0f,10.0f,50.0f,30.0f), "Menu");
		
		GUI.Button(new Rect(20.0f,40.0f,80.0f,20.0f), "Level1");
		
		GUI.Button(new Rect(0.0f, 0.0f,100.0f, 100.0f), "asdf");
		windowRect = GUILayout.Window (0, windowRect, DoControlsWindow,
		                               "Controls");
		// Keeps the window fully on screen; e.g. a screen 800 wide with a window 250 wide clamps x
		// to between 0 and 550.
		windowRect.x = Mathf.Clamp (windowRect.x, 0, Screen.width-windowRect.width);
		windowRect.y = Mathf.Clamp (windowRect.y, 0, Screen.height-windowRect.height);
	}
	
	private void DoControlsWindow (int windowID) {
		// Only the top-left 100 by 100 region of the window works as the drag handle.
		GUI.DragWindow (new Rect (0,0,100,100 ));
		
		GUILayout.Label ("テキスト");

		// selected is the index of the toolbar button; only 0 and 1 show a text, and any other
		// index shows nothing below the toolbar.
		selected = GUILayout.Toolbar(selected, targetButtonNames);
		
		switch (selected) {
		case 0:
			GUILayout.Label("テキスト長め\nInstructions:\nUse the left and right arrow keys to move and space bar to jump.  To run, hold down the control key.");
			break;
		case 1:
			GUILayout.Label("Instructions:\nUse the left and right arrow keys to rotate and the up arrow to thrust.");
			break;
		}
	}
	#endregion
}
