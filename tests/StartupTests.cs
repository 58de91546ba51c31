/*
 * Plays the start from the loading scene through the permission popup to the main menu. It also
 * checks how saved gold and older coin keys are loaded, shown and written back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartupTests : GameTest
{
    [Fact]
    public void LoadingHoldsTheMenuBehindThePermissionPopup()
    {
        // Loading finishes within 2.5 seconds, but the scene stays on Loading until permission is
        // given, even two seconds later.
        Run("wait 2.5");
        Assert.NotNull(Find("PermissionPopUp"));
        Assert.Equal("READY!!", Label("LoadingText"));
        Assert.Equal(1f, Find("LoadingBar").GetComponent<UnityEngine.UI.Slider>().value);
        Run("wait 2");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);

        Run("click MoveToScene GivePermission", "wait 0.5");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("MENU_MainMenu"));
    }

    [Fact]
    public void PermissionIsAskedOnTheFirstRunOnly()
    {
        // Both starts use the same temp file and the first saves its PlayerPrefs, so the second
        // reaches MainMenu in 2.5 seconds without a click.
        string file = Path.GetTempFileName();
        Scenes.Start(file);
        ToMenu();
        PlayerPrefs.Save();

        Scenes.Start(file);
        Run("wait 2.5");
        File.Delete(file);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GoldIsLoadedShownAndSaved()
    {
        PlayerPrefs.SetInt("Gold", 120);
        ToMenu();
        Assert.Equal("120", Label("GoldText"));

        Run("click GameManager AddGold 30");
        Assert.Equal("150", Label("GoldText"));
        Assert.Equal(150, Pref("Gold"));
    }

    [Fact]
    public void PreviousGameCoinsReplaceTheGoldOnce()
    {
        // PlayerCoins replaces the gold rather than adding to it, giving 300 not 420. The key is
        // then zeroed, so the 305 after reloading shows the coins are not applied twice.
        PlayerPrefs.SetInt("Gold", 120);
        PlayerPrefs.SetInt("PlayerCoins", 300);
        ToMenu();
        Assert.Equal("300", Label("GoldText"));
        Assert.Equal(0, Pref("PlayerCoins"));

        Run("click GameManager AddGold 5", "click MoveToScene ChangeScene 1", "wait 1.5");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("305", Label("GoldText"));
    }
}
