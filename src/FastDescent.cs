/*
 * Trigger zone that, once its cooldown has passed, sends the entering player into fast descent,
 * starts a 4-second cooldown and dims the arrow to 0.4 alpha; Update restores full alpha when the
 * cooldown ends.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FastDescent : MonoBehaviour
{
  
    public float triggerTime = 0f;
    public Renderer arrowRenderer;
    
    public void Update()
    {
      if(triggered && Time.time > triggerTime)
      {
	triggered = false;
	Color c = arrowRenderer.material.color;
	c.a = 1;
	arrowRenderer.material.color = c;
      }
    }

    public void OnTriggerEnter(Collider other)
    {
      if(Time.time > triggerTime)
      {
	PlayerControl p = other.GetComponent(typeof(PlayerControl)) as PlayerControl;
	// trigger script
	p.FastDescent();
	
	triggerTime = Time.time + 4f;
	triggered = true;
	Color c = arrowRenderer.material.color;
	c.a = 0.4f;
	arrowRenderer.material.color = c;

      }
    }
      
    public void Main()
    {
    }
    private bool triggered = false;
}
