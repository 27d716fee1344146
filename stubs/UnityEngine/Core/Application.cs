// Stand-in for Unity's Application: an Android player; levels are the scene lists in Scenes/.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isPlaying = true;
        public static string loadedLevelName { get; internal set; }

        public static string dataPath
        {
            get { return EngineHost.ContentRoot.TrimEnd('/', '\\'); }
        }

        /// <summary>GAME_DATA_DIR, else a folder in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".hunting-game-data");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(string name)
        {
            EngineHost.QueueLevel(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return EngineHost.QueueLevel(name);
        }

        /// <summary>
        /// The call only sends OnApplicationQuit once and sets the flag that ends EngineHost.Run.
        /// The process keeps going, whereas Unity's player exits.
        /// </summary>
        public static void Quit()
        {
            if (!EngineHost.QuitRequested)
            {
                EngineHost.SendToAll("OnApplicationQuit", null);
                EngineHost.QuitRequested = true;
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }
}
