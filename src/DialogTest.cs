/*
 * Tests a message-box dialog in three languages. Language buttons reload StringsManager only when
 * the choice changes. Two buttons instantiate the message-box prefab and show it with OK/Cancel or
 * OK only, using text chosen by language. Update then polls the dialog's Result, and on Ok or
 * Cancel it returns to Idle, drops the reference and stores a result label.
 */
using UnityEngine;

public class DialogTest : MonoBehaviour {
	private enum State {
		Wait,
		Idle,
		Show,
	}
	private State state;
	private DialogBase dialog;

	/// <summary>
	/// Compared against StringsManager.LANGUAGE cast to int. It starts at 0 and is loaded in Start.
	/// </summary>
	private int language;
	
	private string result = string.Empty;

	private string pathDialogMessageBox = "Dialogs/DialogMessageBox";

	void Start() {
		state = State.Idle;

		StringsManager.LoadStrings(language);
	}
	
	void Update() {
		if (state == State.Show) {
			// After the Ok branch clears dialog, the Cancel check fails its dialog test, so at
			// most one result is recorded per frame.
			if (dialog && dialog.Result == DialogBase.DialogResult.Ok) {
				state = State.Idle;
				dialog = null;
				result = "Result:Yes";
			}
			if (dialog && dialog.Result == DialogBase.DialogResult.Cancel) {
				state = State.Idle;
				dialog = null;
				result = "Result:No";
			}
		}
	}
	
	void OnGUI() {
		// Greys out the controls while a dialog is pending.
		if (state != State.Idle) {
			GUI.enabled = false;
		}

		GUI.Label(new Rect(0, 0, 128, 64), result);

		if (GUI.Button(new Rect(Screen.width-64, Screen.height-96, 64, 32), "英語")) {
			if (language != (int)StringsManager.LANGUAGE.ENGLISH) {
				language = (int)StringsManager.LANGUAGE.ENGLISH;
				StringsManager.LoadStrings((int)StringsManager.LANGUAGE.ENGLISH);
			}
		}
		if (GUI.Button(new Rect(Screen.width-64, Screen.height-64, 64, 32), "日本語")) {
			if (language != (int)StringsManager.LANGUAGE.JAPANESE) {
				language = (int)StringsManager.LANGUAGE.JAPANESE;
				StringsManager.LoadStrings((int)StringsManager.LANGUAGE.JAPANESE);
			}
		}
		if (GUI.Button(new Rect(Screen.width-64, Screen.height-32, 64, 32), "韓国語")) {
			if (language != (int)StringsManager.LANGUAGE.KOREAN) {
				language = (int)StringsManager.LANGUAGE.KOREAN;
				StringsManager.LoadStrings((int)StringsManager.LANGUAGE.KOREAN);
			}
		}
		string str = string.Empty;
		// default falls through to English, so an unrecognized language value shows the English
		// label.
		switch (language) {
		default:
		case (int)StringsManager.LANGUAGE.ENGLISH:
			str = "英語";
			break;
		case (int)StringsManager.LANGUAGE.JAPANESE:
			str = "日本語";
			break;
		case (int)StringsManager.LANGUAGE.KOREAN:
			str = "韓国語";
			break;
		}
		GUI.Label(new Rect(Screen.width-60, Screen.height-128, 64, 32), str);
		
		// GUI.Button is evaluated first, so the button is always drawn, but a click does nothing
		// while a dialog is held.
		if (GUI.Button(new Rect(0, Screen.height-64, 288, 32), "MessageBox作成 タイプ[OK/Cancel]") && dialog == null) {
			state = State.Show;
			dialog = ((GameObject)Instantiate(Resources.Load(pathDialogMessageBox))).GetComponent<DialogBase>();
			// If the prefab lacks a DialogBase, the state goes back to Idle. The return also skips
			// drawing the remaining GUI for this frame.
			if (dialog == null) {
				Debug.LogError(transform.name + " : "+pathDialogMessageBox+"が見つかりません。");
				state = State.Idle;
				return;
			}
			// The question text is chosen per language and defaults to English.
			switch (language) {
			default:
			case (int)StringsManager.LANGUAGE.ENGLISH:
				str = "It is a question.\nAre you abnormal?";
				break;
			case (int)StringsManager.LANGUAGE.JAPANESE:
				str = "あなたは「へんたい」ですか？";
				break;
			case (int)StringsManager.LANGUAGE.KOREAN:
				str = "キムチ？";
				break;
			}
			((DialogMessageBox)dialog).Show(DialogMessageBox.DefaultButton.OkCancel, str);
		}
		// OK-only variant. Only the Ok branch in Update can end it.
		if (GUI.Button(new Rect(0, Screen.height-32, 288, 32), "MessageBox作成 タイプ[    OK   ]") && dialog == null) {
			state = State.Show;
			dialog = ((GameObject)Instantiate(Resources.Load(pathDialogMessageBox))).GetComponent<DialogBase>();
			if (dialog == null) {
				Debug.LogError(transform.name + " : "+pathDialogMessageBox+"が見つかりません。");
				state = State.Idle;
				return;
			}
			switch (language) {
			default:
			case (int)StringsManager.LANGUAGE.ENGLISH:
				str = "You are abnormal.";
				break;
			case (int)StringsManager.LANGUAGE.JAPANESE:
				str = "あなたは「へんたい」です。";
				break;
			case (int)StringsManager.LANGUAGE.KOREAN:
				str = "キムチ";
				break;
			}
			((DialogMessageBox)dialog).Show(DialogMessageBox.DefaultButton.Ok, str);
		}
	}
}
