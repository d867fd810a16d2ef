/*
 * Runs the in-level status panel, a dialog that shows move count, elapsed time, stage number,
 * difficulty, pair marks and a hint or best-order note. The game pushes values in through
 * UpdateMoves, UpdateCurrentCouples and UpdateResets. Each frame, Update refreshes the displayed
 * text from those values. The play clock is paused and resumed through Timer by moving startTime
 * forward, and it only advances while the dialog state is Show. The limit checks compare the
 * counters against fixed caps, and the display clamps to those caps.
 */
using UnityEngine;


public class ScoreKeeper : DialogBase
{
	/// <summary>
	/// 599 seconds is the largest time the M:SS display can show, 9:59. Moves are shown with three
	/// digits, so 999 is their cap.
	/// </summary>
	const int	limitPlayTime = 599;
	const int	limitMoves	  = 999;
	const int   limitReset	  = 999;
	
	
	
	[UnityEngine.SerializeField]
	SpriteText	textMoves;
	[UnityEngine.SerializeField]
	SpriteText	textHintMoves;
	[UnityEngine.SerializeField]
	SpriteText	textStageNumber;
	[UnityEngine.SerializeField]
	SpriteText	textDifficulty;
	[UnityEngine.SerializeField]
	SpriteText	textTime;
	
	[UnityEngine.SerializeField]
	SpriteText	textNote;
	
	[UnityEngine.SerializeField]
	Transform	coupleMarkPos;
	
	public GameObject			PrefabBestCoupleMark;
	PackedSprite[]				bestCoupleMarks = new PackedSprite[8];
	
	int							oldMoves;
	float						startTime;
	float						stopTime;
	
	LevelResultInfo				curtLevelResult;
	LevelResultInfo				oneTimesLevelResult;
	
	int  minutes;
	int  seconds;
	bool isHint;
	LevelInfo levelInfo;
	
	[UnityEngine.HideInInspector]
	public int  Moves			{ get; private set; }		// Make Couple 回数
	[UnityEngine.HideInInspector]
	public int  NormalCouples	{ get; private set; }
	[UnityEngine.HideInInspector]
	public int  BestCouples		{ get; private set; }
	[UnityEngine.HideInInspector]
	public int  CoupleableMax   { get; private set; }
	[UnityEngine.HideInInspector]
	public float PlayTime		{ get; private set; }
	[UnityEngine.HideInInspector]
	public int	Resets			{ get; private set; }



	void Awake()
	{
		base.init();
		
		oldMoves	   = Moves        = 0;
		NormalCouples  = BestCouples  = 0;
		CoupleableMax  = 0;
		PlayTime	   = 0;
		Resets		   = 0;
		
		
		// The clock is paused right after being set by Timer(false) below, so no time counts until
		// Update resumes it at FinishShowing.
		startTime = Time.time;
		
		
		//最大タイム, 制限手数
		string str = string.Empty;		//util
		StringsManager.SetString( textMoves, "000", StringsManager.FontType.Text );
		
		LevelResultInfo levelResult = UserData.Result().GetLevelResultInfo( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber );
		if( levelResult.IsCleared() )
		{
			// For a level already cleared, this shows the Moves value from the level database.
			StringsManager.SetString( textHintMoves, StageManager.GetCurtLevelInfo().Moves.ToString(), StringsManager.FontType.Text );		//前回クリア時の手数
		}
		else
		{
			textHintMoves.	gameObject.SetActiveRecursively( false );
		}
		
		//今プレイしてるステージ番号を示す
		str = ( StageManager.CurtAreaNumber + 1 ).ToString() + "-" + ( StageManager.CurtLevelNumber + 1 ).ToString() + ":" + StageManager.GetCurtLoadLevelName();
		StringsManager.SetString( textStageNumber, str, StringsManager.FontType.Text );

		
		str = StageManager.GetCurtLevelInfo().Difficulty.ToString();		//util
		StringsManager.SetString( textDifficulty, str, StringsManager.FontType.Text );
		
		
		//フォントを予め決め打ちで書いておいた方がよい(レイトレを使わないので)
		StringsManager.SetString( textTime, "00:00", StringsManager.FontType.Text );
		
		StringsManager.SetString( textNote, string.Empty, StringsManager.FontType.Text );

		//ペア数
		for( int i = 0; i < bestCoupleMarks.Length; ++i )
		{
			// Creates eight pair marks in a row under coupleMarkPos, each offset by its width plus
			// 0.2. For example, with a width of 1 the marks sit at x = 0, 1.2, 2.4, and so on.
			bestCoupleMarks[ i ] = ((GameObject)Instantiate( PrefabBestCoupleMark )).GetComponent<PackedSprite>();
			bestCoupleMarks[ i ].transform.parent = coupleMarkPos;
			bestCoupleMarks[ i ].RenderCamera = guiCamera;
			bestCoupleMarks[ i ].SetState( 0 );
			bestCoupleMarks[ i ].RenderCamera = guiCamera;
			
			float posX = (bestCoupleMarks[ i ].width + 0.2f);
			bestCoupleMarks[ i ].transform.localPosition = new Vector3( posX * i, 0, 0 );
		}

		Timer( false );
		
		curtLevelResult = UserData.Result().GetLevelResultInfo( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber );
		oneTimesLevelResult = ((ParamGame)SceneChanger.Param).OneTimesLevelResult;
		
		// ヒントを表示するか手順を表示するか
		isHint = true;
		levelInfo = StageManager.GetCurtLevelInfo();
		// The hint is replaced by the player's own stored order when the level has no hint, or
		// when a stored order exists and is shorter than the hint.
		if( ( levelInfo.Hint.Length <= 0 ) ||				// ヒントがない場合 
			( 0 < curtLevelResult.Order.Length &&			// 自分がクリアしたことがあり、
				curtLevelResult.Order.Length < levelInfo.Hint.Length) ) // ステージのヒントより手順が短い場合
		{
			isHint = false;
		}
		if( isHint ) 
			UnityEngine.Debug.Log("------------------------------show hint");
		else
			UnityEngine.Debug.Log("------------------------------show order");
		
		UnityEngine.Debug.Log(levelInfo.Hint.Length.ToString());
		
		// Without the IsHint flag, the stage number, difficulty, time and note are hidden.
		// updatePlayTime and updateOrder then return early, because they check whether those
		// objects are active.
		if( !UserData.Secret().IsHint )
		{
			textStageNumber.gameObject.SetActiveRecursively( false );
			textDifficulty.	gameObject.SetActiveRecursively( false );
			textTime.		gameObject.SetActiveRecursively( false );
			textNote.		gameObject.SetActiveRecursively( false );
		}
	}
	
