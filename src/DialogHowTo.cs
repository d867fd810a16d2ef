/*
 * Shows the how-to menu. For the chosen topic it opens a guide prefab from Resources, hides itself
 * while the guide is up and shows itself again when the guide reports closing. The dialog field
 * holds the open guide, and no second guide can be created until closeDialog clears it.
 */
using UnityEngine;

public class DialogHowTo : DialogBase
{
	enum State{
		Wait,
		Idle,
		ShowGuide,
	}
	
	// member
	bool isUpdate;
	
	#region inspector
	public SpriteText textTitle;
	public SpriteText textCubeControl;
	public SpriteText textCameraControl;
	public SpriteText textBasicRule;
	#endregion
	
	State state;
	DialogBase dialog;
	
	#region method
	// Use this for initialization
	void Awake () {
		base.init();
		
		load();
		
		// --- 文字ロード ---
		StringsManager.SetString(textTitle, "dlg_title_howto", StringsManager.FontType.Title);
		StringsManager.SetString(textCubeControl, "dlg_ht_cube_control", StringsManager.FontType.Text);
		StringsManager.SetString(textCameraControl, "dlg_ht_camera_control", StringsManager.FontType.Text);
		StringsManager.SetString(textBasicRule, "dlg_ht_basic_rule", StringsManager.FontType.Text);
		
		isUpdate = false;
		state = State.Idle;
	}
	
	// Update is called once per frame
	void Update () {
		base.updateTransition();
	}
	
	void load()
	{
	}
	
	void save()
	{
		if(!isUpdate){
			return;
		}
		
		isUpdate = false;
		
		UserData.Save();
	}
	
	void createDialog(string path)
	{
		// Only one guide at a time; a call while one is open does nothing.
		if(dialog != null){
			return;
		}

		// Instantiates the prefab at path and takes its DialogBase. If that is null, the error is
		// logged and this menu stays visible.
		dialog = (Instantiate(Resources.Load(path)) as GameObject).GetComponent<DialogBase>();
		if(dialog == null){
			Debug.LogError(transform.name + " : " + path + "が見つかりません。");
			return;
		}
		
		state = State.ShowGuide;
		
		// The guide calls closeDialog when it closes, which clears the reference and shows this
		// menu again.
		dialog.SetCloseDelegate(closeDialog);
		dialog.Show();
		
		Hide();
	}
	
	void closeDialog()
	{
		state = State.Idle;
		dialog = null;
		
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
	public void OnCubeControl()
	{
		Debug.Log("OnCubeControl");
		
		createDialog("Guides/GuideCubeControl");
	}
	
	public void OnCameraControl()
	{
		Debug.Log("OnCameraControl");
		
		createDialog("Guides/GuideCameraControl");
		createDialog("Guides/GuideConveyorPanel");
	}
	
	public void OnBasicRule()
	{
		Debug.Log("OnBasicRule");
	
		createDialog("Guides/GuideBasicRule");
	}
	#endregion
}
