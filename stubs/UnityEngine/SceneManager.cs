// A stand-in for Unity's scene loading: scenes are registered by name by the host and built by it.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the current frame. Single unloads every loaded scene first.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Player.loads.Add((Player.scenes[sceneName], mode));
        }
    }
}
