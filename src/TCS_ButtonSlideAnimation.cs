using UnityEngine;

/// <summary>
/// AnimateNow slides the button in from offset to where it rests; setting Reverse slides it back
/// out.
/// </summary>
public class TCS_ButtonSlideAnimation : MonoBehaviour {
    public Vector3 offset = new Vector3(-600f, 0f, 0f);
    // Units per second, so the default offset takes half a second.
    public float speed = 1200f;
    public bool Reverse;

    Vector3 restPosition;

    void Awake(){
        restPosition = transform.localPosition;
    }

    public void AnimateNow(){
        Reverse = false;
        transform.localPosition = restPosition + offset;
    }

    void Update(){
        Vector3 target = Reverse ? restPosition + offset : restPosition;
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed * Time.deltaTime);
    }
}
