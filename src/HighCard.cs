/*
 * Runs a one-card showdown for chips between the player and the computer. When shuffling finishes,
 * the dealer moves to dealing. Deal gives each side one face-up card and advances the status.
 * After that, the base Update calls Round and then CheckPoint every frame, and both read the
 * shared timer in whole seconds to step through the text, the result and the chip transfer.
 * CheckPoint then sets the status back to Deal.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighCard : PokerGame
{

    public RectTransform playerRT, comRT;
    public Text playerChipsText, comChipsText;
    public Text infoText;
    public Text betText;
    private UICardBtnCtrl playerCard, comCard;
    private const int betBase = 50;
    private int playerChips = 200, comChips = 200;
    protected override bool IsGameOver()
    {
        return playerChips <= 0 || comChips <= 0;
    }

    private string gameoverInfo
    {
        get
        {
            if (playerChips > 0) return "大獲全勝!!!"; else return "輸到脫褲...";
        }
    }

    private int bet
    {
        get
        {
            return betBase * betMultiplier;
        }
    }

    private bool[] checkExecutes = new bool[5];

    public override void OnEnable()
    {
        base.OnEnable();
        // Shuffle runs in the base Start, which comes after OnEnable, so both handlers are in
        // place when it fires the event.
        shuffleDoneEvent += PokerDealer.NextStatus;
        shuffleDoneEvent += () =>
        {
            Debug.LogWarning("匿名委派：切換狀態到發牌!!!!");
            infoText.text = "請按下發牌";
            RefreshChips();
        };
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Removing every handler stops a later OnEnable from registering them a second time.
        shuffleDoneEvent = null;
    }

    private void RefreshChips()
    {
        playerChipsText.text = playerChips.ToString("0000");
        comChipsText.text = comChips.ToString("0000");
        // Adding 0 clamps the multiplier to the new chip totals and refreshes the bet text; for
        // example, a multiplier of 4 drops to 2 once the poorer side has 100 chips.
        SetBetMultiplier(0);
    }

    public void AddBet()
    {
        if (!IsGameOver()) SetBetMultiplier(1);
    }

    public void ReduceBet()
    {
        if (!IsGameOver()) SetBetMultiplier(-1);
    }

    private int _betMultiplier = 1;
    private int betMultiplier
    {
        get { return _betMultiplier; }
        set
        {
            _betMultiplier = value;
            // The upper bound is how many base bets the poorer side can pay: with 200 and 150
            // chips, 150 / 50 = 3, so the bet is at most 150. Chips move only in bets of 50, so
            // this bound is at least 1 while neither side is at 0.
            _betMultiplier = Mathf.Clamp(_betMultiplier, 1, maxChips / betBase);
        }
    }

    private int maxChips
    {
        get
        {
            return playerChips > comChips ? comChips : playerChips;
        }
    }

    private void SetBetMultiplier(int multi)
    {
        betMultiplier += multi;
        betText.text = bet.ToString("0000");
    }

    protected override void EnableAction()
    {
        // Lets a scene change send the two dealt cards back to the dealer's pool.
        PokerDealer.AddForcedRecycleAction(ClearPlayersCards);
    }

    private void ClearPlayersCards()
    {
        RecycleCard(playerCard);
        RecycleCard(comCard);
    }

    /// <summary>
    /// 發牌
    /// </summary>
    public override void Deal()
    {
        // Calls outside Deal status or after the game ends are ignored, so repeated presses cannot
        // deal extra cards.
        if (!PokerDealer.isDealStatus || IsGameOver()) return;
        playerCard = DrawCard();
        playerCard.transform.SetParent(playerRT);
        playerCard.transform.localScale = Vector3.one;
        playerCard.ShowUp(true);

        comCard = DrawCard();
        comCard.transform.SetParent(comRT);
        comCard.transform.localScale = Vector3.one;
        comCard.ShowUp(true);

        timer = 0;
        PokerDealer.NextStatus();
    }

    /// <summary>
    /// 回合
    /// </summary>
    public override void Round()
    {
        // Each case repeats on every frame of its second, and case 3 recomputes the same result
        // each time. At second 4 the status advances to CheckPoint and the timer restarts.
        switch ((int)timer)
        {
            default:
                infoText.text = "勝負";
                break;
            case 1:
                infoText.text = $"玩家：{(int)playerCard.data.number} ";
                break;
            case 2:
                infoText.text = $"玩家：{(int)playerCard.data.number} 電腦：{(int)comCard.data.number}";
                break;
            case 3:
                if (playerCard.data.number == comCard.data.number)
                {
                    // When the numbers are equal, the order of the Type enum decides.
                    isPlayerWin = playerCard.data.type > comCard.data.type;
                    infoText.text = "數字相同比花色：" + gameResult;
                }
                else
                {
                    isPlayerWin = playerCard.data.number > comCard.data.number;
                    infoText.text = gameResult;
                }
                break;
            case 4:
                PokerDealer.NextStatus();
                timer = 0;
                break;
        }
        timer += Time.deltaTime;
    }

    /// <summary>
    /// 檢查點檢查
    /// </summary>
    private void CheckExecute(int caseIndex)
    {
        checkExecutes[caseIndex] = true;
    }

    private void ResetCheckExecutes()
    {
        for (int i = 0; i < checkExecutes.Length; i++)
        {
            checkExecutes[i] = false;
        }
    }

    /// <summary>
    /// 檢查點
    /// </summary>
    public override void CheckPoint()
    {
        // The flags make each step run once per hand, which matters for case 2: without them the
        // bet would be transferred on every frame. Second 3 has no case, so during that second it
        // only waits.
        if (!checkExecutes[(int)timer])
        {
            switch ((int)timer)
            {
                case 0:
                    infoText.text = "結算";
                    //清除玩家手牌
                    RecycleCard(playerCard);
                    RecycleCard(comCard);
                    CheckExecute(0);
                    break;
                case 1:
                    infoText.text = $"玩家 {playerChips} VS {comChips} 電腦";
                    CheckExecute(1);
                    break;
                case 2:
                    playerChips += bet * (isPlayerWin ? 1 : -1);
                    comChips += bet * (isPlayerWin ? -1 : 1);
                    infoText.text = $"玩家 {playerChips} VS {comChips} 電腦";
                    CheckExecute(2);
                    break;
                case 4:
                    infoText.text = IsGameOver() ? gameoverInfo : "請按下發牌";
                    if (IsGameOver()) Poker.GameManager.LoadGameUI();
                    RefreshChips();
                    // Leaving CheckPoint status stops the base Update from calling this method, so
                    // case 4 needs no flag. The flags are then cleared for the next hand.
                    PokerDealer.ChangeStatus(Poker.GameStatus.Deal);
                    ResetCheckExecutes();
                    ReShuffle();
                    break;
            }
        }
        timer += Time.deltaTime;
    }
}
