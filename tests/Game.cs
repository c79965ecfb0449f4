using System;
using System.IO;
using UnityEngine;

// Runs the example's game through its own event lines and reads its objects back.
public static class Game
{
	public static string Play(params string[] lines) => Scene(0, lines);

	// Starts the scene of a level with the player standing, then plays the lines.
	public static string Level(int scene, params string[] lines) => Scene(scene, new[] { "ground 1", "wait 0.1" }, lines);

	static string Scene(int scene, params string[][] batches)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Program.Start();
		if (scene > 0) FrameLoop.Start(scene);
		foreach (var batch in batches) foreach (var line in batch) Program.Handle(line);
		return output.ToString();
	}

	public static string Then(params string[] lines)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		foreach (var line in lines) Program.Handle(line);
		return output.ToString();
	}

	public static T Get<T>(string name) where T : Component => (T)GameObject.Find(name).GetComponent(typeof(T));
	public static Score Score => (Score)UnityEngine.Object.FindObjectOfType(typeof(Score));
	public static PlayerControl Player => (PlayerControl)UnityEngine.Object.FindObjectOfType(typeof(PlayerControl));
}
