/*
 * Settings dialog for the in-game effect level and the FPS display. Awake copies both values from
 * the user options into local fields and widgets. The buttons change these local copies, and FPS
 * changes take effect immediately through FpsWatcher. OnClose writes the copies back and saves
 * user data only when isUpdate shows a change, then closes the dialog.
 */
using UnityEngine;

public class DialogSecret : DialogBase {
	//====================================================
	// 管理変数
	//====================================================
	bool isUpdate;
	
	//====================================================
	// 設定変数
	//====================================================
	int effectLevel;		// ゲーム内エフェクト描画レベル
	bool isShowFps;			// FPS表示
	
	//====================================================
	// Public Field
	//====================================================
	public SpriteText textTitle;

	public SpriteText textGameEffectsTitle;		// テキスト(ゲーム内エフェクト描画レベル)
	public SpriteText textGameEffectsValue;		// テキスト(ゲーム内エフェクト描画レベル値)

	public UIRadioBtn radioFpsOn;				// ラジオボタン(FPS表示ON)
	public UIRadioBtn radioFpsOff;				// ラジオボタン(FPS表示OFF)

	public SpriteText textFpsTitle;				// テキスト(FPS表示ON/OFF)

	
	//====================================================
	// MonoBehaviour co.
	//====================================================
	void Awake () {
		base.init();
		
		load();
		
		// Both radios are cleared first so that exactly one ends up selected from isShowFps.
		radioFpsOn.defaultValue  = radioFpsOn.Value  = false;
		radioFpsOff.defaultValue = radioFpsOff.Value = false;

		// FPS状態(初期化)
		if(isShowFps) {
			radioFpsOn.defaultValue   = radioFpsOn.Value  = true;
		}
		if(!isShowFps) {
			radioFpsOff.defaultValue  = radioFpsOff.Value = true;
		}
		
		// 文字列の設定
		StringsManager.SetString(textTitle, "dlg_title_secret", StringsManager.FontType.Title);
		StringsManager.SetString(textGameEffectsTitle, "dlg_s_game_effects", StringsManager.FontType.Text);
		// Passes the number itself as the text rather than a string key.
		StringsManager.SetString(textGameEffectsValue, effectLevel.ToString(), StringsManager.FontType.Text);
		StringsManager.SetString(textFpsTitle, "dlg_s_show_fps", StringsManager.FontType.Text);
		isUpdate = false;
	}
	void Update () {
		base.updateTransition();
	}
	
	
	//====================================================
	// 設定読み込み
	//====================================================
	void load() {
		effectLevel    = UserData.Option().EffectLevel;
		isShowFps      = UserData.Option().IsShowFps;
	}

	//====================================================
	// 設定保存
	//====================================================
	void save() {
		// Nothing is written or saved if the dialog closes without a change.
		if(false == isUpdate) {
			return;
		}
		UserData.Option().EffectLevel    = effectLevel;
		UserData.Option().IsShowFps      = isShowFps;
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
	// ボタンのイベント処理：ゲーム内エフェクト描画レベル（前）
	//====================================================
	public void OnPrevGameEffectsValue() {
		// Kept within 0..3; at 0 the decrement is undone and the method returns without a sound,
		// text update or change flag.
		effectLevel--;
		if(effectLevel < 0) {
			effectLevel = 0;
			return;
		}
		isUpdate = true;
		textGameEffectsValue.Text = effectLevel.ToString();
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
	}

	//====================================================
	// ボタンのイベント処理：ゲーム内エフェクト描画レベル（次）
	//====================================================
	public void OnNextGameEffectsValue() {
		effectLevel++;
		// At 3, Next moves to 4, returns to 3 and exits the same way.
		if(3 < effectLevel) {
			effectLevel = 3;
			return;
		}
		isUpdate = true;
		textGameEffectsValue.Text = effectLevel.ToString();
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
	}

	//====================================================
	// ボタンのイベント処理：ラジオボタン（FPS表示ON）
	//====================================================
	public void RadioButtonSelectedFpsOn() {
		// Reselecting the current state does nothing, so no sound plays and no change is flagged.
		if(isShowFps) {
			return;
		}
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		isUpdate = true;
		isShowFps = true;
		FpsWatcher.Show();
	}
	
	//====================================================
	// ボタンのイベント処理：ラジオボタン（FPS表示OFF）
	//====================================================
	public void RadioButtonSelectedFpsOff() {
		if(!isShowFps) {
			return;
		}
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
		
		isUpdate = true;
		isShowFps = false;
		FpsWatcher.Hide();
	}
}
