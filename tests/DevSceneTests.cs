/*
 * Exercises the developer scenes through their immediate-mode buttons. Each test starts a scene
 * with Host.Start and presses labelled buttons through click, which runs the engine for a while
 * after each press. It then checks the loaded scene, the shown texts and how many singletons
 * exist. Every test ends by requiring that Engine recorded no exceptions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The developer test scenes that change state, used through their immediate-mode buttons.</summary>
public class DevSceneTests
{
	/// <summary>
	/// Pressing alone changes nothing visible. The engine must then advance for the given game
	/// time, in Host.Frame steps, before a fade or a scene load can progress. The 0.2 s default
	/// covers immediate effects but not a whole fade.
	/// </summary>
	static void click(string text, float seconds = 0.2f)
	{
		GUI.Click(text);
		Engine.Run(seconds, Host.Frame);
	}

	/// <summary>
	/// Counts the live objects of type T, whichever scene created them.
	/// </summary>
	static int count<T>() where T : Object { return Object.FindObjectsOfType(typeof(T)).Length; }

	[Fact]
	public void FadeSceneGoesToTheSecondSceneAndComesBack()
	{
		Host.Start("FadeScene1Test");
		// In the first second the FPS watcher has no score yet, and the fade still takes its time.
		click("次のシーンへ");
		// An alpha strictly between 0.05 and 0.95 after 0.2 s proves the fade is gradual, not
		// instant.
		Assert.InRange(Fader.GetInstance().spriteFill.Color.a, 0.05f, 0.95f);
		Engine.Run(3f, Host.Frame);
		Assert.Equal("FadeScene2Test", Application.loadedLevelName);
		Assert.True(Host.Find("FadeScene2Test"));
		click("戻る", 3f);
		Assert.Equal("FadeScene1Test", Application.loadedLevelName);
		Assert.True(Host.Find("FadeScene1Test"));
		// Exactly one Fader and one SceneChanger after the round trip: re-entering the first scene
		// left no second copy.
		Assert.Equal(1, count<Fader>());
		Assert.Equal(1, count<SceneChanger>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SaveLoadTestSavesLoadsAndShowsThePath()
	{
		World.DeleteSaves();
		Host.Start("SaveLoadTest");
		GUIText text = Host.Find("SaveLoadTest").GetComponent<GUIText>();
		click("Save");
		Assert.True(File.Exists(UserData.FilePath()));
		// The status text starts with the action, then the file path, then the saved profile name
		// on its own line.
		Assert.StartsWith("Do Save " + UserData.FilePath() + "\nうに太郎\n", text.text);
		// The name is changed only in memory, so the following Load has to bring it back from the
		// file.
		UserData.Profile().Name = "someone else";
		click("Load");
		Assert.Equal("うに太郎", UserData.Profile().Name);
		Assert.StartsWith("Do Load ", text.text);
		click("path");
		Assert.Equal(Application.persistentDataPath, text.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SingletonCountIsSharedAcrossTheTwoScenes()
	{
		Host.Start("Singleton Test SceneA");
		// Host.Frame seconds means one frame per press. Three count-ups give 3, shown in scene B
		// padded to four digits.
		for (int i = 0; i < 3; i++) click("count up", Host.Frame);
		click("Go to Scene B", 3f);
		Assert.Equal("Singleton Test SceneB", Application.loadedLevelName);
		GUIText text = Host.Find("SingletonTestScene").GetComponent<GUIText>();
		Assert.Equal("Scene B : 0003", text.text);
		click("count down", Host.Frame);
		click("Go to Scene A", 3f);
		Assert.Equal("Scene A : 0002", Host.Find("SingletonTestScene").GetComponent<GUIText>().text);
		Assert.Equal(1, count<SingletonTest>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OptionsTestOpensADialogAndSwitchesTheLanguage()
	{
		World.DeleteSaves();
		Host.Start("OptionsTest");
		click("英語");
		click("サウンド", 1f);
		DialogSounds sounds = (DialogSounds)Object.FindObjectOfType(typeof(DialogSounds));
		Assert.Equal("Sounds", sounds.textTitle.Text);
		Assert.True(Host.Tap("Close"));
		Engine.Run(1f, Host.Frame);
		// A destroyed Unity object compares as false, so the dialog is gone.
		Assert.False(sounds);
		click("日本語");
		click("データ", 1f);
		Assert.Equal("データ", ((DialogData)Object.FindObjectOfType(typeof(DialogData))).textTitle.Text);
		Assert.Empty(Engine.Exceptions);
	}
}
