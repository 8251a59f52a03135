using Poker;
using UnityEngine;

public class UIBaseCtrl : MonoBehaviour
{
    /// <summary>
    /// Resets the dealer to Shuffle, which reshuffles the data deck for the scene being loaded, and
    /// recycles the cards of a game being left while its handlers are still registered.
    /// </summary>
    public void LoadSceneByName(string sceneName)
    {
        GameManager.LoadScene(sceneName);
        PokerDealer.ChangeStatus(GameStatus.Shuffle);
        PokerDealer.ForcedRecycleCard();
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
