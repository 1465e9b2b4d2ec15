// Stand-in for UnityEngine.Application (Unity engine): the paths, the frame rate setting and URLs.
// persistentDataPath and streamingAssetsPath are settable by the host and by tests, and start from the
// environment variables UNITY_PERSISTENT_DATA_PATH and UNITY_STREAMING_ASSETS_PATH when those are set.
// The system language is English; OpenURL logs the URL (EnginePlayer.LastOpenedUrl keeps it); Quit sets
// EnginePlayer.QuitRequested for the host to stop.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath;
        private static string _streamingAssetsPath;
        private static int _targetFrameRate = -1;

        public static string persistentDataPath
        {
            get
            {
                return _persistentDataPath
                    ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
            }
            set { _persistentDataPath = value; }
        }

        public static string streamingAssetsPath
        {
            get
            {
                return _streamingAssetsPath
                    ?? Environment.GetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH")
                    ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            }
            set { _streamingAssetsPath = value; }
        }

        public static int targetFrameRate
        {
            get { return _targetFrameRate; }
            set { _targetFrameRate = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static void OpenURL(string url)
        {
            EnginePlayer.LastOpenedUrl = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EnginePlayer.QuitRequested = true;
        }

        internal static void Reset()
        {
            _targetFrameRate = -1;
        }
    }
}
