/*
 * Runs the main menu scene. Start hides buttons according to the build flags, registers the GUI
 * camera, builds the area list and the level grid from StageManager's current area and level, and
 * translates the option texts. About 0.1 s later it opens the panel named by the scene parameter.
 * A tap on an area checks its locks and may switch StageManager's current area, rebuilding the
 * level grid. A tap on a level selects it, and a second tap on the same level starts the game.
 * Dialogs share the single dialog slot: opening one clears this GUI layer's camera, and
 * OnCloseDialog registers it again.
 */
using System;
using UnityEngine;

/// <summary>
/// メインメニュー制御クラス.
/// </summary>
public class MainMenu : MonoBehaviour
{
  // アクティブなダイアログ.
  private DialogBase dialog = null;

  //ダイアログ表示用
  private DialogBase msgbox = null;

  // 状態.
  private State state = State.Wait;

  /// <summary>
  /// 状態.
  /// </summary>
  enum State
  {
    Wait,		// 停止.
    Idle,		// アイドル.
    DoDialog,	// ダイアログ.
  }

  // ベストカップルマークの子供.
  private PackedSprite[] bestCoupleMarks = new PackedSprite[8];

  // メインパネルマネージャー.
  public UIPanelManager PanelManagerMainMenu;

  // タイトル.
  public UIPanel PanelMainTitle;

  // エリア詳細リスト.
  public UIScrollList AreaList;
  /// <summary>
  /// Each area list item is instantiated from this prefab; the code casts every item to AreaButton.
  /// </summary>
  public GameObject PrefabAreaButton;

  // レベル詳細.
  public UIPanel PanelSelectLevel;
  public GameObject PrefabLevelButton;
  /// <summary>
  /// One level button is created under each of these transforms, and slot index i is level number i
  /// of the current area. The array length therefore caps how many levels of an area can be shown.
  /// </summary>
  public Transform[] ButtonsPosition;
  public SpriteText SelectedAreaName;
  public Transform BestCoupleMarkPosition;
  public GameObject PrefabBestCoupleMark;
  public Transform ThumbnailPosition;
  /// <summary>
  /// Recreated by createThumbnail on every level setup and parented to the level panel. Its sprite
  /// state is 0 with no level selected and level+1 otherwise.
  /// </summary>
  private PackedSprite thumbnail = null;
  public Transform StarsMarkPosition;
  public GameObject PrefabStarsMark;
  /// <summary>
  /// Sprite state 0 means no level is selected and 1 means not cleared or no prize. States 2, 3 and
  /// 4 stand for prizes S, SS and SSS.
  /// </summary>
  private PackedSprite starsMark = null;
  /// <summary>
  /// Shows "best moves / level moves" for a cleared level and is empty otherwise.
  /// </summary>
  public SpriteText Moves;

  // 描画カメラ.
  [SerializeField]
  private Camera guiCamera;
	
  //選択状態
  private int selectedAreaNumber = -1;
  /// <summary>
  /// -1 means no level is chosen. A tap on the level equal to this value starts the game instead of
  /// moving the cursor.
  /// </summary>
  private int selectedLevelNumber = -1;

  // テキスト.
  [SerializeField]
  private SpriteText textGameControls;
  [SerializeField]
  private SpriteText textCameraControls;
  [SerializeField]
  private SpriteText textSounds;
  [SerializeField]
  private SpriteText textData;
  [SerializeField]
  private SpriteText textCredits;

  // GUI レイヤー.
  private GuiManager.GuiLayer guiLayer = global::GuiManager.GuiLayer.Layer1;

  // 開発者用.
  public UIButton[] ButtonsDebug;
  public UIButton[] ButtonsFullGame;

  // 開発ゲーム開始用.
  private int areanum;
  /// <summary>
  /// Zero-based indices changed only by the debug GUI, which shows them plus one.
  /// </summary>
  private int levelnum;

  /// <summary>
  /// When true, createAreaButton appends one extra placeholder item after the real areas.
  /// setupAreaButton leaves that item blank, and selectedAreaButton answers it only with the error
  /// sound. Start sets the flag to false only in demo builds.
  /// </summary>
  private bool isComingSoon = true;

