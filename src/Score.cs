/*
 * Builds a level from score text: each note entry becomes a Note platform placed by time along x
 * and by key along y, then gaps get trampolines, moving platforms, fast descents and traps, and
 * scenery, start and finish are added. During play NoteHit scores each landing by how close it is
 * to the expected time and moves nextNote and secondNote forward, which NoteHighlight reads, and
 * may spawn a Shadow chaser once successMeasure passes a difficulty threshold. Awake must run
 * before Generate, which needs the note holder and the frequency table.
 */
using UnityEngine;

[System.Serializable]
public class Score : MonoBehaviour {

	public string songName = string.Empty;
	private string scoreString = string.Empty;
	public TextAsset scoreFile = null;
	public Sound[] baseNotes = null;
	private float[] frequencyLookup = null;
	public int xstart = 0;
	public int zpos = 0;
	public int ymiddle = 0;
	public float secondWidth = 16.0f;
	public float tempo = 0.25f;
	public float playTempo = 0.5f;
	public float keyHeight = 0.5f;
	public GameObject notePrefab;
	public GameObject finishPrefab;
	public GameObject startPrefab;
	public GameObject shadowPrefab;
	public GameObject start;
	public UnityScript.Lang.Array notes = null;
	public Note nextNote = null;
	public float nextNoteTime = 0.0f;
	public Note secondNote = null;
	public float secondNoteTime = 0.0f;
	public Note lastNote = null;
	public Note lastSafeNote = null;
	public int points = 0;
	public int notesHit = 0;
	public float lastHitTime = 0;
	public int checkpointNote = 0;
	/// <summary>
	/// Zero means no limit; otherwise generation stops before index limitNotes.
	/// </summary>
	public int limitNotes = 0;
	public GameObject goodScore;
	public GameObject excellentScore;
	public GameObject okScore;
	public GameObject slowScore;
	public GameObject fastScore;
	public GameObject[] sceneryPrefabs;
	public UnityScript.Lang.Array scenery = null;
	private Replay finish = null;
	/// <summary>
	/// Safe notes allowed before a trap, indexed by difficulty - 1; Awake clamps difficulty to 1..3
	/// so the index stays in range.
	/// </summary>
	public int[] safeNotesPerTrap = new int[] { 8, 5, 3 };
	public int difficulty = 1;
	public GameObject ground;
	public GameObject player;
	private string debugStuff = string.Empty;
	private GameObject noteHolder;
	private GameObject sceneryHolder;
	private int goodCount = 0;
	public bool shadows = false;
	public float shadowRateMultiplier = 1.0f;
	/// <summary>
	/// Grows with each landing, more for on-time ones, and decides when NoteHit spawns a shadow; a
	/// death sets it to zero.
	/// </summary>
	private float successMeasure = 10.0f;

	public void Awake () {
		CalculateFrequencies();
		Note.ClearReplay();
		this.noteHolder = new GameObject();
		this.noteHolder.transform.parent = this.transform;
		this.noteHolder.name = "Notes";
		this.sceneryHolder = new GameObject();
		this.sceneryHolder.name = "Scenery";
		this.sceneryHolder.transform.parent = this.transform;
		if (difficulty < 1) { difficulty = 1; }
		if (difficulty > 3) { difficulty = 3; }
	}

	public void ResetScore () {
		// Destroys the objects built by the last Generate, so Generate must have run before this.
		Destroy(finish.gameObject);
		Destroy(start);
		lastNote = null;
		lastSafeNote = null;
		points = 0;
		notesHit = 0;
		lastHitTime = 0;
		successMeasure = 10.0f;
		for (var i = 0; i < notes.length; i++) {
			var note = (notes[i] as Note);
			Destroy(note.gameObject);
		}
		for (var j = 0; j < scenery.length; j++) {
			Destroy((Object)(scenery[j]));
		}
		notes = new UnityScript.Lang.Array();
		Note.ClearReplay();
	}

