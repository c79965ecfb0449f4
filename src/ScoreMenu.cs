/*
 * Runs one play of a song and its results screen with Unity's immediate-mode GUI. Start and
 * Regenerate call score.Generate and then set go, which turns on the in-game lives, notes and
 * points readout in OnGUI. When the player is dead with no lives left, OnGUI calls EndOfSong,
 * which sets end, disables the player and saves results to PlayerPrefs. Once end is set, OnGUI
 * draws the results menu instead. Its buttons load scenes or call RetrySong, which clears both
 * flags, resets player and score, and runs Regenerate again.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class ScoreMenu : MonoBehaviour {
	
	/// <summary>
	/// go lets the in-game readout draw and lets EndOfSong act; end is checked first in OnGUI, so
	/// it overrides go.
	/// </summary>
	bool go = false;
	bool end = false;
	
	public Score score; 
	
	public PlayerControl player;
	public string levelTitle;
	
	public bool newHighScore = false;
	
	public Texture2D lifeTex;
	
	public GUIStyle menuStyle;
	public GUIStyle valueStyle;
	public GUIStyle buttonStyle;
	public GUIStyle replayStyle;
	
	// Use this for initialization
	public void Start () {
		player.enabled = false;
		score.Generate();
		go = true;
		player.enabled = true;
	}
	
	public IEnumerator Regenerate() {
		score.Generate();
		// After a retry, the readout and player input return only after this one-second pause.
		yield return new WaitForSeconds(1);
		go = true;
		player.enabled = true;
		yield break;
	}
	
	public void RetrySong() {
		// Clearing go at once hides the readout and stops EndOfSong from running again until
		// Regenerate sets it back.
		go = false;
		end = false;
		newHighScore = false;
		
		player.ResetPlayer();
		player.transform.position = new Vector3(0, -200, 0);
		
		score.ResetScore();
		
		StartCoroutine(Regenerate());
	}
	
	public void OnGUI () {
		
		if(end){
			
			//Create grouping for all items, centerd in the screen
			GUILayout.BeginHorizontal();
			// Left padding of half the screen minus 150, then a 300-wide column, centres the menu;
			// on an 800-wide screen the column spans 250 to 550.
			GUILayout.Space(Screen.width/2-150);
            GUILayout.BeginVertical(GUILayout.Width(300));
			GUILayout.Space(100);
			
			if(player.isDead){
				GUILayout.Label("Game Over!", menuStyle);
			}else{
				GUILayout.Label("Well done!", menuStyle);
			}
			GUILayout.Label("You hit " + score.notesHit + " notes out of " + score.notes.length, menuStyle);
			
			//Write the score for this level
			GUILayout.Label("You scored: " + score.points + " points! ", menuStyle);
			
			if(newHighScore) GUILayout.Label("Well done! You got a new high score!", valueStyle);
			
			GUILayout.Space(50);
			
			if(player.isDead){
				if(GUILayout.Button("Retry song", replayStyle, GUILayout.Height(75))){
					RetrySong();
				}
			}else{
				
				//Button to move to the next level
				if(Application.levelCount > Application.loadedLevel + 1){
					if(GUILayout.Button("Next Level", buttonStyle, GUILayout.Height(75))){
						Application.LoadLevel(Application.loadedLevel+1);
					}
					
					GUILayout.Space(50);
				}
	
				//Button to replay the level if the player wants to beat their score
				if(GUILayout.Button("Play this level again", replayStyle, GUILayout.Height(75))){
					RetrySong();
				}
			
			}
			
			GUILayout.Space(50);
			
			//Button to go back to the main menu
			if(GUILayout.Button("Back to menu", replayStyle, GUILayout.Height(75))){
				Application.LoadLevel(0);
			}
			
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
		}else if(go){
			if(player.isDead && player.lives > 0) GUI.Label(new Rect((Screen.width/2) - 25, (Screen.height/2) - 40, 50, 20), "Oops!", menuStyle);
			
			// This fires every frame while the player is dead with no lives, but end is set on the
			// first call, so the else-if branch is not reached again.
			if(player.isDead && player.lives <= 0) EndOfSong();
			
			
			if(lifeTex != null){
				GUI.Label(new Rect(10, 10, 50, 20), "Lives:", menuStyle);
				
				for(int j = 0; j < player.lives; j++){
					GUI.Label(new Rect(60 + 20*j, 10, 20, 20), lifeTex);
				}
			}else{
				GUI.Label(new Rect(10, 10, 150, 20), "Lives: " + player.lives);
			}
			
			GUI.Label(new Rect(10, 40, 110, 20), "Notes Played:", menuStyle);
			GUI.Label(new Rect(120, 40, 200, 20), "" + score.notesHit + " of " + score.notes.length, valueStyle);
			
			GUI.Label(new Rect(10, 70, 50, 20), "Score: ", menuStyle);
			GUI.Label(new Rect(65, 70, 200, 20), "" + score.points, valueStyle);
			
		}
	}
	
	public void EndOfSong () {
		if(go){
			end = true;
		
			player.enabled = false;
			
			// GetInt gives 0 for a missing key, so the first positive score on a song counts as a
			// new high score.
			int highScore = PlayerPrefs.GetInt("score-" + score.songName);
			
			if(score.points > highScore){
				newHighScore = true;
				
				PlayerPrefs.SetInt("score-" + score.songName, score.points);
				
				PlayerPrefs.SetString("notes-" + score.songName, score.notesHit + "/" + score.notes.length);
			}
			
			//If the player completed the level, save this status
			if(!player.isDead){
				// The unlock flag is keyed by the scene index, not the song name.
				PlayerPrefs.SetInt("unlocked-" + Application.loadedLevel, 1);
			}
		}
	}
}
