/*
 * Each menu button loads a dialog prefab through createDialog, which turns its fill on, shows it
 * and sets Show. Update returns to Idle once the dialog reports Ok and drops the reference. Show
 * and Hide are drawn before GUI.enabled is cleared, so they stay usable while a dialog is open.
 */
using UnityEngine;

public class OptionsTest : MonoBehaviour {
	private enum State {
		Wait,
		Idle,
		Show,
	}
	private State state;
	private DialogBase dialog;

	private string path;

	void Start() {
		state = State.Idle;
	}
	
	void Update() {
		if (state == State.Show) {
			if (dialog && dialog.Result == DialogBase.DialogResult.Ok) {
				state = State.Idle;
				dialog = null;
			}
		}
	}
	
	void OnGUI() {
		// Drawn before the disable below, so it still works during Show.
		if (GUI.Button(new Rect(0, Screen.height-64, 80, 32), "Show") && dialog) {
			dialog.Show();
		}
		if (GUI.Button(new Rect(0, Screen.height-32, 80, 32), "Hide") && dialog) {
			dialog.Hide();
		}
		if (state != State.Idle) {
			GUI.enabled = false;
		}
		if (GUI.Button(new Rect(0, 0, 128, 32), "ゲームコントローラ")) {
			createDialog("Dialogs/DialogGameControls");
		}
		if (GUI.Button(new Rect(0, 32, 128, 32), "カメラコントローラ")) {
			createDialog("Dialogs/DialogCameraControls");
		}
		if (GUI.Button(new Rect(0, 64, 128, 32), "サウンド")) {
			createDialog("Dialogs/DialogSounds");
		}
		if (GUI.Button(new Rect(0, 96, 128, 32), "スタッフクレジット")) {
			createDialog("Dialogs/DialogCredits");
		}
		if (GUI.Button(new Rect(0, 128, 128, 32), "データ")) {
			createDialog("Dialogs/DialogData");
		}
		if (GUI.Button(new Rect(0, 160, 128, 32), "ポーズメニュー")) {
			createDialog("Dialogs/DialogPauseMenu");
		}

		if (GUI.Button(new Rect(Screen.width-64, Screen.height-64, 64, 32), "英語")) {
			// Reloads strings directly, without tracking the current language.
			StringsManager.LoadStrings((int)StringsManager.LANGUAGE.ENGLISH);
		}
		if (GUI.Button(new Rect(Screen.width-64, Screen.height-32, 64, 32), "日本語")) {
			StringsManager.LoadStrings((int)StringsManager.LANGUAGE.JAPANESE);
		}
	}

	private void createDialog(string path) {
		dialog = ((GameObject)Instantiate(Resources.Load(path))).GetComponent<DialogBase>();
		// On failure, dialog is null and the state stays unchanged.
		if (dialog == null) {
			Debug.LogError(transform.name + " : "+path+"が見つかりません。");
			return;
		}
		dialog.SetActiveFill(true);
		dialog.Show();
		state = State.Show;
	}
}