	public void Generate () {
		// Parsing runs under the en-US culture so decimal points in times and lengths read the
		// same on any machine.
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
		if (scoreFile != null) {
			scoreString = scoreFile.text;
		}

		// Field 1 of the colon-split text is the format version and field 2 the comma-separated
		// notes, each written as time|length|key.
		var data = scoreString.Split(':');
		var scoreVersion = data[1];
		notes = new UnityScript.Lang.Array();
		if (UnityScript.Lang.UnityBuiltins.parseInt(scoreVersion) == 1) {
			var version = data[2];
			version.Replace(", ", ",");
			var notesData = data[2].Split(',');
			Note prevMainNote = null;
			var checkpointX = 0.0f;
			// Generation starts at checkpointNote, whose time becomes zero and shifts all later
			// times: checkpoint time 12 puts a note at 14 on time 2.
			for (var i = checkpointNote; i < notesData.Length; i++) {
				if ((limitNotes > 0) && (i >= limitNotes)) {
					break;
				}
				var noteData = notesData[i].Split('|');
				var noteTime = UnityScript.Lang.UnityBuiltins.parseFloat(noteData[0]);
				var noteLength = UnityScript.Lang.UnityBuiltins.parseFloat(noteData[1]);
				var nKey = UnityScript.Lang.UnityBuiltins.parseInt(noteData[2]);
				if ((i == checkpointNote)) {
					checkpointX = noteTime;
					noteTime = 0;
				} else {
					noteTime -= checkpointX;
				}
				// A key of -1 keeps its time in the sequence but creates no platform.
				if (nKey == -1) {
					continue;
				}
				// x adds a quarter of the note's width: with secondWidth 16, a note at time 2 of
				// length 0.5 sits at xstart + 32 + 2.
				var position = new Vector3(xstart + secondWidth * noteTime + (secondWidth * noteLength) / 4, nKey * keyHeight, zpos);
				var newNote = (GameObject)Object.Instantiate(notePrefab, position, Quaternion.identity);
				newNote.name = ("note" + i);
				newNote.transform.parent = this.noteHolder.transform;
				var noteScript = (Note)(newNote.GetComponent(typeof(Note)));
				noteScript.score = this;
				noteScript.key = nKey;
				noteScript.duration = noteLength;
				noteScript.timePoint = noteTime;
				noteScript.index = i;
				// A note with the same time as the note created just before it becomes that note's
				// chord child.
				if ((prevMainNote != null) && (noteScript.timePoint == prevMainNote.timePoint)) {
					noteScript.SetParentNote(prevMainNote);
				}
				prevMainNote = noteScript;
				SetTargetSample(noteScript, nKey);
				notes.Push(noteScript);
			}
			FillGaps();
			RenderNotes();
			GenerateScenery();
			AddStart();
			AddFinish();
			player.transform.position = start.transform.position + new Vector3(0, 2, 0);
		}
		Note firstNote = (Note)(notes[0]);
		this.nextNote = firstNote.HighestNote();
	}

	public void AddFinish () {
		Note finalNote = (Note)(notes[notes.length - 1]);
		Note finishNote = finalNote.HighestNote();
		var finishPos = finishNote.transform.position + new Vector3(5, 0, 0);
		var finished = (GameObject)Object.Instantiate(finishPrefab, finishPos, finishPrefab.transform.rotation);
		finish = (Replay)(finished.GetComponent(typeof(Replay)));
	}

	public void AddStart () {
		Note firstNote = (Note)(notes[0]);
		// The start platform sits at x = -3, at the first note's key height.
		var startPos = new Vector3(-3, firstNote.key * keyHeight, this.zpos);
		start = (GameObject)Object.Instantiate(startPrefab, startPos, startPrefab.transform.rotation);
	}