  void Start()
  {
    MyApplication.SetDefaultScreenOrientation();

    //ゲームの完成度による表記変更
    if(MyApplication.IsDemo()){//デモの場合
      isComingSoon = false;
    }else{//フルの場合　ボタンを消す
      foreach (UIButton btn in ButtonsFullGame) {
	btn.gameObject.SetActiveRecursively(false);
      }
    }
    // This loop runs in every build, so the full-game buttons end up hidden whatever the demo
    // check decided; that check still sets isComingSoon.
    foreach (UIButton btn in ButtonsFullGame) {
      btn.gameObject.SetActiveRecursively(false);
    }
    //デバッグボタンを消す
    if(!MyApplication.IsDebug()){
      // エフェクト設定.
      UserData.Option().EffectLevel = 3;

      // フレーム設定.
      UserData.Option().IsShowFps = false;

      // ボタン無し.
      foreach (UIButton btn in ButtonsDebug) {
        // Outside debug builds the debug buttons are hidden, and the effect level and FPS options
        // set just above replace any saved values.
        btn.gameObject.SetActiveRecursively(false);
      }
    }

    //かりガギ
    foreach (UIButton btn in ButtonsFullGame) {
      StringsManager.SetString(btn.spriteText, "btn_title_fullgame", StringsManager.FontType.Title);
    }
		
    // GuiManager check.
    if (Application.isEditor) {
      // Only in the editor, a missing GuiManager or camera is logged; Start carries on either way.
      GuiManager gman = GameObject.FindObjectOfType(typeof(GuiManager)) as GuiManager;
      if (gman == null) {
        Debug.LogError(name + " : not found GuiManager");
      }
      if (guiCamera == null) {
        Debug.LogError(name + " : not found Camera");
      }
    }
    // カメラを全体リストへ登録.
    GuiManager.SetCamera(
      guiCamera,
      1 << LayerMask.NameToLayer("GUI"),
      Mathf.Infinity,
      guiLayer//guiﾚｲﾔにｶﾒﾗ設定
    );
		
    // 各リストの生成.
    createAreaButton();
    // Both builders read StageManager's current area and level, so on returning to the menu the
    // previous area and level are selected again.
    createLevelButton();
		
    //テキスト翻訳.
    StringsManager.SetString(textGameControls, "mm_o_game_controls", StringsManager.FontType.Text);
    StringsManager.SetString(textCameraControls, "mm_o_camera_controls", StringsManager.FontType.Text);
    StringsManager.SetString(textSounds, "mm_o_sounds", StringsManager.FontType.Text);
    StringsManager.SetString(textData, "mm_o_data", StringsManager.FontType.Text);
    StringsManager.SetString(textCredits, "mm_o_credits", StringsManager.FontType.Text);
		
    // begin runs after 0.1 s through Invoke and picks a panel from SceneChanger.Param, while the
    // title panel is brought in right away.
    state = State.Idle;
    Invoke("begin", 0.10f);
    PanelMainTitle.BringIn ();
  }

  /// <summary>
  /// GUI表示.
  /// </summary>
  private void OnGUI()
  {
    if (PanelManagerMainMenu.CurrentPanel == null) {
      return;
    }
    // The immediate-mode debug GUI is drawn only while the Title panel is current and only in
    // debug builds. The other panel cases draw nothing.
    switch (PanelManagerMainMenu.CurrentPanel.name) {
    case "Title":
      if(MyApplication.IsDebug()){
        gui();
      }
      break;

    case "Select Area":
      break;

    case "Select Level":
      break;

    case "Options":
      break;
    }
  }

  // 開発者用.
  private void gui()
  {
    // Scales every GUI rect from a 480-unit-wide layout to the screen. On a 960-pixel-wide screen
    // cf is 2, so the 32x32 buttons draw at 64x64.
    float cf = (float)Screen.width / 480;
    Matrix4x4 newmtx = Matrix4x4.Scale(new Vector3(cf, cf, cf));
    GUI.matrix = newmtx;

    if (GUI.Button (new Rect (0, 0, 32, 32), "-")) {
      // The area index is held between 0 and GetNumberOfAreas()-1. Changing the area resets the
      // level to 0 so that levelnum stays valid for the new area.
      if (0 < areanum) {
        areanum--;
        levelnum = 0;
      }
    }
    if (GUI.Button (new Rect (32, 0, 32, 32), "+")) {
      if (areanum + 1 < StageManager.GetNumberOfAreas()) {
        areanum++;
        levelnum = 0;
      }
    }
    GUI.Label (new Rect (64, 0, 80, 32), "Area:" + (areanum + 1));
    GUI.Label (new Rect (144, 0, 200, 32), StageManager.GetAreaName(areanum));
		
    if (GUI.Button (new Rect (0, 32, 32, 32), "-")) {
      if (0 < levelnum) {
        levelnum--;
			}
    }
    if (GUI.Button (new Rect (32, 32, 32, 32), "+")) {
      // The level bound uses the debug area areanum, not StageManager's current area.
      if (levelnum + 1 < StageManager.GetNumberOfLevels(areanum)) {
        levelnum++;
      }
    }
    GUI.Label (new Rect (64, 32, 80, 32), "Level:" + (levelnum + 1));
    GUI.Label (new Rect (144, 32, 200, 32), StageManager.GetLoadLevelName(areanum, levelnum));
		
    if (GUI.Button(new Rect(0, 64, 64, 32), "Reset")) {
      // Reset clears the stored level result but keeps its unlock flag, which is read before the
      // reset and written back after it.
      bool isUnlock = UserData.Result().GetLevelResultInfo(areanum, levelnum).IsUnlock;
      UserData.Result().ResetLevelResultInfo(areanum, levelnum);
      UserData.Result().GetLevelResultInfo(areanum, levelnum).IsUnlock = isUnlock;
    }
    if (GUI.Button(new Rect(0, 96, 64, 32), "LV lock")) {
      bool isUnlock = UserData.Result().GetLevelResultInfo(areanum, levelnum).IsUnlock;
      UserData.Result().GetLevelResultInfo(areanum, levelnum).IsUnlock = !isUnlock;
    }
    GUI.Label (new Rect (64, 96, 64, 32), UserData.Result().GetLevelResultInfo(areanum, levelnum).IsUnlock.ToString());
		
    if (GUI.Button(new Rect(0, 224, 64, 32), "Hint")) {
      UserData.Secret().IsHint = !UserData.Secret().IsHint;
    }
    GUI.Label (new Rect (64, 224, 80, 32), UserData.Secret().IsHint.ToString());
		
    // Unlocks every area and every level in StageManager.
    if (GUI.Button(new Rect(0, 256, 64, 32), "All Unlock")) {
      StageManager.DoUnlockAllAreas();
      StageManager.DoUnlockAllLevels();
    }

    if (GUI.Button(new Rect(0, 288, 64, 32), "ReStart")) {
      // Saves user data, then goes back to the root scene without the loading icon and stops sound
      // and BGM.
      UserData.Save();
      SoundManager.StopSound();
      SceneChanger.IsLoadingIcon = false;
      SceneChanger.NextScene("Root Scene");
      SoundManager.StopBGM();
    }
  }

