/*
 * Test script that logs sample cards from the unshuffled list, then shuffles them into a stack and
 * logs the cards popped from it.
 */
using Poker;
using System.Collections.Generic;
using UnityEngine;

public class Dealer : MonoBehaviour
{
    public Card pokerCard;

    public Card[] pokerCards;

    public List<Card> pokerCardList;

    public Queue<Card> pokerCardQueue;

    public Stack<Card> pokerCardStack;

    public Dictionary<string, Card> pokerCardDictionary;

    private void Start()
    {
        //撲克牒的測試
        //撲克牒List
        pokerCardList = new List<Card>(PokerTools.GetCards());
        // Index 51 needs the list from GetCards to hold at least 52 cards.
        Debug.Log(pokerCardList[14].info);
        Debug.Log(pokerCardList[22].info);
        Debug.Log(pokerCardList[30].info);

        Debug.Log(pokerCardList[51].info);

        //隨機不重複牌堆操作
        pokerCardStack = new Stack<Card>();
        while (pokerCardList.Count > 0)
        {
            // Removing a random element on each pass draws without replacement, so the stack ends
            // up holding the list in random order.
            pokerCard = pokerCardList[Random.Range(0, pokerCardList.Count)];
            pokerCardList.Remove(pokerCard);
            pokerCardStack.Push(pokerCard);
        }

        while (pokerCardStack.Count > 0)
        {
            pokerCard = pokerCardStack.Pop();
            // Cards that share card 22's number are not logged; the remaining stack size is logged
            // instead.
            if (PokerTools.GetCard(22).number == pokerCard.number)
            {
                Debug.Log(pokerCardStack.Count);
                continue;
            }
            Debug.Log(pokerCard.info);
        }
    }

    private void Update()
    {
    }
}
