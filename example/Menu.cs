// The host's "Main Menu" scene: the GUI camera, MainMenu and the panel manager with the panels Title,
// Select Area, Select Level and Options, their buttons wired to MainMenu's handlers, the area-button
// and level-button prefabs, the level slots, the mark, stars and thumbnail prefabs, and the Resources
// thumbnail/<ThumbnailName> of each area of the catalogue. Art is blank: sprites keep their states.
using UnityEngine;

public static class Menu
{
	/// <summary>Level slots on the Select Level panel; the catalogue's areas have 3 levels, the rest stay blank.</summary>
	public const int LevelSlots = 6;

	public static void RegisterScenes()
	{
		Engine.RegisterScene("Main Menu", build);
		foreach (string area in new[] { "Area1", "Area2" })
		{
			string name = area;
			Engine.RegisterResource("thumbnail/" + name, () => gui(new GameObject(name + " Thumbnail")).AddComponent<PackedSprite>().gameObject);
		}
	}

	static void build()
	{
		Camera cam = Inspector.Make<Camera>("GUI Camera");
		cam.orthographic = true;
		cam.tag = "MainCamera";	// the sparkles' billboard faces Camera.main

		MainMenu menu = Inspector.Make<MainMenu>("Main Menu");
		UIPanelManager manager = Inspector.Make<UIPanelManager>("Panels");

		// Title: play, options, the links and the full-game button (hidden outside the demo by MainMenu).
		UIPanel title = panel(manager, "Title");
		button(title.gameObject, "Play", cam, menu, "OnPlay", "Select Area");
		button(title.gameObject, "Options", cam, menu, "OnOptions", "Options");
		button(title.gameObject, "Review", cam, menu, "OnReview");
		button(title.gameObject, "Facebook", cam, menu, "OnFacebook");
		button(title.gameObject, "Twitter", cam, menu, "OnTwitter");
		button(title.gameObject, "App Store", cam, menu, "OnAppStore");
		UIButton fullGame = button(title.gameObject, "Full Game", cam, menu, "OnAppStore");
		fullGame.gameObject.Make<SpriteText>("Label");

		// Select Area: the list MainMenu fills with one area button per area.
		UIPanel selectArea = panel(manager, "Select Area");
		UIScrollList areaList = selectArea.gameObject.Make<UIScrollList>("Area List");
		button(selectArea.gameObject, "Back", cam, menu, "OnBack", "Title");

		// Select Level: the slots MainMenu puts a level button in, the marks, stars, thumbnail and moves.
		UIPanel selectLevel = panel(manager, "Select Level");
		Transform[] slots = new Transform[LevelSlots];
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = selectLevel.gameObject.Child("Level Slot " + (i + 1)).transform;
			slots[i].localPosition = new Vector3(-3f + 2f * (i % 3), 1f - 2f * (i / 3), 0f);
		}
		SpriteText areaName = selectLevel.gameObject.Make<SpriteText>("Area Name");
		Transform markPosition = selectLevel.gameObject.Child("Best Couple Mark Position").transform;
		markPosition.localPosition = new Vector3(2f, -3f, 0f);
		Transform thumbnailPosition = selectLevel.gameObject.Child("Thumbnail Position").transform;
		thumbnailPosition.localPosition = new Vector3(4f, 1f, 0f);
		Transform starsPosition = selectLevel.gameObject.Child("Stars Mark Position").transform;
		starsPosition.localPosition = new Vector3(4f, -1f, 0f);
		SpriteText moves = selectLevel.gameObject.Make<SpriteText>("Moves");
		button(selectLevel.gameObject, "Back", cam, menu, "OnBack", "Select Area");

		// Options: the entries open the dialogs; the first five have the labels MainMenu translates.
		UIPanel options = panel(manager, "Options");
		SpriteText[] labels = new SpriteText[5];
		string[] entries = { "Game Controls", "Camera Controls", "Sounds", "Data", "Credits", "Secret", "Maniac", "How To" };
		for (int i = 0; i < entries.Length; i++)
		{
			UIButton entry = button(options.gameObject, entries[i], cam, menu, "On" + entries[i].Replace(" ", ""));
			if (i < labels.Length) labels[i] = entry.gameObject.Make<SpriteText>("Label");
		}
		button(options.gameObject, "Back", cam, menu, "OnBack", "Title");

		// The title is in at the start; the other panels wait, dismissed.
		manager.Set("currentPanel", title);
		selectArea.gameObject.SetActive(false);
		selectLevel.gameObject.SetActive(false);
		options.gameObject.SetActive(false);

