using UnityEngine;

/// <summary>
/// Marks a player vehicle as a chopper; TCS_MenuHandlerGameplay shows the tilt hint for it.
/// </summary>
public class ChopperController : MonoBehaviour {
}
