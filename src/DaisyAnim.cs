/*
 * Holds petal settings for a flower; only Landed acts, which Note broadcasts when the player
 * lands, and it sets aggro to 4.
 */
using System;
using UnityEngine;

[Serializable]
public class DaisyAnim : MonoBehaviour
{
    public Transform[] petals;
    private float[] wiggle;
    private float[] maxWiggle;
    private int[] dir;
    private Vector3[] axes;
    public Transform center;
    private Quaternion[] rots;
    public float amount = 2f;
    public float aggro = 1f;
    public void Start()
    {

    }
    
    public void Update()
    {

    }

  public void Landed()
  {
	  aggro = 4.0f;
  }
  
    public void Main()
    {
    }
}
