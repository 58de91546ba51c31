/*
 * Runs one arena match in a Unity scene. Awake finds the intro camera, the AI spawn points and the
 * trophy platform by tag and shows the intro camera, then either starts level 0 at once or opens
 * level selection, depending on a saved preference. StartGame spawns the current level's AI cars
 * frozen at shuffled spawn points, and a countdown coroutine then gives control to the AI and the
 * player and switches to the vehicle camera. Each frame, Update compares diedAICars with the
 * level's car count and runs a win sequence once they match. Pooled explosion and spark effects,
 * an ad-based revive and a two-mode camera toggle complete it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class TCS_ArenaHandler : MonoBehaviour
{
    private static TCS_ArenaHandler _Instance;
    public static TCS_ArenaHandler Instance
    {
        // Looked up lazily; if no handler is in the scene this returns null and the search repeats
        // on the next access.
        get { if (_Instance == null) { _Instance = FindObjectOfType<TCS_ArenaHandler>(); } return _Instance; }
    }

    public int CameraMode = 1;
    [HideInInspector]
    public List<GameObject> allAiCars = new List<GameObject>();
    internal GameObject playerVehicle;
    public int countDownTimer = 5;

    public ParticleSystem[] ExplosionPS;
    public ParticleSystem[] SparkPS;
    public GameObject[] aiCars;
    public Transform[] aiSpawnPositions;
    public Camera introCamera;
    public TCS_VehicleCamera vehicleCamera;
    public GameObject gameplayCanvas;
    public GameObject platform;
    public GameObject skipUIButton;
    public GameObject TimeOutMenu;
    public GameObject Searchtypemenu;
    public GameObject MENU_Revive;
    internal int diedAICars;
    public bool gameOver = false;

    public ArenaLevel[] Levels;

    public GameObject UI_LevelSelection;

    [System.Serializable]
    public class ArenaLevel
    {
        public GameObject[] AiCars;
    }

    private void Awake()
    {
        if (GameObject.FindGameObjectWithTag("IntroCamera") != null)
        {
            introCamera = GameObject.FindGameObjectWithTag("IntroCamera").GetComponent<Camera>();
        }
        else
        {
            Debug.LogError("Assign the IntroCamera tag to the intro camera!");
        }

        // Spawn points keep whatever order FindGameObjectsWithTag returns; SpawnAI shuffles them
        // before use.
        GameObject[] spawnpoints = GameObject.FindGameObjectsWithTag("AiSpawnPoint");
        aiSpawnPositions = new Transform[spawnpoints.Length];
        for (int i = 0; i < spawnpoints.Length; i++)
        {
            aiSpawnPositions[i] = spawnpoints[i].transform;
        }
        if (aiSpawnPositions.Length == 0)
        {
            Debug.LogError("Assign the AiSpawnPoint tag to the AI spawnpoints! OR Create spawnpoints if they are not present in the scene!");
        }
        if (GameObject.FindGameObjectWithTag("TropheyPlatform") != null)
        {
            platform = GameObject.FindGameObjectWithTag("TropheyPlatform");
        }
        else
        {
            Debug.LogError("Assign the TropheyPlatform tag to the trophey platform object!");
        }

        // The result is used without a null check, so a TCS_VehicleCamera must be present in the
        // scene.
        vehicleCamera = FindObjectOfType<TCS_VehicleCamera>();
        vehicleCamera.gameObject.SetActive(false);
        introCamera.gameObject.SetActive(true);
        gameplayCanvas.SetActive(false);

        // A stored value of 1, set by CancelF before reloading the arena, skips level selection
        // and starts level 0 straight away.
        if (PlayerPrefs.GetInt("EndGameToMultiplayer") == 1)
        {
            TCS_GameplayHandler.Instance.CurrentLevel = 0;
            TCS_GameplayHandler.Instance.StartGame();
        }
        else
            UI_LevelSelection.SetActive(true);


        MENU_Revive.SetActive(false);
    }

    /// <summary>
    /// Either leaves for the main menu or stores the flag and reloads Arena_2, so the next Awake
    /// starts level 0 directly. Stopping a coroutine by name has no effect if it isn't running.
    /// </summary>
    void CancelF(bool runBotGame = false)
    {
        if (!runBotGame)
            TCS_MenuHandlerGameplay.Instance.MainMenu(false);
        else
        {
            PlayerPrefs.SetInt("EndGameToMultiplayer", 1);
            SceneManager.LoadScene("Arena_2");
        }

        StopCoroutine("WaitForNetworkGame");
    }

    void OnDisable()
    {

    }

    /// <summary>
    /// SpawnAI reads playerVehicle.transform, so the player vehicle must be assigned before this is
    /// called.
    /// </summary>
    public void StartGame()
    {
        SpawnAI();
        StartCoroutine("CountDown");
        UI_LevelSelection.SetActive(false);
    }

    public void RevivePlayer()
    {
        // The revive is passed as a callback, so it is left to VideoAdHandler when RevivePlayerNow
        // runs.
        VideoAdHandler.Instance.ShowAdvertisement(RevivePlayerNow);
        AudioManager.Instance.PlayClick();
    }

    public void RevivePlayerNow()
    {
        var player = FindObjectOfType<TCS_PlayerHandler>();
        player.PlayerHealth = player.StartingHealth;
        player.SetHealthbarLength();
        // DontRequireReceiver keeps SendMessage from logging an error when nothing on the player
        // handles EnableController.
        player.gameObject.SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);
        MENU_Revive.SetActive(false);
        FirebaseAnalytics.LogEvent("Ads", new Parameter("Reward_video", "revive player"));
    }

    public void CallGameOver()
    {
        TCS_GameplayHandler.Instance.GameOver(TCS_GameplayHandler.GameOverState.GameOver, true);
        Instance.MENU_Revive.gameObject.SetActive(false);
        AudioManager.Instance.PlayClick();
    }


    int CurrentExplosionPS = 0;
    /// <summary>
    /// Reuses the pooled systems round-robin: with three systems, successive calls play indices 0,
    /// 1, 2, 0. Only X and Z follow the hit, and the effect keeps its own height. Every pooled
    /// explosion needs an AudioSource.
    /// </summary>
    public void SpawnExplosionPS(Vector3 POS)
    {
        ExplosionPS[CurrentExplosionPS].transform.position = new Vector3(POS.x, ExplosionPS[CurrentExplosionPS].transform.position.y, POS.z);
        ExplosionPS[CurrentExplosionPS].Play();
        ExplosionPS[CurrentExplosionPS].GetComponent<AudioSource>().Play();
        CurrentExplosionPS += 1;

        if (CurrentExplosionPS >= ExplosionPS.Length)
        {
            CurrentExplosionPS = 0;
        }
    }

    int CurrentSparkPS = 0;
    public void SpawnSparkPS(Vector3 POS)
    {
        SparkPS[CurrentSparkPS].transform.position = new Vector3(POS.x, SparkPS[CurrentSparkPS].transform.position.y, POS.z);
        SparkPS[CurrentSparkPS].Play();
        CurrentSparkPS += 1;

        if (CurrentSparkPS >= SparkPS.Length)
        {
            CurrentSparkPS = 0;
        }
    }

    /// <summary>
    /// Car i goes to shuffled spawn point i, so there must be at least as many spawn points as the
    /// level has cars. Cars start with canControl off until the countdown or SkipIntro releases
    /// them.
    /// </summary>
    public void SpawnAI()
    {
        ReShuffle(aiSpawnPositions);

        for (int i = 0; i < Levels[TCS_GameplayHandler.Instance.CurrentLevel].AiCars.Length; i++)
        {
            var ai = Instantiate(Levels[TCS_GameplayHandler.Instance.CurrentLevel].AiCars[i], aiSpawnPositions[i].transform.position, aiSpawnPositions[i].transform.rotation);
            ai.GetComponent<RCC_CarControllerV3>().canControl = false;
            allAiCars.Add(ai.gameObject);

        }
        // Points the AI waypoint container at the player; this needs playerVehicle to be set.
        FindObjectOfType<RCC_AIWaypointsContainer>().target = playerVehicle.transform;
    }

    /// <summary>
    /// Fisher–Yates shuffle done in place on the passed array, which here is aiSpawnPositions
    /// itself. The integer Random.Range excludes its upper bound, so r is in i to Length-1.
    /// </summary>
    private void ReShuffle(Transform[] trans)
    {
        for (var i = 0; i < trans.Length; i++)
        {
            var tmp = trans[i];
            var r = Random.Range(i, trans.Length);
            trans[i] = trans[r];
            trans[r] = tmp;
        }
    }

    void Update()
    {
        if (!gameOver)
        {
            // A level with zero AI cars matches on the first frame and counts as won at once.
            if (diedAICars == Levels[TCS_GameplayHandler.Instance.CurrentLevel].AiCars.Length)
            {
                OnGameHasBeenWon();
            }
        }
    }

    void OnGameHasBeenWon()
    {
        StartCoroutine("GameWin");
        // Setting gameOver makes the win sequence start only once.
        gameOver = true;
    }

    IEnumerator CountDown()
    {
        // The HUD is hidden after one end-of-frame wait, then the countdown waits countDownTimer
        // seconds (5 by default) before handing over control.
        yield return new WaitForEndOfFrame();
        gameplayCanvas.SetActive(false);
        yield return new WaitForSeconds(countDownTimer);

        //start Gameplay Here!
        introCamera.gameObject.SetActive(false);
        vehicleCamera.gameObject.SetActive(true);

        foreach (GameObject ai in allAiCars)
        {
            ai.GetComponent<RCC_CarControllerV3>().canControl = true;
        }

        // The AI cars are released even if there is no player vehicle; only the player-specific
        // handover is skipped.
        if (playerVehicle != null)
        {
            playerVehicle.SendMessage("EnableController");
            vehicleCamera.gameObject.SetActive(true);
            vehicleCamera.SetPlayerCar(playerVehicle);
            introCamera.gameObject.SetActive(false);
            gameplayCanvas.SetActive(true);
            skipUIButton.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// The player is made kinematic so it stays put on the platform for the 3.5 s win animation.
    /// Disabling this component at the end stops Update and its win check.
    /// </summary>
    IEnumerator GameWin()
    {

        playerVehicle.GetComponent<Rigidbody>().isKinematic = true;
        platform.GetComponent<Animator>().SetBool("PlatformEngaged", true);
        vehicleCamera.gameObject.SetActive(false);
        introCamera.gameObject.SetActive(true);
        introCamera.GetComponent<Animator>().SetBool("Win", true);

        yield return new WaitForSeconds(3.5f);

        playerVehicle.GetComponent<Rigidbody>().isKinematic = false;
        introCamera.gameObject.SetActive(false);
        vehicleCamera.gameObject.SetActive(true);
        this.enabled = false;

    }

    /// <summary>
    /// Performs the same handover as the end of CountDown, without the wait.
    /// </summary>
    public void SkipIntro()
    {
        introCamera.gameObject.SetActive(false);
        vehicleCamera.gameObject.SetActive(true);

        foreach (GameObject ai in allAiCars)
        {
            ai.GetComponent<RCC_CarControllerV3>().canControl = true;
        }

        playerVehicle.SendMessage("EnableController");
        vehicleCamera.enabled = true;
        vehicleCamera.SetPlayerCar(playerVehicle);
        introCamera.gameObject.SetActive(false);
        gameplayCanvas.SetActive(true);
        skipUIButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies the settings for the current mode and then advances it. Mode 1 applies the close
    /// view (height 0.76, damping 10, child moved forward to z 1.13) and becomes 2. Mode 2 applies
    /// the far view (height 1, damping 3, child at z -3) and wraps back to 1.
    /// </summary>
    public void SwitchCamMode()
    {
        AudioManager.Instance.PlayClick();
        if (CameraMode == 1)
        {
            vehicleCamera.height = 0.76f;
            vehicleCamera.rotationDamping = 10f;
            vehicleCamera.transform.GetChild(0).transform.localPosition = new Vector3(0f, -0.35f, 1.13f);
        }
        else
        {
            vehicleCamera.height = 1f;
            vehicleCamera.rotationDamping = 3f;
            vehicleCamera.transform.GetChild(0).transform.localPosition = new Vector3(0f, 0f, -3f);
        }

        CameraMode++;
        if (CameraMode > 2)
            CameraMode = 1;
    }
}
