// Stand-in for the car-controller package (RCC): the fields that the game sets, no vehicle physics.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public float highspeedsteerAngle = 40f;
    public float NoS = 100f;
}

public class RCC_AIWaypointsContainer : MonoBehaviour
{
    public Transform target;
}
