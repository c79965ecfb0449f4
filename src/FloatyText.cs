using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FloatyText : MonoBehaviour
{
	public Color col;
	public void Awake()
	{
		// Applied in Awake so the tint is set before the first frame renders.
		renderer.material.color = col;
	}
	
	public void Update()
	{
		float y;
		// Rises 5 units per second and destroys itself once it passes y = 100.
		if (transform.position.y < 100)
		{
			y = transform.position.y + Time.deltaTime * 5;
			Vector3 p = default(Vector3);
			p = transform.position;
			p.y = y;
			transform.position = p;
		}
		else UnityEngine.Object.Destroy(gameObject);
	}
	
	public void Main()
	{
	}
}
