// Stand-in for the Unity engine (UnityEngine): application, time, input, screen, log, immediate GUI,
// resources, cameras, renderers, audio and animation, written for this project. Devices are set by
// the host or a test; audio makes no sound and nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Debug
	{
		/// <summary>Every message logged since the last Engine.Reset, for a host or test to read.</summary>
		public static readonly List<string> History = new List<string>();
		public static bool Quiet;

		static void write(string kind, object message)
		{
			string text = kind + (message == null ? "Null" : message.ToString());
			History.Add(text);
			if (!Quiet) Console.WriteLine(text);
		}

		public static void Log(object message) { write("", message); }
		public static void LogWarning(object message) { write("Warning: ", message); }
		public static void LogError(object message) { write("Error: ", message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public static class Application
	{
		/// <summary>Set by the host or a test, as the device would report them.</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> OpenedURLs = new List<string>();
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return false; } }

		/// <summary>The CUBE_GAME_DATA environment variable, else a folder under the user's local data.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("CUBE_GAME_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "cube-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}

		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			Engine.QueueLoad(name, true);
			return new AsyncOperation(name);
		}
	}

	public sealed class AsyncOperation
	{
		static readonly List<AsyncOperation> running = new List<AsyncOperation>();
		readonly string scene;
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }

		internal AsyncOperation(string scene) { this.scene = scene; running.Add(this); }

		internal static void Done(string scene)
		{
			foreach (AsyncOperation op in running.FindAll(o => o.scene == scene)) { op.isDone = true; running.Remove(op); }
		}
	}

	public sealed class Coroutine { }

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1f; frameCount = 0; }

		internal static void Advance(float dt)
		{
			frameCount++;
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;

		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
	}

	/// <summary>Touches and axes last one frame; the host sets them before a step. Acceleration stays.</summary>
	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration = new Vector3(0, 0, -1f);

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

		/// <summary>Sets this frame's touches; a moved first finger gives its movement in pixels as the
		/// "Mouse X" and "Mouse Y" axes, as a device's mouse emulation does.</summary>
		public static void SetTouches(params Touch[] now)
		{
			touches.Clear();
			touches.AddRange(now);
			if (now.Length == 0 || now[0].phase != TouchPhase.Moved || previous == null) return;
			axes["Mouse X"] = now[0].position.x - previous.Value.x;
			axes["Mouse Y"] = now[0].position.y - previous.Value.y;
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }

		static Vector2? previous;

		internal static void EndFrame()
		{
			previous = touches.Count > 0 ? touches[0].position : (Vector2?)null;
			touches.Clear();
			axes.Clear();
		}

		internal static void Reset() { EndFrame(); previous = null; acceleration = new Vector3(0, 0, -1f); }
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
		/// <summary>How the device is held, set by the host; it shows when the orientation may turn to it.</summary>
		public static ScreenOrientation deviceOrientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown;
		static ScreenOrientation requested = ScreenOrientation.LandscapeLeft;
		static ScreenOrientation shown = ScreenOrientation.LandscapeLeft;

		public static ScreenOrientation orientation
		{
			get
			{
				if (requested != ScreenOrientation.AutoRotation) return requested;
				bool allowed = (deviceOrientation == ScreenOrientation.LandscapeLeft && autorotateToLandscapeLeft)
					|| (deviceOrientation == ScreenOrientation.LandscapeRight && autorotateToLandscapeRight)
					|| (deviceOrientation == ScreenOrientation.Portrait && autorotateToPortrait)
					|| (deviceOrientation == ScreenOrientation.PortraitUpsideDown && autorotateToPortraitUpsideDown);
				if (allowed) shown = deviceOrientation;
				return shown;
			}
			set { if (value != ScreenOrientation.AutoRotation) shown = value; requested = value; }
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "GUI", "Result", "Cube", "Stage", "Face" };
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path); }
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;

		/// <summary>The renderer's own copy of its material, made on first use as the engine does.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class Camera : Behaviour
	{
		public float depth;
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go ? go.GetComponent<Camera>() : null;
			}
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUISkin : Object { }

	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Keeps what it is told to play and for how long it would sound; makes no sound.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		public float playStartedAt = -1f;
		public readonly List<KeyValuePair<AudioClip, float>> OneShots = new List<KeyValuePair<AudioClip, float>>();

		public bool isPlaying
		{
			get { return playStartedAt >= 0 && clip != null && (loop || Time.realtimeSinceStartup - playStartedAt < clip.length); }
		}

		public void Play()
		{
			playStartedAt = Time.realtimeSinceStartup;
			Debug.Log("Sound play " + (clip ? clip.name : "(no clip)") + " volume " + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + (loop ? " looping" : ""));
		}

		public void Stop()
		{
			playStartedAt = -1f;
			Debug.Log("Sound stop " + (clip ? clip.name : "(no clip)"));
		}
		public void PlayOneShot(AudioClip clip, float volumeScale) { OneShots.Add(new KeyValuePair<AudioClip, float>(clip, volumeScale)); }
	}

	/// <summary>A clip moves its object's local transform from where it rests to the end pose.</summary>
	public class AnimationClip : Object
	{
		public float length = 1f;
		public Vector3 endPosition = Vector3.zero;
		public Quaternion endRotation = Quaternion.identity;
		public Vector3 endScale = Vector3.one;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1f;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		static readonly List<Animation> playing = new List<Animation>();
		public AnimationClip clip;
		public List<AnimationClip> clips = new List<AnimationClip>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState current;
		float elapsed;
		Vector3 restPosition, restScale;
		Quaternion restRotation;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s))
				{
					AnimationClip c = clips.Find(x => x.name == name) ?? (clip != null && clip.name == name ? clip : null);
					if (c == null) return null;
					states[name] = s = new AnimationState { clip = c };
				}
				return s;
			}
		}

		public bool isPlaying { get { return current != null; } }

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			current = s;
			elapsed = 0;
			restPosition = transform.localPosition;
			restRotation = transform.localRotation;
			restScale = transform.localScale;
			if (!playing.Contains(this)) playing.Add(this);
			return true;
		}

		internal static void StepAll(float dt)
		{
			foreach (Animation a in playing.ToArray())
			{
				if (!a || a.current == null) { playing.Remove(a); continue; }
				if (!a.gameObject.activeInHierarchy || !a.enabled) continue;
				a.elapsed += dt * a.current.speed;
				AnimationClip c = a.current.clip;
				float t = c.length <= 0 ? 1f : Mathf.Clamp01(a.elapsed / c.length);
				a.transform.localPosition = Vector3.Lerp(a.restPosition, a.restPosition + c.endPosition, t);
				a.transform.localRotation = Quaternion.Slerp(a.restRotation, a.restRotation * c.endRotation, t);
				a.transform.localScale = Vector3.Lerp(a.restScale, Vector3.Scale(a.restScale, c.endScale), t);
				if (t >= 1f) { a.current = null; playing.Remove(a); }
			}
		}
	}

	/// <summary>Immediate-mode GUI: nothing is drawn; Button is true when the host clicked its text.</summary>
	public static class GUI
	{
		public delegate void WindowFunction(int id);
		/// <summary>Clicks as the button's text and which shown button with that text (from 1).</summary>
		static readonly List<KeyValuePair<string, int>> clicks = new List<KeyValuePair<string, int>>();
		static readonly List<KeyValuePair<string, int>> pending = new List<KeyValuePair<string, int>>();
		/// <summary>The buttons and labels the last frame's OnGUI calls showed, for the host to print.</summary>
		public static readonly List<string> Shown = new List<string>();
		static readonly List<string> showing = new List<string>();
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>The host's click on the nth shown button with this text, taken in the next frame's OnGUI.</summary>
		public static void Click(string text, int nth = 1) { pending.Add(new KeyValuePair<string, int>(text, nth)); }

		internal static void Reset() { clicks.Clear(); pending.Clear(); Shown.Clear(); showing.Clear(); enabled = true; }

		internal static void BeginFrame()
		{
			clicks.Clear();
			clicks.AddRange(pending);
			pending.Clear();
			showing.Clear();
			enabled = true;
		}

		internal static void EndFrame()
		{
			foreach (KeyValuePair<string, int> c in clicks) Debug.LogWarning("No button \"" + c.Key + "\" #" + c.Value + " was shown");
			Shown.Clear();
			Shown.AddRange(showing);
		}

		public static bool Button(Rect rect, string text)
		{
			showing.Add("[" + text + "]");
			int nth = showing.FindAll(s => s == "[" + text + "]").Count;
			return enabled && clicks.Remove(new KeyValuePair<string, int>(text, nth));
		}

		public static bool RepeatButton(Rect rect, string text) { return Button(rect, text); }
		public static void Label(Rect rect, string text) { showing.Add(text); }
		public static void Box(Rect rect, string text) { showing.Add(text); }
		public static void DragWindow(Rect rect) { }
		public static float HorizontalSlider(Rect rect, float value, float left, float right) { return value; }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(new Rect(), text); }

		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
		{
			for (int i = 0; i < texts.Length; i++)
				if (GUI.Button(new Rect(), texts[i])) selected = i;
			return selected;
		}

		public static Rect Window(int id, Rect rect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			GUI.Label(rect, text);
			func(id);
			return rect;
		}
	}
}
