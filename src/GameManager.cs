using UnityEngine;

public class GameManager : MonoBehaviour
{
	enum State
	{
		Wait,
		FadeIn,
		Opening,
		Game,
		Pause,
		FadeOut,
		Complete,
		Failed,
		TimeUp,
		ExceedMove,
		ExceedReset,
		Guide,
		Retry
	}
	enum OpeningPhase
	{
		Wait,
		Start,
		Move,
		End
	}
	enum GamePhase
	{
		Wait,
		Idle,
		Cube,
		Gimmick,
		Face
	}
	enum CompletePhase
	{
		Wait,
		Start,
		Result,
	}
	enum FailedPhase
	{
		Wait,
		Start,
	}
	enum TimeUpPhase
	{
		Wait,
		Start,
	}
	enum ExceedMovePhase
	{
		Wait,
		Start,
	}
	enum ExceedResetPhase
	{
		Wait,
		Start,
	}

	[SerializeField]
	private GameObject cubeManagerObject;
	private CubeManager cubeManager;
	[SerializeField]
	private GameObject gimmickManagerObject;
	private GimmickManager gimmickManager;
	[SerializeField]
	private GameObject faceManagerObject;
	private FaceManager faceManager;
	[SerializeField]
	private GameObject scoreKeeperObject;
	private ScoreKeeper scoreKeeper;



	private Transform mainCameraTarget;
	private Transform mainCamera;
	private DialogPauseMenu dialogPauseMenu;
	private bool isPause;

	private GuideMaker guideMaker;
	private DialogBase dialogGuide;


	private float stockTimeScale;

	[SerializeField]
	private float cubeMoveDelay;
	private float lastActionTime;

	private State state;
	private OpeningPhase openingPhase;
	private GamePhase gamePhase;

	//ギミックで地面がなくなるときにぶら下がり状態にする為
	private bool isCheckGround;

	private CompletePhase completePhase;
	private FailedPhase failedPhase;
	private TimeUpPhase timeUpPhase;
	private ExceedMovePhase exceedMovePhase;
	private ExceedResetPhase exceedResetPhase;

	private GameControllerBase gameController;
	private int curtGameControllerNumber;

	private CameraControllerBase cameraController;
	private int curtCameraControllerNumber;

	private CommonControllerBase commonController;

	private Compass.WorldDirection actionDir;


	private bool isFirstGuide;


	private LevelResultInfo oneTimesLevelResult;
	[SerializeField]
	private GameObject fallOut;



	// Use this for initialization
	private void Start()
	{
		Debug.Log("GameManager Start()");

		this.actionDir = Compass.WorldDirection.None;

		this.setupCameraController();
		this.setupGameController();
		this.setupCommonController();

		this.cubeManager = this.cubeManagerObject.GetComponent<CubeManager>();
		this.gimmickManager = this.gimmickManagerObject.GetComponent<GimmickManager>();
		this.faceManager = this.faceManagerObject.GetComponent<FaceManager>();
		this.scoreKeeper = this.scoreKeeperObject.GetComponent<ScoreKeeper>();
		if( ( this.cubeManager == null ) ||
			( this.gimmickManager == null ) ||
			( this.faceManager == null) ||
			( this.scoreKeeper == null ) )
		{
			Debug.LogError( this.transform.name + " : not found a manager" );
		}

		this.mainCamera = GameObject.FindGameObjectWithTag( "MainCamera" ).transform;
		if( this.mainCamera == null )
		{
			Debug.LogError( this.transform.name + " : not found Tag MainCamara" );
		}

		this.mainCameraTarget = GameObject.FindGameObjectWithTag( "MainCameraTarget" ).transform;
		if( this.mainCameraTarget == null )
		{
			Debug.LogError( this.transform.name + " : not found Object Tag MainCamaraTarget" );
		}

		GameObject goGuideMaker = GameObject.FindGameObjectWithTag( "GuideMaker" );
		if( goGuideMaker != null )
		{
			this.guideMaker = goGuideMaker.GetComponent<GuideMaker>();
			if( this.guideMaker == null )
			{
				Debug.LogError( this.transform.name + " : not found GuideMaker" );
			}
		}


		if( UserData.Option().IsGameGuide && this.guideMaker )
		{
			this.commonController.isEnableGuide = true;
		}


		this.lastActionTime = Time.time;


		if( Fader.GetInstance() == null )
		{
			Debug.LogError( this.transform.name + " : not found Fader" );

			this.state = State.Opening;
			this.openingPhase = OpeningPhase.Start;
			return;
		}
		else
		{
			this.state = State.FadeIn;
		}


		this.loadOptions();

		this.oneTimesLevelResult = ( (ParamGame)SceneChanger.Param ).OneTimesLevelResult;
		this.oneTimesLevelResult.PlayCount++;
		this.oneTimesLevelResult.Order = string.Empty;

		if( this.guideMaker && this.oneTimesLevelResult.PlayCount == 1 && this.oneTimesLevelResult.ResetCount == 0 )
		{
			this.isFirstGuide = true;
		}

		this.fallOut.SetActiveRecursively( false );
	}