  /// <summary>
  /// ダイアログ終了通知.
  /// </summary>
  private void OnCloseDialog()
  {
    // Undoes the steps that open a dialog. It returns to Idle and empties the dialog slot so that
    // another dialog can open. It then registers the GUI camera again with the same mask, distance
    // and layer as Start.
    state = State.Idle;
    dialog = null;
    GuiManager.SetCamera(
      guiCamera,
      1 << LayerMask.NameToLayer("GUI"),
      Mathf.Infinity,
      guiLayer
    );
  }

  /// <summary>
  /// エリアリスト生成.
  /// </summary>
  private void createAreaButton()
  {
    // Creates one item per area in area order, so a list index equals an area number.
    // selectedAreaButton maps a tap back to that index by comparing button references.
    int max = StageManager.GetNumberOfAreas();
    AreaButton btn;
		
    for (int i = 0; i < max; ++i) {
      btn = (AreaButton)AreaList.CreateItem(PrefabAreaButton);
      btn.Button.SetValueChangedDelegate(selectedAreaButton);
    }

    // The placeholder is always the last item, at index AreaList.Count-1.
    if(isComingSoon){
      btn = (AreaButton)AreaList.CreateItem(PrefabAreaButton);
      btn.Button.SetValueChangedDelegate(selectedAreaButton);
    }

    setupAreaButton();
		
    // If StageManager holds a valid current area, that area gets the cursor and the list scrolls
    // to it.
    if (StageManager.IsValidCurtAreaNumber()) {
      selectedAreaNumber = StageManager.CurtAreaNumber;
      activeAreaButton();
      AreaList.ScrollToItem(selectedAreaNumber, 0.10f);
    }
  }
	
  /// <summary>
  /// エリアリストセットアップ.
  /// </summary>
  private void setupAreaButton()
  {
    int numLevel, bestCouplesMax, bestCouples, stars, starMax;
		
    for (int areano = 0; areano < AreaList.Count; ++areano) {
			
      AreaButton btn = (AreaButton)AreaList.GetItem(areano);
      AreaInfo area = StageManager.GetAreaInfo(areano);
      AreaResultInfo areaResult = UserData.Result().GetAreaResultInfo(areano);
      // Each item is first reset to no name, no scores and Unexecuted, so reruns from OnPlay leave
      // no stale display.
      btn.SetName(false, string.Empty);
      btn.SetScoreStars(false, 0, 0);
      btn.SetScoreBestCouples(false, 0, 0);
      btn.SetButton(AreaButton.ButtonState.Unexecuted);
			
      // The placeholder is the final index, so breaking here skips nothing else and leaves it
      // blank.
      if (isComingSoon && areano == AreaList.Count - 1) {
	break;
      } else if (area.IsPowerLocked()) {
        // The power lock is checked before the unlock flag, so a power-locked area shows neither a
        // name nor scores even when it is unlocked.
        btn.SetButton(AreaButton.ButtonState.PowerLocked);
      } else if (!areaResult.IsUnlock) {
	// ロック中.
        btn.SetName(area.AreaName);
        btn.SetButton(AreaButton.ButtonState.Lock);
				
      } else if (areaResult.IsUnlock) {
	// エリアのアンロック状態とベストカップル数
        btn.SetName(area.AreaName);
        // Trophy None maps to the Lock trophy state, and any trophy value not listed maps to
        // Unknown.
        Rate.Trophy trophy = Rate.RateToTrophy(areano);
        switch (trophy) {
        case Rate.Trophy.Platina:
          btn.SetTrophy(AreaButton.TrophyState.Platina); break;
        case Rate.Trophy.Gold:
          btn.SetTrophy(AreaButton.TrophyState.Gold); break;
        case Rate.Trophy.Silver:
          btn.SetTrophy(AreaButton.TrophyState.Silver); break;
        case Rate.Trophy.Blonze:
          btn.SetTrophy(AreaButton.TrophyState.Blonze); break;
        case Rate.Trophy.None:
          btn.SetTrophy(AreaButton.TrophyState.Lock); break;
        default:
          btn.SetTrophy(AreaButton.TrophyState.Unknown); break;
        }
				
	// エリアに含まれるレベル数を取得.
        numLevel = StageManager.GetNumberOfLevels(areano);
	// Each level is worth three stars, so an area with 12 levels has a starMax of 36.
	starMax = numLevel * 3;
				
        stars = 0;
        bestCouplesMax = StageManager.GetBestCouplesTotalOfArea(areano);
        bestCouples = 0;
				
	// レベルリストをループして、
	// レベルを基にベストカップル数とスコアを計算してボタンの情報を更新.
        for (int leveno = 0; leveno < numLevel; ++leveno) {
          LevelResultInfo levelResult = UserData.Result().GetLevelResultInfo(areano, leveno);
          if (null != levelResult) {
						// Adds the stars for each level's prize and its best couples. A level with
						// a null result adds nothing.
						stars += Rate.PrizeToStars(Rate.RateToPrize(StageManager.GetLevelInfo(areano, leveno), levelResult));
						bestCouples += levelResult.BestCouples;
					}
				}

        // Scores are shown only after the area has been played. An accomplishment rate of 1 or
        // more marks the area Completed, and any lower rate marks it Cleared.
        if (UserData.Result().IsPlayedArea(areaResult.AreaNumber)) {
          if (1f <= Rate.RateToAccomplishmentRate(areaResult.AreaNumber)) {
            btn.SetButton(AreaButton.ButtonState.Completed);
          } else {
            btn.SetButton(AreaButton.ButtonState.Cleared);
          }
          btn.SetScoreStars(true, stars, starMax);
          btn.SetScoreBestCouples(true,bestCouples, bestCouplesMax);
        } else {
          btn.SetButton(AreaButton.ButtonState.UnCleared);
        }
      }
    }
  }
	
