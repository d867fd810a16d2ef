/*
 * Drives the level-result screen in Unity. Start records the finished play into saved user data
 * and fills in the text and best-couple marks. Update then steps a state machine that brings in
 * one group of panels at a time. Each stage waits until the previous panels stop transitioning.
 * The screen shows the stars for the prize, then any new trophy, a newly unlocked area or a newly
 * perfect area, and finally the button window. Record sets the flags that the later stages read,
 * so it must run before Update starts checking them. The Go methods are button events that leave
 * the screen for a replay, the next level or the main menu.
 */
using UnityEngine;

public class ResultComplete : MonoBehaviour
{

    public AudioClip SoundWard;

    public UIPanel PanelDataBoard;
    public UIPanel PanelWardBoard;
    public UIPanel PanelWardComplete;

    /// <summary>
    /// The rankUpDown field records how this play's rank compared with the stored best, as set in
    /// Record.
    /// </summary>
    private enum RankUpDown
    {
        New,
        Up,
        Down,
        Keep,
    }

    public AudioClip SoundOneStar;
    public AudioClip SoundTripleStar;
    public UIPanel PanelStarWhite1;
    public UIPanel PanelStarWhite2;
    public UIPanel PanelStarYellow1;
    public UIPanel PanelStarYellow2;
    public UIPanel PanelStarYellow3;

    public AudioClip SoundShowBoard;
    public AudioClip SoundShowData;
    public UIPanel PanelAreaName;
    public UIPanel PanelLevelName;
    public UIPanel PanelMoves;
    public UIPanel PanelBestCoupleMarks;
    public GameObject PrefabBestCoupleMark;

    public AudioClip SoundTrophy;
    public UIPanel PanelTrophy;
    public PackedSprite SpriteTrophy;

    public AudioClip SoundUnlock;

    public AudioClip SoundPerfect;

    public UIPanel PanelPopup;
    public UIPanel PanelButtonWindow;

    public UIButton ButtonNextLevel;

    /// <summary>
    /// The stages run in declaration order. Update moves forward only, from WardStart through
    /// Finish.
    /// </summary>
    private enum State
    {
        Idle,
        WardStart,
        WardFinish,
        Board,
        Data1,
        Star,
        Data2,
        Trophy,
        Unlock,
        Perfect,
        Finish,

    };
    private State state;

    private enum WardType
    {
        Complete,
    };
    private WardType wardType;

    private RankUpDown rankUpDown;

    public GameObject PrefabFireworksS;
    public GameObject PrefabFireworksM;
    public GameObject PrefabFireworksL;

    /// <summary>
    /// Each flag is true while its star panel is still sliding in and its arrival sound and
    /// fireworks have not played yet.
    /// </summary>
    private bool isTransitioningStar1;
    private bool isTransitioningStar2;
    private bool isTransitioningStar3;

    /// <summary>
    /// These hold the star panels picked for the current prize. They stay null for stars the prize
    /// does not earn, and later stages test them to learn the star count.
    /// </summary>
    private UIPanel panelStar1 = null;
    private UIPanel panelStar2 = null;
    private UIPanel panelStar3 = null;

    /// <summary>
    /// The screen has a fixed capacity of eight marks, whatever the level needs.
    /// </summary>
    private PackedSprite[] bestCoupleMarks = new PackedSprite[8];

    [SerializeField]
    private Camera guiCamera = null;
    /// <summary>
    /// The same layer is used to register the camera in Start and to clear it in every Go method.
    /// </summary>
    private GuiManager.GuiLayer guiLayer = GuiManager.GuiLayer.Layer6;

