/*
 * Plays the snap animation when a TrapFired message arrives and the open animation on TrapReset,
 * the two messages Note broadcasts when a trap fires and resets.
 */
using System;
using UnityEngine;

[Serializable]
public class TrapAnim : MonoBehaviour
{
    public Transform[] petals;
    private float[] wiggle;
    private float[] maxWiggle;
    private int[] dir;
    private Vector3[] axes;
    public Transform center;
    private Quaternion[] rots;
    public float amount = 70f;
    private bool animating = false;
    public void TrapFired()
    {
          animation.Play("snap");
    }
    
    public void TrapReset()
    {
          animation.Play("open");
    }
    
    public void Main()
    {
    }
    private int targetRot = 0;
    public float animSpeed = 2f;
}
