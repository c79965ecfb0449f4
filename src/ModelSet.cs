/*
 * Holds prefab choices per note type, each array indexed by the note length class 0 to 4 from
 * Note.LoadModel.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ModelSet : MonoBehaviour
{
	public GameObject[] trampolinePrefab;
	public GameObject[] trampolineChordPrefab;
	public GameObject[] standardPrefab;
	public GameObject[] platformPrefab;
	public GameObject[] chordPrefab;
	public GameObject[] trapPrefab;
	public GameObject[] trapChordPrefab;
	public GameObject fastDescentPrefab;
	public void Main()
	{
	}
}
