using UnityEngine;

/// <summary>
/// クレジットダイアログ
/// </summary>
public class DialogCredits : DialogBase {
	
	#region inspector
	public SpriteText textCopyright;
	#endregion
	
	// Editor用
	[SerializeField]
	private UIPanel [] panelList;
	public UIPanel [] PanelList {
		get { return panelList; }
	}
	
	// Use this for initialization
	void Awake() {
		// ベース初期化
		base.init();
		
		string text = "";
		text += "Ver." + MyApplication.Version().VersionName() + "\n";
		text += "build" + MyApplication.Version().BuildName() + "\n";
		text += "\n";
		text += MyApplication.Copyright() + "\n";
		text += MyApplication.CompanyName();
		
		StringsManager.SetString(textCopyright, text, StringsManager.FontType.Text);
	}
	
	void Start()
	{
		// All panels start their transitions at once; how they follow each other is set on the
		// panels.
		for(int cnt = 0; cnt < panelList.Length; ++cnt){
			panelList[cnt].BringIn();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// ベース更新
		base.updateTransition();
		
		// 最後のパネルが遷移完了している状態なら終了
		if(0 < panelList.Length && !panelList[panelList.Length - 1].IsTransitioning){
			OnClose();
		}
	}
	
	// 表示
	public override void Show() {
		base.Show();
	}
	
	// 終了
	public void OnClose()
	{
		Result = DialogResult.Ok;
		
		Kill();
	}
}
