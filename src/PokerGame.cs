/*
 * Base class for the card games. Awake fetches the dealer, OnEnable lets subclasses register
 * recycle handlers, and Start shuffles. Each frame, Update runs the added updater actions and then
 * calls Round or CheckPoint according to the dealer's static status. Deal is not called here, so
 * each game triggers it itself. Cards are taken from, and returned to, the dealer's pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public abstract class PokerGame : MonoBehaviour
{
    private Poker.Card pokerCard;

    protected List<Poker.Card> pokerCards;

    protected Stack<Poker.Card> pokerCardStack;

    protected Action shuffleDoneEvent;

    protected bool isPlayerWin;

    protected float timer;

    protected PokerDealer dealer { get; private set; }

    protected string gameResult { get => isPlayerWin ? "玩家勝" : "電腦勝"; }

    /// <summary>
    /// True once the dealer has popped every shuffled card.
    /// </summary>
    protected bool reShuffle { get => dealer.dataStackEmpty; }

    protected Action updater;

    protected abstract bool IsGameOver();

    /// <summary>
    /// 洗牌
    /// </summary>
    public virtual void Shuffle()
    {
        // ??= keeps existing collections, so the deck list is built only on the first call.
        pokerCardStack ??= new Stack<Poker.Card>();
        pokerCards ??= new List<Poker.Card>(Poker.PokerTools.GetCards());
        //撲克牌隨機洗牌
        while (pokerCards.Count > 0)
        {
            pokerCard = pokerCards[UnityEngine.Random.Range(0, pokerCards.Count)];
            pokerCards.Remove(pokerCard);
            pokerCardStack.Push(pokerCard);
        }
        Debug.LogWarning("洗牌完成!!");
        // Subclasses hook this event to move on once shuffling is done.
        shuffleDoneEvent?.Invoke();
    }

    /// <summary>
    /// 洗牌堆檢查
    /// </summary>
    public virtual void ReShuffle()
    {
        // Shuffles the dealer's deck only when its stack is empty.
        if (reShuffle)
        {
            PokerDealer.DataShuffle();
        }
    }

    /// <summary>
    /// 發牌
    /// </summary>
    public abstract void Deal();

    /// <summary>
    /// 回合
    /// </summary>
    public abstract void Round();

    /// <summary>
    /// 檢查點
    /// </summary>
    public abstract void CheckPoint();

    public UICardBtnCtrl DrawCard()
    {
        return dealer.GetCardFromDeck();
    }

    public void RecycleCard(UICardBtnCtrl card)
    {
        dealer.RecycleCard(card);
    }

    protected bool Timer(float sec)
    {
        // Time adds up only on frames where Timer is called, and callers set timer back to 0 once
        // it fires.
        timer += Time.deltaTime;
        return timer >= sec;
    }

    protected void ResetTimer()
    {
        timer = 0;
    }

    public virtual void OnEnable()
    {
        EnableAction();
    }

    protected virtual void EnableAction() { }

    //離開場景
    public virtual void OnDisable()
    {
        // The handlers are static on the dealer, so they are cleared here to keep them from
        // outliving this scene's game.
        PokerDealer.ClearForcedRecycleAction();
    }

    public virtual void OnDestroy()
    {
        PokerDealer.ClearForcedRecycleAction();
    }

    private void Start()
    {
        Shuffle();
    }

    protected void AddUpdater(Action action)
    {
        updater += action;
    }

    protected void RemoveUpdater(Action action)
    {
        updater -= action;
    }

    private void Awake()
    {
        // Reading Instance creates the dealer if it does not exist yet.
        dealer = MonoSingleton<PokerDealer>.Instance;
        Poker.GameManager.SetCurrentSceneName(GetType().Name);
    }

    private void Update()
    {
        // Updaters run before the status dispatch on every frame.
        updater?.Invoke();
        switch (PokerDealer.status)
        {
            case Poker.GameStatus.Round:
                Round();
                break;
            case Poker.GameStatus.CheckPoint:
                CheckPoint();
                break;
        }
    }
}