  /// <summary>
  /// エリアボタンタップされた通知.
  /// </summary>
  /// <param name="obj">Object.</param>
  private void selectedAreaButton(IUIObject obj)
  {
    AreaButton abtn;
    int select = -1;
		
    // The tapped item is found by button reference; select stays -1 when nothing matches.
    for (int i = 0; i < AreaList.Count; ++i) {
      abtn = (AreaButton)AreaList.GetItem(i);
      if (obj == abtn.Button) {
        select = i;
        break;
      }
    }

    // The placeholder is checked before the -1 check. Its index is Count-1, which is at least 0,
    // so an unmatched tap never reaches this branch.
    if(isComingSoon && select == AreaList.Count-1){
      SoundManager.PlaySound(SoundManager.SoundID.Error);
    }else if (select < 0) {
      return;
    } else if (StageManager.GetAreaInfo(select).IsPowerLocked()) {
      // A power-locked area always plays the error sound. Only demo builds also open the
      // full-version message box, and only when no dialog is already open. The box's OK button
      // calls OnCloseDialog.
      SoundManager.PlaySound(SoundManager.SoundID.Error);
      if(MyApplication.IsDemo()){
        if (dialog == null) {
                    dialog = ((GameObject)Instantiate(Resources.Load("Dialogs/DialogMessageBox"))).GetComponent<DialogBase>();
          ((DialogMessageBox)dialog).SetOkDelegate(OnCloseDialog);
          ((DialogMessageBox)dialog).Show(DialogMessageBox.DefaultButton.Ok, "msgbox_full_only");
          // The same opening steps as createDialog: enable the fill, show the dialog, enter
          // DoDialog and clear this GUI layer's camera until OnCloseDialog registers it again.
          dialog.SetActiveFill(true);
          dialog.Show();
          state = State.DoDialog;
          GuiManager.ClearCamera(guiLayer);
        }
      }
    } else if (!UserData.Result().GetAreaResultInfo(select).IsUnlock) {
      // Unlocked areas that fail IsValidAreaNumber do nothing at all.
      SoundManager.PlaySound(SoundManager.SoundID.Error);
    } else if (StageManager.IsValidAreaNumber(select)) {
			// アロックされていれば.
      selectedAreaNumber = select;
      activeAreaButton();
			
      SoundManager.PlaySound(SoundManager.SoundID.Ok);

			// 現在のエリアと異なるエリアを選択した場合は、存在しないレベル.
      if (StageManager.CurtAreaNumber != select) {
        // Only a change of area resets the level selection and rebuilds the level grid and
        // thumbnail. Choosing the current area again keeps the previous level cursor.
        StageManager.CurtAreaNumber = select;
        StageManager.CurtLevelNumber = -1;
        selectedLevelNumber = -1;
        setupLevelButton();
        activeLevelButton();
      }

      // The level panel opens whether or not the area changed.
      PanelManagerMainMenu.BringIn("Select Level");

    }
  }
	
