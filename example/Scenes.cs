/*
 * Holds the shared builders every scene method uses, and the start call that registers the three
 * scenes with EngineHost. Make and MakeUI create, parent and activate objects. Label, Picture and
 * Bar each add one UI component, Art makes a named empty asset, and Field writes a private field
 * through reflection. Loader, Fader, Audio and PlayerVehicles assemble objects that several scenes
 * use, so each scene builds its own copy of them.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build list and its scenes, as the engine's editor would hold them: only the objects and
/// fields that the scripts read, with art and sound as named blank placeholders.
/// </summary>
public static partial class Scenes
{
    /// <summary>A fresh start on scene 0, PlayerPrefs read from the file (empty when null).</summary>
    public static void Start(string prefsFile)
    {
        // Scene methods are passed by position, so index 0 is Loading, 1 is MainMenu and 2 is
        // Arena_2.
        EngineHost.Start(prefsFile, ("Loading", Loading), ("MainMenu", MainMenu), ("Arena_2", Arena));
    }

    static void Loading()
    {
        // The loading scene's loader targets scene 1, MainMenu, with loading on awake set. It also
        // gets a permission popup object that Loading creates at the root.
        Loader(1, true, Make("PermissionPopUp", null, true, typeof(RectTransform)));
        Fader();
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, params System.Type[] components)
    {
        // The components passed are added at construction. The object is parented before
        // SetActive, so an inactive one also hides anything later built under it.
        GameObject go = new GameObject(name, components);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static GameObject MakeUI(string name, GameObject parent = null, bool active = true)
    {
        return Make(name, parent, active, typeof(RectTransform));
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        // The label is always active, since MakeUI's active flag stays at its default.
        Text label = MakeUI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, string sprite, bool active = true)
    {
        // Only Picture lets the caller hide the image, which the menu particles use.
        Image image = MakeUI(name, parent, active).AddComponent<Image>();
        image.sprite = Art<Sprite>(sprite);
        return image;
    }

    static Slider Bar(string name, GameObject parent)
    {
        return MakeUI(name, parent).AddComponent<Slider>();
    }

    /// <summary>A blank placeholder for a sprite, a clip or a material.</summary>
    static T Art<T>(string name) where T : Object, new()
    {
        // The new asset carries only its name, which Show prints for sprites.
        return new T { name = name };
    }

    /// <summary>What the inspector sets on a private serialized field.</summary>
    static void Field(object target, string field, object value)
    {
        // GetField with these flags finds only non-public instance fields reachable on the runtime
        // type; a private field declared in a base class is not found.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void Loader(int sceneID, bool loadSceneOnAwake, GameObject permissionPopUp)
    {
        // Each call makes its own MoveToScene object. Its loading screen is an active UI child
        // whose bar and text go into the loader's private fields.
        MoveToScene loader = Make("MoveToScene").AddComponent<MoveToScene>();
        loader.SceneID = sceneID;
        loader.LoadSceneOnAwake = loadSceneOnAwake;
        loader.PermissionPopUp = permissionPopUp;
        loader.LoadingScreen = MakeUI("LoadingScreen");
        Field(loader, "loadingProgbar", Bar("LoadingBar", loader.LoadingScreen));
        Field(loader, "loadingText", Label("LoadingText", loader.LoadingScreen));
    }

    static void Fader()
    {
        ScreenFader fader = Make("ScreenFader").AddComponent<ScreenFader>();
        fader.Fader = Picture("Fader", fader.gameObject, "black");
    }

    static void Audio()
    {
        GameObject go = Make("AudioManager");
        // The manager object carries an AudioSource of its own, besides the three child sources
        // set as the music, bonus music and splash loop fields.
        go.AddComponent<AudioSource>();
        AudioManager audio = go.AddComponent<AudioManager>();
        audio.Audio_Music = Make("Music", go).AddComponent<AudioSource>();
        audio.Audio_BonusLevelMusic = Make("BonusLevelMusic", go).AddComponent<AudioSource>();
        audio.Audio_WaterSplashLoop = Make("WaterSplashLoop", go).AddComponent<AudioSource>();
        audio.Audio_Click = Art<AudioClip>("click");
        audio.Audio_GetCoins = Art<AudioClip>("coins");
        audio.Audio_GetDiamonds = Art<AudioClip>("diamonds");
        audio.Audio_BuyIAP = Art<AudioClip>("buy");
        audio.Audio_NotEnoughCurrency = Art<AudioClip>("not_enough");
        audio.Audio_SelectSkin = Art<AudioClip>("select_skin");
        audio.Audio_GroundImpact = Art<AudioClip>("ground_impact");
        audio.Audio_FootSteps = new[] { Art<AudioClip>("step_1"), Art<AudioClip>("step_2") };
        audio.Audio_WaterSplash = new[] { Art<AudioClip>("splash_1"), Art<AudioClip>("splash_2") };
        audio.Audio_Jump = new[] { Art<AudioClip>("jump_1"), Art<AudioClip>("jump_2") };
    }

    static void PlayerVehicles()
    {
        TCS_PlayerVehicles vehicles = Make("PlayerVehicles").AddComponent<TCS_PlayerVehicles>();
        // There are three cars, priced 0, 1000 and 3000; only the Buggy starts unlocked.
        vehicles.vehicles = new[] { Vehicle("Buggy", 0, true), Vehicle("Muscle", 1000, false), Vehicle("Monster", 3000, false) };
    }

    static TCS_PlayerVehicles.PlayerVehicle Vehicle(string name, int price, bool unlocked)
    {
        GameObject car = EngineHost.Prefab(name);
        // The Rigidbody goes on before TCS_PlayerHandler, whose Awake looks it up with
        // GetComponent.
        car.AddComponent<Rigidbody>();
        car.AddComponent<RCC_CarControllerV3>();
        TCS_PlayerHandler handler = car.AddComponent<TCS_PlayerHandler>();
        // The health bar is a Slider child of the car itself.
        handler.healthBar = Bar("HealthBar", car);
        return new TCS_PlayerVehicles.PlayerVehicle { VehicleName = name, price = price, unlocked = unlocked, vehicle = car };
    }
}
