/*
 * Builds the arena scene's objects and wires them into the public fields of the gameplay, HUD and
 * arena scripts. The shared pieces come first from the Scenes helpers: properties, player cars,
 * audio, loader and fader. Then come the cameras, lights, spawn points, the HUD canvas tree, the
 * arena handler with its effect pools, and the AI cars that make up each level. Only fields are
 * set here; the scripts themselves act once the engine runs frames.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Arena()
    {
        Make("Properties").AddComponent<TCS_Properties>();
        PlayerVehicles();
        Audio();
        Loader(2, false, null);
        Fader();

        // The error panel starts inactive, with its text label as a child, so the error script can
        // fill the label and show the panel later.
        TCS_Error error = Make("Error").AddComponent<TCS_Error>();
        error.content = MakeUI("ErrorPanel", error.gameObject, false);
        error.infoText = Label("ErrorText", error.content);

        // The intro camera gets the "IntroCamera" tag, so scripts can look it up by tag.
        GameObject introCamera = Make("IntroCamera", null, true, typeof(Camera), typeof(FlareLayer), typeof(Animator));
        introCamera.tag = "IntroCamera";
        // The follow script sits on the parent, and the Camera is a child held 3 units back along
        // local z, so the view trails the point the follower places.
        GameObject vehicleCamera = Make("VehicleCamera", null, true, typeof(TCS_VehicleCamera));
        Make("VehicleView", vehicleCamera, true, typeof(Camera), typeof(FlareLayer)).transform.localPosition = new Vector3(0f, 0f, -3f);
        Make("Sun").AddComponent<Light>().flare = Art<Flare>("sun_flare");
        Make("Floodlight").AddComponent<Light>().flare = Art<Flare>("flood_flare");

        // Four spawn points sit at the corners of a 40 by 40 square. Even i picks +x and i below 2
        // picks +z: i=0 gives (20,0,20), i=1 (-20,0,20), i=2 (20,0,-20) and i=3 (-20,0,-20).
        for (int i = 0; i < 4; i++)
        {
            GameObject point = Make("AiSpawnPoint" + i);
            point.tag = "AiSpawnPoint";
            point.transform.position = new Vector3(20f * (i % 2 == 0 ? 1 : -1), 0f, i < 2 ? 20f : -20f);
        }
        GameObject platform = Make("TrophyPlatform", null, true, typeof(Animator));
        platform.tag = "TropheyPlatform";
        Make("Waypoints").AddComponent<RCC_AIWaypointsContainer>();

        // The gameplay handler runs in arena mode and spawns the player at the PlayerSpawn object,
        // which stays at the origin.
        TCS_GameplayHandler gameplay = Make("GameplayHandler").AddComponent<TCS_GameplayHandler>();
        gameplay._gameType = TCS_GameplayHandler.GameType.arenaMode;
        gameplay.spawnPoint = Make("PlayerSpawn").transform;

        TCS_MenuHandlerGameplay hud = Make("MenuHandler").AddComponent<TCS_MenuHandlerGameplay>();
        GameObject canvas = MakeUI("GameplayCanvas");
        hud.gameplayCanvas = canvas;
        hud.totalEnergyBar = Bar("EnergyBar", canvas);
        hud.nosBar = Bar("NitroBar", canvas);
        hud.totalPointsLabel = Label("CoinsLabel", canvas);
        hud.enemiesLeftLabel = Label("EnemiesLabel", canvas);
        GameObject overSpeedBar = MakeUI("OverSpeedBar", canvas);
        hud.overSpeedBarAnimator = overSpeedBar.AddComponent<Animator>();
        hud.overSpeedBarText = Label("OverSpeedCoins", overSpeedBar);
        hud.tiltInfo = MakeUI("TiltInfo", canvas, false);
        hud.optionsMenu = MakeUI("OptionsMenu", null, false);
        // The sound button starts with the "sound_on" sprite, and that same sprite becomes the ON
        // state, so the two match at start.
        hud.soundSprite = Picture("SoundButton", hud.optionsMenu, "sound_on");
        hud.soundsONSprite = hud.soundSprite.sprite;
        hud.soundsOFFSprite = Art<Sprite>("sound_off");
        // The game-over canvas starts hidden; the title and score labels of its panel script are
        // children of it.
        hud.gameoverCanvas = MakeUI("GameOverCanvas", null, false);
        TCS_GameOverPanel gameOverPanel = hud.gameoverCanvas.AddComponent<TCS_GameOverPanel>();
        gameOverPanel.titleText = Label("Title", hud.gameoverCanvas);
        gameOverPanel.scoreText = Label("Score", hud.gameoverCanvas);

        TCS_ArenaHandler arena = Make("ArenaHandler").AddComponent<TCS_ArenaHandler>();
        // Only the explosion pool carries a sound; each pool holds three systems from Effects.
        arena.ExplosionPS = Effects("Explosion", true);
        arena.SparkPS = Effects("Spark", false);
        arena.gameplayCanvas = canvas;
        arena.skipUIButton = MakeUI("SkipButton");
        arena.MENU_Revive = MakeUI("MENU_Revive");
        arena.UI_LevelSelection = MakeUI("UI_LevelSelection", null, false);
        // Each AI car is built once. Both levels reference carA and carB as the same objects, and
        // only the second level adds carC.
        GameObject carA = AICar("AICarA"), carB = AICar("AICarB"), carC = AICar("AICarC");
        arena.Levels = new[]
        {
            new TCS_ArenaHandler.ArenaLevel { AiCars = new[] { carA, carB } },
            new TCS_ArenaHandler.ArenaLevel { AiCars = new[] { carA, carB, carC } }
        };
    }

    /// <summary>A pool of three particle systems, each held a metre up.</summary>
    static ParticleSystem[] Effects(string name, bool withSound)
    {
        // There are three systems, each named after name plus its index (Explosion0 to Explosion2,
        // for example) and placed at (0,1,0).
        ParticleSystem[] pool = new ParticleSystem[3];
        for (int i = 0; i < pool.Length; i++)
        {
            GameObject effect = Make(name + i);
            effect.transform.position = new Vector3(0f, 1f, 0f);
            pool[i] = effect.AddComponent<ParticleSystem>();
            if (withSound)
                effect.AddComponent<AudioSource>().clip = Art<AudioClip>("explosion");
        }
        return pool;
    }

    static GameObject AICar(string name)
    {
        // The car comes from EngineHost.Prefab and gets a Rigidbody, the car controller and
        // TCS_AIHealth, which reacts to collisions with the player's car.
        GameObject car = EngineHost.Prefab(name);
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<TCS_AIHealth>();
        return car;
    }
}
