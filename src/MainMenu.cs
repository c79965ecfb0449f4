/*
 * Draws the level select as a centred grid of two buttons per row under a title image. Each level
 * is locked unless it is the first or PlayerPrefs marks it unlocked; unlocked levels load a scene
 * and show their saved score and notes when the score is nonzero, and standalone players get a
 * Quit button.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MainMenu : MonoBehaviour
{
	public string[] levels;
	public GUIStyle titleStyle;
	public GUIStyle scoreStyle;
	public Texture2D titleTex;
	public GUIStyle buttonStyle;
	public GUIStyle lockedStyle;
	public void OnGUI()
	{
		GUILayout.BeginHorizontal();
		
		GUILayout.Space(Screen.width / 2 - 230);
		
		GUILayout.BeginVertical(GUILayout.Width(400));
		
		GUI.Label(new Rect(Screen.width / 2 - 155, 10, 400, 300), titleTex);
		
		// The title is placed with an absolute rect outside the layout, so this space keeps the
		// buttons from overlapping it.
		GUILayout.Space(150);
		
		GUILayout.BeginHorizontal();
		for (int i = 0; i < levels.Length; i += 1)
		{
			string level = levels[i];
			
			GUILayout.BeginVertical(GUILayout.Width(200));
			if (i > 0 && PlayerPrefs.GetInt("unlocked-" + i) != 1) // always unlock the first level
			{
				GUILayout.Button(levels[i], lockedStyle, GUILayout.Height(75)); //hide the level we're gonna unlock
				GUILayout.Space(50);
			}
			else //if we're not at the locked level, display the buttons normally
			{
				if (GUILayout.Button(levels[i], buttonStyle, GUILayout.Height(75)))
				{
					// Loads build index i + 1, one past the list position.
					Application.LoadLevel(i + 1);
				}
				
				int score = PlayerPrefs.GetInt("score-" + level);
				
				
				// A zero score counts as never played, and the same 50 space as a locked level
				// keeps the rows aligned.
				if (score != 0)
				{
					GUILayout.BeginHorizontal();
					GUILayout.Space(30);
					GUILayout.Label("Score: ", titleStyle);
					GUILayout.Label(string.Empty + score, scoreStyle);
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal();
					GUILayout.Space(30);
					GUILayout.Label("Notes: ", titleStyle);
					GUILayout.Label(PlayerPrefs.GetString("notes-" + level), scoreStyle);
					GUILayout.EndHorizontal();
				}
				else GUILayout.Space(50);
			}	
			
			GUILayout.EndVertical();
			
			// After each odd index the row closes; when one level remains, as at i 3 of 5 levels,
			// a 100 space centres it.
			if (i % 2 == 1)
			{
			GUILayout.EndHorizontal();
			GUILayout.Space(30);
			GUILayout.BeginHorizontal();
			if (i == levels.Length - 2) GUILayout.Space(100);
			}
			else GUILayout.Space(30);
		}
		// Closes the last row, which the loop always leaves open.
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		
		GUILayout.EndHorizontal();
		if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXDashboardPlayer)
		{
			if(GUI.Button(new Rect(0, 0, 50, 50), "Quit"))	 Application.Quit();
		}
	}
	
	
	public void Main()
	{
	}
}
