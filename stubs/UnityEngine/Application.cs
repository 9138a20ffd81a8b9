// Stand-in for the Unity engine's Application: paths, network reachability, opened URLs, quitting
// and level loading (levels are Resources/Scenes/NAME.scene, loaded by the frame loop).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        private static string s_PersistentDataPath;

        /// <summary>Where the game keeps its files; the host may point it elsewhere (tests use a
        /// folder of their own).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        public static string temporaryCachePath
        {
            get { return Path.Combine(persistentDataPath, "cache"); }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources", "StreamingAssets"); }
        }

        /// <summary>What the device reports; a test may set it to NotReachable.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static string version = "1.0.0";

        public static int targetFrameRate = 30;

        public static bool runInBackground;

        public static string loadedLevelName { get; internal set; }

        /// <summary>Set once the game asks to quit; the host ends the run.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>The URLs the game asked the device to open, in order.</summary>
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void LoadLevel(string name)
        {
            Engine.QueueLoad(name, false);
        }

        public static void LoadLevelAdditive(string name)
        {
            Engine.QueueLoad(name, true);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return LoadAsync(name, false);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            return LoadAsync(name, true);
        }

        private static AsyncOperation LoadAsync(string name, bool additive)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.Delay(0f, delegate
            {
                Engine.LoadScene(name, additive);
                op.isDone = true;
            });
            return op;
        }
    }

    public static class Caching
    {
        public static bool CleanCache()
        {
            string path = Application.temporaryCachePath;
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            return true;
        }
    }
}
