// Stand-in for the engine's player services: application, time, log, screen, device, input, sound, resources and JSON.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public static class Application {
        /// <summary>The app's data folder: the setting PERSISTENT_DATA_PATH, else a folder under the user's home.</summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string path && path.Length > 0
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "app");

        public static NetworkReachability internetReachability =>
            Networking.WebFolder.Root == null ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) => Engine.Report("url " + url);
        public static void Quit() => Engine.Report("quit");
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Time {
        public static float deltaTime => Engine.deltaTime;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    public static class Screen {
        /// <summary>
        /// The height is fixed at 768 here, while the engine reports the real screen or window
        /// height.
        /// </summary>
        public static int height => 768;
    }

    public static class SystemInfo {
        /// <summary>
        /// This gives the machine name, unlike the engine's identifier, which is made for each
        /// device.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public enum FullScreenMovieControlMode { Full }
    public enum FullScreenMovieScalingMode { AspectFit }

    public static class Handheld {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) =>
            Engine.Report("movie " + path);
    }

    public struct Touch {
        public Vector2 position;
    }

    public static class Input {
        public static int touchCount => Engine.touches.Count;
        public static Touch GetTouch(int index) => new Touch { position = Engine.touches[index] };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public void Play() => Engine.Report("sound " + (clip != null ? clip.name : name));
    }

    public static class Resources {
        /// <summary>The prefab the host registered under the path.</summary>
        public static Object Load(string path, Type systemTypeInstance) => Engine.LoadPrefab(path);
        public static void UnloadUnusedAssets() { }
    }

    public static class JsonUtility {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}
