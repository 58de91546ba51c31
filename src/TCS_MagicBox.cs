/*
 * Holds a single score value, 5000 unless set in the Inspector.
 */
using UnityEngine;

public class TCS_MagicBox : MonoBehaviour {
    public float score = 5000f;
}