    //======================================================================
    // Use this for initialization
    //======================================================================
    void Start()
    {
        // 画面の向きを縦向きに戻す
        MyApplication.SetDefaultScreenOrientation();

        if (Application.isEditor)
        {
            GuiManager gM = FindObjectOfType(typeof(GuiManager))as GuiManager;
            if (gM == null)
            {
                Debug.LogError(transform.name + " : not found GuiManager");
            }
            if (guiCamera == null)
            {
                Debug.LogError(transform.name + " : not found Camera");
            }
        }
        // The mask combines the bits of the GUI and Result layers, so the result camera draws
        // both.
        LayerMask layers = 1 << LayerMask.NameToLayer("GUI") | 1 << LayerMask.NameToLayer("Result");
        GuiManager.SetCamera(guiCamera, layers, float.PositiveInfinity, guiLayer);

        state = State.WardStart;
        PanelWardBoard.BringIn();
        PanelWardComplete.BringIn();
        SoundManager.PlaySE(SoundWard, transform.position);

        // The finished play's result arrives through the scene-change parameter. Record saves it
        // and sets the flags Update later reads, before any display text is built.
        oneTimesLevelResult = ((ParamGame)SceneChanger.Param).OneTimesLevelResult;

        Record(oneTimesLevelResult);

        string name = StageManager.GetCurtAreaName();
        // An empty area name falls back to a one-based label, so area index 0 shows as "Area 1".
        if (name.Length == 0)
        {
            name = "Area " + (StageManager.CurtAreaNumber + 1).ToString();
        }
        StringsManager.SetString(PanelAreaName.GetComponentInChildren<SpriteText>(), name, StringsManager.FontType.Text);

        name = StageManager.GetCurtUniqueLevelName();
        if (name.Length == 0)
        {
            name = StringsManager.GetWord("result_level") + (StageManager.CurtLevelNumber + 1).ToString();
        }
        StringsManager.SetString(PanelLevelName.GetComponentInChildren<SpriteText>(), name, StringsManager.FontType.Text);

        LevelInfo levelInfo = StageManager.GetCurtLevelInfo();

        name = StringsManager.GetWord("result_moves") + " " + oneTimesLevelResult.Moves.ToString() + " / " + levelInfo.Moves.ToString();
        StringsManager.SetString(PanelMoves.GetComponentInChildren<SpriteText>(), name, StringsManager.FontType.Text);

        // ベストカップルマークの生成と初期化
        for (int i = 0; i < bestCoupleMarks.Length; ++i)
        {
            bestCoupleMarks[i] = ((GameObject)Instantiate(PrefabBestCoupleMark)).GetComponent<PackedSprite>();
            bestCoupleMarks[i].transform.parent = PanelBestCoupleMarks.transform;
            bestCoupleMarks[i].RenderCamera = guiCamera;
            bestCoupleMarks[i].SetState(0);
        }
        if (oneTimesLevelResult != null)
        {
            if (bestCoupleMarks.Length < oneTimesLevelResult.NeedCouples)
            {
                Debug.LogError("表示できるベストカップル数が許容範囲外:" + oneTimesLevelResult.NeedCouples.ToString());
            }

                                                            // 中央に置く
            float width = bestCoupleMarks[0].width + 0.3f;  // ベストカップルマークの１マークの幅

            // The first mark starts half a row left of centre, so the row is centred on the panel.
            // With three needed couples and mark width w, x starts at w/2 − 3w/2 = −w, which
            // places the marks at −w, 0 and w.
            Vector3 medalPos = new Vector3(width / 2 - (width * oneTimesLevelResult.NeedCouples) / 2, 0.0f, -0.1f);

            for (int i = 0; i < bestCoupleMarks.Length; ++i)
            {
                bestCoupleMarks[i].transform.localPosition = medalPos;

                // Earned couples get one sprite state and still-needed ones another. Marks beyond
                // NeedCouples keep state 0 from the creation loop.
                if (i < oneTimesLevelResult.BestCouples)
                {
                    bestCoupleMarks[i].SetState((int)PackedMarkball.State.InJuliet);
                }
                else if (i < oneTimesLevelResult.NeedCouples)
                {
                    bestCoupleMarks[i].SetState((int)PackedMarkball.State.Waiting);
                }
                medalPos.x += width;
            }
        }
    }