	// Update is called once per frame
	private void Update()
	{
		switch( this.state )
		{
			case State.FadeIn:
				this.updateFadeIn();
				break;
			case State.Opening:
				this.updateOpening();
				break;
			case State.Game:
				this.updateGame();
				break;
			case State.Complete:
				this.updateComplete();
				break;
			case State.Failed:
				this.updateFailed();
				break;
			case State.TimeUp:
				this.updateTimeUp();
				break;
			case State.ExceedMove:
				this.updateExceedMove();
				break;
			case State.ExceedReset:
				this.updateExceedReset();
				break;
		}


		this.skipPrevOrNext();
	}


	private void loadOptions()
	{
		this.cubeMoveDelay = UserData.Option().CubeMoveDelay;
	}



	private void setupCameraController()
	{
		//カメラ廻り変更
		if( this.cameraController )
		{
			this.cameraController.ResetCamera();
			this.cameraController.Kill();
		}

		this.curtCameraControllerNumber = UserData.Option().CameraControllerNumber;

		string strResourcesName = string.Empty;
		switch( this.curtCameraControllerNumber )
		{
			default:
			case 0:
				strResourcesName = "Controllers/CameraControllerSlide";
				break;
			case 1:
				strResourcesName = "Controllers/CameraControllerVisual";
				break;
		}
		this.cameraController = ( Instantiate( Resources.Load( strResourcesName ) ) as GameObject ).GetComponent<CameraControllerBase>();
		if( this.cameraController == null )
		{
			Debug.LogError( "not found CameraController : " + this.curtCameraControllerNumber );
		}
	}



	private void setupGameController()
	{
		//操作方法変更
		if( this.gameController )
		{
			this.gameController.Kill();
		}

		this.curtGameControllerNumber = UserData.Option().GameControllerNumber;

		string strResourcesName = string.Empty;
		switch( this.curtGameControllerNumber )
		{
			default:
			case 0:
				strResourcesName = "Controllers/GameControllerSlide";
				MyApplication.SetDefaultScreenOrientation();
				break;
			case 1:
				strResourcesName = "Controllers/GameControllerVisual";
				MyApplication.SetDefaultScreenOrientation();
				break;
			case 2:
				strResourcesName = "Controllers/GameControllerAccelerator";
				MyApplication.SetAllLockScreenOrientation();
				break;
		}
		this.gameController = ( Instantiate( Resources.Load( strResourcesName ) ) as GameObject ).GetComponent<GameControllerBase>();
		if( this.gameController == null )
		{
			Debug.LogError( "not found GameController : " + this.curtGameControllerNumber );
		}
	}

	private void setupCommonController()
	{
		if( this.commonController )
		{
			this.commonController.Kill();
		}

		string strResourcesName = "Controllers/CommonController";
		this.commonController = ( Instantiate( Resources.Load( strResourcesName ) ) as GameObject ).GetComponent<CommonControllerBase>();

		if( this.commonController == null )
		{
			Debug.LogError( "not found CommonController" );
		}
	}




	private void showResult()
	{
		Application.LoadLevelAdditiveAsync( "Result Complete" );
	}



