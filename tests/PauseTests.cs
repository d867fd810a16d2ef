/*
 * Plays level 1-1 from deleted saves, where the guide opens by itself with time stopped, and works
 * the pause menu by tapping. Tests read GameManager's private state and controller through Get,
 * along with Time.timeScale and the counts that UserData reloads from the file. Each test calls
 * play first, which deletes saves and closes the guide. Taps wait half a second even with time
 * stopped, since Engine.Run advances by Host.Frame.
 */
using UnityEngine;
using Xunit;

/// <summary>The pause menu and the guide in a level: resume, retry, exit and skip.</summary>
public class PauseTests
{
	static void tap(string name)
	{
		Assert.True(Host.Tap(name), "tap " + name);
		Engine.Run(0.5f, Host.Frame);
	}

	static GameManager game() { return Object.FindObjectOfType(typeof(GameManager)) as GameManager; }

	/// <summary>Level 1-1 on a first run: its guide comes by itself and closing it resumes the game.</summary>
	static GameManager play()
	{
		World.DeleteSaves();
		GameManager played = Levels.Play(0, 0);
		Engine.Run(0.5f, Host.Frame);
		Assert.Equal("Guide", played.Get("state").ToString());
		// The guide state stops time with a time scale of 0.
		Assert.Equal(0f, Time.timeScale);
		tap("Close");
		Assert.Equal("Game", played.Get("state").ToString());
		Assert.Equal(1f, Time.timeScale);
		return played;
	}

	[Fact]
	public void PauseAndResumeSwapInTheChosenGameController()
	{
		GameManager played = play();
		Assert.IsType<GameControllerSlide>(played.Get("gameController"));
		// Pausing stops time and hides the score panel and common buttons.
		tap("Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(Host.Find("Score Panel"));
		Assert.Null(Host.Find("Common Buttons"));

		// Game Controls replaces the pause panel. Closing it brings the panel back, and time stays
		// stopped.
		tap("Game Controls");
		Assert.Null(Host.Find("Pause Menu Panel"));
		tap("Visual Pad");
		tap("Close");
		Assert.NotNull(Host.Find("Pause Menu Panel"));
		Assert.Equal(0f, Time.timeScale);

		tap("Resume");
		Assert.Equal(1f, Time.timeScale);
		// The controller choice takes effect only on resume: the slide controller is swapped for
		// the visual one, and its pad appears.
		Assert.IsType<GameControllerVisual>(played.Get("gameController"));
		Assert.NotNull(Host.Find("Score Panel"));
		Assert.NotNull(Host.Find("Visual Pad Left"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ExitSavesThePlayAndResetCounts()
	{
		GameManager first = play();
		tap("Pause");
		tap("Retry");
		// The retry reloads the scene, and the new GameManager is told apart from the first by
		// reference.
		Assert.True(Engine.RunUntil(() => game() && game() != first && Levels.Playing(game()), 10f, Host.Frame));
		Assert.Equal("Game", game().Get("state").ToString());	// no guide after a retry

		tap("Pause");
		tap("Exit");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main Menu", 10f, Host.Frame));
		Assert.Equal(0, UserData.Load());
		// The retry counts as one reset, and first play plus retry make two plays; Exit saved
		// both.
		Assert.Equal(1u, UserData.Result().GetLevelResultInfo(0, 0).ResetCount);
		Assert.Equal(2u, UserData.Result().GetLevelResultInfo(0, 0).PlayCount);
		// Exit leaves a main-menu parameter for the menu scene.
		Assert.IsType<ParamMainMenu>(SceneChanger.Param);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RetryAtTheResetLimitEndsTooMuch()
	{
		GameManager played = play();
		((LevelResultInfo)played.Get("oneTimesLevelResult")).Resets = 998;
		tap("Pause");
		Assert.True(Host.Tap("Retry"));
		Assert.True(Engine.RunUntil(() => Host.Find("Ward Too Much"), 5f, Host.Frame));
		Assert.Equal("Level 1-1", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SkipNextSavesUnlocksAndStartsTheNextLevel()
	{
		play();
		tap("Pause");
		Assert.Null(Host.Find("Skip Prev"));	// 1-1 is the first level
		Assert.False(UserData.Result().GetLevelResultInfo(0, 1).IsUnlock);
		tap("Skip Next");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Level 1-2", 10f, Host.Frame));
		// Skip Next unlocked level 1-2 and made it the current level, index 1.
		Assert.True(UserData.Result().GetLevelResultInfo(0, 1).IsUnlock);
		Assert.Equal(1, StageManager.CurtLevelNumber);
		Assert.True(Engine.RunUntil(() => game() && Levels.Playing(game()), 10f, Host.Frame));
		Assert.Equal(0, UserData.Load());
		// The skip saved the one play of level 1-1.
		Assert.Equal(1u, UserData.Result().GetLevelResultInfo(0, 0).PlayCount);
		Assert.Empty(Engine.Exceptions);
	}
}
