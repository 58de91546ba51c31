/*
 * Keeps the player's gold total in PlayerPrefs as a singleton that survives scene loads. On first
 * Awake it carries over any older coin balance, then loads the total. Each change is mirrored into
 * a tagged UI Text.
 */
using UnityEngine;
using DG.Tweening;
using WelbeVel.Common;
using WelbeVel.MoreGames;

public class CG_GameManager : MonoBehaviour
{

    public static CG_GameManager Instance;
    public int Gold;
    [HideInInspector]
    public int LastAddedGoldAmount;

    private void Awake()
    {
        if (Instance != null)
        {
            // On a duplicate, only this component is destroyed; its GameObject stays.
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this);
        // Must run before Gold is read so the carried-over balance is loaded; zeroing PlayerCoins
        // keeps it from repeating.
        GetIapPreviousGame();
        Gold = PlayerPrefs.GetInt("Gold");
        // Adding 0 refreshes the on-screen text without changing the total.
        AddGold(0);
    }

    void GetIapPreviousGame()
    {
        if (PlayerPrefs.GetInt("PlayerCoins") > 0)
        {
            PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("PlayerCoins"));
            PlayerPrefs.SetInt("PlayerCoins", 0);
        }
    }

    public void AddGold(int Amount)
    {
        LastAddedGoldAmount = Amount;

        Gold = Gold + Amount;
        PlayerPrefs.SetInt("Gold", Gold);
        GameObject GoldText = GameObject.FindGameObjectWithTag("GoldTextField");
        if (GoldText != null)
        {
            GoldText.GetComponent<UnityEngine.UI.Text>().text = Gold + "";
        }
    }

    public void MoreGames()
    {

        Singleton<MoreGamesManager>.Instance.Show();
    }
}
