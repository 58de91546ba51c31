/*
 * Keeps one persistent handler that wires up Firebase Remote Config and Cloud Messaging. Start
 * registers a default for installedwithlink, subscribes the token and message callbacks, then
 * starts a fetch whose continuation, FetchComplete, logs the outcome and, on success, activates
 * the fetched values and reads them in LateStart. Incoming messages have their data pairs logged
 * and reported as an analytics event.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Analytics;
using Firebase.Messaging;
using Firebase.RemoteConfig;
using UnityEngine;

public class FirebaseHandler : MonoBehaviour
{
    public static FirebaseHandler Instance;

    private void Awake()
    {
        // The object survives scene loads, and Instance is set to whichever handler awoke last.
        DontDestroyOnLoad(base.gameObject);
        Instance = this;
    }
    public void Start()
    {
        Dictionary<string, object> pushnots = new Dictionary<string, object>();
        pushnots.Add("installedwithlink", 0);
        // The default lets GetValue return 0 for installedwithlink until fetched values are
        // activated.
        FirebaseRemoteConfig.SetDefaults(pushnots);
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        Task fetchTask = FirebaseRemoteConfig.FetchAsync();
        fetchTask.ContinueWith(FetchComplete);
    }
    private void LateStart()
    {
        ConfigValue installedWithLink = FirebaseRemoteConfig.GetValue("installedwithlink");
    }

    void FetchComplete(Task fetchTask)
    {
        if (fetchTask.IsCanceled)
        {
            Debug.LogError("Remote Config: Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            Debug.LogError("Remote Config: Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
        }

        // Info is read whatever the task's state, so a canceled or faulted fetch is logged above
        // and then also handled through its last fetch status.
        var info = FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:
                // Activation must come before LateStart, which would otherwise read the default
                // instead of the fetched value.
                FirebaseRemoteConfig.ActivateFetched();
                LateStart();
                break;
            case LastFetchStatus.Failure:
                // Failure reasons other than Error and Throttled fall through without a log line.
                switch (info.LastFetchFailureReason)
                {
                    case FetchFailureReason.Error:
                        Debug.Log("Remote Config: Fetch failed for unknown reason");
                        break;
                    case FetchFailureReason.Throttled:
                        Debug.Log("Remote Config: Fetch throttled until " + info.ThrottledEndTime);
                        break;
                }
                break;
            case LastFetchStatus.Pending:
                Debug.Log("Remote Config: Latest Fetch call still pending.");
                break;
        }
    }
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("WWWReceived Registration Token: " + token.Token);
    }

    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        // With no data pairs the loop never runs, and the analytics event is still sent with both
        // strings empty.
        string key = string.Empty;
        string value = string.Empty;

        // Only the last pair stays in key and value after the loop; every pair is logged
        // to the console.
        foreach (KeyValuePair<string, string> data in e.Message.Data)
        {
            Debug.Log("Data: " + data.Key + data.Value);
            key = data.Key.ToString();
            value = data.Value.ToString();

            switch (key)
            {
                case "pushnot_freegold":
                    break;

                default:
                    break;

            }

        }

        // Logged after the loop, with the last key and value.
        FirebaseAnalytics.LogEvent("notification_gifts", new Parameter("key_value", key + " " + value));
    }
}
