// The host's dialogs: the prefabs that Resources.Load serves under Dialogs/* (but DialogMessageBox, which
// is Boot's) and Guides/*, and the guide page a level's GuideMaker holds. Each dialog is a root with its
// script, a GUI camera, a fill panel and its main panel (hidden until Show brings it in); its controls
// render through that camera on the GUI layer, so they take taps only while the dialog's camera is set.
using System.Reflection;
using UnityEngine;

public static class Dialogs
{
	/// <summary>
	/// Each call pairs a Resources path with the builder that makes its prefab. It has to run
	/// before FirstLevelGuide or any script loads one of these paths.
	/// </summary>
	public static void RegisterScenes()
	{
		Engine.RegisterResource("Dialogs/DialogPauseMenu", pauseMenu);
		Engine.RegisterResource("Dialogs/DialogGameControls", gameControls);
		Engine.RegisterResource("Dialogs/DialogCameraControls", cameraControls);
		Engine.RegisterResource("Dialogs/DialogSounds", sounds);
		Engine.RegisterResource("Dialogs/DialogData", data);
		Engine.RegisterResource("Dialogs/DialogCredits", credits);
		Engine.RegisterResource("Dialogs/DialogSecret", secret);
		Engine.RegisterResource("Dialogs/DialogHowTo", howTo);
		// DialogManiac sits under Dialogs/ but is built as a guide page, so its texts come from
		// gd_maniac_title and gd_maniac_text.
		Engine.RegisterResource("Dialogs/DialogManiac", () => guide("DialogManiac", "Maniac", "gd_maniac"));
		// The third argument is a key prefix: "gd_cube_control" becomes gd_cube_control_title and
		// gd_cube_control_text, both rows of Boot.Words.
		Engine.RegisterResource("Guides/GuideCubeControl", () => guide("GuideCubeControl", "Cube Control Guide", "gd_cube_control"));
		Engine.RegisterResource("Guides/GuideCameraControl", () => guide("GuideCameraControl", "Camera Control Guide", "gd_camera_control"));
		Engine.RegisterResource("Guides/GuideConveyorPanel", () => guide("GuideConveyorPanel", "Conveyor Panel Guide", "gd_conveyor_panel"));
		Engine.RegisterResource("Guides/GuideBasicRule", () => guide("GuideBasicRule", "Basic Rule Guide", "gd_basic_rule"));
	}

	/// <summary>
	/// The guide prefab of the first level, for its GuideMaker's PrefabGuide: the cube-control page
	/// (built once per player, as Resources keep it).
	/// </summary>
	public static GameObject FirstLevelGuide()
	{
		// The cast holds because the builder registered for this path returns the guide's root
		// GameObject. It relies on RegisterScenes having registered the path.
		return (GameObject)Resources.Load("Guides/GuideCubeControl");
	}

	// ---- the dialogs ----

	static GameObject pauseMenu()
	{
		// The pause menu draws on the PauseMenu layer, the option dialogs on Option and the guides
		// on Guide. cam and p are the dialog's camera and its hidden main panel, and every control
		// below is parented to them.
		DialogPauseMenu d = dialog<DialogPauseMenu>("DialogPauseMenu", "Pause Menu", GuiManager.GuiLayer.PauseMenu, out Camera cam, out GameObject p);
		// label adds a child SpriteText to the button, and the script is given that text rather
		// than the button.
		d.Set("textResume", label(Inspector.Button(p, "Resume", cam, d, "OnResume")));
		d.Set("textRetry", label(Inspector.Button(p, "Retry", cam, d, "OnRetry")));
		d.Set("textGameControls", label(Inspector.Button(p, "Game Controls", cam, d, "OnGameControls")));
		d.Set("textCameraControls", label(Inspector.Button(p, "Camera Controls", cam, d, "OnCameraControls")));
		d.Set("textSounds", label(Inspector.Button(p, "Sounds", cam, d, "OnSounds")));
		// Unlike the buttons around it, Credits has only its handler wired and no text field.
		Inspector.Button(p, "Credits", cam, d, "OnCredits");
		d.Set("textExit", label(Inspector.Button(p, "Exit", cam, d, "OnExit")));
		// skipNextButton and skipPrevButton take the button's GameObject, not the UIButton
		// component.
		d.Set("skipNextButton", Inspector.Button(p, "Skip Next", cam, d, "OnSkipNext").gameObject);
		d.Set("skipPrevButton", Inspector.Button(p, "Skip Prev", cam, d, "OnSkipPrev").gameObject);
		return d.gameObject;
	}

