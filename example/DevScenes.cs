// The host's developer test scenes: each under the name the scripts load ("FadeScene2Test",
// "Singleton Test SceneA", "Singleton Test SceneB") or else under its script's name, with the objects
// its inspector fields need. The boot's managers (Boot's prefabs) are made in a scene that uses them
// unless they are already there from an earlier scene, as they stay across scene loads. Their buttons
// are immediate-mode GUI buttons: the host clicks them by their text.
using UnityEngine;

public static class DevScenes
{
	public static void RegisterScenes()
	{
		Engine.RegisterScene("ButtonTest", () => Inspector.Make<ButtonTest>("ButtonTest"));
		Engine.RegisterScene("ControllerTest", controllerTest);
		Engine.RegisterScene("DialogTest", () => { Boot.Managers(); Inspector.Make<DialogTest>("DialogTest"); });
		Engine.RegisterScene("EzGuiButtonTest", ezGuiButtonTest);
		Engine.RegisterScene("FadeScene1Test", () => { Boot.Managers(); Inspector.Make<FadeScene1Test>("FadeScene1Test"); });
		Engine.RegisterScene("FadeScene2Test", () => { Boot.Managers(); Inspector.Make<FadeScene2Test>("FadeScene2Test"); });
		Engine.RegisterScene("FixedTimestepTest", fixedTimestepTest);
		Engine.RegisterScene("GuideTest", guideTest);
		Engine.RegisterScene("OptionsTest", () => { Boot.Managers(); Inspector.Make<OptionsTest>("OptionsTest"); });
		Engine.RegisterScene("RayTest", rayTest);
		Engine.RegisterScene("SaveLoadTest", saveLoadTest);
		// SingletonTest is the counter the two SingletonTestScene scenes share; its own name starts the first.
		Engine.RegisterScene("Singleton Test SceneA", () => singletonScene("Scene A"));
		Engine.RegisterScene("Singleton Test SceneB", () => singletonScene("Scene B"));
		Engine.RegisterScene("SingletonTest", () => singletonScene("Scene A"));
		Engine.RegisterScene("SingletonTestScene", () => singletonScene("Scene A"));
		Engine.RegisterScene("SoundTest", soundTest);
		Engine.RegisterScene("StateTest", () => Inspector.Make<StateTest>("StateTest"));
		Engine.RegisterScene("Test", test);
	}

	/// <summary>The cube on a small floor, the main camera and its target; the controllers come from Resources.</summary>
	static void controllerTest()
	{
		Boot.Managers();
		Camera cam = Inspector.Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		cam.transform.position = cam.transform.rotation * new Vector3(0f, 0f, -10f);
		new GameObject("Main Camera Target").tag = "MainCameraTarget";
		Levels.Stage(
			".....",
			".....",
			".....",
			".....",
			".....").transform.position = new Vector3(-2f, 0f, -2f);
		GameObject cube = Engine.Prefab(() => Levels.Cube("Cube", Vector3.zero).gameObject);
		Inspector.Make<ControllerTest>("ControllerTest").Set("prefabCube", cube);
	}

	/// <summary>The GUI camera and the seven button prefabs, which render through it on the GUI layer.</summary>
	static void ezGuiButtonTest()
	{
		Boot.Managers();
		Camera cam = Inspector.Make<Camera>("GUI Camera");
		cam.orthographic = true;
		EzGuiButtonTest t = Inspector.Make<EzGuiButtonTest>("EzGuiButtonTest").Set("guiCamera", cam);
		t.GOPress = ezButton("Press", cam, new Vector3(-6f, 2f, 0f));
		t.GORelease = ezButton("Release", cam, new Vector3(-2f, 2f, 0f));
		t.GOTap = ezButton("Tap", cam, new Vector3(2f, 2f, 0f));
		t.GOMove = ezButton("Move", cam, new Vector3(6f, 2f, 0f));
		t.GOMoveOff = ezButton("MoveOff", cam, new Vector3(-4f, -2f, 0f));
		t.GOReleaseOff = ezButton("ReleaseOff", cam, new Vector3(0f, -2f, 0f));
		t.GODrag = ezButton("Drag", cam, new Vector3(4f, -2f, 0f));
	}

	static GameObject ezButton(string name, Camera cam, Vector3 position)
	{
		return Engine.Prefab(() =>
		{
			UIButton b = Inspector.Make<UIButton>(name);
			b.gameObject.layer = LayerMask.NameToLayer("GUI");
			b.renderCamera = cam;
			b.transform.position = position;
			b.gameObject.Make<SpriteText>("Label").Text = name;
			return b.gameObject;
		});
	}

	/// <summary>Cubes A and B with unit box colliders, apart on the x axis, and the text the script writes.</summary>
	static void fixedTimestepTest()
	{
		FixedTimestepTest t = Inspector.Make<FixedTimestepTest>("FixedTimestepTest");
		t._CubeA = box("A", new Vector3(-3f, 0f, 0f));
		t._CubeB = box("B", new Vector3(3f, 0f, 0f));
		t.GuiText = t.gameObject.AddComponent<GUIText>();
	}

	static GameObject box(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>The guide page of the first level (Dialogs') as the prefab it spawns, tagged Guide as the script finds it.</summary>
	static void guideTest()
	{
		Boot.Managers();
		GameObject guide = Dialogs.FirstLevelGuide();
		guide.tag = "Guide";
		Inspector.Make<GuideTest>("GuideTest").PrefabGuide = guide;
	}

	/// <summary>The ray looks north from the origin: two boxes within its 100 units, one beyond.</summary>
	static void rayTest()
	{
		Inspector.Make<RayTest>("RayTest");
		box("Near Box", new Vector3(0f, 0f, 3f));
		box("Far Box", new Vector3(0f, 0f, 40f));
		box("Out Of Reach Box", new Vector3(0f, 0f, 120f));
	}

	static void saveLoadTest()
	{
		Boot.Managers();
		SaveLoadTest t = Inspector.Make<SaveLoadTest>("SaveLoadTest");
		t.guitext = t.gameObject.AddComponent<GUIText>();
	}

	/// <summary>One of the two scenes: its name label and, when none came along from the other, the counter.</summary>
	static void singletonScene(string name)
	{
		Boot.Managers();
		if (SingletonTest.GetInstance() == null) Inspector.Make<SingletonTest>("SingletonTest");
		SingletonTestScene s = Inspector.Make<SingletonTestScene>("SingletonTestScene");
		s.Name = name;
		s.gameObject.AddComponent<GUIText>();
	}

	static void soundTest()
	{
		Boot.Managers();
		Inspector.Make<SoundTest>("SoundTest")
			.Set("seList", new[] { new AudioClip("se 1", 0.5f), new AudioClip("se 2", 0.8f) })
			.Set("bgmList", new[] { new AudioClip("bgm 1", 60f), new AudioClip("bgm 2", 90f) });
	}

	/// <summary>The window's toolbar has three buttons; the script has text for the first two.</summary>
	static void test()
	{
		Test t = Inspector.Make<Test>("Test");
		t.guitext = t.gameObject.AddComponent<GUIText>();
		t.targetButtonNames = new[] { "Jump", "Thrust", "None" };
		t.guiskin_ = new GUISkin();
	}
}