	public void NoteHit (Note note) {
		var mult = note.duration * 8;
		// Only a landing on the expected note or its chord is timed; within 0.125 / tempo seconds
		// (0.5 s at tempo 0.25) it counts as good, and a run of more than five good landings
		// scores excellent.
		if ((note == nextNote) || (note.HighestNote() == nextNote)) {
			var diff = Time.time - nextNoteTime;
			var diffAbs = Mathf.Abs(diff);
			GameObject popup = null;
			var scale = (0.5f + note.duration);
			if (diffAbs < 0.125f / tempo) {
				goodCount++;
				if (goodCount > 5) {
					popup = (GameObject)Object.Instantiate(excellentScore, note.transform.position, excellentScore.transform.rotation);
					popup.transform.localScale = new Vector3(scale, scale, scale);
					points += 500;
					successMeasure += 4.0f * mult;
				} else {
					popup = (GameObject)Object.Instantiate(goodScore, note.transform.position, excellentScore.transform.rotation);
					popup.transform.localScale = new Vector3(scale, scale, scale);
					points += 250;
					successMeasure += 2.0f * mult;
				}
			} else {
				goodCount = 0;
				points += 50;
				successMeasure += 1.0f * mult;
			}
		} else {
			goodCount = 0;
			points += 50;
			successMeasure += 1.0f * mult;
		}
		if ((note.safe)) {
			lastSafeNote = note;
		}
		lastNote = note;
		lastHitTime = Time.time;
		var i = 0;
		// Notes are in time order from Generate, so the first later note gives nextNote, and the
		// scan continues from there to find secondNote.
		while (i < notes.length) {
			Note candidate = (Note)(notes[i]);
			if (candidate.timePoint > note.timePoint) {
				this.nextNote = candidate.HighestNote();
				break;
			}
			i++;
		}
		while (i < notes.length) {
			Note candidate = (Note)(notes[i]);
			if (candidate.timePoint > this.nextNote.timePoint) {
				this.secondNote = candidate.HighestNote();
				break;
			}
			i++;
		}
		// Converts timePoint gaps to seconds by dividing by tempo: a gap of 0.5 at tempo 0.25
		// expects the next landing 2 s from now.
		this.nextNoteTime = Time.time + (this.nextNote.timePoint - note.timePoint) / tempo;
		this.secondNoteTime = Time.time + (secondNote.timePoint - note.timePoint) / tempo;
		// Example: multiplier 1 and difficulty 2 give 1 × (60 - 10) = 50.
		var threshold = this.shadowRateMultiplier * (60 - (this.difficulty * 5));
		if ((shadows) && (successMeasure > threshold)) {
			var totalLeft = this.notes.length - i;
			// In the last twentieth of the notes successMeasure drops by only 8 to 14 instead of
			// being quartered, so it stays nearer the threshold and shadows return sooner.
			if (totalLeft < (this.notes.length / 20)) {
				this.successMeasure -= Random.value * 6 + 8;
			} else {
				this.successMeasure *= 0.25f;
			}
			// Each shadow spawns 20 units ahead in x of the note just hit and moves at twice the
			// difficulty.
			var newShadow = (GameObject)Object.Instantiate(shadowPrefab, note.transform.position + new Vector3(20, 0, 0), shadowPrefab.transform.rotation);
			newShadow.transform.parent = this.transform;
			var shadowAI = (Shadow)(newShadow.GetComponent(typeof(Shadow)));
			shadowAI.player = player;
			shadowAI.moveSpeed = difficulty * 2.0f;
			var scaleShadow = keyHeight * 2;
			if (scaleShadow < 0.5f) {
				scaleShadow = 0.5f;
			}
			shadowAI.transform.localScale = new Vector3(scaleShadow, scaleShadow, scaleShadow);
		}
	}

	public void PlayerDied () {
		successMeasure = 0.0f;
		// A death removes every Shadow under this object along with the reset measure.
		foreach (Component shadow in this.GetComponentsInChildren(typeof(Shadow))) {
			Destroy(shadow.gameObject);
		}
	}

	public void GenerateScenery () {
		Note finalNote = (Note)(notes[notes.length - 1]);
		this.scenery = new UnityScript.Lang.Array();
		Note note = (Note)(notes[0]);
		var lowestHeight = note.transform.position.y;
		var i = 0;
		while (i < notes.length) {
			note = (Note)(notes[i]);
			// Finds the lowest note height, so scenery and ground sit under every platform.
			if (note.transform.position.y < lowestHeight) {
				lowestHeight = note.transform.position.y;
			}
			i += 1;
		}
		var x = 0.0f;
		// One random scenery piece every quarter of secondWidth in x up to the final note, e.g.
		// every 4 units when secondWidth is 16.
		while (x < finalNote.timePoint * secondWidth) {
			var offZ = 2 + Random.value * 15;
			var offY = Random.value * 3;
			var pos = new Vector3(Random.value * 2 + x, lowestHeight + offY, zpos + offZ);
			var prefab = sceneryPrefabs[Random.Range(0, sceneryPrefabs.Length)];
			var sceneryObj = (GameObject)(Object.Instantiate(prefab, pos, prefab.transform.rotation));
			this.scenery.Push(sceneryObj);
			sceneryObj.transform.parent = this.sceneryHolder.transform;
			x += 0.25f * secondWidth;
		}
		var groundPos = ground.transform.position;
		// The ground is set 10 below the lowest note.
		groundPos.y = lowestHeight - 10;
		ground.transform.position = groundPos;
	}

	public void RenderNotes () {
		for (var i = 0; i < notes.length; i++) {
			Note note = (Note)(notes[i]);
			note.LoadModel();
		}
	}