  /// <summary>
  /// サムネイルの生成.
  /// </summary>
  /// <param name="area">Area.</param>
  private void createThumbnail(int area, int select)
  {
    // A negative area (no current area) leaves any existing thumbnail as it is.
    if (area < 0) {
      return;
    }
    // Destroys the previous thumbnail so that only one exists under the level panel.
    if (thumbnail) {
      Destroy(thumbnail.transform.gameObject);
      thumbnail = null;
    }

    // サムネイルは別途読み込む
    string path = "thumbnail/" + StageManager.GetAreaInfo(area).ThumbnailName;
    // The prefab is loaded from Resources using the area's ThumbnailName under the thumbnail
    // folder.
    thumbnail = ((GameObject)Instantiate(Resources.Load(path))).GetComponent<PackedSprite>();
    if (thumbnail == null) {
      Debug.LogError(name + " : " + path + "が見つかりません。");
    }
    thumbnail.transform.position = ThumbnailPosition.position;
    // Parented to the level panel so that it moves with the panel.
    thumbnail.transform.parent = PanelSelectLevel.transform;
    thumbnail.renderCamera = guiCamera;
    setThumbnail(select);
  }
	
  /// <summary>
  /// サムネイルの状態変更.
  /// </summary>
  private void setThumbnail(int select)
  {
    // State 0 is the image for no selection, and level i uses state i+1; for example, level 0 uses
    // state 1. createThumbnail must have set thumbnail first.
    if (select < 0) {
      thumbnail.SetState(0);
    } else {
      thumbnail.SetState(select + 1);
    }
  }
	
  /// <summary>
  /// エリアのボタン状態を更新.
  /// </summary>
  private void activeAreaButton()
  {
    // Moves the cursor to selectedAreaNumber and copies that item's shown name into
    // SelectedAreaName. With -1 no item gets the cursor and the label keeps its old text.
    for (int i = 0; i < AreaList.Count; ++i) {
      AreaButton abtn = (AreaButton)AreaList.GetItem(i);
      if (selectedAreaNumber == i) {
        abtn.SetCursor(true);
        StringsManager.SetString(SelectedAreaName, abtn.TextName.Text, StringsManager.FontType.Text);
      } else {
        abtn.SetCursor(false);
      }
    }
  }
	
  /// <summary>
  /// レベルリスト生成.
  /// </summary>
  private void createLevelButton()
  {
    // ボタン生成.
    for (int i = 0; i < ButtonsPosition.Length; ++i) {
      // Each button is parented to its slot transform so that setupLevelButton,
      // selectedLevelButton and activeLevelButton can find it with GetComponentInChildren.
      LevelButton lbtn = ((GameObject)Instantiate(PrefabLevelButton, 
        ButtonsPosition[i].position, 
        Quaternion.identity)).GetComponent<LevelButton>();
      lbtn.transform.parent = ButtonsPosition[i];
      lbtn.Button.SetValueChangedDelegate(selectedLevelButton);
    }
    // マーク生成.
    for (int i = 0; i < bestCoupleMarks.Length; ++i) {
      // A fixed pool of eight marks is created at the panel position. activeLevelButton positions
      // and shows them later.
      bestCoupleMarks[i] = ((GameObject)Instantiate(
        PrefabBestCoupleMark, 
        PanelSelectLevel.transform.position, 
        Quaternion.identity)).GetComponent<PackedSprite>();
      bestCoupleMarks[i].transform.parent = PanelSelectLevel.transform;
      bestCoupleMarks[i].renderCamera = guiCamera;
    }
		
    // スターマーク作成.
    starsMark = ((GameObject)Instantiate(PrefabStarsMark, 
      StarsMarkPosition.position, Quaternion.identity)).GetComponent<PackedSprite>();
    starsMark.transform.parent = PanelSelectLevel.transform;
    starsMark.renderCamera = guiCamera;
    Moves.Text = string.Empty;
		
    // setupLevelButton and activeLevelButton use the buttons, marks and star mark created above,
    // so they must come after them.
    setupLevelButton();
		
    if (StageManager.IsValidCurtLevelNumber()) {
      selectedLevelNumber = StageManager.CurtLevelNumber;
      activeLevelButton();
    }
  }
	
