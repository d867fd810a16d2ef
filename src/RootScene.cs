/*
 * Boots the game by replacing every shared manager object with a fresh prefab instance, loading
 * and checking save data, and then opening the main menu. Update drives a state machine that
 * performs one step per frame, and each step sets the next state before doing its work. Any
 * manager already in the scene is found, destroyed immediately, and re-instantiated from its
 * serialized prefab. The GuiManager goes through this first, in its own three frames, before the
 * other managers. Save data is then loaded and made consistent with the stage database. If loading
 * or checking fails, a message dialog is shown, and closing it restarts from the load step.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;



public class RootScene : MonoBehaviour
{
	[SerializeField]
	MyApplication		prefabMyApplication;
	MyApplication		instanceMyApplication;
	
	[SerializeField]
	UserData			prefabUserData;
	UserData			instanceUserData;
	
	[SerializeField]
	SoundManager		prefabSoundManager;
	SoundManager		instanceSoundManager;
	
	[SerializeField]
	GuiManager			prefabGuiManager;
	GuiManager			instanceGuiManager;
	
	[SerializeField]
	StageManager		prefabStageManager;
	StageManager		instanceStageManager;
	
	[SerializeField]
	StringsManager		prefabStringsManager;
	StringsManager		instanceStringsManager;
	
	[SerializeField]
	Fader				prefabFader;
	Fader				instanceFader;
	
	[SerializeField]
	SceneChanger		prefabSceneChanger;
	SceneChanger		instanceSceneChanger;
	
	[SerializeField]
	FpsWatcher			prefabFpsWatcher;
	FpsWatcher			instanceFpsWatcher;
	
	[SerializeField]
	AdNetworkBase		prefabAdNetwork;
	AdNetworkBase		instanceAdNetwork;
	
	/// <summary>
	/// The Error state has no case in Update, so nothing runs while the error dialog is open until
	/// closeDialog moves the machine back to Load.
	/// </summary>
	enum State
	{
		Idle,
		FindObjects1,
		RemoveObjects1,
		CreateObjects1,
		
		FindObjects2,
		RemoveObjects2,
		CreateObjects2,
		
		Load,
		Check,
		GetReady,
		StartGame,
		
		Error,
	}
	State state;
	
	
	void Start()
	{
		state = State.FindObjects1;
	}

	void Update()
	{
		switch( state )
		{
		case State.FindObjects1:
			findObjects1();
			break;
			
		case State.RemoveObjects1:
			removeObjects1();
			break;
			
		case State.CreateObjects1:
			createObjects1();
			break;
		
		
		
		case State.FindObjects2:
			findObjects2();
			break;
			
		case State.RemoveObjects2:
			removeObjects2();
			break;
			
		case State.CreateObjects2:
			createObjects2();
			break;
		
		
		
		case State.Load:
			load();
			break;
		
		
		case State.Check:
			check();
			break;
			
		case State.GetReady:
			getReady();
			break;
			
		case State.StartGame:
			startGame();
			break;
		}
	}
	
	void findObjects1()
	{
		state = State.RemoveObjects1;
		
		instanceGuiManager = FindObjectOfType(typeof(GuiManager)) as GuiManager;
	}
	
	void removeObjects1()
	{
		state = State.CreateObjects1;
		
		// A GuiManager found in the scene is destroyed through the object GetInstance returns, and
		// the field is cleared. createObjects1 then always builds a new one.
		if( instanceGuiManager )
		{
			Object.DestroyImmediate( GuiManager.GetInstance().gameObject );
			instanceGuiManager = null;
		}
	}
	
	void createObjects1()
	{
		state = State.FindObjects2;
		
		if( instanceGuiManager == null )
		{
			Instantiate( prefabGuiManager );
		}
	}
	
	void findObjects2()
	{
		state = State.RemoveObjects2;
		
		// The found references only record whether each manager exists; removeObjects2 uses them
		// and then clears them.
		instanceMyApplication	= FindObjectOfType(typeof(MyApplication)) as MyApplication;
		instanceUserData		= FindObjectOfType(typeof(UserData)) as UserData;
		instanceSoundManager	= FindObjectOfType(typeof(SoundManager)) as SoundManager;
		instanceStageManager	= FindObjectOfType(typeof(StageManager)) as StageManager;
		instanceStringsManager	= FindObjectOfType(typeof(StringsManager)) as StringsManager;
		instanceFader			= FindObjectOfType(typeof(Fader)) as Fader;
		instanceSceneChanger	= FindObjectOfType(typeof(SceneChanger)) as SceneChanger;
		instanceFpsWatcher		= FindObjectOfType(typeof(FpsWatcher)) as FpsWatcher;
		instanceAdNetwork		= FindObjectOfType(typeof(AdNetworkBase)) as AdNetworkBase;
	}
	
	void removeObjects2()
	{
		state = State.CreateObjects2;
		
		if( instanceMyApplication )
		{
			Object.DestroyImmediate( MyApplication.GetInstance().gameObject );
			instanceMyApplication = null;
		}
		
		if( instanceUserData )
		{
			Object.DestroyImmediate( UserData.GetInstance().gameObject );
			instanceUserData = null;
		}
		
		if( instanceSoundManager )
		{
			Object.DestroyImmediate( SoundManager.GetInstance().gameObject );
			instanceSoundManager = null;
		}
		
		if( instanceStageManager )
		{
			Object.DestroyImmediate( StageManager.GetInstance().gameObject );
			instanceStageManager = null;
		}
		
		if( instanceStringsManager )
		{
			Object.DestroyImmediate( StringsManager.GetInstance().gameObject );
			instanceStringsManager = null;
		}
		
		if( instanceFader )
		{
			Object.DestroyImmediate( Fader.GetInstance().gameObject );
			instanceFader = null;
		}
		
		if( instanceSceneChanger )
		{
			Object.DestroyImmediate( SceneChanger.GetInstance().gameObject );
			instanceSceneChanger = null;
		}
		
		if( instanceFpsWatcher )
		{
			Object.DestroyImmediate( FpsWatcher.GetInstance().gameObject );
			instanceFpsWatcher = null;
		}
		
		if( instanceAdNetwork )
		{
			Object.DestroyImmediate( instanceAdNetwork.GetInstance().gameObject );
			instanceAdNetwork = null;
		}
		
		// Forces a garbage collection after the destroys, before the replacements are created on
		// the next frame.
		GC.Collect();
		GC.WaitForPendingFinalizers();		//This caus might freeze
	}
	
	void createObjects2()
	{
		state = State.Load;
		
		if( instanceMyApplication == null )
		{
			Instantiate( prefabMyApplication );
		}
		
		if( instanceUserData == null )
		{
			Instantiate( prefabUserData );
		}
		
		if( instanceSoundManager == null )
		{
			Instantiate( prefabSoundManager );
		}
		
		if( instanceStageManager == null )
		{
			Instantiate( prefabStageManager );
		}
		
		if( instanceStringsManager == null )
		{
			Instantiate( prefabStringsManager );
		}
		
		if( instanceFader == null )
		{
			Instantiate( prefabFader );
		}
		
		if( instanceSceneChanger == null )
		{
			Instantiate( prefabSceneChanger );
		}
		
		if( instanceFpsWatcher == null )
		{
			Instantiate( prefabFpsWatcher );
		}
		
		// Only the ad network keeps its new instance. Because removeObjects2 clears any one found,
		// this branch always runs, so startGame can call instanceAdNetwork.
		if( instanceAdNetwork == null )
		{
			instanceAdNetwork = Instantiate( prefabAdNetwork ) as AdNetworkBase;
		}
	}
	
	void load()
	{
		// A result of 0 proceeds to Check. A result of -1 saves new data and leaves the state at
		// Load, so the next frame loads that new save. Results below -1 show the broken-data
		// dialog. Any other value is only logged, and the load is retried every frame.
		int result = UserData.Load();
		if( result == 0 )
		{
			state = State.Check;
		}
		else if( result == -1 )					//初回起動
		{
			Debug.LogWarning( "セーブデータ新規作成" );
			UserData.Save();
		}
		else if( result < -1 )
		{
			Debug.LogError( transform.name+" : broken userdata" );
			state = State.Error;
			
			// The broken save is deleted, and strings are loaded in the system language so the
			// dialog can show its message before any options are read.
			UserData.Delete();
			StringsManager.LoadStrings( StringsManager.SystemLanguageToLanguageNumber( Application.systemLanguage ) );
			
			if( dialog == null )
			{
				dialog = ((GameObject)Instantiate( Resources.Load( "Dialogs/DialogMessageBox" ) )).GetComponent<DialogBase>();
				dialog.SetCloseDelegate( closeDialog );
				((DialogMessageBox)dialog).Show( DialogMessageBox.DefaultButton.Ok, "msgbox_err_broken_userdata" );
			}
		}
		else
		{
			Debug.LogError( transform.name+" : unknown error" );
		}
	}
	
	DialogBase dialog;
	/// <summary>
	/// Closing the dialog returns to Load, which now finds the deleted save missing and goes
	/// through the new-data path.
	/// </summary>
	void closeDialog()
	{
		state = State.Load;
		
		dialog = null;
	}
	
	void check()
	{
		bool error   = false;
		bool isArea  = false;
		bool isLevel = false;
		bool dirty   = false;
		
		
		// check area count
		if( UserData.Result().AreaCount != StageManager.GetNumberOfAreas() )
		{
			if( UserData.Result().AreaCount == 0 )			//初回起動
			{
				Debug.LogWarning( "エリア初回データ作成" );
				isArea = true;
				dirty = true;		//保存必要
			}
			else if( UserData.Result().AreaCount < StageManager.GetNumberOfAreas() )
			{
				Debug.LogWarning( "エリアの増加 : ResultArea="+UserData.Result().AreaCount+" < DB Area="+StageManager.GetNumberOfAreas() );
				isArea = true;
				dirty = true;		//保存必要
			}
			else if( StageManager.GetNumberOfAreas() < UserData.Result().AreaCount )
			{
				Debug.LogError( "エリアの減少 : DB Area="+StageManager.GetNumberOfAreas()+" < ResultArea="+UserData.Result().AreaCount );
				error = true;
			}
		}

		
		// check level count
		if( UserData.Result().LevelCount != StageManager.GetNumberOfAllLevels() )
		{
			if( UserData.Result().LevelCount == 0 )			//初回起動
			{
				Debug.LogWarning( "レベル初回データ作成" );
				isLevel = true;
				dirty = true;		//保存必要
			}
			else if( UserData.Result().LevelCount < StageManager.GetNumberOfAllLevels() )
			{
				Debug.LogWarning( "レベルの増加 : ResultLevel="+UserData.Result().LevelCount+" < DB Level="+StageManager.GetNumberOfAllLevels() );
				isLevel = true;
				dirty = true;		//保存必要
			}
			else if( StageManager.GetNumberOfAllLevels() < UserData.Result().LevelCount )
			{
				Debug.LogError( "レベルの減少 : DB Level="+StageManager.GetNumberOfAllLevels()+" < ResultLevel="+UserData.Result().LevelCount );
				error = true;
			}
		}


		//error
		//--------------------------------
		if( error )
		{
			Debug.LogError( transform.name+" : ステージデータの変更があったかも" );
			state = State.Error;
			
			// The mismatching save is deleted and the same dialog path as load() is used, so the
			// data is rebuilt from scratch after the dialog closes.
			UserData.Delete();
			StringsManager.LoadStrings( StringsManager.SystemLanguageToLanguageNumber( Application.systemLanguage ) );
			
			if( dialog == null )
			{
				dialog = ((GameObject)Instantiate( Resources.Load( "Dialogs/DialogMessageBox" ) )).GetComponent<DialogBase>();
				dialog.SetCloseDelegate( closeDialog );
				((DialogMessageBox)dialog).Show( DialogMessageBox.DefaultButton.Ok, "msgbox_err_broken_database" );
			}
			
			return;
		}

		
		//DB側が増えた場合はデータ作成
		//--------------------------------
		AreaResultInfo		areaResult;
		LevelResultInfo		levelResult;
		if( isArea )
		{
			// Each area and level slot is read as a clone, stamped with its numbers and written
			// back, which creates any missing entries. For example, with 3 areas saved and 4 in
			// the database, slots 0 through 3 are all written.
			for( int areaNumber = 0; areaNumber < StageManager.GetNumberOfAreas(); areaNumber++ )
			{
				areaResult = UserData.Result().GetAreaResultInfoClone( areaNumber );
				areaResult.AreaNumber = areaNumber;
				UserData.Result().SetAreaResultInfo( areaResult );
			}
		}
		
		if( isLevel )
		{
			for( int areaNumber = 0; areaNumber < StageManager.GetNumberOfAreas(); areaNumber++ )
			{
				for( int levelNumber = 0; levelNumber < StageManager.GetNumberOfLevels( areaNumber ); levelNumber++ )
				{
					levelResult = UserData.Result().GetLevelResultInfoClone( areaNumber, levelNumber );
					levelResult.AreaNumber  = areaNumber;
					levelResult.LevelNumber = levelNumber;
					UserData.Result().SetLevelResultInfo( levelResult );
				}
			}
		}
		

		// check unlock area
		for( int areaNumber = 1; areaNumber < StageManager.GetNumberOfAreas(); areaNumber++ )
		{
			if( StageManager.IsCompletedConditionArea( areaNumber-1 ) && StageManager.DoUnlockAreas( areaNumber ) )
			{
				dirty = true;
			}
		}
		
		// check unlock level
		for( int areaNumber = 0; areaNumber < StageManager.GetNumberOfAreas(); areaNumber++ )
		{
			for( int levelNumber = 0; levelNumber < StageManager.GetNumberOfLevels( areaNumber ); levelNumber++ )
			{
				// levelNumber+1 can equal the level count for the last level; DoUnlockLevels is
				// handed that index.
				if( StageManager.IsCompletedConditionLevel( areaNumber, levelNumber ) && StageManager.DoUnlockLevels( areaNumber, levelNumber+1 ) )
				{
					dirty = true;
				}
			}
		}
		
		// set unlock flag by database setting value
		AreaInfo			areaInfo;
		// Applies unlocks that the database itself sets. Only entries that exist and are still
		// locked are changed, so an unlock is never cleared here.
		for( int areaNumber = 0; areaNumber < StageManager.GetNumberOfAreas(); areaNumber++ )
		{
			areaInfo   = StageManager.GetAreaInfo(            areaNumber );
			areaResult = UserData.Result().GetAreaResultInfo( areaNumber );
			
			if( areaInfo.IsUnLocked() && (areaResult != null) && !areaResult.IsUnlock )
			{
				areaResult.IsUnlock = true;
				dirty = true;
			}
			
			for( int levelNumber = 0; levelNumber < areaInfo.LevelList.Length; levelNumber++ )
			{
				levelResult = UserData.Result().GetLevelResultInfo( areaNumber, levelNumber );
				
				if( areaInfo.LevelList[ levelNumber ].IsUnLocked() && (levelResult != null) && !levelResult.IsUnlock )
				{
					levelResult.IsUnlock = true;
					dirty = true;
				}
			}
		}
		
		// reset data base changed level clear data
		// check unlock order is changed
		for( int areaNumber = 0; areaNumber < StageManager.GetNumberOfAreas(); areaNumber++ )
		{
			areaInfo   = StageManager.GetAreaInfo(            areaNumber );
			
			for( int levelNumber = 0; levelNumber < areaInfo.LevelList.Length; levelNumber++ )
			{
				levelResult = UserData.Result().GetLevelResultInfo( areaNumber, levelNumber );   //ここで見てるのはオリジナル
				
				// A missing stored code, or one that differs from the database level's code, means
				// the level's contents differ from what the saved record describes. The record is
				// reset while keeping its unlock flag, and it is stamped with the current code.
				// The change is made directly on the object GetLevelResultInfo returns, with no
				// Set call, and is persisted by the save below.
				if( (levelResult.Code == null) || (levelResult.Code.CompareTo( StageManager.GetLevelInfo(areaNumber, levelNumber).Code() ) != 0) )
				{
					bool isUnlock = levelResult.IsUnlock;
					levelResult.Reset();
					levelResult.IsUnlock = isUnlock;
					levelResult.Code = StageManager.GetLevelInfo( areaNumber, levelNumber ).Code();
					dirty = true;
					Debug.Log( "DB変更 area=" + areaNumber + " level=" + levelNumber );
				}
			}

		}
		
		// The save is written only if some step above changed the data.
		if( dirty )
		{
			UserData.Save();
		}

		state = State.GetReady;
	}
	
	void getReady()
	{
		state = State.StartGame;
		
		SoundManager.SetVolumeScaleSE( UserData.Option().SeVolumeScale );
		SoundManager.SetVolumeScaleBGM( UserData.Option().BgmVolumeScale  );
		
		// A negative language means none has been chosen. The system language is stored and saved
		// before the strings for the chosen language are loaded.
		if( UserData.Option().Language < 0 )
		{
			UserData.Option().Language = StringsManager.SystemLanguageToLanguageNumber( Application.systemLanguage );
			UserData.Save();
		}
		StringsManager.LoadStrings( UserData.Option().Language );
		if( UserData.Option().IsShowFps )
		{
			FpsWatcher.Show();
		}
		else
		{
			FpsWatcher.Hide();
		}
	}
	
	void startGame()
	{
		state = State.Idle;
		
		// Goes to the main menu's title content. The ad network starts only once booting has
		// finished.
		SceneChanger.IsLoadingIcon = false;
		SceneChanger.NextScene( "Main Menu" );
		SceneChanger.Param = new ParamMainMenu(ParamMainMenu.Contents.Title);
		
		SoundManager.StopBGM();
		
		instanceAdNetwork.StartAd();
	}
}
