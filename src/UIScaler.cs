/*
 * Pulses a UI element's scale between its original scale and that scale times Size. Setup caches
 * the original scale and disables the component unless Endless is set; Pulse5 and SinglePulse
 * reset the scale and enable it, Update bounces the scale until the chosen pulse ends and disables
 * the component, and OnDisable restores the original scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScaler : MonoBehaviour
{
    private UnityEngine.UI.Image IMG;
    private Transform TR;
    private Vector3 ls;
    public float Size = 0.1f;
    public float Speed = 2f;
    private bool S;
    public bool Endless;
    private float tim;

    public bool SinglePulseBool;
    private bool Pulse_5;
    private bool Pulse_Single;
    
    public bool Shrink;
    private float Dis1;
    private float Dis2;    
    private void Awake()
    {
        Setup();
    }

    private bool SetupDone;
    private void Setup()
    {
        if (!SetupDone)
        {
            TR = base.transform;
            IMG = GetComponent<Image>();
            ls = base.transform.localScale;
            if (!Endless)
            {
                base.enabled = false;
            }            
            SetupDone = true;
        }
    }

    private void Update()
    {
        if (Shrink)
        {
            // Shrink true heads back to the original scale and false heads toward the Size
            // multiple, at Speed scale units per second.
            TR.localScale = Vector3.MoveTowards(TR.localScale, ls, Time.deltaTime * this.Speed);
        }
        else
        {
            TR.localScale = Vector3.MoveTowards(TR.localScale, ls*Size, Time.deltaTime * this.Speed);
        }
        Dis1 = Vector3.Distance(TR.localScale, ls);
        Dis2 = Vector3.Distance(TR.localScale, ls * Size);
        // Near either end the direction flips, giving a continuous bounce; a pulse started at the
        // original scale first heads toward the Size multiple.
        if (Dis1 < 0.025f)
        {
            Shrink = false;            
        }
        if (Dis2 < 0.025f)
        {
            Shrink = true;         
        }

        if (Pulse_5)
        {
            tim += Time.deltaTime;
            // Stops only back at the original scale once more than 5 seconds have passed, so the
            // last bounce is completed.
            if (tim > 5 && Dis1 < 0.025f)
            {
                tim = 0;
                TR.localScale = ls;
                base.enabled = false;
            }
        }

        if (Pulse_Single)
        {            
            if (Dis2 < 0.025f)
            {
                // SinglePulseBool marks that the Size multiple was reached, so the next return to
                // the original scale ends the pulse after one round trip.
                SinglePulseBool = true;
            }
            if (SinglePulseBool && Dis1 < 0.025f)
            {
                TR.localScale = ls;
                Pulse_Single = false;
                SinglePulseBool = false;
                base.enabled = false;
            }
        }
    }
    private void OnDisable()
    {
        TR.localScale = ls;
    }

    public void Pulse5()
    {
        this.Setup();
        if (TR == null)
        {
            TR = this.transform;
        }
        TR.localScale = ls;
        Pulse_5 = true;
        tim = 0;
        base.enabled = true;
    }

    public void SinglePulse()
    {
        this.Setup();
        if (TR == null)
        {
            TR = this.transform;
        }
        TR.localScale = ls;
        Pulse_Single = true;
        tim = 0;
        base.enabled = true;
    }
}
