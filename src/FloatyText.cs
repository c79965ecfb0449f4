/*
 * Tints its renderer once on Awake, then rises 5 units per second until world height 100, where it
 * destroys itself.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FloatyText : MonoBehaviour
{
	public Color col;
	public void Awake()
	{
		renderer.material.color = col;
	}
	
	public void Update()
	{
		if (transform.position.y < 100)
		{
			Vector3 p = transform.position;
			p.y += Time.deltaTime * 5;
			transform.position = p;
		}
		else UnityEngine.Object.Destroy(gameObject);
	}
	
	public void Main()
	{
	}
}
