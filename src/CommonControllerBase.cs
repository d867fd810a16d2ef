/*
 * Base for the common button overlay, placed on GUI layer 5, which records pressed buttons as a
 * CodeFlags bit mask. Its input returns early while the UI manager blocks input and does nothing
 * more.
 */
using UnityEngine;

public class CommonControllerBase : DialogBase {
	//====================================================
	// システム変数
	//====================================================
	protected CodeFlags down;
		
	//====================================================
	// ユーザ変数
	//====================================================
	public bool isEnableGuide;

	//====================================================
	// Enum
	//====================================================
	[System.Flags]
	public enum CodeFlags {
		Clear	= 0x00,
		
		Pause	= 0x01,
		Guide	= 0x02,

		Retry	= 0x04,

		All		= Pause | Guide | Retry,
	}

	//====================================================
	// Public Method
	//====================================================
	protected override void init() {
		guiLayer = GuiManager.GuiLayer.Layer5;
		base.init();
	}
	
	//====================================================
	// Protected Method
	//====================================================
	protected virtual void input() {
		if(GuiManager.GetUIManager().blockInput) {
			return;
		}
	}
	
	//====================================================
	// Public Method
	//====================================================
	public bool Down(CodeFlags code) {
		// True only when every bit in code is set: Down(Pause | Retry) needs both, and Down(Clear)
		// is always true because its mask is zero.
		return (down & code) == code;
	}
}
