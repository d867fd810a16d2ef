/*
 * Shows the camera options dialog. It copies the saved controller type, rotation and zoom speeds
 * and projection from UserData.Option into fields, then mirrors them onto radio buttons and
 * sliders, and the handlers below change only those fields. Nothing is written back until OnClose
 * calls save, which persists only if a handler has set isUpdate. The sliders work in a normalized
 * 0 to 1 range, so each speed is converted with the option's min and max on load, and converted
 * back on every slider change.
 */
using UnityEngine;

public class DialogCameraControls : DialogBase {
	
	// member
	bool isUpdate;
	
	int controllerNumber;
	float rotationSpeed;
	float zoomSpeed;
	bool orthographic;
	
	#region inspector
	public UIRadioBtn radioSlidePad;
	public UIRadioBtn radioVisualPad;
	public UISlider sliderRotateSpeed;
	public UISlider sliderZoomSpeed;
	public UIRadioBtn radioOrthographic;
	public UIRadioBtn radioPerspective;
	public SpriteText textTitle;
	public SpriteText textRotateSpeed;
	public SpriteText textZoomSpeed;
	#endregion
	
	// Use this for initialization
	void Awake () {
		base.init();
		
		// load must run before the widgets are set, because the switch and the slider math below
		// read the fields it fills.
		load();
		
		// Input
		// Contorller
		radioSlidePad.Value = false;
		radioSlidePad.defaultValue = false;
		
		radioVisualPad.Value = false;
		radioVisualPad.defaultValue = false;
		
		switch(controllerNumber){
		case 0:
			radioSlidePad.Value = true;
			radioSlidePad.defaultValue = true;
			break;
		case 1:
			radioVisualPad.Value = true;
			radioVisualPad.defaultValue = true;
			break;
		}
		
		// Rotate
		sliderRotateSpeed.SetValueChangedDelegate(SliderChangedRotateSpeed);
		
		float sliderRotateMin = UserData.Option().RotationSpeedMin;
		float sliderRotateMax = UserData.Option().RotationSpeedMax;
		// Maps the stored speed into the slider's 0..1 range. With min 1, max 5 and speed 2 this
		// gives (2 - 1) / (5 - 1) = 0.25. Requires max to differ from min.
		sliderRotateSpeed.defaultValue = (rotationSpeed - sliderRotateMin) / (sliderRotateMax - sliderRotateMin);
		Debug.Log("Set Slider Rotate Speed: " + rotationSpeed + " > " + sliderRotateSpeed.defaultValue);
		sliderRotateSpeed.knobSize = new Vector2(1.5f, 1.75f);
		
		// Zoom
		sliderZoomSpeed.SetValueChangedDelegate(SliderChangedZoomSpeed);
		
		float sliderZoomMin = UserData.Option().ZoomSpeedMin;
		float sliderZoomMax = UserData.Option().ZoomSpeedMax;
		sliderZoomSpeed.defaultValue = (zoomSpeed - sliderZoomMin) / (sliderZoomMax - sliderZoomMin);
		Debug.Log("Set Slider Zoom Speed : " + zoomSpeed + " > " + sliderZoomSpeed.defaultValue);
		sliderZoomSpeed.knobSize = new Vector2(1.5f, 1.75f);
		
		// Projection
		radioOrthographic.Value = false;
		radioOrthographic.defaultValue = false;
		
		radioPerspective.Value = false;
		radioPerspective.defaultValue = false;
		
		// Exactly one projection radio ends up selected, since both were cleared just above.
		if(orthographic){
			radioOrthographic.Value = true;
			radioOrthographic.defaultValue = true;
		}else{
			radioPerspective.Value = true;
			radioPerspective.defaultValue = true;
		}
		
		// --- 文字ロード ---
		StringsManager.SetString(textTitle, "dlg_title_camera_controls", StringsManager.FontType.Title);
		StringsManager.SetString(textRotateSpeed, "dlg_cc_rotate_speed", StringsManager.FontType.Text);
		StringsManager.SetString(textZoomSpeed, "dlg_cc_zoom_speed", StringsManager.FontType.Text);
		
		// Reset after all setup so that nothing done in Awake counts as a user change.
		isUpdate = false;
	}
	
	// Update is called once per frame
	void Update () {
		base.updateTransition();
	}
	
	// Utility
	void load()
	{
		controllerNumber = UserData.Option().CameraControllerNumber;
		rotationSpeed = UserData.Option().RotationSpeed;
		zoomSpeed = UserData.Option().ZoomSpeed;
		orthographic = UserData.Option().CameraOrthographic;
	}
	
	void save()
	{
		if(!isUpdate){
			return;
		}
		
		UserData.Option().CameraControllerNumber = controllerNumber;
		UserData.Option().RotationSpeed = rotationSpeed;
		UserData.Option().ZoomSpeed = zoomSpeed;
		UserData.Option().CameraOrthographic = orthographic;
		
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
		// save runs before Kill so the changed values are stored while this dialog still holds
		// them.
		save();
		
		Result = DialogResult.Ok;
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cancel);
		
		Kill();
	}
	
	#region Delegates
	public void RadioButtonSelectedSlidePad()
	{
		// Returns early when this choice is already active, so reselecting it plays no sound and
		// does not mark the dialog dirty.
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
	
	public void RadioButtonSelectedVisualPad()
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
	
	public void RadioButtonSelectedOrthographic()
	{
		if(orthographic == true){
			return;
		}
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		// 保存
		isUpdate = true;
		
		// 個別更新
		orthographic = true;
		
		Debug.Log("Orthographic");
	}
	
	public void RadioButtonSelectedPerspective()
	{
		if(orthographic == false){
			return;
		}
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		// 保存
		isUpdate = true;
		
		// 個別更新
		orthographic = false;
		
		Debug.Log("Perspective");
	}
	
	void SliderChangedRotateSpeed(IUIObject obj)
	{
		// 保存
		isUpdate = true;
		
		// 値を求める
		float sliderMin = UserData.Option().RotationSpeedMin;
		float sliderMax = UserData.Option().RotationSpeedMax;
		// Inverse of the mapping in Awake: slider value 0.25 with min 1 and max 5 gives (5 - 1) *
		// 0.25 + 1 = 2.
		rotationSpeed = (sliderMax - sliderMin) * sliderRotateSpeed.Value + sliderMin;
		
		Debug.Log("Chenged Slider : " + sliderRotateSpeed.Value + " > " + rotationSpeed);
	}
	
	void SliderChangedZoomSpeed(IUIObject obj)
	{
		// 保存
		isUpdate = true;
		
		// 値を求める
		float sliderMin = UserData.Option().ZoomSpeedMin;
		float sliderMax = UserData.Option().ZoomSpeedMax;
		// Same linear mapping as the rotation slider, using the zoom speed bounds.
		zoomSpeed = (sliderMax - sliderMin) * sliderZoomSpeed.Value + sliderMin;
		
		Debug.Log("Chenged Slider : " + sliderZoomSpeed.Value + " > " + zoomSpeed);
	}
	#endregion
}
