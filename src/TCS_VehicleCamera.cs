using UnityEngine;

/// <summary>
/// Follows the player's car from behind and above, turning after it as fast as rotationDamping
/// allows.
/// </summary>
public class TCS_VehicleCamera : MonoBehaviour {
    public float distance = 6f;
    public float height = 1f;
    public float rotationDamping = 3f;
    // Looks from the front while the car drives backwards.
    public bool reverseCam = true;

    GameObject playerCar;

    public void SetPlayerCar(GameObject player){
        playerCar = player;
    }

    void LateUpdate(){
        if(!playerCar)
            return;

        float wantedAngle = playerCar.transform.eulerAngles.y;
        if(reverseCam && Vector3.Dot(playerCar.GetComponent<Rigidbody>().velocity, playerCar.transform.forward) < 0f)
            wantedAngle += 180f;

        float angle = Mathf.LerpAngle(transform.eulerAngles.y, wantedAngle, rotationDamping * Time.deltaTime);
        transform.rotation = Quaternion.Euler(0f, angle, 0f);
        transform.position = playerCar.transform.position - transform.forward * distance + Vector3.up * height;
    }
}