  /// <summary>
  /// レベルリストセットアップ.
  /// </summary>
  private void setupLevelButton()
  {
    // Only logs the problem. Levels past the slot count simply get no button.
    if (ButtonsPosition.Length < StageManager.GetNumberOfCurtLevels()) {
      Debug.LogError("setupLevelButton");
    }

    for (int i = 0; i < ButtonsPosition.Length; ++i) {
      // ボタン取得.
      LevelButton lbtn = ButtonsPosition[i].GetComponentInChildren<LevelButton>();

      // ステータスをクリア.
      lbtn.SetName(false, string.Empty);
      lbtn.SetNew(false);
      lbtn.SetBestMark(false);
      lbtn.SetButton(LevelButton.ButtonState.UnExecuted);
      lbtn.SetCursor(false);
			
      // Slots past the current area's level count stay cleared and Unexecuted.
      if (StageManager.GetNumberOfCurtLevels() <= i) {
        continue;
      }

      lbtn.Button.SetState(0);

      LevelInfo linfo =  StageManager.GetCurtAreaOfLevelInfo(i);
      LevelResultInfo lresult = UserData.Result().GetLevelResultInfo(
        StageManager.CurtAreaNumber, i);

      // As with areas, the power lock wins over the unlock flag.
      if(linfo.IsPowerLocked()){
        lbtn.SetButton(LevelButton.ButtonState.PowerLocked);
      }else if (!lresult.IsUnlock) {
				// ロック.
        lbtn.SetButton(LevelButton.ButtonState.Lock);
      } else if (lresult.IsUnlock) {

				// 名前.
        lbtn.SetName((i + 1).ToString("D2"));
				
        // Unlocked levels are named one-based with two digits, so index 0 shows "01". Unplayed
        // levels get sprite state 2 and the New flag. Cleared levels show a prize, and played but
        // uncleared ones show UnCleared.
        if (!lresult.IsPlayed()) {
          lbtn.SpriteButton.SetState(2);
          lbtn.SetNew(true);
        } else if (lresult.IsCleared()) {
					// ベストマーク.
          if (lresult.NeedCouples == lresult.BestCouples) {
            // The best mark appears only when the best couples equal the couples needed.
            lbtn.SetBestMark(true);
          }
          // スコア.
          switch (Rate.RateToPrize(linfo, lresult)) {
            // Prizes S, SS and SSS get their own button states, and any other prize shows plain
            // Cleared.
            case Rate.Prize.S:
            lbtn.SetButton(LevelButton.ButtonState.S);
              break;
            case Rate.Prize.SS:
            lbtn.SetButton(LevelButton.ButtonState.SS);
              break;
            case Rate.Prize.SSS:
            lbtn.SetButton(LevelButton.ButtonState.SSS);
              break;
            default:
            lbtn.SetButton(LevelButton.ButtonState.Cleared);
              break;
          }
        } else {
          lbtn.SetButton(LevelButton.ButtonState.UnCleared);
          lbtn.SetNew(false);
        }
      }
    }
		
    // Recreates the thumbnail for the current area each time, in the state of the selected level.
    createThumbnail(StageManager.CurtAreaNumber, selectedLevelNumber);
  }

  /// <summary>
  /// レベルボタンタップされた通知.
  /// </summary>
  /// <param name="obj">Object.</param>
  private void selectedLevelButton(IUIObject obj)
  {
    LevelButton lbtn;
    int select = -1;
		
    // Finds the tapped slot by button reference, as selectedAreaButton does.
    for (int i = 0; i < ButtonsPosition.Length; ++i) {
      lbtn = ButtonsPosition[i].GetComponentInChildren<LevelButton>();
      if (obj == lbtn.Button) {
        select = i;
        break;
      }
    }

    if (0 <= select) {
      // Taps on slots beyond the current area's level count are ignored.
      if (StageManager.GetNumberOfCurtLevels() <= select) {
        return;
      }
      
      LevelInfo linfo = StageManager.GetLevelInfo(StageManager.CurtAreaNumber, select);
      // Handled like power-locked areas: the error sound always plays, and the message box opens
      // only in demo builds with no open dialog.
      if(linfo.IsPowerLocked()){//デモで使えないレベルはポップアップ
        SoundManager.PlaySound(SoundManager.SoundID.Error);
        if(MyApplication.IsDemo()){
          if (dialog == null) {
                    dialog = ((GameObject)Instantiate(Resources.Load("Dialogs/DialogMessageBox"))).GetComponent<DialogBase>();
            ((DialogMessageBox)dialog).SetOkDelegate(OnCloseDialog);
            ((DialogMessageBox)dialog).Show(DialogMessageBox.DefaultButton.Ok, "msgbox_full_only");
            dialog.SetActiveFill(true);
            dialog.Show();
            state = State.DoDialog;
            GuiManager.ClearCamera(guiLayer);
          }
        }
      }else if (!UserData.Result().GetLevelResultInfo(StageManager.CurtAreaNumber, select).IsUnlock) {
				// ロック中.
        SoundManager.PlaySound(SoundManager.SoundID.Error);
      } else {
        // A first tap selects the level and plays the cursor sound. A tap on the level already
        // selected starts the game if StageManager accepts the level number.
        if (selectedLevelNumber == select) {
          if (StageManager.IsValidLevelNumber(selectedLevelNumber)) {
            gotoGame();
          }
        } else {
          SoundManager.PlaySound(SoundManager.SoundID.Cursor);
          selectedLevelNumber = select;
          activeLevelButton();
        }
      }
    }
  }
	
  /// <summary>
  /// ベストカップルのマーク状態を変更.
  /// </summary>
  /// <param name="mark">Mark.</param>
  private void setBestCoupleMark(PackedSprite mark, bool isShow, int level = 0)
  {
    // Shows or hides the mark and sets its sprite state to level for values 0 to 3. Any other
    // value leaves the state unchanged.
    mark.gameObject.SetActiveRecursively(isShow);
    switch (level) {
    case 3:
      mark.SetState(3); break;
    case 2:
      mark.SetState(2); break;
    case 1:
      mark.SetState(1); break;
    case 0:
      mark.SetState(0); break;
    }
  }
	
