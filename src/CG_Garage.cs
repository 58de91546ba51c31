/*
 * Runs the garage shop. It tracks which vehicle the player is browsing, lets them step through
 * vehicles, buy them with gold and select them, and does the same for weapons, boosts and
 * characters. Ownership and selection are stored in PlayerPrefs as integer flags, and
 * CG_VehicleCustomization reads those flags to show the chosen parts. Awake seeds the default
 * ownership, and Start fills in the item buttons' labels. Every purchase or selection refreshes
 * both the labels and the displayed model.
 */
using UnityEngine;
using UnityEngine.UI;

public class CG_Garage : MonoBehaviour
{

    /// <summary>
    /// Single instance that the menu code calls into; if a second copy appears, it removes its own
    /// component in Awake.
    /// </summary>
    public static CG_Garage Instance;

    /// <summary>
    /// Index into TCS_PlayerVehicles.Instance.vehicles of the vehicle being browsed. It can differ
    /// from the saved SelectedVehicleIndex until the player selects a vehicle.
    /// </summary>
    public int SelectedVehicle;

    public GameObject SpawnedVehicle;
    public Transform VehicleSpawn;
    public Text BuyOrSelect, Price, VehicleTitle;

    public Customizable[] Weapons, Boosts, Characters;
    public CG_VehicleCustomization MainVehicle;

    /// <summary>
    /// Key prefix of the category being bought or selected, such as Weapon. TrySelectCustomizable
    /// builds keys like Weapon_3 and SelectedWeapon from it, so it must be set before that method
    /// runs.
    /// </summary>
    string ArrayName = string.Empty;


