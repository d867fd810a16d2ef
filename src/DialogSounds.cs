/*
 * Volume dialog for music and sound effects. Awake loads both volume scales and maps each to its
 * slider's 0..1 position using the min and max from user options. Each slider callback maps the
 * position back, applies the volume to SoundManager at once and marks the dialog changed. OnClose
 * saves the scales to user data only if a slider moved, then closes.
 */
using UnityEngine;

public class DialogSounds : DialogBase {
	//====================================================
	// 管理変数
	//====================================================
	bool isUpdate;
	
	//====================================================
	// 設定変数
	//====================================================
	float bgmVolumeScale;		// BGM音量のスケール値
	float seVolumeScale;		// SE音量のスケール値
	
	//====================================================
	// Public Field
	//====================================================
	public UISlider sliderBgmVolume;
	public UISlider sliderSeVolume;
	
	public SpriteText textTitle;
	public SpriteText textBgmVolume;
	public SpriteText textSeVolume;
	
	
	//====================================================
	// MonoBehaviour co.
	//====================================================
	void Awake () {
		base.init();
		
		load();
		
		sliderBgmVolume.SetValueChangedDelegate(SliderChangedBgmVolume);
		float min = UserData.Option().BgmVolumeScaleMin;
		float max = UserData.Option().BgmVolumeScaleMax;
		// Normalizes the scale to the slider range; with min 0.5, max 1.5 and scale 1, the knob
		// starts at 0.5.
		sliderBgmVolume.defaultValue = (this.bgmVolumeScale-min)/(max-min);
		Debug.Log("Set Slider BGM Volume : "+this.bgmVolumeScale+" > "+sliderBgmVolume.defaultValue);
		sliderBgmVolume.knobSize = new Vector2(1.5f, 1.75f);
		
		sliderSeVolume.SetValueChangedDelegate(SliderChangedSeVolume);
		min = UserData.Option().SeVolumeScaleMin;
		max = UserData.Option().SeVolumeScaleMax;
		sliderSeVolume.defaultValue = (this.seVolumeScale-min)/(max-min);
		Debug.Log("Set Slider SE Volume : "+this.seVolumeScale+" > "+sliderSeVolume.defaultValue);
		sliderSeVolume.knobSize = new Vector2(1.5f, 1.75f);
		
		// 文字列の設定
		StringsManager.SetString(textTitle, "dlg_title_sounds", StringsManager.FontType.Title);
		StringsManager.SetString(textBgmVolume, "dlg_s_music_volume", StringsManager.FontType.Text);
		StringsManager.SetString(textSeVolume, "dlg_s_effects_volume", StringsManager.FontType.Text);
		isUpdate = false;
	}
	void Update () {
		base.updateTransition();
	}
	
	
	//====================================================
	// 設定読み込み
	//====================================================
	void load() {
		bgmVolumeScale = UserData.Option().BgmVolumeScale;
		seVolumeScale  = UserData.Option().SeVolumeScale;
	}

	//====================================================
	// 設定保存
	//====================================================
	void save() {
		// The volumes already applied while dragging stay in effect; this only decides whether
		// they are stored.
		if(false == isUpdate) {
			return;
		}
		UserData.Option().BgmVolumeScale = bgmVolumeScale;
		UserData.Option().SeVolumeScale  = seVolumeScale;
		UserData.Save();
	}

	public override void Show() {
		base.Show();
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
	}

	//====================================================
	// ボタンのイベント処理：閉じる(DialogBase override)
	//====================================================
	public void OnClose() {
		save();
		Result = DialogResult.Ok;
		SoundManager.PlaySound(SoundManager.SoundID.Cancel);
		this.Kill();
	}
	
	//====================================================
	// Sliderのイベント処理：BGM音量
	//====================================================
	void SliderChangedBgmVolume(IUIObject obj) {
		isUpdate = true;
		float min = UserData.Option().BgmVolumeScaleMin;
		float max = UserData.Option().BgmVolumeScaleMax;
		// Inverse of the mapping in Awake; with min 0.5 and max 1.5, slider value 0.25 gives a
		// scale of 0.75.
		bgmVolumeScale = (max-min)*sliderBgmVolume.Value+min;
		Debug.Log("Chenged Slider : "+sliderBgmVolume.Value+" > "+bgmVolumeScale);
		SoundManager.SetVolumeScaleBGM(bgmVolumeScale);
	}
	
	//====================================================
	// Sliderのイベント処理：SE音量
	//====================================================
	void SliderChangedSeVolume(IUIObject obj) {
		isUpdate = true;
		float min = UserData.Option().SeVolumeScaleMin;
		float max = UserData.Option().SeVolumeScaleMax;
		// Same mapping as the music slider, using the effects range from user options.
		seVolumeScale = (max-min)*sliderSeVolume.Value+min;
		Debug.Log("Chenged Slider : "+sliderSeVolume.Value+" > "+seVolumeScale);
		SoundManager.SetVolumeScaleSE(seVolumeScale);
	}
}
