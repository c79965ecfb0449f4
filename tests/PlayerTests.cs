/*
 * Exercises player walking, jumping, ceilings, trampolines, falling and water deaths, lives and
 * game over through scripted Game steps. After each batch of steps it reads player fields such as
 * yvel, lives, isDead and the boost particles.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void PlayerWalksAndJumpsWhileHeldThenFallsFasterWhenReleased()
	{
		Game.Level(1, "key Horizontal 1", "wait 1", "key Horizontal 0");
		var player = Game.Player;
		// Holding Horizontal for one second moves the player 4 units from the -3 start.
		Assert.Equal(-3 + 4, player.transform.position.x, 1);

		var y = player.transform.position.y;
		Game.Then("key Jump 1", "wait 0.02", "ground 0", "wait 0.5");
		// While Jump is held, yvel stays at 8 for the first 0.02 + 0.5 = 0.52 s, so the height
		// gained is about 8 × 0.52 ≈ 4.16; the boost emits upward at 6.
		Assert.Equal(8, player.yvel);
		Assert.Equal(8 * 0.52f, player.transform.position.y - y, 1);
		Assert.True(player.boost.emit);
		Assert.Equal(6, player.boost.localVelocity.y);

		Game.Then("wait 0.2");
		var held = player.yvel;
		// Over the next 0.2 s yvel may drop by at most 9.81 × 0.2 = 1.962, so it must end between
		// 6.038 and 7.9.
		Assert.InRange(held, 8 - 9.81f * 0.2f, 7.9f);
		Game.Then("key Jump 0", "wait 0.1");
		// Releasing Jump triples the drop rate: over 0.1 s yvel falls by 9.81 × 3 × 0.1 = 2.943,
		// and the boost stops.
		Assert.Equal(held - 9.81f * 3 * 0.1f, player.yvel, 2);
		Assert.False(player.boost.emit);
	}

	[Fact]
	public void CeilingStopsTheRiseAndATrampolineLaunches()
	{
		Game.Level(1, "key Jump 1", "wait 0.1");
		var player = Game.Player;
		((CharacterController)player.GetComponent(typeof(CharacterController))).collisionFlags = CollisionFlags.Above;
		// With the controller reporting a hit above, one more frame must zero yvel.
		Game.Then("wait 0.02");
		Assert.Equal(0, player.yvel);

		Game.Then("touch note3");
		// The trampoline launch speed is sqrt(4.5 / 1.8) × 8 × 1.3 ≈ 1.581 × 10.4 ≈ 16.44.
		Assert.Equal(Mathf.Sqrt(4.5f / 1.8f) * 8 * 1.3f, player.yvel, 3);
	}

	[Fact]
	public void FallingBelowTenCostsALifeAfterASecondAndRespawnsAboveTheStart()
	{
		Game.Level(1, "ground 0", "wait 2.5");
		var player = Game.Player;
		// After 2.5 s without ground the player is dead but still has 5 lives; within one more
		// second a life is taken and the player respawns at (-3, 32, 0).
		Assert.True(player.isDead);
		Assert.Equal(5, player.lives);
		Game.Then("ground 1", "wait 1");
		Assert.False(player.isDead);
		Assert.Equal(4, player.lives);
		Assert.Equal(new Vector3(-3, 32, 0), player.transform.position);
	}

	[Fact]
	public void WaterKillsWithASplashAndRespawnIsAboveTheLastSafeNotesTopNote()
	{
		var output = Game.Level(1, "touch note2", "wait 0.1", "touch Ground", "wait 1.1");
		Assert.Contains("sound splash", output);
		Assert.Equal(4, Game.Player.lives);
		// The player respawns 2 units above note3, not above note2, which was the last note
		// touched.
		Assert.Equal(Game.Get<Note>("note3").transform.position + new Vector3(0, 2, 0), Game.Player.transform.position);
	}

	[Fact]
	public void LosingTheLastLifeEndsTheSongAsGameOverAndRetryStartsAfresh()
	{
		Game.Level(1, "touch note0", "wait 0.1");
		for (int i = 0; i < 5; i++) Game.Then("touch Ground", "wait 1.1");
		Assert.Equal(0, Game.Player.lives);
		// A death with no lives left shows Game Over and no Next Level button; Retry song resets
		// the points, lives and the 7-note counter.
		Game.Then("touch Ground", "wait 0.1", "screen");
		Assert.Contains("label Game Over! (menu)", FrameLoop.screen);
		Assert.Contains("button Retry song (replay)", FrameLoop.screen);
		Assert.DoesNotContain("button Next Level (button)", FrameLoop.screen);

		Game.Then("wait 1", "click Retry song", "wait 1.1", "screen");
		Assert.Equal(0, Game.Score.points);
		Assert.Equal(5, Game.Player.lives);
		Assert.True(Game.Player.enabled);
		Assert.Contains("label 0 of 7 (value) at 120,40", FrameLoop.screen);
		Assert.Equal(7, Game.Score.notes.length);
	}
}
