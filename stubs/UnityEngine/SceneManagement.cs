// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement) over the host's build
// list. A load switches at the end of a frame; an async one climbs to 0.9 and waits there until its
// activation is allowed.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.RequestLoad(new AsyncOperation { sceneIndex = sceneBuildIndex, progress = 0.9f });
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(EngineHost.SceneIndex(sceneName));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            EngineHost.RequestLoad(op);
            return op;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = EngineHost.activeScene, name = EngineHost.SceneName(EngineHost.activeScene) };
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int sceneIndex;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
