using UnityEngine;

/// <summary>
/// Scene-persistent singleton holding the application's settings (version, credits, links, demo and
/// debug flags) from its prefab; the static methods below all go through the single instance.
/// </summary>
public class MyApplication : MonoBehaviour
{
	private static MyApplication instance = null;

	#region シリアライズメンバ変数
	[SerializeField]
	private VersionNumber	version = new VersionNumber();	// アプリのバージョン

	[SerializeField]
	private string			copyright = string.Empty;
	[SerializeField]
	private string			companyName = string.Empty;

	[SerializeField]
	private string			urlAppReview = string.Empty;	// レビューページ
	[SerializeField]
	private string			urlAppFacebook = string.Empty;
	[SerializeField]
	private string			urlAppTwitter = string.Empty;
	[SerializeField]
	private string			urlAppStore = string.Empty;		// ストアのアプリページ

	[SerializeField]
	private bool			isDemo = false;		// デモ版
	[SerializeField]
	private bool			isDebug = false;	// 開発者用の表示
	#endregion

	#region MonoBehaviourの基本関数
	private void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else{Debug.LogError(transform.name + " is Singleton");}
	}
	#endregion

	public static VersionNumber Version() {
		return GetInstance().version;
	}

	public static string Copyright() {
		return GetInstance().copyright;
	}

	public static string CompanyName() {
		return GetInstance().companyName;
	}

	public static string UrlAppReview() {
		return GetInstance().urlAppReview;
	}

	public static string UrlAppFacebook() {
		return GetInstance().urlAppFacebook;
	}

	public static string UrlAppTwitter() {
		return GetInstance().urlAppTwitter;
	}

	public static string UrlAppStore() {
		return GetInstance().urlAppStore;
	}

	public static bool IsDemo() {
		return GetInstance().isDemo;
	}

	public static bool IsDebug() {
		return GetInstance().isDebug;
	}

	/// <summary>
	/// The screen turns freely between the two landscape orientations; portrait is never taken.
	/// </summary>
	public static void SetDefaultScreenOrientation() {
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	/// <summary>
	/// The screen stays in the orientation it has now, so tilting the device (the accelerometer
	/// controller) does not turn it.
	/// </summary>
	public static void SetAllLockScreenOrientation() {
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		ScreenOrientation current = Screen.orientation;	// 今の向きで固定する
		Screen.orientation = current;
	}

	/// <summary>
	/// Screen pixels to the 480-unit-wide design space; for example x 960 on a 960-pixel-wide
	/// screen gives 480.
	/// </summary>
	public static Vector3 ToDesignPosition(Vector3 screenPos) {
		return screenPos * (480f / Screen.width);
	}

	public static MyApplication GetInstance() {
		return instance;
	}
}
