using UnityEngine;

/// <summary>
/// The player's cars: name, price, whether unlocked from the start, and the prefab that spawns.
/// </summary>
public class TCS_PlayerVehicles : MonoBehaviour {
    static TCS_PlayerVehicles _Instance;

    public PlayerVehicle[] vehicles;

    [System.Serializable]
    public class PlayerVehicle
    {
        public string VehicleName;
        public int price;
        public bool unlocked;
        public GameObject vehicle;
    }

    public static TCS_PlayerVehicles Instance{
        get{
            if(_Instance == null)
                _Instance = FindObjectOfType<TCS_PlayerVehicles>();
            return _Instance;
        }
    }
}
