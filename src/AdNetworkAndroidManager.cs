/*
 * Keeps one AdMob banner alive on Android across scenes and rebuilds it when connectivity returns.
 * Awake registers the first instance as a persistent singleton and parks it in Init, where Update
 * does nothing. StartAd moves it to StartAdMob through createAdMob, which builds the AdMob manager
 * object and calls AdMobAndroid.init once, then creates a banner. After that, Update polls
 * reachability every OnlineChecktInterval real-time seconds and recreates the banner on each
 * change from offline to online.
 */
using UnityEngine;

public class AdNetworkAndroidManager : AdNetworkBase
{
	[SerializeField] private GameObject prefabAdMobAndroidManager;
	private AdMobAndroidManager instanceAdMobAndroidManager;

	public bool IsActiveAdNetwork = true;
	public bool IsLandscape = true;
	[SerializeField] string AdMobPublisherID = "YOUR_ADMOB_PUBLISHER_ID";
	[SerializeField] private string[] testDevices;

	/// <summary>
	/// Seconds of real time between reachability checks once the banner has been started.
	/// </summary>
	public float OnlineChecktInterval = 30f;

	private float lastRealTime;
	private float timeNow;
	private bool isOnline;
	private bool prevIsOnline;
	private bool isPause;

	private State state;

	private enum State
	{
		Init,
		StartAdMob,
	}

	private static AdNetworkAndroidManager instance = null;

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

		Debug.Log(transform.name + " : screen w=" + Screen.width);
		initAd();
	}

	void Update()
	{
		if (state == State.Init)
		{
			return;
		}

		if (!IsActiveAdNetwork)
		{
			return;
		}

		if(OnlineChecktInterval <= 0)
		{
			return;
		}

		timeNow = Time.realtimeSinceStartup;

		// Example: with an interval of 30 and the last check at 100, the next check runs on the
		// first frame at or after 130. realtimeSinceStartup keeps counting while timeScale is
		// zero.
		if (lastRealTime + OnlineChecktInterval <= timeNow)
		{
			lastRealTime = timeNow;

			prevIsOnline = isOnline;
			isOnline = checkOnline();

			// Only a change from offline to online rebuilds the banner; staying online does
			// nothing.
			if (isOnline == true && prevIsOnline == false)
			{
				restartAd();
			}
		}
	}

	void OnApplicationPause()
	{
		// The parameterless form receives no pause state, so the flag flips on each call and
		// relies on pause and resume calls alternating.
		isPause = !isPause;
		Debug.Log(transform.name + " : OnApplicationPause:" + isPause);

		if (state == State.Init)
		{
			return;
		}
	
		if (isPause == false)
		{
			if (state == State.StartAdMob)
			{
				// Clearing isOnline and backdating the timer by a full interval makes the next
				// Update check at once. An online result then counts as a transition and rebuilds
				// the banner.
				isOnline = false;
				lastRealTime = Time.realtimeSinceStartup - OnlineChecktInterval;
			}
			else
			{
				lastRealTime = Time.realtimeSinceStartup;
				restartAd();
			}
		}
	}

	private bool checkOnline()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log(transform.name + " : checkOnline offline");
			return false;
		}
		Debug.Log(transform.name + " : checkOnline online");

		return true;
	}

	private void initAd()
	{
		Debug.Log(transform.name + " : initAd");
		state = State.Init;
		lastRealTime = Time.realtimeSinceStartup;
	}

	private void startAd()
	{
		Debug.Log(transform.name + " : startAd");
		createAdMob();
	}

	private void restartAd()
	{
		Debug.Log(transform.name + " : restartAd");

		if (state == State.Init)
		{
			startAd();
		}

		if (state == State.StartAdMob)
		{
			createAdMob();
		}
	}

	private void destroyAd()
	{
		if (!IsActiveAdNetwork)
		{
			return;
		}
		Debug.Log(transform.name + " : destroyAd");
		destroyAdMob();
	}

	private void hideAd()
	{
		AdMobAndroid.hideBanner(true);
	}

	private void showAd()
	{
		AdMobAndroid.hideBanner(false);
	}

	private void refreshAd()
	{
		AdMobAndroid.refreshAd();
	}

	private void createAdMob()
	{
		if (!IsActiveAdNetwork)
		{
			return;
		}

		// The state leaves Init even while offline, so Update keeps polling until a check
		// succeeds.
		state = State.StartAdMob;
		isOnline = checkOnline();
		if (isOnline == false)
		{
			return;
		}
		Debug.Log(transform.name + " : createAdMob");

		// The manager object and AdMobAndroid.init are set up only while no instance exists, which
		// means on first use or after destroyAdMob; the banner itself is created on every call.
		if (instanceAdMobAndroidManager == null)
		{
			Debug.Log(transform.name + " : create instance AdMobAndroidManager");
			instanceAdMobAndroidManager = (Instantiate(prefabAdMobAndroidManager) as GameObject).GetComponent<AdMobAndroidManager>();
			// Parenting the manager to this persistent object carries it across scene loads as
			// well.
			instanceAdMobAndroidManager.transform.parent = transform;

			if (0 < testDevices.Length)
			{
				AdMobAndroid.setTestDevices(testDevices);
			}
			AdMobAndroid.init(AdMobPublisherID);
		}

		if (IsLandscape)
		{
			Debug.Log("Landscape screen w=" + Screen.width + " h=" + Screen.height);
			AdMobAndroid.createBanner( AdMobAndroidAd.smartBanner , AdMobAdPlacement.BottomCenter );
		}
		else
		{
			Debug.Log("Portrait screen w=" + Screen.width + " h=" + Screen.height);
			AdMobAndroid.createBanner( AdMobAndroidAd.smartBanner , AdMobAdPlacement.BottomCenter );
		}
	}

	void destroyAdMob()
	{
		Debug.Log(transform.name + " : destroyAdMob");
		AdMobAndroid.destroyBanner();
		// Clearing the reference makes the next createAdMob build a new manager and call init
		// again. The state stays StartAdMob, so a later change from offline to online still
		// recreates the banner.
		if (instanceAdMobAndroidManager != null) Destroy(instanceAdMobAndroidManager.transform.gameObject);
		instanceAdMobAndroidManager = null;
	}

	// _/_/_/_/_/_/_/_/_/_/_/
	public override AdNetworkBase GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// The public entry points act on the static instance, not on this component, and throw if no
	/// instance has woken yet.
	/// </summary>
	public override void StartAd()
	{
		instance.startAd();
	}

	public override void DestroyAd()
	{
		instance.destroyAd();
	}

	public override void HideAd()
	{
		instance.hideAd();
	}

	public override void ShowAd()
	{
		instance.showAd();
	}

	public override void RefreshAd()
	{
		instance.refreshAd();
	}
}