  /// <summary>
  /// レベルのボタン状態を更新.
  /// </summary>
  private void activeLevelButton()
  {
    for (int i = 0; i < ButtonsPosition.Length; ++i) {
      // ボタン取得.
      LevelButton lbtn = ButtonsPosition[i].GetComponentInChildren<LevelButton>();
      if (selectedLevelNumber == i) {
        // 選択.
        lbtn.SetCursor(true);
      } else {
        lbtn.SetCursor(false);
      }
    }
    // マーク非表示.
    for (int i = 0; i < bestCoupleMarks.Length; ++i) {
      // Every mark is hidden and reset to state 0 before the marks for the selected level are
      // shown.
      setBestCoupleMark(bestCoupleMarks[i], false);
    }
    Moves.Text = string.Empty;
    starsMark.SetState(0);
		
    // Updated before the -1 return, so with no selection the thumbnail shows state 0.
    setThumbnail(selectedLevelNumber);
		
    if (selectedLevelNumber == -1) {
      return;
    }
		
    LevelInfo linfo = StageManager.GetLevelInfo(StageManager.CurtAreaNumber, selectedLevelNumber);
    LevelResultInfo lresult = UserData.Result().GetLevelResultInfo(StageManager.CurtAreaNumber, selectedLevelNumber);
		
    // Only logs the problem and continues.
    if (bestCoupleMarks.Length < linfo.BestCouples) {
      Debug.LogError("表示できるベストカップル数が許容範囲外:" + linfo.BestCouples);
    }
		
    // Marks are laid out left to right from BestCoupleMarkPosition, one mark width plus 0.3 apart.
    // With a width of 1 the x offsets are 0, 1.3 and 2.6.
    float mark_diff = bestCoupleMarks[0].width + 0.3f;
    Vector3 pos = BestCoupleMarkPosition.localPosition;
				
    if (lresult.IsCleared()) {
      for (int i = 0; i < linfo.BestCouples; ++i) {
        bestCoupleMarks[i].transform.localPosition = pos;
        pos.x += mark_diff;
        // For a cleared level the first lresult.BestCouples marks are earned (state 3) and the
        // rest are state 2. For example, 2 of 4 gives the states 3, 3, 2, 2.
        if (i < lresult.BestCouples) {
          // 獲得.
          setBestCoupleMark(bestCoupleMarks[i], true, 3);
        } else if (i < linfo.BestCouples) {
          // 残り.
          setBestCoupleMark(bestCoupleMarks[i], true, 2);
        }
      }
    } else {
      for (int i = 0; i < linfo.BestCouples; ++i) {
        bestCoupleMarks[i].transform.localPosition = pos;
        pos.x += mark_diff;
        // For an uncleared level every mark uses state 1.
        setBestCoupleMark(bestCoupleMarks[i], true, 1);
      }
    }
		
    if (lresult.IsCleared()) {
			// 最少手数.
      Moves.Text = lresult.Moves + " / " + linfo.Moves;

			
      // スコア.
      switch (Rate.RateToPrize(linfo, lresult)) {
        // Prizes S, SS and SSS map to star states 2, 3 and 4. Any other prize, or an uncleared
        // level, gets state 1.
        case Rate.Prize.S:
        starsMark.SetState(2);
          break;
        case Rate.Prize.SS:
        starsMark.SetState(3);
          break;
        case Rate.Prize.SSS:
        starsMark.SetState(4);
          break;
        default:
        starsMark.SetState(1);
          break;
      }
    } else {
      starsMark.SetState(1);
    }
  }
	
  /// <summary>
  /// ゲームへ移行.
  /// </summary>
  private void gotoGame()
  {
    // The menu's GUI camera is cleared before the scene changes.
    GuiManager.ClearCamera(guiLayer);
		
    SoundManager.PlaySound(SoundManager.SoundID.Ok);
    // Commits the selection to StageManager. The clone lookup, GetCurtLoadLevelName and the log
    // below all read it from there.
    StageManager.CurtLevelNumber = selectedLevelNumber;  
    // The game parameter carries this level's result from GetLevelResultInfoClone, which ClearGame
    // then resets.
    SceneChanger.Param = new ParamGame(ParamGame.Mode.Play);
    ((ParamGame)SceneChanger.Param).OneTimesLevelResult = 
      UserData.Result().GetLevelResultInfoClone(
      StageManager.CurtAreaNumber, 
      StageManager.CurtLevelNumber);
    // クリアしていない場合もあり得るため.
    ((ParamGame)SceneChanger.Param).OneTimesLevelResult.ClearGame();

    // Unlike the debug restart, the move into the game shows the loading icon.
    SceneChanger.IsLoadingIcon = true;
    SceneChanger.NextScene(StageManager.GetCurtLoadLevelName());
    SoundManager.StopBGM();
		
    Debug.Log("Play Game : area[" + StageManager.CurtAreaNumber + "] level[" + StageManager.CurtLevelNumber + "]");
  }
	
