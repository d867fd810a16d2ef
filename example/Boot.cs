// The host's boot: "Root Scene" with RootScene and its ten prefabs (the managers that stay across scenes,
// with the inspector values they read), the stage catalogue in the StageManager prefab, and the
// Resources the boot loads: the fonts and strings tables of i18n/en and i18n/jp, and
// Dialogs/DialogMessageBox. Art is blank: fonts and clips are named, empty stand-ins.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Boot
{
	/// <summary>The message box's buttons, by object name (the OK of the Ok box and of the OkCancel box share it).</summary>
	public const string MessageBoxOk = "Message Box OK";
	public const string MessageBoxCancel = "Message Box Cancel";

	public class AreaData
	{
		public string Name, Thumbnail;
		public AreaInfo.Lock Lock = AreaInfo.Lock.Locked;
		public LevelData[] Levels;
	}

	public class LevelData
	{
		public string Scene, Name, Hint;
		public int BestCouples, Moves;
		public LevelInfo.DifficultyLevel Difficulty;
		public LevelInfo.Lock Lock = LevelInfo.Lock.Locked;
	}

	/// <summary>
	/// The catalogue the StageManager prefab is built from when "Root Scene" loads. Host.Reset puts the
	/// default back; a test may change it after Host.Reset and before loading "Root Scene".
	/// </summary>
	public static AreaData[] Catalogue = DefaultCatalogue();

	/// <summary>Two areas of three levels; the first area and its first level unlocked. Hints are the winning orders.
	/// A demo (CUBE_GAME_DEMO=1) has Level 1-3 and Area 2 power-locked: they are in the full game only.</summary>
	public static AreaData[] DefaultCatalogue()
	{
		bool demo = Environment.GetEnvironmentVariable("CUBE_GAME_DEMO") == "1";
		return new[]
		{
			new AreaData { Name = "Area 1", Thumbnail = "Area1", Lock = AreaInfo.Lock.UnLocked, Levels = new[]
			{
				new LevelData { Scene = "Level 1-1", Name = "1-1", Hint = "WW", BestCouples = 1, Moves = 2, Difficulty = LevelInfo.DifficultyLevel.Tutorial, Lock = LevelInfo.Lock.UnLocked },
				new LevelData { Scene = "Level 1-2", Name = "1-2", Hint = "WWW", BestCouples = 1, Moves = 3, Difficulty = LevelInfo.DifficultyLevel.Easy },
				new LevelData { Scene = "Level 1-3", Name = "1-3", Hint = "SW", BestCouples = 1, Moves = 2, Difficulty = LevelInfo.DifficultyLevel.Easy, Lock = demo ? LevelInfo.Lock.PowerLocked : LevelInfo.Lock.Locked },
			} },
			new AreaData { Name = "Area 2", Thumbnail = "Area2", Lock = demo ? AreaInfo.Lock.PowerLocked : AreaInfo.Lock.Locked, Levels = new[]
			{
				new LevelData { Scene = "Level 2-1", Name = "2-1", Hint = "EEW", BestCouples = 1, Moves = 3, Difficulty = LevelInfo.DifficultyLevel.Medium, Lock = LevelInfo.Lock.UnLocked },
				new LevelData { Scene = "Level 2-2", Name = "2-2", Hint = "EENW", BestCouples = 1, Moves = 4, Difficulty = LevelInfo.DifficultyLevel.Medium },
				new LevelData { Scene = "Level 2-3", Name = "2-3", Hint = "ESEN", BestCouples = 1, Moves = 4, Difficulty = LevelInfo.DifficultyLevel.Hard },
			} },
		};
	}

	public static void RegisterScenes()
	{
		Catalogue = DefaultCatalogue();
		Engine.RegisterScene("Root Scene", root);
		Engine.RegisterResource("i18n/en/fonts", () => fonts("en"));
		Engine.RegisterResource("i18n/jp/fonts", () => fonts("jp"));
		Engine.RegisterResource("i18n/en/strings", () => strings(1));
		Engine.RegisterResource("i18n/jp/strings", () => strings(2));
		Engine.RegisterResource("Dialogs/DialogMessageBox", MessageBoxPrefab);
	}

	static void root()
	{
		Inspector.Make<RootScene>("Root Scene")
			.Set("prefabMyApplication", Engine.Prefab(MyApplicationPrefab))
			.Set("prefabUserData", Engine.Prefab(UserDataPrefab))
			.Set("prefabSoundManager", Engine.Prefab(SoundManagerPrefab))
			.Set("prefabGuiManager", Engine.Prefab(GuiManagerPrefab))
			.Set("prefabStageManager", Engine.Prefab(StageManagerPrefab))
			.Set("prefabStringsManager", Engine.Prefab(StringsManagerPrefab))
			.Set("prefabFader", Engine.Prefab(FaderPrefab))
			.Set("prefabSceneChanger", Engine.Prefab(SceneChangerPrefab))
			.Set("prefabFpsWatcher", Engine.Prefab(FpsWatcherPrefab))
			.Set("prefabAdNetwork", Engine.Prefab(AdNetworkPrefab));
	}

	/// <summary>
	/// Starts the game from "Root Scene" and runs until the title is in and the fade-in is over. It
	/// waits out MainMenu's delayed begin too, which may bring the title in once more.
	/// </summary>
	public static bool ToTitle()
	{
		Host.Start("Root Scene");
		if (!Engine.RunUntil(OnTitle, 10f, Host.Frame)) return false;
		Engine.Run(0.2f, Host.Frame);
		return Engine.RunUntil(OnTitle, 1f, Host.Frame);
	}

	/// <summary>Whether the main menu shows its title panel, not moving, with no scene change running.</summary>
	public static bool OnTitle()
	{
		MainMenu menu = Object.FindObjectOfType(typeof(MainMenu)) as MainMenu;
		if (!menu || !menu.PanelManagerMainMenu) return false;
		UIPanelBase panel = menu.PanelManagerMainMenu.CurrentPanel;
		SceneChanger changer = SceneChanger.GetInstance();
		return panel && panel.name == "Title" && !panel.IsTransitioning && panel.gameObject.activeInHierarchy
			&& changer && changer.Get("state").ToString() == "Idle";
	}

	/// <summary>The boot's managers for a scene started without the boot: each from its prefab unless one is there.</summary>
	public static void Managers()
	{
		if (!GuiManager.GetInstance()) Object.Instantiate(Engine.Prefab(GuiManagerPrefab));
		if (!MyApplication.GetInstance()) Object.Instantiate(Engine.Prefab(MyApplicationPrefab));
		if (!UserData.GetInstance()) Object.Instantiate(Engine.Prefab(UserDataPrefab));
		if (!SoundManager.GetInstance()) Object.Instantiate(Engine.Prefab(SoundManagerPrefab));
		if (!StageManager.GetInstance()) Object.Instantiate(Engine.Prefab(StageManagerPrefab));
		if (!StringsManager.GetInstance()) Object.Instantiate(Engine.Prefab(StringsManagerPrefab));
		if (!Fader.GetInstance()) Object.Instantiate(Engine.Prefab(FaderPrefab));
		if (!SceneChanger.GetInstance()) Object.Instantiate(Engine.Prefab(SceneChangerPrefab));
		if (!FpsWatcher.GetInstance()) Object.Instantiate(Engine.Prefab(FpsWatcherPrefab));
	}

	// ---- the prefabs (call them inside Engine.Prefab) ----

	public static MyApplication MyApplicationPrefab()
	{
		return Inspector.Make<MyApplication>("MyApplication")
			.Set("version", new VersionNumber { Major = 1, Minor = 0, Revision = 0, Build = 1 })
			.Set("copyright", "(C) The Cube Couples host example")
			.Set("companyName", "Host Example Works")
			.Set("urlAppReview", "https://example.com/cube-couples/review")
			.Set("urlAppFacebook", "https://example.com/cube-couples/facebook")
			.Set("urlAppTwitter", "https://example.com/cube-couples/twitter")
			.Set("urlAppStore", "https://example.com/cube-couples/store")
			.Set("isDemo", Environment.GetEnvironmentVariable("CUBE_GAME_DEMO") == "1")
			.Set("isDebug", Environment.GetEnvironmentVariable("CUBE_GAME_DEBUG") == "1");
	}

	public static UserData UserDataPrefab()
	{
		return Inspector.Make<UserData>("UserData").Set("fileName", "USER");
	}

	/// <summary>The four clips, its own AudioSource and the SoundShot prefab its effects and music play on.</summary>
	public static SoundManager SoundManagerPrefab()
	{
		SoundManager s = Inspector.Make<SoundManager>("SoundManager");
		s.gameObject.AddComponent<AudioSource>();
		SoundShot shot = Inspector.Make<SoundShot>("SoundShot");
		shot.gameObject.AddComponent<AudioSource>();
		return s.Set("soundShotPrefab", shot.gameObject).Set("useingSoundShot", true)
			.Set("soundOk", new AudioClip("Ok", 0.3f)).Set("soundCancel", new AudioClip("Cancel", 0.3f))
			.Set("soundCursor", new AudioClip("Cursor", 0.2f)).Set("soundError", new AudioClip("Error", 0.5f));
	}

	/// <summary>The UIManager with its seven ui cameras, each on the dummy camera with an empty mask until a scene sets it.</summary>
	public static GuiManager GuiManagerPrefab()
	{
		GuiManager g = Inspector.Make<GuiManager>("GuiManager");
		Camera dummy = g.gameObject.Make<Camera>("Dummy Camera");
		dummy.cullingMask = 0;
		UIManager ui = g.gameObject.Make<UIManager>("UIManager");
		ui.uiCameras = new EZCameraSettings[(int)GuiManager.GuiLayer.Max];
		for (int i = 0; i < ui.uiCameras.Length; i++) ui.uiCameras[i] = new EZCameraSettings { camera = dummy, mask = 0 };
		return g.Set("uiManager", ui).Set("dummyCamera", dummy);
	}

	/// <summary>One AreaInfo child per area of Catalogue, with its levels.</summary>
	public static StageManager StageManagerPrefab()
	{
		StageManager s = Inspector.Make<StageManager>("StageManager");
		AreaInfo[] areas = new AreaInfo[Catalogue.Length];
		for (int a = 0; a < areas.Length; a++)
		{
			AreaData data = Catalogue[a];
			LevelInfo[] levels = new LevelInfo[data.Levels.Length];
			for (int l = 0; l < levels.Length; l++)
			{
				LevelData d = data.Levels[l];
				levels[l] = fields(new LevelInfo(), "loadLevelName", d.Scene, "uniqueName", d.Name, "hint", d.Hint ?? "",
					"bestCouples", d.BestCouples, "moves", d.Moves, "difficulty", d.Difficulty, "lockState", d.Lock);
			}
			areas[a] = s.gameObject.Make<AreaInfo>(data.Name)
				.Set("areaName", data.Name).Set("lockState", data.Lock).Set("thumbnailName", data.Thumbnail).Set("levelList", levels);
		}
		return s.Set("areaList", areas).Set("areaUnlocksNumber", 1).Set("levelUnlocksNumber", 3);
	}

	public static StringsManager StringsManagerPrefab()
	{
		return Inspector.Make<StringsManager>("StringsManager");
	}

	/// <summary>The fill sprite over everything, seen by the fader's own GUI camera.</summary>
	public static Fader FaderPrefab()
	{
		Fader f = Inspector.Make<Fader>("Fader");
		f.GuiCamera = f.gameObject.Make<Camera>("Fader Camera");
		f.GuiCamera.orthographic = true;
		f.GuiCamera.depth = 100;
		f.spriteFill = f.gameObject.Make<PackedSprite>("Fill");
		f.spriteFill.width = 480;
		f.spriteFill.height = 320;
		return f;
	}

	/// <summary>The loading icon: an Indicator with its panel, out until a change with IsLoadingIcon brings it in.</summary>
	public static SceneChanger SceneChangerPrefab()
	{
		SceneChanger s = Inspector.Make<SceneChanger>("SceneChanger");
		Indicator indicator = s.gameObject.Make<Indicator>("Indicator");
		UIPanel panel = indicator.gameObject.Make<UIPanel>("Loading Icon");
		panel.gameObject.Make<PackedSprite>("Loading Icon Sprite");
		panel.gameObject.SetActive(false);
		indicator.Set("panelIcon", panel);
		return s.Set("indicator", indicator);
	}

	public static FpsWatcher FpsWatcherPrefab()
	{
		FpsWatcher w = Inspector.Make<FpsWatcher>("FpsWatcher");
		w.TextFPS = w.gameObject.Make<SpriteText>("FPS Text");
		return w;
	}

	/// <summary>The Android ad network with the plugin's manager prefab; no test devices.</summary>
	public static AdNetworkAndroidManager AdNetworkPrefab()
	{
		AdNetworkAndroidManager ad = Inspector.Make<AdNetworkAndroidManager>("AdNetwork");
		AdMobAndroidManager plugin = Inspector.Make<AdMobAndroidManager>("AdMobAndroidManager");
		return ad.Set("prefabAdMobAndroidManager", plugin.gameObject).Set("AdMobPublisherID", "example-publisher-id")
			.Set("testDevices", new string[0]);
	}

	/// <summary>
	/// Dialogs/DialogMessageBox: camera, fill, and its panel with the message, the OK of the Ok box and
	/// the OK and Cancel of the OkCancel box, on the GUI layer through the dialog's camera.
	/// </summary>
	public static GameObject MessageBoxPrefab()
	{
		DialogMessageBox d = Inspector.Make<DialogMessageBox>("DialogMessageBox");
		Camera cam = d.gameObject.Make<Camera>("Camera");
		cam.orthographic = true;
		UIPanel fill = d.gameObject.Make<UIPanel>("Fill");
		UIPanel panel = d.gameObject.Make<UIPanel>("Message Box Panel");
		fill.gameObject.SetActive(false);
		panel.gameObject.SetActive(false);
		d.textMessage = panel.gameObject.Make<SpriteText>("Message");
		d.Set("guiCamera", cam).Set("panelDefault", panel).Set("guiLayer", GuiManager.GuiLayer.MessageBox)
			.Set("isFill", true).Set("panelFill", fill)
			.Set("buttonOk_Ok", Inspector.Button(panel.gameObject, MessageBoxOk, cam, d, "OnOk"))
			.Set("buttonOkCancel_Ok", Inspector.Button(panel.gameObject, MessageBoxOk, cam, d, "OnOk"))
			.Set("buttonOkCancel_Cancel", Inspector.Button(panel.gameObject, MessageBoxCancel, cam, d, "OnCancel"));
		return d.gameObject;
	}

	// ---- the language tables ----

	/// <summary>FontType order: Text, then Title.</summary>
	static GameObject fonts(string language)
	{
		FontTable t = Inspector.Make<FontTable>("fonts");
		t.fontList = new FontInfo[2];
		string[] names = { "Text", "Title" };
		for (int i = 0; i < names.Length; i++)
			t.fontList[i] = fields(new FontInfo(), "descriptor", new TextAsset("") { name = language + " " + names[i] + " Font" },
				"mat", new Material { name = language + " " + names[i] + " Font" });
		return t.gameObject;
	}

	/// <summary>The strings table of one column of Words (1 English, 2 Japanese).</summary>
	static GameObject strings(int column)
	{
		WordInfo[] list = new WordInfo[Words.GetLength(0)];
		for (int i = 0; i < list.Length; i++) list[i] = fields(new WordInfo(), "key", Words[i, 0], "word", Words[i, column]);
		return Inspector.Make<WordTable>("strings").Set("wordList", list).gameObject;
	}

	/// <summary>Every key the scripts and the host's scenes ask for: key, English, Japanese.</summary>
	public static readonly string[,] Words =
	{
		{ "btn_title_fullgame", "Full Game", "製品版" },
		{ "mm_o_game_controls", "Game Controls", "ゲーム操作" },
		{ "mm_o_camera_controls", "Camera Controls", "カメラ操作" },
		{ "mm_o_sounds", "Sounds", "サウンド" },
		{ "mm_o_data", "Data", "データ" },
		{ "mm_o_credits", "Credits", "クレジット" },
		{ "dlg_title_game_controls", "Game Controls", "ゲーム操作" },
		{ "dlg_gc_cube_speed", "Cube Speed", "キューブの速さ" },
		{ "dlg_title_camera_controls", "Camera Controls", "カメラ操作" },
		{ "dlg_cc_rotate_speed", "Rotate Speed", "回転の速さ" },
		{ "dlg_cc_zoom_speed", "Zoom Speed", "ズームの速さ" },
		{ "dlg_title_sounds", "Sounds", "サウンド" },
		{ "dlg_s_music_volume", "Music Volume", "音楽の音量" },
		{ "dlg_s_effects_volume", "Effects Volume", "効果音の音量" },
		{ "dlg_title_data", "Data", "データ" },
		{ "dlg_d_reset_configs", "Reset Settings", "設定を初期化" },
		{ "dlg_d_reset_game", "Reset Game", "ゲームを初期化" },
		{ "dlg_title_secret", "Secret", "ひみつ" },
		{ "dlg_s_game_effects", "Game Effects", "エフェクト" },
		{ "dlg_s_show_fps", "Show FPS", "FPS表示" },
		{ "dlg_title_howto", "How To Play", "遊び方" },
		{ "dlg_ht_cube_control", "Cube Control", "キューブの操作" },
		{ "dlg_ht_camera_control", "Camera Control", "カメラの操作" },
		{ "dlg_ht_basic_rule", "Basic Rule", "基本ルール" },
		{ "dlg_pm_resume", "Resume", "再開" },
		{ "dlg_pm_retry", "Retry", "やり直す" },
		{ "dlg_pm_game_controls", "Game Controls", "ゲーム操作" },
		{ "dlg_pm_camera_controls", "Camera Controls", "カメラ操作" },
		{ "dlg_pm_sounds", "Sounds", "サウンド" },
		{ "dlg_pm_exit", "Exit", "やめる" },
		{ "msgbox_err_broken_userdata", "The saved data is damaged.\nIt will be reset.", "セーブデータが壊れています。\n初期化します。" },
		{ "msgbox_err_broken_database", "The stage data has changed.\nThe saved data will be reset.", "ステージデータが変わりました。\nセーブデータを初期化します。" },
		{ "msgbox_full_only", "This is in the full game.", "製品版で遊べます。" },
		{ "msgbox_reset_configs", "Reset all settings?", "設定を初期化しますか？" },
		{ "msgbox_reset_game", "Reset all results?", "記録を初期化しますか？" },
		{ "msg_unlocked_new_area", "A new area is open!", "新しいエリアが開きました！" },
		{ "msg_area_perfect", "Area perfect!", "エリアパーフェクト！" },
		{ "msg_get_platina_trophy", "Platinum trophy!", "プラチナトロフィー獲得！" },
		{ "msg_get_gold_trophy", "Gold trophy!", "金トロフィー獲得！" },
		{ "msg_get_silver_trophy", "Silver trophy!", "銀トロフィー獲得！" },
		{ "msg_get_bronze_trophy", "Bronze trophy!", "銅トロフィー獲得！" },
		{ "result_level", "Level ", "レベル " },
		{ "result_moves", "Moves", "手数" },
		{ "gd_cube_control_title", "Cube Control", "キューブの操作" },
		{ "gd_cube_control_text", "Swipe to roll the cubes.\nEvery cube that can move rolls that way.", "スワイプでキューブを転がします。\n動けるキューブがすべて同じ向きに転がります。" },
		{ "gd_camera_control_title", "Camera Control", "カメラの操作" },
		{ "gd_camera_control_text", "Drag with two fingers to turn the camera.\nPinch to zoom.", "二本指のドラッグでカメラを回します。\nピンチでズームします。" },
		{ "gd_basic_rule_title", "Basic Rule", "基本ルール" },
		{ "gd_basic_rule_text", "Roll the cubes so that faces meet.\nA boy and a girl face make a couple.", "顔と顔が向き合うように転がします。\n男の子と女の子でカップルです。" },
		{ "gd_conveyor_panel_title", "Conveyor Panel", "コンベアパネル" },
		{ "gd_conveyor_panel_text", "A cube that stops on a conveyor\nis carried the way it points.", "コンベアで止まったキューブは\n矢印の向きに運ばれます。" },
		{ "gd_maniac_title", "Maniac", "マニアック" },
		{ "gd_maniac_text", "For players who have seen everything.", "すべてを見たプレイヤーへ。" },
	};

	/// <summary>Sets inspector fields of a serializable data class (not a component) by name.</summary>
	static T fields<T>(T target, params object[] nameValues)
	{
		for (int i = 0; i < nameValues.Length; i += 2)
			typeof(T).GetField((string)nameValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.SetValue(target, nameValues[i + 1]);
		return target;
	}
}
