/*
 * Runs one play session in the scene. Awake applies the configured time scale, and when the
 * LensFlares preference is 0 it strips flares from lights and disables camera flare layers.
 * StartGame spawns the selected vehicle, raises OnPlayerSpawned, sets the vehicle up for the
 * chosen game mode and counts plays in PlayerPrefs. GameOver clears gameStarted and runs a
 * coroutine. That coroutine raises OnPlayerDied, and on the next frame it may show an ad or a
 * rating prompt, fills the game-over panel, records progress and analytics, and then freezes time
 * and audio. ContinueToGame restores energy and control so play can resume.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using WelbeVel.Common;
using WelbeVel.Rateme;
using Firebase.Analytics;

public class TCS_GameplayHandler : MonoBehaviour {
    static TCS_GameplayHandler _Instance;

    /// <summary>
    /// Assigned by SpawnPlayer; DelayedGameOver and ContinueToGame rely on it having been set.
    /// </summary>
    internal TCS_PlayerHandler playerHandler;

    #region gameplay
    /// <summary>
    /// Index of the level being played. It feeds analytics and level unlocking, and the gameplay
    /// menu uses it to index the arena's level list.
    /// </summary>
    public int CurrentLevel;


    public enum GameType{ freeRoamMode, highwayMode, arenaMode }

    public enum DayType{ day, night }

    public GameType _gameType;
    public DayType _dayType;
    #endregion

    public Transform spawnPoint;

    internal GameObject[] playerCars;
    internal TCS_VehicleCamera vehicleCamera;

    /// <summary>
    /// True while a round is running; OnApplicationPause ends the game only when this is set.
    /// </summary>
    internal bool gameStarted;

    GameOverState gameOverState;


    public delegate void onPlayerSpawned(TCS_PlayerHandler player);
    public static event onPlayerSpawned OnPlayerSpawned;

    public delegate void onPlayerDied();
    public static event onPlayerDied OnPlayerDied;

    public static TCS_GameplayHandler Instance{
        get{
            if(_Instance == null)
                _Instance = FindObjectOfType<TCS_GameplayHandler>();
            return _Instance;
        }
    }

	void Awake () {
        Time.timeScale = TCS_Properties.Instance.timeScale;
        vehicleCamera = FindObjectOfType<TCS_VehicleCamera>();

        Light[] childLights = FindObjectsOfType<Light>();

        // The LensFlares key defaults to 1, so flares stay on unless the option has been switched
        // off.
        if(PlayerPrefs.GetInt("LensFlares", 1) == 0){
            foreach(Light myLight in childLights){
                myLight.flare = null;
            }

            Camera[] cameras = FindObjectsOfType<Camera>();

            foreach(Camera cam in cameras){
                if(cam.GetComponent<FlareLayer>()){
                    cam.GetComponent<FlareLayer>().enabled = false;
                }
            }
        }
    }

    public void StartGame(){
		SpawnPlayer(PlayerPrefs.GetInt("SelectedVehicleIndex"));
        TCS_ArenaHandler.Instance.StartGame();
	}

    /// <summary>
    /// Seconds since the last continue, counted up every frame in Update; it starts at 60 and
    /// ContinueToGame resets it to zero.
    /// </summary>
    private float cooldownTimeForVideoAd = 60f;
    void Update() {
        cooldownTimeForVideoAd += Time.deltaTime;
	}

	void SpawnPlayer(int carIndex){
        // carIndex comes from the SelectedVehicleIndex preference, which defaults to 0, and
        // indexes the vehicle list directly.
        GameObject _player = Instantiate(TCS_PlayerVehicles.Instance.vehicles[carIndex].vehicle.gameObject, spawnPoint.position, spawnPoint.rotation);
        // DontRequireReceiver lets vehicles without these message handlers spawn without errors.
        _player.SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);

        if(_dayType == DayType.night){
            _player.SendMessage("EnableLights", SendMessageOptions.DontRequireReceiver);
        }

        // Subscribers such as the gameplay menu receive the player before the mode-specific setup
        // below runs.
        OnPlayerSpawned(_player.GetComponent<TCS_PlayerHandler>());
        playerHandler = _player.GetComponent<TCS_PlayerHandler>();

        if(_gameType == GameType.freeRoamMode){
            vehicleCamera.SetPlayerCar(_player.gameObject);
            int freeRoamPlays = PlayerPrefs.GetInt("FreeRoamPlays");
            freeRoamPlays += 1;
            PlayerPrefs.SetInt("FreeRoamPlays", freeRoamPlays);
            gameStarted = true;
        }else if(_gameType == GameType.highwayMode){
            TCS_RoadPooling.Instance.reference = _player.transform;
            TCS_TrafficPooling.Instance.playerVehicle = _player.transform;
            TCS_CoinsPooling.Instance.playerVehicle = _player.transform;
            // Highway mode gives the car an initial forward push of 100 as acceleration and
            // narrows its high-speed steering angle, then pulls the camera back and up.
            _player.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 100f, ForceMode.Acceleration);
            _player.GetComponent<RCC_CarControllerV3>().highspeedsteerAngle = 15f;

            vehicleCamera.SetPlayerCar(_player.gameObject);
            vehicleCamera.distance = 6.5f;
            vehicleCamera.height = 7.5f;
            vehicleCamera.reverseCam = false;

            int highwayPlays = PlayerPrefs.GetInt("TotalHighwayPlays");
            highwayPlays += 1;
            PlayerPrefs.SetInt("TotalHighwayPlays", highwayPlays);
            gameStarted = true;
        }else if(_gameType == GameType.arenaMode){
            // Arena mode leaves the camera as it is and only hands the vehicle to the arena
            // handler.
            TCS_ArenaHandler ah = FindObjectOfType<TCS_ArenaHandler>();
            ah.playerVehicle = _player.gameObject;
            
            int arenaPlays = PlayerPrefs.GetInt("TotalArenaPlays");
            arenaPlays += 1;
            PlayerPrefs.SetInt("TotalArenaPlays", arenaPlays);
            gameStarted = true;
        }

        // Each spawn bumps both the per-mode counter and the overall TotalPlays counter. A mode
        // matching no branch bumps only TotalPlays and leaves gameStarted unchanged.
        int totalPlays = PlayerPrefs.GetInt("TotalPlays");
        totalPlays += 1;
        PlayerPrefs.SetInt("TotalPlays", totalPlays);
	}
    public enum GameOverState{
        OutOfBattery, GameOver, Win
    }
    public void GameOver(GameOverState state, bool showAd){
        gameStarted = false;
        // Runs on the scene instance, so the coroutine lives on that component.
        Instance.StartCoroutine(DelayedGameOver(state, showAd));
    }

    IEnumerator DelayedGameOver(GameOverState state, bool showAd){
        if(OnPlayerDied != null){
            OnPlayerDied();
        }

        // Waiting one frame lets OnPlayerDied listeners, such as the game-over canvas, become
        // active before the panel is filled.
        yield return null;
        ScreenFader Sf = FindObjectOfType<ScreenFader>();
        if (showAd)
            Sf.ShowAdvertisement();

        // Counts finished rounds and shows the rating prompt on every third one. For example, a
        // stored 2 becomes 3, which triggers the prompt and is then stored as 0.
        PlayerPrefs.SetInt("ratenow", PlayerPrefs.GetInt("ratenow") + 1);

        if (PlayerPrefs.GetInt("ratenow") >= 3)
        {
            PlayerPrefs.SetInt("ratenow", 0);
            Singleton<RatemeHandler>.Instance.SecureShowNow();
        }
        switch (state)
        {
            case GameOverState.OutOfBattery:
                TCS_GameOverPanel.Instance.Show("Out Of Battery", CG_GameManager.Instance.Gold);
                playerHandler.gameObject.SendMessage("DisableEngine", SendMessageOptions.DontRequireReceiver);
                break;
            case GameOverState.GameOver:
                TCS_GameOverPanel.Instance.Show("Game Over", playerHandler.totalCoins);
                FirebaseAnalytics.LogEvent("Gameplay",
                  new Parameter("Levels", "Level failed " + Instance.CurrentLevel));
                break;
            case GameOverState.Win:
                TCS_GameOverPanel.Instance.Show("You Win", CG_GameManager.Instance.Gold);

                // Unlocking only moves forward. Finishing level 2 with 2 unlocked stores 3, while
                // replaying level 0 with 5 unlocked leaves 5.
                if (Instance.CurrentLevel + 1 >=
                    PlayerPrefs.GetInt("Game_" + SceneManager.GetActiveScene().name + "_LevelsUnlocked"))
                {
                    PlayerPrefs.SetInt("Game_" + SceneManager.GetActiveScene().name + "_LevelsUnlocked",
                        Instance.CurrentLevel + 1);
                }

                FirebaseAnalytics.LogEvent("Gameplay",
                  new Parameter("Levels", "Level finished " + Instance.CurrentLevel));
                break;
        }

        // Time and audio stay frozen until something restores them, such as the menu's restart or
        // main-menu actions.
        Time.timeScale = 0f;
        AudioListener.pause = true;
    }

    public void ContinueToGame(){
        this.StopCoroutine("DelayedGameOver");

        // Energy is refilled to 100, the full value the HUD's energy bar scales against.
        FindObjectOfType<TCS_PlayerHandler>().totalEnergy = 100;
        FindObjectOfType<TCS_PlayerHandler>().SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);

        playerHandler.gameObject.SendMessage("EnableEngine", SendMessageOptions.DontRequireReceiver);

        cooldownTimeForVideoAd = 0f;
        gameStarted = true;
    }
    /// <summary>
    /// Returning from a pause in the middle of a round ends it as a loss, with no ad.
    /// </summary>
    void OnApplicationPause(bool gamePaused)
    {
        if(!gamePaused && gameStarted)
        {
            GameOver(GameOverState.GameOver, false);
        }
    }
    /// <summary>
    /// Ends the round as a win, with no ad.
    /// </summary>
    public void OnAllPlayersLeft(){
        GameOver(GameOverState.Win, showAd: false);
    }
}
