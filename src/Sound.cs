/*
 * Holds a frequency value and an AudioClip, with no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class Sound : MonoBehaviour {
	
	public float frequency = 0;
	public AudioClip clip;
	
}
