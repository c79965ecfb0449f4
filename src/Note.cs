/*
 * A playable note that picks its model, plays and scores when the player lands, and can act as a
 * trampoline, a moving platform or a timed trap. Notes in a chord share one root, the note with no
 * parentNote, which holds the others in childNotes; the root alone drives the platform and carries
 * its children, and a landing on any member plays the whole chord from the root.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Note : MonoBehaviour
{
	/// <summary>
	/// Parallel replay log: entry k of times is when entry k of notes was hit; Record appends to
	/// both and ClearReplay empties them.
	/// </summary>
	public static Array notes;
	public static Array times;
	public int key = 0;
	public float duration = 0f;
	public float timePoint = 0f;
	public Vector3 platformVec = Vector3.zero;
	public int platformDir = 1;
	public PlayerControl playerContact;
	public bool platformMoving = false;
	private Vector3 startPosition;
	public ModelSet modelSet;
	public bool safe = true;
	public float trampoline = 0f;
	private AudioSource sound;
	public Score score;
	public int index = 0;
	public bool isTrap = false;
	public float trapDelay = 0.75f;
	public float trapResetDelay = 0.5f;
	/// <summary>
	/// Trap timers use negative values as idle: trapTimer holds the time the trap fires after a
	/// landing, and trapResetTimer the time it reopens after firing.
	/// </summary>
	private float trapTimer = -1f;
	private float trapResetTimer = -2f;
	public Transform bling;
	public GameObject fastDescent;
	private bool played = false;
	public float nextHit = 0f;
	public void Start()
	{
		sound = (AudioSource)GetComponent(typeof(AudioSource));
		startPosition = transform.position;
	}
	
	public void LoadModel()
	{
		GameObject noteObject = null;
		// Durations outside the listed values and at or below 0.75 keep class 0, for example
		// 0.0625.
		int l = 0;
		
		// get note length class
		if (duration == 0.125f || duration == 0.1875f) l = 1; //quavers & dotted quavers
		else if (duration == 0.25f || duration == 0.375f) l = 2; //crotchets & dotted crotchets
		else if (duration == 0.5f || duration == 0.75f) l = 3; //minims & dotted minims
		else if (duration > 0.75f) l = 4; //semibreves and longer
		
		Note highest = this.HighestNote();
		
		GameObject prefab = null;
		// A note that is not the chord's highest member gets a chord model; the highest note, or a
		// lone one, uses single-note models with trampoline first, then platform, then trap.
		if (highest != this)
		{
			if (isTrap)
			{
				prefab = modelSet.trapChordPrefab[l];
			}
			else if (highest.trampoline > 0)
			//if it's a chord, set it to a chord model instead
			{
				prefab = modelSet.trampolineChordPrefab[l];
			}
			else //normal chords
			{
				prefab = modelSet.chordPrefab[l];
			}
		}
		else
		//if it's not a chord
		{
			if (trampoline > 0) 	// trampoline
			{
				prefab = modelSet.trampolinePrefab[l];
			}
			else if (platformVec.magnitude > 0) // platform
			{
				prefab = modelSet.platformPrefab[l];
			}
			else if (isTrap)
			{
				prefab = modelSet.trapPrefab[l];
			}
			else 		// default
			{
				 prefab = modelSet.standardPrefab[l];
			}
		}
		
		if(prefab)
		{
			noteObject = (GameObject)UnityEngine.Object.Instantiate(prefab, transform.position, prefab.transform.rotation);
			
			noteObject.transform.parent = transform;
			model = noteObject.transform;
		}
	}
	
	
	public Transform model;
	
	public void Update()
	{
		// Only a chord root with a platform vector moves; it heads to startPosition + platformVec
		// while platformDir is positive and back to startPosition otherwise.
		if (parentNote == null && platformVec != Vector3.zero)
		{
			Vector3 target;
			if (platformDir > 0) target = startPosition + platformVec;
			else target = startPosition;
			
			Vector3 dif = target - transform.position;
			// Reverses once the note passes its target on either axis; arriving back at the start
			// stops it unless the player is still on it.
			if (platformMoving)
			if (dif.x * platformDir * platformVec.x < 0 || dif.y * platformDir * platformVec.y < 0)
			{
				platformDir *= -1;
				if (platformDir == 1 && this.playerContact == null) platformMoving = false;
			}
			if (platformMoving)
			{
				// Speed is secondWidth / 4 units per second: with secondWidth 8 and platformVec
				// (0, 4, 0), the note rises 2 units per second, taking 2 s out and 2 s back.
				Vector3 mov = Time.deltaTime * platformDir * platformVec.normalized * score.secondWidth / 4;
				this.PlatformMove(mov);
				if (childNotes != null)
				{
					for (int i = 0; i < childNotes.length; i += 1)
					{
						Note q = childNotes[i] as Note;
						q.PlatformMove(mov);
					}
				}
			}
		}
		if (isTrap)
		{
			if (trapTimer > 0 && Time.time > trapTimer)
			{
				this.TriggerTrap();
			}
			else if (trapResetTimer > 0 && Time.time > trapResetTimer)
			{
				this.ResetTrap();	
			}
		}
	}
		
	
	public void PlatformMove(Vector3 mov)
	{		
		transform.position = transform.position + mov;
		if (playerContact != null) playerContact.PlatformMove(mov);
	}
	
	/// <summary>
	/// Children are flagged too, so a landing on one of them does not restart the platform.
	/// </summary>
	public void PlatformTriggered()
	{
		platformMoving = true;
		if (childNotes != null)
		{
			for (int i = 0; i < childNotes.length; i += 1)
			{
				Note q = childNotes[i] as Note;
				q.platformMoving = true;
			}
		}
	}
	
	public Note parentNote;
	
	public Array childNotes;
	
	public void OnTriggerExit(Collider other)
	{		
		Component c = other.GetComponent(typeof(PlayerControl));
		if (c != null)
		{
			playerContact = null;
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		PlayerControl p = other.GetComponent(typeof(PlayerControl)) as PlayerControl;
		if (p != null)
		{
			BroadcastMessage("Landed", SendMessageOptions.DontRequireReceiver);
			// Scores only on the first landing; a later landing replays the chord only after the
			// 3-second cooldown.
			if (!played || Time.time > nextHit)
			{
				nextHit = Time.time + 3.0f;
				if (!played) score.NoteHit(this);
				if (parentNote != null) parentNote.StartCoroutine_Auto(parentNote.TriggerChord());
				else StartCoroutine_Auto(TriggerChord());
			}
			
			playerContact = p;
			
			if (!platformMoving) 
			{
				if (parentNote) parentNote.PlatformTriggered();
				else PlatformTriggered();
			}
			
			if (trampoline > 0) p.Trampoline(trampoline); //if trampoline
			
			if (isTrap)
			{
				// An idle trap arms to fire trapDelay later, and a landing while it is snapped,
				// before the reset, kills at once: with the defaults, landing at 10 fires at
				// 10.75, and landing again at 11 dies immediately.
				if (trapTimer < 0 && trapResetTimer < 0) trapTimer = Time.time + trapDelay;
				else if (trapResetTimer > Time.time) TrapFire();
			}
		}
	}
	
	public void SetTrampoline(float t)
	{
		trampoline = t;
		safe = false;
	}
	
	public void SetPlatform(Vector3 vec)
	{
		if (parentNote) parentNote.SetPlatform(vec);
		else
		{
			// Vectors add up: two calls with (0, 2, 0) give (0, 4, 0) on the root.
			platformVec += vec;
			safe = false;
			if (childNotes != null)
			{
				for (int i = 0; i < childNotes.length; i += 1)
				{
					Note q = childNotes[i] as Note;
					q.safe = false;
				}
			}
		}
	}
	
	public void SetTrap(bool val)
	{
		// Going through the parent sets the root and all its children, this note included, so the
		// whole chord shares the trap flag.
		if (parentNote) parentNote.SetTrap(val);
		if (childNotes != null)
		{
			for (int i = 0; i < childNotes.length; i += 1)
			{
				Note q = childNotes[i] as Note;
				q.isTrap = val;
				q.safe = !val;
			}
		}
		isTrap = val;
		safe = !val;
	}
	
	public void Record()
	{
		if (times == null) times = new Array();
		if (notes == null) notes = new Array();
		
		times.Push(Time.time);
		notes.Push(this);
	}
	
	public static void ClearReplay()
	{
		times = new Array();
		notes = new Array();
	}
	public void Hit()
	{
		if (!played) 
		{
			played = true;
			score.notesHit += 1;
		}
		Play(1f);
		UnityEngine.Object.Instantiate(bling, transform.position, transform.rotation);
	}
	
	public void ReplayNote()
	{
		// Plays on a throwaway object at the camera, destroyed after clip length divided by pitch:
		// a 2 s clip at pitch 2 lasts 1 s.
		GameObject replayNote = new GameObject("Replay " + gameObject.name);
		replayNote.transform.position = Camera.main.transform.position;
		AudioSource s = replayNote.AddComponent(typeof(AudioSource)) as AudioSource;
		s.clip = sound.clip;
		s.pitch = sound.pitch;
		s.volume = 0.5f;
		s.Play();
		UnityEngine.Object.Destroy(replayNote, s.clip.length / s.pitch);
	}
	
	public void Replay()
	{
		ReplayNote();
	}
	
	public void Play(float vol)
	{
		sound.volume = vol;
		sound.Play();
	}
	
	public IEnumerator TriggerChord()
	{
		Hit();
		Record();
		
		if (childNotes != null)
		{
			for (int i = 0; i < childNotes.length; i += 1)
			{
				Note n = childNotes[i] as Note;
				n.Hit();
				n.Record();
				// The 0.01 s gap gives each child a later time in the replay log than the note
				// before it.
				yield return new WaitForSeconds(0.01f);
			}
		}
		yield break;
	}
	
	/// <summary>
	/// Joins the chord through its root: a lower note becomes a child of the highest note, while a
	/// note at or above it becomes the new root, takes over and repoints the old children and
	/// adopts the old highest note.
	/// </summary>
	public void SetParentNote(Note note)
	{
		if (note.parentNote)
		SetParentNote(note.parentNote);
		else
		{
			Note highest = note.HighestNote();
			if (highest.transform.position.y > transform.position.y)
			{
				parentNote = highest;
				highest.AddChildNote(this);
			}
			else 
			{
				childNotes = highest.childNotes;
				if (childNotes != null)
				{
					for (int i = 0; i < highest.childNotes.length; i += 1)
					{
						Note q = childNotes[i] as Note;
						q.parentNote = this;
					}
				}
				highest.parentNote = this;
				highest.childNotes = null;
				parentNote = null;
				AddChildNote(highest);
			}
		}
	}
	
	public void AddChildNote(object note)
	{
		if (childNotes == null) childNotes = new Array();
		childNotes.Push(note);
	}
	
	public Note HighestNote()
	{
		// Climbs to the root, then returns whichever of the root and its children sits highest,
		// with the root winning ties.
		if (parentNote != null) return parentNote.HighestNote();
		else if (childNotes != null)
		{
			Note highest = this;
			for (int i = 0; i < childNotes.length; i += 1)
			{
				Note q = childNotes[i] as Note;
				if (q.transform.position.y > highest.transform.position.y) highest = q;
			}
			return highest;
		}
		else return this;
	}
	
	public void TriggerTrap()
	{
		trapTimer = -1f;
		trapResetTimer = Time.time + trapResetDelay;
		TrapFire();
	}
	
	public void TrapFire()
	{
		if (playerContact != null) 
		{
			playerContact.StartCoroutine_Auto(playerContact.Die());
			playerContact = null;
		}
		BroadcastMessage("TrapFired", null, SendMessageOptions.DontRequireReceiver);
	}
	
	public void ResetTrap()
	{
		trapResetTimer = -1f;
		BroadcastMessage("TrapReset", null, SendMessageOptions.DontRequireReceiver);
	}
	
	public void SetFastDescent(Vector3 point)
	{
		GameObject fd = UnityEngine.Object.Instantiate(modelSet.fastDescentPrefab, point, modelSet.fastDescentPrefab.transform.rotation) as GameObject;
		fd.transform.parent = transform.parent;
	}
	
	public void Main()
	{
	}
}
