/*
 * Holds the shared game state: a status driven by an index, a shuffled stack of card data, and a
 * pool of 54 card buttons. Drawing takes a button from the pool and gives it the next data card,
 * or the joker at a chosen pool size; recycling puts the button back. Status, data and pool are
 * static, and the singleton survives scene loads, so all three persist between scenes.
 */
using Poker;
using System;
using System.Collections.Generic;
using UnityEngine;

//自動發牌
public class PokerDealer : MonoSingleton<PokerDealer>
{
    //靜態狀態序號 (狀態在進入時不會重置)
    private static int _statusIndex = 0;
    //靜態撲克牒操作
    private static Card cardData; //抽牌資料
    private static List<Card> pokerDatas; //牌座資料
    private static Stack<Card> pokerDataStack; //洗好的牌堆資料
    private static Queue<UICardBtnCtrl> cardBtns = new Queue<UICardBtnCtrl>();
    private UICardBtnCtrl tmpCardBtn;
    private bool needJokerCard;

    private int cutNumber = 1;

    public static GameStatus status { get; private set; }

    //使用狀態序號時去同步更新
    public static int statusIndex
    {
        set
        {
            _statusIndex = value;
            // The index wraps: from 4, NextStatus sets 5, which becomes 0.
            if (_statusIndex >= 5) { _statusIndex = 0; }
            status = (GameStatus)_statusIndex;
        }
        get => _statusIndex;
    }

    //洗牌檢查
    public static bool isShuffleStatus { get => status == GameStatus.Shuffle; }

    //發牌檢查
    public static bool isDealStatus { get => status == GameStatus.Deal; }

    //回合檢查
    public static bool isRoundStatus { get => status == GameStatus.Round; }

    //進入下一個狀態
    public static void NextStatus()
    {
        statusIndex++;
    }

    public static void ChangeStatus(GameStatus status)
    {
        statusIndex = (int)status;
        // Entering Shuffle this way always rebuilds the data stack.
        if (isShuffleStatus) DataShuffle();
    }

    //撲克牌資料堆為空
    public bool dataStackEmpty { get => pokerDataStack.Count <= 0; }

    public void NeedJokerCard(bool B)
    {
        needJokerCard = B;
        if (B)
            cutNumber = UnityEngine.Random.Range(3, cardBtns.Count + 1);
        Debug.Log($"鬼牌切牌點：{cutNumber}");
    }

    private void Awake()
    {
        PrefabsCreate();
        //初始狀態洗牌
        ChangeStatus(GameStatus.Shuffle);
    }

    private void PrefabsCreate()
    {
        // Awake runs inside AddComponent when the singleton is first read, so the pool and the
        // first shuffle exist before any game draws.
        tmpCardBtn = Resources.Load<UICardBtnCtrl>("Prefabs/CardBtn");
        for (int i = 0; i < 54; i++)
        {
            cardBtns.Enqueue(Instantiate(tmpCardBtn, transform));
        }
    }

    public static void DataShuffle()
    {
        pokerDataStack = new Stack<Card>();
        pokerDatas = new List<Card>(PokerTools.GetCards());
        while (pokerDatas.Count > 0)
        {
            // Picking and removing a random element on each pass gives a random order with no
            // repeats.
            cardData = pokerDatas[UnityEngine.Random.Range(0, pokerDatas.Count)];
            pokerDatas.Remove(cardData);
            pokerDataStack.Push(cardData);
        }
    }

    public UICardBtnCtrl GetCardFromDeck()
    {
        if (needJokerCard && cardBtns.Count == cutNumber)
        {
            needJokerCard = false;
            // The joker takes this draw instead of a popped card, so the top stack card waits for
            // the next draw.
            return cardBtns.Dequeue().SetCardData(PokerTools.GetJoker());
        }
        return cardBtns.Dequeue().SetCardData(pokerDataStack.Pop());
    }

    public void RecycleCard(UICardBtnCtrl cardBtn)
    {
        // A card not dealt yet, or already back in the pool, is left as it is.
        if (cardBtn == null || cardBtns.Contains(cardBtn)) return;
        cardBtns.Enqueue(cardBtn);
        cardBtn.transform.SetParent(transform);
        pokerDatas.Add(cardBtn.data);
    }

    /// <summary>
    /// 強制事件委派
    /// </summary>
    public static Action forcedRecycleAction { get; private set; }
    public static void AddForcedRecycleAction(Action action)
    {
        forcedRecycleAction += action;
        Debug.Log($"初始事件註冊：{forcedRecycleAction!=null}");
    }

    public static void RemoveForcedRecycleAction(Action action)
    {
        forcedRecycleAction -= action;
    }

    public static void ClearForcedRecycleAction()
    {
        forcedRecycleAction = null;
    }

    public static void ForcedRecycleCard()
    {
        forcedRecycleAction?.Invoke();
    }
}
