/*
 * Plays scripted levels through the Game helper and checks how notes behave: timing-based scoring,
 * streak bonuses, moving platforms, traps, shadow enemies and the finish replay. Each step string
 * such as "touch note0" or "wait 1" advances the game, and Game.Score, Game.Player and scene
 * objects are read afterwards. Expectations therefore depend on the running total of waits between
 * steps.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class NoteTests
{
	/// <summary>
	/// Keeps only the trimmed output lines that start with "sound", so sounds are compared in the
	/// order they played and all other output is ignored.
	/// </summary>
	static string[] Sounds(string output) => output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("sound")).ToArray();

	[Fact]
	public void LandingScoresByTimingCountsEachNoteOnceAndSoundsTheWholeChord()
	{
		var output = Game.Level(1, "touch note0", "wait 1", "touch note1", "wait 1.6", "touch note2", "touch note1");
		var score = Game.Score;
		// note0 and note1 are one second apart and score 250 each; note2 comes after a 1.6 s gap
		// and earns 50; touching note1 again adds nothing. notesHit is 4 although only three
		// distinct notes were touched, and four sounds play, in line with the chord in the test
		// name.
		Assert.Equal(250 + 250 + 50, score.points);
		Assert.Equal(4, score.notesHit);
		Assert.True(GameObject.Find("good(Clone)"));
		Assert.Equal(new[] { "sound C4 pitch 1 volume 1", "sound C4 pitch 1.122 volume 1", "sound A4 pitch 0.891 volume 1", "sound E4 pitch 1 volume 1" }, Sounds(output));
		Assert.Equal(new[] { "note0", "note1", "note3", "note2" }, Enumerable.Range(0, Note.notes.length).Select(i => ((Note)Note.notes[i]).name));
		Assert.Equal(4f, ((DaisyAnim)Game.Get<Note>("note0").model.GetComponent(typeof(DaisyAnim))).aggro);
	}

	[Fact]
	public void MoreThanFiveGoodHitsInARowAreExcellent()
	{
		Game.Level(2, "touch note0", "wait 1", "touch note1", "wait 1", "touch note2", "wait 1", "touch note3", "wait 1", "touch note4");
		// Five good hits in a row give 5 × 250 = 1250 and no excellent popup; the sixth adds 500
		// and spawns it.
		Assert.Equal(5 * 250, Game.Score.points);
		Assert.False(GameObject.Find("excellent(Clone)"));
		Game.Then("wait 1", "touch note5");
		Assert.Equal(5 * 250 + 500, Game.Score.points);
		Assert.True(GameObject.Find("excellent(Clone)"));
	}

	[Fact]
	public void MovingPlatformCarriesThePlayerAndStopsBackAtItsStartOnceLeft()
	{
		Game.Level(2, "touch note10", "wait 1");
		var platform = Game.Get<Note>("note10");
		// One second after the touch the platform has moved from 41 to 45 and carried the player
		// the same 4 units, from -3 to 1.
		Assert.Equal(41 + 4, platform.transform.position.x, 0);
		Assert.Equal(-3 + 4, Game.Player.transform.position.x, 0);
		// After the player leaves, six seconds is enough for the platform to stop back at 41 while
		// the player stays at 1.
		Game.Then("leave note10", "wait 6");
		Assert.False(platform.platformMoving);
		Assert.Equal(41, platform.transform.position.x, 0);
		Assert.Equal(-3 + 4, Game.Player.transform.position.x, 0);

		// A gap shorter than the next note moves the platform backwards, and it comes back the same way.
		platform.SetPlatform(new Vector3(-24, 0, 0));
		Game.Then("touch note10", "wait 1");
		// With the -24 offset it moves the other way, reaching 41 − 4 = 37 after one second.
		Assert.Equal(41 - 4, platform.transform.position.x, 0);
		Game.Then("leave note10", "wait 6");
		Assert.False(platform.platformMoving);
		Assert.Equal(41, platform.transform.position.x, 0);
	}

	[Fact]
	public void TrapSnapsAfterItsDelayKillingOnlyAPlayerStillOnItThenReopens()
	{
		// The trap snaps between 0.7 s and 0.8 s after the touch and kills the player only because
		// they are still on it; it plays "open" within the next 0.5 s.
		var output = Game.Level(2, "touch note8", "wait 0.7");
		Assert.False(Game.Player.isDead);
		output += Game.Then("wait 0.1");
		Assert.True(Game.Player.isDead);
		Assert.Contains("animation snap", output);
		Assert.Contains("animation open", Game.Then("wait 0.5"));

		// Leaving before the delay still lets the trap snap, but the player survives.
		Assert.Contains("animation snap", Game.Level(2, "touch note8", "leave note8", "wait 0.8"));
		Assert.False(Game.Player.isDead);
	}

	[Fact]
	public void ShadowSpawnsRightOfTheNoteDriftsLeftTowardsThePlayerAndKillsWithItsSound()
	{
		Game.Level(1);
		// With this multiplier set, the first note touch is expected to spawn a shadow at (21, 30,
		// 0).
		Game.Score.shadowRateMultiplier = 0.1f;
		Game.Then("touch note0");
		var shadow = GameObject.Find("shadow(Clone)").transform;
		Assert.Equal(new Vector3(21, 30, 0), shadow.position);
		Game.Then("wait 1");
		// After one second the shadow is expected near x 20 and y 30.5: one unit left and half a
		// unit up.
		Assert.Equal(20, shadow.position.x, 1);
		Assert.Equal(30.5f, shadow.position.y, 1);
		// Touching the shadow plays "hit" and costs one of the five lives; the shadow is gone
		// after the respawn wait.
		Assert.Contains("sound hit pitch 1 volume 1", Game.Then("touch shadow(Clone)", "wait 1.1"));
		Assert.Equal(4, Game.Player.lives);
		Assert.False(GameObject.Find("shadow(Clone)"));
	}

	[Fact]
	public void ShadowsVanishAfterTwentySecondsOrWhenThePlayerDies()
	{
		Game.Level(1);
		Game.Score.shadowRateMultiplier = 0.05f;
		// A shadow still exists 19.5 s after spawning and is gone by 20.5 s.
		Game.Then("touch note0", "wait 19.5");
		Assert.True(GameObject.Find("shadow(Clone)"));
		Game.Then("wait 1");
		Assert.False(GameObject.Find("shadow(Clone)"));

		Game.Then("touch note1", "wait 0.1");
		Assert.True(GameObject.Find("shadow(Clone)"));
		// Dying on Ground also clears a shadow that is still within its twenty seconds.
		Game.Then("touch Ground", "wait 1.1");
		Assert.False(GameObject.Find("shadow(Clone)"));
	}

	[Fact]
	public void FinishReplaysTheRecordedNotesInOrderOncePerTimeAtPlayTempo()
	{
		// Notes are touched at 0, 1 and 3 s, and finish is touched twice, yet only one replay
		// runs, at volume 0.5.
		Game.Level(1, "touch note0", "wait 1", "touch note3", "wait 2", "touch note5", "wait 0.1", "touch finish(Clone)", "touch finish(Clone)");
		// The first replayed sound comes within 0.1 s, the second by 0.6 s and the third by 1.6 s;
		// the next 2 s stay silent.
		Assert.Equal(new[] { "sound C4 pitch 1 volume 0.5" }, Sounds(Game.Then("wait 0.1")));
		Assert.Equal(new[] { "sound A4 pitch 0.891 volume 0.5" }, Sounds(Game.Then("wait 0.5")));
		Assert.Equal(new[] { "sound A4 pitch 1.498 volume 0.5" }, Sounds(Game.Then("wait 1")));
		Assert.Empty(Sounds(Game.Then("wait 2")));
		// Touching finish again restarts the replay from the first recorded note.
		Assert.Equal(new[] { "sound C4 pitch 1 volume 0.5" }, Sounds(Game.Then("touch finish(Clone)", "wait 0.1")));
	}
}