		menu.PanelManagerMainMenu = manager;
		menu.PanelMainTitle = title;
		menu.AreaList = areaList;
		menu.PrefabAreaButton = Engine.Prefab(() => areaButton(cam));
		menu.PanelSelectLevel = selectLevel;
		menu.PrefabLevelButton = Engine.Prefab(() => levelButton(cam));
		menu.ButtonsPosition = slots;
		menu.SelectedAreaName = areaName;
		menu.BestCoupleMarkPosition = markPosition;
		menu.PrefabBestCoupleMark = Engine.Prefab(() => sprite(null, "Best Couple Mark", 0.5f).gameObject);
		menu.ThumbnailPosition = thumbnailPosition;
		menu.StarsMarkPosition = starsPosition;
		menu.PrefabStarsMark = Engine.Prefab(() => sprite(null, "Stars Mark", 2f).gameObject);
		menu.Moves = moves;
		menu.ButtonsDebug = new UIButton[0];
		menu.ButtonsFullGame = new[] { fullGame };
		menu.Set("guiCamera", cam)
			.Set("textGameControls", labels[0]).Set("textCameraControls", labels[1]).Set("textSounds", labels[2])
			.Set("textData", labels[3]).Set("textCredits", labels[4]);
	}

	/// <summary>An area button: the list item with its button, texts, trophy, NEW, cursors and trophy sparkles.</summary>
	static GameObject areaButton(Camera cam)
	{
		GameObject go = gui(new GameObject("Area Button"));
		AreaButton area = go.AddComponent<AreaButton>();
		go.AddComponent<MenuItemName>().Prefix = "Area Button ";
		area.Button = go.AddComponent<UIButton>();
		area.Button.renderCamera = cam;
		area.SpriteButton = sprite(go, "Area Sprite");
		area.TextName = gui(go.Child("Name")).AddComponent<SpriteText>();
		area.TextStars = gui(go.Child("Stars")).AddComponent<SpriteText>();
		area.TextBestCouples = gui(go.Child("Best Couples")).AddComponent<SpriteText>();
		area.SpriteTrophy = sprite(go, "Trophy");
		area.SpriteNew = sprite(go, "New");
		area.SpriteCursors = new[] { sprite(go, "Cursor Left"), sprite(go, "Cursor Right") };
		area.Scintillations = new RandomScintillation[3];
		for (int i = 0; i < area.Scintillations.Length; i++)
		{
			PackedSprite sparkle = sprite(area.SpriteTrophy.gameObject, "Sparkle " + (i + 1), 0.3f);
			sparkle.animations = new[] { new SpriteAnimation { name = "Off" }, new SpriteAnimation { name = "Shine", frameCount = 8, framerate = 16f } };
			area.Scintillations[i] = sparkle.gameObject.AddComponent<RandomScintillation>();
			area.Scintillations[i].Offset = 0.5f;
			sparkle.gameObject.AddComponent<ScintillationEffect>();
		}
		return go;
	}

	/// <summary>A level button: its button, number, NEW, best mark and cursor.</summary>
	static GameObject levelButton(Camera cam)
	{
		GameObject go = gui(new GameObject("Level Button"));
		LevelButton level = go.AddComponent<LevelButton>();
		go.AddComponent<MenuItemName>().Prefix = "Level Button ";
		level.Button = go.AddComponent<UIButton>();
		level.Button.renderCamera = cam;
		level.SpriteButton = sprite(go, "Level Sprite");
		level.TextName = gui(go.Child("Number")).AddComponent<SpriteText>();
		level.SpriteNew = sprite(go, "New");
		level.SpriteMark = sprite(go, "Best Mark");
		level.SpriteCursor = sprite(go, "Cursor");
		return go;
	}

	static UIPanel panel(UIPanelManager manager, string name)
	{
		return gui(manager.gameObject.Child(name)).AddComponent<UIPanel>();
	}

	/// <summary>A button on the GUI layer, seen by the GUI camera, wired to the menu's handler and maybe a panel.</summary>
	static UIButton button(GameObject parent, string name, Camera cam, MainMenu menu, string method, string bringIn = "")
	{
		UIButton b = Inspector.Button(parent, name, cam, menu, method);
		b.bringInPanel = bringIn;
		return b;
	}

	static PackedSprite sprite(GameObject parent, string name, float width = 1f)
	{
		PackedSprite s = gui(parent ? parent.Child(name) : new GameObject(name)).AddComponent<PackedSprite>();
		s.width = width;
		return s;
	}

	static GameObject gui(GameObject go)
	{
		go.layer = LayerMask.NameToLayer("GUI");
		return go;
	}
}

/// <summary>
/// The host's names for the menu items MainMenu copies from one prefab, so a finger can tell them
/// apart: a list item by its place in the list, a level button by the slot it was put in.
/// </summary>
public class MenuItemName : MonoBehaviour
{
	public string Prefix = "";

	void Start()
	{
		UIListItemContainer item = GetComponent<UIListItemContainer>();
		string slot = transform.parent ? transform.parent.name : "";
		name = Prefix + (item ? (item.Index + 1).ToString() : slot.Substring(slot.LastIndexOf(' ') + 1));
	}
}
