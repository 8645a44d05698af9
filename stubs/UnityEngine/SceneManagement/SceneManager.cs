// Stand-in for Unity's SceneManager (scenes are built in code by EngineHost.SceneBuilders; a load happens at the next frame).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (Known(sceneName))
            {
                EngineHost.QueueSceneLoad(sceneName, null);
            }
        }

        /// <summary>The load completes at the start of the next frame; the operation is then done. Null for an unknown scene.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Known(sceneName))
            {
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            EngineHost.QueueSceneLoad(sceneName, op);
            return op;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(EngineHost.ActiveSceneName);
        }

        private static bool Known(string sceneName)
        {
            if (sceneName != null && EngineHost.SceneBuilders.ContainsKey(sceneName))
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }
    }
}
