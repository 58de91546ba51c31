/*
 * Plays the main menu, which each test's constructor reaches, and checks menu switching and its
 * slide animations, the special-offer visit counter, and audio volumes and muting as seen in the
 * logged lines. It also covers settings, mode locks, showroom animation, push messages, remote
 * config and the component type check. Waits advance game time so that tweens and timed sequences
 * finish between assertions. PlayerPrefs start empty, so defaults such as high quality and unmuted
 * audio hold.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    public MenuTests()
    {
        ToMenu();
    }

    [Fact]
    public void MenusSwitchWithSlidingButtonsAndTheShopOpensOverThem()
    {
        // Leaving the main menu plays its button slides in reverse, while the garage's
        // SelectButton starts away from its rest position.
        Run("click MainMenu ShowMENU_Garage");
        Assert.True(Find("MainMenu").GetComponent<CG_MainMenu>().MENU_MainMenu.GetComponentsInChildren<TCS_ButtonSlideAnimation>()[0].Reverse);
        Assert.NotEqual(Vector3.zero, Find("SelectButton").transform.localPosition);
        // After 1.1 seconds the slides have finished: the main menu is inactive and SelectButton
        // sits at zero.
        Run("wait 1.1");
        Assert.Null(Find("MENU_MainMenu"));
        Assert.Equal(Vector3.zero, Find("SelectButton").transform.localPosition);

        // The shop opens on top of the garage without deactivating it, and hiding the shop removes
        // only the shop.
        Run("click MainMenu ShowMENU_IapShop");
        Assert.NotNull(Find("MENU_IapShop"));
        Assert.NotNull(Find("MENU_Garage"));
        Run("click MainMenu HideMENU_IapShop");
        Assert.Null(Find("MENU_IapShop"));

        Run("click MainMenu ShowMENU_MainMenu", "wait 1.1", "click MainMenu ShowMENU_Settings", "wait 1.1");
        Assert.Null(Find("MENU_MainMenu"));
        Assert.NotNull(Find("MENU_Settings"));
    }

    [Fact]
    public void SpecialOfferShowsOnEveryThirdGarageOrShopVisit()
    {
        // CG_IAP_SpecialOffer counts garage and shop visits. The first two visits show no offer,
        // the third (here the shop) brings the count to 3 and shows it, and the fourth shows none
        // again.
        Run("click MainMenu ShowMENU_Garage", "click MainMenu ShowMENU_Garage");
        Assert.Null(Find("SpecialOffer_Garage"));
        Run("click MainMenu ShowMENU_IapShop");
        Assert.Equal(3, Pref("CG_IAP_SpecialOffer"));
        Assert.NotNull(Find("SpecialOffer_Shop"));
        Run("click MainMenu ShowMENU_Garage");
        Assert.Null(Find("SpecialOffer_Garage"));
    }

    [Fact]
    public void SoundFollowsTheMuteSetting()
    {
        // Unmuted, the water loop plays at 0.15 and the music at 0.2.
        Run("click AudioManager PlayClick", "click AudioManager WaterSplashLoop true");
        Assert.Contains("audio: click plays once", Output);
        AudioManager audio = AudioManager.Instance;
        Assert.Equal(0.15f, audio.Audio_WaterSplashLoop.volume);
        Assert.Equal(0.2f, audio.Audio_Music.volume);
        // The clip is picked at random from the jump set, so only the shared name prefix is
        // checked.
        audio.PlayRandomSingleShot(audio.Audio_Jump);
        Assert.Contains("audio: jump_", Output);

        // A coin count of 3 plays the coins clip three times within half a second, counted by
        // splitting the output.
        Run("click AudioManager PlayCoinSound 3", "wait 0.5");
        Assert.Equal(3, Output.Split("audio: coins").Length - 1);
    }

    [Fact]
    public void MuteSilencesClicksAndTheRestOfACoinSequence()
    {
        // Muting right after the first of four coin clips stops the rest of the sequence, so a
        // single coins line appears over the following second.
        Run("click AudioManager PlayCoinSound 4", "click AudioManager Mute true", "wait 1", "click AudioManager PlayClick");
        Assert.Equal(1, Output.Split("audio: coins").Length - 1);
        Assert.DoesNotContain("audio: click", Output);
        Assert.Equal(0f, AudioManager.Instance.Audio_Music.volume);
        // A loop started while muted begins at volume 0.
        Run("click AudioManager WaterSplashLoop true");
        Assert.Equal(0f, AudioManager.Instance.Audio_WaterSplashLoop.volume);
    }

    [Fact]
    public void SavedMuteSilencesTheMusicAtLaunch()
    {
        // The key is written before scene 1 loads, so the audio manager reads it at launch and
        // even a coin sound logs nothing.
        PlayerPrefs.SetInt("MuteAudio", 1);
        Run("click MoveToScene ChangeScene 1", "wait 1.5", "click AudioManager PlayCoinSound 2", "wait 0.5");
        Assert.True(AudioManager.Instance.Muted);
        Assert.Equal(0f, AudioManager.Instance.Audio_Music.volume);
        Assert.DoesNotContain("audio: coins", Output);
    }

    [Fact]
    public void QuitEndsTheGameAndMoreGamesShows()
    {
        Run("click MainMenu MoreGames");
        Assert.Contains("more games: shown", Output);
        Run("click MainMenu QuitGame");
        // QuitGame only raises the host's quit flag, which the test reads.
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void GraphicsButtonsLightForTheQualityLevelAndFlaresToggle()
    {
        // With fresh PlayerPrefs the high quality button is lit and lens flares are on.
        Run("click MainMenu ShowMENU_Settings");
        Assert.Equal("low_off", Find("GraphicsLow").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("medium_off", Find("GraphicsMedium").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("high_on", Find("GraphicsHigh").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("flares_on", Find("LensFlares").GetComponent<UnityEngine.UI.Image>().sprite.name);

        // Each Check flips the LensFlares key between 0 and 1 and swaps the sprite to match.
        Run("click LensFlares Check");
        Assert.Equal(0, Pref("LensFlares"));
        Assert.Equal("flares_off", Find("LensFlares").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Run("click LensFlares Check");
        Assert.Equal(1, Pref("LensFlares"));
    }

    [Fact]
    public void ModesBeyondTheFirstTwoAreLockedUntilPurchased()
    {
        // A locked mode has its collider disabled so it cannot be clicked, and it shows its price
        // label. Mode1 is open and Mode2 is locked.
        Run("click MainMenu ShowMENU_Areas");
        Assert.True(Find("Mode1").GetComponent<BoxCollider>().enabled);
        Assert.False(Find("Mode1").transform.Find("Price Label").gameObject.activeSelf);
        Assert.False(Find("Mode2").GetComponent<BoxCollider>().enabled);
        Assert.True(Find("Mode2").transform.Find("Price Label").gameObject.activeSelf);

        // Purchasing mode 2 enables its collider and hides the price.
        Run("click LevelHandler Purchase 2");
        Assert.True(Find("Mode2").GetComponent<BoxCollider>().enabled);
        Assert.False(Find("Mode2").transform.Find("Price Label").gameObject.activeSelf);
    }

    [Fact]
    public void ShowroomLightsSirenMovementAndPulsesRun()
    {
        // The first 1.1 seconds let the menu settle before the starting values are read. Three
        // more seconds must move the police car, change the badge scale, tint the left light and
        // vary the red light's intensity.
        Run("wait 1.1");
        Vector3 patrol = Find("PoliceCar").transform.localPosition;
        Vector3 badge = Find("PlayBadge").transform.localScale;
        Run("wait 3");
        Assert.NotEqual(patrol, Find("PoliceCar").transform.localPosition);
        Assert.NotEqual(badge, Find("PlayBadge").transform.localScale);
        Assert.NotEqual(Color.white, Find("LeftLight").GetComponent<Light>().color);
        Assert.NotEqual(1f, Find("RedLight").GetComponent<Light>().intensity);
    }

    [Fact]
    public void PushMessagesAndTokensAreLoggedAndConfigIsActivated()
    {
        // The logged push data joins the key and value with no separator, while the analytics line
        // keeps them apart.
        Run("token abc123", "push pushnot_freegold 100");
        Assert.Contains("Received Registration Token: abc123", Output);
        Assert.Contains("Data: pushnot_freegold100", Output);
        Assert.Contains("analytics: notification_gifts key_value=pushnot_freegold 100", Output);
        // Remote config activation completes after the command returns, so the output is polled
        // for up to 2000 ms.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => Output.Contains("remote config: activated"), 2000));
    }

    [Fact]
    public void IsSameOrSubclassOfTellsTheComponentsType()
    {
        // The music component counts as a Behaviour but not as a Camera.
        Component music = AudioManager.Instance.Audio_Music;
        Assert.True(music.IsSameOrSubclassOf<Behaviour>());
        Assert.False(music.IsSameOrSubclassOf<Camera>());
    }
}
