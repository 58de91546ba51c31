using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the player's car: health, battery, speed and over-speed coins, and the controller switch that
/// EnableController and DisableController messages flip.
/// </summary>
public class TCS_PlayerHandler : MonoBehaviour {
    public float StartingHealth = 100f;
    public float PlayerHealth;
    // Health lost to each hit by an AI car.
    public float damagePerHit = 10f;
    public Slider healthBar;

    // 100 is full; a run uses energyPerSecond of it.
    public float totalEnergy = 100f;
    public float energyPerSecond = 1f;

    // km/h
    public float speed;
    public int overSpeedCoins;
    public float overSpeedCoinsPerSecond = 10f;
    public int totalCoins;
    float overSpeedTime;

    Rigidbody rigid;

    void Awake(){
        rigid = GetComponent<Rigidbody>();
        PlayerHealth = StartingHealth;
        SetHealthbarLength();
    }

    void Update(){
        speed = rigid.velocity.magnitude * 3.6f;

        if(!TCS_GameplayHandler.Instance.gameStarted)
            return;

        totalEnergy -= energyPerSecond * Time.deltaTime;
        if(totalEnergy <= 0f){
            totalEnergy = 0f;
            TCS_GameplayHandler.Instance.GameOver(TCS_GameplayHandler.GameOverState.OutOfBattery, true);
        }

        // Coins build up while the car is over the speed limit and are banked once it drops below.
        if(speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed){
            overSpeedTime += Time.deltaTime;
            overSpeedCoins = (int)(overSpeedTime * overSpeedCoinsPerSecond);
        }else if(overSpeedTime > 0f){
            totalCoins += overSpeedCoins;
            overSpeedCoins = 0;
            overSpeedTime = 0f;
        }
    }

    public void SetHealthbarLength(){
        healthBar.value = PlayerHealth / StartingHealth;
    }

    void EnableController(){
        GetComponent<RCC_CarControllerV3>().canControl = true;
    }

    void DisableController(){
        GetComponent<RCC_CarControllerV3>().canControl = false;
    }

    /// <summary>
    /// A hit by an AI car costs health. Out of health, the car stops and the revive menu shows.
    /// </summary>
    void OnCollisionEnter(Collision collision){
        if(!collision.gameObject.GetComponent<TCS_AIHealth>() || PlayerHealth <= 0f)
            return;

        PlayerHealth -= damagePerHit;
        SetHealthbarLength();

        if(PlayerHealth <= 0f){
            DisableController();
            TCS_ArenaHandler.Instance.MENU_Revive.SetActive(true);
        }
    }
}
