using UnityEngine;

/// <summary>
/// On the AI car prefabs. Each hit by the player sparks and costs health; out of health the car
/// explodes, counts as destroyed and is removed.
/// </summary>
public class TCS_AIHealth : MonoBehaviour {
    public float health = 100f;
    public float damagePerHit = 25f;

    void OnCollisionEnter(Collision collision){
        if(!collision.gameObject.GetComponent<TCS_PlayerHandler>() || health <= 0f)
            return;

        TCS_ArenaHandler.Instance.SpawnSparkPS(collision.contacts[0].point);
        health -= damagePerHit;

        if(health <= 0f){
            TCS_ArenaHandler.Instance.SpawnExplosionPS(transform.position);
            TCS_ArenaHandler.Instance.diedAICars++;
            TCS_ArenaHandler.Instance.allAiCars.Remove(gameObject);
            Destroy(gameObject);
        }
    }
}
