/*
 * Holds global tuning values, such as the over-speed threshold TCS_PlayerHandler reads, behind a
 * single instance that is found on first use and then cached.
 */
using UnityEngine;

public class TCS_Properties : MonoBehaviour {
    static TCS_Properties _Instance;

    public float timeScale = 1f;
    // In km/h, as TCS_PlayerHandler.speed.
    public float minimumSpeedForOverSpeed = 80f;

    public static TCS_Properties Instance{
        get{
            if(_Instance == null)
                _Instance = FindObjectOfType<TCS_Properties>();
            return _Instance;
        }
    }
}
