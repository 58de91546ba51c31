/*
 * Runs the in-game HUD and pause menus. OnEnable subscribes to the gameplay handler's spawn and
 * death events and starts a polling coroutine. Every 0.04 s, that coroutine copies the player's
 * energy, nitro, coins, arena progress and over-speed state into the UI. The spawn event supplies
 * the player and the optional car controller that the coroutine reads, and the death event shows
 * the game-over canvas. Other methods toggle the options menu and sound, reset the car to the
 * spawn point and change scenes, each restoring the configured time scale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class TCS_MenuHandlerGameplay : MonoBehaviour {
    static TCS_MenuHandlerGameplay _Instance;

    internal TCS_PlayerHandler playerHandler;
    RCC_CarControllerV3 playerCar;

    [Header("Gameplay")]
    public Slider totalEnergyBar;
    public Text totalPointsLabel;
    public Slider nosBar;
    public Text enemiesLeftLabel;
    public Animator overSpeedBarAnimator;
    public Text overSpeedBarText;


    [Header("Panels")]
    public GameObject gameplayCanvas;
    public GameObject gameoverCanvas;

    public GameObject WeaponMenu;
    public GameObject optionsMenu;

    [Header("Settings")]
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;

    public bool optionsMenuOn;

    public bool soundsOn;

    public GameObject tiltInfo;

    public static TCS_MenuHandlerGameplay Instance{
        get{
            if(_Instance == null)
                _Instance = FindObjectOfType<TCS_MenuHandlerGameplay>();
            return _Instance;
        }
    }

	void Start () {
        // PlayerVolume is inverted: 0 or a missing key means sound on, and 1 means muted.
        if(!PlayerPrefs.HasKey("PlayerVolume")){
            AudioListener.volume = 1f;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }else{
            if(PlayerPrefs.GetInt("PlayerVolume") == 0){
                AudioListener.volume = 1f;
                soundSprite.sprite = soundsONSprite;
                soundsOn = true;
            }else{
                AudioListener.volume = 0f;
                soundSprite.sprite = soundsOFFSprite;
                soundsOn = false;
            }
        }
        // Clears any audio pause left over, since DelayedGameOver and the options menu both pause
        // the listener.
        AudioListener.pause = false;

        StartCoroutine("LateDisplay");
    }

    void OnEnable(){
        TCS_GameplayHandler.OnPlayerSpawned += GameplayHandler_OnPlayerSpawned;
        TCS_GameplayHandler.OnPlayerDied += GameplayHandler_OnPlayerDied;

        // Stopping all coroutines first keeps a re-enabled menu from starting a second display
        // loop.
        StopAllCoroutines();
        StartCoroutine("LateDisplay");
    }

    void GameplayHandler_OnPlayerSpawned(TCS_PlayerHandler player){
        playerHandler = player;

        // Vehicles without this controller leave playerCar unset, so LateDisplay shows an empty
        // nitro bar.
        if(player.GetComponent<RCC_CarControllerV3>()){
            playerCar = player.GetComponent<RCC_CarControllerV3>();
        }

        // For a vehicle with a ChopperController, the tilt hint is shown and the scene object
        // named platform02 is hidden, if it is active.
        if (player.GetComponent<ChopperController>())
        {
            if (tiltInfo)
            {
                tiltInfo.SetActive(true);
            }
            if (GameObject.Find("platform02"))
            {
                GameObject.Find("platform02").SetActive(false);
            }
        }
    }
    void GameplayHandler_OnPlayerDied()
    {
        Debug.Log("MenuHandler Setting Gameover pop up to true !!");
        // Raised by DelayedGameOver one frame before the panel text is filled in.
        gameoverCanvas.SetActive(true);
    }

    public void ShowMenu(GameObject menu){
        menu.SetActive(true);
        // Opening a menu freezes time; HideMenu restores the configured time scale rather than 1.
        Time.timeScale = 0f;
    }

    public void HideMenu(GameObject menu){
        menu.SetActive(false);
        Time.timeScale = TCS_Properties.Instance.timeScale;
    }

	IEnumerator LateDisplay(){
        while(true){
            yield return new WaitForSeconds(0.04f);

            if(playerHandler){
                // Energy and nitro are both treated as 0 to 100 values and scaled by 1/100 for the
                // sliders, matching ContinueToGame's refill to 100.
                totalEnergyBar.value = playerHandler.totalEnergy/100;

                if(playerCar){
                    nosBar.value = playerCar.NoS/100;
                }else{
                    nosBar.value = 0f;
                }

                totalPointsLabel.text = playerHandler.totalCoins.ToString();

                if(TCS_ArenaHandler.Instance){
                    // Shows defeated AI cars over the current level's AI car count, e.g. 3/8.
                    // CurrentLevel must be a valid index into the arena's Levels.
                    enemiesLeftLabel.text = TCS_ArenaHandler.Instance.diedAICars + "/" + TCS_ArenaHandler.Instance.Levels[TCS_GameplayHandler.Instance.CurrentLevel].AiCars.Length.ToString();
                }
                // The over-speed bar turns on at the minimum speed from TCS_Properties. The
                // isActiveAndEnabled check avoids setting the parameter on an inactive animator.
                if (playerHandler.speed >= TCS_Properties.Instance.minimumSpeedForOverSpeed){
                    overSpeedBarAnimator.SetBool("BarEnabled", true);
                    overSpeedBarText.text = playerHandler.overSpeedCoins.ToString();
                }else if(overSpeedBarAnimator.isActiveAndEnabled){
                    overSpeedBarAnimator.SetBool("BarEnabled", false);
                }
            }
        }
	}

    public void EnableMenu(GameObject activeMenu)
    {
        // A null argument only closes the options menu; otherwise the options menu closes before
        // the requested menu opens.
        if (activeMenu == null)
        {
            optionsMenu.SetActive(false);
            return;
        }

        optionsMenu.SetActive(false);
        activeMenu.SetActive(true);
    }

    public void OptionsMenu(){
        // Toggles on optionsMenuOn: opening freezes time and pauses audio, and closing restores
        // the configured time scale and unpauses audio.
        if (!optionsMenuOn){
            EnableMenu(optionsMenu);

            Time.timeScale = 0f;
            optionsMenuOn = true;

            AudioListener.pause = true;
        }
        else
        {
            EnableMenu(null);

            Time.timeScale = TCS_Properties.Instance.timeScale;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;

            AudioListener.pause = false;
        }
    }

    public void EnableSound(){
        // Flips PlayerVolume. Because a missing key reads as 0, which means sound on, the first
        // press mutes.
        if(PlayerPrefs.GetInt("PlayerVolume") == 0){
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 0f;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
            
        }else{
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 1f;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
    }

    public void ResetCar(){
        // Puts the player back at the spawn point and zeroes both velocities so the car doesn't
        // keep sliding or spinning.
        FindObjectOfType<TCS_PlayerHandler>().transform.position = TCS_GameplayHandler.Instance.spawnPoint.transform.position;
        FindObjectOfType<TCS_PlayerHandler>().transform.rotation = TCS_GameplayHandler.Instance.spawnPoint.transform.rotation;

        FindObjectOfType<TCS_PlayerHandler>().GetComponent<Rigidbody>().velocity = Vector3.zero;
        FindObjectOfType<TCS_PlayerHandler>().GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
    }

    public void RestartScene()
    {
        Debug.Log("Restarting Scene !");
        AudioManager.Instance.PlayClick();
        MoveToScene.Instance.ChangeScene(SceneManager.GetActiveScene().buildIndex);
        // The time scale is restored after the scene change is requested, because a game-over or
        // an open menu may have left it at 0.
        Time.timeScale = TCS_Properties.Instance.timeScale;
    }

    public void MainMenu(bool ShowAds = true)
    {
        Debug.Log("MenuHandler: MainMenu !!");
        AudioManager.Instance.PlayClick();
        // Build index 1 is loaded as the main menu.
        MoveToScene.Instance.ChangeScene(1);
        Time.timeScale = TCS_Properties.Instance.timeScale;
    }

    IEnumerator RestartScene_IE()
    {
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        // Starts the screen fade and checks each frame until FadingInDone is set.
        Sf.StartFadeIn();
        while (Sf.FadingInDone == false)
        {
            yield return null;
        }
    }

    IEnumerator MainMenu_IE(bool ShowAds)
    {
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        Sf.StartFadeIn();
        while (Sf.FadingInDone == false)
        {
            yield return null;
        }
    }

    void OnDisable()
    {
        // Pairs with OnEnable, so a disabled or destroyed menu stops receiving the static events.
        TCS_GameplayHandler.OnPlayerSpawned -= GameplayHandler_OnPlayerSpawned;
        TCS_GameplayHandler.OnPlayerDied -= GameplayHandler_OnPlayerDied;
    }
}
