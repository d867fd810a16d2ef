using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Sound, ads and the FPS display, on the managers the boot leaves for the title.</summary>
public class ServiceTests
{
	static SoundShot[] shots()
	{
		return Object.FindObjectsOfType(typeof(SoundShot)) as SoundShot[];
	}

	static SoundShot shotOf(AudioClip clip)
	{
		return shots().FirstOrDefault(s => s.Source.clip == clip);
	}

	[Fact]
	public void EffectsOfOneFrameStartTogetherAtMostThreeEachClipOnce()
	{
		World.DeleteSaves();
		Assert.True(Boot.ToTitle());
		SoundManager.SetVolumeScaleSE(0.5f);
		AudioClip a = new AudioClip("a", 0.4f), b = new AudioClip("b", 1f), c = new AudioClip("c", 1f), d = new AudioClip("d", 1f);
		SoundManager.PlaySE(a, Vector3.zero, 0.6f);
		SoundManager.PlaySE(a);
		SoundManager.PlaySE(b);
		SoundManager.PlaySE(c);
		SoundManager.PlaySE(d);
		Assert.Empty(shots());

		Engine.Step(Host.Frame);
		Assert.Equal(new[] { "a", "b", "c" }, shots().Select(s => s.Source.clip.name).OrderBy(n => n));
		Assert.Equal(0.3f, shotOf(a).Source.volume, 4);
		Assert.False(shotOf(a).Source.loop);
		Engine.Step(Host.Frame);
		Assert.True(shotOf(b).Source.isPlaying);

		// A playing effect takes a new scale; a is gone once its 0.4 s have passed.
		SoundManager.SetVolumeScaleSE(0.25f);
		Assert.Equal(0.25f, shotOf(b).Source.volume, 4);
		Engine.Run(0.4f, Host.Frame);
		Assert.Null(shotOf(a));
		Assert.NotNull(shotOf(b));

		// On the manager's own source: only the slot count is read, the clip plays as a one-shot.
		Inspector.Set(SoundManager.GetInstance(), "useingSoundShot", false);
		SoundManager.PlaySound(SoundManager.SoundID.Ok);
		Engine.Step(Host.Frame);
		AudioSource own = SoundManager.GetInstance().audio;
		Assert.Equal("Ok", own.OneShots.Single().Key.name);
		Assert.Equal(0.3f * 0.25f, own.OneShots.Single().Value, 4);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void MusicFadesInIsReplacedAndFadesOut()
	{
		World.DeleteSaves();
		Assert.True(Boot.ToTitle());
		SoundManager.SetVolumeScaleBGM(1f);
		AudioClip title = new AudioClip("title", 60f), level = new AudioClip("level", 60f);
		SoundManager.PlayBGM(title, Vector3.zero, 0.8f);
		Engine.Step(Host.Frame);
		SoundShot first = shotOf(title);
		Assert.True(first.Source.loop);
		Assert.InRange(first.Source.volume, 0.01f, 0.1f);
		Engine.Run(1.5f, Host.Frame);
		Assert.Equal(0.8f, first.Source.volume, 3);
		SoundManager.SetVolumeScaleBGM(0.5f);
		Assert.Equal(0.4f, first.Source.volume, 3);

		// The same clip again only sets its volume; another fades the first out to nothing.
		SoundManager.PlayBGM(title);
		Assert.Equal(0.5f, first.Source.volume, 3);
		SoundManager.PlayBGM(level);
		Engine.Run(0.75f, Host.Frame);
		Assert.InRange(first.Source.volume, 0.2f, 0.3f);
		Engine.Run(0.8f, Host.Frame);
		Assert.False(first);
		SoundShot second = shotOf(level);
		Assert.Equal(0.5f, second.Source.volume, 3);

		SoundManager.StopBGM();
		Assert.True(second);
		Engine.Run(1.6f, Host.Frame);
		Assert.False(second);
		Assert.Empty(shots());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BannerIsMadeAgainWhenTheDeviceComesBackOnline()
	{
		World.DeleteSaves();
		Assert.True(Boot.ToTitle());
		AdNetworkAndroidManager ad = Object.FindObjectOfType(typeof(AdNetworkAndroidManager)) as AdNetworkAndroidManager;
		Assert.True(AdMobAndroid.IsInitialized);
		Assert.Equal(1, AdMobAndroid.CreateCount);
		Assert.NotNull(ad.GetComponentInChildren<AdMobAndroidManager>());
		ad.OnlineChecktInterval = 3f;

		// Offline for one check, online for the next: one new banner; staying online makes none.
		Application.internetReachability = NetworkReachability.NotReachable;
		try
		{
			Engine.Run(ad.OnlineChecktInterval, Host.Frame);
			Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
			Engine.Run(ad.OnlineChecktInterval, Host.Frame);
			Assert.Equal(2, AdMobAndroid.CreateCount);
			Engine.Run(ad.OnlineChecktInterval, Host.Frame);
			Assert.Equal(2, AdMobAndroid.CreateCount);

			// Back from a pause, the next frame checks at once and makes the banner again.
			Engine.Send(ad, "OnApplicationPause");
			Engine.Send(ad, "OnApplicationPause");
			Engine.Step(Host.Frame);
			Assert.Equal(3, AdMobAndroid.CreateCount);
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		ad.HideAd();
		Assert.True(AdMobAndroid.BannerHidden);
		ad.ShowAd();
		Assert.False(AdMobAndroid.BannerHidden);
		ad.RefreshAd();
		Assert.Equal(1, AdMobAndroid.RefreshCount);
		ad.DestroyAd();
		Engine.Step(Host.Frame);
		Assert.False(AdMobAndroid.BannerCreated);
		Assert.Null(ad.GetComponentInChildren<AdMobAndroidManager>());
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>Started offline, the manager still polls (it once stayed in Init and never made a banner).</summary>
	[Fact]
	public void BannerStartedOfflineComesAtTheFirstOnlineCheck()
	{
		World.DeleteSaves();
		Application.internetReachability = NetworkReachability.NotReachable;
		try
		{
			Assert.True(Boot.ToTitle());
			Assert.Equal(0, AdMobAndroid.CreateCount);
			AdNetworkAndroidManager ad = Object.FindObjectOfType(typeof(AdNetworkAndroidManager)) as AdNetworkAndroidManager;
			ad.OnlineChecktInterval = 3f;
			ad.DestroyAd();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Engine.Run(3f, Host.Frame);
			Assert.True(AdMobAndroid.IsInitialized);
			Assert.Equal(1, AdMobAndroid.CreateCount);
		}
		finally
		{
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
		Assert.Empty(Engine.Exceptions);
	}
}
