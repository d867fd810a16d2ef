// The host's level scenes "Level 1-1".."Level 1-3", the two result scenes "Result Complete" and
// "Result Failed", and the Resources Controllers/* the level's GameManager instantiates. A level is a
// stage of Stage-tagged boxes on the Stage layer, cubes on the Cube layer (rigidbody, renderer, their
// eight roll prefabs, their faces made by FaceCreator), the main camera and its target, the managers
// wired to each other, the score keeper and a fall-out trigger under the stage. The pieces are public
// for the gimmick levels (example/GimmickLevels.cs). Art is blank.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Levels
{
	/// <summary>A face on one side of a cube (North, East, South, West, Sky for the top, Ground for the bottom).</summary>
	public struct FaceSpec
	{
		public Compass.WorldDirection Side;
		public FaceDesign.Sex Sex;
		public FaceDesign.Skin Skin;
		public FaceDesign.Pattern Pattern;
	}

	public static void RegisterScenes()
	{
		// Won in two moves: W W brings the right cube's face round to meet the left one's.
		Engine.RegisterScene("Level 1-1", () => LevelScene("Level 1-1", g =>
		{
			Stage(
				"######",
				"#....#",
				"######");
			Cube("Cube A", 1, 1, Face(Compass.WorldDirection.East, FaceDesign.Sex.Male));
			Cube("Cube B", 4, 1, Face(Compass.WorldDirection.East, FaceDesign.Sex.Female));
			GameObject guide = Dialogs.FirstLevelGuide();
			if (guide)
			{
				GuideMaker maker = Inspector.Make<GuideMaker>("Guide Maker");
				maker.tag = "GuideMaker";
				maker.PrefabGuide = guide;
			}
		}));
		// The south side is an edge: S drops both cubes. Won by W W W.
		Engine.RegisterScene("Level 1-2", () => LevelScene("Level 1-2", g =>
		{
			Stage(
				"#######",
				"#.....#");
			Cube("Cube A", 1, 0, Face(Compass.WorldDirection.East, FaceDesign.Sex.Male));
			Cube("Cube B", 5, 0, Face(Compass.WorldDirection.Ground, FaceDesign.Sex.Female));
		}));
		// Won by S W: the right cube turns round the room's corner.
		Engine.RegisterScene("Level 1-3", () => LevelScene("Level 1-3", g =>
		{
			Stage(
				"#####",
				"#...#",
				"#...#",
				"#####");
			Cube("Cube A", 1, 1, Face(Compass.WorldDirection.East, FaceDesign.Sex.Male, FaceDesign.Skin.Blue, FaceDesign.Pattern.Two));
			Cube("Cube B", 3, 2, Face(Compass.WorldDirection.North, FaceDesign.Sex.Female, FaceDesign.Skin.Blue, FaceDesign.Pattern.Two));
		}));
		Engine.RegisterScene("Result Complete", resultComplete);
		Engine.RegisterScene("Result Failed", resultFailed);

		Engine.RegisterResource("Controllers/GameControllerSlide", gameControllerSlide);
		Engine.RegisterResource("Controllers/GameControllerVisual", gameControllerVisual);
		Engine.RegisterResource("Controllers/GameControllerAccelerator", gameControllerAccelerator);
		Engine.RegisterResource("Controllers/CameraControllerSlide", () => cameraController<CameraControllerSlide>("CameraControllerSlide", false));
		Engine.RegisterResource("Controllers/CameraControllerVisual", () => cameraController<CameraControllerVisual>("CameraControllerVisual", true));
		Engine.RegisterResource("Controllers/CommonController", commonController);
	}

	/// <summary>
	/// From the title, starts the level as the main menu does (current area and level, a ParamGame
	/// with a clone of the saved result, cleared for play, the scene change) and runs until it plays:
	/// cubes landed and the controllers in, or the first guide shown. Returns the level's GameManager.
	/// </summary>
	public static GameManager Play(int area, int level)
	{
		Boot.ToTitle();
		GuiManager.ClearCamera(GuiManager.GuiLayer.MainMenu);
		StageManager.CurtAreaNumber = area;
		StageManager.CurtLevelNumber = level;
		SceneChanger.Param = new ParamGame(ParamGame.Mode.Play);
		((ParamGame)SceneChanger.Param).OneTimesLevelResult = UserData.Result().GetLevelResultInfoClone(area, level);
		((ParamGame)SceneChanger.Param).OneTimesLevelResult.ClearGame();
		SceneChanger.IsLoadingIcon = true;
		SceneChanger.NextScene(StageManager.GetCurtLoadLevelName());
		SoundManager.StopBGM();
		GameManager game = null;
		Engine.RunUntil(() =>
		{
			game = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
			return game && Playing(game);
		}, 20f, Host.Frame);
		return game;
	}

	/// <summary>Whether the level waits for the player: in play and idle, or showing its guide.</summary>
	public static bool Playing(GameManager game)
	{
		string state = game.Get("state").ToString();
		return (state == "Game" && game.Get("gamePhase").ToString() == "Idle" && !(bool)game.Get("isFirstGuide")) || state == "Guide";
	}

	// ---- a level ----

	/// <summary>
	/// A level scene: the main camera and its target, the managers (GameManager, CubeManager,
	/// GimmickManager, FaceManager, ScoreKeeper) wired to each other and the fall-out zone; addExtras
	/// gets the GameManager's object and builds the stage, the cubes and anything else (gimmicks,
	/// a GuideMaker). The camera target is then put at the middle of the stage. Returns the GameManager's object.
	/// </summary>
	public static GameObject LevelScene(string name, Action<GameObject> addExtras)
	{
		Camera cam = Inspector.Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.fieldOfView = 55f;
		GameObject target = new GameObject("Main Camera Target");
		target.tag = "MainCameraTarget";

		ScoreKeeper score = scoreKeeper();
		CubeManager cubes = Inspector.Make<CubeManager>("CubeManager").Set("scoreKeeperObject", score.gameObject);
		GimmickManager gimmicks = Inspector.Make<GimmickManager>("GimmickManager");
		FaceManager faces = Inspector.Make<FaceManager>("FaceManager").Set("scoreKeeperObject", score.gameObject);
		GameObject fallOut = Effects.FallOutZone(new Vector3(0f, -6f, 0f), new Vector3(200f, 2f, 200f), new AudioClip("fall out", 1f));
		GameManager game = Inspector.Make<GameManager>("GameManager")
			.Set("cubeManagerObject", cubes.gameObject)
			.Set("gimmickManagerObject", gimmicks.gameObject)
			.Set("faceManagerObject", faces.gameObject)
			.Set("scoreKeeperObject", score.gameObject)
			.Set("fallOut", fallOut);
		game.gameObject.name = "GameManager " + name;

		addExtras(game.gameObject);

		// The camera looks north and down at the middle of the stage from 45 degrees.
		GameObject[] stage = Engine.Objects().Where(o => o.tag == "Stage").ToArray();
		Vector3 middle = Vector3.zero;
		foreach (GameObject o in stage) middle += o.transform.position;
		if (stage.Length > 0) middle = middle / stage.Length;
		target.transform.position = new Vector3(middle.x, 0f, middle.z);
		cam.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		cam.transform.position = target.transform.position + cam.transform.rotation * new Vector3(0f, 0f, -10f);
		return game.gameObject;
	}

	/// <summary>
	/// A stage from a map, the first line the northmost (z = lines - 1), columns from x = 0: '.' a floor
	/// box (top at y = 0), '#' a floor box with a wall box on it, ' ' nothing (an edge to fall from).
	/// Every box is tagged Stage on the Stage layer, under one "Stage" object, which is returned.
	/// </summary>
	public static GameObject Stage(params string[] rows)
	{
		GameObject stage = new GameObject("Stage");
		for (int r = 0; r < rows.Length; r++)
		{
			int z = rows.Length - 1 - r;
			for (int x = 0; x < rows[r].Length; x++)
			{
				char c = rows[r][x];
				if (c == ' ') continue;
				StageBox(stage, "Floor " + x + "," + z, new Vector3(x, -0.5f, z));
				if (c == '#') StageBox(stage, "Wall " + x + "," + z, new Vector3(x, 0.5f, z));
			}
		}
		return stage;
	}

	/// <summary>One unit box of the stage, centred at the position.</summary>
	public static GameObject StageBox(GameObject stage, string name, Vector3 position)
	{
		GameObject box = stage.Child(name);
		box.transform.position = position;
		box.tag = "Stage";
		box.layer = LayerMask.NameToLayer("Stage");
		box.AddComponent<BoxCollider>();
		box.AddComponent<Renderer>().sharedMaterial = new Material { name = "Stage" };
		return box;
	}

	/// <summary>A face description for Cube: its side, sex, and skin and pattern (red, one by default).</summary>
	public static FaceSpec Face(Compass.WorldDirection side, FaceDesign.Sex sex, FaceDesign.Skin skin = FaceDesign.Skin.Red, FaceDesign.Pattern pattern = FaceDesign.Pattern.One)
	{
		return new FaceSpec { Side = side, Sex = sex, Skin = skin, Pattern = pattern };
	}

	/// <summary>A cube resting on the floor at (x, z): Cube(x, 0.5, z). </summary>
	public static Cube Cube(string name, int x, int z, params FaceSpec[] faces)
	{
		return Cube(name, new Vector3(x, 0.5f, z), faces);
	}

	/// <summary>
	/// A cube of side 1 at the position (it rises by its opening height when it wakes and drops back
	/// when the level opens): Cube on the Cube layer with a kinematic rigidbody, a box collider a little
	/// smaller than the cube (so a falling cube comes to rest just under its landing height), a renderer,
	/// the roll prefabs, a FaceCreator per face and an effect following it. Type Advance; set "cubeType",
	/// "isLocked", "isReverseControl" or "defaultLockedDirection" on the result for others.
	/// </summary>
	public static Cube Cube(string name, Vector3 position, params FaceSpec[] faces)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.tag = "Cube";
		go.layer = LayerMask.NameToLayer("Cube");
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.isKinematic = true;
		go.AddComponent<BoxCollider>().size = new Vector3(0.98f, 0.98f, 0.98f);
		go.AddComponent<Renderer>().sharedMaterial = new Material { name = "Cube", color = new Color(0.9f, 0.9f, 0.9f) };
		Effects.AddHightShadow(go);
		Cube cube = go.AddComponent<Cube>();
		cube.MoveSound = new AudioClip("cube move", 0.3f);
		cube.Set("cubeType", CubeBase.Type.Advance)
			.Set("defaultLockedDirection", new LockedDirection())
			.Set("moveSucceedNorth", RollPrefab(Compass.WorldDirection.North, true))
			.Set("moveSucceedEast", RollPrefab(Compass.WorldDirection.East, true))
			.Set("moveSucceedSouth", RollPrefab(Compass.WorldDirection.South, true))
			.Set("moveSucceedWest", RollPrefab(Compass.WorldDirection.West, true))
			.Set("moveFailNorth", RollPrefab(Compass.WorldDirection.North, false))
			.Set("moveFailEast", RollPrefab(Compass.WorldDirection.East, false))
			.Set("moveFailSouth", RollPrefab(Compass.WorldDirection.South, false))
			.Set("moveFailWest", RollPrefab(Compass.WorldDirection.West, false));
		Effects.AddEffectCreator(go, Effects.MoveSparkle("CubeSparkle"), new Vector3(0f, 0.6f, 0f));
		foreach (FaceSpec f in faces)
		{
			GameObject creator = go.Child("FaceCreator " + f.Side);
			creator.transform.localPosition = sideVector(f.Side) * 0.4f;
			creator.transform.localRotation = towards(f.Side);
			creator.AddComponent<FaceCreator>().Set("facePrefab", FacePrefab(f));
		}
		return cube;
	}

	/// <summary>
	/// A roll prefab: a root with a child whose Animation turns it 90 degrees about its leading bottom
	/// edge and carries it one unit in the direction (succeed), or tips it and brings it back (fail;
	/// the clip ends where it started). Cube plays it at the cube and copies the child's local pose.
	/// </summary>
	public static GameObject RollPrefab(Compass.WorldDirection direction, bool succeed)
	{
		return Engine.Prefab(() =>
		{
			GameObject root = new GameObject((succeed ? "MoveSucceed" : "MoveFail") + direction);
			Animation anim = root.Make<Animation>("Pivot");
			AnimationClip clip = new AnimationClip { name = (succeed ? "Roll" : "Tip") + direction, length = 0.34f };
			if (succeed)
			{
				clip.endPosition = Compass.GetDirection(direction);
				clip.endRotation = towards(direction);
			}
			anim.clip = clip;
			anim.clips.Add(clip);
			return root;
		});
	}

	/// <summary>
	/// A face prefab: Face and FaceEffect with the design, tagged MaleFace or FemaleFace on the Face
	/// layer, with a small trigger sphere its partner's ray hits (faces sit 0.4 from the cube's centre,
	/// so two faces that touch are 0.2 apart).
	/// </summary>
	static readonly AudioClip coupledSound = new AudioClip("coupled", 0.5f), notCoupledSound = new AudioClip("not coupled", 0.5f);

	public static GameObject FacePrefab(FaceSpec f)
	{
		FaceDesign design = new FaceDesign();
		setField(design, "skin", f.Skin);
		setField(design, "sex", f.Sex);
		setField(design, "pattern", f.Pattern);
		return Engine.Prefab(() =>
		{
			GameObject go = new GameObject("Face" + f.Skin + f.Sex + f.Pattern);
			go.tag = f.Sex == FaceDesign.Sex.Male ? "MaleFace" : "FemaleFace";
			go.layer = LayerMask.NameToLayer("Face");
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.radius = 0.15f;
			sphere.isTrigger = true;
			go.AddComponent<Renderer>().sharedMaterial = new Material { name = "Face" };
			go.AddComponent<Face>().Set("faceDesign", design);
			Effects.AddFaceEffect(go, design, coupledSound, notCoupledSound);
			return go;
		});
	}

	static void setField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	static Vector3 sideVector(Compass.WorldDirection side)
	{
		if (side == Compass.WorldDirection.Sky) return Vector3.up;
		if (side == Compass.WorldDirection.Ground) return -Vector3.up;
		return Compass.GetDirection(side);
	}

	/// <summary>The turn that takes up to the side: a roll's turn, and a face's pose on that side.</summary>
	static Quaternion towards(Compass.WorldDirection side)
	{
		if (side == Compass.WorldDirection.Sky) return Quaternion.identity;
		if (side == Compass.WorldDirection.Ground) return Quaternion.AngleAxis(180f, Vector3.right);
		return Quaternion.AngleAxis(90f, Vector3.Cross(Vector3.up, sideVector(side)));
	}

	/// <summary>The score board: moves, hint moves, stage number, difficulty, time, note, couple marks.</summary>
	static ScoreKeeper scoreKeeper()
	{
		ScoreKeeper score = Inspector.Make<ScoreKeeper>("ScoreKeeper");
		Camera cam = score.gameObject.Make<Camera>("Score Camera");
		cam.orthographic = true;
		UIPanel panel = score.gameObject.Make<UIPanel>("Score Panel");
		panel.gameObject.SetActive(false);
		GameObject p = panel.gameObject;
		Transform marks = p.Child("Couple Marks").transform;
		score.PrefabBestCoupleMark = Engine.Prefab(() => Inspector.Make<PackedSprite>("Couple Mark").gameObject);
		score.Set("guiCamera", cam).Set("panelDefault", panel).Set("isUseGuiManager", false)
			.Set("textMoves", p.Make<SpriteText>("Moves"))
			.Set("textHintMoves", p.Make<SpriteText>("Hint Moves"))
			.Set("textStageNumber", p.Make<SpriteText>("Stage Number"))
			.Set("textDifficulty", p.Make<SpriteText>("Difficulty"))
			.Set("textTime", p.Make<SpriteText>("Time"))
			.Set("textNote", p.Make<SpriteText>("Note"))
			.Set("coupleMarkPos", marks);
		return score;
	}

	// ---- the controllers (Resources Controllers/*) ----

	static T controller<T>(string name, out Camera cam) where T : DialogBase
	{
		T c = Inspector.Make<T>(name);
		cam = c.gameObject.Make<Camera>("GUI Camera");
		cam.orthographic = true;
		c.Set("guiCamera", cam);
		return c;
	}

	static UIPanel panel(GameObject parent, string name)
	{
		return parent.Make<UIPanel>(name);
	}

	/// <summary>A pad of the slide or tilt controller: its indicator and the cursor that moves over it.</summary>
	static UIPanel pad(GameObject parent, string name, Camera cam, out PackedSprite indicator, out PackedSprite cursor)
	{
		UIPanel p = panel(parent, name);
		indicator = p.gameObject.Make<PackedSprite>("Indicator");
		cursor = p.gameObject.Make<PackedSprite>("Cursor");
		indicator.renderCamera = cursor.renderCamera = cam;
		return p;
	}

	static GameObject gameControllerSlide()
	{
		GameControllerSlide c = controller<GameControllerSlide>("GameControllerSlide", out Camera cam);
		c.PanelLeftSide = pad(c.gameObject, "Slide Pad Left", cam, out c.LeftSideIndicator, out c.LeftSideCursor);
		c.PanelRightSide = pad(c.gameObject, "Slide Pad Right", cam, out c.RightSideIndicator, out c.RightSideCursor);
		c.Set("panelDefault", c.PanelLeftSide);
		return c.gameObject;
	}

	static GameObject gameControllerAccelerator()
	{
		GameControllerAccelerator c = controller<GameControllerAccelerator>("GameControllerAccelerator", out Camera cam);
		c.PanelLeftSide = pad(c.gameObject, "Tilt Pad Left", cam, out c.LeftSideIndicator, out c.LeftSideCursor);
		c.PanelRightSide = pad(c.gameObject, "Tilt Pad Right", cam, out c.RightSideIndicator, out c.RightSideCursor);
		c.Set("panelDefault", c.PanelLeftSide);
		return c.gameObject;
	}

	/// <summary>The visual pad: North, East, South and West buttons on each side's panel.</summary>
	static GameObject gameControllerVisual()
	{
		GameControllerVisual c = controller<GameControllerVisual>("GameControllerVisual", out Camera cam);
		c.PanelLeftSide = panel(c.gameObject, "Visual Pad Left");
		c.PanelRightSide = panel(c.gameObject, "Visual Pad Right");
		c.LeftSideButtons = arrows(c.PanelLeftSide.gameObject, cam, c);
		c.RightSideButtons = arrows(c.PanelRightSide.gameObject, cam, c);
		c.Set("panelDefault", c.PanelLeftSide);
		return c.gameObject;
	}

	static Transform arrows(GameObject panel, Camera cam, GameControllerVisual c)
	{
		GameObject buttons = panel.Child("Buttons");
		foreach (string d in new[] { "North", "East", "South", "West" })
			Inspector.Button(buttons, d, cam, c, "On" + d);
		return buttons.transform;
	}

	/// <summary>
	/// A camera controller with its two side panels; the visual one has its zoom, orbit and reset
	/// buttons on each side (the slide one is driven by two fingers and has none).
	/// </summary>
	static GameObject cameraController<T>(string name, bool buttons) where T : CameraControllerBase
	{
		T c = controller<T>(name, out Camera cam);
		c.PanelLeftSide = panel(c.gameObject, "Camera Panel Left");
		c.PanelRightSide = panel(c.gameObject, "Camera Panel Right");
		c.Set("panelDefault", c.PanelRightSide);
		if (buttons)
			foreach (UIPanel side in new[] { c.PanelLeftSide, c.PanelRightSide })
			{
				side.gameObject.Control<UIRepeatButton>("Zoom In", cam, c, "OnZoomIn");
				side.gameObject.Control<UIRepeatButton>("Zoom Out", cam, c, "OnZoomOut");
				side.gameObject.Control<UIRepeatButton>("Orbit Left", cam, c, "OnTurnLeftOrbit");
				side.gameObject.Control<UIRepeatButton>("Orbit Right", cam, c, "OnTurnRightOrbit");
				side.gameObject.Control<UIRepeatButton>("Orbit Up", cam, c, "OnTurnUpOrbit");
				side.gameObject.Control<UIRepeatButton>("Orbit Down", cam, c, "OnTurnDownOrbit");
				Inspector.Button(side.gameObject, "Reset Camera", cam, c, "OnResetCamera");
			}
		return c.gameObject;
	}

	/// <summary>The common buttons: Pause, Guide (shown when the level has a guide) and Retry.</summary>
	static GameObject commonController()
	{
		CommonController c = controller<CommonController>("CommonController", out Camera cam);
		c.PanelButtons = panel(c.gameObject, "Common Buttons");
		GameObject p = c.PanelButtons.gameObject;
		Inspector.Button(p, "Pause", cam, c, "OnPause");
		c.Set("buttonGuide", Inspector.Button(p, "Guide", cam, c, "OnGuide"));
		Inspector.Button(p, "Retry", cam, c, "OnRetry");
		c.Set("panelDefault", c.PanelButtons);
		return c.gameObject;
	}

	// ---- the result scenes ----

	/// <summary>A result panel, switched off until the script brings it in.</summary>
	static UIPanel hidden(GameObject parent, string name)
	{
		UIPanel p = panel(parent, name);
		p.gameObject.SetActive(false);
		return p;
	}

	static UIPanel hiddenWith<T>(GameObject parent, string name, string child) where T : Component
	{
		UIPanel p = hidden(parent, name);
		p.gameObject.Make<T>(child);
		return p;
	}

	/// <summary>
	/// "Result Complete", loaded over the level: the ward, the data board (area, level, moves, best
	/// couple marks), the stars, the trophy, the popup and the button window with Replay, Next Level
	/// and Menu wired to GoToReplay, GoToNextLevel and GoToMenu.
	/// </summary>
	static void resultComplete()
	{
		ResultComplete r = Inspector.Make<ResultComplete>("ResultComplete");
		GameObject go = r.gameObject;
		Camera cam = go.Make<Camera>("Result Camera");
		cam.orthographic = true;
		r.Set("guiCamera", cam);
		r.SoundWard = new AudioClip("ward", 1f);
		r.SoundOneStar = new AudioClip("one star", 0.5f);
		r.SoundTripleStar = new AudioClip("triple star", 1f);
		r.SoundShowBoard = new AudioClip("show board", 0.5f);
		r.SoundShowData = new AudioClip("show data", 0.5f);
		r.SoundTrophy = new AudioClip("trophy", 1f);
		r.SoundUnlock = new AudioClip("unlock", 1f);
		r.SoundPerfect = new AudioClip("perfect", 1f);
		r.PanelWardBoard = hidden(go, "Ward Board");
		r.PanelWardComplete = hidden(go, "Ward Complete");
		r.PanelDataBoard = hidden(go, "Data Board");
		r.PanelAreaName = hiddenWith<SpriteText>(go, "Area Name", "Area Name Text");
		r.PanelLevelName = hiddenWith<SpriteText>(go, "Level Name", "Level Name Text");
		r.PanelMoves = hiddenWith<SpriteText>(go, "Moves", "Moves Text");
		r.PanelBestCoupleMarks = hidden(go, "Best Couple Marks");
		r.PrefabBestCoupleMark = Engine.Prefab(() => Inspector.Make<PackedSprite>("Best Couple Mark").gameObject);
		r.PanelStarWhite1 = hiddenWith<PackedSprite>(go, "Star White 1", "Star");
		r.PanelStarWhite2 = hiddenWith<PackedSprite>(go, "Star White 2", "Star");
		r.PanelStarYellow1 = hiddenWith<PackedSprite>(go, "Star Yellow 1", "Star");
		r.PanelStarYellow2 = hiddenWith<PackedSprite>(go, "Star Yellow 2", "Star");
		r.PanelStarYellow3 = hiddenWith<PackedSprite>(go, "Star Yellow 3", "Star");
		r.PanelTrophy = hiddenWith<SpriteText>(go, "Trophy", "Trophy Text");
		r.SpriteTrophy = r.PanelTrophy.gameObject.Make<PackedSprite>("Trophy Icon");
		r.PanelPopup = hiddenWith<SpriteText>(go, "Popup", "Popup Text");
		r.PanelButtonWindow = hidden(go, "Button Window");
		GameObject w = r.PanelButtonWindow.gameObject;
		Inspector.Button(w, "Replay", cam, r, "GoToReplay");
		r.ButtonNextLevel = Inspector.Button(w, "Next Level", cam, r, "GoToNextLevel");
		Inspector.Button(w, "Menu", cam, r, "GoToMenu");
		r.PrefabFireworksS = Effects.Burst("FireworksS");
		r.PrefabFireworksM = Effects.Burst("FireworksM");
		r.PrefabFireworksL = Effects.Burst("FireworksL");
	}

	/// <summary>"Result Failed", loaded over the level: the board and one ward per way to fail.</summary>
	static void resultFailed()
	{
		ResultFailed r = Inspector.Make<ResultFailed>("ResultFailed");
		GameObject go = r.gameObject;
		Camera cam = go.Make<Camera>("Result Camera");
		cam.orthographic = true;
		r.Set("guiCamera", cam);
		r.SoundWard = new AudioClip("ward", 1f);
		r.PanelWardBoard = hidden(go, "Ward Board");
		r.PanelWardFailed = hiddenWith<SpriteText>(go, "Ward Failed", "Failed Text");
		r.PanelWardTimeUp = hiddenWith<SpriteText>(go, "Ward Time Up", "Time Up Text");
		r.PanelWardTooBad = hiddenWith<SpriteText>(go, "Ward Too Bad", "Too Bad Text");
		r.PanelWardTooMuch = hiddenWith<SpriteText>(go, "Ward Too Much", "Too Much Text");
	}
}
