/*
 * Flaps wing transforms around a shared center. Start gives even and odd wings opposite
 * directions, and Update swings each wing about the world X axis, reversing it at its limit; aggro
 * scales the speed, and a value of zero or below freezes the wings.
 */
using System;
using UnityEngine;

[Serializable]
public class BeeAnim : MonoBehaviour
{
    public Transform[] wings;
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
          wiggle = new float[wings.Length];
          maxWiggle = new float[wings.Length];
          axes = new Vector3[wings.Length];
          dir = new int[wings.Length];

          for (int i = 0; i < wings.Length; i += 1)
          {
                dir[i] = -1 + i % 2 * 2;
                wiggle[i] = 20f * dir[i];
                maxWiggle[i] = amount;
                axes[i] = wings[i].transform.position - center.position;
                axes[i] = Quaternion.AngleAxis(90f, Vector3.up) * (axes[i]);
          }
    }
    
    public void Update()
    {
          if (aggro > 0f)
          {
                for (int i = 0; i < wings.Length; i += 1)
                {
                      // Wing 0 with amount 2 starts at dir -1 and wiggle -20: 20 is not below 2,
                      // so dir flips, and wiggle then climbs to 2 and swings between -2 and 2.
                      if (dir[i] * wiggle[i] < maxWiggle[i])
                      {
                            float a = Time.deltaTime * dir[i] * maxWiggle[i] * aggro;
                            wiggle[i] = wiggle[i] + a;
                            wings[i].transform.RotateAround(center.position, Vector3.right, a * -1);
                      }
                      else dir[i] = dir[i] * -1;
                }
          }
    }
    public void Main()
    {
    }
}
