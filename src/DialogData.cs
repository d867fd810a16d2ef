/*
 * Shows the data options dialog: a language choice and two reset actions. Picking a language saves
 * it and loads the Root Scene at once. Each reset first opens a DialogMessageBox with Ok and
 * Cancel and hides this dialog; Ok runs the reset and loads the Root Scene, while Cancel returns
 * here. The msgbox field doubles as a guard, so only one confirmation box exists at a time.
 */
using UnityEngine;

public class DialogData : DialogBase
{
	enum State{
		Wait,
		Idle,
		ShowMsgBox,
	}
	
	// member
	bool isUpdate;
	int language;
	State state;
	DialogBase msgbox;
	
	#region inspector
	public UIRadioBtn radioLanguageEN;
	public UIRadioBtn radioLanguageJP;
	public SpriteText textTitle;
	public SpriteText textResetConfigs;
	public SpriteText textResetGame;
	#endregion
	
	#region method
	void Awake ()
	{
		// ベース初期化
		base.init();
		
		load();
		
		// reset
		radioLanguageEN.Value = false;
		radioLanguageEN.defaultValue = false;
		
		radioLanguageJP.Value = false;
		radioLanguageJP.defaultValue = false;
		
		// Input
		// Language
		switch(language){
		case 0:
		default:
			radioLanguageEN.Value = true;
			radioLanguageEN.defaultValue = true;
			break;
		case 1:
			radioLanguageJP.Value = true;
			radioLanguageJP.defaultValue = true;
			break;
		}
		
		// --- 文字ロード ---
		StringsManager.SetString(textTitle, "dlg_title_data", StringsManager.FontType.Title);
		StringsManager.SetString(textResetConfigs, "dlg_d_reset_configs", StringsManager.FontType.Text);
		StringsManager.SetString(textResetGame, "dlg_d_reset_game", StringsManager.FontType.Text);
		
		isUpdate = false;
		state = State.Idle;
	}
	
	// Update is called once per frame
	void Update () {
		// ベース更新
		base.updateTransition();
	}
	
	void load()
	{
		language = UserData.Option().Language;
	}
	
	void save()
	{
		if(!isUpdate){
			return;
		}
		
		// Cleared before saving, so a second call writes nothing unless another change was made.
		isUpdate = false;
		
		UserData.Option().Language = language;
		
		UserData.Save();
	}
	
	void gotoRootScene()
	{
		// Saves pending changes before the scene switch, since this dialog does not outlive it.
		save();
		
		SceneChanger.IsLoadingIcon = false;
		SceneChanger.NextScene("Root Scene");
		SoundManager.StopBGM();
	}
	
	void doResetConfigs()
	{
		state = State.Idle;
		msgbox = null;

		isUpdate = true;
		
		// 一時停止
		SoundManager.StopSound();
		
		// Settings are reset in UserData first and the language is then read back from them. The
		// save in gotoRootScene, forced by isUpdate, therefore writes the default language rather
		// than the one this dialog held.
		UserData.Option().SetDefaultSettings();
		
		language = UserData.Option().Language;
		
		gotoRootScene();
	}
	
	void doResetGame()
	{
		state = State.Idle;
		msgbox = null;
		
		// Stored results are cleared and saved here directly, because the save in gotoRootScene
		// only writes when isUpdate is set.
		UserData.Result().ResetAllResultInfo();
		
		UserData.Save();
		
		gotoRootScene();
	}

	void closeMsgbox()
	{
		state = State.Idle;
		msgbox = null;
		
		// Cancel path: clearing msgbox lets a reset button open a new box, and Show brings this
		// hidden dialog back.
		Show();
	}
	#endregion

	// 表示
	public override void Show() {
		base.Show();
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
	}
	
	// Button
	public void OnClose()
	{
		save();
		
		Result = DialogResult.Ok;
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cancel);
		
		Kill();
	}
	
	#region Delegates
	public void RadioButtonSelectedLanguageEN()
	{
		if(language == 0){
			return;
		}
		
		Debug.Log("LanguageEN");
		
		// 個別更新
		language = 0;
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		// 保存
		isUpdate = true;
		
		// シーン再読み込み
		Kill();
		// The new language reaches UserData through the save inside gotoRootScene, which then
		// loads the Root Scene.
		gotoRootScene();
	}
	
	public void RadioButtonSelectedLanguageJP()
	{
		if(language == 1){
			return;
		}
		
		Debug.Log("LanguageJP");
		
		// 個別更新
		language = 1;
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		// 保存
		isUpdate = true;
		
		// シーン再読み込み
		Kill();
		gotoRootScene();
	}
	
	public void OnResetConfigs()
	{
		Debug.Log("OnResetConfigs");
		
		// A box is already open; opening another would replace the reference held in msgbox.
		if(msgbox != null){
			return;
		}

		var path = "Dialogs/DialogMessageBox";
		// Loads the message box prefab from Resources and takes its DialogBase. It is cast to
		// DialogMessageBox below to set the Ok and Cancel callbacks.
		msgbox = (Instantiate(Resources.Load(path)) as GameObject).GetComponent<DialogBase>();
		if(msgbox == null){
			Debug.LogError(transform.name + " : " + path + "が見つかりません。");
			return;
		}
		
		state = State.ShowMsgBox;
		
		var dialog = msgbox as DialogMessageBox;
		dialog.SetOkDelegate(doResetConfigs);
		dialog.SetCancelDelegate(closeMsgbox);
		dialog.Show(DialogMessageBox.DefaultButton.OkCancel, "msgbox_reset_configs");
		
		// Hidden rather than killed, so closeMsgbox can show it again on Cancel.
		Hide();
	}
	
	public void OnResetGame()
	{
		Debug.Log("OnResetGame");
		
		if(msgbox != null){
			return;
		}

		var path = "Dialogs/DialogMessageBox";
		msgbox = (Instantiate(Resources.Load(path)) as GameObject).GetComponent<DialogBase>();
		if(msgbox == null){
			Debug.LogError(transform.name + " : " + path + "が見つかりません。");
		}
		
		state = State.ShowMsgBox;
		
		var dialog = msgbox as DialogMessageBox;
		dialog.SetOkDelegate(doResetGame);
		dialog.SetCancelDelegate(closeMsgbox);
		dialog.Show(DialogMessageBox.DefaultButton.OkCancel, "msgbox_reset_game");

		Hide();
	}
	#endregion
}
