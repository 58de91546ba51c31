/*
 * Switches between the panels of the main menu screen. Each Show method records its panel in
 * NewestMenu, then closes the other open panels with a reversed slide animation and a disable one
 * second later. After that it activates its own panel and usually animates it. The IAP shop is an
 * overlay outside this set and is shown and hidden separately. Several panels also ask CG_Garage
 * to reset the browsed vehicle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CG_MainMenu : MonoBehaviour
{

    public static CG_MainMenu Instance;

    public GameObject MENU_MainMenu, MENU_Garage, MENU_IapShop, MENU_Weapons, MENU_Boosts, MENU_Characters, MENU_Settings, MENU_Customize, MENU_Areas;

    /// <summary>
    /// The panel most recently requested. The delayed disable skips it, so a panel reopened within
    /// that second stays visible.
    /// </summary>
    GameObject NewestMenu;

    public CG_IAP_SpecialOffer SpecialOffer_Garage;
    public CG_IAP_SpecialOffer SpecialOffer_Shop;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }

        Instance = this;
    }

	void Start ()
    {
        // Hides every open panel at once, with no animation, before the main menu is shown.
        CloseAllMenus(true);
        ShowMENU_MainMenu();
        CG_GameManager.Instance.AddGold(0);
	}

    public void MoreGames()
    {
        CG_GameManager.Instance.MoreGames();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void CloseAllMenus(bool Instant = false)
    {
        // MENU_IapShop is not in this list, so closing the panels leaves the shop overlay as it
        // is.
        List<GameObject> AllMenus = new List<GameObject>();

        AllMenus.Add(MENU_MainMenu);
        AllMenus.Add(MENU_Garage);
        AllMenus.Add(MENU_Weapons);
        AllMenus.Add(MENU_Boosts);
        AllMenus.Add(MENU_Characters);
        AllMenus.Add(MENU_Settings);
        AllMenus.Add(MENU_Customize);
        AllMenus.Add(MENU_Areas);

        for (int i = 0; i < AllMenus.Count; i++)
        {
            if (AllMenus[i].activeSelf)
            {
                if (Instant == true)
                {
                    AllMenus[i].SetActive(false);
                }
                else
                {
                    // Panels are disabled a second later, which gives their buttons time to slide
                    // back out.
                    StartCoroutine(DisableAfterSecond(AllMenus[i]));

                    TCS_ButtonSlideAnimation[] buttons = AllMenus[i].GetComponentsInChildren<TCS_ButtonSlideAnimation>();

                    for (int b = 0; b < buttons.Length; b++)
                    {
                        buttons[b].Reverse = true;
                    }
                }
            }
        }
    }
    IEnumerator DisableAfterSecond(GameObject GO)
    {
        yield return new WaitForSeconds(1f);
        {
            // Example: calling ShowMENU_Garage while the garage is already open schedules the
            // garage for disabling. A second later NewestMenu is still the garage, so it stays
            // active.
            if (GO != NewestMenu)
            {
                GO.SetActive(false);
            }
            
        }
    }

    void AnimateMenu(GameObject GO)
    {
        TCS_ButtonSlideAnimation[] buttons = GO.GetComponentsInChildren<TCS_ButtonSlideAnimation>();

        for(int i = 0; i < buttons.Length; i++)
        {
            buttons[i].AnimateNow();
        }
    }



    public void ShowMENU_MainMenu()
    {
        
        NewestMenu = MENU_MainMenu;
        CloseAllMenus(false);
        MENU_MainMenu.SetActive(true);
        // Returning to the main menu drops an unowned browsed vehicle and redraws the saved setup.
        CG_Garage.Instance.Resetvehicle();
        AnimateMenu(MENU_MainMenu);
    }

    public void ShowMENU_Garage()
    {
        // Counts garage and shop openings in PlayerPrefs before the special offer check runs.
        PlayerPrefs.SetInt("CG_IAP_SpecialOffer" , PlayerPrefs.GetInt("CG_IAP_SpecialOffer") +  1);
        SpecialOffer_Garage.CheckSpecialOffer();
        NewestMenu = MENU_Garage;
        CloseAllMenus(false);
       
        MENU_Garage.SetActive(true);
        // Shows the vehicle being browsed, which is not necessarily the saved selection.
        CG_Garage.Instance.ShowVehicle(CG_Garage.Instance.SelectedVehicle);
        AnimateMenu(MENU_Garage);
    }

    public void HideMENU_IapShop()
    {
        MENU_IapShop.SetActive(false);
    }


    public void ShowMENU_IapShop()
    {
        PlayerPrefs.SetInt("CG_IAP_SpecialOffer", PlayerPrefs.GetInt("CG_IAP_SpecialOffer") + 1);
        SpecialOffer_Shop.CheckSpecialOffer();
        MENU_IapShop.SetActive(true);
    }

    public void ShowMENU_Weapons()
    {
        NewestMenu = MENU_Weapons;
        CloseAllMenus(false);
        MENU_Weapons.SetActive(true);
        AnimateMenu(MENU_Weapons);
    }

    public void ShowMENU_Boosts()
    {
        NewestMenu = MENU_Boosts;
        CloseAllMenus(false);
        MENU_Boosts.SetActive(true);
        AnimateMenu(MENU_Boosts);
    }

    public void ShowMENU_Characters()
    {
        NewestMenu = MENU_Characters;
        CloseAllMenus(false);
        MENU_Characters.SetActive(true);
        AnimateMenu(MENU_Characters);
    }

    public void ShowMENU_Settings()
    {
        NewestMenu = MENU_Settings;
        CloseAllMenus(false);
        MENU_Settings.SetActive(true);
    }
    public void ShowMENU_Customize()
    {
        NewestMenu = MENU_Customize;
        CloseAllMenus(false);
        MENU_Customize.SetActive(true);
        CG_Garage.Instance.Resetvehicle();
        AnimateMenu(MENU_Customize);
    }

    public void ShowMENU_Areas()
    {
        NewestMenu = MENU_Areas;
        CloseAllMenus(false);
        MENU_Areas.SetActive(true);
        CG_Garage.Instance.Resetvehicle();
        AnimateMenu(MENU_Areas);
    }

}
