// Stand-in for the engine's scene manager: a load builds the scene the host registered under the name.
namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive);
        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive);
        public static void UnloadScene(string sceneName) => Engine.UnloadScene(sceneName);
        public static void UnloadSceneAsync(string sceneName) => Engine.UnloadScene(sceneName);
    }
}
