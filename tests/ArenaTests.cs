/*
 * Plays the arena scene end to end through text commands given to Run, such as click, set,
 * collide, wait, pause and resume, then checks game objects, saved prefs, HUD labels and the
 * logged Output. Most tests enter through ToArena with a level and then click SkipIntro, so the AI
 * cars can move at once. Level 0 is expected to bring two AI cars and level 1 three.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ArenaTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so each use reads TCS_ArenaHandler.Instance again, which matters after a
    /// test reloads the arena.
    /// </summary>
    static TCS_ArenaHandler Arena => TCS_ArenaHandler.Instance;

    /// <summary>
    /// Sends one collide command per hit, player first and the AI car second. The tests expect each
    /// hit to take 25 off an AI car's health and 10 off the player's.
    /// </summary>
    static void Hit(string aiCar, int times)
    {
        for (int i = 0; i < times; i++)
            Run("collide " + Player.name + " " + aiCar);
    }

    [Fact]
    public void TheSelectedCarSpawnsWithFrozenAICarsUntilTheCountdownEnds()
    {
        ToMenu();
        // The 1000 gold lets the car at garage index 1 be bought and selected. The later name
        // check expects that car to be the Muscle.
        Run("click GameManager AddGold 1000", "click MainMenu ShowMENU_Garage", "click Garage SwitchVehicle 1", "click Garage TrySelectVehicle");
        // The 1.5 second wait lets the switch to scene 2 finish before its objects are looked up.
        // Other tests wait the same after a scene change.
        Run("click MoveToScene ChangeScene 2", "wait 1.5");
        Assert.NotNull(Find("UI_LevelSelection"));
        // CurrentLevel has to be set before StartGame, which spawns the player and the AI cars for
        // that level.
        Run("set GameplayHandler TCS_GameplayHandler.CurrentLevel 1", "click GameplayHandler StartGame");

        Assert.Equal("Muscle(Clone)", Player.name);
        Assert.Null(Find("UI_LevelSelection"));
        Assert.Equal(3, Arena.allAiCars.Count);
        // Until the countdown ends, no AI car may drive, and each must stand exactly on one of the
        // spawn points, distance 0.
        Assert.All(Arena.allAiCars, ai => Assert.False(ai.GetComponent<RCC_CarControllerV3>().canControl));
        Assert.All(Arena.allAiCars, ai => Assert.Contains(Arena.aiSpawnPositions, point => Vector3.Distance(point.position, ai.transform.position) == 0f));
        Assert.Equal(1, Pref("TotalArenaPlays"));
        Assert.Equal(1, Pref("TotalPlays"));

        // Without SkipIntro, 5.1 seconds is enough for the countdown to end on its own. After it
        // the intro camera and skip button are gone, and the vehicle camera and gameplay canvas
        // are up.
        Run("wait 5.1");
        Assert.All(Arena.allAiCars, ai => Assert.True(ai.GetComponent<RCC_CarControllerV3>().canControl));
        Assert.Null(Find("IntroCamera"));
        Assert.NotNull(Find("VehicleCamera"));
        Assert.NotNull(Find("GameplayCanvas"));
        Assert.Null(Find("SkipButton"));
    }

    [Fact]
    public void BotGameReloadsTheArenaStraightIntoLevelZero()
    {
        ToArena(1);
        // CancelF with true is the bot-game path: it reloads the arena straight at level 0 instead
        // of showing level selection.
        Run("click ArenaHandler CancelF true", "wait 0.1");
        Assert.Equal(1, Pref("EndGameToMultiplayer"));
        Assert.Null(Find("UI_LevelSelection"));
        Assert.Equal(0, TCS_GameplayHandler.Instance.CurrentLevel);
        Assert.Equal(2, Arena.allAiCars.Count);
        Assert.NotNull(Player);
    }

    [Fact]
    public void TheCameraFollowsTheCarAndSwitchesBetweenCloseAndFarViews()
    {
        ToArena(0);
        Run("click ArenaHandler SkipIntro");
        Assert.True(Arena.allAiCars[0].GetComponent<RCC_CarControllerV3>().canControl);
        Transform rig = Find("VehicleCamera").transform;
        // The rig is expected 1 up and 6 back along -z from the car's forward.
        Assert.Equal(new Vector3(0f, 1f, -6f), rig.position);

        // Yaw 90 points the car's forward along +x. After 3 seconds the rig should have followed
        // round to yaw 90 and sit 6 behind at x -6. The last argument 0 compares both values
        // rounded to whole numbers.
        Run("set " + Player.name + " Transform.eulerAngles 0,90,0", "wait 3");
        Assert.Equal(90f, rig.eulerAngles.y, 0);
        Assert.Equal(-6f, rig.position.x, 0);

        // The first switch gives the close view, with a lower height, stiffer damping and the
        // camera child moved in front of the rig. The second switch restores height 1, damping 3
        // and the child 3 units back.
        Run("click ArenaHandler SwitchCamMode");
        Assert.Equal(0.76f, Arena.vehicleCamera.height);
        Assert.Equal(10f, Arena.vehicleCamera.rotationDamping);
        Assert.Equal(new Vector3(0f, -0.35f, 1.13f), rig.GetChild(0).localPosition);
        Run("click ArenaHandler SwitchCamMode");
        Assert.Equal(1f, Arena.vehicleCamera.height);
        Assert.Equal(3f, Arena.vehicleCamera.rotationDamping);
        Assert.Equal(new Vector3(0f, 0f, -3f), rig.GetChild(0).localPosition);
        Assert.Equal(1, Arena.CameraMode);
    }

    [Fact]
    public void TheHudShowsEnergyNitroCoinsEnemiesAndOverSpeed()
    {
        ToArena(0);
        // At speed 30 the over-speed bar shows, and its coins are kept apart from totalCoins while
        // it lasts.
        Run("click ArenaHandler SkipIntro", "set " + Player.name + " Rigidbody.velocity 0,0,30", "wait 1");
        Assert.True(Find("OverSpeedBar").GetComponent<Animator>().GetBool("BarEnabled"));
        Assert.Equal(Player.overSpeedCoins.ToString(), Label("OverSpeedCoins"));
        Assert.Equal(0, Player.totalCoins);

        // Dropping to speed 10 closes the bar and moves the coins earned during it into
        // totalCoins, which should then be 9 to 11 after about a second of over-speed.
        Run("set " + Player.name + " Rigidbody.velocity 0,0,10", "wait 0.2");
        Assert.False(Find("OverSpeedBar").GetComponent<Animator>().GetBool("BarEnabled"));
        Assert.InRange(Player.totalCoins, 9, 11);
        Assert.Equal(Player.totalCoins.ToString(), Label("CoinsLabel"));
        Assert.Equal("0/2", Label("EnemiesLabel"));
        Assert.Equal(1f, Find("NitroBar").GetComponent<UnityEngine.UI.Slider>().value);
        // The energy slider shows totalEnergy as a 0 to 1 fraction, compared to 2 decimal places.
        // The short drive must already have drained some energy.
        Assert.Equal(Player.totalEnergy / 100f, Find("EnergyBar").GetComponent<UnityEngine.UI.Slider>().value, 2);
        Assert.True(Player.totalEnergy < 99f);
    }

    [Fact]
    public void HitsSparkAndAllAICarsDestroyedWinsOnThePlatform()
    {
        ToArena(0);
        Run("click ArenaHandler SkipIntro");
        // One hit leaves the AI car at 75 and the player at 90, and places a spark from the pool.
        Hit("AICarA(Clone)", 1);
        Assert.Contains("particles: Spark0", Output);
        Assert.Equal(75f, Find("AICarA(Clone)").GetComponent<TCS_AIHealth>().health);
        Assert.Equal(90f, Player.PlayerHealth);
        // Three more hits take the AI car from 75 to 0, which removes it with an explosion and its
        // sound.
        Hit("AICarA(Clone)", 3);
        Assert.Null(Find("AICarA(Clone)"));
        Assert.Contains("particles: Explosion0", Output);
        Assert.Contains("audio: explosion plays", Output);
        // The enemies label updates after a short wait. The trophy platform stays down while one
        // AI car remains.
        Run("wait 0.1");
        Assert.Equal("1/2", Label("EnemiesLabel"));
        Assert.False(Find("TrophyPlatform").GetComponent<Animator>().GetBool("PlatformEngaged"));

        // Four hits take the last AI car from 100 to 0. That raises the platform, plays the win on
        // the intro camera and freezes the player's rigidbody. 3.6 seconds later the arena handler
        // is disabled and the rigidbody is free again.
        Hit("AICarB(Clone)", 4);
        Assert.True(Find("TrophyPlatform").GetComponent<Animator>().GetBool("PlatformEngaged"));
        Assert.True(Find("IntroCamera").GetComponent<Animator>().GetBool("Win"));
        Assert.True(Player.GetComponent<Rigidbody>().isKinematic);
        Run("wait 3.6");
        Assert.False(Arena.enabled);
        Assert.False(Player.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void OutOfHealthThePlayerStopsAndRevivesAfterAVideoOrGivesUp()
    {
        ToArena(0);
        // Raising the AI car's health to 1000 lets it survive ten hits (250 damage), while the
        // same ten hits take the player from 100 to 0.
        Run("click ArenaHandler SkipIntro", "set AICarA(Clone) TCS_AIHealth.health 1000");
        Hit("AICarA(Clone)", 10);
        Assert.NotNull(Find("MENU_Revive"));
        Assert.False(Player.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal(0f, Player.healthBar.value);

        // Reviving goes through a rewarded video and restores full health, the health bar and
        // control.
        Run("click ArenaHandler RevivePlayer");
        Assert.Contains("ads: rewarded video shown", Output);
        Assert.Equal(100f, Player.PlayerHealth);
        Assert.Equal(1f, Player.healthBar.value);
        Assert.True(Player.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Null(Find("MENU_Revive"));

        // Emptying health a second time and then calling game over replaces the revive menu with
        // the Game Over screen and an interstitial ad.
        Hit("AICarA(Clone)", 10);
        Run("click ArenaHandler CallGameOver", "wait 0.1");
        Assert.Null(Find("MENU_Revive"));
        Assert.Equal("Game Over", Label("Title"));
        Assert.Contains("ads: interstitial shown", Output);
    }

    [Fact]
    public void ComingBackFromPauseMidRunLosesAndContinueRefillsEnergy()
    {
        ToArena(0);
        // Pausing alone shows no game-over screen; the run counts as lost only once the game
        // resumes.
        Run("click ArenaHandler SkipIntro", "pause");
        Assert.Null(Find("GameOverCanvas"));
        Run("resume", "wait 0.1");
        Assert.Equal("Game Over", Label("Title"));
        Assert.Equal(Player.totalCoins.ToString(), Label("Score"));
        // A loss by pause shows no interstitial, logs the level as failed and leaves time stopped
        // and audio paused.
        Assert.DoesNotContain("ads: interstitial", Output);
        Assert.Contains("analytics: Gameplay Levels=Level failed 0", Output);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);

        Run("click GameplayHandler ContinueToGame");
        Assert.Equal(100f, Player.totalEnergy);
    }

    [Fact]
    public void AnEmptyBatteryEndsTheRunOnce()
    {
        ToArena(0);
        // 0.02 energy runs out within 0.2 seconds. The Out Of Battery screen then scores the saved
        // gold, not the run's coins as after a pause loss, and energy stops at 0.
        Run("click ArenaHandler SkipIntro", "set " + Player.name + " TCS_PlayerHandler.totalEnergy 0.02", "wait 0.2");
        Assert.Equal("Out Of Battery", Label("Title"));
        Assert.Equal(CG_GameManager.Instance.Gold.ToString(), Label("Score"));
        Assert.Equal(1, Pref("ratenow"));
        Assert.Equal(0f, Player.totalEnergy);
    }

    [Fact]
    public void AWinUnlocksTheNextLevelOfThisSceneOnly()
    {
        ToArena(1);
        // Winning level 1 stores 2 as the unlocked count under this scene's own key.
        Run("click GameplayHandler OnAllPlayersLeft", "wait 0.1");
        Assert.Equal("You Win", Label("Title"));
        Assert.Contains("analytics: Gameplay Levels=Level finished 1", Output);
        Assert.Equal(2, Pref("Game_Arena_2_LevelsUnlocked"));

        // Restarting must put time back to 1. Winning level 0 afterwards must leave the stored
        // count at 2 rather than lowering it.
        Run("click MenuHandler RestartScene", "wait 1.5");
        Assert.Equal(1f, Time.timeScale);
        Run("set GameplayHandler TCS_GameplayHandler.CurrentLevel 0", "click GameplayHandler StartGame", "click GameplayHandler OnAllPlayersLeft", "wait 0.1");
        Assert.Equal("You Win", Label("Title"));
        Assert.Equal(2, Pref("Game_Arena_2_LevelsUnlocked"));
    }

    [Fact]
    public void TheRatePromptShowsOnEveryThirdGameOverAndBoughtOffAdsStayAway()
    {
        ToMenu();
        // No-ads is bought before the game starts, so no interstitial may appear in any of the
        // four game overs below.
        Run("click Shop BoughtNoAds", "click MoveToScene ChangeScene 2", "wait 1.5", "click GameplayHandler StartGame");
        Run("click ArenaHandler CallGameOver", "click ArenaHandler CallGameOver");
        Assert.DoesNotContain("rate me", Output);
        Run("click ArenaHandler CallGameOver", "click ArenaHandler CallGameOver");
        // Split gives one more piece than there are matches, so 2 means the prompt showed exactly
        // once in four game overs, and not among the first two.
        Assert.Equal(2, Output.Split("rate me: prompt shown").Length);
        Assert.Equal(1, Pref("ratenow"));
        Assert.DoesNotContain("ads: interstitial", Output);
    }

    [Fact]
    public void PauseOptionsSoundAndResetWork()
    {
        ToArena(0);
        GameObject options = Find("MenuHandler").GetComponent<TCS_MenuHandlerGameplay>().optionsMenu;
        // ShowMenu and HideMenu stop and restore time. The OptionsMenu button also pauses audio,
        // and EnableMenu TiltInfo swaps the options menu for the tilt info.
        Run("click ArenaHandler SkipIntro", "click MenuHandler ShowMenu OptionsMenu");
        Assert.True(options.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Run("click MenuHandler HideMenu OptionsMenu");
        Assert.False(options.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Run("click MenuHandler OptionsMenu");
        Assert.True(options.activeSelf);
        Assert.True(AudioListener.pause);
        Run("click MenuHandler EnableMenu TiltInfo");
        Assert.False(options.activeSelf);
        Assert.NotNull(Find("TiltInfo"));
        // A second OptionsMenu click resumes audio and time, although EnableMenu already hid the
        // options.
        Run("click MenuHandler OptionsMenu");
        Assert.False(AudioListener.pause);
        Assert.Equal(1f, Time.timeScale);

        // ResetCar is expected to bring the car back to the origin with zero velocity, whatever it
        // had before.
        Run("set " + Player.name + " Transform.position 5,0,5", "set " + Player.name + " Rigidbody.velocity 1,0,0", "click MenuHandler ResetCar");
        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.Equal(Vector3.zero, Player.GetComponent<Rigidbody>().velocity);

        Run("click MenuHandler MainMenu", "wait 1.5");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EnableSoundFlipsTheSavedVolume()
    {
        ToArena(0);
        // The saved PlayerVolume works inverted: 1 means muted, with volume 0 and the sound_off
        // icon, and 0 means full volume with sound_on.
        Run("click MenuHandler EnableSound");
        Assert.Equal(1, Pref("PlayerVolume"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound_off", Find("MenuHandler").GetComponent<TCS_MenuHandlerGameplay>().soundSprite.sprite.name);
        Run("click MenuHandler EnableSound");
        Assert.Equal(0, Pref("PlayerVolume"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("sound_on", Find("MenuHandler").GetComponent<TCS_MenuHandlerGameplay>().soundSprite.sprite.name);
    }

    [Fact]
    public void LensFlaresTurnedOffInTheMenuAreOffWhenTheArenaLoads()
    {
        ToMenu();
        // Check on the lens-flare setting turns flares off before the arena loads. The arena then
        // has no flare on the sun and disabled flare layers on the intro camera and on the vehicle
        // camera's first child.
        Run("click MainMenu ShowMENU_Settings", "click LensFlares Check", "click MoveToScene ChangeScene 2", "wait 1.5");
        Assert.Null(Find("Sun").GetComponent<Light>().flare);
        Assert.False(Find("IntroCamera").GetComponent<FlareLayer>().enabled);
        Assert.False(Arena.vehicleCamera.transform.GetChild(0).GetComponent<FlareLayer>().enabled);
    }

    [Fact]
    public void ExplosionAndSparkPoolsGoRoundRobin()
    {
        ToArena(0);
        for (int i = 1; i <= 4; i++)
        {
            Arena.SpawnExplosionPS(new Vector3(i, 9f, i));
            Arena.SpawnSparkPS(new Vector3(i, 9f, i));
        }
        // The expected positions fit three pooled objects per kind, used in turn: spawns 1 to 3
        // fill slots 0 to 2 and spawn 4 reuses slot 0. Every spawn is expected at y 1, whatever y
        // was passed.
        Assert.Equal(new Vector3(4f, 1f, 4f), Find("Explosion0").transform.position);
        Assert.Equal(new Vector3(2f, 1f, 2f), Find("Explosion1").transform.position);
        Assert.Equal(new Vector3(4f, 1f, 4f), Find("Spark0").transform.position);
        Assert.Equal(new Vector3(3f, 1f, 3f), Find("Spark2").transform.position);
    }

    [Fact]
    public void AnErrorShowsItsMessageAndHidesAfterThreeSeconds()
    {
        ToArena(0);
        Run("click Error ShowError Oops NotEnoughCoins");
        Assert.Equal("Oops", Label("ErrorText"));
        // The panel is still up at 2.8 seconds and gone by 3.1, which brackets a three-second
        // display.
        Run("wait 2.8");
        Assert.NotNull(Find("ErrorPanel"));
        Run("wait 0.3");
        Assert.Null(Find("ErrorPanel"));
    }
}
