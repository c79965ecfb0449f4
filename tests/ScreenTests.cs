/*
 * Checks the on-screen GUI: the end-of-song result screen with its high-score saving and level
 * unlocking, the in-game HUD, the next-note markers and the animated scenery. Expected
 * FrameLoop.screen entries read as "kind text (style) at x,y", matching the style names the menu
 * test sets. The tests rely on level 1 being Meadow and level 2 being Pond. They also rely on the
 * score-, notes- and unlocked- PlayerPrefs keys the menu reads.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void FinishingTheSongShowsTheResultSavesTheHighScoreAndUnlocksTheNextLevel()
	{
		// Seven on-time notes at 250 each give the 1750 points and 7 of 7 notes shown.
		Game.Play("click Meadow", "wait 0.1", "ground 1", "touch note0", "wait 1", "touch note1", "wait 1", "touch note3", "wait 2",
			"touch note5", "wait 1", "touch note6", "wait 1", "touch note7", "wait 0.5", "touch finish(Clone)", "wait 0.1");
		Assert.Equal(new[] { "label Well done! (menu)", "label You hit 7 notes out of 7 (menu)", "label You scored: 1750 points!  (menu)",
			"label Well done! You got a new high score! (value)", "button Next Level (button)", "button Play this level again (replay)",
			"button Back to menu (replay)" }, FrameLoop.screen.Take(7));
		// A first clear stores the score and the note ratio and sets unlocked-1 for the next
		// level.
		Assert.Equal(1750, PlayerPrefs.GetInt("score-Meadow"));
		Assert.Equal("7/7", PlayerPrefs.GetString("notes-Meadow"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked-1"));
		// Next Level loads scene 2, whose song is Pond.
		Game.Then("click Next Level", "wait 0.1");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal("Pond", Game.Score.songName);
	}

	[Fact]
	public void ALowerScoreKeepsTheStoredHighScoreAndBackToMenuShowsIt()
	{
		Game.Level(1);
		// Set before finishing, so the 250-point run must not replace 5000 and must not show the
		// new-high-score label.
		PlayerPrefs.SetInt("score-Meadow", 5000);
		PlayerPrefs.SetString("notes-Meadow", "7/7");
		Game.Then("touch note0", "wait 0.1", "touch finish(Clone)", "wait 0.1");
		Assert.Contains("label You scored: 250 points!  (menu)", FrameLoop.screen);
		Assert.DoesNotContain("label Well done! You got a new high score! (value)", FrameLoop.screen);
		// Back to menu loads scene 0, which still shows the stored 5000 and lists Pond as a
		// button.
		Game.Then("click Back to menu", "wait 0.1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Contains("label 5000 (score)", FrameLoop.screen);
		Assert.Contains("button Pond (button)", FrameLoop.screen);
	}

	[Fact]
	public void HudShowsLivesNotesAndScoreWhilePlayingAndOopsWhileDead()
	{
		Game.Level(1, "touch note0", "wait 0.1");
		// The five life icons are spaced 20 px apart from x 60, and the HUD rows are spaced 30 px
		// apart from y 10.
		Assert.Equal(new[] { "label Lives: (menu) at 10,10", "texture life at 60,10", "texture life at 80,10", "texture life at 100,10",
			"texture life at 120,10", "texture life at 140,10", "label Notes Played: (menu) at 10,40", "label 1 of 7 (value) at 120,40",
			"label Score:  (menu) at 10,70", "label 250 (value) at 65,70" }, FrameLoop.screen.Take(10));
		Game.Then("touch Ground", "wait 0.1");
		// While the player is dead the HUD adds "Oops!" at 375,260.
		Assert.Contains("label Oops! (menu) at 375,260", FrameLoop.screen);
	}

	[Fact]
	public void MarkersFollowTheNextTwoNotesGrowAndLightUpNearTheirTime()
	{
		Game.Level(1, "touch note0", "wait 0.02");
		var next = Game.Get<NoteHighlight>("Next Marker");
		var second = Game.Get<NoteHighlight>("Second Marker");
		// 0.02 s after note0 the markers sit on note1 and note3. The nearer marker is larger
		// (1.1875 against 0.9375), and the second is white at half alpha.
		Assert.Equal(Game.Get<Note>("note1").transform.position, next.transform.position);
		Assert.Equal(Game.Get<Note>("note3").transform.position, second.transform.position);
		Assert.Equal(1.1875f, next.transform.localScale.x);
		Assert.Equal(0.9375f, second.transform.localScale.x);
		Assert.Equal(new Color(1, 1, 1, 0.5f), second.sphere.renderer.material.color);
		Assert.Contains("texture offscreen-right at 780,540", FrameLoop.screen);

		Game.Then("wait 0.9");
		// About 0.92 s in, near note1's time, the next marker has grown to 1.4, with colour (1,
		// 0.8, 0) and a white specular colour.
		Assert.Equal(1.4f, next.transform.localScale.x);
		Assert.Equal(new Color(1, 0.8f, 0), next.sphere.renderer.material.color);
		Assert.Equal(new Color(1, 1, 1), next.sphere.renderer.material.GetColor("_SpecColor"));

		Game.Then("touch note5", "touch note6", "wait 0.02");
		// After two more notes are hit, the second marker's alpha drops to 0.
		Assert.Equal(0, second.sphere.renderer.material.color.a);
	}

	[Fact]
	public void SceneryMovesBeesFlapPopupsRiseWaterScrollsAndFastDescentDropsThePlayer()
	{
		Game.Level(1, "touch note0");
		var bee = (BeeAnim)UnityEngine.Object.FindObjectOfType(typeof(BeeAnim));
		var wing = bee.wings[0];
		Assert.Same(bee.transform, wing.parent);
		var before = wing.position;
		// The wings must change position but keep the same distance from the bee's center, so the
		// flap moves them around it.
		var radius = (wing.position - bee.center.position).magnitude;
		var popup = GameObject.Find("good(Clone)").transform;
		var height = popup.position.y;
		var water = Game.Get<Renderer>("Ground").material;

		Game.Then("wait 1");
		Assert.NotEqual(before, wing.position);
		Assert.Equal(radius, (wing.position - bee.center.position).magnitude, 4);
		// The popup rises 5 units in one second and is gone 15 s after the touch.
		Assert.Equal(height + 5, popup.position.y, 1);
		var offset = water.GetTextureOffset("_MainTex");
		Assert.NotEqual(0, offset.x);
		// The water texture scrolls with its y offset twice its x offset, and the bump map offset
		// matches it.
		Assert.Equal(2 * offset.x, offset.y, 5);
		Assert.Equal(offset, water.GetTextureOffset("_BumpMap"));
		Game.Then("wait 14");
		Assert.False(GameObject.Find("good(Clone)"));

		Game.Level(2, "touch fastDescent(Clone)");
		var arrow = ((FastDescent)UnityEngine.Object.FindObjectOfType(typeof(FastDescent))).arrowRenderer;
		// Touching the fast-descent item sets yvel to -30 and dims its arrow to alpha 0.4; after
		// 4.1 s the arrow is back at alpha 1.
		Assert.Equal(-30, Game.Player.yvel);
		Assert.Equal(0.4f, arrow.material.color.a);
		Game.Then("wait 4.1");
		Assert.Equal(1, arrow.material.color.a);
	}
}
