// The host example: what the engine does with the game's scenes. It registers every scene and
// Resources path (each file of this folder with a static RegisterScenes() adds its own), starts
// "Root Scene" (or the scene named on the command line), runs frames and reads typed input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	public const float Frame = 1f / 30f;

	/// <summary>A fresh player with every scene and resource registered.</summary>
	public static void Reset()
	{
		Engine.Reset();
		AdMobAndroid.Reset();
		foreach (Type t in typeof(Host).Assembly.GetTypes())
		{
			MethodInfo m = t.GetMethod("RegisterScenes", BindingFlags.Public | BindingFlags.Static);
			if (m != null) m.Invoke(null, null);
		}
	}

	/// <summary>Resets, loads the scene as the first one and runs its first frames.</summary>
	public static void Start(string scene)
	{
		Reset();
		Engine.LoadScene(scene, false);
		Engine.Run(0.5f, Frame);
	}

	public static GameObject Find(string name)
	{
		return Engine.Objects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
	}

	/// <summary>A finger on the EZ GUI control with this object name; says whether it took the tap.</summary>
	public static bool Tap(string name)
	{
		foreach (GameObject go in Engine.Objects().Where(g => g.name == name && g.activeInHierarchy))
		{
			UIButton button = go.GetComponent<UIButton>();
			if (button && button.Tap()) return true;
			UIRadioBtn radio = go.GetComponent<UIRadioBtn>();
			if (radio && radio.Tap()) return true;
		}
		Debug.LogWarning("Nothing to tap named " + name);
		return false;
	}

	/// <summary>A finger down on the control in one frame, the tap taken at the end of it, and the finger
	/// lifted in the next frame at the same point, so no controller takes it for a move: a one-frame hold.</summary>
	public static bool Press(string name)
	{
		return Hold(name, Frame);
	}

	/// <summary>A finger down on the control, kept still there for the seconds, then lifted in the next
	/// frame: a repeat button calls its method in each frame it is held; else the first control of that name
	/// that can takes a tap before the lift.</summary>
	public static bool Hold(string name, float seconds)
	{
		GameObject go = Find(name);
		UIRepeatButton button = go ? go.GetComponent<UIRepeatButton>() : null;
		Vector2 at = screenPoint(go);
		Input.SetTouches(new Touch(0, at, TouchPhase.Began));
		bool taken = button && button.Hold();
		Engine.Step(Frame);
		for (int i = 1; i < Math.Round(seconds / Frame); i++)
		{
			Input.SetTouches(new Touch(0, at, TouchPhase.Stationary));
			Engine.Step(Frame);
		}
		if (!taken) taken = Tap(name);
		Input.SetTouches(new Touch(0, at, TouchPhase.Ended));
		Engine.Step(Frame);
		return taken;
	}

	/// <summary>Where the control shows on the screen, seen by its orthographic render camera; else the middle.</summary>
	static Vector2 screenPoint(GameObject go)
	{
		UIControlBase control = go ? go.GetComponent<UIControlBase>() : null;
		Vector2 at = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
		if (control && control.renderCamera && control.renderCamera.orthographic)
		{
			Camera cam = control.renderCamera;
			Vector3 p = cam.transform.InverseTransformPoint(go.transform.position) * (UnityEngine.Screen.height / 2f / cam.orthographicSize);
			at += new Vector2(p.x, p.y);
		}
		return at;
	}

	/// <summary>A slider moved to the value (0..1).</summary>
	public static bool Slide(string name, float value)
	{
		GameObject go = Find(name);
		UISlider slider = go ? go.GetComponent<UISlider>() : null;
		return slider && slider.Slide(value);
	}

	/// <summary>One finger from one screen point to another over the seconds, then lifted.</summary>
	public static void Swipe(Vector2 from, Vector2 to, float seconds = 0.2f)
	{
		Fingers(new[] { from }, to - from, seconds);
	}

	/// <summary>Two fingers down at the two points move together by the offset, then are lifted.</summary>
	public static void Drag(Vector2 first, Vector2 second, Vector2 by)
	{
		Fingers(new[] { first, second }, by, 0.2f);
	}

	/// <summary>Fingers put down at the points move together by the offset over the seconds, then are lifted.</summary>
	static void Fingers(Vector2[] at, Vector2 by, float seconds)
	{
		Touch[] touches(Vector2 moved, TouchPhase phase)
		{
			return at.Select((p, id) => new Touch(id, p + moved, phase)).ToArray();
		}
		Input.SetTouches(touches(new Vector2(0, 0), TouchPhase.Began));
		Engine.Step(Frame);
		int steps = Math.Max(1, (int)(seconds / Frame));
		for (int i = 1; i <= steps; i++)
		{
			Input.SetTouches(touches(by * ((float)i / steps), TouchPhase.Moved));
			Engine.Step(Frame);
		}
		Input.SetTouches(touches(by, TouchPhase.Ended));
		Engine.Step(Frame);
	}

	/// <summary>What the screen shows: active panels, texts, sprite states and immediate-mode GUI.</summary>
	public static string Screen()
	{
		List<string> lines = new List<string>();
		List<GameObject> live = Engine.Objects().Where(g => g.activeInHierarchy).ToList();
		lines.Add("scene: " + Application.loadedLevelName);
		lines.Add("panels: " + string.Join(", ", live.Where(g => g.GetComponent<UIPanel>()).Select(g => g.name)));
		lines.Add("texts: " + string.Join(" | ", live.Select(g => g.GetComponent<SpriteText>()).Where(t => t && t.Text != "").Select(t => t.name + "=" + t.Text.Replace("\n", "/"))));
		lines.Add("controls: " + string.Join(", ", live.Where(g => g.GetComponent<UIControlBase>() && !g.GetComponent<UIControlBase>().IsHidden()).Select(g => g.name)));
		lines.Add("sprites: " + string.Join(", ", live.Select(g => g.GetComponent<PackedSprite>()).Where(s => s).Select(s => s.name + ":" + s.CurrentState)));
		lines.Add("gui texts: " + string.Join(" | ", live.Select(g => g.GetComponent<GUIText>()).Where(t => t && t.text != "").Select(t => t.name + "=" + t.text.Replace("\n", "/"))));
		if (GUI.Shown.Count > 0) lines.Add("gui: " + string.Join(" ", GUI.Shown));
		return string.Join("\n", lines);
	}

	const string help = "commands: tap <object> | hold <object> <seconds> | slide <object> <0..1> | click <gui button text> [#n] | swipe x1 y1 x2 y2 "
		+ "| drag x1 y1 x2 y2 dx dy | pinch x1 y1 x2 y2 d | tilt x y z | net on|off | wait <seconds> | show | log | quit";

	public static void Main(string[] args)
	{
		bool verbose = true;
		if (Environment.GetEnvironmentVariable("CUBE_GAME_OFFLINE") == "1") Application.internetReachability = NetworkReachability.NotReachable;
		Start(args.Length > 0 ? string.Join(" ", args) : "Root Scene");
		Engine.RunUntil(() => false, 4f, Frame);
		Console.WriteLine(Screen());
		Console.WriteLine(help);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			string rest = line.Trim().Substring(w[0].Length).TrimStart();
			float f(int i) { return float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture); }
			try
			{
				switch (w[0])
				{
				case "tap": Console.WriteLine(Press(rest) ? "tapped " + rest : "no control " + rest + " to tap"); Engine.Run(0.5f, Frame); break;
				case "hold":
					if (w.Length < 3) goto default;
					Console.WriteLine(Hold(string.Join(" ", w.Skip(1).Take(w.Length - 2)), f(w.Length - 1)) ? "held" : "nothing to hold");
					Engine.Run(0.5f, Frame); break;
				case "slide": Console.WriteLine(Slide(w[1], f(2)) ? "slid" : "no slider " + w[1]); Engine.Run(0.2f, Frame); break;
				case "click":
					int nth = 1;
					string last = w[w.Length - 1];
					if (w.Length > 2 && last.StartsWith("#") && int.TryParse(last.Substring(1), out int n))
					{
						nth = n;
						rest = rest.Substring(0, rest.Length - last.Length).TrimEnd();
					}
					GUI.Click(rest, nth); Engine.Run(0.2f, Frame); break;
				case "swipe": Swipe(new Vector2(f(1), f(2)), new Vector2(f(3), f(4))); Engine.Run(0.5f, Frame); break;
				case "drag": Drag(new Vector2(f(1), f(2)), new Vector2(f(3), f(4)), new Vector2(f(5), f(6))); Engine.Run(0.5f, Frame); break;
				case "net":
					Application.internetReachability = w.Length > 1 && w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
					Console.WriteLine("network " + Application.internetReachability);
					break;
				case "pinch":
					Input.SetTouches(new Touch(0, new Vector2(f(1), f(2)), TouchPhase.Began), new Touch(1, new Vector2(f(3), f(4)), TouchPhase.Began));
					Engine.Step(Frame);
					Input.SetTouches(new Touch(0, new Vector2(f(1) - f(5), f(2)), TouchPhase.Moved), new Touch(1, new Vector2(f(3) + f(5), f(4)), TouchPhase.Moved));
					Engine.Step(Frame);
					break;
				case "tilt": Input.acceleration = new Vector3(f(1), f(2), f(3)); Engine.Run(0.5f, Frame); break;
				case "wait": Engine.Run(f(1), Frame); break;
				case "show": Console.WriteLine(Screen()); break;
				case "log": verbose = !verbose; Debug.Quiet = !verbose; break;
				case "quit": return;
				default: Console.WriteLine(help); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine(help); }
		}
	}
}
