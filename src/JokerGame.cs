/*
 * Plays a game of discarding pairs, with one joker added to the deck. Deal runs as an updater,
 * giving one card every 0.05 seconds to alternating hands until the dealer's stack is empty.
 * CardPair then discards one pair at a time, paced by WaittingForPair, first from one hand and
 * then from the other. After that the turns alternate: the computer draws a random card, or the
 * game waits for the player's click. DrawOutPair resolves the draw, and CheckPoint pauses, then
 * either ends the game or passes the turn.
 */
using Poker;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JokerGame : PokerGame
{
    List<UICardBtnCtrl> playerCards = new List<UICardBtnCtrl>(), comCards = new List<UICardBtnCtrl>();

    Stack<UICardBtnCtrl> dropCards = new Stack<UICardBtnCtrl>();

    [SerializeField, Range(0.2f, 1f)] private float pairDelay = 0.5f;

    [SerializeField] Text infoText;
    [SerializeField] Text infoText2;

    [SerializeField] RectTransform playerRT;
    [SerializeField] RectTransform comRT;
    [SerializeField] RectTransform dropRT;

    private bool turns = false;
    private bool gameReady = false;

    /// <summary>
    /// When turns is true it is the player's side; targetCards is always the other hand.
    /// </summary>
    private RectTransform selfRT { get => turns ? playerRT : comRT; }
    private List<UICardBtnCtrl> selfCards { get => turns ? playerCards : comCards; }
    private List<UICardBtnCtrl> targetCards { get => !turns ? playerCards : comCards; }

    protected override bool IsGameOver()
    {
        return playerCards.Count == 0 || comCards.Count == 0;
    }

    private void UpdateInfoUI()
    {
        if (gameReady && IsGameOver())
        {
            infoText.text = gameResult;
            infoText2.text = gameResult;
            return;
        }

        if (gameReady)
        {
            infoText.text = (turns ? "玩家" : "電腦") + "回合";
            infoText2.text = string.Empty;
            return;
        }
        infoText.text = "配對整理中";
        // While pairs are being sorted, the text shows 1 to 9 dots: at Time.time 12.4, 12 % 9 + 1
        // = 4 dots.
        if (Timer(pairDelay))
        {
            timer = 0;
            infoText2.text = string.Empty;
            for (int i = 0; i < (int)Time.time % 9 + 1; i++)
            {
                infoText2.text += ".";
            }
        }
    }
    private System.Action roundAction;
    private int pairIndex = 0;
    /// <summary>
    /// Set from UICardBtnCtrl.currentClick, so a draw depends on the chosen card's CurrentClick
    /// having run first.
    /// </summary>
    public static UICardBtnCtrl pairTarget;

    private void GotGhostUI()
    {
        infoText2.text = "撞鬼啦!!";
    }

    protected override void EnableAction()
    {
        PokerDealer.AddForcedRecycleAction(ClearDropCards);
        PokerDealer.AddForcedRecycleAction(ClearPlayersCards);
    }

    private void Start()
    {
        // Turning the joker on chooses the pool size at which the joker will be dealt.
        dealer.NeedJokerCard(true);
        AddUpdater(Deal);
        AddUpdater(UpdateInfoUI);
    }

    public override void Deal()
    {
        if (!Timer(0.05f)) return;
        timer = 0;
        var card = DrawCard();
        card.transform.SetParent(selfRT);
        card.transform.localScale = Vector3.one;
        // Player cards are dealt face up and computer cards face down, and no card can be clicked
        // yet.
        card.ShowUp(turns);
        card.CanTouch(false);
        card.SetOnClickEvent(DrawOutPair);
        selfCards.Add(card);
        turns = !turns;
        // This is checked after the draw, so the last card is dealt before pairing begins.
        if (dealer.dataStackEmpty)
        {
            RemoveUpdater(Deal);
            CardPair();
        }
    }

    private void CardInteractable()
    {
        foreach (var item in comCards)
        {
            item.CanTouch(turns);
        }
    }

    private void InteractiveLocked()
    {
        foreach (var item in comCards)
        {
            item.CanTouch(false);
        }
    }

    private void CardPair()
    {
        ClearDropCards();
        // Each call removes at most one pair; pairIndex stays on the current card until no later
        // card matches it, then moves on.
        for (int i = pairIndex + 1; i < selfCards.Count; i++)
        {
            if (PokerTools.CheckSameNumber(selfCards[pairIndex].data, selfCards[i].data))
            {
                // The later card is removed first, so pairIndex still points at its partner.
                DropCard(selfCards[i]);
                RemoveCard(selfCards, selfCards[i]);
                DropCard(selfCards[pairIndex]);
                RemoveCard(selfCards, selfCards[pairIndex]);
                break;
            }
            if (i == selfCards.Count - 1)
            {
                pairIndex++;
            }
        }

        // The index passes the end when the last two cards were a pair.
        // Every card has been checked. At setup this hands the turn over to the other side; during
        // play it ends the turn.
        if (pairIndex >= selfCards.Count - 1)
        {
            //重置配對檢查索引
            pairIndex = 0;

            //遊戲進入中
            if (!gameReady)
            {
                // After the first hand is done, turns flips so the next calls pair the other hand.
                // When that hand is done, NextPlayer flips turns again and starts play, and the
                // sorting-text updater is removed.
                turns = !turns;
                gameReady = true;
            }
            //遊戲進行中
            else
            {
                NextPlayer();
                RemoveUpdater(UpdateInfoUI);
                return;
            }
        }

        // With fewer than two unchecked cards left, no further call is scheduled.
        if (pairIndex + 1 < selfCards.Count)
        {
            AddUpdater(WaittingForPair);
        }
    }

    /// <summary>
    /// 配對延遲
    /// </summary>
    private void WaittingForPair()
    {
        // The wait lets each discarded pair be seen before the next call's ClearDropCards removes
        // it.
        if (Timer(pairDelay))
        {
            CardPair();
            ResetTimer();
            RemoveUpdater(WaittingForPair);
        }
    }

    /// <summary>
    /// 抽牌
    /// </summary>
    private void DrawOutPair()
    {
        //抽到哪張牌
        pairTarget = UICardBtnCtrl.currentClick;
        //檢查是不是鬼牌
        if (pairTarget.data.type == Poker.Type.Joke)
        {
            // The joker moves into the drawing hand at a random position, face up only in the
            // player's hand.
            pairTarget.CanTouch(!turns);
            targetCards.Remove(pairTarget);
            selfCards.Add(pairTarget);
            pairTarget.transform.SetParent(selfRT);
            pairTarget.transform.SetSiblingIndex(Random.Range(0, selfRT.childCount));
            pairTarget.ShowUp(turns);
            GotGhostUI();
        }
        //檢查是不是配對
        else
        {
            // A non-joker card moves only when the drawing hand holds a card of the same number;
            // in that case both cards go to the drop pile.
            for (int i = 0; i < selfCards.Count; i++)
            {
                if (PokerTools.CheckSameNumber(selfCards[i].data, pairTarget.data))
                {
                    DropCard(pairTarget);
                    RemoveCard(targetCards, pairTarget);
                    DropCard(selfCards[i]);
                    RemoveCard(selfCards, selfCards[i]);
                    break;
                }
            }
        }
        PokerDealer.ChangeStatus(GameStatus.CheckPoint);
    }

    /// <summary>
    /// 電腦回合
    /// </summary>
    private void ComRound()
    {
        // Cleared because the base Update calls Round every frame, and the computer must draw only
        // once per turn.
        roundAction = null;
        ClearDropCards();
        //電腦抽牌
        targetCards[Random.Range(0, targetCards.Count)].CurrentClick();
        DrawOutPair();
    }

    /// <summary>
    /// 玩家回合
    /// </summary>
    private void PlayerRound()
    {
        Debug.Log("抽牌思考中...");
    }

    private void NextPlayer()
    {
        turns = !turns;
        // CardInteractable makes the computer's cards clickable only on the player's turn.
        roundAction = turns ? PlayerRound : ComRound;
        CardInteractable();
        PokerDealer.ChangeStatus(GameStatus.Round);
        timer = 0;
        ClearDropCards();
        UpdateInfoUI();
    }

    public override void Round()
    {
        roundAction?.Invoke();
    }

    public override void CheckPoint()
    {
        InteractiveLocked();
        if (IsGameOver())
        {
            // The side that runs out of cards wins, so an empty player hand means the player won.
            isPlayerWin = playerCards.Count == 0;
            UpdateInfoUI();
            // NextPlayer sets the timer to 0 and nothing advances it during the turn, so these
            // waits count from the draw.
            if (Timer(2))
            {
                ClearDropCards();
                ClearHandCards();
                GameManager.LoadGameUI();
                PokerDealer.ChangeStatus(GameStatus.Waiting);
            }
            return;

        }

        if (Timer(2.5f))
        {
            NextPlayer();
        }
    }

    private void DropCard(UICardBtnCtrl card)
    {
        card.transform.SetParent(dropRT);
        card.transform.localScale = Vector3.one;
        card.CanTouch(false);
        card.ShowUp();
        dropCards.Push(card);
    }

    private void RemoveCard(List<UICardBtnCtrl> list, UICardBtnCtrl card)
    {
        list.Remove(card);
    }

    private void ClearDropCards()
    {
        while (dropCards.Count > 0)
        {
            RecycleCard(dropCards.Pop());
        }
    }

    private void ClearPlayersCards()
    {
        while (comCards.Count > 0)
        {
            RecycleCard(comCards[0]);
            RemoveCard(comCards, comCards[0]);
        }
        while (playerCards.Count > 0)
        {
            RecycleCard(playerCards[0]);
            RemoveCard(playerCards, playerCards[0]);
        }
    }

    private void ClearHandCards()
    {
        // The winner's hand is empty, so the first card of the losing hand is dropped and recycled
        // along with the pile.
        DropCard(isPlayerWin ? comCards[0] : playerCards[0]);
        ClearDropCards();
    }
}
