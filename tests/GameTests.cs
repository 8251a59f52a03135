/*
 * Plays the card games end to end through Player: a test loads a scene, sends button commands by
 * name and reads the text screen that Player returns once the game comes to rest. Console's error
 * stream is pointed at a per-test log, which the log, audio and dealer tests read back. Parallel
 * runs are off because the dealer singleton and the scene state are static and shared, so tests
 * that deal end at the menu or recycle their cards. Text, Hand and Rank turn screen lines into
 * values, card labels and comparable (number, suit) pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Poker;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes through the stand-in's player, as a person at the terminal does. The
/// singletons and the card pool last for the whole run, so each test leaves every card in the pool.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects everything Player prints across all commands of one test, so lines later
    /// overwritten on the screen can still be searched.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// Runs once per run, registering the scenes and creating the dealer before any test loads a
    /// scene.
    /// </summary>
    static GameTests()
    {
        Scenes.Register();
        _ = PokerDealer.Instance;
    }

    public GameTests()
    {
        // A fresh writer per test keeps each log to that test's own lines; the log tests skip the
        // one line written next.
        Console.SetError(log);
        // A line of its own, so the test's first log line is written even if it repeats the last.
        Debug.Log(GetType());
    }

    List<string> Load(string scene)
    {
        SceneManager.LoadScene(scene);
        return Player.RunUntilRest(output);
    }

    /// <summary>
    /// With no commands this returns the current screen; otherwise each command runs to rest and
    /// only the last screen is returned.
    /// </summary>
    List<string> Click(params string[] commands)
    {
        var screen = Player.Screen();
        foreach (var command in commands)
        {
            Player.Command(command, output);
            screen = Player.RunUntilRest(output);
        }
        return screen;
    }

    static string Text(List<string> screen, string name)
    {
        // Takes the first trimmed line equal to the name or starting with it plus a space and
        // returns the rest, so "betText 0050" gives "0050"; First throws when no line matches.
        return screen.Select(line => line.Trim()).First(line => line == name || line.StartsWith(name + " ")).Substring(name.Length).Trim();
    }

    /// <summary>The labels of the cards under an area of the screen.</summary>
    static List<string> Hand(List<string> screen, string area)
    {
        // Card rows sit four spaces deep under the two-space area line; the label follows
        // "CardBtn(Clone)", which is 14 characters long.
        return screen.SkipWhile(line => line != "  " + area).Skip(1).TakeWhile(line => line.StartsWith("    "))
            .Select(line => line.Substring(line.IndexOf("CardBtn(Clone)") + 14).Trim()).ToList();
    }

    static (int number, int suit) Rank(string label)
    {
        // Number is the index from A as 0 to K as 12 and suit the index in the suit string, so
        // "♥10" gives (9, 2); tuples compare number first, then suit.
        return (Array.IndexOf("A 2 3 4 5 6 7 8 9 10 J Q K".Split(' '), label.Substring(1)), "♣♦♥♠".IndexOf(label[0]));
    }

    [Fact]
    public void HighCardDealsOneCardEachAndMovesTheBetToTheWinner()
    {
        Load("StartScreen");
        var screen = Click("Start", "HighCard");
        Assert.Equal(("0200", "0200", "0050"), (Text(screen, "playerChipsText"), Text(screen, "comChipsText"), Text(screen, "betText")));
        Assert.Equal("0200", Text(Click("AddBet", "AddBet", "AddBet", "AddBet", "AddBet"), "betText"));
        Assert.Equal("0050", Text(Click("ReduceBet", "ReduceBet", "ReduceBet", "ReduceBet"), "betText"));

        Player.Command("Deal", output);
        // Read before running to rest, while the dealt cards are still on the table.
        screen = Player.Screen();
        var player = Assert.Single(Hand(screen, "playerRT"));
        var com = Assert.Single(Hand(screen, "comRT"));
        screen = Player.RunUntilRest(output);
        // A higher number wins and equal numbers fall to suit, which is when the info text carries
        // the extra prefix checked next.
        var playerWins = Rank(player).CompareTo(Rank(com)) > 0;
        Assert.Contains("infoText " + (Rank(player).number == Rank(com).number ? "數字相同比花色：" : "") + (playerWins ? "玩家勝" : "電腦勝"), output.ToString());
        // The 50 bet moves from one side's 200 to the other's.
        Assert.Equal(playerWins ? ("0250", "0150") : ("0150", "0250"), (Text(screen, "playerChipsText"), Text(screen, "comChipsText")));
        Click("Exit", "Menu");
    }

    [Fact]
    public void HighCardPlaysToTheEndPastTheRoundsOfOneDeck()
    {
        // A fixed seed makes the game repeatable; more than 26 rounds shows play carries on past a
        // 52-card deck dealt two per round, and 100 bounds the loop.
        UnityEngine.Random.InitState(50);
        Load("StartScreen");
        var screen = Click("Start", "HighCard");
        var rounds = 0;
        for (; rounds < 100 && !screen.Contains("GameUI"); rounds++) screen = Click("Deal");
        Assert.Contains("GameUI", screen);
        Assert.True(rounds > 26, $"{rounds} rounds");
        Assert.Contains(Text(screen, "infoText"), new[] { "大獲全勝!!!", "輸到脫褲..." });
        Click("Menu");
    }

    [Fact]
    public void JokerGameDropsEveryPairUntilOneSideIsOut()
    {
        // A deal whose pairing ends on a pair.
        UnityEngine.Random.InitState(8);
        Load("StartScreen");
        var screen = Click("Start", "JokerGame");
        for (var turn = 0; turn < 60 && !screen.Contains("GameUI"); turn++)
        {
            var hand = Hand(screen, "playerRT");
            // No two player cards share a number once pairs are dropped; the joker has no number
            // and is kept whole.
            Assert.Equal(hand.Count, hand.Select(card => card == "JOKER" ? card : card.Substring(1)).Distinct().Count());
            // Picks the first card button and sends its bracketed index as the command.
            var card = screen.First(line => line.Contains("] CardBtn(Clone)")).Trim();
            screen = Click(card.Substring(1, card.IndexOf(']') - 1));
        }
        Assert.Contains("GameUI", screen);
        Assert.Contains(Text(screen, "infoText"), new[] { "玩家勝", "電腦勝" });
        Assert.Empty(Hand(screen, "playerRT").Concat(Hand(screen, "comRT")).Concat(Hand(screen, "dropRT")));
        // All cards are back as children of the dealer.
        Assert.Equal(54, PokerDealer.Instance.transform.childCount);
        Click("Menu");
    }

    [Fact]
    public void MenusOpenOverTheGameReplayItAndLeaveIt()
    {
        var screen = Load("StartScreen");
        Assert.DoesNotContain("  Games", screen);
        Assert.Contains("    [1] HighCard", Click("Start"));
        Assert.DoesNotContain("  Games", Click("Start"));

        screen = Click("Start", "HighCard", "Exit");
        // Top-level lines only: the game scene with GameUI opened over it.
        Assert.Equal(new[] { "HighCard", "GameUI" }, screen.Where(line => !line.StartsWith(" ")));
        // Before any deal there are no cards to recycle.
        Assert.DoesNotContain("GameUI", Click("Replay"));
        screen = Click("Deal", "Exit", "Replay");
        Assert.DoesNotContain("GameUI", screen);
        Assert.Equal(("0200", "0200"), (Text(screen, "playerChipsText"), Text(screen, "comChipsText")));

        // Leaving a game in play returns its cards to the pool.
        screen = Click("Exit", "Menu", "Start", "JokerGame", "Exit", "Menu");
        Assert.Equal("StartScreen", screen[0]);
        Assert.Equal(54, PokerDealer.Instance.transform.childCount);

        var input = new StringReader("Quit\nStart\n");
        // Run stops at Quit with 0 and leaves the rest of the input unread.
        Assert.Equal(0, Player.Run("GameUI", input, output));
        Assert.Equal("Start", input.ReadLine());
    }

    [Fact]
    public void MusicLoopsOnTheBgmSourceAndEffectsPlayOnceBesideIt()
    {
        Load("StartScreen");
        Click("Start");
        // Exactly these two audio lines, in this order.
        Assert.Equal(new[] { "BGM plays StartScreen bgm (loop, volume 0.03)", "SFX plays click (once, volume 1)" },
            log.ToString().Split('\n').Where(line => line.Contains(" plays ")));
    }

    [Fact]
    public void TestScenesLogTheirCards()
    {
        // A shuffle whose first card differs from the last card named, which the log would not repeat.
        UnityEngine.Random.InitState(1);
        Load("Dealer");
        // Skip(1) drops the type line; the scene writes four named cards, then every card that is
        // not a ten, then four numbers, 4 + 48 + 4 = 56 lines.
        var lines = log.ToString().Split('\n').Skip(1).Take(56).ToList();
        Assert.Equal(new[] { "♦2", "♦10", "♥5", "♠K" }, lines.Take(4));
        var tens = PokerTools.GetCards().Where(card => card.number == Number.Ten).Select(card => card.info);
        Assert.Equal(PokerTools.GetCards().Select(card => card.info).Except(tens).OrderBy(info => info), lines.Skip(4).Where(line => !int.TryParse(line, out _)).OrderBy(info => info));
        Assert.Equal(4, lines.Skip(4).Count(line => int.TryParse(line, out _)));

        Load("TestOne");
        var comparison = Assert.Single(log.ToString().Split('\n'), line => line.StartsWith("通報：您抽到"));
        // Takes the computer's suit name after the marker, whose length is 3; the result is
        // decided by enum order against Spade.
        var npc = Enum.Parse<Poker.Type>(comparison.Substring(comparison.IndexOf("電腦的") + 3));
        Assert.Equal("通報：您抽到Spade" + (Poker.Type.Spade > npc ? " 贏了 " : " 輸給 ") + "電腦的" + npc, comparison);
    }

    [Fact]
    public void DealerHandsOutTheJokerOnceAtTheCutNumber()
    {
        var dealer = PokerDealer.Instance;
        PokerDealer.ChangeStatus(GameStatus.Shuffle);
        dealer.NeedJokerCard(true);
        // The cut is read from the log after the full-width colon; with a cut of 10 the joker must
        // be drawn at index 44.
        var cut = int.Parse(log.ToString().Split('：')[1]);
        var cards = new List<UICardBtnCtrl>();
        while (!dealer.dataStackEmpty) cards.Add(dealer.GetCardFromDeck());
        Assert.Equal(new[] { 54 - cut }, cards.Select((card, index) => (card, index)).Where(drawn => drawn.card.data.type == Poker.Type.Joke).Select(drawn => drawn.index));
        // Returns every drawn card so the pool is whole for later tests.
        cards.ForEach(dealer.RecycleCard);
    }

    [Fact]
    public void DeckAndStatusRules()
    {
        var cards = PokerTools.GetCards();
        Assert.Equal(52, cards.Select(card => card.info).Distinct().Count());
        // Suit is index / 13 and number index % 13 + 1, so index 22 is suit 1, number 10.
        Assert.All(Enumerable.Range(0, 52), index => Assert.Equal((cards[index].type, cards[index].number), ((Poker.Type)(index / 13), (Number)(index % 13 + 1))));
        Assert.Equal(cards[22].info, PokerTools.GetCard(22).info);
        Assert.DoesNotContain(cards, card => PokerTools.CheckSameNumber(card, PokerTools.GetJoker()));

        PokerDealer.ChangeStatus(GameStatus.Shuffle);
        // The lazy walk runs when Assert.Equal enumerates it, and five steps from Shuffle come
        // back to Shuffle.
        var walk = Enumerable.Range(0, 5).Select(_ => { PokerDealer.NextStatus(); return PokerDealer.status; });
        Assert.Equal(new[] { GameStatus.Deal, GameStatus.Round, GameStatus.CheckPoint, GameStatus.Waiting, GameStatus.Shuffle }, walk);
    }
}