    //======================================================================
    // Update is called once per frame
    //======================================================================
    void Update()
    {
        // The if-blocks below have no else. When a stage's panels are already idle, several stages
        // can advance in one frame. For example, a None prize sets no star flags, so the Star
        // stage passes straight to Data2 in the same frame.
        if (state == State.WardStart && !PanelWardComplete.IsTransitioning && !PanelWardBoard.IsTransitioning)
        {
            state = State.WardFinish;
            PanelWardBoard.Dismiss();
            PanelWardComplete.Dismiss();
        }

        if (state == State.WardFinish && !PanelWardComplete.IsTransitioning && !PanelWardBoard.IsTransitioning)
        {
            state = State.Board;
            PanelDataBoard.BringIn();
            SoundManager.PlaySE(SoundShowBoard, transform.position);
        }

        if (state == State.Board && !PanelDataBoard.IsTransitioning)
        {
            state = State.Data1;
            PanelAreaName.BringIn();
            PanelLevelName.BringIn();
        }

        if (state == State.Data1 && !PanelAreaName.IsTransitioning && !PanelLevelName.IsTransitioning)
        {
            state = State.Star;

            panelStar1 = null;
            panelStar2 = null;
            panelStar3 = null;
            isTransitioningStar1 = false;
            isTransitioningStar2 = false;
            isTransitioningStar3 = false;

            // The prize decides how many panels slide in: white stars for S and SS, yellow stars
            // for SSS, none for None.
            switch (Rate.RateToPrize(StageManager.GetCurtLevelInfo(), oneTimesLevelResult))
            {
                case Rate.Prize.S:
                    panelStar1 = PanelStarWhite1;
                    panelStar1.BringIn();
                    isTransitioningStar1 = true;
                    break;
                case Rate.Prize.SS:
                    panelStar1 = PanelStarWhite1;
                    panelStar2 = PanelStarWhite2;
                    panelStar1.BringIn();
                    panelStar2.BringIn();
                    isTransitioningStar1 = true;
                    isTransitioningStar2 = true;
                    break;
                case Rate.Prize.SSS:
                    panelStar1 = PanelStarYellow1;
                    panelStar2 = PanelStarYellow2;
                    panelStar3 = PanelStarYellow3;
                    panelStar1.BringIn();
                    panelStar2.BringIn();
                    panelStar3.BringIn();
                    isTransitioningStar1 = true;
                    isTransitioningStar2 = true;
                    isTransitioningStar3 = true;
                    break;
                case Rate.Prize.None:
                    break;
            }
        }

        if (state == State.Star)
        {
            // Each star plays its sound and medium fireworks once, at the moment its own panel
            // stops moving.
            if (isTransitioningStar1 && panelStar1 != null && !panelStar1.IsTransitioning)
            {
                SoundManager.PlaySE(SoundOneStar, transform.position);
                isTransitioningStar1 = false;
                Instantiate(PrefabFireworksM, panelStar1.transform.position, Quaternion.identity);
            }

            if (isTransitioningStar2 && panelStar2 != null && !panelStar2.IsTransitioning)
            {
                SoundManager.PlaySE(SoundOneStar, transform.position);
                isTransitioningStar2 = false;
                Instantiate(PrefabFireworksM, panelStar2.transform.position, Quaternion.identity);
            }

            if (isTransitioningStar3 && panelStar3 != null && !panelStar3.IsTransitioning)
            {
                SoundManager.PlaySE(SoundOneStar, transform.position);
                isTransitioningStar3 = false;
                Instantiate(PrefabFireworksM, panelStar3.transform.position, Quaternion.identity);
            }

            if (!isTransitioningStar1 && !isTransitioningStar2 && !isTransitioningStar3)
            {
                state = State.Data2;
                PanelMoves.BringIn();
                PanelBestCoupleMarks.BringIn();
            }
        }

        if (state == State.Data2 && !PanelMoves.IsTransitioning && !PanelBestCoupleMarks.IsTransitioning)
        {
            // Only a three-star result adds the triple-star sound and large fireworks on every
            // star.
            if (panelStar3 != null)
            {
                SoundManager.PlaySE(SoundTripleStar, transform.position);

                Instantiate(PrefabFireworksL, panelStar1.transform.position, Quaternion.identity);
                Instantiate(PrefabFireworksL, panelStar2.transform.position, Quaternion.identity);
                Instantiate(PrefabFireworksL, panelStar3.transform.position, Quaternion.identity);
            }

            if (panelStar1 != null)
            {
                panelStar1.GetComponentInChildren<PackedSprite>().SetState((int)PackedMarkball.State.Fired);
            }

            if (panelStar2 != null)
            {
                panelStar2.GetComponentInChildren<PackedSprite>().SetState((int)PackedMarkball.State.Fired);
            }

            if (panelStar3 != null)
            {
                panelStar3.GetComponentInChildren<PackedSprite>().SetState((int)PackedMarkball.State.Fired);
            }

            state = State.Trophy;

            string str = string.Empty;

            // isNewTrophy is only set when the area's trophy got better. None is the worst trophy,
            // so the switch never needs a None case here.
            if (isNewTrophy)
            {
                switch (Rate.RateToTrophy(StageManager.CurtAreaNumber))
                {
                    case Rate.Trophy.Platina:
                        SpriteTrophy.SetState((int)StatePackedTrophyIcon.Platina);
                        str = "msg_get_platina_trophy";
                        break;
                    case Rate.Trophy.Gold:
                        SpriteTrophy.SetState((int)StatePackedTrophyIcon.Gold);
                        str = "msg_get_gold_trophy";
                        break;
                    case Rate.Trophy.Silver:
                        SpriteTrophy.SetState((int)StatePackedTrophyIcon.Silver);
                        str = "msg_get_silver_trophy";
                        break;
                    case Rate.Trophy.Blonze:
                        SpriteTrophy.SetState((int)StatePackedTrophyIcon.Bronze);
                        str = "msg_get_bronze_trophy";
                        break;
                }

                PanelTrophy.BringIn();

                StringsManager.SetString(PanelTrophy.GetComponentInChildren<SpriteText>(), str, StringsManager.FontType.Text);

                // The trophy, unlock and perfect sounds play only when fewer than three stars were
                // shown.
                if (panelStar3 == null)
                {
                    SoundManager.PlaySE(SoundTrophy, transform.position, 0.4f);
                }
            }
        }

        if (state == State.Trophy)
        {
            if (isNewTrophy)
            {
                // Each popup stage waits for its panel to finish coming in, then dismisses it and
                // clears its flag. The stage moves on in the next frame through the else branch.
                if (!PanelTrophy.IsTransitioning)
                {
                    isNewTrophy = false;
                    PanelTrophy.Dismiss();
                }
            }
            else
            {
                state = State.Unlock;

                if (isNewArea)
                {
                    // The popup panel is reused for the unlock message and then the perfect
                    // message, with only its text changed.
                    PanelPopup.BringIn();
                    StringsManager.SetString(PanelPopup.GetComponentInChildren<SpriteText>(), "msg_unlocked_new_area", StringsManager.FontType.Text);

                    if (panelStar3 == null)
                    {
                        SoundManager.PlaySE(SoundUnlock, transform.position, 0.4f);
                    }
                }
            }
        }

        if (state == State.Unlock)
        {
            if (isNewArea)
            {
                if (!PanelPopup.IsTransitioning)
                {
                    isNewArea = false;
                    PanelPopup.Dismiss();
                }
            }
            else
            {
                state = State.Perfect;

                if (isPerfect)
                {
                    PanelPopup.BringIn();
                    StringsManager.SetString(PanelPopup.GetComponentInChildren<SpriteText>(), "msg_area_perfect", StringsManager.FontType.Text);

                    if (panelStar3 == null)
                    {
                        SoundManager.PlaySE(SoundPerfect, transform.position, 0.5f);
                    }
                }
            }
        }

        if (state == State.Perfect)
        {
            if (isPerfect)
            {
                if (!PanelPopup.IsTransitioning)
                {
                    isPerfect = false;
                    PanelPopup.Dismiss();
                }
            }
            else
            {
                state = State.Finish;

                // The button window is the last step, and no further state changes follow.
                PanelButtonWindow.BringIn();
            }
        }
    }

