/*
 * Animates one pooled UI particle: it drifts along its own up direction with decaying speed, then
 * homes in on Target after half a second or falls under growing gravity, fading out until it hides
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Particle : MonoBehaviour
{
    public Image img;
    [HideInInspector]
    public RectTransform Tr;
    private Color col;
    public Transform Target;
    private float expltim;
    private float GravityFloat;
    public float Speed = 2;
    private float SpeedFloat;
    private bool FirstSetupDone;
    private void Awake() {
        FirstSetup();
    }
    private void FirstSetup()
    {
        if (!FirstSetupDone)
        {
            FirstSetupDone = true;
            img = GetComponent<Image>();
            SpeedFloat = Speed;
        }
    }
    /// <summary>
    /// Must run before activation, since Update relies on Tr, which is only assigned here; it also
    /// restores full opacity and starting speed.
    /// </summary>
    public void Reset()
    {
        if (img==null)
        {
            FirstSetup();
        }
        Tr = GetComponent<RectTransform>();

        col = img.color;
        col.a = 1;
        img.color = col;
        expltim = 0;
        GravityFloat = 0;
        SpeedFloat = Speed;
    }
    public void Disable()
    {
        // Zeroing the rotation matters because the pool adds a new Rotate on top of the current
        // angle at each reuse.
        Tr.eulerAngles = Vector3.zero;
        this.gameObject.SetActive(false);
    }
    void Update()
    {
        expltim += Time.deltaTime;
        if (expltim > 0.5f && Target != null)
        {
            Tr.position = Vector3.MoveTowards(Tr.position,Target.position,Speed*100*Time.deltaTime);
        }
        else {
            SpeedFloat -= Time.deltaTime;
            // With Speed 2 the drift speed drops by 1 per second from 2 to the floor of 0.1,
            // reached after 1.9 seconds.
            if (SpeedFloat < Speed / 20)
            {
                SpeedFloat = Speed / 20;
            }
            Tr.Translate(Vector3.up * (SpeedFloat * 100) * Time.deltaTime);
            if (Target == null)
            {
                GravityFloat += Time.deltaTime * 25;
                Tr.position = new Vector3(Tr.position.x, Tr.position.y - GravityFloat, Tr.position.z);
            }
        }

        col = img.color;
        // Alpha falls by 0.5 per second from 1, so the particle disables itself after roughly 1.9
        // seconds.
        col.a -= Time.deltaTime/2;
        img.color = col;
        if (col.a<0.05f)
        {
            Disable();
        }
        
    }

}
