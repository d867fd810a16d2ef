using UnityEngine;

/// <summary>
/// Scene-persistent singleton that changes scenes behind the Fader: fade out, load, fade in. The
/// loading icon is shown over the whole change when IsLoadingIcon was set at NextScene.
/// </summary>
public class SceneChanger : MonoBehaviour
{
	private static SceneChanger instance = null;

	[SerializeField]
	private Indicator indicator;	// ローディングアイコン

	/// <summary>
	/// Handed from one scene to the next; the caller sets it (before or just after NextScene) and
	/// the next scene casts it back.
	/// </summary>
	public static object Param {get; set;}

	/// <summary>Read by NextScene: whether that change shows the loading icon.</summary>
	public static bool IsLoadingIcon {get; set;}

	private string nextSceneName = string.Empty;
	private string prevSceneName = string.Empty;	// NextSceneを呼んだ時のシーン
	private bool isShowIcon = false;

	State state;

	private enum State
	{
		Idle,
		FadeOut,	// フェードアウト完了待ち
		Loading,	// ロードはフレームの最後に行われる
		FadeIn,		// フェードイン完了待ち
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Debug.LogError(transform.name + " is Singleton");
		}

		if (indicator == null)
		{
			Debug.LogError(transform.name + " : not found Indicator");
		}
		state = State.Idle;
	}

	void Update()
	{
		switch (state)
		{
			case State.FadeOut:
				// Fader.IsDone is true only in the frame the fade finishes.
				if (Fader.IsDone)
				{
					state = State.Loading;
					Application.LoadLevel(nextSceneName);
				}
				break;
			case State.Loading:
				// The new scene was loaded at the end of the last frame.
				state = State.FadeIn;
				Fader.FadeIn();
				break;
			case State.FadeIn:
				if (Fader.IsDone)
				{
					state = State.Idle;
					if (isShowIcon)
					{
						indicator.Hide();
						isShowIcon = false;
					}
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// A call while a change is running is ignored (with a warning); the running change goes on.
	/// </summary>
	private void nextScene(string name)
	{
		if (state != State.Idle)
		{
			Debug.LogWarning(transform.name + " : changing to " + nextSceneName + ", NextScene(" + name + ") ignored");
			return;
		}

		prevSceneName = Application.loadedLevelName;
		nextSceneName = name;

		isShowIcon = IsLoadingIcon && indicator != null;
		if (isShowIcon)
		{
			indicator.Show();
		}

		state = State.FadeOut;
		Fader.FadeOut();
	}

	private void prevScene()
	{
		if (prevSceneName.Length == 0)
		{
			Debug.LogWarning(transform.name + " : no previous scene");
			return;
		}
		nextScene(prevSceneName);
	}

	// _/_/_/_/_/_/_/_/_/_/_/

	public static void NextScene(string name)
	{
		GetInstance().nextScene(name);
	}

	public static void PrevScene()
	{
		GetInstance().prevScene();
	}

	public static SceneChanger GetInstance()
	{
		return instance;
	}
}
