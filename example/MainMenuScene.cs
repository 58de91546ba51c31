/*
 * Builds the main menu scene: managers for game state, audio, Firebase, shop and ads, the player
 * car list, the showroom car, and the menu panels. It also builds the garage, settings, level and
 * lighting objects that the menu scripts read. Most of the wiring passes objects created here into
 * another script's fields, such as the garage labels under MENU_Garage and the item rows under the
 * weapons, boosts and characters panels. Parts, Panel and Items are small builders whose returned
 * arrays or objects the caller stores. The scene ends with a loader set to scene 2 and the fader.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainMenu()
    {
        Make("GameManager").AddComponent<CG_GameManager>();
        Audio();
        Make("Firebase").AddComponent<FirebaseHandler>();
        Make("Shop").AddComponent<ShopHandler>();
        GameObject ads = Make("Ads");
        ads.AddComponent<AdsHandler>();
        ads.AddComponent<VideoAdHandler>();
        PlayerVehicles();

        // The gold label has no parent, carries the "GoldTextField" tag and starts at "0".
        Label("GoldText", null, "0").gameObject.tag = "GoldTextField";

        UIParticleHandler particles = MakeUI("UIParticles").AddComponent<UIParticleHandler>();
        particles.Coin = Art<Sprite>("coin");
        particles.Diamond = Art<Sprite>("diamond");
        particles.Star = Art<Sprite>("star");
        particles.Feather = Art<Sprite>("feather");
        particles.Puzzle = Art<Sprite>("puzzle");
        // Twelve particle images are children of the UIParticles object; each starts hidden with
        // the coin sprite and a Particle component.
        particles.Particles = new Particle[12];
        for (int i = 0; i < particles.Particles.Length; i++)
            particles.Particles[i] = Picture("Particle" + i, particles.gameObject, "coin", false).gameObject.AddComponent<Particle>();

        // Each of the four groups gets three child objects of the showroom car, created in the
        // order listed.
        CG_VehicleCustomization showroomCar = Make("ShowroomCar").AddComponent<CG_VehicleCustomization>();
        showroomCar.Vehicles = Parts(showroomCar.gameObject, "Buggy", "Muscle", "Monster");
        showroomCar.Characters = Parts(showroomCar.gameObject, "Driver", "Racer", "Ace");
        showroomCar.Boosts = Parts(showroomCar.gameObject, "Nitro", "Turbo", "Jet");
        showroomCar.Weapons = Parts(showroomCar.gameObject, "Ram", "Spikes", "Rockets");

        CG_MainMenu menu = Make("MainMenu").AddComponent<CG_MainMenu>();
        // Panels from Panel start active with their slide buttons. The IAP shop and both special
        // offers start hidden, and CG_IAP_SpecialOffer later decides whether an offer shows.
        menu.MENU_MainMenu = Panel("MENU_MainMenu", "PlayButton", "GarageButton", "ShopButton");
        menu.MENU_Garage = Panel("MENU_Garage", "SelectButton", "NextButton");
        menu.MENU_IapShop = MakeUI("MENU_IapShop", null, false);
        menu.MENU_Weapons = Panel("MENU_Weapons", "BackButton");
        menu.MENU_Boosts = Panel("MENU_Boosts", "BackButton");
        menu.MENU_Characters = Panel("MENU_Characters", "BackButton");
        menu.MENU_Settings = Panel("MENU_Settings", "BackButton");
        menu.MENU_Customize = Panel("MENU_Customize", "WeaponsButton", "BoostsButton", "CharactersButton");
        menu.MENU_Areas = Panel("MENU_Areas", "ArenaButton");
        menu.SpecialOffer_Garage = MakeUI("SpecialOffer_Garage", null, false).AddComponent<CG_IAP_SpecialOffer>();
        menu.SpecialOffer_Shop = MakeUI("SpecialOffer_Shop", null, false).AddComponent<CG_IAP_SpecialOffer>();

        CG_Garage garage = Make("Garage").AddComponent<CG_Garage>();
        garage.VehicleTitle = Label("VehicleTitle", menu.MENU_Garage);
        garage.BuyOrSelect = Label("BuyOrSelect", menu.MENU_Garage);
        garage.Price = Label("Price", menu.MENU_Garage);
        // Items builds one row per name under the given panel, priced 0, 750 and 1500 in list
        // order.
        garage.Weapons = Items(menu.MENU_Weapons, "Ram", "Spikes", "Rockets");
        garage.Boosts = Items(menu.MENU_Boosts, "Nitro", "Turbo", "Jet");
        garage.Characters = Items(menu.MENU_Characters, "Driver", "Racer", "Ace");
        // The garage drives the same showroom car object that holds the Parts above.
        garage.MainVehicle = showroomCar;

        // Each settings button starts on its "off" sprite and keeps the "on" sprite in its
        // script's onSprite.
        Picture("GraphicsLow", menu.MENU_Settings, "low_off").gameObject.AddComponent<TCS_GraphicsLow>().onSprite = Art<Sprite>("low_on");
        Picture("GraphicsMedium", menu.MENU_Settings, "medium_off").gameObject.AddComponent<TCS_GraphicsMedium>().onSprite = Art<Sprite>("medium_on");
        Picture("GraphicsHigh", menu.MENU_Settings, "high_off").gameObject.AddComponent<TCS_GraphicsHigh>().onSprite = Art<Sprite>("high_on");
        Picture("LensFlares", menu.MENU_Settings, "flares_off").gameObject.AddComponent<TCS_GraphicsLensFlares>().onSprite = Art<Sprite>("flares_on");

        TCS_LevelHandler levelHandler = Make("LevelHandler").AddComponent<TCS_LevelHandler>();
        levelHandler.modes = new GameObject[3];
        // Three mode objects sit under MENU_Areas, each with a BoxCollider and a price label
        // reading 0, 2000 and 4000.
        for (int i = 0; i < levelHandler.modes.Length; i++)
        {
            levelHandler.modes[i] = MakeUI("Mode" + i, menu.MENU_Areas);
            levelHandler.modes[i].AddComponent<BoxCollider>();
            Label("Price Label", levelHandler.modes[i], (2000 * i).ToString());
        }

        TCS_LightsShowroom showroomLights = Make("ShowroomLights").AddComponent<TCS_LightsShowroom>();
        showroomLights.illuminMaterial = Art<Material>("illumin");
        showroomLights.lightsMain = Make("LightsMain");
        showroomLights.lightsMain.AddComponent<MeshRenderer>();
        Make("LeftLight", showroomLights.lightsMain).AddComponent<Light>();
        Make("RightLight", showroomLights.lightsMain).AddComponent<Light>();

        GameObject policeCar = Make("PoliceCar");
        PingPongMovement patrol = policeCar.AddComponent<PingPongMovement>();
        // The police car's patrol target is 10 units along x. Its siren has one light in each
        // group, all children of the car.
        patrol.TargetPosition = new Vector3(10f, 0f, 0f);
        TCS_LightsSiren siren = policeCar.AddComponent<TCS_LightsSiren>();
        siren.sirenOn = true;
        siren.flashLightsOn = true;
        siren.lightGroup1 = new[] { Make("RedLight", policeCar).AddComponent<Light>() };
        siren.lightGroup2 = new[] { Make("BlueLight", policeCar).AddComponent<Light>() };
        siren.headLights = new[] { Make("HeadLight", policeCar).AddComponent<Light>() };
        // The play badge is an image on the main menu panel, with its UIScaler in endless mode.
        Picture("PlayBadge", menu.MENU_MainMenu, "badge").gameObject.AddComponent<UIScaler>().Endless = true;

        // Scene 2 is Arena_2 in the list Scenes.Start passes; loading on awake is off here.
        Loader(2, false, null);
        Fader();
    }

    static GameObject[] Parts(GameObject parent, params string[] names)
    {
        // Returns the children in the order of names; an empty list gives an empty array.
        GameObject[] parts = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
            parts[i] = Make(names[i], parent);
        return parts;
    }

    /// <summary>A panel with its buttons, each sliding in when the panel shows.</summary>
    static GameObject Panel(string name, params string[] buttons)
    {
        // buttons may be empty, which gives a bare panel; each button is a UI child with
        // TCS_ButtonSlideAnimation.
        GameObject panel = MakeUI(name);
        foreach (string button in buttons)
            MakeUI(button, panel).AddComponent<TCS_ButtonSlideAnimation>();
        return panel;
    }

    static Customizable[] Items(GameObject panel, params string[] names)
    {
        Customizable[] items = new Customizable[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject item = MakeUI(names[i] + "Item", panel);
            // The price is 750 times the index, so the first item is free. Each row's labels are
            // children named "State" and "Price", under an object named after the item plus
            // "Item".
            items[i] = new Customizable { Name = names[i], price = 750 * i, SelectedOrUnlock = Label("State", item), PriceText = Label("Price", item) };
        }
        return items;
    }
}