  /// <summary>
  /// 開始.
  /// </summary>
  private void begin()
  {
    // SceneChanger.Param must be a ParamMainMenu here, or the cast throws. Title is brought in
    // without a direction, and the other panels slide in Forwards.
    switch (((ParamMainMenu)SceneChanger.Param).ContentsNumber) {
    case ParamMainMenu.Contents.Title:
      PanelManagerMainMenu.BringIn("Title");
      break;
    case ParamMainMenu.Contents.SelectArea:
      PanelManagerMainMenu.BringIn("Select Area", UIPanelManager.MENU_DIRECTION.Forwards);
      break;
    case ParamMainMenu.Contents.SelectLevel:
      PanelManagerMainMenu.BringIn("Select Level", UIPanelManager.MENU_DIRECTION.Forwards);
      break;
    case ParamMainMenu.Contents.Options :
      PanelManagerMainMenu.BringIn("Options", UIPanelManager.MENU_DIRECTION.Forwards);
      break;
    default:
      Debug.LogError("UNKNOWN ContentsNumber : " + ((ParamMainMenu)SceneChanger.Param).ContentsNumber);
      break;
    }
  }
	
  /// <summary>
  /// 戻る.
  /// </summary>
  private void OnBack()
  {
    // Only plays the cancel sound.
    SoundManager.PlaySound(SoundManager.SoundID.Cancel);
  }
	
  /// <summary>
  /// プレイ.
  /// </summary>
  private void OnPlay()
  {
    // Recomputes the area buttons from the current results before the area list is shown. It
    // restores the cursor and scroll only when the remembered area is valid.
    SoundManager.PlaySound(SoundManager.SoundID.Ok);
    setupAreaButton();
    if (StageManager.IsValidAreaNumber(selectedAreaNumber)) {
      activeAreaButton();
      AreaList.ScrollToItem(selectedAreaNumber, 0.10f);
    }
  }
	
  /// <summary>
  /// オプション.
  /// </summary>
  private void OnOptions()
  {
    SoundManager.PlaySound(SoundManager.SoundID.Ok);
  }
	
  /// <summary>
  /// ダイアログ生成.
  /// </summary>
  void createDialog(string path)
  {
    // Only one dialog can be open at a time, so a call while dialog is set does nothing.
    if (dialog != null) {
      return;
    }
    dialog = ((GameObject)Instantiate(Resources.Load(path))).GetComponent<DialogBase>();
    if(dialog == null){
      Debug.LogError(name + " : " + path + "が見つかりません。");
      return;
    }
    // Closing the dialog runs OnCloseDialog, which returns the state to Idle and registers the
    // camera again.
    dialog.SetCloseDelegate(OnCloseDialog);
    dialog.SetActiveFill(true);
    dialog.Show();
    state = State.DoDialog;
    GuiManager.ClearCamera(guiLayer);
  }
	
  /// <summary>
  /// 操作説明オプション.
  /// </summary>
  private void OnGameControls()
  {
    // Each option handler opens its prefab from the Dialogs folder in Resources through
    // createDialog.
    createDialog("Dialogs/DialogGameControls");
  }
	
  /// <summary>
  /// カメラ操作オプション.
  /// </summary>
  private void OnCameraControls()
  {
    createDialog("Dialogs/DialogCameraControls");
  }
	
  /// <summary>
  /// サウンドオプション.
  /// </summary>
  private void OnSounds()
  {
    createDialog("Dialogs/DialogSounds");
  }
	
  /// <summary>
  /// データオプション.
  /// </summary>
  private void OnData()
  {
    createDialog("Dialogs/DialogData");
  }

  /// <summary>
  /// クレジットオプション.
  /// </summary>
  private void OnCredits()
  {
    createDialog("Dialogs/DialogCredits");
  }

  /// <summary>
  /// シークレット説明オプション
  /// </summary>
  private void OnSecret()
  {
    createDialog("Dialogs/DialogSecret");
  }

  /// <summary>
  /// 逆引き
  /// </summary>
  private void OnManiac()
  {
    createDialog("Dialogs/DialogManiac");
  }

  /// <summary>
  /// 遊び方オプション.
  /// </summary>
  private void OnHowTo()
  {
    createDialog("Dialogs/DialogHowTo");
  }

  /// <summary>
  /// getjarレビューページ
  /// </summary>
  private void OnReview()
  {
    SoundManager.PlaySound(SoundManager.SoundID.Cursor);
    // Plays the cursor sound, then hands the URL from MyApplication to Application.OpenURL. The
    // social and store handlers below do the same.
    Application.OpenURL(MyApplication.UrlAppReview());
  }

  /// <summary>
  /// facebookアイコン
  /// </summary>
  private void OnFacebook()
  {
    SoundManager.PlaySound(SoundManager.SoundID.Cursor);
    Application.OpenURL(MyApplication.UrlAppFacebook());
  }

  /// <summary>
  /// Twitterアイコン
  /// </summary>
  private void OnTwitter()
  {
    SoundManager.PlaySound(SoundManager.SoundID.Cursor);
    Application.OpenURL(MyApplication.UrlAppTwitter());
  }

  /// <summary>
  /// AppStoreに飛ぶボタン
  /// </summary>
  private void OnAppStore()
  {
    SoundManager.PlaySound(SoundManager.SoundID.Cursor);
    Application.OpenURL(MyApplication.UrlAppStore());
  }

}