	static GameObject gameControls()
	{
		DialogGameControls d = dialog<DialogGameControls>("DialogGameControls", "Game Controls", GuiManager.GuiLayer.Option, out Camera cam, out GameObject p);
		d.textTitle = p.Make<SpriteText>("Title");
		// radioGroup 0 makes the three pad modes one exclusive set. The two hand buttons use group
		// 1, so one choice from each set can be on at once.
		d.radioSlidePad = radio(p, "Slide Pad", 0, cam, d, "RadioButtonSelectedSlidePad");
		d.radioVisualPad = radio(p, "Visual Pad", 0, cam, d, "RadioButtonSelectedVisualPad");
		d.radioAccelerator = radio(p, "Accelerator", 0, cam, d, "RadioButtonSelectedAccelerator");
		d.textCubeSpeed = p.Make<SpriteText>("Cube Speed Label");
		// Sliders get a null script and an empty method, so no change handler is hooked. The
		// dialog reaches them only through its slider fields.
		d.sliderCubeSpeed = Inspector.Control<UISlider>(p, "CubeSpeed", cam, null, "");
		d.radioRightHander = radio(p, "Right Hand", 1, cam, d, "RadioButtonSelectedRightHander");
		d.radioLeftHander = radio(p, "Left Hand", 1, cam, d, "RadioButtonSelectedLeftHander");
		Inspector.Button(p, "Close", cam, d, "OnClose");
		return d.gameObject;
	}

	static GameObject cameraControls()
	{
		DialogCameraControls d = dialog<DialogCameraControls>("DialogCameraControls", "Camera Controls", GuiManager.GuiLayer.Option, out Camera cam, out GameObject p);
		d.textTitle = p.Make<SpriteText>("Title");
		d.radioSlidePad = radio(p, "Slide Pad", 0, cam, d, "RadioButtonSelectedSlidePad");
		d.radioVisualPad = radio(p, "Visual Pad", 0, cam, d, "RadioButtonSelectedVisualPad");
		d.textRotateSpeed = p.Make<SpriteText>("Rotate Speed Label");
		d.sliderRotateSpeed = Inspector.Control<UISlider>(p, "RotateSpeed", cam, null, "");
		d.textZoomSpeed = p.Make<SpriteText>("Zoom Speed Label");
		d.sliderZoomSpeed = Inspector.Control<UISlider>(p, "ZoomSpeed", cam, null, "");
		// Group 1 keeps the projection choice apart from the pad choice in group 0.
		d.radioOrthographic = radio(p, "Orthographic", 1, cam, d, "RadioButtonSelectedOrthographic");
		d.radioPerspective = radio(p, "Perspective", 1, cam, d, "RadioButtonSelectedPerspective");
		Inspector.Button(p, "Close", cam, d, "OnClose");
		return d.gameObject;
	}

	static GameObject sounds()
	{
		DialogSounds d = dialog<DialogSounds>("DialogSounds", "Sounds", GuiManager.GuiLayer.Option, out Camera cam, out GameObject p);
		d.textTitle = p.Make<SpriteText>("Title");
		d.textBgmVolume = p.Make<SpriteText>("Music Volume Label");
		d.sliderBgmVolume = Inspector.Control<UISlider>(p, "MusicVolume", cam, null, "");
		d.textSeVolume = p.Make<SpriteText>("Effects Volume Label");
		d.sliderSeVolume = Inspector.Control<UISlider>(p, "EffectsVolume", cam, null, "");
		Inspector.Button(p, "Close", cam, d, "OnClose");
		return d.gameObject;
	}

	static GameObject data()
	{
		DialogData d = dialog<DialogData>("DialogData", "Data", GuiManager.GuiLayer.Option, out Camera cam, out GameObject p);
		d.textTitle = p.Make<SpriteText>("Title");
		// The dialog has only one radio set, the language, so group 0 alone is enough.
		d.radioLanguageEN = radio(p, "English", 0, cam, d, "RadioButtonSelectedLanguageEN");
		d.radioLanguageJP = radio(p, "Japanese", 0, cam, d, "RadioButtonSelectedLanguageJP");
		d.textResetConfigs = label(Inspector.Button(p, "Reset Configs", cam, d, "OnResetConfigs"));
		d.textResetGame = label(Inspector.Button(p, "Reset Game", cam, d, "OnResetGame"));
		Inspector.Button(p, "Close", cam, d, "OnClose");
		return d.gameObject;
	}

	static GameObject credits()
	{
		DialogCredits d = dialog<DialogCredits>("DialogCredits", "Credits", GuiManager.GuiLayer.Option, out Camera cam, out GameObject p);
		// The pages come in together at Start; the last one, the longest, closes the dialog when in.
		UIPanel version = p.Make<UIPanel>("Credits Version");
		// transitionFrames sets each page's transition length: 30 frames here against 90 for the
		// end page, so the version page is in a third of the way through.
		version.transitionFrames = 30;
		d.textCopyright = version.gameObject.Make<SpriteText>("Copyright");
		UIPanel end = p.Make<UIPanel>("Credits End");
		end.transitionFrames = 90;
		// Both pages are switched off in the prefab, like the main panel, so every copy starts
		// with them hidden.
		version.gameObject.SetActive(false);
		end.gameObject.SetActive(false);
		d.Set("panelList", new UIPanel[] { version, end });
		Inspector.Button(p, "Close", cam, d, "OnClose");
		return d.gameObject;
	}