    private bool isNewRecord;
    private bool isNewArea;
    private bool isNewLevel;
    private bool isNewTrophy;
    private bool isPerfect;
    private LevelResultInfo oneTimesLevelResult;

    /// <summary>
    /// Compares this play with the stored best for the level and saves either the new result or a
    /// merged one. It then compares the area's trophy and accomplishment rate from before and after
    /// the save, records unlocks, and persists all of it with UserData.Save.
    /// </summary>
    private void Record(LevelResultInfo levelResultNew)
    {
        string dbg = string.Empty;

        // レコード更新判定

        isNewRecord = false;

        float rankPointNew = 0;
        Rate.Rank rankNew = Rate.RateToRank(StageManager.GetCurtLevelInfo(), levelResultNew, out rankPointNew);

        UnityEngine.Debug.Log("Result Rank : " + rankNew.ToString());

        LevelResultInfo levelResultHighScore = null;
        Rate.Rank rankHigh = Rate.Rank.F;
        float rankPointHigh = 0;

        // The first play or first clear of the level always counts as a new record, and no stored
        // result is read.
        if (levelResultNew.PlayCount == 1 ||
            levelResultNew.ClearCount == 1)
        {
            UnityEngine.Debug.Log("----------Rank New");
            rankUpDown = RankUpDown.New;

            isNewRecord = true;
        }
        else
        {
            levelResultHighScore = UserData.Result().GetLevelResultInfo(levelResultNew.AreaNumber, levelResultNew.LevelNumber);
            rankHigh = Rate.RateToRank(StageManager.GetCurtLevelInfo(), levelResultHighScore, out rankPointHigh);

            // A smaller rank value is better, so rankNew < rankHigh means the player ranked higher
            // this time.
            if (rankNew < rankHigh)
            {
                UnityEngine.Debug.Log("----------Rank Up");
                rankUpDown = RankUpDown.Up;

                isNewRecord = true;
            }
            else if (rankHigh < rankNew)
            {
                UnityEngine.Debug.Log("----------Rank Down");
                rankUpDown = RankUpDown.Down;
            }
            else if (rankNew == rankHigh)
            {
                UnityEngine.Debug.Log("----------Rank Keep");
                rankUpDown = RankUpDown.Keep;

                UnityEngine.Debug.Log("Rank : New[" + rankPointNew.ToString() + "] HighScore[" + rankPointHigh.ToString() + "]");

                // point判定
                if (0 < rankPointNew.CompareTo(rankPointHigh))
                {
                    isNewRecord = true;
                }
            }

            UnityEngine.Debug.Log("Rank HighScore : " + rankHigh.ToString());
        }

        dbg += levelResultNew.BestCouples.ToString() + "/" + levelResultNew.NeedCouples.ToString() + "\n";
        dbg += levelResultNew.Moves.ToString("D3") + "\n";

        float totalSec = levelResultNew.PlayTime;
        // The play time is split into minutes, seconds and hundredths. For example, 83.456 s gives
        // 1, 23 and 45, shown as "1:23:45". The fraction goes through decimal to take the
        // hundredths.
        int minute = (int)(totalSec / 60.0f);
        int second = (int)(totalSec % 60.0f);
        decimal tempSec = ((decimal)totalSec) - (decimal.Truncate((decimal)totalSec));
        int hundredth = (int)(tempSec * 100);
        dbg += string.Format("{0:D1}:{1:D2}:{2:D2}", minute, second, hundredth) + "\n";

        dbg += levelResultNew.Resets.ToString() + "\n";

        dbg += rankNew.ToString() + "\n";

        LevelInfo levelInfo = StageManager.GetCurtLevelInfo();
        dbg += levelInfo.BestCouples.ToString() + "\n";
        dbg += levelInfo.Moves.ToString("D3") + "\n";

        // ゲーム結果の保存

        Rate.Trophy trophyPrev = Rate.RateToTrophy(StageManager.CurtAreaNumber);

        float accomplishmentRatePrev = Rate.RateToAccomplishmentRate(StageManager.CurtAreaNumber);

        if (isNewRecord)
        {
            UserData.Result().SetLevelResultInfo(levelResultNew);
        }
        else
        {
            // Without a new record, the stored best keeps its rank but takes the new counts. It
            // also keeps the shorter play time and the larger best-couple count.
            levelResultHighScore.PlayCount = levelResultNew.PlayCount;
            levelResultHighScore.ClearCount = levelResultNew.ClearCount;
            levelResultHighScore.ResetCount = levelResultNew.ResetCount;
            if (levelResultNew.PlayTime < levelResultHighScore.PlayTime)
            {
                levelResultHighScore.PlayTime = levelResultNew.PlayTime;
            }
            if (levelResultHighScore.BestCouples < levelResultNew.BestCouples)
            {
                levelResultHighScore.BestCouples = levelResultNew.BestCouples;
            }
            // An empty stored order, or a shorter new one, replaces the stored order. An
            // equal-length order replaces it only if the new best couples match the stored value,
            // which was already raised above. For example, stored 2 and new 3 raise the stored
            // value to 3, and 3 <= 3 lets the new order through.
            if (levelResultHighScore.Order.Length == 0 ||
                levelResultNew.Order.Length < levelResultHighScore.Order.Length)
            {
                levelResultHighScore.Order = levelResultNew.Order;
            }
            else if (
                levelResultNew.Order.Length == levelResultHighScore.Order.Length &&
                levelResultHighScore.BestCouples <= levelResultNew.BestCouples)
            {
                levelResultHighScore.Order = levelResultNew.Order;
            }

            UserData.Result().SetLevelResultInfo(levelResultHighScore);
        }

        Rate.Trophy trophyNext = Rate.RateToTrophy(StageManager.CurtAreaNumber);

        // A positive comparison means the trophy after saving is better than the one before.
        if (0 < Rate.CompareTrophy(trophyPrev, trophyNext))
        {
            isNewTrophy = true;
        }

        float accomplishmentRateNext = Rate.RateToAccomplishmentRate(StageManager.CurtAreaNumber);

        // Perfect is flagged only on the play that first takes the rate from below 1.0 to 1.0 or
        // more.
        if (accomplishmentRatePrev < 1.0f && 1.0f <= accomplishmentRateNext)
        {
            isPerfect = true;
        }

        if (StageManager.IsCompletedConditionArea(StageManager.CurtAreaNumber))
        {
            isNewArea = StageManager.DoUnlockAreas(StageManager.CurtAreaNumber + 1);
        }

        if (StageManager.IsCompletedConditionLevel(StageManager.CurtAreaNumber, StageManager.CurtLevelNumber))
        {
            isNewLevel = StageManager.DoUnlockLevels(StageManager.CurtAreaNumber, StageManager.CurtLevelNumber + 1);
        }

        // Saving happens after the result merge and both unlock checks, so everything is persisted
        // together.
        UserData.Save();

        // The Next Level button stays visible only when a next level exists and its stored result
        // is unlocked. This check runs after the unlocks above, so a level opened by this clear
        // counts.
        if (StageManager.IsNextLevel())
        {
            if (UserData.Result().GetLevelResultInfo(StageManager.CurtAreaNumber, StageManager.CurtLevelNumber + 1).IsUnlock == false)
            {
                ButtonNextLevel.Hide(true);
            }
        }
        else
        {
            ButtonNextLevel.Hide(true);
        }
    }

