/*
 * Fades a full-screen fill sprite between transparent and the fill colour, as one persistent
 * singleton driven by static calls. FadeIn lowers the alpha toward a target (default 0) and
 * FadeOut raises it (default 1). Each sets the target, the step span and the direction and
 * switches to Fading. Update then moves the alpha one step per frame until it reaches the target.
 */
using UnityEngine;

public class Fader : MonoBehaviour
{
	public Camera GuiCamera;
	public PackedSprite spriteFill;

	// Fading color alpha key
	public float FadeDuration = 1f;         // Duration for the fade animation
	public Color FillColor = Color.black;     // Background color

	private float fadeDuration = 0.5f;      // Duration for fading from black to transparent
	private float currentAlpha;             // Current alpha key
	private float targetAlpha;
	private int fadeDirection = 1;          // If > 0 fade in, if <0 fade out.
	private float alphaDifference;

	/// <summary>
	/// The next Update in Idle sets IsDone back to false, so it stays true only until then and must
	/// be polled every frame.
	/// </summary>
	[HideInInspector] public static bool IsDone = false;		//　フェード処理が完了しているか

	private static Fader instance;

	State state;

	private enum State
	{
		Idle,
		Fading,
	}

	void Awake()
	{
        if (instance == null)
        {
            instance = this;

            // シーンを超えて、このゲームオブジェクトを保持する
            DontDestroyOnLoad(gameObject);
        }
        else
        {
			Debug.LogError(transform.name + " is Singleton");
        }
	}

	void Start()
	{
		state = State.Idle;

		currentAlpha = 0;

		FillColor.a = currentAlpha;

		spriteFill.Color = FillColor;
		spriteFill.gameObject.SetActiveRecursively(false);
		
	}
	
	void Update()
	{
		switch (state)
		{
			case State.Idle:
				IsDone = false;
				break;
			case State.Fading:
				doFade();
				break;
			default:
				break;
		}
	}

	private void doFade()
	{
                                                    
		// A fade ends once the alpha reaches or passes the target, and the alpha is then set
		// exactly to the target.
		if ((fadeDirection == -1 && currentAlpha <= targetAlpha) ||
		    (fadeDirection ==  1 && targetAlpha <= currentAlpha))
		{
			state = State.Idle;
			IsDone = true;

			currentAlpha = targetAlpha;

			// Only a finished fade-in hides the sprite, so a fade-out leaves the fill drawn.
			if(fadeDirection == -1)
			{
				spriteFill.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			// The step per frame is the alpha span times GetDeltaScore()/fadeDuration. Example:
			// fading from 1 to 0 over 0.5 with a score of 0.1 each frame lowers the alpha by 0.2
			// per frame and reaches 0 after five steps.
			currentAlpha += fadeDirection * alphaDifference * (FpsWatcher.GetDeltaScore() / fadeDuration);   // The color fades from black to transparent
			currentAlpha = Mathf.Clamp01(currentAlpha);                         				// Force it to stay within 0 to 1.
		}

		FillColor.a = currentAlpha;

		spriteFill.Color = FillColor;
	}

	void fadeIn(float duration, float toAlpha)
	{
		state = State.Fading;
		IsDone = false;

		spriteFill.gameObject.SetActiveRecursively(true);

		fadeDuration = duration;
		targetAlpha = toAlpha;
		// If the target is not below the current alpha, the span clamps to 0. Example: fading in
		// to 0.5 from 0.2, the next frame jumps straight to 0.5 and ends.
		alphaDifference = Mathf.Clamp01(currentAlpha - targetAlpha);
		fadeDirection = -1;
		Debug.Log("FadeIn duration:" + duration +
		          " currentAlpha:" + currentAlpha +
		          " targetAlpha:" + targetAlpha);
	}

	void fadeIn()
	{
		fadeIn(FadeDuration, 0);
	}
	void fadeIn(float duration)
	{
		fadeIn(duration, 0);
	}

	void fadeOut(float duration, float toAlpha)
	{
		state = State.Fading;
		IsDone = false;

		spriteFill.gameObject.SetActiveRecursively(true);

		fadeDuration = duration;
		targetAlpha = toAlpha;
		alphaDifference = Mathf.Clamp01(targetAlpha - currentAlpha);
		fadeDirection = 1;
		Debug.Log("FadeOut duration:" + duration +
		          " currentAlpha:" + currentAlpha +
		          " targetAlpha:" + targetAlpha);
	}
	void fadeOut()
	{
		fadeOut(FadeDuration, 1);
	}

	void fadeOut(float duration)
	{
		fadeOut(duration, 1);
	}

	void setColor(Color backgroundColor)
	{
		Debug.Log("setcolor : " + backgroundColor);
		// The sprite picks up the new colour only on the next fading frame, and the fade alpha
		// replaces the new colour's alpha.
		FillColor = backgroundColor;
	}

	// _/_/_/_/_/_/_/_/_/_/_/

	public static void FadeIn(float duration, float toAlpha)
	{
		GetInstance().fadeIn(duration, toAlpha);
	}

	public static void FadeIn()
	{
		GetInstance().fadeIn();
	}
	public static void FadeIn(float duration)
	{
		GetInstance().fadeIn(duration);
	}

	public static void FadeOut(float duration, float toAlpha)
	{
		GetInstance().fadeOut(duration, toAlpha);
	}
	public static void FadeOut()
	{
		GetInstance().fadeOut();
	}
	public static void FadeOut(float duration)
	{
		GetInstance().fadeOut(duration);
	}

	public static void SetColor(Color backgroundColor)
	{
		GetInstance().setColor(backgroundColor);
	}

	/// <summary>
	/// Static calls go to the first Fader that woke, and they throw if none has.
	/// </summary>
	public static Fader GetInstance()
	{
		return instance;
	}

}
