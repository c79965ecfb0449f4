using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	[Fact]
	public void LevelGeneratesItsNotesFromItsScoreFileAndPlacesThePlayerAboveTheStart()
	{
		foreach (var (scene, name) in new[] { (1, "Meadow"), (2, "Pond") })
		{
			Game.Level(scene, "wait 0.1");
			var entries = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "levels", name + ".txt")).Trim().Split(':')[2].Split(',');
			var notes = Game.Score.notes;
			int made = 0;
			for (int i = 0; i < entries.Length; i++)
			{
				var entry = entries[i].Split('|').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
				if (entry[2] == -1) continue;
				var note = (Note)notes[made++];
				Assert.Equal("note" + i, note.name);
				Assert.Equal(16 * entry[0] + 16 * entry[1] / 4, note.transform.position.x, 3);
				Assert.Equal(entry[2] * 0.5f, note.transform.position.y, 3);
			}
			Assert.Equal(made, notes.length);
			var start = GameObject.Find("start(Clone)").transform.position;
			Assert.Equal(start + new Vector3(0, 2, 0), Game.Player.transform.position);
		}
		// Pond: a trap after eight safe notes, a moving platform over the gap, a fast descent down the drop.
		Assert.True(Game.Get<Note>("note8").isTrap);
		Assert.Equal(new Vector3(12, 0, 0), Game.Get<Note>("note10").platformVec);
		Assert.Equal(new Vector3(59, 31, 0), GameObject.Find("fastDescent(Clone)").transform.position);

		// Meadow: the chord joins under its highest note, which becomes a trampoline for the rise.
		Game.Level(1);
		var root = Game.Get<Note>("note3");
		Assert.Same(root, Game.Get<Note>("note2").HighestNote());
		Assert.Equal(Mathf.Sqrt(4.5f / 1.8f), root.trampoline, 4);

		// From a checkpoint, times count from the checkpoint note.
		Game.Score.checkpointNote = 1;
		Game.Score.ResetScore();
		Game.Score.Generate();
		Assert.Equal(0, ((Note)Game.Score.notes[0]).timePoint);
		Assert.Equal(0.25f, ((Note)Game.Score.notes[1]).timePoint);
	}

	[Fact]
	public void NotesGetModelsByLengthAndKindAndTheNearestSampleAtTheRightPitch()
	{
		Game.Level(2);
		Assert.Equal("standard2(Clone)", Game.Get<Note>("note0").model.name);
		Assert.Equal("trap2(Clone)", Game.Get<Note>("note8").model.name);
		Assert.Equal("platform2(Clone)", Game.Get<Note>("note10").model.name);
		Assert.Equal("standard3(Clone)", Game.Get<Note>("note13").model.name);
		Game.Level(1);
		Assert.Equal("trampoline2(Clone)", Game.Get<Note>("note3").model.name);
		Assert.Equal("trampolineChord2(Clone)", Game.Get<Note>("note2").model.name);

		// Key 67 is 392 Hz: A4 (440 Hz) is nearer by ratio than E4, so it plays at 392 / 440.
		var source = Game.Get<AudioSource>("note3");
		Assert.Equal("A4", source.clip.name);
		Assert.Equal(392f / 440f, source.pitch, 3);
		Assert.Equal("C4", Game.Get<AudioSource>("note0").clip.name);
		Assert.Equal(1f, Game.Get<AudioSource>("note0").pitch, 3);

		// The lowest note is at y 30: the ground sits 10 below, scenery up to 3 above it.
		Assert.Equal(20, GameObject.Find("Ground").transform.position.y);
		var bees = Game.Score.scenery;
		Assert.Equal(6, bees.length);
		for (int i = 0; i < bees.length; i++) Assert.InRange(((GameObject)bees[i]).transform.position.y, 30, 33);
	}
}
