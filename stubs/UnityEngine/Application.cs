// Stand-in for Unity's Application (an Android device: data folders, frame rate, quit and URL requests go to the engine host).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isEditor { get { return false; } }

        public static bool isPlaying { get { return true; } }

        /// <summary>EngineHost.PersistentDataPath, created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = EngineHost.PersistentDataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(EngineHost.ContentRoot, "StreamingAssets"); } }

        /// <summary>Frames per second the Player runs at; also sets the length of a frame step (30 when not above 0).</summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Asks the app to quit: EngineHost.QuitRequested, OnApplicationQuit at the end of the frame.</summary>
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        /// <summary>Nothing opens; the URL is recorded in EngineHost.OpenedUrls.</summary>
        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
        }

        internal static void ResetState()
        {
            targetFrameRate = -1;
        }
    }
}
