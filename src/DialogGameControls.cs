/*
 * Shows the game controls dialog: controller type (slide pad, visual pad or accelerator), cube
 * move time and which hand the controls are laid out for. Awake loads the stored options into
 * fields and mirrors them onto the widgets. The handlers change only the fields and set isUpdate,
 * and OnClose saves before killing the dialog. The speed slider runs opposite to the stored move
 * time: its left end gives CubeMoveTimeMax and its right end CubeMoveTimeMin.
 */
using UnityEngine;

public class DialogGameControls : DialogBase {
	
	// member
	bool isUpdate;
	
	/// <summary>
	/// Read and written back unchanged; no control in this dialog edits it.
	/// </summary>
	float cubeMoveDelay;
	float cubeMoveTime;
	int controllerNumber;
	bool isSwitchControl;
	
	#region inspector
	public UIRadioBtn radioVisualPad;
	public UIRadioBtn radioSlidePad;
	public UIRadioBtn radioAccelerator;
	public UISlider sliderCubeSpeed;
	public UIRadioBtn radioRightHander;
	public UIRadioBtn radioLeftHander;
	public SpriteText textTitle;
	public SpriteText textCubeSpeed;
	#endregion
	
	// Use this for initialization
	void Awake () {
		base.init();
		
		load();
		
		// Input
		// Contorller
		radioVisualPad.Value = false;
		radioVisualPad.defaultValue = false;
		
		radioSlidePad.Value = false;
		radioSlidePad.defaultValue = false;
		
		radioAccelerator.Value = false;
		radioAccelerator.defaultValue = false;
		
		// Controller numbers 0, 1 and 2 select slide pad, visual pad and accelerator. Slide pad is
		// 0 even though its radio is listed second, and any other value leaves all three cleared.
		switch(controllerNumber){
		case 0:
			radioSlidePad.Value = true;
			radioSlidePad.defaultValue = true;
			break;
		case 1:
			radioVisualPad.Value = true;
			radioVisualPad.defaultValue = true;
			break;
		case 2:
			radioAccelerator.Value = true;
			radioAccelerator.defaultValue = true;
			break;
		}
		
		// Speed
		sliderCubeSpeed.SetValueChangedDelegate(SliderChanged);
		
		float sliderMax = UserData.Option().CubeMoveTimeMax;
		float sliderMin = UserData.Option().CubeMoveTimeMin;
		// Inverted mapping: with max 0.5, min 0.1 and a move time of 0.2 this gives (0.2 - 0.5) /
		// (0.1 - 0.5) = 0.75, so a shorter time sits further right. Requires min and max to
		// differ.
		sliderCubeSpeed.defaultValue = (cubeMoveTime - sliderMax) / (sliderMin - sliderMax);
		Debug.Log("Set Slider : " + cubeMoveTime + " > " + sliderCubeSpeed.defaultValue);
		sliderCubeSpeed.knobSize = new Vector2(1.5f, 1.75f);
		
		// HandDirection
		radioLeftHander.Value = false;
		radioLeftHander.defaultValue = false;
		
		radioRightHander.Value = false;
		radioRightHander.defaultValue = false;
		
		// isSwitchControl true selects the left-hand radio; false selects the right-hand one.
		if(isSwitchControl){
			radioLeftHander.Value = true;
			radioLeftHander.defaultValue = true;
		}else{
			radioRightHander.Value = true;
			radioRightHander.defaultValue = true;
		}
		
		// --- 文字ロード ---
		StringsManager.SetString(textTitle, "dlg_title_game_controls", StringsManager.FontType.Title);
		StringsManager.SetString(textCubeSpeed, "dlg_gc_cube_speed", StringsManager.FontType.Text);
		
		isUpdate = false;
	}
	
	// Update is called once per frame
	void Update () {
		base.updateTransition();
	}
	
	// Utility
	void load()
	{
		cubeMoveDelay = UserData.Option().CubeMoveDelay;
		cubeMoveTime = UserData.Option().CubeMoveTime;
		controllerNumber = UserData.Option().GameControllerNumber;
		isSwitchControl = UserData.Option().IsSwitchControl;
	}
	
	void save()
	{
		if(!isUpdate){
			return;
		}
		// Cleared before writing, so repeated calls save only once per change.
		isUpdate = false;
		
		UserData.Option().CubeMoveDelay = cubeMoveDelay;
		UserData.Option().CubeMoveTime = cubeMoveTime;
		UserData.Option().GameControllerNumber = controllerNumber;
		UserData.Option().IsSwitchControl = isSwitchControl;
			
		UserData.Save();
	}
	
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
	void RadioButtonSelectedSlidePad()
	{
		// When the choice is already active there is no sound and no dirty flag, so reselecting
		// the current radio does nothing.
		if(controllerNumber == 0){
			return;
		}
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		// 保存
		isUpdate = true;
		
		// 個別更新
		controllerNumber = 0;
		
		Debug.Log("SlidePad");
	}
	
	void RadioButtonSelectedVisualPad()
	{
		if(controllerNumber == 1){
			return;
		}
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		// 保存
		isUpdate = true;
		
		// 個別更新
		controllerNumber = 1;
		
		Debug.Log("VisualPad");
	}
	
	void RadioButtonSelectedAccelerator()
	{
		if(controllerNumber == 2){
			return;
		}
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		// 保存
		isUpdate = true;
		
		// 個別更新
		controllerNumber = 2;
		
		Debug.Log("Accelerator");
	}
	
	void RadioButtonSelectedRightHander()
	{
		// Same guard as the controller handlers, keyed on the switch flag.
		if(isSwitchControl == false){
			return;
		}
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		// 保存
		isUpdate = true;
		
		// 個別更新
		isSwitchControl = false;
		
		Debug.Log("RightHander");
	}
	
	void RadioButtonSelectedLeftHander()
	{
		if(isSwitchControl == true){
			return;
		}
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		// 保存
		isUpdate = true;
		
		// 個別更新
		isSwitchControl = true;
		
		Debug.Log("LeftHander");
	}
	
	void SliderChanged(IUIObject obj)
	{
		// 保存
		isUpdate = true;
		
		// 値を求める
		float sliderMin = UserData.Option().CubeMoveTimeMin;
		float sliderMax = UserData.Option().CubeMoveTimeMax;
		// Inverse of the mapping in Awake: slider 0.75 with min 0.1 and max 0.5 gives (0.1 - 0.5)
		// * 0.75 + 0.5 = 0.2. Slider 0 yields the max time and 1 the min.
		cubeMoveTime = (sliderMin - sliderMax) * sliderCubeSpeed.Value + sliderMax;
		
		Debug.Log("Chenged Slider : " + sliderCubeSpeed.Value + " > " + cubeMoveTime);
	}
	#endregion
}