	private void doPause()
	{
		if( this.dialogPauseMenu == null )
		{
			string strResourcesName = "Dialogs/DialogPauseMenu";
			this.dialogPauseMenu = ( Instantiate( Resources.Load( strResourcesName ) ) as GameObject ).GetComponent<DialogBase>() as DialogPauseMenu;
			if( this.dialogPauseMenu == null )
			{
				Debug.LogError( this.transform.name + " : " + strResourcesName + "が見つかりません。" );
			}

			this.dialogPauseMenu.SetResumeDelegate( closePauseMenuOnResume );
			this.dialogPauseMenu.SetRetryDelegate( closePauseMenuOnRetry );
			this.dialogPauseMenu.SetExitDelegate( closePauseMenuOnExit );
			this.dialogPauseMenu.SetSkipNextDelegate( closePauseMenuOnSkipNext );
			this.dialogPauseMenu.SetSkipPrevDelegate( closePauseMenuOnSkipPrev );
			this.dialogPauseMenu.SetActiveFill( true );
			this.dialogPauseMenu.Show();
		}
		SoundManager.PlaySound( SoundManager.SoundID.Cursor );

		this.state = State.Pause;
		this.isPause = true;
		this.stockTimeScale = Time.timeScale;
		Time.timeScale = 0f;

		this.scoreKeeper.Hide();
		this.gameController.Hide();
		this.cameraController.Hide();
		this.commonController.Hide();
	}

	private void doGuide()
	{
		if( this.dialogGuide == null )
		{
			this.dialogGuide = this.guideMaker.Make();
			if( this.dialogGuide == null )
			{
				Debug.LogError( this.transform.name + " : ガイドが見つかりません。" );
			}

			this.dialogGuide.SetCloseDelegate( closeGuide );
			this.dialogGuide.SetActiveFill( true );
			this.dialogGuide.Show();
		}
		SoundManager.PlaySound( SoundManager.SoundID.Cursor );

		this.state = State.Guide;
		this.isPause = true;
		this.stockTimeScale = Time.timeScale;
		Time.timeScale = 0f;

		this.scoreKeeper.Hide();
		this.gameController.Hide();
		this.cameraController.Hide();
		this.commonController.Hide();
	}



	private void updateFadeIn()
	{
		if( Fader.IsDone )
		{
			this.state = State.Opening;
			this.openingPhase = OpeningPhase.Start;
		}
	}

	private void updateOpening()
	{
		if( this.openingPhase == OpeningPhase.Start )
		{
			this.cubeManager.Opening();
			this.openingPhase = OpeningPhase.Move;
		}

		if( this.openingPhase == OpeningPhase.Move && ( !this.cubeManager.IsMoving() ) )
		{
			this.cubeManager.CheckObstacle();
			if( 0 < this.gimmickManager.DoMove() )
			{
				this.isCheckGround = true;
			}

			this.gamePhase = GamePhase.Gimmick;
			this.openingPhase = OpeningPhase.End;
			this.state = State.Game;

			this.scoreKeeper.Show();
			this.gameController.Show();
			this.cameraController.Show();
			this.commonController.Show();
			this.fallOut.SetActiveRecursively( true );
		}
	}

	private void updateGame()
	{
		this.actionDir = Compass.WorldDirection.None;

		if( this.isPause )
		{
			return;
		}

		if( this.gamePhase == GamePhase.Idle )
		{
			if( this.isFirstGuide )
			{
				this.isFirstGuide = false;
				this.doGuide();
				return;
			}

			if( this.commonController.Down( CommonControllerBase.CodeFlags.Retry ) )
			{
				this.doRetry();
				return;
			}

			if( this.commonController.Down( CommonControllerBase.CodeFlags.Pause ) )
			{
				this.doPause();
				return;
			}

			if( this.guideMaker && this.commonController.Down( CommonControllerBase.CodeFlags.Guide ) )
			{
				this.doGuide();
				return;
			}

			this.actionDir = this.gameController.DownDirection();

			if( this.lastActionTime < Time.time && this.actionDir != Compass.WorldDirection.None )
			{
				this.lastActionTime = Time.time + this.cubeMoveDelay;

				if( 0 < this.cubeManager.DoMove( this.actionDir ) )
				{
					this.gamePhase = GamePhase.Cube;

					this.oneTimesLevelResult.Order += Compass.ToCode( this.actionDir );
				}
			}
		}

		if( this.gamePhase == GamePhase.Cube && !this.cubeManager.IsMoving() )
		{
			this.cubeManager.CheckObstacle();
			if( 0 < this.gimmickManager.DoMove() )
			{
				this.isCheckGround = true;
			}

			this.gamePhase = GamePhase.Gimmick;
		}

		if( this.gamePhase == GamePhase.Gimmick && !this.gimmickManager.IsMoving() )
		{
			if( this.isCheckGround )
			{
				this.isCheckGround = false;

				this.cubeManager.CheckGround();

				this.gamePhase = GamePhase.Cube;
			}
			else
			{
				this.gamePhase = GamePhase.Face;
			}
		}

		if( this.gamePhase == GamePhase.Face )
		{
			this.faceManager.DoMove();

			if( this.faceManager.IsComplete() )
			{
				this.state = State.Complete;
				this.completePhase = CompletePhase.Start;
			}

			this.gamePhase = GamePhase.Idle;
		}


		if( this.cubeManager.IsDead() )
		{
			this.state = State.Failed;
			this.failedPhase = FailedPhase.Start;
		}


		if( this.scoreKeeper.IsTimeUp() )
		{
			this.state = State.TimeUp;
			this.timeUpPhase = TimeUpPhase.Start;
		}


		if( this.scoreKeeper.IsExceedMove() )
		{
			this.state = State.ExceedMove;
			this.exceedMovePhase = ExceedMovePhase.Start;
		}
	}



