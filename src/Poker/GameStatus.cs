namespace Poker
{
    /// <summary>
    /// PokerDealer.statusIndex walks these in order and wraps after the fifth.
    /// </summary>
    public enum GameStatus { Shuffle, Deal, Round, CheckPoint, Waiting }
}
