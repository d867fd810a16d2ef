/*
 * Drives the main menu from the title with taps on named objects, each followed by half a second
 * of frames. It then reads the MainMenu's current panel name, button states and texts. Each test
 * deletes the saves and boots to the title first. Some tests seed results in UserData or write
 * private fields through Set before tapping. Every test ends requiring no engine exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu from the title: area select, level select, starting a level, locks.</summary>
public class MenuTests
{
	static void tap(string name)
	{
		// Fails with the object's name if Host.Tap reported that nothing was hit. The 0.5 s
		// afterwards lets the panel transition finish before current() is read.
		Assert.True(Host.Tap(name), "tap " + name);
		Engine.Run(0.5f, Host.Frame);
	}

	/// <summary>
	/// Names the panel that MainMenu's panel manager shows, such as "Select Area" or "Select
	/// Level".
	/// </summary>
	static string current() { return ((MainMenu)Object.FindObjectOfType(typeof(MainMenu))).PanelManagerMainMenu.CurrentPanel.name; }

	static T item<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }

	/// <summary>Whether a sound shot of the sound manager is playing that clip.</summary>
	static bool played(string clipField)
	{
		// Get reads the sound manager's field by name, so the clip is matched by reference.
		AudioClip clip = (AudioClip)SoundManager.GetInstance().Get(clipField);
		// True while any SoundShot in the scene has that clip assigned. The check must therefore
		// come soon after the tap, while the shot still exists.
		return Object.FindObjectsOfType(typeof(SoundShot)).Cast<SoundShot>().Any(s => s.Source.clip == clip);
	}

	[Fact]
	public void AreaSelectShowsTheSavedResults()
	{
		World.DeleteSaves();
		Boot.ToTitle();
		// 1-1 cleared at par with all its best couples: three stars, the area played.
		LevelResultInfo clear = UserData.Result().GetLevelResultInfo(0, 0);
		// Level 1-1 is counted as played and cleared at exactly par moves with all its best
		// couples.
		clear.PlayCount = clear.ClearCount = 1;
		clear.Moves = StageManager.GetLevelInfo(0, 0).Moves;
		clear.BestCouples = StageManager.GetLevelInfo(0, 0).BestCouples;
		// Saved and then booted again, so the area buttons read the result from what was saved
		// rather than only from memory.
		UserData.Save();
		Boot.ToTitle();

		tap("Play");
		Assert.Equal("Select Area", current());
		AreaButton area1 = item<AreaButton>("Area Button 1"), area2 = item<AreaButton>("Area Button 2");
		Assert.Equal("Area 1", area1.TextName.Text);
		Assert.Equal(AreaButton.ButtonState.Cleared, area1.SpriteButton.CurrentState);
		Assert.Equal("03 / 09", area1.TextStars.Text);
		// Both counts are padded to two digits; for example, 1 of 3 best couples reads "01 / 03".
		Assert.Equal(clear.BestCouples.ToString("D2") + " / " + StageManager.GetBestCouplesTotalOfArea(0).ToString("D2"), area1.TextBestCouples.Text);
		Assert.Equal("Area 2", area2.TextName.Text);
		Assert.Equal(AreaButton.ButtonState.Lock, area2.SpriteButton.CurrentState);
		// A locked area hides its star count.
		Assert.False(area2.TextStars.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALevelIsSelectedThenStartedAndTheMenuComesBackOnLevelSelect()
	{
		World.DeleteSaves();
		Boot.ToTitle();
		tap("Play");
		tap("Area Button 1");
		Assert.Equal("Select Level", current());
		Assert.Equal("Area 1", item<SpriteText>("Area Name").Text);
		LevelButton level1 = item<LevelButton>("Level Button 1");
		// The "new" marker shows on a level never played.
		Assert.True(level1.SpriteNew.gameObject.activeSelf);

		// The first tap on a level only selects it: the cursor appears, the area thumbnail turns
		// to frame 1, and the scene stays Main Menu. A second tap on the same button starts the
		// level.
		tap("Level Button 1");
		Assert.True(level1.SpriteCursor.gameObject.activeSelf);
		Assert.Equal(1, item<PackedSprite>("Area1 Thumbnail(Clone)").CurrentState);
		Assert.Equal("Main Menu", Application.loadedLevelName);

		tap("Level Button 1");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Level 1-1", 5f, Host.Frame));
		ParamGame param = Assert.IsType<ParamGame>(SceneChanger.Param);
		Assert.False(param.OneTimesLevelResult.IsCleared());
		Assert.Equal(0, StageManager.CurtLevelNumber);
		// A second manager, as from its scene loaded again, keeps the selection.
		Object.Instantiate(Engine.Prefab(Boot.StageManagerPrefab));
		Engine.Step(Host.Frame);
		Assert.Equal(0, StageManager.CurtLevelNumber);

		// The level, once in, sends the player back to level select as its exit does: the area is kept.
		Assert.True(Engine.RunUntil(() => SceneChanger.GetInstance().Get("state").ToString() == "Idle", 5f, Host.Frame));
		SceneChanger.NextScene("Main Menu");
		// This parameter makes the menu open on level select. The cursor on level 1 shows the
		// stage manager still holds the selection.
		SceneChanger.Param = new ParamMainMenu(ParamMainMenu.Contents.SelectLevel);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main Menu", 5f, Host.Frame));
		Engine.Run(1f, Host.Frame);
		Assert.Equal("Select Level", current());
		Assert.True(item<LevelButton>("Level Button 1").SpriteCursor.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LockedAreaAndLevelRefuse()
	{
		World.DeleteSaves();
		Boot.ToTitle();
		tap("Play");
		// A locked area refuses: the area panel stays and the error clip plays.
		tap("Area Button 2");
		Assert.Equal("Select Area", current());
		Assert.True(played("soundError"));

		tap("Area Button 1");
		LevelButton level2 = item<LevelButton>("Level Button 2");
		Assert.Equal(LevelButton.ButtonState.Lock, level2.SpriteButton.CurrentState);
		// Two taps on a locked level neither select nor start it. The cursor stays hidden, and a
		// second later the scene is still Main Menu.
		tap("Level Button 2");
		tap("Level Button 2");
		Assert.False(level2.SpriteCursor.gameObject.activeSelf);
		Engine.Run(1f, Host.Frame);
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void InTheDemoAPowerLockedAreaShowsTheFullGameNotice()
	{
		World.DeleteSaves();
		Boot.ToTitle();
		// Set writes private fields by name: demo mode on, and the second area (index 1)
		// power-locked.
		MyApplication.GetInstance().Set("isDemo", true);
		StageManager.GetAreaInfo(1).Set("lockState", AreaInfo.Lock.PowerLocked);
		tap("Play");
		Assert.Equal(AreaButton.ButtonState.PowerLocked, item<AreaButton>("Area Button 2").SpriteButton.CurrentState);
		tap("Area Button 2");
		Assert.Equal("This is in the full game.", item<DialogMessageBox>("DialogMessageBox(Clone)").textMessage.Text);
		Assert.False(Host.Tap("Area Button 1"));	// the menu's camera is out while the notice is up

		// Confirming the notice closes it, and area 1 answers taps again.
		tap(Boot.MessageBoxOk);
		tap("Area Button 1");
		Assert.Equal("Select Level", current());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void InADebugBuildTheTitleDeveloperGuiPicksAndUnlocks()
	{
		World.DeleteSaves();
		Boot.ToTitle();
		MyApplication.GetInstance().Set("isDebug", true);
		// In a debug build, "+" moves the title's developer selection from area 1 to area 2 and
		// shows its first level.
		GUI.Click("+");
		Engine.Run(0.2f, Host.Frame);
		Assert.Contains("Area:2", GUI.Shown);
		Assert.Contains("Level 2-1", GUI.Shown);

		GUI.Click("All Unlock");
		Engine.Run(0.2f, Host.Frame);
		tap("Play");
		// After "All Unlock", area 2 shows as uncleared instead of locked.
		Assert.Equal(AreaButton.ButtonState.UnCleared, item<AreaButton>("Area Button 2").SpriteButton.CurrentState);
		Assert.Empty(GUI.Shown);	// the developer GUI is on the title only
		Assert.Empty(Engine.Exceptions);
	}
}
