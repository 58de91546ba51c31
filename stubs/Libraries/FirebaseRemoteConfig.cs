// Stand-in for Firebase Remote Config. No server can be had, so a fetch succeeds with nothing new
// and the values are the defaults that were set.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public enum FetchFailureReason
    {
        Throttled,
        Error
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Pending;
        public FetchFailureReason LastFetchFailureReason { get; internal set; }
        public DateTime ThrottledEndTime { get; internal set; }
    }

    /// <summary>
    /// Unlike the Firebase type, ConfigValue has no StringValue, LongValue, BooleanValue or
    /// DoubleValue getters; it only holds the default, or null for an unknown key.
    /// </summary>
    public struct ConfigValue
    {
        readonly object value;

        internal ConfigValue(object value)
        {
            this.value = value;
        }
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, object> defaults = new Dictionary<string, object>();

        public static ConfigInfo Info { get; private set; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            defaults = new Dictionary<string, object>(values);
        }

        public static Task FetchAsync()
        {
            Console.WriteLine("remote config: fetched, no server: the defaults stand");
            Info.LastFetchStatus = LastFetchStatus.Success;
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            Console.WriteLine("remote config: activated");
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            return new ConfigValue(defaults.TryGetValue(key, out object value) ? value : null);
        }

        internal static void Reset()
        {
            defaults = new Dictionary<string, object>();
            Info = new ConfigInfo();
        }
    }
}
