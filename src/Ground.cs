/*
 * Kills any player entering its trigger with a splash sound, and drifts the main and bump texture
 * offsets together.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Ground : MonoBehaviour
{
	public AudioClip splashSound;
	public void OnTriggerEnter(Collider other)
	{
		PlayerControl p = other.GetComponent(typeof(PlayerControl)) as PlayerControl;
		p.audio.PlayOneShot(splashSound);
		p.StartCoroutine_Auto(p.Die());
	}
	
	public void Update()
	{
		Vector2 v = renderer.material.GetTextureOffset("_MainTex");
		// The drift follows sin(time / 2), a period of about 12.6 s, and y moves twice as fast as
		// x.
		v.x += Time.deltaTime * Mathf.Sin(Time.time / 2) * 0.05f;
		v.y += Time.deltaTime * Mathf.Sin(Time.time / 2) * 0.1f;
		renderer.material.SetTextureOffset("_MainTex", v);
		renderer.material.SetTextureOffset("_BumpMap", v);
	}
	
	public void Main()
	{
	}
}