	static GameObject secret()
	{
		DialogSecret d = dialog<DialogSecret>("DialogSecret", "Secret", GuiManager.GuiLayer.Option, out Camera cam, out GameObject p);
		d.textTitle = p.Make<SpriteText>("Title");
		d.textGameEffectsTitle = p.Make<SpriteText>("Game Effects Label");
		// The effects value has Prev and Next buttons with no label of their own; the value sits
		// between them in textGameEffectsValue.
		Inspector.Button(p, "Effects Prev", cam, d, "OnPrevGameEffectsValue");
		d.textGameEffectsValue = p.Make<SpriteText>("Game Effects");
		Inspector.Button(p, "Effects Next", cam, d, "OnNextGameEffectsValue");
		d.textFpsTitle = p.Make<SpriteText>("Show FPS Label");
		d.radioFpsOn = radio(p, "FPS On", 0, cam, d, "RadioButtonSelectedFpsOn");
		d.radioFpsOff = radio(p, "FPS Off", 0, cam, d, "RadioButtonSelectedFpsOff");
		Inspector.Button(p, "Close", cam, d, "OnClose");
		return d.gameObject;
	}

	static GameObject howTo()
	{
		DialogHowTo d = dialog<DialogHowTo>("DialogHowTo", "How To", GuiManager.GuiLayer.Option, out Camera cam, out GameObject p);
		d.textTitle = p.Make<SpriteText>("Title");
		d.textCubeControl = label(Inspector.Button(p, "Cube Control", cam, d, "OnCubeControl"));
		d.textCameraControl = label(Inspector.Button(p, "Camera Control", cam, d, "OnCameraControl"));
		d.textBasicRule = label(Inspector.Button(p, "Basic Rule", cam, d, "OnBasicRule"));
		Inspector.Button(p, "Close", cam, d, "OnClose");
		return d.gameObject;
	}

	/// <summary>A guide page: a title and a text filled from the keys "key_title" and "key_text".</summary>
	static GameObject guide(string name, string panel, string key)
	{
		// panel is the panel name, so "Maniac" gives a main panel called "Maniac Panel".
		DialogGuide d = dialog<DialogGuide>(name, panel, GuiManager.GuiLayer.Guide, out Camera cam, out GameObject p);
		// Each GuideTextInfo pairs a SpriteText with a string key. For the key "gd_basic_rule" the
		// list holds Title with gd_basic_rule_title and Text with gd_basic_rule_text.
		d.Set("guideTextList", new GuideTextInfo[] {
			textInfo(p.Make<SpriteText>("Title"), key + "_title"),
			textInfo(p.Make<SpriteText>("Text"), key + "_text"),
		});
		// Every guide page gets the same three buttons, whatever its key.
		Inspector.Button(p, "Prev", cam, d, "OnPrev");
		Inspector.Button(p, "Next", cam, d, "OnNext");
		Inspector.Button(p, "Close", cam, d, "OnClose");
		return d.gameObject;
	}

	// ---- parts ----

	/// <summary>The dialog's root with its script, camera, fill panel and main panel named "panelName Panel" (switched off).</summary>
	static T dialog<T>(string name, string panelName, GuiManager.GuiLayer layer, out Camera cam, out GameObject panel) where T : DialogBase
	{
		// The camera, fill and main panel are all children of this root, so instantiating the root
		// brings the whole dialog.
		T d = Inspector.Make<T>(name);
		cam = d.gameObject.Make<Camera>("Camera");
		UIPanel fill = d.gameObject.Make<UIPanel>("Fill");
		UIPanel main = d.gameObject.Make<UIPanel>(panelName + " Panel");
		// Both panels are switched off in the prefab itself, so every copy starts with fill and
		// main panel hidden.
		fill.gameObject.SetActive(false);
		main.gameObject.SetActive(false);
		// Every dialog gets a fill: isFill is true and panelFill points at the fill panel made
		// above.
		d.Set("guiCamera", cam).Set("panelDefault", main).Set("guiLayer", layer).Set("isFill", true).Set("panelFill", fill);
		// Callers parent their controls to the main panel's GameObject, so the controls are hidden
		// and shown together with it.
		panel = main.gameObject;
		return d;
	}

	static UIRadioBtn radio(GameObject parent, string name, int group, Camera cam, MonoBehaviour script, string method)
	{
		// The control is made through Inspector.Control, with the given script and method name as
		// its handler.
		UIRadioBtn r = Inspector.Control<UIRadioBtn>(parent, name, cam, script, method);
		// Radio buttons with the same group value in one dialog form one exclusive set; different
		// values stay independent.
		r.radioGroup = group;
		return r;
	}

	/// <summary>The button's label, which the script fills.</summary>
	static SpriteText label(UIButton button)
	{
		// For a button named "Resume" the label is its child "Resume Label".
		return button.gameObject.Make<SpriteText>(button.name + " Label");
	}

	static GuideTextInfo textInfo(SpriteText text, string key)
	{
		GuideTextInfo info = new GuideTextInfo();
		// Only non-public instance fields are searched. GetField returns null for a missing name
		// and SetValue on null throws, so renaming text or key in GuideTextInfo breaks every guide
		// build.
		typeof(GuideTextInfo).GetField("text", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(info, text);
		typeof(GuideTextInfo).GetField("key", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(info, key);
		return info;
	}
}
