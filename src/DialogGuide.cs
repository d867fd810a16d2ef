/*
 * Shows a guide page whose texts come from an inspector list. Each GuideTextInfo pairs a
 * SpriteText with a string key, and Awake localizes every pair through StringsManager. The page
 * buttons only play a sound here, and OnClose sets an Ok result before killing the dialog.
 */
using UnityEngine;

[System.Serializable]
public class GuideTextInfo {
	[SerializeField]
	private SpriteText text;
	public SpriteText Text {
		get { return text; }
	}
	
	[SerializeField]
	private string key;
	public string Key {
		get { return key; }
	}
}

public class DialogGuide : DialogBase {
	
	[SerializeField]
	private GuideTextInfo [] guideTextList;
	public GuideTextInfo [] GuideTextList {
		get { return guideTextList; }
	}
	
	// Use this for initialization
	void Awake () {
		base.init();
		
		for(int cnt = 0; cnt < guideTextList.Length; ++cnt){
			StringsManager.SetString(guideTextList[cnt].Text, guideTextList[cnt].Key, StringsManager.FontType.Text);
		}
	}
	
	// Update is called once per frame
	void Update () {
		base.updateTransition();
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
		Result = DialogResult.Ok;
		
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cancel);
		
		Kill();
	}
	
	// ページ切り替え
	public void OnPrev()
	{
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
	}
	
	public void OnNext()
	{
		// サウンド再生
		SoundManager.PlaySound(SoundManager.SoundID.Cursor);
	}
}
