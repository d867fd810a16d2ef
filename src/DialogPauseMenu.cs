/*
 * Pause menu shown over a level. Resume, retry, exit and the two skip buttons run the callbacks
 * the caller registered, set an Ok result and kill the menu. The option buttons instead open a
 * sub-dialog from Resources and hide the menu. Update polls that sub-dialog every frame; once its
 * Result becomes Ok, it clears the sub-dialog and shows the menu again. Awake turns off a skip
 * button when the adjacent level is missing or power-locked.
 */
using UnityEngine;

public class DialogPauseMenu : DialogBase
{
	enum State{
		Wait,
		Idle,
		ShowDialog,
	}
	
	/// <summary>
	/// ShowDialog while a sub-dialog is open; Update checks it before polling that dialog's result.
	/// </summary>
	State state;
	DialogBase dialog;
	string path;
	
	#region inspector
	[SerializeField]
	private SpriteText textResume;
	[SerializeField]
	private SpriteText textRetry;
	[SerializeField]
	private SpriteText textGameControls;
	[SerializeField]
	private SpriteText textCameraControls;
	[SerializeField]
	private SpriteText textSounds;
	[SerializeField]
	private SpriteText textExit;
	#endregion
	
	// コールバック関数
	#region delegate
	public delegate void ResumeDelegate();
	public delegate void RetryDelegate();
	public delegate void ExitDelegate();
	public delegate void SkipNextDelegate();
	public delegate void SkipPrevDelegate();
	
	/// <summary>
	/// Filled by the Set methods below. Each stays null until registered, and every handler checks
	/// for null before calling.
	/// </summary>
	ResumeDelegate resumeDelegate;
	RetryDelegate retryDelegate;
	ExitDelegate exitDelegate;
	SkipNextDelegate skipNextDelegate;
	SkipPrevDelegate skipPrevDelegate;
	#endregion
	
	#region inspector
	[SerializeField]
	private GameObject skipNextButton;
	[SerializeField]
	private GameObject skipPrevButton;
	#endregion

	// Use this for initialization
	void Awake ()
	{
		// ベース初期化
		base.init();
		
		// 翻訳反映
		StringsManager.SetString(textResume, "dlg_pm_resume", StringsManager.FontType.Text);
		StringsManager.SetString(textRetry, "dlg_pm_retry", StringsManager.FontType.Text);
		StringsManager.SetString(textGameControls, "dlg_pm_game_controls", StringsManager.FontType.Text);
		StringsManager.SetString(textCameraControls, "dlg_pm_camera_controls", StringsManager.FontType.Text);
		StringsManager.SetString(textSounds, "dlg_pm_sounds", StringsManager.FontType.Text);
		StringsManager.SetString(textExit, "dlg_pm_exit", StringsManager.FontType.Text);

		// 有効/無効設定
		if(!StageManager.IsNextLevel() || StageManager.GetLevelInfo(StageManager.CurtAreaNumber, StageManager.CurtLevelNumber + 1).IsPowerLocked()){
			skipNextButton.SetActiveRecursively(false);
		}
		// Same test for the previous level, at number - 1.
		if(!StageManager.IsPrevLevel() || StageManager.GetLevelInfo(StageManager.CurtAreaNumber, StageManager.CurtLevelNumber - 1).IsPowerLocked()){
			skipPrevButton.SetActiveRecursively(false);
		}		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// ベース更新
		base.updateTransition();
		
		// A sub-dialog such as the option dialogs sets Result to Ok in its OnClose, and that ends
		// the wait here.
		if(state == State.ShowDialog && dialog.Result == DialogResult.Ok)
		{
			// 状態遷移
			closeDialog();
		}		
	}
	
	// 表示
	public override void Show()
	{
		base.Show();
	
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
	}
	
	#region Delegates
	public void OnResume()
	{
		// コールバック
		if(resumeDelegate != null) {
			// The callback runs first, then the result is set and the menu killed.
			resumeDelegate();
		}
		
		Result = DialogResult.Ok;
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cancel);

		Kill();
	}
	
	public void OnRetry()
	{
		// コールバック
		if(retryDelegate != null) {
			retryDelegate();
		}
		
		Result = DialogResult.Ok;
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);

		Kill();
	}
	
	public void OnGameControls()
	{
		createDialog("Dialogs/DialogGameControls");
	}
	
	public void OnCameraControls()
	{
		createDialog("Dialogs/DialogCameraControls");
	}
	
	public void OnSounds()
	{
		createDialog("Dialogs/DialogSounds");
	}
	
	public void OnCredits()
	{
		// DialogCredits closes itself with an Ok result once its last panel finishes its
		// transition, so the menu returns without a button press.
		createDialog("Dialogs/DialogCredits");
	}
	
	public void OnExit()
	{
		// コールバック
		if(exitDelegate != null) {
			exitDelegate();
		}
		
		Result = DialogResult.Ok;
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);

		Kill();
	}
	
	public void OnSkipNext()
	{
		// コールバック
		if(skipNextDelegate != null) {
			skipNextDelegate();
		}

		Result = DialogResult.Ok;
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);

		Kill();
	}
	
	public void OnSkipPrev()
	{
		// コールバック
		if(skipPrevDelegate != null) {
			skipPrevDelegate();
		}

		Result = DialogResult.Ok;
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);

		Kill();
	}

	public void SetResumeDelegate(ResumeDelegate del)
	{
		// Uses +=, so repeated calls add handlers, and every registered handler runs on the button
		// in the order added.
		resumeDelegate += del;
	}

	public void SetRetryDelegate(RetryDelegate del)
	{
		retryDelegate += del;
	}
	
	public void SetExitDelegate(ExitDelegate del)
	{
		exitDelegate += del;
	}
	
	public void SetSkipNextDelegate(SkipNextDelegate del)
	{
		skipNextDelegate += del;
	}
	
	public void SetSkipPrevDelegate(SkipPrevDelegate del)
	{
		skipPrevDelegate += del;
	}
	#endregion
	
	void createDialog(string path)
	{
		if(dialog != null){
			return;
		}

		// Loads the prefab at path, instantiates it and keeps its DialogBase. On failure the error
		// is logged and the menu keeps its current state.
		dialog = (Instantiate(Resources.Load(path)) as GameObject).GetComponent<DialogBase>();
		if(dialog == null){
			Debug.LogError(transform.name + " : " + path + "が見つかりません。");
			return;
		}
		
		state = State.ShowDialog;
		
		dialog.SetActiveFill(true);
		dialog.Show();
		
		// The menu hides rather than closes, so closeDialog can show it again.
		Hide();
	}
	
	void closeDialog()
	{
		state = State.Idle;
		dialog = null;
		
		Show();
	}
}
