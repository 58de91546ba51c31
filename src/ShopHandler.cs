/*
 * Grants in-game rewards for shop purchases and rewarded videos. Each gold handler adds gold
 * through the game manager, sends coin particles from screen centre toward the gold text field,
 * plays a sound and logs an analytics event. The video methods pass a callback to the ad handler,
 * and the reward code runs inside that callback. One instance is kept in a static field set in
 * Awake and kept across scene loads. The no-ads purchase stores a PlayerPrefs flag instead of
 * adding gold.
 */
using Firebase.Analytics;
using UnityEngine;

public class ShopHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so each newly awoken instance overwrites the previous reference.
    /// </summary>
    public static ShopHandler Instance;

    public GameObject Tab_1;
    public GameObject Tab_2;
    
    void Awake()
    {
        // Keeps this handler's GameObject alive when scenes change, so Instance stays valid.
        DontDestroyOnLoad(this);
        Instance = this;
    }

    public void BoughtSpecialOffer_1()
    {
        CG_GameManager.Instance.AddGold(25000);
        // The integer overload of Random.Range excludes its maximum, so 10 to 14 particles spawn;
        // integer division puts the origin at the screen centre, e.g. (960, 540) on 1920x1080. It
        // needs an active object tagged GoldTextField as the target.
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin,Random.Range(10, 15), new Vector2(Screen.width/2,Screen.height/2),GameObject.FindGameObjectWithTag("GoldTextField").transform);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        FirebaseAnalytics.LogEvent("Shop", new Parameter("IAP", "specialoffer 1, 25000 gold"));
    }

    public void BoughtGoldPack_1()
    {
        CG_GameManager.Instance.AddGold(1500);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin,Random.Range(10, 15), new Vector2(Screen.width/2,Screen.height/2),GameObject.FindGameObjectWithTag("GoldTextField").transform);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        FirebaseAnalytics.LogEvent("Shop", new Parameter("IAP", "goldpack 1, 1500 gold"));
    }
    
    public void BoughtGoldPack_2()
    {
        CG_GameManager.Instance.AddGold(3500);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin,Random.Range(10, 15), new Vector2(Screen.width/2,Screen.height/2),GameObject.FindGameObjectWithTag("GoldTextField").transform);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        FirebaseAnalytics.LogEvent("Shop", new Parameter("IAP", "goldpack 2, 3500 gold"));
    }

    public void BoughtGoldPack_3()
    {
        CG_GameManager.Instance.AddGold(7500);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin,Random.Range(10, 15), new Vector2(Screen.width/2,Screen.height/2),GameObject.FindGameObjectWithTag("GoldTextField").transform);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        FirebaseAnalytics.LogEvent("Shop", new Parameter("IAP", "goldpack 3, 7500 gold"));
    }

    public void BoughtNoAds()
    {
        // The star particles get a null target because this purchase does not change the gold
        // counter.
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Star,Random.Range(10, 15), new Vector2(Screen.width/2,Screen.height/2),null);
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_BuyIAP);
        FirebaseAnalytics.LogEvent("Shop", new Parameter("IAP", "no ads"));
        // Stores 1 under NoAdsUnlocked as the persisted marker for this purchase.
        PlayerPrefs.SetInt("NoAdsUnlocked",1);
    }

    public void WatchVideoForGold()
    {
        // The lambda defers the reward until the ad handler invokes its completion callback.
        VideoAdHandler.Instance.ShowAdvertisement(() =>
        {
            WatchVideoForGoldCompleted();
        });
    }

    public void WatchVideoForExtraGold()
    {
        VideoAdHandler.Instance.ShowAdvertisement(() =>
        {
            WatchVideoForExtraGoldCompleted();
        });
    }

    /// <summary>
    /// Public, so it can also be called directly to grant 500 gold without an ad.
    /// </summary>
    public void WatchVideoForGoldCompleted()
    {
        CG_GameManager.Instance.AddGold(500);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin,Random.Range(10, 15), new Vector2(Screen.width/2,Screen.height/2),GameObject.FindGameObjectWithTag("GoldTextField").transform);
        FirebaseAnalytics.LogEvent("Ads", new Parameter("Reward_video", "500 free gold"));
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_GetCoins);
    }
    
    /// <summary>
    /// Same sequence as the 500-gold reward, but adds only 15 gold.
    /// </summary>
    public void WatchVideoForExtraGoldCompleted()
    {
        CG_GameManager.Instance.AddGold(15);
        UIParticleHandler.Instance.ShowParticles(UIParticleHandler.sprites.Coin,Random.Range(10, 15), new Vector2(Screen.width/2,Screen.height/2),GameObject.FindGameObjectWithTag("GoldTextField").transform);
        FirebaseAnalytics.LogEvent("Ads", new Parameter("Reward_video", "15 free gold"));
        AudioManager.Instance.playSingleShot(AudioManager.Instance.Audio_GetCoins);
    }
}