	private void updateComplete()
	{
		if( this.completePhase == CompletePhase.Start )
		{
			this.scoreKeeper.Hide();
			this.gameController.Hide();
			this.cameraController.Hide();
			this.commonController.Hide();

			this.cameraController.SmoothResetCamera();

			this.oneTimesLevelResult.ClearCount++;
			this.oneTimesLevelResult.ResetCount += (uint)this.oneTimesLevelResult.Resets;
			this.oneTimesLevelResult.BestCouples = this.scoreKeeper.BestCouples;
			this.oneTimesLevelResult.NeedCouples = this.scoreKeeper.CoupleableMax;
			this.oneTimesLevelResult.Moves = this.scoreKeeper.Moves;
			this.oneTimesLevelResult.PlayTime = this.scoreKeeper.PlayTime;

			this.completePhase = CompletePhase.Wait;

			this.Invoke( "showResult", 1.5f );
		}
	}



	private void incrementRetry()
	{
		this.oneTimesLevelResult.Resets++;
		this.scoreKeeper.UpdateResets( this.oneTimesLevelResult.Resets );
	}

	private void doRetry()
	{
		this.scoreKeeper.Hide();
		this.gameController.Hide();
		this.cameraController.Hide();
		this.commonController.Hide();

		if( this.scoreKeeper.IsExceedReset( this.oneTimesLevelResult.Resets + 1 ) )
		{
			this.state = State.ExceedReset;
			this.exceedResetPhase = ExceedResetPhase.Start;
		}
		else
		{
			this.incrementRetry();

			SceneChanger.IsLoadingIcon = false;
			SceneChanger.NextScene( StageManager.GetCurtLoadLevelName() );
			SoundManager.StopBGM();

			this.state = State.Retry;
		}
	}



	private void updateFailed()
	{
		if( this.failedPhase == FailedPhase.Start )
		{
			Debug.Log( "Game Over : Failed" );

			this.scoreKeeper.Hide();
			this.gameController.Hide();
			this.cameraController.Hide();
			this.commonController.Hide();

			this.failedPhase = FailedPhase.Wait;



			if( this.scoreKeeper.IsExceedReset( this.oneTimesLevelResult.Resets + 1 ) )
			{
				this.state = State.ExceedReset;
				this.exceedResetPhase = ExceedResetPhase.Start;
			}
			else
			{
				this.incrementRetry();

				SceneChanger.Param = new ParamResult( ParamResult.Failed.Failed );
				( (ParamResult)SceneChanger.Param ).OneTimesLevelResult = this.oneTimesLevelResult;
				Application.LoadLevelAdditiveAsync( "Result Failed" );
			}
		}
	}