	public void FillGaps () {
		var numSafe = 0;
		// Walks consecutive distinct top notes, skipping chord members that share one, and adds
		// movement aids between each pair.
		var prev = ((Note)(notes[0])).HighestNote();
		var i = 1;
		while (i < notes.length) {
			var curr = ((Note)(notes[i])).HighestNote();
			if (curr == prev) {
				i++;
				continue;
			}
			var posDiff = curr.transform.position - prev.transform.position;
			var trampNote = false;
			// A rise over 3.5 gets a trampoline of power sqrt(rise / 1.8): a rise of 7.2 gives 2,
			// and Trampoline then launches at 2 × jumpVelocity × 1.3.
			if (posDiff.y > 3.5f) {
				prev.SetTrampoline(Mathf.Sqrt(posDiff.y / 1.8f));
				trampNote = true;
			} else {
				// A drop steeper than slope -3 and deeper than 5 makes the next note pull the
				// player down fast from just below the previous note.
				if ((posDiff.y / posDiff.x < -3) && (posDiff.y < -5)) {
					var fastEnd = prev.transform.position + new Vector3(0, -1, 0);
					fastEnd.x = curr.transform.position.x;
					curr.SetFastDescent(fastEnd);
				}
			}
			var eighthWidth = secondWidth / 8;
			// Gaps wider than five eighths of secondWidth, 10 units at 16, get a stronger
			// trampoline or a moving platform whose travel is the gap minus the next note's width.
			if (posDiff.x > eighthWidth * 5) {
				if ((trampNote)) {
					prev.SetTrampoline(Mathf.Sqrt(posDiff.x / 4.0f + posDiff.y / 1.8f));
				} else {
					prev.SetPlatform(new Vector3(posDiff.x - secondWidth * (float)(curr.duration), 0, 0));
				}
			}
			// A short safe note followed by a rise over 0.5 gets a trampoline, unless a chord note
			// of the next one is less than 1 above it.
			if ((prev.duration < 0.125f) && (prev.safe) && (posDiff.y > 0.5f)) {
				var found = false;
				if (curr.childNotes != null) {
					for (var j = 0; j < curr.childNotes.length; j++) {
						var childNote = (Note)(curr.childNotes[j]);
						var childPos = childNote.transform.position - prev.transform.position;
						if (childPos.y < 1.0f) {
							found = true;
							break;
						}
					}
				}
				if (found == false) {
					prev.SetTrampoline(Mathf.Sqrt(posDiff.x / 4.0f + posDiff.y / 1.8f));
				}
			}
			// Safe notes of at least an eighth count toward a trap: on difficulty 1 the ninth is
			// trapped and the count restarts.
			if ((prev.safe) && (prev.duration >= 0.125f)) {
				numSafe++;
				if (numSafe > safeNotesPerTrap[difficulty - 1]) {
					prev.SetTrap(true);
					numSafe = 0;
				}
			}
			prev = curr;
			i++;
		}
	}

	public void CalculateFrequencies () {
		// Equal-tempered pitches for keys 0 to 107, with key 69 at 440 Hz and each step a factor
		// of 2^(1/12), so key 81 is 880 Hz.
		frequencyLookup = new float[107 + 1];
		var conv = 1.05946309436f;
		frequencyLookup[69] = 440;
		var i = 0;
		for (i = 70; i <= 107; i++) {
			frequencyLookup[i] = frequencyLookup[i - 1] * conv;
		}
		for (i = 68; i >= 0; i--) {
			frequencyLookup[i] = frequencyLookup[i + 1] / conv;
		}
	}

	public void SetTargetSample (Note note, int nKey) {
		var targetFreq = frequencyLookup[nKey];
		if (targetFreq == 0) {
			return;
		}
		var pitch = 1.0f;
		Sound sample = null;
		var loss = -1.0f;
		// Picks the base sample nearest in ratio, so a factor up or down counts the same, and sets
		// pitch to that ratio: target 440 against samples of 220 and 523 picks 523 (shift about
		// 1.19) with pitch about 0.84.
		for (var i = 0; i < baseNotes.Length; i++) {
			if ((baseNotes[i].frequency != 0)) {
				var ratio = targetFreq / baseNotes[i].frequency;
				var shift = ratio;
				if (ratio < 1) { shift = 1 / ratio; }
				if (loss < 0 || shift < loss) {
					sample = baseNotes[i];
					pitch = ratio;
					loss = shift;
				}
			}
		}
		AudioSource noteSource = (AudioSource)(note.GetComponent(typeof(AudioSource)));
		noteSource.clip = sample.clip;
		noteSource.pitch = pitch;
	}

	public void OnGUI () {
		GUI.Label(new Rect(0, 0, 400, 400), debugStuff);
	}

	public void Main () {
	}
}
