/*
 * Holds the traffic car layer mask and near-miss audio clips for highway play, reachable through a
 * lazily found scene instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCS_HighwayHandler : MonoBehaviour {
    static TCS_HighwayHandler _Instance;

    public LayerMask trafficCarsLayer;

    AudioSource nearMissAudio;
    public AudioClip[] nearMissClips;

    public static TCS_HighwayHandler Instance{
        get{
            if(_Instance == null)
                _Instance = FindObjectOfType<TCS_HighwayHandler>();
            return _Instance;
        }
    }
}
