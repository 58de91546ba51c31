// Stand-in for the WelbeVel plug-ins: the singleton lookup, and the more-games and rate-me popups,
// which only say on the log that they showed.
using UnityEngine;

namespace WelbeVel.Common
{
    public static class Singleton<T> where T : MonoBehaviour
    {
        /// <summary>The scene's T, or a new object that has one.</summary>
        public static T Instance => Object.FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
    }
}

namespace WelbeVel.MoreGames
{
    public class MoreGamesManager : MonoBehaviour
    {
        public void Show()
        {
            Debug.Log("more games: shown");
        }
    }
}

namespace WelbeVel.Rateme
{
    public class RatemeHandler : MonoBehaviour
    {
        public void SecureShowNow()
        {
            Debug.Log("rate me: prompt shown");
        }
    }
}
