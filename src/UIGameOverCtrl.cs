/*
 * Restarts the current game: reshuffles, recycles the dealt cards, then reloads the scene.
 */
using Poker;

public class UIGameOverCtrl : UIBaseCtrl
{
    public void Replay()
    {
        PokerDealer.ChangeStatus(GameStatus.Shuffle);
        PokerDealer.ForcedRecycleCard();
        GameManager.ReloadScene();
    }
}
