/*
 * Drives a panel of pause, guide and retry buttons. Button callbacks set bits in the down mask,
 * and other code polls them through Down. Update clears the mask before input, so a flag raised by
 * a callback stays visible only until this object's next Update. The guide button's visibility
 * follows isEnableGuide when the object wakes and whenever it is shown or hidden.
 */
using UnityEngine;

public class CommonController : CommonControllerBase {
	//====================================================
	// ユーザ変数
	//====================================================
	public UIPanel PanelButtons;

	[SerializeField]
	private UIButton buttonGuide;
	
	//====================================================
	// MonoBehaviour co.
	//====================================================
	void Awake() {
		base.init();
		
		if(null == PanelButtons) {
			Debug.LogError(transform.name+" : not found a Panel");
		}
		
		setupOptions();
	}

	void Update () {
		updateTransition();
		
		// Clearing here makes each press a one-frame event rather than a held state.
		down = CodeFlags.Clear;

		input();
	}

	//====================================================
	// Public Method
	//====================================================
	public override void Show() {
		setupOptions();
		base.Show();
	}

	public override void Hide() {
		setupOptions();
		base.Hide();
	}
	
	//====================================================
	// Protected Method
	//====================================================
	protected override void input() {
		base.input();
	}

	//====================================================
	// Private Method
	//====================================================
	private void setupOptions() {
		buttonGuide.transform.gameObject.SetActiveRecursively(isEnableGuide);
	}

	//====================================================
	// ボタンのイベント処理
	//====================================================
	public void OnPause() {
		// OR keeps any other flags raised since the last clear.
		down |= CodeFlags.Pause;
	}
	
	public void OnGuide() {
		down |= CodeFlags.Guide;
	}
		
	public void OnRetry() {
		down |= CodeFlags.Retry;
	}
}
