// Stand-in for the ad network's handlers. No ad network is rebuilt: what would show is written to
// the log, and a rewarded video counts as watched to its end.
using UnityEngine;

public class AdsHandler : MonoBehaviour
{
    static AdsHandler _Instance;

    public static AdsHandler Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<AdsHandler>() ?? new GameObject("AdsHandler").AddComponent<AdsHandler>();
            return _Instance;
        }
    }

    /// <summary>None once ads have been bought off.</summary>
    public void LoadAd()
    {
        if (PlayerPrefs.GetInt("NoAdsUnlocked") != 1)
            Debug.Log("ads: interstitial shown");
    }
}

public class VideoAdHandler : MonoBehaviour
{
    static VideoAdHandler _Instance;

    public static VideoAdHandler Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<VideoAdHandler>() ?? new GameObject("VideoAdHandler").AddComponent<VideoAdHandler>();
            return _Instance;
        }
    }

    public void ShowAdvertisement(System.Action onFinished)
    {
        Debug.Log("ads: rewarded video shown");
        onFinished();
    }
}
