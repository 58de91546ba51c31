/*
 * Moves the object back and forth between its position at Start and that position plus
 * TargetPosition, in local or world space.
 */
using System;
using UnityEngine;

public class PingPongMovement : MonoBehaviour
{
    public float Speed = 1f;
    public bool UseLocal = true;

    public Vector3 TargetPosition;
    public bool RandomizeSpeed = false;
    
    private void Start()
    {
        this.Tr = this.transform;
        if (this.UseLocal)
        {
            this.StartPosition = this.Tr.localPosition;
        }
        else
        {
            this.StartPosition = this.Tr.position;
        }
        if (this.RandomizeSpeed)
        {
            // Picks a speed within half the set value either way, so Speed 2 becomes something
            // from 1 to 3.
            Speed = UnityEngine.Random.Range(Speed - Speed / 2, Speed + Speed / 2);
        }
    }
    
    private void Update()
    {
        // Progress runs 0 to 1 and back, a round trip taking 2 / Speed seconds; being based on
        // Time.time, objects with equal speed move in step.
        float progress = Mathf.PingPong(Time.time * this.Speed, 1f);
        if (this.UseLocal)
        {
            base.transform.localPosition = Vector3.Lerp(this.StartPosition, this.StartPosition + this.TargetPosition, progress);
        }
        else
        {
            base.transform.position = Vector3.Lerp(this.StartPosition, this.StartPosition + this.TargetPosition, progress);
        }
    }
    
    private Transform Tr;    
    private Vector3 StartPosition;
}
