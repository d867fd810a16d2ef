/*
 * Shows the failure notice after a level attempt fails, records the attempt in saved user data,
 * and then either restarts the same level or goes back to level selection. Start reads the failure
 * kind from the ParamResult in SceneChanger.Param, brings in the board panel and the matching
 * notice panel, and saves. Update runs a two-step state machine. When both panels have finished
 * coming in, it plays the sound and dismisses them. When both have finished leaving, it changes
 * scene according to the failure kind.
 */
using UnityEngine;


	
public class ResultFailed : MonoBehaviour
{
	public AudioClip SoundWard;
	public UIPanel PanelWardBoard;
	public UIPanel PanelWardFailed;
	public UIPanel PanelWardTimeUp;
	public UIPanel PanelWardTooBad;
	public UIPanel PanelWardTooMuch;
	UIPanel curtPanel;
	enum State
	{
		Idle,
		Ward,
		Finish,
	}
	State state;
	enum WardType
	{
		Failed,
		TimeUp,
		TooBad,
		TooMuch,
	}
	WardType wardType;
	GuiManager.GuiLayer guiLayer = GuiManager.GuiLayer.Layer6;
	[SerializeField]
	Camera			guiCamera;

	LevelResultInfo oneTimesLevelResult;

	void Start()
	{
		MyApplication.SetDefaultScreenOrientation();

		if( Application.isEditor )
		{
			GuiManager guiManager = FindObjectOfType(typeof(GuiManager)) as GuiManager;
			if( guiManager == null )
			{
				Debug.LogError( transform.name + " : not found GuiManager" );
			}
			
			if( guiCamera == null )
			{
				Debug.LogError( transform.name + " : not found Camera" );
			}
		}

		// The GUI camera renders the GUI and Result layers together; the mask is the bitwise OR of
		// one bit per named layer.
		int layer = (1 << LayerMask.NameToLayer( "GUI" )) | (1 << LayerMask.NameToLayer( "Result" ));
		GuiManager.SetCamera( guiCamera, layer, float.PositiveInfinity, guiLayer );

		
		state = State.Ward;

		PanelWardBoard.BringIn();
		// The failure kind picks which notice panel is shown and is kept in wardType, which Update
		// later uses to choose the next scene.
		switch( ((ParamResult)SceneChanger.Param).FailedNumber )
		{
			case ParamResult.Failed.Failed:
				curtPanel = PanelWardFailed;
				wardType  = WardType.Failed;
				break;
			
			case ParamResult.Failed.TimeUp:
				curtPanel = PanelWardTimeUp;
				wardType  = WardType.TimeUp;
				break;
			
			case ParamResult.Failed.TooBad:
				curtPanel = PanelWardTooBad;
				wardType  = WardType.TooBad;
				break;
			
			case ParamResult.Failed.TooMuch:
				curtPanel = PanelWardTooMuch;
				wardType  = WardType.TooMuch;
				break;
			
			default:
				Debug.LogError( "UNKNOWN FailedNumber : "+((ParamResult)SceneChanger.Param).FailedNumber );
				break;
		}
		curtPanel.BringIn();
		
		
		oneTimesLevelResult = ((ParamResult)SceneChanger.Param).OneTimesLevelResult;
		LevelResultInfo levelResult = UserData.Result().GetLevelResultInfoClone( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber );
		// The reset count adds up across attempts, but PlayCount below is replaced by the
		// attempt's value. The merged result is written back and saved before any scene change.
		levelResult.ResetCount += (uint)oneTimesLevelResult.Resets;
		
		levelResult.PlayCount	=  oneTimesLevelResult.PlayCount;
		
		UserData.Result().SetLevelResultInfo( levelResult );
		UserData.Save();
	}
	
	void Update()
	{
		// The Ward step runs once. It waits until neither panel is still transitioning in, then
		// switches to Finish so the sound and the dismissals are not repeated.
		if( (state == State.Ward) && !curtPanel.IsTransitioning && !PanelWardBoard.IsTransitioning )
		{
			SoundManager.PlaySE( SoundWard, transform.position );
			state = State.Finish;
			
			PanelWardBoard.Dismiss();
			curtPanel.Dismiss();
		}
		
		if( (state == State.Finish) && !curtPanel.IsTransitioning && !PanelWardBoard.IsTransitioning )
		{
			state = State.Idle;
			// Failed, TimeUp and TooBad replay the same level. Its ParamGame gets a clone of the
			// stored result that Start just saved, emptied by ClearGame, to collect the next
			// attempt. TooMuch returns to the main menu's level selection instead.
			switch( wardType )
			{
				case WardType.Failed:
				case WardType.TimeUp:
				case WardType.TooBad:
					GuiManager.ClearCamera( guiLayer );
					
					SceneChanger.Param = new ParamGame(ParamGame.Mode.Play);
					((ParamGame)SceneChanger.Param).OneTimesLevelResult = UserData.Result().GetLevelResultInfoClone( StageManager.CurtAreaNumber, StageManager.CurtLevelNumber );
					((ParamGame)SceneChanger.Param).OneTimesLevelResult.ClearGame();
					SceneChanger.IsLoadingIcon = false;
					SceneChanger.NextScene( StageManager.GetCurtLoadLevelName() );
					
					Debug.Log( "Replay Game : area["+StageManager.CurtAreaNumber+"] level["+StageManager.CurtLevelNumber+"]" );
					
					SoundManager.StopBGM();
					break;
				
				case WardType.TooMuch:
					GuiManager.ClearCamera( guiLayer );
					
					SceneChanger.IsLoadingIcon = true;		//すぐ画面がフェードアウトするのでalpah値を知りたくなし
					SceneChanger.NextScene( "Main Menu" );
					SceneChanger.Param = new ParamMainMenu(ParamMainMenu.Contents.SelectLevel);
					
					SoundManager.StopBGM();
					break;
			}
		}
	}
}
