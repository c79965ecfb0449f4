/*
 * After the player enters the finish trigger, plays the recorded notes back through Note.Replay,
 * stepping noteNum through Note.notes and Note.times together and spacing them by their stored
 * times scaled by Score's tempo and playTempo.
 */
using UnityEngine;

[System.Serializable]
public class Replay : MonoBehaviour {
	public ScoreMenu scoreGUI;
	private Score score;
	private bool trigger = false;
	private float nextNoteTime = 0;
	private int noteNum = 0;
	private float lastTime = 0;

	public void Awake () {
		scoreGUI = (ScoreMenu)FindObjectOfType(typeof(ScoreMenu));
		score = scoreGUI.score;
	}

	/// <summary>
	/// Reaching the finish ends the song and replays every note in order, from the first each time.
	/// </summary>
	public void OnTriggerEnter (object other) {
		Debug.Log("Triggered!");
		if (!(trigger)) {
			trigger = true;
			scoreGUI.EndOfSong();
			lastTime = (float)Note.times[0];
			nextNoteTime = 0;
			noteNum = 0;
		}
	}

	public void Update () {
		if ((trigger) && (Time.time > nextNoteTime)) {
			var note = (Note)(Note.notes[noteNum]);
			note.Replay();
			lastTime = (float)Note.times[noteNum];
			noteNum++;
			// Only the first of several entries sharing one time is replayed here; the rest are
			// stepped over.
			while ((noteNum < Note.times.length) && ((float)Note.times[noteNum] == lastTime)) {
				noteNum++;
			}
			if (noteNum < Note.times.length) {
				var noteTime = (float)Note.times[noteNum];
				var waitTime = noteTime - lastTime;
				// Example: times 1.0 then 1.5 at tempo 0.25 and playTempo 0.5 wait 0.5 × 0.25 /
				// 0.5 = 0.25 s.
				waitTime = waitTime * score.tempo;
				waitTime = waitTime / score.playTempo;
				nextNoteTime = Time.time + waitTime;
			} else {
				trigger = false;
			}
		}
	}

	public void Main () {
	}
}
