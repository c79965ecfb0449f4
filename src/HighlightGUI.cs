/*
 * Draws an edge arrow toward this object while it is off screen. LateUpdate raises the flag each
 * frame, and OnWillRenderObject, which runs only when a camera renders the object, lowers it
 * before OnGUI, so the arrow shows only in frames where it goes unseen.
 */
using System;
using UnityEngine;

[Serializable]
public class HighlightGUI : MonoBehaviour
{
	public NoteHighlight highlight;
	private bool showOffscreen = false;
	
	public void OnWillRenderObject()
	{
		showOffscreen = false;
	}
	public Texture2D[] offscreenTexture;
	public void OnGUI()
	{
		if (showOffscreen)
		{
			int yh = Screen.height / 2;
			int xh = Screen.width / 2;
			Vector3 dir = transform.position - Camera.main.transform.position;
			int d = 0;
			Vector3 offset = new Vector3(0, 0);
			
			if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
			{
				dir *= 1 / Mathf.Abs(dir.x);
				if (dir.x > 0)
				{
					d = 1;
					offset.x = offscreenTexture[d].width * -1;
				}
			}
			else
			{
				dir *= 1 / Mathf.Abs(dir.y);
				d = 2;
				if (dir.y < 0)
				{
					d = 3;
					offset.y = offscreenTexture[d].height * -1;
				}
			}
			
			// Example on an 800x600 screen: dir (1, 0.5) maps to (800, 150), and the chosen
			// texture is pulled back by its width.
			dir = Vector3.Scale(dir, new Vector3(xh, yh * -1, 0));
			dir += new Vector3(xh, yh, 0);
			
			GUI.DrawTexture(new Rect(dir.x + offset.x, dir.y + offset.y, 20, 20), offscreenTexture[d]);
		}
	}
	
	public void LateUpdate()
	{
		showOffscreen = true;
	}
	
	public void Main()
	{
	}
}
