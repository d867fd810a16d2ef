/*
 * Xunit tests that drive the game's boot through the stub engine, then check the save file, the
 * scene reached and the global state it sets. Each test first calls World.DeleteSaves, so no test
 * depends on a save left by another.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The boot from "Root Scene": first run, a later run, a damaged save, a changed catalogue.</summary>
public class BootTests
{
	[Fact]
	public void FirstRunMakesTheSaveAndReachesTheTitleThenALaterRunLoadsIt()
	{
		World.DeleteSaves();
		// The system language is set to Japanese before the first boot, so the boot must derive
		// Language 1 and the Japanese word from it. The finally block restores English even if the
		// boot throws, so later tests get English.
		Application.systemLanguage = SystemLanguage.Japanese;
		try
		{
			Assert.True(Boot.ToTitle());
		}
		finally
		{
			Application.systemLanguage = SystemLanguage.English;
		}
		Assert.True(File.Exists(UserData.FilePath()));
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.Equal(ParamMainMenu.Contents.Title, ((ParamMainMenu)SceneChanger.Param).ContentsNumber);
		// Results made by the catalogue: the first area and its first level open, the rest locked.
		Assert.Equal(2, UserData.Result().AreaCount);
		Assert.Equal(6, UserData.Result().LevelCount);
		Assert.True(UserData.Result().GetAreaResultInfo(0).IsUnlock);
		Assert.False(UserData.Result().GetAreaResultInfo(1).IsUnlock);
		Assert.True(UserData.Result().GetLevelResultInfo(0, 0).IsUnlock);
		Assert.False(UserData.Result().GetLevelResultInfo(0, 1).IsUnlock);
		Assert.Equal(StageManager.GetLevelInfo(1, 2).Code(), UserData.Result().GetLevelResultInfo(1, 2).Code);
		// Options applied: the language from the system, volumes, FPS hidden; the ad started.
		Assert.Equal(1, UserData.Option().Language);
		Assert.Equal("ゲーム操作", StringsManager.GetWord("mm_o_game_controls"));
		Assert.Equal(UserData.Option().SeVolumeScale, (float)SoundManager.GetInstance().Get("seVolumeScale"));
		Assert.False(FpsWatcher.GetInstance().TextFPS.gameObject.activeSelf);
		Assert.True(AdMobAndroid.BannerCreated);
		Assert.Empty(Engine.Exceptions);

		// The second boot finds the save written by the first. It must not log the new-save
		// warning, and it keeps the language already stored.
		Assert.True(Boot.ToTitle());
		Assert.DoesNotContain("Warning: セーブデータ新規作成", Debug.History);
		Assert.Equal(1, UserData.Option().Language);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ADamagedSaveShowsTheMessageBoxAndItsOkBuildsFreshData()
	{
		World.DeleteSaves();
		Boot.ToTitle();
		UserData.Result().GetLevelResultInfo(0, 0).ClearCount = 1;
		UserData.Save();
		string path = UserData.FilePath();
		byte[] bytes = File.ReadAllBytes(path);
		// The file is damaged only after a result was saved. That lets the later zero ClearCount
		// show the data was rebuilt, not reloaded.
		bytes[0] ^= 0x5A;	// the version section's checksum
		File.WriteAllBytes(path, bytes);

		Host.Start("Root Scene");
		Assert.True(Engine.RunUntil(() => Host.Find("Message Box Panel"), 5f, Host.Frame));
		Assert.Equal(StringsManager.GetWord("msgbox_err_broken_userdata"), Host.Find("Message").GetComponent<SpriteText>().Text);
		// The damaged file is already deleted while the box is up, and the title is not shown
		// until OK is tapped.
		Assert.False(File.Exists(path));
		Assert.Null(Host.Find("Main Menu"));

		Assert.True(Host.Tap(Boot.MessageBoxOk));
		Assert.True(Engine.RunUntil(Boot.OnTitle, 10f, Host.Frame));
		Assert.Equal(0u, UserData.Result().GetLevelResultInfo(0, 0).ClearCount);
		Assert.Equal(0, UserData.Load());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALevelWhoseCodeChangedHasItsResultResetAndKeepsItsUnlock()
	{
		World.DeleteSaves();
		Boot.ToTitle();
		LevelResultInfo changed = UserData.Result().GetLevelResultInfo(0, 1);
		changed.IsUnlock = true;
		changed.ClearCount = 1;
		changed.Moves = 3;
		UserData.Result().GetLevelResultInfo(0, 0).PlayCount = 2;
		UserData.Save();

		Host.Reset();
		// Only the catalogue's move count for area 0, level 1 changes between save and boot. The
		// result of that level alone must be reset while its unlock stays, and level 0's play
		// count of 2 survives.
		Boot.Catalogue[0].Levels[1].Moves = 4;
		Engine.LoadScene("Root Scene", false);
		Assert.True(Engine.RunUntil(Boot.OnTitle, 10f, Host.Frame));
		changed = UserData.Result().GetLevelResultInfo(0, 1);
		Assert.Equal("c1m4E", changed.Code);
		Assert.True(changed.IsUnlock);
		Assert.Equal(0u, changed.ClearCount);
		Assert.Equal(0, changed.Moves);
		Assert.Equal(2u, UserData.Result().GetLevelResultInfo(0, 0).PlayCount);
		Assert.Empty(Engine.Exceptions);
	}
}
