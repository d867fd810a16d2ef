// Stand-in for the AdMob Android plugin, written for this project from the game's calls: it shows no
// ad; it keeps the banner's state (initialised, created, hidden, destroyed, refreshed) for the host and
// tests to read, and logs each call.
using UnityEngine;

public enum AdMobAndroidAd { phone, tablet, smartBanner }

public enum AdMobAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

/// <summary>The plugin's event receiver object; nothing is received here.</summary>
public class AdMobAndroidManager : MonoBehaviour
{
}

public static class AdMobAndroid
{
	public static bool IsInitialized { get; private set; }
	public static string PublisherId { get; private set; }
	public static string[] TestDevices { get; private set; } = new string[0];
	public static bool BannerCreated { get; private set; }
	public static bool BannerHidden { get; private set; }
	public static AdMobAndroidAd BannerType { get; private set; }
	public static AdMobAdPlacement BannerPlacement { get; private set; }
	public static int CreateCount { get; private set; }
	public static int DestroyCount { get; private set; }
	public static int RefreshCount { get; private set; }

	/// <summary>Forgets everything: a fresh plugin for a test.</summary>
	public static void Reset()
	{
		IsInitialized = BannerCreated = BannerHidden = false;
		PublisherId = null;
		TestDevices = new string[0];
		BannerType = AdMobAndroidAd.phone;
		BannerPlacement = AdMobAdPlacement.TopLeft;
		CreateCount = DestroyCount = RefreshCount = 0;
	}

	public static void init(string publisherId)
	{
		IsInitialized = true;
		PublisherId = publisherId;
		Debug.Log("AdMob: init " + publisherId);
	}

	public static void setTestDevices(string[] testDevices)
	{
		TestDevices = (string[])testDevices.Clone();
		Debug.Log("AdMob: " + testDevices.Length + " test device(s)");
	}

	/// <summary>Creates the banner; one that already exists is replaced.</summary>
	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		BannerCreated = true;
		BannerHidden = false;
		BannerType = type;
		BannerPlacement = placement;
		CreateCount++;
		Debug.Log("AdMob: banner " + type + " at " + placement);
	}

	public static void destroyBanner()
	{
		if (BannerCreated) DestroyCount++;
		BannerCreated = false;
		BannerHidden = false;
		Debug.Log("AdMob: banner destroyed");
	}

	public static void hideBanner(bool shouldHide)
	{
		BannerHidden = shouldHide;
		Debug.Log("AdMob: banner " + (shouldHide ? "hidden" : "shown"));
	}

	/// <summary>Asks for a new ad in the banner; counted only when there is a banner.</summary>
	public static void refreshAd()
	{
		if (BannerCreated) RefreshCount++;
		Debug.Log("AdMob: refresh" + (BannerCreated ? "" : " (no banner)"));
	}
}
