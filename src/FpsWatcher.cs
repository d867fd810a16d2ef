/*
 * Measures frames per second in real time and writes the value to a text each frame. A single
 * instance survives scene loads, and static methods expose it. The score is averaged over
 * updateInterval seconds; for example, 58 frames in 1.02 s gives about 56.86.
 */
using UnityEngine;

public class FpsWatcher : MonoBehaviour
{
	public SpriteText TextFPS;

	float lastInterval = 0.0f;
	int frames = 0;
	float score = 0.0f;

	public float updateInterval = 1.0f;
	
	// Singleton
	private static FpsWatcher instance = null;
	private void Awake()
	{
		// The first instance wins and is kept across scenes; a later one only logs an error.
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else{
			Debug.LogError(transform.name + " is Singleton");
		}
	}

	void Start()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
		
		if(UserData.Option().IsShowFps){
			Show();
		}else{
			Hide();
		}
	}
	
	void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		
		// Uses realtimeSinceStartup, so the measurement ignores Time.timeScale.
		if (lastInterval + updateInterval <= timeNow) {
			score = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
		
		TextFPS.Text = "FPS " + score.ToString("f2") ;
	}
	
	// static
	public static void Show()
	{
		instance.TextFPS.gameObject.SetActiveRecursively(true);
	}
	
	public static void Hide()
	{
		instance.TextFPS.gameObject.SetActiveRecursively(false);
	}
	
	public static float GetScore()
	{
		return GetInstance().score;
	}
	
	/// <summary>
	/// While score is still 0 (the first interval) this returns the frame's delta time.
	/// </summary>
	public static float GetDeltaScore()
	{
		// 注：aFPSから完全に求められるわけではない。厳密に時間処理したほうがいい
		if (GetInstance().score == 0) return Time.deltaTime;
		// Turns the averaged rate into seconds per frame; a score of 50 gives 0.02.
		return 1.0f / GetInstance().score;
	}
	
	public static FpsWatcher GetInstance()
	{
		return instance;
	}
}