    void Awake()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }

        Instance = this;

        // Item 0 of each category, and vehicle 0, are marked owned on every launch, so a fresh
        // save always has something to select.
        PlayerPrefs.SetInt("Boost_0", 1);
        PlayerPrefs.SetInt("Character_0", 1);
        PlayerPrefs.SetInt("Weapon_0", 1);

        PlayerPrefs.SetInt("OwnedCarIndex0", 1);

        // A missing key reads as 0, so a new player starts on vehicle 0.
        SelectedVehicle = PlayerPrefs.GetInt("SelectedVehicleIndex");
    }

    void Start()
    {
        SetCustomizableTexts(Characters , "Character");
        SetCustomizableTexts(Boosts, "Boost");
        SetCustomizableTexts(Weapons, "Weapon");
    }


    public void Resetvehicle()
    {
        // If the browsed vehicle is not owned, browsing falls back to the saved selection, and
        // then the model is rebuilt from the saved choices.
        if (PlayerPrefs.GetInt("OwnedCarIndex" + SelectedVehicle) == 1)
        {
            SelectedVehicle = SelectedVehicle;
        }
        else
        {
            SelectedVehicle = PlayerPrefs.GetInt("SelectedVehicleIndex");
        }

        MainVehicle.SetCustomizations();
    }

    public void SwitchVehicle(int i)
    {
        // Wraps at both ends. With 5 vehicles, 4 + 1 gives 5, which becomes 0; 0 - 1 gives -1,
        // which becomes 4.
        SelectedVehicle += i;

        if (SelectedVehicle < 0)
        {
            SelectedVehicle = TCS_PlayerVehicles.Instance.vehicles.Length - 1;
        }
        if (SelectedVehicle >= TCS_PlayerVehicles.Instance.vehicles.Length)
        {
            SelectedVehicle = 0;
        }

        ShowVehicle(SelectedVehicle);
       
    }


    public void ShowVehicle(int i)
    {
        MainVehicle.PreviewCustomization(MainVehicle.Vehicles, i);
        // Tells the previewed vehicle to turn off its controller; there is no error if nothing
        // handles the message.
        MainVehicle.SendMessage("DisableController", SendMessageOptions.DontRequireReceiver);
        VehicleTitle.text = TCS_PlayerVehicles.Instance.vehicles[i].VehicleName;

        // A vehicle counts as owned if it was bought (saved flag) or is marked unlocked in its
        // data. Otherwise the button offers a purchase and shows the price.
        if (PlayerPrefs.GetInt("OwnedCarIndex" + i) == 1 || TCS_PlayerVehicles.Instance.vehicles[i].unlocked)
        {
            BuyOrSelect.text = "Select";
            Price.text = string.Empty;
        }
        else
        {
            BuyOrSelect.text = "Buy";
            Price.text = TCS_PlayerVehicles.Instance.vehicles[i].price + "";
        }
    }


    public void TrySelectVehicle()
    {
       
        if (PlayerPrefs.GetInt("OwnedCarIndex" + SelectedVehicle) == 1 || TCS_PlayerVehicles.Instance.vehicles[SelectedVehicle].unlocked)
        {
            PlayerPrefs.SetInt("SelectedVehicleIndex", SelectedVehicle);
            CG_MainMenu.Instance.ShowMENU_Customize();
            MainVehicle.SetCustomizations();

           
        }
        else
        {
            // A purchase deducts the price, saves ownership and then calls this method again. The
            // second pass takes the owned branch, which saves the selection and opens the
            // customize menu.
            if (CG_GameManager.Instance.Gold >= TCS_PlayerVehicles.Instance.vehicles[SelectedVehicle].price)
            {
                AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);

                CG_GameManager.Instance.AddGold(-TCS_PlayerVehicles.Instance.vehicles[SelectedVehicle].price);
                PlayerPrefs.SetInt("OwnedCarIndex" + SelectedVehicle, 1);
                TrySelectVehicle();

                Firebase.Analytics.FirebaseAnalytics.LogEvent("Shop", new Firebase.Analytics.Parameter("Garage", "Bought vehicle " + SelectedVehicle));
            }
            else
            {
                // When gold is short, the IAP shop overlay opens on top of the current menu.
                Debug.Log("Not enough gold");
                AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_NotEnoughCurrency);
                CG_MainMenu.Instance.ShowMENU_IapShop();
            }

            
        }
    }

    public void TrySelectWeapon(int ID)
    {
        ArrayName = "Weapon";

        TrySelectCustomizable(Weapons, ID);
    }

    public void TrySelectBoost(int ID)
    {
        ArrayName = "Boost";

        TrySelectCustomizable(Boosts, ID);
    }
    public void TrySelectCharacter(int ID)
    {
        ArrayName = "Character";

        TrySelectCustomizable(Characters, ID);
    }

    public void TrySelectCustomizable(Customizable[] array , int ID)
    {

        if (PlayerPrefs.GetInt(ArrayName + "_" + ID) == 1)
        {
            PlayerPrefs.SetInt("Selected" + ArrayName , ID);
           
        }
        else
        {
            // Works like the vehicle purchase: deduct the price, save the owned flag, then recurse
            // so the newly owned item gets selected.
            if (CG_GameManager.Instance.Gold >= array[ID].price)
            {
                AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);

                CG_GameManager.Instance.AddGold(-array[ID].price);
                PlayerPrefs.SetInt(ArrayName + "_" + ID, 1);
                TrySelectCustomizable(array , ID);

                // The analytics label depends on which menu panel is active, not on ArrayName.
                if (CG_MainMenu.Instance.MENU_Weapons.activeSelf)
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Shop", new Firebase.Analytics.Parameter("Garage", "Bought weapon " + ID));
                }
                if (CG_MainMenu.Instance.MENU_Boosts.activeSelf)
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Shop", new Firebase.Analytics.Parameter("Garage", "Bought boost " + ID));
                }
                if (CG_MainMenu.Instance.MENU_Characters.activeSelf)
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Shop", new Firebase.Analytics.Parameter("Garage", "Bought character " + ID));
                }
            }
            else
            {
                Debug.Log("Not enough gold");
                AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_NotEnoughCurrency);
                CG_MainMenu.Instance.ShowMENU_IapShop();
            }

            
        }
        // Labels and the model are refreshed on every path, including a failed purchase.
        SetCustomizableTexts(array, ArrayName);

        MainVehicle.SetCustomizations();
    }




    public void SetCustomizableTexts(Customizable[] array, string ArrayName)
    {
        for (int i = 0; i < array.Length; i++)
        {
            // Owned items read Select, and unowned ones read Unlock with their price. The saved
            // selection then overrides its own entry with Selected. Example: with SelectedWeapon =
            // 2 and Weapon_2 owned, item 2 shows Selected and every other owned item shows Select.
            if (PlayerPrefs.GetInt(ArrayName + "_" + i) == 1)
            {
                array[i].SelectedOrUnlock.text = "Select";
                array[i].PriceText.text = "Select";
            }
            else
            {
                array[i].SelectedOrUnlock.text = "Unlock";
                array[i].PriceText.text = array[i].price + "";
            }

            if (i == PlayerPrefs.GetInt("Selected" + ArrayName))
            {
                array[i].SelectedOrUnlock.text = "Selected";
                array[i].PriceText.text = "Selected";
            }

        }
    }
}