	void Update()
	{
		updateTransition();
		
		if( stateBase == StateBase.FinishShowing )
		{
			Timer( true );
		}
		
		if( stateBase == StateBase.Show )
		{
			// PlayTime is computed only in the Show state, so it keeps its last value while the
			// dialog is hidden or transitioning.
			PlayTime = Time.time - startTime;
		}
		updateMoves();
		updatePlayTime();
		
		updateOrder();
	}
	
	public void UpdateMoves( int count )
	{
		Moves = count;
	}
	
	public void UpdateCurrentCouples( int normalCouples, int bestCouples, int coupleableMax )
	{
		NormalCouples = normalCouples;
		BestCouples   = bestCouples;
		CoupleableMax = coupleableMax;
		for( int i = 0; i < CoupleableMax; ++i )
		{
			if( i < BestCouples )
			{
				bestCoupleMarks[ i ].SetState( 3 );
			}
			else if( i < NormalCouples )
			{
				bestCoupleMarks[ i ].SetState( 2 );
			}
			else
			{
				bestCoupleMarks[ i ].SetState( 1 );
			}
		}
	}
	
	public void UpdateResets( int count )
	{
		Resets = count;
	}
	
	public void Timer( bool flag )
	{
		// Resuming moves startTime forward by the time spent paused. For example, if play started
		// at 10, was paused at 15 and resumed at 20, startTime becomes 15, and PlayTime at time 21
		// is 6.
		if( flag )
		{
			startTime += Time.time - stopTime;
		}
		else
		{
			stopTime = Time.time;
		}
	}
	
	public bool IsTimeUp()
	{
		if( limitPlayTime <= PlayTime )
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsExceedMove()
	{
		if( limitMoves <= Moves )
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsExceedReset()
	{
		return IsExceedReset( Resets );
	}
	
	public bool IsExceedReset( int count )
	{
		return ( limitReset <= count );
	}

	public override void Show()
	{
		base.Show();
	}
	
	public override void Hide()
	{
		Timer( false );
		base.Hide();
	}	
	
	void updateMoves()
	{
		// The text is rewritten only when the count changes. oldMoves starts at 0, matching the
		// "000" set in Awake.
		if( Moves == oldMoves )
		{
			return ;
		}
		
		oldMoves = Moves;
		
		if( IsExceedMove() )
		{
			textMoves.Text = limitMoves.ToString( "D3" );
		}
		else
		{
			textMoves.Text = Moves.ToString( "D3" );
		}
	}
	
	void updatePlayTime()
	{
		if( !textTime.gameObject.active )
		{
			return ;
		}
		
		// At or past the limit, the display stays at 9:59. Otherwise 125.4 seconds is shown as
		// 2:05.
		if( IsTimeUp() )
		{
			minutes = 9;
			seconds = 59;
			textTime.Text = string.Format( "{0:D1}:{1:D2}", minutes, seconds );
		}
		else
		{
			minutes = ( int )( PlayTime / 60 );
			seconds = ( int )( PlayTime % 60 );
			textTime.Text = string.Format( "{0:D1}:{1:D2}", minutes, seconds );
		}
	}
	
	void updateOrder()
	{
		if( !textNote.gameObject.active )
		{
			return ;
		}

		if( isHint )
		{
			// Rebuilt every frame. The first line is the hint or the stored best order, and the
			// second is the current attempt's order. Each line is prefixed with its colour's
			// string form and its length.
			textNote.Text = UnityEngine.Color.green + "HINT\n" + levelInfo.Hint.Length + ":" + levelInfo.Hint + "\n";
		}
		else
		{
			textNote.Text = "" + UnityEngine.Color.yellow + curtLevelResult.Order.Length + ":" + curtLevelResult.Order + "\n";
		}
		textNote.Text += "" + UnityEngine.Color.white + oneTimesLevelResult.Order.Length + ":" + oneTimesLevelResult.Order;
	}
}