	private void updateTimeUp()
	{
		if( this.timeUpPhase == TimeUpPhase.Start )
		{
			Debug.Log( "Game Over : Time Up" );

			this.scoreKeeper.Hide();
			this.gameController.Hide();
			this.cameraController.Hide();
			this.commonController.Hide();

			this.timeUpPhase = TimeUpPhase.Wait;



			if( this.scoreKeeper.IsExceedReset( this.oneTimesLevelResult.Resets + 1 ) )
			{
				this.state = State.ExceedReset;
				this.exceedResetPhase = ExceedResetPhase.Start;
			}
			else
			{
				this.incrementRetry();

				SceneChanger.Param = new ParamResult( ParamResult.Failed.TimeUp );
				( (ParamResult)SceneChanger.Param ).OneTimesLevelResult = this.oneTimesLevelResult;
				Application.LoadLevelAdditiveAsync( "Result Failed" );
			}
		}
	}

	private void updateExceedMove()
	{
		if( this.exceedMovePhase == ExceedMovePhase.Start )
		{
			Debug.Log( "Game Over : Exceed Move" );

			this.scoreKeeper.Hide();
			this.gameController.Hide();
			this.cameraController.Hide();
			this.commonController.Hide();

			this.exceedMovePhase = ExceedMovePhase.Wait;



			if( this.scoreKeeper.IsExceedReset( this.oneTimesLevelResult.Resets + 1 ) )
			{
				this.state = State.ExceedReset;
				this.exceedResetPhase = ExceedResetPhase.Start;
			}
			else
			{
				this.incrementRetry();

				SceneChanger.Param = new ParamResult( ParamResult.Failed.TooBad );
				( (ParamResult)SceneChanger.Param ).OneTimesLevelResult = this.oneTimesLevelResult;
				Application.LoadLevelAdditiveAsync( "Result Failed" );
			}
		}
	}

	private void updateExceedReset()
	{
		if( this.exceedResetPhase == ExceedResetPhase.Start )
		{
			Debug.Log( "Game Over : Exceed Reset" );

			this.scoreKeeper.Hide();
			this.gameController.Hide();
			this.cameraController.Hide();
			this.commonController.Hide();

			this.exceedResetPhase = ExceedResetPhase.Wait;



			SceneChanger.Param = new ParamResult( ParamResult.Failed.TooMuch );
			( (ParamResult)SceneChanger.Param ).OneTimesLevelResult = this.oneTimesLevelResult;
			Application.LoadLevelAdditiveAsync( "Result Failed" );
		}
	}



	private void closePauseMenuOnResume()
	{
		Debug.Log( "closePauseMenuOnResume" );

		this.isPause = false;
		this.state = State.Game;
		Time.timeScale = this.stockTimeScale;
		this.dialogPauseMenu = null;

		//操作方法変更
		if( UserData.Option().GameControllerNumber != this.curtGameControllerNumber )
		{
			this.setupGameController();
		}

		//カメラ廻り変更
		if( UserData.Option().CameraControllerNumber != this.curtCameraControllerNumber )
		{
			this.setupCameraController();
		}

		this.scoreKeeper.Show();
		this.gameController.Show();
		this.cameraController.Show();
		this.commonController.Show();
	
		this.loadOptions();
		this.cubeManager.ResetCubeSpeed();
	}

	private void closePauseMenuOnRetry()
	{
		Debug.Log( "closePauseMenuOnRetry" );

		this.isPause = false;
		this.state = State.Game;
		Time.timeScale = this.stockTimeScale;

		doRetry();
	}

	private void closePauseMenuOnExit()
	{
		Debug.Log( "closePauseMenuOnExit" );

		this.isPause = false;
		this.state = State.Game;
		Time.timeScale = this.stockTimeScale;


		LevelResultInfo levelResultInfo = UserData.Result().GetLevelResultInfoClone( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber );
		levelResultInfo.ResetCount += (uint)this.oneTimesLevelResult.Resets;
		levelResultInfo.PlayCount = this.oneTimesLevelResult.PlayCount;
		UserData.Result().SetLevelResultInfo( levelResultInfo );

		UserData.Save();

		SceneChanger.IsLoadingIcon = true;
		SceneChanger.NextScene( "Main Menu" );
		SceneChanger.Param = new ParamMainMenu( ParamMainMenu.Contents.SelectLevel );
		SoundManager.StopBGM();

		this.state = State.Wait;
	}

