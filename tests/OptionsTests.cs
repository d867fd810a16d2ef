/*
 * Drives the option dialogs from the title's Options panel. Each test checks the immediate effect
 * and what UserData.Load reads back from the file after the dialog closes, with 0 taken as a
 * successful load. open reaches a dialog over the menu. restart waits through the reload that a
 * language change or a game reset triggers, from Root Scene back to Main Menu.
 */
using UnityEngine;
using Xunit;

/// <summary>The option dialogs from the main menu's Options panel.</summary>
public class OptionsTests
{
	static void tap(string name)
	{
		Assert.True(Host.Tap(name), "tap " + name);
		Engine.Run(0.5f, Host.Frame);
	}

	/// <summary>The Options panel of a fresh player, and the dialog opened from it over the menu.</summary>
	static void open(string dialog)
	{
		Boot.ToTitle();
		tap("Options");
		tap(dialog);
		Assert.NotNull(Host.Find(dialog + " Panel"));
		// While a dialog is up, the menu's Back button cannot be tapped.
		Assert.False(Host.Find("Back").GetComponent<UIButton>().CanTap());	// the menu's camera is cleared
	}

	/// <summary>The restart from "Root Scene" that a data change ends in, back to the title.</summary>
	static void restart()
	{
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Root Scene", 5f, Host.Frame));
		// Root Scene must appear within 5 s. The boot then has up to 20 s to reach the menu, plus
		// a second to settle.
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main Menu", 20f, Host.Frame));
		Engine.Run(1f, Host.Frame);
	}

	[Fact]
	public void SoundsAreSetAtOnceAndSavedOnClose()
	{
		World.DeleteSaves();
		open("Sounds");
		Assert.True(Host.Slide("MusicVolume", 0.4f));
		// The slider applies to the sound manager at once, before any close; compared to 4
		// decimals.
		Assert.Equal(0.4f, (float)SoundManager.GetInstance().Get("bgmVolumeScale"), 4);
		Assert.True(Host.Slide("EffectsVolume", 0.2f));
		tap("Close");
		Assert.Null(Host.Find("Sounds Panel"));
		Assert.True(Host.Find("Back").GetComponent<UIButton>().CanTap());

		// Reloading from the file proves that closing the dialog saved the values.
		Assert.Equal(0, UserData.Load());
		Assert.Equal(0.4f, UserData.Option().BgmVolumeScale, 4);
		Assert.Equal(0.2f, UserData.Option().SeVolumeScale, 4);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GameControlsChangeIsSavedOnClose()
	{
		World.DeleteSaves();
		open("Game Controls");
		// A fresh player starts on the slide pad.
		Assert.True(Host.Find("Slide Pad").GetComponent<UIRadioBtn>().Value);
		tap("Accelerator");
		Assert.True(Host.Slide("CubeSpeed", 1f));
		tap("Close");

		Assert.Equal(0, UserData.Load());
		// Choosing Accelerator saves controller number 2. The slider pushed to its end gives the
		// minimum cube move time.
		Assert.Equal(2, UserData.Option().GameControllerNumber);
		Assert.Equal(UserData.Option().CubeMoveTimeMin, UserData.Option().CubeMoveTime, 4);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void JapaneseIsSavedAndTheGameRestartsInIt()
	{
		World.DeleteSaves();
		open("Data");
		tap("Japanese");
		restart();
		Assert.Equal(1, UserData.Option().Language);
		// Language 1 is both saved and live in the strings manager after the restart.
		Assert.Equal(1, StringsManager.GetInstance().Get("languageNumber"));
		MainMenu menu = (MainMenu)Object.FindObjectOfType(typeof(MainMenu));
		Assert.Equal("ゲーム操作", ((SpriteText)menu.Get("textGameControls")).Text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ResetGameClearsTheResultsAndKeepsTheOptions()
	{
		World.DeleteSaves();
		Boot.ToTitle();
		UserData.Result().GetLevelResultInfo(0, 0).ClearCount = 1;
		UserData.Option().SeVolumeScale = 0.25f;
		// One result and one option are saved so the reset can be seen clearing the first and
		// keeping the second.
		UserData.Save();
		tap("Options");
		tap("Data");
		tap("Reset Game");
		// Reset Game closes the data panel and asks for confirmation, which the OK tap gives.
		Assert.Null(Host.Find("Data Panel"));
		tap(Boot.MessageBoxOk);
		restart();

		Assert.Equal(0, UserData.Load());
		Assert.Equal(0u, UserData.Result().GetLevelResultInfo(0, 0).ClearCount);
		Assert.Equal(0.25f, UserData.Option().SeVolumeScale, 4);
		Assert.Empty(Engine.Exceptions);
	}
}