    //======================================================================
    // Events
    //======================================================================
    public void GoToReplay()
    {
        GuiManager.ClearCamera(guiLayer);

        PanelButtonWindow.Dismiss();

        SoundManager.PlaySound(SoundManager.SoundID.Cursor);

        // The replay takes a copy of the stored result for the same level, reset through
        // ClearGame, as the next game's starting result. It loads without the loading icon.
        SceneChanger.Param = new ParamGame(ParamGame.Mode.Play);
        ((ParamGame)SceneChanger.Param).OneTimesLevelResult = UserData.Result().GetLevelResultInfoClone(StageManager.CurtAreaNumber, StageManager.CurtLevelNumber);
        ((ParamGame)SceneChanger.Param).OneTimesLevelResult.ClearGame();

        SceneChanger.IsLoadingIcon = false;
        SceneChanger.NextScene(StageManager.GetCurtLoadLevelName());
        SoundManager.StopBGM();

        UnityEngine.Debug.Log("Replay Game : area[" + StageManager.CurtAreaNumber.ToString() + "] level[" + StageManager.CurtLevelNumber.ToString() + "]");
    }

    public void GoToNextLevel()
    {
        // Does nothing when there is no next level. SetNextLevel runs before the clone, so the
        // copied result belongs to the new level.
        if (StageManager.IsNextLevel())
        {
            GuiManager.ClearCamera(guiLayer);

            PanelButtonWindow.Dismiss();

            SoundManager.PlaySound(SoundManager.SoundID.Cursor);

            StageManager.SetNextLevel();

            SceneChanger.Param = new ParamGame(ParamGame.Mode.Play);
            ((ParamGame)SceneChanger.Param).OneTimesLevelResult = UserData.Result().GetLevelResultInfoClone(StageManager.CurtAreaNumber, StageManager.CurtLevelNumber);
            ((ParamGame)SceneChanger.Param).OneTimesLevelResult.ClearGame();

            SceneChanger.IsLoadingIcon = true;
            SceneChanger.NextScene(StageManager.GetCurtLoadLevelName());
            SoundManager.StopBGM();

            UnityEngine.Debug.Log("Next Game : area[" + StageManager.CurtAreaNumber.ToString() + "] level[" + StageManager.CurtLevelNumber.ToString() + "]");
        }
    }

    public void GoToMenu()
    {
        GuiManager.ClearCamera(guiLayer);

        PanelButtonWindow.Dismiss();

        SoundManager.PlaySound(SoundManager.SoundID.Cursor);

        // The main menu is told to open on level selection.
        SceneChanger.IsLoadingIcon = true;
        SceneChanger.NextScene("Main Menu");
        SceneChanger.Param = new ParamMainMenu(ParamMainMenu.Contents.SelectLevel);
        SoundManager.StopBGM();
    }
}
