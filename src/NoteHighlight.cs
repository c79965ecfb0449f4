/*
 * Moves a highlight sphere onto the note the player should land on next, or with secondNote set
 * onto the note after it, and sizes and colours it by how close the current time is to that note's
 * expected time. Each FixedUpdate reads the target note and its time from the shared Score, stores
 * the signed difference, and UpdateColour turns it into a scale and colour. Start must run first,
 * because it saves the sphere's original colours that UpdateColour falls back to.
 */
using UnityEngine;

[System.Serializable]
public class NoteHighlight : MonoBehaviour {
	public Score score;
	private float timeDiff;
	private object currentNote;
	public bool secondNote = false;
	public GameObject sphere;
	private Color defaultColour;
	public Color highlightColour;
	private Color defaultSpecColour;
	public Color highlightSpecColour;

	public void Start () {
		defaultColour = sphere.renderer.material.color;
		defaultSpecColour = sphere.renderer.material.GetColor("_SpecColor");
	}

	public void FixedUpdate () {
		if (secondNote) {
			if (score.secondNote != null) {
				if (score.secondNote != currentNote) {
					currentNote = score.secondNote;
				}
				// When the following note is the same note as the next one, this highlight only
				// fades to alpha 0, so it doesn't sit on top of the main highlight.
				if (score.secondNote == score.nextNote) {
					Color tempColour = sphere.renderer.material.color;
					tempColour.a = 0.0f;
					sphere.renderer.material.color = tempColour;
				} else {
					transform.position = score.secondNote.transform.position;
					timeDiff = Time.time - score.secondNoteTime;
					UpdateColour();
				}
			}
		} else {
			if (score.nextNote != null) {
				if (score.nextNote != currentNote) {
					currentNote = score.nextNote;
				}
				transform.position = score.nextNote.transform.position;
				timeDiff = Time.time - score.nextNoteTime;
				UpdateColour();
			}
		}
	}

	public void UpdateColour() {
		var diff = Mathf.Abs(timeDiff);
		// diff becomes tempo-scaled half-steps: at tempo 0.25, 1 second off gives 1 × 0.25 × 2 =
		// 0.5.
		diff = diff * score.tempo * 2;
		Color newColour = defaultColour;
		Color newSpecColour = defaultSpecColour;
		var targetScale = 1.0f;
		// Past diff 1.0 the scale is fixed at 1.25 - 0.375 = 0.875, the same as the last stepped
		// value.
		if (diff > 1.0f) {
			targetScale = 1.25f - (1.0f - 0.250f) / 2;
		} else if (diff >= 0.125f) {
			// Snaps down to a 0.125 step: diff 0.4 floors to 0.375, so scale is 1.25 - (0.375 -
			// 0.25) / 2 = 1.1875, shrinking toward 0.875 as diff grows.
			var diffFloor = Mathf.Floor(diff / 0.125f) * 0.125f;
			var diffTrunc = diffFloor - 0.250f;
			targetScale = 1.25f - diffTrunc / 2;
		} else {
			newColour = highlightColour;
			newSpecColour = highlightSpecColour;
			targetScale = 1.4f;
		}
		if (secondNote) {
			newColour.a = newColour.a * 0.5f;
		}
		sphere.renderer.material.color = newColour;
		sphere.renderer.material.SetColor("_SpecColor", newSpecColour);
		transform.localScale = new Vector3(targetScale, targetScale, targetScale);
	}

	public void Main () {
	}
}