	private void closePauseMenuOnSkipNext()
	{
		Debug.Log( "closePauseMenuOnSkipNext" );

		this.isPause = false;
		this.state = State.Game;
		Time.timeScale = this.stockTimeScale;


		bool isExitGame = false;
		if( StageManager.IsNextLevel() == false ) isExitGame = true;	//ない場合は抜ける
		if( StageManager.GetLevelInfo( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber + 1 ).IsPowerLocked() ) isExitGame = true;	//現在のエリア項目よりも下の場合、白い手袋はないので抜ける

		if( isExitGame ) 
		{
			Debug.Log( "can't skip next level" );

			this.scoreKeeper.Show();
			this.gameController.Show();
			this.cameraController.Show();
			this.commonController.Show();
			return;
		}


		LevelResultInfo levelResultInfo = UserData.Result().GetLevelResultInfoClone( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber );
		levelResultInfo.ResetCount += (uint)this.oneTimesLevelResult.Resets;
		levelResultInfo.PlayCount = this.oneTimesLevelResult.PlayCount;
		UserData.Result().SetLevelResultInfo( levelResultInfo );

		UserData.Save();


		if( StageManager.GetLevelInfo( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber + 1 ).IsLocked() )
		{
			StageManager.DoUnlockLevels( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber + 1, 1 );
		}
		StageManager.SetNextLevel();

		SceneChanger.Param = new ParamGame( ParamGame.Mode.Play );
		( (ParamGame)SceneChanger.Param ).OneTimesLevelResult = UserData.Result().GetLevelResultInfoClone( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber );
		( (ParamGame)SceneChanger.Param ).OneTimesLevelResult.ClearGame();	//トレジャー・コインゲットのクリアをリセット

		SceneChanger.IsLoadingIcon = true;
		SceneChanger.NextScene( StageManager.GetCurtLoadLevelName() );
		SoundManager.StopBGM();

		Debug.Log( "Next Game : area[" + StageManager.CurtAreaNumber + "] level[" + StageManager.CurtLevelNumber + "]" );
	}

	private void closePauseMenuOnSkipPrev()
	{
		Debug.Log( "closePauseMenuOnSkipPrev" );

		this.isPause = false;
		this.state = State.Game;
		Time.timeScale = this.stockTimeScale;


		bool isExitGame = false;
		if( StageManager.IsPrevLevel() == false ) isExitGame = true;	//ない場合は抜ける
		if( StageManager.GetLevelInfo( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber - 1 ).IsPowerLocked() ) isExitGame = true;	//現在のエリア項目よりも上の場合、白い手袋はないので抜ける

		if( isExitGame ) 
		{
			Debug.Log( "can't skip prev level" );

			this.scoreKeeper.Show();
			this.gameController.Show();
			this.cameraController.Show();
			this.commonController.Show();
			return;
		}


		LevelResultInfo levelResultInfo = UserData.Result().GetLevelResultInfoClone( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber );
		levelResultInfo.ResetCount += (uint)this.oneTimesLevelResult.Resets;
		levelResultInfo.PlayCount = this.oneTimesLevelResult.PlayCount;
		UserData.Result().SetLevelResultInfo( levelResultInfo );

		UserData.Save();


		if( StageManager.GetLevelInfo( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber - 1 ).IsLocked() )
		{
			StageManager.DoUnlockLevels( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber - 1, 1 );
		}
		StageManager.SetPrevLevel();

		SceneChanger.Param = new ParamGame( ParamGame.Mode.Play );
		( (ParamGame)SceneChanger.Param ).OneTimesLevelResult = UserData.Result().GetLevelResultInfoClone( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber );
		( (ParamGame)SceneChanger.Param ).OneTimesLevelResult.ClearGame();	//トレジャー・コインゲットのクリアをリセット

		SceneChanger.IsLoadingIcon = true;
		SceneChanger.NextScene( StageManager.GetCurtLoadLevelName() );
		SoundManager.StopBGM();

		Debug.Log( "Next Game : area[" + StageManager.CurtAreaNumber + "] level[" + StageManager.CurtLevelNumber + "]" );
	}

	private void closeGuide()
	{
		Debug.Log( "closeGuide" );

		this.dialogGuide = null;

		this.isPause = false;
		this.state = State.Game;
		Time.timeScale = this.stockTimeScale;

		this.scoreKeeper.Show();
		this.gameController.Show();
		this.cameraController.Show();
		this.commonController.Show();
	}

	private void skipPrevOrNext()
	{
	}
}
