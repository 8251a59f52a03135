using UnityEngine.SceneManagement;

namespace Poker
{
    public static class GameManager
    {
        private static string currentSceneName;

        public static void SetCurrentSceneName(string sceneName)
        {
            currentSceneName = sceneName;
        }

        public static void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        public static void ReloadScene()
        {
            LoadScene(currentSceneName);
        }

        /// <summary>
        /// Opens the game menu on top, so the game under it keeps its scene and its handlers.
        /// </summary>
        public static void LoadGameUI()
        {
            SceneManager.LoadScene("GameUI", LoadSceneMode.Additive);
        }
    }
}
