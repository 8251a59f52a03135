using Poker;
using UnityEngine;

public class UIBaseCtrl : MonoBehaviour
{
    /// <summary>
    /// Resets the dealer to Shuffle, which reshuffles the data deck for the scene being loaded.
    /// </summary>
    public void LoadSceneByName(string sceneName)
    {
        GameManager.LoadScene(sceneName);
        PokerDealer.ChangeStatus(GameStatus.Shuffle);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
