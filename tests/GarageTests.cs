/*
 * Drives the garage and shop screens through clicked commands. It checks prices, gold, the saved
 * ownership and selection keys, and the analytics, audio and ads lines written to the output. The
 * constructor runs after the base class has restarted the game and reached the main menu, so every
 * test starts in the garage with empty PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class GarageTests : GameTest
{
    public GarageTests()
    {
        ToMenu();
        Run("click MainMenu ShowMENU_Garage");
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so this tells whether a showroom part is
    /// currently displayed.
    /// </summary>
    static bool Shown(string part) => Find(part) != null;

    [Fact]
    public void SwitchingWrapsAtBothEndsAndShowsBuyOrSelect()
    {
        // From the first vehicle, stepping back wraps to the last one, Monster, which is not owned
        // and so reads Buy with its price of 3000.
        Run("click Garage SwitchVehicle -1");
        Assert.Equal("Monster", Label("VehicleTitle"));
        Assert.Equal("Buy", Label("BuyOrSelect"));
        Assert.Equal("3000", Label("Price"));
        Assert.True(Shown("Monster"));
        Assert.False(Shown("Buggy"));

        // Stepping forward from the last vehicle wraps to Buggy, which is already owned, so the
        // price label is empty and the button reads Select.
        Run("click Garage SwitchVehicle 1");
        Assert.Equal("Buggy", Label("VehicleTitle"));
        Assert.Equal("Select", Label("BuyOrSelect"));
        Assert.Equal("", Label("Price"));
        Assert.True(Shown("Buggy"));
    }

    [Fact]
    public void BuyingACarTakesItsPriceAndSelectsIt()
    {
        // The gold pack is bought first so the gold covers vehicle 1. The 500 left is what remains
        // after its price, and the purchase also saves ownership and selection and opens the
        // customize menu.
        Run("click Shop BoughtGoldPack_1", "click Garage SwitchVehicle 1", "click Garage TrySelectVehicle");
        Assert.Equal(500, CG_GameManager.Instance.Gold);
        Assert.Equal(1, Pref("OwnedCarIndex1"));
        Assert.Equal(1, Pref("SelectedVehicleIndex"));
        Assert.NotNull(Find("MENU_Customize"));
        Assert.Contains("analytics: Shop Garage=Bought vehicle 1", Output);

        // Selecting vehicle 0 and then the owned vehicle 1 again must not charge twice, so gold
        // stays at 500.
        Run("click Garage SwitchVehicle -1", "click Garage TrySelectVehicle", "click Garage SwitchVehicle 1", "click Garage TrySelectVehicle");
        Assert.Equal(500, CG_GameManager.Instance.Gold);
        Assert.Equal(1, Pref("SelectedVehicleIndex"));
    }

    [Fact]
    public void WithoutEnoughGoldTheCarIsRefusedAndTheShopOpens()
    {
        // With no gold added, selecting vehicle 1 fails: the not_enough sound plays, the shop
        // opens, and neither key is written.
        Run("click Garage SwitchVehicle 1", "click Garage TrySelectVehicle");
        Assert.Contains("audio: not_enough plays once", Output);
        Assert.NotNull(Find("MENU_IapShop"));
        Assert.Equal(0, Pref("OwnedCarIndex1"));
        Assert.Equal(0, Pref("SelectedVehicleIndex"));
    }

    [Fact]
    public void ItemsAreBoughtSelectedAndShownOnTheShowroomCar()
    {
        // The weapon's price is taken from the 800 added, leaving 50, and only the bought weapon's
        // model is shown.
        Run("click GameManager AddGold 800", "click MainMenu ShowMENU_Weapons", "click Garage TrySelectWeapon 1");
        Assert.Equal(50, CG_GameManager.Instance.Gold);
        Assert.Contains("analytics: Shop Garage=Bought weapon 1", Output);
        Assert.Equal("Selected", Find("SpikesItem").transform.Find("State").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Shown("Spikes"));
        Assert.False(Shown("Ram"));

        // Boost 2 is refused with 50 gold, while character 0 is selected without a purchase and
        // its model appears.
        Run("click Garage TrySelectBoost 2", "click Garage TrySelectCharacter 0");
        Assert.Contains("audio: not_enough plays once", Output);
        Assert.Equal(0, Pref("Boost_2"));
        Assert.True(Shown("Driver"));
    }

    [Fact]
    public void ItemLabelsReadSelectUnlockOrSelected()
    {
        // Racer is bought with the 750 added and then Driver is selected again, so all three label
        // states can be read at once.
        Run("click GameManager AddGold 750", "click MainMenu ShowMENU_Characters", "click Garage TrySelectCharacter 1", "click Garage TrySelectCharacter 0");
        UnityEngine.UI.Text State(string item) => Find(item + "Item").transform.Find("State").GetComponent<UnityEngine.UI.Text>();
        UnityEngine.UI.Text Price(string item) => Find(item + "Item").transform.Find("Price").GetComponent<UnityEngine.UI.Text>();
        Assert.Equal("Selected", State("Driver").text);
        Assert.Equal("Selected", Price("Driver").text);
        Assert.Equal("Select", State("Racer").text);
        Assert.Equal("Select", Price("Racer").text);
        Assert.Equal("Unlock", State("Ace").text);
        Assert.Equal("1500", Price("Ace").text);
    }

    [Fact]
    public void PurchasesAddGoldWithParticlesFlyingToTheLabel()
    {
        // The three purchases together bring the fresh balance to 36000, and Particle0 is aimed at
        // the gold label.
        Run("click Shop BoughtGoldPack_2", "click Shop BoughtGoldPack_3", "click Shop BoughtSpecialOffer_1");
        Assert.Equal(36000, CG_GameManager.Instance.Gold);
        Assert.Equal("36000", Label("GoldText"));
        Particle particle = Find("Particle0").GetComponent<Particle>();
        Assert.Same(Find("GoldText").transform, particle.Target);
        // Between the 0.6 and 1.1 second marks the particle closes 100 units on its target, about
        // 200 per second, checked to one decimal place.
        Run("wait 0.6");
        float distance = Vector3.Distance(particle.Target.position, particle.transform.position);
        Run("wait 0.5");
        Assert.Equal(distance - 100f, Vector3.Distance(particle.Target.position, particle.transform.position), 1);

        // Once the earlier particles have had time to finish, a no-ads purchase leaves Particle0
        // showing a star sprite with no target.
        Run("wait 2", "click Shop BoughtNoAds");
        Assert.Equal(1, Pref("NoAdsUnlocked"));
        Assert.Equal("star", Find("Particle0").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Null(Find("Particle0").GetComponent<Particle>().Target);
    }

    [Fact]
    public void RewardedVideosGrantGoldOnceWatched()
    {
        // Each video logs one line, counted by splitting the output on it, and the two rewards
        // together come to 515.
        Run("click Shop WatchVideoForGold", "click Shop WatchVideoForExtraGold");
        Assert.Equal(2, Output.Split("ads: rewarded video shown").Length - 1);
        Assert.Equal(515, CG_GameManager.Instance.Gold);
    }
}
