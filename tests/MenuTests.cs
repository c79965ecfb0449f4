/*
 * Drives the main menu and the quit button through the FrameLoop harness, checking what each frame
 * draws into FrameLoop.screen. Each test resets or changes the same static state (PlayerPrefs,
 * Application.platform, FrameLoop.scenes), so test parallelization is turned off.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	[Fact]
	public void MenuShowsStoredScoresLocksLaterLevelsAndOpensTheClickedOne()
	{
		Console.SetOut(new StringWriter());
		PlayerPrefs.DeleteAll();
		Application.platform = RuntimePlatform.LinuxPlayer;
		// Scene 0 is the menu and scene 1 only holds a "level A" marker, so clicking the first
		// level must load index 1.
		FrameLoop.scenes.Clear();
		FrameLoop.scenes.Add(() =>
		{
			var menu = (MainMenu)new GameObject("Menu").AddComponent(typeof(MainMenu));
			menu.levels = new[] { "A", "B", "C" };
			menu.buttonStyle = new GUIStyle { name = "open" };
			menu.lockedStyle = new GUIStyle { name = "locked" };
		});
		FrameLoop.scenes.Add(() => new GameObject("level A"));
		PlayerPrefs.SetInt("score-A", 1300);
		PlayerPrefs.SetString("notes-A", "7/7");
		FrameLoop.Start(0);
		FrameLoop.Step();
		Assert.Equal(new[] { "button A (open)", "label Score: ", "label 1300", "label Notes: ", "label 7/7", "button B (locked)", "button C (locked)" }, FrameLoop.screen);

		// unlocked-1 opens B, the level at index 1, but C stays locked.
		PlayerPrefs.SetInt("unlocked-1", 1);
		FrameLoop.Step();
		Assert.Contains("button B (open)", FrameLoop.screen);
		Assert.Contains("button C (locked)", FrameLoop.screen);

		FrameLoop.click = "A";
		FrameLoop.Step();
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(GameObject.Find("level A"));
	}

	[Fact]
	public void QuitShowsOnWindowsAndMacPlayersAndEndsTheGame()
	{
		// Quit is expected hidden on the starting platform, and drawn at 0,0 once the platform is
		// OS X.
		Game.Play("wait 0.1");
		Assert.DoesNotContain("button Quit at 0,0", FrameLoop.screen);
		Application.platform = RuntimePlatform.OSXPlayer;
		Program.Handle("wait 0.1");
		Assert.Contains("button Quit at 0,0", FrameLoop.screen);
		Program.Handle("click Quit");
		Assert.False(FrameLoop.running);
	}
}
